/*
 * Tracks which game functions are unlocked and whose icons are marked open. Rows come either from
 * the serialized _NodeList through InitConfigData or from the SystemOpen XML through the iterator
 * LoadListByXml; both fill ItemsDict by ID and a sorted ItemsList. The GetNewIcon methods scan
 * ItemsList after a level change, a main-task completion or a wing change, opening rows and
 * returning one newly unlocked ID. UpdateIcons re-checks every unopened row against the role's
 * current state. Open state lives per row in IsOpened and per Order in the two open dictionaries,
 * so the lists must be loaded before these calls.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;

using TeldeRia.Common.Enum;
using TeldeRia.Util;

public class ConfigSystemOpen : ScriptableObject, INodeData<GongnengNoticeItemData>, IConfigBaseData
{
    public GongnengNoticeItemData[] _NodeList;
    public Dictionary<int, GongnengNoticeItemData> ItemsDict = new Dictionary<int, GongnengNoticeItemData>();
    public List<GongnengNoticeItemData> ItemsList = new List<GongnengNoticeItemData>();

    [HideInInspector]
    public string _pathAsset;

    private Dictionary<int, Component> IconsDict = new Dictionary<int, Component>();
    /// <summary>
    /// Keyed by Order, not ID, so rows sharing an Order share one entry; IconsOpenDictReal is also
    /// set by the GetNewIcon methods.
    /// </summary>
    private Dictionary<int, bool> IconsOpenDict = new Dictionary<int, bool>();
    private Dictionary<int, bool> IconsOpenDictReal = new Dictionary<int, bool>();

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public GongnengNoticeItemData[] NodeList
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

    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/SystemOpen.Xml";
        }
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
            // Sorted with GongnengNoticeItemData acting as its own comparer; the early breaks in
            // the GetNewIcon methods depend on this order.
            ItemsList = new List<GongnengNoticeItemData>(_NodeList);
            ItemsList.Sort(new GongnengNoticeItemData());

            GongnengNoticeItemData item = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                item = NodeList[i];
                int id = item.ID;
                // A repeated ID silently replaces the earlier row in ItemsDict, while both rows
                // stay in ItemsList.
                ItemsDict[id] = item;
            }
        }
    }

    public IEnumerator LoadListByXml()
    {
        // Both collections are cleared first, so a missing XML leaves them empty.
        ItemsDict.Clear();
        ItemsList.Clear();
        XElement xml = GameGlobal.GetGameResXml("Config/SystemOpen.Xml");
        if (xml == null)
        {
            yield break;
        }
        List<XElement> arglist  = TeldeRia.Common.Data.GameGlobal.GetXElementList(xml, "System");
        for (int i = 0; i < arglist.Count; i++)
        {
            GongnengNoticeItemData item = new GongnengNoticeItemData();
            item.ParseXml(arglist[i]);
            ItemsDict[item.ID] = item;
            ItemsList.Add(item);
            // Yields once whenever the index is a multiple of Helper.LoadConfgRunCount, index 0
            // included, spreading parsing over several steps when run as a coroutine.
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }
        // Sorting happens only after all rows are added, so the iterator must run to its end
        // before ItemsList is used.
        ItemsList.Sort(new GongnengNoticeItemData());
    }

    //GongNengIDs
    public string GetGongNengName(GongNengIDs id)
    {
        GongnengNoticeItemData item = null;
        if (ItemsDict.TryGetValue((int)id, out item))
        {
            return item.Name;
        }

        // An unknown ID gets a localized fallback text instead of null.
        return GameGlobal.GetLang("该");
    }

    /// <summary>
    /// Returns -1 unless a row that has a Cartoon and SpecialOpenType 0 becomes newly reachable. In
    /// that case it returns the ID of the last such row in list order.
    /// </summary>
    public int GetNewIconOnLevelUp(int oldLevel, int newLevel)
    {
        int id = -1;
        if (GameGlobal.Data.roleData.IsFlashPlayer != 0) {
            return  id; //时光玩家不解锁任何功能
        }

        int last = oldLevel;
        int now = newLevel;
        // When the level rose, both levels are combined with the current ChangeLifeCount.
        // Otherwise the old level is combined with the previous count, treating the drop as a
        // change of life.
        if (oldLevel < newLevel)
        {
            last = GameGlobal.GetUnionLevel(GameGlobal.Data.roleData.ChangeLifeCount, last); ;
            now = GameGlobal.GetUnionLevel(GameGlobal.Data.roleData.ChangeLifeCount, now); ;
        }
        else
        {
            last = GameGlobal.GetUnionLevel(GameGlobal.Data.roleData.ChangeLifeCount - 1, last); ;
            now = GameGlobal.GetUnionLevel(GameGlobal.Data.roleData.ChangeLifeCount, now); ;
        }
 
        foreach (GongnengNoticeItemData item in ItemsList)
        {
            // Rows failing ValidateOccupation are skipped without ending the scan.
            if (!ValidateOccupation(item.Occupation))
            {
                continue;
            }
            // A row already reachable at the old level marks its Order open. One reached between
            // old and new opens at once if it has no Cartoon; otherwise it marks its Order and may
            // be reported. One beyond the new level stops the scan. For example, with last 30 and
            // now 32, a row needing 31 with Cartoon 1 and SpecialOpenType 0 sets id, and the first
            // row needing 33 ends the loop.
            if (item.TriggerCondition == 1)
            {
                int need = GameGlobal.GetUnionLevel(item.TimeParameters1, item.TimeParameters2);
                if (last >= need)
                {
                    IconsOpenDictReal[item.Order] = true;
                }
                else if (need <= now)
                {
                    if (item.Cartoon <= 0)
                    {
                        item.IsOpened = true;
                    }
                    else
                    {
                        IconsOpenDictReal[item.Order] = true; 
                        if (item.SpecialOpenType == 0)
                        {
                            id = item.ID;
                        }
                    }
                }
                else if (need > now)
                {
                    break;
                }
            }
        }
        return id;
    }
    //是否开启任务触发，引导结束之后，才开启功能
    public int GetNewIconOnCompleteTask(int CompletedMainTaskID)
    {
        int id = -1;
        foreach (GongnengNoticeItemData item in ItemsList)
        {
            if (!ValidateOccupation(item.Occupation))
            {
                continue;
            }
            if (item.TriggerCondition == 7)
            {
                if (item.TimeParameters1 == CompletedMainTaskID)
                {
                    if (item.Cartoon <= 0)
                    {
                        item.IsOpened = true;
                    }
                    else
                    {
                        IconsOpenDictReal[item.Order] = true;
                        if (item.SpecialOpenType == 0)
                        {
                            id = item.ID;
                        }
                    }
                }
                else if (item.TimeParameters1 > CompletedMainTaskID)
                {
                    break;
                }
            }
        }
        return id;
    }
    public int GetNewIconOnWingUp(int WingID)
    {
        int id = -1;
        foreach (GongnengNoticeItemData item in ItemsList)
        {
            if (!ValidateOccupation(item.Occupation))
            {
                continue;
            }
            // Rows whose wing parameter is below WingID are opened along the way. The first
            // unopened row equal to WingID is opened and its ID returned at once, so later rows
            // are not visited; with no such row the result is -1.
            if (item.TriggerCondition == 14)
            {
                if (item.TimeParameters1 < WingID)
                {
                    item.IsOpened = true;
                    IconsOpenDictReal[item.Order] = true;
                }
                else if (!item.IsOpened && (item.TimeParameters1 == WingID))
                {
                    item.IsOpened = true;
                    IconsOpenDictReal[item.Order] = true;
                    return item.ID;
                }
            }
        }
        return id;
    }

    /// <summary>
    /// Occupation 3 or any negative value matches every role; any other value must equal the role's
    /// original occupation as computed by GameGlobal.
    /// </summary>
    public bool ValidateOccupation(int needOccupation)
    {
        if (needOccupation == 3 || needOccupation < 0 || needOccupation == GameGlobal.CalcOriginalOccupationID(GameGlobal.Data.roleData.Occupation))
        {
            return true;
        }
        return false;
    }

    public void UpdateIcons(bool force = false)
    {
        int unionLevel = GameGlobal.GetUnionLevel(-1, -1);
        int completeTaskId = GameGlobal.Data.roleData.CompletedMainTaskID;

        var dirtyInfo = new List<int>();

        foreach (GongnengNoticeItemData item in ItemsList)
        {
            bool itemExist = false;
            if (!ValidateOccupation(item.Occupation))
            {
                continue;
            }
            // Only unopened rows are re-checked, for level (1), main task (7) and achievement
            // level (15) triggers; any other trigger leaves IsOpened false.
            if (!item.IsOpened)
            {
                bool newOpend = false;
                if (item.TriggerCondition == 1)
                {
                    int need = GameGlobal.GetUnionLevel(item.TimeParameters1, item.TimeParameters2);
                    if (need <= unionLevel)
                    {
                        newOpend = true;
                    }
                }
                else if (item.TriggerCondition == 7)
                {
                    if (item.TimeParameters1 <= completeTaskId)
                    {
                        newOpend = true;
                    }
                }
                else if ((item.TriggerCondition == 15) && GameGlobal.GetChengJiuLevel(0) >= item.TimeParameters1)
                {
                    newOpend = true;
                }
                item.IsOpened = newOpend;
            }
            // The first time an Order is seen, both dictionaries record the row's state; an Order
            // already recorded as open is left alone.
            if (!IconsOpenDict.TryGetValue(item.Order, out itemExist))
            {
                IconsOpenDictReal.Add(item.Order, item.IsOpened);
                IconsOpenDict.Add(item.Order, item.IsOpened);
            }
            else if (itemExist)
            {
                continue;
            }
            // Opened rows and rows without a Cartoon are marked open for their Order and collected
            // in dirtyInfo.
            if (item.IsOpened || item.Cartoon <= 0)
            {
                //情况一，已经解锁或者没有动画
                IconsOpenDict[item.Order] = true;
                IconsOpenDictReal[item.Order] = true;
                dirtyInfo.Add(item.Order);
            }
        }
    }


    /// <summary>
    /// LoadListByXml is an iterator, so it is stepped to its end here to reload the lists at once.
    /// </summary>
    public void RefreshAllIcons(bool reload = false)
    {
        // Clearing both Order dictionaries lets UpdateIcons record every row again from scratch.
        if (reload)
        {
            IconsOpenDict.Clear();
            IconsOpenDictReal.Clear();
            IEnumerator loader = LoadListByXml();
            while (loader.MoveNext()) { }
        }
        UpdateIcons(true);
    }
}
