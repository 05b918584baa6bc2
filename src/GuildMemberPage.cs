/*
 * Drives the guild member list screen: it shows the cached member list, sorts and filters it, and
 * handles the leave/dissolve, settings, audit and add-member actions. Awake looks up every UI part
 * by its hierarchy path, wires the button listeners and subscribes to UI events. Server replies
 * arrive through those events and end in RefreshGuildMemberPage, which rebuilds the rows from
 * PlayerInfo.MyGuildMemberList. A permission row from ConfigGuild, looked up by the player's
 * BHZhiWu, decides which controls are shown and which actions are allowed. The add-member window
 * runs in two steps: a role ID query panel, then a result panel that can send the invite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TeldeRiaServer.Tools;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// A MonoBehaviour on the member page root; every child path used in GetMemberPageComponents must
/// exist under this transform.
/// </summary>
public class GuildMemberPage : MonoBehaviour
{
    /// <summary>
    /// Callback type the owning view sets so the guild-list button can switch screens.
    /// </summary>
    public delegate void OpenGuildListFromMember();

    /// <summary>
    /// Row objects reused across refreshes by list index; the pool only grows, and rows beyond the
    /// current member count stay hidden.
    /// </summary>
    List<MemberItem> memberItemPool = new List<MemberItem>();

    Button btn_SortByLv;
    Button btn_SortByHighly;
    Button btn_SortByGuildPos;

    Button btn_AddMember;
    Button btn_AddMemberInFriend;
    Button btn_MemberAudit;
    Button btn_GuildList;
    Button btn_LeaveGuild;
    Button btn_MemberSetting;

    GameObject _settingWin;
    Button btn_closeSettingWin;
    Toggle btn_setAutoAgree;
    Button btn_auto;

    Toggle btn_showOnline;

    Transform _memberListContainer;

    Transform MemberAuditTipIcon = null;

    /// <summary>
    /// Reads and writes the shared PlayerInfo.MyGuildMemberList, so changes made here are seen by
    /// any other code that uses that list.
    /// </summary>
    List<BangHuiMemberData> GuildMembersInfo
    {
        get
        {
            return PlayerInfo.MyGuildMemberList;
        }
        set
        {
            PlayerInfo.MyGuildMemberList = value;
        }
    }

    enum MemberSortType
    {
        ByLevel,
        ByGuildPos,
        ByHighly
    }

    /// <summary>
    /// Starts as ByGuildPos, set in GetMemberPageComponents, so the first refresh orders members by
    /// position.
    /// </summary>
    MemberSortType _sortType;

    /// <summary>
    /// Each flag belongs to one sort type (1 level, 2 contribution, 3 position); false means
    /// descending, and a flag resets to false when its sort type is newly chosen.
    /// </summary>
    private bool _increasing_1 = false;//排序设置，默认降序排列

    private bool _increasing_2 = false;//排序设置，默认降序排列

    private bool _increasing_3 = false;//排序设置，默认降序排列

    //添加成员窗
    GameObject _AddMemberWin;
    GameObject _queryPanel;
    GameObject _resultRoleInfo;
    Button btn_cancelAddMember;
    Button btn_backToRoleInfo;
    Button btn_queryRoleInfo;
    Button btn_sendAddMember;
    Text m_RoleID;
    /// <summary>
    /// Holds the last successful role query result; SendAddMember reads its RoleID, and the send
    /// button is only reachable after ResuleQueryRoleInfo has set it.
    /// </summary>
    RoleData4Selector otherRoleData;

    /// <summary>
    /// Must be assigned by the owner before the guild-list button is clicked, because the click
    /// handler invokes it directly.
    /// </summary>
    public OpenGuildListFromMember openGuildListFromMember;

    void Awake()
    {
        GetMemberPageComponents();
    }

    /// <summary>
    /// Runs once from Awake: finds the UI parts, subscribes to events tied to this GameObject,
    /// hooks up the listeners, then hides the settings window and applies localization to all child
    /// texts.
    /// </summary>
    void GetMemberPageComponents()
    {
        this._sortType = MemberSortType.ByGuildPos;

        this.btn_SortByLv = this.transform.Find("Bg_Top/SortByLv").GetComponent<Button>();
        this.btn_SortByHighly = this.transform.Find("Bg_Top/SortByHighly").GetComponent<Button>();
        this.btn_SortByGuildPos = this.transform.Find("Bg_Top/SortByGuildPos").GetComponent<Button>();

        this.btn_LeaveGuild = this.transform.Find("Btn_LeaveGuild").GetComponent<Button>();
        this.btn_AddMember = this.transform.Find("Btn_AddMember").GetComponent<Button>();
        this.btn_MemberAudit = this.transform.Find("Btn_MemberAudit").GetComponent<Button>();
        this.btn_AddMemberInFriend = transform.Find("Btn_AddMemberInFriend").GetComponent<Button>();
        this.btn_GuildList = this.transform.Find("Btn_GuildList").GetComponent<Button>();
        this.btn_MemberSetting = transform.Find("Btn_MemberSetting").GetComponent<Button>();

        this._memberListContainer = this.transform.Find("MemberScroll/Viewport/Content");

        this._settingWin = this.transform.Find("SettingWin").gameObject;
        this.btn_closeSettingWin = this.transform.Find("SettingWin/btn_closeSetting").GetComponent<Button>();
        this.btn_setAutoAgree = this.transform.Find("SettingWin/AutoAgree").GetComponent<Toggle>();
        this.btn_auto = this.transform.Find("SettingWin/AutoBtn").GetComponent<Button>();
        this.transform.Find("SettingWin/AutoAgree/Label").GetComponent<Text>().text = GameGlobal.GetLang("自动收人");
        this.btn_showOnline = this.transform.Find("SettingWin/ShowFriendOnline").GetComponent<Toggle>();
        this.btn_showOnline.transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("只显示在线成员");
        //添加成员窗
        this._AddMemberWin = this.transform.Find("AddGuildMember").gameObject;
        this.btn_cancelAddMember = this.transform.Find("AddGuildMember/Panel/Panel_1/Btn_Cancel").GetComponent<Button>();
        this.btn_queryRoleInfo = this.transform.Find("AddGuildMember/Panel/Panel_1/Btn_OK").GetComponent<Button>();
        this._queryPanel = this.transform.Find("AddGuildMember/Panel/Panel_1").gameObject;
        this.m_RoleID = this.transform.Find("AddGuildMember/Panel/Panel_1/InputField/Text").GetComponent<Text>();

        this._resultRoleInfo = this.transform.Find("AddGuildMember/Panel/Panel_2").gameObject;
        this.btn_backToRoleInfo = this.transform.Find("AddGuildMember/Panel/Panel_2/Btn_Cancel").GetComponent<Button>();
        this.btn_sendAddMember = this.transform.Find("AddGuildMember/Panel/Panel_2/Btn_OK").GetComponent<Button>();


        this.MemberAuditTipIcon = this.transform.Find("Btn_MemberAudit/ActivityTipIcon");

        // Events are subscribed against this.gameObject in the UI group, so their handlers only
        // run while that registration exists.
        MonoEventManager.Subscribe<int>(this.gameObject, LogicEventName.EVE_UPDATEBHVERIFY, LogicEventName.GROUP_UI, UpdateBHVerify);
        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_ExpChange, LogicEventName.GROUP_UI, UpdateMyExp);
        MonoEventManager.Subscribe<int>(this.gameObject, LogicEventName.EVE_RemoveMember, LogicEventName.GROUP_UI, RemoveMemberResult);
        MonoEventManager.Subscribe<int, int, int, int>(this.gameObject, LogicEventName.EVE_CHGBHMEMBERZHIWU, LogicEventName.GROUP_UI, NotifyBangHuiMemberZhiWu);
        MonoEventManager.Subscribe<RoleData4Selector>(this.gameObject, LogicEventName.EVE_GetRoleInfo, LogicEventName.GROUP_UI, ResuleQueryRoleInfo);

        // Each sort button passes its own GameObject, and SortMembers tells them apart by
        // GameObject name, so these names must match the strings checked there.
        btn_SortByLv.onClick.AddListener(() => SortMembers(btn_SortByLv.gameObject));
        btn_SortByHighly.onClick.AddListener(() => SortMembers(btn_SortByHighly.gameObject));
        btn_SortByGuildPos.onClick.AddListener(() => SortMembers(btn_SortByGuildPos.gameObject));

        btn_LeaveGuild.onClick.AddListener(LeaveGuild);

        btn_GuildList.onClick.AddListener(() =>
        {
            openGuildListFromMember();
        });

        btn_MemberAudit.onClick.AddListener(RequestAduitList);

        btn_closeSettingWin.onClick.AddListener(CloseGuildSettingWin);

        btn_MemberSetting.onClick.AddListener(ShowSettingWin);
        btn_auto.onClick.AddListener(() => onBtnAutoClick(btn_auto.gameObject));

        btn_showOnline.onValueChanged.AddListener(ChangOnline);

        btn_AddMember.onClick.AddListener(OpenAddMemberWin);
        btn_cancelAddMember.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            this._AddMemberWin.SetActive(false);
        });
        btn_queryRoleInfo.onClick.AddListener(QueryRoleInfo);
        this.transform.Find("AddGuildMember/Panel/Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            this._AddMemberWin.SetActive(false);
        });
        // The close button plays its sound on pointer down, while the window is hidden on click.
        EventTriggerListener.Get(this.transform.Find("AddGuildMember/Panel/Close").GetComponent<Button>().gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        btn_backToRoleInfo.onClick.AddListener(BackToQuery);
        btn_sendAddMember.onClick.AddListener(SendAddMember);

        btn_AddMemberInFriend.onClick.AddListener(Btn_AddMemberInFriendCallBack);
        transform.Find("Btn_AddMemberInFriend/Text").GetComponent<Text>().text = GameGlobal.GetLang("邀请好友");
        // The callback shows or hides the audit button's tip icon from the tip state;
        // RequestAduitList resets the count for this same tip id.
        GameActivityTipsManager.RegActivityTipItem(5511, (s, e) =>
        {
            if (MemberAuditTipIcon != null)
            {
                MemberAuditTipIcon.gameObject.SetActive(e.IsActive);
            }
        }, false, false);
        _settingWin.SetActive(false);
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    /// <summary>
    /// Uses the same approve-entry permission as member auditing before opening the friend-invite
    /// list view.
    /// </summary>
    private void Btn_AddMemberInFriendCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (CanAduitMember())
        {
            UISystem.Push(new TeamApplyListViewContext(TeamApplyListView.ViewType.GuildFriend), false);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("您没有该权限"));
        }
    }

    /// <summary>
    /// Sends the invite for the role found by the last successful query.
    /// </summary>
    void SendAddMember()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.INVITEADDMEMBER(otherRoleData.RoleID);
    }

    void BackToQuery()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        this._queryPanel.SetActive(true);
        this._resultRoleInfo.SetActive(false);
    }

    /// <summary>
    /// Looks up the permission row directly in permissionDic by the player's BHZhiWu, and always
    /// resets the window to the query panel with the result panel hidden.
    /// </summary>
    private void OpenAddMemberWin()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (DataTableManager.Get<ConfigGuild>().permissionDic[GameGlobal.Data.roleData.BHZhiWu].approveEnter != 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您无权添加成员"));
            return;
        }

        this._AddMemberWin.SetActive(true);
        this._queryPanel.SetActive(true);
        this._resultRoleInfo.SetActive(false);
    }

    /// <summary>
    /// A RoleID of -1 means the query found nothing and the query panel stays open; otherwise the
    /// panel switches to the result view, fills in name, level and head image, and caches the data
    /// for sending.
    /// </summary>
    void ResuleQueryRoleInfo(RoleData4Selector info)
    {
        if (info.RoleID == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("未找到此玩家"));
        }
        else
        {
            this._queryPanel.SetActive(false);
            this._resultRoleInfo.SetActive(true);

            this._resultRoleInfo.transform.Find("Bg/txt_name").GetComponent<Text>().text = info.RoleName;
            this._resultRoleInfo.transform.Find("Bg/txt_level").GetComponent<Text>().text = "Lv" + info.Level.ToString();
            GlobalMethod.GetRoleHead(this._resultRoleInfo.transform.Find("Bg/bg_head/img_head").GetComponent<Image>().gameObject, info.Occupation, info.RoleSex);

            this.otherRoleData = info;
        }
    }

    /// <summary>
    /// Registers R_GetFriends on the shared friend-list callback before sending the request, so the
    /// reply is delivered to this page.
    /// </summary>
    void QueryFriendList()
    {
        PlayerInfo.friendListCallBack += new FriendListCallBack(this.R_GetFriends);
        GameNetworkManager.S_GetFriends();
    }

    /// <summary>
    /// 已经获取到好友列表
    /// </summary>
    /// <param name="fList"></param>
    public void R_GetFriends(List<FriendData> fList)
    {
        // Removes itself first so each request gets one delivery and the handler does not pile up
        // on later replies.
        PlayerInfo.friendListCallBack -= new FriendListCallBack(this.R_GetFriends);

        if (fList == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有符合条件的好友"));
            return;
        }
        List<FriendData> list = new List<FriendData>();
        foreach (var item in fList)
        {
            // Keeps only friends with no guild (BHID zero or below) who are online (OnlineState
            // 1).
            if (item.BHID <= 0 && item.OnlineState == 1)
            {
                list.Add(item);
            }
        }
        ShowFriends(list);
    }

    void ShowFriends(List<FriendData> fList)
    {
        if (fList.Count <= 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有符合条件的好友"));
            return;
        }
    }

    /// <summary>
    /// Reads the displayed Text of the input field, so an empty field gives the empty-ID hint and
    /// no request is sent.
    /// </summary>
    void QueryRoleInfo()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (m_RoleID.text != string.Empty)
        {
            //查询对应ID是否存在
            GameNetworkManager.SpriteGetUsingGoodsDataList(this.m_RoleID.text, false);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("查询ID不能为空"));
        }
    }

    /// <summary>
    /// Re-queries guild details for a fresh state and hides the removed member's row at once; only
    /// the first matching row is hidden.
    /// </summary>
    void RemoveMemberResult(int otherID)
    {
        GameNetworkManager.SpriteQueryBangHuiDetail(GameGlobal.Data.roleData.Faction);

        if (memberItemPool != null && memberItemPool.Count > 0)
        {
            foreach (var item in memberItemPool)
            {
                if (item != null && item.MemberData != null && item.MemberData.RoleID == otherID && item.memberObj != null)
                {
                    item.memberObj.SetActive(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Copies the player's current level and change-life count into their own entry in the cached
    /// list, then refreshes so level sorting uses the new values; if the list is null or empty,
    /// nothing happens.
    /// </summary>
    void UpdateMyExp()
    {
        if (GuildMembersInfo != null && GuildMembersInfo.Count > 0)
        {
            foreach (var item in GuildMembersInfo)
            {
                if (item != null && GameGlobal.Data != null && GameGlobal.Data.roleData != null && item.RoleID == GameGlobal.Data.roleData.RoleID)
                {
                    item.Level = GameGlobal.Data.roleData.Level;
                    item.BangHuiMemberChangeLifeLev = GameGlobal.Data.roleData.ChangeLifeCount;
                    break;
                }
            }
            RefreshGuildMemberPage();
        }
    }

    /// <summary>
    /// Stores the server's verify flag; ShowSettingWin reads it the next time the settings window
    /// opens.
    /// </summary>
    void UpdateBHVerify(int isVerify)
    {
        PlayerInfo.MyGuildDetailData.IsVerify = isVerify;
    }

    /// <summary>
    /// Needs the ModifiIsVerify permission. The toggle is flipped locally, and its new state is
    /// sent as 0 when auto-accept is on and 1 when it is off, the reverse of what ShowSettingWin
    /// reads back.
    /// </summary>
    void onBtnAutoClick(GameObject obj)
    {
        if (!CanModifySetting())
        {
            HintMsgView.Hint(GameGlobal.GetLang("您没有权限操作"));
            return;
        }

        btn_setAutoAgree.isOn = !btn_setAutoAgree.isOn;
        GlobalMethod.PlayUISound("ui_10", "ui");
        var isAotoPass = btn_setAutoAgree.isOn;
        GameNetworkManager.SpriteUpdateBHVerify(GameGlobal.Data.roleData.Faction, isAotoPass ? 0 : 1);
    }

    void ShowSettingWin()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // IsVerify 0 is shown as auto-accept on, matching the value onBtnAutoClick sends.
        btn_setAutoAgree.isOn = PlayerInfo.MyGuildDetailData.IsVerify == 0;
        _settingWin.SetActive(true);
    }

    void CloseGuildSettingWin()
    {
        _settingWin.SetActive(false);
    }

    /// <summary>
    /// Asks for the application list, clears the audit tip count and shows a network-wait indicator
    /// until the reply arrives.
    /// </summary>
    void RequestAduitList()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (!CanAduitMember())
        {
            HintMsgView.Hint(GameGlobal.GetLang("您没有该权限"));
            return;
        }
        GameNetworkManager.SpriteBangHuiApplyList();
        GameActivityTipsManager.OnChangeItemCountValue(5511, 0);
        HintMsgView.ShowNetWaiting(30f, 1f);
    }

    /// <summary>
    /// Scans the permission list for a row whose Position equals the player's BHZhiWu and whose
    /// approveEnter is 1; missing role, guild detail or permission data gives false.
    /// </summary>
    bool CanAduitMember()
    {
        if (GameGlobal.Data != null
            && GameGlobal.Data.roleData != null
            && PlayerInfo.MyGuildDetailData != null)
        {
            int bHZhiWu = GameGlobal.Data.roleData.BHZhiWu;

            if (DataTableManager.Get<ConfigGuild>().permission != null
                && DataTableManager.Get<ConfigGuild>().permission.Count > 0)
            {
                foreach (var item in DataTableManager.Get<ConfigGuild>().permission)
                {
                    if (item.Position == bHZhiWu && item.approveEnter == 1)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same scan as CanAduitMember, but it checks the ModifiIsVerify column.
    /// </summary>
    bool CanModifySetting()
    {
        if (GameGlobal.Data != null
            && GameGlobal.Data.roleData != null
            && PlayerInfo.MyGuildDetailData != null)
        {
            int bHZhiWu = GameGlobal.Data.roleData.BHZhiWu;

            if (DataTableManager.Get<ConfigGuild>().permission != null
                && DataTableManager.Get<ConfigGuild>().permission.Count > 0)
            {
                foreach (var item in DataTableManager.Get<ConfigGuild>().permission)
                {
                    if (item.Position == bHZhiWu && item.ModifiIsVerify == 1)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Position value 1 gets the dissolve prompt and dissolve request, and any other value gets the
    /// leave prompt and quit request; without role data no box is shown.
    /// </summary>
    void LeaveGuild()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        var msgStr = string.Empty;

        if (GameGlobal.Data != null && GameGlobal.Data.roleData != null)
        {
            if (GameGlobal.Data.roleData.BHZhiWu == 1)
            {
                msgStr = GameGlobal.GetLang("您确定要解散公会吗？");
            }
            else
            {
                msgStr = GameGlobal.GetLang("您确定要离开公会吗？");
            }

            var titles = new string[2] { GameGlobal.GetLang("确认"), GameGlobal.GetLang("取消") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msgStr, titles, i =>
            {
                switch (i)
                {
                    // The position is checked again inside the callback, so the request matches
                    // the player's position when they answer, not when the box opened.
                    case 1:
                        {
                            if (GameGlobal.Data.roleData.BHZhiWu == 1)
                            {
                                GameNetworkManager.SpriteDestroyBangHui(GameGlobal.Data.CurrentSession.roleData.Faction);
                            }
                            else
                            {
                                GameNetworkManager.SpriteQuitFromBangHui(GameGlobal.Data.CurrentSession.roleData.Faction);
                            }
                        }
                        break;

                    case 2:
                        break;
                }
            });
        }
    }

    /// <summary>
    /// Clicking the active sort button reverses its direction, and picking a different one starts
    /// that one descending. For example, level (descending), then level again (ascending), then
    /// contribution (descending), then level again gives descending, since the level flag resets.
    /// </summary>
    void SortMembers(GameObject o)
    {
        if (o.name == "SortByLv")
        {
            if (this._sortType == MemberSortType.ByLevel)//是同一种排序方法
            {
                this._increasing_1 = !this._increasing_1;//更改排序顺序
            }
            else//不同的排序方法
            {
                this._increasing_1 = false;
            }
            this._sortType = MemberSortType.ByLevel;
        }
        else if (o.name == "SortByHighly")
        {
            if (_sortType == MemberSortType.ByHighly)
            {
                _increasing_2 = !_increasing_2;
            }
            else
            {
                _increasing_2 = false;
            }
            _sortType = MemberSortType.ByHighly;
        }
        else if (o.name == "SortByGuildPos")
        {
            if (_sortType == MemberSortType.ByGuildPos)
            {
                _increasing_3 = !_increasing_3;
            }
            else
            {
                _increasing_3 = false;
            }
            _sortType = MemberSortType.ByGuildPos;//职位排序
        }

        RefreshGuildMemberPage();
    }

    /// <summary>
    /// Requests the member list from the server only when nothing is cached and guild details are
    /// known; otherwise it redraws from the cache.
    /// </summary>
    public void GetGuildMemberInfo()
    {
        if (GuildMembersInfo == null && PlayerInfo.MyGuildDetailData != null)
        {
            GameNetworkManager.RequestGuildMember(PlayerInfo.MyGuildDetailData.BHID);
        }
        else
        {
            RefreshGuildMemberPage();
        }
    }

    private void ChangOnline(bool isOn = true)
    {
        GlobalMethod.PlayUISound("ui_10", "ui");
        RefreshGuildMemberPage(isOn);
    }

    /// <summary>
    /// First hides every pooled row so rows left over from a longer earlier list stay hidden, then
    /// fills rows by index from the ordered list.
    /// </summary>
    public void RefreshGuildMemberPage(bool isOn = true)
    {
        var originalList = OrderMemberList();

        foreach (var item in this.memberItemPool)
        {
            item.memberObj.SetActive(false);
        }

        BangHuiMemberData myMemberData = null;
        // Moves the player's own entry to the front whatever the sort order, so the local player
        // is always the first row.
        for (int i = 0; i < originalList.Count; i++)
        {
            if (originalList[i].RoleID == GameGlobal.Data.CurrentSession.roleData.RoleID)
            {
                myMemberData = originalList[i];
                originalList.RemoveAt(i);
            }
        }
        if (myMemberData != null)
        {
            originalList.Insert(0, myMemberData);
        }
        for (int i = 0; i < originalList.Count; i++)
        {
            MemberItem memberObj = null;
            if (i < this.memberItemPool.Count)
            {
                memberObj = this.memberItemPool[i];
            }
            else
            {
                memberObj = new MemberItem();
                memberObj.memberObj.transform.SetParent(this._memberListContainer);
                memberObj.memberObj.transform.localPosition = Vector3.zero;
                memberObj.memberObj.transform.localScale = Vector3.one;
                this.memberItemPool.Add(memberObj);
            }

            memberObj.MemberData = originalList[i];

            // With the online-only toggle on, a row shows only if the member is online or is the
            // player; the toggle is read directly here.
            memberObj.memberObj.SetActive(!btn_showOnline.isOn || originalList[i].OnlineState == 1 || originalList[i].RoleID == GameGlobal.Data.roleData.RoleID);

        }

        if (GameGlobal.Data.roleData.BHZhiWu == 1)
        {
            btn_LeaveGuild.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("解散公会");
        }
        else
        {
            btn_LeaveGuild.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("离开公会");
        }

        // The same approveEnter value decides whether the add, audit and invite-friend buttons
        // show, and an open add window is closed when the player lacks that permission.
        var curZhuanQData = DataTableManager.Get<ConfigGuild>().permissionDic[GameGlobal.Data.roleData.BHZhiWu];
        int approveEnter = curZhuanQData.approveEnter;
        btn_AddMember.gameObject.SetActive(approveEnter == 1);
        btn_MemberAudit.gameObject.SetActive(approveEnter == 1);
        btn_AddMemberInFriend.gameObject.SetActive(approveEnter == 1);

        if (_AddMemberWin.gameObject.activeSelf && approveEnter != 1)
        {
            this._AddMemberWin.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the list in the chosen sort order, then stable-partitions it so online members come
    /// first, each group keeping the chosen order.
    /// </summary>
    List<BangHuiMemberData> OrderMemberList()
    {
        List<BangHuiMemberData> re = null;
        switch (_sortType)
        {
            case MemberSortType.ByLevel:
                // The level key counts each change-life level as 100 levels. For example, level 80
                // with 1 change-life gives 180, which ranks above level 95 with none at 95.
                re = !_increasing_1 ?
                    GuildMembersInfo.OrderByDescending(info => info.Level + info.BangHuiMemberChangeLifeLev * 100).ToList() :
                    GuildMembersInfo.OrderBy(info => info.Level + info.BangHuiMemberChangeLifeLev * 100).ToList();
                break;

            case MemberSortType.ByHighly:
                re = !_increasing_2 ?
                    GuildMembersInfo.OrderByDescending(info => info.BangGong).ToList() :
                    GuildMembersInfo.OrderBy(info => info.BangGong).ToList();
                break;

            case MemberSortType.ByGuildPos:
                re = !_increasing_3 ?
                    GuildMembersInfo.OrderByDescending(info => info.BHZhiwu).ToList() :
                    GuildMembersInfo.OrderBy(info => info.BHZhiwu).ToList();
                break;
        }
        //按在线状态排序，同一状态内保持所选的排序顺序
        var chosenOrder = new List<BangHuiMemberData>(re);
        // OnlineState 1 sorts before 0. For example, the chosen order [A offline, B online, C
        // offline] becomes [B, A, C].
        re.Sort(new Comparison<BangHuiMemberData>((a, b) =>
        {
            if (a.OnlineState == 0 && b.OnlineState == 0)
            {
                return chosenOrder.IndexOf(a).CompareTo(chosenOrder.IndexOf(b));
            }
            else if (a.OnlineState == 1 && b.OnlineState == 1)
            {
                return chosenOrder.IndexOf(a).CompareTo(chosenOrder.IndexOf(b));
            }
            else
            {
                if (a.OnlineState > b.OnlineState)
                {
                    return -1;
                }
                else if (a.OnlineState < b.OnlineState)
                {
                    return 1;
                }
            }

            return chosenOrder.IndexOf(a).CompareTo(chosenOrder.IndexOf(b));
        }));

        return re;
    }

    /// <summary>
    /// Always re-queries guild details. A negative code shows an error hint: -1050 shows the
    /// level-requirement message using the first '|'-separated field of the ZhanMengNeed parameter,
    /// and other codes show the generic error with the code. Success refreshes the page.
    /// </summary>
    public void NotifyBangHuiMemberZhiWu(int retCode, int bhid, int otherRoleID, int zhiWu)
    {
        GameNetworkManager.SpriteQueryBangHuiDetail(bhid);

        if (retCode < 0)
        {
            if (retCode == -1050)
            {
                var confStr = GameGlobal.GetSystemParamByName("ZhanMengNeed");
                var confArry = confStr.Split('|');
                HintMsgView.Hint(StringUtil.substitute(GameGlobal.GetLang("对方的角色等级小于【{0}】, 无法担任首领"), int.Parse(confArry[0])));
            }
            else
            {
                HintMsgView.Hint(StringUtil.substitute(GameGlobal.GetLang("修改成员的职务时发生错误: {0}"), retCode));
            }
        }
        else
        {
            RefreshGuildMemberPage();
        }
    }
}
