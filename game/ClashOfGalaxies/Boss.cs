/*
 * Shared base for bosses: it tracks HP and takes damage only while canTakeDamage is set. It
 * reports health to the boss bar as a fraction from 0 to 1. At zero HP it calls the subclass's Die
 * and then rolls for dropped items. Start fills HP, shows a full bar and puts hurtColor into the
 * Spine renderer's material as its fill colour.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public abstract class Boss : MonoBehaviour
    {
        public int Damage => damage;

        [SerializeField] protected int damage;
        [SerializeField] protected int maxHP;
        [SerializeField] private int score;
        [SerializeField] private Spine.Unity.SkeletonAnimation skeletonAnimation;

        protected int currentHP;

        protected bool canTakeDamage;
        protected abstract void Die();

        private Material _material;

        [SerializeField] private DroppingItemType droppingItemType = DroppingItemType.Gem;
        [SerializeField] [Range(0, 100)] private int droppingPercent = 100;
        [SerializeField] private int gemAmount = 1;

        [SerializeField] private Color hurtColor = Color.red;

        protected virtual void Start()
        {
            currentHP = maxHP;
            GamePlayUI.Instance.UpdateBossHealthBar(1);
            // sharedMaterial is the material asset shared by every renderer that uses it, so the
            // property changes below reach all of them, not only this boss.
            _material = skeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial;
            _material.SetColor("_FillColor", hurtColor);
            _material.SetFloat("_FillPhase", 0);
        }
        public void TakeDamage(int damage)
        {
            if (!canTakeDamage) return;

            currentHP -= damage;
            // Example: with maxHP 100 and HP 30, a hit of 50 gives -20. That is clamped to 0, so
            // the bar receives exactly 0 and Die runs.
            if (currentHP <= 0)
            {
                currentHP = 0;
                Die();

                CheckToDropItems();
            }
            else
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.player_bullet);
            }
            GamePlayUI.Instance.UpdateBossHealthBar((float)currentHP / maxHP);
        }
        public void CheckToDropItems()
        {
            // Random.Range with ints excludes the top value, so the roll is 1 to 100. A
            // droppingPercent of 100 always drops and 0 never does; gemAmount also sets the gold
            // count.
            if (Random.Range(1, 101) <= droppingPercent)
            {
                if (droppingItemType == DroppingItemType.Gold)
                {
                    DroppingItemManager.Instance.DropGolds(transform.position, gemAmount);
                }
                else if (droppingItemType == DroppingItemType.Gem)
                {
                    DroppingItemManager.Instance.DropGems(transform.position, gemAmount);
                }
                else
                {
                    DroppingItemManager.Instance.DropItems(transform.position, droppingItemType);
                }
            }
        }

        protected virtual void OnDestroy()
        {

        }
    }
}
