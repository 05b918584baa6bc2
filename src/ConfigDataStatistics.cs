/*
 * Looks up guide-statistics parameters by name and keeps the list of guide IDs to report. At
 * runtime InitConfigData indexes NodeList by Name into Dict. Outside play mode it fills Dict and
 * then parses the "GuideUploadIDs" parameter into uploadIDList. Because that list is a public
 * serialized field, the parsed IDs are stored in the asset, and GetUploadIDs returns them.
 */
using TeldeRia.Util;
using System.Collections.Generic;
using UnityEngine;

public class ConfigDataStatistics : ScriptableObject, INodeData<NodeSystemParams>, IConfigBaseData
{
    public NodeSystemParams[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    public string NK_CONFIG_DATA_STATISTICS_PARAM_FILE = "Config/DataStatistics/GuideParams.xml";
    /// <summary>
    /// 引导统计上报的ID
    /// </summary>
    public List<int> uploadIDList = new List<int>();

   
    /// <summary>
    /// Private, so Unity does not serialize it. It is rebuilt from NodeList in both branches of
    /// InitConfigData.
    /// </summary>
    private Dictionary<string, NodeSystemParams> Dict = new Dictionary<string,NodeSystemParams>();

    public bool RuntimeInit
    {
        get { return true; }
    }

    public NodeSystemParams[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/DataStatistics/GuideParams.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            NodeSystemParams node;
            string name;
            for (int i = 0; i < NodeList.Length; i++)
            {
                node = NodeList[i];
                name = node.Name;
                if (Dict.ContainsKey(name))
                {
                    // A repeated Name is only logged; the last row with that name is kept.
                    NKDebugTool.LogError("存在相同键值，key:" + name);
                }
                Dict[name] = node;
            }
        }
        else
        {
            // Runs only outside play mode, so uploadIDList is filled when the asset is built. Dict
            // is filled from NodeList first so the lookup can find the parameter.
            for (int i = 0; i < NodeList.Length; i++)
            {
                Dict[NodeList[i].Name] = NodeList[i];
            }
            PreGuideUploadIDs();
        }
    }
    /// <summary>
    /// 通过name获得param
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string GetParamValueByName(string name)
    {
        // An unknown name yields string.Empty rather than null.
        string value = string.Empty;
        NodeSystemParams node = null;
        Dict.TryGetValue(name,out node);
        if(node!=null)
        {
            value = node.Value;
        }
        return value;
    }

    /// <summary>
    /// 获取需要上报id集合
    /// </summary>
    /// <returns></returns>
    public List<int> GetUploadIDs()
    {
        // Returns the stored list itself, so changes made by a caller affect this object.
        return uploadIDList;
    }
    /// <summary>
    /// 预先处理引导中需要上报的ID。
    /// </summary>
    private void PreGuideUploadIDs()
    {
        string idStrs = GetParamValueByName("GuideUploadIDs");
        if (string.IsNullOrEmpty(idStrs))
        {
            // A missing or empty parameter leaves uploadIDList exactly as it was.
            return;
        }
        // "3,7,12" becomes [3, 7, 12]. int.Parse throws FormatException for any piece that is not
        // a number, including the empty piece left by a trailing comma.
        string[] strs = idStrs.Split(',');
        if (strs == null || strs.Length <= 0)
        {
            return;
        }
        // Cleared before refilling so that running InitConfigData again does not duplicate the
        // IDs.
        uploadIDList.Clear();
        for (int i = 0; i < strs.Length; i++)
        {
            uploadIDList.Add(int.Parse(strs[i]));
        }
    }
}
