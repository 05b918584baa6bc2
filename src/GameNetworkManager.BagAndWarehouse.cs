/*
 * Sends the client's requests for bag, warehouse, mount, solo-award medal, card and a few role
 * actions, and handles the server replies that come back for them. Most senders first check
 * GameGlobal.Data.PlayGame. They then either join fields with colons into a text payload for
 * TCPSendPacket.MakeTCPOutPacket, or serialize a data object with DataHelper.ObjectToTCPOutPacket,
 * usually with the role ID first. Reply handlers read e.fields as strings or e.protoObj as an
 * object, write the result into GameGlobal.Data and its roleData, and publish LogicEvnetSystem
 * events so UI pages refresh. Several senders show a network-waiting indicator that the matching
 * handler clears with HideNetWaiting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using System.Net.Sockets;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network;
using TeldeRia.Network.Tool;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common;
using TeldeRia.Util;
using TeldeRia.Common.Manager;
using ICSharpCode.SharpZipLib.Tar;
using TeldeRia.Client.Kernel;
using TeldeRiaServer.Tools;

/// <summary>
/// 网络管理
/// </summary>
public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// 发送打开一条龙队长勋章
    /// </summary>
    /// <param name="itemDBID">物品DBID</param>
    public static void SendLeaderOpenSoloAwardPack(Int64 itemDBID)
    {
        RoleData roleData = GameGlobal.Data.roleData;
        // Outside an active game the request is dropped silently; nothing is queued or retried.
        if (!GameGlobal.Data.PlayGame)
            return;
        string spriteData = string.Empty;
        // The payload is "roleID:itemDBID"; role 1001 with item 5000 gives "1001:5000".
        spriteData = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, itemDBID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.NPC_LEADERSOLOOPENSOLOAWARDPACK_CMD));
    }

    /// <summary>
    /// 使用一条龙隊長徽章獎勵返回
    /// </summary>
    /// <param name="e"></param>
    public static void LeaderOpenSoloAwardPackCallBack(NetworkEventArgs e)
    {
        // Field 0 is the result code; zero or above counts as success. Convert.ToInt32 throws if
        // the field is not numeric.
        int retCode = Convert.ToInt32(e.fields[0]);
        if (retCode >= 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("使用一条龙队长徽章成功"));
            SoloAwardOpenData soloAwardOpenData = new SoloAwardOpenData();
            // Fields 2 to 7 fill the open record in order; field 1 is not read here.
            soloAwardOpenData.DbID = Convert.ToInt32(e.fields[2]);
            soloAwardOpenData.RoleId = Convert.ToInt32(e.fields[3]);
            soloAwardOpenData.ItemId = Convert.ToInt32(e.fields[4]);
            soloAwardOpenData.ItemCategory = Convert.ToInt32(e.fields[5]);
            soloAwardOpenData.OpenNum = Convert.ToInt32(e.fields[6]);
            soloAwardOpenData.OpenDay = Convert.ToInt32(e.fields[7]);

            // The parsed record goes to GameGlobal, which keeps the open-count list used
            // elsewhere.
            GameGlobal.UpdateSoloAwardOpenDataList(soloAwardOpenData);
        }
        else
        {
            // Negative codes are turned into a hint text by ShowSoloAwardErrorHint.
            ShowSoloAwardErrorHint(retCode);
        }
    }

    /// <summary>
    /// 队长徽章回礼
    /// </summary>
    /// <param name="targetID">目标角色ID</param>
    /// <param name="itemID">物品ID</param>
    /// <param name="DBUID">物品DBUID</param>
    /// <param name="itemDBID">物品DBID</param>
    /// <param name="targetRoleName">目标角色名</param>
    public static void ShowGiftBackCallBack(int targetID, int itemID, int DBUID, long itemDBID, string targetRoleName)
    {
        // Cancel comes first and OK second in the button array; the callback compares the clicked
        // index against the MessageConfirm values.
        string[] btns = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("来而不往非礼也，是否给对方发送感谢信呢？"), btns, (int i) =>
        {
            if (i == (int)MessageConfirm.Cancle)
            {
            }
            else if (i == (int)MessageConfirm.OK)
            {
                // A gift goes straight out only to a friend; otherwise the player is first offered
                // to add the target as a friend.
                if (PlayerInfo.GetIsMyGoodFriend(targetID))
                {
                    // The item is recorded in HasGotSoloReward before the request is sent, so the
                    // local record does not depend on the server reply.
                    GameGlobal.HasGotSoloReward.Add(itemDBID);
                    SendSoloGiftBackCallBack(targetID, itemID, DBUID, itemDBID);
                }
                else
                {
                    string namedHint = GameGlobal.GetLang("只能向好友送礼物，是否立即添加") + targetRoleName + GameGlobal.GetLang("为好友");
                    // Only an OK result in this second dialog marks the item and sends the gift;
                    // any other result closes without doing either.
                    HintMsgView.ShowMakeFriendConfirm(targetID, targetRoleName, namedHint, GameGlobal.GetLang("提示"), (int j) =>
                    {
                        if (j == (int)MessageConfirm.OK)
                        {
                            GameGlobal.HasGotSoloReward.Add(itemDBID);
                            SendSoloGiftBackCallBack(targetID, itemID, DBUID, itemDBID);
                        }
                    });
                }
            }
        });
    }

    /// <summary>
    /// 发送回礼返回
    /// </summary>
    /// <param name="e"></param>
    private static void SendSoloLeaderGiftBackCallBack(NetworkEventArgs e)
    {
        // Uses the same result convention as the other solo-award replies: zero or above is
        // success, negatives go to the shared error hint.
        int retCode = Convert.ToInt32(e.fields[0]);
        if (retCode >= 0)  //>=0 成功
        {
            HintMsgView.Hint(GameGlobal.GetLang("发送回礼成功"));
        }
        else
        {
            ShowSoloAwardErrorHint(retCode);
        }
    }
    /// <summary>
    ///发送一条龙队長徽章道具返回
    /// </summary>
    /// <param name="e"></param>
    private static void SendSoloLeaderGiftCallBack(NetworkEventArgs e)
    {
        // Success adds the gifted medal to the local solo-award list; failure only shows the error
        // hint.
        int retCode = Convert.ToInt32(e.fields[0]);
        if (retCode >= 0)  //>=0 成功
        {
            HintMsgView.Hint(GameGlobal.GetLang("发送成功"));

            SoloAwardData soloAwardData = new SoloAwardData();
            // Field 3 is a record split on '|'. Parts 1, 2, 4, 5, 6, 7 and 8 are read, so it needs
            // at least nine parts. "x|10|20|y|3|4|5|100|200" gives ItemId 10, ItemDbId 20, DbID 3,
            // FromRoleId 4, ToRoleId 5, StartTick 100 and EndTick 200.
            string giveSoloAwardInfo = e.fields[3];
            string[] answerArr = giveSoloAwardInfo.Split('|');
            int itemId = int.Parse(answerArr[1]);
            Int64 itemDbId = long.Parse(answerArr[2]);
            int dbId = int.Parse(answerArr[4]);
            int fromRoleId = int.Parse(answerArr[5]);
            int toRoleId = int.Parse(answerArr[6]);
            Int64 startTickTicks = long.Parse(answerArr[7]);
            Int64 endTickTicks = long.Parse(answerArr[8]);

            soloAwardData.ItemId = itemId;
            soloAwardData.ItemDbId = itemDbId;
            soloAwardData.DbID = dbId;
            soloAwardData.EndTick = endTickTicks;
            soloAwardData.StartTick = startTickTicks;
            soloAwardData.FromRoleId = fromRoleId;
            soloAwardData.ToRoleId = toRoleId;

            // The new entry is handed to GameGlobal, which owns the solo-award list.
            GameGlobal.AddSoloAwardToSoloAwardList(soloAwardData);
        }
        else
        {
            ShowSoloAwardErrorHint(retCode);
        }
    }


    /// <summary>
    /// 错误提示
    /// </summary>
    /// <param name="ret"></param>
    private static void ShowSoloAwardErrorHint(int ret)
    {
        // Codes outside -1500 to -1506 leave hint_msg unset, and Hint is still called with
        // whatever GetLang returns for it.
        string hint_msg = string.Empty;
        if (ret == -1500)  //-1500:队长不在线
        {
            hint_msg = "队长不在线";
        }
        else if (ret == -1501)  //-1501:物品不存在
        {
            hint_msg = "物品不存在";
        }
        else if (ret == -1502)  //-1502:30天内给队长赠送超过多少次
        {
            hint_msg = "30天内给队长赠送超过多少次";
        }
        else if (ret == -1503)  //-1503:30天都多个不同队长赠送超过多少个
        {
            hint_msg = "30天内给队长赠送超过多少次";
        }
        else if (ret == -1504)  //-1504:物品uid重复生成
        {
            hint_msg = "物品uid重复生成";
        }
        else if (ret == -1505)  //-1505:已领过
        {
            hint_msg = "已领过";
        }
        else if (ret == -1506)  //-1506:打开一条龙队长勋章超过最大值
        {
            hint_msg = "打开一条龙队长勋章超过最大值";
        }

        // The selected text is looked up through GetLang before it is shown.
        HintMsgView.Hint(GameGlobal.GetLang(hint_msg));
    }

    /// <summary>
    /// 拆分物品
    /// </summary>
    /// <param name="id">物品DBID</param>
    /// <param name="site">位置</param>
    /// <param name="goodsID">物品ID</param>
    /// <param name="newNum">新数量</param>
    public static void SpriteSplitGoods(Int64 id, int site, int goodsID, int newNum)
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        string spriteData = string.Empty;
        // The fields are role, DBID, site, goods ID and new count. For example,
        // "1001:5000:0:2001:3" asks for a stack of 3 at site 0.
        spriteData = string.Format("{0}:{1}:{2}:{3}:{4}", GameGlobal.Data.CurrentSession.RoleID, id, site, goodsID, newNum);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.SPLITGOODS_CMD));
    }

    /// <summary>
    /// 获取财富BOSS队伍名
    /// </summary>
    /// <param name="mapId"></param>
    /// <param name="monsterId"></param>
    public static void SpriteCaiFuBossTeamName(int mapId, int monsterId)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        long currTick = DateTime.Now.Ticks;
        {
            string spriteData = string.Empty;
            // The role ID here comes from roleData, not from CurrentSession as in most other
            // senders.
            spriteData = string.Format("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, mapId, monsterId);
            GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.GETCAIFUBOSSTEAMNAME_CMD));
        }
    }
    /// <summary>
    ///角色突破
    /// </summary>
    /// <param name="type"></param>
    public static void SpriteRoleBreak(int type)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        long currTick = DateTime.Now.Ticks;
        {
            string spriteData = string.Empty;
            // The payload is "roleID:type"; the type value is passed through unchanged.
            spriteData = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, type);
            GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.ROLEBREAK_CMD));
        }
    }

    /// <summary>
    ///发送PK模式设置
    /// </summary>
    /// <param name="team"></param>
    /// <param name="faction"></param>
    /// <param name="green"></param>
    /// <param name="level"></param>
    public static void SpritePkModeChange(int team, int faction, int green, int level)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        long currTick = DateTime.Now.Ticks;
        {
            string spriteData = string.Empty;
            // The four PK flags follow the role ID in the order team, faction, green, level.
            spriteData = string.Format("{0}:{1}:{2}:{3}:{4}", GameGlobal.Data.roleData.RoleID, team, faction, green, level);
            GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.ROLESETUSEPKMODE_CMD));
        }
    }


    /// <summary>
    /// 整理背包
    /// </summary>
    public static void SpriteResetBag()
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        string spriteData = string.Empty;
        // Sorting the bag needs only the role ID; the sorted list arrives later in
        // ResetBagCallBack.
        spriteData = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.ORDERBAG));
    }

    /// <summary>
    /// 整理背包返回
    /// </summary>
    /// <param name="e"></param>
    private static void ResetBagCallBack(NetworkEventArgs e)
    {
        // If protoObj is missing or not a List<GoodsData>, the as-cast yields null and nothing
        // changes.
        List<GoodsData> resetBagList = e.protoObj as List<GoodsData>;
        if (resetBagList != null)
        {
            // The whole bag list reference is replaced rather than merged, so any code holding the
            // old list keeps stale data.
            GameGlobal.Data.roleData.GoodsDataList = resetBagList;
            // Three events refresh the bag group, the book-box page and the main UI back-state
            // after the swap.
            LogicEvnetSystem.Publish(LogicEventType.EVE_ResetBagGROUP_UI, false);
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshBookBoxPage, LogicEventName.GROUP_UI, false);
            LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");
        }
    }
    /// <summary>
    /// 装备投放提示
    /// </summary>
    /// <param name="e"></param>
    private static void NOTIFYEQUIPSTRONG(NetworkEventArgs e)
    {
        LogSystem.Info("CMD -> NOTIFYEQUIPSTRONG");
        // Three or four fields are accepted, but only the first three are read. A failed count
        // check returns before any state changes.
        if (!GameGlobal.AssertException(e.fields.Length == 3 || e.fields.Length == 4, StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;
        int roleID = Convert.ToInt32(e.fields[0]);

        Int64 goodsDBID = Convert.ToInt64(e.fields[1]);

        int nStrong = Convert.ToInt32(e.fields[2]);

        // An item that is not found in the bag keeps no strength value, but the lobby event is
        // still published.
        GoodsData goodsData = GameGlobal.GetGoodsDataByDbID(goodsDBID);
        if (goodsData != null)
        {
            goodsData.Strong = nStrong;
        }
        LogicEvnetSystem.Publish(LogicEventType.NotifyEquipStrongGROUP_LOBBY, null);
    }
    /// <summary>
    /// 用元宝扩展背包
    /// </summary>
    public static void SpriteExtBagNumByYuanBao(double addGridNum, int type, int maxUseZuanShi)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string spriteData = string.Empty;
        // addGridNum is a double, so its default string form goes into the payload.
        spriteData = StringUtil.substitute("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, addGridNum, type, maxUseZuanShi);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.SPRITE_EXTBAGNUMBYYUANBAO));
    }
    //扩展背包返回
    private static void EXTBAGNUMBYYUANBAO_Result(NetworkEventArgs e)
    {
        // The waiting indicator is cleared only after the field count checks out.
        if (!GameGlobal.AssertException(e.fields.Length == 3, StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;
        HintMsgView.HideNetWaiting();

        int nRoleID = Convert.ToInt32(e.fields[0]);
        int nBagNum = Convert.ToInt32(e.fields[1]);
        int nErrorCode = Convert.ToInt32(e.fields[2]);
        // A negative error code returns without a hint and without touching the bag size.
        if (nErrorCode < 0)
        {
            return;
        }
        // The update applies only when the reply is for the local role.
        if (nRoleID == GameGlobal.Data.roleData.RoleID)
        {
            GameGlobal.Data.roleData.BagNum = nBagNum;
            // OpenGridTime is reset to 0 together with the new bag size.
            GameGlobal.Data.roleData.OpenGridTime = 0;
            LogicEvnetSystem.Publish(LogicEventType.EVE_UnlockBagGROUP_UI, null);
            LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");
        }
    }

    //移除物品返回
    private static void MoveGoodsCallBack(NetworkEventArgs e)
    {
        // The waiting indicator is cleared before validation, so it goes away even when the reply
        // is rejected.
        HintMsgView.HideNetWaiting();

        if (!GameGlobal.AssertException(e.fields.Length == 2, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;

        int roleID = Convert.ToInt32(e.fields[0]);

        Int64 goodsDBID = Convert.ToInt64(e.fields[1]);

        // The item is found by DBID; if no match exists the reply changes nothing.
        GoodsData goodsData = GameGlobal.GetGoodsDataByDbID(goodsDBID);

        if (goodsData != null)
        {
            // The item is removed first and then published. Listeners receive a GoodsData that is
            // already out of the bag.
            GameGlobal.RemoveGoodsData(goodsData);
            LogicEvnetSystem.Publish(LogicEventType.EVE_MoveGoodsGROUP_UI, goodsData);
            LogicEvnetSystem.Publish("GoodsDataChanged", "GoodsData", goodsData.GoodsID);
            LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");
            GlobalMethod.CheckRoleInfoRedPoint();

            // Task items also refresh the side-box task list, since removing one can change task
            // progress.
            var goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);

            //该物品是任务物品
            if (goodsNode != null && GlobalMethod.JuageTaskGoods(goodsNode, true))
            {
                //检测主界面，需要更新一下
                if (null != MainUI_SideBox.shared)
                {
                    MainUI_SideBox.shared.RefreshTask();
                }
            }
        }
    }

    //使用宝图
    /// <summary>
    /// useNum  每次使用的數量
    /// </summary>
    /// <param name="id"></param>
    /// <param name="usenum"></param>
    public static void SpriteUseTreasureMap(int id, int usenum = 1)
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        //先找出可用物品的総個数
        int useableNum = 0;
        // Counts bag entries whose Using flag is 0.
        foreach (GoodsData gd in GameGlobal.Data.roleData.GoodsDataList)
        {
            if (gd.Using == 0)
            {
                useableNum++;
            }
        }
        //然後與輸入的usenum比較
        int target = GameGlobal.Data.roleData.BagNum - useableNum;
        if (usenum > target)
        {
            usenum = target;
        }

        string spriteData = string.Empty;
        // The count comes before the item ID in this payload: "roleID:usenum:id".
        spriteData = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, usenum, id);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.SPLITGOODSBATCH_CMD));
    }

    /// <summary>
    /// 发坐骑命令
    /// </summary>
    /// <param name="otherRoleID"></param>
    public static void SpriteGetRoleMount(int otherRoleID = 0)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // An ID of 0 means the local player's own mounts.
        if (otherRoleID == 0)
        {
            otherRoleID = GameGlobal.Data.CurrentSession.RoleID;
        }

        // Shows the waiting indicator for the mount reply; the arguments 30, 1 are the same as in
        // the other waiting calls here.
        HintMsgView.ShowNetWaiting(30, 1);

        string spriteData = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, otherRoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (int)TCPNetProtocol.MOUNTSYSTEM_GETROLEMOUNT));
    }

    // 购买坐骑
    public static void SpriteBuyMount(int mountID, int unlockType, int goodsID)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string spriteData = string.Empty;
        spriteData = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, mountID, unlockType, goodsID);

        // The waiting indicator is shown after the payload is built but before it is sent.
        HintMsgView.ShowNetWaiting(30, 1);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (int)TCPNetProtocol.MOUNTSYSTEM_BUYMOUNT));
    }

    /// <summary>
    /// 骑乘坐骑
    /// </summary>
    /// <param name="mountDBID"></param>
    /// <param name="rideType">1.骑上去，0.下来</param>
    /// <param name="isCD">0.时骑马，1.CD后骑</param>
    public static void SpriteQiCheng(int mountDBID, int rideType, int isCD = 0)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // Only mounting (rideType 1) is checked against the map; CanShangma returning 0 blocks it.
        // Dismounting skips all three checks.
        if (rideType == 1 && GlobalMethod.CanShangma(GameGlobal.Data.roleData.MapCode) == 0)
        {
            //不可骑乘坐骑的地图
            HintMsgView.Hint(GameGlobal.GetLang("当前地图不可骑乘坐骑"));
            return;
        }

        //释放技能中不可骑乘坐骑
        SharedGameObjectInfo objInfo = WorldSystem.Instance.PlayerSelf.View.ObjectInfo;
        // Reads the local player's view, so it requires PlayerSelf and its View to exist.
        if (objInfo.IsGameAnimation && rideType == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("释放技能中不可骑乘坐骑"));
            return;
        }

        //地图切换中不能骑乘坐骑
        if (GameGlobal.m_IsChangingMap && rideType == 1)
        {
            return;
        }

        string spriteData = string.Empty;
        spriteData = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, mountDBID, rideType, isCD);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (int)TCPNetProtocol.MOUNTSYSTEM_QICHENG));
    }

    //排行榜
    /// <summary>
    ///.排行榜
    /// </summary>
    /// <param name="d"></param>
    public static void SpriteGetPullrankList(RankDataMinInfor d)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // The rank query is sent as the serialized RankDataMinInfor object, not as a colon string.
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<RankDataMinInfor>(d, tcpClient.OutPacketPool, (int)TCPNetProtocol.ROLESELFINFOM_CMD));
    }
    /// <summary>
    /// 发送晶卡
    /// </summary>
    /// <param name="data"></param>
    public static void C2SJDCard(JDCardData data)
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<JDCardData>(data, tcpClient.OutPacketPool, (int)TCPNetProtocol.JDCARD_CMD));
    }
    /// <summary>
    /// 接受晶卡
    /// </summary>
    /// <param name="e"></param>
    private static void S2CJDCard(NetworkEventArgs e)
    {
        // Replies addressed to another role are ignored.
        int roleID = int.Parse(e.fields[0]);
        if (roleID != GameGlobal.Data.roleData.RoleID)
        {
            return;
        }
        int isGetReward = int.Parse(e.fields[1]);
        JDCardData data = null;
        // Field 2 selects the package kind, as its comment says.
        int packageType = int.Parse(e.fields[2]); //1:勋章 0：钻卡

        // Fields 4 and 5 are read only for package type 0 because of short-circuit evaluation.
        // Otherwise data stays null and the confirm view gets null.
        if (packageType == 0 && string.IsNullOrEmpty(e.fields[4]) == false && string.IsNullOrEmpty(e.fields[5]) == false)
        {   //钻卡礼包才有卡密哦
            data = new JDCardData();
            data.JDCardId = e.fields[4];
            data.JDCardKey = e.fields[5];
        }
        // A value above 0 is success. 0 and below are passed to HintNetError as an error code.
        if (isGetReward > 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("信息提交成功，请注意查收邮件"));
            GetJDCardConfirmView.ShowJDCardConfirm(data, null);
        }
        else
        {
            ErrorHintManager.Instance.HintNetError(isGetReward);
        }
    }

    /// <summary>
    /// 获取晶卡剩余数量
    /// </summary>
    public static void C2SGetReaminJDCardNum()
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        HintMsgView.ShowNetWaiting(30, 1);
        string spriteData = string.Empty;
        spriteData = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (int)TCPNetProtocol.GETREMAINJDCARD_CMD));

    }

    /// <summary>
    /// 获取晶卡剩余数量返回
    /// </summary>
    /// <param name="e"></param>
    private static void S2CJDCardRemain(NetworkEventArgs e)
    {
        // The role check comes before HideNetWaiting, so a reply for another role leaves the
        // indicator showing.
        int roleID = int.Parse(e.fields[0]);
        if (roleID != GameGlobal.Data.roleData.RoleID)
        {
            return;
        }
        HintMsgView.HideNetWaiting();
        // The remaining count is stored in JDCardGetNum, and the UI reads it after the
        // RemainJDCardsNum event.
        JDCardGetNum = int.Parse(e.fields[1]);
        // Field 2 also updates the role's consecutive-login value.
        GameGlobal.Data.roleData.SeriesLoginNum = Convert.ToInt32(e.fields[2]);//登陆态 
        LogicEvnetSystem.Publish("RemainJDCardsNum", LogicEventName.GROUP_UI);
    }

    /// <summary>
    /// 发送队长更改协议
    /// </summary>
    /// <param name="teamApplyList"></param>
    public static void C2STeamLeaderChange(TeamApplyList teamApplyList)
    {
        // A null list sends nothing. This sender does not check PlayGame.
        if (teamApplyList != null)
        {
            GameNetworkManager.tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<TeamApplyList>(teamApplyList, tcpClient.OutPacketPool, (int)TCPNetProtocol.CHANGELEADER_CMD));
        }
    }

    /// <summary>
    /// 使用物品
    /// </summary>
    /// <param name="id"></param>
    /// <param name="goodsID"></param>
    /// <param name="usenum"></param>
    /// <param name="nTargetID">0 - 未定义; 非0 - 目标ID</param>
    /// <param name="targetName">目标名称</param>
    public static void SpriteUseGoods(Int64 id, int goodsID, int usenum = 1, int nTargetID = 0, string targetName = "")
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        
        // The packet goes through GameSystem's network manager client and uses a TCPOutPacketType
        // code. The constructor order is role, DBID, goods ID, target ID, target name, count.
        GameSystem.Instance.NetworkManager.TcpClient().SendData(DataHelper.ObjectToTCPOutPacket<SpriteUseGood>(new SpriteUseGood(GameGlobal.Data.CurrentSession.RoleID, id, goodsID, nTargetID, targetName, usenum),
            GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, (int)TCPOutPacketType.PACKAGE_TYPE_SPRITEISUE));
    }
    /// <summary>
    /// NPC恢复HP或MP
    /// </summary>
    /// <param name="type"></param>
    public static void NPCRecoverHPOrMP(int type)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string spriteData = string.Empty;
        spriteData = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, type);
        // The type value is sent unchanged after the role ID.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.ROLENPCHPRECOVER_CMD));
    }

    //打开仓

    public static void OPENWAREHOUSE()
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // The payload is only the role ID as a string; the reply comes back through
        // OPENWAREHOUSEResult.
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, GameGlobal.Data.CurrentSession.RoleID.ToString(), (Int32)TCPNetProtocol.OPENWAREHOUSE));
    }

    //关仓

    public static void CLOSEWAREHOUSE()
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, GameGlobal.Data.CurrentSession.RoleID.ToString(), (Int32)TCPNetProtocol.CLOSEWAREHOUSE));
    }

    //打开仓返回：1 打开仓界面，2 寻路到仓库NPC

    private static void OPENWAREHOUSEResult(NetworkEventArgs e)
    {
        // Field 1 picks the action: 1 opens the warehouse UI, 2 pathfinds to the warehouse NPC,
        // and any other value does nothing. Field 0 is not read.
        int findCity = Convert.ToInt32(e.fields[1]);
        if (findCity == 1)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_OpenWareHouseGROUP_UI, null);
        }
        else if (findCity == 2)
        {
            TaskManager.FindRoadToNpc(117);
        }
    }


    /// <summary>
    /// 存入仓库
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="targetTab"></param>
    public static void WareHouseInput(GoodsData gd, int targetTab)
    {
        // When the config's auto-find setting is on, a map item or wheel item in use cannot be
        // stored. The != 0 checks keep an unset config ID of 0 from matching.
        bool isAutoFind = DataTableManager.Get<ConfigShanHeTu>().getShanhetuIsAutoFind();
        if (isAutoFind == true)
        {
            if ((gd.GoodsID == DataTableManager.Get<ConfigShanHeTu>().GetShanHetuIDs()
                && DataTableManager.Get<ConfigShanHeTu>().GetShanHetuIDs() != 0)
                || (gd.GoodsID == DataTableManager.Get<ConfigShanHeTu>().GetZhuanPanIDs()
                &&  DataTableManager.Get<ConfigShanHeTu>().GetZhuanPanIDs() != 0))
            {
                HintMsgView.Hint(GameGlobal.GetLang("地图正在使用中，无法存入仓库！"));
                return;
            }
        }

        // This check runs after the map-item check, so that hint can appear even outside a game.
        if (!GameGlobal.Data.PlayGame)
            return;
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        // Items whose config has CanStore 0 are refused silently. The goods node is assumed to
        // exist for every bag item.
        if (goodNode.CanStore == 0)
        {
            return;
        }

        //增加药品记忆

        if (gd.GoodsID == GameGlobal.Data.roleData.QuickUseDrug)
        {
            GameGlobal.Data.isSaveQuickUseDrug = true;
        }

        HintMsgView.ShowNetWaiting(30, 1);

        // Deposits send the bag position as bagIndexPack and the target tab. Withdrawals set site
        // and bagIndex instead.
        GoodItemSimple gis = new GoodItemSimple();
        gis.goodDBID = gd.Id;
        gis.tabs = targetTab;
        gis.bagIndexPack = gd.BagIndex;

        InPutWareHouseOrOutPut input = new InPutWareHouseOrOutPut();
        input.RoleID = GameGlobal.Data.CurrentSession.RoleID;
        input.goodID = new List<GoodItemSimple>();
        input.goodID.Add(gis);

        // One item is sent per request as a one-element list, using the WAREHOUSEINPUTVIPGRID
        // command.
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<InPutWareHouseOrOutPut>(input, tcpClient.OutPacketPool, (Int32)TCPNetProtocol.WAREHOUSEINPUTVIPGRID));
    }

    /// <summary>
    /// 从仓库取出
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="tabs"></param>
    public static void WareHouseOutput(GoodsData gd, int tabs)
    {
        // Outside a game this sender also clears any waiting indicator before returning.
        if (!GameGlobal.Data.PlayGame)
        {
            HintMsgView.HideNetWaiting();
            return;
        }

        GoodItemSimple gis = new GoodItemSimple();
        gis.goodDBID = gd.Id; ;
        gis.site = gd.Site;
        gis.tabs = tabs;
        gis.bagIndex = gd.BagIndex;

        List<GoodItemSimple> lGoodItem = new List<GoodItemSimple>();
        lGoodItem.Add(gis);

        InPutWareHouseOrOutPut input = new InPutWareHouseOrOutPut();
        input.RoleID = GameGlobal.Data.CurrentSession.RoleID;
        input.goodID = lGoodItem;

        // The waiting time here is 10, not the 30 used by the other warehouse senders.
        HintMsgView.ShowNetWaiting(10, 1);

        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<InPutWareHouseOrOutPut>(input, tcpClient.OutPacketPool, (Int32)TCPNetProtocol.WAREHOUSEOUTPUT));
    }

    /// <summary>
    /// 解锁仓库
    /// </summary>
    public static void WareHouseDeBlocking(int index)
    {
        // The indicator is shown before the PlayGame check, so outside a game it appears with no
        // request sent.
        HintMsgView.ShowNetWaiting(30, 1);

        if (!GameGlobal.Data.PlayGame)
            return;

        string spriteData = string.Empty;
        spriteData = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, index);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.WAREHOUSEDEBLOCKING));
    }

    /// <summary>
    /// Requests tidying of warehouse tab index with the payload "roleID:index". As in
    /// WareHouseDeBlocking, the indicator is shown before the PlayGame check.
    /// </summary>
    public static void WareHouseTidy(int index)
    {
        HintMsgView.ShowNetWaiting(30, 1);

        if (!GameGlobal.Data.PlayGame)
            return;

        string spriteData = string.Empty;
        spriteData = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, index);

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, spriteData, (Int32)TCPNetProtocol.WAREHOUSETIDY));
    }

    /// <summary>
    /// 刷新仓库信息返回
    /// </summary>
    private static void WAREHOUSEFRESHINFORResult(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        // The as-cast may give null, and that null is still stored as the warehouse when roleData
        // exists.
        WareHouseDetail whd = e.protoObj as WareHouseDetail;

        if (GameGlobal.Data.CurrentSession.roleData != null)
            GameGlobal.Data.CurrentSession.roleData.WareHouse = whd;

        // The refresh event fires even when roleData was null and nothing was stored.
        LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshWareHousePageGROUP_UI, false, null);
    }

    /// <summary>
    /// 解锁仓库返回
    /// </summary>
    private static void WAREHOUSEDEBLOCKINGResult(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        // The reply object is used without a null check, so a protoObj of another type throws at
        // the result read.
        WareHouseDeblock whdescon = e.protoObj as WareHouseDeblock;

        // Result 1 is success, 2 is failure and 3 is not enough gold; other values show nothing.
        if (whdescon.result == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("新仓库开启成功！"));

            // The open event carries the new tab index and is published before the local tab data
            // is copied in.
            LogicEvnetSystem.Publish(LogicEventType.EVE_OpenWareHouseEVE_OpenWareHouse, whdescon.deblocktabs.tabsIndex);
            //用新开启的仓库数据刷新对应页
            foreach (WareHousePart whp in GameGlobal.Data.CurrentSession.roleData.WareHouse.whoreHouse)
            {
                // Only the first tab with a matching index is updated. If none matches, local data
                // stays as it was, but the refresh event below still fires.
                if (whp.tabsIndex == whdescon.deblocktabs.tabsIndex)
                {
                    whp.state = whdescon.deblocktabs.state;
                    whp.position = whdescon.deblocktabs.position;
                    whp.GoodList = whdescon.deblocktabs.GoodList;
                    whp.GCount = whdescon.deblocktabs.GCount;
                    break;
                }
            }

            LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshWareHousePageGROUP_UI, false, null);
        }
        else if (whdescon.result == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("新仓库开启失败！"));
        }
        else if (whdescon.result == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币不足，无法开启新仓库"));
        }
        else if (whdescon.result == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已开启此仓库"));
        }
    }

    /// <summary>
    /// 取出物品返回
    /// </summary>
    private static void WAREHOUSEOUTPUTResult(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        InPutWareHouseOrOutPut inoutput = e.protoObj as InPutWareHouseOrOutPut;

        // Result 1 only refreshes the task side box, since taken-out items can count for tasks.
        // Results 2 to 4 show hints, and other values do nothing.
        switch (inoutput.result)
        {
            case 1:
                if (null != MainUI_SideBox.shared)
                {
                    MainUI_SideBox.shared.RefreshTask();
                }
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("空间不足"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("此物品不能放入仓库"));
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("没找到此物品"));
                break;
        }
    }
}
