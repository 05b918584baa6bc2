/*
 * Defines the life skill records and answers queries across four tables: categories, levels, small
 * categories and tabs. This class keys categories by ID in its own Hashtable during play-mode
 * InitConfigData, while the other three tables live in their own config classes. Every query
 * reaches these tables, including this class's own category table, through DataTableManager.Get
 * rather than through the current instance. Most queries are linear scans over Hashtable values,
 * so their result order follows the table's enumeration order.
 */
using TeldeRia.Common.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LifeSkillsCategory
{
	public int ID;

	public string LifeSkillName;

	public string desc;

	public string Icon;
}
[Serializable]
public class LifeSkillsLevel
{
	public int ID;

	public int type;

	public int Level;

	public int CostMilitaryPoint;

	public int CostMoney;

	public string UnlockId;

	public int AddHp;

	public int AddMp;

	public int AddLucky;
}
[Serializable]
public class LifeSkillsSmallCategory
{
	public int ID;

	public int SubLifeSkillId;

	public int TabId;

	public string SubLifeSkillName;

	public int CostActivePoint;

	public string UseConsumGoodsID;

	public int UseOneLoadingTime;

	public int UseAll;

	public int PrizeItemId;

	public string PrizeProbItem;

	public int NeedMapId;

	public string NeedMapPos;

	public int PlayerActId;

	public int Num;

	public int LevelUnlock;
}
[Serializable]
public class LifeSkillsTab
{
	public int TabId;

	public string TabName;
}
public class ConfigLifeSkill : ScriptableObject, INodeData<LifeSkillsCategory>, IConfigBaseData
{
	public LifeSkillsCategory[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	private string fileNameCategory = "Config/LifeSkill/LifeSkillsClass.xml";

	private string fileNameLevel = "Config/LifeSkill/LifeSkillsLevel.xml";

	private string fileNameSmallCategory = "Config/LifeSkill/LifeSkillsSmallClass.xml";

	private string fileNameTab = "Config/LifeSkill/LifeSkillsTab.xml";

	/// <summary>
	/// Category records keyed by ID, filled only by InitConfigData in play mode.
	/// </summary>
	public Hashtable lifeSkillCategory = new Hashtable();

	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}

	public LifeSkillsCategory[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/LifeSkill/LifeSkillsClass.xml";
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
            LifeSkillsCategory lifeSkillsCategory = null;
			for (int i = 0; i < this.NodeList.Length; i++)
			{
				lifeSkillsCategory = this.NodeList[i];
				int iD = lifeSkillsCategory.ID;
				// A repeated ID is logged first, and Hashtable.Add then throws for it.
				if (this.lifeSkillCategory.ContainsKey(iD))
				{
                    NKDebugTool.LogError("存在相同键值，key:" + iD);
				}
				this.lifeSkillCategory.Add(iD, lifeSkillsCategory);
			}
			this.NodeList = null;
		}
	}

	public LifeSkillsCategory GetSkillsCategory(int ID)
	{
		// The Hashtable indexer returns null for a missing key, so an unknown ID gives null.
		return DataTableManager.Get<ConfigLifeSkill>().lifeSkillCategory[ID] as LifeSkillsCategory;
	}

	public LifeSkillsSmallCategory GetSkillsSmallCategory(int ID)
	{
		// The same null-on-miss lookup, made against the small category table.
		return DataTableManager.Get<ConfigLifeSkillsSmallClass>().lifeSkillSmallCategory[ID] as LifeSkillsSmallCategory;
	}

	public LifeSkillsTab GetSkillsTab(int ID)
	{
		return DataTableManager.Get<ConfigLifeSkillsTab>().lifeSkillTB[ID] as LifeSkillsTab;
	}

	/// <summary>
	/// Picks the table for the given record type; any type other than the four record classes gives
	/// null.
	/// </summary>
	public Hashtable GetSkillData(Type type)
	{
		Hashtable result;
		if (type == typeof(LifeSkillsCategory))
		{
			result = DataTableManager.Get<ConfigLifeSkill>().lifeSkillCategory;
		}
		else
		{
			if (type == typeof(LifeSkillsLevel))
			{
				result = DataTableManager.Get<ConfigLifeSkillsLevel>().lifeSkillLevel;
			}
			else
			{
				if (type == typeof(LifeSkillsSmallCategory))
				{
					result = DataTableManager.Get<ConfigLifeSkillsSmallClass>().lifeSkillSmallCategory;
				}
				else
				{
					if (type != typeof(LifeSkillsTab))
					{
						return null;
					}
					result = DataTableManager.Get<ConfigLifeSkillsTab>().lifeSkillTB;
				}
			}
		}
		return result;
	}

	public List<int> GetTabIDs(int category)
	{
		List<int> list = new List<int>();
		// Collects each TabId once for the category, in the Hashtable's enumeration order; an
		// unknown category yields an empty list.
		foreach (LifeSkillsSmallCategory lifeSkillsSmallCategory in DataTableManager.Get<ConfigLifeSkillsSmallClass>().lifeSkillSmallCategory.Values)
		{
			if (lifeSkillsSmallCategory.SubLifeSkillId == category && !list.Contains(lifeSkillsSmallCategory.TabId))
			{
				list.Add(lifeSkillsSmallCategory.TabId);
			}
		}
		return list;
	}

	public List<LifeSkillsSmallCategory> GetSmallCategory(int category, int tabid)
	{
		List<LifeSkillsSmallCategory> list = new List<LifeSkillsSmallCategory>();
        // Matches on both category and tab, and returns an empty list when nothing matches.
        foreach (LifeSkillsSmallCategory current in DataTableManager.Get<ConfigLifeSkillsSmallClass>().lifeSkillSmallCategory.Values)
		{
			if (current.SubLifeSkillId == category && current.TabId == tabid)
			{
				list.Add(current);
			}
		}
		return list;
	}

	public int GetHighestLevelInCategory(int category)
	{
        foreach (LifeSkillsLevel current in DataTableManager.Get<ConfigLifeSkillsLevel>().lifeSkillLevel.Values)
		{
			// A CostMilitaryPoint of -1 marks the entry taken as the top level. For example, a
			// category whose level-10 entry has -1 returns 10, and a category with no such entry
			// returns 0.
			if (current.type == category && current.CostMilitaryPoint == -1)
			{
				return current.Level;
			}
		}
		return 0;
	}

	public LifeSkillsLevel GetLifeSkillsLevel(int category, int level)
	{
        // Returns the first entry that matches both type and level, or null.
        foreach (LifeSkillsLevel current in DataTableManager.Get<ConfigLifeSkillsLevel>().lifeSkillLevel.Values)
		{
			if (current.type == category && current.Level == level)
			{
				return current;
			}
		}
		return null;
	}

	public string GetLifeNameByID(int i_ID)
	{
		Hashtable skillData = DataTableManager.Get<ConfigLifeSkill>().GetSkillData(typeof(LifeSkillsCategory));
		string result;
		// An empty or missing category table gives null, as does an ID with no entry.
		if (skillData == null || skillData.Count <= 0)
		{
			result = null;
		}
		else
		{
            foreach (LifeSkillsCategory current in skillData.Values)
			{
				if (current.ID == i_ID)
				{
					result = current.LifeSkillName;
					return result;
				}
			}
			result = null;
		}
		return result;
	}
}
