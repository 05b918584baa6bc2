/*
 * Describes level-unlock entries along with their effect and model placement. Outside play mode,
 * InitConfigData copies the nodes into itemList and turns each item's float arrays into Vector3
 * fields. In play mode it indexes the nodes by NeedLevel in itemDict and releases the array.
 * GetLevelBeginById searches itemList by ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelBeginItem
{
	public int ID;

	public int NeedLevel;

	public string Name;

	public string Title;

	public string Pic;

	public string bgPic;

	public int type;

	public string Effect;

	public string model3d;

	public float[] EffectPos;

	public float[] EffectRotate;

	public float[] ModelPos;

	public float[] ModelRotate;

	public Vector3 VectEffectPos;

	public Vector3 VectEffectRotate;

	public Vector3 VectModelPos;

	public Vector3 VectModelRotate;

	public int modelScale;

	public string Openmusic;

	public int IsRotate;

	public string[] Goodsid;

	/// <summary>
	/// Each array needs at least three values, read as x, y and z; extra values are ignored, and a
	/// shorter array leaves that Vector3 unchanged.
	/// </summary>
	public void InitConfigItem()
	{
		if (this.EffectPos.Length >= 3)
		{
			this.VectEffectPos = new Vector3(this.EffectPos[0], this.EffectPos[1], this.EffectPos[2]);
		}
		if (this.EffectRotate.Length >= 3)
		{
			this.VectEffectRotate = new Vector3(this.EffectRotate[0], this.EffectRotate[1], this.EffectRotate[2]);
		}
		if (this.ModelPos.Length >= 3)
		{
			this.VectModelPos = new Vector3(this.ModelPos[0], this.ModelPos[1], this.ModelPos[2]);
		}
		if (this.ModelRotate.Length >= 3)
		{
			this.VectModelRotate = new Vector3(this.ModelRotate[0], this.ModelRotate[1], this.ModelRotate[2]);
		}
	}
}
[Serializable]
public class SystemBeginItem
{
	public int ID;

	public int LevelBeginId;

	public int types;

	public int NeedLevel;

	public int place;

	public string btn;

	public string Name;

	public string Title;

	public string Pic;
}
public class ConfigLevelBegin : ScriptableObject, INodeData<LevelBeginItem>, IConfigBaseData
{
	public int maxBeginLevel;

	public LevelBeginItem[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	public string NK_CONFIG_LEVELBEGIN_FILE = "Config/LevelBegin.xml";

	public Dictionary<int, LevelBeginItem> itemDict = new Dictionary<int, LevelBeginItem>();

	public List<LevelBeginItem> itemList = new List<LevelBeginItem>();

	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}

	public LevelBeginItem[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/LevelBegin.xml";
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
            LevelBeginItem levelBeginItem = null;
			for (int i = 0; i < this._NodeList.Length; i++)
			{
				levelBeginItem = this._NodeList[i];
				int needLevel = levelBeginItem.NeedLevel;
				// Keyed by the required level, not by ID; a later item with the same level
				// replaces an earlier one.
				this.itemDict[needLevel] = levelBeginItem;
			}
			this.NodeList = null;
		}
		else
		{
			// The list holds the same item objects as the array, so the InitConfigItem calls below
			// also update the entries in itemList.
			this.itemList = new List<LevelBeginItem>(this._NodeList);
			LevelBeginItem levelBeginItem = null;
			for (int i = 0; i < this._NodeList.Length; i++)
			{
				levelBeginItem = this._NodeList[i];
				levelBeginItem.InitConfigItem();
			}
		}
	}

	public LevelBeginItem GetLevelBeginById(int Id)
	{
		// A linear search that returns the first item with the ID, or null when none matches.
		return this.itemList.Find((LevelBeginItem q) => q.ID == Id);
	}
}
