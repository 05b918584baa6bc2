/*
 * Drives the team-work screen. Awake looks up the panel hierarchy, maps the five left-hand group
 * buttons to their highlight images and label texts, and clones the hidden PanelTeam template six
 * times into Content. StartEx wires the buttons, starts a ten-second timer and subscribes to
 * TeamWorkManager events. OnEnter then sets which buttons are visible and fills the cells. The
 * selected group (currGroupIndex) drives SetTeamGroupInfo, which asks TeamWorkManager for that
 * group's teams and gives each cell the team whose TeamNum matches its slot. isMoveTeam is shared
 * state: it switches the bottom buttons between normal and move mode, cells read it through
 * GetIsMoveTeam, and it gates switching groups by hovering over the left buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TeldeRia.Util;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;

public class TeamWorkUIView : BaseView
{
    /// <summary>
    /// Anchor under which StartEx loads the coin spine header asynchronously.
    /// </summary>
    private Transform _coinPoint;
    /// <summary>
    /// Set only inside the async load callback in StartEx, so it can still be null when PreExit
    /// runs; PreExit checks for that.
    /// </summary>
    private CoinSpine spine;

    private Transform PanelTop;

    private Button BtnTarget;
    private Text TeamTitle;
    private Text TeamChose;

    private Button BtnRecruit;
    private Button BtnAdminister;
    private Button BtnInvite;

    private Transform PanelLeft;

    private Button Btn1;
    private Button Btn2;
    private Button Btn3;
    private Button Btn4;
    private Button Btn5;

    private Transform PanelMiddle;

    private Transform Content;
    private Transform PanelTeam;

    private Transform PanelBottom;

    private Button BtnExit;
    private Button BtnLeave;
    private Button BtnDissolve;
    private Button BtnMove;

    private Button BtnPrepare;
    private Button BtnSummon;
    private Button BtnCancel;
    private Button BtnApply;

    private Transform PanelOther;
    private Transform PanelApplyList;
    private Transform PanelAdminister;
    private Transform PanelMatch;
    private Transform PanelSetting;
    private Transform PanelRecruit;
    private Transform PanelInvite;

    /// <summary>
    /// Selects which single overlay under PanelOther is shown; None hides the whole PanelOther
    /// container.
    /// </summary>
    private enum OtherPanelType
    {
        None,
        ApplyPanel,
        AdministerPanel,
        MatchPanel,
        SettingPanel,
        RecruitPanel,
        InvitePanel,
    }

    private OtherPanelType CurrPanelType = OtherPanelType.None;

    //share value
    private const int MaxTeamValue = 6;

    private bool isMoveTeam = false;
    /// <summary>
    /// Set by the team cells through the SetMoveObj callback; the hover handlers switch groups only
    /// while this is non-null and move mode is on.
    /// </summary>
    private GameObject MoveObj;

    /// <summary>
    /// Six names, one per cloned team cell (slot t uses teamName[t - 1]). MoveMember also accepts
    /// these as drop targets.
    /// </summary>
    private string[] teamName = new string[] { "TeamOne", "TeamTwo", "TeamThree", "TeamFour", "TeamFive", "TeamSix" };
    /// <summary>
    /// Accepted drop-target names when MoveMember's group tag contains "member".
    /// </summary>
    private string[] memberName = new string[] { "MemberOne", "MemberTwo", "MemberThree", "MemberFour", "MemberFive" };

    /// <summary>
    /// Its integer value is sent to TeamWorkManager as the group id; FirstGroup is 1 because
    /// NoneGroup takes 0.
    /// </summary>
    private TeamType currGroupIndex = TeamType.FirstGroup;
    private List<TeamworkTeamData> currGroupList = new List<TeamworkTeamData>();

    //缓存组与选择框的对应
    private Dictionary<TeamType, Transform> transformList = new Dictionary<TeamType, Transform>();
    /// <summary>
    /// Label of each group button, recoloured by SetChoiseBtn to mark the selected group.
    /// </summary>
    private Dictionary<TeamType, Text> textList = new Dictionary<TeamType, Text>();

    /// <summary>
    /// Key is the slot number 1..6. SetTeamGroupInfo pairs the n-th value it enumerates with
    /// TeamNum n, so keys are added in order 1..6 and never removed.
    /// </summary>
    private Dictionary<int, TeamWorkTeamCell> teamDic = new Dictionary<int, TeamWorkTeamCell>();

    /// <summary>
    /// Created once in StartEx; the null check there stops a second StartEx from stacking another
    /// timer.
    /// </summary>
    private NKTimer teamWorkRef = null;

    /// <summary>
    /// Numeric values are used directly: FirstGroup..FifthGrop are 1..5, the ids passed to
    /// GetTeamInfoByGroupId and SendTeamWorkMgrMember.
    /// </summary>
    private enum TeamType
    {
        NoneGroup = 0,
        FirstGroup,
        SecondGrop,
        ThirdGrop,
        FourthGrop,
        FifthGrop,
    }

    /// <summary>
    /// Every Find path must exist in the prefab. A missing child makes Find return null, and the
    /// following GetComponent or Find call then throws.
    /// </summary>
    void Awake()
    {
        _coinPoint = this.transform.Find("CoinPoint");
        PanelTop = transform.Find("PanelTop");

        BtnTarget = PanelTop.Find("BtnTarget").GetComponent<Button>();
        TeamTitle = BtnTarget.transform.Find("title").GetComponent<Text>();
        TeamChose = BtnTarget.transform.Find("chose").GetComponent<Text>();

        BtnRecruit = PanelTop.Find("BtnRecruit").GetComponent<Button>();
        BtnAdminister = PanelTop.Find("BtnAdminister").GetComponent<Button>();
        BtnInvite = PanelTop.Find("BtnInvite").GetComponent<Button>();

        PanelLeft = transform.Find("PanelLeft");

        Btn1 = PanelLeft.Find("Btn1").GetComponent<Button>();
        Btn2 = PanelLeft.Find("Btn2").GetComponent<Button>();
        Btn3 = PanelLeft.Find("Btn3").GetComponent<Button>();
        Btn4 = PanelLeft.Find("Btn4").GetComponent<Button>();
        Btn5 = PanelLeft.Find("Btn5").GetComponent<Button>();

        Transform ImgChose1 = Btn1.transform.Find("ImgChose1");
        Transform ImgChose2 = Btn2.transform.Find("ImgChose2");
        Transform ImgChose3 = Btn3.transform.Find("ImgChose3");
        Transform ImgChose4 = Btn4.transform.Find("ImgChose4");
        Transform ImgChose5 = Btn5.transform.Find("ImgChose5");

        transformList.Clear();
        transformList.Add(TeamType.FirstGroup, ImgChose1);
        transformList.Add(TeamType.SecondGrop, ImgChose2);
        transformList.Add(TeamType.ThirdGrop, ImgChose3);
        transformList.Add(TeamType.FourthGrop, ImgChose4);
        transformList.Add(TeamType.FifthGrop, ImgChose5);

        Text txt1 = Btn1.transform.Find("Text").GetComponent<Text>();
        Text txt2 = Btn2.transform.Find("Text").GetComponent<Text>();
        Text txt3 = Btn3.transform.Find("Text").GetComponent<Text>();
        Text txt4 = Btn4.transform.Find("Text").GetComponent<Text>();
        Text txt5 = Btn5.transform.Find("Text").GetComponent<Text>();

        textList.Clear();
        textList.Add(TeamType.FirstGroup, txt1);
        textList.Add(TeamType.SecondGrop, txt2);
        textList.Add(TeamType.ThirdGrop, txt3);
        textList.Add(TeamType.FourthGrop, txt4);
        textList.Add(TeamType.FifthGrop, txt5);

        PanelMiddle = transform.Find("PanelMiddle");

        Content = PanelMiddle.Find("Content");

        PanelTeam = PanelMiddle.Find("PanelTeam");
        // Kept hidden because it only serves as the template that the loop below clones.
        PanelTeam.gameObject.SetActive(false);

        PanelBottom = transform.Find("PanelBottom");

        BtnExit = PanelBottom.Find("BtnExit").GetComponent<Button>();
        BtnLeave = PanelBottom.Find("BtnLeave").GetComponent<Button>();
        BtnDissolve = PanelBottom.Find("BtnDissolve").GetComponent<Button>();
        BtnMove = PanelBottom.Find("BtnMove").GetComponent<Button>();

        BtnPrepare = PanelBottom.Find("BtnPrepare").GetComponent<Button>();
        BtnSummon = PanelBottom.Find("BtnSummon").GetComponent<Button>();
        BtnCancel = PanelBottom.Find("BtnCancel").GetComponent<Button>();
        BtnApply = transform.Find("Main/BtnApply").GetComponent<Button>();

        PanelOther = transform.Find("PanelOther");
        PanelApplyList = PanelOther.Find("PanelApplyList");
        PanelAdminister = PanelOther.Find("PanelAdminister");
        PanelMatch = PanelOther.Find("PanelMatch");
        PanelSetting = PanelOther.Find("PanelSetting");
        PanelRecruit = PanelOther.Find("PanelRecruit");
        PanelInvite = PanelOther.Find("PanelInvite");
        // Starts with every overlay hidden and CurrPanelType set to None.
        SetOtherPanelActive(OtherPanelType.None);

        // t runs 1..6: t - 1 indexes teamName, and t is both the teamDic key and the cell's
        // displayed title.
        for (var t = 1; t <= MaxTeamValue; t++)
        {
            GameObject obj = UnityEngine.Object.Instantiate(PanelTeam).gameObject;
            // SetParent keeps the world position by default, so local position and scale are reset
            // afterwards to sit the clone cleanly in Content.
            obj.transform.SetParent(Content);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.name = teamName[t - 1];
            obj.gameObject.SetActive(true);

            // Adds the cell component at runtime if the template lacks one, so every slot has a
            // cell to drive.
            TeamWorkTeamCell cell = obj.GetComponent<TeamWorkTeamCell>();
            if (cell == null)
            {
                cell = obj.AddComponent<TeamWorkTeamCell>();
            }
            teamDic.Add(t, cell);

            cell.SetTeamTitle(t);

            // Gives the cell a setter for MoveObj and a getter for move mode, which is how a cell
            // takes part in dragging without holding a reference to this view.
            cell.SetTargeObj(SetMoveObj, GetIsMoveTeam);
        }


    }

    public override void StartEx()
    {
        base.StartEx();

        // The callback runs when the spine finishes loading. Its back action leaves move mode,
        // hides all overlays and pops this view.
        UIUtility.AysnAddCoinSpine(_coinPoint, delegate(CoinSpine coinSpine)
        {
            spine = coinSpine;
            spine.SetMoneys(false, GameGlobal.GetLang("团队"), () =>
            {
                isMoveTeam = false;
                SetOtherPanelActive(OtherPanelType.None);
                UISystem.Pop(UIType.TeamWorkUIView, true);
            },
                string.Empty
                );
        });

        BtnTarget.onClick.AddListener(OnBtnTargetHandle);
        BtnRecruit.onClick.AddListener(OnBtnRecruitHandle);
        BtnAdminister.onClick.AddListener(OnBtnAdministerHandle);
        BtnInvite.onClick.AddListener(OnBtnInviteHandle);

        // Each group button selects its group on click. Its pointer-enter handler selects the
        // group only during a drag in move mode.
        Btn1.onClick.AddListener(() => { OnBtnHandle(TeamType.FirstGroup); });
        EventTriggerListener.Get(Btn1.gameObject).onEnter = OnBtn1Enter;
        Btn2.onClick.AddListener(() => { OnBtnHandle(TeamType.SecondGrop); });
        EventTriggerListener.Get(Btn2.gameObject).onEnter = OnBtn2Enter;
        Btn3.onClick.AddListener(() => { OnBtnHandle(TeamType.ThirdGrop); });
        EventTriggerListener.Get(Btn3.gameObject).onEnter = OnBtn3Enter;
        Btn4.onClick.AddListener(() => { OnBtnHandle(TeamType.FourthGrop); });
        EventTriggerListener.Get(Btn4.gameObject).onEnter = OnBtn4Enter;
        Btn5.onClick.AddListener(() => { OnBtnHandle(TeamType.FifthGrop); });
        EventTriggerListener.Get(Btn5.gameObject).onEnter = OnBtn5Enter;

        BtnExit.onClick.AddListener(OnBtnExitHandle);
        BtnLeave.onClick.AddListener(OnBtnLeaveHandle);
        BtnDissolve.onClick.AddListener(OnBtnDissolveHandle);
        BtnMove.onClick.AddListener(OnBtnMoveHandle);

        BtnPrepare.onClick.AddListener(OnBtnPrepareHandle);
        BtnSummon.onClick.AddListener(OnBtnSummonHandle);
        BtnCancel.onClick.AddListener(OnBtnCancelHandle);
        BtnApply.onClick.AddListener(OnBtnApplyHandle);

        // The timer fires every ten seconds into OnTeamWorkTimerCallback.
        if (teamWorkRef == null)
        {
            teamWorkRef = new NKTimer("teamWorkRef");
            teamWorkRef.Interval = TimeSpan.FromSeconds(10);
            teamWorkRef.Tick += new DispatcherTimerEventHandler(OnTeamWorkTimerCallback);
            teamWorkRef.Start();
        }

        // Subscriptions are tied to this gameObject; each event re-runs one refresh path (cells,
        // settings overlay, member move, target text, leader-dependent buttons).
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_TeamWorkViewRefresh, RefreshGroup);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_TeamWorkSetting, ShowSetting);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_TeamWorkMoveMember, MoveMember);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_TeamWorkTargetRefresh, TargetRefresh);

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_TeamWorkLeaderRefresh, RefreshLeader);    
    }

    public override void PreExit()
    {
        base.PreExit();
        if (spine != null)
        {
            spine.ResetPlay();
        }
    }

    /// <summary>
    /// Order matters. Top buttons depend on the leader/administrator role, bottom buttons keep the
    /// current isMoveTeam, then the cells and the target text are refreshed.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        SetTopBtnActive();
        SetBottomBtnActive(isMoveTeam);
        SetTeamGroupInfo(false);

        RefreshTeamWorkTargetText();
    }

    /// <summary>
    /// 设置顶部按钮的显示
    /// </summary>
    private void SetTopBtnActive()
    {
        //是否是队长
        bool isLeader = TeamWorkManager.IsTeamWorkLeader();
        bool isAdminister = TeamWorkManager.IsTeamWorkAdministerByRoleId(GameGlobal.Data.roleData.RoleID);//是否是管理员

        // Only the leader can change the target; the leader or an administrator sees recruit,
        // administer and apply.
        BtnTarget.gameObject.SetActive(isLeader);
        BtnRecruit.gameObject.SetActive(isLeader || isAdminister);
        BtnAdminister.gameObject.SetActive(isLeader || isAdminister);
        BtnApply.gameObject.SetActive(isLeader || isAdminister);
    }

    #region 队伍信息的定期刷新
    /// <summary>
    /// 队伍信息刷新回调
    /// </summary>
    /// <param name="o"></param>
    /// <param name="s"></param>
    private void OnTeamWorkTimerCallback(object o, EventArgs s)
    {
        if (TeamWorkManager.IsHaveTeamWork())
        {

        }
    }
    #endregion

    #region 消息接收
    /// <summary>
    /// 队伍刷新
    /// </summary>
    /// <param name="e"></param>
    /// <param name="T"></param>
    public void RefreshGroup(LogicEventType e, params object[] T)
    {
        SetTeamGroupInfo(false);
    }

    /// <summary>
    /// 设置面板
    /// </summary>
    /// <param name="e"></param>
    /// <param name="T"></param>
    public void ShowSetting(LogicEventType e, params object[] T)
    {
        SetOtherPanelActive(OtherPanelType.SettingPanel);
    }

    /// <summary>
    /// 移动队员
    /// </summary>
    /// <param name="e"></param>
    /// <param name="T"></param>
    public void MoveMember(LogicEventType e, params object[] T)
    {
        // Payload layout: [0] the drop target's group tag, [1] its object name, [2] and [3] ids
        // passed through, [4] old group, [5] old position. Each cast throws if the sender uses
        // other types.
        string group = (string)T[0];//组名
        string member = (string)T[1];//员名
        int playID = (int)T[2];
        int roleID = (int)T[3];

        int oldGroup = (int)T[4];
        int oldPos = (int)T[5];

        bool isRead = false;
        // The drop counts only if the target name is a known team or member object name. For
        // example, a tag containing "member" with name "MemberThree" sets isRead; an unknown name
        // returns without sending anything.
        if (group.Contains("grouop"))
        {
            for (int w = 0; w < teamName.Length; w++)
            {
                if (member == teamName[w])
                {
                    isRead = true;
                    break;
                }
            }
        }
        else if (group.Contains("member"))
        {
            for (int q = 0; q < memberName.Length; q++)
            {
                if (member == memberName[q])
                {
                    isRead = true;
                    break;
                }
            }
        }

        if (!isRead)
        {
            return;
        }

        //转换
        int currIndex = (int)currGroupIndex;

        TeamWorkManager.SendTeamWorkMgrMember(playID, roleID, currIndex, oldGroup, oldPos);
    }

    /// <summary>
    /// 组目标刷新
    /// </summary>
    /// <param name="e"></param>
    /// <param name="T"></param>
    private void TargetRefresh(LogicEventType e, params object[] T)
    {
        RefreshTeamWorkTargetText();
    }

    private void RefreshLeader(LogicEventType e, params object[] T)
    {
        SetTopBtnActive();
        SetBottomBtnActive(isMoveTeam);
    }
    #endregion

    //设置当前选择的组的信息
    private void SetTeamGroupInfo(bool isClick = false)
    {
        // Trace: p counts 1..6 over the cells. Cell p gets the team with TeamNum p, or null when
        // the group has none in that slot, so an empty group clears every cell.
        currGroupList = TeamWorkManager.GetTeamInfoByGroupId((int)currGroupIndex);

        int p = 0;
        foreach (var item in teamDic.Values)
        {
            p++;
            TeamworkTeamData teamData = null;
            foreach (var groupTeamData in currGroupList)
            {
                if (groupTeamData.TeamNum == p)
                {
                    teamData = groupTeamData;
                    break;
                }
            }
            item.SetInfo(teamData);
        }

        // Re-highlights the selected group button after the cells are filled.
        SetChoiseBtn(currGroupIndex);
    }

    public void SetMoveObj(GameObject obj)
    {
        this.MoveObj = obj;
    }

    public GameObject GetMoveObj()
    {
        return this.MoveObj;
    }

    public bool GetIsMoveTeam()
    {
        return isMoveTeam;
    }

    private void OnBtnTargetHandle()
    {
        SetOtherPanelActive(OtherPanelType.MatchPanel);
    }

    private void OnBtnRecruitHandle()
    {
        SetOtherPanelActive(OtherPanelType.RecruitPanel);
    }

    /// <summary>
    /// 刷新组目标
    /// </summary>
    public void RefreshTeamWorkTargetText()
    {
        // Copies the team list's match type into the current team data before reading. If there is
        // no team-work data or no matching config row, it returns early and the previous text
        // stays.
        GameGlobal.Data.CurrentTeamData.MatchType = TeamManager.TeamListMatchType;
        TeamworkData curData = TeamWorkManager.GetTeamWorkInfo();
        if (curData == null) return;

        TeamButtonData teamButtonData = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByTypeId(curData.TeamWorkTarget);
        if (teamButtonData == null) return;

        int memberNumMin = curData.MinLimitLevel;
        int memberNumMax = curData.MaxLimitLevel;

        // Shows the target name and the MinLimitLevel-MaxLimitLevel range, for example "<name>
        // <level label>：30-50".
        this.TeamChose.text = string.Format("{0} {1}：{2}-{3}", GameGlobal.GetLang(teamButtonData.Name), GameGlobal.GetLang("等级"), memberNumMin, memberNumMax);
    }

    private void OnBtnAdministerHandle()
    {
        SetOtherPanelActive(OtherPanelType.AdministerPanel);
    }

    private void OnBtnInviteHandle()
    {
        SetOtherPanelActive(OtherPanelType.InvitePanel);
    }

    /// <summary>
    /// 切换组
    /// </summary>
    /// <param name="type"></param>
    private void OnBtnHandle(TeamType type = TeamType.NoneGroup)
    {
        // Stores the chosen group and refreshes the cells and highlight from TeamWorkManager.
        currGroupIndex = type;
        SetTeamGroupInfo();//刷新显示
    }

    /// <summary>
    /// 设置组的选择框
    /// </summary>
    /// <param name="type"></param>
    private void SetChoiseBtn(TeamType type)
    {
        // Only the selected group's highlight image is active. Its label turns white, and the
        // others use a light blue (0.55, 0.67, 0.94).
        foreach (TeamType item in transformList.Keys)
        {
            bool isShow = false;
            if (item == type)
            {
                isShow = true;
            }
            transformList[item].gameObject.SetActive(isShow);
        }

        foreach (var item in textList.Keys)
        {
            Color color = new Color(0.55f, 0.67f, 0.94f);
            if (item == type)
            {
                color = Color.white;
            }
            textList[item].color = color;
        }
    }

    /// <summary>
    /// Switches group on hover only while dragging in move mode, so a member dragged over this
    /// button retargets the drop to this group.
    /// </summary>
    private void OnBtn1Enter(GameObject obj)
    {
        if (!isMoveTeam || MoveObj == null) return;
        OnBtnHandle(TeamType.FirstGroup);
    }

    private void OnBtn2Enter(GameObject obj)
    {
        if (!isMoveTeam || MoveObj == null) return;
        OnBtnHandle(TeamType.SecondGrop);
    }

    private void OnBtn3Enter(GameObject obj)
    {
        if (!isMoveTeam || MoveObj == null) return;
        OnBtnHandle(TeamType.ThirdGrop);
    }

    private void OnBtn4Enter(GameObject obj)
    {
        if (!isMoveTeam || MoveObj == null) return;
        OnBtnHandle(TeamType.FourthGrop);
    }

    private void OnBtn5Enter(GameObject obj)
    {
        if (!isMoveTeam || MoveObj == null) return;
        OnBtnHandle(TeamType.FifthGrop);
    }

    /// <summary>
    /// Leaves move mode, restoring the normal bottom buttons.
    /// </summary>
    private void OnBtnExitHandle()
    {
        SetBottomBtnActive(false);
    }

    private void OnBtnLeaveHandle()
    {
        //离开
        TeamWorkManager.SendTeamWorkQuit();
    }

    private void OnBtnDissolveHandle()
    {
        //解散
        TeamWorkManager.SendTeamWorkDestroy();
    }

    /// <summary>
    /// Enters move mode, then raises the member canvas so dragged members render relative to this
    /// view's sorting order.
    /// </summary>
    private void OnBtnMoveHandle()
    {
        //移动
        SetBottomBtnActive(true);
        SetTeamWorkCanvas();
    }

    private void OnBtnPrepareHandle()
    {
        //发送ready
        TeamWorkManager.SendTeamWorkReadyConfirm(2);
    }

    private void OnBtnSummonHandle()
    {
        //发送召唤
        TeamWorkManager.SendTeamWorkFollow(GameGlobal.Data.roleData.RoleID, 1);
    }

    private void OnBtnCancelHandle()
    {
        //取消召唤
        TeamWorkManager.SendTeamWorkFollow(GameGlobal.Data.roleData.RoleID, 0);
    }

    /// <summary>
    /// Sets every overlay from one value, so showing one overlay always hides the others.
    /// </summary>
    private void SetOtherPanelActive(OtherPanelType currType)
    {
        CurrPanelType = currType;
        PanelOther.gameObject.SetActive(CurrPanelType != OtherPanelType.None);
        PanelApplyList.gameObject.SetActive(CurrPanelType == OtherPanelType.ApplyPanel);
        PanelAdminister.gameObject.SetActive(CurrPanelType == OtherPanelType.AdministerPanel);
        PanelMatch.gameObject.SetActive(CurrPanelType == OtherPanelType.MatchPanel);
        PanelSetting.gameObject.SetActive(CurrPanelType == OtherPanelType.SettingPanel);
        PanelRecruit.gameObject.SetActive(CurrPanelType == OtherPanelType.RecruitPanel);
        PanelInvite.gameObject.SetActive(CurrPanelType == OtherPanelType.InvitePanel);
    }

    private void OnBtnApplyHandle()
    {
        SetOtherPanelActive(OtherPanelType.ApplyPanel);
    }

    /// <summary>
    /// 设置下面的按钮
    /// </summary>
    /// <param name="isBool"></param>
    private void SetBottomBtnActive(bool isBool = false)
    {
        // Move mode shows only Exit. Normal mode shows Leave, Dissolve and Move, plus Prepare,
        // Summon and Cancel for the leader only.
        isMoveTeam = isBool;
        BtnExit.gameObject.SetActive(isMoveTeam);
        BtnLeave.gameObject.SetActive(!isMoveTeam);
        BtnDissolve.gameObject.SetActive(!isMoveTeam);
        BtnMove.gameObject.SetActive(!isMoveTeam);

        BtnPrepare.gameObject.SetActive(!isMoveTeam && TeamWorkManager.IsTeamWorkLeader());
        BtnSummon.gameObject.SetActive(!isMoveTeam && TeamWorkManager.IsTeamWorkLeader());
        BtnCancel.gameObject.SetActive(!isMoveTeam && TeamWorkManager.IsTeamWorkLeader());
    }

    /// <summary>
    /// 设置拖动时的画布
    /// </summary>
    private void SetTeamWorkCanvas()
    {
        // Uses this view's Canvas sortingOrder, or 0 if the view has no Canvas, as the base order
        // handed to TeamWorkManager.SetMemberCanvas.
        int sortIndex = 0;
        Canvas c = transform.GetComponent<Canvas>();
        if (c)
        {
            sortIndex = c.sortingOrder;
        }

        TeamWorkManager.SetMemberCanvas(sortIndex);
    }
}
