/*
 * Translates display text through a table keyed by each row's Chinese text. In play mode,
 * InitConfigData loads the rows into a static dictionary shared by every instance. GetNode looks
 * up trimmed keys there, and GetTargetLang or getTargetLangWithId picks a language column, falling
 * back to the trimmed key.
 */
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NodeLocalicationData
{
	public string China;

	public string ChineseTraditional;

	public string Thai;

	public string English;

	public string Korean;
}
public class ConfigLocalicationAtlas : ScriptableObject, INodeData<NodeLocalicationData>, IConfigBaseData
{
	public NodeLocalicationData[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	private string fileName = "OtherLangAltas.xml";

    /// <summary>
    /// Static, so the loaded rows are shared by all instances.
    /// </summary>
    private static Dictionary<string, NodeLocalicationData> Datas = new Dictionary<string, NodeLocalicationData>();

	public bool RuntimeInit
	{
		get
		{
			return false;
		}
	}

	public NodeLocalicationData[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/OtherLang/OtherLangAltas.xml";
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
			// Skips loading when the counts already match. Rows with the same Chinese text keep
			// only the first one, which leaves the count below the array length, so each later
			// call walks the array again without adding anything.
			if (ConfigLocalicationAtlas.Datas.Count != this._NodeList.Length)
			{
				for (int i = 0; i < this._NodeList.Length; i++)
				{
					NodeLocalicationData nodeLocalicationData = this._NodeList[i];
					string china = nodeLocalicationData.China;
					if (!ConfigLocalicationAtlas.Datas.ContainsKey(china))
					{
						ConfigLocalicationAtlas.Datas.Add(china, nodeLocalicationData);
					}
				}
			}
		}
	}

	public bool IsInit()
	{
		// True once any instance has loaded at least one row.
		return ConfigLocalicationAtlas.Datas.Count != 0;
	}

	public bool ContainsKey(string key)
	{
		return ConfigLocalicationAtlas.Datas.ContainsKey(key);
	}

	public string GetTargetLang(string key)
	{
		// The trimmed key is returned whenever no row exists, the language is none of the four
		// handled, or that language's column is empty.
		string translated = key.Trim();
		NodeLocalicationData node = this.GetNode(key);
		if (node != null)
		{
			string currentLanguage = GameGlobal.currentLanguage;
			if (currentLanguage != null)
			{
                if (currentLanguage == "ChineseTraditional")
				{
					if (node.ChineseTraditional != string.Empty)
					{
						translated = node.ChineseTraditional;
					}
				}
                if (currentLanguage == "Thai")
				{
					if (node.Thai != string.Empty)
					{
						translated = node.Thai;
					}
				}
                if (currentLanguage == "English")
				{
					if (node.English != string.Empty)
					{
						translated = node.English;
					}
				}
                if (currentLanguage == "Korean")
				{
					if (node.Korean != string.Empty)
					{
						translated = node.Korean;
					}
				}
			}
		}
		return translated;
	}

	public string getTargetLangWithId(string key, int id)
	{
		string translated = key.Trim();
		NodeLocalicationData node = this.GetNode(key);
		if (node != null)
		{
			// Ids 2 to 5 each pick a column, and any other id keeps the trimmed key. Unlike
			// GetTargetLang, this returns an empty column as it is.
			switch (id)
			{
			case 2:
				translated = node.ChineseTraditional;
				break;
			case 3:
				translated = node.Thai;
				break;
			case 4:
				translated = node.English;
				break;
			case 5:
				translated = node.Korean;
				break;
			}
		}
		return translated;
	}

	public NodeLocalicationData GetNode(string key)
	{
		NodeLocalicationData result = null;
		ConfigLocalicationAtlas.Datas.TryGetValue(key.Trim(), out result);
		return result;
	}
}
