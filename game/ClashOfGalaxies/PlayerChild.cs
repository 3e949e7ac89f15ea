/*
 * Base behaviour for one player ship. At Start it reads the ship type's saved upgrade levels,
 * turns them into power, armor and HP through the upgrade data asset, and shows health on the
 * gameplay UI. Collisions send gold, gems and dropped items to the UI and to the parent Player's
 * item handler. Enemy bullets and enemies go into TakeDamage. TakeDamage takes armor into account,
 * hides the ship with an explosion and sound when HP reaches zero, and raises game over if the
 * level is still running. Subclasses supply the pooling and activation hooks.
 */
using PathologicalGames;
using UnityEngine;

namespace ClashOfGalaxies
{
    public abstract class PlayerChild : MonoBehaviour
    {
        [SerializeField]
        protected PlayerType type;
        public PlayerType Type { get { return type; } }

        [SerializeField] private AircraftData upgradeData;
        [SerializeField] private Transform _dieParticle;
        [SerializeField] private Transform _absorbItemParticle;

        private Player player;

        protected int power;
        protected int currentPower;
        protected int armor;
        protected int currentArmor;
        protected int hp;
        private int currentHP;

        public abstract void CreatePools();

        public abstract void Activate();

        public abstract void Deactivate();

        protected virtual void Start()
        {
            // UpgradeData is indexed 0 for power, 1 for armor and 2 for HP, so the array needs at
            // least three entries. It is fetched again for each stat.
            power = upgradeData.GetPower(UpgradeData()[0]);
            armor = upgradeData.GetArmor(UpgradeData()[1]);
            hp = upgradeData.GetHP(UpgradeData()[2]);
            print($"Power: {power}, Armor: {armor}, HP: {hp}");
            currentHP = hp;
            currentArmor = armor;
            currentPower = power;

            // The parent must carry a Player. TakeDamage and every collision branch past the
            // pickups read this field, so they rely on Start having run first.
            player = transform.parent.GetComponent<Player>();
            // The bar gets a fraction of full health, from 0 to 1.
            GamePlayUI.Instance.UpdateHealthBar((float)currentHP / hp);
        }

        /// <summary>
        /// Shows this ship's health when it takes over; before its Start it has none yet, and
        /// Start shows it.
        /// </summary>
        public void ShowHealth()
        {
            if (hp > 0)
            {
                GamePlayUI.Instance.UpdateHealthBar((float)currentHP / hp);
            }
        }

        public void TakeDamage(int damage)
        {
            // Hits are ignored while Player.CanDamage is false or once HP is used up, so a second
            // hit after death cannot run Die again.
            if (!player.CanDamage || currentHP <= 0) return;

            // Armor is subtracted only when the damage exceeds it. Damage 10 against armor 4 deals
            // 6 and plays the hit effect. Damage 3 against armor 4 is not reduced, so all 3 points
            // are taken.
            if (damage > currentArmor)
            {
                damage -= currentArmor;
                GamePlayUI.Instance.PlayPlayerDamageEffect();
            }
            else
            {
                Debug.LogWarning("Damage is less than armor.");
            }
            currentHP -= damage;
            if (currentHP <= 0)
            {
                Die();
                // Game over is raised only from the Running state, so a death after the game has
                // already ended does not raise it a second time.
                if(SkyGameKit.LevelManager.Instance.GameState == SkyGameKit.GameStateType.Running)
                {
                    SkyGameKit.LevelManager.Instance.OnGameStateChange.Invoke(SkyGameKit.GameStateType.GameOver);
                }
                // HP is clamped so the bar never goes negative. For example, 5 HP hit for 8
                // becomes -3, then 0.
                currentHP = 0;
            }
            GamePlayUI.Instance.UpdateHealthBar((float)currentHP / hp);
        }

        private void Die()
        {
            gameObject.SetActive(false);
            // The explosion comes from the pool named "ExplosionPool" and is placed at the ship's
            // position. The ship itself is only deactivated, not destroyed.
            PoolManager.Pools["ExplosionPool"].Spawn(_dieParticle, transform.position, Quaternion.identity);
            SoundManager.Instance.PlaySound(SoundManager.Instance.player_die);
        }

        /// <summary>
        /// Pickups are checked before CanDamage, so they are still collected while the ship cannot
        /// be damaged.
        /// </summary>
        protected void OnCollisionEnter2D(Collision2D collision)
        {
            //hit Gold
            if (collision.collider.CompareTag("DroppingGold"))
            {
                DroppingGold dropGold = collision.transform.GetComponent<DroppingGold>();
                GamePlayUI.Instance.SetCollectedGold(dropGold.Value);
                dropGold.SendToPool();
                SoundManager.Instance.PlaySound(SoundManager.Instance.absorb_gold_gem);
                return;
            }

            //hit Gem
            if (collision.collider.CompareTag("DroppingGem"))
            {
                DroppingGem dropGem = collision.transform.GetComponent<DroppingGem>();
                GamePlayUI.Instance.SetCollectedGem(dropGem.Value);
                dropGem.SendToPool();
                SoundManager.Instance.PlaySound(SoundManager.Instance.absorb_gold_gem);
                return;
            }

            //hit Item in PlayerItems
            if (collision.collider.CompareTag("DroppingItem"))
            {
                DroppingItem dropItem = collision.transform.GetComponent<DroppingItem>();
                // false marks this as a pickup, so OnHitItem does not reduce the stored item
                // count.
                player.PlayerItems.OnHitItem(dropItem.Type, false);
                dropItem.SendToPool();
                SoundManager.Instance.PlaySound(SoundManager.Instance.absorb_item);
                return;
            }

            //hit Enemy Bullet
            if (!player.CanDamage)
            {
                return;
            }
            if (collision.collider.CompareTag("EnemyBullet"))
            {
                EnemyBullet enemyBullet = collision.transform.GetComponent<EnemyBullet>();

                TakeDamage(enemyBullet.Power);
                // The explosion is placed at the first contact point of the collision.
                enemyBullet.Explosion(collision.contacts[0].point);

                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.enemy_bullet);
                }

                return;
            }

            //hit enemy
            if (collision.collider.CompareTag("Enemy"))
            {
                var enemy = collision.transform.GetComponent<Enemy>();

                if(enemy == null)
                {
                    return;
                }

                TakeDamage(enemy.Damage);
                // The enemy is killed only if the ship survives the ram. If the collision kills
                // the ship, the enemy is left in place.
                if (currentHP > 0)
                {
                    enemy.Die(SkyGameKit.EnemyKilledBy.Player);
                }
                return;
            }
        }

        /// <summary>
        /// Maps the ship type to its saved upgrade-level array. Any type not listed falls through
        /// to MarUpgradeLevel.
        /// </summary>
        private int[] UpgradeData()
        {
            switch (type)
            {
                case PlayerType.Jupiter:
                    return DataManager.Instance.PlayerData.JupiterUpgradeLevel;
                case PlayerType.Mercury:
                    return DataManager.Instance.PlayerData.MercuryUpgradeLevel;
                case PlayerType.Saturn:
                    return DataManager.Instance.PlayerData.SaturnUpgradeLevel;
                case PlayerType.Venus:
                    return DataManager.Instance.PlayerData.VenusUpgradeLevel;
                default:
                    return DataManager.Instance.PlayerData.MarUpgradeLevel;
            }
        }
    }
}
