/*
 * Maps each level to its experience value. In play mode, InitConfigData fills
 * LevelUpExperienceDict from the serialized nodes and then releases the array, so the dictionary
 * stays null until that call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelUpNode
{
	public int Level;

	public long Value;
}
public class ConfigLevelUp : ScriptableObject, INodeData<LevelUpNode>, IConfigBaseData
{
	public Dictionary<int, long> LevelUpExperienceDict;

	public LevelUpNode[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}

	public LevelUpNode[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/LevelUp.xml";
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
		if (Application.isPlaying)
		{
			LevelUpExperienceDict = new Dictionary<int, long>(NodeList.Length);
            for (int i = 0; i < this.NodeList.Length; i++)
			{
                // Dictionary.Add throws when two nodes share a Level, which stops the loop before
                // the array is released.
                LevelUpExperienceDict.Add(NodeList[i].Level, NodeList[i].Value);
			}
			this.NodeList = null;
		}
	}
}
