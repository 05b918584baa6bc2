/*
 * Handles server replies and client requests for buff removal, ping acknowledgement, wing star and
 * grade upgrades, wing wearing, red-dot notices and the friend system, all as static members of
 * GameNetworkManager. Reply handlers take a NetworkEventArgs and read either e.fields by position
 * or e.protoObj cast to a data type. They write the result into shared client state such as
 * GameGlobal.Data.roleData, PlayerInfo and UserDataCapture, then publish LogicEvnetSystem events
 * so views refresh, often with a HintMsgView hint. Request methods return early unless
 * GameGlobal.Data.PlayGame is set, build a colon-separated string, and send it with the matching
 * TCPServerCmds code through the shared tcpClient. Some flows chain: a successful friend add with
 * query 0 calls S_GetFriends again to re-request the friend list.
 */
using System;
using TeldeRia.Network.EventSystem;
using System.Collections.Generic;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Skill;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Data;
using TeldeRia.Common.Effect;
using TeldeRiaServer.Tools;
using TeldeRia.Network.Core;
using TeldeRia.Client;
using TeldeRia.Util;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// Removes one buff from the role named by BufferData.RoleID and notifies the UI; a payload of
    /// any other type is ignored.
    /// </summary>
    public static void Response_BufferDataRemove(NetworkEventArgs e)
    {

        BufferData data = e.protoObj as BufferData;
        if (data != null)
        {
            // Runs before the character lookup, so the stored buffer data is dropped even when the
            // role is not in WorldSystem and the method returns early below.
            GlobalMethod.RemoveBufferData(data);
            NKCharacterInfo player = WorldSystem.Instance.GetCharacterById(data.RoleID);
            if (player == null) 
                return;
            player.RemoveBuff(data.BufferID);
            // A new Buff is built from the two IDs rather than taken from the character; this
            // object is the one deactivated and passed in the published events.
            Buff buff = new Buff(data.BufferID, data.RoleID);
            if (buff != null)
            {
                buff.DisActive();
            }

            // The local role gets EVE_RemoveBuffFromMyself and a possible team refresh, while any
            // other role gets the OtherBufferRefresh event instead.
            if (data.RoleID == GameGlobal.Data.RoleID)
            {
                LogicEvnetSystem.Publish(LogicEventType.EVE_RemoveBuffFromMyself, new object[] { buff });

                NodeBuff nodeBuff = TeldeRia.Common.Manager.DataTableManager.Get<ConfigBuff>().GetNodeByID(data.BufferID);
                // Only buffs whose config effectType lies in the inclusive range 73 to 89 refresh
                // the Team view; for example effectType 80 publishes the event and 90 does not.
                if(nodeBuff.effectType >= 73 && nodeBuff.effectType <= 89)
                {
                    LogicEvnetSystem.Publish("viewUpdateLaBaBuff", "Team", null);
                }
            }

            else
            {
                LogicEvnetSystem.Publish("OtherBufferRefresh", "DelBuff", new object[] { buff });

                // Only for other roles, buff ID 8000073 also calls DelPlayerUnreal with that
                // role's game object and its OrignalMeshDic, passing false.
                if (data.BufferID == 8000073)
                {
                    NKEffectInterface.Instance.DelPlayerUnreal(WorldSystem.Instance.GetRoleInfo(data.RoleID).GameObj, WorldSystem.Instance.GetRoleInfo(data.RoleID).OrignalMeshDic, false);


                }
            }
        }
    }

    /// <summary>
    /// Handles a ping reply whose single field is the ping ID the client sent. The ID is dropped
    /// from the pending PingTimeIDList, the main UI is told a ping arrived, and the ID is also
    /// logged in DealyPingTimeIDList when the reply came late.
    /// </summary>
    public static void OnCheck(NetworkEventArgs e)
    {
        // AssertException returns false when the field count is not 1, and the handler then stops
        // before reading any field.
        if (!GameGlobal.AssertException(e.fields.Length == 1, StringUtil.substitute("命令参数个数错误: {0}, 命令: {1}", e.fields.Length, (TCPServerCmds)e.CmdID))) return;

        long pingTimeID = Convert.ToInt64(e.fields[0]);

        // 接收当前ping消息
        if (PingTimeIDList != null && PingTimeIDList.Contains(pingTimeID))
        {
            // The ID is removed only when the list exists and holds it, so a reply that is
            // repeated or not pending leaves the list unchanged.
            PingTimeIDList.Remove(pingTimeID);
        }

        // 更新界面
        LogicEvnetSystem.Publish("ReceivePing", "mainui_faceplate");

        long tick = TimeManager.GetCorrectLocalTimeTick();
        // Subtracting the ID from the corrected tick treats the ID as a tick from the same clock;
        // for example an ID of 10000 read at tick 10500 gives 500, which is 460 or more and is
        // logged, while tick 10300 gives 300 and is not. The check runs even when the ID was not
        // pending.
        if (tick - pingTimeID >= 460)
        {
            DealyPingTimeIDList.Add(pingTimeID);
        }
    }


    ////////////////////////////////翅膀
    public static void Repose_WingUpStar(NetworkEventArgs e)
    {
        // Reads five fields in order: result code, wing ID, new forge level, star experience and
        // critical multiplier. Code 0 applies the values, and codes -3 to -7 show a hint and stop
        // auto-upgrading.
        if (!GameGlobal.AssertException(
              e.fields.Length == 5, StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;
        int ret = Convert.ToInt32(e.fields[0]);
        int wingId = Convert.ToInt32(e.fields[1]);
        int forgeLevel = Convert.ToInt32(e.fields[2]);
        int forgeExp = Convert.ToInt32(e.fields[3]);
        int criticalHit = Convert.ToInt32(e.fields[4]);
        if (ret == 0)
        {
            // The comparison must run before the overwrite below; for example, a stored level of 3
            // with a reply of 3 and more experience shows no hint, while a reply of 4 shows the
            // success hint.
            if (GameGlobal.Data.roleData.MyWingData.ForgeLevel != forgeLevel)
            {
                HintMsgView.Hint(GameGlobal.GetLang("升星成功"));
            }
            GameGlobal.Data.roleData.MyWingData.ForgeLevel = forgeLevel;
            GameGlobal.Data.roleData.MyWingData.StarExp = forgeExp;
            // The multiplier is stored on every success, but a hint appears only for 2 or more;
            // for example, 3 shows the hint with 3 filled in.
            GlobalMethod.upStarViolence = criticalHit;
            if (criticalHit >= 2)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("暴击+{0}倍"), criticalHit));
            }
            LogicEvnetSystem.Publish("WingDetail", "RefreshWingData");
            LogicEvnetSystem.Publish("WingView", "S2cSetChiBang");
        }
        else if (ret == -3)
        {

            // Each failure code shows its own hint and publishes S2cSetStopAutoTiSheng to
            // WingDetail, which the name suggests halts repeated upgrading; codes other than 0 and
            // -3 to -7 change nothing and show nothing.
            HintMsgView.Hint(GameGlobal.GetLang("系统错误"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("所需物品数量不够"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -5)
        {
            HintMsgView.Hint(GameGlobal.GetLang("扣除物品失败"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -6)
        {
            HintMsgView.Hint(GameGlobal.GetLang("钻石不够"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -7)
        {
            HintMsgView.Hint(GameGlobal.GetLang("扣除钻石失败"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
    }

    /// <summary>
    /// Reads four fields: result code, an ID, the resulting wing ID and a blessing value. Success
    /// with a new wing ID resets star progress and re-attaches the wing model, and -1 records the
    /// failure count from the blessing value.
    /// </summary>
    public static void Repose_WingUpGrade(NetworkEventArgs e)
    {
        if (!GameGlobal.AssertException(
              e.fields.Length == 4, StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;

        int ret = Convert.ToInt32(e.fields[0]);
        int id = Convert.ToInt32(e.fields[1]);
        int wingId = Convert.ToInt32(e.fields[2]);
        int blessing = Convert.ToInt32(e.fields[3]);

        if (ret == 0)
        {
            // State is reset only when the wing ID differs; a success that returns the current ID
            // only publishes S2cSetChiBang below.
            if (GameGlobal.Data.roleData.MyWingData.WingID != wingId)
            {
                GameGlobal.Data.roleData.MyWingData.WingID = wingId;
                // Star experience and forge level both restart at 0 for the new grade, matching
                // the values Repose_WingUpStar later overwrites.
                GameGlobal.Data.roleData.MyWingData.StarExp = 0;
                GameGlobal.Data.roleData.MyWingData.ForgeLevel = 0;
                LogicEvnetSystem.Publish("WingDetail", "RefreshWingData");
                LogicEvnetSystem.Publish("WingView", "S2cSetJingJieChengGong");
                HintMsgView.Hint(GameGlobal.GetLang("羽翼进阶成功"));

                UnityEngine.GameObject player = GameSystem.Instance.PlayerSelf;
                // The model is re-attached from MyWingData.Using, the worn wing, not from the
                // wingId in the reply.
                GlobalMethod.AddWingOnPlayer(player, GameGlobal.Data.roleData.MyWingData.Using, false);
            }
            LogicEvnetSystem.Publish("WingView", "S2cSetChiBang");
        }
        else if (ret == -1)
        {
            // A failed attempt stores the server's blessing value; unlike the other failure codes,
            // it publishes RefreshWingData and not the stop event.
            GameGlobal.Data.roleData.MyWingData.JinJieFailedNum = blessing;
            LogicEvnetSystem.Publish("WingDetail", "RefreshWingData");
            HintMsgView.Hint(GameGlobal.GetLang("羽翼进阶失败"));
        }
        else if (ret == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("系统错误"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("所需物品数量不够"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -5)
        {
            HintMsgView.Hint(GameGlobal.GetLang("扣除物品失败"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -6)
        {
            HintMsgView.Hint(GameGlobal.GetLang("钻石不够"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -7)
        {
            HintMsgView.Hint(GameGlobal.GetLang("扣除钻石失败"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -8)
        {
            // Codes -8 to -10 follow the same pattern as the shared codes: a hint, then the stop
            // event for WingDetail.
            HintMsgView.Hint(GameGlobal.GetLang("已到最高级"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -9)
        {
            HintMsgView.Hint(GameGlobal.GetLang("扣除金币失败"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
        else if (ret == -10)
        {
            HintMsgView.Hint(GameGlobal.GetLang("进阶需要的等级不足"));
            LogicEvnetSystem.Publish("WingDetail", "S2cSetStopAutoTiSheng");
        }
    }

    /// <summary>
    /// 翅膀佩戴
    /// </summary>
    public static void Repose_WingOffOn(NetworkEventArgs e)
    {
        // The payload carries a result code, a role ID and that role's WingData. Code 0 applies to
        // the local role, code 1 to another role, and the negative codes only show hints.
        WingToClientData todata = e.protoObj as WingToClientData;
        //0:成功，1:别人佩戴，-2没有解锁此翅膀，-3操作失败 -4:佩戴或者卸下失败

        if (todata != null)
        {
            if (todata.ret == 0)
            {
                // The whole WingData object is replaced by the server copy, so no local field of
                // the old object survives.
                GameGlobal.Data.roleData.MyWingData = todata.WingData;

                // Using above 0 means a wing is worn and its model is attached; 0 or below removes
                // the wing model from the local player.
                if (GameGlobal.Data.roleData.MyWingData.Using > 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("佩戴成功"));
                    UnityEngine.GameObject player = GameSystem.Instance.PlayerSelf;
                    GlobalMethod.AddWingOnPlayer(player, GameGlobal.Data.roleData.MyWingData.Using, false);
                }
                else
                {
                    UnityEngine.GameObject player = GameSystem.Instance.PlayerSelf;
                    GlobalMethod.DeleWingOnPlayer(player);
                }

                LogicEvnetSystem.Publish("WingView", "S2cSetPeiDai");
            }
            else if (todata.ret == 1)
            {
                // Only roles already in GameGlobal.Data.OtherRoles get their model updated; for
                // any other role ID the message is dropped.
                if (GameGlobal.Data.OtherRoles.ContainsKey(todata.roleid))
                {
                    UnityEngine.GameObject player = WorldSystem.Instance.GetCharacterById(todata.roleid).GameObj;

                    if (todata.WingData.Using > 0)
                    {
                        GlobalMethod.AddWingOnPlayer(player, todata.WingData.Using, false);
                    }
                    else
                    {
                        GlobalMethod.DeleWingOnPlayer(player);
                    }
                }
            }
            else if (todata.ret == -2)
            {
                HintMsgView.Hint(GameGlobal.GetLang("翅膀没有解锁"));
            }
            else if (todata.ret == -3)
            {
                HintMsgView.Hint(GameGlobal.GetLang("操作失败"));
            }
            else if (todata.ret == -4)
            {
                HintMsgView.Hint(GameGlobal.GetLang("佩戴或者卸下失败"));
            }
        }
    }

    public static void Repose_GetWingInfo(NetworkEventArgs e)
    {
        // Replaces the local WingData wholesale and tells WingView to initialise; a payload of any
        // other type is ignored.
        WingData data = e.protoObj as WingData;
        if (data == null) return;
        GameGlobal.Data.roleData.MyWingData = data;
        LogicEvnetSystem.Publish("WingView", "S2CInitPartData");
    }

    public static void Repose_RedDotNotify(NetworkEventArgs e)
    {
        // The icon state is forwarded unchanged to GameActivityTipsManager, which holds the
        // red-dot state.
        ActivityIconStateData msg = e.protoObj as ActivityIconStateData;
        if (msg == null) return;
        GameActivityTipsManager.ServerUpdateIconStateData(msg);
    }

    /// <summary>
    /// 获取好友信息
    /// </summary>
    public static void S_GetFriends()
    {
        if (!GameGlobal.Data.PlayGame) return;
        string ClientSendData = string.Empty;

        // {roleid}
        ClientSendData = StringUtil.substitute(@"{0}", GameGlobal.Data.CurrentSession.RoleID);

        // The payload is just the role ID, for example "12345" for role 12345, sent with
        // CMD_SPR_GETFRIENDS.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, ClientSendData, (int)TCPServerCmds.CMD_SPR_GETFRIENDS));
    }

    /// <summary>
    /// 获取好友消息
    /// </summary>
    /// <param name="e"></param>
    private static void R_GetFriends(NetworkEventArgs e)
    {
        // The same list object is stored in both PlayerInfo._myFriendList and
        // UserDataCapture.m_FriendDatas, so a change made through one is seen through the other.
        List<FriendData> data = e.protoObj as List<FriendData>;

        PlayerInfo._myFriendList = data;
        UserDataCapture.Instance.m_FriendDatas = data;
        // The full capture parse with EnterServer runs only for the first friend list after
        // m_IsLogined is false; setting the flag afterwards makes later replies skip it.
        if(!UserDataCapture.Instance.m_IsLogined)
        {
            UserDataCapture.Instance.ParseAllData(UserDataCapture.CaptureAction.EnterServer);
        }

        UserDataCapture.Instance.m_IsLogined = true;

        // The friend list is also handed to the team-invite event, so the invite view gets the
        // same list object.
        LogicEvnetSystem.Publish(
            LogicEventType.EVE_TeamWorkInviteFriend,
            data);
    }

    /// <summary>
    /// 获取好友组信息
    /// </summary>
    /// <param name="e"></param>
    private static void R_GetFriendsGroups(NetworkEventArgs e)
    {
        List<FriendGroupingData> data = e.protoObj as List<FriendGroupingData>;
        // FriendStateUpdate later edits this stored list in place, so it has to arrive before
        // state updates can take effect.
        PlayerInfo.MyFriendGroupList = data;
        LogicEvnetSystem.Publish(
            LogicEventName.EVE_GetFriendGroupList,
            LogicEventName.GROUP_UI);
    }

    /// <summary>
    /// 获取好友组信息
    /// </summary>
    public static void S_GetFriendsGroups()
    {
        if (!GameGlobal.Data.PlayGame) return;
        string ClientSendData = string.Empty;

        // {roleid}
        ClientSendData = StringUtil.substitute(@"{0}", GameGlobal.Data.CurrentSession.RoleID);

        // Same payload as S_GetFriends, the role ID alone, but sent with CMD_SPR_GETFRIENDS2 to
        // request the friend groups.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, ClientSendData, (int)TCPServerCmds.CMD_SPR_GETFRIENDS2));
    }

    /// <summary>
    /// 修改好友信息
    /// </summary>
    public static void ModifyFriend(int otherRoleID, string otherName, FriendType friendType, int dbid = -1)
    {
        if (!GameGlobal.Data.PlayGame) return;

        // The level gate comes from the AddFriendLevel system parameter read through int.Parse;
        // for example, with a value of 30 a level 25 role gets the hint and nothing is sent.
        int level = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("AddFriendLevel"));
        if (GameGlobal.Data.roleData.Level < level)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("达到{0}级才可以添加好友喔!"), level));
            return;
        }

        string ClientSendData = string.Empty;

        // {dbid:roleId:name:friendType:otherRoleid}
        ClientSendData = StringUtil.substitute(@"{0}:{1}:{2}:{3}:{4}", dbid, GameGlobal.Data.CurrentSession.RoleID, otherName, (int)friendType, otherRoleID);

        // The payload order is dbid, own role ID, other name, friend type as int, other role ID;
        // for example dbid -1, role 100, name Abc and other role 200 give "-1:100:Abc:<type>:200".
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, ClientSendData, (int)TCPServerCmds.CMD_SPR_ADDFRIEND));
    }

    /// <summary>
    /// 加为好友
    /// </summary>
    public static void MakeFriend(int otherRoleID, string otherName)
    {
        if (!GameGlobal.Data.PlayGame) return;

        // Passes dbid -1 and FriendType.Friend, so the request goes through the same level gate
        // and payload as ModifyFriend.
        ModifyFriend(otherRoleID, otherName, FriendType.Friend, -1);
    }

    private static void ModifyFriend_Result(NetworkEventArgs e)
    {
        // Field 0 is the status code and field 1 is a query value. The query value gates the list
        // refresh on success and picks the message for status -140.
        int status = Convert.ToInt32(e.fields[0]);
        int query = Convert.ToInt32(e.fields[1]);
        switch (status)
        {
            case 1:
                {
                    // On success, only query 0 drops the recommended entry and re-requests the
                    // friend list; any other query value does nothing visible.
                    if (query == 0)
                    {
                        LogicEvnetSystem.Publish(LogicEventName.EVE_RemoveRecommendFriendData, LogicEventName.GROUP_UI);

                        // 查询好友信息
                        S_GetFriends();
                    }
                }
                break;

            case -1:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("跨服状态不能添加好友"));
                }
                break;

            case -2:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("请先解除结拜关系"));
                }
                break;

            case -170:
                {
                    // The same system parameter as ModifyFriend is read again, so the hint names
                    // the same threshold the client checks.
                    int level = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("AddFriendLevel"));
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("只能添加{0}级以上的玩家!"), level));
                }
                break;

            case -160:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("不能将黑名单的人直接加为好友"));
                }
                break;

            case -151:
                // Status -151 is listed on purpose with no action, so it does not fall through to
                // the default unknown-error hint.
                break;

            case -140:
                {
                    // Query values 0, 1 and 2 each pick one message; any other value shows no hint
                    // for -140.
                    if (query == 0)
                        HintMsgView.Hint(GameGlobal.GetLang("已经是好友了"));
                    if (query == 1)
                        HintMsgView.Hint(GameGlobal.GetLang("已经在黑名单中"));
                    if (query == 2)
                        HintMsgView.Hint(GameGlobal.GetLang("已经是仇人了"));
                }
                break;

            case -130:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("不能添加自己为好友"));
                }
                break;

            case -120:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未知错误"));
                }
                break;

            case -110:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未找到玩家"));
                }
                break;

            case -100:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("好友已满"));
                }
                break;

            default:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未知错误"));
                }
                break;
        }
    }

    /// <summary>
    /// 查询玩家信息
    /// </summary>
    public static void SEARCH_FRIEND(string str)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string ClientSendData = string.Empty;

        // The payload is own role ID and search text, for example "100:Abc"; the text is sent as
        // given.
        ClientSendData = StringUtil.substitute(@"{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, str);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, ClientSendData, (int)TCPServerCmds.CMD_SPR_SEARCH_FRIEND));
    }

    private static void SEARCH_FRIEND_Result(NetworkEventArgs e)
    {
        // The result list is not stored anywhere; it is passed only as the event argument to the
        // UI group.
        List<RecommendFriendData> data = e.protoObj as List<RecommendFriendData>;
        LogicEvnetSystem.Publish(
         LogicEventName.EVE_GetFriendSearchResult,
         LogicEventName.GROUP_UI,
         data);
    }

    /// <summary>
    /// 推荐好友
    /// </summary>
    /// <param name="index">第几页的推荐列表</param>
    public static void RECOMMEND_FRIEND(int index)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string ClientSendData = string.Empty;

        // The index is the page of recommendations; for example page 2 for role 100 sends "100:2".
        ClientSendData = StringUtil.substitute(@"{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, index);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, ClientSendData, (int)TCPServerCmds.CMD_SPR_RECOMMEND_FRIEND));
    }

    private static void RECOMMEND_FRIEND_Result(NetworkEventArgs e)
    {
        RecommendFriendList response = e.protoObj as RecommendFriendList;

        // The no-more-results check looks at the previously stored list, before the new response
        // replaces it; the hint appears only when the previous list was null or empty and isInit
        // is false.
        if (PlayerInfo.recommendFriendList != null)
        {
            if (PlayerInfo.recommendFriendList.RecommendFriendDataList == null || PlayerInfo.recommendFriendList.RecommendFriendDataList.Count == 0)
            {
                if (!AddFriendPage.isInit)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("没有更多的推荐了"));
                }
            }
        }
        // isInit is cleared on every reply, so only the first reply after a page sets it can
        // suppress the hint; for example, an empty page 1 followed by a request for page 2 shows
        // the hint.
        AddFriendPage.isInit = false;
        PlayerInfo.recommendFriendList = response;

        LogicEvnetSystem.Publish(
         LogicEventName.EVE_GetRecommendFriendList,
         LogicEventName.GROUP_UI);
    }

    /// <summary>
    /// 从服务器获取到新申请好友的数据
    /// </summary>
    /// <param name="e"></param>
    private static void NotifyAPPLY_FRIENDLIST(NetworkEventArgs e)
    {
        // Type 0 adds an application and any other Type deletes one. An application with isEngaged
        // 1 goes into the single EngagedApply slot, not the dictionary, and publishes no events.
        ApplyFriendDataAddOrDel data = e.protoObj as ApplyFriendDataAddOrDel;

        if (GameGlobal.Data.CurrentSession.roleData == null) return;
        // The dictionary is created on demand, so the add and remove below never work on a null
        // dictionary once roleData exists.
        if (GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict == null) GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict = new Dictionary<int, ApplyFriendData>();

        if (data.Type == 0)
        {
            if (data.ApplyData.isEngaged == 1)
            {
                GameGlobal.Data.CurrentSession.roleData.EngagedApply = data.ApplyData;
            }
            else
            {
                // The indexer overwrites any earlier entry for the same OtherRoleID, so a repeated
                // applicant replaces the old data instead of adding a second entry.
                GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict[data.ApplyData.OtherRoleID] = data.ApplyData;
                // The change flag and both events let the UI redraw the red dot and the list of
                // applications.
                PlayerInfo.friendApplyChange = true;
                LogicEvnetSystem.Publish(
                    LogicEventName.EVE_UpdateFriendApplyPoint,
                    LogicEventName.GROUP_UI);
                LogicEvnetSystem.Publish(
                    LogicEventName.EVE_GetNewFriendApply,
                    LogicEventName.GROUP_UI,
                    data);
            }

        }
        else
        {
            // Deletions of non-engaged applies for roles not in the dictionary are ignored; an
            // engaged deletion always clears EngagedApply.
            if (data.ApplyData.isEngaged == 1 || GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.ContainsKey(data.ApplyData.OtherRoleID))
            {
                if (data.ApplyData.isEngaged != 1)
                {
                    // Removing a regular application publishes the same two events as adding one,
                    // with the same message as the event argument.
                    GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Remove(data.ApplyData.OtherRoleID);
                    LogicEvnetSystem.Publish(
                        LogicEventName.EVE_UpdateFriendApplyPoint,
                        LogicEventName.GROUP_UI);
                    LogicEvnetSystem.Publish(
                        LogicEventName.EVE_GetNewFriendApply,
                        LogicEventName.GROUP_UI,
                        data);
                }
                else
                {
                    GameGlobal.Data.CurrentSession.roleData.EngagedApply = null;
                }
            }
        }
    }

    public static void HANDLE_APPLY_FRIEND(ApplyFriendType type, int otherID = -1)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string ClientSendData = string.Empty;

        // The payload is own role ID, the action type as int and the other role ID, which is -1
        // when not given; for example "100:<type>:-1".
        ClientSendData = StringUtil.substitute(@"{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, (int)type, otherID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, ClientSendData, (int)TCPServerCmds.CMD_SPR_HANDLE_APPLY_FRIEND));
    }

    private static void HANDLE_APPLY_FRIEND_Result(NetworkEventArgs e)
    {
        // Reads five fields: status, action type, other role ID, a level used by the -3 hint, and
        // the other player's level.
        int status = Convert.ToInt32(e.fields[0]);
        ApplyFriendType type = (ApplyFriendType)Convert.ToInt32(e.fields[1]);
        int otherRoleID = Convert.ToInt32(e.fields[2]);
        int level = Convert.ToInt32(e.fields[3]);
        int othersLevel = Convert.ToInt32(e.fields[4]);
        switch (status)
        {
            case 1:
                {
                    // Disagree or Ignore removes only that applicant, while any other action type
                    // clears every pending application.
                    if (type == ApplyFriendType.Disagree || type == ApplyFriendType.Ignore)
                    {
                        if (GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.ContainsKey(otherRoleID))
                        {
                            GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Remove(otherRoleID);
                        }
                    }
                    else
                    {
                        GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Clear();
                    }
                    LogicEvnetSystem.Publish(LogicEventName.EVE_APPLY_FRIEND_Result, LogicEventName.GROUP_UI, type, otherRoleID);
                }
                break;
            case -1:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未找到的操作类型"));
                }
                break;
            case -2:
                {
                    if (type == ApplyFriendType.Disagree || type == ApplyFriendType.Ignore)
                    {
                        if (GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.ContainsKey(otherRoleID))
                        {
                            GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Remove(otherRoleID);
                        }
                    }
                    else
                    {
                        GameGlobal.Data.CurrentSession.roleData.ApplyFriendDict.Clear();
                    }
                    // Status -2 updates the applications the same way as success, so the list
                    // stays in step even though the other role is gone, then shows its own hint.
                    LogicEvnetSystem.Publish(LogicEventName.EVE_APPLY_FRIEND_Result, LogicEventName.GROUP_UI, type, otherRoleID);
                    HintMsgView.Hint(GameGlobal.GetLang("此人已遁入虚空，不存于世"));
                }
                break;

            case -3:
                {
                    // A negative level shows the plain limit hint; otherwise the level fills the
                    // hint, for example 40 gives the hint with 40 in it. Status codes not listed
                    // here change nothing.
                    if (level < 0)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("好友达到上限"));
                    }
                    else
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("达到{0}级可以添加更多好友喔！"), level));
                    }
                }
                break;
            case -4:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("好友剩余数量不足"));
                }
                break;
        }
    }
    /// <summary>
    /// 从服务器获取到其他玩家状态更改的数据
    /// </summary>
    /// <param name="e"></param>
    private static void FriendStateUpdate(NetworkEventArgs e)
    {
        // Replaces one friend's entry inside the group whose GroupingID matches
        // data.FriendGrouping, then publishes the group list event whether or not a group matched.
        FriendData data = e.protoObj as FriendData;

        if (PlayerInfo.MyFriendGroupList != null)
        {
            foreach (FriendGroupingData group in PlayerInfo.MyFriendGroupList)
            {
                if (group.GroupingID == data.FriendGrouping)
                {
                    // The match is by DbID; when no entry matches, delFd stays null and is passed
                    // to Remove as it is.
                    FriendData delFd = null;
                    foreach (FriendData fd in group.friendDataList)
                    {
                        if (fd.DbID == data.DbID)
                        {
                            delFd = fd;
                            break;
                        }
                    }

                    group.friendDataList.Remove(delFd);
                    // The new data is appended rather than put in the old position, so an updated
                    // friend moves to the end of its group list.
                    group.friendDataList.Add(data);
                }
            }
        }
        LogicEvnetSystem.Publish(
                LogicEventName.EVE_GetFriendGroupList,
                LogicEventName.GROUP_UI);
    }



    private static void FRIENDVALUE_NOTICE(NetworkEventArgs e)
    {
        // Each FriendValueData overwrites the stored value for its FriendRoleID, so with duplicate
        // IDs in one notice the later entry wins.
        NoticeFriendValue noticeValue = e.protoObj as NoticeFriendValue;

        // A notice with a null FriendValue list changes no values but still publishes the update
        // event.
        if(noticeValue.FriendValue != null)
        {
            foreach(FriendValueData fvd in noticeValue.FriendValue)
            {
                PlayerInfo.friendValueDic[fvd.FriendRoleID] = fvd.FriendValue;
            }
        }
        LogicEvnetSystem.Publish(
            LogicEventName.EVE_UpdateFriendValue,
            LogicEventName.GROUP_UI);

    }
}
