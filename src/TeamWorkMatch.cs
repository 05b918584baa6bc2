/*
 * Builds a team-matching panel: a two-level goal menu on the left and two scrolling level pickers
 * for the minimum and maximum level. On enable, SetDoubleToggle filters the team-button table by
 * player level, by CheckCanShowItem's weekday schedule and by parent/child grouping, then rebuilds
 * the DoubleToggle only when the set of goals changed. Picking a goal in OnValueChange sets
 * quickType and calls InitNumbers, which refills both number columns and their scroll positions.
 * SRCCallBack1 and SRCCallBack2 record the chosen levels and highlight cells. OnBtnOkHandle sends
 * quickType with those levels and then closes the panel.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TeamWorkMatch : MonoBehaviour
{
    Button BtnClose;
    Button BtnOK;
    Transform Content1;
    Transform Content2;
    Transform Content3;
    GameObject cell;

    DoubleToggle DT;
    ScrollRectControl SRC1;
    ScrollRectControl SRC2;
    List<int> minLevelList;
    List<int> maxLevelList;
    /// <summary>
    /// Pooled label objects for the minimum column; AddNumberCells only grows this pool and hides
    /// surplus entries.
    /// </summary>
    List<GameObject> cellList1 = new List<GameObject>();
    List<GameObject> cellList2 = new List<GameObject>();
    /// <summary>
    /// Cell positions (list position plus 3) of the highlighted labels, or -1 when none is
    /// highlighted.
    /// </summary>
    int index1 = -1;
    int index2 = -1;

    int quickType = 0;
    /// <summary>
    /// Colour given to an unselected number label; the selected label is drawn white.
    /// </summary>
    Color32 itemColor = new Color32(187, 219, 243, 255);
    Text cell1;
    Text cell2;
    int _minLevel;
    int _maxLevel;

    string SelectTypeName = string.Empty;
    bool isFirstOpen = true;
    bool _isFirst;
    /// <summary>
    /// Maps each visible main goal name to its child goal names, or to null when it has no visible
    /// children.
    /// </summary>
    Dictionary<string, string[]> ItemList;
    string _builtSignature;

    void Awake()
    {

        BtnClose = this.transform.Find("BtnClose").GetComponent<Button>();
        BtnOK = this.transform.Find("BtnOK").GetComponent<Button>();

        DT = this.transform.Find("Scroll View1/Viewport/Content/DoubleToggles").GetComponent<DoubleToggle>();
        SRC1 = this.transform.Find("Scroll View2").GetComponent<ScrollRectControl>();
        SRC2 = this.transform.Find("Scroll View3").GetComponent<ScrollRectControl>();
        Content1 = this.transform.Find("Scroll View1/Viewport/Content");
        Content2 = this.transform.Find("Scroll View2/Viewport/Content");
        Content3 = this.transform.Find("Scroll View3/Viewport/Content");
        cell = this.transform.Find("Cell").gameObject;
    }

    void OnEnable()
    {
        // Runs on every enable because the filter depends on the current level and weekday.
        SetDoubleToggle();
    }

    void Start()
    {
        
        BtnClose.onClick.AddListener(OnBtnCloseHandle);
        BtnOK.onClick.AddListener(OnBtnOkHandle);
    }

    void SetDoubleToggle()
    {
        var list = DataTableManager.Get<ConfigBuildTeamButtonData>().GetTeamButtonDatasList();
        List<TeamButtonData> Main = new List<TeamButtonData>();
        Dictionary<int, List<string>> Vice = new Dictionary<int, List<string>>();

        // Rebirths count as 100 levels each: level 50 with 2 rebirths gives 250.
        int myMaxLevel = PlayerInfo.GetInt(PlayerInfo.Type.Level) + PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount) * 100;

        foreach (var item in list)
        {
            if (item.Type == 0)
                continue;

            if (myMaxLevel < item.MinLevel)
                continue;

            if (!CheckCanShowItem(item.ID))
                continue;

            // A BelongTo of 0 or -1 marks a main entry; any other value is the ID of the parent it
            // is grouped under.
            if (item.BelongTo == 0 || item.BelongTo == -1)
            {
                Main.Add(item);
            }
            else
            {
                List<string> temp = null;
                if (!Vice.TryGetValue(item.BelongTo, out temp))
                {
                    Vice[item.BelongTo] = new List<string>();
                }
                Vice[item.BelongTo].Add(item.Name);
            }
        }

        // Children are joined to their parent by the parent's ID. A child whose parent was
        // filtered out is dropped, and a repeated name overwrites the earlier entry.
        ItemList = new Dictionary<string, string[]>();
        foreach (var item in Main)
        {
            List<string> temp = null;
            if (Vice.TryGetValue(item.ID, out temp))
            {
                ItemList[item.Name] = temp.ToArray();
            }
            else
            {
                ItemList[item.Name] = null;
            }
        }

        // The menu is rebuilt when the visible goals change, so reopening with the same goals
        // keeps the existing toggles.
        string signature = BuildItemSignature();
        if (ItemList.Count != DT.getMainTagsCount() || signature != _builtSignature)
        {
            _builtSignature = signature;
            DT.Clear();
            // The first-touch callback is registered before Init, so the flag is in place for the
            // first OnValueChange.
            DT.setFirstTouchCallBack(CheckIsFirstTouch);
            DT.Init(ItemList, OnValueChange, 1, 1, false, null);
            DT.SetValueWithData();
        }
    }

    private string BuildItemSignature()
    {
        // For main "A" with children "b" and "c", and main "D" with none, the result is
        // "A|b,c,;D|;".
        var sb = new System.Text.StringBuilder();
        foreach (var pair in ItemList)
        {
            sb.Append(pair.Key).Append('|');
            if (pair.Value != null)
            {
                foreach (var v in pair.Value)
                    sb.Append(v).Append(',');
            }
            sb.Append(';');
        }
        return sb.ToString();
    }

    void CheckIsFirstTouch(bool isFirst)
    {
        _isFirst = isFirst;
    }

    /// <summary>
    /// DoubleToggle reports the main and child positions (i1, i2) and names (s1, s2). s2 is empty
    /// when no child is chosen.
    /// </summary>
    void OnValueChange(int i1, int i2, string s1, string s2)
    {
        string[] list = null;
        int index = 0;
        if (_isFirst)
        {
            // Only on the first touch, and only for main positions 2 or 3, a child is picked
            // automatically. The loop keeps the last child whose daily instance is unlocked, so
            // index is that child's 1-based position, or 0 if none qualifies.
            if (i1 == 2 || i1 == 3)
            {
                // A main tag without children is treated as an empty array here.
                list = ItemList[s1] ?? new string[0];
                for (int i = 0; i < list.Length; i++)
                {
                    string name = list[i];
                    // Despite its name, this holds the completed main task ID, which is compared
                    // against each instance's QuestNeed.
                    int maxLevel = GameGlobal.Data.roleData.CompletedMainTaskID;
                    int id = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByName(name).Type;
                    foreach (var item in DataTableManager.Get<ConfigFuBen>().DailyFBAll_Dic)
                    {
                        if (id == item.Value.QuickTeamID)
                        {
                            if (maxLevel >= item.Value.QuestNeed)
                                index = i + 1;

                            break;
                        }
                    }
                }

                // Cleared only inside this branch, so a first touch on any other main position
                // leaves the flag set for the next change.
                _isFirst = false;
                if (index > 0)
                    DT.setType2(index);
            }
        }
        GlobalMethod.PlayUISound("ui_10", "ui");

        // The child name wins when present; an auto-picked child from above replaces both names.
        SelectTypeName = s2 == string.Empty ? s1 : s2;
        if (i1 == 2 || i1 == 3)
        {
            if (list != null && index > 0)
                SelectTypeName = list[index - 1];
        }

        quickType = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByName(SelectTypeName).Type;

        RectTransform rectTrans1 = transform.Find("Scroll View1/Viewport/Content").GetComponent<RectTransform>();

        // Resizes the menu content to the toggle's current height, which changes as child tags
        // expand.
        rectTrans1.sizeDelta = new Vector2(0f, DT.MaxHeight);

        // When the chosen goal matches the team's existing type, the pickers start from the team's
        // saved match levels.
        InitNumbers(GameGlobal.Data.createTeamType == quickType);

        ScrollRect scr = transform.Find("Scroll View1").GetComponent<ScrollRect>();

        // With no child tags shown, position 1 is scrolled like position 0, which gives the top.
        if (DT.getCurrentViceTagsCount() == 0)
        {
            i2 = 0;
            if (i1 == 1)
                i1 = 0;
        }

        // Scroll position is the fraction of tags above the selection. With i1 = 2, i2 = 1, 5
        // mains and 3 children it is 1 - 3/8 = 0.625.
        scr.verticalNormalizedPosition = 1f - (i1 + i2) / (float)(DT.getMainTagsCount() + DT.getCurrentViceTagsCount());
    }

    /// <summary>
    /// Entries not listed here are always shown. A listed entry is shown only if its activity row
    /// has a non-empty schedule string for today; a missing row hides it.
    /// </summary>
    bool CheckCanShowItem(int id)
    {
        int activityId = -1;
        if (id == 401) // 攻城掠地...
        {
            //活动ID:
            activityId = 34;
        }
        else if (id == 300) // 鏖战沙城...
        {
            //活动ID:
            activityId = 28;
        }
        else if (id == 301) // 九霄战场...
        {
            //活动ID:
            activityId = 29;
        }
        else if (id == 302) // 皇城争霸...
        {
            //活动ID:
            activityId = 30;
        }
        else
            return true;

        //时间点:
        long timeNow = TimeManager.GetCorrectLocalTimeTick() * TimeSpan.TicksPerMillisecond;
        // The corrected local time is treated as milliseconds and converted to DateTime ticks
        // before the hour and weekday are read.
        DateTime cur = new DateTime(timeNow);
        int hour = cur.TimeOfDay.Hours;
        //星期几:
        int weekDay = (int)cur.DayOfWeek;

        //获取活动配置数据:
        for (int i = 0; i < DataTableManager.Get<ConfigActivity>().list.Count; i++)
        {
            ActivityItemData item = DataTableManager.Get<ConfigActivity>().list[i];
            if (activityId == item.Id)
            {
                string timeStr = string.Empty;
                // DayOfWeek counts Sunday as 0, which is why Sunday is matched last.
                if (weekDay == 1)
                    timeStr = item.Mon;
                else if (weekDay == 2)
                    timeStr = item.Tue;
                else if (weekDay == 3)
                    timeStr = item.Wed;
                else if (weekDay == 4)
                    timeStr = item.Thu;
                else if (weekDay == 5)
                    timeStr = item.Fri;
                else if (weekDay == 6)
                    timeStr = item.Sat;
                else if (weekDay == 0)
                    timeStr = item.Sun;

                if (timeStr == string.Empty)
                    return false;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// isSame selects the team's saved levels instead of defaults taken from the role level.
    /// </summary>
    void InitNumbers(bool isSame)
    {
        // Restores the old highlights before the references are dropped, so no label stays white
        // after the columns are refilled.
        if (cell1)
            cell1.color = itemColor;

        if (cell2)
            cell2.color = itemColor;

        cell1 = null;
        index1 = -1;
        cell2 = null;
        index2 = -1;

        TeamButtonData dataInfo = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByTypeId(quickType);

        // An unknown type leaves both columns and level lists as they were.
        if (dataInfo == null)
            return;

        minLevelList = new List<int>();
        maxLevelList = new List<int>();

        // Both lists hold every level from MinLevel to MaxLevel inclusive; a range of 30 to 60
        // gives 31 entries.
        for (int i = dataInfo.MinLevel; i <= dataInfo.MaxLevel; i++)
        {
            minLevelList.Add(i);
            maxLevelList.Add(i);
        }

        if (minLevelList.Count > 0)
        {
            AddNumberCells(minLevelList, Content2, this.cellList1);
            int index1 = 0;
            // With RoleLevelOff 1, the default minimum is the role level minus RoleLevelSub,
            // raised to MinLevel if lower. For level 40, sub 5 and range 30 to 60 it is 35, at
            // list position 5.
            if (dataInfo.RoleLevelOff == 1)
            {
                int minIndex = 0;
                if (isSame)
                    minIndex = GameGlobal.Data.CurrentTeamData.MatchMinLevel;
                else
                    minIndex = (GameGlobal.Data.roleData.Level - dataInfo.RoleLevelSub) <= dataInfo.MinLevel ? dataInfo.MinLevel : (GameGlobal.Data.roleData.Level - dataInfo.RoleLevelSub);
                // This local index1 is only the starting scroll position; the field is set later
                // by SRCCallBack1.
                index1 = minLevelList.IndexOf(minIndex);
            }
            else
            {
                if (isSame)
                    index1 = minLevelList.IndexOf(GameGlobal.Data.CurrentTeamData.MatchMinLevel);
                else
                    index1 = minLevelList.IndexOf(dataInfo.RoleLevelSub);
            }
            // A level outside the list falls back to the first entry for the minimum column.
            if (index1 == -1)
                index1 = 0;

            SRC1.InitCells(SRCCallBack1, minLevelList.Count, index1);
        }

        if (maxLevelList.Count > 0)
        {
            AddNumberCells(maxLevelList, Content3, this.cellList2);

            // With RoleLevelOff 1, the default maximum is the role level plus RoleLevelAdd,
            // lowered to MaxLevel if higher. Otherwise RoleLevelAdd is used as the level itself.
            int index2 = 0;
            if (dataInfo.RoleLevelOff == 1)
            {
                int maxIndex = 0;
                if (isSame)
                    maxIndex = GameGlobal.Data.CurrentTeamData.MatchMaxLevel;
                else
                    maxIndex = (GameGlobal.Data.roleData.Level + dataInfo.RoleLevelAdd) >= dataInfo.MaxLevel ? dataInfo.MaxLevel : (GameGlobal.Data.roleData.Level + dataInfo.RoleLevelAdd);
                // minLevelList is searched here, which works because both lists hold the same values.
                index2 = minLevelList.IndexOf(maxIndex);
            }
            else
            {
                if (isSame)
                    index2 = minLevelList.IndexOf(GameGlobal.Data.CurrentTeamData.MatchMaxLevel);
                else
                    index2 = minLevelList.IndexOf(dataInfo.RoleLevelAdd);
            }
            // A level outside the list falls back to the last entry for the maximum column.
            if (index2 == -1)
                index2 = maxLevelList.Count - 1;

            SRC2.InitCells(SRCCallBack2, maxLevelList.Count, index2);
        }
    }

    /// <summary>
    /// Lays out list.Count + 6 labels, with three blank labels padding each end. Value k therefore
    /// sits at cell k + 3: levels 10 to 15 fill cells 3 to 8 of 12.
    /// </summary>
    void AddNumberCells(List<int> list, Transform parent, List<GameObject> cellList)
    {
        if (list.Count + 6 > cellList.Count)
        {
            // The template is activated during cloning so that the clones start active; it is
            // hidden again afterwards.
            cell.gameObject.SetActive(true);
            for (int i = cellList.Count; i < list.Count + 6; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(cell);
                go.transform.SetParent(parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                cellList.Add(go);
            }
            cell.gameObject.SetActive(false);
        }
        else
        {
            // Surplus pooled cells from a longer earlier list are hidden instead of destroyed.
            for (int i = list.Count + 6; i < cellList.Count; i++)
            {
                cellList[i].SetActive(false);
            }
        }

        for (int i = 0; i < list.Count + 6; i++)
        {
            if (!cellList[i].activeSelf)
                cellList[i].SetActive(true);

            if (i < 3 || i >= list.Count + 3)
            {
                cellList[i].GetComponent<Text>().text = string.Empty;
                continue;
            }
            try
            {
                string str;
                int value = list[i - 3];

                str = value.ToString();
                Text label = cellList[i].GetComponent<Text>();
                if (label != null)
                {
                    label.text = str;
                }
            }
            catch (Exception e)
            {
                NKDebugTool.LogError(e.Message);
            }
        }
    }

    /// <summary>
    /// Passed to SRC1.InitCells and receives a position in minLevelList. It stores the level and
    /// moves the white highlight to cell position + 3.
    /// </summary>
    void SRCCallBack1(int index)
    {
        NKDebugTool.Log("---->" + index + "---" + index1);
        _minLevel = minLevelList[index];
        int tempIndex = index + 3;
        // The highlight is skipped when that cell is already highlighted or lies beyond the pool.
        if (tempIndex < cellList1.Count && index1 != tempIndex)
        {
            
            if (cell1)
                cell1.color = itemColor;

            cell1 = cellList1[tempIndex].GetComponent<Text>();

            if (null != cell1)
                cell1.color = Color.white;
            
            index1 = tempIndex;
        }
    }

    /// <summary>
    /// Mirrors SRCCallBack1 for the maximum column, using cellList2 and index2.
    /// </summary>
    void SRCCallBack2(int index)
    {
        _maxLevel = maxLevelList[index];
        NKDebugTool.Log(index + "---" + index2);
        int tempIndex = index + 3;
        if (tempIndex < cellList2.Count && index2 != tempIndex)
        {

            if(cell2)
                cell2.color = itemColor;

            cell2 = cellList2[tempIndex].GetComponent<Text>();

            if (null != cell2)
                cell2.color = Color.white;

            index2 = tempIndex;
        }
    }

    /// <summary>
    /// Hides both this panel and its parent container.
    /// </summary>
    void OnBtnCloseHandle()
    {
        transform.gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }

    void OnBtnOkHandle()
    {
        // _minLevel and _maxLevel are the values last reported by the picker callbacks.
        TeamWorkManager.SendTeamWorkSetTaget(GameGlobal.Data.roleData.RoleID, quickType, _minLevel, _maxLevel);
        OnBtnCloseHandle();
    }

}
