using System;
using System.Collections.Generic;
using System.Text;
using TeldeRia.Common.Data;
using UnityEngine;

[System.Serializable]
/// <summary>
/// 元素名：ConfigSevenDayReward7日活跃宝箱配置表
/// </summary>
public class NodeSevenTarget
{
    /// <summary>
    /// 属性ID,活动ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 属性Title,活动标题
    /// </summary>
    public string Title;
    /// <summary>
    /// 属性Liveness,活跃度
    /// </summary>
    public int Liveness;
    /// <summary>
    /// 属性Description,活动描述
    /// </summary>
    public string Description;
    /// <summary>
    /// 属性ImageCode,背景图片
    /// </summary>
    public string ImageCode;
    /// <summary>
    /// 属性IconColor,活动图标颜色
    /// </summary>
    public string IconColor;
    /// <summary>
    /// 属性Radar,1跳转面板0显示雷达
    /// </summary>
    public int Radar;
    /// <summary>
    /// 属性SkipSwitch,右侧活动文本跳转开关：1待扩展0按钮绑定参数byte[](type, mapid) 第一参数 0跳转任务栏 参数a1=1主线2日常任务3悬赏 参数a2=npcid, 第一参数1 使用 条目id 非 int64，跳转地图 参数a1=mapid, 第一参数2系统跳转参数a1=0经验补偿
    /// </summary>
    public int SkipSwitch;
    /// <summary>
    /// 属性SkipType,活动点击跳转内容，纯文本，内置关键字使用[]包裹， 1待扩展[宠物孵化]，[远征副本]，[组队远征]，[壕门边境]， [紫色装备]： 六阶前置装备及非套装紫色装备， [绿色装备]，[蓝色装备]，[蓝套装装备]，[紫套装装备]， [魔书]
    /// </summary>
    public string SkipType;
    /// <summary>
    /// 属性SkipTypeRatio,活动点击跳转内容数量，关键词跳转修改为0，待使用，任务类跳转导致任务栏出现问题
    /// </summary>
    public int SkipTypeRatio;
}

/// <summary>
/// Holds seven-day event progress as well as config; RuntimeInit is false and InitConfigData is
/// empty.
/// </summary>
public class ConfigSevenTarget : ScriptableObject,INodeData<ConfigPublicItem>, IConfigBaseData
{
    public int currLiveness = 0;
    public int openState = 0;
    public int myMoney = 0;
    public ConfigPublicItem[] _NodeList;
    [HideInInspector]
    public string _pathAsset;
    public string NK_CONFIG_SEVENTARGET_FILE = "Config/SevenDay/LivenessTask.xml";

    public List<NodeSevenTarget> sevenRewardXmlList = new List<NodeSevenTarget>();
    public Dictionary<int, NodeSevenTarget> sevenRewardXmlDic = new Dictionary<int, NodeSevenTarget>();

    public List<NodeSevenType> sevenLimitList = new List<NodeSevenType>();
    public Dictionary<int, NodeSevenType> sevenLimitDic = new Dictionary<int, NodeSevenType>();
    public List<int> keyList = new List<int>();
    public List<int> boxStateList = new List<int>();
    public Dictionary<int, int> taskInfoDic = new Dictionary<int, int>();
    public Dictionary<int, int> livenessInfoDic = new Dictionary<int, int>();
    public string startData = string.Empty; //7天活动开始日期
    public string endData = string.Empty;   //7天活动结束日期
    public int currDay = 1;
    public List<string> getMoneyContentList = new List<string>();
    public StringBuilder getMoneyContent = new StringBuilder();
    public List<string> exchangeContentList = new List<string>();
    public StringBuilder exchangeContent = new StringBuilder();
    public List<string> mianZeContentList = new List<string>();
    public StringBuilder mianZeContent = new StringBuilder();
    #region Config Part
    public bool RuntimeInit
    {
        get { return false; }
    }
    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/SevenDay/LivenessTask.xml"; }
    }
    public void InitConfigData()
    {

    }
    #endregion
    /// <summary>
    /// Rebuilds the key lists from scratch so they mirror the current dictionaries; the values are
    /// not copied.
    /// </summary>
    public void GetAllData()
    {
        keyList.Clear();
        boxStateList.Clear();
        foreach (KeyValuePair<int, int> pair in taskInfoDic)
        {
            keyList.Add(pair.Key);
        }
        foreach (KeyValuePair<int, int> pair in livenessInfoDic)
        {
            boxStateList.Add(pair.Key);
        }
    }

    /// <summary>
    /// Adds one to the task's count only when the id is already a key; unknown ids are ignored.
    /// </summary>
    public void RefshLivenessData(int id)
    {
        // Keys are copied first so the dictionary is not enumerated while one of its values
        // changes.
        List<int> listKeys = new List<int>(taskInfoDic.Keys);

        for (int i = 0; i < listKeys.Count; i++)
        {
            if (id == listKeys[i])
            {
                taskInfoDic[id]++;
                break;
            }
        }
    }
    /// <summary>
    /// Sets a known box id's state to 2 and ignores unknown ids; the keys are copied for the same
    /// reason.
    /// </summary>
    public void RefshBoxData(int id)
    {
        List<int> listKeys = new List<int>(livenessInfoDic.Keys);
        for (int i = 0; i < listKeys.Count; i++)
        {
            if (id == listKeys[i])
            {
                livenessInfoDic[id]=2;
                break;
            }
        }
    }
}
