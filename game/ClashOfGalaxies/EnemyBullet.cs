/*
 * An enemy projectile whose power is scaled by difficulty once in Start. Explosion spawns a scaled
 * effect from the explosion pool at the hit point and then retires the bullet. A deadzone
 * collision retires it without an effect. Bullets flagged as UBH go back to the UBH pool, and all
 * others go to the EnemyBullet pool.
 */
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

namespace ClashOfGalaxies
{
    public class EnemyBullet : MonoBehaviour
    {
        [SerializeField] private float scaleFactor;
        [SerializeField] private GameObject explosionPrefab;
        [SerializeField] private bool isUbhBullet;
        public int Power => power;

        [SerializeField] private int power;

        #region Mono
        private void Start()
        {
            power = (int)(power * GamePlayUI.Instance.DifficultFactor);
        }
        #endregion
        /// <summary>
        /// Stores the value as given; no difficulty scaling is applied here.
        /// </summary>
        public void SetPower(int power)
        {
            this.power = power;
        }
        public void Explosion(Vector2 pos)
        {
            if (explosionPrefab != null)
            {
                PoolManager.Pools["ExplosionPool"].Spawn(explosionPrefab, pos, Quaternion.identity).SetLocalScale(scaleFactor, scaleFactor, scaleFactor);
            }
            SendToPool();
        }
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.collider.CompareTag(TagName.deadzone))
            {
                SendToPool();
            }
        }
        private void SendToPool()
        {
            if (!isUbhBullet)
            {
                PoolManager.Pools["EnemyBullet"].Despawn(transform);
            }
            else
            {
                UbhObjectPool.instance.ReleaseBullet(GetComponent<UbhBullet>(), false);
            }
        }
    }
}
