// Stand-in for PoolManager (PathologicalGames): named pools that hand out inactive copies of a prefab again instead of making new ones.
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
        public SpawnPool this[string key] { get { return pools[key]; } }
        internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }
        internal void Remove(SpawnPool pool) { if (pools.TryGetValue(pool.poolName, out var p) && p == pool) pools.Remove(pool.poolName); }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances, cullDespawned;
        public int cullAbove = 50, cullDelay = 60, cullMaxPerPass = 5;
        internal readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        // Registers under poolName, by default the object's name without "Pool".
        void Awake()
        {
            if (poolName == "") poolName = gameObject.name.Replace("Pool", "");
            PoolManager.Pools.Add(this);
        }

        void OnDestroy() { PoolManager.Pools.Remove(this); }

        // A pool for a prefab that has none yet, filled with preloadAmount inactive copies.
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPools.Exists(p => p.prefab == prefabPool.prefab)) return;
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++) prefabPool.despawned.Add(Make(prefabPool, false));
        }

        Transform Make(PrefabPool pool, bool active)
        {
            var t = Instantiate(pool.prefab, transform);
            t.name = pool.prefab.name;
            t.gameObject.SetActive(active);
            return t;
        }

        // A copy of the prefab of that name: a despawned one if there is one, else a new one.
        public Transform Spawn(string prefabName)
        {
            var pool = prefabPools.Find(p => p.prefab.name == prefabName);
            if (pool == null) return null;
            Transform t;
            if (pool.despawned.Count > 0)
            {
                t = pool.despawned[pool.despawned.Count - 1];
                pool.despawned.RemoveAt(pool.despawned.Count - 1);
                t.gameObject.SetActive(true);
            }
            else t = Make(pool, true);
            pool.spawned.Add(t);
            return t;
        }

        public void Despawn(Transform instance)
        {
            var pool = prefabPools.Find(p => p.spawned.Contains(instance));
            if (pool == null) return;
            pool.spawned.Remove(instance);
            pool.despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
        }

        // Destroys every copy and forgets every prefab.
        public void CleanAllPool()
        {
            foreach (var pool in prefabPools)
                foreach (var t in pool.spawned.Concat(pool.despawned)) if (t != null) Destroy(t.gameObject);
            prefabPools.Clear();
            _perPrefabPoolOptions.Clear();
        }
    }
}
