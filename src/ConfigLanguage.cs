/*
 * Holds language text entries, keyed by number, for lookup at run time. In play mode
 * InitConfigData copies the serialized node array into LanguageXmlDic. GetValueByID then reads
 * either the WrittenWords or the Describe text of one entry, so it returns only empty text until
 * that step has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LanguageNode
{
	public int ID;

	public string Describe;

	public int Type;

	public string WrittenWords;
}
public class ConfigLanguage : ScriptableObject, INodeData<LanguageNode>, IConfigBaseData
{
	public LanguageNode[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	private string Language = "Config/MasterApprentice/Language.xml";

	public Dictionary<int, LanguageNode> LanguageXmlDic = new Dictionary<int, LanguageNode>();

	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}

	public LanguageNode[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/MasterApprentice/Language.xml";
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
            LanguageNode languageNode = null;
			for (int i = 0; i < this.NodeList.Length; i++)
			{
				languageNode = this.NodeList[i];
				int iD = languageNode.ID;
                // A repeated ID is only logged; the assignment below still replaces the earlier
                // entry, so the last node with that ID wins.
                if (LanguageXmlDic.ContainsKey(iD))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + iD);
				}
				LanguageXmlDic[iD] = languageNode;
			}
		}
	}

	public string GetValueByID(int id, LanguageType type)
	{
		// An unknown ID, or a LanguageType other than the two handled cases, yields the empty
		// string.
		string result = string.Empty;
        LanguageNode languageNode = null;
        if (LanguageXmlDic.TryGetValue(id, out languageNode))
		{
			switch (type)
			{
			case LanguageType.WrittenWords:
				result = languageNode.WrittenWords;
				break;
			case LanguageType.Describe:
				result = languageNode.Describe;
				break;
			}
		}
		return result;
	}
}
