/*
 * A ship that fires pooled bullets in a fan whose width follows the game's power level. Activate
 * shows it and starts a loop that reads the power level every shootTime seconds and fires one,
 * three, five or seven bullets; Deactivate hides it and stops the loop. Each shot comes from its
 * own spawn point and skips itself when that point is inactive. Its power is scaled from the
 * inherited current power. CreatePools must run before the first volley, because every shot spawns
 * from the pool it builds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

namespace ClashOfGalaxies
{
    public class Mars : PlayerChild
    {
        [SerializeField]
        private Transform middleSpawnPoint;
        [SerializeField]
        private Transform leftSpawnPoint1, leftSpawnPoint2, leftSpawnPoint3;
        [SerializeField]
        private Transform rightSpawnPoint1, rightSpawnPoint2, rightSpawnPoint3;
        [SerializeField]
        private Transform bullet;
        [SerializeField]
        private float shootTime;

        [SerializeField]
        private float swingPowerScale;

        [SerializeField]
        private float mainPowerScale;

        /// <summary>
        /// Named "PlayerBullet", the same pool that PlayerBullet.SendToPool despawns into.
        /// </summary>
        private SpawnPool bulletPool;
        private IEnumerator shootCoroutine;

        void OnEnable()
        {
            // Added here and removed in OnDisable with the same arguments, so only an enabled ship
            // is listening.
            com.ootii.Messages.MessageDispatcher.AddListener(EventID.ON_INCREASE_POWER_LEVEL, OnIncreasePowerLevel, true);

        }

        void OnDisable()
        {
            com.ootii.Messages.MessageDispatcher.RemoveListener(EventID.ON_INCREASE_POWER_LEVEL, OnIncreasePowerLevel, true);
        }

        private void OnIncreasePowerLevel(com.ootii.Messages.IMessage msg)
        {
        }

        /// <summary>
        /// The object is activated first because Unity cannot start a coroutine on an inactive
        /// object. The stored enumerator lets Deactivate stop this exact loop.
        /// </summary>
        public override void Activate()
        {
            gameObject.SetActive(true);
            shootCoroutine = ShootCoroutine();
            StartCoroutine(shootCoroutine);
        }

        public override void Deactivate()
        {
            gameObject.SetActive(false);
            // The field is still null if Activate has never run.
            if (shootCoroutine != null)
            {
                StopCoroutine(shootCoroutine);
            }
        }

        /// <summary>
        /// Side shots aim upward with an x component of 0.1, 0.2 or 0.3, growing outward from the
        /// centre, so outer points fire at wider angles. The right side mirrors the left.
        /// </summary>
        void Left1Shoot()
        {
            if (!leftSpawnPoint1.gameObject.activeInHierarchy)
                return;
            Transform bulletTrans = bulletPool.Spawn(bullet);
            bulletTrans.position = leftSpawnPoint1.position;
            bulletTrans.GetComponent<LinearMoving>().Go(new Vector2(-0.1f,1f), true);
            // The int cast truncates: swingPowerScale 0.5 and currentPower 15 give 7.5, which is
            // set as 7. Power is set on every spawn because a pooled bullet keeps the value from
            // its last use.
            bulletTrans.GetComponent<PlayerBullet>().SetPower((int)(swingPowerScale * currentPower));
        }

        void Left2Shoot()
        {
            if (!leftSpawnPoint2.gameObject.activeInHierarchy)
                return;
            Transform bulletTrans = bulletPool.Spawn(bullet);
            bulletTrans.position = leftSpawnPoint2.position;
            bulletTrans.GetComponent<LinearMoving>().Go(new Vector2(-0.2f,1f), true);
            bulletTrans.GetComponent<PlayerBullet>().SetPower((int)(swingPowerScale * currentPower));

        }

        void Left3Shoot()
        {
            if (!leftSpawnPoint3.gameObject.activeInHierarchy)
                return;
            Transform bulletTrans = bulletPool.Spawn(bullet);
            bulletTrans.position = leftSpawnPoint3.position;
            bulletTrans.GetComponent<LinearMoving>().Go(new Vector2(-0.3f,1f), true);
            bulletTrans.GetComponent<PlayerBullet>().SetPower((int)(swingPowerScale * currentPower));

        }
        void MiddleShoot()
        {
            if (!middleSpawnPoint.gameObject.activeInHierarchy)
                return;
            Transform bulletTrans = bulletPool.Spawn(bullet);
            bulletTrans.position = middleSpawnPoint.position;
            bulletTrans.GetComponent<LinearMoving>().Go(Vector2.up, true);
            // The straight-up centre shot uses mainPowerScale rather than the side scale.
            bulletTrans.GetComponent<PlayerBullet>().SetPower((int)(mainPowerScale * currentPower));
        }

        void Right1Shoot()
        {
            if (!rightSpawnPoint1.gameObject.activeInHierarchy)
                return;
            Transform bulletTrans = bulletPool.Spawn(bullet);
            bulletTrans.position = rightSpawnPoint1.position;
            bulletTrans.GetComponent<LinearMoving>().Go(new Vector2(0.1f,1f), true);
            bulletTrans.GetComponent<PlayerBullet>().SetPower((int)(swingPowerScale * currentPower));

        }

        void Right2Shoot()
        {
            if (!rightSpawnPoint2.gameObject.activeInHierarchy)
                return;
            Transform bulletTrans = bulletPool.Spawn(bullet);
            bulletTrans.position = rightSpawnPoint2.position;
            bulletTrans.GetComponent<LinearMoving>().Go(new Vector2(0.2f,1f), true);
            bulletTrans.GetComponent<PlayerBullet>().SetPower((int)(swingPowerScale * currentPower));

        }

        void Right3Shoot()
        {
            if (!rightSpawnPoint3.gameObject.activeInHierarchy)
                return;
            Transform bulletTrans = bulletPool.Spawn(bullet);
            bulletTrans.position = rightSpawnPoint3.position;
            bulletTrans.GetComponent<LinearMoving>().Go(new Vector2(0.3f,1f), true);
            bulletTrans.GetComponent<PlayerBullet>().SetPower((int)(swingPowerScale * currentPower));

        }

        public override void CreatePools()
        {
            //pool
            this.bulletPool = PoolManager.Pools.Create("PlayerBullet");
            PrefabPool bulletPrefabPool = new PrefabPool(this.bullet);
            // Nine instances are preloaded, more than the seven bullets of one level-4 volley.
            bulletPrefabPool.preloadAmount = 9;
            this.bulletPool.CreatePrefabPool(bulletPrefabPool);
        }

        IEnumerator ShootCoroutine()
        {
            while (true)
            {
                // The wait comes first, so the first volley fires one shootTime after Activate
                // rather than at once.
                yield return new WaitForSeconds(shootTime);
                // Levels 1 to 4 fire 1, 3, 5 and 7 bullets; any other value fires nothing that
                // round.
                switch (GamePlayUI.Instance.PowerLevel)
                {
                    case 1:
                        MiddleShoot();
                        break;
                    case 2:
                        Left1Shoot();
                        MiddleShoot();
                        Right1Shoot();
                        break;
                    case 3:
                        Left2Shoot(); Left1Shoot();
                        MiddleShoot();
                        Right1Shoot(); Right2Shoot();
                        break;
                    case 4:
                        Left3Shoot(); Left2Shoot(); Left1Shoot();
                        MiddleShoot();
                        Right1Shoot(); Right2Shoot(); Right3Shoot();
                        break;

                    default:
                        break;
                }

            }

        }
    }
}
