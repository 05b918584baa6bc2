/*
 * Indexes life skill tab rows by TabId in a Hashtable during play-mode InitConfigData, then
 * releases the serialized array; ConfigLifeSkill.GetSkillsTab and GetSkillData read that table.
 */
using System.Collections;
using UnityEngine;

public class ConfigLifeSkillsTab : ScriptableObject, INodeData<LifeSkillsTab>, IConfigBaseData
{
	public LifeSkillsTab[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	public Hashtable lifeSkillTB = new Hashtable();

	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}

	public LifeSkillsTab[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/LifeSkill/LifeSkillsTab.xml";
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
			LifeSkillsTab lifeSkillsTab = null;
			for (int i = 0; i < this.NodeList.Length; i++)
			{
				lifeSkillsTab = this.NodeList[i];
				int tabId = lifeSkillsTab.TabId;
				// Keyed by TabId; a repeated value is logged, and Hashtable.Add then throws for
				// it.
				if (this.lifeSkillTB.ContainsKey(tabId))
				{
                    NKDebugTool.LogError("存在相同键值，key:" + tabId);
				}
				this.lifeSkillTB.Add(tabId, lifeSkillsTab);
			}
			this.NodeList = null;
		}
	}
}
