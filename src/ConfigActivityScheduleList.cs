/*
 * Keeps the activity tab nodes in a serialized list. The edit-time InitConfigData copies the
 * imported array into it and clears the array; in play mode InitConfigData does nothing, so the
 * list is read as it was serialized.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The activity tabs, in file order.
/// </summary>
public class ConfigActivityScheduleList : ScriptableObject, INodeData<ActivityNode>, IConfigBaseData
{
    public ActivityNode[] _NodeList;

    public List<ActivityNode> ActivityScheduleList = new List<ActivityNode>();

    public ActivityNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Activity/ActivityScheduleList.xml"; } }

    public bool RuntimeInit { get { return false; } }

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            ActivityScheduleList = new List<ActivityNode>(_NodeList);
            // Going through the property also sets _NodeList to null, which leaves the list as the
            // only copy.
            NodeList = null;
        }
    }
}
