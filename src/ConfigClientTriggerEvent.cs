/*
 * Builds an ID-keyed index of client trigger-event nodes at play time and answers lookups by map
 * and by ID. InitConfigData must run first, since both queries read only that index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigClientTriggerEvent : ScriptableObject, INodeData<ClientTriggerEventNode>, IConfigBaseData
{
	public ClientTriggerEventNode[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
	private readonly string ConfigPath = "Config/XsfbConfig/ClientTriggerEvent.xml";
	private Dictionary<int, ClientTriggerEventNode> triggerDic = new Dictionary<int, ClientTriggerEventNode>();
	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}
	public ClientTriggerEventNode[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/XsfbConfig/ClientTriggerEvent.xml";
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
	/// Each node derives its integer types through InitConfigItem before it is stored; a duplicate
	/// ID is logged and the later node wins.
	/// </summary>
	public void InitConfigData()
	{
		if (Application.isPlaying)
		{
			ClientTriggerEventNode clientTriggerEventNode = null;
			for (int i = 0; i < this._NodeList.Length; i++)
			{
				clientTriggerEventNode = this._NodeList[i];
				clientTriggerEventNode.InitConfigItem();
				int iD = clientTriggerEventNode.ID;
				if (this.triggerDic.ContainsKey(iD))
				{
					NKDebugTool.LogError("存在相同键值，key:" + iD);
				}
				this.triggerDic[iD] = clientTriggerEventNode;
			}
		}
	}
	/// <summary>
	/// Scans every indexed node and returns a new list, which is empty when no node has the map.
	/// </summary>
	public List<ClientTriggerEventNode> GetNodesByMapId(int mapId)
	{
		List<ClientTriggerEventNode> list = new List<ClientTriggerEventNode>();
		foreach (ClientTriggerEventNode current in this.triggerDic.Values)
		{
			if (current.MapID == mapId)
			{
				list.Add(current);
			}
		}
		return list;
	}
	public bool CheckTriggerId(int id)
	{
		return this.triggerDic.ContainsKey(id);
	}
}
