/*
 * Holds monster transfiguration settings. In the editor, InitConfigData has each node parse its
 * SkillSet string into skillIds, which are serialized with the asset. At play time it indexes the
 * nodes by ID into a private cache that GetNodeById reads.
 */
using System.Collections.Generic;
using TeldeRia.Util;
using UnityEngine;

[System.Serializable]
public class MonsterTransfigurationNode
{
    public int ID;

    public string SkillSet;

    public string ResName;

    public List<int> ActionId;

    public string AudioTo;

    public string AnimName;

    public int EffectTo;

    public float EffectLifeTime;

    public float WaitTime;

    public List<int> skillIds;

    public int Scale;

    public float SelectRadius;

    public void InitNode()
    {
        // A null or empty SkillSet leaves skillIds as it was.
        if (!string.IsNullOrEmpty(SkillSet))
        {
            skillIds = new List<int>();
            // SkillSet lists comma-separated records joined by '|', and only the first field of
            // each record is kept, so "101,1|102,2" gives skillIds [101, 102]. An empty record, as
            // from a trailing '|', or a non-numeric first field makes int.Parse throw
            // FormatException.
            string[] skillSetArray = SkillSet.Split('|');
            if (skillSetArray != null)
            {
                for (int i = 0; i < skillSetArray.Length; i++)
                {
                    string[] skillData = skillSetArray[i].Split(',');
                    if (skillData != null)
                    {
                        int skillId = int.Parse(skillData[0]);
                        skillIds.Add(skillId);
                    }
                }
            }
        }
    }
}

public class ConfigMonsterTransfiguration : ScriptableObject, INodeData<MonsterTransfigurationNode>, IConfigBaseData
{
    /// <summary>
    /// Unity does not serialize this private Dictionary, so it stays empty until the play-mode pass
    /// runs.
    /// </summary>
    private Dictionary<int, MonsterTransfigurationNode> cache = new Dictionary<int, MonsterTransfigurationNode>();

    public MonsterTransfigurationNode[] _NodeList;

    public string _PathAsset;

    public bool RuntimeInit
    {
        get { return true; }
    }

    public MonsterTransfigurationNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathAsset
    {
        get
        {
            return _PathAsset;
        }
        set
        {
            _PathAsset = value;
        }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/MonsterTransfiguration.xml"; }
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            MonsterTransfigurationNode node;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = _NodeList[i];
                // A later duplicate ID replaces the earlier node.
                cache[node.ID] = node;
            }
        }
        else
        {
            MonsterTransfigurationNode node;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = _NodeList[i];
                node.InitNode();
            }
        }

        return;
    }

    public MonsterTransfigurationNode GetNodeById(int transId)
    {
        MonsterTransfigurationNode node = null;
        // Returns null for an unknown ID or before the play-mode cache is filled.
        cache.TryGetValue(transId, out node);
        return node;
    }
}
