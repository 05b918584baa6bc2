/*
 * Keeps the client's copy of a team made of squads and runs every team request and reply over the
 * TCP connection. Each Send method builds a request object, turns it into a packet through
 * DataHelper with its request message ID, and sends it. Most senders first check
 * GameGlobal.Data.PlayGame. Each reply handler is bound by AddServerMsg to a type mapped in
 * RegisterServerMsg. A handler casts the reply and sends any code other than 1 to
 * IsDisposeErrorCode as a hint, then edits the shared static collections and publishes a
 * LogicEvnetSystem refresh event. The query helpers near the end read the same static state, and
 * Reset empties it when the local player leaves or the team is dissolved.
 */
using System.Collections.Generic;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;

/// <summary> 
///TeamWorkManager
/// </summary>
public class TeamWorkManager
{
    /// <summary>
    /// Squad held for UI code between steps; only SetSaveTeamData, GetSaveTeamData and Reset touch
    /// it here.
    /// </summary>
    public static TeamworkTeamData saveTeamData = null;
    /// <summary>
    /// Member held for UI code between steps; only SetSaveMemberData, GetSaveMemberData and Reset
    /// touch it here.
    /// </summary>
    public static TeamMemberData saveMemberData = null;


    /// <summary>
    /// Whole team as last taken from a create reply or a TeamworkData message; null means no team,
    /// which IsHaveTeamWork and GetLeaderInfo rely on.
    /// </summary>
    private static TeamworkData teamWorkInfo = null;//组队数据
    /// <summary>
    /// Squads keyed by TeamID, each holding its members in TeamRoles with the squad captain at
    /// index 0 (see IsCaptainByIRole). Replaced wholesale by create and data replies, edited in
    /// place by pushes and layout replies.
    /// </summary>
    public static Dictionary<int, TeamworkTeamData> teamworkMemberDataDict = new Dictionary<int, TeamworkTeamData>();
    /// <summary>
    /// Role IDs of administrators; TeamWorkRevokeMgr edits it and GetAddministerInfoList turns it
    /// into member objects.
    /// </summary>
    public static List<int> addministerIdList = new List<int>();//管理员ID
    /// <summary>
    /// Cache that GetAddministerInfoList clears and refills on every call, so its contents change
    /// under anyone holding it.
    /// </summary>
    public static List<TeamMemberData> addministerList = new List<TeamMemberData>();//管理员列表数据
    /// <summary>
    /// Pending applications keyed by applicant RoleID, so a repeated application from the same role
    /// overwrites its entry.
    /// </summary>
    public static Dictionary<int, TeamMemberData> applyMemberList = new Dictionary<int, TeamMemberData>();//申请都列表
    /// <summary>
    /// Role IDs reported ready by the latest successful ready reply; each such reply replaces the
    /// whole list.
    /// </summary>
    public static List<int> readyRoleIDList = new List<int>();//准备ID

    /// <summary>
    /// Selected detail view; SetMemberCanvas documents 0 as the member view and 1 as the capacity
    /// view, and Reset puts it back to 0.
    /// </summary>
    public static int saveCanvas = 0;

    /// <summary>
    /// Role whose details are being viewed; Reset leaves it unchanged.
    /// </summary>
    public static int currChoiseRoleId = 0;//查看详情的玩家Id

    #region ServerMsg

    #region RegisterServerMsg 注册
    /// <summary>
    /// Tells the network layer which proto type to deserialize for each team message ID; the 17 IDs
    /// here match, one for one, the 17 listeners bound in AddServerMsg.
    /// </summary>
    public static void RegisterServerMsg()
    {
        // 组队模块 
        //请求创建组队 [idsource:TeamworkCreate->TeamworkCreateReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkCreateReply, typeof(TeamworkCreateReply));
        //请求解散组队 [idsource:TeamworkDestroy->TeamworkDestroyReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkDestroyReply, typeof(TeamworkDestroyReply));
        //回复组队 [idsource:TeamworkApply->TeamworkApplyReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkApplyReply, typeof(TeamworkApplyReply));
        //回复申请加入结果 [idsource:TeamworkReApply->TeamworkReApplyReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkReApplyReply, typeof(TeamworkReApplyReply));
        //发送组队邀请 [idsource:TeamworkInvite->TeamworkInviteReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkInviteReply, typeof(TeamworkInviteReply));
        //回复组队邀请 [idsource:TeamworkReInvite->TeamworkReInviteReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkReInviteReply, typeof(TeamworkReInviteReply));
        //请求将玩家踢出队伍 [idsource:TeamworkRemove->TeamworkRemoveReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkRemoveReply, typeof(TeamworkRemoveReply));
        //玩家退出队伍 [idsource:TeamworkQuit->TeamworkQuitReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkQuitReply, typeof(TeamworkQuitReply));
        //请求队长转让 [idsource:TeamworkAppoint->TeamworkAppointReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkAppointReply, typeof(TeamworkAppointReply));
        //请求任命或撤销管理员 [idsource:TeamworkRevokeMgr->TeamworkRevokeMgrReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkRevokeMgrReply, typeof(TeamworkRevokeMgrReply));
        //队长发起准备指令 [idsource:TeamworkReady->TeamworkReadyReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkReadyReply, typeof(TeamworkReadyReply));
        //管理成员位置 [idsource:TeamworkMgrMember->TeamworkMgrMemberReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkMgrMemberReply, typeof(TeamworkMgrMemberReply));
        //请求队伍数据[idsource:TeamworkData]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkData, typeof(TeamworkData));
        //单个队员变化推送[idsource:TeamworkMemberData]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkMemberData, typeof(TeamworkMemberData));
        //小队变化推送[idsource:TeamworkTeamData]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkTeamData, typeof(TeamworkTeamData));
        //队长转让 [idsource:TeamworkSetLeader->TeamworkSetLeaderReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkSetLeaderReply, typeof(TeamworkSetLeaderReply));
        //组队目标 [idsource:TeamworkSetTarget->TeamworkSetTargetReply]
        NetworkEventSystem.RegisterServerMsgType((int)MsgIdDef.Proto_MsgID.TeamworkSetTargetReply, typeof(TeamworkSetTargetReply));
    }
    #endregion

    #region AddServerMsgListener 监听
    /// <summary>
    /// Binds each reply ID to its handler in this class; a message whose ID has no listener here
    /// reaches none of this code.
    /// </summary>
    public static void AddServerMsg()
    {
        //请求创建组队回复
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkCreateReply, TeamWorkCreate);
        //请求解散组队回复
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkDestroyReply, TeamWorkDestroy);
        //回复组队
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkApplyReply, TeamWorkApply);
        //回复组队结果
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkReApplyReply, TeamWorkApplyReply);
        //发起组队邀请
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkInviteReply, TeamWorkInvite);
        //回复组队邀请
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkReInviteReply, TeamWorkInviteReply);
        //请求将玩家踢出队伍
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkRemoveReply, TeamWorkRemove);
        //请求将玩家退出队伍
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkQuitReply, TeamWrokQuit);
        // 请求队长转让
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkAppointReply, TeamWorkAppoint);
        // 请求任命或撤销管理员
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkRevokeMgrReply, TeamWorkRevokeMgr);
        // 队长发起准备指令
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkReadyReply, TeamWorkReadyConfirm);
        // 管理成员位置
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkMgrMemberReply, TeamWorkMgrMember);
        //请求队伍数据
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkData, TeamWorkData);
        //单个队员变化推送
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkMemberData, TeamWorkNotifyMember);
        // 小队变化推送
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkTeamData, TeamWorkNotifyTeam);
        // 队长转让
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkSetLeaderReply, TeamWorkSetLeader);
        // 队伍目标
        NetworkEventSystem.AddServerMsgListener((int)MsgIdDef.Proto_MsgID.TeamworkSetTargetReply, TeamWorkSetTaget);   
    }
    #endregion

    #endregion

    #region 初始重置数据
    /// <summary>
    /// Drops all team state: the team object, the squads, the admin IDs and cache, the
    /// applications, the ready list, the UI scratch squad and member, and the canvas selection.
    /// Called after the local player is kicked, quits or dissolves the team.
    /// </summary>
    public static void Reset()
    {
        teamWorkInfo = null;
        teamworkMemberDataDict.Clear();
        addministerIdList.Clear();
        addministerList.Clear();
        applyMemberList.Clear();
        readyRoleIDList.Clear();

        SetSaveTeamData(null);
        SetSaveMemberData(null);
        SetMemberCanvas();
    }
    #endregion

    #region 创建队伍
    /// <summary>
    /// Asks the server to create a team for roleId; the reply is handled in TeamWorkCreate.
    /// </summary>
    public static void SendTeamWorkCreate(int roleId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        TeamworkCreate teamWorkCreat = new TeamworkCreate();
        teamWorkCreat.RoleID = roleId;

        // Build-and-send pattern used by every sender: serialize with the request ID through the
        // client's packet pool, then SendData.
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(teamWorkCreat, GameNetworkManager.tcpClient.OutPacketPool, (int)MsgIdDef.Proto_MsgID.TeamworkCreate);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// Create reply: maps the known failure codes to localized text, stops on any code other than
    /// 1, and otherwise adopts the team data and opens the team view.
    /// </summary>
    public static void TeamWorkCreate(NetworkEventArgs e)
    {
        TeamworkCreateReply reply = e.protoObj as TeamworkCreateReply;
        if (reply == null)
        {
            return;
        }
        // Codes not named in the switch leave this value unchanged and are still rejected by
        // IsDisposeErrorCode.
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("已经存在团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("创建团队失败");
                break;          
        }

        // Only code 1 gets past this check; -1, -2 and any other code stop here after the hint.
        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        // 赋值数据
        teamWorkInfo = reply.GameTeamworkData;

        // Each collection is replaced only when the reply carries it; a null field keeps the
        // previous local collection.
        if(teamWorkInfo.TeamworkMemberDataDict != null)
        {
            teamworkMemberDataDict = teamWorkInfo.TeamworkMemberDataDict;
        }

        if(teamWorkInfo.MgrRoleIDList != null)
        {
            addministerIdList = teamWorkInfo.MgrRoleIDList;
        }
           

        // Calls back into ShowTeamWorkView, which now finds teamWorkInfo set and pushes the view,
        // as long as GameGlobal.Data.CurrentTeamData is non-null as well.
        ShowTeamWorkView();
    }

    /// <summary>
    /// Entry point for the team screen. It pushes TeamWorkContext when IsHaveTeamWork holds.
    /// Otherwise it requests a team for the local role, and TeamWorkCreate calls back here once the
    /// data arrives.
    /// </summary>
    public static void ShowTeamWorkView()
    {
        if (IsHaveTeamWork())
        {
            UISystem.Push(new TeamWorkContext());
        }
        else
        {
            SendTeamWorkCreate(GameGlobal.Data.roleData.RoleID);
        }
    }
    #endregion

    #region 解散队伍
    /// <summary>
    /// Shows a confirmation box first; the dissolve request with the local RoleID is sent only from
    /// the confirm choice, and its reply goes to TeamWorkDestroy.
    /// </summary>
    public static void SendTeamWorkDestroy()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string[] strButton = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        string strTitle = GameGlobal.GetLang("提示");
        string strMeg = GameGlobal.GetLang("确定解散团队吗？");
        string[] strBt = strButton;
        HintMsgView.ShowMessageBox(strTitle, strMeg, strBt,
        i =>
        {
            // Choice 1 closes the box with no request; choice 2 builds and sends TeamworkDestroy.
            switch (i)
            {
                case 1:
                    break;
                case 2:
                    int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkDestroy;
                    TeamworkDestroy teamWorkDestroy = new TeamworkDestroy();
                    teamWorkDestroy.RoleID = GameGlobal.Data.roleData.RoleID;
                    TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(teamWorkDestroy, GameNetworkManager.tcpClient.OutPacketPool, socketID);
                    GameNetworkManager.tcpClient.SendData(packet);
                    break;
            }
        });
    }

    /// <summary>
    /// On success closes the team view and clears all local state through Reset; on failure only
    /// the hint is shown.
    /// </summary>
    public static void TeamWorkDestroy(NetworkEventArgs e)
    {
        TeamworkDestroyReply reply = e.protoObj as TeamworkDestroyReply;
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("未找到团队数据");
                break;
            case -3:
                strEC = GameGlobal.GetLang("非团长不能解散团队");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        // Same Pop-then-Reset pair used when the local player is kicked or quits.
        UISystem.Pop(UIFramework.UIType.TeamWorkUIView);
        Reset();
    }
    #endregion

    #region 请求组队申请
    /// <summary>
    /// Sends an application carrying roleId and applyRoleID; the reply is handled in TeamWorkApply.
    /// </summary>
    public static void SendTeamWorkApply(int roleId, int applyRoleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkApply;
        TeamworkApply teamWorkApply = new TeamworkApply();
        teamWorkApply.RoleID = roleId;
        teamWorkApply.ApplyRoleID = applyRoleID;

        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(teamWorkApply, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// Apply reply: records the applicant and may vibrate the device. Vibration needs all three of
    /// these: the local player leads the team, the game's CloseGameShake setting is off, and
    /// IsOpenApplyTeamWorkShake is true.
    /// </summary>
    public static void TeamWorkApply(NetworkEventArgs e)
    {
        TeamworkApplyReply reply = e.protoObj as TeamworkApplyReply;

        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前有团队，不能申请其他团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("申请的目标角色不在线或者不存在");
                break;
            case -3:
                strEC = GameGlobal.GetLang("申请的团队不存在");
                break;
            case -4:
                strEC = GameGlobal.GetLang("再30s内不能再次发起申请");
                break;
            case -5:
                strEC = GameGlobal.GetLang("不是队长不能申请团队");
                break;
            case -6:
                strEC = GameGlobal.GetLang("只有同阵营的玩家才能组团");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        // A successful reply without an applicant changes nothing.
        if (reply.ApplyMember == null)
        {
            return;
        }

        // The indexer adds or overwrites by RoleID; two applications from role 42 leave a single
        // entry.
        applyMemberList[reply.ApplyMember.RoleID] = reply.ApplyMember;
        bool isShake = false;
        // Checked with the local RoleID; for a non-leader the entry is still stored but the device
        // never vibrates.
        if (IsTeamWorkLeader(GameGlobal.Data.roleData.RoleID))
        {
            isShake = true;
        }

        if (!GameGlobal.Data.SysSetting.CloseGameShake)//设置的震动开关
        {
            if (isShake && GetApplyTeamWorkShake())
            {
                Handheld.Vibrate();
            }
        }
    }
    #endregion

    #region 回复组队申请
    /// <summary>
    /// applyResult takes a TeamworkAgreeEnum value; the all-agree and all-refuse values make
    /// TeamWorkApplyReply empty the whole list.
    /// </summary>
    public static void SendTeamWorkApplyReply(int roleId, int applyRoleID, int applyResult)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkReApply;
        TeamworkReApply teamWorkReApply = new TeamworkReApply();
        teamWorkReApply.RoleID = roleId;
        teamWorkReApply.ApplyRoleID = applyRoleID;
        teamWorkReApply.ApplyResult = applyResult;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(teamWorkReApply, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// On success removes the answered application, or all of them, from applyMemberList, then
    /// publishes EVE_TeamWorkTeamApplyRefresh so the list can redraw.
    /// </summary>
    public static void TeamWorkApplyReply(NetworkEventArgs e)
    {
        TeamworkReApplyReply reply = e.protoObj as TeamworkReApplyReply;
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("只有队长才能进行此操作");
                break;
            case -3:
                strEC = GameGlobal.GetLang("未找到的结果");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        if (reply == null)
        {
            return;
        }

        // A bulk answer clears every pending entry. A single answer removes only
        // reply.ApplyRoleID, and an ID that is not in the list is ignored.
        if (reply.ApplyResult == (int)TeamworkAgreeEnum.teamworkallrefuse || reply.ApplyResult == (int)TeamworkAgreeEnum.teamworkallagree)
        {
            applyMemberList.Clear();
        }
        else
        {
            if (applyMemberList.ContainsKey(reply.ApplyRoleID))
            {
                applyMemberList.Remove(reply.ApplyRoleID);
            }
        }

        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkTeamApplyRefresh);
    }
    #endregion

    #region 请求组队邀请
    /// <summary>
    /// Invites inviteRoleID into roleId's team; the reply is handled in TeamWorkInvite.
    /// </summary>
    public static void SendTeamWorkInvite(int roleId, int inviteRoleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkInvite;
        TeamworkInvite teamWokrInvite = new TeamworkInvite();
        teamWokrInvite.RoleID = roleId;
        teamWokrInvite.InviteRoleID = inviteRoleID;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(teamWokrInvite, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// After a successful reply, returns at once when InviteRoleID is the local role. Otherwise it
    /// shows a refuse/agree box built from InviteRoleNmae, and the choice goes back through
    /// SendTeamWorkInviteReply addressed to InviteRoleID.
    /// </summary>
    public static void TeamWorkInvite(NetworkEventArgs e)
    {
        TeamworkInviteReply inviteReply = e.protoObj as TeamworkInviteReply;

        string strEC = string.Empty;
        switch (inviteReply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("对方不在线");
                break;
            case -10:
                strEC = GameGlobal.GetLang("已经有团队了");
                break;
            case -11:
                strEC = GameGlobal.GetLang("人数已满");
                break;
        }

        if (!IsDisposeErrorCode(inviteReply.ErrorCode, 1, strEC))
        {
            return;
        }

        if(inviteReply.InviteRoleID == GameGlobal.Data.roleData.RoleID)
        {
            return;
        }


        string[] strButton = new string[2] { GameGlobal.GetLang("拒绝"), GameGlobal.GetLang("同意") };
        string strTitle = GameGlobal.GetLang("提示");
        string strMeg = GameGlobal.GetLang(string.Format("{0}邀请你进入团队", inviteReply.InviteRoleNmae));
        HintMsgView.ShowMessageBox(strTitle, strMeg, strButton,
        i =>
        {
            switch (i)
            {
                case 1:  // 拒绝
                    SendTeamWorkInviteReply(GameGlobal.Data.roleData.RoleID, inviteReply.InviteRoleID, (int)TeamworkAgreeEnum.teamworkrefuse);
                    break;
                case 2:   // 同意
                    SendTeamWorkInviteReply(GameGlobal.Data.roleData.RoleID, inviteReply.InviteRoleID, (int)TeamworkAgreeEnum.teamworkagree);
                    break;
            }
        });
    }
    #endregion

    #region 请求回复组队邀请
    /// <summary>
    /// Sends the local answer to an invitation; applyResult is a TeamworkAgreeEnum value.
    /// </summary>
    public static void SendTeamWorkInviteReply(int roleId, int inviteRoleID, int applyResult)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkReInvite;
        TeamworkReInvite teamWokrReInvite = new TeamworkReInvite();
        teamWokrReInvite.RoleID = roleId;
        teamWokrReInvite.InviteRoleID = inviteRoleID;
        teamWokrReInvite.ApplyResult = applyResult;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(teamWokrReInvite, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// Only failures produce visible effects here; a successful reply changes no state in this
    /// handler.
    /// </summary>
    public static void TeamWorkInviteReply(NetworkEventArgs e)
    {
        TeamworkReInviteReply reply = e.protoObj as TeamworkReInviteReply;
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("对方不在线");
                break;
            case -3:
                strEC = GameGlobal.GetLang("先退出自己的团队");
                break;
            case -4:
                strEC = GameGlobal.GetLang("对方没有团队");
                break;
            case -10:
                strEC = GameGlobal.GetLang("已经有团队了");
                break;
            case -11:
                strEC = GameGlobal.GetLang("人数已满");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }
    }
    #endregion

    #region 请求将玩家踢出队伍
    /// <summary>
    /// Asks the server to remove removeRoleID from roleId's team; the reply is handled in
    /// TeamWorkRemove.
    /// </summary>
    public static void SendTeamWorkRemove(int roleId, int removeRoleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkRemove;
        TeamworkRemove revokeMgr = new TeamworkRemove();
        revokeMgr.RoleID = roleId;
        revokeMgr.RemoveRoleID = removeRoleID;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// Kick reply. When the removed role is the local player, the team view closes and all state is
    /// reset. Otherwise only that member leaves its squad and the view refreshes.
    /// </summary>
    public static void TeamWorkRemove(NetworkEventArgs e)
    {
        TeamworkRemoveReply reply = e.protoObj as TeamworkRemoveReply;
        if (reply == null)
        {
            return;
        }
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("不是团长，不能踢别人");
                break;
            case -3:
                strEC = GameGlobal.GetLang("玩家不在线或者不存在");
                break;
            case -4:
                strEC = GameGlobal.GetLang("不在同一个团队");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }
        if (reply.RemoveRoleID == GameGlobal.Data.roleData.RoleID)
        {
            UISystem.Pop(UIFramework.UIType.TeamWorkUIView);
            Reset();
        }
        else
        {
            RemoveMemberInfoToTeamWork(reply.RemoveRoleID);
            LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkViewRefresh);
        }

    }
    #endregion

    #region 请求退出队伍
    /// <summary>
    /// Leaves the current team as the local role; the reply is handled in TeamWrokQuit.
    /// </summary>
    public static void SendTeamWorkQuit()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkQuit;
        TeamworkQuit revokeMgr = new TeamworkQuit();
        revokeMgr.RoleID = GameGlobal.Data.roleData.RoleID;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// Same split as TeamWorkRemove, keyed on reply.RoleID: the local player leaving resets
    /// everything, another member leaving is removed from the squads. This reply carries its code
    /// in ErrorCole.
    /// </summary>
    public static void TeamWrokQuit(NetworkEventArgs e)
    {
        TeamworkQuitReply reply = e.protoObj as TeamworkQuitReply;
        string strEC = string.Empty;

        switch (reply.ErrorCole)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("离开团队失败");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCole, 1, strEC))
        {
            return;
        }

        if (reply.RoleID == GameGlobal.Data.roleData.RoleID)
        {
            UISystem.Pop(UIFramework.UIType.TeamWorkUIView);
            Reset();
        }
        else
        {
            RemoveMemberInfoToTeamWork(reply.RoleID);
            LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkViewRefresh);
        }

    }
    #endregion

    #region 队长转让
    /// <summary>
    /// Requests that team leadership pass from roleId to appointRoleID.
    /// </summary>
    public static void SendTeamWorkAppoint(int roleId, int appointRoleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkAppoint;
        TeamworkAppoint revokeMgr = new TeamworkAppoint();
        revokeMgr.RoleID = roleId;
        revokeMgr.AppointRoleID = appointRoleID;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// On success writes AppointRoleID into TeamworkRoleID, the field GetLeaderInfo and
    /// IsTeamWorkLeader read, then publishes both the view and the leader refresh events.
    /// </summary>
    public static void TeamWorkAppoint(NetworkEventArgs e)
    {
        TeamworkAppointReply reply = e.protoObj as TeamworkAppointReply;
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("发起人不是团长");
                break;
            case -3:
                strEC = GameGlobal.GetLang("不在线");
                break;
            case -4:
                strEC = GameGlobal.GetLang("不在同一个团队");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        // Without team data there is no leader field to update, so neither event is published.
        if (teamWorkInfo == null)
        {
            return;
        }
        teamWorkInfo.TeamworkRoleID = reply.AppointRoleID;

        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkViewRefresh);
        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkLeaderRefresh);
    }
    #endregion

    #region 请求任命或者撤销管理员
    /// <summary>
    /// mgrType comes back in the reply: 1 appoints and 2 revokes, as handled in TeamWorkRevokeMgr.
    /// </summary>
    public static void SendTeamWorkRevokeMgr(int roleId, int mgrRoleID, int mgrType)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkRevokeMgr;
        TeamworkRevokeMgr revokeMgr = new TeamworkRevokeMgr();
        revokeMgr.RoleID = roleId;
        revokeMgr.MgrRoleID = mgrRoleID;
        revokeMgr.MgrType = mgrType;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// On success edits addministerIdList. MgrType 1 appends MgrRoleID, 2 removes its first
    /// occurrence, and any other value changes nothing; the view refreshes in every success case.
    /// </summary>
    public static void TeamWorkRevokeMgr(NetworkEventArgs e)
    {
        TeamworkRevokeMgrReply reply = e.protoObj as TeamworkRevokeMgrReply;
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("发起人不是团长");
                break;
            case -3:
                strEC = GameGlobal.GetLang("不在线");
                break;
            case -4:
                strEC = GameGlobal.GetLang("不在同一个团队");
                break;
            case -5:
                strEC = GameGlobal.GetLang("已经是管理员");
                break;
            case -6:
                strEC = GameGlobal.GetLang("人数已达上限");
                break;
            case -7:
                strEC = GameGlobal.GetLang("目标角色不是管理员");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        if (addministerIdList == null && reply == null)
        {
            return;
        }
        if (reply.MgrType == 1)
        {
            addministerIdList.Add(reply.MgrRoleID);
        }
        else if (reply.MgrType == 2)
        {
            addministerIdList.Remove(reply.MgrRoleID);
        }
        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkViewRefresh);
    }
    #endregion

    #region 队长发起准备
    /// <summary>
    /// Sends the local role's ready state. The prompt in TeamWorkReadyConfirm answers with 0 or 1,
    /// and that prompt opens only for replies whose IsReady is 2.
    /// </summary>
    public static void SendTeamWorkReadyConfirm(int isReady)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkReady;
        TeamworkReady revokeMgr = new TeamworkReady();
        revokeMgr.RoleID = GameGlobal.Data.roleData.RoleID;
        revokeMgr.IsReady = isReady;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// On success replaces readyRoleIDList with the reply's list and refreshes. Then, for replies
    /// started by another role with IsReady 2, it asks the local player to confirm.
    /// </summary>
    public static void TeamWorkReadyConfirm(NetworkEventArgs e)
    {
        TeamworkReadyReply reply = e.protoObj as TeamworkReadyReply;
        if (reply == null)
        {
            return;
        }
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("只有队长才能发起准备");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        // Cleared first so roles absent from the new reply drop out; a null ReadyRoleIDList leaves
        // the list empty.
        readyRoleIDList.Clear();
        if (reply.ReadyRoleIDList != null)
        {
            foreach (var item in reply.ReadyRoleIDList)
            {
                readyRoleIDList.Add(item);
            }
        }

        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkViewRefresh);

        if (reply.RoleID == GameGlobal.Data.roleData.RoleID)
        {
            // 如果是发起的的人则不弹出
            return;
        }

        // A reply from another member with IsReady 1 only updates the ready list; only IsReady 2
        // opens the box.
        if (reply.IsReady == 2)
        {
            string[] strButton = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            string strTitle = GameGlobal.GetLang("提示");
            string strMeg = GameGlobal.GetLang("团长发起了准备确认，是否准备完毕？");
            string[] strBt = strButton;
            HintMsgView.ShowMessageBox(strTitle, strMeg, strBt,
            i =>
            {
                switch (i)
                {
                    case 1:  //拒绝
                        SendTeamWorkReadyConfirm(0);
                        break;
                    case 2:  // 允许
                        SendTeamWorkReadyConfirm(1);
                        break;
                }
            }, "teamWorkReadyComfirm", false, 30);
        }
    }
    #endregion

    #region 管理成员位置
    /// <summary>
    /// Sends a position change for roleId, copying teamId, groupIndex, teamIndex and index into
    /// TeamID, GroupIndex, TeamIndex and MemberIndex; the reply is handled in TeamWorkMgrMember.
    /// </summary>
    public static void SendTeamWorkMgrMember(int roleId, int teamId, int groupIndex, int teamIndex, int index)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkMgrMember;
        TeamworkMgrMember revokeMgr = new TeamworkMgrMember();
        revokeMgr.RoleID = roleId;
        revokeMgr.TeamID = teamId;
        revokeMgr.GroupIndex = groupIndex;
        revokeMgr.TeamIndex = teamIndex;
        revokeMgr.MemberIndex = index;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// On success applies the layout change. It first deletes RemoveTeamID when that is nonzero,
    /// then stores each squad in UpdateTeamWork by its TeamID, replacing or adding it.
    /// </summary>
    public static void TeamWorkMgrMember(NetworkEventArgs e)
    {
        TeamworkMgrMemberReply reply = e.protoObj as TeamworkMgrMemberReply;
        if (reply == null)
        {
            return;
        }
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("当前没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("只有队长或者管理员才能进行此操作");
                break;
            case -3:
                strEC = GameGlobal.GetLang("玩家不在团队中");
                break;
            case -4:
                strEC = GameGlobal.GetLang("移动的队伍不存在");
                break;
            case -5:
                strEC = GameGlobal.GetLang("移动参数异常");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        // 减少队伍
        if (reply.RemoveTeamID != 0)
        {
            // Zero means no squad was removed. Removal runs before the loop, so an updated squad
            // with the same ID is stored again.
            RemoveTeamInfoToTeamWork(reply.RemoveTeamID);
        }
        
        // 同步数据
        foreach (TeamworkTeamData item in reply.UpdateTeamWork)
        {
            // Each updated squad replaces the local one whole, so member lists and order come from
            // the reply rather than being merged.
            ModifTeamInfoToTeamWork(item);
        }

        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkViewRefresh);
    }
    #endregion

    #region 请求组队数据
    /// <summary>
    /// Requests the full team state for the local role; the full-state message is handled by
    /// TeamWorkData.
    /// </summary>
    public static void SendTeamWorkData()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkReqData;
        TeamworkReqData revokeMgr = new TeamworkReqData();
        revokeMgr.RoleID = GameGlobal.Data.roleData.RoleID;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    // 组队数据
    public static void TeamWorkData(NetworkEventArgs e)
    {
        // Replaces teamWorkInfo with the received data; as in TeamWorkCreate, squads and admin IDs
        // are replaced only when present. No refresh event is published here.
        TeamworkData reply = e.protoObj as TeamworkData;

        teamWorkInfo = reply;
        if (teamWorkInfo.TeamworkMemberDataDict != null)
        {
            teamworkMemberDataDict = teamWorkInfo.TeamworkMemberDataDict;
        }

        if (teamWorkInfo.MgrRoleIDList != null)
        {
            addministerIdList = teamWorkInfo.MgrRoleIDList;
        }
    }

    // 新增队员推送
    public static void TeamWorkNotifyMember(NetworkEventArgs e)
    {
        // Adds the pushed member to its stored squad and refreshes; AddMemberInfoToTeamWork drops
        // a member whose squad is not yet stored.
        TeamworkMemberData reply = e.protoObj as TeamworkMemberData;
        AddMemberInfoToTeamWork(reply);
        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkViewRefresh);
    }

    // 小队变化推送
    public static void TeamWorkNotifyTeam(NetworkEventArgs e)
    {
        // Replaces the stored squad with the pushed one, or adds it when its TeamID is new, then
        // refreshes.
        TeamworkTeamData reply = e.protoObj as TeamworkTeamData;
        ModifTeamInfoToTeamWork(reply);
        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkViewRefresh);
    }

    /// <summary>
    /// Sends a follow state for roleId; AddServerMsg binds no listener for a follow reply, and this
    /// sender does not consult PlayGame.
    /// </summary>
    public static void SendTeamWorkFollow(int roleId, int followState)
    {
        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkFollow;
        TeamworkFollow revokeMgr = new TeamworkFollow();
        revokeMgr.RoleID = roleId;
        revokeMgr.FollowState = followState;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    //队长设置
    public static void SendTeamWorkSetLeader(int roleId, int setRoleID)
    {
        // Asks for setRoleID to become a squad captain; the reply is handled in TeamWorkSetLeader,
        // which reorders that squad locally.
        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkSetLeader;
        TeamworkSetLeader revokeMgr = new TeamworkSetLeader();
        revokeMgr.RoleID = roleId;
        revokeMgr.SetRoleID = setRoleID;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// On success moves NewLeraerID to the front of squad TeamID. Both lookups must succeed
    /// locally; if either the squad or the member is missing, nothing changes and no refresh is
    /// published.
    /// </summary>
    public static void TeamWorkSetLeader(NetworkEventArgs e)
    {
        TeamworkSetLeaderReply reply = e.protoObj as TeamworkSetLeaderReply;
        if (reply == null)
        {
            return;
        }

        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("不是团长");
                break;
            case -3:
                strEC = GameGlobal.GetLang("没找到玩家");
                break;
            case -4:
                strEC = GameGlobal.GetLang("不在一个团队");
                break;
            case -5:
                strEC = GameGlobal.GetLang("已经是队长了");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        // The squad is found by the reply's TeamID, so it must already be stored locally.
        TeamworkTeamData teamData = GetLittleTeamInfoByTeamId(reply.TeamID);
        if (teamData == null)
        { 
            return;
        }

        // The member is searched across all squads, not only in teamData.
        TeamMemberData teamMemberData = GetMemberInfoByRoleId(reply.NewLeraerID);
        if (teamMemberData == null)
        {
            return;
        }
        
        // Moving the new leader to index 0 is what makes IsCaptainByIRole report them as captain,
        // because a squad's captain is taken to be the first entry of TeamRoles.
        teamData.TeamRoles.Remove(teamMemberData);
        teamData.TeamRoles.Insert(0, teamMemberData);

        // teamData came from the dictionary, so this stores the same, now reordered, object back
        // under its TeamID.
        ModifTeamInfoToTeamWork(teamData);

        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkViewRefresh);
    }


    //设置目标
    public static void SendTeamWorkSetTaget(int roleId, int targetType, int minLevel, int maxLevel)
    {
        // Sends the wanted team target and level range; TeamWorkSetTaget copies the values
        // returned in the reply into teamWorkInfo.
        int socketID = (int)MsgIdDef.Proto_MsgID.TeamworkSetTarget;
        TeamworkSetTarget revokeMgr = new TeamworkSetTarget();
        revokeMgr.RoleID = roleId;
        revokeMgr.TargetType = targetType;
        revokeMgr.MinLimitLevel = minLevel;
        revokeMgr.MaxLimitLevel = maxLevel;
        TCPSendPacket packet = DataHelper.ObjectToTCPOutPacket(revokeMgr, GameNetworkManager.tcpClient.OutPacketPool, socketID);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// On success writes the target type and the minimum and maximum levels into teamWorkInfo when
    /// a team exists, and publishes EVE_TeamWorkTargetRefresh in either case.
    /// </summary>
    public static void TeamWorkSetTaget(NetworkEventArgs e)
    {
        TeamworkSetTargetReply reply = e.protoObj as TeamworkSetTargetReply;
        string strEC = string.Empty;
        switch (reply.ErrorCode)
        {
            case -1:
                strEC = GameGlobal.GetLang("没有团队");
                break;
            case -2:
                strEC = GameGlobal.GetLang("不是团长");
                break;
            case -3:
                strEC = GameGlobal.GetLang("团队目标未变化");
                break;
        }

        if (!IsDisposeErrorCode(reply.ErrorCode, 1, strEC))
        {
            return;
        }

        if (teamWorkInfo != null)
        {
            teamWorkInfo.TeamWorkTarget = reply.TargetType;
            teamWorkInfo.MinLimitLevel = reply.MinLimitLevel;
            teamWorkInfo.MaxLimitLevel = reply.MaxLimitLevel;
        }

        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkTargetRefresh);
    }

    // 获取朋友列表
    public static void SendTeamWorkInviteFriend()
    {
        // Delegates to GameNetworkManager; no team message is sent.
        GameNetworkManager.S_GetFriends();
    }

    // 获取附近列表
    public static void SendTeamWorkInviteNear()
    {
        // Delegates to GameNetworkManager; no team message is sent.
        GameNetworkManager.S_GetPeopleNearby(0);
    }
    #endregion

    #region 是否有团队数据

    /// <summary>
    /// 是否有团队数据
    /// </summary>
    /// <returns></returns>
    public static bool IsHaveTeamWork()
    {
        // True only when both the global CurrentTeamData and the team data held here are non-null;
        // Reset clears only the latter.
        bool hasTeamWork = false;

        if (GameGlobal.Data.CurrentTeamData != null && teamWorkInfo != null)
        {
            hasTeamWork = true;
        }
        return hasTeamWork;
    }

    public static TeamworkData GetTeamWorkInfo()
    {
        // Returns the held object itself, so callers see later field edits such as leader or
        // target changes until a new reply replaces it.
        return teamWorkInfo;
    }

    /// <summary>
    /// 是否是队长
    /// </summary>
    /// <param name="roleId">角色id</param>
    /// <returns></returns>
    public static bool IsTeamWorkLeader(int roleId = 0)
    {
        bool isTeamWorkLeader = false;

        // Example: with TeamworkRoleID 42, IsTeamWorkLeader() is true when the local RoleID is 42,
        // while IsTeamWorkLeader(7) is false.
        int currRoleID = roleId;
        if (roleId == 0)
        {
            currRoleID = GameGlobal.Data.roleData.RoleID;
        }
        // Leadership comes from TeamworkRoleID, but only if that role has a member entry in some
        // squad; otherwise GetLeaderInfo is null and the result is false.
        TeamMemberData leaderInfo = GetLeaderInfo();
        if (leaderInfo != null && currRoleID == leaderInfo.RoleID)
        {
            isTeamWorkLeader = true;
        }
        return isTeamWorkLeader;
    }

    /// <summary>
    /// 是否是管理员
    /// </summary>
    /// <param name="roleId">角色id</param>
    /// <returns></returns>
    public static bool IsTeamWorkAdministerByRoleId(int roleId)
    {
        bool isAdminister = false;

        // Rebuilds the shared admin cache on each call, so admin IDs with no member entry in any
        // squad are not counted.
        List<TeamMemberData> addministerList = GetAddministerInfoList();
        foreach (TeamMemberData item in addministerList)
        {
            if (roleId == item.RoleID)
            {
                isAdminister = true;
                break;
            }
        }
        return isAdminister;
    }

    /// <summary>
    /// 是否有管理权限
    /// </summary>
    /// <param name="roleId">角色id</param>
    /// <returns></returns>
    public static bool IsCanAdministration(int roleId)
    {
        // roleId 0 counts as the local player only in the leader check; the admin check compares 0
        // against member RoleIDs directly.
        if (IsTeamWorkLeader(roleId))
        {
            return true;
        }
        if (IsTeamWorkAdministerByRoleId(roleId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取队长数据
    /// </summary>
    /// <returns></returns>
    public static TeamMemberData GetLeaderInfo()
    {
        // No leader without team data, for example after Reset or before any team data has
        // arrived.
        if (teamWorkInfo == null)
            return null;
        // The leader object is taken from the squads, so it is null when TeamworkRoleID has no
        // entry in teamworkMemberDataDict.
        int roleID = teamWorkInfo.TeamworkRoleID;
        return GetMemberInfoByRoleId(roleID);
    }

    /// <summary>
    /// 获取管理员数据
    /// </summary>
    /// <returns></returns>
    public static List<TeamMemberData> GetAddministerInfoList()
    {
        // The static list is cleared and refilled in ID order, and the same instance is returned,
        // so a list obtained earlier changes on the next call.
        addministerList.Clear();
        if (addministerIdList != null)
        {
            foreach (int item in addministerIdList)
            {
                TeamMemberData teamMemberData = GetMemberInfoByRoleId(item);
                if (teamMemberData != null)
                {
                    addministerList.Add(teamMemberData);
                }
            }
        }
        return addministerList;
    }
    #endregion

    #region 成员数据处理
    /// <summary>
    /// 单个玩家变化推送过来增加玩家数据
    /// </summary>
    public static void AddMemberInfoToTeamWork(TeamworkMemberData memberData)
    {
        // Only squads already stored are touched. A push naming an unknown TeamID is ignored, and
        // a role already in that squad is not added twice.
        TeamworkTeamData teamData;
        if(teamworkMemberDataDict.TryGetValue(memberData.TeamID,out teamData))
        {
            bool isHaveMenber = false;
            foreach (TeamMemberData item in teamData.TeamRoles)
            {
                if (item.RoleID == memberData.TeamMember.RoleID)
                {
                    isHaveMenber = true;
                    break;
                }
            }
            if (!isHaveMenber)
            {
                teamData.TeamRoles.Add(memberData.TeamMember);
            }
        }
    }
    /// <summary>
    /// 删除成员信息
    /// </summary>
    public static void RemoveMemberInfoToTeamWork(int memberId)
    {
        // Finds the member's squad by role. A squad of two or more loses only that entry, while a
        // squad losing its last member is deleted. Example: squad 6 with roles [3, 8] becomes [3],
        // and squad 5 with [12] loses key 5 entirely when role 12 is removed.
        TeamworkTeamData teamData = GetLittleTeamInfoByRoleId(memberId);
        if (teamData == null)
        {
            return;
        }
        if (teamData.TeamRoles.Count > 1)
        {
            TeamworkTeamData saveteamData;
            if (teamworkMemberDataDict.TryGetValue(teamData.TeamID, out saveteamData))
            {
                for (int i = 0; i < saveteamData.TeamRoles.Count; i++)
                {
                    if (saveteamData.TeamRoles[i].RoleID == memberId)
                    {
                        // Breaks after the first match, so only one entry is removed.
                        saveteamData.TeamRoles.Remove(saveteamData.TeamRoles[i]);
                        break;
                    }
                }
            }
        }
        else
        {
            RemoveTeamInfoToTeamWork(teamData.TeamID);
        }
    }

    /// <summary>
    /// Adds only when the TeamID key is absent; an existing squad stays as it is, unlike
    /// ModifTeamInfoToTeamWork, which overwrites.
    /// </summary>
    public static void AddTeamInfoToTeamWork(TeamworkTeamData teamData)
    {
        TeamworkTeamData saveteamData;
        if (!teamworkMemberDataDict.TryGetValue(teamData.TeamID, out saveteamData))
        {
            teamworkMemberDataDict.Add(teamData.TeamID, teamData);
        }
    }
    /// <summary>
    /// 删除小队成员信息
    /// </summary>
    public static void RemoveTeamInfoToTeamWork(int teamId)
    {
        // IDs not present are ignored.
        TeamworkTeamData teamData;
        if (teamworkMemberDataDict.TryGetValue(teamId, out teamData))
        {
            teamworkMemberDataDict.Remove(teamId);
        }
    }
    /// <summary>
    /// 修改小队成员数据
    /// </summary>
    public static void ModifTeamInfoToTeamWork(TeamworkTeamData teamData)
    {
        // Updates or inserts by TeamID: an existing entry is replaced by the given object,
        // otherwise AddTeamInfoToTeamWork inserts it.
        TeamworkTeamData modfiTeamData;
        if (teamworkMemberDataDict.TryGetValue(teamData.TeamID, out modfiTeamData))
        {
            teamworkMemberDataDict[teamData.TeamID] = teamData;
        }
        else
        {
            AddTeamInfoToTeamWork(teamData);
        }
    }
    /// <summary>
    /// 根据RoleId 获取成员
    /// </summary>
    /// <param name="roleId">角色Id</param>
    /// <returns></returns>
    public static TeamMemberData GetMemberInfoByRoleId(int roleId)
    {
        // The break leaves only the inner loop, so the scan goes on through later squads; if a
        // role were listed in two squads, the match from the squad enumerated last is returned.
        // Returns null when no squad lists the role.
        TeamMemberData memberInfo = null;
        foreach (TeamworkTeamData item in teamworkMemberDataDict.Values)
        {
            List<TeamMemberData> TeamRoles = item.TeamRoles;
            foreach (TeamMemberData teamMemberItem in TeamRoles)
            {
                if (teamMemberItem.RoleID == roleId)
                {
                    memberInfo = teamMemberItem;
                    break;
                }
            }
        }
        return memberInfo;
    }

    /// <summary>
    /// 是否是队长
    /// </summary>
    /// <param name="roleId">角色id</param>
    /// <returns></returns>
    public static bool IsCaptainByIRole(int roleId)
    {
        // Only index 0 of the role's squad can match, so this is true exactly when the role is
        // first in that squad's TeamRoles. Example: with TeamRoles [7, 3] it returns true for 7
        // and false for 3.
        bool isCaptain = false;
        TeamworkTeamData currTeamData = GetLittleTeamInfoByRoleId(roleId);
        if (currTeamData != null)
        {
            for (int i = 0; i < currTeamData.TeamRoles.Count; i++)
            {
                if (i == 0 && roleId == currTeamData.TeamRoles[i].RoleID)
                {
                    isCaptain = true;
                    break;
                }
            }
        }
        return isCaptain;
    }

    /// <summary>
    /// 根据角色获取小队
    /// </summary>
    /// <param name="roleId">角色Id</param>
    /// <returns></returns>
    public static TeamworkTeamData GetLittleTeamInfoByRoleId(int roleId)
    {
        // Returns the first squad, in dictionary enumeration order, whose TeamRoles lists the
        // role, or null.
        foreach (TeamworkTeamData item in teamworkMemberDataDict.Values)
        {
            List<TeamMemberData> TeamRoles = item.TeamRoles;
            for (int i = 0; i < TeamRoles.Count; i++)
            {
                if (roleId == TeamRoles[i].RoleID)
                {
                    return item;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 根据TeamID 获取小队
    /// </summary>
    /// <param name="teamId">小队Id</param>
    /// <returns></returns>
    public static TeamworkTeamData GetLittleTeamInfoByTeamId(int teamId)
    {
        // Matches on each squad's TeamID field by scanning the values rather than looking up the
        // key.
        foreach (TeamworkTeamData item in teamworkMemberDataDict.Values)
        {
            if (teamId == item.TeamID)
            {
                return item;
            }
        }
        return null;
    }

    public static List<TeamworkTeamData> GetTeamInfoByGroupId(int groupId)
    {
        // Builds a new list of squads whose GroupNum equals groupId; the list is empty when none
        // match.
        List<TeamworkTeamData> teamWorkTeamDataList = new List<TeamworkTeamData>();
        foreach (TeamworkTeamData item in teamworkMemberDataDict.Values)
        {
            if (groupId == item.GroupNum)
            {
                teamWorkTeamDataList.Add(item);
            }
        }
        return teamWorkTeamDataList;
    }

    // 申请名单
    public static Dictionary<int, TeamMemberData> GetApplyMemberList()
    {
        // Returns the dictionary itself, whose entries change as apply replies and answers arrive.
        return applyMemberList;
    }

    /// <summary>
    /// 坐标系修改临时队伍数据
    /// </summary>
    /// <returns></returns>
    public static TeamworkTeamData GetSaveTeamData()
    {
        return saveTeamData;
    }

    /// <summary>
    /// 坐标系修改临时队伍数据
    /// </summary>
    /// <param name="teamData">队伍数据</param>
    public static void SetSaveTeamData(TeamworkTeamData teamData)
    {
        // Plain setter; Reset passes null here, and UI code reads the value back through
        // GetSaveTeamData.
        saveTeamData = teamData;
    }

    /// <summary>
    /// 坐标系修改临时成员数据
    /// </summary>
    /// <returns></returns>
    public static TeamMemberData GetSaveMemberData()
    {
        return saveMemberData;
    }

    /// <summary>
    /// 坐标系修改临时成员数据
    /// </summary>
    /// <param name="memberData">成员数据</param>
    public static void SetSaveMemberData(TeamMemberData memberData)
    {
        // Plain setter; Reset passes null here, and UI code reads the value back through
        // GetSaveMemberData.
        saveMemberData = memberData;
    }

    // 存储准备数
    public static List<int> GetReadyRoleIDList()
    {
        // Returns the list itself, which TeamWorkReadyConfirm clears and refills on each
        // successful reply.
        return readyRoleIDList;
    }

    /// <summary>
    /// 坐标系修改临时数据的界面
    /// </summary>
    /// <returns></returns>
    public static int GetMemberCanvas()
    {
        return saveCanvas;
    }

    /// <summary>
    /// 设置队伍详情数据的View
    /// </summary>
    /// <param name="value">0 :队伍成员界面 1:队伍容量界面</param>
    public static void SetMemberCanvas(int value = 0)
    {
        // The default 0 is also what Reset applies.
        saveCanvas = value;
    }

    /// <summary>
    /// 查看详情ID
    /// </summary>
    /// <returns></returns>
    public static int GetCurrChoiseRoleId()
    {
        return currChoiseRoleId;
    }

    public static void SetCurrChoiseRoleId(int roleId)
    {
        currChoiseRoleId = roleId;
    }

    /// <summary>
    /// 检查角色是否是朋友
    /// </summary>
    /// <param name="roleId">角色Id</param>
    /// <returns></returns>
    public static bool MemberIsFriendByRoleId(int roleId)
    {
        bool isFriend = false;
        // Scans PlayerInfo._myFriendList and counts the role as a friend only when its entry has
        // FriendType 0.
        for (int i = 0; i < PlayerInfo._myFriendList.Count; i++)
        {
            if (PlayerInfo._myFriendList[i].OtherRoleID == roleId && PlayerInfo._myFriendList[i].FriendType == 0)
            {
                isFriend = true;
                break;
            }
        }
        return isFriend;
    }
    #endregion

    /// <summary>
    /// 处理错误码信息
    /// </summary>
    /// <param name="currErrorCode">回复的错误码</param>
    /// <param name="targetErrorCode">预想的错误码</param>
    /// <param name="strErrorCode">输出消息</param>
    /// <returns></returns>
    public static bool IsDisposeErrorCode(int currErrorCode, int targetErrorCode, string strErrorCode)
    {
        // True only when the code equals targetErrorCode (every caller here passes 1); any other
        // value shows strErrorCode as a hint and returns false. Example: create code -2 shows the
        // text chosen for -2, and TeamWorkCreate returns early.
        bool result = true;
        if (currErrorCode != targetErrorCode)
        {
            // 错误码
            HintMsgView.Hint(strErrorCode);
            result = false;
        }
        return result;
    }

    /// <summary>
    /// 是否震动
    /// </summary>
    public static bool IsOpenApplyTeamWorkShake = true;

    /// <summary>
    /// Runtime switch read by TeamWorkApply alongside the game's shake setting; both must allow
    /// vibration.
    /// </summary>
    public static bool GetApplyTeamWorkShake()
    {
        return IsOpenApplyTeamWorkShake;
    }

    public static void SetApplyTeamWorkShake(bool isBool)
    {
        // Changes only this runtime flag; Reset does not touch it.
        IsOpenApplyTeamWorkShake = isBool;
    }
}
