/*
 * Holds item rows as a Unity asset and serves lookups by item ID and by equipment-set ID. It also
 * offers quality and category checks and sorts the player's bag. Rows reach the ID and set
 * dictionaries by one of three routes: InitConfigData from the serialized array while playing,
 * PreCacheGoodsXmlNodes from the XML file, or ReadBinarySerialize from a binary file. In the
 * editor outside play mode, InitConfigData only runs each row's InitConfigItem. The category
 * helpers and SortByType give meaningful results only after one route has filled GoodsXmlNodeDict.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

public class ConfigGoods : ScriptableObject,INodeData<GoodNode>, IConfigBaseData
{
	public GoodNode[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
	
	public GoodNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
	
	public string PathXML
	{
		get { return "Assets/assetsbundle/config/XmlRes/gameres/Config/Goods.Xml";}
	}
	
	public string PathAsset
	{
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	
	public string NK_CONFIG_GOODS_FILE = "Config/Goods.Xml";
	public string NK_CONFIG_GOODS_FILE_BINARY = "Config/Goods.txt";
	
	public int DRESS_HEAD_CATEGORY = 400;
	public int DRESS_BODY_CATEGORY = 401;
	public int DRESS_WEAPON_CATEGORY = 402;
	public int EQUIP_HEAD_CATEGORY = 0;
	public int EQUIP_BODY_CATEGORY = 1;
	public int EQUIP_WEAPON_CATEGORY = 11;


	/// <summary>
	/// ID index shared by every loader and every lookup in this class.
	/// </summary>
	public Dictionary<int, GoodNode> GoodsXmlNodeDict = new Dictionary<int, GoodNode>();
	/// <summary>
	/// Maps a row's Title to its ID; a repeated title keeps the ID of the last row loaded. Only
	/// InitConfigData fills it.
	/// </summary>
	public Dictionary<string, int> GoodsNamesDict = new Dictionary<string, int>();
	/// <summary>
	/// Equipment-set ID to every row in that set, in load order; rows with set ID 0 are left out.
	/// </summary>
	public Dictionary<int, List<GoodNode>> EquipSetDict = new Dictionary<int, List<GoodNode>>();

	public bool RuntimeInit
	{
		get { return true; }
	}

	//加载Config
	public void InitConfigData()
	{
		// In the editor without play mode only per-row preparation runs; no dictionary is filled.
		if (!Application.isPlaying) 
		{
			GoodNode tempNode;
			for (int i = 0; i < _NodeList.Length; i++)
			{
				tempNode = _NodeList[i];
				tempNode.InitConfigItem();
			}
		}
		else
		{
			GoodNode tempNode = null;
			for (int i = 0; i < NodeList.Length; i++) 
			{
				tempNode = NodeList[i];
				int key = tempNode.ID;
				// A duplicate ID is logged, then the later row replaces the earlier one in the ID
				// index, but setDict has already appended both rows to their set list.
				if (GoodsXmlNodeDict.ContainsKey(key))
				{
					NKDebugTool.LogError("存在相同键值，key:" + key);
				}
				setDict(tempNode);
				GoodsXmlNodeDict[key] = tempNode;
				GoodsNamesDict[tempNode.Title] = key;
			}
		}
		
	}
	
	/// <summary>
	/// Appends the row to its equipment-set list, creating the list on first use; set ID 0 means
	/// the row belongs to no set.
	/// </summary>
	private void setDict(GoodNode node)
	{
		if (node.EquipSetId != 0)
		{
			if (EquipSetDict.ContainsKey(node.EquipSetId))
			{
				EquipSetDict[node.EquipSetId].Add(node);
			}
			else
			{
				List<GoodNode> valueList = new List<GoodNode>();
				valueList.Add(node);
				EquipSetDict.Add(node.EquipSetId, valueList);
			}
		}
	}
	
	/// <summary>
	/// 根据道具id加载相应的XML 结点，ID索引
	/// </summary>
	/// <param name="ID">道具id</param>
	/// <returns>XML 结点</returns>
	public GoodNode GetGoodsXmlNodeByID(int id)
	{
		// IDs of zero or below, and IDs with no row, both give null.
		if (id <= 0) 
		{
			//id不合法
			return null;
		}
		
		GoodNode node = null;
		if (GoodsXmlNodeDict.TryGetValue(id, out node))
		{
			return node;
		}
		return null;
	}
	
	/// <summary>
	/// An existing set returns the stored list itself, so a caller that changes it changes the
	/// shared index; an unknown set gives a new empty list.
	/// </summary>
	public List<GoodNode> GetEquipSetListByEquipSetId(int id)
	{
		List<GoodNode> list = new List<GoodNode>();
		if (EquipSetDict.ContainsKey(id))
		{
			list = EquipSetDict[id];
		}
		return list;
	}
	
	#region Xml配置加载相关
	public void PreCacheGoodsXmlNodes()
	{
		// Any existing entry, from whichever loader, counts as already cached, so the XML is not
		// read.
		if (GoodsXmlNodeDict.Count > 0)
			return;
		
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		XElement xelem = null;
		// The editor loads through GameXmlManager with its own relative path; a build loads
		// NK_CONFIG_GOODS_FILE through GameGlobal.
		if (Application.isEditor)
		{
			xelem = GameXmlManager.GetGameConfig("XmlRes/gameres/Config/Goods.Xml");
		}
		else
		{
			xelem = GameGlobal.GetGameResXml(NK_CONFIG_GOODS_FILE);
		}
		if (xelem == null)
			return;
		
		List<XElement> xElements = GameGlobal.GetXElementList(xelem, "Item");
		if (xElements == null || xElements.Count <= 0)
			return;
		
		GoodNode tempNode = null;
		for (int i = 0; i < xElements.Count; i++)
		{
			tempNode = new GoodNode();
			tempNode.CopyFrom(xElements[i]);
			// The indexer lets a later duplicate ID overwrite the earlier row, while EquipSetDict
			// still receives both; this route leaves GoodsNamesDict empty.
			this.GoodsXmlNodeDict[tempNode.ID] = tempNode;
			if (tempNode.EquipSetId != 0)
			{
				if (EquipSetDict.ContainsKey(tempNode.EquipSetId))
				{
					EquipSetDict[tempNode.EquipSetId].Add(tempNode);
				}
				else
				{
					List<GoodNode> valueList = new List<GoodNode>();
					valueList.Add(tempNode);
					EquipSetDict.Add(tempNode.EquipSetId, valueList);
				}
			}
		}
		NKLog.Debug("PreCacheGoodsXmlNodes end, used: " + (Time.realtimeSinceStartup - realtimeSinceStartup) + ", Item count=" + xElements.Count);
		return;
	}
	
	/// <summary>
	/// Reads the binary file as an ArrayList of GoodNode and adds each entry to the ID and set
	/// indexes. Unlike the XML route it uses Add, so an ID already in GoodsXmlNodeDict, from this
	/// file or an earlier load, throws ArgumentException.
	/// </summary>
	public void ReadBinarySerialize()
	{
		//反序列化
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		NKDebugTool.Log("ReadBinaryGoodsSerialize start...");
		MemoryStream rStream = GameGlobal.GetGameStream(NK_CONFIG_GOODS_FILE_BINARY);
		BinaryFormatter readBiFormat = new BinaryFormatter();
		object readArrayList = readBiFormat.Deserialize(rStream);
		
		ArrayList readList = readArrayList as ArrayList;
		for (int i = 0; i < readList.Count; i++)
		{
			GoodNode itemRead = readList[i] as GoodNode;
			this.GoodsXmlNodeDict.Add(itemRead.ID, itemRead);
			if (itemRead.EquipSetId != 0)
			{
				if (EquipSetDict.ContainsKey(itemRead.EquipSetId))
				{
					EquipSetDict[itemRead.EquipSetId].Add(itemRead);
				}
				else
				{
					List<GoodNode> valueList = new List<GoodNode>();
					valueList.Add(itemRead);
					EquipSetDict.Add(itemRead.EquipSetId, valueList);
				}
			}
		}
		NKDebugTool.Log("ReadBinaryGoodsSerialize end, used: " + (Time.realtimeSinceStartup - realtimeSinceStartup) + ", Item count=" + this.GoodsXmlNodeDict.Count);
	}
	#endregion

	/// <summary>
	/// Returns 0 for non-positive or unknown IDs, otherwise the row's QualityID.
	/// </summary>
	public int GetQualityByID(int id)
	{
		if (id <= 0) 
		{
			//id不合法
			return 0;
		}
		
		GoodNode node = null;
		if (GoodsXmlNodeDict.TryGetValue(id, out node))
		{
			return node.QualityID;
		}
		return 0;
	}

	/// <summary>
	/// Splits the role's goods into three groups and joins them in order: weapons with Using above
	/// 0, then magic weapons with Using above 0, then everything else. The first two groups are
	/// sorted by category ascending and the rest by BagIndex. Goods with no row fall into the last
	/// group, since both category checks return false for them.
	/// </summary>
	public List<GoodsData> SortByType()
	{
		List<GoodsData> myGoodsList = new List<GoodsData>();
		List<GoodsData> unwearedWeapons = new List<GoodsData>();
		List<GoodsData> unwearedMagicWeapons = new List<GoodsData>();
		List<GoodsData> itemsList = new List<GoodsData>();
		List<GoodsData> dataList = GameGlobal.Data.roleData.GoodsDataList;
		for (int i = 0; i < dataList.Count; i++)
		{
			if (IsWeapon(dataList[i].GoodsID) && dataList[i].Using > 0)
			{
				unwearedWeapons.Add(dataList[i]);
			}

			else if (IsMagicWeapon(dataList[i].GoodsID) && dataList[i].Using > 0)
			{
				unwearedMagicWeapons.Add(dataList[i]);
			}

			else
			{
				itemsList.Add(dataList[i]);
			}
			
		}
		// The comparer dereferences the item rows, so every weapon here must have a row; equal
		// categories compare as equal, and their relative order is not kept.
		unwearedWeapons.Sort((gd1, gd2) => { return GetGoodsXmlNodeByID(gd1.GoodsID).Categoriy.CompareTo(GetGoodsXmlNodeByID(gd2.GoodsID).Categoriy); });

		unwearedMagicWeapons.Sort((gd1, gd2) => { return GetGoodsXmlNodeByID(gd1.GoodsID).Categoriy.CompareTo(GetGoodsXmlNodeByID(gd2.GoodsID).Categoriy); });

		itemsList.Sort((gd1, gd2) => { return gd1.BagIndex.CompareTo(gd2.BagIndex); });

		myGoodsList.AddRange(unwearedWeapons);
		myGoodsList.AddRange(unwearedMagicWeapons);
		myGoodsList.AddRange(itemsList);

		return myGoodsList;
	}

	/// <summary>
	/// Categories 0 through 25 inclusive count as weapons; an invalid or unknown ID gives false.
	/// </summary>
	public bool IsWeapon(int goodId)
	{
		GoodNode good = GetGoodsXmlNodeByID(goodId);
		if(good != null)
		{
			return (good.Categoriy >= 0 && good.Categoriy <= 25);
		}
		return false;
	}
	
	/// <summary>
	/// Categories 31 through 38 inclusive count as magic weapons, so 26 to 30 are neither kind.
	/// </summary>
	public bool IsMagicWeapon(int goodId)
	{
		GoodNode good = GetGoodsXmlNodeByID(goodId);
		if(good != null)
		{
			return (good.Categoriy >= 31 && good.Categoriy <= 38);
		}
		return false;
	}
}
