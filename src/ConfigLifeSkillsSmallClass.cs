/*
 * Indexes life skill small category rows by ID in a Hashtable during play-mode InitConfigData,
 * then releases the serialized array. ConfigLifeSkill reads this table for tab lists, per-tab
 * entries and single lookups.
 */
using System.Collections;
using UnityEngine;

public class ConfigLifeSkillsSmallClass : ScriptableObject, INodeData<LifeSkillsSmallCategory>, IConfigBaseData
{
	public LifeSkillsSmallCategory[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	public Hashtable lifeSkillSmallCategory = new Hashtable();

	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}

	public LifeSkillsSmallCategory[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/LifeSkill/LifeSkillsSmallClass.xml";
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
			LifeSkillsSmallCategory lifeSkillsSmallCategory = null;
			for (int i = 0; i < this.NodeList.Length; i++)
			{
				lifeSkillsSmallCategory = this.NodeList[i];
				int iD = lifeSkillsSmallCategory.ID;
				// A repeated ID is logged before Hashtable.Add, which then throws for it and ends
				// the loop.
				if (this.lifeSkillSmallCategory.ContainsKey(iD))
				{
                    NKDebugTool.LogError("存在相同键值，key:" + iD);
				}
				this.lifeSkillSmallCategory.Add(iD, lifeSkillsSmallCategory);
			}
			this.NodeList = null;
		}
	}
}
