/*
 * Runs the player's three item slots and applies each item's effect. Start subscribes to the
 * touch-began and touch-released messages that PlayerMovement broadcasts. It then fills the left,
 * center and right slots from SettingInfo and hides any slot that is None. A touch that raycasts
 * onto a slot uses that item, hides the slot and marks an item as pending. Touches also send the
 * slow-motion fade-out and fade-in messages. OnHitItem is called by ship collisions with dropped
 * items as well, in which case the stored count is left alone.
 */
using com.ootii.Messages;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ClashOfGalaxies
{
    public class PlayerItems : MonoBehaviour
    {
        [SerializeField] private float changeShipReloadTime = 3f;

        [SerializeField] private Player player;
        [SerializeField] private Transform crescentSpawnPoint;
        [SerializeField] private Transform crescentBullet;
        [SerializeField] private GameObject itemPositionHandler;
        [SerializeField] private LayerMask itemsRaycastLayer;
        [SerializeField] private Item leftItem;
        [SerializeField] private Item centerItem;
        [SerializeField] private Item rightItem;
        [SerializeField] private List<Sprite> _spriteItems;
        [SerializeField] private Transform _increasePowerLevelParticle;

        public bool IsUsingItem { get => isUsingItem; set => isUsingItem = value; }
        public bool IsWaitingForUseItem { get => isWaitingForUseItem; set => isWaitingForUseItem = value; }
        
        private bool isUsingItem = false;
        private bool isWaitingForUseItem = false;
        public bool isTouching = false;
        public bool isFirstTouch = true;

        private Coroutine shootCrescentBulletCoroutine;

        private void Start()
        {
            // OnDestroy removes these listeners with the same arguments, so a destroyed instance
            // no longer receives the messages.
            MessageDispatcher.AddListener(EventID.PlayerInput.OnTouchBegan.ToString(), OnTouchBegan, true);
            MessageDispatcher.AddListener(EventID.PlayerInput.OnTouchReleased.ToString(), OnTouchReleased, true);

            leftItem.Type = SettingInfo.LeftItemType;
            centerItem.Type = SettingInfo.CenterItemType;
            rightItem.Type = SettingInfo.RightItemType;

            leftItem.GetComponent<SpriteRenderer>().sprite = GetItemSprite(leftItem.Type);
            centerItem.GetComponent<SpriteRenderer>().sprite = GetItemSprite(centerItem.Type);
            rightItem.GetComponent<SpriteRenderer>().sprite = GetItemSprite(rightItem.Type);

            if (leftItem.Type == ItemType.None)
            {
                leftItem.gameObject.SetActive(false);
            }
            if (centerItem.Type == ItemType.None)
            {
                centerItem.gameObject.SetActive(false);
            }
            if (rightItem.Type == ItemType.None)
            {
                rightItem.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The sprite list is ordered: 0 for Crescent Light, 1 for Damage Shield, and 2 for every
        /// other type, None included. It therefore needs at least three entries.
        /// </summary>
        private Sprite GetItemSprite(ItemType type)
        {
            if (type == ItemType.CrescentLight)
            {
                return _spriteItems[0];
            }
            if (type == ItemType.DamageShield)
            {
                return _spriteItems[1];
            }
            return _spriteItems[2];
        }

        private void OnTouchBegan(IMessage msg)
        {
            // msg.Data must be the Vector3 screen position sent by PlayerMovement.OnTouched. A ray
            // with zero direction hits whichever collider on the items layer lies under that
            // point.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint((Vector3)msg.Data), Vector2.zero, 100f, itemsRaycastLayer);
            
            if(!IsWaitingForUseItem)
            {
                MessageDispatcher.SendMessage(EventID.GamePlayerUI.OnFadeOutSlowMotion.ToString());
            }

            // isFirstTouch stays true until the first release that comes while no item is pending.
            // The touch that starts play therefore cannot use an item.
            if (hit.collider != null && !isFirstTouch)
            {
                Item item = hit.collider.GetComponent<Item>();
                if (item != null)
                {
                    OnHitItem(item.Type, true);

                    // The slot's parent object is hidden, so a used slot stays gone.
                    item.transform.parent.gameObject.SetActive(false);
                    IsWaitingForUseItem = true;
                    // IsWaitingForUseItem is not cleared anywhere in this class. While it is set,
                    // touches no longer send the fade messages, and releases no longer send them
                    // either.
                    GamePlayUI.Instance.DisableItemsColliders();
                }
            }

            isTouching = true;
        }

        private void OnTouchReleased(IMessage msg)
        {
            isTouching = false;
            // The item position handler is shown again on every release, whether or not an item is
            // pending.
            itemPositionHandler.SetActive(true);

            if (!IsWaitingForUseItem)
            {
                isFirstTouch = false;
                MessageDispatcher.SendMessage(EventID.GamePlayerUI.OnFadeInSlowMotion.ToString());
            }
        }

        public void OnHitItem(ItemType itemType, bool fromButton)
        {
            // This flag is set for every item type. In this class only IncreasePowerLevel clears
            // it, at once, and CrescentLight clears it, after its last shot.
            isUsingItem = true;

            switch (itemType)
            {
                case ItemType.ChangeShip:
                    OnHitItemChangeShip();
                    break;
                case ItemType.DamageShield:
                    OnHitItemDamageShield();
                    // fromButton is true only on the slot-tap path, so only a tapped item uses up
                    // stock. ChangeShip and SuperLaser never decrease a count here.
                    if (fromButton)
                    {
                        GameManager.Instance.DecreaseItemAmount(ItemType.DamageShield);
                    }
                    break;
                case ItemType.CrescentLight:
                    OnHitItemCrescentLight();
                    if (fromButton)
                    {
                        GameManager.Instance.DecreaseItemAmount(ItemType.CrescentLight);
                    }
                    break;
                case ItemType.SuperLaser:
                    OnHitItemSuperLaser();
                    break;
                case ItemType.IncreasePowerLevel:
                    IsUsingItem = false;
                    OnHitItemIncreasePowerLevel();
                    if (fromButton)
                    {
                        GameManager.Instance.DecreaseItemAmount(ItemType.IncreasePowerLevel);
                    }
                    break;
                default:
                    break;
            }
        }

        #region Item Function
        private void OnHitItemChangeShip()
        {
            player.ChangeShip();
        }

        private void OnHitItemDamageShield()
        {
            player.ActiveShield();
        }

        private void OnHitItemCrescentLight()
        {
            // Triggering again restarts the volley from the first bullet rather than running two
            // volleys that overlap.
            if (shootCrescentBulletCoroutine != null)
            {
                StopCoroutine(shootCrescentBulletCoroutine);
            }
            shootCrescentBulletCoroutine = StartCoroutine(ShootCrescentBulletCoroutine());
        }

        private void OnHitItemSuperLaser()
        {

        }

        private void OnHitItemIncreasePowerLevel()
        {
            GamePlayUI.Instance.IncreasePowerLevel();
            // The particle is parented to this object so that it follows the ship as it moves.
            PoolManager.Pools["ExplosionPool"].Spawn(_increasePowerLevelParticle, transform.position, Quaternion.identity).
                SetParent(transform);
        }
        #endregion

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener(EventID.PlayerInput.OnTouchBegan.ToString(), OnTouchBegan, true);
            MessageDispatcher.RemoveListener(EventID.PlayerInput.OnTouchReleased.ToString(), OnTouchReleased, true);
        }

        private IEnumerator ShootCrescentBulletCoroutine()
        {
            // Each bullet comes from the pool named "PlayerBullet", at the spawn point's current
            // position, and is sent straight up.
            PoolManager.Pools["PlayerBullet"].Spawn(crescentBullet, crescentSpawnPoint.position, Quaternion.identity).GetComponent<LinearMoving>().Go(Vector2.up, true);
            yield return new WaitForSeconds(1f);

            PoolManager.Pools["PlayerBullet"].Spawn(crescentBullet, crescentSpawnPoint.position, Quaternion.identity).GetComponent<LinearMoving>().Go(Vector2.up, true);
            yield return new WaitForSeconds(1f);

            PoolManager.Pools["PlayerBullet"].Spawn(crescentBullet, crescentSpawnPoint.position, Quaternion.identity).GetComponent<LinearMoving>().Go(Vector2.up, true);

            // This is reached about two seconds after the first shot, once all three bullets are
            // out.
            IsUsingItem = false;
        }
    }
}
