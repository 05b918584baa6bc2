/*
 * Holds the pet vitality table: PetVitalityConfig is one serializable row, and ConfigPetVitality
 * is an asset whose InitConfigData, in play mode only, indexes every row in PetVitalityMgr under
 * an ID/PetLev/PetStage string key and then clears NodeList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// 宠物活力结构体
/// </summary>
[System.Serializable]
public class PetVitalityConfig
{
    public int ID;
    public int PetType;
    public int PetLev;
    public int PetStage;
    public int Vitality;
}

/// <summary>
/// 宠物活力配置
/// </summary>
public class ConfigPetVitality : ScriptableObject, INodeData<PetVitalityConfig>, IConfigBaseData
{
    public PetVitalityConfig[] _nodeList;
    public string _pathAsset;

    public PetVitalityConfig[] NodeList
    {
        set { _nodeList = value; }
        get { return _nodeList; }

    }
    public Dictionary<string, PetVitalityConfig> PetVitalityMgr = new Dictionary<string, PetVitalityConfig>();

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    #region file
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetVitality.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    #endregion

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            return;
        }


        for (int i = 0; i < NodeList.Length; i++)
        {
            // Example: ID 5, PetLev 10 and PetStage 2 give key "5/10/2". PetType is not part of
            // the key, and a repeated key replaces the earlier row.
            string key = NodeList[i].ID.ToString()+"/"+NodeList[i].PetLev.ToString()+"/"+NodeList[i].PetStage;
            PetVitalityMgr[key] = NodeList[i];
        }
        NodeList = null;
    }
}
