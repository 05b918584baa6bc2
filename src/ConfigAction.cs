using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Action (animation clip) table of each model, indexed by model ID.
/// </summary>
public class ConfigAction : ScriptableObject, INodeData<ActionNode>, IConfigBaseData
{
    public ActionNode[] _NodeList;

    private Dictionary<int, ActionNode> actions = new Dictionary<int, ActionNode>();

    public ActionNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Action.xml"; } }

    public bool RuntimeInit { get { return true; } }

    /// <summary>
    /// The editor parses each row's clip strings into its serialized lists; the player builds the lookups from them.
    /// </summary>
    public void InitConfigData()
    {
        for (int i = 0; i < _NodeList.Length; i++)
        {
            if (Application.isPlaying)
            {
                _NodeList[i].InitConfigItem2();
                actions[_NodeList[i].ModelId] = _NodeList[i];
            }
            else
            {
                _NodeList[i].InitConfigItem();
            }
        }
    }

    public ActionNode GetActionXmlNodeByID(int id)
    {
        ActionNode node;
        actions.TryGetValue(id, out node);
        return node;
    }
}
