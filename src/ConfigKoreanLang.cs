/*
 * Turns Chinese-to-Korean text pairs into a lookup table at play time and answers translation
 * queries against it. InitConfigData copies each node's China and OtherLang strings into Datas and
 * drops NodeList. GetNode and GetTargetLang look up trimmed keys, and GetTargetLang falls back to
 * the trimmed input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common;


/// <summary>
/// 韩语配置
/// </summary>
public class ConfigKoreanLang : ScriptableObject
    , INodeData<NodeOtherLangData>
    , IConfigBaseData
{
    #region 配置参数
    private string fileName = "KoreanLang.xml";

    public NodeOtherLangData[] _NodeList = null;
    public NodeOtherLangData[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    /// <summary>
    /// 中文====>>>韩语
    /// </summary>
    private Dictionary<string, string> Datas = new Dictionary<string, string>();
    #endregion

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/OtherLang/KoreanLang.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {
        #region 游戏运行环境下，初始化运行数据
        if (Application.isPlaying)
        {
            // Skips when NodeList is already gone, as it is after a first run, or when Datas
            // already holds one entry per node.
            if (NodeList == null || Datas.Count == NodeList.Length)
               return;
            NodeOtherLangData nodeSynbol = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                nodeSynbol = NodeList[i];
                var key = nodeSynbol.China;
                // A repeated Chinese key keeps the last translation instead of throwing.
                Datas[key] = nodeSynbol.OtherLang;
            }
            NodeList = null;
        }
        #endregion
    }


    #endregion
    //======================================End of 初始化===========================================
    public bool ContainsKey(string key)
    {
        // Uses the key untrimmed, so " abc " can be absent here while GetNode(" abc ") finds
        // "abc".
        if (Datas.ContainsKey(key))
            return true;
        else
            return false;
    }

    public string GetNode(string key)
    {
        string ret = null;
        string key_ = key.Trim(); // 建议去掉字符串左右的空格符
        Datas.TryGetValue(key_, out ret);
        return ret;
    }

    /// <summary>
    /// 获得其他语言数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetTargetLang(string key)
    {
        // 格式化输入状态
        string ret = key.Trim();

        // With "  abc " and no entry, GetNode returns null and "abc" is returned; a null key
        // throws at Trim.
        if (GetNode(key) != null)
            ret = GetNode(key);

        return ret;
    }
}
