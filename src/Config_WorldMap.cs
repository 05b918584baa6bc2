/*
 * Keeps world map entries in a ScriptableObject and indexes them by MapCode for name lookups.
 * InitConfigData indexes the serialized array. PreCacheWorldMapXmlNodes is a coroutine that
 * instead reads the WorldMap XML into the same dictionary, yielding now and then so the work
 * spreads over frames. GetMapNameByMapCode reads only from that dictionary and returns an empty
 * string for unknown codes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UnityEngine;

public class ConfigWorldMap : ScriptableObject ,INodeData<WorldMapNode>, IConfigBaseData
{
	public WorldMapNode[] _NodeList;
    
	public WorldMapNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public bool RuntimeInit { get { return true; } }


    [HideInInspector]
    public string _pathAsset;
    
    public string PathXML
    {
		// Built from the same WorldMap constant that PreCacheWorldMapXmlNodes passes to
		// GetGameResXml.
		get { return "Assets/assetsbundle/config/gameres/" + WorldMap; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    public void InitConfigData()
    {
        WorldMapNode node = null;
        for (int i = 0; i < this.NodeList.Length; i++)
        {
            node = this.NodeList[i];
            int MapCode = node.MapCode;
            // A repeated MapCode is logged, and because the indexer is used, the later row
            // replaces the earlier one.
            if (this.WorldMapXmlDic.ContainsKey(MapCode))
            {
                NKDebugTool.LogError("存在相同键值，key:" + MapCode);
            }

            this.WorldMapXmlDic[MapCode] = node;
        }
    }

    private const string WorldMap = "Config/Map/WorldMap.xml";

    /// <summary>
    /// 缓存所有的地图节点
    /// </summary>
    public Dictionary<int , WorldMapNode> WorldMapXmlDic = new Dictionary<int , WorldMapNode>() ;

    /// <summary>
    /// 预先计算数据，若配置表更新则调用此函数（缓存地图节点）
    /// </summary>
    public IEnumerator PreCacheWorldMapXmlNodes()
    {
        // Exits at once if any entry is present, so it never loads over rows from InitConfigData
        // or from an earlier run.
        if (WorldMapXmlDic.Count > 0)
            yield break;

        float startTime = Time.realtimeSinceStartup;

        // Reads through GetGameResXml, and rows are "Value" elements rather than the "Item"
        // elements the animation-effect tables use.
        XElement xml = GameGlobal.GetGameResXml(WorldMap);
        if (xml == null)
            yield break;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Value");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        WorldMapNode worldMapeNode = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            worldMapeNode = new WorldMapNode();
            worldMapeNode.CopyFrom(xmlNodeList[i]);

            this.WorldMapXmlDic[worldMapeNode.MapCode] = worldMapeNode;

            // Yields one frame whenever i is a multiple of Helper.LoadConfgRunCount. Since i = 0
            // matches, it yields right after the first row; with a count of 50 it yields after
            // rows 0, 50, 100 and so on. The count must be nonzero, or the modulo throws.
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// 获取地图名称
    /// </summary>
    /// <param name="mapCode"></param>
    public string GetMapNameByMapCode(int mapCode)
    {
        string mapName = string.Empty;

        WorldMapNode worldMapNode = null;
        // An unknown code leaves mapName as string.Empty rather than returning null.
        if (WorldMapXmlDic.TryGetValue(mapCode, out worldMapNode))
        {
            mapName = worldMapNode.Name;
        }

        return mapName;
    }
}

#region 配置单个地图
[System.Serializable]
public class WorldMapNode
{
    /// <summary>
    /// 自增流水ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 地图代号
    /// </summary>
    public int MapCode;
    /// <summary>
    /// 地图名字
    /// </summary>
    public string Name;
    /// <summary>
    /// 图片icon的名字
    /// </summary>
    public string Icon;
    /// <summary>
    /// 坐标X
    /// </summary>
    public int PosX;
    /// <summary>
    /// 坐标Y
    /// </summary>
    public int PosY;
    /// <summary>
    /// 地图解锁等级
    /// </summary>
    public int Level;

    /// <summary>
    /// CopyFrom does not read this field, so rows built from XML keep 0 here.
    /// </summary>
    public int DisplayLevel;

    /// <summary>
    /// 从节点信息Copy数据到相应字段
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        MapCode = GameGlobal.GetXElementAttributeInt(xml, "MapCode");
        Name = GameGlobal.GetXElementAttributeStr(xml, "Name");
        Icon = GameGlobal.GetXElementAttributeStr(xml, "Icon");
        PosX = GameGlobal.GetXElementAttributeInt(xml, "PosX");
        PosY = GameGlobal.GetXElementAttributeInt(xml, "PosY");
        Level = GameGlobal.GetXElementAttributeInt(xml, "Level");
    }
}
#endregion
