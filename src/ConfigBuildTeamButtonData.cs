/*
 * Keeps the team button rows in a list and answers lookups by ID, Type, Name and BelongTo with
 * LINQ scans. Outside play mode, InitConfigData fills the list from the serialized array.
 * Otherwise the PreCacheTeamButtonXmlNodes coroutine can fill it: it turns each child element of
 * the XML file into a row, yields every few rows, and skips loading when the list already has
 * entries. The single-row finders return the first match or null, and the BelongTo finder returns
 * a new list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System.Linq;
using UnityEngine;

/// <summary>
/// 编队界面按钮表
/// </summary>
public class ConfigBuildTeamButtonData : ScriptableObject, INodeData<TeamButtonData>, IConfigBaseData
{
    [SerializeField]
    public TeamButtonData[] _NodeList;
    public  string CONFIG_TEAMBUTTON_FILE = "Config/TeamQuickTeam.Xml";
    public  List<TeamButtonData> TeamButtonDataList = new List<TeamButtonData>();

    #region IConfigBaseData 成员

    public bool RuntimeInit
    {
        get
        {
            return false;
        }
    }

    public TeamButtonData[] NodeList
    {
        get
        {
            return _NodeList;
        }
        set
        {
            _NodeList = value;
        }
    }

    /// <summary>
    /// 原始路径
    /// </summary>
    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/TeamQuickTeam.xml";
        }
    }
    [HideInInspector]
    public string _pathAsset;
    /// <summary>
    /// 保存配置
    /// </summary>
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
        if (!Application.isPlaying)
        {
            // The list is replaced, not appended to, and the array is then cleared so that the
            // list alone holds the rows.
            TeamButtonDataList = new List<TeamButtonData>(_NodeList);
            _NodeList = null;
        }
    }
    #endregion

    #region 资源预加载

    public  IEnumerator PreCacheTeamButtonXmlNodes()
    {
        if (TeamButtonDataList.Count > 0)
            yield break;
        float startTime = Time.realtimeSinceStartup;
        NKLog.Debug("PreCacheTeamButtonXmlNodes start...");
        XElement Xml = GameGlobal.GetGameXml(CONFIG_TEAMBUTTON_FILE);
        if (Xml == null)
        {
            NKLog.Debug("PreCacheTeamButtonXmlNodes load defeated...");
            yield break;
        }

        List<XElement> goodsList = new List<XElement>();
        goodsList = GameGlobal.GetXElementList(Xml, "*");
        for (int i = 0; i < goodsList.Count; ++i)
        {
            TeamButtonData TBD = new TeamButtonData();
            TBD.ParseXml(goodsList[i]);
            TeamButtonDataList.Add(TBD);
            // Yields at i = 0 and at each multiple of Helper.LoadConfgRunCount, so loading is
            // spread over frames. Rows added so far are already visible to the finders.
            if (i % TeldeRia.Util.Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }
        NKLog.Debug("PreCacheTeamButtonXmlNodes end, used: " + (Time.realtimeSinceStartup - startTime) + ", Item count=" + TeamButtonDataList.Count);
    }

    #endregion

    #region 查找相关

    /// <summary>
    /// 按照id；
    /// </summary>
    /// <returns></returns>
    public  TeamButtonData FindTeamButtonDataById(int id)
    {
        TeamButtonData tempData = new TeamButtonData();
        // The result comes from FirstOrDefault alone: null when no ID matches, and the first row
        // in list order when IDs repeat.
        tempData = TeamButtonDataList.Where(m => m.ID == id).FirstOrDefault();
        return tempData;
    }

    /// <summary>
    /// 按照type；
    /// </summary>
    /// <returns></returns>
    public  TeamButtonData FindTeamButtonDataByTypeId(int TypeId)
    {
        TeamButtonData tempData = new TeamButtonData();
        tempData = TeamButtonDataList.Where(m => m.Type == TypeId).FirstOrDefault();
        return tempData;
    }

    /// <summary>
    /// 按照name；
    /// </summary>
    /// <returns></returns>
    public  TeamButtonData FindTeamButtonDataByName(string name)
    {
        TeamButtonData tempData = new TeamButtonData();
        // Names are compared with exact, case sensitive string equality.
        tempData = TeamButtonDataList.Where(m => m.Name == name).FirstOrDefault();
        return tempData;
    }

    /// <summary>
    /// 按照BelongId默认 为 1关卡编队界面；
    /// </summary>
    /// <returns></returns>
    public  List<TeamButtonData> FindTeamButtonDatasByBelongId(int BelongId)
    {
        List<TeamButtonData> tempData = null;
        // Always returns a new list, which is empty when no row has that BelongTo value.
        tempData = TeamButtonDataList.Where(m => m.BelongTo == BelongId).ToList();
        return tempData;
    }


    public  List<TeamButtonData> GetTeamButtonDatasList()
    {
        // Returns the live list, so changes made by a caller change the table itself.
        return TeamButtonDataList;
    }

    #endregion
}
