/*
 * Runs a companion ship that fires one main laser and two swing lasers, turning each laser's hit
 * callback into damage on the enemies it strikes. Damage is based on currentPower, which
 * SetLaserPower derives from the global power level at Start, on each enable and on every
 * power-level message. Activate and Deactivate toggle the GameObject, which drives OnEnable and
 * OnDisable and so adds or removes the message listener. Swing lasers appear from level 2, and
 * wider beams come at levels 3 and 4.
 */
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.Events;

namespace ClashOfGalaxies
{
    public class Jupiter : PlayerChild
    {
        [SerializeField]
        private ZaltebexLaser leftSwingLaser;
        [SerializeField]
        private ZaltebexLaser mainLaser;
        [SerializeField]
        private ZaltebexLaser rightSwingLaser;
        [SerializeField]
        private LineRenderer leftSwingLineRenderer;
        [SerializeField]
        private LineRenderer mainLineRenderer;
        [SerializeField]
        private LineRenderer rightSwingLineRenderer;

        [SerializeField]
        private float swingPowerScale;
        [SerializeField]
        private float mainPowerScale;

        protected override void Start()
        {
            base.Start();
            // Only here are the swing lasers switched off at level 1; SetLaserPower can turn them
            // on but never off.
            if (GamePlayUI.Instance.PowerLevel > 1)
            {
                leftSwingLaser.gameObject.SetActive(true);
                rightSwingLaser.gameObject.SetActive(true);
            }
            else
            {
                leftSwingLaser.gameObject.SetActive(false);
                rightSwingLaser.gameObject.SetActive(false);
            }

            SetLaserPower();

            // Both swing lasers share OnSwingLaserHit, so they deal the same scaled damage, while
            // the main laser uses its own handler and scale.
            leftSwingLaser.OnLaserDamageTarget += OnSwingLaserHit;
            mainLaser.OnLaserDamageTarget += OnMainLaserHit;
            rightSwingLaser.OnLaserDamageTarget += OnSwingLaserHit;
        }

        private void OnEnable()
        {
            // Paired with RemoveListener so a disabled companion receives no power-level messages;
            // the level reached meanwhile is applied as it comes back.
            MessageDispatcher.AddListener(EventID.ON_INCREASE_POWER_LEVEL, OnIncreasePowerLevel, true);
            SetLaserPower();
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener(EventID.ON_INCREASE_POWER_LEVEL, OnIncreasePowerLevel, true);
        }

        private void OnIncreasePowerLevel(IMessage msg)
        {
            SetLaserPower();
        }

        /// <summary>
        /// Applies the changes of every level up to the current one, so a companion that missed
        /// some levels catches up. Level 1 leaves currentPower and the widths unchanged, and widths
        /// are never set back.
        /// </summary>
        private void SetLaserPower()
        {
            if (GamePlayUI.Instance.PowerLevel >= 2)
            {
                // The blocks run in order and each overwrites currentPower, so the highest level
                // reached wins: with power 10, level 2 gives 13, level 3 gives 16 and level 4
                // gives 20, each truncated to int.
                currentPower = (int)(power * 1.33f);
                leftSwingLaser.gameObject.SetActive(true);
                rightSwingLaser.gameObject.SetActive(true);
            }
            if (GamePlayUI.Instance.PowerLevel >= 3)
            {
                currentPower = (int)(power * 1.66f);
                leftSwingLineRenderer.startWidth = 1.5f;
                leftSwingLineRenderer.endWidth = 1.5f;
                rightSwingLineRenderer.startWidth = 1.5f;
                rightSwingLineRenderer.endWidth = 1.5f;
            }
            if (GamePlayUI.Instance.PowerLevel >= 4)
            {
                currentPower = (int)(power * 2f);
                mainLineRenderer.startWidth = 1.5f;
                mainLineRenderer.endWidth = 1.5f;
            }
        }

        private void OnSwingLaserHit(RaycastHit2D hitInfo)
        {
            // Hits on colliders without EnemyDetectHit are ignored.
            EnemyDetectHit enemy = hitInfo.collider.GetComponent<EnemyDetectHit>();

            if (enemy != null)
            {
                // The product is truncated toward zero, so swingPowerScale 0.5 with currentPower
                // 13 gives 6.5 and deals 6.
                enemy.TakeDamage((int)(swingPowerScale * currentPower));
            }
        }

        private void OnMainLaserHit(RaycastHit2D hitInfo)
        {
            EnemyDetectHit enemy = hitInfo.collider.GetComponent<EnemyDetectHit>();

            if (enemy != null)
            {
                enemy.TakeDamage((int)(mainPowerScale * currentPower));
            }
        }

        public override void Activate()
        {
            // Enabling the object triggers OnEnable, which re-subscribes and reapplies the current
            // power level.
            gameObject.SetActive(true);
        }

        public override void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public override void CreatePools()
        {
        }
    }
}
