using System;

namespace TeldeRia.Common
{
    /// <summary>
    /// One entry of PathLoadConfig: a config table's type name and the path of its asset.
    /// </summary>
    [Serializable]
    public class KeyValueScriptableObject
    {
        public string ConfigType;
        public string Value;
    }
}
