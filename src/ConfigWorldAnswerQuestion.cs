/*
 * Keeps world-answer question rows in a ScriptableObject asset and indexes them by ID.
 * InitConfigData copies the serialized array into a private dictionary. GetWorldAnswerXmlNodeByID
 * reads that dictionary, and first asks DataTableManager for this config type when the dictionary
 * is empty.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

/// <summary>
/// 世界答题Xml数据表管理器类
/// 基类是 INodeData ：用于动态加载Xml数据，如果Xml数据节点结构与ScriptableObject中定义的数据项目不一致
///           目前出现的不一致的原因有几点：1：可能在ScriptableObject类中将一个字符串型 数据项目分解成几个基本类型项目
///                                        2：可能某些字段是对象类型，这种时需要根据Xml数据填充完整
///                                        3：设计师忘记告诉程序，比如新增了字段或者函数，虽然此类应该公开尽量避免
/// 基类是 IConfigBaseData：用于显示Xml数据到ScriptableObject类的对象中
/// </summary>
public class ConfigWorldAnswerQuestion : ScriptableObject, INodeData<WorldAnswerNode>, IConfigBaseData
{
    public WorldAnswerNode[] _NodeList;
    
    public WorldAnswerNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

	public bool RuntimeInit { get { return true; } }


    [HideInInspector]
    public string _pathAsset;
    
    public string PathXML
    {
        // A fixed editor asset path, not built from a relative constant like the other tables.
        get { return "Assets/assetsbundle/config/gameres/Config/WorldAnswerQuestion.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    public void InitConfigData()
    {
        WorldAnswerNode node = null;
        for (int i = 0; i < _NodeList.Length; i++)
        {
            node = _NodeList[i];
            int id = node.ID;
            // A repeated ID is reported through NKDebugTool before Add runs, and Dictionary.Add
            // itself rejects an existing key.
            if (WorldAnswerXmlNodeDict.ContainsKey(id))
            {
                NKDebugTool.LogError("存在相同键值，key:" + id);
            }
            WorldAnswerXmlNodeDict.Add(id, node);
        }
    }

    Dictionary<int, WorldAnswerNode> WorldAnswerXmlNodeDict = new Dictionary<int, WorldAnswerNode>();
    public WorldAnswerNode GetWorldAnswerXmlNodeByID(int id)
    {
        // IDs of zero or below count as absent and return null without touching the dictionary.
        if (id <= 0)
        {
            return null;
        }

        WorldAnswerNode answerNode = null;
        // When the dictionary is empty, DataTableManager.Get is called for this type before the
        // lookup. The lookup below still reads this instance's dictionary either way.
        if (WorldAnswerXmlNodeDict == null || WorldAnswerXmlNodeDict.Count <= 0)
        {
            DataTableManager.Get<ConfigWorldAnswerQuestion>();
        }

        if (WorldAnswerXmlNodeDict.TryGetValue(id, out answerNode))
        {
            return answerNode;
        }

        return null;
    }
}
