/*
 * Maps Chinese text to another language's text for lookups at play time. InitConfigData copies the
 * serialized China/OtherLang pairs into a private dictionary. GetNode and GetTargetLang then look
 * up trimmed keys in it, and GetTargetLang falls back to the key itself.
 */
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Util;
using TeldeRia.Common;

/// <summary>
/// 中文与其他语言文本对照表   解析成黄页文本的中文对应其他语言版本的
/// </summary>
[Serializable]
public class NodeOtherLangData
{
    public string China;
    public string OtherLang;
}
public class ConfigTraditionData : ScriptableObject,INodeData<NodeOtherLangData>,IConfigBaseData
{
    public NodeOtherLangData[] _NodeList;
    [HideInInspector]
    public string _pathAsset;
    string fileName = "ChineseTraditionalLang.xml";
    /// <summary>
    /// Filled only by InitConfigData while playing. It is empty until then, so every lookup misses
    /// before that call.
    /// </summary>
    Dictionary<string, string> Datas = new Dictionary<string, string>();

    public bool RuntimeInit { get { return true; } }

    #region interface
    public NodeOtherLangData[] NodeList
    {
        get
        {
            return this._NodeList;
        }
        set
        {
            this._NodeList = value;
        }
    }

    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/OtherLang/ChineseTraditionalLang.xml";
        }
    }
    public string PathAsset
    {
        get
        {
            return this._pathAsset;
        }
        set
        {
            _pathAsset = value;
        }
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            //黄页数据量较多，泛型字典效率最高，ConfigSimpleData类不再使用
            if (this._NodeList == null || Datas.Count == this._NodeList.Length)
            {
                return;
            }

            NodeOtherLangData node = null;
            for (var i = 0; i < this._NodeList.Length; i++)
            {
                node = this._NodeList[i];
                string key = node.China;
                // Indexer assignment, so a repeated Chinese key overwrites the earlier entry
                // instead of throwing; the last row wins.
                Datas[key] = node.OtherLang; //防止有重复的键值对
            }

            // After this, a second call returns at the null check above.
            NodeList = null;
        }
    }

    #endregion interface

	/// <summary>
    /// 解析是否已有key，有返回true
    /// </summary>
    public bool ContainsKey(string key)
    {
        // Looks up the key as given, without the trimming GetNode applies.
        if (Datas.ContainsKey(key))
        {
            return true;
        }
        return false;
    }
	
	/// <summary>
    /// 获取key对应的value
    /// </summary>
    /// <param name="key">key值</param>
    /// <returns></returns>
    public string GetNode(string key)
    {
        string log = null;
        // Surrounding whitespace is removed before the lookup. A missing key leaves log at null,
        // which is returned.
        string s = key.Trim();
        Datas.TryGetValue(s, out log);

        return log;
    }

    public string GetTargetLang(string key)
    {
        string targetStr = key.Trim();
        // GetNode trims again, so passing the raw key gives the same result. For example, " abc "
        // with no entry returns "abc".
        string str = GetNode(key);
        if (str != null)
        {
            targetStr = str;
        }

        return targetStr;
    }

}
