/*
 * Runs the player object: its intro spline move, two switchable ship children, a timed shield and
 * the victory exit. Start builds both children from the types GameManager holds and activates only
 * the first; ChangeShip swaps which one is active. Control is enabled by OnPlayerStartCompleted
 * and removed for one second during a ship change. Both the shield and the ship-change delay clear
 * playerItems.IsUsingItem when they end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace ClashOfGalaxies
{
    public class Player : MonoBehaviour
    {

        private PlayerChild playerChild1, playerChild2;

        [SerializeField]
        private ParticleSystem changeShipPtcl;
        [SerializeField]
        private GameObject Mars, Jupiter, Mercury, Saturn, Venus;

        [SerializeField]
        private GameObject shield;

        [SerializeField]
        private PlayerItems playerItems;
        public PlayerItems PlayerItems
        {
            get { return playerItems; }
        }

        /// <summary>
        /// False while the shield is up.
        /// </summary>
        private bool canDamage = true;
        public bool CanDamage 
        {
            get { return canDamage; }
        }

        private SWS.splineMove playerStart;
        private PlayerMovement playerMovement;
        private Tweener victoryMovingTween;
        private LTDescr delayTween;

        private Coroutine waitForDeactiveShield;
        void Start()
        {
            playerStart = GetComponent<SWS.splineMove>();
            playerStart.StartMove();
            playerMovement = GetComponent<PlayerMovement>();

            // Only the first child is activated here. ChangeShip tells which child is current by
            // checking whether the first one is active in the hierarchy.
            playerChild1 = CreateChild(GameManager.Instance.PlayerType1);
            playerChild1.Activate();
            playerChild2 = CreateChild(GameManager.Instance.PlayerType2);
            
            
            
        }

        void OnDisable()
        {
            victoryMovingTween.Kill();
        }

        public void OnPlayerStartCompleted()
        {
            playerMovement.EnableControl = true;
        }


        public void MovingForwardWhenVictory(System.Action onComplete)
        {
            // The target is the full view height (twice orthographicSize) plus 3 above the current
            // y, so the ship leaves the screen. With size 5 that is 13 units over 2.7 seconds,
            // slow at first under InExpo. onComplete is invoked directly, so it must not be null.
            victoryMovingTween = transform.DOMove(new Vector3(transform.position.x, transform.position.y + Camera.main.orthographicSize * 2 + 3, transform.position.z), 2.7f).SetEase(Ease.InExpo)
            .OnComplete(() =>
            {
                onComplete();
            });
        }

        /// <summary>
        /// A PlayerType outside the five cases leaves playerChild null, and the SetParent call then
        /// throws.
        /// </summary>
        PlayerChild CreateChild(PlayerType playerType)
        {
            PlayerChild playerChild = null;
            switch (playerType)
            {
                case PlayerType.Mars:
                    playerChild = Instantiate(Mars).GetComponent<PlayerChild>();
                    break;
                case PlayerType.Jupiter:
                    playerChild = Instantiate(Jupiter).GetComponent<PlayerChild>();
                    break;
                case PlayerType.Mercury:
                    playerChild = Instantiate(Mercury).GetComponent<PlayerChild>();
                    break;
                case PlayerType.Saturn:
                    playerChild = Instantiate(Saturn).GetComponent<PlayerChild>();
                    break;
                case PlayerType.Venus:
                    playerChild = Instantiate(Venus).GetComponent<PlayerChild>();
                    break;
                default:
                    break;

            }
            playerChild.transform.SetParent(transform);
            playerChild.transform.localPosition = Vector3.zero;
            // Pools are built before the child is returned, so the caller can call Activate
            // straight away.
            playerChild.CreatePools();
            return playerChild;
        }

        public void ChangeShip()
        {
            changeShipPtcl.transform.position = new Vector3(transform.position.x - 9, transform.position.y, transform.position.z);
            changeShipPtcl.Play();
            playerMovement.EnableControl = false;

            // setIgnoreTimeScale makes this run in real time, so it still fires while timeScale is
            // slowed or zero. It then restores control, sets timeScale back to 1 and clears the
            // item flag.
            delayTween = LeanTween.delayedCall(1f, () =>
            {
                playerMovement.EnableControl = true;
                Time.timeScale = 1f;
                playerItems.IsUsingItem = false;
            })
            .setIgnoreTimeScale(true);
            if (playerChild1.gameObject.activeInHierarchy)
            {
                playerChild1.Deactivate();
                playerChild2.Activate();
                playerChild2.ShowHealth();
            }
            else
            {
                playerChild1.Activate();
                playerChild2.Deactivate();
                playerChild1.ShowHealth();
            }
        }

        /// <summary>
        /// Cancels a ship-change callback that is still pending, so it does not run against a
        /// destroyed player.
        /// </summary>
        void OnDestroy()
        {
            if (delayTween != null)
            {
                LeanTween.cancel(delayTween.uniqueId);
            }
        }

        public void ActiveShield()
        {
            canDamage = false;
            shield.SetActive(true);
            // Stopping the earlier countdown lets a repeat call extend the shield. Example: raised
            // at 0 seconds and again at 3, it ends at 8, not at 5.
            if(waitForDeactiveShield != null)
            {
                StopCoroutine(waitForDeactiveShield);
            }
            waitForDeactiveShield = StartCoroutine(WaitForDeactiveShield());
        }

        void DeactiveShield()
        {
            canDamage = true;
            shield.SetActive(false);
        }

        IEnumerator WaitForDeactiveShield()
        {
            // WaitForSeconds uses scaled time, so changing timeScale stretches or shortens the
            // shield.
            yield return new WaitForSeconds(5.0f);
            DeactiveShield();
            playerItems.IsUsingItem = false;
        }

    }
}
