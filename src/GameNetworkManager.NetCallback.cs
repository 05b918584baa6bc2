/*
 * Handles server responses for the partial GameNetworkManager singleton. Each static handler takes
 * a NetworkEventArgs holding either string fields or a deserialized protocol object and parses it.
 * It then updates shared client state on GameGlobal.Data, such as role currencies, exam type and
 * exam end time, and shows the result through HintMsgView hints, battle chat lines, UI pushes and
 * pops, and LogicEvnetSystem events. Several exam handlers share ExamType and ExamLeftTime: a
 * nonzero type with a future time marks an exam in progress, and setting type 0 with the time set
 * to now clears it. The inlay, unload, level-up and synthesis handlers all send failure codes
 * through StoneErrorCode.
 */
using TeldeRia.Common.Data;
using TeldeRia.Network;
using System;
using TeldeRia.Common;

using TeldeRia.Network.EventSystem;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UIFramework;

using System.Text;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, TeldeRia.Client.Kernel.IGameNetworkManager
{

    #region 金币 绑定金币 经验 rmb

    /// <summary>
    /// Field 0 is a role ID, field 1 the new absolute Gold total, and field 2 a flag where 1
    /// suppresses the gain message. For example, stored 100 and incoming 150 with flag 0 writes a
    /// chat line and a hint showing 50, then stores 150.
    /// </summary>
    public static void Respose_Money3Change(NetworkEventArgs e)
    {
        // If the count is not exactly three, the handler returns before any field is read, so the
        // indexing below never runs on a short array.
        if (!GameGlobal.AssertException(e.fields.Length == 3, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }

        // Only an update for the local role changes stored state; other role IDs skip it, but the
        // coin refresh at the end still runs.
        if (Convert.ToInt32(e.fields[0]) == GameGlobal.Data.roleData.RoleID)
        {
            int newGold = Convert.ToInt32(e.fields[1]);
            int oldGold = GameGlobal.Data.roleData.Gold;

            // The gain shown is the difference from the stored value, so a decrease or an
            // unchanged total is applied with no message.
            if (newGold > oldGold && Convert.ToInt32(e.fields[2]) != 1)
            {
                GameChatLogic.AddBattleChatMessage(string.Format(GameGlobal.GetLang("您获得{0}{1}"), newGold - oldGold,
                       PlayerInfo.GetStrName(PlayerInfo.Type.Money3)));

                HintMsgView.Hint(string.Format(GameGlobal.GetLang("您获得了{0}") + PlayerInfo.GetStrName(PlayerInfo.Type.Money3),
                    newGold - oldGold));
            }
            GameGlobal.Data.roleData.Gold = newGold;
        }

        // Runs for every message, whatever role ID arrived, so the money display is redrawn even
        // when nothing local changed.
        PlayerInfo.RefreshCoin(3);
        LaBaStateManager.RefreshTipAlive();
    }


    /**
    * 更新角色的棒棒糖
    */
    public static void ResponseLollipopChange(NetworkEventArgs e)
    {
        // Reads fields 0 and 1 with no count check, so the message must carry at least two fields
        // or indexing throws.
        if (Convert.ToInt32(e.fields[0]) == GameGlobal.Data.roleData.RoleID)
        {
            int Gold = Convert.ToInt32(e.fields[1]);

            // For example, stored 5 and incoming 8 gives 3 and a hint. Incoming 3 gives -2, so no
            // hint is shown, but the stored count is still replaced with 3.
            int newData = Gold - GameGlobal.Data.roleData.BangbangTang;
            if (newData > 0)
            {

                HintMsgView.Hint(string.Format(GameGlobal.GetLang("获得{0}个棒棒糖"), newData));
            }

            GameGlobal.Data.roleData.BangbangTang = Gold;
            // Unlike the gold handler, the refresh and the event fire only when the update is for
            // the local role.
            PlayerInfo.RefreshCoin((int)PlayerInfo.Type.Lolipop);
            LogicEvnetSystem.Publish("OneArmBandit_RefreshBangBangTang", LogicEventName.GROUP_UI);
        }
    }

    /**
         * 更新角色的绑金 绑金2
         */
    public static void Respose_UserMoneyChange(NetworkEventArgs e)
    {

        if (!GameGlobal.AssertException(e.fields.Length == 3, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }

        //角色ID
        int roleId = Convert.ToInt32(e.fields[0]);

        //判断是否我的角色
        if (GameGlobal.Data.roleData != null && roleId == GameGlobal.Data.roleData.RoleID)
        {
            //新的绑定金币
            int MyMoney = Convert.ToInt32(e.fields[1]);
            // The null check on roleData above keeps this read from failing before role data is
            // loaded; without it, the handler just refreshes the display.
            int OldMoney = GameGlobal.Data.roleData.UserMoney;

            // Same rule as for Gold: show only a positive gain, and only when field 2 is not 1.
            // For example, 20 to 70 reports 50.
            if (MyMoney > OldMoney && Convert.ToInt32(e.fields[2]) != 1)
            {
                GameChatLogic.AddBattleChatMessage(string.Format(GameGlobal.GetLang("您获得{0}{1}"), MyMoney - OldMoney, PlayerInfo.GetStrName(PlayerInfo.Type.Money4)));

                HintMsgView.Hint(string.Format(GameGlobal.GetLang("您获得了{0}") + PlayerInfo.GetStrName(PlayerInfo.Type.Money4), MyMoney - OldMoney));
            }


            //更新钱包值
            GameGlobal.Data.roleData.UserMoney = MyMoney;
        }

        // Refreshes coin slot 4 unconditionally, mirroring the gold handler's slot 3 refresh.
        PlayerInfo.RefreshCoin(4);
    }

    #endregion

    #region 科举考试

    /// <summary>
    /// The notice is ignored entirely while the current map belongs to the JingJiChang scene class,
    /// so no exam time is stored there.
    /// </summary>
    public static void OnAnswerPrepareNotify(NetworkEventArgs e)
    {
        SceneUIClasses uiClass = GameGlobal.GetMapSceneUIClass(-1);
        if (uiClass == SceneUIClasses.JingJiChang)
        {
            return;
        }
        int curStatus = Convert.ToInt32(e.fields[0]);
        int residueTime = Convert.ToInt32(e.fields[1]);

        // Kept as an absolute end moment on the corrected clock, not as a duration. For example,
        // residueTime 300 stores now plus five minutes, and the value stays correct as time
        // passes.
        GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime().AddSeconds(residueTime);

        GameSceneNode.Instance.ShowExamNotify(curStatus, residueTime);
    }

    /**
    * 响应开始乡试请求
    */
    public static void Response_OnProvincial(NetworkEventArgs e)
    {
        // Result 0 marks the provincial exam as active; -4 ends it; any other Result leaves exam
        // state unchanged.
        ExamProvincialData data = e.protoObj as ExamProvincialData;

        if (data.Result == 0)
        {
            GameGlobal.Data.ExamType = 1;
            GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime().AddSeconds(data.LeftTime);

            // The static data is assigned before either branch runs, so both a refreshed open view
            // and a newly pushed one read the latest question set.
            AnswerProvincialView.provincialData_ = data;
            // An open view is updated through an event rather than pushed again, which avoids
            // stacking a second copy.
            if (UISystem.IsUIOpen(UIType.AnswerProvincialView))
            {
                LogicEvnetSystem.Publish("ProvincialAnswerData", "Answer");
            }
            else
            {
                AnswerProvincialContext context = new AnswerProvincialContext();
                UISystem.Push(context, false);
            }             
        }
        else if (data.Result == -4)
        {
            // Ending resets the type to 0 and the end time to now, the same clearing pattern the
            // other exam handlers use.
            GameGlobal.Data.ExamType = 0;
            GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime();
            // The reward dialog is offered only when CurrentNum is exactly 3; other counts just
            // end the exam quietly.
            if (data.CurrentNum == 3)
            {
                string[] m_buttons = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetIDLang("确定") };
                string title = GameGlobal.GetLang("提示");
                string content = GameGlobal.GetLang("你已完成本周两轮答题，尚有双倍奖励未领取，是否直接领取双倍答题奖励？");

                string[] m_btnNames = m_buttons;
                // The callback treats index 2 as the confirm choice and sends the reward request;
                // index 1 does nothing.
                HintMsgView.ShowMessageBox(title, content, m_btnNames, (int i) =>
                {
                    switch (i)
                    {
                        case 1:

                            break;
                        case 2:
                            StartExam_Provincial_GetReward();
                            break;
                    }
                }, "default");
            }
        }
    }



    /**
     * 响应结束乡试请求
     */
    public static void OnProvincialEnd(NetworkEventArgs e)
    {
        // Clears exam state and sets a static flag on the view instead of closing it, leaving the
        // view to react to the end itself.
        GameGlobal.Data.ExamType = 0;
        GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime();
        AnswerProvincialView.answerEndNotify = true;
    }

    /**
     * 响应开始殿试请求
     */
    public static void Response_OnPalacel(NetworkEventArgs e)
    {
        // Stays active while CurIndex is below 20 and Result is not negative. For example,
        // CurIndex 19 with Result 0 continues, while CurIndex 20 or Result -1 clears state and
        // pops the view.
        ExamNationalData data = e.protoObj as ExamNationalData;

        if (data.CurIndex < 20 && data.Result > -1)
        {
            GameGlobal.Data.ExamType = 1;
            // The end time here is a fixed 59 minutes from now, not a value taken from the
            // message.
            GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime().AddMinutes(59);

            // Set before the open-or-push choice so either path shows the current question.
            AnswerPalacelView.palacelData_ = data;

            if (UISystem.IsUIOpen(UIType.AnswerPalacelView))
            {
                LogicEvnetSystem.Publish("PalacelAnswerData", "Answer");
            }
            else
            {
                UISystem.Push(new AnswerPalacelContext(), false);
            }
        }
        else
        {
            GameGlobal.Data.ExamType = 0;
            GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime();

            UISystem.Pop(UIType.AnswerPalacelView);
        }
    }


    #endregion

    #region 副本每日任务
    // 每日任务
    public static void CallBackDailyTaskMeet(NetworkEventArgs e)
    {
        // Ret -1 is only logged; Ret 0 is forwarded; any other Ret is ignored.
        DailyTaskClientData dailyTaskClientData = e.protoObj as DailyTaskClientData;
        if (dailyTaskClientData.Ret == -1)
        {
            LogSystem.Info(GameGlobal.GetLang("配置出错"));
        }
        else if (dailyTaskClientData.Ret == 0)
        {
            // 任务完成
            if (TaskManager.shared != null)
            {
                TaskManager.shared.CallBackMeetTaskData(dailyTaskClientData.data);
            }
        }
    }
    #endregion
    #region 公会
    /// <summary>
    /// 公会战库
    /// </summary>
    public static void CHANNELFIGHT_NOTIFY(NetworkEventArgs e)
    {
        // Builds one line per entry. For example, type 2, addorsub 0, value 10 and percent 1 gives
        // 死亡扣除10%耐久, while type 0 gives only 您已经死亡.
        FightMessage message = (e.protoObj as FightMessage);
        if (message != null)
        {
            for (int i = 0; i < message.value.Count; i++)
            {
                MessageTypeNotify temp = message.value[i];

                // A fresh builder per entry keeps text from one entry out of the next.
                StringBuilder sb = new StringBuilder();

                // Type 3 adds an automatic-repair prefix before the normal change text.
                if (temp.type == 3)
                {
                    sb.Append(GameGlobal.GetLang("自动修理"));
                }

                // Type 0 has no amount, so the verb and value part is skipped for it.
                if (temp.type != 0)
                {
                    // An addorsub value other than 0 or 1 adds no verb, so only the number
                    // appears.
                    if (temp.addorsub == 1)
                    {
                        sb.Append(GameGlobal.GetLang("死亡增加"));
                    }
                    else if (temp.addorsub == 0)
                    {
                        sb.Append(GameGlobal.GetLang("死亡扣除"));
                    }
                    sb.Append(temp.value);
                    if (temp.percent == 1)
                    {
                        sb.Append("%");
                    }
                }
                // Types above 3 get no label, leaving only the verb and value text.
                switch (temp.type)
                {
                    case 0:
                        sb.Append(GameGlobal.GetLang("您已经死亡"));
                        break;
                    case 1:
                        sb.Append(GameGlobal.GetLang("经验"));
                        break;
                    case 2:
                        sb.Append(GameGlobal.GetLang("耐久"));
                        break;
                    case 3:
                        sb.Append(GameGlobal.GetLang("金币"));
                        break;
                }

                // The floating hint appears only when flutter is 1; the battle chat line below is
                // written for every entry.
                if (temp.flutter == 1)
                {
                    HintMsgView.Hint(sb.ToString());
                }

                GameChatLogic.AddBattleChatMessage(sb.ToString());
            }
        }
    }

    #endregion

    /// <summary>
    /// 队长激活请求回调
    /// </summary>
    /// <param name="e"></param>
    static void CallBackAliveDijing(NetworkEventArgs e)
    {
        // Needs three fields; the name in field 2 is used only in the code 15 message. Code 1
        // reports success, and codes with no case, such as 14, show nothing.
        int index = int.Parse(e.fields[0]);
        int errorCode = int.Parse(e.fields[1]);
        string name = e.fields[2];

        switch (errorCode)
        {
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("没有公会"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("激活npc 不符合要求"));
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("不在公会场景"));
                break;
            case 5:
                HintMsgView.Hint(GameGlobal.GetLang("没有公会场景数据"));
                break;
            case 6:
                HintMsgView.Hint(GameGlobal.GetLang("激活npc 未找到"));
                break;
            case 7:
                HintMsgView.Hint(GameGlobal.GetLang("npc已经被激活"));
                break;
            case 8:
                HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
                break;
            case 9:
                HintMsgView.Hint(GameGlobal.GetLang("不是队长"));
                break;
            case 10:
                HintMsgView.Hint(GameGlobal.GetLang("有人未达到最小等级"));
                break;
            case 11:
                HintMsgView.Hint(GameGlobal.GetLang("队伍里有其他公会成员"));
                break;
            case 12:
                HintMsgView.Hint(GameGlobal.GetLang("人数不足3人，无法挑战"));
                break;
            case 13:
                HintMsgView.Hint(GameGlobal.GetLang("只能激活本公会的npc"));
                break;
            case 15:
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}不在附近，无法挑战"), name));
                break;
            case 1:
                HintMsgView.Hint(GameGlobal.GetLang("激活成功"));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 队员激活请求回调
    /// </summary>
    /// <param name="e"></param>
    static void CallBackAliveDijingLeader(NetworkEventArgs e)
    {
        // Same code table as the handler above and needs only two fields, but code 15 shows a
        // distance message without any name.
        int index = int.Parse(e.fields[0]);
        int errorCode = int.Parse(e.fields[1]);

        switch (errorCode)
        {
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("没有公会"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("激活npc 不符合要求"));
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("不在公会场景"));
                break;
            case 5:
                HintMsgView.Hint(GameGlobal.GetLang("没有公会场景数据"));
                break;
            case 6:
                HintMsgView.Hint(GameGlobal.GetLang("激活npc 未找到"));
                break;
            case 7:
                HintMsgView.Hint(GameGlobal.GetLang("npc已经被激活"));
                break;
            case 8:
                HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
                break;
            case 9:
                HintMsgView.Hint(GameGlobal.GetLang("不是队长"));
                break;
            case 10:
                HintMsgView.Hint(GameGlobal.GetLang("有人未达到最小等级"));
                break;
            case 11:
                HintMsgView.Hint(GameGlobal.GetLang("队伍里有其他公会成员"));
                break;
            case 12:
                HintMsgView.Hint(GameGlobal.GetLang("人数不足3人，无法挑战"));
                break;
            case 13:
                HintMsgView.Hint(GameGlobal.GetLang("只能激活本公会的npc"));
                break;
            case 15:
                HintMsgView.Hint(GameGlobal.GetLang("距离太远"));
                break;
            case 1:
                HintMsgView.Hint(GameGlobal.GetLang("激活成功"));
                break;
            default:
                break;
        }
    }

    #region 宝石

    /// <summary>
    /// Maps the shared negative failure codes for the gem handlers to hints; codes outside -1 to
    /// -10 show nothing.
    /// </summary>
    private static void StoneErrorCode(int errorCode)
    {
        switch (errorCode)
        {
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("空"));
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("已存在同类型宝石"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("该孔已镶嵌"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("使用物品失败"));
                break;
            case -5:
                // Code -5 shows a hint and also opens a confirm dialog, the only case here that
                // does both.
                HintMsgView.Hint(GameGlobal.GetLang("水晶不足"));

                string[] m_buttons = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                string title = GameGlobal.GetLang("提示");
                string content = GameGlobal.GetLang("您的水晶不足，是否前往兑换");

                string[] m_btnNames = m_buttons;
                // Choosing index 2 pushes the exchange shop UI; index 1 closes with no action.
                HintMsgView.ShowMessageBox(title, content, m_btnNames, (int i) =>
                {
                    switch (i)
                    {
                        case 1:
                               
                            break;
                        case 2:
                            UISystem.Push(new ShopUIExchangeContent(), false);
                            break;
                    }
                }, "default");

                break;
            case -6:
                HintMsgView.Hint(GameGlobal.GetLang("该宝石不可合成"));
                break;
            case -7:
                HintMsgView.Hint(GameGlobal.GetLang("等级不足"));
                break;
            case -8:
                HintMsgView.Hint(GameGlobal.GetLang("装备穿戴需求的等级提升"));
                break;
            case -9:
                HintMsgView.Hint(GameGlobal.GetLang("不能升级到相同等级"));
                break;
            case -10:
                HintMsgView.Hint(GameGlobal.GetLang("背包已满"));
                break;
        }
    }

    public static void StoneBack_OpenHole(NetworkEventArgs e)
    {
        // Both fields are parsed with int.Parse, so non-numeric text in either one throws before
        // the switch runs.
        int machiningResult = int.Parse(e.fields[0]);
        int curvol = int.Parse(e.fields[1]);
        switch (machiningResult)
        {
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("未找到该物品"));
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("孔数超出上限"));
                break;
            // Code -3 is handled silently, with no hint.
            case -3:
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("扣除失败"));
                break;
            case -5:
                HintMsgView.Hint(GameGlobal.GetLang("其他错误"));
                break;
            case -6:
                HintMsgView.Hint(GameGlobal.GetLang("无钻不能打孔"));
                break;
            case 1:
                HintMsgView.Hint(GameGlobal.GetLang("打孔成功"));
                break;
        }
    }

    /// <summary>
    /// 镶嵌宝石
    /// </summary>
    /// <param name="e"></param>
    public static void StoneBack_InlayStone(NetworkEventArgs e)
    {
        // Code 1 means success; every other code is passed to StoneErrorCode.
        int errorCode = int.Parse(e.fields[0]);
        if (errorCode == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("镶嵌成功"));
        }
        else
        {
            StoneErrorCode(errorCode);
        }
    }

    /// <summary>
    /// 卸下宝石
    /// </summary>
    public static void StoneBack_UnLoadStone(NetworkEventArgs e)
    {
        int errorCode = int.Parse(e.fields[0]);
        if (errorCode == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("卸下成功"));
        }
        else
        {
            StoneErrorCode(errorCode);
        }
    }

    /// <summary>
    /// 摘除宝石
    /// </summary>
    public static void StoneBack_ModStone(NetworkEventArgs e)
    {
        // Only modeType 3 is processed; a different type or a payload of another class does
        // nothing.
        var temp = e.protoObj as HolesDataToClient;
        if (temp != null && temp.modeType == 3)
        {
            GoodsData _goodData = GameGlobal.GetGoodsDataByDbID(temp.gooddbid);

            if (_goodData != null)
            {
                // The local item's binding and hole states are overwritten in place, and then the
                // inlay refresh event tells the UI to redraw from them.
                _goodData.Binding = temp.binding;
                _goodData.HoleStates = temp.HoleStates;
                LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshInlayGem, LogicEventName.GROUP_UI);
                GoodNode config = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_goodData.GoodsID);

                // If the item counts as a task item by its config, the side-box task list is
                // refreshed as well, since a change to it may affect task progress.
                if (config != null && GlobalMethod.JuageTaskGoods(config))
                {
                    if (null != MainUI_SideBox.shared)
                    {
                        MainUI_SideBox.shared.RefreshTask(false);
                    }                    
                }
            } 
        }
    }

    /// <summary>
    /// 宝石升级
    /// </summary>
    public static void StoneBack_StoneLevelUp(NetworkEventArgs e)
    {
        int errorCode = int.Parse(e.fields[0]);
        if (errorCode == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("升级成功"));
        }
        else
        {
            StoneErrorCode(errorCode);
        }
    }

    /// <summary> 
    /// 宝石合成
    /// </summary>
    public static void StoneBack_StoneSynthesis(NetworkEventArgs e)
    {
        int errorCode = int.Parse(e.fields[0]);
        if (errorCode == 1)
        {
            // Success publishes the merge refresh event and shows no hint, unlike the other gem
            // handlers.
            LogicEvnetSystem.Publish("GemMergeRefresh", "Smithy");
        }
        else
        {
            StoneErrorCode(errorCode);
        }
    }


    /// <summary>
    /// 更新宝石词条
    /// </summary>
    public static void StoneBack_UpdateStone(NetworkEventArgs e)
    {
        // The item is found by the gdbid inside JewelAttri. Types 0 and 1 replace its attributes;
        // type 2 replaces the combination effect and publishes a refresh. Other types change
        // nothing.
        JewelDataToClient jewelData = e.protoObj as JewelDataToClient;

        if (jewelData != null)
        {
            GoodsData _goodData = GameGlobal.GetGoodsDataByDbID(jewelData.JewelAttri.gdbid);
            
            // An item that is not held locally stops the handler, so no field is written.
            if (_goodData == null) return;

            if (jewelData.Type == 0 || jewelData.Type == 1)
            {
                _goodData.JewelAttri = jewelData.JewelAttri;
            }
            //最强宝石
            else if (jewelData.Type == 2)
            {
                _goodData.GemCombinationEff = jewelData.JewelAttri;              
                LogicEvnetSystem.Publish("RefreshStoneSmurf", LogicEventName.GROUP_UI);
            }
        }
    }
    #endregion

    #region 活跃度

    public static void Res_activeValue(NetworkEventArgs e)
    {
        // Stored directly with no range check; the value replaces the previous one.
        int activeValue = System.Convert.ToInt32(e.fields[0]);
        PlayerInfo.ActivityValue = activeValue;
    }


    #endregion


    #region 科举
    /// <summary>
    /// 响应结束殿试请求
    /// </summary>
    public static void OnPalacelEndNotify(NetworkEventArgs e)
    {

        // The answer view is closed before the outcome is checked, so it closes for every outcome,
        // including ones no branch below handles.
        int isAnswered = System.Convert.ToInt32(e.fields[0]);
        int isTopPass = System.Convert.ToInt32(e.fields[1]);
        int curTime = System.Convert.ToInt32(e.fields[2]);

        UISystem.CloseView(UIType.AnswerPalacelView, false);

        //一甲状元
        if (isAnswered == 1 && isTopPass == 1)
        {
            // In this branch ExamType is not reset, so the exam stays active until now plus
            // curTime. For example, curTime 600 gives ten minutes.
            GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime();
            GameGlobal.Data.ExamLeftTime = GameGlobal.Data.ExamLeftTime.AddSeconds(curTime);
            GameSceneNode.Instance.ShowExamNotify(2, 15);
        }
        //二甲进士
        else if (isAnswered == 1 && isTopPass == 0)
        {
            GameSceneNode.Instance.ShowExamNotify(3, 0);
            GameGlobal.Data.ExamType = 0;
            GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime();
        }
        //答题时间到了
        else if (isAnswered == 2)
        {
            GameSceneNode.Instance.ShowExamNotify(4, 0);
            GameGlobal.Data.ExamType = 0;
            GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime();
        }
    }
    /// <summary>
    /// 组队答题 队长通知
    /// </summary>
    /// <param name="e"></param>
    public static void OnTeamLeaderNotify(NetworkEventArgs e)
    {
        // A positive answerId opens the team question; zero or negative is ignored without a
        // message.
        int answerId = System.Convert.ToInt32(e.fields[0]);
        int leftTime = System.Convert.ToInt32(e.fields[1]);
        int allTime = System.Convert.ToInt32(e.fields[2]);

        if (answerId > 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("恭喜您，触发组队惊喜问答!"));
            AnswerTeamData answerTeamData = new AnswerTeamData();
            answerTeamData.questionID = answerId;
            answerTeamData.allTime = allTime;
            answerTeamData.leftTime = leftTime;
            answerTeamData.rightId = 0;
            // Marks this as the leader payload, apart from the member variant below, which uses
            // 902. rightId is fixed at 0 here.
            answerTeamData.cmdID = 900;
            // Stored statically on the chat box as well as published, so the chat box holds the
            // current question.
            MainUI_ChatBox.answerTeamData = answerTeamData;
            LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswerData", answerTeamData);
        }
    }

    /// <summary>
    /// 组队答题 队伍通知
    /// </summary>
    /// <param name="e"></param>
    public static void OnTeamMemberNotify(NetworkEventArgs e)
    {
        // Needs four fields; field 3 carries rightId, which the leader notice lacks.
        int answerId = System.Convert.ToInt32(e.fields[0]);
        int leftTime = System.Convert.ToInt32(e.fields[1]);
        int allTime = System.Convert.ToInt32(e.fields[2]);
        int rightId = System.Convert.ToInt32(e.fields[3]);
        if (answerId > 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("恭喜您所在的队伍，触发惊喜问答，回答出队长所提交的问题，可获得大量经验奖励"));
            AnswerTeamData answerTeamData = new AnswerTeamData();
            answerTeamData.questionID = answerId;
            answerTeamData.allTime = allTime;
            answerTeamData.leftTime = leftTime;
            answerTeamData.rightId = rightId;
            answerTeamData.cmdID = 902;
            MainUI_ChatBox.answerTeamData = answerTeamData;
            LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswerData", answerTeamData);
        }
        else
        {
            // Negative IDs are failure codes; -2 and -5 show the same text, and unlisted codes
            // show nothing.
            switch (answerId)
            {
                case -1:
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("不存在的答案"));
                    }
                    break;
                case -2:
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("您当前不在队伍中，无法回答问题"));
                    }
                    break;
                case -3:
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("答题已失效"));
                    }
                    break;
                case -4:
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("队长没有设置答案"));
                    }
                    break;
                case -5:
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("您当前不在队伍中，无法回答问题"));
                    }
                    break;
                case -6:
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("已经回答过问题"));
                    }
                    break;
                case -7:
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("队长已被变更，无法回答问题"));
                    }
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 获取殿试结账时间
    /// </summary>
    /// <param name="obj"></param>
    private static void OnGetPlaceChance(NetworkEventArgs obj)
    {
        // Uses fixed status 5 and 15 seconds, ignoring the payload entirely.
        int type = 5;
        int residueTime = 15;
        GameSceneNode.Instance.ShowExamNotify(type, residueTime);
    }

    /// <summary>
    /// 开始答排行问题回调
    /// </summary>
    /// <param name="obj"></param>
    private static void OnGetPlaceTypequestion(NetworkEventArgs obj)
    {

        // When the guide UI is not in a safe state, the question is dropped, not queued.
        if (!GuideManager.IsGuideUISafe())
        {
            return;
        }

        // The question ID and type are put in static fields before the context is pushed, so the
        // new view can read them on creation.
        AnswerItemView.question_id = System.Convert.ToInt32(obj.fields[0]);
        AnswerItemView.type = System.Convert.ToInt32(obj.fields[1]);
        int residueTime = System.Convert.ToInt32(obj.fields[2]);

        AnswerItemContext context = new AnswerItemContext(residueTime);
        UISystem.Push(context, false);
    }

    /// <summary>
    /// 收到答题结果回调
    /// </summary>
    /// <param name="obj"></param>
    private static void OnGetItemAnswerResult(NetworkEventArgs obj)
    {
        int success = System.Convert.ToInt32(obj.fields[0]);
        int answer = System.Convert.ToInt32(obj.fields[1]);
        // The field must fit a 32-bit int; it is then widened to long for the comparison and
        // format.
        long exp = System.Convert.ToInt32(obj.fields[2]);

        if (exp > 0)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("您共获得{0}经验"), exp));
        }
    }
    /// <summary>
    /// 收到考试倒计时信息
    /// </summary>
    /// <param name="obj"></param>
    private static void OnGetPlaceType(NetworkEventArgs obj)
    {
        // Stores the type and end time first; if isTop is 1 both are overwritten. For example,
        // residue 60 with isTop 1 and isTopResidueTime 900 ends as type 4 at now plus 900 seconds.
        int type = System.Convert.ToInt32(obj.fields[0]);
        int residueTime = System.Convert.ToInt32(obj.fields[1]);
        int isTop = System.Convert.ToInt32(obj.fields[2]);
        int isTopResidueTime = System.Convert.ToInt32(obj.fields[3]);

        GameGlobal.Data.ExamType = type;
        GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime().AddSeconds(residueTime);

        if (isTop == 1)
        {
            GameGlobal.Data.ExamType = 4;
            GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime().AddSeconds(isTopResidueTime);
        }
    }

    /// <summary>
    /// 乡试奖励返回通知
    /// </summary>
    /// <param name="obj"></param>
    private static void R_ProvincialGetReward(NetworkEventArgs obj)
    {
        // Result 1 publishes a buff effect and a reward event; 2 to 5 show reasons; any other
        // value shows nothing.
        int success = System.Convert.ToInt32(obj.fields[0]);

        if (success == 1)
        {
            LogicEvnetSystem.Publish("BufferRefresh", "ShowAddeffect", 2);
            LogicEvnetSystem.Publish(LogicEventType.Eve_AnswerProvincialGetReward, success);
        }
        else if (success == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已经领取过奖励"));
        }
        else if (success == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有奖励"));
        }
        else if (success == 4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("领取失败"));
        }
        else if (success == 5)
        {
            HintMsgView.Hint(GameGlobal.GetLang("打完本轮题才能领奖"));
        }
    }

    #endregion

    #region 首充

    /// <summary>
    /// 首充相关点击按钮请求
    /// </summary>
    /// <param name="e"></param>
    public static void Response_RechargeAwardQuery(NetworkEventArgs e)
    {
        // Requires exactly four fields and an existing role before any state is touched.
        if (!GameGlobal.AssertException(e.fields.Length == 4, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }

        if (!GameGlobal.IsRoleExist())
        {
            return;
        }


        string flag = e.fields[0];
        // The amount arrives scaled by 100. For example, "650" becomes 6.5f.
        float number = Convert.ToSingle(e.fields[1]) / 100.0f;

        int resultFunc = Convert.ToInt32(e.fields[2]);

        int hitBtnValue = Convert.ToInt32(e.fields[3]);

        // Result type 1 maps flag "0", "1" or "2" to the first-recharge state. Any other flag
        // keeps the previous state, but both events are still published.
        if (resultFunc == 1) //type = 1, 首充
        {
            GlobalMethod.nRechargeMoney = number;
            switch (flag)
            {
                case "0":
                    {
                        GlobalMethod.ShouchongType = FirstRechargeType.NoRecharge;
                    }
                    break;
                case "1":
                    {
                        GlobalMethod.ShouchongType = FirstRechargeType.RechargeNoLingqv;
                    }
                    break;
                case "2":
                    {
                        GlobalMethod.ShouchongType = FirstRechargeType.RechargeYiLingqv;

                        // Flag "2" also sets CZTaskID to 1 on the role data.
                        GameGlobal.Data.roleData.CZTaskID = 1;
                    }
                    break;
            }

            LogicEvnetSystem.Publish("FirstRecharge", "ChongZhiText");
            LogicEvnetSystem.Publish("FirstRecharge", "ShouChong", flag);

        }
        // Type 44 publishes the flag and amount to the welfare view.
        if (resultFunc == 44) //type = 44
        {
            bool isEffective = WelfareView_Leijichongzhi.HadWholeAwards(flag);
            LogicEvnetSystem.Publish("NewInputFanLi", "WelfareView", flag, number);
        }
        // Type 38 stores the flag and amount globally, then publishes them. When hitBtnValue is 1
        // it also opens the reward view, but only if it is not already open.
        if (resultFunc == 38)  //type==38累计充值
        {
            GlobalMethod.nGlobalAwardFlag = flag;
            GlobalMethod.nRechargeMoney = number;

            LogicEvnetSystem.Publish("TotalCharge", "RechargeRewardView", flag);

            if (hitBtnValue == 1)
            {
                if (!UISystem.IsUIOpen(UIType.RechargeRewardView))
                {
                    UISystem.Push(new RechargeRewardViewContent(), false);
                }
            }
        }
        // Runs after every recognized message whatever its type, including types none of the
        // branches match.
        SystemOpenManager.Instance.TryShowShouChongBtn();

    }
    #endregion
}
