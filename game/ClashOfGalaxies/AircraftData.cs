using UnityEngine;

namespace ClashOfGalaxies
{
    /// <summary>
    /// A ship's stats per upgrade level, and the gem price of each next level. The tables are in
    /// the Data folder.
    /// </summary>
    public class AircraftData : ScriptableObject
    {
        [SerializeField] private int[] power;
        [SerializeField] private int[] armor;
        [SerializeField] private int[] hp;
        /// <summary>
        /// Entry i is the price of going from level i to level i + 1.
        /// </summary>
        [SerializeField] private int[] powerUpGem;
        [SerializeField] private int[] armorUpGem;
        [SerializeField] private int[] hpUpGem;

        public int GetPower(int level) { return power[level]; }
        public int GetArmor(int level) { return armor[level]; }
        public int GetHP(int level) { return hp[level]; }

        public int GetPowerUp(int level) { return GetGain(power, level); }
        public int GetArmorUp(int level) { return GetGain(armor, level); }
        public int GetHPUp(int level) { return GetGain(hp, level); }

        public int GetPowerUpGem(int level) { return GetPrice(powerUpGem, level); }
        public int GetArmorUpGem(int level) { return GetPrice(armorUpGem, level); }
        public int GetHPUpGem(int level) { return GetPrice(hpUpGem, level); }

        /// <summary>
        /// The gain to the next level, 0 at the top level.
        /// </summary>
        private static int GetGain(int[] values, int level)
        {
            return level + 1 < values.Length ? values[level + 1] - values[level] : 0;
        }

        private static int GetPrice(int[] prices, int level)
        {
            return level < prices.Length ? prices[level] : 0;
        }
    }
}
