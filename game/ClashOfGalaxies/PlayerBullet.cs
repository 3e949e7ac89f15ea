/*
 * Base for player bullets. It holds the damage power and spawns an explosion effect. It also
 * returns the bullet to the pool that made it: PoolManager's "PlayerBullet" pool, or the Ubh
 * object pool when isUbhBullet is set.
 */
using UnityEngine;
using PathologicalGames;

namespace ClashOfGalaxies
{
    public class PlayerBullet : MonoBehaviour
    {
        [SerializeField]
        protected float scaleFactor;
        [SerializeField]
        protected GameObject explosionPrefab;
        [SerializeField]
        protected bool isUbhBullet;
        [SerializeField]
        protected int power;
        public int Power { get { return this.power; } }

        [SerializeField]
        protected bool nonExplosion = false;

        public void SetPower(int power)
        {
            this.power = power;
        }


        /// <summary>
        /// With nonExplosion set, nothing happens here: no effect is spawned and the bullet is not
        /// returned to its pool. Otherwise a pool named "ExplosionPool" must exist.
        /// </summary>
        public void Explosion(Vector2 pos)
        {
            if (nonExplosion)
                return;
            if (explosionPrefab != null)
            {
                Transform explosionTrans = PoolManager.Pools["ExplosionPool"].Spawn(explosionPrefab, pos, Quaternion.identity);
                explosionTrans.SetLocalScale(scaleFactor, scaleFactor, scaleFactor);
                
            }
            SendToPool();
        }

        protected virtual void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.collider.CompareTag("DeadZone"))
            {
                SendToPool();
            }
        }

        protected void SendToPool()
        {
            if (!isUbhBullet)
            {
                // Despawns only when that pool has this instance spawned, so a repeated call for
                // an already-returned bullet does nothing.
                if (PoolManager.Pools["PlayerBullet"].IsSpawned(this.transform))
                {
                    PoolManager.Pools["PlayerBullet"].Despawn(this.transform);
                }
            }
            else
            {
                UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(this.GetComponent<UbhBullet>(), false);
            }
        }


    }

}
