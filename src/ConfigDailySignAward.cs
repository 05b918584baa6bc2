/*
 * Groups daily sign-in rows by Month and places each row in its month's list at index Day - 1. The
 * grouping is done at runtime only.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigDailySignAward : ScriptableObject, INodeData<SingInDates>, IConfigBaseData
{
    public SingInDates[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public Dictionary<int, List<SingInDates>> SignInEachDic 
        = new Dictionary<int, List<SingInDates>>();
    
    public bool RuntimeInit {
        get{return true;}
    }
    public SingInDates[] NodeList {
        get {return _NodeList;}
        set {_NodeList = value;}
    }
    public string PathXML {
        get { return "Assets/assetsbundle/config/gameres/Config/Activity/DailySignAward.xml";}}
    public string PathAsset {
        get{ return _pathAsset;}
        set{_pathAsset = value;}
    }
    public void InitConfigData() {
        if (Application.isPlaying)
        {
            SingInDates node = null;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = _NodeList[i];
                List<SingInDates> temp = null;
                SignInEachDic.TryGetValue(node.Month,out temp);
                if(temp == null)
                {
                    // The capacity of 31 only reserves space. Count starts at 0, so positions must
                    // still be filled in order.
                    temp = new List<SingInDates>(31);
                    SignInEachDic.Add(node.Month, temp);
                }
                // List.Insert needs Day - 1 to be at most the list's current Count. Each month's
                // rows must therefore arrive as days 1, 2, 3 and so on. If day 3 comes right after
                // day 1, Insert(2) on a one-item list throws ArgumentOutOfRangeException. A
                // repeated day shifts later entries one place to the right.
                temp.Insert(node.Day-1,node);
            }
        }
    }
}
