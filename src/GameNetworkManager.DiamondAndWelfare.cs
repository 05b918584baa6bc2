/*
 * Sends the player's diamond, welfare, recharge and gift requests to the game server, and applies
 * the server's replies and notifications to the client's role data and UI. Each send method builds
 * a request for the current role. Most requests go as a protobuf object through
 * DataHelper.ObjectToTCPOutPacket; a few go as a colon-separated text body through
 * TCPSendPacket.MakeTCPOutPacket, each tagged with a GAME_MSG code. Each handler takes a
 * NetworkEventArgs and reads either its protoObj, cast with "as", or its fields string array,
 * parsed with int, long or float Parse. Handlers then update GameGlobal.Data.roleData, publish
 * LogicEvnetSystem events, show hints or dialogs, or push and pop UISystem contexts. The static
 * fields at the end hold connection settings and state shared across the partial class, including
 * tcpClient, which most sends here use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using TeldeRia.Network.Core;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using UIFramework;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common;
using TeldeRia.Common.Enum;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// Sends a diamond prize claim for one goods item and day number. It has no PlayGame or
    /// null-role guard, so GameGlobal.Data.roleData must already be set, or reading RoleID throws.
    /// </summary>
    public void SendDiamondPrizeObtainReqData(long goodsUid, int dayNumId)
    {
        DiamondPrizeObtainReqData sprData = new DiamondPrizeObtainReqData();
        sprData.roleID = GameGlobal.Data.roleData.RoleID;
        sprData.goodsUid = goodsUid;
        sprData.dayNumId = dayNumId;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<DiamondPrizeObtainReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_DIAMOND_OBTAIN_REQUEST));
    }

    /// <summary>
    /// Outside the play state the destroy request is dropped, not queued, so calling this before
    /// entering the game has no effect.
    /// </summary>
    public static void SendDestroyItem(long goodsUid)
    {
        if (!GameGlobal.Data.PlayGame) return;

        DestoryItemReqData sprData = new DestoryItemReqData();
        sprData.roleID = GameGlobal.Data.roleData.RoleID;
        sprData.goodsUid = goodsUid;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<DestoryItemReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_DESTROY_ITEM_REQUEST));
    }

    /// <summary>
    /// Applies a day gift pack update in a fixed order: it shows the success dialog, stores the
    /// list on the role, refreshes the top icon and makes sure CokView is shown. A missing role, a
    /// reply of another type or a null list ends the handler early, with no UI change.
    /// </summary>
    private static void GetDayGiftPackData(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        UpDayGiftPackResponse resp = e.protoObj as UpDayGiftPackResponse;
        if (resp == null)
            return;
        int state = resp.State;
        List<DayGiftPackData> datas = resp.DayGiftPackDataList;
        // This return comes before the state check, so a null list also suppresses the success
        // dialog when State is 1.
        if (datas == null)
            return;

        // State 1 is the only case that shows the localized purchase-succeeded, reward-mailed
        // dialog; any other state still stores the data and refreshes the UI below.
        if (state == 1)
        {
            string[] btnTexts = new string[] { GameGlobal.GetLang("确定") };
            string content = GameGlobal.GetLang("购买成功，奖励已通过邮件发送！");
            string title = GameGlobal.GetLang("提示");

            // Button indexes 1 and 2 both play the same UI sound; the callback changes no data.
            HintMsgView.ShowMessageBox(title, content, btnTexts, delegate (int i)
            {
                switch (i)
                {
                    case 1:
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        break;
                    case 2:
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        break;
                }
            }, "default", false, 0, 0, true);
        }

        // The received list replaces the role's list outright rather than being merged into it.
        if (GameGlobal.Data.roleData != null)
            GameGlobal.Data.roleData.DayGiftPackDataList = datas;

        // The top icon is refreshed before the open check, so it updates even when CokView is
        // already showing.
        MainUI_TopIconBox.Instance.ShowCOKBtn();
        // A new CokContext is pushed only when CokView is not open, which avoids a second Push
        // while it is displayed.
        if (UISystem.IsUIOpen(UIType.CokView))
        {
            return;
        }
        else
        {
            CokContext context = new CokContext(0);
            UISystem.Push(context);
        }
    }
    /// <summary>
    /// fields[0] is parsed as an int offline time and fields[1] as a long offline experience. A
    /// missing field throws IndexOutOfRangeException, and non-numeric text throws FormatException.
    /// </summary>
    public static void OfflineExpnotifyCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        GameGlobal.Data.OffLineTime = int.Parse(e.fields[0]);
        GameGlobal.Data.OffLineExp = long.Parse(e.fields[1]);
    }

    /// <summary>
    /// 累计消费列表
    /// </summary>
    public void CMD_SendSprDiamondList()
    {
        // Asks for the accumulated-consumption list for the current role. DiamondListCallBackSpr
        // takes a DiamondConsumeListResData and forwards it to WelfareView.
        DiamondConsumeListReqData sprData = new DiamondConsumeListReqData();
        sprData.roleId = GameGlobal.Data.roleData.RoleID;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<DiamondConsumeListReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_DIAMOND_CONSUME_LIST_REQUEST));
    }

    public static void DiamondListCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // Hides the network waiting indicator before publishing. If protoObj is not a
        // DiamondConsumeListResData, the "as" cast yields null and null is published.
        HintMsgView.HideNetWaiting();
        DiamondConsumeListResData resData = e.protoObj as DiamondConsumeListResData;
        LogicEvnetSystem.Publish("DiamondData", "WelfareView", resData);
    }

    /// <summary>
    /// 领取累计消费奖励
    /// </summary>
    public void CMD_SendSprDiamondGetReward(int Id)
    {
        // The id identifies which accumulated-consumption reward entry to claim.
        DiamondConsumeGetRewardReqData sprData = new DiamondConsumeGetRewardReqData();
        sprData.roleId = GameGlobal.Data.roleData.RoleID;
        sprData.id = Id;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<DiamondConsumeGetRewardReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_DIAMOND_REWARD_REQUEST));
    }

    public static void GetDiamondConsumeCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        DiamondConsumeGetRewardResData resData = e.protoObj as DiamondConsumeGetRewardResData;
        // Result 0 publishes the reply under "DiamondRewardData" / "AccumulateConsume". Results -1
        // to -4 show localized hints for a configuration error, a reward already claimed, too
        // little accumulated consumption and a full bag. Any other code shows nothing.
        switch (resData.result)
        {
            case 0:
                LogicEvnetSystem.Publish("DiamondRewardData", "AccumulateConsume", resData);
                break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("配置错误"));
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("已领取奖励"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("累计消耗不足"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
                break;
        }
    }

    /// <summary>
    /// 活动主界面
    /// </summary>
    public void CMD_SendDiamondMainInfo()
    {
        DiamondConsumeMainInfoReqData sprData = new DiamondConsumeMainInfoReqData();
        sprData.roleId = GameGlobal.Data.roleData.RoleID;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<DiamondConsumeMainInfoReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_DIAMOND_MAIN_INFO_REQUEST));
    }

    public static void GetDiamondConsumeMainInfoCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // Publishes the main activity info under "DiamondMainInfoData" / "WelfareView"; a reply of
        // another type is published as null.
        DiamondConsumeMainInfoResData mainInfo = e.protoObj as DiamondConsumeMainInfoResData;
        LogicEvnetSystem.Publish("DiamondMainInfoData", "WelfareView", mainInfo);
    }

    /// <summary>
    /// fields[0] and fields[1] are parsed as two ints and passed to
    /// GameActivityTipsManager.OnChangeItemCountValue.
    /// </summary>
    public static void GetDiamondConsumeRedPointCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        int openSelect = int.Parse(e.fields[0]);
        int isSelectReward = int.Parse(e.fields[1]);
        GameActivityTipsManager.OnChangeItemCountValue(openSelect, isSelectReward);
    }

    /// <summary>
    /// Parses fields exactly as the consumption red-point handler above does, so both notifications
    /// drive the same OnChangeItemCountValue update.
    /// </summary>
    public static void GetDiamondRechargeRedPointCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        int openSelect = int.Parse(e.fields[0]);
        int isSelectReward = int.Parse(e.fields[1]);
        GameActivityTipsManager.OnChangeItemCountValue(openSelect, isSelectReward);
    }

    /// <summary>
    /// 日常充值
    /// </summary>
    public void CMD_SendSprDiamondRechargeMainInfo()
    {
        // Requests the daily recharge main info for the current role, the recharge counterpart of
        // CMD_SendDiamondMainInfo.
        DailyRechargeMainInfoReqData sprData = new DailyRechargeMainInfoReqData();
        sprData.roleId = GameGlobal.Data.roleData.RoleID;
        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<DailyRechargeMainInfoReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_DIAMOND_RECHARGE_MAIN_INFO_REQUEST));
    }

    public static void GetDiamondRechargeMainInfoCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        DailyRechargeMainInfoResData mainInfo = e.protoObj as DailyRechargeMainInfoResData;
        LogicEvnetSystem.Publish("DiamondRechargeMainInfoData", "WelfareView", mainInfo);
    }

    public void CMD_SendSprDiamondRecharge()
    {
        // Requests the daily recharge reward list, the recharge counterpart of
        // CMD_SendSprDiamondList.
        DailyRechargeListReqData sprData = new DailyRechargeListReqData();
        sprData.roleId = GameGlobal.Data.roleData.RoleID;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<DailyRechargeListReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_DIAMOND_RECHARGE_REQUEST));
    }

    public static void GetDiamondRechargeCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        DailyRechargeListResData resData = e.protoObj as DailyRechargeListResData;
        // Publishes with the key pair "DiamondRechargeData" / "WelfareView". The reward reply
        // below reuses "DiamondRechargeData" with "DailyRecharge" as its second key.
        LogicEvnetSystem.Publish("DiamondRechargeData", "WelfareView", resData);
    }

    public void CMD_SendSprRechargeGetReward(int Id)
    {
        // The id selects the daily recharge reward entry to claim.
        DailyRechargeGetRewardReqData sprData = new DailyRechargeGetRewardReqData();
        sprData.roleId = GameGlobal.Data.roleData.RoleID;
        sprData.id = Id;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<DailyRechargeGetRewardReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_DIAMOND_RECHARGE_GET_REWARD_REQUEST));
    }

    public static void GetDiamondRechargeGetRewardCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        DailyRechargeGetRewardResData resData = e.protoObj as DailyRechargeGetRewardResData;
        // Uses the same result codes and hint texts as the consumption reward reply. Result 0
        // publishes under "DiamondRechargeData" / "DailyRecharge", and unlisted codes show
        // nothing.
        switch (resData.result)
        {
            case 0:
                LogicEvnetSystem.Publish("DiamondRechargeData", "DailyRecharge", resData);
                break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("配置错误"));
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("已领取奖励"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("累计消耗不足"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
                break;
        }
    }

    /// <summary>
    /// Updates the head-on experience only for the current role and announces any gain in battle
    /// chat. Notifications for other role ids are ignored.
    /// </summary>
    public static void HeadonexpChangeNotifyCallBackSpr(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        if (!GameGlobal.Data.PlayGame) return;
        int roleId = int.Parse(e.fields[0]);
        long headExtValue = long.Parse(e.fields[1]);
        if (GameGlobal.Data.roleData.RoleID == roleId)
        {
            // The gain is the new total minus the stored value. For example, stored 100 and
            // received 150 posts a message for 50 and stores 150. Received 80 posts nothing but
            // still stores 80, so the stored value can go down.
            if (headExtValue - GameGlobal.Data.roleData.HeadOnExp > 0)
            {
                var msg = string.Format(GameGlobal.GetLang("您获得{0}迎头经验"), headExtValue - GameGlobal.Data.roleData.HeadOnExp);
                GameChatLogic.AddBattleChatMessage(msg);
            }
            GameGlobal.Data.roleData.HeadOnExp = headExtValue;

        }
    }

    /// <summary>
    /// Event arguments carrying both the task node and its task data for a newly added task.
    /// </summary>
    public class EventNewTaskArg : System.EventArgs
    {
        public TaskNode taskVO;
        public TaskData taskData;
    }

    /// <summary>
    /// 完成某个任务
    /// </summary>
    public class EventCompleteTaskArg : System.EventArgs
    {
        public TaskNode taskVO;
    }

    /// <summary>
    /// Requests the welfare package list. The list reply, the buy notify, and any caller needing
    /// fresh package data lead back here.
    /// </summary>
    public void SprWelfarePackgeList()
    {
        WelfarePackgeDataListReqData sprData = new WelfarePackgeDataListReqData();
        sprData.roleId = GameGlobal.Data.roleData.RoleID;
        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<WelfarePackgeDataListReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_WELFARE_PACKGE_REQUEST));
    }

    public static void GetWelfarePackageList(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // A reply of another type returns before anything is stored, so GameGlobal.netMsg keeps
        // its previous value.
        WelfarePackgeDataListResData dataList = e.protoObj as WelfarePackgeDataListResData;
        if (dataList == null) return;

        // The reply is stored in the shared GameGlobal.netMsg, replacing whatever it held before.
        GameGlobal.netMsg = dataList;
        // An open DiscountPackView gets the data directly; the event below also reaches other
        // subscribers whether or not the view exists.
        if(DiscountPackView.instance != null)
        {
            DiscountPackView.instance.SetPageInfo(dataList);
        }
        LogicEvnetSystem.Publish(LogicEventType.EVE_WelfarePackData, dataList);
    }

    public void SprBuyWelfarePackgeData(int Id)
    {
        // Sends a purchase request for the welfare package with the given id.
        WelfarePackgeDataBuyReqData sprData = new WelfarePackgeDataBuyReqData();
        sprData.roleId = GameGlobal.Data.roleData.RoleID;
        sprData.id = Id;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<WelfarePackgeDataBuyReqData>(sprData, tcpClient.OutPacketPool, (int)GAME_MSG.RELEVANT_SERVERS_WELFARE_PACKGE_BUY_REQUEST));
    }

    public static void GetWelfarePackageBuy(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        WelfarePackgeDataBuyResData backResult = e.protoObj as WelfarePackgeDataBuyResData;
        // Only result 0 marks the package as bought through DiscountPack.instance.BuyPack; other
        // results are not acted on here.
        if(backResult.result == 0)
        {
            DiscountPack.instance.BuyPack(backResult.id);
        }
    }

    /// <summary>
    /// Shows the purchase-succeeded, reward-mailed dialog and then asks again for the package list,
    /// so the list reply refreshes the discount pack view afterwards.
    /// </summary>
    public static void GetWelfarePackageBuyNotify(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        WelfarePackgeDataBuyNotifyData NotifyData = e.protoObj as WelfarePackgeDataBuyNotifyData;
        string[] btnTexts = new string[] { GameGlobal.GetLang("确定") };
        string content = GameGlobal.GetLang("购买成功，奖励已通过邮件发送！");
        string title = GameGlobal.GetLang("提示");

        HintMsgView.ShowMessageBox(title, content, btnTexts, delegate (int i)
        {
            switch (i)
            {
                case 1:
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    break;
                case 2:
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    break;
            }
        }, "default", false, 0, 0, true);

        // Goes through the singleton instance because SprWelfarePackgeList is an instance method
        // and this handler is static.
        Singleton<GameNetworkManager>.Instance.SprWelfarePackgeList();
    }

    /// <summary>
    /// Applies a run speed-up change. fields[0] is a role id, fields[1] a state, where 1 means on,
    /// and fields[2] the new move speed. The change goes either to the player's own role and effect
    /// or to another visible role.
    /// </summary>
    public static void RUNNING_SPEEDUP_CHANGE(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        int roleID = int.Parse(e.fields[0]);
        int state = int.Parse(e.fields[1]);
        float movSpeed = float.Parse(e.fields[2]);

        // Matches against WorldSystem.Instance.PlayerSelfId rather than the role id stored in
        // roleData.
        if (roleID == WorldSystem.Instance.PlayerSelfId)
        {
            GameGlobal.Data.roleData.SpeedUpRunning = state;
            GameGlobal.Data.roleData.roleProp.MoverSpeed = movSpeed;
            // The role data is updated even when the player object is not loaded; the agent speed
            // and the effect change only once the object exists.
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
            {
                WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>().UpdateSpeed(movSpeed);
                int effectRole = 15047;
                // The effect child is looked up under the name "effectObj_" followed by the effect
                // id. A child that is found is switched on or off with the state. Only when no
                // child is found and the state is 1 is AddEffectToRole called, so turning the
                // speed-up off never creates one.
                GameObject gotEffect = GameUtility.FindGameObjectByName(WorldSystem.Instance.PlayerSelf.GameObj, "effectObj_" + effectRole.ToString());
                if (gotEffect != null)
                {
                    if (state == 1)
                    {
                        gotEffect.SetActive(true);
                    }
                    else
                    {
                        gotEffect.SetActive(false);
                    }

                }
                else
                {
                    if (state == 1)
                    {
                        GameGlobal.AddEffectToRole(WorldSystem.Instance.PlayerSelf.GameObj, effectRole, -1, false);
                    }
                }
               
            }
        }
        else
        {
            // Other roles are updated only if WorldSystem knows them; an unknown id is ignored,
            // and no effect is toggled for other roles.
            RoleInfo otherInfo = WorldSystem.Instance.GetRoleInfo(roleID);
            if (otherInfo != null)
            {
                otherInfo.RoleData.SpeedUpRunning = state;
                otherInfo.RoleData.roleProp.MoverSpeed = movSpeed;
                if (otherInfo.GameObj != null)
                {
                    otherInfo.GameObj.GetComponent<Agent>().UpdateSpeed(movSpeed);
                }
            }
        }
    }

    public static void ReFreshBattkeState(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // The battle state is stored only when the reply is for the player's own role. The refresh
        // event and the world boss check below run for every reply.
        BattleStateData data = e.protoObj as BattleStateData;
        if (GameGlobal.Data.roleData != null)
        {
            if (data.RoleID == GameGlobal.Data.RoleID)
            {
                GameGlobal.Data.roleData.BattleState = data.BattleState;
            }
        }
        LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshBattleState);
        SceneUIClasses curSceneUIClass = GameGlobal.GetMapSceneUIClass(-1);
        // In a WorldBossMini scene, a battle state of 1 triggers RequestRobotChangeCMD with the
        // arguments 0 and 2.
        if (curSceneUIClass == SceneUIClasses.WorldBossMini)
        {
            if (GameGlobal.Data.roleData.BattleState == 1)
            {
                RequestRobotChangeCMD(0, 2);
            }
        }
    }

    /// <summary>
    /// Requests a monster transfer for the given monster role id; it is skipped outside play or
    /// before role data exists.
    /// </summary>
    public static void SendMonsterTrans(int MonsterID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        ReqMonsterTransData req = new ReqMonsterTransData();
        req.RoleID = GameGlobal.Data.RoleID;
        req.MonsterRoleID = MonsterID;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<ReqMonsterTransData>(req, tcpClient.OutPacketPool, (int)GAME_MSG.MSG_MONSTER_TRANS));
    }

    public static void RefreshWBGiftState(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        if (GameGlobal.Data.roleData != null)
        {
            // fields[0] is parsed into IsGetWorldBossMiniAwards, and the top icons are refreshed
            // only if their box exists.
            GameGlobal.Data.roleData.IsGetWorldBossMiniAwards = int.Parse(e.fields[0]);
            if (MainUI_TopIconBox.Instance != null)
            {
                MainUI_TopIconBox.Instance.RefreshTopIconByTaskList();
            }
        }
    }
    public static void WBGiftGetState(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        if (int.Parse(e.fields[0]) == 0)
        {
        }
        else if (int.Parse(e.fields[0]) == -1)
        {
        }
    }

    /// <summary>
    /// Claims the world boss mini awards with a plain-text packet whose body is only the role id,
    /// for example "1001".
    /// </summary>
    public static void GetWorldBossGift()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        string strValue = string.Empty;
        strValue = string.Format("{0}", GameGlobal.Data.roleData.RoleID);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strValue, (int)GAME_MSG.MSG_TAKEWORLDBOOSSMINIAWARDS));
    }

    public static void RequestMonsterTrans(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        RefMonsterTransData data = e.protoObj as RefMonsterTransData;

        switch (data.Ret)
        {
            case 0:
                {
                    break;
                }
            case -1:
                {
                    break;
                }
            case -2:
                {
                    break;
                }
            case -3:
                {
                    break;
                }
            case -4:
                {
                    break;
                }
        }
    }


    /// <summary>
    /// Applies a luck pack update and shows or hides the luck pack view to match whether the reply
    /// carries a pack.
    /// </summary>
    public static void GetLuckPackData(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LuckPackDataResponse resp = e.protoObj as LuckPackDataResponse;
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        // The reply is stored before the null check, so a reply of another type clears
        // LuckPackData to null and then returns.
        GameGlobal.Data.roleData.LuckPackData = resp;
        if (resp == null)
            return;

        int state = resp.State;
        LuckPackData data = resp.LuckPack;

        if (state == 1)
        {
            string[] btnTexts = new string[] { GameGlobal.GetLang("确定") };
            string content = GameGlobal.GetLang("购买成功，奖励已通过邮件发送！");
            string title = GameGlobal.GetLang("提示");

            HintMsgView.ShowMessageBox(title, content, btnTexts, delegate (int i)
            {
                switch (i)
                {
                    case 1:
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        break;
                    case 2:
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        break;
                }
            }, "default", false, 0, 0, true);
        }

        if (data != null)
        {
            // During login or role selection the view is popped instead of pushed and only the
            // button is refreshed, so the pack view never opens over those screens.
            if (UISystem.IsUIOpen(UIType.Login) || UISystem.IsUIOpen(UIType.RoleSelector))
            {
                UISystem.Pop(UIType.LuckPackView);
                MainUI_TopIconBox.Instance.ShowLuckPackBtn();
                return;
            }

            LuckPackContext context = new LuckPackContext(-1);
            UISystem.Push(context);
        }
        else
        {
            // A reply without a pack closes the view, and the button is then refreshed below.
            UISystem.Pop(UIType.LuckPackView);
        }
        MainUI_TopIconBox.Instance.ShowLuckPackBtn();
    }

    /// <summary>
    /// Sends a start request for a monster's skill as ReqStartMonSkill under
    /// MSG_MONSTERGROUP_RELIVE_TIMER; it is guarded by PlayGame and roleData.
    /// </summary>
    public static void SendStartMonSkill(int MonsterID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        ReqStartMonSkill req = new ReqStartMonSkill();
        req.RoleID = GameGlobal.Data.RoleID;
        req.MonsterRoleID = MonsterID;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<ReqStartMonSkill>(req, tcpClient.OutPacketPool, (int)GAME_MSG.MSG_MONSTERGROUP_RELIVE_TIMER));
    }
    public static void FollowToFuBen(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // fields[0] is parsed as the dungeon map id and passed to
        // ChangeMapMgr.Share.ChangeMapToFuben.
        int mapID = int.Parse(e.fields[0]);
        ChangeMapMgr.Share.ChangeMapToFuben(mapID);
    }

    public static void Request_FollowToFuBen()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strValue = string.Empty; ;

        // The packet body is the empty string; the message code alone carries the request.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strValue, (int)GAME_MSG.MSG_FOLLOW_FUBEN_HP_WARN));
    }
    public static void Request_SetAutoPickUp(String settingValue)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        string strValue = string.Empty;
        // The body is "roleId:setting"; for example, role 1001 with setting "1" sends "1001:1".
        strValue = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, settingValue);

        // This send and the one in Request_REPULSE_MASTERPUSH go through
        // GameSystem.Instance.NetworkManager.TcpClient() rather than the static tcpClient used by
        // the other sends here.
        GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, strValue, (int)GAME_MSG.MSG_CHANGE_AUTOPICKUPEQUIP));
    }

    public static void Request_REPULSE_MASTERPUSH()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        string strValue = string.Empty;
        strValue = string.Format("{0}", GameGlobal.Data.roleData.RoleID);

        GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, strValue, (int)GAME_MSG.MSG_REPULSE_MASTERPUSH));
    }
    /// <summary>
    /// Guarded only by roleData and not by PlayGame, unlike most sends here.
    /// </summary>
    public static void SendFinishChannelcom()
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        ReqFinishChannelCom req = new ReqFinishChannelCom();
        req.RoleID = GameGlobal.Data.RoleID;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<ReqFinishChannelCom>(req, tcpClient.OutPacketPool, (int)GAME_MSG.MSG_GROUP_FINISH));
    }
    /// <summary>
    /// Has no guards at all, so GameGlobal.Data must be available when it is called.
    /// </summary>
    public static void SendTiggerChannelcom(int id)
    {
        ReqTigChannelCom req = new ReqTigChannelCom();
        req.RoleID = GameGlobal.Data.RoleID;
        req.ComID = id;

        tcpClient.SendData(TeldeRia.Network.Tool.DataHelper.ObjectToTCPOutPacket<ReqTigChannelCom>(req, tcpClient.OutPacketPool, (int)GAME_MSG.MSG_TIGGERGROUP));
    }

    public static void RefreshUserComment(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        UserCommentData data = e.protoObj as UserCommentData;
        // State 0 turns customer service on and 1 turns it off. Any other state leaves the flag
        // unchanged, but the event is still published.
        if (data.State == 0)
        {
            GameGlobal.Data.IsCustomerService = true;
        }
        else if (data.State == 1)
        {
            GameGlobal.Data.IsCustomerService = false;
        }

        LogicEvnetSystem.Publish(LogicEventType.EVE_CustomerService, null);
    }

    static int LANVAREX_propButton2 = -1;
    public static int ServerId = 0;
    public static string ServerName = string.Empty;

    public static string GameId = "GAME-ID-PLACEHOLDER";
    public static string AndroidChannelID = "6000";
    public static string IOSChannelID = "2";
    public static string OfficialAndroidChannelID = "1";

    public static string ip = "203.0.113.10";

    public static int port1 = 5000;
    public static int port2 = 5001;

    public static string m_NoticeIP = "https://notice-server.example";

    /// <summary>
    /// The shared game server connection used by most sends in this file. It starts as null, so
    /// sending before it is assigned throws a NullReferenceException.
    /// </summary>
    public static TCPNetworkManager tcpClient = null;

    public static TCPNetworkManager sdkPayTcpClient = null;

    public static long InitRoleDataTime = 0;

    public static int JDCardGetNum = 0;

    public static string sdkServerIP = "sdk.example";

    public static string sdkPayServerIP = "203.0.113.11";

    public static int sdkServerPort = 28088;

    public static string publicKey = "<RSAKeyValue><Modulus>uw+cyrpgWfFnXHQBhCVNQGs82Ma9crRPUPR0NWluTtjIobHnM1We72HAwe2eCgYJabg9Fabdh+fHvGVwGmuIeV3/Ws9Qj6YEemy9DgsgsyvJk4AGxO7dTW0HAJEyykq5TTUKu7gYInDnxa+dmwbOv3AIz183ur0VHVmQenrbtHOPXnNnvIKwm5pAq+glzGZxsizYzUj2EdXYLwFapjwCgzb4fbQkwVIFf0gqRkGOpcSeGUQcznCb6govckpTJKDWEIFvMXa36D5o1ELoKeiPCSieIk5vP0bGJ4DwZJOO88etIw6HLTHYMlhJbZmIzgpCPj5E+E6+OaSMbJ250QcQ8Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

    static string strReqScanJson = string.Empty;

    static TeldeRia.Network.EventSystem.NetworkEventArgs NotifyOpentransNetworkEventArgs = null;

    static bool yunVaIsLogin = false;

    public static List<long> PingTimeIDList = new List<long>();
    public static List<long> DealyPingTimeIDList = new List<long>();

    public static bool WaitGameSocketFailedIng = false;

    /// <summary>
    /// Number of reconnect attempts, kept as static state shared across the partial class.
    /// </summary>
    public static int reconnectTimes = 0;

    public static bool ActiveDisconnect = false;

    public static bool bRoleInGame = false;

    public static int connectionState = 0;

    public static int stateMaster = 0;

    public static PelrovoResManager pelrovoMgr = null;

    static List<string> lstCompare = new List<string>();

    /// <summary>
    /// Event arguments carrying only a monster id.
    /// </summary>
    public class YinYangShengNvTimerArgs : EventArgs
    {
        public int monsterId;
    }
}
