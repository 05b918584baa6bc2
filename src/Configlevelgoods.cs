/*
 * Builds, in play mode, a lookup from level to goodsid and an ordered list of levels from the
 * serialized rows, then drops the rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Levelgoods
{//levelgoods.xml自动生成类以及数据内容
    public int level;   //Element
    public string goodsid;   //Element
}

public class Configlevelgoods : ScriptableObject, INodeData<Levelgoods>, IConfigBaseData
{//levelgoods.xml自动生成的变更后接口类以及内容，类名为表头
    public Levelgoods[] _NodeList;
    [HideInInspector]
    public string _pathAsset;
    public Dictionary<int, string> LeveUpAwardDic = new Dictionary<int, string>();
    public List<int> LeveUpAwardList = new List<int>();

    #region INodeData
    public bool RuntimeInit { get { return true; } }
    public Levelgoods[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Activity/levelgoods.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    #endregion
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            Levelgoods item = null;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                item = _NodeList[i];
                int key = item.level;
                // A duplicate level is logged and its goodsid replaced, but the level is still
                // added to the list again. Levels 5 and 5 give a list of 5, 5 and one dictionary
                // entry.
                if (LeveUpAwardDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                LeveUpAwardDic[key] = item.goodsid;
                LeveUpAwardList.Add(key);
            }
            // After this, a second call throws on _NodeList.Length, so InitConfigData must not run
            // twice in play mode.
            NodeList = null; //程序运行时kill o掉ScriptableObject 的树状类 只用指定tool的导出xml等调用使用
        }
    }
}
