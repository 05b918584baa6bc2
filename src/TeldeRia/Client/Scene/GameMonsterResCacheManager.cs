using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Monster resources kept while a map is shown: their loaded bundles and spare model objects,
/// both dropped when the map is left.
/// </summary>
public static class GameMonsterResCacheManager
{
    private static readonly Dictionary<string, AssetBundle> cachingItems = new Dictionary<string, AssetBundle>();
    private static readonly Dictionary<string, List<GameObject>> objectCachingItems = new Dictionary<string, List<GameObject>>();

    public static void ClearCachingItems()
    {
        foreach (AssetBundle bundle in cachingItems.Values)
        {
            if (bundle != null) bundle.Unload(false);
        }
        cachingItems.Clear();
    }

    public static void ClearObjectCachingItems()
    {
        foreach (List<GameObject> list in objectCachingItems.Values)
        {
            foreach (GameObject go in list)
            {
                if (go != null) Object.Destroy(go);
            }
        }
        objectCachingItems.Clear();
    }
}
