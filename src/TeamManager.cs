/*
 * Keeps the client's copy of the player's team in step with the server and turns team replies into
 * hints, prompts and UI refreshes. RigisterServerMsg binds server message ids to the static
 * handlers here, and player actions go out through SendCMD and the GameNetworkManager calls. Most
 * command replies land in TeamReceive, which branches on the command type echoed back and maps
 * negative result codes to hint texts. TeamDataChange stores each full team snapshot in
 * GameGlobal.Data.CurrentTeamData, and DestroyTeam clears it along with follow flags and
 * applicants. Follow state runs in a loop: TeamFallow, R_CallMemberFollow and others call
 * NotifyServerFollowState, and the server's answer reaches UpdateFollowData, which stores the
 * local member's FallowState and starts or stops following.
 */
using TeldeRiaBaseLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using JalraNia;
using JalraNia.TeldeRiaEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 组队管理
/// </summary>
public class TeamManager
{
    /// <summary>
    /// Inside SendCMD the parameter of the same name hides this static field, so SendCMD neither
    /// reads nor writes it.
    /// </summary>
    public static TeamCmds TeamCmdType;//组队请求类型
    public static List<TeamUIItemNode> newInviteList = new List<TeamUIItemNode>();
    /// <summary>
    /// Applicants waiting for the leader's answer. R_NewRoleApply adds a role once per RoleID,
    /// AgreeApply success removes the first matching entry, RefreshRequestTeam prunes it, and
    /// RefreshTeamTransferLeader swaps in a new list. DestroyTeam, AppointLeader success, and
    /// losing leadership after AgreeApplyLeader clear it. TransferTeamLeader sends this same list
    /// object to the server.
    /// </summary>
    public static List<TeamMemberData> newApplyList = new List<TeamMemberData>();
    public static bool TeamListAutoMatch = false;
    /// <summary>
    /// Match type picked for the team list. SendCMD looks it up in the team-button table on Create,
    /// TeamReceive copies it into the team on Create success, and TeamDataChange overwrites it with
    /// each snapshot's MatchType.
    /// </summary>
    public static int TeamListMatchType = 0; //组队的匹配类型
    //公用
    public static int LastTeamLeaderID = 0;
    //--------Start-----------------------
    //准备开启玩家信息界面打开组队面板的
    public static bool OpenIsByRolePopView = false;    //标记从玩家信息界面进入队伍界面
    /// <summary>
    /// Role to invite after a Create succeeds. TeamReceive sends the invite only while
    /// OpenIsByRolePopView is true and this is non-zero, then sets it back to 0.
    /// </summary>
    public static int OtherRoleID = 0;//组队信息已经成功时创建的队伍要添加的队员ID
    /// <summary>
    /// Set by R_GetTeamRolePos when the leader is on the same map but on another line. The
    /// branch-line timer requests this line on every tick. It stays -1 until the first such reply.
    /// </summary>
    public static int LeaderLineID = -1;//当前队长所在的分线
    /// <summary>
    /// NewBranchLineTimer creates this timer on first use and keeps it. StopBranchLineTimer only
    /// stops it, so a later StartBranchLineTimer runs the same instance again.
    /// </summary>
    private static NKTimer s_BranchLineTimer = null;

    public static bool IsTeamMatchOnenter = false;
    /// <summary>
    /// R_NewRoleApply vibrates only when this is true and the CloseGameShake setting is off.
    /// </summary>
    public static bool IsApplyTeamShake = true;  // 队长申请震动
    /// <summary>
    /// CallTeamFollow shows its state hint only while this is false and then sets it. TeamFallow
    /// resets it on each follow reply, so the next toggle can hint again.
    /// </summary>
    public static bool showOnce = false;

    // 跟随状态
    const int FOLLOW_OFF = 0;
    /// <summary>
    /// These values match the FallowState stored on team members. IsFollowLeader tests against
    /// FOLLOW_OFF, so any non-zero state counts as following there, while GetMyFollowState callers
    /// compare against FOLLOW_ON.
    /// </summary>
    const int FOLLOW_ON = 1;

    // 各项字符串文本
    // 正常状态
    static string IN_TEAM = "您当前已在队伍中，无法创建队伍";

    /// <summary>
    /// Each format takes the negative result code from TeamReceive as {0}, after the text is passed
    /// through GameGlobal.GetLang.
    /// </summary>
    static string BUILD_TEAM_ERROR = "请求组队时发生错误: {0}";
    static string DISSOlVE_TEAM_ERROR = "请求解散队伍时发生错误: {0}";

    /// <summary>
    /// Invite failure texts. TeamReceive picks one per result code; for example, -1 and -2 both
    /// give INVITE_TEAM_ERROR, and -4 gives TEAM_MAX_NUM.
    /// </summary>
    static string INVITE_TEAM_ERROR = "先创建队伍后，才能邀请他人";
    static string INVITE_TEAM_ERROR2 = "抱歉，只有队长才能邀请他人";
    static string TEAM_MAX_NUM = "抱歉，队伍的最大人数不能超过5个";
    static string PLAYER_OFFLINE = "抱歉，角色已经离线，无法接受邀请";
    static string PLAYER_HAVE_TEAM = "抱歉，对方已有队伍，无法再接受邀请";
    static string INVITE_PLAYER_MSG = "您在30秒内已邀请过该玩家,请稍后重试";
    static string APPLY_PLAYER_MSG = "您已申请过该队伍，30秒内无法重复申请";
    static string INVITE_TEAM_ERROR3 = "邀请组队时发生错误: {0}";

    /// <summary>
    /// Texts used by the Apply and AgreeInvite branches of TeamReceive when the target role is
    /// offline or has no team.
    /// </summary>
    static string ESC_CURTEAM = "你已经有队伍了";
    static string PLAYER_HAVE_OFFLINE = "角色已经离线，无法申请加入队伍";
    static string PLAYER_NOT_IN_TEAM = "对方不在任何队伍中，无法申请加入队伍";

    /// <summary>
    /// REFUSE_ERROR2 and REFUSE_ERROR3 take the other player's name. TeamReceive uses 2 when
    /// objectRoleID is positive and 3 otherwise.
    /// </summary>
    static string REFUSE_ERROR1 = "拒绝时发生错误: {0}";
    static string REFUSE_ERROR2 = "【{0}】拒绝了您的组队邀请";
    static string REFUSE_ERROR3 = "【{0}】拒绝了您的加入队伍申请";

    /// <summary>
    /// Texts for AgreeInvite failures. AGREE_ERROR4 also serves as the fallback format in the
    /// AgreeApply branch.
    /// </summary>
    static string AGREE_ERROR1 = "自己已经在队伍中，无法同意邀请";
    static string AGREE_ERROR2 = "对方不在任何队伍中，无法加入队伍";
    static string AGREE_ERROR3 = "队伍的队长已经离线, 无法加入";
    static string AGREE_ERROR4 = "同意组队邀请时发生错误: {0}";

    /// <summary>
    /// Texts for AgreeApply failures in TeamReceive. Codes -4 and -5 share AGREE_APPLY_ERROR4.
    /// </summary>
    static string AGREE_APPLY_ERROR1 = "自己不在队伍中，无法同意申请";
    static string AGREE_APPLY_ERROR2 = "角色已经离线，无法加入队伍";
    static string AGREE_APPLY_ERROR3 = "对方已经在队伍中，无法加入";
    static string AGREE_APPLY_ERROR4 = "队伍的不存在, 无法加入";

    static string KICK_OUT_OF_TEAM = "踢出队伍时发生错误: {0}";
    static string QUIT_TEAM = "离开队伍时发生错误: {0}";
    static string APPOINT_LEADER = "任命队长时发生错误: {0}";

    static string QUICK_TEAM_ERROR1 = "不是队长无权修改队伍的匹配属性";
    static string QUICK_TEAM_ERROR2 = "修改自动匹配成功";
    static string QUICK_TEAM_ERROR3 = "添加自动匹配队伍请求成功";
    static string QUICK_TEAM_ERROR4 = "移除自动匹配队伍请求成功";

    static string TEAM_MSG_001 = "【{0}】成为了队伍的队长";
    static string TEAM_MSG_002 = "您还{0}秒才能再次召唤跟随";
    //-------------EndB---------

    public static void RigisterServerMsg()
    {
        //[186] ProtoIndex.TEAM_INFORESPONSE			// 组队信息应答
        int msgId = ProtoIndex.TEAM_INFORESPONSE;
        // Every handler is static and receives the parsed NetworkEventArgs. Replies that arrive
        // before this method has run have no listener here.
        NetworkEventSystem.AddServerMsgListener(msgId, TeamReceive);

        msgId = ProtoIndex.TEAM_DATA;
        NetworkEventSystem.AddServerMsgListener(msgId, TeamDataChange);

        msgId = ProtoIndex.TEAM_ROLE_STATE;
        NetworkEventSystem.AddServerMsgListener(msgId, TeamStateChange);

        // Ids written as literal numbers are bound the same way as the ProtoIndex constants.
        // TeamFallow reads the result, follow state and sendMsg fields from this message.
        msgId = 914;
        NetworkEventSystem.AddServerMsgListener(msgId, TeamFallow);

        // UpdateFollowData reads only field 0, which is either the new follow state or a negative
        // error code.
        msgId = 937;
        NetworkEventSystem.AddServerMsgListener(msgId, UpdateFollowData);

        // R_NewRoleApply expects a single TeamMemberData object describing the applicant.
        msgId = 1054;
        NetworkEventSystem.AddServerMsgListener(msgId, R_NewRoleApply);

        // R_GetTeamRolePos expects six fields: result, role, map, X, Z and line.
        msgId = 915;
        NetworkEventSystem.AddServerMsgListener(msgId, R_GetTeamRolePos);

        // R_CallMemberFollow reads four fields. It reads a fifth only when the target is the local
        // role and follow is 1.
        msgId = 1061;
        NetworkEventSystem.AddServerMsgListener(msgId, R_CallMemberFollow);

        // R_RefreshTeamMember expects a list of TeamDataRefresh entries, which it matches to
        // members by RoleID.
        msgId = 983;
        NetworkEventSystem.AddServerMsgListener(msgId, R_RefreshTeamMember);

        // ReceiveAutoMatch expects a TeamTargetData object carrying the four match settings.
        msgId = 2567;
        NetworkEventSystem.AddServerMsgListener(msgId, ReceiveAutoMatch);

        //[631]ProtoIndex.NC_CopyTeam						// 副本队伍
        msgId = ProtoIndex.NC_CopyTeam;
        NetworkEventSystem.AddServerMsgListener(msgId, CopyTeam);

        //[632]ProtoIndex.NC_CopyTeamData					// 副本队伍信息列表
        msgId = ProtoIndex.NC_CopyTeamData;
        NetworkEventSystem.AddServerMsgListener(msgId, CopyTeamData);

        //[633]ProtoIndex.NC_CopyTeamMemberChange			// 副本队伍成员变更
        msgId = ProtoIndex.NC_CopyTeamMemberChange;
        NetworkEventSystem.AddServerMsgListener(msgId, CopyTeamMemberChange);

        //[635]ProtoIndex.NC_TeamListSynchInfo				// 队伍列表信息
        msgId = ProtoIndex.NC_TeamListSynchInfo;
        NetworkEventSystem.AddServerMsgListener(msgId, TeamListInfoChange);

        //[636]ProtoIndex.T_TeamMemberDamage					// 队伍的伤害统计数据
        msgId = ProtoIndex.T_TeamMemberDamage;
        NetworkEventSystem.AddServerMsgListener(msgId, TeamMemberDamage);

        //[522]ProtoIndex.ROLEINFORESPONSE					// 角色基本信息应答
        msgId = ProtoIndex.ROLEINFORESPONSE;
        NetworkEventSystem.AddServerMsgListener(msgId, GetRoleData);

        //[1173]ProtoIndex.NOTIFY_TEAM_ROLEDATA_RESPONSE		// 队伍我的简略信息的刷新
        msgId = ProtoIndex.NOTIFY_TEAM_ROLEDATA_RESPONSE;
        // REFRESHTEAMROLEDATA expects a list of NotifyTeamRoleData with combat and appearance
        // fields per member.
        NetworkEventSystem.AddServerMsgListener(msgId, REFRESHTEAMROLEDATA);

        msgId = 1174;
        // RefreshRequestTeam receives the applicant ids the server still holds for a role and
        // prunes newApplyList to match.
        NetworkEventSystem.AddServerMsgListener(msgId, RefreshRequestTeam);

        msgId = 1231;
        // RefreshTeamTransferLeader receives a full replacement applicant list.
        NetworkEventSystem.AddServerMsgListener(msgId, RefreshTeamTransferLeader);

        msgId = 2827;
        // RefreshNotifyTeamFollow receives a follow notice aimed at one role, with a ticks value
        // for its prompt.
        NetworkEventSystem.AddServerMsgListener(msgId, RefreshNotifyTeamFollow);
    }

    public static void QuickJoinTeam()
    {
        // Sends QuickJoinTeam with no target role, the auto-match flag as 1 or 0, the list match
        // type and levels 0 and 0. Unlike SendCMD, it does not read the current team's stored
        // match settings.
        GameNetworkManager.SpriteTeam((int)TeamCmds.QuickJoinTeam,
            0,
            (TeamListAutoMatch == true) ? 1 : 0,
            TeamListMatchType, 0, 0);
    }

    public static void CancelQuickJoinTeam()
    {
        GameNetworkManager.SpriteTeam((int)TeamCmds.QuickJoinTeam,
            0,
            (TeamListAutoMatch == true) ? 1 : 0,
            TeamListMatchType, 0, 0);
    }

    //发送队伍信息请求
    public static void SendCMD(TeamCmds TeamCmdType, int FreeToPickUp = 0, int matchType = 0)
    {
        int CmdType = (int)TeamCmdType;
        // Callers pass the other role's id here, for example SendCMD(TeamCmds.Invite,
        // OtherRoleID). It is sent to the server as objectRoleID.
        int objectRoleID = FreeToPickUp;
        // With no team, matchType 101 alone turns the match flag on. With a team, both the flag
        // and the type are replaced below by CurrentTeamData's AutoMatch and MatchType, so the
        // caller's matchType is discarded.
        int isMatch = (matchType == 101) ? 1 : 0;
        int minLevel = 0;
        int maxLevel = 0;
        if (GameGlobal.Data.CurrentTeamData != null)
        {
            isMatch = GameGlobal.Data.CurrentTeamData.AutoMatch;
            matchType = GameGlobal.Data.CurrentTeamData.MatchType;
        }
        //创建队伍
        if (TeamCmdType == TeamCmds.Create)
        {
            //根据队伍类型配置生成
            TeamButtonData teamButtonData = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByTypeId(TeamListMatchType);
            // With no table row for TeamListMatchType, Create sends min and max level 0.
            if (teamButtonData != null)
            {
                // RoleLevelOff 1 builds a window around the player's level, clamped to the row's
                // MinLevel and MaxLevel. Example: level 50, RoleLevelSub 10, RoleLevelAdd 10,
                // MinLevel 45, MaxLevel 100. Then 50-10=40 is at most 45, so min is 45, and 60 is
                // below 100, so max is 60.
                if (teamButtonData.RoleLevelOff == 1)
                {
                    minLevel = (GameGlobal.Data.roleData.Level - teamButtonData.RoleLevelSub <= teamButtonData.MinLevel) ? teamButtonData.MinLevel : GameGlobal.Data.roleData.Level - teamButtonData.RoleLevelSub;
                    maxLevel = (GameGlobal.Data.roleData.Level + teamButtonData.RoleLevelAdd >= teamButtonData.MaxLevel) ? teamButtonData.MaxLevel : GameGlobal.Data.roleData.Level + teamButtonData.RoleLevelAdd;
                }
                else
                {
                    // For any other RoleLevelOff value, RoleLevelSub and RoleLevelAdd are sent as
                    // the minimum and maximum levels themselves, with no reference to the player's
                    // level.
                    minLevel = teamButtonData.RoleLevelSub;
                    maxLevel = teamButtonData.RoleLevelAdd;
                }
            }
        }
        //获取队长身上的匹配等级限制
        else if (GameGlobal.Data.CurrentTeamData != null)
        {
            // Non-Create commands sent while in a team carry the team's stored match window.
            // Outside a team they send 0 and 0.
            minLevel = GameGlobal.Data.CurrentTeamData.MatchMinLevel;
            maxLevel = GameGlobal.Data.CurrentTeamData.MatchMaxLevel;
        }
        // Argument order is command, target role, match flag, match type, min level, max level.
        GameNetworkManager.SpriteTeam(CmdType, objectRoleID, isMatch, matchType, minLevel, maxLevel);//信息是否为匹配队伍 则TeamListMatchType为队伍类型
    }

    //任命队长
    public static void TransferTeamLeader(int teamLeaderID, int newTeamLeaderID)
    {
        // Packs the current leader, the new leader and the pending applicants into one request.
        // newApplyList is assigned by reference, so the request holds the same list object, not a
        // copy.
        TeamApplyList ta = new TeamApplyList();

        ta.TeamLeader = teamLeaderID;
        ta.NewTeamLeader = newTeamLeaderID;
        ta.TeamApplyRoles = newApplyList;

        GameNetworkManager.C2STeamLeaderChange(ta);
    }

    public static void RefreshTeamTransferLeader(NetworkEventArgs e)
    {
        //先验证该通知改队员是否应用
        List<TeamMemberData> dataList = e.protoObj as List<TeamMemberData>;

        // A missing or differently typed payload becomes an empty list, so the applicant list ends
        // up cleared rather than keeping old entries.
        if (null == dataList)
        {
            dataList = new List<TeamMemberData>();
        }

        // This replaces the list object. Anything still holding the old list, such as a request
        // built earlier by TransferTeamLeader, keeps the old contents.
        newApplyList = dataList;

        if (null != TeamUIView.shared)
        {
            TeamUIView.shared.ApplyRefresh();
        }
    }

    public static void RefreshNotifyTeamFollow(NetworkEventArgs e)
    {
        ReqNotifyTeamFollow data = e.protoObj as ReqNotifyTeamFollow;
        if (data == null) return;

        // Only the role named in the notice gets the prompt; every other client ignores it.
        if (data.roleID == GameGlobal.Data.roleData.RoleID)
        {
            string[] buttonNames = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            string message = GameGlobal.GetLang("队长召唤队员，是否退出当前副本？");
            string title = GameGlobal.GetLang("召唤跟随");
            // The callback gets 1 for the first button and 2 for the second, as the other prompts
            // in this class use them. So cancel does nothing, and confirm sends a follow-leader
            // request for the local role if role data is present. data.ticks is passed on to the
            // message box.
            HintMsgView.ShowMessageBox(title, message, buttonNames, delegate (int i)
            {
                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        if (GameGlobal.Data != null && GameGlobal.Data.roleData != null)
                        {
                            GameNetworkManager.SendFollowLeader(GameGlobal.Data.roleData.RoleID);
                        }
                        break;
                }
            }, "RefreshNotifyTeamFollow", false, data.ticks);
        }
    }

    public static void CallTeamFollow(int follow)
    {
        TeamMemberData leader = GetLeaderInfo();
        // synState is FOLLOW_ON when any member other than the leader already follows. Example:
        // non-leaders with states 0 and 1 give synState 1, so follow 1 shows no hint and follow 0
        // shows the cancel hint. It expects a current team whose leader is in TeamRoles, since
        // leader.RoleID is read in the lambda.
        int synState = GameGlobal.Data.CurrentTeamData.TeamRoles.Exists(q => q.RoleID != leader.RoleID && q.FallowState == FOLLOW_ON) ? FOLLOW_ON : FOLLOW_OFF;
        if (synState != follow)
        {
            if(!showOnce)
            {
                string message = (follow == FOLLOW_ON) ? GameGlobal.GetLang("已开启自动跟随") : GameGlobal.GetLang("已取消自动跟随");
                HintMsgView.Hint(message);
                showOnce = true;
            }
        }
        // The request is sent whether or not a hint was shown. The server's answer reaches
        // followers through TeamFallow.
        GameNetworkManager.LeaderRequireFollow(follow);
    }

    public static void CallMemberFollow(int otherID, int follow)
    {
        GameNetworkManager.S_CallMemberFollow(otherID, follow);
    }

    public static void NotifyServerFollowState(int follow, int sendMsg = 0)
    {
        // Only sends the request. The local member's FallowState changes when the server answers
        // through UpdateFollowData.
        GameNetworkManager.UpdateFollowState(follow, sendMsg);
    }

    public static void AutoMatch(int follow)
    {
        // Stores the flag in the current team when possible and logs when it cannot. In every case
        // it then starts TaskManager's auto-cancel and sends QuickJoinTeam, and SendCMD reads the
        // flag back from CurrentTeamData. TeamDataChange calls this with 0 when the local role
        // becomes leader.
        if (GameGlobal.Data != null)
        {
            if (GameGlobal.Data.CurrentTeamData != null)
            {
                GameGlobal.Data.CurrentTeamData.AutoMatch = follow;
            }
            else
            {
                NKDebugTool.LogError("TeamManager AutoMatch: GameGlobal.Data.CurrentTeamData == null follow = " + follow);
            }
        }
        else
        {
            NKDebugTool.LogError("TeamManager AutoMatch: GameGlobal.Data == null follow = " + follow);
        }
        TaskManager.shared.StartAutoCancelQuickJionTeam();
        SendCMD(TeamCmds.QuickJoinTeam);
    }

    public static void OpenWriteTeamTypeView()
    {
        UISystem.Push(new TeamMatchViewContext());
    }

    public static bool IsSameTeamWithMe(int roleID)
    {
        // Returns false when the role manager has no RoleInfo or RoleData for the id. The TeamID
        // test rules out two team-less roles matching each other.
        RoleInfo roleInfo = WorldSystem.Instance.RoleMgr.GetRoleInfo(roleID);
        if (roleInfo == null || roleInfo.RoleData == null)
            return false;
        // Compares the other role's TeamID with our own TeamID; a TeamID of 0 means no team.
        return roleInfo.RoleData.TeamID != 0 && roleInfo.RoleData.TeamID == GameGlobal.Data.roleData.TeamID;
    }

    public static bool IsLeader(int roleID)
    {
        // Returns false with no team, so callers cannot tell "not leader" apart from "no team".
        if (GameGlobal.Data.CurrentTeamData == null)
            return false;
        return GameGlobal.Data.CurrentTeamData.LeaderRoleID == roleID;
    }

    public static bool MyIsLeader()
    {
        if (GameGlobal.Data.CurrentTeamData == null)
            return false;
        return GameGlobal.Data.CurrentTeamData.LeaderRoleID == GameGlobal.Data.RoleID;
    }

    public static bool MineIsSworn(int otherRoleID)
    {
        SwornBrotherOnlineData swornData = GameGlobal.Data.CurrentSwornData;
        if (swornData == null)
        {
            return false;
        }

        // A role counts as sworn when its id appears in the sworn group's RoleBirthdayRank list.
        // TeamReceive and R_NewRoleApply use this to accept invites and applications without
        // asking.
        int index = swornData.RoleBirthdayRank.IndexOf(otherRoleID);
        if (index == -1)
        {
            return false;
        }

        return true;
    }

    public static bool CanGetYTLTask()
    {
        bool isEnter = false;
        // Needs three or more entries in TeamRoles, and the leader is one of them.
        if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.TeamRoles.Count >= 3)
        {
            isEnter = true;
        }
        return isEnter;
    }

    public static bool GetTeamMemberNums(out int memberNums)
    {
        // memberNums is 0 with no team. The returned bool is IsHasTeam, so a true result means the
        // count comes from a real team.
        memberNums = 0;
        if (GameGlobal.Data.CurrentTeamData != null)
        {
            memberNums = GameGlobal.Data.CurrentTeamData.TeamRoles.Count;
        }
        return IsHasTeam();
    }

    public static int GetTeamMemberNums()
    {
        int memberNums = 0;
        // The bool result is dropped, and 0 stands for no team.
        GetTeamMemberNums(out memberNums);
        return memberNums;
    }

    public static bool IsHasTeam()
    {
        return !(GameGlobal.Data.CurrentTeamData == null);
    }

    public static bool IsFollowLeader()
    {
        if (GameGlobal.Data.CurrentTeamData == null)
            return false;
        foreach (TeamMemberData data in GameGlobal.Data.CurrentTeamData.TeamRoles)
        {
            if (data.RoleID == GameGlobal.Data.RoleID)
            {
                // Any non-zero FallowState counts as following here. A team whose TeamRoles lacks
                // the local role gives false.
                return (data.FallowState != FOLLOW_OFF);
            }
        }
        return false;
    }

    public static TeamMemberData GetLeaderInfo()
    {
        if (GameGlobal.Data.CurrentTeamData == null)
            return null;
        // Scans linearly for LeaderRoleID and returns null when the leader's entry is missing from
        // TeamRoles.
        foreach (TeamMemberData data in GameGlobal.Data.CurrentTeamData.TeamRoles)
        {
            if (data.RoleID == GameGlobal.Data.CurrentTeamData.LeaderRoleID)
            {
                return data;
            }
        }
        return null;
    }

    public static TeamMemberData GetMemberInfo(int id)
    {
        if (GameGlobal.Data.CurrentTeamData == null)
            return null;
        foreach (TeamMemberData data in GameGlobal.Data.CurrentTeamData.TeamRoles)
        {
            if (data.RoleID == id)
            {
                return data;
            }
        }
        return null;
    }

    // -------------- 队伍相关Start--------------------------

    public static void DestroyTeam()
    {
        //组队跟随关闭
        GameGlobalData.AutoFindRoadSetting.IsFollowLeader = false;
        // Local follow flags go down and FollowStateChange is published before any team data is
        // torn down.
        GameGlobalData.IsToFollowLeader = false;
        LogicEvnetSystem.Publish("FollowStateChange", "RoleData");

        newApplyList.Clear();
        // The server is told follow is off on every teardown, whether the team was left, dissolved
        // or lost.
        NotifyServerFollowState(FOLLOW_OFF);
        // This loop runs before CurrentTeamData is nulled below, so it can still publish a MapCell
        // Remove event for each former member's role id.
        if (GameGlobal.Data.CurrentTeamData != null)
        {
            foreach (TeamMemberData data in GameGlobal.Data.CurrentTeamData.TeamRoles)
            {
                LogicEvnetSystem.Publish("MapCell", "Remove", data.RoleID);
            }
        }
        LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswer");
        // From here IsHasTeam is false, and the lookup helpers return null, false or 0.
        GameGlobal.Data.CurrentTeamData = null;
        TeamListAutoMatch = false;
        MainUI_SideBox.shared.RefreshTeamInfo();
        if (null != TeamUIView.shared)
        {
            TeamUIView.shared.CancelSignSelect();
        }
        // IsLeader is published as false because there is no team left to lead.
        LogicEvnetSystem.Publish("IsLeader", "RoleData", false);
        UISystem.guideManager.CheckTeamGuide();
    }

    //自动匹配
    public static void ReceiveAutoMatch(NetworkEventArgs e)
    {
        TeamTargetData TTD = e.protoObj as TeamTargetData;
        int auto = TTD.AutoMatch;
        int type = TTD.MatchType;
        int maxLevel = TTD.MatchMaxLevel;
        int minLevel = TTD.MatchMinLevel;
        // Writes all four server match settings into the current team. It expects a current team
        // and a TeamTargetData payload.
        GameGlobal.Data.CurrentTeamData.MatchType = type;
        GameGlobal.Data.CurrentTeamData.MatchMaxLevel = maxLevel;
        GameGlobal.Data.CurrentTeamData.MatchMinLevel = minLevel;
        GameGlobal.Data.CurrentTeamData.AutoMatch = auto;
        // YTLTips reads the new AutoMatch and MatchType, so it must run after the assignments
        // above.
        YTLTips();
        if (TeamUIView.shared != null)
        {
            TeamUIView.shared.RefreshTeamTargetText();
            TeamUIView.shared.RefreshTeamAutoMatch();
        }
    }

    public static void TeamReceive(NetworkEventArgs e)// 2011-08-18 增加
    {
        NKDebugTool.LogWarning("CMD->TeamReceive");
        try
        {
            // Fields are positional: result, acting role, command, other role, name, match type,
            // auto flag, min level, max level, camp type and team name. A bad number or missing
            // field jumps to the catch, which logs, and the voice event below is still published.
            int ret = Convert.ToInt32(e.fields[0]);
            int roleID = Convert.ToInt32(e.fields[1]);
            int CmdType = Convert.ToInt32(e.fields[2]);
            int objectRoleID = Convert.ToInt32(e.fields[3]);
            string manName = e.fields[4];
            int TeamMatchType = Convert.ToInt32(e.fields[5]);
            int TeamIsAutoType = Convert.ToInt32(e.fields[6]);
            int minLevel = Convert.ToInt32(e.fields[7]);
            int maxLevel = Convert.ToInt32(e.fields[8]);
            int campType = Convert.ToInt32(e.fields[9]);   //阵营大类型 由ConfigTeamButtonData::Param三种阵营控制 
            string myTeamName = e.fields[10];
            
            // Replies for other roles are ignored. In each branch a negative ret is a failure with
            // its own hint text.
            if (GameGlobal.Data.RoleID == roleID)
            {
                TeamCmds teamCmdType = (TeamCmds)CmdType;
                switch (teamCmdType)
                {
                    case TeamCmds.Create:
                        if (ret < 0)
                        {
                            if (ret == -1)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(IN_TEAM));
                            }
                            else
                            {
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang(BUILD_TEAM_ERROR), ret));
                            }
                            break;
                        }
                        // Create success expects CurrentTeamData to be set already. It stamps the
                        // chosen match type and clamps the stored window to 0..200, so -5 becomes
                        // 0 and 250 becomes 200.
                        GameGlobal.Data.CurrentTeamData.MatchType = TeamListMatchType;
                        if (GameGlobal.Data.CurrentTeamData.MatchMinLevel < 0)
                        {
                            GameGlobal.Data.CurrentTeamData.MatchMinLevel = 0;
                        }
                        if (GameGlobal.Data.CurrentTeamData.MatchMaxLevel > 200)
                        {
                            GameGlobal.Data.CurrentTeamData.MatchMaxLevel = 200;
                        }

                        MainUI_SideBox.shared.RefreshTeamInfo();
                        if (null != TeamUIView.shared)
                        {
                            TeamUIView.shared.TeamPanelToogle(TeamUIView.ViewType.Team);
                        }
                        //如果是玩家信息面板打开的请求
                        if (OpenIsByRolePopView == true && OtherRoleID != 0)
                        {
                            // Chains the invite for the role picked in the player info view.
                            // OtherRoleID is set to 0 so a later Create does not send it again.
                            SendCMD(TeamCmds.Invite, OtherRoleID);
                            OtherRoleID = 0;
                        }
                        break;
                    case TeamCmds.Destroy:
                        if (ret < 0)
                        {
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang(DISSOlVE_TEAM_ERROR), ret));
                            break;
                        }

                        // Destroy: the acting role sees "you" as the name. Other members restart
                        // auto fight when bAutoFightOperationFlag is set, and both get the
                        // dissolve hint and a team chat line.
                        if (GameGlobal.Data.RoleID == objectRoleID)
                        {
                            manName = GameGlobal.GetLang("您");
                        }
                        else
                        {
                            if (GameGlobalData.bAutoFightOperationFlag == true)
                            {
                                WorldSystem.Instance.StartAutoFight();
                                HintMsgView.Hint(GameGlobal.GetLang("停止组队跟随,开始自动战斗"));
                            }
                            
                        }
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}解散了队伍"), manName));
                        TeldeRiaBaseLogic.GameChatLogic.AddTeamChatMessage(string.Format(GameGlobal.GetLang("{0}解散了队伍"), manName));
                        UISystem.Pop(UIFramework.UIType.TeamUIView);
                        // The team view is popped before DestroyTeam nulls CurrentTeamData, and
                        // the YTL task is removed afterwards.
                        DestroyTeam();
                        TaskManager.RemoveYTLTask();
                        LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswer");

                        break;
                    case TeamCmds.Invite:
                        if (ret < 0)
                        {
                            // Invite results: -200 reports that the invite was sent rather than an
                            // error. Codes not listed fall back to the generic format showing the
                            // number.
                            if (ret == -1 || ret == -2)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(INVITE_TEAM_ERROR));
                            }
                            else if (ret == -3)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(INVITE_TEAM_ERROR2));
                            }
                            else if (ret == -4)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(TEAM_MAX_NUM));
                            }
                            else if (ret == -5)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(PLAYER_OFFLINE));
                            }
                            else if (ret == -6)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(PLAYER_HAVE_TEAM));
                            }
                            else if (ret == -100)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(INVITE_PLAYER_MSG));
                            }
							else if (ret == -200)
							{
                                HintMsgView.Hint(GameGlobal.GetLang("已发送邀请"));
							}
							else
                            {
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang(INVITE_TEAM_ERROR3), ret));
                            }
                            break;
                        }
                        //精彩提示 source roleID 邀请 target roleID加入队伍
                        if (objectRoleID > 0)
                        {
                            // A positive objectRoleID means an invite from that role has arrived.
                            // The refuse setting is checked first. Then auto-accept or sworn
                            // status accepts, but only while the local role has no team. Otherwise
                            // the player is prompted.
                            if (GameGlobal.Data.SysSetting.RefuseTeamRequest)
                            {
                                //拒绝组队请求
                                SendCMD(TeamCmds.Refuse, objectRoleID);
                            }
                            else
                            {
                                //自动接收组队请求
                                if (GameGlobal.Data.SysSetting.AutoAcceptTeamApply || MineIsSworn(objectRoleID))
                                {
                                    if (GameGlobal.Data.CurrentTeamData == null)
                                    {
                                        SendCMD(TeamCmds.AgreeInvite, objectRoleID);
                                    }
                                }
                                else
                                {
                                    // Both names are coloured the same way before they are
                                    // compared. When the inviter's name equals the team name, the
                                    // text asks the player to join; otherwise it asks the player
                                    // to apply to that team.
                                    manName = GlobalMethod.ChangeStrColor(manName, "ffb744");
                                    myTeamName = GlobalMethod.ChangeStrColor(myTeamName, "ffb744");
                                    string msg;
                                    if (manName == myTeamName)
                                    {
                                        msg = manName + GameGlobal.GetLang("邀请您加入") + "\r\n" + myTeamName + GameGlobal.GetLang("的队伍");
                                    }
                                    else
                                    {
                                        msg = manName + GameGlobal.GetLang("邀请您申请加入") + "\r\n" + myTeamName + GameGlobal.GetLang("的队伍，是否同意？");
                                    }
                                    string[] bt = new string[2] { GameGlobal.GetLang("拒绝"), GameGlobal.GetLang("接受") };
                                    // Button 1 refuses and button 2 accepts, each sending the
                                    // answer with objectRoleID as the target.
                                    HintMsgView.ShowMessageBox(GameGlobal.GetLang("队伍邀请"), msg, bt, delegate (int i)
                                    {
                                        switch (i)
                                        {
                                            case 1:
                                                SendCMD(TeamCmds.Refuse, objectRoleID);
                                                break;
                                            case 2:
                                                SendCMD(TeamCmds.AgreeInvite, objectRoleID);
                                                break;
                                        }
                                    }, "zuduiyaoqing");
                                }
                            }
                        }
                        break;
                    case TeamCmds.Apply: //申请加入别的玩家队伍
                        if (ret < 0)
                        {
                            // Apply failures map result codes to hints. A successful apply needs
                            // no client action in this branch.
                            if (ret == -1)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(ESC_CURTEAM));
                            }
                            else if (ret == -2 || ret == -6)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(PLAYER_HAVE_OFFLINE));
                            }
                            else if (ret == -3 || ret == -4 || ret == -7)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(PLAYER_NOT_IN_TEAM));
                            }
                            else if (ret == -5)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(TEAM_MAX_NUM));
                            }
                            else if (ret == -6)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(PLAYER_HAVE_TEAM));
                            }
                            else if (ret == -100)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(APPLY_PLAYER_MSG));
                            }
							else if (ret == -200)
							{
                                HintMsgView.Hint(GameGlobal.GetLang("已发送申请"));
							}
							else
                            {
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang(BUILD_TEAM_ERROR), ret));
                            }
                            break;
                        }
                        break;
                    case TeamCmds.Refuse:
                        if (ret < 0)
                        {
                            // After a refuse error the refusal text is still shown. objectRoleID
                            // picks between the invite-refused and application-refused texts.
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang(REFUSE_ERROR1), ret));
                        }
                        if (objectRoleID > 0)
                        {
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang(REFUSE_ERROR2), manName));
                        }
                        else
                        {
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang(REFUSE_ERROR3), manName));
                        }
                        break;
                    case TeamCmds.AgreeInvite:
                        if (ret < 0)
                        {
                            if (ret == -1)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(AGREE_ERROR1));
                            }
                            else if (ret == -2)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(PLAYER_HAVE_OFFLINE));
                            }
                            else if (ret == -3 || ret == -4)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(AGREE_ERROR2));
                            }
                            else if (ret == -5)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(AGREE_ERROR3));
                            }
                            else if (ret == -6)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(TEAM_MAX_NUM));
                            }
                            else if (ret == -100)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("只能同阵营的玩家才能组队"));
                            }
                            else
                            {
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang(AGREE_ERROR4), ret));
                            }
                            break;
                        }
                        // When the joiner is the local role, the name becomes "you" and YTLTips
                        // may offer to turn on follow.
                        if (GameGlobal.Data.RoleID == objectRoleID)
                        {
                            manName = GameGlobal.GetLang("您");
                            YTLTips();
                        }
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}加入了队伍"), manName));
                        break;
                    case TeamCmds.AgreeApply:// 队长同意请求是否应答
                        if (ret < 0)
                        {
                            if (ret == -1)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(AGREE_APPLY_ERROR1));
                            }
                            else if (ret == -2)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(AGREE_APPLY_ERROR2));
                            }
                            else if (ret == -3)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(AGREE_APPLY_ERROR3));
                            }
                            else if (ret == -4 || ret == -5)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(AGREE_APPLY_ERROR4));
                            }
                            else if (ret == -6)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang(TEAM_MAX_NUM));
                            }
                            else if (ret == -100)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("只能同阵营的玩家才能组队"));
                            }
                            else
                            {
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang(AGREE_ERROR4), ret));
                            }

                            // AgreeApply failures return from the whole handler instead of
                            // breaking, so the voice event publish at the end is skipped for them.
                            return;
                        }

                        if (GameGlobal.Data.RoleID == objectRoleID)
                        {
                            manName = GameGlobal.GetLang("您");
                            YTLTips();
                        }
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}加入了队伍"), manName));

                        // Removes only the first applicant entry with the joined role id, then
                        // refreshes the apply panel if it is open.
                        for (int i = 0; i < newApplyList.Count; i++)
                        {
                            if (newApplyList[i].RoleID == objectRoleID)
                            {
                                newApplyList.RemoveAt(i);
                                break;
                            }
                        }
                        if (null != TeamUIView.shared)
                        {
                            TeamUIView.shared.ApplyRefresh();
                        }
                        break;
                    case TeamCmds.Remove:// 2011-07-26 增加
                        if (ret < 0)
                        {
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang(KICK_OUT_OF_TEAM), ret));
                            break;
                        }
                        else
                        {
                            // Only a kick of the local role tears down the team: auto fight may
                            // resume, the YTL task is removed, DestroyTeam runs and the team view
                            // closes. For any other member only the hint and side box refresh run.
                            if (GameGlobal.Data.RoleID == objectRoleID)
                            {
                                if (GameGlobalData.bAutoFightOperationFlag == true)
                                {
                                    WorldSystem.Instance.StartAutoFight();
                                    HintMsgView.Hint(GameGlobal.GetLang("停止组队跟随,开始自动战斗"));
                                }
                                manName = GameGlobal.GetLang("您");

                                TaskManager.RemoveYTLTask();

                                DestroyTeam();

                                if(UISystem.IsUIOpen(UIFramework.UIType.TeamUIView))
                                {
                                    UISystem.Pop(UIFramework.UIType.TeamUIView);
                                }
                            }
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}被踢出了队伍"), manName));
                            MainUI_SideBox.shared.RefreshTeamInfo();
                            LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswer");
                        }
                        break;
                    case TeamCmds.Quit:
                        if (ret < 0)
                        {
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang(QUIT_TEAM), ret));
                            break;
                        }

                        if (GameGlobal.Data.RoleID == objectRoleID)
                        {
                            // Leaving clears the auto-fight flag before the team view is popped
                            // and DestroyTeam runs.
                            GameGlobalData.bAutoFightOperationFlag = false;
                            manName = GameGlobal.GetLang("您");
                            if (UISystem.IsUIOpen(UIFramework.UIType.TeamUIView))
                            {
                                UISystem.Pop(UIFramework.UIType.TeamUIView);
                            }

                            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}离开了队伍"), manName));

                            TaskManager.RemoveYTLTask();

                            DestroyTeam();
                            LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswer");
                        }
                        else
                        {
                            //非队长离开 不换队长
                            if (TeamMatchType < 0)
                            {
                                // For another member's quit, field 5 chooses the text. Below zero
                                // gives a plain leave hint, and if the local role leads, its
                                // follow is turned off.
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}离开了队伍"), manName));
                                //如果队长离开关闭跟随
                                if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.RoleID == GameGlobal.Data.CurrentTeamData.LeaderRoleID)
                                {
                                    NotifyServerFollowState(FOLLOW_OFF);
                                }
                            }
                            else
                            {
                                string name = string.Empty;
                                // The new leader's name is read from CurrentTeamData's
                                // LeaderRoleID, so it stays empty when no member entry matches.
                                int newLeaderID = GameGlobal.Data.CurrentTeamData.LeaderRoleID;
                                foreach (TeamMemberData role in GameGlobal.Data.CurrentTeamData.TeamRoles)
                                {
                                    if (role.RoleID == newLeaderID)
                                    {
                                        name = role.RoleName;
                                        break;
                                    }
                                }
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}离开了队伍, {1}成为了队长"), manName, name));
                                LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswer");

                                //如果原队长是我则关闭跟随
                                if (GameGlobal.Data.RoleID == newLeaderID)
                                {
                                    // When LeaderRoleID is now the local role, follow is turned
                                    // off for it.
                                    NotifyServerFollowState(FOLLOW_OFF);
                                }
                            }
                        }
                        if (TeamUIView.shared != null)
                        {
                            TeamUIView.shared.RefreshTeamAutoMatch();
                        }
                        if (MainUI_SideBox.shared != null)
                        {
                            MainUI_SideBox.shared.RefreshTeamInfo();
                        }
                        break;
                    case TeamCmds.AppointLeader://2011-07-04 任命队长
                        if (ret < 0)
                        {
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang(APPOINT_LEADER), ret));
                        }
                        else
                        {
                            // Success turns off follow for the local role, then drops all pending
                            // applicants.
                            NotifyServerFollowState(FOLLOW_OFF);
                            //清空之前的申请者
                            newApplyList.Clear();
                            LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswer");
                        }
                        break;
                    case TeamCmds.QuickJoinTeam:
                        // Any non-negative result stores the echoed match type and auto flag in
                        // the current team. Results 11 and 12 also refresh the auto button state.
                        if (ret >= 0)
                        {
                            if (GameGlobal.Data.CurrentTeamData != null)
                            {
                                GameGlobal.Data.CurrentTeamData.MatchType = TeamMatchType;
                                GameGlobal.Data.CurrentTeamData.AutoMatch = TeamIsAutoType;
                                if (null != TeamUIView.shared)
                                {
                                    TeamUIView.shared.RefreshTeamAutoMatch();
                                }
                            }
                        }

                        if (ret == 11 || ret == 12)
                        {
                            if (null != TeamUIView.shared)
                            {
                                TeamUIView.shared.RefreshAutoBtnState();
                            }
                        }
                        break;
                    case TeamCmds.ApplyLeader://申请队长
                        // Result 1 is handled on both sides. The leader gets a vibration (unless
                        // shaking is off) and a timed prompt, and the applicant gets a sent hint.
                        if (ret == -3)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("已经是队长了"));
                        }
                        else if (ret == -4)
                        {
                            // The wait time shown comes from the TeamChange system parameter, the
                            // same value used as the prompt's timer below.
                            HintMsgView.Hint(string.Format("已经申请了，等待队长的回复，{0}秒未回复默认同意", DataTableManager.Get<ConfigSystemParams>().GetValueByName("TeamChange")));
                        }
                        else if (ret == -6)
                        {
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}正在申请队长,请稍后再试"), manName));
                        }
                        else if (ret == 1)
                        {
                            if (MyIsLeader())
                            {
                                if (!GameGlobal.Data.SysSetting.CloseGameShake)
                                {
                                    Handheld.Vibrate();
                                }
                                // currValue holds the open prompt's handle, and 0 means none is
                                // open. A second request while the box is open refreshes it with
                                // the new name and timer instead of opening another.
                                if (currValue == 0)
                                {
                                    // int.Parse throws on a non-numeric TeamChange value, and the
                                    // outer catch logs it.
                                    int messageBoxTime = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("TeamChange"));
                                    string[] buttonNames = new string[2] { GameGlobal.GetLang("拒绝"), GameGlobal.GetLang("同意") };
                                    string message = string.Format(GameGlobal.GetLang("{0}申请成为队长,是否同意？"), manName);
                                    currValue = HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), message, buttonNames, delegate (int i)
                                    {
                                        // currValue is cleared first so the next request can open
                                        // a new box. Results 1 and 4 refuse and 2 agrees; any
                                        // other result sends nothing.
                                        currValue = 0;
                                        switch (i)
                                        {
                                            case 1:
                                            case 4:
                                                SendCMD(TeamCmds.RefuseApplyLeader, objectRoleID);
                                                break;
                                            case 2:
                                                SendCMD(TeamCmds.AgreeApplyLeader, objectRoleID);
                                                break;
                                        }
                                    }, "ApplyTeam", false, 0, messageBoxTime);
                                }
                                else
                                {
                                    string message = string.Format(GameGlobal.GetLang("{0}申请成为队长,是否同意？"), manName);
                                    int messageBoxTime = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("TeamChange"));
                                    HintMsgView.RefreshShowMessageBox(currValue, messageBoxTime, message);
                                }
                            }
                            else
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("已发送申请"));
                            }
                        }
                        break;
                    case TeamCmds.AgreeApplyLeader:
                        if (ret == -2)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("只有队长才能拒绝或者同意"));
                        }
                        else if (ret == -3)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("已经是队长了"));
                        }
                        else if (ret == -4)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("没有找到申请数据"));
                        }
                        else if (ret == -5)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("对方不在队伍中"));
                        }
                        else if (ret == 1)
                        {
                            // On success the new leader sees "you" in the hint, and the team view
                            // is refreshed through the event.
                            if (GameGlobal.Data.RoleID == objectRoleID)
                            {
                                manName = GameGlobal.GetLang("您");
                            }
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}成为了队长"), manName));
                            LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswer");
                            //能走到成为队长 这里肯定不是队长了
                            if (!MyIsLeader())
                            {
                                // A role that is no longer leader drops its applicant list and
                                // sets the tips counter with id 7001 back to 0.
                                newApplyList.Clear();
                                GameActivityTipsManager.OnChangeItemCountValue(7001, 0);
                            }
                        }
                        break;
                    case TeamCmds.RefuseApplyLeader:
                        if (ret == -2)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("只有队长才能拒绝或者同意"));
                        }
                        else if (ret == -3)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("已经是队长了"));
                        }
                        else if (ret == -4)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("没有找到申请数据"));
                        }
                        else if (ret == -5)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("对方不在队伍中"));
                        }
                        else if (ret == 1)
                        {
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}拒绝了您的请求"), manName));
                        }
                        break;
                    default:
                        // Unknown command types are logged and the handler carries on.
                        NKDebugTool.LogErrorFormat("未知类型 {0}", CmdType);
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions anywhere in the switch are logged here, and the voice event below still
            // fires.
            NKDebugTool.LogException(ex);
        }
        LogicEvnetSystem.Publish(LogicEventName.EVE_VOICE, LogicEventName.GROUP_UI);
    }

    private static void YTLTips()
    {
        // Offers to turn on follow only for a non-leader who is not already following, in a team
        // with AutoMatch 1 and MatchType 101. It expects a current team.
        if (GameGlobal.Data.CurrentTeamData.AutoMatch == 1 && !MyIsLeader() && GameGlobal.Data.CurrentTeamData.MatchType == 101 && !IsFollowLeader())
        {
            string[] buttonNames = { GameGlobal.GetLang("否"), GameGlobal.GetLang("是") };
            string title = GameGlobal.GetLang("提示");
            string message = GameGlobal.GetLang("一条龙即将开启,是否开启组队跟随？");
            // Button 2 plays a UI sound and asks the server for FOLLOW_ON; button 1 does nothing.
            HintMsgView.ShowMessageBox(title, message, buttonNames, delegate (int i)
            {
                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        {
                            GlobalMethod.PlayUISound("ui_5", "ui");
                            NotifyServerFollowState(FOLLOW_ON);
                            break;
                        }
                }
            }, "default", false, 0, 5);
        }
    }

    public static void REFRESHTEAMROLEDATA(NetworkEventArgs e)
    {
        List<NotifyTeamRoleData> TeamRoleData = e.protoObj as List<NotifyTeamRoleData>;
        List<TeamMemberData> teamRoles = GameGlobal.Data.CurrentTeamData.TeamRoles;
        // Matches each current member to the payload by RoleID and copies combat, practice, wing,
        // goods and dress fields, leaving all other fields untouched. It expects a current team
        // and every member present in the payload.
        for (int i = 0; i < teamRoles.Count; i++)
        {
            NotifyTeamRoleData data = TeamRoleData.Find(qq => qq.RoleID == teamRoles[i].RoleID);
            teamRoles[i].CombatForce = data.CombatForce;
            teamRoles[i].InnerBeauty = data.InnerBeauty;
            teamRoles[i].Practice = data.Practice;
            teamRoles[i].WingData = data.WingData;
            teamRoles[i].GoodsData = data.GoodsData;
            teamRoles[i].DressList = data.DressList;
            teamRoles[i].DressShowList = data.DressShowList;
        }
        if (TeamUIView.shared != null)
        {
            TeamUIView.shared.TeamPanelToogle(TeamUIView.ViewType.Team);
        }
    }

    public static void RefreshRequestTeam(NetworkEventArgs e)
    {
        RefreshRequestTeam data = e.protoObj as RefreshRequestTeam;
        // Handled only when addressed to the local role.
        if (data != null && data.RoleID == GameGlobal.Data.RoleID)
        {
            if (data.RequestList != null)
            {
                // newList collects applicants whose ids are absent from RequestList, and the
                // second loop removes them. Removal happens there because changing newApplyList
                // inside its own foreach would throw. Example: applicants 5, 7, 9 with RequestList
                // {7} leaves only 7.
                List<TeamMemberData> newList = new List<TeamMemberData>();
                foreach (TeamMemberData memberData in newApplyList)
                {
                    if (!data.RequestList.Contains(memberData.RoleID))
                    {
                        newList.Add(memberData);
                    }
                }

                foreach (TeamMemberData memberData in newList)
                {
                    newApplyList.Remove(memberData);
                }
            }
            else/// 清空通知
            {
                // A null RequestList means every applicant is cleared.
                newApplyList.Clear();
            }
            LogicEvnetSystem.Publish("TeamUIView", "RefreshApplyList");
        }
    }

    //TEAM_DATA(187)
    public static void TeamDataChange(NetworkEventArgs e) //2011-07-11 增加 
    {
        TeamData data = e.protoObj as TeamData;
        if (data == null || GameGlobal.Data.roleData == null)
        {
            return;
        }
        // A leader id of 0 or below means the local role is out of the team. State is torn down,
        // the role's team ids are set to 0, and its own name tag is redrawn.
        if (data.LeaderRoleID <= 0)
        {
            DestroyTeam();
            GameGlobal.Data.roleData.TeamID = 0;
            GameGlobal.Data.roleData.TeamLeaderRoleID = 0;
            RoleInfo roleInfo = WorldSystem.Instance.GetRoleInfo(GameGlobal.Data.roleData.RoleID);
            if (roleInfo != null && roleInfo.GameObj != null)
            {
                RoleInfoDisplay roleDisplay = roleInfo.GameObj.GetComponent<RoleInfoDisplay>();
                if (roleDisplay != null)
                {
                    roleDisplay.ChangeTeamTag();
                }
            }
            return;
        }
        // Members in the old team but missing from the new snapshot get TeamID 0 and a redrawn
        // tag, but only when their game object and display component are loaded.
        if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.TeamRoles != null)
        {
            for (int i = 0; i < GameGlobal.Data.CurrentTeamData.TeamRoles.Count; i++)
            {
                bool hasInNewData = false;
                int roleId = GameGlobal.Data.CurrentTeamData.TeamRoles[i].RoleID;
                for (int n = 0; n < data.TeamRoles.Count; n++)
                {
                    int newRoleId = data.TeamRoles[n].RoleID;
                    if (roleId == newRoleId)
                    {
                        hasInNewData = true;
                        break;
                    }
                }
                if (!hasInNewData)
                {
                    RoleInfo roleInfo = WorldSystem.Instance.GetRoleInfo(roleId);
                    if (roleInfo != null && roleInfo.GameObj != null)
                    {
                        RoleInfoDisplay roleDisplay = roleInfo.GameObj.GetComponent<RoleInfoDisplay>();
                        if (roleDisplay != null)
                        {
                            roleInfo.RoleData.TeamID = 0;
                            roleDisplay.ChangeTeamTag();
                        }
                    }
                }
            }
        }

        bool isSelfOpenTeam = false;
        // On the first snapshot with no current team, the local member starts with follow off.
        // isSelfOpenTeam records that the local role is listed, which drives the auto-follow
        // request near the end.
        if (GameGlobal.Data.CurrentTeamData == null)
        {
            GameGlobal.Data.CurrentTeamData = data;
            foreach (TeamMemberData role in GameGlobal.Data.CurrentTeamData.TeamRoles)
            {
                if (role.RoleID == GameGlobal.Data.RoleID)
                {
                    role.FallowState = FOLLOW_OFF;
                    isSelfOpenTeam = true;
                    break;
                }
            }
            // A non-leader joining a team tells the server its follow is off.
            if (WorldSystem.Instance.PlayerSelfId != data.LeaderRoleID)
            {
                NotifyServerFollowState(FOLLOW_OFF);
            }
            MainUI_SideBox.shared.RefreshFolloLeaderState();
            // Setting LastTeamLeaderID here keeps the leader-change block below from firing for a
            // team just joined.
            LastTeamLeaderID = data.LeaderRoleID;
        }
        // The list match type is taken from every snapshot that gets this far.
        TeamListMatchType = data.MatchType;

        // Both lookups use the LeaderRoleID still stored in CurrentTeamData, so they find that
        // role's entry in the old list and in the new one. NotifyFollowTeamLeader then compares
        // its new and old map codes. On the first snapshot both lists are the same object, so the
        // codes match.
        TeamMemberData LastTeamLeader = GetTeamLeaderFromTeamRoles(GameGlobal.Data.CurrentTeamData.TeamRoles);
        TeamMemberData NewTeamLeader = GetTeamLeaderFromTeamRoles(data.TeamRoles);
        if (LastTeamLeader != null && NewTeamLeader != null)
        {
            NotifyFollowTeamLeader(NewTeamLeader.MapCode, LastTeamLeader.MapCode);
        }

        if (GameGlobal.Data.CurrentTeamData != null)
        {
            // The snapshot replaces CurrentTeamData wholesale, including any FallowState set
            // locally.
            GameGlobal.Data.CurrentTeamData = data;

            // On a leader change, a local role that is now leader resets auto-match through
            // AutoMatch(0). The change is written to team chat only when the new leader's
            // character is loaded with role data.
            if (LastTeamLeaderID != data.LeaderRoleID)
            {
                if (IsLeader(GameGlobal.Data.RoleID))
                {
                    AutoMatch(0);
                }
                LastTeamLeaderID = data.LeaderRoleID;

                NKCharacterInfo characterinfo = WorldSystem.Instance.GetCharacterById(data.LeaderRoleID);

                // 收到队伍消息
                if (characterinfo != null && characterinfo.CastRoleInfo() != null && characterinfo.CastRoleInfo().RoleData != null)
                    TeldeRiaBaseLogic.GameChatLogic.AddTeamChatMessage(string.Format(GameGlobal.GetLang("{0}成为了队长"), characterinfo.CastRoleInfo().RoleData.RoleName));
            }
        }

        //-------------小队伍提示-----------------------
        List<TeamMemberData> aboutTeamMembers = data.TeamRoles;
        // A snapshot that does not list the local role stops here, after the team data above has
        // already been stored.
        TeamMemberData selfInTeamMember = aboutTeamMembers.Where(m => m.RoleID == GameGlobal.Data.roleData.RoleID).FirstOrDefault();
        if (selfInTeamMember == null)
        {
            return;
        }

        for (int i = 0; i < data.TeamRoles.Count; i++)
        {
            TeamMemberData member = data.TeamRoles[i];
            if (member == null)
            {
                continue;
            }

            // Writes each member's team and leader ids into roleData or OtherRoles, then redraws
            // its name tag. Other members with no loaded game object are created through
            // MustCreateOtherRole.
            ServerChangeTeamID(member.RoleID, data.TeamID, data.LeaderRoleID);
            RoleInfo roleInfo = WorldSystem.Instance.GetRoleInfo(member.RoleID);
            if (roleInfo != null && roleInfo.GameObj != null)
            {
                RoleInfoDisplay roleDisplay = roleInfo.GameObj.GetComponent<RoleInfoDisplay>();
                if (roleDisplay != null)
                {
                    roleDisplay.ChangeTeamTag();
                }
            }

            if (member.RoleID != GameGlobal.Data.roleData.RoleID)
            {
                if (roleInfo == null || roleInfo.GameObj == null)
                {
                    GlobalMethod.MustCreateOtherRole(member.RoleID);
                }
            }
        }

        LogicEvnetSystem.Publish("IsLeader", "RoleData", MyIsLeader());
        if (null != TeamUIView.shared && TeamUIView.shared.Type != TeamUIView.ViewType.ApplyList)
        {
            TeamUIView.shared.TeamPanelToogle(TeamUIView.ViewType.Team);
        }
        if (null != MainUI_SideBox.shared)
        {
            MainUI_SideBox.shared.RefreshTeamInfo();
        }

        // With AutoTeamNotFollow off, a role that just got its first snapshot and is not following
        // asks the server to start following.
        if (!GameGlobal.Data.SysSetting.AutoTeamNotFollow && GetMyFollowState() == FOLLOW_OFF)
        {
            if (isSelfOpenTeam)
            {
                NotifyServerFollowState(FOLLOW_ON);
            }
        }

        LogicEvnetSystem.Publish(LogicEventName.EVE_VOICE, LogicEventName.GROUP_UI);
        GuideManager.ConditionChanged(GuideCondition.haveTeam, 1);

        LogicEvnetSystem.Publish(LogicEventName.EVE_TEAMCHANGE, LogicEventName.GROUP_GUIDE);
    }


    // [188] TEAM_ROLE_STATE 2011-07-26 队伍中某队员的状态改变
    public static void TeamStateChange(NetworkEventArgs e)
    {
        NKDebugTool.LogWarning("CMD->TeamID");
        // Fields are role id, team id and leader id.
        int roleID = int.Parse(e.fields[0]);
        int teamID = int.Parse(e.fields[1]);
        int teamLeaderID = int.Parse(e.fields[2]);

        // Scans every world role for a matching Id, updating its team ids and redrawing its tag
        // when the game object is loaded.
        foreach(KeyValuePair<int, RoleInfo> role in WorldSystem.Instance.Roles)
        {
            if(role.Value.Id == roleID)
            {
                role.Value.RoleData.TeamID = teamID;
                role.Value.RoleData.TeamLeaderRoleID = teamLeaderID;

                if(role.Value.GameObj != null)
                {
                    RoleInfoDisplay roleDisplay = role.Value.GameObj.GetComponent<RoleInfoDisplay>();
                    if(roleDisplay != null)
                    {
                        roleDisplay.ChangeTeamTag();
                    }
                }
            }
        }

        // Each wealth-boss NPC in the world triggers a team-name request for the local role's
        // current map.
        foreach(KeyValuePair<int, NpcInfo> npc in WorldSystem.Instance.Npcs)
        {
            if(npc.Value.NpcType == (int)NpcTypeEnum.WealthBoss)
            {
                int mapCode = GameGlobal.Data.roleData.MapCode;
                GameNetworkManager.SpriteCaiFuBossTeamName(mapCode, npc.Value.Id);
            }
        }

        GlobalMethod.RefreshAttackIcon();
        if(null != MainUI_SideBox.shared)
        {
            MainUI_SideBox.shared.RefreshTeamInfo();
        }
    }

    /// <summary>
    /// 队长 召唤跟随 队员
    /// </summary>
    public static void TeamFallow(NetworkEventArgs e)
    {
        if (GameGlobal.Data.roleData == null || GameGlobal.Data == null || e == null) return;

        //需要显示多消息的提示
        showOnce = false;

        // Fields are result, requested follow state and sendMsg.
        int ret = int.Parse(e.fields[0]);
        int follow = int.Parse(e.fields[1]);
        int sendMsg = int.Parse(e.fields[2]);

        // Negative results only show a hint; nothing else changes.
        if (ret < 0)
        {
            if (ret == -1)
            {
                HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
            }
            else if (ret == -2)
            {
                HintMsgView.Hint(GameGlobal.GetLang("不是队长"));
            }
            else if (ret == -3)
            {
                HintMsgView.Hint(GameGlobal.GetLang("职业挑战中不可以召唤"));
            }
            else if (ret == -4)
            {
                HintMsgView.Hint(GameGlobal.GetLang("不在同一个副本中 无法自动跟随"));
            }
            else if (ret == -5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您当前所在分线人数已达上限，队员无法到达"));
            }
            else if (ret == -6)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您在监狱中，不能召唤跟随"));
            }
            else
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("队伍跟随错误{0}"), ret));
            }
            return;
        }
        else
        {
            //有视频
            if (follow == FOLLOW_ON && UIPopupQueueManager.Instance.IsBeasyForFollow())
            {
                // While the popup queue reports busy, a follow-on call is answered with FOLLOW_OFF
                // and sendMsg 4, and nothing else runs.
                NotifyServerFollowState(FOLLOW_OFF, 4);
                return;
            }

            // The leader ignores the summons it caused.
            if (IsLeader(GameGlobal.Data.roleData.RoleID))
            {
                return;
            }
            // With AutoTeamNotFollow set and the member not following, the member is asked
            // instead. Results 1 and 2 refuse or follow, while 3 and 5 turn the AutoTeamNotFollow
            // setting off and on.
            if (GameGlobal.Data.SysSetting.AutoTeamNotFollow && GetMyFollowState() == FOLLOW_OFF)
            {
                string[] buttonNames2 = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                string message2 = GameGlobal.GetLang("队长正在召唤跟随，是否立即跟随？");
                string title2 = GameGlobal.GetLang("召唤跟随");
                HintMsgView.ShowMessageBox2(title2, message2, buttonNames2, delegate (int i)
                {
                    switch (i)
                    {
                        case 1:
                            GameNetworkManager.TeamRefuseFallow();
                            break;
                        case 2:
                            NotifyServerFollowState(FOLLOW_ON);
                            break;
                        case 3:
                            GameGlobal.Data.SysSetting.AutoTeamNotFollow = false;
                            break;
                        case 5:
                            GameGlobal.Data.SysSetting.AutoTeamNotFollow = true;
                            break;
                    }
                }, 6, true, 1, 2);
                return;
            }

            if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.TeamRoles != null)
            {
                TeamMemberData leaderRole = GameGlobal.Data.CurrentTeamData.TeamRoles.Find((TeamMemberData q) => q.RoleID == GameGlobal.Data.CurrentTeamData.LeaderRoleID);
                TeamMemberData selfRole = GameGlobal.Data.CurrentTeamData.TeamRoles.Find((TeamMemberData q) => q.RoleID == GameGlobal.Data.roleData.RoleID);

                // The state hint shows only when the local member's stored state differs from the
                // request. It is skipped while auto-fighting with bAutoFightOperationFlag set, and
                // a role with nIsLoseSoul 1 gets an empty hint.
                if (selfRole != null && selfRole.FallowState != follow)
                {
                    if (GameGlobal.Data.AutoFightData.Fighting && GameGlobalData.bAutoFightOperationFlag)
                    {
                        //挂机的时候不现实提示
                    }
                    else
                    {
                        string message = (follow == FOLLOW_ON) ? GameGlobal.GetLang("已开启自动跟随") : GameGlobal.GetLang("已取消自动跟随");
                        if (GameGlobal.Data.roleData.nIsLoseSoul == 1)
                        {
                            message = string.Empty;
                        }
                        HintMsgView.Hint(message);
                    }
                }
            }

            if (follow == FOLLOW_ON)
            {
                // Following cancels auto fight. sendMsg 1 sets bAutoFightOperationFlag, which the
                // FOLLOW_OFF branch and UpdateFollowData check to start auto fight again.
                if (GameGlobal.Data.AutoFightData.Fighting)
                {
                    WorldSystem.Instance.CancelAutoFight();
                    HintMsgView.Hint(GameGlobal.GetLang("进入组队跟随,停止自动战斗"));
                }

                if (sendMsg == 1)
                {
                    GameGlobalData.bAutoFightOperationFlag = true;
                }
            }
            else if (follow == FOLLOW_OFF)
            {
                // in a YiTiaoLong
                SceneUIClasses type = GameGlobal.GetMapSceneUIClass(-1);
                // In YiTiaoLong or SimpleCopy scenes, stopping follow starts auto fight
                // unconditionally. Elsewhere it does so only when the flag is set.
                if (type == SceneUIClasses.YiTiaoLong || type == SceneUIClasses.SimpleCopy)
                {
                    // 队长退出一条龙，队员退出一条龙且停止自动跟随时，队员执行挂机操作
                    GameGlobalData.AutoFindRoadSetting.IsFollowLeader = false;
                    WorldSystem.Instance.StartAutoFight();
                    HintMsgView.Hint(GameGlobal.GetLang("停止组队跟随,开始自动战斗"));
                }
                else
                {
                    if (GameGlobalData.bAutoFightOperationFlag == true)
                    {
                        WorldSystem.Instance.StartAutoFight();
                        HintMsgView.Hint(GameGlobal.GetLang("停止组队跟随,开始自动战斗"));
                    }
                    
                }
            }

            // Sends the state back to the server, whose answer drives UpdateFollowData.
            NotifyServerFollowState(follow);
            UISystem.guideManager.StopTeamGuide();
        }
    }

    /// <summary>
    /// 显示队友自己的跟随状态
    /// USATS-1221
    /// </summary>
    public static void UpdateFollowData(NetworkEventArgs e)
    {
        // -100 is let through the error block and stored as FallowState. Because it is not
        // FOLLOW_ON, a non-leader then takes the stop-following path.
        int ret = int.Parse(e.fields[0]);

        if (ret < 0 && ret!=-100)
        {
            if (ret == -887766)
            {
                HintMsgView.Hint(GameGlobal.GetLang("没有队伍信息"));
            }
            else if (ret == -101)
            {
                HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
            }
            else if (ret == -102)
            {
                HintMsgView.Hint(GameGlobal.GetLang("竞技场中不允许跟随"));
            }
            else if (ret == -103)
            {
                HintMsgView.Hint(GameGlobal.GetLang("队长在竞技场中不允许跟随"));
            }
            else if (ret == -104)
            {
                HintMsgView.Hint(GameGlobal.GetLang("不在同一类型地图不允许跟随"));
            }
            else if (ret == -105)
            {
                HintMsgView.Hint(GameGlobal.GetLang("队长在特殊副本中，离开副本后会自动跟随"));
            }
            else if (ret == -106)
            {
                HintMsgView.Hint(GameGlobal.GetLang("魂飞魄散状态下不能进行跟随"));
            }
            else if (ret == -107)
            {
                HintMsgView.Hint(GameGlobal.GetLang("队长在监狱中，不能跟随"));
            }else if(ret == -108)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您正在副本中，请先离开副本再跟随队伍"));
            }
            return;
        }

        // Error codes return before this point, so FallowState keeps its old value.
        if (GameGlobal.Data.CurrentTeamData == null)
        {
            return;
        }
        if (GameGlobal.Data.CurrentTeamData.TeamRoles == null)
        {
            return;
        }

        foreach (TeamMemberData data in GameGlobal.Data.CurrentTeamData.TeamRoles)
        {
            if (data.RoleID == GameGlobal.Data.RoleID)
            {
                // Only the local member's FallowState is written.
                data.FallowState = ret;
            }
        }

        MainUI_SideBox.shared.RefreshFolloLeaderState();
        LogicEvnetSystem.Publish("FollowStateChange", "RoleData");

        // A non-leader ends joystick input, then starts or stops following. Following cancels auto
        // fight; stopping starts auto fight when bAutoFightOperationFlag is set.
        if (!MyIsLeader())
        {
            JoyStickInput.EndInput();
            if (GetMyFollowState() == FOLLOW_ON)
            {
                if (GameGlobal.Data.AutoFightData.Fighting)
                {
                    WorldSystem.Instance.CancelAutoFight();
                    HintMsgView.Hint(GameGlobal.GetLang("进入组队跟随,停止自动战斗"));
                }

                StartFollorLeader();
                GameGlobalData.AutoFindRoadSetting.IsFollowLeader = true;
            }
            else
            {
                GameGlobalData.AutoFindRoadSetting.IsFollowLeader = false;
                StopFollorLeader();
                if (GameGlobalData.bAutoFightOperationFlag)
                {
                    WorldSystem.Instance.StartAutoFight();

                }
            }
        }
        else
        {
            // A leader is kept out of follow mode: both follow flags are forced off.
            GameGlobalData.IsToFollowLeader = false;
            GameGlobalData.AutoFindRoadSetting.IsFollowLeader = false;
        }
    }

    public static void R_CallMemberFollow(NetworkEventArgs e)
    {
        NKDebugTool.LogWarning("CMD->R_CallMemberFollow");
        // Fields are caller, target, follow state and result.
        int roleID = int.Parse(e.fields[0]);
        int otherRoleID = int.Parse(e.fields[1]);
        int follow = int.Parse(e.fields[2]);
        int ret = int.Parse(e.fields[3]);

        if (ret < 0)
        {
            if (ret == -1)
            {
                HintMsgView.Hint(GameGlobal.GetLang("没有队伍信息"));
            }
            else if (ret == -2)
            {
                HintMsgView.Hint(GameGlobal.GetLang("不是队长"));
            }
            else if (ret == -3)
            {
                HintMsgView.Hint(GameGlobal.GetLang("没有找到成员"));
            }
            else if (ret == -4)
            {
                HintMsgView.Hint(GameGlobal.GetLang("魂飞魄散状态下不能进行跟随"));
            }
            else
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("召唤队伍成员错误 {0}"), ret));
            }
            return;
        }
        else if (otherRoleID == GameGlobal.Data.RoleID)
        {
            // Only the target role acts. With follow 1 it may set bAutoFightOperationFlag from
            // field 4, then it asks the server for the requested state.
            if (follow == 1)
            {
                int isSetAutoFight = int.Parse(e.fields[4]);
                if (isSetAutoFight == 1)
                {
                    GameGlobalData.bAutoFightOperationFlag = true;
                }
            }
            NotifyServerFollowState(follow);
        }
    }

    /// <summary>
    /// USATS-1222 刷新队伍中的信息
    /// </summary>
    public static void R_RefreshTeamMember(NetworkEventArgs e)
    {
        List<TeamDataRefresh> dataRefreshs = e.protoObj as List<TeamDataRefresh>;

        if (dataRefreshs != null && GameGlobal.Data.CurrentTeamData != null)
        {
            List<TeamMemberData> teamRoles = GameGlobal.Data.CurrentTeamData.TeamRoles;
            //填充队伍Me的所有简单信息
            int preFollowStatus = GetMyFollowState();
            for (int i = 0; i < teamRoles.Count; i++)
            {
                // Members missing from the payload keep their old values.
                TeamDataRefresh dataRefresh = dataRefreshs.Find(q => q.RoleID == teamRoles[i].RoleID);

                if (dataRefresh != null)
                {
                    teamRoles[i].Level = dataRefresh.Level;
                    teamRoles[i].Occupation = dataRefresh.Occupation;
                    teamRoles[i].RolePic = dataRefresh.RolePic;
                    // Called with the new and old map codes before the old one is overwritten.
                    // This catches any member, leader or not, whose map changes in one of the
                    // transitions NotifyFollowTeamLeader checks.
                    NotifyFollowTeamLeader(dataRefresh.MapCode, teamRoles[i].MapCode);
                    teamRoles[i].MapCode = dataRefresh.MapCode;
                    teamRoles[i].OnlineState = dataRefresh.OnlineState;
                    teamRoles[i].MaxLifeV = dataRefresh.MaxLifeV;
                    teamRoles[i].CurrentLifeV = dataRefresh.CurrentLifeV;
                    teamRoles[i].PosX = dataRefresh.PosX;
                    teamRoles[i].PosY = dataRefresh.PosY;
                    teamRoles[i].FallowState = dataRefresh.FallowState;
                    teamRoles[i].IsKeyGoods = dataRefresh.IsKeyGoods;
                    teamRoles[i].CopyMapID = dataRefresh.CopyMapID;

                    teamRoles[i].IsMount = dataRefresh.IsMount;
                    teamRoles[i].SeatFunctionID = dataRefresh.SeatFunctionID;
                }
            }
            // The team view refreshes its follow display only when the local state changed. The
            // side box refreshes on every payload.
            if (preFollowStatus != GetMyFollowState())
            {
                if (null != TeamUIView.shared)
                {
                    TeamUIView.shared.RefreshTeamFollow();
                }
            }
            if (null != MainUI_SideBox.shared)
            {
                MainUI_SideBox.shared.RefreshTeamInfo();
            }
        }
    }

    static void NotifyFollowTeamLeader(int newMapCode, int OldMapCode)
    {
        // Three transitions count: YiTiaoLong to instance, SimpleCopy to instance, and SimpleCopy
        // to guild. On any of them auto fight starts with false, and a non-leader asks to follow
        // again.
        if ((GameGlobal.GetMapSceneUIClass(newMapCode) == SceneUIClasses.InstanceSence && GameGlobal.GetMapSceneUIClass(OldMapCode) == SceneUIClasses.YiTiaoLong) ||
            ((GameGlobal.GetMapSceneUIClass(newMapCode) == SceneUIClasses.InstanceSence && (GameGlobal.GetMapSceneUIClass(OldMapCode) == SceneUIClasses.SimpleCopy))) ||
            (GameGlobal.GetMapSceneUIClass(newMapCode) == SceneUIClasses.GuildSence && GameGlobal.GetMapSceneUIClass(OldMapCode) == SceneUIClasses.SimpleCopy)
           )
        {
            GlobalMethod.StartAutoFight(false);
            if (!MyIsLeader())
            {
                NotifyServerFollowState(FOLLOW_ON);
            }
        }
    }

    public bool GetIsTeamLeader(int roleID)
    {
        // Unlike IsLeader this has no null check, so it expects a current team.
        return roleID == GameGlobal.Data.CurrentTeamData.LeaderRoleID;
    }

    static TeamMemberData GetTeamLeaderFromTeamRoles(List<TeamMemberData> teamRoles)
    {
        if (teamRoles == null)
        {
            return null;
        }

        // Matches against the LeaderRoleID in CurrentTeamData rather than one carried by the list,
        // so it expects a current team.
        return teamRoles.Find(role => (role.RoleID == GameGlobal.Data.CurrentTeamData.LeaderRoleID));
    }

    #region New Edit

    public static void R_NewRoleApply(NetworkEventArgs e)
    {
        NKDebugTool.LogWarning("CMD->R_NewRoleApply");
        TeamMemberData memberData = e.protoObj as TeamMemberData;
        if (memberData == null)
        {
            Debug.LogError("CMD->R_NewRoleApply 数据解析失败");
            return;
        }

        // A repeat application from the same role keeps the first entry.
        TeamMemberData createMemberData = newApplyList.Where(m => m.RoleID == memberData.RoleID).FirstOrDefault();
        if (createMemberData == null)
        {
            newApplyList.Add(memberData);
        }

        // Sworn applicants are accepted at once and return before the UI refresh, tips counter and
        // vibration. They stay listed until the AgreeApply reply removes them.
        if (MineIsSworn(memberData.RoleID))
        {
            SendCMD(TeamCmds.AgreeApply, memberData.RoleID);
            return;
        }

        // With the team view open the apply panel refreshes. Otherwise the side box red point is
        // shown when any applicant is waiting.
        if (null != TeamUIView.shared)
        {
            TeamUIView.shared.ApplyRefresh();
        }
        else
        {
            bool showReddot = false;
            if (newApplyList != null)
            {
                showReddot = newApplyList.Count > 0;
            }

            if (null != MainUI_SideBox.shared)
            {
                MainUI_SideBox.shared.showTeamRedPoint(showReddot);
            }
        }

        // Adds 1 to the tips counter with id 7000 for every non-sworn application, repeats
        // included.
        GameActivityTipsManager.OnChangeItemCountValue(7000, 1);
        if (!GameGlobal.Data.SysSetting.CloseGameShake && IsApplyTeamShake)
        {
            Handheld.Vibrate();
        }
    }

    public static void R_GetTeamRolePos(NetworkEventArgs e)
    {
        try
        {
            // Fields are result, role, map, X, Z and line. X and Z are multiplied by 0.001 to form
            // the target point.
            int ret = Convert.ToInt32(e.fields[0]);
            int roleid = Convert.ToInt32(e.fields[1]);
            int mapid = Convert.ToInt32(e.fields[2]);
            int Xx = Convert.ToInt32(e.fields[3]);
            int Zz = Convert.ToInt32(e.fields[4]);
            int line = Convert.ToInt32(e.fields[5]);
            if (ret >= 0)
            {
                // Acts only while IsToFollowLeader is set. A leader clears the flag and stops.
                if (GameGlobalData.IsToFollowLeader)
                {
                    if (MyIsLeader())
                    {
                        GameGlobalData.IsToFollowLeader = false;
                        return;
                    }

                    NKCharacterInfo playerSelf = WorldSystem.Instance.GetCharacterById(GameGlobal.Data.roleData.RoleID);
                    if (playerSelf == null || playerSelf.GameObj == null)
                    {
                        return;
                    }
                    Vector3 selfPos = new Vector3(playerSelf.GameObj.transform.position.x, 0, playerSelf.GameObj.transform.position.z);
                    Vector3 leaderPos = new Vector3(Xx, 0, Zz) * 0.001f;
                    // index is the local role's 1-based place among non-leader members, and
                    // AutoFindRoad gets 1000 × index. Example: member order leader, A, self gives
                    // index 2, so the value passed is 2000.
                    int index = 0;
                    if (GameGlobal.Data.CurrentTeamData != null)
                    {
                        for (int i = 0; i < GameGlobal.Data.CurrentTeamData.TeamRoles.Count; i++)
                        {
                            if (GameGlobal.Data.CurrentTeamData.LeaderRoleID == GameGlobal.Data.CurrentTeamData.TeamRoles[i].RoleID)
                            {
                                continue;
                            }
                            index += 1;
                            if (GameGlobal.Data.RoleID == GameGlobal.Data.CurrentTeamData.TeamRoles[i].RoleID)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Without a team, a random index from 1 to 3 is used, since Random.Range
                        // with ints excludes the upper bound.
                        index = UnityEngine.Random.Range(1, 4);
                    }

                    //同地图分路线后，在队伍找自己的同步线路，如相等，就啥也不做，如不同，就跟随队长的路线3秒钟
                    TeamMemberData myData = GameGlobal.Data.CurrentTeamData.TeamRoles.Find(q => q.RoleID == GameGlobal.Data.RoleID);
                    // Same map but a different line stores the leader's line and starts the
                    // three-second timer that keeps requesting it.
                    if (line != myData.LineID && mapid == myData.MapCode)
                    {
                        LeaderLineID = line;
                        StartBranchLineTimer();
                    }

                    // A role with LifeV 0 or below does not path.
                    if (GameGlobal.Data.roleData.LifeV <= 0)
                    {
                        return;
                    }

                    TaskManager.TaskInfo info = new TaskManager.TaskInfo();

                    info.autoFindRoldTargetName = GameGlobal.GetLang("跟随队长");
                    info.mapCode = mapid;
                    info.point = leaderPos;

                    // Paths to the leader's point on the leader's map, labelled as following the
                    // leader.
                    TaskManager.AutoFindRoad(info, 1000 * index);
                }
            }
        }
        catch { }
    }

    // [631] ProtoIndex.NC_CopyTeam						副本队伍
    public static void CopyTeam(NetworkEventArgs e)
    {
    }

    // [632] ProtoIndex.NC_CopyTeamData					副本队伍信息列表
    public static void CopyTeamData(NetworkEventArgs e)
    {
    }

    // [633] ProtoIndex.NC_CopyTeamMemberChange			副本队伍成员变更
    public static void CopyTeamMemberChange(NetworkEventArgs e)
    {
    }

    // [635] ProtoIndex.NC_TeamListSynchInfo				队伍列表信息
    public static void TeamListInfoChange(NetworkEventArgs e)
    {
    }

    // [636] ProtoIndex.T_TeamMemberDamage					队伍的伤害统计数据
    public static void TeamMemberDamage(NetworkEventArgs e)
    {
    }

    // [522] ProtoIndex.ROLEINFORESPONSE					角色基本信息应答
    public static void GetRoleData(NetworkEventArgs e)
    {
    }
    #endregion

    #region RoleInfo 驱动队伍跟随

    //更改Role的队伍信息 Start
    private static void ServerChangeTeamID(int roleID, int teamID, int teamLeaderRoleID)
    {
        try
        {
            // The local role's data lives in roleData. Other roles are updated only when already
            // present in OtherRoles.
            if (roleID == GameGlobal.Data.RoleID)
            {
                GameGlobal.Data.roleData.TeamID = teamID;
                GameGlobal.Data.roleData.TeamLeaderRoleID = teamLeaderRoleID;
            }
            else
            {
                RoleData value;
                if (GameGlobal.Data.OtherRoles.TryGetValue(roleID, out value))
                {
                    value.TeamID = teamID;
                    value.TeamLeaderRoleID = teamLeaderRoleID;
                }
            }
        }
        catch (Exception e)
        {
            NKDebugTool.LogException(e);
        }
    }

    public static void StartFollorLeader()
    {
        // Only sets the flag; R_GetTeamRolePos reads it to path toward the leader.
        GameGlobalData.IsToFollowLeader = true;
    }

    public static void StopFollorLeader()
    {
        // Clears sync path-finding and the follow flag, then stops any path in progress.
        GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
        GameGlobalData.IsToFollowLeader = false;
        WorldSystem.Instance.StopAutoFindRoad();
    }

    public static int GetMyFollowState()
    {
        // Returns 0, the same as FOLLOW_OFF, when there is no team or the local role is missing
        // from it.
        if (GameGlobal.Data.CurrentTeamData == null)
            return 0;
        foreach (TeamMemberData teamMemberData in GameGlobal.Data.CurrentTeamData.TeamRoles)
        {
            if (teamMemberData.RoleID == GameGlobal.Data.RoleID)
            {
                return teamMemberData.FallowState;
            }
        }
        return 0;
    }
    #endregion

    //队长有条件退出队伍
    public static void TryQuitTeam()
    {
        if (GameGlobal.Data.CurrentTeamData == null || GameGlobal.Data.roleData == null)
        {
            return;
        }

        TeamMemberData leader = GetLeaderInfo();
        // A non-leader whose leader is on a YiTiaoLong map while it is not gets a confirm box.
        // Only button 1, the confirm button here, sends Quit. Every other case quits straight
        // away.
        if (null != leader && !IsLeader(GameGlobal.Data.RoleID)
            && (SceneUIClasses.YiTiaoLong == GameGlobal.GetMapSceneUIClass(leader.MapCode))
            && SceneUIClasses.YiTiaoLong != GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode))
        {
            string[] buttonNames = { GameGlobal.GetLang("确定"), GameGlobal.GetLang("取消") };
            string title = GameGlobal.GetLang("提示");
            string message = GameGlobal.GetLang("队长在<color=#ED4343>一条龙</color>副本中搏杀，稍候就能出来。是否确定要离开队伍？");

            HintMsgView.ShowMessageBox(title, message, buttonNames, delegate (int i)
            {
                switch (i)
                {
                    case 1:
                        SendCMD(TeamCmds.Quit, GameGlobal.Data.RoleID);
                        break;
                }
            });
            return;
        }

        SendCMD(TeamCmds.Quit, GameGlobal.Data.RoleID);
    }

    #region 返回队伍中的队长
    public static void StopBranchLineTimer()
    {
        // Stops without discarding, so StartBranchLineTimer can run the same timer again.
        if (s_BranchLineTimer != null)
            s_BranchLineTimer.Stop();
    }

    static void StartBranchLineTimer()
    {
        // Creates the timer on first use, then starts it only if it is not already running, so
        // repeated position replies do not restart it.
        NewBranchLineTimer();
        if (!s_BranchLineTimer.IsStarted)
            s_BranchLineTimer.Start();
    }

    static void NewBranchLineTimer()
    {
        if (s_BranchLineTimer != null)
            return;

        s_BranchLineTimer = new NKTimer("s_BranchLineTimer");
        // Ticks every three seconds.
        s_BranchLineTimer.Interval = TimeSpan.FromSeconds(3);
        s_BranchLineTimer.Tick = BranchLineTimerCallBack;
    }

    static void BranchLineTimerCallBack(object sender, EventArgs args)
    {
        // Requests the current LeaderLineID on each tick until StopBranchLineTimer is called.
        GameNetworkManager.Request_ChangeLine(LeaderLineID);
    }
    #endregion



    /// <summary>
    /// Handle of the open leader-request prompt, 0 when none is open. It is set from ShowMessageBox
    /// in TeamReceive and cleared in that box's callback.
    /// </summary>
    public static int currValue = 0;
}
