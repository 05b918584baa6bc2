/*
 * Holds the activity rows. At edit time InitConfigData moves the imported array into list and
 * drops the array; in play mode it indexes that list by Id into dict.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Activity table: the rows in file order and indexed by ID.
/// </summary>
public class ConfigActivity : ScriptableObject, INodeData<ActivityItemData>, IConfigBaseData
{
    public ActivityItemData[] _NodeList;

    public List<ActivityItemData> list = new List<ActivityItemData>();

    public Dictionary<int, ActivityItemData> dict = new Dictionary<int, ActivityItemData>();

    public ActivityItemData[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Activity/Activity.xml"; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            foreach (ActivityItemData item in list)
            {
                // When two rows share an Id, the later row is kept, because the indexer
                // overwrites.
                dict[item.Id] = item;
            }
        }
        else
        {
            // A null _NodeList here makes the List constructor throw.
            list = new List<ActivityItemData>(_NodeList);
            NodeList = null;
        }
    }
}
