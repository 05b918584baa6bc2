using System.Collections.Generic;
using UnityEngine;

namespace TeldeRia.Common.Resource
{
    /// <summary>
    /// The loaded assets shared by path, and copies of them made and taken back for reuse. A copy
    /// made with a time to recycle goes back by itself after that many seconds.
    /// </summary>
    public static class ResourceSystem
    {
        private static readonly Dictionary<string, Object> shared = new Dictionary<string, Object>();
        private static readonly Dictionary<Object, Stack<GameObject>> freeCopies = new Dictionary<Object, Stack<GameObject>>();
        private static readonly Dictionary<GameObject, Object> copyOf = new Dictionary<GameObject, Object>();

        /// <summary>The shared asset of the path, or null when none is loaded.</summary>
        public static Object GetSharedResourceNoLoad(string path)
        {
            Object asset;
            return shared.TryGetValue(path, out asset) && asset != null ? asset : null;
        }

        public static void AddLoadedPrefabs(string path, Object asset)
        {
            shared[path] = asset;
        }

        /// <summary>The shared asset of the path, loaded from Resources when none is; cache keeps a loaded one shared.</summary>
        public static Object GetSharedResource(string path, bool cache)
        {
            Object asset = GetSharedResourceNoLoad(path);
            if (asset == null)
            {
                asset = Resources.Load(path);
                if (cache && asset != null)
                {
                    shared[path] = asset;
                }
            }
            return asset;
        }

        public static Object NewObject(string path, float timeToRecycle)
        {
            return NewObject(GetSharedResource(path, true), timeToRecycle);
        }

        /// <summary>An active copy of the prefab, a recycled one when there is.</summary>
        public static Object NewObject(Object prefab, float timeToRecycle)
        {
            if (prefab == null)
            {
                return null;
            }
            GameObject copy = null;
            Stack<GameObject> free;
            // Copies destroyed while recycled compare equal to null and are skipped.
            while (copy == null && freeCopies.TryGetValue(prefab, out free) && free.Count > 0)
            {
                copy = free.Pop();
            }
            if (copy == null)
            {
                copy = Object.Instantiate(prefab) as GameObject;
                if (copy == null)
                {
                    return null;
                }
                copyOf[copy] = prefab;
            }
            copy.SetActive(true);
            if (timeToRecycle > 0f)
            {
                GlobalMethod.DelayAct(timeToRecycle, () => RecycleObject(copy));
            }
            return copy;
        }

        /// <summary>Hides a copy made by NewObject and keeps it for the next one; other objects are left alone.</summary>
        public static void RecycleObject(GameObject obj)
        {
            Object prefab;
            if (obj == null || !copyOf.TryGetValue(obj, out prefab))
            {
                return;
            }
            obj.SetActive(false);
            Stack<GameObject> free;
            if (!freeCopies.TryGetValue(prefab, out free))
            {
                freeCopies[prefab] = free = new Stack<GameObject>();
            }
            // A copy recycled twice (by hand and by its timer) is kept once.
            if (!free.Contains(obj))
            {
                free.Push(obj);
            }
        }
    }
}
