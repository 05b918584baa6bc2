/*
 * Builds colon-separated text requests for guild, equipment, pack, PK-mode and arena actions,
 * sends them through the shared tcpClient, and handles the server's replies for several of them.
 * Every sender returns at once unless GameGlobal.Data.PlayGame is set, puts the role ID in the
 * first field, builds a packet from tcpClient.OutPacketPool with a TCPServerCmds ID and calls
 * SendData without waiting for a reply. The text-based handlers first check the field count with
 * GameGlobal.AssertException, convert fields with Convert.ToInt32 and then either show a
 * HintMsgView hint or update cached state and publish a LogicEvnetSystem event to GROUP_UI. The
 * state they share is the role data in GameGlobal.Data and its CurrentSession, plus the guild
 * caches PlayerInfo.MyGuildDetailData and MyGuildMemberList. The arena and guild-event handlers
 * read a typed protoObj instead of text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using JalraNia.TeldeRiaEngine;
using TeldeRia.Client;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Data;
using UnityEngine.Events;
using DG.Tweening;
using TeldeRia.Network.Core;
using TeldeRiaServer.Tools;


public partial class GameNetworkManager : Singleton<GameNetworkManager>, TeldeRia.Client.Kernel.IGameNetworkManager
{
    #region 帮会相关

    /// <summary>
    /// 销毁帮会
    /// </summary>
    private static void DESTROYBANGHUI_Result(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // A dissolve message that arrives before role data exists is dropped, so nothing below
        // touches a null role.
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        // The handler goes on only when AssertException returns true for the check that exactly
        // three fields arrived, so the indexing of fields 0 to 2 below stays in range.
        if (!GameGlobal.AssertException(e.fields.Length == 3, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }
        // Field order is result, the role ID that dissolved the guild, then the guild ID.
        int result = Convert.ToInt32(e.fields[0]);
        int nRoleID = Convert.ToInt32(e.fields[1]);
        int nFaction = Convert.ToInt32(e.fields[2]);

        // This splits the reply seen by the player who asked for the dissolve from the copy seen
        // by any other client, which is handled in the else branch by guild ID.
        if (GameGlobal.Data.CurrentSession.roleData.RoleID == nRoleID)
        {
            // A result of zero or more counts as success: the guild ID, name and post are cleared,
            // and both guild caches are set to null so that no UI reads stale guild data.
            if (result >= 0)
            {
                GameGlobal.Data.CurrentSession.roleData.Faction = 0;
                GameGlobal.Data.CurrentSession.roleData.BHName = string.Empty;
                GameGlobal.Data.CurrentSession.roleData.BHZhiWu = 0;
                PlayerInfo.MyGuildDetailData = null;
                PlayerInfo.MyGuildMemberList = null;
                LogicEvnetSystem.Publish(LogicEventName.EVE_DestoryGuild, LogicEventName.GROUP_UI);
                // The player's own RoleInfo and its GameObj are each checked before GetComponent,
                // because either can be null, for example when no scene object exists.
                RoleInfo roleInfo = GameSystem.Instance.GetRoleInfo(GameGlobal.Data.RoleID);

                if (roleInfo != null && roleInfo.GameObj != null)
                {
                    RoleInfoDisplay roleDisplay = roleInfo.GameObj.GetComponent<RoleInfoDisplay>();
                    if (roleDisplay != null)
                    {
                        roleDisplay.BanghuiNameText = string.Empty;
                    }
                }
                // Tasks are refreshed with true once membership has changed, and also in the -1010
                // branch below.
                TaskManager.shared.RefreshAllTaskState(true);
            }
            else if (result == -1010) // 公会已经不存在了
            {
                // Here -1010 means the guild no longer exists; only a hint and a task refresh
                // happen, and the local guild fields are not cleared on this path.
                HintMsgView.Hint(string.Format(
                    GameGlobal.GetLang("公会已经不存在")));
                TaskManager.shared.RefreshAllTaskState(true);
            }
            else
            {
                // Any other negative result shows its raw number in the hint and changes no state.
                // For example -5 shows the error text with 5 filled in after the minus sign, as
                // -5.
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("解散公会时发生错误: {0}"), result));
            }
        }
        else
        {
            // The local guild fields, the name-tag label and the guild-destroyed event are handled
            // only when the dissolved guild ID equals this player's guild. Unlike the branch above,
            // BangGong is also reset to zero here, and the cached guild detail and member list are
            // left alone.
            if (GameGlobal.Data.roleData.Faction == nFaction)
            {
                GameGlobal.Data.roleData.Faction = 0;
                GameGlobal.Data.roleData.BHName = string.Empty;
                GameGlobal.Data.roleData.BHZhiWu = 0;
                GameGlobal.Data.roleData.BangGong = 0;
                RoleInfo roleInfo = GameSystem.Instance.GetRoleInfo(GameGlobal.Data.RoleID);
                if (roleInfo != null && roleInfo.GameObj != null)
                {
                    RoleInfoDisplay roleDisplay = roleInfo.GameObj.GetComponent<RoleInfoDisplay>();
                    if (roleDisplay != null)
                    {
                        roleDisplay.BanghuiNameText = string.Empty;
                    }
                }
				LogicEvnetSystem.Publish(LogicEventName.EVE_DestoryGuild, LogicEventName.GROUP_UI);
            }
			// The attack icon is refreshed on every client that did not issue the dissolve,
			// whether or not the guild ID matched its own.
			GlobalMethod.RefreshAttackIcon();
        }
        // EVE_VOICE is published on every path that gets past both guards, error results included.
        LogicEvnetSystem.Publish(LogicEventName.EVE_VOICE, LogicEventName.GROUP_UI);
    }

    #endregion

    #region 幫會成員相關

    /// <summary>
    /// Asks the server to remove a member. The fields are own role ID, guild ID, target role ID and
    /// target name.
    /// </summary>
    public static void SpriteRemoveBHMember(int bhid, int otherRoleID, string otherRoleName)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strSend = string.Empty;
        // 角色ID:帮会id:其他玩家角色ID:其他玩家名称
        strSend = StringUtil.substitute("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, bhid, otherRoleID, otherRoleName);
        // Example: role 1001 removing role 2002 named Ann from guild 7 sends "1001:7:2002:Ann"
        // with CMD_SPR_REMOVEBHMEMBER.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_REMOVEBHMEMBER));
    }

    /// <summary>
    /// 开除帮会成员
    /// </summary>
    private static void REMOVEBHMEMBER_Result(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // 结果:角色ID:帮会ID:被开除角色ID
        if (!GameGlobal.AssertException(e.fields.Length == 4,
            StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            // With a count other than four, nothing is parsed and no hint is shown.
            return;
        }

        int result = Convert.ToInt32(e.fields[0]);
        int nRoleID = Convert.ToInt32(e.fields[1]);
        int nBHID = Convert.ToInt32(e.fields[2]);
        int nOtherRoleID = Convert.ToInt32(e.fields[3]);
        // Only the client whose role ID equals field 1, the one that issued the removal, reacts;
        // any other receiver ignores the reply. This compares against GameGlobal.Data.roleData,
        // not CurrentSession.
        if (GameGlobal.Data.roleData.RoleID == nRoleID)
        {
            if (result < 0)
            {
                // Here -1001 means the guild is gone and -1010 means the role was deleted, while
                // the dissolve handler uses -1010 for a missing guild, so each code must be read
                // per command.
                if (result == -1001) // 公会已经不存在了
                {
                    HintMsgView.Hint(StringUtil.substitute(
                        GameGlobal.GetLang("开除成员时发生错误, 公会已经不存在")));
                }
                else if (result == -1010)  //角色已经被删除
                {
                    HintMsgView.Hint(GameGlobal.GetLang("玩家已经将该角色删除"));
                }
                else
                {
                    HintMsgView.Hint(StringUtil.substitute(GameGlobal.GetLang("开除成员时发生错误: {0}"), result));
                }
                // An error returns before the removal event, so the UI list is only changed on
                // success.
                return;
            }

            // On success the removed role ID is passed both to the UI event and to
            // GlobalMethod.PushGuildAnswer.
            LogicEvnetSystem.Publish(LogicEventName.EVE_RemoveMember, LogicEventName.GROUP_UI, nOtherRoleID);
            GlobalMethod.PushGuildAnswer(nOtherRoleID);
        }
    }

    /// <summary>
    /// Asks the server to change a member's post. Example: role 1001 setting post 3 for role 2002
    /// in guild 7 sends "1001:7:2002:3".
    /// </summary>
    public static void SpriteUpdateBHMemberZhiWu(int bhid, int otherRoleID, int zhiWu)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strSend = string.Empty;
        // 角色ID:帮会id:其他玩家角色ID:职务
        strSend = StringUtil.substitute("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, bhid, otherRoleID, zhiWu);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_CHGBHMEMBERZHIWU));
    }

    /// <summary>
    /// Applies a post change to the cached member list and tells the UI about it, whatever the
    /// result.
    /// </summary>
    private static void CHGBHMEMBERZHIWU_Result(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // 结果:帮会ID:角色ID:其他玩家角色ID:职务
        if (!GameGlobal.AssertException(e.fields.Length == 5,
            StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }

        // Field order is result, guild ID, acting role ID, target role ID and new post.
        int nResultId = Convert.ToInt32(e.fields[0]);
        int nBHID = Convert.ToInt32(e.fields[1]);
        int nRoleID = Convert.ToInt32(e.fields[2]);
        int nOtherRoleID = Convert.ToInt32(e.fields[3]);
        int zhiWu = Convert.ToInt32(e.fields[4]);
        // Only a result above zero updates the cache, so zero counts as failure here, unlike the
        // dissolve handler where zero is success. A null member list is skipped.
        if (nResultId > 0 && PlayerInfo.MyGuildMemberList != null)
        {
            for (int i = 0; i < PlayerInfo.MyGuildMemberList.Count; i++)
            {
                // Only the first entry with the target role ID is changed, because the loop breaks
                // after it. If no entry matches, the cache stays as it was.
                if (nOtherRoleID == PlayerInfo.MyGuildMemberList[i].RoleID)
                {
                    PlayerInfo.MyGuildMemberList[i].BHZhiwu = zhiWu;
                    break;
                }
            }
        }
        // The event is published even on failure, carrying the result so that UI listeners can
        // decide what to show.
        LogicEvnetSystem.Publish(LogicEventName.EVE_CHGBHMEMBERZHIWU, LogicEventName.GROUP_UI, nResultId, nRoleID, nOtherRoleID, zhiWu);
        
    }
	
	    //帮会邀请
    public static void INVITEADDMEMBER(int otherRoleID)
    {
        // Sends an invite as "ownRoleID:targetRoleID" with CMD_SPR_SOCIETY_INVITEADDMEMBER.
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strSend = string.Empty;
        // 角色ID:被邀请人角色ID
        strSend = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, otherRoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_SOCIETY_INVITEADDMEMBER));
    }

    private static void INVITEADDMEMBER_Result(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // 结果:被邀请人角色ID:结果类型:记录ID
        if (!GameGlobal.AssertException(e.fields.Length == 4,
            StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }

        // Field order is result, a role ID, result type and record ID; only the result type in
        // field 2 picks the hint.
        int result = Convert.ToInt32(e.fields[0]);
        int sponsorRoleID = Convert.ToInt32(e.fields[1]);
        int resultType = Convert.ToInt32(e.fields[2]);
        int functionID = Convert.ToInt32(e.fields[3]);

        // Types 1 to 5 each map to one hint, and any other value shows nothing. For example, a
        // reply of "0:2002:3:55" shows the no-permission hint.
        switch (resultType)
        {
            case 1: // 邀请成功
                HintMsgView.Hint(GameGlobal.GetLang("已发送邀请"));
                break;
            case 2: // 玩家不在线或者已有公会
                HintMsgView.Hint(GameGlobal.GetLang("玩家不在线或者玩家已有公会"));
                break;
            case 3: // 权限不足
                HintMsgView.Hint(GameGlobal.GetLang("没有权限"));
                break;
            case 4: // 被邀请人已有公会
                HintMsgView.Hint(GameGlobal.GetLang("被邀请人已有公会"));
                break;
			case 5: // 您没有公会
                HintMsgView.Hint(GameGlobal.GetLang("您没有公会"));
                break;
        }
    }
	
		//答复入会邀请
    public static void RESPONDADDMEMBER(int functionID, int flag)
    {
        // Replies to an invite. functionID is the invite record ID taken from the invite notice,
        // and flag is 0 to refuse or 1 to accept.
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strSend = string.Empty;
        // 角色ID:邀请记录ID:是否同意(0-拒绝,1-同意)
        strSend = StringUtil.substitute("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, functionID, flag);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_SOCIETY_RESPONDADDMEMBER));
    }

    private static void RESPONDADDMEMBER_Result(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // 结果:邀请人角色Id:结果类型
        if (!GameGlobal.AssertException(e.fields.Length == 3,
            StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }

        // Field order is result, inviter role ID and result type; the hint is chosen by the result
        // type alone.
        int result = Convert.ToInt32(e.fields[0]);
        int nInviteRoleID = Convert.ToInt32(e.fields[1]);
        int nResultType = Convert.ToInt32(e.fields[2]);

        // Positive codes 1 and 2 and negative codes -1001, -1010, -1020 and -1060 each show a
        // hint; any other value shows nothing. Even a success here only shows a hint and sets no
        // local guild fields.
        switch (nResultType)
        {
            case 1: // 接受邀请， 加入公会成功
                HintMsgView.Hint(GameGlobal.GetLang("加入公会"));
                break;
            case 2: //未找到邀请信息
                HintMsgView.Hint(GameGlobal.GetLang("未找到邀请信息"));
                break;
            case -1020: //已经拥有
                HintMsgView.Hint(GameGlobal.GetLang("已经拥有公会"));
                break;
            case -1010: // 个人角色信息查找失败
                HintMsgView.Hint(GameGlobal.GetLang("未找到自己的信息"));
                break;
            case -1001: // 未找到公会信息
                HintMsgView.Hint(GameGlobal.GetLang("未找到公会信息"));
                break;
            case -1060: // 公会人数已满
                HintMsgView.Hint(GameGlobal.GetLang("公会人数已达到最大上限"));
                break;
        }
    }

    /// <summary>
    /// 邀请加入公会通知
    /// </summary>
    private static void INVITEADDMEMBERNOTIFY(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // Handles a guild invite pushed by the server. The five fields are own role ID, invite
        // record ID, guild name, sponsor ID and sponsor name.
        if (!GameGlobal.AssertException(e.fields.Length == 5,
            StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }

        int nRoleID = Convert.ToInt32(e.fields[0]);
        int FunctionID = Convert.ToInt32(e.fields[1]);
        string strBanghuiName = Convert.ToString(e.fields[2]);
        int sponsorId = Convert.ToInt32(e.fields[3]);
        string sponsorName = Convert.ToString(e.fields[4]);

        // The button labels are cancel first, then confirm; the callback below maps value 1 to
        // refusing and 2 to accepting.
        string[] p = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
        string strMsg = string.Empty;
        strMsg = StringUtil.substitute(GameGlobal.GetLang("{0}邀请您加入{1}公会"), sponsorName, strBanghuiName);
        // The callback captures FunctionID, so each dialog answers the invite it was opened for
        // even when several invites arrive.
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), strMsg, p, delegate(int i)
        {
            switch (i)
            {
                // Refusing sends flag 0 at once; there is no other confirmation step.
                case 1:
                    // 拒绝
                    RESPONDADDMEMBER(FunctionID, 0);
                    break;
                // Accepting plays a UI sound and then sends flag 1. Callback values other than 1
                // and 2 send nothing.
                case 2:
                    // 确认
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    RESPONDADDMEMBER(FunctionID, 1);
                    break;
            }
        }, "GuildInvite", false, 10);
    }
    #endregion

    #region 帮会成员权限处理
    /// <summary>
    /// Hands the guild leader post to otherID by sending "ownRoleID:otherID".
    /// </summary>
    public static void TRANSFERPRESIDENT(int otherID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        // 角色ID:其他人角色ID
        strSend = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, otherID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_SOCIETY_TRANSFERPRESIDENT));
    }

    private static void TRANSFERPRESIDENT_Result(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // (C4 结果):(C4 结果类型)
        if (!GameGlobal.AssertException(e.fields.Length == 2,
            StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }

        // Field 0 is parsed but the hint depends only on the result type in field 1.
        int result = Convert.ToInt32(e.fields[0]);
        int nResultType = Convert.ToInt32(e.fields[1]);

        switch (nResultType)
        {
            // Only success publishes EVE_CloseChangePosition; types 2 to 4 show a hint, and any
            // other type shows nothing.
            case 1:
                HintMsgView.Hint(GameGlobal.GetLang("转让成功"));
                LogicEvnetSystem.Publish(LogicEventName.EVE_CloseChangePosition, LogicEventName.GROUP_UI);
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("未找到公会"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("公会数据获取失败"));
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("转移职位失败"));
                break;
        }

    }
	
	    public static void CLEARREQUESTLIST()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        // The payload is the role ID alone as text, with no separator.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, GameGlobal.Data.CurrentSession.RoleID.ToString(), (int)TCPServerCmds.CMD_SPR_SOCIETY_CLEARREQUESTLIST));
    }

    private static void CLEARREQUESTLIST_Result(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // (C4 结果):(c4 清空申请列表状态)
        if (!GameGlobal.AssertException(e.fields.Length == 2,
            StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }

        int result = Convert.ToInt32(e.fields[0]);
        int nClear = Convert.ToInt32(e.fields[1]);
        // Only a state of exactly 1 counts as cleared and publishes the event; any other value,
        // zero included, shows the failure hint. The result in field 0 is not checked.
        if (nClear == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("清理成功"));
            LogicEvnetSystem.Publish(LogicEventName.CLEARREQUESTLIST_Result, LogicEventName.GROUP_UI);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("清理失败"));
        }
    }
    #endregion

    /// <summary>
    /// 处理帮会事件
    /// </summary>
    /// <param name="e"></param>
    static void SOCIETY_EVENTPUSH(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // A guild event that arrives before the session has role data is ignored.
        if (GameGlobal.Data.CurrentSession.roleData == null)
        {
            // 没有进入游戏
            return;
        }

        // The data read from protoObj is formatted by GlobalMethod.FormatEventStr, posted through
        // ParseChatMessage under the player's own name with the current local time, and then
        // published unchanged to the UI.
        GameGuildEventProtoData data = e.protoObj as GameGuildEventProtoData;
        GameChatLogic.ParseChatMessage(-1, string.Empty, 0, GameGlobal.Data.CurrentSession.roleData.RoleName, 3, GlobalMethod.FormatEventStr(data), 0, -1, 0, DateTime.Now);
        LogicEvnetSystem.Publish(LogicEventName.SOCIETY_EVENTPUSH, LogicEventName.GROUP_UI, data);
    }

    #region 装备洗练

    /// <summary>
    /// 穿上洗练装备
    /// </summary>
    public static void EquipRenascence(long equipId, int goodId, int useType)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // All three refinement senders show the network-waiting indicator before sending, and they
        // use GameGlobal.Data.roleData.RoleID rather than CurrentSession.
        HintMsgView.ShowNetWaiting();
        // Example: equip 5000123 with goods 300 and use type 1 for role 1001 sends
        // "1001:5000123:300:1".
        string strSend = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, equipId, goodId, useType);
        var result = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_RENASCENCE));
    }

    /// <summary>
    /// 装备替换
    /// </summary>
    public static void EquipSubstitute(long equipId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        HintMsgView.ShowNetWaiting();
        // Only the role ID and the equipment DBID are sent, as "1001:5000123".
        string strSend = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, equipId);
        var result = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_SUBSTITUTE));
    }

    /// <summary>
    /// 洗练原词条
    /// </summary>
    public static void EquipReplacementVocabularyentry(long equipId, int goodId, int useType)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        HintMsgView.ShowNetWaiting();
        // Same four-field layout as EquipRenascence, sent with the command for the replacement
        // entry.
        string strSend = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, equipId, goodId, useType);
        var result = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_REPLACEMENT_VOCABULARYENTRY));
    }
    #endregion

    #region 装备铸造


    /// <summary>
    ///  发送武器铸造升级命令
    /// </summary>
    public static void SpriteNewChuancheng(long leftGoodsDbID, long rightGoodsDbID, int type)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        // 角色ID:ID类型:传承源装备DBID:目标装备DBID
        strSend = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, type, leftGoodsDbID, rightGoodsDbID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_EQUIPMENT_TRANSFROM));
    }
    /// <summary>
    /// 请求强化装备
    /// </summary>
    public static void ForgeEquip(long equipDbId, int forgeLevel, int canUseMoney)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        //角色ID:被强化装备DBID:强化后的级别:是否可用非绑定金币 

        strSend = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, equipDbId, forgeLevel, canUseMoney);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_EQUIP_FORGE));
    }

    /// <summary>
    /// 请求强化费用
    /// </summary>
    public static void RequireForgeMatPrice(int marketType, int goodsId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        // 角色ID:交易方式:物品ID 
        strSend = string.Format("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, marketType, goodsId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_QUERY_MARKET_GOODS_PRICE));
    }
    #endregion

    /// <summary>
    /// 使用保护符:角色ID:装备ID:保护符ID:是否第一次使用
    /// </summary>
    /// <param name="id"></param>
    /// <param name="baohuGoodsID"></param>
    /// <param name="isFirstToUseBind"></param>
    /// <param name="useMoney"></param>
    public static void SpriteEquipAppendPropCmd(long id, int baohuGoodsID, int isFirstToUseBind = 1, int useMoney = 0)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        // With the default arguments, SpriteEquipAppendPropCmd(9, 4) sends "1001:9:4:1:0", because
        // isFirstToUseBind defaults to 1 and useMoney to 0.
        strSend = string.Format("{0}:{1}:{2}:{3}:{4}", GameGlobal.Data.roleData.RoleID, id, baohuGoodsID, isFirstToUseBind, useMoney);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_EQUIPAPPENDPROP));
    }

    #region 装备原始属性转换
    /// <summary>
    /// 原始属性转换
    /// </summary>
    /// <param name="gooddbid"></param>
    /// <param name="costType"></param>
    public static void ReproduceBaseProperty(long gooddbid, int costType)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        // Sends the goods DBID and cost type, as in "1001:88:1" for a call with 88 and 1.
        strSend = string.Format("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, gooddbid, costType);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_BASEPROPERTYAGILE));
    }
    #endregion

    /// <summary>
    /// 请求合成道具
    /// </summary>
    public static void SpriteGoodsMergeMsg(int mergeItemID, int luckyGoodsID, int chiBangDBid, int jingShiDBid, int UseBindItemFirst, int count)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        // 消息格式:角色ID:请求合成的物品ID:幸运符DBID:翅膀DBID:精石DBID:绑定货币优先(0-不优先,1-优先):数量
        strSend = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}", GameGlobal.Data.roleData.RoleID, mergeItemID, luckyGoodsID, chiBangDBid, jingShiDBid, UseBindItemFirst, count);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_GET_MERGENEWGOODS));
    }

    /// <summary>
    /// 格式:角色ID:包裹AutoID:打开状态
    ///goodsPackOpenState：0,1，分别为关闭和打开
    /// </summary>
    public static void SpriteClickOnGoodsPack(int autoID, int openState)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        // 消息格式:角色ID:包裹AutoID:打开状态
        // goodsPackOpenState：0,1，分别为关闭和打开
        strSend = StringUtil.substitute("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, autoID, openState);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_CLICKONGOODSPACK));
    }

    public static void SpriteChangePkMode(int pkMode)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        // Sends the chosen PK mode after the role ID, as in "1001:2".
        strSend = StringUtil.substitute("{0}:{1}", GameGlobal.Data.roleData.RoleID, pkMode);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_CHGPKMODE));
    }

    #region 竞技

    public static void SpriteJingJiDetailCmd(int type)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;

        // Asks for arena details of the given type; the reply's proto data is handled by
        // JINGJI_DETAIL_Result.
        strSend = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, type);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_JINGJI_DETAIL));
    }
    private static void JINGJI_DETAIL_Result(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // The cast uses as, so a protoObj of another type is published as null.
        JingJiDetailData jjdd = e.protoObj as JingJiDetailData;
        LogicEvnetSystem.Publish(LogicEventName.EVE_GetArenaDetails, LogicEventName.GROUP_UI, jjdd);
    }

    public static void SpriteRequestJingJiChallengeCmd(int beChallengerId, int beChallengerRanking, int enterType = 0)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        // Two local checks can stop the request before any packet is sent: the lost-soul flag set
        // to 1, or a scene whose UI class is jail. Each one shows its own hint.
        if (GameGlobal.Data.roleData.nIsLoseSoul == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("魂飞魄散下不能参加该活动"));
            return;
        }

        if (GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.jail)
        {
            HintMsgView.Hint(GameGlobal.GetLang("监狱场景中不能参加该活动"));
            return;
        }
        //角色ID:被挑战者ID:被挑战者排名:付费和免费
        string strSend = string.Empty;
        // Example: challenging role 3003 at rank 15 for free sends "1001:3003:15:0".
        strSend = StringUtil.substitute("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, beChallengerId, beChallengerRanking, enterType);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE));
    }

    private static void JINGJI_REQUEST_CHALLENGE_Result(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // The reply is a boxed int code: 1 means the challenge starts, and any other value is an
        // error code handled below.
        int rev = (int)e.protoObj;
        if (rev == 1)
        {
            // On success the player's skill cooldowns are cleared locally, the matching event is
            // published, and the arena view and any open seven-target view are closed.
            var main = WorldSystem.Instance.PlayerSelf;
            main.SkillController.ClearSkillCD();
            LogicEvnetSystem.Publish(LogicEventType.EVE_ClearAllSkillCD, null);
            UISystem.Pop(UIFramework.UIType.ArenaView);

            if (UISystem.IsUIOpen(UIFramework.UIType.SevenTargetView))
            {
                UISystem.Pop(UIFramework.UIType.SevenTargetView);
            }
        }
        else
        {
            // Each error case sets a key that is translated by GetLang and shown once after the
            // switch, only when it is not empty.
            string hint = string.Empty;
            switch (rev)
            {
                case 0:
                    {
                        hint = ("非法参数");
                        break;
                    }
                case -1:
                    {
                        hint = ("战斗时不允许请求");
                        break;
                    }
                case -2:
                    {
                        hint = ("死亡时不允许请求");
                        break;
                    }
                case -3:
                    {
                        hint = ("免费次数不足");
                        break;
                    }
                case -4:
                    {
                        hint = ("vip次数不足");
                        break;
                    }
                case -5:
                    {
                        hint = ("付费失败");
                        break;
                    }
                // For -6 the hint is shown and a dialog also opens; its second button pushes the
                // shop exchange view, and its first does nothing.
                case -6:
                    {
                        hint = ("水晶不足");
                        string[] arra = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                        string alertTitle = GameGlobal.GetLang("提示");
                        string alertText = GameGlobal.GetLang("您的水晶不足，是否前往兑换");
                        HintMsgView.ShowMessageBox(alertTitle, alertText, arra, i =>
                        {
                            switch (i)
                            {
                                case 1:
                                    break;
                                case 2:
                                    {
                                        UISystem.Push(new ShopUIExchangeContent());
                                        break;
                                    }
                            }
                        }, "default");
                        break;
                    }
                case -7:
                    {
                        hint = ("无效地图");
                        break;
                    }
                case -8:
                    {
                        hint = ("无效副本顺序");
                        break;
                    }
                case -9:
                    {
                        hint = ("冷却时间未到");
                        break;
                    }
                case -10:
                    {
                        hint = ("被挑战者不存在");
                        break;
                    }
                case -11:
                    {
                        hint = ("被挑战者排名已改变");
                        break;
                    }
                case -12:
                    {
                        hint = ("被挑战者正在被其他玩家挑战");
                        break;
                    }
                case -13:
                    {
                        hint = ("排行榜领取奖励未冷却");
                        break;
                    }
                case -14:
                    {
                        hint = ("没有军衔");
                        break;
                    }
                case -15:
                    {
                        hint = ("当前有军衔Buff");
                        break;
                    }
                case -16:
                    {
                        hint = ("声望值不够");
                        break;
                    }
                // -17 leaves the hint empty, so nothing is shown.
                case -17:
                    {
                        break;
                    }
                // -18 sets no hint and instead calls ARENA_GOTOSAFEMAP.
                case -18:
                    {
                        ARENA_GOTOSAFEMAP();
                    }
                    break;
                case -19:
                    {
                        hint = "请先取消跟随";
                        break;
                    }
                // Any code not listed is only logged as an error; no hint reaches the player.
                default:
                    {
                        UnityEngine.Debug.LogErrorFormat("ERR: {0}", rev);
                        break;
                    }
            }
            if (hint != string.Empty)
            {
                HintMsgView.Hint(GameGlobal.GetLang(hint));
            }
        }
    }

    #endregion

    /// <summary>
    /// Sends the role ID alone as text with CMD_SPR_ARENA_BUYNYMBER.
    /// </summary>
    public static void SpriteBuyNYMBER()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strSend = string.Empty;
        strSend = StringUtil.substitute("{0}", GameGlobal.Data.CurrentSession.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strSend, (int)TCPServerCmds.CMD_SPR_ARENA_BUYNYMBER));
    }
}
