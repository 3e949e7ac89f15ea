/*
 * Absorbs enemy bullets. When one collides with this object, the bullet's explosion is triggered
 * at the first contact point. Power is set in the Inspector and is read only through the property.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class PlayerShield : MonoBehaviour
    {
        public int Power { get => power; }

        [SerializeField]
        private int power;

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.collider.CompareTag("EnemyBullet"))
            {
                EnemyBullet enemyBullet = collision.transform.GetComponent<EnemyBullet>();
                enemyBullet.Explosion(collision.contacts[0].point);
                return;
            }
        }
    }
}
