/*
 * Loads help-hint rows as a Unity asset: in play mode InitConfigData indexes the serialized
 * SystemHelpNode array by ID into dict, and SystemHelpNode holds one row's fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class ConfigSystemHelp : ScriptableObject, INodeData<SystemHelpNode>, IConfigBaseData
{	
	public Dictionary<int,SystemHelpNode> dict = new Dictionary<int, SystemHelpNode> ();
	public SystemHelpNode[]  _NodeList;
	[HideInInspector]
	public string   _pathAsset;
	public bool RuntimeInit	{
		get {
			return  true ;
		}
	}

	public SystemHelpNode[]  NodeList {
		get {
			return _NodeList; } 
		set {
			_NodeList = value; }

	}
	public string  PathXML {
		get {
			return "Assets/assetsbundle/config/gameres/Config/SystemHelp.Xml"; }
		
	}

	public string  PathAsset {
		get {
			return _pathAsset; }
		set {
			_pathAsset = value;
		}
	}

	public void InitConfigData()
	{
		// Outside play mode the method does nothing.
		if(Application.isPlaying)
		{
			SystemHelpNode item = null;
			int index ;
			for ( int i = 0 ; i < _NodeList.Length ; i++)
			{
				item = _NodeList[i] ;
				index = item.ID;
				// A repeated ID is logged, and the later row overwrites the earlier one in dict.
				if (dict.ContainsKey(index)) {
					NKDebugTool.LogError ("存在相同键值，key:" + index);
				} 
				dict [index] = item ;
			}
		}
	}
}

[Serializable]
public class SystemHelpNode 
{
	public int	ID	;
	public int[] 	PrevID 	;
	public int[] 	NextID	;	
	public int	OccupCondition	;	
	public int	TriggerCondition	;
	public int	TimeParameters	;
	public int 	PostTaskPlotID	;
	public int	Dark	;
	public int	IconID	;
	public string 	PosX	;
	public string 	PosY	;
	public int	HintType	;
	public string	Text	;
	public string 	Deco1	;
	public string 	Codes	;
	public string 	XiaoGuo	;
}
