/*
 * Builds a string-to-string lookup from the serialized node array while the game is playing, keyed
 * by each node's China field with its OtherLang value, and then drops the array. GetNode trims the
 * key before the lookup and returns null on a miss. GetTargetLang falls back to the trimmed key
 * itself. InitConfigData has to run before any lookup, or every lookup misses.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigEnglishData : ScriptableObject, INodeData<NodeOtherLangData>, IConfigBaseData
{
    private string fileName = "EnglishLang.xml";

    public NodeOtherLangData[] _NodeList;

    Dictionary<string, string> Datas = new Dictionary<string, string>();

    [HideInInspector]
    public string _pathAsset;

    #region IConfigBaseData
    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return true; } }

    public NodeOtherLangData[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/OtherLang/EnglishLang.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    #endregion

    #region

    public void InitConfigData()
    {
        if (Application.isPlaying == true)
        {
            // A count equal to the node array length is taken as already built. After the first
            // build NodeList is nulled, so a null array is also taken as already built.
            if (_NodeList == null || Datas.Count == _NodeList.Length)
                return;

            NodeOtherLangData data = null;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                data = _NodeList[i];
                string _key = data.China;
                // The indexer is used, so a repeated China key keeps the last node's value instead
                // of throwing.
                Datas[_key] = data.OtherLang;
            }
            NodeList = null;
        }
    }

    /// <summary>
    /// The key is matched as given, without the trimming GetNode applies, so " Start" and "Start"
    /// can give different answers.
    /// </summary>
    public bool ContainsKey(string key)
    {
        if (Datas.ContainsKey(key) == true)
            return true;

        return false;
    }

    public string GetNode(string key)
    {
        string lang = null;
        // A null key throws here.
        string strKey = key.Trim();
        Datas.TryGetValue(strKey, out lang);
        return lang;
    }

    /// <summary>
    /// On a miss the trimmed key comes back. For example, " Start " with no entry returns "Start".
    /// </summary>
    public string GetTargetLang(string key)
    {
        string target = key.Trim();
        string value = GetNode(key);
        if (value != null)
            target = value;

        return target;
    }
    #endregion
}
