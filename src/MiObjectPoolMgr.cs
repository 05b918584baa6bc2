using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of UI items by key: Spawn reuses a recycled item of that key or copies the template,
/// Recycle parks an item under the pool's own root until it is spawned again.
/// </summary>
public class MiObjectPoolMgr
{
    private static MiObjectPoolMgr _instance;
    private readonly Dictionary<string, Stack<GameObject>> _pools = new Dictionary<string, Stack<GameObject>>();
    private Transform _root;

    public static MiObjectPoolMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MiObjectPoolMgr();
            }
            return _instance;
        }
    }

    public GameObject Spawn(string key, GameObject template)
    {
        Stack<GameObject> pool;
        if (_pools.TryGetValue(key, out pool))
        {
            while (pool.Count > 0)
            {
                GameObject go = pool.Pop();
                if (go != null)
                {
                    go.transform.SetParent(null, false);
                    return go;
                }
            }
        }
        return template == null ? null : Object.Instantiate(template);
    }

    public void Recycle(string key, GameObject go)
    {
        if (go == null)
        {
            return;
        }
        if (_root == null)
        {
            _root = new GameObject("MiObjectPool").transform;
            Object.DontDestroyOnLoad(_root.gameObject);
        }
        go.transform.SetParent(_root, false);
        Stack<GameObject> pool;
        if (!_pools.TryGetValue(key, out pool))
        {
            _pools[key] = pool = new Stack<GameObject>();
        }
        pool.Push(go);
    }
}
