/*
 * Pickup that, when dropped, gets one random upward push. It then flies to the player once it is
 * within 3 units or auto-collect is on, and goes back to the "DroppingItems" pool when it touches
 * a DeadZone-tagged collider. Drop only raises a flag, so the push is applied in the physics step.
 * SendToPool undoes the homing state, so a reused instance falls normally again.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class DroppingGem : MonoBehaviour
    {
        [SerializeField]
        private int goldValue = 1;

        private Rigidbody2D rigid;
        private bool isDropped;
        private bool moveTowardPlayer;

        public int Value
        {
            get
            {
                return goldValue;
            }
        }

        private void Awake()
        {
            rigid = GetComponent<Rigidbody2D>();
        }

        public void Drop()
        {
            isDropped = true;
        }

        private void FixedUpdate()
        {
            if (isDropped)
            {
                // The horizontal push is -100 to 100 and the vertical push 100 to 300, so the gem
                // always pops upward; clearing the flag limits it to one push per Drop.
                rigid.AddForce(new Vector2(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(100f, 300f)));
                isDropped = false;
            }
        }

        private void Update()
        {
            if (moveTowardPlayer)
            {
                transform.position = Vector3.MoveTowards(transform.position, GamePlayUI.Instance.player.transform.position, Time.deltaTime * 20.0f);
                return;
            }
            if (Vector2.Distance(GamePlayUI.Instance.player.transform.position, transform.position) < 3.0 || GamePlayUI.Instance.IsAutoCollectGoldGem)
            {
                if (!moveTowardPlayer)
                {
                    moveTowardPlayer = true;
                    // Gravity and velocity are cleared so physics does not pull against
                    // MoveTowards, which moves the gem at 20 units per second.
                    rigid.gravityScale = 0.0f;
                    rigid.velocity = Vector2.zero;
                }
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (!collision.collider.CompareTag("DeadZone"))
            {
                return;
            }

            SendToPool();
        }

        public void SendToPool()
        {
            moveTowardPlayer = false;
            rigid.gravityScale = 1f;
            // Despawn runs only for an instance the pool reports as spawned.
            if (PathologicalGames.PoolManager.Pools["DroppingItems"].IsSpawned(transform))
            {
                PathologicalGames.PoolManager.Pools["DroppingItems"].Despawn(transform);
            }
        }
    }
}
