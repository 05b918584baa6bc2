using System.Collections.Generic;
using UnityEngine;

namespace TeldeRia.Common
{
    /// <summary>
    /// The list of config tables to load, with the path of each table's asset.
    /// </summary>
    public class PathLoadConfig : ScriptableObject
    {
        public List<KeyValueScriptableObject> PathAssetBundleAndConfig = new List<KeyValueScriptableObject>();
    }
}
