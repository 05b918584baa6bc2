/*
 * Holds the server-opening activity config. At play time, InitConfigData indexes every row by ID
 * in m_AllOpenActivity and groups rows by openDay: Type 1 rows go into openActivityDic and all
 * other types into openActivityDic2, each keyed day → ID → row. NodeList is then released. The
 * remaining public fields are plain state with default values and are not read here.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;


public class ConfigOpenActivity : ScriptableObject, INodeData<NodeOpenActivity>, IConfigBaseData
{
    public int currDay = 0;
    public int selfCurrDay = 0;
    public int dayType = 0;
    public int dayIndex = 0;
    public int curDayID = 0;
    public OpenServerAvatar _OpenServerAvatar;
    public Dictionary<int, Dictionary<int, NodeOpenActivity>> openActivityDic = new Dictionary<int, Dictionary<int, NodeOpenActivity>>();
    public Dictionary<int, Dictionary<int, NodeOpenActivity>> openActivityDic2 = new Dictionary<int, Dictionary<int, NodeOpenActivity>>();
    public Dictionary<int, NodeOpenActivity> m_AllOpenActivity = new Dictionary<int, NodeOpenActivity>();
    public int code = 1;
    public int Ranking = 1;
    public int PaiHangVal = 1;
    public int roleId = 1;
    public int firstValue = 1;
    public int isOpenView = 1;
    public long startTime = 1;
    public long endTime = 1;
    public long surplusTime = 1;
    public List<ActivityData> dataList = new List<ActivityData>();

    public NodeOpenActivity[] _NodeList;
    public NodeOpenActivity[] NodeList
    {
        get { return this._NodeList; }
        set { this._NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/OpenServerActivit.xml"; }
    }

    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    public bool RuntimeInit
    {
        // Returns true, so the row array is turned into dictionaries by InitConfigData.
        get { return true; }
    }
    public void InitConfigData()
    {
        // Outside play mode nothing is indexed and NodeList is kept, so the serialized rows
        // survive in the editor.
        if (Application.isPlaying)
        {
            NodeOpenActivity curNode = null;
            int id;
            int day;
            int type;
            for (int i = 0; i < NodeList.Length; ++i)
            {
                curNode = NodeList[i];
                id = curNode.ID;
                day = curNode.openDay;
                type = curNode.Type;
                // The indexer overwrites existing entries, so for a duplicate ID the last row wins
                // here.
                m_AllOpenActivity[id] = curNode;
                
                if (type == 1)
                {
                    if (!openActivityDic.ContainsKey(day))
                    {
                        openActivityDic.Add(day, new Dictionary<int, NodeOpenActivity>());
                    }

                    // Add throws ArgumentException if the same ID appears twice within one day of
                    // the same group.
                    openActivityDic[day].Add(id, curNode);
                }
                else
                {
                    if (!openActivityDic2.ContainsKey(day))
                    {
                        openActivityDic2.Add(day, new Dictionary<int, NodeOpenActivity>());
                    }

                    openActivityDic2[day].Add(id, curNode);
                }
            }
            // After this, NodeList is null, so indexing must happen only once per load.
            NodeList = null;
        }
    }
}
