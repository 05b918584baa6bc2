using System.Collections.Generic;
using UnityEngine;

// Asset bundles kept loaded while a map is shown; leaving the map unloads them all.
public static class GameCacheAssetBundleManager
{
    private static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    public static void ReleaseAllAssetBundle()
    {
        foreach (AssetBundle bundle in bundles.Values)
        {
            if (bundle != null) bundle.Unload(false);
        }
        bundles.Clear();
    }
}
