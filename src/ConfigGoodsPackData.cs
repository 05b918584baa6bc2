/*
 * Holds goods-pack rows, each listing item IDs with optional counts, and serves them by pack ID
 * from the private Datas dictionary. While playing, InitConfigData indexes the serialized rows.
 * Outside play mode it only parses each row's Item text. ParseNode fills the same dictionary from
 * the XML in RootXElement and does nothing once Datas has entries. GetNode reads only Datas.
 */
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using System.Xml.Linq;

public class ConfigGoodsPackData : ScriptableObject,INodeData<NodePackItem>,IConfigBaseData
{
	private XElement RootXElement;
	public NodePackItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
	
	public NodePackItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
	
	public string PathXML
	{
		get { return "Assets/assetsbundle/config/gameres/Config/GoodsPack.xml";}
	}
	
	public string PathAsset
	{
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	
	private string ConfigFileName = "Config/GoodsPack.xml";
	
	private Dictionary<int, NodePackItem> Datas = new Dictionary<int, NodePackItem>();
	
	public bool RuntimeInit
	{
		get { return true; }
	}
	
	//加载Config
	public void InitConfigData()
	{
		if (!Application.isPlaying) 
		{
			NodePackItem tempNode = null;
			for(int i=0; i<_NodeList.Length; i++)
			{
				tempNode = _NodeList[i];
				tempNode.InitConfigItem();
			}
		}
		else
		{
			NodePackItem tempNode = null;
			for (int i = 0; i < NodeList.Length; i++)
			{
				tempNode = NodeList[i];
				int key = tempNode.ID;
				// A duplicate ID is logged and the later row replaces the earlier one.
				if (Datas.ContainsKey(key))
				{
					NKDebugTool.LogError("存在相同键值，key:" + key);
				}
				Datas[key] = tempNode;
			}
		}
		
	}
	
	public NodePackItem GetNode(int ID)
	{
		NodePackItem data = null;
		Datas.TryGetValue(ID, out data);
		// A missing ID logs an error and still returns null, so callers need their own null check.
		if (data == null)
			Debug.LogError("Can Not GetNode in PkConfigLogic:" + ID);
		return data;
	}
	
	private void ParseNode()
	{
		// Any existing entry means the data is already loaded.
		if (Datas.Count > 0)
		{
			return;
		}
		
		XElement xelem = GameGlobal.GetXElement(RootXElement, "config");
		// Each "Goods" element of RootXElement becomes one row, and a repeated ID keeps the last
		// one.
		List<XElement> xElements = GameGlobal.GetXElementList(RootXElement, "Goods");
		if (xElements == null || xElements.Count <= 0)
			return;
		
		NodePackItem tempNode = null;
		for (int i = 0; i < xElements.Count; i++)
		{
			XElement xelement = xElements[i];
			tempNode = new NodePackItem();
			tempNode.CopyFrom(xelement);
			this.Datas[tempNode.ID] = tempNode;
		}
	}
}

[Serializable]
public class NodePackItem
{
	[Serializable]
	public struct ItemInfo
	{
		public int	Num;
		public int	ID;
	}

	public int	ID	;
	public int	Type;
	public int	Checkbagspace;
	public string Item = string.Empty;

	public List<ItemInfo> DropItemInfos = new List<ItemInfo>();
	
	/// <summary>
	/// The type attribute is read in lower case; Item is parsed immediately, so rows built from XML
	/// need no separate InitConfigItem call.
	/// </summary>
	public void CopyFrom (XElement xml)
	{
		ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        Type = GameGlobal.GetXElementAttributeInt(xml, "type");
        Checkbagspace = GameGlobal.GetXElementAttributeInt(xml, "Checkbagspace");
        Item = GameGlobal.GetXElementAttributeStr(xml, "Item");
		InitConfigItem();
	}

	/// <summary>
	/// Item holds entries separated by '|', each "id" or "id,count"; for example "101,2|205" gives
	/// (101, 2) and (205, 0). Entries are appended to DropItemInfos rather than replacing it. An
	/// empty Item yields one empty entry, which makes Convert.ToInt32 throw FormatException.
	/// </summary>
	public void InitConfigItem()
	{
		string[] itemsStr = Item.Split('|');
		foreach (string str in itemsStr)
		{
			string[] temp = str.Split (',');
			ItemInfo item;

			item.ID	= System.Convert.ToInt32(temp[0]);
			// A missing count field is stored as 0.
			item.Num = 0;
			if(temp.Length>1)//有数量字段
				item.Num = System.Convert.ToInt32(temp[1]);

			DropItemInfos.Add(item);
		}
	}
}
