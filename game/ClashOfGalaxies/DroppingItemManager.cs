/*
 * Spawns gold, gem and item pickups at a world position from the pool named "DroppingItems" and
 * starts each pickup's drop. The shared instance is set in Awake, so callers that run before that
 * find Instance null. Only gold drops also report each spawned coin to GamePlayUI.
 */
using System;
using PathologicalGames;
using UnityEngine;

namespace ClashOfGalaxies
{
    /// <summary>
    /// Spawns the pickups that enemies and the boss drop, from the DroppingItems pool.
    /// </summary>
    public class DroppingItemManager : MonoBehaviour
    {
        [SerializeField] private Transform goldPrefab;
        [SerializeField] private Transform gemPrefab;
        [SerializeField] private Transform itemPrefab;

        private static DroppingItemManager _instance;
        public static DroppingItemManager Instance
        {
            get { return _instance; }
        }

        private void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// Each gold dropped is counted, so the victory screen can tell the share collected.
        /// </summary>
        public void DropGolds(Vector3 position, int amount)
        {
            // An amount of 0 or less spawns nothing and counts nothing. An amount of 3 spawns
            // three coins and raises the UI counter three times.
            for (int i = 0; i < amount; i++)
            {
                Spawn(goldPrefab, position).GetComponent<DroppingGold>().Drop();
                GamePlayUI.Instance.IncreaseDroppingGold();
            }
        }

        public void DropGems(Vector3 position, int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                Spawn(gemPrefab, position).GetComponent<DroppingGem>().Drop();
            }
        }

        public void DropItems(Vector3 position, DroppingItemType type)
        {
            DroppingItem item = Spawn(itemPrefab, position).GetComponent<DroppingItem>();
            // The pickup type is matched to ItemType by member name, so every DroppingItemType
            // name must also exist in ItemType, or Enum.Parse throws ArgumentException.
            item.Type = (ItemType)Enum.Parse(typeof(ItemType), type.ToString());
            item.Drop();
        }

        private Transform Spawn(Transform prefab, Vector3 position)
        {
            // Every pickup, whatever its prefab, comes from the same pool, which must already be
            // registered under this name.
            return PoolManager.Pools["DroppingItems"].Spawn(prefab, position, Quaternion.identity);
        }
    }
}
