/*
 * Indexes the system-unlock entries deserialized into _NodeList by ID, and returns those whose
 * types equals 1, sorted by place. InitConfigData must run first, in play mode. It fills both the
 * dictionary and the list that the two query methods read; outside play mode those collections
 * stay empty.
 */
using System.Xml;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;	//用于找系统节点

public class ConfigSystemUnlockData : ScriptableObject, INodeData<SystemUnlockDataItem>,IConfigBaseData
{
	public string NK_CONFIG_SYSTEMUNLOCK_FILE = "Config/SystemUnlock.Xml";
    public SystemUnlockDataItem[] _NodeList;

    public bool RuntimeInit
    {
        get { return true;  }
    }
    /// <summary>
    /// xml 解卸后信息
    /// </summary>
    public SystemUnlockDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {

        get { return "Assets/assetsbundle/config/gameres/Config/SystemUnlock.Xml"; }
    }
    /// <summary>
    /// assets 信息
    /// </summary>
    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    { 
        set {_pathAsset=value;} 
        get {return _pathAsset;}
    }
    //ID查询
    public Dictionary<int, SystemUnlockDataItem> SystemUnlockDataItemDic = new Dictionary<int, SystemUnlockDataItem>();

    public List<SystemUnlockDataItem> SystemUnlockDataItems = new List<SystemUnlockDataItem>();

    /// <summary>
    /// Does nothing in edit mode. Each item gets InitConfigItem before its ID is read. A repeated
    /// ID is logged and the later item replaces the earlier one in the dictionary, yet both stay in
    /// SystemUnlockDataItems, so the list can hold more entries than the dictionary.
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            int id;
            SystemUnlockDataItem item=null;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                item = _NodeList[i];
                item.InitConfigItem();
                id = item.ID;
                if (SystemUnlockDataItemDic.ContainsKey(id))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + id);
                }
                SystemUnlockDataItemDic[id] = item;
				SystemUnlockDataItems.Add (item);
            }
           
        }
		
    }
    //通过 Id 获取
	public SystemUnlockDataItem GetSystemUnlockDataItemById(int id)
    {
        SystemUnlockDataItem node = null;
        // Returns null for an unknown ID, and also before InitConfigData has filled the
        // dictionary.
        if (SystemUnlockDataItemDic.ContainsKey(id))
        {
            node = SystemUnlockDataItemDic[id];
        }
        return node;
    }

    public List<SystemUnlockDataItem> Get_placeList()
    {


        List< SystemUnlockDataItem> list = new List<SystemUnlockDataItem>();
		for (int i = 0; i < SystemUnlockDataItems.Count; i++) {
			if(SystemUnlockDataItems[i].types==1)
			{
				list.Add(SystemUnlockDataItems[i]);
			}

		}
		// Sorts by place ascending, so places 3, 1, 2 come out as 1, 2, 3. List.Sort is not
		// stable, so items with equal place may come out in any order. A new list is built on each
		// call.
		list.Sort ((x,y) => { return x.place.CompareTo(y.place); }	);//从小到大
		return list;


    }
}
