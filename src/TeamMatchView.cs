/*
 * Shows a popup where the player picks a match target from a two-level toggle list and a level
 * range on two scroll wheels, then starts auto matching. OnEnter builds the toggle data from
 * ConfigBuildTeamButtonData, keeping entries the player's combined level reaches and whose linked
 * activity is open today. Each selection goes to OnValueChange, which resolves the chosen name
 * into quickType and rebuilds both level wheels through InitNumbers. The wheels report their
 * centred index through SRCCallBack1 and SRCCallBack2, which store _minLevel and _maxLevel and
 * move the white highlight. The OK button writes type and range into the current team data,
 * swapping them if reversed, and calls TeamManager.AutoMatch(1).
 */
using UnityEngine;
using UIFramework;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UnityEngine.UI;
using TeldeRia.Util;
using System.Collections.Generic;
using System;
using JalraNia.TeldeRiaEngine;

/// <summary>
/// 自动匹配界面上下文信息
/// </summary>
public class TeamMatchViewContext :BaseContext
{
    public TeamMatchViewContext():base(UIType.TeamMatchView)
    { }
}

public class TeamMatchView : BaseView
{
    private DoubleToggle DT;
    private ScrollRectControl SRC1;
    /// <summary>
    /// Scroll-position and highlight fields share one scheme: minLevelList and maxLevelList hold the selectable
    /// levels, and index1 and index2 hold the highlighted cell index, which is the list index plus
    /// 3, with -1 meaning no highlight.
    /// </summary>
    private ScrollRectControl SRC2;
    private Transform parent1;
    private Transform parent2;
    /// <summary>
    /// Template number cell that AddNumberCells clones into both wheels; it stays inactive except
    /// while being cloned.
    /// </summary>
    private GameObject cell;
    private List<int> minLevelList;
    private List<int> maxLevelList;
    /// <summary>
    /// Type id of the selected button entry, set in OnValueChange and read by InitNumbers and by
    /// the OK button.
    /// </summary>
    private int quickType;
    /// <summary>
    /// Last values reported by the wheel callbacks; min can exceed max until
    /// CompareAndDisposeMinAndMax swaps them on OK.
    /// </summary>
    private int _minLevel;
    private int _maxLevel;
    /// <summary>
    /// Set by the toggle's first-touch callback and read by the next OnValueChange to pick a
    /// default sub tag.
    /// </summary>
    private bool _isFirst;
    /// <summary>
    /// Maps each main tag name to its sub tag names, or to null when it has none; rebuilt on every
    /// OnEnter.
    /// </summary>
    private Dictionary<string, string[]> ItemList;
    /// <summary>
    /// Text currently highlighted in each wheel; its colour goes back to itemColor when the
    /// highlight moves.
    /// </summary>
    private Text cell1;
    private Text cell2;
    /// <summary>
    /// Pooled cells per wheel: AddNumberCells adds and deactivates entries but never destroys them.
    /// </summary>
    private List<GameObject> cellList1 = new List<GameObject>();
    private List<GameObject> cellList2 = new List<GameObject>();
    private string SelectTypeName = string.Empty;
    private int index1 = -1;
    private int index2 = -1;
    /// <summary>
    /// Colour of cells that are not highlighted; the centred cell turns white.
    /// </summary>
    private Color32 itemColor = new Color32(187, 219, 243, 255);

    // Use this for initialization
    private void Awake()
    {
        transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.CloseView(UIType.TeamMatchView);
        });

        transform.Find("BtnOK/Text").GetComponent<Text>().text = GameGlobal.GetLang("确定");

        // OnClickOkBtn runs before the view closes, so it still reads the current wheel values.
        transform.Find("BtnOK").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickOkBtn();
            UISystem.CloseView(UIType.TeamMatchView);
        });

        transform.Find("Title").GetComponent<Text>().text =GameGlobal.GetLang("等级限制");

        DT = transform.Find("Scroll View/Viewport/Content/DoubleToggles").GetComponent<DoubleToggle>();

        SRC1 = transform.Find("Image (2)/Scroll View (1)").GetComponent<ScrollRectControl>();
        SRC2 = transform.Find("Image (2)/Scroll View (2)").GetComponent<ScrollRectControl>();
        parent1 = transform.Find("Image (2)/Scroll View (1)/Viewport/Content");
        parent2 = transform.Find("Image (2)/Scroll View (2)/Viewport/Content");
        
        cell = transform.Find("Image (2)/Cell").gameObject;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The toggle data is recomputed on every entry, so level and weekday filtering use current
        // values.
        SetDoubleToggle();
    }

    /// <summary>
    /// 判断副本本周是否开放，开放则显示
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool CheckCanShowItem(int id)
    {
        // Only button ids 401, 300, 301 and 302 map to an activity row; every other id is shown
        // without a check.
        int taskID = -1;

        if(id == 401)
        {
            taskID = 34;
        }
        else if(id == 300)
        {
            taskID = 28;
        }
        else if(id == 301)
        {
            taskID = 29;
        }
        else if(id == 302)
        {
            taskID = 30;
        }
        else
        {
            return true;
        }
        // The tick source is multiplied by TicksPerMillisecond (10000), so it is treated as a
        // millisecond count.
        long tempTime = TimeManager.GetCorrectLocalTimeTick() * TimeSpan.TicksPerMillisecond;
        DateTime time = new DateTime(tempTime);//获得当前时间
        int nowTime = time.TimeOfDay.Hours;//获得当前小时(24小时制中的小时),从0开始
        int nowWeek = (int)time.DayOfWeek;//获得今天是星期几（从周日开始计算起依次为0，1，2，……）
        // The first activity row with the mapped id decides: today's weekday column is read, and
        // if no row has that id the item is hidden.
        for (int i = 0; i < DataTableManager.Get<ConfigActivity>().list.Count; i++)
        {
            ActivityItemData fbItemData = DataTableManager.Get<ConfigActivity>().list[i];
            if (taskID == fbItemData.Id)
            {
                string ss = string.Empty;
                if (nowWeek == 1)//周一
                {
                    ss = fbItemData.Mon;
                }
                else if (nowWeek == 2)//周二
                {
                    ss = fbItemData.Tue;
                }
                else if (nowWeek == 3)//周三
                {
                    ss = fbItemData.Wed;
                }
                else if (nowWeek == 4)//周四
                {
                    ss = fbItemData.Thu;
                }
                else if (nowWeek == 5)//周五
                {
                    ss = fbItemData.Fri;
                }
                else if (nowWeek == 6)//周六
                {
                    ss = fbItemData.Sat;
                }
                else if (nowWeek == 0)//周日
                {
                    ss = fbItemData.Sun;
                }
                // An empty column means the activity is closed today. Example: on a Saturday
                // DayOfWeek is 6, so the Sat column is read.
                if (ss == string.Empty)
                {
                    return false;
                }
                else
                {
                    return true;                    
                }
            }
        }
        return false;
    }

    private void SetDoubleToggle()
    {
        List<TeamButtonData> list = DataTableManager.Get<ConfigBuildTeamButtonData>().GetTeamButtonDatasList();
        List<TeamButtonData> mlist = new List<TeamButtonData>();
        Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>();
        // Each rebirth counts as 100 levels. Example: level 45 with 2 rebirths gives 245, compared
        // against MinLevel.
        int level = PlayerInfo.GetInt(PlayerInfo.Type.Level) + PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount) * 100;
        foreach (TeamButtonData data in list)
        {
            // Entries of type 0 never appear in this view.
            if (data.Type == 0)
            {
                continue;
            }

            if (level < data.MinLevel)
            {
                continue;
            }

            if (!CheckCanShowItem(data.ID))
            {
                continue;
            }

            // BelongTo 0 or -1 marks a main tag; any other value is the ID of the main tag this
            // entry is listed under.
            if (data.BelongTo == 0 || data.BelongTo == -1)
            {
                mlist.Add(data);
            }
            else
            {
                List<string> sl = null;
                if (!dic.TryGetValue(data.BelongTo, out sl))
                {
                    dic[data.BelongTo] = new List<string>();
                }
                dic[data.BelongTo].Add(data.Name);
            }
        }


        // The previous map is kept so the toggles are rebuilt only when the main tag names differ.
        Dictionary<string, string[]> oldItemList = ItemList;
        ItemList = new Dictionary<string, string[]>();
        // Main tags keep table order; a tag whose ID has children gets their names in table order,
        // otherwise null. A repeated name overwrites the earlier entry.
        foreach (TeamButtonData data in mlist)
        {
            List<string> sl = null;
            if (dic.TryGetValue(data.ID, out sl))
            {
                ItemList[data.Name] = sl.ToArray();
            }
            else
            {
                ItemList[data.Name] = null;
            }
        }

        // The toggles are rebuilt only when the number or the names of the main tags change.
        if (ItemList.Count != DT.getMainTagsCount() || oldItemList == null ||
            !new HashSet<string>(oldItemList.Keys).SetEquals(ItemList.Keys))
        {
            DT.Clear();
            DT.setFirstTouchCallBack(CheckIsFirstTouch);
            DT.Init(ItemList, OnValueChange, 1, 1, false, null);
            DT.SetValueWithData();
        }
    }

    /// <summary>
    /// Stores the flag that the next OnValueChange reads.
    /// </summary>
    private void CheckIsFirstTouch(bool isFirst)
    {
        _isFirst = isFirst;
    }


    private void OnValueChange(int i1, int i2, string s1, string s2)
    {
        string[] selectedNames = null;
        int selectedIndex = 0;
        //第一次点击的时候判断是否选择的按钮有多个等级的情况并生成默认选择数据
        if (_isFirst)
        {
            // On the first touch of main index 2 or 3, each sub name is checked against the first
            // daily dungeon with the same QuickTeamID. Each unlocked one sets selectedIndex to its
            // 1-based position, so the last unlocked one wins. Example: three sub names with the
            // first two unlocked gives 2. A sub name with no matching dungeon leaves selectedIndex
            // unchanged.
            if (i1 == 2 || i1 == 3)
            {
                selectedNames = ItemList[s1];

                if (selectedNames != null)
                {
                    for (int i = 0; i < selectedNames.Length; i++)
                    {
                        string selectName = selectedNames[i];

                        int taskId = GameGlobal.Data.roleData.CompletedMainTaskID;//主线任务id

                        int type = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByName(selectName).Type;

                        foreach (KeyValuePair<int, DailyFuBenData> info in DataTableManager.Get<ConfigFuBen>().DailyFBAll_Dic)
                        {
                            if (type == info.Value.QuickTeamID)
                            {
                                if (taskId >= info.Value.QuestNeed)
                                {
                                    selectedIndex = i + 1;
                                }
                                break;
                            }
                        }
                    }
                }
                // The flag is cleared only in this branch, so a first touch on another main index
                // leaves it set.
                _isFirst = false;
                if (selectedIndex > 0) //设置默认的二级类型为所选择的等级类型
                {
                    DT.setType2(selectedIndex);
                }
            }
        }
        GlobalMethod.PlayUISound("ui_10", "ui");
        // A selected sub tag name takes precedence over the main tag name.
        SelectTypeName = (s2 == string.Empty) ? s1 : s2;
        if (i1 == 2 || i1 == 3) //如果点击的是二级类型就修改选择的名称为二级类型的名称
        {
            // When a default was computed above, its sub name replaces the one passed in, matching
            // the setType2 call.
            if (selectedNames != null && selectedIndex > 0)
            {
                SelectTypeName = selectedNames[selectedIndex - 1];
            }
        }
        // The type id of the named entry drives the wheel ranges and the match type sent on OK.
        quickType = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByName(SelectTypeName).Type;
        RectTransform tran = transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();
        // The scroll content is resized to the toggle list's current height before the scroll
        // position is set below.
        tran.sizeDelta = new Vector2(0, DT.MaxHeight);

        // isSame is true when the chosen type equals createTeamType, so the wheels restore the
        // team's stored range instead of computed defaults.
        InitNumbers((GameGlobal.Data.createTeamType == quickType));
        
        ScrollRect sc = transform.Find("Scroll View").GetComponent<ScrollRect>();
        // With no sub tags the sub offset is dropped, and main index 1 maps to the top.
        if (DT.getCurrentViceTagsCount() == 0)
        {
            i2 = 0;
            if (i1 == 1)
            {
                i1 = 0;
            }
        }

        // Scrolls in proportion to the selected row. Example: 5 main tags, 3 sub tags, i1 2 and i2
        // 1 gives 1 - 3/8 = 0.625.
        sc.verticalNormalizedPosition =
            1 - (i1 + i2) / (float)(DT.getMainTagsCount() + DT.getCurrentViceTagsCount());
    }

    private void OnClickOkBtn()
    {
        // When the guide check returns true, match type 101 is sent in place of quickType.
        if (UISystem.guideManager.GuideClickYTL())
        {
            GameGlobal.Data.CurrentTeamData.MatchType = 101;
            TeamManager.TeamListMatchType = 101;
        }
        else
        {
            GameGlobal.Data.CurrentTeamData.MatchType = quickType;
            TeamManager.TeamListMatchType = quickType;
        }
        // Values are written first and then normalised by the swap before matching starts.
        GameGlobal.Data.CurrentTeamData.MatchMinLevel = _minLevel;
        GameGlobal.Data.CurrentTeamData.MatchMaxLevel = _maxLevel;
        CompareAndDisposeMinAndMax();
        TeamManager.AutoMatch(1);
        GlobalMethod.PlayUISound("ui_5", "ui");
    }

    private void CompareAndDisposeMinAndMax()
    {
        // Example: min 60 and max 40 become min 40 and max 60.
        if (GameGlobal.Data.CurrentTeamData.MatchMaxLevel < GameGlobal.Data.CurrentTeamData.MatchMinLevel)
        {
            int temp = GameGlobal.Data.CurrentTeamData.MatchMaxLevel;
            GameGlobal.Data.CurrentTeamData.MatchMaxLevel = GameGlobal.Data.CurrentTeamData.MatchMinLevel;
            GameGlobal.Data.CurrentTeamData.MatchMinLevel = temp;
        }
    }

	/// <summary>
	/// 初始化数字生成
	/// </summary>
	/// <param name="isSame">是否是选择的相同的类型</param>
	private void InitNumbers(bool isSame)
	{
		//清除选择文本的样式
		if (cell1)
		{
			// The old highlights are reset to itemColor before the references are dropped.
			cell1.color = itemColor;
		}

		if (cell2)
		{
			cell2.color = itemColor;
		}

		this.cell1 = null;
		// Resetting the indices to -1 makes the next wheel callback re-highlight even when it
		// lands on the same index.
		this.index1 = -1;

		this.cell2 = null;
		this.index2 = -1;

		TeamButtonData data = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByTypeId(quickType);
		//错误处理
		if (data == null)
		{
			// An unknown quickType leaves minLevelList and maxLevelList from the previous type, and the wheels
			// are not reinitialised.
			return;
		}
		minLevelList = new List<int>();
		maxLevelList = new List<int>();


		// The upper bound is the entry's MaxLevel, lowered to the breakthrough node's Limitlevel
		// when that is smaller. Example: MaxLevel 100 and Limitlevel 80 give 80.
		int maxLevel = data.MaxLevel;

		if (GameGlobal.Data.currentBreakThroughLevelResData != null)
		{
			BreakLevelNode node = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(GameGlobal.Data.currentBreakThroughLevelResData.nextID);
            if(node != null)
            {
                if (maxLevel > node.Limitlevel)
                {
                    maxLevel = node.Limitlevel;
                }
            }
		}

		// Both lists hold the same inclusive range. Example: MinLevel 20 and a capped max of 25
		// give six entries, 20 to 25; if min exceeds the capped max both lists stay empty and
		// neither wheel is rebuilt.
		for (int i= data.MinLevel; i <= maxLevel; i++)
		{
			minLevelList.Add(i);
			maxLevelList.Add(i);
		}

		if (minLevelList.Count > 0)
		{
			AddNumberCells(minLevelList, parent1, cellList1);
			int index = 0;
			// With RoleLevelOff 1 the default is the role level minus RoleLevelSub, floored at
			// MinLevel. Example: level 50, RoleLevelSub 5 and MinLevel 20 give 45. Without it,
			// RoleLevelSub itself is looked up as a level. A matching type always restores the
			// stored MatchMinLevel.
			if (data.RoleLevelOff == 1)
			{
				int level;
				if (isSame)
				{
					level = GameGlobal.Data.CurrentTeamData.MatchMinLevel;
				}
				else
				{
					level = GameGlobal.Data.roleData.Level - data.RoleLevelSub <= data.MinLevel ? data.MinLevel :
					GameGlobal.Data.roleData.Level - data.RoleLevelSub;
				}
				index = minLevelList.IndexOf(level);
			}
			else if (isSame)
			{
				index = minLevelList.IndexOf(GameGlobal.Data.CurrentTeamData.MatchMinLevel);
			}
			else
			{
				index = minLevelList.IndexOf(data.RoleLevelSub);
			}
            // A value outside the range falls back to the first entry.
            if (index == -1)
            {
                index = 0;
            }

			SRC1.InitCells(SRCCallBack1, minLevelList.Count, index);
		}

		if (maxLevelList.Count > 0)
		{
			AddNumberCells(maxLevelList, parent2, cellList2);
			int index = 0;

			if (data.RoleLevelOff ==1)
			{
				int level;
				if (isSame)
				{
					level = GameGlobal.Data.CurrentTeamData.MatchMaxLevel;
				}
				else
				{
					// The default is capped at the entry's MaxLevel, not the breakthrough cap.
					// Example: cap 80, role level 78 and RoleLevelAdd 5 give 83, which is not in
					// the list, so the last entry (80) is used.
					level =GameGlobal.Data.roleData.Level + data.RoleLevelAdd >= data.MaxLevel ? data.MaxLevel :
					GameGlobal.Data.roleData.Level + data.RoleLevelAdd;
				}
				// minLevelList holds the same values as maxLevelList, so this index also fits the
				// max wheel.
				index = minLevelList.IndexOf(level);
			}
			else if (isSame)
			{
				index = minLevelList.IndexOf(GameGlobal.Data.CurrentTeamData.MatchMaxLevel);
			}
			else
			{
				index = minLevelList.IndexOf(data.RoleLevelAdd);
			}

			if (index == -1)
			{
				index = maxLevelList.Count -1;
			}
			SRC2.InitCells(SRCCallBack2, maxLevelList.Count, index);
		}

	}


    /// <summary>
    /// 添加数字Cell
    /// </summary>
    /// <param name="list"></param>
    /// <param name="parent"></param>
    /// <param name="cellList"></param>
    private void AddNumberCells(List<int> list, Transform parent, List<GameObject> cellList)
    {
        // Each wheel needs list.Count + 6 cells: three blank cells at each end let the first and
        // last values reach the centre. Example: 6 levels need 12 cells, with 3 to 8 showing
        // levels.
        if (list.Count + 6 > cellList.Count) //如果当前的文字列表cell的数量大于现有的cell数量
        {
            // The template is activated while cloning so the clones start active, then it is
            // hidden again.
            cell.gameObject.SetActive(true);
            for (int i = cellList.Count; i < list.Count + 6; i++)
            {
                GameObject go = GameObject.Instantiate(cell);
                go.transform.SetParent(parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                cellList.Add(go);
            }
            cell.gameObject.SetActive(false);
        }
        else //如果现有的cell数量有多余的
        {
            // Surplus pooled cells are hidden, not destroyed, so a later longer range can reuse
            // them.
            for (int i = list.Count + 6; i < cellList.Count; i++)
            {
                cellList[i].SetActive(false);
            }
        }

        for (int i = 0; i < list.Count + 6; i++)
        {
            if (!cellList[i].activeSelf)
            {
                    cellList[i].SetActive(true);
            }

            // The first three and last three cells stay blank padding; cell i shows list[i - 3].
            if (i < 3 || i >= list.Count + 3)
            {
                cellList[i].GetComponent<Text>().text = string.Empty;
            }
            else
            {
				try
				{
					string str;
					int level = list[i - 3];
                    str = level.ToString();
                    
                    Text nameT = cellList[i].GetComponent<Text>();
                    if (nameT != null)
                    {
                        nameT.text = str;
                    }

				}
				catch (Exception e)
				{
					NKDebugTool.LogError(e.Message);
				}
            }
        }
    }


	/// <summary>
	/// 设置等级最小值
	/// </summary>
	/// <param name="index"></param>
	private void SRCCallBack1(int index)
	{
		// index is a position in minLevelList; the matching cell sits 3 further on because of the
		// top padding.
		NKDebugTool.Log("---->" + index + "---" + index1);
		_minLevel = minLevelList[index];

		int current = index + 3;

		// The highlight moves only when the centred cell changes; index1 of -1 forces an update
		// after InitNumbers.
		if (current < cellList1.Count && this.index1 != current)
		{
			if (cell1)
			{
				cell1.color = itemColor;
			}
			cell1 = cellList1[current].GetComponent<Text>();
			if (null != cell1)
			{
				cell1.color = Color.white;
			}

			this.index1 = current;
		}
	}

	/// <summary>
	/// 设置等级最大值
	/// </summary>
	/// <param name="index"></param>
	private void SRCCallBack2(int index)
	{
		// Same as the min wheel: stores the value, then highlights cell index + 3 in cellList2.
		_maxLevel = maxLevelList[index];

		NKDebugTool.Log(index + "---" + index2);
		int current = index + 3;

		if (current < cellList2.Count && this.index2 != current)
		{
			if (cell2)
			{
				cell2.color = itemColor;
			}
			cell2 = cellList2[current].GetComponent<Text>();
			if (null != cell2)
			{
				cell2.color = Color.white;
			}

			this.index2 = current;
		}
	}
}
