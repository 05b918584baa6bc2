/*
 * Runs a team's sworn-brotherhood ritual as a Unity view with several panels. Players pick a
 * birthday with three scrolling number pickers, the team leader enters a two-part common title,
 * and then each member confirms. Awake caches child objects, wires the buttons and input fields,
 * subscribes to a local ChangeState event and a server notify message, and maps states to panels.
 * OnPreEnter reads the server data from the context and chooses the first state; later changes
 * arrive through SwornChangeState. Every Show method records m_SwornState, swaps the backgrounds,
 * moves the role list and lets ShowRoot show one panel, while server notifications relabel the
 * role cells.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using UnityEngine.UI;
using UnityEngine;
using UIFramework;
using TeldeRia.Common;
using TeldeRia;
using Spine.Unity;
using System.Text;

public class SwornView : BaseView
{
    #region seriullzed field
    /// <summary>
    /// Rebuilt by InitRoleCellList with exactly five entries, one per RoleCell0..RoleCell4 child,
    /// and then indexed in member order by RefreshRolesCell.
    /// </summary>
    List<SwornRoleCell> m_SwornRoleCell;
    GameObject m_RoleListRoot;
    GameObject m_BirthDayInputRoot;
    GameObject m_TittleInputRoot;
    GameObject m_SwornRoot;
    GameObject m_MsgRoot;
    /// <summary>
    /// Static, so it is shared by every instance; initRoot clears and refills it in each Awake, so
    /// it holds the panels of the view that woke most recently. Confirm and Msg2 have no key here,
    /// so their Show methods pass Sworn or InputCommonTittle to ShowRoot instead.
    /// </summary>
    static Dictionary<SwornState, GameObject> listRoot = new Dictionary<SwornState, GameObject>();
    private Button m_ConfirmBtn;
    private Button m_YearBtn;
    private Button m_MonthBtn;
    private Button m_DayBtn;
    private Button m_Btnshaxue;
    private Text msgText;
    private Text titleForTeam;
    private Text middleText;
    private Text waitMsg;
    /// <summary>
    /// Member count taken from the entry data; it sizes the role cells, is copied to
    /// SwornPlayManager and feeds the title panel's middle text.
    /// </summary>
    private int swornCount;
    private InputField inputBefore;
    private InputField inputAfter;
    GameObject sworntitlebg;

    //生日
    private List<string> yearList;
    private List<string> monthList;
    private List<string> dayList;
    private Transform yearScroll;
    private Transform monthScroll;
    private Transform dayScroll;
    private Transform yearContent;
    private Transform monthContent;
    private Transform dayContent;
    private ScrollRectControl yearSRC;
    private ScrollRectControl monthSRC;
    private ScrollRectControl daySRC;
    private Text personalYear;
    private Text personalMonth;
    private Text personalDay;
    private GameObject textCell;
    Transform CoinPoint;
    Button btn_close;
    private RectTransform root;
    SkeletonGraphic _skeleShow;
    private GameObject ImageBG;
    GameObject ImageBG2;
    #endregion
    #region MyRegion
    /// <summary>
    /// Both strings are used as lookup keys for GameGlobal.GetLang in ShowMsgRoot, not shown
    /// directly.
    /// </summary>
    static readonly string msg1 = "请等待其他队友确认...";
    static readonly string msg2 = "等待队长确认通用称号...";
    /// <summary>
    /// Starts at None so the first SwornChangeState call with any other state goes through;
    /// SwornChangeState ignores a request for the state already held.
    /// </summary>
    SwornState m_SwornState = SwornState.None;
    /// <summary>
    /// Holds the birthday being picked; the scroll callbacks write into it and OnClickConfirmBtn
    /// sends its ToStr form.
    /// </summary>
    YMD currentDate = new YMD();
    CoinSpine coin;
    #endregion

    /// <summary>
    /// Confirm reuses the Sworn panel and Msg2 reuses the title panel; Close and None change
    /// nothing in SwornChangeState.
    /// </summary>
    public enum SwornState
    {
        InputBirthDay,
        InputCommonTittle,
        Sworn,
        Confirm,
        Msg1,
        Msg2,
        Close,
        None
    }
    public SwornView()
    {
    }

    /// <summary>
    /// Every lookup is by a fixed child path, so renaming a child in the prefab breaks this method
    /// at that line. initRoot must run after the panel fields are assigned, because it stores those
    /// references in listRoot.
    /// </summary>
    void Awake()
    {
        m_RoleListRoot = transform.Find("RoleList").gameObject;
        m_BirthDayInputRoot = transform.Find("BirthDayInputRoot").gameObject;
        m_TittleInputRoot = transform.Find("TittleInputRoot").gameObject;
        m_SwornRoot = transform.Find("FixedObj/ImageBG/SwornRoot").gameObject;
        m_MsgRoot = transform.Find("MsgRoot").gameObject;

        ImageBG = transform.Find("FixedObj/ImageBG").gameObject;
        ImageBG2 = transform.Find("FixedObj/ImageBG2").gameObject;

        root = transform.Find("FixedObj/ImageBG/SwornRoot/root").GetComponent<RectTransform>();
        _skeleShow = transform.Find("FixedObj/ImageBG/SwornRoot/root").GetComponent<SkeletonGraphic>();

        m_ConfirmBtn = transform.Find("FixedObj/BtnConfirm").GetComponent<Button>();
        m_Btnshaxue = transform.Find("Btnshaxue").GetComponent<Button>();
        msgText = m_MsgRoot.transform.GetComponentInChildren<Text>();
        titleForTeam = transform.Find("sworntitlebg/TextTittleforTeam").GetComponent<Text>();

        LanguagesManager.Instance.OnLoadSprite(transform.Find("Btnshaxue").GetComponent<Image>(), "Sworn", "N_BUUTN");

        inputBefore = m_TittleInputRoot.transform.Find("InputField_1").GetComponent<InputField>();
        inputAfter = m_TittleInputRoot.transform.Find("InputField_2").GetComponent<InputField>();
        inputBefore.onEndEdit.AddListener(CheckInputLengthBefore);
        inputAfter.onEndEdit.AddListener(CheckInputLengthAfter);

        middleText = m_TittleInputRoot.transform.Find("CommonTitle/MiddleText").GetComponent<Text>();
        waitMsg = m_TittleInputRoot.transform.Find("CommonTitle/WaitMsg").GetComponent<Text>();


        CoinPoint = transform.Find("CoinPoint");
        btn_close = transform.Find("btn_close").GetComponent<Button>();
        btn_close.gameObject.SetActive(false);

        sworntitlebg = transform.Find("sworntitlebg").gameObject;
        sworntitlebg.SetActive(false);
        m_YearBtn = m_BirthDayInputRoot.transform.Find("TitleAndBg/ImageYear").GetComponent<Button>();
        m_MonthBtn = m_BirthDayInputRoot.transform.Find("TitleAndBg/ImageMonth").GetComponent<Button>();
        m_DayBtn = m_BirthDayInputRoot.transform.Find("TitleAndBg/ImageDay").GetComponent<Button>();
        textCell = m_BirthDayInputRoot.transform.Find("NumberPanle/Cell").gameObject;

        yearScroll = this.transform.Find("BirthDayInputRoot/NumberPanle/YearScroll");
        monthScroll = this.transform.Find("BirthDayInputRoot/NumberPanle/MonthScroll");
        dayScroll = this.transform.Find("BirthDayInputRoot/NumberPanle/DayScroll");
        personalYear = m_BirthDayInputRoot.transform.Find("DateTree/TextYearNum").GetComponent<Text>();
        personalMonth = m_BirthDayInputRoot.transform.Find("DateTree/TextMonthNum").GetComponent<Text>();
        personalDay = m_BirthDayInputRoot.transform.Find("DateTree/TextDayNum").GetComponent<Text>();

        yearContent = yearScroll.Find("Viewport/Content");
        monthContent = monthScroll.Find("Viewport/Content");
        dayContent = dayScroll.Find("Viewport/Content");

        yearSRC = yearScroll.GetComponent<ScrollRectControl>();
        monthSRC = monthScroll.GetComponent<ScrollRectControl>();
        daySRC = dayScroll.GetComponent<ScrollRectControl>();

        m_ConfirmBtn.onClick.AddListener(OnClickConfirmBtn);
        m_Btnshaxue.onClick.AddListener(OnClickConfirmBtn2);
        
        // The handler takes a SwornState; OpenUI publishes that state wrapped in an object array
        // under the same event name and key.
        MonoEventManager.Subscribe<SwornState>(this.gameObject, TeldeRia.Common.EvnetSystem.LogicEventName.EVE_Sworn, "ChangeState", SwornChangeState);
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)TCPServerCmds.CMD_SPR_SWRON_BROTHER_INFO_NOTIFY, Res_SwornInfoNotify);

        initRoot();
        // The coin spine arrives through a callback, so coin may still be null later; PreExit
        // checks for that before calling ResetPlay.
        UIUtility.AysnAddCoinSpine(CoinPoint, coinSpine =>
        {
            coin = coinSpine;
            coinSpine.SetMoneys(false, GameGlobal.GetLang("结拜"), btnCloseCallBack);
        });
    }

    /// <summary>
    /// Encoding.Unicode is UTF-16, two bytes per char, so a four-byte limit keeps at most two
    /// chars; for example "abc" is 6 bytes and is cut to "ab". An empty string is 0 bytes and
    /// passes through unchanged.
    /// </summary>
    void CheckInputLengthAfter(string arg0)
    {
        int inputLength = Encoding.Unicode.GetByteCount(arg0);
        
        while (inputLength > 4)
        {
             arg0=arg0.Substring(0,arg0.Length-1);
             inputLength = Encoding.Unicode.GetByteCount(arg0);
        }
        inputAfter.text = arg0;
    }

    /// <summary>
    /// Same trimming as CheckInputLengthAfter with a six-byte limit, so the prefix keeps at most
    /// three UTF-16 chars.
    /// </summary>
    void CheckInputLengthBefore(string arg0)
    {
        int inputLength = Encoding.Unicode.GetByteCount(arg0);
       
        while (inputLength > 6)
        {
            arg0 = arg0.Substring(0, arg0.Length - 1);
            inputLength = Encoding.Unicode.GetByteCount(arg0);
        }
        inputBefore.text = arg0;
    }

    public override void PreExit()
    {
        base.PreExit();
        if (coin != null)
        {
            coin.ResetPlay();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_ConfirmBtn.onClick.RemoveAllListeners();
        // Uses the same event name, key and handler that Awake passed when subscribing.
        LogicEvnetSystem.DeSubscribe<SwornState>(LogicEventName.EVE_Sworn, "ChangeState", SwornChangeState);

    }

    /// <summary>
    /// The bool argument is not read; the method always plays the "animation" clip once, without
    /// looping, on track 0.
    /// </summary>
    void SkillAndIconSwap(bool bIconShow)
    {
        string name = "animation";
        _skeleShow.AnimationState.SetAnimation(0, name, false);
    }

    public void Res_SwornInfoNotify(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // The as-cast yields null for any other payload type, and SwornInfoNotify then returns at
        // once.
        SwornBrotherData data = (e.protoObj as SwornBrotherData);
        SwornInfoNotify(data);
    }
    /// <summary>
    /// At state 2 it also sets the team title text. Only members with a positive BirthDayRank are
    /// passed on, in server order, so cell i shows the i-th such member. If none qualify, the cells
    /// keep their wait or empty look.
    /// </summary>
    public void SwornInfoNotify(SwornBrotherData data)
    {
        if (data == null || data.SwornBrotherMemberList==null) return;
        if (data.State == 2)
        {
            titleForTeam.text = SwornManager.GetSwornName(data);
        }

        if (data.SwornBrotherMemberList == null || data.SwornBrotherMemberList.Count <= 0) return;
        List<SwornBrotherMemberData> SwornBrotherMemberList = new List<SwornBrotherMemberData>();

        foreach (var memberData in data.SwornBrotherMemberList)
        {
            if (memberData.BirthDayRank > 0)
            {
                SwornBrotherMemberList.Add(memberData);
            }
        }
        if (SwornBrotherMemberList.Count <= 0) return;
        RefreshRolesCell(SwornBrotherMemberList);
    }
    void SwornChangeState(SwornState state)
    {
        if (m_SwornState == state)return;
        switch (state)
        {
            case SwornState.InputBirthDay:
                ShowBirthDayInputRoot();
                break;
            case SwornState.InputCommonTittle:
                ShowTittleInputRoot(state);
                break;
            case SwornState.Sworn:
                ShowSwornRoot(state);
                break;
            case SwornState.Confirm:
                ShowSwornRoot(state);
                break;
            case SwornState.Msg1:
                ShowMsgRoot(state);
                break;
            case SwornState.Msg2:
                ShowTittleInputRoot(state);
                break;
            case SwornState.Close:
                break;
            case SwornState.None:
                break;
        }
    }

    void CloseView()
    {
        GameNetworkManager.Request_SwornClose();
        UISystem.Pop(UIType.SwornView);
    }

    /// <summary>
    /// Bound to Btnshaxue. It always hides the confirm button, but it sends the confirm request
    /// only while in the Sworn state.
    /// </summary>
    void OnClickConfirmBtn2()
    {
        m_ConfirmBtn.gameObject.SetActive(false);
        if (m_SwornState == SwornState.Sworn)
        {
            GameNetworkManager.Request_SwornConfirm();
        }
    }

    /// <summary>
    /// In the birthday state it sends currentDate as an eight-digit string. In the title state both
    /// parts must be non-empty, with a hint if not. If either part fails isLegalString, both fields
    /// are cleared with no hint and nothing is sent.
    /// </summary>
    void OnClickConfirmBtn()
    {
        if (m_SwornState == SwornState.InputBirthDay)
        {
            GameNetworkManager.Request_SwornInputBirthDay(currentDate.ToStr());
        }
        else if (m_SwornState == SwornState.InputCommonTittle)
        {
            if (inputBefore.text.Length <= 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("请输入通用称号前缀"));
                return;
            }
            if (inputAfter.text.Length <= 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("请输入通用称号后缀"));
                return;
            }

            if (!GlobalMethod.isLegalString(inputBefore.text))
            {
                inputBefore.text = string.Empty;
                inputAfter.text = string.Empty;
                return;
            }
            if (!GlobalMethod.isLegalString(inputAfter.text))
            {
                inputBefore.text = string.Empty;
                inputAfter.text = string.Empty;
                return;
            }
            GameNetworkManager.Request_InputCommonTitleName(inputBefore.text, inputAfter.text);
        }
    }
    /// <summary>
    /// Sends the close request before popping the view. It is bound to both btn_close (in StartEx)
    /// and the coin spine's callback.
    /// </summary>
    void btnCloseCallBack()
    {
        GameNetworkManager.Request_SwornClose();
        UISystem.Pop(UIType.SwornView);
    }

    public override void StartEx()
    {
        base.StartEx();
        btn_close.onClick.AddListener(btnCloseCallBack);
    }

    /// <summary>
    /// Null data returns before any cells are built. The start state comes from data.State and the
    /// local player's entry. At 0, a zero BirthDayRank means InputBirthDay, otherwise Msg1. At 1,
    /// the team leader gets InputCommonTittle and others get Msg2. At 2, a zero Confirm means
    /// Sworn, otherwise Confirm.
    /// </summary>
    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
        SwornBrotherData data = (SwornBrotherData)context.ViewType.Data;
        if (data == null)
            return;
        swornCount = data.SwornBrotherMemberList.Count;
        SwornPlayManager.Instance.memCount = swornCount;
        InitRoleCellList(m_RoleListRoot.transform, swornCount);
        // Runs after InitRoleCellList, because RefreshRolesCell returns early while
        // m_SwornRoleCell is empty.
        SwornInfoNotify(data);

        SwornBrotherMemberData self = null;
        foreach (SwornBrotherMemberData member in data.SwornBrotherMemberList)
        {
            if (member.RoleID == GameGlobal.Data.CurrentSession.RoleID)
            {
                self = member;
            }
        }
        // If the local role is not in the member list, no state is chosen and every panel keeps
        // its prefab look.
        if (self == null)
            return;

        if (data.State == 0)
        {
            if (self.BirthDayRank == 0)
            {
                SwornChangeState(SwornState.InputBirthDay);
            }
            else
            {
                SwornChangeState(SwornState.Msg1);
            }
        }
        else if (data.State == 1)
        {
            TeamData teamData = GameGlobal.Data.CurrentTeamData;
            // State 1 needs a team with roles, since the leader check compares against
            // teamData.LeaderRoleID.
            if (teamData == null || teamData.TeamRoles.Count <= 0)
                return;
            if (self.RoleID == teamData.LeaderRoleID)
            {
                SwornChangeState(SwornState.InputCommonTittle);
            }
            else
            {
                SwornChangeState(SwornState.Msg2);
            }
        }
        else if (data.State == 2)
        {
            if (self.Confirm == 0)
            {
                SwornChangeState(SwornState.Sworn);
            }
            else
            {
                SwornChangeState(SwornState.Confirm);
            }
        }
    }
    /// <summary>
    /// The first call pushes the view and sets SwornManager.isOpenView. Later calls publish
    /// ChangeState, so an open view switches panels through SwornChangeState.
    /// </summary>
    static void OpenUI(SwornState state, SwornBrotherData data)
    {
        if (!SwornManager.isOpenView)
        {
            SwornManager.isOpenView = true;
            UISystem.Push(new SwornContext(data));
        }
        else
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_Sworn, "ChangeState", new object[] { state });
        }
    }

    /// <summary>
    /// Always walks five cells, whatever count is. Cells below count show the wait look and the
    /// rest show empty; the list is reused and cleared on each entry.
    /// </summary>
    void InitRoleCellList(Transform roleList, int count)
    {
        if (m_SwornRoleCell == null)
        {
            m_SwornRoleCell = new List<SwornRoleCell>();
        }
        else
        {
            m_SwornRoleCell.Clear();
        }
        for (int i = 0; i < 5; i++)
        {
            SwornRoleCell rCell = new SwornRoleCell();
            Transform t = roleList.Find("RoleCell" + i);
            rCell.Init(t);
            if (i < count)
            {
                rCell.ShowWait();
            }
            else
            {
                rCell.ShowNull();
            }
            m_SwornRoleCell.Add(rCell);
        }
    }
    /// <summary>
    /// Labels each member relative to the local player's BirthDayRank. With four members and self
    /// at rank 2: rank 1 gets GetPrefixStr(1) with the elder suffix (m = 0), rank 3 gets
    /// GetPrefixStr(3) with the younger suffix (m = 1), and rank 4, equal to the count, gets the
    /// youngest key with the younger suffix. The local player and unranked members get an empty
    /// label.
    /// </summary>
    void RefreshRolesCell(List<SwornBrotherMemberData> SwornBrotherMemberList)
    {
        if (m_SwornRoleCell == null || m_SwornRoleCell.Count <= 0)
            return;
        List<string> roleDisplay = new List<string>();
        if (SwornBrotherMemberList.Count == 1)
        {
            roleDisplay.Add(string.Empty);
        }
        else
        {
            // If the local role is missing from the list, selfBirthDayRank stays 0, so every other
            // ranked member falls into the younger branch.
            int selfRoleID = GameGlobal.Data.CurrentSession.RoleID;
            int selfBirthDayRank = 0;
            for (int i = 0; i < SwornBrotherMemberList.Count; i++)
            {
                if (SwornBrotherMemberList[i].RoleID == selfRoleID)
                {
                    selfBirthDayRank = SwornBrotherMemberList[i].BirthDayRank;
                    break;
                }
            }
            for (int i = 0; i < SwornBrotherMemberList.Count; i++)
            {
                if (SwornBrotherMemberList[i].RoleID == selfRoleID)
                {
                    roleDisplay.Add(string.Empty);
                }
                else if (SwornBrotherMemberList[i].BirthDayRank == 0)
                {
                    roleDisplay.Add(string.Empty);
                }
                else if (SwornBrotherMemberList[i].BirthDayRank == SwornBrotherMemberList.Count)
                {
                    roleDisplay.Add(GameGlobal.GetLang("小") + GetSuffixStr(SwornBrotherMemberList[i].RoleSex, 1));
                }
                else if (SwornBrotherMemberList[i].BirthDayRank > selfBirthDayRank)
                {
                    roleDisplay.Add(GetPrefixStr(SwornBrotherMemberList[i].BirthDayRank) + GetSuffixStr(SwornBrotherMemberList[i].RoleSex, 1));
                }
                else if (SwornBrotherMemberList[i].BirthDayRank < selfBirthDayRank)
                {
                    roleDisplay.Add(GetPrefixStr(SwornBrotherMemberList[i].BirthDayRank) + GetSuffixStr(SwornBrotherMemberList[i].RoleSex, 0));
                }
                else
                {
                    roleDisplay.Add(string.Empty);
                }
            }
        }

        // Both branches add one label per member, so this guard passes whenever the list has at
        // least one entry.
        if (SwornBrotherMemberList.Count > roleDisplay.Count)
            return;

        // Only five cells exist, so a list of more than five members leaves every cell
        // un-refreshed.
        if (m_SwornRoleCell.Count >= SwornBrotherMemberList.Count)
        {
            for (int i = 0; i < SwornBrotherMemberList.Count; i++)
            {
                m_SwornRoleCell[i].ShowRoleAndRefreshData(SwornBrotherMemberList[i], roleDisplay[i]);
            }
        }
    }

    /// <summary>
    /// Ranks 1 to 4 map to their own ordinal keys; any other rank, including 0 or 5 and up, gets
    /// the same key used for the youngest.
    /// </summary>
    string GetPrefixStr(int index)
    {
        if (index == 1)
        {
            return GameGlobal.GetLang("大");
        }
        else if (index == 2)
        {
            return GameGlobal.GetLang("二");
        }
        else if (index == 3)
        {
            return GameGlobal.GetLang("三");
        }
        else if (index == 4)
        {
            return GameGlobal.GetLang("四");
        }
        else
        {
            return GameGlobal.GetLang("小");
        }
    }
    /// <summary>
    /// sex 0 and sex 1 each pick an elder form when m is 0 and a younger form otherwise; any other
    /// sex value gives an empty suffix.
    /// </summary>
    string GetSuffixStr(int sex, int m = 0)
    {
        if (sex == 0)
        {
            if (m==0)
            {
                return GameGlobal.GetLang("哥");
            }
            else
            {
                return GameGlobal.GetLang("弟");
            }
        }
        else if (sex == 1)
        {
            if (m == 0)
            {
                return GameGlobal.GetLang("姐");
            }
            else
            {
                return GameGlobal.GetLang("妹");
            }
        }
        return string.Empty;
    }

    #region 生日选择
    /// <summary>
    /// Years outside 1900–2100 or months outside 1–12 fall back to 30 days; otherwise DateTime
    /// gives the real count, e.g. (2000, 2) gives 29 and (1900, 2) gives 28.
    /// </summary>
    int GetDays(int year, int month)
    {
        int days = 30;
        if (year < 1900 || year > 2100)
        {
            return days;
        }
        if (month < 1 || month > 12)
        {
            return days;
        }
        days = DateTime.DaysInMonth(year, month);
        return days;
    }
    /// <summary>
    /// 清空容器或创建容器
    /// </summary>
    /// <param name="list"></param>
    void ClearListOrInit(ref List<string> list)
    {
        if (list == null)
        {
            list = new List<string>();
        }
        else
        {
            list.Clear();
        }
    }

    /// <summary>
    /// 初始化年月数据
    /// </summary>
    void InitDateArray()
    {
        // Each list gets two empty entries at both ends, so list index k holds picker index k − 2;
        // the scroll callbacks add 2 to convert. yearList index k holds 1938 + k, giving 1940 to
        // 2037 (98 years, 102 entries), and monthList holds 1 to 12 in 16 entries.
        ClearListOrInit(ref yearList);
        ClearListOrInit(ref monthList);
        yearList.Add(string.Empty);
        yearList.Add(string.Empty);
        for (int i = 2; i < 100; i++)
        {
            int year = 1938 + i;
            yearList.Add(year.ToString());
        }
        yearList.Add(string.Empty);
        yearList.Add(string.Empty);

        monthList.Add(string.Empty);
        monthList.Add(string.Empty);
        for (int i = 0; i < 12; i++)
        {
            monthList.Add((i + 1).ToString());
        }
        monthList.Add(string.Empty);
        monthList.Add(string.Empty);

        CreateObjectFromList(yearContent, yearList);
        CreateObjectFromList(monthContent, monthList);

        // The counts passed exclude the four padding entries. The 50 for the year picker plus the
        // two-entry offset is 52, the same index the starting year is read from below (1990).
        yearSRC.InitCells(SetYearScroll, yearList.Count - 4, 50);
        monthSRC.InitCells(SetMonthScroll, monthList.Count - 4, 0);

        currentDate.year = Convert.ToInt32(yearList[52]);
        currentDate.month = Convert.ToInt32(monthList[2]);
        updateDayCells();
    }

    /// <summary>
    /// Any change of year or month resets the day to 1 and rebuilds the day picker. For example,
    /// 1990 and month 2 give 28 days, a 32-entry dayList and a picker count of 28.
    /// </summary>
    void updateDayCells()
    {
        currentDate.day = 1;
        SetCurDayOfMonth(currentDate);
        int days = GetDays(currentDate.year, currentDate.month);
        SetDayList(days);
        CreateObjectFromList(dayContent, dayList);
        daySRC.InitCells(SetDayScroll, dayList.Count - 4);
    }

    /// <summary>
    /// 设置当月的天数列表
    /// </summary>
    /// <param name="daycount"></param>
    void SetDayList(int daycount)
    {
        // GetDays returns 28 to 31 or the fallback 30, and this clamp keeps the list within that
        // span either way.
        if (daycount < 28)
        {
            daycount = 28;
        }
        if (daycount > 31)
        {
            daycount = 31;
        }
        ClearListOrInit(ref dayList);
        dayList.Add(string.Empty);
        dayList.Add(string.Empty);
        for (int i = 0; i < daycount; i++)
        {
            dayList.Add((i + 1).ToString());
        }
        dayList.Add(string.Empty);
        dayList.Add(string.Empty);
    }

    void SetCurDayOfMonth(YMD date)
    {
        personalYear.text = date.year.ToString();
        personalMonth.text = date.month.ToString();
        personalDay.text = date.day.ToString();
    }

    /// <summary>
    /// Reuses existing children as labels. It hides them all, reactivates the first list.Count, and
    /// instantiates extra textCell copies only when the list is longer; any surplus children stay
    /// hidden. Each child must carry a Text component.
    /// </summary>
    void CreateObjectFromList(Transform parent, List<string> list)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            parent.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = i < parent.transform.childCount ? parent.transform.GetChild(i).gameObject : CreateSingle(parent.transform);
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
            go.GetComponent<Text>().text = list[i];
        }
    }

    GameObject CreateSingle(Transform parent)
    {
        GameObject singleGo = null;
        // SetParent keeps the world position by default, so the local position and scale are reset
        // afterwards to sit cleanly in the content.
        singleGo = GameObject.Instantiate(textCell);
        singleGo.transform.SetParent(parent);
        singleGo.transform.localPosition = Vector3.zero;
        singleGo.transform.localScale = Vector3.one;
        return singleGo;
    }

    /// <summary>
    /// Picker index 0 becomes list index 2, i.e. 1940. Indexes landing on padding or outside the
    /// list are ignored, so currentDate only ever holds a listed year.
    /// </summary>
    void SetYearScroll(int curIndex)
    {
        curIndex += 2;
        if (curIndex >= yearList.Count || curIndex < 0)
        {
            return;
        }
        if (curIndex < 2 || curIndex >= yearList.Count - 2)
        {
            return;
        }
        currentDate.year = Convert.ToInt32(yearList[curIndex]);
        updateDayCells();
    }

    /// <summary>
    /// Same mapping as SetYearScroll: picker index 0 becomes month 1, and padding indexes are
    /// ignored.
    /// </summary>
    void SetMonthScroll(int curIndex)
    {
        curIndex += 2;
        if (curIndex >= monthList.Count || curIndex < 0)
        {
            return;
        }
        if (curIndex < 2 || curIndex >= monthList.Count - 2)
        {
            return;
        }
        currentDate.month = Convert.ToInt32(monthList[curIndex]);
        updateDayCells();
    }

    /// <summary>
    /// Unlike the year and month callbacks, this one only updates the shown date and does not
    /// rebuild any picker.
    /// </summary>
    void SetDayScroll(int curIndex)
    {
        curIndex += 2;
        if (curIndex >= dayList.Count || curIndex < 0)
        {
            return;
        }
        if (curIndex < 2 || curIndex >= dayList.Count - 2)
        {
            return;
        }
        currentDate.day = Convert.ToInt32(dayList[curIndex]);
        SetCurDayOfMonth(currentDate);
    }

    #endregion
    /// <summary>
    /// ToStr builds yyyymmdd, e.g. 1990, 3, 5 gives "19900305". Years outside 1000–9999 give the
    /// fixed default string, and a month or day outside 1–99 becomes "00".
    /// </summary>
    private class YMD
    {
        public int year;
        public int month;
        public int day;
        public YMD()
        {
            year = 1911;
            month = 1;
            day = 1;
        }
        public string ToStr()
        {
            if (year > 9999 || year < 1000)
            {
                return "19110101";
            }
            return year.ToString() + ToStr(month) + ToStr(day);
        }
        string ToStr(int number)
        {
            if (number <= 0 || number >= 100)
            {
                return "00";
            }
            else if (number < 10)
            {
                return "0" + number.ToString();
            }
            else
            {
                return number.ToString();
            }
        }
    }

    /// <summary>
    /// Hides Btnshaxue; ShowSwornRoot is the only method here that shows it again.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        if (m_Btnshaxue != null)
        {
            m_Btnshaxue.gameObject.SetActive(false);
        }
    }

    void initRoot()
    {
        if (listRoot == null)
        {
            listRoot = new Dictionary<SwornState, GameObject>();
        }
        else
        {
            listRoot.Clear();
        }
        listRoot.Add(SwornState.InputBirthDay, m_BirthDayInputRoot);
        listRoot.Add(SwornState.InputCommonTittle, m_TittleInputRoot);
        listRoot.Add(SwornState.Sworn, m_SwornRoot);
        listRoot.Add(SwornState.Msg1, m_MsgRoot);
    }

    /// <summary>
    /// Activates only the panel keyed by state and deactivates the others. The default None hides
    /// all four, and SetActive is called only when the flag actually changes.
    /// </summary>
    void ShowRoot(SwornState state = SwornState.None)
    {
        foreach (KeyValuePair<SwornState, GameObject> ss in listRoot)
        {
            if (ss.Key == state)
            {
                if (!ss.Value.activeSelf)
                {
                    ss.Value.SetActive(true);
                }
            }
            else
            {
                if (ss.Value.activeSelf)
                {
                    ss.Value.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Always makes the button visible; state sets the Button component's enabled flag and chooses
    /// between two sprites, and the image step is skipped if there is no Image.
    /// </summary>
    void SetComfirm(bool state)
    {
        m_ConfirmBtn.gameObject.SetActive(true);
        m_ConfirmBtn.enabled = state;
        var img = m_ConfirmBtn.GetComponent<Image>();
        if (img != null)
        {
            if (state)
            {
                img.LoadSprite("friend", "Nhaoyou_btn_qieye");
            }
            else
            {
                img.LoadSprite("spineCommon", "Nbuttn_blue");
            }
        }
    }

    /// <summary>
    /// Rebuilds all three pickers on every entry, so the date goes back to its starting values each
    /// time this state is shown.
    /// </summary>
    void ShowBirthDayInputRoot()
    {
        ImageBG2.SetActive(true);
        ImageBG.SetActive(false);
        sworntitlebg.SetActive(false);
        m_RoleListRoot.transform.localPosition = new Vector3(-36, 2.5f, 0);
        m_SwornState = SwornState.InputBirthDay;
        ShowRoot(m_SwornState);
        if (m_SwornState != SwornState.Sworn)
        {
            m_ConfirmBtn.GetComponentInChildren<Text>().text = GameGlobal.GetLang("确认");
            SetComfirm(true);
        }
        InitDateArray();
    }

    /// <summary>
    /// InputCommonTittle and Msg2 share the title panel. InputCommonTittle enables the confirm
    /// button and the inputs, while Msg2 hides the button, shows the wait text and locks both
    /// inputs.
    /// </summary>
    void ShowTittleInputRoot(SwornState state)
    {
        ImageBG2.SetActive(true);
        ImageBG.SetActive(false);
        sworntitlebg.SetActive(false);
        m_RoleListRoot.transform.localPosition = new Vector3(-36, 2.5f, 0);
        m_SwornState = state;
        ShowRoot(SwornState.InputCommonTittle);
        if (state == SwornState.InputCommonTittle)
        {
            m_ConfirmBtn.GetComponentInChildren<Text>().text = GameGlobal.GetLang("确认");
            SetComfirm(true);

            waitMsg.gameObject.SetActive(false);
            inputBefore.interactable = true;
            inputAfter.interactable = true;
        }
        else if (state == SwornState.Msg2)
        {
            m_ConfirmBtn.gameObject.SetActive(false);
            waitMsg.gameObject.SetActive(true);
            inputBefore.interactable = false;
            inputAfter.interactable = false;
        }
        middleText.text = SwornManager.GetCountStr(swornCount);
    }

    /// <summary>
    /// Switches to the full background, shows the title banner and Btnshaxue, and moves the role
    /// list lower. The Sworn state plays the spine clip; the confirm button is hidden at the end in
    /// both states.
    /// </summary>
    void ShowSwornRoot(SwornState state)
    {
        ImageBG2.SetActive(false);
        ImageBG.SetActive(true);
        sworntitlebg.SetActive(true);
        m_RoleListRoot.transform.localPosition = new Vector3(-36, -135f, 0);
        m_Btnshaxue.gameObject.SetActive(true);
        m_SwornState = state;
        ShowRoot(SwornState.Sworn);
        if (m_SwornState == SwornState.Sworn)
        {
            SkillAndIconSwap(true);
        }
        else
        {
            SetComfirm(false);
        }
        m_ConfirmBtn.gameObject.SetActive(false);

    }

    /// <summary>
    /// SwornChangeState calls this only with Msg1; the Msg2 and fallback branches set text for
    /// other callers.
    /// </summary>
    void ShowMsgRoot(SwornState swornState)
    {
        ImageBG2.SetActive(true);
        ImageBG.SetActive(false);
        sworntitlebg.SetActive(false);
        m_RoleListRoot.transform.localPosition = new Vector3(-36, 2.5f, 0);
        m_SwornState = swornState;
        ShowRoot(SwornState.Msg1);
        SetComfirm(false);
        if (swornState == SwornState.Msg1)
        {
            msgText.text = GameGlobal.GetLang(msg1); ;
        }
        else if (swornState == SwornState.Msg2)
        {
            msgText.text = GameGlobal.GetLang(msg2); ;
        }
        else
        {
            msgText.text = string.Empty;
        }

    }
}
