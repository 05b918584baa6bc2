/*
 * Builds the palace-exam ID lookup from the serialized rows during play mode and hands it to
 * ConfigExaminations.PalaceXmlNodeDict for GetPalaceXmlNodeByID.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class ConfigExaminationsPalace : ScriptableObject, INodeData<ExaminationsNode>, IConfigBaseData
{
    public ExaminationsNode[] _NodeList;
    public ExaminationsNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset = null;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/ExaminationsPalace.xml"; } }
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
    public bool RuntimeInit { get { return true; } }
    #region custom
    /// <summary>
    /// After InitConfigData, this is the same object the static field points to, so both see the
    /// same entries.
    /// </summary>
    private Dictionary<int, ExaminationsNode> PalaceXmlNodeDict = new Dictionary<int, ExaminationsNode>();
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            ExaminationsNode config = null;
            int key;
            for (int i = 0; i < _NodeList.Length; ++i)
            {
                config = _NodeList[i];
                key = config.ID;
                // A duplicate ID is logged and overwritten, so the row appearing later in
                // _NodeList wins.
                if (PalaceXmlNodeDict.ContainsKey(key))
                {
                    // 存在相同键值
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                PalaceXmlNodeDict[key] = config;
            }
            // Replaces the static reference only in play mode. In edit mode the static table stays
            // empty and lookups return null.
            ConfigExaminations.PalaceXmlNodeDict = PalaceXmlNodeDict;
        }
    }

    #endregion custom
}
