// Stand-in for Lean Pool (Lean.Pool.LeanPool): spawns clones of a prefab, reusing despawned ones, and despawns them
// (deactivated and kept for reuse) after a delay counted on the engine stand-in's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Pool
{
    public static class LeanPool
    {
        static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
        static readonly Dictionary<GameObject, List<GameObject>> free = new Dictionary<GameObject, List<GameObject>>();
        static readonly List<(GameObject clone, float left)> delayed = new List<(GameObject, float)>();

        static LeanPool()
        {
            Engine.OnFrame += () =>
            {
                var due = new List<GameObject>();
                for (int i = delayed.Count - 1; i >= 0; i--)
                {
                    var d = (delayed[i].clone, delayed[i].left - Time.deltaTime);
                    if (d.Item2 > 0) delayed[i] = d;
                    else { due.Insert(0, d.clone); delayed.RemoveAt(i); }
                }
                due.ForEach(DespawnNow);
            };
        }

        /// <summary>A despawned clone of the prefab (moved under parent) or a new one, active.</summary>
        public static GameObject Spawn(GameObject prefab, Transform parent = null)
        {
            if (!free.TryGetValue(prefab, out var list)) free[prefab] = list = new List<GameObject>();
            list.RemoveAll(c => c == null);
            GameObject clone;
            if (list.Count > 0)
            {
                clone = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                clone.transform.SetParent(parent, false);
            }
            else
            {
                clone = Object.Instantiate(prefab, parent);
                prefabOf[clone] = prefab;
            }
            clone.SetActive(true);
            return clone;
        }

        /// <summary>Deactivates the clone after delay seconds (at once for 0) and keeps it for the next Spawn.</summary>
        public static void Despawn(GameObject clone, float delay = 0f)
        {
            if (delay > 0) delayed.Add((clone, delay));
            else DespawnNow(clone);
        }

        static void DespawnNow(GameObject clone)
        {
            if (clone == null) return;
            if (!prefabOf.TryGetValue(clone, out var prefab))
            {
                Debug.Log("LeanPool: " + clone.name + " was not spawned from a pool; destroying it");
                Object.Destroy(clone);
                return;
            }
            var list = free[prefab];
            if (list.Contains(clone)) return;
            clone.SetActive(false);
            list.Add(clone);
        }
    }
}
