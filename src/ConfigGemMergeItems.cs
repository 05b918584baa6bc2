/*
 * Indexes merge-item config rows by ID in play mode and then drops the array, so afterwards rows
 * are reachable only through GemMergeItemsDict. Outside play mode it instead calls InitConfigItem
 * on each row and keeps the array. A repeated ID keeps the last row. Both branches read _NodeList
 * directly, so it must be set before the call.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;

public class ConfigGemMergeItems : ScriptableObject, INodeData<MergeItemNode>, IConfigBaseData {
	public MergeItemNode[] _NodeList = null;
	[HideInInspector]
	public string _pathAsset = null;
	#region 各种数据模块的缓存集合
	public Dictionary<int, MergeItemNode> GemMergeItemsDict = new Dictionary<int, MergeItemNode> ();
	#endregion


	
	public bool RuntimeInit {
		get { return true; }
	}

	public MergeItemNode[] NodeList {
		get { return _NodeList; }
		set { _NodeList = value; }
	}
	
	public string PathXML {
		get { return "Assets/assetsbundle/config/gameres/Config/GemHole/GemMergeItems.xml"; }
	}
	public string PathAsset {
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	public void InitConfigData() {
		if (Application.isPlaying) {
			MergeItemNode node=null;
			for (int i = 0; i < _NodeList.Length; i++)
			{
				node = _NodeList[i];
				int id=node.ID;
				GemMergeItemsDict [id] = node;
			}
			NodeList = null;
		}else {
			MergeItemNode node=null;
			for (int i = 0; i < _NodeList.Length; i++)
			{
				node = _NodeList[i];
				int id=node.ID;
				node.InitConfigItem ();
			}
		}
	}
}
