/*
 * Keeps level range rows as a plain list. InitConfigData acts only outside play mode: it copies
 * the serialized rows into dataList and clears the array, and GetDataList hands out that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelScreenData
{
	public int level;

	public int minlevel;

	public int maxLevel;
}
public class ConfigLevelScreen : ScriptableObject, INodeData<LevelScreenData>, IConfigBaseData
{
	public LevelScreenData[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	private string fileName = "LevelScreen.xml";

	public List<LevelScreenData> dataList = new List<LevelScreenData>();

	public bool RuntimeInit
	{
		get
		{
			return false;
		}
	}

	public LevelScreenData[] NodeList
	{
		get
		{
			return this._NodeList;
		}
		set
		{
			this._NodeList = value;
		}
	}

	public string PathXML
	{
		get
		{
			return "Assets/assetsbundle/config/gameres/Config/LevelScreen.xml";
		}
	}

	public string PathAsset
	{
		get
		{
			return this._pathAsset;
		}
		set
		{
			this._pathAsset = value;
		}
	}

	public void InitConfigData()
	{
		if (!Application.isPlaying)
		{
			this.dataList = new List<LevelScreenData>(this._NodeList);
			this.NodeList = null;
		}
	}

	public List<LevelScreenData> GetDataList()
	{
		// Returns the stored list itself, so changes made by a caller alter the shared data.
		return this.dataList;
	}
}
