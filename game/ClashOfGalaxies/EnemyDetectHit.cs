/*
 * A hitbox that relays hits to its Enemy. Player bullets deal their power and explode at the first
 * contact point. Shields deal their power and stay. A deadzone trigger kills the enemy with the
 * DeadZone cause.
 */
using SkyGameKit;
using UnityEngine;
namespace ClashOfGalaxies
{
    public class EnemyDetectHit : MonoBehaviour
    {
        public Enemy enemy;
        protected virtual void OnCollisionEnter2D(Collision2D collision)
        {
            switch (collision.collider.tag)
            {
                case TagName.playerBullet:
                    PlayerBullet bullet = collision.transform.GetComponent<PlayerBullet>();
                    TakeDamage(bullet.Power);
                    bullet.Explosion(collision.contacts[0].point);
                    break;
                case TagName.playerShield:
                    PlayerShield shield = collision.transform.GetComponent<PlayerShield>();
                    TakeDamage(shield.Power);
                    break;
                default:
                    break;
            }
        }
        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.tag == TagName.deadzone)
            {
                enemy.Die(EnemyKilledBy.DeadZone);
            }
        }
        public virtual void TakeDamage(int damage)
        {
            // Hits are dropped while the enemy is off screen or already at zero HP, so a dying
            // enemy is not damaged again.
            if(!enemy.CanDamage) return;

            if(enemy.currentHP <= 0) return;

            enemy.OnTakeDamage(damage);
        }
    }
}
