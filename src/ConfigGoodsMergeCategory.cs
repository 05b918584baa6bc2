/*
 * Holds merge-category rows. While playing, InitConfigData indexes them by ID into
 * ConfigCategoryDict and then drops the serialized array. Outside play mode it only converts each
 * row's Items text into ItemsList.
 */
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfigGoodsMergeCategory : ScriptableObject,INodeData<MergeCategoryNode>,IConfigBaseData
{
	public MergeCategoryNode[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
	
	public MergeCategoryNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
	
	public string PathXML
	{
		get { return "Assets/assetsbundle/config/gameres/Config/GoodsMergeCategory.xml";}
	}
	
	public string PathAsset
	{
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	
	public Dictionary<int, MergeCategoryNode> ConfigCategoryDict = new Dictionary<int, MergeCategoryNode>();
	
	public bool RuntimeInit
	{
		get { return true; }
	}
	
	//加载Config
	public void InitConfigData()
	{
		MergeCategoryNode tempNode = null;
		int key;
		if (Application.isPlaying) 
		{

			for (int i = 0; i < _NodeList.Length; i++) 
			{
				tempNode = _NodeList[i];
			    key = tempNode.ID;
			    // Repeated IDs are not logged; the last row with an ID wins.
			    ConfigCategoryDict[key] = tempNode;
			}
			// From here the rows live only in ConfigCategoryDict; with the array cleared, this
			// branch expects a single call per play session.
			NodeList = null;
		}
		else
		{
			for (int i = 0; i < _NodeList.Length; i++) 
			{
				tempNode = _NodeList[i];
				key = tempNode.ID;
				tempNode.InitConfigItem();
			}
		}
		
	}
}

[Serializable]
public class MergeCategoryNode
{
	public int ID;
	public string Name = String.Empty;
	public string NameTips = String.Empty;
	public string Items = String.Empty;
	public int[] ItemsList;

	public void InitConfigItem()
	{
		// Converts the Items text into ItemsList using ',' as the separator.
		ItemsList = NKConvert.String2IntArray(Items, ',');
	}
}
