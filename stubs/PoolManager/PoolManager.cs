// Stand-in for PathologicalGames' PoolManager: a pool spawns copies of the prefab named
// Resources/Pools/<pool>/<prefab> and keeps despawned ones for reuse.
using System.Collections.Generic;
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
        public SpawnPool this[string name]
        {
            get
            {
                if (!pools.TryGetValue(name, out var pool)) pools[name] = pool = new SpawnPool(name);
                return pool;
            }
        }
    }

    public class SpawnPool
    {
        readonly string name;
        readonly Dictionary<string, List<Transform>> idle = new Dictionary<string, List<Transform>>();
        internal SpawnPool(string name) { this.name = name; }

        public Transform Spawn(string prefabName)
        {
            if (idle.TryGetValue(prefabName, out var list))
            {
                list.RemoveAll(t => t == null);
                if (list.Count > 0)
                {
                    var t = list[0];
                    list.RemoveAt(0);
                    t.gameObject.SetActive(true);
                    return t;
                }
            }
            var go = Object.Instantiate(Resources.Load<GameObject>("Pools/" + name + "/" + prefabName));
            go.name = prefabName;
            return go.transform;
        }

        public void Despawn(Transform t)
        {
            t.gameObject.SetActive(false);
            if (!idle.TryGetValue(t.name, out var list)) idle[t.name] = list = new List<Transform>();
            list.Add(t);
        }
    }
}
