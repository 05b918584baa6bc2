using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TeldeRia.Common.Manager
{
    /// <summary>
    /// The game's own asset bundles by name (GameRes is the config folder's gameres), opened on
    /// first ask and kept open.
    /// </summary>
    public static class GameAssetBundleManager
    {
        private static Dictionary<string, AssetBundle> s_Bundles = new Dictionary<string, AssetBundle>();

        /// <summary>Null when the game ships no such bundle.</summary>
        public static AssetBundle GetAssetBundle(string name)
        {
            AssetBundle bundle;
            if (s_Bundles.TryGetValue(name, out bundle) && bundle != null)
                return bundle;
            string path = GameXmlManager.ConfigRoot + name.ToLowerInvariant();
            bundle = Directory.Exists(path) ? AssetBundle.LoadFromFile(path) : null;
            s_Bundles[name] = bundle;
            return bundle;
        }
    }
}
