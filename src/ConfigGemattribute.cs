/*
 * Holds gem attribute rows as a Unity asset. Once the game is running, it indexes them three ways
 * so callers can look up a row by its ID, look up a row by the goods ID it is tied to, or list all
 * rows of a sub-type. InitConfigData must run first, because GetNode, GetStoneTypeList and the
 * sub-type queries read only the dictionaries it fills. Until then they return null, an empty list
 * or 0. The serialized NodeList array is the only source for those dictionaries.
 */
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using TeldeRia.Util;

public class ConfigGemattribute : ScriptableObject,INodeData<GemattributeNode>,IConfigBaseData
{
	public GemattributeNode[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
	
	public GemattributeNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
	
	public string PathXML
	{
		get { return "Assets/assetsbundle/config/gameres/Config/GemHole/Gemattribute.xml";}
	}
	
	public string PathAsset
	{
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	
	public string GemattributePath = "Config/GemHole/Gemattribute.xml";
	
	/// <summary>
	/// Keyed by row ID; filled by InitConfigData only while playing.
	/// </summary>
	public Dictionary<int, GemattributeNode> GemattributeXmlDic = new Dictionary<int, GemattributeNode>();
    //<道具ID，GemattributeNode>
    public Dictionary<int, GemattributeNode> GoodIdGemattribute = new Dictionary<int, GemattributeNode>();
    //<SubType，GemattributeNode>
    public Dictionary<int, List<GemattributeNode>> subTypeDic = new Dictionary<int, List<GemattributeNode>>();

	public bool RuntimeInit
	{
		get { return true; }
	}
	
	//加载Config
	public void InitConfigData()
	{
		// Outside play mode nothing is indexed, so all three dictionaries stay empty in the
		// editor.
		if (Application.isPlaying) 
		{
			GemattributeNode tempNode = null;
			for (int i = 0; i < NodeList.Length; i++) 
			{
				tempNode = NodeList[i];
                int key = tempNode.ID;
				// A duplicate ID is logged but not skipped: the later row replaces the earlier one
				// in the ID index, while both rows are still added to their sub-type list.
				if (GemattributeXmlDic.ContainsKey(key))
				{
					NKDebugTool.LogError("存在相同键值，key:" + key);
				}
				GemattributeXmlDic[key] = tempNode;
                // Goods IDs are not checked for repeats; if two rows share a goods ID, the last
                // one in NodeList wins silently.
                GoodIdGemattribute[tempNode.GoodsID] = tempNode;
                if (!subTypeDic.ContainsKey(tempNode.SubType)) 
                {
                    subTypeDic[tempNode.SubType] = new List<GemattributeNode>();
                }
                // Each list keeps NodeList order, so index 0 is the first row of that sub-type in
                // the array; GetGoodIdBySubType and AutoSuitGetGoodId use it as the default.
                subTypeDic[tempNode.SubType].Add(tempNode);
			}
		}
		
	}

	/// <summary>
	/// With isGood true the argument is treated as a goods ID, otherwise as a row ID; either way an
	/// unmatched key gives null.
	/// </summary>
	public GemattributeNode GetNode(int goodId,bool isGood = false)
	{
		GemattributeNode gemattributeNode = null;
        if (isGood)
        {
            GoodIdGemattribute.TryGetValue(goodId, out gemattributeNode);
        }
		else
		{
			GemattributeXmlDic.TryGetValue(goodId,out gemattributeNode);
		}
		return gemattributeNode;
	}

	/// <summary>
	/// Collects the distinct sub-types of the stones set in the item's holes, in hole order,
	/// matching each StoneId as a goods ID. Unknown stones are skipped. Example: stones whose rows
	/// have sub-types 3, 5, 3 give [3, 5].
	/// </summary>
	public List<int> GetStoneTypeList(GoodsData good)
	{
		List<int> tList = new List<int>();
		if (good == null || good.HoleStates == null || good.HoleStates.Count == 0)
			return tList;
		
		GemattributeNode gemattributeNode = null;
		for (int i = 0; i < good.HoleStates.Count; i++) 
		{
			if(GoodIdGemattribute.TryGetValue(good.HoleStates[i].StoneId,out gemattributeNode))
			{
				if(! tList.Contains(gemattributeNode.SubType))
				{
					tList.Add(gemattributeNode.SubType);
				}
			}
		}
		return tList;
	}

	//先找是否存在指定等级，不存在再使用默认值
	public int GetGoodIdBySubType(int subType,int level = 0)
	{
		// An unknown sub-type returns 0. Example: rows of levels 1, 2, 3 under one sub-type; level
		// 2 returns the level-2 row's goods ID, while level 0 or level 7 returns the first listed
		// row's goods ID.
		int goodId = 0;
		List<GemattributeNode> tList = null;
		if (subTypeDic.TryGetValue(subType,out tList))
		{
			if (level == 0)
			{
				goodId = tList[0].GoodsID;
			}
			else
			{
                // Find returns the first match in list order, so if two rows share a level the
                // earlier one wins.
                GemattributeNode gemattributeNode = tList.Find(q => q.Level == level);
                if (gemattributeNode != null)
                {
					goodId = gemattributeNode.GoodsID;
				}
				else
				{
					goodId = tList[0].GoodsID;
				} 
			}
		}
		return goodId;
	}

    /// <summary>
    /// Gives the same result as GetGoodIdBySubType with level 0: the first row's goods ID for the
    /// sub-type, or 0 when the sub-type is unknown.
    /// </summary>
    public int AutoSuitGetGoodId(int subType)
    {
        int goodId = 0;
        List<GemattributeNode> tList = null;
        if (subTypeDic.TryGetValue(subType,out tList))
        {
            goodId = tList[0].GoodsID;
        }
        return goodId;
    }
}

/// <summary>
/// One serialized gem attribute row; CopyFrom fills every field from the XML attribute of the same
/// name.
/// </summary>
[Serializable]
public class GemattributeNode
{
	public int ID;
	public int GoodsID;
	public string Name;
	public int SubType;
	public int Level;
	public int NeedLevel;
	public int Upgradeneed;
	public int[] RemoveReturn;
	public int[] Score;
	public string	WeaponEffect;
	public string	WeaponDescribe;
	public string ArmorEffect;
	public string ArmorDescribe;
	public string JewelryEffect;
	public string JewelryDescribe;

		
	public void CopyFrom(XElement xml)
	{
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        GoodsID = GameGlobal.GetXElementAttributeInt(xml, "GoodsID");
        Name = GameGlobal.GetXElementAttributeStr(xml, "Name");
        SubType = GameGlobal.GetXElementAttributeInt(xml, "SubType");
        Level = GameGlobal.GetXElementAttributeInt(xml, "Level");
        NeedLevel = GameGlobal.GetXElementAttributeInt(xml, "NeedLevel");
        Upgradeneed = GameGlobal.GetXElementAttributeInt(xml, "Upgradeneed");
        // RemoveReturn and Score are stored in the XML as single attributes and split on '*' into
        // int arrays.
        RemoveReturn = GameGlobal.GetXElementAttributeIntArray(xml, "RemoveReturn", "*");
        Score = GameGlobal.GetXElementAttributeIntArray(xml, "Score", "*");
        WeaponEffect = GameGlobal.GetXElementAttributeStr(xml, "WeaponEffect");
        WeaponDescribe = GameGlobal.GetXElementAttributeStr(xml, "WeaponDescribe");
        ArmorEffect = GameGlobal.GetXElementAttributeStr(xml, "ArmorEffect");
        ArmorDescribe = GameGlobal.GetXElementAttributeStr(xml, "ArmorDescribe");
        JewelryEffect = GameGlobal.GetXElementAttributeStr(xml, "JewelryEffect");
        JewelryDescribe = GameGlobal.GetXElementAttributeStr(xml, "JewelryDescribe");
	}
}
