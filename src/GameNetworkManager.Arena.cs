/*
 * Handles arena (JingJiChang) traffic and some other session traffic for the partial
 * GameNetworkManager. Static senders build a request and push it through the shared tcpClient
 * under a CommandID. The request is either the role ID joined with arguments by colons, or a
 * serialized data object. Static result handlers read the reply from e.fields (string parts) or
 * e.protoObj (a deserialized object), then update GameGlobal.Data, show hints or message boxes,
 * push UI screens, or publish LogicEvnetSystem events for UI listeners. The arena exit handler
 * calls back into a sender, and the last methods apply server HP/MP updates and reset client state
 * when switching roles.
 */
using UnityEngine;
using System;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRiaServer.Tools;
using TeldeRia.Network.Core;
using TeldeRia.Network;
using TeldeRia.Client.Scene;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.ResManager;
using System.Collections.Generic;


//连接网络通讯

public partial class GameNetworkManager : Singleton<GameNetworkManager>, TeldeRia.Client.Kernel.IGameNetworkManager
{

    //竞技场关闭，技能CD关闭，重置竞技场技能CD
    private static void ARENA_BUYNYMBER_Result(NetworkEventArgs e)
    {
        // Field 1 carries the result code; fields 2 to 4 are read only when it is positive.
        int result = Convert.ToInt32(e.fields[1]);
        // On success, the free refresh count, bought count and total are published to the UI group
        // in that order; zero or a negative code picks an error text below instead.
        if (result > 0)
        {
            int freeRefreshNumber = Convert.ToInt32(e.fields[2]);
            int buyNumber = Convert.ToInt32(e.fields[3]);
            int totalnumber = Convert.ToInt32(e.fields[4]);
            LogicEvnetSystem.Publish(LogicEventName.EVE_ARENA_BUYNYMBER_Result, LogicEventName.GROUP_UI, freeRefreshNumber, buyNumber, totalnumber);
        }
        else
        {
            string errorMsg = string.Empty;
            // A code matched by no case leaves errorMsg unchanged, and the Hint call after the
            // switch still runs.
            switch (result)
            {
                case 0:
                    errorMsg = "非法参数";
                    break;
                case -1:
                    errorMsg = "战斗时不允许请求";
                    break;
                case -2:
                    errorMsg = "死亡时不允许请求";
                    break;
                case -3:
                    errorMsg = "免费次数不足";
                    break;
                case -4:
                    errorMsg = "vip次数不足";
                    break;
                case -5:
                    errorMsg = "付费失败";
                    break;
                case -6:
                    errorMsg = "水晶不足";
                    // For -6, a two-button box opens in addition to the hint shown after the
                    // switch.
                    string[] btnNames6 = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                    string btnTitle6 = GameGlobal.GetLang("提示");
                    string strMessage6 = GameGlobal.GetLang("您的水晶不足，是否前往兑换");
                    HintMsgView.ShowMessageBox(btnTitle6, strMessage6, btnNames6, delegate(int i)
                    {
                        // A callback value of 2 pushes the shop exchange view; a value of 1 does
                        // nothing.
                        switch (i)
                        {
                            case 1:
                                break;
                            case 2:
                                UISystem.Push(new ShopUIExchangeContent());
                                break;
                        }
                    }, "default", false, 0, 0, true, true, null);
                    break;
                case -7:
                    errorMsg = "无效地图";
                    break;
                case -8:
                    errorMsg = "无效副本顺序";
                    break;
                case -9:
                    errorMsg = "冷却时间未到";
                    break;
                case -10:
                    errorMsg = "被挑战者不存在";
                    break;
                case -11:
                    errorMsg = "被挑战者排名已改变";
                    break;
                case -12:
                    errorMsg = "被挑战者正在被其他玩家挑战";
                    break;
                case -13:
                    errorMsg = "排行榜领取奖励未冷却";
                    break;
                case -14:
                    errorMsg = "没有军衔";
                    break;
                case -15:
                    errorMsg = "当前有军衔Buff";
                    break;
                case -16:
                    errorMsg = "声望值不够";
                    break;
                case -17:
                    errorMsg = "购买次数已用完";
                    break;
            }
            // Runs for every non-positive code, so for -6 the player sees both this hint and the
            // message box.
            HintMsgView.Hint(GameGlobal.GetLang(errorMsg));
        }
    }

    /// <summary>
    /// 请求清除竞技场CD
    /// </summary>
    public static void Send_JINGJICHANG_REMOVE_CD()
    {
        // Sends nothing while not in play, like each PlayGame-guarded sender here; the request
        // body is just the role ID, e.g. "1234".
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string protocol = string.Empty;
        protocol = StringUtil.substitute("{0}", GameGlobal.Data.CurrentSession.RoleID);
        //发太数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protocol, (ushort)CommandID.CMD_JINGJICHANG_REMOVE_CD));
    }

    /// <summary>
    /// 返回CD
    /// </summary>
    /// <param name="e"></param>
    private static void JINGJICHANG_REMOVE_CD_Result(NetworkEventArgs e)
    {
        // protoObj is unboxed straight to int, so the payload must be a boxed int; any other type
        // throws InvalidCastException and null throws NullReferenceException.
        int remove = (int)e.protoObj;
        LogicEvnetSystem.Publish(LogicEventName.EVE_ARENA_REMOVE_CD_Result, LogicEventName.GROUP_UI, remove);
    }

    public static void SpriteGetJingJiJunxianLeaveCmd()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string protocol = string.Empty;
        // Same role-ID-only body as the CD removal request, under a different command.
        protocol = StringUtil.substitute("{0}", GameGlobal.Data.CurrentSession.RoleID);
        //发太数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protocol, (ushort)CommandID.CPP_SPRITE_GET_JJC_JUNXIAN_LEAVE));
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    public static void SpriteJingjiStartFight()
    {
        // GetJingJiChangInfo also calls this when the server reports state 1, so that state sends
        // the start request automatically.
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string protocol = string.Empty;
        protocol = StringUtil.substitute("{0}", GameGlobal.Data.CurrentSession.RoleID);
        //发太数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protocol, (ushort)CommandID.CPP_JINGJI_START_FIGHT));
    }

    /// <summary>
    /// 竞技场战斗倒计时
    /// </summary>
    /// <param name="e"></param>
    private static void JINGJI_NOTIFY_START_Result(NetworkEventArgs e)
    {
        // PK mode is set in both branches before the clearing is decided; a field 0 of "2" clears
        // at once, and any other value waits.
        GameGlobal.Data.isJobPk = true;
        if (e.fields[0] == "2")                               //战斗结束，
        {
            GlobalMethod.ClearJingJiChangZuDang();
        }
        else                                              //等待切换场景结束后开始计时
        {
            // A five-second countdown starts. Its callback checks the scene again because the map
            // may have changed during the wait, and it clears only if the map's UI class is still
            // JingJiChang.
            int time = 5;
            HintMsgView.Countdown(time, delegate(object s0, EventArgs e0)
            {
                if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.JingJiChang)
                {
                    GlobalMethod.ClearJingJiChangZuDang();
                }
            });
        }
    }

    /// <summary>
    /// 竞技场离开
    /// </summary>
    /// <param name="e"></param>
    private static void S2CCMD_SPR_JINGJICHANG_LEAVE(NetworkEventArgs e)
    {
        // Both the player object and its skill controller are checked before the local CD clear,
        // while the clear-all-CD event below is published in every case.
        if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.SkillController != null)
            WorldSystem.Instance.PlayerSelf.SkillController.ClearSkillCD();
        LogicEvnetSystem.Publish(LogicEventType.EVE_ClearAllSkillCD, null);
    }

    /// <summary>
    /// 返回已经更换的技能
    /// copySkill:竞技场里面复制出来的技能
    /// </summary>
    /// <param name="e"></param>
    private static void NEWFAKEROLE_Result(NetworkEventArgs e)
    {
        // The as cast yields null for a missing payload or one of another type, which is logged
        // before the handler returns.
        FakeRoleData copySkill = e.protoObj as FakeRoleData;

        if (copySkill == null)
        {
            NKDebugTool.LogError("ServerNewFakeRole null == FakeRoleData");
            return;
        }
            
    }

    /// <summary>
    /// 请求竞技场挑战结束,退出竞技场
    /// </summary>
    public static void JINGJI_CHALLENGE_END()
    {
        // Also called from JINGJI_CHALLENGE_END_Result after the server reports the outcome.
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string protocol = string.Empty;
        protocol = StringUtil.substitute("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protocol, (ushort)CommandID.CPP_JINGJI_CHALLENGE_END));

    }

    /// <summary>
    /// 离开竞技场
    /// </summary>
    /// <param name="e"></param>
    private static void JINGJI_CHALLENGE_END_Result(NetworkEventArgs e)
    {
        // Map changes are frozen only when the current scene's UI class is the arena, and this
        // happens before the result screen is pushed.
        if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.JingJiChang)
        {
            GameGlobal.Data.m_ChangeMapFreeze = true;
        }
        // In field 0, 1 pushes a win screen and 0 a lose screen; any other value shows neither,
        // but the leave request and countdown below still run.
        int win = Convert.ToInt32(e.fields[0]);

        if (win == 1)
        {
            UISystem.Push(new ResultContext(WinOrLose.Win));
        }
        else if (win == 0)
        {
            UISystem.Push(new ResultContext(WinOrLose.Lose));
        }

        //通知服务器离开竞技场
        JINGJI_CHALLENGE_END();
        // A countdown of 10 is published after the leave request; this is the same event
        // GetJingJiChangInfo fills with seconds.
        LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenCountDown, LogicEventName.GROUP_UI, 10);
    }

    /// <summary>
    ///  获取挑战者信息 
    /// </summary>
    /// <param name="pageIndex">误差一页10条数据</param>
    public static void SpriteGetChallengeInfoListCmd(int pageIndex = 0)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string protocol = string.Empty;
        // The body is "roleID:pageIndex", so role 1234 on page 2 gives "1234:2"; pageIndex
        // defaults to 0.
        protocol = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, pageIndex);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protocol, (ushort)CommandID.CPP_GET_JINGJI_CHALLENGEINFOLIST));
    }

    /// <summary>
    /// 返回存储器挑战人信息 
    /// </summary>
    /// <param name="e"></param>
    private static void JINGJI_CHALLENGEINFO_Result(NetworkEventArgs e)
    {
        // The list is null if the payload has another type, and it is published as-is.
        List<JingJiChallengeInfoData> jingjiChallengeInfolist = e.protoObj as List<JingJiChallengeInfoData>;
        LogicEvnetSystem.Publish(LogicEventName.EVE_JINGJI_CHALLENGEINFO_Result, LogicEventName.GROUP_UI, jingjiChallengeInfolist);
    }

    /// <summary>
    /// 返回服务器角色声望
    /// </summary>
    private static void NOTIFY_ARENAINTEGRALNUM_Result(NetworkEventArgs e)
    {
        // Skips the update until role data exists.
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        // Field 1, not field 0, holds the new arena integral; it is stored before the event so
        // listeners read the updated value.
        GameGlobal.Data.roleData.ArenaIntegral = Convert.ToInt32(e.fields[1]);
        LogicEvnetSystem.Publish(LogicEventName.EVE_NOTIFY_ARENAINTEGRALNUM, LogicEventName.GROUP_UI);
        //刷新声望
        PlayerInfo.RefreshCoin(6);
    }

    /// <summary>
    /// 请求排行榜数据
    /// </summary>
    /// <param name="data"></param>
    public static void RequestArenaRank(ArenaRequestItem data)
    {
        // Unlike the string senders, this one serializes the ArenaRequestItem object itself
        // through DataHelper.
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        //发太数据
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<ArenaRequestItem>(data, tcpClient.OutPacketPool, (ushort)CommandID.CMD_REQUEST_ARENARANKLIST));
    }

    /// <summary>
    /// 展示竞技场界面
    /// </summary>
    /// <param name="e"></param>
    private static void REQUEST_ARENARANKLIST_Result(NetworkEventArgs e)
    {
        // The reply has the same type as the request and is forwarded, null if the payload type
        // differs, to the rank view event.
        ArenaRequestItem info = e.protoObj as ArenaRequestItem;

        LogicEvnetSystem.Publish(LogicEventName.EVE_ShowArenaRank, LogicEventName.GROUP_UI, info);
    }

    /// <summary>
    /// 发送竞技场技能配置  传递skillID
    /// </summary>
    /// <param name="data"></param>
    public static void ARENA_REPLACESKILL(ArenaConfigurateSkill data)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        //发太数据
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<ArenaConfigurateSkill>(data, tcpClient.OutPacketPool, (ushort)CommandID.CMD_C2S_ARENA_REPLACESKILL));
    }

    //更换服务器技能
    private static void ARENA_REPLACESKILL_Result(NetworkEventArgs e)
    {
        ArenaConfigurateSkill info = e.protoObj as ArenaConfigurateSkill;
        int result = info.result;
        // Result 1 is success, 2 a wrong slot and 3 a skill not found; any other value shows the
        // unknown-error hint.
        switch (result)
        {

            case 1:
                foreach (SkillConfigurate temp in info.skillList)
                {
                    // Slot indexes from the server are 1-based, so index 1 writes arenaSkill[0]
                    // and index 3 writes arenaSkill[2]; the array is updated before the refresh
                    // event is published.
                    GameGlobal.Data.CurrentSession.roleData.arenaSkill[temp.index - 1] = temp.skillID;
                }
                HintMsgView.Hint(GameGlobal.GetLang("技能更换成功"));
                LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshArenaSkill, LogicEventName.GROUP_UI);
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("技能位置不正确"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("没有找到此技能"));
                break;
            default:

                HintMsgView.Hint(GameGlobal.GetLang("未知错误"));
                break;
        }
    }

    /// <summary>
    /// 请求竞技场信息
    /// </summary>
    public static void SpriteGetJingJiChangInfo()
    {
        // The body is roleData.RoleID as a string, whereas the colon-format senders use
        // CurrentSession.RoleID.
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        //发太数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, GameGlobal.Data.CurrentSession.roleData.RoleID.ToString(), (ushort)CommandID.CPP_JINGJI_GETJINGJICHANGINFO));
    }

    /// <summary>
    /// 同意进入敌对公会，可能在跟随玩家在敌对公会进入蛊殿的时候服务器需要敌对公会的请求
    /// </summary>
    /// <param name="e"></param>
    public static void EnterOtherBangHui(NetworkEventArgs e)
    {
        string[] btnNames = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        string btnTitle = GameGlobal.GetLang("是否要跟随队长进入敌对公会？");
        string strMessage = GameGlobal.GetLang("召唤跟随");
        // A callback value of 1 clears the follow state; 2 first requests the guild map follow and
        // then marks following as allowed; 3 and 5 do nothing.
        HintMsgView.ShowMessageBox2(strMessage, btnTitle, btnNames, delegate(int i)
        {
            switch (i)
            {
                case 1:
                    UpdateFollowState(FOLLOW_TYPE.NONEFOLLOWING);
                    break;
                case 2:
                    SpriteFollowGuildMap();
                    UpdateFollowState(FOLLOW_TYPE.ALLOWINGTOFOLLOW);
                    break;
                case 3:
                    break;
                case 5:
                    break;
            }
        }, 6, true, 1, 2);

    }

    /// <summary>
    /// 返回竟技场数据
    /// </summary>
    /// <param name="e"></param>
    public static void GetJingJiChangInfo(NetworkEventArgs e)
    {
        // Field 0 picks the behaviour: 1 sends the start-fight request and shows the instance UI
        // with the time, 2 publishes a countdown, and other states do nothing.
        int state = Convert.ToInt32(e.fields[0]);                            //进入状态=1开始=2倒计时
        // Field 1 is in milliseconds, and integer division truncates toward zero, so "5500" gives
        // 5 and "-1500" gives -1.
        int time = Convert.ToInt32((Convert.ToInt32(e.fields[1]) / 1000));       //进入时间或者倒计时时间
        time = Mathf.FloorToInt(time);

        switch (state)
        {
            case 1:
                SpriteJingjiStartFight();
                LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, true, time, false);
                break;
            case 2:
                LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenCountDown, LogicEventName.GROUP_UI, time);
                break;
        }
    }

    /// <summary>
    /// 返回军衔王城回城点
    /// </summary>
    public static void ARENA_GOTOSAFEMAP()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // Same role-ID body as SpriteGetJingJiChangInfo, sent under the safe-map command.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, GameGlobal.Data.CurrentSession.roleData.RoleID.ToString(), (ushort)CommandID.CPP_ARENA_GOTOSAFEMAP));
    }

    #region 获取物品
    /// <summary>
    /// 请求DB获取物品
    /// </summary>
    /// <param name="goodsInfo">物品flag+Dbid+货币类型(传-1)+动作类型</param>
    public static void SpriteGetGoodsByDbID(string goodsInfo)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // goodsInfo is sent verbatim, so the caller must build the field string the parameter
        // comment describes.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, goodsInfo, (ushort)CommandID.CPP_SPRITE_GET_GOODS_BYDBID));
    }
    #endregion

    /// <summary>
    /// 请求PET
    /// </summary>
    /// <param name="PetsInfo">Dbid</param>
    public static void ShowPetsByDbID(string PetsInfo)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // PetsInfo is sent verbatim as the request body.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, PetsInfo, (ushort)CommandID.CPP_SHOW_PETS_BYDBID));
    }

    //保持与登录服的连接
    public static void LoginKeepAlive()
    {
        // No PlayGame guard here, so the fixed body "1" goes out even before play starts.
        string cmd = "1";
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, cmd, (ushort)CommandID.CMD_KEEP_ALIVE));
    }

    #region 保存引导当前步骤
    public static void SaveGuideStepToServer(int guideId)
    {
        // Reaching guide step 146 clears GuideManager.checkGuidDone14512 if it is set; the step is
        // sent either way, with no PlayGame check.
        if (guideId == 146 && GuideManager.checkGuidDone14512 != 0)
        {
            GuideManager.checkGuidDone14512 = 0;
        }
        string protocol = string.Empty;
        // Role 1234 at step 146 sends "1234:146".
        protocol = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, guideId);
        //发太数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protocol, (ushort)CommandID.CPP_SPRITE_GUIDE_STEP));
    }

    #endregion

    /// <summary>
    /// 分享分享得元宝请求领取奖励
    /// </summary>
    public static void ShareDone()
    {
        // A ShareID of 0 means nothing is pending; after "roleID:ShareID" is sent the ID is reset,
        // so a second call sends nothing.
        if (GameGlobalData.ShareID != 0)
        {
            string protocol = string.Empty;
            protocol = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, GameGlobalData.ShareID);
            //发太数据
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protocol, (ushort)CommandID.CPP_TASK_COMPLETE));
            GameGlobalData.ShareID = 0;
        }
    }

    /// <summary>
    ///  取消当级分享自动弹出
    /// </summary>
    public static void CancelShareAutoPop()
    {
        string protocol = string.Empty;
        // The second field is fixed at 0, so role 1234 sends "1234:0".
        protocol = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, 0);
        //发太数据
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protocol, (ushort)CommandID.CPP_TASK_LEVEL_SHARE_AUTOSHOW));
    }

    /// <summary>
    /// 获取全服活动信息
    /// </summary>
    public static void GetServerActivityData(NetworkEventArgs e)
    {
        GlobalActivityData info = e.protoObj as GlobalActivityData;
        // A null payload, or one of another type, is ignored with no state change.
        if (info == null)
        {
            return;
        }
        #region 获取全服活动信息
        // isOpenView is reset to 0 on every update, and each payload field is copied onto the
        // ConfigOpenActivity table, which is fetched again for each access.
        DataTableManager.Get<ConfigOpenActivity>().isOpenView = 0;
        DataTableManager.Get<ConfigOpenActivity>().code = info.Code;
        DataTableManager.Get<ConfigOpenActivity>().Ranking = info.ranking;
        DataTableManager.Get<ConfigOpenActivity>().PaiHangVal = info.paiHangVal;
        DataTableManager.Get<ConfigOpenActivity>().firstValue = info.firstPaiHangVal;
        DataTableManager.Get<ConfigOpenActivity>().roleId = info.firstRoleId;
        DataTableManager.Get<ConfigOpenActivity>().startTime = info.startTime;
        DataTableManager.Get<ConfigOpenActivity>().endTime = info.endTime;
        DataTableManager.Get<ConfigOpenActivity>().surplusTime = info.surplusTime;
        DataTableManager.Get<ConfigOpenActivity>()._OpenServerAvatar = info._OpenServerAvatar;
        int dayID = info.dayId;//格式为：月份+天数（从1日开始算） 
        // currDay keeps the first dayID received, with 0 meaning none yet, and only the first
        // branch writes it. dayIndex is therefore relative to that day: with currDay 305, dayID
        // 304 gives -1, 305 gives 0 and 306 gives 1. Every branch publishes dayID.
        if (DataTableManager.Get<ConfigOpenActivity>().currDay == 0 ||
            DataTableManager.Get<ConfigOpenActivity>().currDay == dayID)        //当天
        {
            DataTableManager.Get<ConfigOpenActivity>().currDay = dayID;
            DataTableManager.Get<ConfigOpenActivity>().dayIndex = 0;
            LogicEvnetSystem.Publish(LogicEventType.EVE_GetAllActivityInfo, dayID);
        }
        else if (dayID < DataTableManager.Get<ConfigOpenActivity>().currDay)//之前日
        {
            DataTableManager.Get<ConfigOpenActivity>().dayIndex = -1;
            LogicEvnetSystem.Publish(LogicEventType.EVE_GetAllActivityInfo, dayID);
        }
        else                                                                        //之后日
        {
            DataTableManager.Get<ConfigOpenActivity>().dayIndex = 1;
            LogicEvnetSystem.Publish(LogicEventType.EVE_GetAllActivityInfo, dayID);
        }
        #endregion
    }

    #region 更新血量消息

    private static void onUpdateRoleData(NetworkEventArgs e)
    {

        // Without the player's own role data nothing is applied, not even updates for other roles.
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        SpriteLifeChangeData data = e.protoObj as SpriteLifeChangeData;
        if (data == null)
        {
            return;
        }
        // Runs after the null return above with the same non-null test, so it reports an error
        // only if that earlier guard is not reached.
        if (!GameGlobal.AssertException(null != data, StringUtil.substitute(GameGlobal.GetLang("命令解析错误: 命令: {0}"), e.CmdID)))
        {
            return;
        }

        int roleId = data.roleID;
        int maxLifeV = data.lifeV;
        int maxMagicV = data.magicV;
        int currentLifeV = data.currentLifeV;
        int currentMagicV = data.currentMagicV;

        // Maximum and current life and magic arrive together and are applied as one update.
        ServerUpdateRoleData(roleId, maxLifeV, maxMagicV, currentLifeV, currentMagicV);
    }

    /// <summary>
    /// 服务器更新主角的信息
    /// </summary>
    /// <param name="roleID"></param>
    /// <param name="maxLifeV"></param>
    /// <param name="maxMagicV"></param>
    /// <param name="currentLifeV"></param>
    /// <param name="currentMagicV"></param>
    private static void ServerUpdateRoleData(int roleID, int maxLifeV, int maxMagicV, int currentLifeV, int currentMagicV)
    {
        try
        {
            // For the player's own role, the stored LifeV is compared with the new value before it
            // is overwritten, so the gain can be shown.
            if (roleID == GameGlobal.Data.RoleID)
            {
                if (GameGlobal.Data.roleData == null) return;

                NKCharacterInfo playerSelf = WorldSystem.Instance.GetCharacterById(roleID);

                if (playerSelf != null)
                {
                    if (GameGlobal.Data.roleData.LifeV < currentLifeV)
                    {
                        // Stored 800 and new 1000 show "200" over the player; a decrease shows no
                        // text here.
                        int delta = currentLifeV - GameGlobal.Data.roleData.LifeV;
                        GlobalMethod.AddDemageText(playerSelf.GameObj, -1, delta.ToString(), true);
                    }
                }

                // roleData is updated even when no world object exists for the player.
                GameGlobal.Data.roleData.MaxLifeV = maxLifeV;
                GameGlobal.Data.roleData.MaxMagicV = maxMagicV;
                GameGlobal.Data.roleData.LifeV = currentLifeV;
                GameGlobal.Data.roleData.MagicV = currentMagicV;

                if (playerSelf != null)
                {
                    playerSelf.Hp = currentLifeV;
                    playerSelf.HpMAX = maxLifeV;
                    playerSelf.Energy = currentMagicV;
                    playerSelf.EnergyMAX = maxMagicV;
                    LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");
                    LogicEvnetSystem.Publish("SelfMpChanged", "RoleData");
                    // Returns only when the world object exists; if the player's own role has
                    // none, control falls through to the OtherRoles lookup.
                    return;
                }
            }
            // Only roles already in OtherRoles are updated, and unknown IDs are dropped; the
            // hurt-blood event fires when the new life exceeds the stored value, checked before
            // overwriting.
            if (GameGlobal.Data.OtherRoles.ContainsKey(roleID))
            {
                GameGlobal.Data.OtherRoles[roleID].MaxLifeV = maxLifeV;
                GameGlobal.Data.OtherRoles[roleID].MaxMagicV = maxMagicV;
                if (GameGlobal.Data.OtherRoles[roleID].LifeV < currentLifeV)
                {
                    LogicEvnetSystem.Publish(LogicEventType.Eve_ShowHurtOtherPlayerBlood, roleID, false);
                }
                GameGlobal.Data.OtherRoles[roleID].LifeV = currentLifeV;
                GameGlobal.Data.OtherRoles[roleID].MagicV = currentMagicV;
                LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, roleID);
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged, not rethrown, so fields assigned before the failure keep
            // their new values.
            NKDebugTool.LogException(ex);
        }
    }
    #endregion

    /// <summary>
    /// 清空上次状态，切换角色使用
    /// </summary>
    private static void ClearLastState()
    {
        // The chat box and top icon box instances may not exist and are checked first; the other
        // reset calls go through static members.
        if (null != MainUI_ChatBox.instance)
        {
            MainUI_ChatBox.instance.ClearChatBox();
        }

        MainUI_SideBox.ClearLastState();
        TaskManager.ClearLastTaskState();
        if (null != MainUI_TopIconBox.Instance)
        {
            MainUI_TopIconBox.Instance.ClearLastState();
        }

        MainUI_FacePlate.ClearLastState();
        MagicWeaponManager.DestroyInstance();
        MonsterResManager.DestroyInstance();
        NPCResManager.DestroyInstance();

        // The value is written to PlayerPrefs, so it persists on the device beyond this session.
        PlayerPrefs.SetInt("QuickCureGoodsID", 1000);

        LaBaStateManager.firstOpened = false;

        // Re-enables all input and movement control that the previous role's state may have
        // disabled.
        MainGame.currentMainGame.EnableAllControl = true;
        MainGame.currentMainGame.EnableMoveControl = true;

        // 清除宠物数据
        PetManager.Reset();
        // Turns off auto-find on the ShanHeTu config table, then resets team work state, as part
        // of the per-role reset.
        DataTableManager.Get<ConfigShanHeTu>().setShanhetuIsAutoFind(false);
        TeamWorkManager.Reset();
    }
}
