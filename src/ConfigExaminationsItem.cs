/*
 * Builds the item-stage ID lookup from the serialized ExaminationsNode rows and publishes it as
 * ConfigExaminations.ItemXmlNodeDict, which GetItemXmlNodeByID reads.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class ConfigExaminationsItem : ScriptableObject, INodeData<ExaminationsNode>, IConfigBaseData
{
    public ExaminationsNode[] _NodeList;
    public ExaminationsNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset = null;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/ExaminationsItem.xml"; } }
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
    public bool RuntimeInit { get { return true; } }
    #region custom

    /// <summary>
    /// After InitConfigData, the static field refers to this same dictionary object, not a copy.
    /// </summary>
    private Dictionary<int, ExaminationsNode> ItemXmlNodeDict = new Dictionary<int, ExaminationsNode>();
    public void InitConfigData()
    {
        // Outside play mode nothing is built and the static table keeps its previous value.
        if (Application.isPlaying)
        {
            ExaminationsNode config = null;
            int key;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                config = _NodeList[i];
                key = config.ID;
                // A repeated ID is logged, and the later row replaces the earlier one.
                if (ItemXmlNodeDict.ContainsKey(key))
                {
                    // 存在相同键值
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                ItemXmlNodeDict[key] = config;
            }
            // Once this dictionary is non-empty, GetItemXmlNodeByID stops requesting the config
            // again.
            ConfigExaminations.ItemXmlNodeDict = ItemXmlNodeDict;
        }
    }

    #endregion custom
}
