/*
 * Loads monster rows and serves lookups by ID. At edit time InitConfigData lets each node prepare
 * itself, and in play mode it indexes the same array into MonsterXmlNode, which both getters read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Monster table, indexed by monster ID.
/// </summary>
public class ConfigMonsters : ScriptableObject, INodeData<MonsterNode>, IConfigBaseData
{
    public MonsterNode[] _NodeList;

    public Dictionary<int, MonsterNode> MonsterXmlNode = new Dictionary<int, MonsterNode>();

    public MonsterNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML { get { return "Assets/assetsbundle/config/XmlRes/gameres/Config/Monsters.Xml"; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {
        // Both branches walk _NodeList, so unlike the activity tables this array must still be
        // present in play mode.
        for (int i = 0; i < _NodeList.Length; i++)
        {
            if (Application.isPlaying)
            {
                // When two nodes share an ID, the later node is kept.
                MonsterXmlNode[_NodeList[i].ID] = _NodeList[i];
            }
            else
            {
                _NodeList[i].InitConfigItem();
            }
        }
    }

    public MonsterNode GetMonsterXmlNodeByID(int id)
    {
        MonsterNode node;
        // TryGetValue leaves node null for an unknown id, so a miss returns null instead of
        // throwing.
        MonsterXmlNode.TryGetValue(id, out node);
        return node;
    }

    /// <summary>
    /// An unknown monster gives -1.
    /// </summary>
    public int GetMonsterMapCodeByID(int id)
    {
        MonsterNode node = GetMonsterXmlNodeByID(id);
        return node == null ? -1 : node.MapCode;
    }
}
