/*
 * Carries skill, book-case, sealed-book, buff and recharge-award traffic between the client and
 * the game server. Send methods return early unless GameGlobal.Data.PlayGame is set, then build
 * either a colon-separated text payload or a serialized data object and pass it to the shared
 * tcpClient under a TCPClientCmds command. Response and On handlers read the server's string
 * fields or protoObj and update shared role data: the skill list, skill equip pages, the main bag
 * GoodsDataList and the book-case BookPackList. They then publish LogicEvnetSystem events so open
 * views refresh, and most of them turn a result code into a language key that is shown through
 * HintMsgView. The handlers read GameGlobal.Data.roleData or CurrentSession.roleData directly, so
 * they expect a role to be loaded.
 */
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Skill;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// Handles a recharge-award claim result. The fields are the result code, the activity ID and a
    /// result string whose meaning depends on the activity.
    /// </summary>
    public static void Response_RechargeAwardLingqu(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[0]);
        int huodongID = Convert.ToInt32(e.fields[1]);
        string strResult = e.fields[2];
        string msg = string.Empty;

        // Only result 0 updates state. Each negative code listed below only picks a message key,
        // and a code not listed leaves msg as it was initialised.
        switch (result)
        {
            case 0:
                // For activity 1 the result string "0", "1" or "2" selects the FirstRechargeType.
                // Any other string leaves ShouchongType unchanged, but the three calls after the
                // switch still run.
                if (huodongID == 1)
                {
                    switch (strResult)
                    {
                        case "0":
                            GlobalMethod.ShouchongType = FirstRechargeType.NoRecharge;
                            break;

                        case "1":
                            GlobalMethod.ShouchongType = FirstRechargeType.RechargeNoLingqv;
                            break;

                        case "2":
                            {
                                GlobalMethod.ShouchongType = FirstRechargeType.RechargeYiLingqv;
                                // CZTaskID is set to 1 on the claimed state, so role data records
                                // the claim even if the achievement view that would normally learn
                                // of it is already closed.
                                GameGlobal.Data.roleData.CZTaskID = 1; //防止客户端关闭了成就界面没有收到领取
                            }
                            break;
                    }
                    LogicEvnetSystem.Publish("FirstRecharge", "ChongZhiText");
                    LogicEvnetSystem.Publish("FirstRecharge", "ShouChong", strResult);
                    SystemOpenManager.Instance.TryShowShouChongBtn();
                }
                // For activity 44 the raw result string goes to WelfareView together with a fixed
                // -1 argument.
                if (huodongID == 44)
                    LogicEvnetSystem.Publish("NewInputFanLi", "WelfareView", strResult, -1);

                // For activity 38 the raw result string is kept in nGlobalAwardFlag and also sent
                // to RechargeRewardView.
                if (huodongID == 38)
                {
                    GlobalMethod.nGlobalAwardFlag = strResult;
                    LogicEvnetSystem.Publish("TotalCharge", "RechargeRewardView", strResult);
                    SystemOpenManager.Instance.TryShowShouChongBtn();
                }
                break;

            case -1:
                msg = "活动不存在";
                break;

            case -5:
                msg = "每日充值豪礼充值不满足的返回值";
                break;

            case -10:
                msg = " 已领取";
                break;

            case -20:
                msg = "背包不足";
                break;

            case -30:
                msg = "条件不满足";
                break;

            case -40:
                msg = "不在配置的领取时间内";
                break;

            case -50:
                msg = " 奖励配置错误";
                break;
        }

        // The hint is shown for every result, including success.
        HintMsgView.Hint(GameGlobal.GetLang(msg));
    }

    /// <summary>
    /// Only checks that exactly four fields arrived and then hides the network-waiting indicator.
    /// If the count check fails, the method returns before HideNetWaiting runs.
    /// </summary>
    public static void Response_RechargeAwardFeedback(NetworkEventArgs e)
    {
        if (!GameGlobal.AssertException(e.fields.Length == 4, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;

        HintMsgView.HideNetWaiting();
    }

    /// <summary>
    /// 小书箱内 单个操作 放入
    /// </summary>
    /// <param name="data"></param>
    public static void SendOperationBookSingleCase(BookCaseSingOpearData data)
    {
        // Outside gameplay the request is dropped without any notice to the caller.
        if (!GameGlobal.Data.PlayGame)
            return;

        // The caller fills the whole BookCaseSingOpearData, and it is serialized with the object
        // packer under BookCaseSingOpear.
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<BookCaseSingOpearData>(
                                data,
                                tcpClient.OutPacketPool,
                                (int)TCPClientCmds.BookCaseSingOpear
                                ));
    }

    /// <summary>
    /// 小书箱关闭的时候
    /// </summary>
    public static void SendOperationBookCase(int openType)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // Only RoleID and OpearType are set. The handlers for book-case results compare OpearType
        // with TeamOpear_Book_Put and TeamOpear_Book_Get, so openType is expected to be one of
        // those values.
        BookCaseOpearData data = new BookCaseOpearData();
        data.RoleID = GameGlobal.Data.roleData.RoleID;
        data.OpearType = openType;

        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<BookCaseOpearData>(
                                data,
                                tcpClient.OutPacketPool,
                                (int)TCPClientCmds.BookCaseOpear
                                ));
    }

    /// <summary>
    /// 重置小书籍
    /// </summary>
    public static void SendResetBookCase()
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // The payload is the role ID alone, for example RoleID 12345 gives "12345".
        string data = string.Format("{0}",
                                    GameGlobal.Data.roleData.RoleID
                                    );

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(
                                tcpClient.OutPacketPool,
                                data,
                                (int)TCPClientCmds.UpdateBook//小书箱整理
                                ));
    }



    /// <summary>
    /// 发送购买兵法
    /// </summary>
    /// <param name="goodsId"></param>
    public static void SendBuyAndUseSealedBook(int goodsId)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // The payload is "roleID:goodsId", for example RoleID 12345 and goodsId 200 give
        // "12345:200".
        string data = string.Format("{0}:{1}",
                                    GameGlobal.Data.roleData.RoleID,
                                    goodsId
                                    );

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(
                                tcpClient.OutPacketPool,
                                data,
                                (int)TCPClientCmds.UpdateDtsb
                                ));
    }

    /// <summary>
    /// 发送使用兵法
    /// </summary>
    public static void SendUseSealedBook()
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // Same role-ID-only payload as the reset request, sent under UseDtsb.
        string data = string.Format("{0}",
                                    GameGlobal.Data.roleData.RoleID
                                    );

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(
                                tcpClient.OutPacketPool,
                                data,
                                (int)TCPClientCmds.UseDtsb
                                ));
    }

    /// <summary>
    /// 发送技能领悟
    /// </summary>
    /// <param name="skillId"></param>
    public static void SendSkillUnderStand(int skillId)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // The payload is "roleID:skillId". The reply is parsed in OnSkillUnderstandRespond from
        // fields[0] (result) and fields[1] (skill ID).
        string data = string.Format("{0}:{1}",
                                    GameGlobal.Data.roleData.RoleID,
                                    skillId
                                    );

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(
                                tcpClient.OutPacketPool,
                                data,
                                (int)TCPClientCmds.StudyNewSkill
                                ));
    }

    /// <summary>
    /// 发送技能升级
    /// </summary>
    /// <param name="db_id"></param>
    public static void SendSkillLevelUp(int db_id)
    {
        if (!GameGlobal.Data.PlayGame) return;

        // Sends the skill's database ID (db_id), not its SkillID, after the role ID.
        string data = string.Format("{0}:{1}",
                                    GameGlobal.Data.roleData.RoleID,

                                    db_id
                                    );

        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(
                                tcpClient.OutPacketPool,
                                data,
                                (int)TCPClientCmds.UpdateSkill //技能升级
                                ));
    }


    /// <summary>
    /// 发送技能装备切换
    /// </summary>
    /// <param name="equip"></param>
    public static void SendEquipmentSkill(RequestReplaceSkillEquip equip)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        // RoleID and SkillPage are overwritten on the caller's object, so any page the caller set
        // is replaced by page 1.
        equip.RoleID = GameGlobal.Data.roleData.RoleID;
        equip.SkillPage = 1;

        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<RequestReplaceSkillEquip>(
                                equip,
                                tcpClient.OutPacketPool,
                                (int)TCPClientCmds.SkillEquipmentPosi
                                ));
    }

    /// <summary>
    /// 收到技能新增
    /// </summary>
    /// <param name="e"></param>
    public static void OnAddSkillRespond(NetworkEventArgs e)
    {
        // Expects at least six fields: role ID, database ID, skill ID, level, skill type and a
        // show flag.
        int roleid = Convert.ToInt32(e.fields[0]);
        int dbid = Convert.ToInt32(e.fields[1]);
        int skillid = Convert.ToInt32(e.fields[2]);
        int lv = Convert.ToInt32(e.fields[3]);
        int skillType = Convert.ToInt32(e.fields[4]);
        int skillshow = Convert.ToInt32(e.fields[5]);

        List<SkillData> skillData = GameGlobal.Data.roleData.SkillDataList;
        // A skill is added only when no entry with the same SkillID exists. A repeated add for a
        // known skill changes nothing, including its level.
        int result = skillData.FindIndex(x => x.SkillID == skillid);
        if (result == -1)
        {
            SkillData data = new SkillData();
            data.DbID = dbid;
            data.SkillID = skillid;
            data.SkillLevel = lv;
            data.SkillType = skillType;

            GameGlobal.Data.roleData.SkillDataList.Add(data);
            if (UISystem.IsUIOpen(UIType.SkillView))
                LogicEvnetSystem.Publish("RefreshSkillPanel", "Skill");

            SkillLogicData skilllogic = null;
            // Config keys combine skill ID and level as SkillID * 1000 + SkillLevel; for example
            // skill 101 at level 3 gives 101003. Keys stay distinct only while the level is below
            // 1000.
            int key = data.SkillID * 1000 + data.SkillLevel;
            if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(key, out skilllogic))
            {
                // Skills whose logic SkillType is 2 add nothing to the tip buffer and publish no
                // tip. A skill with no matching config entry is also skipped here.
                if (skilllogic.SkillType != 2)  // 自动技能不提示
                {
                    // skillBufferList keeps at most five keys. Adding a sixth removes the oldest
                    // one at index 0.
                    HintMsgView.skillBufferList.Add(key);
                    if (HintMsgView.skillBufferList.Count > 5)
                    {
                        HintMsgView.skillBufferList.RemoveAt(0);
                    }
                    // Even when the key is buffered, the quick-skill tip event fires only when the
                    // server's show flag is 1.
                    if (skillshow == 1)
                    {
                        LogicEvnetSystem.Publish(LogicEventName.Quick_Skill_Tips, LogicEventName.GROUP_UI);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 是否在限制解锁显示列表中
    /// </summary>
    /// <param name="tempSkillID"></param>
    /// <returns></returns>
    static bool GetLimiteShow(int tempSkillID)
    {
        // Reads the system parameter "LimitUnlockSkillShow" as comma-separated integers and
        // returns true when any of them equals tempSkillID. An empty array returns false.
        int[] intArray = GameGlobal.GetSystemParamIntArrayByName("LimitUnlockSkillShow", ',');
        foreach (var item in intArray)
        {
            if (item == tempSkillID)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 小书箱的道具道具变化
    /// </summary>
    /// <param name="e"></param>
    public static void ResponseSubBookPackGoods(NetworkEventArgs e)
    {
        // If protoObj is not a list of ChangeBookPackGoods, or the list is empty, nothing changes
        // and no refresh event is published.
        List<ChangeBookPackGoods> list = e.protoObj as List<ChangeBookPackGoods>;
        if (list != null && list.Count > 0)
        {
            // Without role data or a book pack list there is nothing local to adjust, so the whole
            // batch is ignored.
            if (GameGlobal.Data.CurrentSession.roleData == null ||
                GameGlobal.Data.CurrentSession.roleData.BookPackList == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                var temp = list[i];
                // A count of 0 removes the matching book-pack entry by GoodsDbId. A positive count
                // overwrites GCount, and a negative count is ignored. IDs not found in the pack
                // are skipped in both cases.
                if (temp.num == 0)//消失
                {
                    //进行本地的道具扣除
                    GoodsData result = GameGlobal.Data.CurrentSession.roleData.BookPackList.Find(q => q.Id == temp.GoodsDbId);
                    if (result != null)
                        GameGlobal.Data.CurrentSession.roleData.BookPackList.Remove(result);
                }
                else if (temp.num >= 0)
                {
                    GoodsData result = GameGlobal.Data.CurrentSession.roleData.BookPackList.Find(q => q.Id == temp.GoodsDbId);
                    if (result != null)
                        result.GCount = temp.num;
                }
            }
            // Published once after the whole batch, not once per changed item.
            LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshSmallBookPage, null);
        }
    }

    /// <summary>
    /// 小宿箱操作单个
    /// </summary>
    /// <param name="e"></param>
    public static void OnOperationCaseSingleRespond(NetworkEventArgs e)
    {
        // Handles the result of a single put or get between the main bag and the book case. Each
        // successful operation moves one item.
        RespBookCaseSingOpearData Data = e.protoObj as RespBookCaseSingOpearData;

        string message = string.Empty;
        switch (Data.Ret)
        {
            case 0:
                {
                    // A put removes RemoveID from the main bag and appends UpdateGoods to the book
                    // pack. It creates the book pack list first if it is null, so the first stored
                    // item has a list to go into.
                    if (Data.OpearType == (int)TeamCheckResult.TeamOpearType.TeamOpear_Book_Put)
                    {
                        //需要移除的物品。一次只有一个物品
                        GoodsData result = GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Find(q => q.Id == Data.RemoveID);
                        GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Remove(result);

                        //新增的更新
                        GoodsData newResult = Data.UpdateGoods;
                        if (GameGlobal.Data.CurrentSession.roleData.BookPackList == null)
                            GameGlobal.Data.CurrentSession.roleData.BookPackList = new List<GoodsData>();

                        if (newResult != null)
                            GameGlobal.Data.CurrentSession.roleData.BookPackList.Add(newResult);

                        // UpdateCount sets the stack size on every book-pack entry whose Id
                        // matches its dbid. It covers a put that merged into an existing stack
                        // instead of adding a new entry.
                        GoodsPackCountData upCountData = Data.UpdateCount;
                        if (upCountData != null)
                        {
                            //刷新堆叠个数
                            for (int i = 0; i < GameGlobal.Data.CurrentSession.roleData.BookPackList.Count; i++)
                            {
                                GoodsData temp = GameGlobal.Data.CurrentSession.roleData.BookPackList[i];
                                if (upCountData.dbid == temp.Id)
                                {
                                    GameGlobal.Data.CurrentSession.roleData.BookPackList[i].GCount = upCountData.Count;
                                }
                            }
                        }
                    }

                    // A get mirrors a put: it removes RemoveID from the book pack, appends
                    // UpdateGoods to the main bag and applies UpdateCount to the main bag's
                    // stacks.
                    if (Data.OpearType == (int)TeamCheckResult.TeamOpearType.TeamOpear_Book_Get)
                    {
                        //需要移除的物品。一次只有一个物品
                        GoodsData result = GameGlobal.Data.CurrentSession.roleData.BookPackList.Find(q => q.Id == Data.RemoveID);
                        GameGlobal.Data.CurrentSession.roleData.BookPackList.Remove(result);

                        //新增的更新
                        GoodsData newResult = Data.UpdateGoods;
                        if (newResult != null)
                            GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Add(newResult);

                        GoodsPackCountData upCountData = Data.UpdateCount;
                        if (upCountData != null)
                        {
                            //刷新堆叠个数
                            for (int i = 0; i < GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Count; i++)
                            {
                                GoodsData temp = GameGlobal.Data.CurrentSession.roleData.GoodsDataList[i];
                                if (upCountData.dbid == temp.Id)
                                {
                                    GameGlobal.Data.CurrentSession.roleData.GoodsDataList[i].GCount = upCountData.Count;
                                }
                            }
                        }
                    }

                    // These three refresh events are published for every success code, whichever
                    // operation type came back.
                    LogicEvnetSystem.Publish(LogicEventType.EVE_ResetBagGROUP_UI, false);
                    LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshBookBoxPage, LogicEventName.GROUP_UI, false);
                    LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");
                }
                break;

            case -1:
                message = "没有小书箱";
                break;
            case -2:
                message = "查找物品数据失败";
                break;
            case -3:
                message = "背包已满";
                break;
            case -4:
                message = "书箱背包已满";
                break;
            case -5:
                message = "不存在的操作类型";
                break;
            case -6:
                message = "绑定物品不能放入";
                break;
            case -7:
                message = "只能放入书籍";
                break;
            // Any code not listed maps to a generic unknown-code message.
            default:
                message = "没有此错误码";
                break;
        }
        // The hint is shown for success as well as for failures.
        HintMsgView.Hint(GameGlobal.GetLang(message));
    }

    /// <summary>
    /// 响应小书箱关闭
    /// </summary>
    /// <param name="e"></param>
    public static void OnOperationCaseRespond(NetworkEventArgs e)
    {
        // Handles the batch result sent for a book-case operation of type Put or Get. It applies
        // removals, stack-count changes and additions in that order.
        RespBookCaseOpearData data = e.protoObj as RespBookCaseOpearData;

        string message = string.Empty;
        switch (data.Ret)
        {
            case 0:
                {
                    //需要移除的物品
                    if (data.OpearType == (int)TeamCheckResult.TeamOpearType.TeamOpear_Book_Put)
                    {
                        //移除的道具
                        if (data.RemoveGoodsList != null && data.RemoveGoodsList.Count > 0)
                        {
                            foreach (var dbid in data.RemoveGoodsList)
                            {
                                GoodsData result = GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Find(q => q.Id == dbid);
                                GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Remove(result);
                            }
                        }

                        //等级发生改变的更新堆叠个数变化
                        List<GoodsPackCountData> updateGoodCount = data.UpdateGoodsCount;
                        if (updateGoodCount != null && updateGoodCount.Count > 0)
                        {
                            for (int i = 0; i < updateGoodCount.Count; i++)
                            {
                                GoodsPackCountData temp = updateGoodCount[i];
                                //刷新堆叠个数
                                for (int j = 0; j < GameGlobal.Data.CurrentSession.roleData.BookPackList.Count; j++)
                                {
                                    GoodsData Goods = GameGlobal.Data.CurrentSession.roleData.BookPackList[j];
                                    if (temp.dbid == Goods.Id)
                                    {
                                        GameGlobal.Data.CurrentSession.roleData.BookPackList[j].GCount = temp.Count;
                                    }
                                }
                            }
                        }

                        //新增的道具
                        List<GoodsData> goodPackIndList = data.GoodsPackIndList;

                        if (goodPackIndList != null && goodPackIndList.Count > 0)
                        {
                            //取出的道具
                            for (int i = 0; i < goodPackIndList.Count; i++)
                            {
                                GoodsData Goods = goodPackIndList[i];
                                // The book pack list is created on first use so that the first
                                // added item has a list to go into.
                                if (GameGlobal.Data.CurrentSession.roleData.BookPackList == null)
                                    GameGlobal.Data.CurrentSession.roleData.BookPackList = new List<GoodsData>();
                                GameGlobal.Data.CurrentSession.roleData.BookPackList.Add(Goods);
                            }
                        }

                        LogicEvnetSystem.Publish(LogicEventType.EVE_ResetBagGROUP_UI, false);
                        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshBookBoxPage, LogicEventName.GROUP_UI, false);
                    }
                    //需要增加的物品
                    if (data.OpearType == (int)TeamCheckResult.TeamOpearType.TeamOpear_Book_Get)
                    {
                        //移除的道具
                        if (data.RemoveGoodsList != null && data.RemoveGoodsList.Count > 0)
                        {
                            foreach (var dbid in data.RemoveGoodsList)
                            {
                                if (GameGlobal.Data.CurrentSession.roleData.BookPackList != null &&
                                    GameGlobal.Data.CurrentSession.roleData.BookPackList.Count > 0)
                                {
                                    GoodsData result = GameGlobal.Data.CurrentSession.roleData.BookPackList.Find(q => q.Id == dbid);
                                    GameGlobal.Data.CurrentSession.roleData.BookPackList.Remove(result);
                                }
                            }
                        }

                        //等级发生改变的更新堆叠个数变化
                        List<GoodsPackCountData> updateGoodCount = data.UpdateGoodsCount;
                        if (updateGoodCount != null && updateGoodCount.Count > 0)
                        {
                            //取出的道具
                            for (int i = 0; i < updateGoodCount.Count; i++)
                            {
                                GoodsPackCountData temp = updateGoodCount[i];
                                //刷新堆叠个数
                                for (int j = 0; j < GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Count; j++)
                                {
                                    GoodsData Goods = GameGlobal.Data.CurrentSession.roleData.GoodsDataList[j];
                                    if (temp.dbid == Goods.Id)
                                    {
                                        GameGlobal.Data.CurrentSession.roleData.GoodsDataList[j].GCount = temp.Count;
                                    }
                                }
                            }
                        }

                        //新增的道具
                        List<GoodsData> goodPackIndList = data.GoodsPackIndList;

                        if (goodPackIndList != null && goodPackIndList.Count > 0)
                        {
                            //取出的道具
                            for (int i = 0; i < goodPackIndList.Count; i++)
                            {
                                GoodsData Goods = goodPackIndList[i];
                                if (GameGlobal.Data.CurrentSession.roleData.GoodsDataList == null)
                                    GameGlobal.Data.CurrentSession.roleData.GoodsDataList = new List<GoodsData>();
                                GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Add(Goods);
                            }
                        }

                        LogicEvnetSystem.Publish(LogicEventType.EVE_ResetBagGROUP_UI, false);
                        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshBookBoxPage, LogicEventName.GROUP_UI, false);
                    }

                    // The main UI refresh is published for every success, while the bag and
                    // book-box refreshes are published only inside the put or get branch that ran.
                    LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");
                }
                break;

            case -1:
                message = "没有小书箱";
                break;
            case -2:
                message = "查找物品数据失败";
                break;
            case -3:
                message = "背包已满";
                break;
            case -4:
                message = "书箱背包已满";
                break;
            case -5:
                message = "不存在的操作类型";
                break;
            case -6:
                message = "绑定物品不能放入";
                break;
            case -7:
                message = "只能放入书籍";
                break;
            // Code -8 sets no message, so its hint goes out with the same initial message as
            // success.
            case -8:
                break;
        }

        HintMsgView.Hint(GameGlobal.GetLang(message));
    }

    /// <summary>
    /// Replaces the whole book pack with the server's list. If protoObj is not a
    /// List&lt;GoodsData&gt;, the pack becomes null, and the other book handlers check for that or
    /// rebuild the list.
    /// </summary>
    public static void OnResetBookCaseRespond(NetworkEventArgs e)
    {
        List<GoodsData> data = e.protoObj as List<GoodsData>;

        GameGlobal.Data.CurrentSession.roleData.BookPackList = data;

        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshBookBoxPage, LogicEventName.GROUP_UI, false);
    }

    /// <summary>
    /// 购买并使用兵法
    /// </summary>
    /// <param name="e"></param>
    public static void OnBuyAndUseSealedBOOK(NetworkEventArgs e)
    {
        // Only success (Ret 0) is forwarded to DTSBDayBookView. Every other code is ignored here
        // without a hint.
        OpenSealedBookData Data = e.protoObj as OpenSealedBookData;
        if (Data.Ret == 0)
        {
            LogicEvnetSystem.Publish("OpenSealedBookData", "DTSBDayBookView", Data);
        }
    }

    public static void OnUseSealedBookRespond(NetworkEventArgs e)
    {
        OpenSealedBookData Data = e.protoObj as OpenSealedBookData;
        string message = string.Empty;
        switch (Data.Ret)
        {
            case 0:
                {
                    // If the view is already open it is refreshed through an event. Otherwise a
                    // new DTSBDayBookContent built from the reply is pushed, so the data reaches
                    // the view either way.
                    if (UISystem.IsUIOpen(UIType.DTSBDayBookView))
                    {
                        LogicEvnetSystem.Publish("OpenSealedBookData", "DTSBDayBookView", Data);
                    }
                    else
                    {
                        UISystem.Push(new DTSBDayBookContent(Data));
                    }
                }
                break;
            case -1:
                message = "没有物品数据";
                break;
            case -2:
                message = "没有遁甲天书配置数据";
                break;
            case -3:
                message = "背包没有足够的位置";
                break;
            case -4:
                message = "扣除物品失败";
                break;
            case -5:
                message = "获取随机权重组失败";
                break;
            case -6:
                message = "获取随机组失败";
                break;
            case -7:
                message = "购买的物品不是遁甲天书";
                break;
            case -8:
                message = "购买遁甲天书失败";
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(message));
    }

    /// <summary>
    /// 处理收到技能领悟返回
    /// </summary>
    /// <param name="e"></param>
    public static void OnSkillUnderstandRespond(NetworkEventArgs e)
    {
        // Expects the result code and the skill ID as the first two fields.
        int result = Convert.ToInt32(e.fields[0]);
        //skillid
        int skillid = Convert.ToInt32(e.fields[1]);

        string message = string.Empty;

        // A newly understood skill is looked up at level 1, so skill 205 uses key 205001.
        int key = skillid * 1000 + 1;
        SkillLogicData skillLogic = null;
        DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(key, out skillLogic);
        if (skillLogic != null)
        {
            // CostItem is read as "goodsId:…" separated by colons. At least two parts are needed,
            // and only the first is parsed as the goods ID.
            string[] costItem = skillLogic.CostItem.Split(':');
            if (costItem.Length > 1)
            {
                int goodsId = int.Parse(costItem[0]);
                List<GoodsData> goodsList = GlobalMethod.GetGoodsDatasByID(goodsId);
                // Every bag entry with that goods ID is republished so the UI redraws its count.
                // This runs before the result is checked, so it also happens on failure codes.
                foreach (GoodsData goods in goodsList)
                {
                    LogicEvnetSystem.Publish(LogicEventType.EVE_Mod_GoodsValueGROUP_UI, goods);
                }
            }
        }

        switch (result)
        {
            case 0:
                // Success only writes a log line, so no success text is set for the hint.
                NKDebugTool.LogError("技能领悟成功:" + skillid);
                break;
            case -1:
                message = "技能已领悟";
                break;
            case -2:
                message = "没有找到技能配置";
                break;
            case -3:
                message = "技能前置技能等级不符合条件";
                break;
            case -4:
                message = "修为不足";
                break;
            case -5:
                message = "已达技能最大等级";
                break;
            case -6:
                message = "人物等级不足";
                break;
            case -7:
                message = "所需经验不足";
                break;
            case -8:
                message = "所需金币不足";
                break;
            case -9:
                message = "技能书配置错误";
                break;
            case -10:
                message = "没有所需技能书";
                break;
            case -11:
                message = "扣除经验失败";
                break;
            case -12:
                message = "扣除金币失败";
                break;
            case -13:
                message = " 扣除道具失败";
                break;
            default:
                message = "未知错误码";
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(message));
    }

    /// <summary>
    /// 处理技能解锁
    /// </summary>
    /// <param name="e"></param>
    public static void OnSkillUnlockRespond(NetworkEventArgs e)
    {
        // Expects page, seat, a value and the skill ID. The value field is parsed but not used
        // below.
        int page = Convert.ToInt32(e.fields[0]);
        int seat = Convert.ToInt32(e.fields[1]);
        int value = Convert.ToInt32(e.fields[2]);
        int skillid = Convert.ToInt32(e.fields[3]);

        // If the seat already has an entry only its SkillId changes. Otherwise a new entry is
        // added and marked unlocked with SearUnlock = 1.
        if (GameGlobal.Data.roleData.skillEquipData[page].PageData.ContainsKey(seat))
        {
            GameGlobal.Data.roleData.skillEquipData[page].PageData[seat].SkillId = skillid;
        }
        else
        {
            SkillEquipPageDataData pageDataData = new SkillEquipPageDataData();
            pageDataData.SearUnlock = 1;
            pageDataData.Seat = seat;
            pageDataData.SkillId = skillid;
            GameGlobal.Data.roleData.skillEquipData[page].PageData.Add(seat, pageDataData);
        }

        // When the role has already learned the skill, the UI gets the seat and the level-specific
        // key, for example skill 101 at level 2 gives 101002. Otherwise SkillIconCell is told the
        // page's SkillPage.
        SkillData tempSkill = GameGlobal.Data.roleData.SkillDataList.Find(x => x.SkillID == skillid);
        if (tempSkill != null)//学习了技能数据显示技能
        {
            int id = tempSkill.SkillID * 1000 + tempSkill.SkillLevel;
            LogicEvnetSystem.Publish("even_skill_unlock", LogicEventName.GROUP_UI, seat, id);
        }
        else//必无跳转页面，名字会变动
        {
            LogicEvnetSystem.Publish("TransReplaceSkill", "SkillIconCell", GameGlobal.Data.roleData.skillEquipData[page].SkillPage);
        }
    }

    /// <summary>
    /// 处理技能装备变更
    /// </summary>
    /// <param name="e"></param>
    public static void OnSkillEquipmentRespond(NetworkEventArgs e)
    {
        // Handles the result of a skill equip change. The message is chosen first and shown before
        // any state is updated.
        ReplaceSkillEquipToClient Data = e.protoObj as ReplaceSkillEquipToClient;
        string message = string.Empty;
        switch (Data.Ret)
        {
            case 0:
                message = "切换成功";
                break;
            case -1:
                message = "技能替换请求数据为空";
                break;
            case -2:
                message = "变身技能不能替换";
                break;
            case -3:
                message = "标签页未解锁";
                break;
            case -4:
                message = "技能孔位未解锁";
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(message));
        if (Data.Ret == 0)
        {
            int page = Data.skillEquipData.SkillPage;
            // The received page replaces local data only when that page number already exists
            // locally. An unknown page is not added, but the events below still fire.
            if (GameGlobal.Data.roleData.skillEquipData.ContainsKey(page))
                GameGlobal.Data.roleData.skillEquipData.AddOrReplace(page, Data.skillEquipData);

            Dictionary<int, SkillEquipPageDataData>  skillEquips = Data.skillEquipData.PageData;
            // One replacement event is published per seat in the received page, so every slot on
            // that page redraws.
            foreach (var d in skillEquips.Values)
            {
                LogicEvnetSystem.Publish("even_skill_replacement", LogicEventName.GROUP_UI, d.Seat, d.SkillId, false);
            }

            LogicEvnetSystem.Publish("even_ChangeSkill_replacement", LogicEventName.GROUP_UI);

            //跳过冷却刷新全身技能
            LogicEvnetSystem.Publish(LogicEventType.REFRESHFULLSKILLID, null);
        }
    }

    public static void Response_BufferDataRefresh(NetworkEventArgs e)
    {
        // Handles a buff refresh. If protoObj is not BufferData, nothing happens.
        BufferData data = e.protoObj as BufferData;
        if (data != null)
        {
            // The buff is stored globally before the character lookup, so it is kept even when the
            // character is not currently in the world.
            GlobalMethod.AddBufferData(data);
            NKCharacterInfo nkInfo = WorldSystem.Instance.GetCharacterById(data.RoleID);

            if (nkInfo == null)
                return;
            Buff buff = nkInfo.AddBuff(data, true);

            if (data.RoleID == GameGlobal.Data.RoleID)
            {
                // The remaining buff time is divided by 1000 into a float for the local player, so
                // 2500 becomes 2.5.
                float leftDuration = buff.BuffLeftTime() / 1000f;
                LogicEvnetSystem.Publish(LogicEventType.EVE_AddBuffToMyself, buff, leftDuration);
            }
            else
            {
                // For other characters the divided time is cast to long and truncated, so 2500
                // becomes 2.
                LogicEvnetSystem.Publish("OtherBufferRefresh", "AddBuff", buff, (long)(buff.BuffLeftTime() / 1000f));
                // Only for this one buffer ID on another character, SetPlayerUnreal is called with
                // false on that role's GameObj.
                if (data.BufferID == 8000073)
                {
                    TeldeRia.Common.Effect.NKEffectInterface.Instance.SetPlayerUnreal(WorldSystem.Instance.GetRoleInfo(data.RoleID).GameObj, false);
                }
            }
        }
    }
}
