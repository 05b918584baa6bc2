using System.Collections.Generic;
using TeldeRia.Common.Resource;
using UnityEngine;

/// <summary>
/// Frees loaded bundles that no user holds any more (persistent ones stay): a few at a time while
/// a map is switched, or all at once when the world is reset.
/// </summary>
public class ResourceManager
{
    private static ResourceManager _instance;

    public static ResourceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ResourceManager();
            }
            return _instance;
        }
    }

    /// <summary>Releases at most budget bundles and returns the budget left.</summary>
    public int CleanCount(int budget)
    {
        List<AssetbundleLoader> unused = new List<AssetbundleLoader>();
        foreach (AssetbundleLoader loader in AssetbundleLoader.allRequests.Values)
        {
            if (unused.Count >= budget)
            {
                break;
            }
            if (loader != null && !loader.persisent && !loader.UIpersisent && loader.users.Count > 0 && loader.NullUser())
            {
                unused.Add(loader);
            }
        }
        foreach (AssetbundleLoader loader in unused)
        {
            loader.RemoveRefCount(true);
        }
        return budget - unused.Count;
    }

    public void CleanAll()
    {
        CleanCount(int.MaxValue);
        Resources.UnloadUnusedAssets();
    }
}
