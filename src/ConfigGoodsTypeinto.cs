/*
 * Holds goods-type info rows read from XML and looks them up by category. In the editor outside
 * play mode, InitConfigData parses the XML into GoodsTypeintoXmlList and clears the serialized
 * array. While playing, it copies that list into GoodsTypeintoXmlNodeDict keyed by Categoriy. The
 * category lookup reads only the dictionary, so it finds entries only after the play-mode branch
 * has run over a filled list.
 */
using TeldeRia.Common;
using TeldeRia.Util;
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;



/// <summary>
/// 道具类型信息表
/// </summary>
public class ConfigGoodsTypeinto : ScriptableObject,INodeData<ConfigPublicItem>,IConfigBaseData
{
	public ConfigPublicItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
	public string NK_CONFIG_GoodsTypeinto_FILE = "Config/GoodsTypeinto.Xml";

	public Dictionary<int, GoodsTypeintoNode> GoodsTypeintoXmlNodeDict = new Dictionary<int, GoodsTypeintoNode>();
	public List<GoodsTypeintoNode> GoodsTypeintoXmlList = new List<GoodsTypeintoNode>();

	public ConfigPublicItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
	
	public string PathXML
	{
		get { return "Assets/assetsbundle/config/gameres/Config/GoodsTypeinto.Xml";}
	}
	
	public string PathAsset
	{
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	
	public bool RuntimeInit
	{
		get { return true; }
	}

	public void PreCacheXmlNodes()
	{
		// A non-empty list counts as already loaded; the method never clears it.
		if (GoodsTypeintoXmlList.Count > 0)
			return;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		NKLog.Debug("PreCacheGoodsTypeintoXmlNodes start...");
		XElement xelem = null;
		if (Application.isEditor)
		{
			// The editor loads through GameXmlManager with its own relative path; a build loads
			// NK_CONFIG_GoodsTypeinto_FILE through GameGlobal.
			xelem =  GameXmlManager.GetGameConfig("gameres/Config/GoodsTypeinto.Xml");
		}
		else
		{
			xelem = GameGlobal.GetGameResXml(NK_CONFIG_GoodsTypeinto_FILE);
		}
		if (xelem == null)
			return;
		
		// Each "Value" element becomes one row, appended in document order.
		List<XElement> xElements = GameGlobal.GetXElementList(xelem,"Value");
		if (xElements == null || xElements.Count <= 0)
			return;
		
		GoodsTypeintoNode tempNode = null;

		for (int i = 0; i < xElements.Count; i++)
		{
			tempNode = new GoodsTypeintoNode();
			tempNode.CopyFrom(xElements[i]);
			this.GoodsTypeintoXmlList.Add(tempNode);
		}
		NKLog.Debug("PreCacheGoodsTypeintoXmlNodes end, used: " + (Time.realtimeSinceStartup - realtimeSinceStartup) + ", count=" + xElements.Count);
		DebugTool.Error("Config {0} Loaded. Count={1}", "Fightingmark", this.GoodsTypeintoXmlNodeDict.Count);
	}

	public GoodsTypeintoNode GetGoodsTypeintoByCategoriy(int categoriy)
	{
		// An empty dictionary gives null; a filled one without that category throws
		// KeyNotFoundException from the indexer.
		if (this.GoodsTypeintoXmlNodeDict.Count < 1)
			return null;

		return this.GoodsTypeintoXmlNodeDict[categoriy];
	}
	
	//加载Config
	public void InitConfigData()
	{
		if (!Application.isPlaying) 
		{
			PreCacheXmlNodes();
			_NodeList = null;
		}
		else
		{
			GoodsTypeintoNode tempNode = null;
			for (int i = 0; i < GoodsTypeintoXmlList.Count; i++)
			{
				// Rows are keyed by category, not ID; Add throws ArgumentException if two rows
				// share a category.
				this.GoodsTypeintoXmlNodeDict.Add(GoodsTypeintoXmlList[i].Categoriy, GoodsTypeintoXmlList[i]);
			}
		}
		
	}
}
