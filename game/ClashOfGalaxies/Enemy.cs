/*
 * Base for regular enemies: it scales its contact damage by difficulty and can be hit only while
 * on screen. On death it rolls to drop gold, gems or another item, and plays the death sound when
 * the player made the kill. MoveToEndPos halts the spline and tweens the enemy to endPosition;
 * arriving sets canShake so subclasses may shake on hits. Attack is an empty hook that subclasses
 * fill and turn managers call, and Restart clears shaking and tweens for reuse.
 */
using MyTools;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

namespace ClashOfGalaxies
{
    public class Enemy : BaseEnemy
    {
        [SerializeField] private int damage;
        [SerializeField] protected Vector3 endPosition;
        protected bool onCompletedMoveToEndPos;
        protected bool canShake;

        [SerializeField] private DroppingItemType droppingItemType = DroppingItemType.Gold;
        [SerializeField] [Range(0, 100)] private int droppingPercent = 100;
        [SerializeField] private int goldOrGemAmount = 1;

        public EnemyAttackType AttackType;

        public void SetAttackType(EnemyAttackType type)
        {
            AttackType = type;
        }

        public enum EnemyAttackType
        {
            Attack1,
            Attack2,
        }

        public int Damage => damage;
        public bool CanDamage { get; set; }

        protected virtual void Start()
        {
            // Example: damage 10 at a factor of 1.25 gives 12.5, truncated to 12. Start runs once
            // per instance, so reusing a pooled enemy does not scale it again.
            damage = (int)(damage * GamePlayUI.Instance.DifficultFactor);
        }

        public void SetDroppingItemType(DroppingItemType type)
        {
            droppingItemType = type;
        }
        public void CheckToDropItems()
        {
            // The roll is 1 to 100, so droppingPercent 100 always drops. goldOrGemAmount sets the
            // count only for gold or gems.
            if (Random.Range(1, 101) <= droppingPercent)
            {
                if (droppingItemType == DroppingItemType.Gold)
                {
                    DroppingItemManager.Instance.DropGolds(transform.position, goldOrGemAmount);
                }
                else if (droppingItemType == DroppingItemType.Gem)
                {
                    DroppingItemManager.Instance.DropGems(transform.position, goldOrGemAmount);
                }
                else
                {
                    DroppingItemManager.Instance.DropItems(transform.position, droppingItemType);
                }
            }
        }

        public override void OnTakeDamage(int power)
        {
            base.OnTakeDamage(power);
            SoundManager.Instance.PlaySound(SoundManager.Instance.player_bullet);
        }
        public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
        {
            base.Die(type);
            CheckToDropItems();
            if (type == EnemyKilledBy.Player) SoundManager.Instance.PlaySound(SoundManager.Instance.enemy_die);
        }

        protected void OnBecameVisible()
        {
            CanDamage = true;
        }
        protected void OnBecameInvisible()
        {
            CanDamage = false;
            onCompletedMoveToEndPos = false;
        }

        public override void Restart()
        {
            base.Restart();

            canShake = false;
            LeanTween.cancel(gameObject);
        }

        public void SetEndPosition(Vector3 pos)
        {
            endPosition = pos;
        }

        public void MoveToEndPos()
        {
            M_SplineMove.Stop();
            // Reusing the spline's speed keeps this last stretch at the pace the enemy had on its
            // path.
            gameObject.MoveWithSpeed(endPosition, M_SplineMove.speed).setOnComplete(OnCompletedMoveToEndPos);
        }
        private void OnCompletedMoveToEndPos()
        {
            onCompletedMoveToEndPos = true;
            canShake = true;
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.collider.CompareTag(TagName.deadzone))
            {
                // The DeadZone cause skips the death sound in Die, but drops are still rolled.
                Die(EnemyKilledBy.DeadZone);
            }
        }

        public virtual void Attack()
        {

        }
    }
}
