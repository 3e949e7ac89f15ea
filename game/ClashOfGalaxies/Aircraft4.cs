/*
 * Defines an enemy whose Attack1 waits a random 0.8 to 1.6 seconds and then fires one pooled
 * bullet straight down. When the object is disabled, the pending shot and any shake tween are
 * stopped, so a pooled or hidden aircraft cannot fire later. Taking damage plays the same short
 * vertical bob as the other aircraft, but only while canShake is set.
 */
using DG.Tweening;
using MyTools;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ClashOfGalaxies
{
    public class Aircraft4 : Enemy
    {
        [SerializeField] private GameObject bullet;
        [SerializeField] private Transform bulletSpawnPoint;

        private IEnumerator attack1Coroutine;

        public override void Attack()
        {
            // Unity cannot start a coroutine on an inactive object, so an inactive aircraft does
            // nothing.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            base.Attack();
            if (AttackType == EnemyAttackType.Attack1)
            {
                attack1Coroutine = Attack1Coroutine();
                StartCoroutine(attack1Coroutine);
            }
        }

        private IEnumerator Attack1Coroutine()
        {
            // The random delay keeps aircraft that attack together from firing at the same moment.
            yield return new WaitForSeconds(Random.Range(0.8f, 1.6f));
            Shoot();
        }

        private void Shoot()
        {
            // The bullet prefab must carry a LinearMoving component, or the next line fails.
            var spawnedBullet = PoolManager.Pools["EnemyBullet"].Spawn(bullet, bulletSpawnPoint.position, Quaternion.identity);
            LinearMoving linearMoving = spawnedBullet.GetComponent<LinearMoving>();
            linearMoving.Go(Vector2.down, false);
        }

        /// <summary>
        /// Clears canShake so no shake starts while disabled; setting it again is left to other
        /// code.
        /// </summary>
        private void OnDisable()
        {
            canShake = false;
            LeanTween.cancel(gameObject);
            StopAllCoroutines();
        }

        /// <summary>
        /// Bobs up 0.2 units for 0.06 s and then returns to the saved y.
        /// </summary>
        public override void OnTakeDamage(int power)
        {
            base.OnTakeDamage(power);
            if (canShake)
            {
                var originalY = transform.localPosition.y;
                LeanTween.cancel(gameObject);
                LeanTween.moveLocal(gameObject, new Vector3(transform.localPosition.x,
                    originalY + 0.2f, transform.localPosition.z), 0.06f).setOnComplete(() =>
                    {
                        LeanTween.moveLocal(gameObject, new Vector3(transform.localPosition.x,
                            originalY, transform.localPosition.z), 0.06f);
                    });
            }
        }
    }
}
