/*
 * Holds the pet stat table. PetTypeConfig is one serializable row of integer, double and string
 * attributes, and ConfigPetType is a ScriptableObject asset that carries those rows in NodeList.
 * ParseXml fills a row from one XML element with one GameGlobal reader call per field. In play
 * mode InitConfigData moves every row into PetTypeMgr under a composite PetID/MaxStage string key
 * and then drops the array, so later lookups must go through the dictionary. Outside play mode
 * InitConfigData returns at once, which leaves the array in place and the dictionary empty.
 */
using UnityEngine;
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;

/// <summary>
/// 宠物资质结构体
/// </summary>
[System.Serializable]
public class PetTypeConfig
{
    public int ID;
    public string MonsterIDs;
    public string PetName;
    public int Gender;
    public int BornID;
    public int PetType;
    public int PetAttrType;
    public int AttackType;
    public int Life;
    public int InitVitality;
    public int CarryLev;
    public int MaxStage;
    public int InitBornNum;
    public int InitStrength;
    public int InitIntell;
    public int InitDex;
    public int InitConsti;
    public int InitMinPhisical;
    public int InitMaxPhisical;
    public int InitMinMagic;
    public int InitMaxMagic;
    public int InitPhisicalDef;
    public int InitMagicDef;
    public int InitHP;
    public int InitPHHit;
    public int InitMHit;
    public int InitPHDoge;
    public int InitMHDoge;
    public int InitPHCrit;
    public int InitMHCrit;
    public int MaxCult;
    public int MaxCompre;
    public double MinGrowth;
    public double MaxGrowth;
    public string PetIcon;
    public string PetID;

    /// <summary>
    /// Every call reads node on its own, so the order of the assignments does not matter. PetID is
    /// read here before MonsterIDs even though the fields are declared the other way round.
    /// </summary>
    public void ParseXml(XElement node)
    {
        ID = GameGlobal.GetXElementAttributeInt(node, "ID", 0, true);
        PetID = GameGlobal.GetXElementAttributeStr(node, "PetID", string.Empty);
        MonsterIDs = GameGlobal.GetXElementAttributeStr(node, "MonsterIDs", string.Empty);
        PetName = GameGlobal.GetXElementAttributeStr(node, "PetName", string.Empty);
        Gender = GameGlobal.GetXElementAttributeInt(node, "Gender", 0, true);
        BornID = GameGlobal.GetXElementAttributeInt(node, "BornID", 0, true);
        PetType = GameGlobal.GetXElementAttributeInt(node, "PetType", 0, true);
        PetAttrType = GameGlobal.GetXElementAttributeInt(node, "PetAttrType", 0, true);
        AttackType = GameGlobal.GetXElementAttributeInt(node, "AttackType", 0, true);
        Life = GameGlobal.GetXElementAttributeInt(node, "Life", 0, true);
        InitVitality = GameGlobal.GetXElementAttributeInt(node, "InitVitality", 0, true);
        CarryLev = GameGlobal.GetXElementAttributeInt(node, "CarryLev", 0, true);
        MaxStage = GameGlobal.GetXElementAttributeInt(node, "MaxStage", 0, true);
        InitBornNum = GameGlobal.GetXElementAttributeInt(node, "InitBornNum", 0, true);
        InitStrength = GameGlobal.GetXElementAttributeInt(node, "InitStrength", 0, true);
        InitIntell = GameGlobal.GetXElementAttributeInt(node, "InitIntell", 0, true);
        InitDex = GameGlobal.GetXElementAttributeInt(node, "InitDex", 0, true);
        InitConsti = GameGlobal.GetXElementAttributeInt(node, "InitConsti", 0, true);
        InitMinPhisical = GameGlobal.GetXElementAttributeInt(node, "InitMinPhisical", 0, true);
        InitMaxPhisical = GameGlobal.GetXElementAttributeInt(node, "InitMaxPhisical", 0, true);
        InitMinMagic = GameGlobal.GetXElementAttributeInt(node, "InitMinMagic", 0, true);
        InitMaxMagic = GameGlobal.GetXElementAttributeInt(node, "InitMaxMagic", 0, true);
        InitPhisicalDef = GameGlobal.GetXElementAttributeInt(node, "InitPhisicalDef", 0, true);
        InitMagicDef = GameGlobal.GetXElementAttributeInt(node, "InitMagicDef", 0, true);
        InitHP = GameGlobal.GetXElementAttributeInt(node, "InitHP", 0, true);
        InitPHHit = GameGlobal.GetXElementAttributeInt(node, "InitPHHit", 0, true);
        InitMHit = GameGlobal.GetXElementAttributeInt(node, "InitMHit", 0, true);
        InitPHDoge = GameGlobal.GetXElementAttributeInt(node, "InitPHDoge", 0, true);
        InitMHDoge = GameGlobal.GetXElementAttributeInt(node, "InitMHDoge", 0, true);
        InitPHCrit = GameGlobal.GetXElementAttributeInt(node, "InitPHCrit", 0, true);
        InitMHCrit = GameGlobal.GetXElementAttributeInt(node, "InitMHCrit", 0, true);
        MaxCult = GameGlobal.GetXElementAttributeInt(node, "MaxCult", 0, true);
        MaxCompre = GameGlobal.GetXElementAttributeInt(node, "MaxCompre", 0, true);
        // MinGrowth and MaxGrowth are the only fields read with the double reader, which matches
        // their double type.
        MinGrowth = GameGlobal.GetXElementAttributeDouble(node, "MinGrowth", 0);
        MaxGrowth = GameGlobal.GetXElementAttributeDouble(node, "MaxGrowth", 0);
        PetIcon = GameGlobal.GetXElementAttributeStr(node, "PetIcon", string.Empty);
    }
}
/// <summary>
/// 宠物资质
/// </summary>
public class ConfigPetType : ScriptableObject, INodeData<PetTypeConfig>, IConfigBaseData
{
    /// <summary>
    /// Serialized rows of the asset. The field is public so Unity stores it, and InitConfigData
    /// sets it to null in play mode.
    /// </summary>
    public PetTypeConfig[] _nodeList;
    public string _pathAsset;

    public PetTypeConfig[] NodeList
    {
        set { _nodeList = value; }
        get { return _nodeList; }

    }
    /// <summary>
    /// Filled only by InitConfigData in play mode, with keys built as PetID + "/" + MaxStage.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, PetTypeConfig> PetTypeMgr = new System.Collections.Generic.Dictionary<string, PetTypeConfig>();


    /// <summary>
    /// Returns true here, while ConfigPkConfigWords, ConfigPolishName and ConfigRandomName return
    /// false.
    /// </summary>
    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }
    #region file
    /// <summary>
    /// Fixed project-relative location of the source XML, unlike PathAsset, which is kept in
    /// _pathAsset.
    /// </summary>
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetType.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    #endregion

    public void InitConfigData()
    {
        // Outside play mode nothing is built and NodeList is not cleared, so the serialized rows
        // stay on the asset.
        if (!Application.isPlaying)
        {
            return;
        }


        for (int i = 0; i < NodeList.Length; i++)
        {
            // Example: PetID "1001" with MaxStage 3 gives key "1001/3", so one PetID can hold one
            // row per stage. A repeated key quietly replaces the earlier row because the indexer
            // is used rather than Add.
            string key = NodeList[i].PetID + "/" + NodeList[i].MaxStage;
            PetTypeMgr[key] = NodeList[i];
        }
        // Drops the array after indexing. A second call would find NodeList null, so this runs
        // once per loaded asset.
        NodeList = null;
    }
}
