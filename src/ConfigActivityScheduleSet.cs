/*
 * Keeps the reminder-settings activity nodes in a serialized list, filled only at edit time from
 * the imported array, which is then cleared; in play mode InitConfigData leaves the list as it was
 * serialized.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The activities of the reminder settings, in file order.
/// </summary>
public class ConfigActivityScheduleSet : ScriptableObject, INodeData<ActivityScheduleSetNode>, IConfigBaseData
{
    public ActivityScheduleSetNode[] _NodeList;

    public List<ActivityScheduleSetNode> list = new List<ActivityScheduleSetNode>();

    public ActivityScheduleSetNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Activity/ActivityScheduleSet.xml"; } }

    public bool RuntimeInit { get { return false; } }

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            // Copying keeps the file order; a null _NodeList would make the List constructor
            // throw.
            list = new List<ActivityScheduleSetNode>(_NodeList);
            NodeList = null;
        }
    }
}
