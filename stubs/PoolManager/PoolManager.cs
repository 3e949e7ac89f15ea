// Stand-in for Pool Manager (PathologicalGames): named spawn pools that instantiate a prefab on
// first use, hand out inactive instances again after a despawn, and preload.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName] => pools[poolName];

        /// <summary>Makes a pool object of that name in the scene; an existing pool of the name is returned.</summary>
        public SpawnPool Create(string poolName)
        {
            if (pools.TryGetValue(poolName, out SpawnPool existing) && existing != null) return existing;
            SpawnPool pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        internal void Remove(SpawnPool pool)
        {
            if (pools.TryGetValue(pool.poolName, out SpawnPool current) && ReferenceEquals(current, pool)) pools.Remove(pool.poolName);
        }

        internal void Clear() => pools.Clear();
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        void OnDestroy() => PoolManager.Pools.Remove(this);

        /// <summary>Registers a prefab and creates its preloaded, inactive instances.</summary>
        public PrefabPool CreatePrefabPool(PrefabPool prefabPool)
        {
            PrefabPool existing = prefabPools.FirstOrDefault(p => p.prefab == prefabPool.prefab);
            if (existing != null) return existing;
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform instance = Instantiate(prefabPool.prefab, transform);
                instance.gameObject.SetActive(false);
                prefabPool.despawned.Add(instance);
            }
            return prefabPool;
        }

        public Transform Spawn(Transform prefab) => Spawn(prefab, prefab.position, prefab.rotation, transform);
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) => Spawn(prefab, pos, rot, transform);
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot, transform);
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent) => Spawn(prefab.transform, pos, rot, parent);

        /// <summary>Spawns a particle prefab and plays it.</summary>
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            ParticleSystem instance = Spawn(prefab.transform, pos, rot, transform).GetComponent<ParticleSystem>();
            // This stub only plays the particle instance. Pool Manager also despawns a spawned
            // particle system by itself once it stops emitting, but here the caller must despawn
            // it.
            instance.Play();
            return instance;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            PrefabPool pool = prefabPools.FirstOrDefault(p => p.prefab == prefab) ?? CreatePrefabPool(new PrefabPool(prefab));
            pool.despawned.RemoveAll(t => t == null);
            Transform instance = pool.despawned.FirstOrDefault();
            if (instance == null)
            {
                instance = Instantiate(prefab, pos, rot, parent);
            }
            else
            {
                pool.despawned.Remove(instance);
                instance.SetParent(parent);
                instance.position = pos;
                instance.rotation = rot;
            }
            pool.spawned.Add(instance);
            // This stub only activates the instance. Pool Manager also sends an OnSpawned message
            // to the instance, so scripts that reset themselves in OnSpawned are not called here.
            instance.gameObject.SetActive(true);
            return instance;
        }

        public bool IsSpawned(Transform instance) => instance != null && prefabPools.Any(p => p.spawned.Contains(instance));

        /// <summary>Deactivates the instance and keeps it, under the pool or the given parent, for reuse.</summary>
        public void Despawn(Transform instance) => Despawn(instance, transform);
        public void Despawn(Transform instance, Transform parent)
        {
            PrefabPool pool = prefabPools.FirstOrDefault(p => p.spawned.Contains(instance));
            if (pool == null)
            {
                Debug.LogError(poolName + ": " + instance?.name + " was not spawned by this pool.");
                return;
            }
            pool.spawned.Remove(instance);
            pool.despawned.Add(instance);
            // This stub only deactivates the instance. Pool Manager also sends OnDespawned to it
            // first.
            instance.gameObject.SetActive(false);
            instance.SetParent(parent);
        }
    }
}
