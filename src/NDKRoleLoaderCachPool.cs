using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cache of loaded role models: a removed role whose model carries NDKRoleCachTag is parked,
/// hidden, under "RoleCachRoot" instead of being destroyed. OnClear drops the cached models.
/// </summary>
public class NDKRoleLoaderCachPool
{
    private static NDKRoleLoaderCachPool _instance;
    private readonly List<GameObject> _cached = new List<GameObject>();
    private GameObject _root;

    public static NDKRoleLoaderCachPool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NDKRoleLoaderCachPool();
            }
            return _instance;
        }
    }

    /// <summary>True when the cache took obj.</summary>
    public bool OnCheckRemoveObj(GameObject obj)
    {
        if (obj == null || obj.GetComponent<NDKRoleCachTag>() == null)
        {
            return false;
        }
        if (_root == null)
        {
            _root = GameObject.Find("RoleCachRoot");
            if (_root == null)
            {
                _root = new GameObject("RoleCachRoot");
                Object.DontDestroyOnLoad(_root);
            }
        }
        obj.SetActive(false);
        obj.transform.SetParent(_root.transform, false);
        if (!_cached.Contains(obj))
        {
            _cached.Add(obj);
        }
        return true;
    }

    public void OnClear()
    {
        foreach (GameObject obj in _cached)
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }
        _cached.Clear();
    }
}
