/*
 * A player bullet that ignores collisions, dead zone included, and returns to its pool off-screen.
 */
using UnityEngine;
using PathologicalGames;

namespace ClashOfGalaxies
{
    public class CrescentLight : PlayerBullet
    {
        protected override void OnCollisionEnter2D(Collision2D collision)
        {
        }

        private void OnBecameInvisible()
        {
            SendToPool();
        }

    }
}
