/*
 * Holds the master-apprentice shop items indexed by ID, and also serves field lookups from the
 * separate master-apprentice tuning config. InitConfigData indexes the shop rows at play time.
 * GetMasterApprenticeValueById fetches ConfigMasterApprentice through DataTableManager and returns
 * one of its fields, chosen by MasterApprenticeType, as an object. The data classes below carry
 * the rows for shop items, tuning values and attribute entries.
 */
using System.Collections.Generic;
using System;
using TeldeRia.Util;
using UnityEngine;
using DG.Tweening;


/// <summary>
/// 师徒商店配置档
/// </summary>
public class ConfigMasterApprenticeShop : ScriptableObject, INodeData<MasterApprenticeShopNode>, IConfigBaseData
{
    public MasterApprenticeShopNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    //师徒属性增加值（商店的）
    private string AttributeIntegral = "Config/Roleattribute/AttributeIntegral.xml";

    //师徒等级Item（师徒等级属性增加值==> 对find key）
    private string MasterApprentice = "Config/MasterApprentice/MasterApprentice.xml";

    //师徒商店
    private string MasterApprenticeShop = "Config/MasterApprentice/MasterApprenticeShop.xml";

    /// <summary>
    /// Maps ID to shop item and stays empty until the play-mode pass runs.
    /// </summary>
    public Dictionary<int, MasterApprenticeShopNode> MasterApprenticeShopXmlDic = new Dictionary<int, MasterApprenticeShopNode>();

    public bool RuntimeInit
    {
        get { return true; }
    }

    #region  INodeData

    public MasterApprenticeShopNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/MasterApprentice/MasterApprenticeShop.xml"; }
    }

    public string PathAsset
    {
        get
        {
            return _pathAsset;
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
            MasterApprenticeShopNode node = null;
            int key;
            for (int i = 0; i < NodeList.Length; i++)
            {
                node = NodeList[i];
                key = node.ID;
                // A duplicate ID is logged, and the later row wins.
                if (MasterApprenticeShopXmlDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                MasterApprenticeShopXmlDic[key] = node;
            }
            NodeList = null;
        }
    }

    /// <summary>
    /// Returns the requested field of the tuning row with this ID, boxed. Int fields come back as
    /// boxed ints and string fields as strings, so the caller's cast must match the field type
    /// declared in MasterApprenticeNode.
    /// </summary>
    public object GetMasterApprenticeValueById(int id, MasterApprenticeType type)
    {
        object result = null;
        MasterApprenticeNode configNode = null;
        // Depends on ConfigMasterApprentice having been indexed in play mode; an unknown ID skips
        // the switch entirely.
        if (TeldeRia.Common.Manager.DataTableManager.Get<ConfigMasterApprentice>().MasterApprenticeXmlDic.TryGetValue(id, out configNode))
        {
            switch (type)
            {
                case MasterApprenticeType.UnlockName:
                    result = configNode.UnlockName;
                    break;
                case MasterApprenticeType.ServerRank:
                    result = configNode.ServerRank;
                    break;
                case MasterApprenticeType.AverageLevel:
                    result = configNode.AverageLevel;
                    break;
                case MasterApprenticeType.ApprenticeshipLevel:
                    result = configNode.ApprenticeshipLevel;
                    break;
                case MasterApprenticeType.AnApprenticeRank:
                    result = configNode.AnApprenticeRank;
                    break;
                case MasterApprenticeType.AccessNumber:
                    result = configNode.AccessNumber;
                    break;
                case MasterApprenticeType.TotalShoutuLimit:
                    result = configNode.TotalShoutuLimit;
                    break;
                case MasterApprenticeType.MasterApprenticeLevel:
                    result = configNode.MasterApprenticeLevel;
                    break;
                case MasterApprenticeType.MinimumLevel:
                    result = configNode.MinimumLevel;
                    break;
                case MasterApprenticeType.MaximumLevel:
                    result = configNode.MaximumLevel;
                    break;
                case MasterApprenticeType.PlayerDistance:
                    result = configNode.PlayerDistance;
                    break;
                case MasterApprenticeType.MatchMasterNumber:
                    result = configNode.MatchMasterNumber;
                    break;
                case MasterApprenticeType.ApprenticeLiftCD:
                    result = configNode.ApprenticeLiftCD;
                    break;
                case MasterApprenticeType.PushMasterLevel:
                    result = configNode.PushMasterLevel;
                    break;
                case MasterApprenticeType.HighEvaluationAward:
                    result = configNode.HighEvaluationAward;
                    break;
                case MasterApprenticeType.SecondaryEvaluationAward:
                    result = configNode.SecondaryEvaluationAward;
                    break;
                case MasterApprenticeType.LowEvaluationAward:
                    result = configNode.LowEvaluationAward;
                    break;
                case MasterApprenticeType.ToReward:
                    result = configNode.ToReward;
                    break;
                case MasterApprenticeType.FirstApprenticeAward:
                    result = configNode.FirstApprenticeAward;
                    break;
                case MasterApprenticeType.TeachingValueAward:
                    result = configNode.TeachingValueAward;
                    break;
                case MasterApprenticeType.MasterLiftCD:
                    result = configNode.MasterLiftCD;
                    break;
                case MasterApprenticeType.FirstApprenticeshipAward:
                    result = configNode.FirstApprenticeshipAward;
                    break;
            }
        }
        // The result is null when the ID is missing, when the type has no case, or when the chosen
        // string field is null. Each such case returns the string "1024", even for types whose
        // field is an int, so a caller expecting an int must handle a string here.
        if (result == null)
        {
            result = "1024";
        }
        return result;
    }
    #endregion
}

//其中有对应的属性和属性图标，跳转方式。
[Serializable]
public class AttributeIntegralNode
{
    public int ID;
    public string Name;
    public string Icon;
    public int GotoType;

    public AttributeIntegralNode()
    {
    }
}

//师徒系统的一些系数值
[System.Serializable]
public class MasterApprenticeNode
{
    /// <summary>
    /// Each field's declared type decides what GetMasterApprenticeValueById boxes. Ranks, levels,
    /// counts and distances are ints, while the unlock name, both cooldowns, PushMasterLevel and
    /// the awards are strings. TeachingValueAward is the only award stored as an int.
    /// </summary>
    public int ID;

    public string UnlockName;

    public int ServerRank;

    public int AverageLevel;

    public int ApprenticeshipLevel;

    public int AnApprenticeRank;

    //访问次数
    public int AccessNumber;

    public int TotalShoutuLimit;

    public int MasterApprenticeLevel;

    public int MinimumLevel;

    public int MaximumLevel;

    public int PlayerDistance;

    public int MatchMasterNumber;

    public string ApprenticeLiftCD;

    public string MasterLiftCD;
    public string PushMasterLevel;

    public string HighEvaluationAward;

    public string SecondaryEvaluationAward;

    public string LowEvaluationAward;
    public string ToReward;

    public string FirstApprenticeAward;

    public string FirstApprenticeshipAward;

    public int TeachingValueAward;
}

//师徒商店的一系列道具
[Serializable]
public class MasterApprenticeShopNode
{
    /// <summary>
    /// Serialized shop row; BuyLimit is kept as a raw string and is not parsed here.
    /// </summary>
    public int ID;
    public int GoodsID;
    public int NeedMasterApprentice;
    public int LimitType;
    public string BuyLimit;
}
