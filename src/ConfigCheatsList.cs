/*
 * Indexes the serialized cheats-list nodes by their Goodsicon value in play mode and hands out
 * copies of that index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigCheatsList : ScriptableObject, INodeData<NodeCheatsList>, IConfigBaseData
{
	public Dictionary<int, NodeCheatsList> baodianlistDict = new Dictionary<int, NodeCheatsList>();
	public NodeCheatsList[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
	private string CheatsListFileName = "Config/CheatsList.xml";
	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}
	public NodeCheatsList[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/CheatsList.xml";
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
	/// <summary>
	/// Runs only in play mode; a repeated Goodsicon is logged and the later node replaces the
	/// earlier one.
	/// </summary>
	public void InitConfigData()
	{
		if (Application.isPlaying)
		{
			NodeCheatsList nodeCheatsList = null;
			for (int i = 0; i < this._NodeList.Length; i++)
			{
				nodeCheatsList = this._NodeList[i];
				int goodsicon = nodeCheatsList.Goodsicon;
				if (this.baodianlistDict.ContainsKey(goodsicon))
				{
					NKDebugTool.LogError("存在相同键值，key:" + goodsicon);
				}
				this.baodianlistDict[goodsicon] = nodeCheatsList;
			}
		}
	}
	/// <summary>
	/// Returns a new dictionary, so callers can change it without touching the index, though the
	/// node objects themselves are shared.
	/// </summary>
	public Dictionary<int, NodeCheatsList> GetGoodsList()
	{
		return new Dictionary<int, NodeCheatsList>(this.baodianlistDict);
	}
}
