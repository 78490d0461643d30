// Stand-in for PoolManager: PathologicalGames SpawnPool, PrefabPool, PrefabsDict and SpawnPoolsDict (5.x names),
// reduced to what Pool.cs calls; leaves out preloading, culling, limits, spawn messages and the IDictionary views.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// A pool of instances under this object. Registers itself in PoolManager.Pools when it wakes.
    public class SpawnPool : MonoBehaviour
    {
        /// The key in PoolManager.Pools (read at each lookup, so it may be set after AddComponent).
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        internal List<PrefabPool> _prefabPools = new List<PrefabPool>();
        internal List<Transform> _spawned = new List<Transform>();
        public PrefabsDict prefabs = new PrefabsDict();

        void Awake()
        {
            PoolManager.Pools.Add(this);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            _prefabPools.Add(prefabPool);
            prefabs._Add(prefabPool.prefab.name, prefabPool.prefab);
        }

        /// A despawned instance of the prefab named prefabName comes back active; else a new copy is made.
        /// Either way it sits under this pool at the world origin. An unknown name throws KeyNotFoundException.
        public Transform Spawn(string prefabName)
        {
            Transform prefab = prefabs[prefabName];
            PrefabPool prefabPool = null;
            foreach (PrefabPool pp in _prefabPools)
            {
                if (pp.prefab == prefab)
                {
                    prefabPool = pp;
                }
            }
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab);
                _prefabPools.Add(prefabPool);
            }
            Transform inst = prefabPool.SpawnInstance();
            inst.parent = transform;
            inst.position = Vector3.zero;
            inst.rotation = Quaternion.identity;
            _spawned.Add(inst);
            return inst;
        }

        /// Deactivates a spawned instance and keeps it for the next Spawn of its prefab.
        public void Despawn(Transform instance)
        {
            foreach (PrefabPool pp in _prefabPools)
            {
                if (pp._spawned.Contains(instance))
                {
                    pp._spawned.Remove(instance);
                    pp._despawned.Add(instance);
                    instance.gameObject.SetActive(false);
                    _spawned.Remove(instance);
                    return;
                }
                if (pp._despawned.Contains(instance))
                {
                    Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " has already been despawned.");
                    return;
                }
            }
            Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " is not in this pool.");
        }
    }

    /// The instances of one prefab. The option fields are kept for the caller; this stand-in ignores them.
    public class PrefabPool
    {
        public int preloadAmount;
        public bool limitInstances;
        public bool limitFIFO;
        public bool cullDespawned;
        public int cullAbove;
        public int cullDelay;
        public int cullMaxPerPass;
        internal Transform prefab;
        internal List<Transform> _spawned = new List<Transform>();
        internal List<Transform> _despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal Transform SpawnInstance()
        {
            Transform inst;
            if (_despawned.Count > 0)
            {
                inst = _despawned[0];
                _despawned.RemoveAt(0);
            }
            else
            {
                inst = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
                // PoolManager names instances by count: "Name(Clone)001".
                inst.name += (_spawned.Count + _despawned.Count + 1).ToString("#000");
            }
            _spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        /// Destroys every instance, spawned or not, and forgets the prefab.
        internal void SelfDestruct()
        {
            foreach (Transform inst in _despawned)
            {
                if (inst != null)
                {
                    Object.Destroy(inst.gameObject);
                }
            }
            foreach (Transform inst in _spawned)
            {
                if (inst != null)
                {
                    Object.Destroy(inst.gameObject);
                }
            }
            _spawned.Clear();
            _despawned.Clear();
            prefab = null;
        }
    }

    /// Prefabs by name, as the pools know them.
    public class PrefabsDict
    {
        readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        internal Transform this[string key]
        {
            get { return prefabs[key]; }
        }

        internal void _Add(string prefabName, Transform prefab)
        {
            prefabs[prefabName] = prefab;
        }

        internal void _Clear()
        {
            prefabs.Clear();
        }
    }

    /// The registered pools, found by their poolName; the last live one registered wins, so a pool
    /// destroyed with its scene (== null) is passed over.
    public class SpawnPoolsDict
    {
        readonly List<SpawnPool> pools = new List<SpawnPool>();

        internal void Add(SpawnPool pool)
        {
            pools.Add(pool);
        }

        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!TryGetValue(key, out pool))
                {
                    throw new KeyNotFoundException("No SpawnPool named " + key + " is registered.");
                }
                return pool;
            }
        }

        public bool TryGetValue(string key, out SpawnPool value)
        {
            for (int i = pools.Count - 1; i >= 0; i--)
            {
                if (pools[i] != null && pools[i].poolName == key)
                {
                    value = pools[i];
                    return true;
                }
            }
            value = null;
            return false;
        }
    }
}
