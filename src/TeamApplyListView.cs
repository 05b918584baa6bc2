/*
 * Shows a popup list of players who can be invited: friends for a team, friends for a guild, or
 * nearby players for a team. OnEnter clears old rows and sets Type from the context data, and the
 * Type setter fills the title and empty-list text and then asks the server for data. Friend lists
 * come back through PlayerInfo.friendListCallBack into R_GetFriends, and nearby players arrive
 * through the EVE_TeamWorkInviteNear event into RefreshTeamApplyList. Both paths turn records into
 * ApplyListData and pass them to Refresh, which adds one TeamApplyListViewCell per online entry
 * and shows the empty panel when no row was added.
 */
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UIFramework;

public class TeamApplyListView : BaseView
{
    /// <summary>
    /// Row model shared with TeamApplyListViewCell; applyType decides whether the row's button
    /// sends a team invite or a guild invite.
    /// </summary>
    public class ApplyListData
    {
        public int RoleID;
        public int Occupation;
        public string RoleName;
        public int Level;
        /// <summary>
        /// Multiplied by 100 and added to Level in the cell's level label.
        /// </summary>
        public int Zhuansheng;
        //组队/入帮
        public ApplyType applyType;
        //性别
        public int RoleSex;

        //在线状态
        public int OnLineState;
    }
    /// <summary>
    /// Read from the context data in OnEnter; GuildFriend rows become guild invites, while the
    /// other two kinds become team invites.
    /// </summary>
    public enum ViewType
    {
        Frient,
        PeopleNearby,
        GuildFriend,
    }
    public enum ApplyType
    {
        Team,
        Guild,
    }
    

    private Transform cellParent;
    /// <summary>
    /// Hidden template that Refresh clones for each row.
    /// </summary>
    private GameObject cell;
    private GameObject memberNull;
    private Text txtNull;

    private ViewType mType;

    /// <summary>
    /// Write-only switch for the empty-list panel.
    /// </summary>
    public bool MemberIsNull
    {
        set
        {
            memberNull.SetActive(value);
        }
    }

    /// <summary>
    /// Setting this starts a request. Frient and GuildFriend subscribe R_GetFriends before asking
    /// for friends so that the reply reaches this view. PeopleNearby depends on the event
    /// subscription made in Awake.
    /// </summary>
    private ViewType Type
    {
        get { return mType; }
        set
        {
            mType = value;
            switch (value)
            {
                case ViewType.Frient:
                    txtNull.text = GameGlobal.GetLang("没有找到合适的好友");
                    transform.Find("Title").GetComponent<Text>().text = GameGlobal.GetLang("邀请好友");
                    PlayerInfo.friendListCallBack += R_GetFriends;
                    GameNetworkManager.S_GetFriends();
                    break;
                case ViewType.PeopleNearby:
                    txtNull.text = GameGlobal.GetLang("附近没有合适的玩家");
                    transform.Find("Title").GetComponent<Text>().text = GameGlobal.GetLang("附近的人");
                    GameNetworkManager.S_GetPeopleNearby(0);
                    break;
                case ViewType.GuildFriend:
                    txtNull.text = GameGlobal.GetLang("没有找到合适的好友");
                    transform.Find("Title").GetComponent<Text>().text = GameGlobal.GetLang("邀请好友");
                    PlayerInfo.friendListCallBack += R_GetFriends;
                    GameNetworkManager.S_GetFriends();
                    break;
            }
        }
    }

    void Awake()
    {
        cellParent = transform.Find("Scroll View/Viewport/Content");
        cell = transform.Find("Cell").gameObject;
        memberNull = transform.Find("Null").gameObject;
        txtNull = transform.Find("Null/Text").GetComponent<Text>();

        transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(()=> 
        {
            UISystem.Pop(UIFramework.UIType.TeamApplyListView);
        });

        // The sound plays on press-down, while closing happens on click.
        EventTriggerListener.Get(transform.Find("Btn_Close").gameObject).onDown = (GameObject o)=>
            {
                GlobalMethod.PlayUISound("ui_8", "ui");
            };

        // The template stays hidden so that only its clones appear in the list.
        cell.SetActive(false);

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_TeamWorkInviteNear,RefreshTeamApplyList);
        MonoEventManager.Subscribe<BangHuiMemberUpdateData>(gameObject,LogicEventName.EVE_MemberUpdate,LogicEventName.GROUP_UI, MemberAppleUpdate);
    }

    /// <summary>
    /// Closes the list when the update concerns the local role and that role's guild post no longer
    /// has approveEnter equal to 1; updates about other members, or with no role data, are ignored.
    /// </summary>
    private void MemberAppleUpdate(BangHuiMemberUpdateData data)
    {
        if (data == null)
        {
            return;
        }
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        if (data.Member.RoleID == GameGlobal.Data.roleData.RoleID)
        {
            if (DataTableManager.Get<ConfigGuild>().permissionDic[GameGlobal.Data.roleData.BHZhiWu].approveEnter != 1)
            {
                UISystem.Pop(UIFramework.UIType.TeamApplyListView);
            }
        }
    }


    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        // Rows from an earlier opening are removed before the new request adds more.
        UIUtility.DestroyAllChild(cellParent);
        // The context data must be a ViewType; this cast throws on any other type.
        Type = (ViewType)UItype.Data;
    }

    /// <summary>
    /// T[0] is expected to be ListRolesData. Any other type becomes null, which R_GetPeopleNearby
    /// turns into an empty list.
    /// </summary>
    public void RefreshTeamApplyList(LogicEventType e, object[] T)
    {
        ListRolesData _data = T[0] as ListRolesData;
        R_GetPeopleNearby(_data);
    }

    /// <summary>
    /// Only adds rows and never clears them, because OnEnter does the clearing. Null entries and
    /// entries with OnLineState 0 are skipped. For example, entries with states 1, 0 and 1 give two
    /// rows and keep the empty panel hidden.
    /// </summary>
    public void Refresh(List<ApplyListData> cellDatas)
    {
        int count = 0;
        if (cellDatas != null && cellDatas.Count > 0)
            foreach (var cellData in cellDatas)
            {
                if (cellData != null)
                {
                    if(cellData.OnLineState != 0)
                    {
                        //if friend Online
                        count++;
                        TeamApplyListViewCell teamApplyListViewCell = UIUtility.AddCell<TeamApplyListViewCell>(cell, cellParent);
                        if (teamApplyListViewCell != null)
                        {
                            teamApplyListViewCell.Data = cellData;

                        }
                    }

                }
            }
        // Also true for a null or empty input, so the empty text shows.
        MemberIsNull = (count == 0);
    }

    public void R_GetFriends(List<FriendData> fList)
    {
        // Unsubscribes first so that each request is handled once.
        PlayerInfo.friendListCallBack -= R_GetFriends;
        var _data = fList;

        List<ApplyListData> cellDatas = new List<ApplyListData>();
        if (_data != null && _data.Count > 0)
        {
            foreach (var data in _data)
            {
                if (data != null)
                {
                    if (Type == ViewType.Frient)
                    {
                        // Only FriendType 0, 4 and 5 pass.
                        if (data.FriendType != 0 &&
                            data.FriendType != 4 &&
                            data.FriendType != 5)
                            continue;


                        // Members of the current team are left out.
                        if (GameGlobal.Data.CurrentTeamData != null &&
                            GameGlobal.Data.CurrentTeamData.TeamRoles != null &&
                            GameGlobal.Data.CurrentTeamData.TeamRoles.Exists(q => q.RoleID == data.OtherRoleID))
                            continue;

                        ApplyListData temp = new ApplyListData();
                        temp.RoleID = data.OtherRoleID;
                        temp.Occupation = data.Occupation;
                        temp.RoleName = data.OtherRoleName;
                        temp.Level = data.OtherLevel;
                        temp.Zhuansheng = data.FriendChangeLifeLev;
                        temp.applyType = ApplyType.Team;
                        temp.RoleSex = data.RoleSex;
                        temp.OnLineState = data.OnlineState;
                        cellDatas.Add(temp);
                    }
                    else if (Type == ViewType.GuildFriend)
                    {
                        // GuildFriend keeps only friends with no guild (BHID 0 or less) who have
                        // OnlineState 1.
                        if (data.BHID > 0)
                            continue;

                        if (data.OnlineState != 1)
                            continue;

                        ApplyListData temp = new ApplyListData();
                        temp.RoleID = data.OtherRoleID;
                        temp.Occupation = data.Occupation;
                        temp.RoleName = data.OtherRoleName;
                        temp.Level = data.OtherLevel;
                        temp.Zhuansheng = data.FriendChangeLifeLev;
                        temp.applyType = ApplyType.Guild;
                        temp.RoleSex = data.RoleSex;
                        temp.OnLineState = data.OnlineState;
                        cellDatas.Add(temp);
                    }
                }
            }
        }
        Refresh(cellDatas);
    }

    /// <summary>
    /// Nearby results carry no online flag, so each gets OnLineState 1 to pass Refresh's filter. A
    /// null result or a null SearchRoleDataList ends in the empty panel.
    /// </summary>
    public void R_GetPeopleNearby(ListRolesData applylist)
    {

        var _data = applylist;

        List<ApplyListData> cellDatas = new List<ApplyListData>();
        if (_data != null && _data.SearchRoleDataList != null)
        {
            foreach (var data in _data.SearchRoleDataList)
            {
                ApplyListData temp = new ApplyListData();
                temp.RoleID = data.RoleID;
                temp.Occupation = data.Occupation;
                temp.RoleName = data.RoleName;
                temp.Level = data.Level;
                temp.Zhuansheng = data.ChangeLifeLev;
                temp.applyType = ApplyType.Team;
                temp.RoleSex = data.RoleSex;
                temp.OnLineState = 1;
                cellDatas.Add(temp);
            }
        }
        Refresh(cellDatas);
    }
}
