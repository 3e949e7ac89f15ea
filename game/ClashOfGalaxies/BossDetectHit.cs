/*
 * A hitbox that sends player bullet and shield hits straight to its Boss, skipping the visibility
 * and HP checks the enemy hitbox makes. A bullet still explodes at the first contact point.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class BossDetectHit : EnemyDetectHit
    {
        [SerializeField] private Boss boss;
        public override void TakeDamage(int damage)
        {
            boss.TakeDamage(damage);
        }
        protected override void OnCollisionEnter2D(Collision2D collision)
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
        /// <summary>
        /// Left empty so a deadzone trigger never calls the base's enemy.Die for a boss.
        /// </summary>
        protected override void OnTriggerEnter2D(Collider2D collider)
        {
            //skip base code
        }
    }
}
