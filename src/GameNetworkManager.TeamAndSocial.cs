/*
 * Builds and sends client requests to the game server and handles several of its replies, covering
 * exams, teams and following, red packets, nearby players, combat power, actions, engagement,
 * lucky-value exchange, guild scene changes and gem sockets. Most senders return early unless
 * GameGlobal.Data.PlayGame is set, then either join the role ID and arguments into a
 * colon-separated string for TCPSendPacket.MakeTCPOutPacket or serialize a data object with
 * DataHelper.ObjectToTCPOutPacket, and push the packet through the shared tcpClient with a command
 * number. The private receivers read NetworkEventArgs.fields by position, update
 * GameGlobal.Data.roleData or PlayerInfo, show hints and dispatch view events. The engagement
 * handlers share roleData.EngagedRoleID and roleData.EngagedApply, which several replies read and
 * then clear.
 */
using UnityEngine;
using TeldeRia.Client.Kernel;
using TeldeRia.Util;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRiaServer.Tools;
using TeldeRia.Common.EvnetSystem;
using System.Security.Cryptography;
using TeldeRia.Network.Tool;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Client;
using TeldeRiaServer;
using Debug = UnityEngine.Debug;
using TeldeRia;
public partial class GameNetworkManager
{
    /// <summary>
    /// Sends an item-exam answer as "roleID:qID:index:type:taskID"; nothing is sent while PlayGame
    /// is false.
    /// </summary>
    public static void OnExamItemAnswer(int qID, int index, int type, int taskID)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }
        string strData = string.Empty;
        strData = string.Format("{0}:{1}:{2}:{3}:{4}", GameGlobal.Data.CurrentSession.RoleID, qID, index, type, taskID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_EXAM_GOODS_ANSWER));
    }

    /// <summary>
    /// Sends a national-exam answer as "roleID:qID:index", with the same PlayGame guard as the
    /// other exam senders.
    /// </summary>
    public static void OnExamPalaceAnswer(int qID, int index)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }
        string strData = string.Empty;
        strData = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, qID, index);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_EXAM_NATIONAL_ANSWER));
    }

    /// <summary>
    /// Requests the national exam question; the payload is only the current session's role ID.
    /// </summary>
    public static void StartExamPalace()
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }
        string strData = string.Empty;
        strData = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_EXAM_NATIONAL_QUESTION));
    }
    /// <summary>
    /// Requests the provincial exam question with the same single-field payload as StartExamPalace.
    /// </summary>
    public static void StartExamProvincial()
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }
        string strData = string.Empty;
        strData = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_EXAM_PROVINCIAL_QUESTION));
    }

    /// <summary>
    /// Only the values 900 and 902 produce a packet: 900 goes out as the team-leader answer, 902 as
    /// the team-member answer, and any other cmdID sends nothing. The payload "roleID:qID:index" is
    /// the same for both.
    /// </summary>
    public static void OnExamTeamAnswer(int qID, int index, int cmdID)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }
        string strData = string.Empty;
        strData = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, qID, index);
        if (cmdID == 900)
        {
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_EXAM_TEAM_LEADER_ANSWER));
        }
        else if (cmdID == 902)
        {
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_EXAM_TEAM_MEMBER_ANSWER));
        }
    }

    /// <summary>
    /// Claims the provincial exam reward; the payload is only the role ID.
    /// </summary>
    public static void StartExam_Provincial_GetReward()
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }
        string strData = string.Empty;
        strData = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_EXAM_PROVINCIAL_GET_REWAD));
    }
    #region==============================队伍=============================
    /// <summary>
    /// Sends one team command. The wire order is roleID, teamCmdType, freeToPickUp, matchingType,
    /// autoMatching, minLevel, maxLevel, so matchingType comes before autoMatching even though the
    /// parameters list them the other way round; keep this order if either side changes. For
    /// example, (1, 0, 1, 2, 10, 50) sends "id:1:0:2:1:10:50".
    /// </summary>
    public static void SpriteTeam(int teamCmdType, int freeToPickUp, int autoMatching, int matchingType, int minLevel, int maxLevel)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }
        string strData = string.Empty;
        strData = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}"
            , TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID
            , teamCmdType
            , freeToPickUp
            , matchingType
            , autoMatching
            , minLevel
            , maxLevel
            );
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_TEAM));
    }



    /// <summary>
    /// Serializes the RefreshRequestTeam object as the packet body. A null content sends nothing,
    /// and neither does a call while PlayGame is false.
    /// </summary>
    public static void RefreshTeamApplyList(RefreshRequestTeam content)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }
        if (content != null)
        {
            tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<RefreshRequestTeam>(content, tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_REFRESHTEAMREQUEST));
        }
    }
    /// <summary>
    /// 协议：916
    /// </summary>
    public static void UpdateTeamListWithType(int type, int startIndex, int maxCount = 20)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = String.Empty;
        strData = StringUtils.substitute("{0}:{1}:{2}:{3}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, type, maxCount, startIndex);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_LISTTEAMS_NEW));
    }

#endregion
#region ==========================离队模式=============================
    /// <summary>
    /// Reports the local role's follow state. sendMsg defaults to 0 and is passed through as the
    /// third field.
    /// </summary>
    public static void UpdateFollowState(int follow, int sendMsg = 0)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = String.Empty;
        strData = string.Format("{0}:{1}:{2}"
            , TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID
            , follow
            , sendMsg);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_TEAM_FALLOW_STATE));
    }

    /// <summary>
    /// Sets the follow state of one other member; the fourth field is always sent as 0.
    /// </summary>
    public static void S_CallMemberFollow(int otherID, int follow)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = String.Empty;
        strData = string.Format("{0}:{1}:{2}:{3}"
            , GameGlobal.Data.CurrentSession.RoleID
            , otherID
            , follow
            , 0);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_TEAM_FOLLOWSTATESINGLE));
    }

    /// <summary>
    /// 发送跟随队长请求
    /// </summary>
    /// <param name="roleId"></param>
    public static void SendFollowLeader(int roleId)
    {
        if (GameGlobal.Data.PlayGame == false)
        {
            return;
        }
        int cmd = 2828;
        FollowLeader packet = new FollowLeader();
        packet.roleID = roleId;
        TCPSendPacket packetTOP = DataHelper.ObjectToTCPOutPacket<FollowLeader>(packet, tcpClient.OutPacketPool, cmd);

        tcpClient.SendData(packetTOP);
    }

    /// <summary>
    /// 要求跟随
    /// </summary>
    /// <param name="follow"></param>
    public static void LeaderRequireFollow(int follow)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = String.Empty;
        strData = string.Format("{0}:{1}"
            , TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID
            , follow);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_TEAM_FALLOW));
    }

    /// <summary>
    /// Asks for the position of the role given by loleID; the payload is the session's role ID
    /// followed by that ID.
    /// </summary>
    public static void S_GetRolePos(int loleID)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = String.Empty;
        strData = StringUtil.substitute("{0}:{1}"
            , TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID
            , loleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_GET_ROLE_POS));
    }

#endregion

#region=============================红包===============================
    /// <summary>
    /// 抢红包
    /// </summary>
    /// <param name="redId"></param>
    /// <param name="mainType"></param>
    public static void RobRedPacket(long redId, int mainType)
    {
        if (GameGlobal.Data.PlayGame == false)
            return;
        string strData = String.Empty;
        strData = StringUtil.substitute("{0}:{1}:{2}"
            , GameGlobal.Data.roleData.RoleID
            , mainType
            , redId);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_REDPACKET_PLAYERROB));
    }

    /// <summary>
    /// 发红包
    /// </summary>
    /// <param name="data"></param>
    public static void SendRedPack(RedPacketSend data)
    {
        if (GameGlobal.Data.PlayGame == false)
            return;

        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<RedPacketSend>(data, tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_REDPACKET_SENDPACKET));
    }

    /// <summary>
    /// 刷新红包
    /// </summary>
    /// <param name="mainTypes"></param>
    public static void UpdataRedPacket(int mainTypes)
    {
        if (GameGlobal.Data.PlayGame == false)
            return;

        RedPacketUpdata data = new RedPacketUpdata();
        data.roleID = GameGlobal.Data.RoleID;
        data.mainType = mainTypes;

        List<RedPacketBase> red;
        if (mainTypes == 1) red = GameGlobal.Data.RedWorld;
        else red = GameGlobal.Data.RedSociety;

        // A packet's dbID is added when its state is 1 or 2, or when its state is 3 or 5 and it
        // has no rob entries (null or empty robList). Other states are never listed. Example:
        // states 1, 3 with two robs, 5 with none, and 4 yield the first and third IDs.
        for (int i = 0; i < red.Count; i++)
        {
            RedPacketBase rpb = red[i];
            if (rpb.state == 1 || rpb.state == 2)
            {
                data.redList.Add(rpb.dbID);
            }
            else if (rpb.state == 3 || rpb.state == 5)
            {
                if (rpb.robList == null || rpb.robList.Count < 1)
                    data.redList.Add(rpb.dbID);
            }
        }

        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<RedPacketUpdata>(data, tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_REDPACKET_UPDATAPACKET));
    }

    /// <summary>
    /// Asks the server to refresh red packets of one main type; the payload is "roleID:mainTypes".
    /// </summary>
    public static void RefreshRedPacket(int mainTypes)
    {
        if (GameGlobal.Data.PlayGame == false)
            return;

        string strData = StringUtil.substitute("{0}:{1}"
            , GameGlobal.Data.roleData.RoleID
            , mainTypes);

        bool isSuccess = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_REDPACKET_REFRESHPACKET));
    }

    /// <summary>
    /// Requests the red packet history list; the payload is only the role ID.
    /// </summary>
    public static void GetRedPacketHistory()
    {
        if (GameGlobal.Data.PlayGame == false)
            return;

        string strData = StringUtil.substitute("{0}"
            , GameGlobal.Data.roleData.RoleID);

        bool isSuccess = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_REDPACKET_GETHISTORYLIST));
    }
#endregion

	#region==========================附近的人================================
    /// <summary>
    /// Requests the nearby-players list from startIndex; the payload is "roleID:startIndex".
    /// </summary>
    public static void S_GetPeopleNearby(int startIndex)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = String.Empty;
        strData = StringUtil.substitute("{0}:{1}"
            , TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID
            , startIndex);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_LISTROLES));
    }

#endregion

	#region 战斗力通知服务器
	/// <summary>
	/// This sender has no PlayGame guard. It sends only when the value differs from the cached
	/// GlobalMethod values, and it updates the cache before sending. An equip of -1 is never
	/// compared or cached, but it still goes out as -1. Example: if FightGrade is 500, (500) sends
	/// nothing, while (520) caches 520 and sends "id:520:-1".
	/// </summary>
	public static void SendUpdateFightChangeCombat(int fightValue, int equip = -1)
	{
		//同步战力到服务器
		if (fightValue != GlobalMethod.FightGrade || (equip != -1 && equip != GlobalMethod.EquipGrade))
		{
			GlobalMethod.FightGrade = fightValue;
			if (equip != -1)
			    GlobalMethod.EquipGrade = equip;
			string strData = StringUtil.substitute("{0}:{1}:{2}"
							   , TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID
							   , fightValue
							   , equip);
			tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_FIGHTCHANGECOMBAT_NOTIFY));
		}
	}
	#endregion
    #region 行为改变通知服务器
    /// <summary>
    /// Besides PlayGame, this also requires GameGlobal.IsRoleExist(), so action changes made before
    /// the role exists are dropped. The payload is "roleID:action:timer".
    /// </summary>
    public static void SpriteChangeAction(int action, int timer)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        if (!TeldeRia.Common.Data.GameGlobal.IsRoleExist())
            return;
        string strData = String.Empty;
        strData = StringUtil.substitute("{0}:{1}:{2}"
            , GameGlobal.Data.roleData.RoleID
            , action
            , timer);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_CHANGEROLE_ACTION));
    }
    #endregion
    #region 订婚


    /// <summary>
    /// Handles the engagement reply. fields[0] is the status and 1 means success. On any other
    /// status it shows a hint and dispatches the view event with false. On success it reads
    /// fields[1] as the EngagedCmds value, fields[2] as the acting role and fields[3] as the other
    /// role, then applies the matching state change.
    /// </summary>
    private static void R_Engaged(NetworkEventArgs e)
    {
        int mType = Convert.ToInt32(e.fields[0]);//1 成功
        if (mType != 1)
        {

            #region 错误提示
            // All three config values are looked up on every failure, even when the chosen hint
            // uses none of them.
            var minLevel = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedMinLevel");
            var friendValue = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedFriendValue");
            var cancelTime = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("ManualCancelEngagedTime");

            // Failure codes map to hints as follows: -3 and -4 give the level and friendship rule,
            // -6 and -7 the friend-and-intimacy rule, -8 intimacy only, -301 the cancel-time lock,
            // and every other code goes through ErrorCodeToString.
            if (mType == -3 || mType == -4)
            {
                HintMsgView.Hint(GameGlobal.GetLang("订婚双方等级必须大于等于") + minLevel + GameGlobal.GetLang("级，双方互为好友，且双方好友度大于等于") + friendValue);
            }
            else if (mType == -6 || mType == -7)
            {
                HintMsgView.Hint(GameGlobal.GetLang("订婚双方必须为好友关系，且好友度必须大于等于") + friendValue + "，" + GameGlobal.GetLang("才可申请订婚"));
            }
            else if (mType == -8)
            {
                HintMsgView.Hint((GameGlobal.GetLang("双方好友度必须大于等于")) + friendValue + "，" + GameGlobal.GetLang("才可申请订婚"));
            }
            else if (mType == -301)
            {
                HintMsgView.Hint(GameGlobal.GetLang("申请订婚后") + cancelTime + GameGlobal.GetLang("小时内，无法取消申请"));
            }
            else
            {
                HintMsgView.Hint(ErrorCodeToString.GetErrorCode(mType));
            }

            #endregion

            EngagedEventManager.Dispatch_EngagedViewEvent(false);

            return;
        }


        int cmd = Convert.ToInt32(e.fields[1]);//Cmd
        int roldId = Convert.ToInt32(e.fields[2]);
        int otherRoleId = Convert.ToInt32(e.fields[3]);

        List<FriendData> friendList = PlayerInfo.MyFriendList;

        // The success branch does nothing when GameGlobal.Data or roleData is null.
        if (GameGlobal.Data != null && GameGlobal.Data.roleData != null)
        {
            EngagedCmds eCmd = (EngagedCmds)cmd;

            switch (eCmd)
            {
                case EngagedCmds.Apply://申请订婚
                    // Only the applicant records EngagedRoleID and gets the hint; when the local
                    // role is the other party, the Apply reply changes nothing here.
                    if (roldId == GameGlobal.Data.RoleID)
                    {
                        GameGlobal.Data.roleData.EngagedRoleID = otherRoleId;
                        HintMsgView.Hint(GameGlobal.GetLang("订婚发起成功，请耐心等待对方回复"));
                        EngagedEventManager.Dispatch_EngagedViewEvent(true);
                    }
                    break;
                case EngagedCmds.AgreeApply://同意订婚
                    {

                        // The agree hint and the Agree flag need a pending EngagedApply, but
                        // EngagedNum is incremented even when there is none.
                        if (GameGlobal.Data.roleData.EngagedApply != null)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("您已同意") + "【" + GameGlobal.Data.roleData.EngagedApply.OtherRoleName + "】" + GameGlobal.GetLang("的订婚"));
                            GameGlobal.Data.roleData.EngagedApply.Agree = 1;
                        }
                        GameGlobal.Data.roleData.EngagedNum++;

                    }

                    break;
                case EngagedCmds.RefuseApply://拒绝订婚
                    GameGlobal.Data.roleData.EngagedApply = null;
                    break;
                case EngagedCmds.CancelApply://取消订婚申请
                    {
                        // Only the role that cancelled its own application clears EngagedRoleID
                        // and EngagedApply.
                        if (roldId == GameGlobal.Data.RoleID)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("您成功与") + "【" + GetFriendOtherName(otherRoleId) + "】" + GameGlobal.GetLang("取消了订婚申请"));
                            GameGlobal.Data.roleData.EngagedRoleID = 0;
                            GameGlobal.Data.roleData.EngagedApply = null;
                        }
                    }
                    break;
                case EngagedCmds.Cancel://解除订婚
                    GameGlobal.Data.roleData.EngagedRoleID = 0;
                    GameGlobal.Data.roleData.EngagedApply = null;
                    HintMsgView.Hint(GameGlobal.GetLang("您们的订婚关系已成功解除"));
                    break;
                case EngagedCmds.EngagedRequestCancel://您们受到的解约请求
                    {
                        // A team leader returns here without a prompt, so only non-leaders are
                        // asked to confirm the request.
                        if (TeamManager.MyIsLeader() == true)
                            return;
                        // The partner ID comes from EngagedRoleID when set and otherwise from
                        // EngagedApply.OtherRoleID. It is captured before the dialog, so the
                        // callback uses the value from when the request arrived.
                        int mOtroleId = GameGlobal.Data.roleData.EngagedRoleID != 0 ? GameGlobal.Data.roleData.EngagedRoleID : GameGlobal.Data.roleData.EngagedApply.OtherRoleID;
                        string[] names = { GameGlobal.GetLang("拒绝"), GameGlobal.GetLang("同意") };
                        // The name in the dialog is taken from the second entry of the current
                        // team's role list, not from the friend list.
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("您是否确认与") + "【" + GameGlobal.Data.CurrentTeamData.TeamRoles[1].RoleName + "】" + GameGlobal.GetLang("解除订婚") + "？", names, (int index) =>
                        {
                            //刷新好友列表
                            S_GetFriends();
                            // The friend list is refreshed before either choice is sent. Index 1
                            // answers with engagement command 8 and index 2 with command 7, both
                            // addressed to the captured partner ID.
                            switch (index)
                            {
                                case 1://不解除
                                    S_Engaged(GameGlobal.Data.RoleID, 8, mOtroleId, 0);
                                    break;
                                case 2://解除
                                    S_Engaged(GameGlobal.Data.RoleID, 7, mOtroleId, 0);
                                    break;
                            }
                        });
                    }
                    break;
                case EngagedCmds.AgreeRequestCancel://同意解除
                    {
                        //对方同意解除订婚关系
                        int OtroleId = GameGlobal.Data.roleData.EngagedRoleID != 0 ? GameGlobal.Data.roleData.EngagedRoleID : GameGlobal.Data.roleData.EngagedApply.OtherRoleID;
                        if (TeamManager.MyIsLeader() == true)
                            HintMsgView.Hint("【" + GetFriendOtherName(OtroleId) + "】" + GameGlobal.GetLang("与您的订婚关系已成功解除"));
                        else
                            HintMsgView.Hint(GameGlobal.GetLang("您与") + "【" + GetFriendOtherName(OtroleId) + "】" + GameGlobal.GetLang("的订婚关系已成功解除"));

                        GameGlobal.Data.roleData.EngagedRoleID = 0;
                        GameGlobal.Data.roleData.EngagedApply = null;
                    }
                    break;
                case EngagedCmds.RefuseRequestCancel://拒绝解除
                    {
                        //对方拒绝解除订婚关系
                        int OtroleId = GameGlobal.Data.roleData.EngagedRoleID != 0 ? GameGlobal.Data.roleData.EngagedRoleID : GameGlobal.Data.roleData.EngagedApply.OtherRoleID;
                        if (TeamManager.MyIsLeader() == true)
                            HintMsgView.Hint("【" + GetFriendOtherName(OtroleId) + "】" + GameGlobal.GetLang("拒绝与您解除订婚关系"));
                        else
                            HintMsgView.Hint(GameGlobal.GetLang("您拒绝了与") + "【" + GetFriendOtherName(OtroleId) + "】" + GameGlobal.GetLang("解除订婚关系"));


                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Scans PlayerInfo.MyFriendList in order and returns the name of the first entry whose
    /// OtherRoleID matches. When no friend matches it returns an empty string, so the hints then
    /// show empty brackets.
    /// </summary>
    private static string GetFriendOtherName(int roleId)
    {
        List<FriendData> list = PlayerInfo.MyFriendList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].OtherRoleID == roleId)
            {
                return list[i].OtherRoleName;
            }
        }
        return string.Empty;
    }

    #region########好友度
    /// <summary>
    /// 返回好友度
    /// </summary>
    /// <param name="e"></param>
    private static void R_FriendValue(NetworkEventArgs e)
    {
        int roleId = Convert.ToInt32(e.fields[0]);
        EngagedEventManager.Dispatch_SerchFriendEvent(roleId);

    }

    /// <summary>
    ///发送订单协议（返回好友度）
    /// </summary>
    /// <param name="RoleId"></param>
    /// <param name="otherRoleName"></param>
    /// <param name="otherRoleID"></param>
    public static void S_FriendValue(int RoleId, string otherRoleName, int otherRoleID)
    {
        string strData = string.Empty;
        strData = StringUtil.substitute("{0}:{1}:{2}"
            , RoleId
            , otherRoleName
            , otherRoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_GET_OTHERFRIENDVALUE));
    }
    #endregion

    /// <summary>
    /// 发送订单协议
    /// </summary>
    /// <param name="RoleId"></param>
    /// <param name="EngagedCmd"></param>
    /// <param name="otherRoleID"></param>
    /// <param name="goldNum"></param>
    public static void S_Engaged(int RoleId, int EngagedCmd, int otherRoleID, int goldNum = 0)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;

        string strData = string.Empty;
        strData = StringUtil.substitute("{0}:{1}:{2}:{3}"
            , RoleId
            , EngagedCmd
            , otherRoleID
            , goldNum);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_ENGAGED));
    }



    /// <summary>
    /// fields[0] holds a role ID, fields[1] a role name and fields[2] the operation type. Whatever
    /// the hint, both engagement fields are cleared at the end.
    /// </summary>
    private static void R_CanelEngaged(NetworkEventArgs e)
    {
        int roleId = Convert.ToInt32(e.fields[0]);
        string roleName = Convert.ToString(e.fields[1]);
        int opType = Convert.ToInt32(e.fields[2]); //0 拒绝别人订婚申请



        // With opType 0, a set EngagedRoleID means the local role had applied and the other side
        // refused. Otherwise the local role did the refusing, and the name comes from
        // EngagedApply.
        if (opType == 0)
        {
            if (GameGlobal.Data.roleData.EngagedRoleID != 0)
            {
                HintMsgView.Hint("【" + roleName + "】" + GameGlobal.GetLang("拒绝了您的订婚申请"));
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("您成功拒绝了") + "【" + GameGlobal.Data.roleData.EngagedApply.OtherRoleName + "】" + GameGlobal.GetLang("的订婚申请"));
            }
        }
        else
        {
            // For other operation types the hint appears only when the local role is not in a
            // team.
            if (GameGlobal.Data.CurrentTeamData == null)
            {
                HintMsgView.Hint("【" + roleName + "】" + GameGlobal.GetLang("单独解除了与您的订婚"));
            }
        }
        GameGlobal.Data.roleData.EngagedRoleID = 0;
        GameGlobal.Data.roleData.EngagedApply = null;
    }

    #endregion
    #region 偶遇任务
    /// <summary>
    /// Requests the daily missed-task info; the payload is only the role ID.
    /// </summary>
    public static void S_MeetTaskInfo()
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;

        string strData = string.Empty;
        strData = StringUtil.substitute("{0}"
            , TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_GETDAILYMISSEDTASK));
    }
    #endregion

    private static void R_FunctionTrailer(NetworkEventArgs e)
    {
        int type = Convert.ToInt32(e.fields[0]);
    }
    /// <summary>
    /// Claims the advance-notice reward as "roleID:type:level"; level defaults to 0.
    /// </summary>
    public static void S_FunctionTrailer(int type, int level = 0)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = string.Empty;
        strData = StringUtil.substitute("{0}:{1}:{2}"
                        , GameGlobal.Data.RoleID
                        , type
                        , level);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_GETADVANCENOTICEREWARD));
    }

    #region 幸运兑换


    /// <summary>
    /// fields[0] is the result. Only 1 reads fields[1] (remaining today) and fields[2] (total
    /// held); the negative codes each show one fixed hint, and unknown codes do nothing.
    /// </summary>
    private static void R_ExchangeLucky(NetworkEventArgs e)
    {
        int mType = Convert.ToInt32(e.fields[0]);
        switch (mType)
        {
            case 1: //成功
                int remainLucky = Convert.ToInt32(e.fields[1]);
                int haveLucky = Convert.ToInt32(e.fields[2]);
                // Lucky values are integers in thousandths. The gain is the new total minus the
                // cached PlayerInfo.HasLuckyValue; for example, 2500 against a cached 1500 shows
                // "1.000". This handler does not update the cache, but the published event carries
                // the new values tagged as equip.
                HintMsgView.Hint(GameGlobal.GetLang("兑换成功，获得了") + ((haveLucky - PlayerInfo.HasLuckyValue) / 1000f).ToString("#0.000") + GameGlobal.GetLang("幸运"));
                HintMsgView.Hint(GameGlobal.GetLang("今日剩余可兑换幸运") + (remainLucky / 1000f).ToString("#0.000"));
                HintMsgView.Hint(GameGlobal.GetLang("当前已兑换幸运值") + (haveLucky / 1000f).ToString("#0.000"));
                LogicEvnetSystem.Publish("LuckConvertView", strConvertType.equip.ToString(), haveLucky, remainLucky);
                break;
            case -1: //没公会
                HintMsgView.Hint(GameGlobal.GetLang("无公会"));
                break;
            case -2: //扣除失败
                HintMsgView.Hint(GameGlobal.GetLang("扣除失败"));
                break;
            case -3: //找不到那个物品
                HintMsgView.Hint(GameGlobal.GetLang("找不到该物品"));
                break;
            case -4: //超出可兑换值
                HintMsgView.Hint(GameGlobal.GetLang("超出今日可兑换值"));
                break;
            case -5: //物品数量不足
                HintMsgView.Hint(GameGlobal.GetLang("物品数量不足"));
                break;
            case -6: //装备为选中
                HintMsgView.Hint(GameGlobal.GetLang("未选中装备"));
                break;
            case -7: //装备有强化
                HintMsgView.Hint(GameGlobal.GetLang("装备已强化"));
                break;
            case -8: //装备有镶嵌
                HintMsgView.Hint(GameGlobal.GetLang("装备已镶嵌"));
                break;
            case -9:  //超过每日捐献次数
                HintMsgView.Hint(GameGlobal.GetLang("超过每日可捐献次数"));
                break;
            case -10:    //总兑换值限制
                HintMsgView.Hint(GameGlobal.GetLang("超过总兑换值"));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 兑换幸运
    /// </summary>
    /// <param name="goodList"></param>
    public static void S_ExchangeLucky(List<ExchangeItemData> goodList)
    {
        ExchangeLuckyData exchangeLuckyData = new ExchangeLuckyData();
        exchangeLuckyData.roleID = GameGlobal.Data.RoleID;
        exchangeLuckyData.goodList = goodList;
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<ExchangeLuckyData>(exchangeLuckyData, tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_EXCHANGELUCKYVALUE));
    }
    #endregion

    #region 兑换幸运信息

    /// <summary>
    /// 接收兑换幸运剩余次数信息
    /// </summary>
    /// <param name="e"></param>
    private static void R_ExchangeLuckyInfo(NetworkEventArgs e)
    {
        int mType = Convert.ToInt32(e.fields[0]);
        if (mType == 1)
        {
            int donateEquipLuckyNum = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("DonateEquipLuckyNum"));
            PlayerInfo.TodayCanLuckyValue = donateEquipLuckyNum - Convert.ToInt32(e.fields[1]);
            PlayerInfo.HasLuckyValue = Convert.ToInt32(e.fields[2]);
            // The event is tagged net, so listeners can tell this info refresh apart from an
            // exchange result, which is tagged equip.
            LogicEvnetSystem.Publish("LuckConvertView", strConvertType.net.ToString(), PlayerInfo.HasLuckyValue, PlayerInfo.TodayCanLuckyValue);
        }
    }

    /// <summary>
    /// 发送获取兑换幸运剩余信息
    /// </summary>
    public static void S_ExchangeLuckyInfo()
    {
        string strData = string.Empty;
        strData = StringUtil.substitute("{0}"
                   , GameGlobal.Data.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_EXCHANGE_LUCKY_INFO));
    }
    #endregion


    #region 移动修改建筑状态（公会战功能）
    /// <summary>
    /// 客户端移动修改建筑状态（协议）
    /// </summary>
    public static void S_GuildSenceChange(int functionID, int type)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = string.Empty;
        strData = StringUtil.substitute("{0}:{1}:{2}"
            , GameGlobal.Data.RoleID
            , functionID
            , type);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_MAPCHANGEGUILD));
    }

    #endregion
    /// <summary>
    /// 激活状态（死亡）
    /// </summary>
    /// <param name="npcId"></param>
    public static void SpriteAliveDijing(int npcId)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = StringUtil.substitute("{0}"
            , npcId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_ACTIVEDIJING));
    }
    #region 队长相关

    /// <summary>
    /// 激活状态（死亡）
    /// </summary>
    /// <param name="npcId"></param>
    public static void SpriteAliveDijingLeader(int npcId)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = StringUtil.substitute("{0}"
            , npcId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_ACTIVEDIJINGCHEIFTAIN));
    }
    #endregion

    #region -----宝石镶嵌-----

    /// <summary>
    /// Asks the server to open a socket on the equipment with database ID dbId; the payload is
    /// "roleID:dbId".
    /// </summary>
    public static void Sprite_EquipOpenHole(long dbId)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = string.Empty;
        strData = StringUtil.substitute("{0}:{1}"
            , GameGlobal.Data.RoleID
            , dbId);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_EQUIPOPENHOLE));
    }

    /// <summary>
    /// Inlays a stone into one socket; the fields go out as roleID, equipment dbId, stone dbId,
    /// holeId.
    /// </summary>
    public static void Sprite_InlayBurToEquip(long dbId, long stoneDbId, int holeId)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = string.Empty;
        strData = StringUtil.substitute("{0}:{1}:{2}:{3}"
            , GameGlobal.Data.RoleID
            , dbId
            , stoneDbId
            , holeId);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_INLAYBURTOEQUIP));
    }

    /// <summary>
    /// Removes the stone from one socket of the equipment; the payload is "roleID:dbId:holeId".
    /// </summary>
    public static void Sprite_UnLoadStone(long dbId, int holeId)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.PlayGame == false)
            return;
        string strData = string.Empty;
        strData = StringUtil.substitute("{0}:{1}:{2}"
            , GameGlobal.Data.RoleID
            , dbId
            , holeId);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strData, (int)TCPServerCmds.CMD_SPR_DISCHARGESTONE));
    }

    #endregion 
}
