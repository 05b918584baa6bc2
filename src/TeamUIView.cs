/*
 * Shows the team window with three panels, the own team, a searchable team list and the
 * join-application list, switched by TeamPanelToogle. On entry, mode 1 or 3 in UItype.Data picks
 * the starting panel and the value is then cleared. Clicking another member opens a button column
 * (Btns), built once the requested role data arrives through the subscribed event; its actions
 * send TeamCmds through TeamManager, and a press outside it hides it. The list tab fills a
 * two-level toggle from config, asks the server for teams of the selected type, and builds cells
 * when RESPONSE_SEARCH_TEAM arrives. Static fields let other code reach the live instance and its
 * panels.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UIFramework;
using TeldeRia.Util;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common.EvnetSystem;

public class TeamUIView : BaseView {

    public enum ViewType
    {
        None,
        Team,
        TeamList,
        ApplyList
    };
    /// <summary>
    /// Set in Awake, so it refers to the most recently woken instance.
    /// </summary>
    public static TeamUIView shared;
    List<TeamUIViewCell> applyCellList = new List<TeamUIViewCell>();
    public static Transform Team;
    public static Transform TeamList;
    public static Transform ApplyList;
    public static Transform Btns;
    public static Transform TeamInfoTipIcon;
    private Transform _coinPoint;
    public Button Btn_Close;
    /// <summary>
    /// Horizontal step that ChangeBtnsPos uses to place the button column beside a member cell.
    /// </summary>
    public const int SPACE = 182;

    /// <summary>
    /// Assigned asynchronously in StartEx; every use checks it for null.
    /// </summary>
    CoinSpine spine;

    Button Btn_Apply;
    Button btn_ViewCloseButton;
    /// <summary>
    /// Last role data received through the subscription; the send-message, view-info and add-friend
    /// buttons read it.
    /// </summary>
    StreamRoleDataToClient OtherRoleInfo;
    ViewType type;
    public ViewType Type { get { return type; } set { type = value; } }
    private TeamUIContext teamUIContext;

    List<TeamUIViewCell> teamCellList = new List<TeamUIViewCell>();
    /// <summary>
    /// Static so the selection survives between entries; OnEnter deselects it.
    /// </summary>
    public static TeamUIViewCell selectedTeamCell;
    TeamUIViewCell selectedApplyCell;
    private VerticalLayoutGroup btns_group;

    #region UI
    void Awake()
    {
        shared         = this;
        // When the requested role data arrives, the button column is rebuilt for the selected
        // member cell.
        MonoEventManager.Subscribe<StreamRoleDataToClient>(gameObject, "OnSetBackAddCellBtns", "ctlBtn", SetBackAddCellBtns);
        Team           = transform.Find("Team");
        TeamList       = transform.Find("TeamList");
        ApplyList      = transform.Find("ApplyList");
        Btn_Close      = transform.Find("ApplyList/Btn_Close").GetComponent<Button>();
        Btn_Close.onClick.AddListener(OnClick_Btn_Close);
        Btns = transform.Find("Btns");

        btn_ViewCloseButton = transform.Find("Main/CloseButton").GetComponent<Button>();
        btn_ViewCloseButton.gameObject.SetActive(false);

        Button btnViewClose = transform.Find("TeamList/TeamListClose").GetComponent<Button>();
        btnViewClose.onClick.AddListener(()=> {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.TeamUIView, true);
        });
        Btn_Apply = transform.Find("Main/Btn_Apply").GetComponent<Button>();
        Btn_Apply.onClick.AddListener(ToggleValueChanged2);

        TeamInfoTipIcon = transform.Find("Main/Btn_Apply/ActivityTipIcon");

        _coinPoint = transform.Find("CoinPoint");
        ShowBtns(false);

        // TeamListAwake also sends the first team-list request.
        TeamAwake();
        TeamListAwake();
        ApplyAwake();

        // The tip icon shows only when tip 7001 is active and the player is leader; the side box
        // red point follows the tip state alone.
        GameActivityTipsManager.RegActivityTipItem(7001, (s, e) => {
            if (TeamInfoTipIcon != null)
            {
                TeamInfoTipIcon.gameObject.SetActive(e.IsActive && TeamManager.MyIsLeader());
                MainUI_SideBox.shared.showTeamRedPoint(e.IsActive);
            }
        }, false, false);
    }

    public override void PreExit()
    {
        base.PreExit();
        // spine is assigned asynchronously in StartEx, so it may still be null if the coin spine
        // has not finished loading before exit.
        if (spine != null)
            spine.ResetPlay();
    }

    public override void StartEx()
    {
        base.StartEx();
        // If the list panel was chosen before the spine loaded, it is hidden here by scaling to
        // zero, as TeamPanelToogle does.
        UIUtility.AysnAddCoinSpine(_coinPoint, (CoinSpine coinSpine) =>
        {
            this.spine = coinSpine;
            this.spine.SetMoneys(false, GameGlobal.GetLang("队伍"), () =>
            {
                UISystem.Pop(UIType.TeamUIView, true);
            }, string.Empty);
            if (type == ViewType.TeamList && spine != null)
                this.spine.transform.localScale = Vector3.zero;
        });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        if (null != spine)
            spine.Play();

        this.teamUIContext = context as TeamUIContext;
        ShowBtns(false);
        // Leftover selections from the last visit are cleared before the panel is chosen.
        if (selectedApplyCell != null)
        {
            selectedApplyCell.IsSelected = false;
        }

        if (selectedTeamCell != null)
        {
            selectedTeamCell.IsSelected = false;
        }

        if (UItype.Data != null)
        {
            // Mode 1 sends a create command when there is no team, otherwise shows the team. Mode
            // 3 shows the list without a team, applications for a leader with pending ones,
            // otherwise notifies role data and shows the team.
            switch ((int)UItype.Data)
            {
                case 1:
                {
                    if (GameGlobal.Data.CurrentTeamData == null)
                    {
                        TeamManager.SendCMD(TeamCmds.Create,0, teamUIContext.teamType);
                    }
                    else
                    {
                        TeamPanelToogle(ViewType.Team);
                    }
                    break;
                }
                case 3:
                {
                    if (GameGlobal.Data.CurrentTeamData == null)
                    {
                        TeamPanelToogle(ViewType.TeamList);
                    }
                    else if (TeamManager.newApplyList.Count > 0 && TeamManager.MyIsLeader())
                    {
                        TeamPanelToogle(ViewType.ApplyList);
                    }
                    else
                    {
                        GameNetworkManager.SpriteNotifyTeamRoleData();
                        TeamPanelToogle(ViewType.Team);
                    }
                    break;
                }
                default :
                {
                    break;
                }
            }
            // Clearing the mode stops a later entry without new data from switching panels again.
            UItype.Data = null;
        }
        // The list part reads teamUIContext, so it has to run after the cast above.
        TeamOnEnter();
        TeamListOnEnter();
        ApplyOnEnter();

        GameNetworkManager.GetProcessRealityData(ProcessRealitypeEnum.TeamNotice);
    }

    public override void OnExit(BaseContext context)
    {
        NKRolesSpore.Instance.OnSetLeaderModelBack(false);
        base.OnExit(context);
        teamUIContext = null;
    }

    void OnClick_Btn_Close()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        TeamPanelToogle(ViewType.Team);
    }

    void ToggleValueChanged1(bool v)
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        if (v)
            TeamPanelToogle(ViewType.Team);
    }

    void ToggleValueChanged2()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        TeamPanelToogle(ViewType.ApplyList);
    }

    public void ShowBtns(bool b)
    {
        // The column is always hidden here; false also destroys its buttons, while true only plays
        // the sound and AddCellBtns shows it when it finishes.
        Btns.gameObject.SetActive(false);
        if (!b)
            Btns.DestroyChildren();
        else
            GlobalMethod.PlayUISound("ui_5", "ui");
    }

    public void TeamPanelToogle(ViewType viewType)
    {
        // The close button is hidden only on the list panel.
        btn_ViewCloseButton.gameObject.SetActive(viewType != ViewType.TeamList);
        // Changing panel discards an open button column.
        if (Type != viewType) ShowBtns(false);
        Type = viewType;
        switch (viewType)
        {
            #region Team
            case ViewType.Team:
                if (null != spine)
                    spine.transform.localScale = Vector3.one;
                Team.gameObject.SetActive(true);
                TeamList.gameObject.SetActive(false);
                ApplyList.gameObject.SetActive(false);
                Btn_Apply.gameObject.SetActive(TeamManager.MyIsLeader());
                TeamRefresh();
            break;
            #endregion

            #region TeamList
            case ViewType.TeamList:
                if (null != spine)
                    spine.transform.localScale = Vector3.zero;
                TeamList.gameObject.SetActive(true);
                Team.gameObject.SetActive(false);
                ApplyList.gameObject.SetActive(false);
                Btn_Apply.gameObject.SetActive(false);
            break;
            #endregion

            #region ApplyList
            // Opening applications sends the server the role ids of all pending applicants.
            case ViewType.ApplyList:
                if (null != spine)
                    spine.transform.localScale = Vector3.one;
                ApplyList.gameObject.SetActive(true);
                Team.gameObject.SetActive(false);
                TeamList.gameObject.SetActive(false);
                Btn_Apply.gameObject.SetActive(TeamManager.MyIsLeader());

                //申请刷新
                RefreshRequestTeam data = new RefreshRequestTeam();
                data.RoleID = GameGlobal.Data.RoleID;
                data.RequestList = new List<int>();
                foreach (var item in TeamManager.newApplyList)
                {
                    data.RequestList.Add(item.RoleID);
                }
                GameNetworkManager.RefreshTeamApplyList(data);
            break;
            #endregion

            default : break;
        }
    }

    public void SetBackAddCellBtns(StreamRoleDataToClient streamRoleData)
    {
        OtherRoleInfo = streamRoleData;
        if (selectedTeamCell != null)
        {
            AddCellBtns(selectedTeamCell.Type, selectedTeamCell);
        }
    }

    public void AddCellBtns(TeamUIViewCell.ViewType type, TeamUIViewCell cellInfo)
    {
        Transform btnCell = transform.Find("Btns");
        if (btnCell != null)
        {
            // Old buttons are removed first so repeated role-data events do not stack buttons.
            UIUtility.DestroyAllChild(btnCell);
        }

        if (btns_group == null)
        {
            btns_group = Btns.GetComponent<VerticalLayoutGroup>();
        }

        // Application cells use wider spacing than member cells.
        if (type == TeamUIViewCell.ViewType.Apply)
        {
            btns_group.spacing = 40f;
        }
        else
        {
            btns_group.spacing = 10f;
        }

        // Members who are not leader lose promote, summon and kick; a leader loses
        // apply-for-leader, which also needs the target to be leader. So apply-for-leader shows
        // only to a member viewing the leader.
        foreach (var item in GetBtnNames(type))
        {
            if (cellInfo.Node != null && (!TeamManager.MyIsLeader()))
            {
                if (item == "升为队长" || item == "召唤跟随" || item == "请离队伍")
                    continue;
            }
            else if (cellInfo.Node != null && TeamManager.MyIsLeader())
            {
                if (item == "申请队长")
                    continue;
            }
            if (cellInfo.Node != null && (!TeamManager.IsLeader(cellInfo.Node.OtherRoleID)))
            {
                if (item == "申请队长")
                    continue;
            }
            //第一步：添加btn按钮  ，二：事件
            Transform BtnCell = transform.Find("BtnCell");
            if (BtnCell == null)
                return;

            GameObject go = GameObject.Instantiate(BtnCell.gameObject);
            if (go == null)
                return;

            go.SetActive(true);
            // The object name keeps the untranslated key, so OnClickApplyBtnCell's switch matches
            // whatever the display language.
            go.name = item;
            go.transform.SetParent(transform.Find("Btns").gameObject.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(item);
            go.GetComponent<Button>().onClick.AddListener(() =>{ OnClickApplyBtnCell (go,cellInfo); });
        }

        transform.Find("Btns").gameObject.SetActive(true);
    }

    void OnClickApplyBtnCell(GameObject go,TeamUIViewCell cellInfo)
    {
        // Dispatches on the untranslated key stored in the button's name.
        switch (go.name)
        {
            case "同意" :
                // The applicant is removed locally and the page redrawn before the command is
                // sent.
                TeamManager.newApplyList.Remove(cellInfo.MemberData);
                Destroy(cellInfo.gameObject);
                ApplyRefresh();
                TeamManager.SendCMD(TeamCmds.AgreeApply, cellInfo.Node.OtherRoleID, 0);
                break;
            case "拒绝" :
                TeamManager.newApplyList.Remove(cellInfo.MemberData);
                Destroy(cellInfo.gameObject);
                ApplyRefresh();
                TeamManager.SendCMD(TeamCmds.Refuse, cellInfo.Node.OtherRoleID, 0);
                break;
            case "发送消息" :
                {
                    if (OtherRoleInfo == null)
                        return;

                    // Role ids below 10000000 get the refusal hint instead of the friend screen.
                    if (OtherRoleInfo.olineData.RoleID < 10000000)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("对方拒绝接受陌生人信息！"));
                        return;
                    }
                    //是否是好友
                    FriendView.Par par;
                    // IsFrend 0 opens the friend tab for the role; any other value opens the
                    // recent tab with chat data for that role.
                    if (OtherRoleInfo.olineData.IsFrend == 0)
                    {
                        par = new FriendView.Par();
                        par.tabType = FriendView.FriendTabEnum.FriendTab;
                        par.friendPageEnum = FriendView.MainFriendPageEnum.Friend;
                        par.friendRoleID = OtherRoleInfo.olineData.RoleID;
                        UISystem.Push(new FriendContext(par));
                    }
                    else
                    {
                        par = new FriendView.Par();
                        par.tabType = FriendView.FriendTabEnum.FriendTab;
                        par.friendPageEnum = FriendView.MainFriendPageEnum.Lately;
                        par.friendRoleID = OtherRoleInfo.olineData.RoleID;
                        //聊天好友
                        var data = new FriendChatRoleData();
                        data.ID = OtherRoleInfo.olineData.RoleID;
                        data.Name = OtherRoleInfo.olineData.Name;
                        data.Level = OtherRoleInfo.olineData.Level;
                        data.Occupation = OtherRoleInfo.olineData.Occupation;
                        data.RoleSex = OtherRoleInfo.olineData.RoleSex;
                        par.ChatData = data;
                        UISystem.Push(new FriendContext(par));
                    }
                }
                break;
            case "查看信息" :
                {
                    GameNetworkManager.Request_OtherRoleInfoImport(OtherRoleInfo.olineData.RoleID, 0);
                }
                break;
            case "加为好友" :
                {
                    if (OtherRoleInfo == null)
                        return;

                    //是否是好友
                    if (OtherRoleInfo.olineData.IsFrend == 0)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("已经是好友"));
                    }
                    else
                    {
                        GameNetworkManager.ModifyFriend(OtherRoleInfo.olineData.RoleID, OtherRoleInfo.olineData.Name, FriendType.Friend);
                    }
                }
                break;
            case "升为队长" :
                TeamManager.SendCMD(TeamCmds.AppointLeader, cellInfo.Node.OtherRoleID, 0);
                // Promoting someone clears the local application list and redraws it.
                TeamManager.newApplyList.Clear();
                if (shared != null)
                {
                    shared.ApplyRefresh();
                }
                break;
            case "召唤跟随" :
                TeamManager.CallMemberFollow(cellInfo.Node.OtherRoleID, 1);
                break;
            case "申请队长" :
                TeamManager.SendCMD(TeamCmds.ApplyLeader, cellInfo.Node.OtherRoleID, 0);
                break;
            case "请离队伍" :
                TeamManager.SendCMD(TeamCmds.Remove, cellInfo.Node.OtherRoleID, 0);
                // The member cell is deselected and detached locally after the kick command.
                cellInfo.IsSelected = false;
                cellInfo.Node = null;
                break;
            case "离开队伍" :
            {
                TeamManager.TryQuitTeam();
             }
            break;

            default : break;
        }

        GlobalMethod.PlayUISound("ui_14", "ui");

        // The column closes after any action.
        ShowBtns(false);
    }

    public void ChangeBtnsPos(int index, TeamUIViewCell.ViewType type)
    {
        // Apply cells: SPACE * (index - 2), so index 0 gives -364. Member cells: index 4 gives
        // SPACE, others SPACE * (index - 1), so index 0 gives -182 and 3 gives 364.
        int height = 0;
        if (type == TeamUIViewCell.ViewType.Apply)
        {
            height = SPACE * (index - 2);
        }
        else
        {
            height = (index == 4) ? SPACE : (SPACE * (index - 1));
        }

        Btns.gameObject.transform.localPosition = new Vector3(height, 0, -500);
    }

    public static string[] GetBtnNames(TeamUIViewCell.ViewType type = TeamUIViewCell.ViewType.Team)
    {
        // Array order sets button order; unknown types yield null.
        switch (type)
        {
        case TeamUIViewCell.ViewType.Team :
            return new string[]{ "发送消息", "查看信息", "加为好友", "升为队长", "召唤跟随", "请离队伍" ,"申请队长"};
        case TeamUIViewCell.ViewType.Apply :
            return new string[]{ "同意", "拒绝" };
            
            default :
                return null;
        }
    }

    public void ShowRedHint(bool b)
    {
        GameActivityTipsManager.OnChangeItemCountValue(7001, b ? 1 : 0);
    }

    protected override void OnDestroy()
    { 
        base.OnDestroy();
        NKRolesSpore.Instance.OnSetLeaderModelBack(false);
    }

    #region 关于Btns按钮关闭
    private void Update()
    {
        // A touch that begins, or a mouse press without touches, outside the column's rectangle
        // hides it; presses inside leave it open.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(Btns.GetComponent<RectTransform>(), Input.mousePosition, GameGlobal.UICamera))
                    return;
                ShowBtns(false);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(Btns.GetComponent<RectTransform>(), Input.mousePosition, GameGlobal.UICamera))
                return;
            ShowBtns(false);
        }
    }
    #endregion

    #endregion

    #region ApplyList
    Transform ApplySoundToggle;
    void OnValueChangeApplySound(bool b, Transform toggle)
    {
        // Stores the shake setting and shows the toggle's IsSelect marker to match.
        TeamManager.IsApplyTeamShake = b;
        var go = toggle.Find("IsSelect").gameObject;
        go.SetActive(b);
    }
    Transform applyCellParent;
    GameObject applyNull;
    GameObject applyCell;
    Button applyNextPageBtn;
    Button applyPreviousPageBtn;
    void ApplyAwake()
    {
        Transform applyTargeText = ApplyList.transform.Find("Image/Text");
        applyTargeText.GetComponent<Text>().text = GameGlobal.GetLang("组队申请");
        ApplySoundToggle = ApplyList.transform.Find("ApplySoundToggle");
        Transform applyTargeText2 = ApplySoundToggle.transform.Find("Text");
        applyTargeText2.GetComponent<Text>().text = GameGlobal.GetLang("有玩家申请入队时震动提示");
        ApplySoundToggle.GetComponent<Toggle>().onValueChanged.AddListener((bool b) => { OnValueChangeApplySound(b, ApplySoundToggle); });
        if (TeamManager.IsApplyTeamShake)
            ApplySoundToggle.GetComponent<Toggle>().isOn = true;
        applyCellParent = ApplyList.transform.Find("MemberList");
        applyNull = ApplyList.transform.Find("Null").gameObject;
        applyNull.transform.GetComponent<Text>().text = GameGlobal.GetLang("暂时无人申请");
        // The same Cell template is also used for member cells in TeamRefresh.
        applyCell = transform.Find("Cell").gameObject;

        //一键同意btn
        btn_onekey_agree = ApplyList.transform.Find("btn_OneKey_agreee").GetComponent<Button>();
        btn_onekey_agree.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("一键同意");
        // Acts only with a team; the local list is cleared before the agree-all command is sent.
        btn_onekey_agree.onClick.AddListener(()=> {

            GlobalMethod.PlayUISound("ui_13", "ui");
            TeamData team = GameGlobal.Data.CurrentTeamData;
            if (team != null)
            {
                TeamManager.newApplyList.Clear();
                UIUtility.DestroyAllChild(applyCellParent);
                ApplyRefresh();
                TeamManager.SendCMD(TeamCmds.AgreeAllApply, 0, 0);
            }
        });

        //清空列表btn
        ApplyList.transform.Find("BtnClear/Text").GetComponent<Text>().text = GameGlobal.GetLang("清空列表");
        // Clearing is local only: no command is sent, and the red tip is turned off.
        ApplyList.transform.Find("BtnClear").GetComponent<Button>().onClick.AddListener(() => {
            GlobalMethod.PlayUISound("ui_13", "ui");
            UIUtility.DestroyAllChild(applyCellParent);
            applyCellList.Clear();
            TeamManager.newApplyList.Clear();
            ShowRedHint(false);
            ShowBtns(false);
            ApplyRefreshBtnState();
        });

        applyNextPageBtn = ApplyList.transform.Find("NextPageBtn").GetComponent<Button>();
        applyNextPageBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("下一页");
        applyNextPageBtn.onClick.AddListener(ApplyNextPageBtnClick);
        applyPreviousPageBtn = ApplyList.transform.Find("PreviousPageBtn").GetComponent<Button>();
        applyPreviousPageBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("上一页");
        applyPreviousPageBtn.onClick.AddListener(ApplyPreviousPageBtnClick);
        applyCell.SetActive(false);

        //申请界面刷新
        MonoEventManager.Subscribe(gameObject, "TeamUIView", "RefreshApplyList", ApplyRefresh);
    }

    void ApplyOnEnter()
    {

    }
    Button btn_onekey_agree;
    public void ApplyRefresh()
    {
        // Only the leader sees one-key agree.
        btn_onekey_agree.gameObject.SetActive(TeamManager.IsLeader(GameGlobal.Data.RoleID));

        applyCellList.Clear();
        UIUtility.DestroyAllChild(applyCellParent);
        // Apply-list paging shows 4 requests per page. Example: 10 requests, page 1 (pageIndex 1):
        // 10 - 4 = 6, capped to 4 cells; page 2: 10 - 8 = 2 cells. A page index left past the end
        // of a shrunken list is pulled back to its last page.
        pageIndex = Mathf.Min(pageIndex, Mathf.Max(0, (TeamManager.newApplyList.Count - 1) / 4));
        var count = Mathf.Clamp(TeamManager.newApplyList.Count - pageIndex * 4, 0, 4);
        ShowRedHint(TeamManager.newApplyList.Count > 0);
        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(applyCell);
            if (go == null)
                continue;
            go.SetActive(true);
            go.transform.SetParent(applyCellParent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            TeamUIViewCell cellInfo = go.GetComponent<TeamUIViewCell>();
            if (cellInfo == null)
                return;
            // index is the cell's position within the current page; the applicant is at i +
            // pageIndex * 4.
            cellInfo.index = i;
            cellInfo.MemberData = TeamManager.newApplyList[i + pageIndex * 4];
            cellInfo.Type = TeamUIViewCell.ViewType.Apply;

            Transform btns = go.transform.Find("Btns").transform;
            (btns as RectTransform).gameObject.SetActive(true);
            Button agreeBtn = btns.Find("btn_agree").GetComponent<Button>();
            // Agree and refuse remove the applicant, destroy the cell and redraw the page before
            // sending.
            agreeBtn.onClick.AddListener(() => {

                TeamManager.newApplyList.Remove(cellInfo.MemberData);
                Destroy(go);
                ApplyRefresh();
                TeamManager.SendCMD(TeamCmds.AgreeApply, cellInfo.Node.OtherRoleID, 0);
            });

            Button refuseBtn = btns.Find("btn_refuse").GetComponent<Button>();
            refuseBtn.onClick.AddListener(() => {

                TeamManager.newApplyList.Remove(cellInfo.MemberData);
                Destroy(go);
                ApplyRefresh();
                TeamManager.SendCMD(TeamCmds.Refuse, cellInfo.Node.OtherRoleID, 0);
            });

            applyCellList.Add(cellInfo);
        }

        // The "no applicants" text shows when the current page produced no cells.
        applyNull.SetActive(applyCellList.Count == 0);
        ApplyRefreshBtnState();
    }
    int pageIndex = 0;
    public void ApplyRefreshBtnState()
    {
        // Next is enabled only when an applicant exists past this page. Example: page 0 with 5
        // applicants is enabled, with 4 it is not.
        applyNextPageBtn.interactable = TeamManager.newApplyList.Count >= (pageIndex + 1) * 4 + 1;
        applyPreviousPageBtn.interactable = pageIndex != 0;
    }

    void ApplyNextPageBtnClick()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        // With exactly 4 applicants on page 0 the guard passes and pageIndex becomes 1, but
        // ApplyRefresh pulls it back to 0.
        if (TeamManager.newApplyList.Count < (pageIndex + 1) * 4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有更多的申请玩家了"));
            return;
        }
        pageIndex++;
        ApplyRefresh();
    }

    void ApplyPreviousPageBtnClick()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        if (pageIndex == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已经是第一页了"));
            return;
        }
        pageIndex--;
        ApplyRefresh();
    }
    #endregion
    #region Team

    public bool ActiveInviteBtns { set { transform.Find("Team/Invite").gameObject.SetActive(value); } }

    void TeamAwake()
    {
        Button invite      = transform.Find("Team/Invite").GetComponent<Button>();
        // Clicking the invite overlay outside its buttons hides it.
        invite.onClick.AddListener(()=> {ActiveInviteBtns = false; });

        Transform btn01    = invite.transform.Find("Btns/Btn01");
        Transform btn02    = invite.transform.Find("Btns/Btn02");

        btn01.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("好友");
        btn02.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("附近玩家");

        btn01.GetComponent<Button>().onClick.AddListener(()=> { ActiveInviteBtns = false; GlobalMethod.PlayUISound("ui_4", "ui"); UISystem.Push(new TeamApplyListViewContext(TeamApplyListView.ViewType.Frient)); });
        btn02.GetComponent<Button>().onClick.AddListener(()=> { ActiveInviteBtns = false; GlobalMethod.PlayUISound("ui_4", "ui"); UISystem.Push(new TeamApplyListViewContext(TeamApplyListView.ViewType.PeopleNearby)); });

        Transform topParent = transform.Find("Team/Top");
        Button btnPeople = topParent.Find("PeopleButton").GetComponent<Button>();
        btnPeople.onClick.AddListener(()=> {GlobalMethod.PlayUISound("ui_5", "ui"); ActiveInviteBtns = true; });

        Button btnBroadcast = topParent.Find("BroadcastButton").GetComponent<Button>();
        btnBroadcast.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("一键喊话");
        btnBroadcast.onClick.AddListener( ()=>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // The pushed string is "type name + level text,type name"; TeamPropagandaView splits
            // it at the comma. Example: range 30 to 40 puts "30-40" into the level text.
            string level = string.Format(GameGlobal.GetLang("{0}级"), (GameGlobal.Data.CurrentTeamData.MatchMinLevel + "-" + GameGlobal.Data.CurrentTeamData.MatchMaxLevel));
            UISystem.Push(new TeamPropagandaViewContext(string.Format("{0}{1},{2}", GameGlobal.GetLang(teamName), level, GameGlobal.GetLang(teamName))));
        } );

        Button btnWrite = topParent.Find("WriteButton").GetComponent<Button>();
        btnWrite.onClick.AddListener( OnClickWriteButton );

        Transform btnDamage = transform.Find("Team/BtnDamage");
        btnDamage.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("点击查看累计伤害");

        AutoButton = topParent.Find("AutoButton").GetComponent<Button>();
        AutoButton.onClick.AddListener( ()=> { GlobalMethod.PlayUISound("ui_5", "ui"); OnClickAutoBtn(); } );

        Button btnDissolveTeam = transform.Find("Team/DissolveTeamButton").GetComponent<Button>();
        btnDissolveTeam.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("解散队伍");
        btnDissolveTeam.onClick.AddListener( ()=>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            string[] btns = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            // Index 2 is the second button, the confirm label.
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("确定要解散队伍吗？"), btns, (i) => {
                if (i == 2)
                {
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    GameActivityTipsManager.OnChangeItemCountValue(7001, 0);
                    ShowBtns(false);
                    // Models are removed from every member cell; the leader model is reset when
                    // the player's own cell is met.
                    for (int j = 0; j < this.teamCellList.Count; j++)
                    {
                        if (this.teamCellList[j].Node != null && this.teamCellList[j].Node.OtherRoleID == GameGlobal.Data.RoleID)
                        {
                            NKRolesSpore.Instance.OnSetLeaderModelBack(false);
                        }
                        this.teamCellList[j].DestroyModel();
                    }
                    // The view closes before the dissolve command is sent.
                    UISystem.Pop(UIType.TeamUIView, true);
                    TeamManager.SendCMD(TeamCmds.Destroy, 0, 0);
                }
            });

        } );

        Button btnLeaveTeam = transform.Find("Team/LeaveTeamButton").GetComponent<Button>();
        btnLeaveTeam.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("离开队伍");
        btnLeaveTeam.onClick.AddListener( ()=>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            string[] btns = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            string message = GameGlobal.GetLang("是否确认离开队伍？");
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示？"), message, btns , k =>
            {
                if (k == 2)
                {
                    if (TeamManager.MyIsLeader())
                    {
                        GameActivityTipsManager.OnChangeItemCountValue(7001, 0);
                    }

                    for (int i = 0; i < this.teamCellList.Count; i++)
                    {
                        if (this.teamCellList[i].Node != null && this.teamCellList[i].Node.OtherRoleID == GameGlobal.Data.RoleID)
                        {
                            NKRolesSpore.Instance.OnSetLeaderModelBack(false);
                        }
                        this.teamCellList[i].DestroyModel();
                    }
                    ShowBtns(false);
                    UISystem.Pop(UIType.TeamUIView, true);
                    TeamManager.TryQuitTeam();
                }
            });
        } );

        Button btnCanselFollow = transform.Find("Team/CanselFollowButton").GetComponent<Button>();
        btnCanselFollow.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("取消跟随");
        btnCanselFollow.onClick.AddListener( ()=>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            TeamManager.CallTeamFollow(0);
        } );

        Button btnCallTeam = transform.Find("Team/CallTeamButton").GetComponent<Button>();
        btnCallTeam.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("召唤跟随");
        btnCallTeam.onClick.AddListener( ()=>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            TeamManager.CallTeamFollow(1);
        } );

        Button btnFollow = transform.Find("Team/FollowButton").GetComponent<Button>();
        btnFollow.onClick.AddListener( ()=>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // A follow state of 1 turns following off; any other value turns it on.
            int status = (TeamManager.GetMyFollowState() == 1) ? 0 : 1;
            TeamManager.NotifyServerFollowState(status);
            RefreshTeamFollow();
        } );

        transform.Find("Cell").gameObject.SetActive(false);
        ActiveInviteBtns = false;
    }

    void OnClickWriteButton()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // The target cannot be edited while auto matching is on.
        if (GameGlobal.Data.CurrentTeamData.AutoMatch == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请先取消自动匹配！"));
            return;
        }
        TeamManager.OpenWriteTeamTypeView();
    }

    void OnClickAutoBtn()
    {
        // With no target type, the auto button opens the target editor instead.
        if (GameGlobal.Data.CurrentTeamData.MatchType == 0)
        {
            OnClickWriteButton();
            return;
        }
        // Toggles matching: currently on sends 0, off sends 1.
        TeamManager.AutoMatch(GameGlobal.Data.CurrentTeamData.AutoMatch != 0 ? 0 : 1);
    }

    ////////////////// TeamOnEnter ///////////////////////
    void TeamOnEnter()
	{
        RefreshTeamFollow();
	}
    #endregion
    //////////////////// TeamRefresh /////////////////////
    void TeamRefresh()
	{
        // Runs first because it copies TeamListMatchType into the team data that the later steps
        // read.
        RefreshTeamTargetText();
        RefreshViewState(TeamManager.IsLeader(GameGlobal.Data.RoleID));
        RefreshTeamAutoMatch();
        if (teamCellList.Count == 0)
        {
            // Five member cells are created once and reused.
            teamCellList = UIUtility.AddCells<TeamUIViewCell>(transform.Find("Cell").gameObject, Team.transform.Find("MemberList"), 5);
        }
        for (int i = 0; i < teamCellList.Count; i++)
        {
            teamCellList[i].IsSelected = false;
        }

        int dataCount = ((GameGlobal.Data.CurrentTeamData != null) ? GameGlobal.Data.CurrentTeamData.TeamRoles.Count : 0);
        // The invite button shows only while the team has fewer than five members.
        if (dataCount < 5)
        {
            Team.transform.Find("Top/PeopleButton").gameObject.SetActive(true);
        }
        else
        {
            Team.transform.Find("Top/PeopleButton").gameObject.SetActive(false);
            ActiveInviteBtns = false;
        }
        List<TeamMemberData> memlist = GameGlobal.Data.CurrentTeamData.TeamRoles;
        if (memlist.Count > 0)
        {
            // The first member stays first; the rest sort by level, InnerBeauty and Practice
            // descending, then RoleID ascending. Example: levels 55 and 60 after the first appear
            // as 60, 55.
            var teamId = memlist[0].RoleID;

            memlist.Sort((x, y) =>
            {
                if (x.RoleID == teamId && y.RoleID != teamId) return -1;
                if (x.RoleID != teamId && y.RoleID == teamId) return 1;
                if (x.RoleID == teamId && y.RoleID == teamId) return 0;
                if (x.Level < y.Level) return 1;
                if (x.Level > y.Level) return -1;
                if (x.InnerBeauty < y.InnerBeauty) return 1;
                if (x.InnerBeauty > y.InnerBeauty) return -1;
                if (x.Practice < y.Practice) return 1;
                if (x.Practice > y.Practice) return -1;
                if (x.RoleID < y.RoleID) return -1;
                if (x.RoleID > y.RoleID) return 1;
                return 0;
            });
        }
        GameGlobal.Data.CurrentTeamData.TeamRoles = memlist;
        for (int i = 0; i < teamCellList.Count; i++)
        {
            teamCellList[i].index = i;
            // Cells past the member count get null data and show as empty slots.
            if (i < dataCount)
            {
                teamCellList[i].MemberData = memlist[i];
                teamCellList[i].Type       = TeamUIViewCell.ViewType.Team;
                teamCellList[i].IsSelected = false;
                teamCellList[i].onClickCell = OnClickCell;
            }
            else
            {
                teamCellList[i].MemberData = null;
                teamCellList[i].IsSelected = false;
                teamCellList[i].Type = TeamUIViewCell.ViewType.Team;
            }
        }
	}
    
    void OnClickCell( TeamUIViewCell cell )
    {
        // One member cell is selected at a time.
        if (selectedTeamCell != null)
        {
            selectedTeamCell.IsSelected = false;
        }

        if (cell != null)
        {
            selectedTeamCell = cell;
            selectedTeamCell.IsSelected = true;

            // Own cell or an empty cell closes the column; another member's cell positions it and
            // requests role data, whose arrival builds the buttons.
            if (cell != null && cell.Node != null && GameGlobal.Data.RoleID != cell.Node.OtherRoleID)
            {
                ShowBtns(true);
                ChangeBtnsPos(cell.index, cell.Type);
                GameNetworkManager.Request_OtherRoleInfo(cell.Node.OtherRoleID, (int)SourceEnum.RequestReasonEnum.Prepare_Attack_1V1);
            }
            else
            {
                ShowBtns(false);
            }
        }

    }

    string teamName;
    public void RefreshTeamTargetText()
    {
        // Overwrites the team's match type with the list tab's type; when found, createTeamType is
        // updated, which TeamMatchView compares to restore the stored range.
        GameGlobal.Data.CurrentTeamData.MatchType = TeamManager.TeamListMatchType;
        var data = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByTypeId(GameGlobal.Data.CurrentTeamData.MatchType);
        teamName = null;
        if (data != null)
        {
            teamName = data.Name;
            GameGlobal.Data.createTeamType = data.Type;
        }
        RefreshMaxAndMinLevel(GameGlobal.Data.CurrentTeamData.MatchMinLevel, GameGlobal.Data.CurrentTeamData.MatchMaxLevel, teamName);
    }

    void RefreshMaxAndMinLevel(int min, int Max, string name = null)
    {
        if (name == null)
        {
            // The name stays null if the table has no entry for the match type.
            var data = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByTypeId(GameGlobal.Data.CurrentTeamData.MatchType);
            name = data != null ? data.Name : null;
        }
        if (!string.IsNullOrEmpty(name))
        {
            // Example output: the localized type name, the localized level label and "30-40".
            Team.transform.Find("Top/chose").GetComponent<Text>().text = string.Format("{0} {1}：{2}-{3}", GameGlobal.GetLang(name), GameGlobal.GetLang("等级"), min, Max);
        }
        else
        {
            Team.transform.Find("Top/chose").GetComponent<Text>().text = string.Empty;
        }

        // The target text is hidden when the match type is 0.
        Team.transform.transform.Find("Top/chose").gameObject.SetActive(! (GameGlobal.Data.CurrentTeamData.MatchType == 0) );
    }

    void RefreshViewState( bool isLeader )
    {
        // Members see follow; the leader sees dissolve, cancel-follow and summon, and only the
        // leader can edit the target.
        Team.transform.Find("FollowButton").GetComponent<Button>().gameObject.SetActive( !isLeader );
        Team.transform.Find("DissolveTeamButton").GetComponent<Button>().gameObject.SetActive( isLeader );
        Team.transform.Find("CanselFollowButton").GetComponent<Button>().gameObject.SetActive( isLeader );
        Team.transform.Find("CallTeamButton").GetComponent<Button>().gameObject.SetActive( isLeader );
        Team.transform.Find("Top/WriteButton").GetComponent<Button>().interactable = isLeader;

        setTopShow(isLeader);
    }

    public void setTopShow(bool _isLeader)
    {
        Team.transform.Find("Top").gameObject.SetActive(true);
        Team.transform.Find("Top/BroadcastButton").gameObject.SetActive(_isLeader);
        Team.transform.Find("Top/AutoButton").gameObject.SetActive(_isLeader);
    }

    Button AutoButton;
    public void RefreshTeamAutoMatch()
    {
        // The auto button label and the per-cell matching flag follow AutoMatch == 1.
        if (AutoButton == null || AutoButton.transform.Find("Text") == null)
        {
            return;
        }
        if (AutoButton == null || AutoButton.transform.Find("Text") == null)
        {
            return;
        }
        if (GameGlobal.Data.CurrentTeamData == null)
        {
            AutoButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("自动匹配");
            return;
        }
        AutoButton.transform.Find("Text").GetComponent<Text>().text =
            ((GameGlobal.Data.CurrentTeamData.AutoMatch != 1) ? GameGlobal.GetLang("自动匹配") : GameGlobal.GetLang("取消匹配"));

        foreach( var item in teamCellList )
        {
            item.AutoMatching = ( GameGlobal.Data.CurrentTeamData.AutoMatch == 1 );
        }
    }

    public void RefreshTeamFollow()
    {
        // Follow state 1 means following, so the label offers to cancel.
        Team.transform.Find("FollowButton/Text").GetComponent<Text>().text = 
            ((TeamManager.GetMyFollowState() != 1) ? GameGlobal.GetLang("跟随队长") : GameGlobal.GetLang("取消跟随"));
    }

    public int GetTeamMyIndex()
    {
        // Returns the player's own cell index, or 0 when none matches.
        foreach( var item in teamCellList )
        {
            if( item.Node.OtherRoleID == GameGlobal.Data.RoleID )
            {
                return item.index;
            }
            
        }
        return 0;
    }
    #region TeamListView
    void TeamListAwake()
    {
        LanguagesManager.Instance.SetTextsInChildren(transform);

        // Search results from the server arrive in GetTeamListByType.
        MonoEventManager.AddServerMsgListener(gameObject, (int)GS2CPackType.RESPONSE_SEARCH_TEAM, GetTeamListByType);
        // The original content size is kept for ChangeToggleHeght.
        liftContentSize = TeamList.transform.Find("Scroll View (1)/Viewport/Content").GetComponent<RectTransform>().sizeDelta;
        DT = TeamList.transform.Find("Scroll View (1)/Viewport/Content/DoubleToggles").GetComponent<DoubleToggle>();

        RectTransform rt = DT.transform.GetComponent<RectTransform>();
        rt.localPosition = new Vector3(rt.localPosition.x, 0, rt.localPosition.z);
        Button CreateBtn = TeamList.transform.Find("CreateBtn").GetComponent<Button>();
        CreateBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("创建队伍");
        CreateBtn.onClick.AddListener(() => {
            TeamManager.StopFollorLeader();
            GlobalMethod.PlayUISound("ui_5", "ui");
            TeamManager.SendCMD(TeamCmds.Create, GameGlobal.Data.RoleID, TeamManager.TeamListMatchType);
        });

        Button RefeshBtn = TeamList.transform.Find("RefreshBtn").GetComponent<Button>();
        RefeshBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("刷新");
        RefeshBtn.onClick.AddListener(() => { GlobalMethod.PlayUISound("ui_5", "ui"); GetMemberList(selectPage); });

        Transform autoBtn = TeamList.transform.Find("AutoBtn");
        autoBtn.GetComponent<Button>().onClick.AddListener(() => {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Turning auto on marks the current toggle and copies its names into SignTypeNames, so
            // SetDoubleToggle reselects them on the next entry; turning off clears both.
            if (!TeamManager.TeamListAutoMatch)
            {
                DT.SignSelectToggle();

                SignTypeNames = new string[2];
                SignTypeNames[0] = sNames[0];
                SignTypeNames[1] = sNames[1];            
            }
            else
            {
                DT.CancelSignSelectToggle();
                SignTypeNames = null;
            }

            // The label is refreshed after the flag flips, so it reflects the state after this
            // click.
            TeamManager.TeamListAutoMatch = !TeamManager.TeamListAutoMatch;
            RefreshAutoBtnState();
            // QuickJoinTeam is called whether matching was just turned on or off.
            TeamManager.QuickJoinTeam();

            UISystem.guideManager.RecordGuideID145();
        });
        teamListParent = TeamList.transform.Find("Scroll View/Viewport/Content");
        teamListCell = TeamList.transform.Find("Scroll View/Cell").gameObject;
        nullObj = TeamList.transform.Find("Null").gameObject;
        teamListCell.SetActive(false);

        GetMemberList(selectPage);
    }

    void TeamListOnEnter()
    {
        GetMemberList(selectPage);
        SetDoubleToggle();
    }
    public static Transform teamListParent;
    public static GameObject teamListCell;
    public static GameObject nullObj;
    List<GameObject> teamListCellList = new List<GameObject>();
    public void GetTeamListByType(NetworkEventArgs e)
    {
        NKDebugTool.LogWarning("CMD->GetTeamListByType");
        SearchTeamData searchResult = e.protoObj as SearchTeamData;

        if (searchResult == null)
        {
            return;
        }
        
        // Each response replaces all list cells.
        UIUtility.DestroyAllChild(teamListParent);
        teamListCellList.Clear();
        if (searchResult.TeamDataList != null)
        {
            // Teams with more members come first; a null member list counts as 0.
            searchResult.TeamDataList.Sort((a, b) =>
            {
                int aCount = 0;
                if (a.TeamRoles != null)
                {
                    aCount = a.TeamRoles.Count;
                }

                int bCount = 0;
                if (b.TeamRoles != null)
                {
                    bCount = b.TeamRoles.Count;
                }
                return bCount - aCount;
            });

            foreach (var data in searchResult.TeamDataList)
            {
                // Teams with no target type (0) are always listed; others only when the player's
                // combined level lies in their range.
                if (!LevelConditionIsOk(data) && data.MatchType != 0)
                {
                    continue;
                }
                AddTeamCell(data);
            }
        }

        nullObj.SetActive(teamListCellList.Count == 0);
        UISystem.guideManager.SetYTLMember(searchResult);
    }

    bool CheckCanShowItem(int id)
    {
        int activityId = -1;
        if ( id == 401 )
        {
            activityId = 34;
        }
        else if( id == 300 )
        {
            activityId = 28;
        }
        else if (id == 301)
        {
            activityId = 29;
        }
        else if (id == 302)
        {
            activityId = 30;
        }
        else
        {
            return true;
        }
            
        // 10000 ticks per millisecond; the id mapping and weekday check match TeamMatchView's.
        long timeTicket  = TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick() * 10000;
        DateTime time = new DateTime(timeTicket);
        int hour      = time.TimeOfDay.Hours;
        int week      = (int)time.DayOfWeek; //周日为0，周六为6

        foreach (var val in DataTableManager.Get<ConfigActivity>().list)
        {
            if ( activityId == val.Id )
            {
                string pdays = string.Empty;
                if (week == 1)
                {
                    pdays = val.Mon;
                }
                else if (week == 2)
                {
                    pdays = val.Tue;
                }
                else if (week == 3)
                {
                    pdays = val.Wed;
                }
                else if (week == 4)
                {
                    pdays = val.Thu;
                }
                else if (week == 5)
                {
                    pdays = val.Fri;
                }
                else if (week == 6)
                {
                    pdays = val.Sat;
                }
                else if (week == 0)
                {
                    pdays = val.Sun;
                }

                if (pdays == string.Empty)
                    return false;
                return true;
            }
        }

        return false;
    }

    void SetDoubleToggle()
    {
        // Unlike TeamMatchView, entries of type 0 are kept here.
        List<TeamButtonData> allOriginTeamButtonDatas = DataTableManager.Get<ConfigBuildTeamButtonData>().GetTeamButtonDatasList();
        List<TeamButtonData> listItems = new List<TeamButtonData>();
        Dictionary<int, List<string>> teamButtonData_SubTypeNameListMap = new Dictionary<int, List<string>>();
        int roleCheckLevel = PlayerInfo.GetInt(PlayerInfo.Type.Level) + PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount) * 100;
        foreach (TeamButtonData singleData in allOriginTeamButtonDatas)
        {
            //等级不足不显示
            if (roleCheckLevel < singleData.MinLevel)
                continue;
            if(!CheckCanShowItem(singleData.ID))
                continue;

            if (singleData.BelongTo == 0 || singleData.BelongTo == -1)
            {
                listItems.Add(singleData);
            }
            else
            {
                if (!teamButtonData_SubTypeNameListMap.TryGetValue(singleData.BelongTo, out List<string> SubTypeNameList))
                    teamButtonData_SubTypeNameListMap[singleData.BelongTo] = new List<string>();
                teamButtonData_SubTypeNameListMap[singleData.BelongTo].Add(singleData.Name);
            }
        }

        ItemList = new Dictionary<string, string[]>();
        int toggleType = 1;
        foreach (TeamButtonData aTeamButtonDatas in listItems)
        {
            // A main tag named like aimTypeName becomes the initial tab at its 1-based position.
            // Example: third tag gives 3; otherwise 1.
            if (!string.IsNullOrEmpty(this.teamUIContext.aimTypeName) && aTeamButtonDatas.Name == this.teamUIContext.aimTypeName)
            {
                toggleType = listItems.IndexOf(aTeamButtonDatas);
                toggleType++;
            }

            if (teamButtonData_SubTypeNameListMap.TryGetValue(aTeamButtonDatas.ID, out List<string> value))
            {
                ItemList[aTeamButtonDatas.Name] = value.ToArray();
            }
            else
            {
                ItemList[aTeamButtonDatas.Name] = null;
            }
        }
        DT.Clear();
        DT.setFirstTouchCallBack(CheckIsFirstTouch);
        // Reads teamUIContext, so OnEnter must have set it before TeamListOnEnter runs.
        DT.aimLevel = this.teamUIContext.aimLevel;
        DT.isHideArrow = true;
        int subMenuIndex = getTagNamesByTypeName(ItemList, this.teamUIContext.aimTypeName, this.teamUIContext.aimLevel);
        DT.Init(ItemList, OnValueChange, toggleType, subMenuIndex, false, new Action<int>(ChangeToggleHeght));
        /* 达成筛选条件之后自动选中 */
        if(null != this.SignTypeNames)
        {
            DT.SetTypeValue(this.SignTypeNames);
            DT.SignSelectToggle();
            Transform mainItem = DT.getMainItemObj();
            if(null != mainItem)
            {
                DT.OnValueChangePaihang1( true , mainItem.gameObject );
            }
        }
    }

    private void CheckIsFirstTouch(bool isFirst)
    {
        this._isFirst = isFirst;
    }

    private int getTagNamesByTypeName(Dictionary<string, string[]> tagCount, string typeName, int typeLevel)
    {
        // Returns the 1-based position of the first sub name containing the level as text; missing
        // tags, no sub names or a level of 0 or less give 1. Example: level 60 with "40" and "60"
        // entries gives 2.
        if (tagCount.ContainsKey(typeName))
        {
            string[] levelNames = tagCount[typeName];
            if (levelNames != null)
            {
                string value = typeLevel.ToString();
                if (typeLevel > 0)
                {
                    for (int i = 0; i < levelNames.Length; i++)
                    {
                        if (levelNames[i].Contains(value))
                        {
                            return i + 1;
                        }
                    }
                }
            }
        }
        return 1;
    }

    private void OnValueChange(int mainIndex, int subIndex, string mainName, string subName)
    {

        string[] subMenuNames = null;
        int unlockedCount = 0;
        // Here main indices 3 and 4 trigger the default. unlockedCount counts unlocked sub names
        // and picks that position. Example: A, B, C with A and B unlocked gives 2, so B.
        if (this._isFirst && (mainIndex == 3 || mainIndex == 4))
        {
            this._isFirst = false;
            subMenuNames = this.ItemList[mainName];
            if (subMenuNames != null)
            {
                for (int i = 0; i < subMenuNames.Length; i++)
                {
                    string subMenuName = subMenuNames[i];
                    int completedMainTaskID = GameGlobal.Data.roleData.CompletedMainTaskID;
                    int type = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByName(subMenuName).Type;
                    foreach (KeyValuePair<int, DailyFuBenData> dailyFuBenEntry in DataTableManager.Get<ConfigFuBen>().DailyFBAll_Dic)
                    {
                        if (type == dailyFuBenEntry.Value.QuickTeamID)
                        {
                            if (completedMainTaskID >= dailyFuBenEntry.Value.QuestNeed)
                            {
                                unlockedCount++;
                            }
                            break;
                        }
                    }
                }
            }
            if (unlockedCount > 0)
            {
                DT.setType2(unlockedCount);
            }
        }

        // The names are kept for the auto button and its label.
        sNames[0] = mainName;
        sNames[1] = subName;
        sNamesIndex[0] = mainIndex;
        sNamesIndex[0] = subIndex;

        SelectTypeName = (subName == string.Empty) ? mainName : subName;
        if (mainIndex == 3 || mainIndex == 4)
        {
            if (subMenuNames != null && unlockedCount > 0)
            {
                SelectTypeName = subMenuNames[unlockedCount - 1];
            }
        }

        // Only the list panel updates the list type, shows the auto button for non-zero types and
        // requests that type's teams.
        if (Type == TeamUIView.ViewType.TeamList)
        {
            TeamManager.TeamListMatchType = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByName(SelectTypeName).Type;
            TeamList.transform.Find("AutoBtn").GetComponent<Button>().interactable = (TeamManager.TeamListMatchType != 0);
            TeamList.transform.Find("AutoBtn").gameObject.SetActive(TeamManager.TeamListMatchType != 0);

            GetMemberList(selectPage);
            ChangeToggleHeght();
        }
        RefreshAutoBtnState();
    }

    void GetMemberList(int index)
    {
        // Nothing is requested when the selected name is not in the table.
        var item = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByName(SelectTypeName);
        if (item != null)
        {
            int type_id = item.Type;
            GameNetworkManager.UpdateTeamListWithType(type_id, index);
        }
    }

    int selectPage = 0;
    private string[] sNames = new string[2];
    private int[] sNamesIndex = new int[] { -1, -1 };
    string[] SignTypeNames;
    DoubleToggle DT;
    private string SelectTypeName = string.Empty;
    Vector2 liftContentSize;
    void ChangeToggleHeght(int index = -1)
    {
        // Any index restores the original content height; the default -1 uses the toggle list's
        // height.
        if (index != -1)
        {
            TeamList.transform.Find("Scroll View (1)/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, liftContentSize.y);
        }
        else
        {
            TeamList.transform.Find("Scroll View (1)/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, DT.MaxHeight);
        }
    }

    public void RefreshAutoBtnState()
    {
        // The nearby-teams tag always shows the start label; elsewhere the label follows
        // TeamListAutoMatch.
        if(null != sNames && string.Equals(sNames[0],"附近队伍"))
        {
            if (TeamList.transform.Find("AutoBtn/Text") != null && TeamList.transform.Find("AutoBtn/Text").GetComponent<Text>() != null)
            {
                TeamList.transform.Find("AutoBtn/Text").GetComponent<Text>().text = GameGlobal.GetLang("自动匹配");
            }            
        }
        else if (GameGlobal.Data.CurrentTeamData == null)
        {
            if (TeamManager.TeamListAutoMatch)
            {
                TeamList.transform.Find("AutoBtn/Text").GetComponent<Text>().text = GameGlobal.GetLang("取消匹配");
            }
            else
            {
                TeamList.transform.Find("AutoBtn/Text").GetComponent<Text>().text = GameGlobal.GetLang("自动匹配");
            }
        }
        else
        {
            TeamList.transform.Find("AutoBtn/Text").GetComponent<Text>().text =
                ((!TeamManager.TeamListAutoMatch) ? GameGlobal.GetLang("自动匹配") : GameGlobal.GetLang("取消匹配"));
        }
    }
    bool _isFirst                                        = false;
    public void AddTeamCell(TeamData data)
    {
        GameObject go = UIUtility.AddCell(teamListCell, teamListParent);
        if (go == null)
            return;

        // Cells are named after the leader's role id, which the apply button parses back.
        TeamMemberData TeamLeader = data.TeamRoles.Where(m => m.RoleID == data.LeaderRoleID).FirstOrDefault();
        if (TeamLeader == null)
            return;
        go.name = data.LeaderRoleID.ToString();

        go.transform.Find("Name").GetComponent<Text>().text = TeamLeader.RoleName;
        go.transform.Find("Level").GetComponent<Text>().text = "Lv." + TeamLeader.Level;
        // Capacity is five. Example: 3 members show "3/5" and a slider at 0.6.
        go.transform.Find("Slider/Text").GetComponent<Text>().text = data.TeamRoles.Count + "/" + 5;
        go.transform.Find("Slider").GetComponent<Slider>().value = (data.TeamRoles.Count) / 5f;
        go.transform.Find("ApplyBtn/Text").GetComponent<Text>().text = GameGlobal.GetLang("申请");
        GlobalMethod.GetRoleHead(go.transform.Find("Icon").gameObject, TeamLeader.Occupation, TeamLeader.RoleSex);
        go.transform.Find("ApplyBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            TeamManager.SendCMD(TeamCmds.Apply, int.Parse(go.name), 0);
            // The clicked apply button is disabled after sending.
            GameObject obj = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            obj.GetComponent<Button>().interactable = false;
        });
        teamListCellList.Add(go);
    }
    bool LevelConditionIsOk(TeamData data)
    {
        // Example: level 45 with 1 rebirth gives 145, checked against the team's range inclusive.
        int roleCheckLevel = PlayerInfo.GetInt(PlayerInfo.Type.Level) + PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount) * 100;
        if (roleCheckLevel < data.MatchMinLevel)
            return false;
        if (roleCheckLevel > data.MatchMaxLevel)
            return false;

        return true;
    }
    public void CancelSignSelect()
    {
        // Clearing SignTypeNames stops the next SetDoubleToggle from reselecting.
        DT.clearMainItemObj();
        DT.CancelSignSelectToggle();
        SignTypeNames = null;
    }
    #endregion

    Dictionary<string, string[]> ItemList;
}
