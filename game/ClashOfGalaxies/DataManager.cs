/*
 * Keeps the player's progress and the per-stage records as JSON strings under two PlayerPrefs
 * keys, through one shared instance created on first use. InitData has to run before PlayerData or
 * LevelData are read, because both stay null until it does. Each Save method serializes the whole
 * current object and overwrites its key. Because the serializer options include fields, the public
 * fields of PlayerData and LevelData are written and read back, not only properties.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace ClashOfGalaxies
{
    /// <summary>
    /// Keeps the player's progress and the level records, saved through PlayerPrefs.
    /// </summary>
    public class DataManager
    {
        private const string PLAYER_DATA = "player_data";
        private const string LEVEL_DATA = "level_data";

        /// <summary>
        /// System.Text.Json skips fields unless IncludeFields is set, and both data classes keep
        /// all their values in public fields.
        /// </summary>
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

        private static DataManager _instance;
        /// <summary>
        /// The instance is built on the first read and reused afterwards. The getter has no
        /// locking.
        /// </summary>
        public static DataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataManager();
                }
                return _instance;
            }
        }

        public PlayerData PlayerData { get; private set; }
        public LevelData LevelData { get; private set; }

        /// <summary>
        /// Loads the saved data, or starts a new player's when nothing is saved.
        /// </summary>
        public void InitData()
        {
            PlayerData = Load(PLAYER_DATA, new PlayerData());
            LevelData = Load(LEVEL_DATA, new LevelData());
        }

        /// <summary>
        /// Writes the whole current PlayerData and replaces whatever the key held before, so
        /// InitData must have run first to give it an object to write.
        /// </summary>
        public void SavePlayerData()
        {
            PlayerPrefs.SetString(PLAYER_DATA, JsonSerializer.Serialize(PlayerData, jsonOptions));
        }

        public void SaveLevelData()
        {
            PlayerPrefs.SetString(LEVEL_DATA, JsonSerializer.Serialize(LevelData, jsonOptions));
        }

        /// <summary>
        /// A missing or empty key gives back the newData passed in, which the caller builds even
        /// when saved JSON exists. Stored text that is not valid JSON makes Deserialize throw a
        /// JsonException.
        /// </summary>
        private static T Load<T>(string key, T newData)
        {
            string json = PlayerPrefs.GetString(key, string.Empty);
            return json.Length == 0 ? newData : JsonSerializer.Deserialize<T>(json, jsonOptions);
        }
    }

    [Serializable]
    public class PlayerData
    {
        /// <summary>
        /// A new player starts at level 1, and every other counter starts at 0.
        /// </summary>
        public int Level = 1;
        public int Gold;
        public int Gem;
        public int Fuel;
        public Dictionary<int, int> HighScore = new Dictionary<int, int>();
        public Dictionary<ItemType, int> Items = new Dictionary<ItemType, int>();
        /// <summary>
        /// Upgrade levels per ship, indexed 0 power, 1 armor, 2 hp.
        /// </summary>
        public int[] MarUpgradeLevel = new int[3];
        public int[] JupiterUpgradeLevel = new int[3];
        public int[] MercuryUpgradeLevel = new int[3];
        public int[] SaturnUpgradeLevel = new int[3];
        public int[] VenusUpgradeLevel = new int[3];

        /// <summary>
        /// Gives every ItemType a count of 0, so a new player's Items has a key for each type
        /// before anything is bought or picked up.
        /// </summary>
        public PlayerData()
        {
            foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
            {
                Items[type] = 0;
            }
        }
    }

    [Serializable]
    public class LevelData
    {
        /// <summary>
        /// Length of every per-stage array. Stage numbers 1 to 25 map to indices 0 to 24.
        /// </summary>
        public const int STAGE_COUNT = 25;

        /// <summary>
        /// One entry per stage: 1 normal, 2 hard, 3 crazy.
        /// </summary>
        public int[] Difficulty = CreateStages(1);
        /// <summary>
        /// Stars earned per stage at each difficulty, all 0 for a new record.
        /// </summary>
        public int[] NormalStars = CreateStages(0);
        public int[] HardStars = CreateStages(0);
        public int[] CrazyStars = CreateStages(0);

        /// <summary>
        /// The stage is 1-based, so stage 1 reads Difficulty[0], and 0 or 26 throws
        /// IndexOutOfRangeException. Any stored value other than 2 or 3 gives "normal", including
        /// 0.
        /// </summary>
        public string DifficultNumberToString(int stage)
        {
            switch (Difficulty[stage - 1])
            {
                case 2:
                    return "hard";
                case 3:
                    return "crazy";
                default:
                    return "normal";
            }
        }

        /// <summary>
        /// Called once by each field initializer, so every per-stage array is a separate instance
        /// filled with the given value.
        /// </summary>
        private static int[] CreateStages(int value)
        {
            int[] stages = new int[STAGE_COUNT];
            for (int i = 0; i < stages.Length; i++)
            {
                stages[i] = value;
            }
            return stages;
        }
    }
}
