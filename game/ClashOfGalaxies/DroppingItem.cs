/*
 * Item that moves straight down through LinearMoving once Drop is called, and is despawned to the
 * "DroppingItems" pool when it enters a trigger whose object is named DeadZone.
 */
using PathologicalGames;
using UnityEngine;

namespace ClashOfGalaxies
{
    public class DroppingItem : Item
    {
        private LinearMoving linearMoving;

        private void Awake()
        {
            linearMoving = GetComponent<LinearMoving>();
        }

        public void Drop()
        {
            linearMoving.Go(new Vector2(0, -1), true);
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // This matches on the object's name, not its tag.
            if (collider.name.Equals("DeadZone"))
            {
                SendToPool();
            }
        }

        public void SendToPool()
        {
            PoolManager.Pools["DroppingItems"].Despawn(transform);
        }
    }
}
