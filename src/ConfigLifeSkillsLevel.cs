/*
 * Indexes the life skill level rows by ID in a Hashtable during play-mode InitConfigData, then
 * releases the serialized array; ConfigLifeSkill scans this table for its level queries.
 */
using System.Collections;
using UnityEngine;

public class ConfigLifeSkillsLevel : ScriptableObject, INodeData<LifeSkillsLevel>, IConfigBaseData
{
	public LifeSkillsLevel[] _NodeList;

	[HideInInspector]
	public string _pathAsset;

	public Hashtable lifeSkillLevel = new Hashtable();

	public bool RuntimeInit
	{
		get
		{
			return true;
		}
	}

	public LifeSkillsLevel[] NodeList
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
			return "Assets/assetsbundle/config/gameres/Config/LifeSkill/LifeSkillsLevel.xml";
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
			LifeSkillsLevel lifeSkillsLevel = null;
			for (int i = 0; i < this.NodeList.Length; i++)
			{
				lifeSkillsLevel = this.NodeList[i];
				int iD = lifeSkillsLevel.ID;
				// Hashtable.Add throws if two rows share an ID, which ends the loop before the
				// array is released.
				this.lifeSkillLevel.Add(iD, lifeSkillsLevel);
			}
			this.NodeList = null;
		}
	}
}
