/*
 * Shows the activity schedule screen. Once the open notification fires, it sends a query with the
 * role ID, and the reply to server message 921 drives RefreshByServerData. That method sorts
 * today's activities by state, collects their tab types, builds the left tab buttons and fills one
 * shared list page. Tab clicks reuse that page with a new main type, while the week, settings and
 * description panels are created once and then only toggled. Item events from the list and week
 * panels either open the description panel or close this view, and SetActivity turns the page's
 * items into point totals for a popup list, a slider and a stepped mask.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ActivityScheduleView : BaseView
{
    /// <summary>
    /// Indexed by (int)DayOfWeek, which counts Sunday as 0, so the array starts at Sun; the strings
    /// are then matched against the per-day schedule fields of ActivityItemData.
    /// </summary>
    public static readonly string[] WeekStr = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
    #region UI资源
    public Button m_CloseBtn;
    public Button m_BtnZhouli;
    public Button m_BtnShezhi;
    public GameObject m_Pnl;
    public Transform m_ListTabBtn;

    /// <summary>
    /// These fields are looked up by child path in Awake rather than assigned in the inspector, so
    /// renaming one of those children makes Awake throw a null reference.
    /// </summary>
    private RectTransform maskRect;
    private Slider slider;
    private Text valueTxtchange;
    private Button detailBtn;
    private Button useBtn;

    private GameObject tip;
    private ScrollRect scroll;
    private GameObject cell;
    private Text tipvalueTxt;

    private RectTransform tipcontent;
    private Button closetipBtn;
    #endregion

    /// <summary>
    /// Template for pages made by Instantiate_ActivityScheduleListPage; the first call adopts its
    /// new page as the template itself.
    /// </summary>
    private ActivityScheduleListPage prefab;
    /// <summary>
    /// The one page reused for every tab, created on the first tab selection and refilled with the
    /// selected main type on each click.
    /// </summary>
    private ActivityScheduleListPage currentActivityPage;
    /// <summary>
    /// Today's server list after sorting by state, kept so later tab clicks can refill the page
    /// without a new query.
    /// </summary>
    private List<TodayCandoData> MGD_DataList;
    /// <summary>
    /// Tab type values in first-seen order, plus 100 when today has more scheduled activities than
    /// the server sent; position i pairs with TabBtnLeftList[i], and values are only ever added.
    /// </summary>
    private List<int> TabTypeList = new List<int>();
    /// <summary>
    /// Buttons reused by position across refreshes; new ones are created only when TabTypeList
    /// outgrows this list.
    /// </summary>
    private List<TabBtnLeft> TabBtnLeftList = new List<TabBtnLeft>();
    public ActivityScheduleWeek WeekUI { get; private set; }
    public ActivityScheduleSet SetUI { get; private set; }
    public ActivityScheduleDesc DescUI { get; private set; }
    /// <summary>
    /// Set from the context data in OnEnter and handed to the list page on every refill; stays -1
    /// until OnEnter runs.
    /// </summary>
    private int _pageIndex = -1;

    void Awake()
    {
        maskRect = transform.Find("bg/mask").GetComponent<RectTransform>();
        slider = transform.Find("Slider").GetComponent<Slider>();
        valueTxtchange = transform.Find("valueTxt").GetComponent<Text>();
        detailBtn = transform.Find("detailsBtn").GetComponent<Button>();
        useBtn = transform.Find("useBtn").GetComponent<Button>();
        tip = transform.Find("tip").gameObject;
        tipcontent = transform.Find("tip/content").GetComponent<RectTransform>();
        scroll = transform.Find("tip/content/Scroll View").GetComponent<ScrollRect>();
        cell = transform.Find("tip/content/cell").gameObject;
        tipvalueTxt = transform.Find("tip/content/valueTxt").GetComponent<Text>();
        closetipBtn = transform.Find("tip/closetipBtn").GetComponent<Button>();
        // Sets the localized static captions before the listeners below are wired.
        initialText();

        // The details button toggles the tip popup, so a second press hides it again.
        detailBtn.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            tip.SetActive(!tip.activeSelf);
        });
        // Pushes the skill view opened on its life skill tab, then closes this schedule view.
        useBtn.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            SkillViewUIData data = new SkillViewUIData();
            data.openType = SkillView.OpenType.LifeSkill;
            UISystem.Push(new SkillContext(data), false);
            UISystem.CloseView(UIType.ActivityScheduleView);
        });
        closetipBtn.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            tip.SetActive(false);
        });
    }

    private void initialText()
    {
        this.transform.Find("bg/titlebg/title").GetComponent<Text>().text = GameGlobal.GetLang("活动日程");
        this.transform.Find("bg/Text").GetComponent<Text>().text = GameGlobal.GetLang("每日活跃");
        this.transform.Find("bg/Huoli").GetComponent<Text>().text = GameGlobal.GetLang("总活跃");

        this.transform.Find("detailsBtn/Text").GetComponent<Text>().text = GameGlobal.GetLang("详情");
        this.transform.Find("useBtn/Text").GetComponent<Text>().text = GameGlobal.GetLang("使用");
    }

    /// <summary>
    /// Scans the schedule config for the node whose ID equals typeValue; typeClass 1 takes
    /// TypeList1 and any other class takes TypeList2. Class 2 with value 0 returns a fixed
    /// localized caption without scanning. A missing node or a null or empty config gives an empty
    /// string.
    /// </summary>
    public static string GetTabBtnText(int typeClass, int typeValue)
    {
        if ((typeClass == 2) && (typeValue == 0))
        {
            return GameGlobal.GetLang("所有活动");
        }

        string name = string.Empty;
        List<ActivityNode> mActivityScheduleList = DataTableManager.Get<ConfigActivityScheduleList>().ActivityScheduleList;
        if ((mActivityScheduleList != null) && (mActivityScheduleList.Count > 0))
        {
            for (int i = 0; i < mActivityScheduleList.Count; i++)
            {
                ActivityNode node = mActivityScheduleList[i];
                if (node.ID != typeValue)
                {
                    continue;
                }

                name = (typeClass == 1) ? node.TypeList1 : node.TypeList2;
                break;
            }
        }
        return name;
    }

    /// <summary>
    /// True only when a node with ID equal to typeValue exists and its TypeListKey1 is 1; a missing
    /// node or an empty config gives false.
    /// </summary>
    public static bool IsTabBtnVisible(int typeValue)
    {
        bool visible = false;
        List<ActivityNode> mActivityScheduleList = DataTableManager.Get<ConfigActivityScheduleList>().ActivityScheduleList;
        if ((mActivityScheduleList != null) && (mActivityScheduleList.Count > 0))
        {
            for (int i = 0; i < mActivityScheduleList.Count; i++)
            {
                ActivityNode node = mActivityScheduleList[i];
                if (node.ID != typeValue)
                {
                    continue;
                }

                visible = node.TypeListKey1 == 1;
                break;
            }
        }
        return visible;
    }

    /// <summary>
    /// The view data must hold a boxed int, or the unboxing cast throws; it becomes the page index
    /// passed to the list page.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        _pageIndex = (int)context.ViewType.Data;
    }
    /// <summary>
    /// Wires the buttons, registers the handler for server message 921 on this object, and defers
    /// the query until notifyOpenDone fires. The wait indicator shown last is hidden in
    /// OnRoleOnlineActivelyNotify.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();

        m_BtnZhouli.onClick.AddListener(delegate ()
        {
            ShowWeekWindow();
        });
        m_BtnShezhi.onClick.AddListener(delegate ()
        {
            ShowSetWindow();
        });
        m_CloseBtn.onClick.AddListener(delegate ()
        {
            CloseWiew();
        });

        // Plays the close sound on press down, separately from the click handler that closes the
        // view.
        EventTriggerListener.Get(m_CloseBtn.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        MonoEventManager.AddServerMsgListener(gameObject, 921, OnRoleOnlineActivelyNotify);
        notifyOpenDone += delegate {
            QueryActivityScheduleInfo();
        };
        HintMsgView.ShowNetWaiting(30f, 1f);
    }

    /// <summary>
    /// Sends the role ID as the only text field of the packet. When PlayGame is false nothing is
    /// sent, so no reply arrives to hide the wait indicator shown in StartEx.
    /// </summary>
    public void QueryActivityScheduleInfo()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = string.Format("{0}", GameGlobal.Data.roleData.RoleID);

        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_ROLEONLINEACTIVELY_NOTIFY));
    }

    /// <summary>
    /// Every close path of this view goes through here, so the guide manager's time check runs
    /// before each close.
    /// </summary>
    private void CloseWiew()
    {
        UISystem.guideManager.CheckYtlTime();
        UISystem.CloseView(UIType.ActivityScheduleView);
    }

    /// <summary>
    /// IDType 100 from a list item opens the description panel, e.g. LeftCount 1, MaxCount 3 and
    /// StrTimes "12:00;18:00" show 1/3 and 12:00-18:00. A sender that is not an
    /// ActivityScheduleListItem is ignored. Every other IDType goes to DoDPSelectedItem, which
    /// closes the view.
    /// </summary>
    public void OnListEventHandler(object sender, DPSelectedItemEventArgs e)
    {
        if (e.IDType == 100)
        {
            ActivityScheduleListItem item = sender as ActivityScheduleListItem;
            if (item != null)
            {
                ShowDescWindow();

                string remainTimesInfo = string.Format(GameGlobal.GetLang("次数：<color=#4fff85>{0}/{1}</color>"), item.LeftCount, item.MaxCount);
                string timeRange = item.StrTimes.Replace(';', '-');

                string huoyueInfo = string.Empty;

                // Activities that give no points leave the activity line empty, so the panel shows
                // only the count and the time.
                if(item.itemData.PerHuoyue != 0)
                {
                    huoyueInfo = string.Format(GameGlobal.GetLang("活跃：<color=#4fff85>{0}/{1}</color>"), item.actValue, item.total);
                }
                DescUI.SetUI(item.ActivityXml, remainTimesInfo, huoyueInfo, timeRange);
            }
        }
        else
        {
            DoDPSelectedItem(this, e);
        }
    }

    /// <summary>
    /// IDType -10 only closes; 101 and 102 show the same localized hint and close. Any other value
    /// closes first and then passes the event to Guide.ProcessGuideRequest.
    /// </summary>
    private void DoDPSelectedItem(object sender, DPSelectedItemEventArgs e)
    {
        if (e.IDType == -10)
        {
            CloseWiew();
        }
        else if (e.IDType == 101)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您需要加入公会才能前往"));
            CloseWiew();
        }
        else if (e.IDType == 102)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您需要加入公会才能前往"));
            CloseWiew();
        }
        else
        {
            CloseWiew();
            Guide.ProcessGuideRequest(e);
        }
    }

    /// <summary>
    /// Creates the week panel once as a child of this view and wires its events; later calls only
    /// reactivate it.
    /// </summary>
    private void ShowWeekWindow()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        if (null == WeekUI)
        {
            WeekUI = GlobalMethod.NEW<ActivityScheduleWeek>();
            GameUtility.AddChild(gameObject, WeekUI.gameObject, false);
            WeekUI.DPSelectedItem = new DPSelectedItemEventHandler(OnWeekEventHandler);
        }

        WeekUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// Week items carry no player progress, so the count reads 0 over the configured Times1 with no
    /// activity line. Items without ActivityXml are ignored, and any IDType other than 100 hides
    /// the week panel.
    /// </summary>
    public void OnWeekEventHandler(object sender, DPSelectedItemEventArgs e)
    {
        if (e.IDType == 100)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");

            ActivityScheduleWeekItem item = sender as ActivityScheduleWeekItem;
            if ((item != null) && (item.ActivityXml != null))
            {
                ShowDescWindow();

                string remainTimesInfo = GameGlobal.GetLang("次数") + string.Format("：<color=#4fff85>0/{0}</color>", item.ActivityXml.Times1);
                string timeRange = item.m_strTime.Replace(';', '-');//时间为: 12:00-18:00
                string huoyueInfo = string.Empty;
                DescUI.SetUI(item.ActivityXml, remainTimesInfo, huoyueInfo, timeRange);
            }
        }
        else
        {
            CloseWeekWindow();
        }
    }

    private void CloseWeekWindow()
    {
        if (null != WeekUI)
        {
            WeekUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Any event from the settings panel hides it, and the panel is kept for reuse.
    /// </summary>
    private void ShowSetWindow()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        if (null == SetUI)
        {
            SetUI = GlobalMethod.NEW<ActivityScheduleSet>();
            GameUtility.AddChild(gameObject, SetUI.gameObject, false);
            SetUI.DPSelectedItem = new DPSelectedItemEventHandler((s, e) =>
            {
                CloseSetWindow();
            });
        }

        SetUI.gameObject.SetActive(true);
    }

    private void CloseSetWindow()
    {
        if (null != SetUI)
        {
            SetUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moved to the last sibling index on every show, so it draws above the list and the week panel
    /// whichever one opened it.
    /// </summary>
    private void ShowDescWindow()
    {
        if (null == DescUI)
        {
            DescUI = GlobalMethod.NEW<ActivityScheduleDesc>();
            GameUtility.AddChild(gameObject, DescUI.gameObject, false);
            DescUI.DPSelectedItem = new DPSelectedItemEventHandler((s, e) =>
            {
                CloseDescWindow();
            });
        }

        DescUI.gameObject.transform.SetSiblingIndex(this.transform.childCount - 1);
        DescUI.gameObject.SetActive(true);
    }

    private void CloseDescWindow()
    {
        if (null != DescUI)
        {
            DescUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the wait indicator before parsing. A payload that is not a List&lt;TodayCandoData&gt;
    /// becomes null, and RefreshByServerData then returns without changes.
    /// </summary>
    public void OnRoleOnlineActivelyNotify(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        List<TodayCandoData> dataList = e.protoObj as List<TodayCandoData>;
        RefreshByServerData(dataList);
    }

    /// <summary>
    /// Returns early unless the data and both activity config tables are present and non-empty.
    /// After that the steps run in a fixed order: sort, collect tab types, build buttons, select
    /// the first tab, which creates and fills currentActivityPage, and then SetActivity, which
    /// reads that page.
    /// </summary>
    public void RefreshByServerData(List<TodayCandoData> dataList)
    {
        if (dataList == null)
        {
            return;
        }
        if (DataTableManager.Get<ConfigActivity>().list == null || DataTableManager.Get<ConfigActivity>().list.Count <= 0)
        {
            return;
        }
        if (DataTableManager.Get<ConfigActivityScheduleList>().ActivityScheduleList == null || DataTableManager.Get<ConfigActivityScheduleList>().ActivityScheduleList.Count <= 0)
        {
            return;
        }

        MGD_DataList = SetSortbyTodayData(dataList);
        TodayCandoData candoData = null;
        for (int i = 0; i < MGD_DataList.Count; i++)
        {
            candoData = MGD_DataList[i];
            ActivityItemData itemData = DataTableManager.Get<ConfigActivity>().dict[candoData.ID];

            for (int k = 0; k < itemData.Type1.Length; k++)
            {
                int typeValue = itemData.Type1[k];
                // 检测TabBtnType对应的btn是否已在创建列表中
                if (TabTypeList.IndexOf(typeValue) == -1)
                {
                    TabTypeList.Add(typeValue);
                }
            }
        }
        // The extra type-100 tab is added only when the config schedules more activities today
        // than the server returned, e.g. 12 against 10 adds it and 10 against 10 does not.
        if (GetActivityCount() > MGD_DataList.Count)
        {
            TabTypeList.Add(100);
        }

        InitTabBtn();
        // The first tab must be selected before SetActivity, because selection is what creates
        // currentActivityPage.
        TabBtnSelectChange(TabBtnLeftList[0].gameObject);

        SetActivity();
    }
    // 根据活动状态进行排序  开放 >关闭> 结束
    private List<TodayCandoData> SetSortbyTodayData(List<TodayCandoData> dataList)
    {
        if (dataList.Count <= 1)
        {
            return dataList;
        }
        // Sorts in place by state ascending (1 running, 2 starts later today, 3 not open, 4 count
        // used up), then by ID; e.g. an upcoming ID 5 comes before a not-open ID 2. The same list
        // instance is returned.
        dataList.Sort(
            delegate(TodayCandoData x, TodayCandoData y)
            {
                int xState = GetActivityItemState(x);
                int yState = GetActivityItemState(y);
                if (xState == yState)
                {
                    if (x.ID > y.ID)
                    {
                        return 1;
                    }
                    else if (x.ID == y.ID)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (xState > yState)
                    {
                        return 1;
                    }
                    else if (xState == yState)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        );

        return dataList;
    }

    /// <summary>
    /// Ranks an activity for sorting. A server state of 1 bypasses the checks for 4, 2 and 3, so
    /// such entries rank 1. A missing config entry gives 0, which sorts ahead of all others.
    /// </summary>
    public int GetActivityItemState(TodayCandoData candoData)
    {
        int resultIndex = -1;
        ActivityItemData itemData = DataTableManager.Get<ConfigActivity>().dict[candoData.ID];
        if (itemData == null)
        {
            return 0;
        }
        int buttonTimes = itemData.Times2;

        #region Result check
        // The count is used up only when Times2 is non-zero and LeftCount has reached both
        // MaxCount and Times2; e.g. Times2 3, MaxCount 3 and LeftCount 3 give 4, while Times2 0
        // never does.
        if (buttonTimes != 0 && candoData.LeftCount >= candoData.MaxCount && candoData.LeftCount >= buttonTimes && candoData.state != 1)
        {
            resultIndex = 4;
            return resultIndex;
        }
        #endregion

        bool IsOpen = false;
        DateTime nowDate = TimeManager.GetCorrectDateTime();
        int nowWeek = (int)TimeManager.GetCorrectDateTime().DayOfWeek;

        string weekStr = WeekStr[nowWeek];

        string timestr = string.Empty;

        // Picks today's schedule string, a "|"-separated list of "start;end" windows such as
        // "12:00;14:00|19:00;21:00".
        switch (weekStr)
        {
            case "Mon":
                timestr = itemData.Mon;
                break;
            case "Tue":
                timestr = itemData.Tue;
                break;
            case "Wed":
                timestr = itemData.Wed;
                break;
            case "Thu":
                timestr = itemData.Thu;
                break;
            case "Fri":
                timestr = itemData.Fri;
                break;
            case "Sat":
                timestr = itemData.Sat;
                break;
            case "Sun":
                timestr = itemData.Sun;
                break;
            default:
                break;
        }

        string nextOpenTime = null;
        if (!string.IsNullOrEmpty(timestr))
        {
            string[] stampList = timestr.Split('|');
            if (stampList.Length > 0)
            {
                //判断是否处在开启时间内
                string curTimeStr = string.Format("{0:D2}:{1:D2}", nowDate.Hour, nowDate.Minute);
                // curTimeStr is zero-padded HH:mm, so string comparison against schedule times in
                // the same form follows clock order, e.g. 09:05 before 10:00. Being inside a
                // window sets IsOpen with no next time, which ends as state 1.
                if (GetIsInTime(curTimeStr, stampList))
                {
                    nextOpenTime = null;
                    IsOpen = true;
                }
                else//不是开启时间得到下次开启时间
                {
                    // Only the first window's start and the last window's end decide the branch
                    // below. If either window lacks exactly one ";", the branch is skipped and
                    // IsOpen stays false.
                    string[] firstStamps = stampList[0].Split(';');
                    string[] lastStamps = stampList[stampList.Length - 1].Split(';');

                    if (firstStamps.Length == 2 && lastStamps.Length == 2)
                    {
                        // The windows don't wrap past midnight. Before the first start, such as
                        // 08:30 against 11:00, the activity is upcoming. After that it is upcoming
                        // until the last window's start, then treated as over for the day.
                        if (firstStamps[0].CompareTo(lastStamps[1]) < 0)
                        {
                            //11:00  当前时间 08:30 返回开启时间
                            if (curTimeStr.CompareTo(firstStamps[0]) < 0)
                            {
                                nextOpenTime = firstStamps[0];
                                IsOpen = true;
                            }
                            else
                            {
                                //等待下一时段或当前时间大于结束时间 15：40
                                nextOpenTime = ActivityScheduleListPage.GetNextStartTime(curTimeStr, stampList);
                                // A null result leaves IsOpen false, which gives state 3 unless
                                // the server state is 1.
                                IsOpen = nextOpenTime != null;
                            }
                        }
                        else
                        {
                            // When the first start does not sort before the last end, the first
                            // start is reported as the next opening, which yields state 2.
                            nextOpenTime = firstStamps[0];
                            IsOpen = true;
                        }
                    }
                }
            }
        }

        // A pending start time outranks IsOpen, so an upcoming window ranks 2 even though IsOpen
        // was set true above.
        if (!string.IsNullOrEmpty(nextOpenTime) && candoData.state != 1)
        {
            resultIndex = 2;
            return resultIndex;
        }

        // Reached with IsOpen false when today has no schedule string or no window applies.
        if (!IsOpen && candoData.state != 1)//不在开启时间内
        {
            resultIndex = 3;
            return resultIndex;
        }

        resultIndex = 1;
        return resultIndex;
    }

    //----------------设置活动界面
    private void SetActivity()
    {
        // Builds the tip list from the current page's items, skipping items that give no points.
        // Each row shows actValue over PerHuoyue × HuoyueTimes, e.g. 2 points a run for 5 runs
        // shows x/10.
        ActivityScheduleListPage activitylitspage = currentActivityPage;
        List<ActivityScheduleListItem> itemlist = activitylitspage.m_ItemList;
        // Old rows are destroyed first, so repeated refreshes do not stack rows.
        scroll.content.DestroyChildren();
        int actvalues = 0;
        int totals = 0;
        bool isComplete = false;
        for (int i = 0; i < itemlist.Count; i++)
        {
            if (itemlist[i].itemData.PerHuoyue == 0)
                continue;

            ActivityItemData item = itemlist[i].itemData;
            if (item.Id == 33)//每日副本
            {
                // Only the first item with Id 33 gets a row; later ones are skipped before any row
                // is made.
                if (isComplete)
                {
                    continue;
                }
                else
                {
                    isComplete = true;
                }
            }

            // Clones the hidden cell template under the scroll content and activates the copy.
            GameObject obj = Instantiate(cell, scroll.content);
            obj.SetActive(true);

            Text mTypeName = obj.transform.Find("nameTxt").GetComponent<Text>();
            Text mTypeValue = obj.transform.Find("valueTxt").GetComponent<Text>();

            mTypeName.text = GameGlobal.GetLang(item.Name);
            // A non-zero NoCalActive shows 0 progress and keeps the item out of both totals, so it
            // affects neither the tip value nor the mask.
            if (itemlist[i].todayCandoData != null && itemlist[i].todayCandoData.NoCalActive != 0)
            {
                mTypeValue.text = "0/" + (item.PerHuoyue * item.HuoyueTimes);
            }
            else
            {
                mTypeValue.text = itemlist[i].actValue + "/" + (item.PerHuoyue * item.HuoyueTimes);
                actvalues += itemlist[i].actValue;
                totals += item.PerHuoyue * item.HuoyueTimes;
            }
        }

        float cellHeight;
        // Below level 15 all rows are removed again and the tip shrinks to a fixed size, though
        // the totals computed above are still displayed.
        if (GameGlobal.Data.roleData.Level < 15)
        {
            scroll.content.DestroyChildren();
            tipcontent.sizeDelta = new Vector2(204, 72);
            scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(204, 12);
        }
        else
        {
            // Rows count as 48 units tall, capped at 192 (four rows). For example, 3 rows give
            // 144, a 160 scroll view and a 224 tip; 6 rows cap at 192, 208 and 272.
            cellHeight = scroll.content.childCount * 48.0f;
            cellHeight = cellHeight > 192 ? 192 : cellHeight;
            scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(204, cellHeight + 16);
            tipcontent.sizeDelta = new Vector2(204, cellHeight + 80);
        }
        tipvalueTxt.text = actvalues + "/" + totals;
        // HuoyueXishu must parse as an integer or int.Parse throws. The slider's maximum is that
        // factor times the role level, e.g. factor 10 at level 30 gives 300, and 150 points fill
        // it to 0.5.
        int huolixishu = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("HuoyueXishu"));
        valueTxtchange.text = PlayerInfo.ActivityValue + "/" + huolixishu*GameGlobal.Data.roleData.Level;
        slider.value = PlayerInfo.ActivityValue / (float)(huolixishu * GameGlobal.Data.roleData.Level);
        // The mask width steps with today's percent: 0 gives 2, up to 20 gives 20, up to 40 gives
        // 40, up to 60 gives 58, up to 80 gives 80, below 100 gives 95 and exactly 100 gives 115.
        // For example, 30 of 50 points is 60 percent and width 58.
        float percent = (actvalues / (float)totals) * 100.0f;
        if (percent == 0.0f)
        {
            maskRect.sizeDelta = new Vector2(2, 40);
        }
        else if (percent <= 20.0f)
        {
            maskRect.sizeDelta = new Vector2(20, 40);
        }
        else if (percent <= 40.0f)
        {
            maskRect.sizeDelta = new Vector2(40, 40);
        }
        else if (percent <= 60.0f)
        {
            maskRect.sizeDelta = new Vector2(58, 40);
        }
        else if (percent <= 80.0f)
        {
            maskRect.sizeDelta = new Vector2(80, 40);
        }
        else if (percent < 100.0f)
        {
            maskRect.sizeDelta = new Vector2(95, 40);
        }
        else if (percent == 100.0f)
        {
            maskRect.sizeDelta = new Vector2(115, 40);
        }
    }

    /// <summary>
    /// Counts config activities whose schedule string for today is not string.Empty; a null string
    /// still counts. RefreshByServerData compares the result with the server list size to decide on
    /// the extra tab.
    /// </summary>
    private int GetActivityCount()
    {
        int mActivityCount = 0;
        DateTime nowDate = TimeManager.GetCorrectDateTime();
        string week = WeekStr[(int)TimeManager.GetCorrectDateTime().DayOfWeek];
        for (int i = 0; i < DataTableManager.Get<ConfigActivity>().list.Count; i++)
        {
            ActivityItemData item = DataTableManager.Get<ConfigActivity>().list[i];
            string timestr = string.Empty;
            switch (week)
            {
                case "Mon":
                    timestr = item.Mon;
                    if (timestr != string.Empty)
                    {
                        mActivityCount++;
                    }
                    break;
                case "Tue":
                    timestr = item.Tue;
                    if (timestr != string.Empty)
                    {
                        mActivityCount++;
                    }
                    break;
                case "Wed":
                    timestr = item.Wed;
                    if (timestr != string.Empty)
                    {
                        mActivityCount++;
                    }
                    break;
                case "Thu":
                    timestr = item.Thu;
                    if (timestr != string.Empty)
                    {
                        mActivityCount++;
                    }
                    break;
                case "Fri":
                    timestr = item.Fri;
                    if (timestr != string.Empty)
                    {
                        mActivityCount++;
                    }
                    break;
                case "Sat":
                    timestr = item.Sat;
                    if (timestr != string.Empty)
                    {
                        mActivityCount++;
                    }
                    break;
                case "Sun":
                    timestr = item.Sun;
                    if (timestr != string.Empty)
                    {
                        mActivityCount++;
                    }
                    break;
            }
        }
        return mActivityCount;
    }

    /// <summary>
    /// The first call creates a page, keeps it as the template and returns that same object. Later
    /// calls clone the template under m_Pnl, so each clone starts from the template's current
    /// state.
    /// </summary>
    private ActivityScheduleListPage Instantiate_ActivityScheduleListPage()
    {
        ActivityScheduleListPage page = null;

        if (prefab == null)
        {
            prefab = GlobalMethod.NEW<ActivityScheduleListPage>();
            page = prefab;
            GameUtility.AddChild(m_Pnl.gameObject, prefab.gameObject, true);
        }
        else
        {
            GameObject clone = GameObject.Instantiate(prefab.gameObject, m_Pnl.transform);
            page = clone.GetComponent<ActivityScheduleListPage>();
        }
        return page;
    }

    /// <summary>
    /// Pairs TabTypeList[i] with TabBtnLeftList[i], creating buttons under m_ListTabBtn only as
    /// needed, and sets each caption, main type and click handler. m_index is set to the
    /// container's child count minus one at the moment the button is configured.
    /// </summary>
    private void InitTabBtn()
    {
        if (TabTypeList == null || TabTypeList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < TabTypeList.Count; i++)
        {
            TabBtnLeft btn = null;
            if (i < TabBtnLeftList.Count)
            {
                btn = TabBtnLeftList[i];
            }
            else
            {
                btn = GlobalMethod.NEW<TabBtnLeft>();
                GameUtility.AddChild(m_ListTabBtn.gameObject, btn.gameObject, false);
                TabBtnLeftList.Add(btn);
            }

            int typeValue = TabTypeList[i];

            string btnText = GetTabBtnText(1, typeValue);
            btn.m_txt.text = GameGlobal.GetLang(btnText);
            btn.m_index = m_ListTabBtn.childCount - 1;
            btn.m_ActivityMainType = typeValue;
            // Assigning onClick replaces any earlier handler, so reused buttons do not gain
            // duplicate handlers.
            EventTriggerListener.Get(btn.gameObject).onClick = TabBtnSelectChange;
        }
    }

    /// <summary>
    /// Refills the shared page with the clicked tab's main type and rewires its item handler on
    /// every click. Only the position whose index and type both match the clicked button is marked
    /// selected; all other positions are deselected.
    /// </summary>
    private void TabBtnSelectChange(GameObject sender)
    {
        TabBtnLeft item = sender.GetComponent<TabBtnLeft>();
        if (currentActivityPage == null)
        {
            currentActivityPage = GlobalMethod.NEW<ActivityScheduleListPage>();
            GameUtility.AddChild(m_Pnl.gameObject, currentActivityPage.gameObject, true);
        }

        currentActivityPage.ActivityMainType = item.m_ActivityMainType;
        currentActivityPage.DPSelectedItem = new DPSelectedItemEventHandler(OnListEventHandler);
        currentActivityPage.RefreshByServerData(MGD_DataList, _pageIndex);

        for (int i = 0; i < TabTypeList.Count; i++)
        {
            if (i == item.m_index && TabTypeList[i] == item.m_ActivityMainType)
            {
                SetBtnStat(item.m_index, true);
            }
            else
            {
                SetBtnStat(i, false);
            }
        }
    }

    /// <summary>
    /// Finds the button by child index in m_ListTabBtn, not in TabBtnLeftList, and does nothing for
    /// an out-of-range index or a child without TabBtnLeft.
    /// </summary>
    private void SetBtnStat(int index, bool selected)
    {
        if (index < 0 || index >= m_ListTabBtn.childCount)
        {
            return;
        }
        Transform trItem = m_ListTabBtn.GetChild(index);
        if (trItem == null)
        {
            return;
        }
        TabBtnLeft item = trItem.GetComponent<TabBtnLeft>();
        if (item == null)
        {
            return;
        }

        item.OnSel(selected);
    }
    /// <summary>
    /// True if curTimestr lies in any "start;end" window, both ends included; entries without
    /// exactly one ";" are skipped. A window whose start sorts after its end wraps past midnight,
    /// e.g. "23:00;01:00" holds 23:20 and 00:30 but not 12:00. Null or empty input gives false.
    /// </summary>
    public static Boolean GetIsInTime(string curTimestr, string[] timeArr)
    {
        if (timeArr == null || timeArr.Length == 0 || string.IsNullOrEmpty(curTimestr))
        {
            return false;
        }

        for (int i = 0; i < timeArr.Length; i++)
        {
            string[] times = timeArr[i].Split(';');
            if (times.Length == 2)
            {
                //08:00--20:00 / 19:50--01:00
                if(times[0].CompareTo(times[1]) > 0)
                {
                  //当前时间 23:20 >23:00 /00:30 <01:00
                  if(curTimestr.CompareTo(times[0]) >= 0 || curTimestr.CompareTo(times[1]) <= 0)
                    { return true; }
                }

                // Ordinary windows test start ≤ now ≤ end, e.g. "08:00;20:00" holds 20:00 but not
                // 20:01. This test can never pass for a wrapping window.
                if (curTimestr.CompareTo(times[0]) >= 0 && curTimestr.CompareTo(times[1]) <= 0 )
                { return true; }

            }
        }

        return false;
    }
}
