/*
 * Maps string keys to string values read from settingurl.xml rows. The rows are serialized as
 * NodeSettingURL entries in the asset. At play time InitConfigData moves them into SettingURLDict
 * keyed by Name and releases the array, and GetValueByName then answers lookups.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// 元素名：NodeSetting
/// </summary>
[System.Serializable]
public class NodeSettingURL
{
    /// <summary>
    /// 属性String，键名
    /// </summary>
    public string Name;
    /// <summary>
    /// 属性String，值
    /// </summary>
    public string Value;

    public void ParseXML(XElement node)
    {
        this.Name = GameGlobal.GetXElementAttributeStr(node, "Name", string.Empty, false);
        this.Value = GameGlobal.GetXElementAttributeStr(node, "Value", string.Empty, false);
    }
}
/// <summary>
/// 加载Xml
/// </summary>
public class ConfigSettingURL : ScriptableObject, INodeData<NodeSettingURL>, IConfigBaseData
{
    public NodeSettingURL[] _nodeList;
    public Dictionary<string, NodeSettingURL> SettingURLDict = new Dictionary<string, NodeSettingURL>();

    #region Config Part
    public string _pathAsset;
    public bool RuntimeInit
    {
        get { return true; }
    }
    public NodeSettingURL[] NodeList
    {
        get { return _nodeList; }
        set { _nodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/settingurl.xml"; }
    }
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        // Runs only in play mode; in the editor the serialized array is left as it is.
        if (Application.isPlaying)
        {
            for (int i = 0; i < NodeList.Length; i++)
            {
                // A duplicate Name is logged but not rejected: the indexer keeps the last row, so
                // keys A, B, A leave A mapped to the third row.
                if (SettingURLDict.ContainsKey(NodeList[i].Name))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + NodeList[i].Name);
                }
                SettingURLDict[NodeList[i].Name] = NodeList[i];
            }
            // After this, the dictionary holds this object's only reference to the rows.
            NodeList = null;
        }
    }

    #endregion

    #region 读取接口
    /// <summary>
    /// 通过key获取值，
    /// </summary>
    public string GetValueByName(string name)
    {
        // Returns string.Empty, not null, when the name has no entry, so a caller cannot tell a
        // missing key from an empty value.
        string result = string.Empty;
        NodeSettingURL node;
        SettingURLDict.TryGetValue(name, out node);
        if (node != null)
        {
            result = node.Value;
        }
        return result;
    }
    #endregion
}
