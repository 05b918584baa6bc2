/*
 * Maps each cultivation level to the experience value stored for it. CopyFrom reads one XML
 * element into a node. At runtime InitConfigData indexes the serialized NodeList by level in
 * CultivationUpXmlNodeDict. Outside play mode InitConfigData does nothing.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;

[System.Serializable]
public class CultivationUpNode
{
    public int level;//修为等级
    public long Value;//修为等阶对应的经验值
    public void CopyFrom(XElement xml)
    {
        level = GameGlobal.GetXElementAttributeInt(xml, "level", -1);
        // Read as a long so large experience totals fit. It is -1 when the attribute is absent.
        Value = GameGlobal.GetXElementAttributeLong(xml, "Value", -1);
    }
}

public class ConfigCultivationUp : ScriptableObject, INodeData<CultivationUpNode>, IConfigBaseData
{
    public CultivationUpNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public string NK_CONFIG_CultivationUp_FILE = "Config/Roleattribute/CultivationUp.Xml";
    /// <summary>
    /// xml 存储表数据
    /// </summary>
    public Dictionary<int, CultivationUpNode> CultivationUpXmlNodeDict = new Dictionary<int, CultivationUpNode>();
    /// <summary>
    /// 是否能够刷新运行时数据
    /// </summary>
    public bool RuntimeInit
    {
        get { return true; }
    }
    /// <summary>
    /// 节点数据对象
    /// </summary>
    public CultivationUpNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    /// <summary>
    /// 存储路径
    /// </summary>
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Roleattribute/CultivationUp.xml"; }
    }
    /// <summary>
    /// 获取当前路径.prefab路径
    /// </summary>
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    /// <summary>
    /// Runtime 和 Asset反序列化进来的方法
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)//运行时解析
        {
            CultivationUpNode node = null;
            int key;
            for (int i = 0; i < NodeList.Length; i++)
            {
                node = NodeList[i];
                key = node.level;
                if (CultivationUpXmlNodeDict.ContainsKey(key))
                {
                    // A repeated level is only logged. The next line keeps the last row for that
                    // level.
                    NKDebugTool.LogError("存在相同键值，key:" + node.level);
                }
                CultivationUpXmlNodeDict[key] = node;
            }
        }
    }
}
