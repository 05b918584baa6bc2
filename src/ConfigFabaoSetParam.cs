/*
 * Holds the rows of a serialized item array and, once play mode is running, indexes them by ID in
 * a dictionary for lookup by ID or by EffectId. InitConfigData must run before either getter,
 * because both read only the dictionary and return null while it is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


//法宝天赋
public class ConfigFabaoSetParam : UnityEngine.ScriptableObject, INodeData<FabaoSetParamDataItem>, IConfigBaseData
{
    public string NK_CONFIG_FABAOSETPARAM_FILE = "Config/Fabao/FabaoSetParam.Xml";

    public FabaoSetParamDataItem[] _NodeList;
    [HideInInspector]
    public string _pathAsset;

    public Dictionary<int, FabaoSetParamDataItem> FabaoSetParamXmlNodeDic = new Dictionary<int, FabaoSetParamDataItem>();

    #region INodeData

    public bool RuntimeInit { get { return true; } }

    public FabaoSetParamDataItem[] NodeList
    {
        get { return this._NodeList; }
        set { this._NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Fabao/FabaoSetParam.Xml"; } }

    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    /// <summary>
    /// Outside play mode nothing is indexed. A repeated ID is logged and the later row replaces the
    /// earlier one, so rows [ID 5, ID 5] leave the second row in the dictionary.
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {


            FabaoSetParamDataItem node = null;
            int key;
            for (int i = 0; i < this.NodeList.Length; i++)
            {
                node = this.NodeList[i];
                key = node.ID;

                if (this.FabaoSetParamXmlNodeDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }

                this.FabaoSetParamXmlNodeDic[key] = node;
            }
        }
    }

    public FabaoSetParamDataItem GetFabaoSetParamDataItemById(int id)
    {
        FabaoSetParamDataItem dataItem = null;

        if (FabaoSetParamXmlNodeDic.ContainsKey(id))
        {
            dataItem = FabaoSetParamXmlNodeDic[id];
        }

        return dataItem;
    }


    /// <summary>
    /// Scans every value without stopping at the first hit, so when several rows share an EffectId
    /// the one enumerated last is returned; null comes back when none match.
    /// </summary>
    public FabaoSetParamDataItem GetFabaoSetParamDataItemByEffectId(int effectId)
    {
        FabaoSetParamDataItem dataItem = null;
        
        foreach (var item in FabaoSetParamXmlNodeDic.Values)
        {
            if (item.EffectId == effectId)
            {
                dataItem = item;
            }
        }        

        return dataItem;

    }

    #endregion

}
