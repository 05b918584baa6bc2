/*
 * Holds goods-type rows. While playing, it indexes them by ID into GoodsTypes and copies each
 * row's trade fields into a new TradeGoodsData entry. That entry is appended to the shared
 * ConfigTradeGoodsData list, so that table must be available from DataTableManager when
 * InitConfigData runs, and each run appends another entry per row. Outside play mode
 * InitConfigData does nothing.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using UnityEngine;


public class ConfigGoodsType : ScriptableObject,INodeData<GoodsTypeNode>,IConfigBaseData
{
	private XElement wholeXel;
	public GoodsTypeNode[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
	
	public GoodsTypeNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
	
	public string PathXML
	{
		get { return "Assets/assetsbundle/config/gameres/Config/GoodsType.xml";}
	}
	
	public string PathAsset
	{
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	
	public string FILE_NAME = "Config/GoodsType.xml";
	public string FILE_NAME_BINARY = "Config/GoodsType.txt";

	public Dictionary<int, GoodsTypeNode> GoodsTypes = new Dictionary<int, GoodsTypeNode>();

	public bool RuntimeInit
	{
		get { return true; }
	}
	
	//加载Config
	public void InitConfigData()
	{
		if (Application.isPlaying) 
		{
			GoodsTypeNode tempNode = null;
			for (int i = 0; i < NodeList.Length; i++) 
			{
				tempNode = NodeList[i];
				// Each row is prepared before it is indexed and copied into its trade entry.
				tempNode.initConfigItem ();
				// A repeated ID silently replaces the earlier row here, yet each row still adds
				// its own trade entry.
				GoodsTypes [tempNode.ID] = tempNode;

				#region TradeGoodsData
				ConfigTradeGoodsData.TradeGoodsData node = new ConfigTradeGoodsData.TradeGoodsData();
				node.ID = tempNode.ID;
				node.GoodsID = tempNode.GoodsID;
				node.ToOccupation = tempNode.ToOccupation;
				node.PropTab1 = tempNode.PropTab1;
				node.PropTab2 = tempNode.PropTab2;
				node.EquipType1 = tempNode.EquipType1;
				node.EquipType2 = tempNode.EquipType2;
				node.PropType = tempNode.PropType;
				node.EquipLevel = tempNode.EquipLevel;
				node.EquipColour = tempNode.EquipColour;
				node.ManualInput = tempNode.ManualInput;
				node.MinPrice = tempNode.MinPrice;
				node.BasicPrice = tempNode.BasicPrice;
				node.MaxPrice = tempNode.MaxPrice;
				node.MaxRaise = tempNode.MaxRaise;
				node.MinRaise = tempNode.MinRaise;
				node.Float = tempNode.Float;
				node.GoodsName = tempNode.GoodsName;
				DataTableManager.Get <ConfigTradeGoodsData>().TradeGDatasList.Add(node);
				#endregion
			}
		}
		
	}

	/// <summary>
	/// Scans every indexed row and returns the first whose GoodsID matches, or null. Dictionary
	/// value order is not defined, so when several rows share a goods ID, which one is returned is
	/// not fixed.
	/// </summary>
	public GoodsTypeNode GetNodeByGoodsID(int ID)
	{
		foreach (GoodsTypeNode item in GoodsTypes.Values)
		{
			if (item.GoodsID == ID)
			{
				return item;
			}
		}
		return null;
	}
}
