/*
 * Handles server replies and pushes for several game features: world boss keys and damage, guild
 * and world quiz questions, map branch lines, treasure-map use, matched team dungeons, seal stage
 * changes, funds, the red-packet quiz, keep-alive and relationship queries. Each handler reads
 * positional string fields or a deserialized protoObj from NetworkEventArgs. It then updates
 * shared static state (role data, static fields on MainUI_ChatBox, ChatView, GlobalMethod and
 * others) and publishes a LogicEvnetSystem event, pushes a view, queues a popup or shows a hint.
 * Quiz questions take two steps: the handler stores the data and a deadline and queues a popup,
 * and a callback pushes the view later, when the popup queue reaches it. Most handlers index
 * fields without checking the length, so each one depends on the server sending the expected field
 * count and order.
 */
using System;
using System.Collections.Generic;

using TeldeRia.Client.Kernel;
using TeldeRia.Client.Network;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Network.Core;
using TeldeRia.Network.Tool;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common.EvnetSystem;

using UnityEngine;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// Expects the role id in field 0 and the key flag in field 1. Only the local role's data is
    /// updated, but the event is published for every role id, so subscribers can mark a key holder
    /// who is not the local player.
    /// </summary>
    public static void response_updateWorldBossKey(NetworkEventArgs e)
    {
        // Null fields are ignored, and so is an array with fewer than two fields.
        if(e.fields==null)
        {
            return;
        }
        if(e.fields.Length >= 2)
        {
            int roleid = Convert.ToInt32(e.fields[0]);
            int haveKey = Convert.ToInt32(e.fields[1]);
            if(roleid == GameGlobal.Data.RoleID)
            {
                GameGlobal.Data.roleData.IsKeyGoods = haveKey;
            }
            LogicEvnetSystem.Publish("updateWBKeyTag", "WorldBoss", new object[]{ roleid, haveKey });
        }
    }

    public static void notifyHurtAndExp(NetworkEventArgs e)
    {
        if (e.fields == null)
        {
            return;
        }
        if (e.fields.Length >= 2)
        {
            int hurt = Convert.ToInt32(e.fields[0]);
            // Experience is read as a 64-bit value while damage is read as 32-bit, so experience
            // above int range still converts.
            long exp = Convert.ToInt64(e.fields[1]);
            // The template is localized before formatting, so the placeholders survive
            // translation.
            string msg = string.Format(GameGlobal.GetLang("您对世界首领造成{0}点伤害,获得经验:{1}"), hurt, exp);
            HintMsgView.Hint(msg);
        }
    }

    /// <summary>
    /// 公会答题
    /// </summary>
    public static void Response_NotifyGuildAnswerStart(NetworkEventArgs e)
    {
        // The phase is stored on MainUI_ChatBox before the role-data and level checks, so the chat
        // box knows the phase even when the notice is suppressed for this player.
        int stateID = Convert.ToInt32(e.fields[0]);
        MainUI_ChatBox.guildAnswerNoticeType = (GuildAnswerNoticeType)stateID;
        
        if(GameGlobal.Data.roleData == null)
            return ;

        int questionOpenLevel = 0;
        // The minimum level comes from the system parameter table. If the value does not parse as
        // an int, the level gate is skipped and the notice is published anyway. Example: a value
        // of "30" with role level 25 returns early, so nothing is published.
        string answerLevel = DataTableManager.Get<ConfigSystemParams>().Dict["ZhanMengcomeinNeed"].Value;
        if (Int32.TryParse(answerLevel, out questionOpenLevel))
        {
            if (GameGlobal.Data.roleData.Level < questionOpenLevel)
            {
                return;
            }
        }
        
        LogicEvnetSystem.Publish("GuildAnswerNotice", "ChatChannel", new object[] { stateID });
        
        string stateStr = string.Empty;
        // Phase ids 0, 1 and 2 each map to a label, and any other id is logged as an error.
        switch (stateID)
        {
            case 0:
                stateStr = "结束";
                break;
            case 1:
                stateStr = "预告阶段";
                break;
            case 2:
                stateStr = "开始阶段";
                break;
            default:
                Debug.LogErrorFormat("ERR: {0}", stateID);
                break;
        }
    }

    /// <summary>
    /// 接收公会问题
    /// </summary>
    public static void Response_GetGuildAnswerProblem(NetworkEventArgs e)
    {
        // While SwornPlayManager is playing its CG, the question is dropped entirely, and no data
        // or deadline is stored.
        if (SwornPlayManager.Instance.InPlayCG)
            return;

        // Expects seven fields in this order: question id, notice kind, remaining seconds, setter
        // role id, setter name, total time, correct answer.
        int problemID = Convert.ToInt32(e.fields[0]);
        int answerNotice = Convert.ToInt32(e.fields[1]);
        int leftTime = Convert.ToInt32(e.fields[2]);
        int roleID = Convert.ToInt32(e.fields[3]);
        string roleName = Convert.ToString(e.fields[4]);
        int allLeftTime = Convert.ToInt32(e.fields[5]);
        int rightAnswer = Convert.ToInt32(e.fields[6]);

        // 个人预设题目
        GuildAnswerData data = new GuildAnswerData();
        data.questionID = problemID;
        data.leftTime = leftTime;
        data.roleId = roleID;
        data.roleName = roleName;
        data.allTime = allLeftTime;
        data.rightAnswer = rightAnswer;
        string language = string.Empty;
        // Notice kind 1 stores the data on MainUI_ChatBox and queues a popup. Kind 2 stores the
        // data and an absolute end time on ChatView and publishes it to ChatView. Any other kind
        // builds the data but stores nothing.
        switch (answerNotice)
        {
            case 1:
                {
                    MainUI_ChatBox.guildAnswerData = data;
                    // The countdown is measured from when the question arrives, as the server's
                    // deadline is, so time spent waiting in the popup queue shortens it.
                    GuildAnswerView.dateTimeRight_ = GameGlobal.GetCorrectDateTime().AddSeconds(data.leftTime);

                    // The DelayPushArg carries the question data through the popup queue, so
                    // GuildAnswerPopupCallBack can build the view when the queue reaches this
                    // entry.
                    DelayPushArg subArg = new DelayPushArg();
                    subArg.m_Object = data;
                    UIPopupQueueManager.UIPopupQueue popupData = new UIPopupQueueManager.UIPopupQueue(PopupUIType.GuildAnswerView, 0, subArg, GuildAnswerPopupCallBack);
                    UIPopupQueueManager.Instance.AddPopup(popupData, true, true);
                }
                break;
            case 2:
                ChatView.guildAnswerData = data;
                ChatView.guildAnswerEndTime = GameGlobal.GetCorrectDateTime().AddSeconds(data.leftTime);
                LogicEvnetSystem.Publish("GuildAnswer", "ChatView", new object[] { data });
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(language));
    }

    /// <summary>
    /// Called by the popup queue with the argument given when the popup was added. The as-cast
    /// ignores any other EventArgs type, and a null m_Object pushes nothing.
    /// </summary>
    private static void GuildAnswerPopupCallBack(EventArgs a)
    {
        DelayPushArg args = a as DelayPushArg;
        if (args != null)
        {
            // A direct cast is used because the only producer shown,
            // Response_GetGuildAnswerProblem, always stores a GuildAnswerData here.
            GuildAnswerData data = (GuildAnswerData)args.m_Object;
            if (data != null)
            {
                UISystem.Push(new GuildAnswerContent(data), false);
            }
        }
    }

    /// <summary>
    /// 设置公会答案的回
    /// </summary>
    public static void Response_SetGuildAnswer(NetworkEventArgs e)
    {
        // Fields are the result code, the notice kind and the chosen option number. Only the
        // result code and, on success, the option number affect the hint.
        int reason = Convert.ToInt32(e.fields[0]);
        int answerNotice = Convert.ToInt32(e.fields[1]);
        int answerNum = Convert.ToInt32(e.fields[2]);
        
        string language = string.Empty;
        // Code 0 is success, and codes -1 to -6 each select a localized hint. Any other code
        // leaves the text empty.
        switch (reason)
        {
            case 0:
                string answer = string.Empty;
                // Option numbers 1 to 4 map to letters A to D, so answerNum 3 yields "C". Any
                // other number leaves the letter blank in the success message.
                if (answerNum == 1)
                {
                    answer = "A";
                }
                else if (answerNum == 2)
                {
                    answer = "B";
                }
                else if (answerNum == 3)
                {
                    answer = "C";
                }
                else if (answerNum == 4)
                {
                    answer = "D";
                }
                language = string.Format(GameGlobal.GetLang("出题成功！您选择了{0}项作为答案，相信能难倒一大片人吧！"), answer);                
                break;
            case -1:
                language = GameGlobal.GetLang("没有加入帮会");
                break;
            case -2:
                language = GameGlobal.GetLang("不存在的答案");
                break;
            case -3:
                language = GameGlobal.GetLang("现在不是设置答案阶段");
                break;
            case -4:
                language = GameGlobal.GetLang("答题数据为空");
                break;
            case -5:
                language = GameGlobal.GetLang("您不是出题者");
                break;
            case -6:
                language = GameGlobal.GetLang("已经设置过答案了");
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(language));
    }

    /// <summary>
    /// 回答公会问题的回应
    /// </summary>
    public static void Response_AnswerGuildProblem(NetworkEventArgs e)
    {
        // Uses the same three-field layout as the set-answer reply. Only the result code selects
        // the hint, and codes -5 and -6 carry answerer-side meanings here.
        int reason = Convert.ToInt32(e.fields[0]);
        int answerNotice = Convert.ToInt32(e.fields[1]);
        int answerNum = Convert.ToInt32(e.fields[2]);
        
        string language = string.Empty;
        switch (reason)
        {
            case 0:
                language = GameGlobal.GetLang("答题成功,可关注公会频道查看答题结果！");
                break;
            case -1:
                language = GameGlobal.GetLang("没有加入帮会");
                break;
            case -2:
                language = GameGlobal.GetLang("不存在的答案");
                break;
            case -3:
                language = GameGlobal.GetLang("现在不是设置答案阶段");
                break;
            case -4:
                language = GameGlobal.GetLang("答题数据为空");
                break;
            case -5:
                language = GameGlobal.GetLang("出题者不能回答问题");
                break;
            case -6:
                language = GameGlobal.GetLang("已经回答过问题");
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(language));
    }

    /// <summary>
    /// 接收世界答题问题
    /// </summary>
    public static void Response_GetWorldAnswerProblem(NetworkEventArgs e)
    {
        // Uses the same seven-field layout as the guild question, except that field 1 is the
        // answer type, which is also stored on the data.
        int questionID = Convert.ToInt32(e.fields[0]);
        int answerType = Convert.ToInt32(e.fields[1]);
        int leftTime = Convert.ToInt32(e.fields[2]);
        int roleID = Convert.ToInt32(e.fields[3]);
        string roleName = Convert.ToString(e.fields[4]);
        int allLeftTime = Convert.ToInt32(e.fields[5]);
        int rightAnswer = Convert.ToInt32(e.fields[6]);

        // 个人预设题目
        WorldAnswerData data = new WorldAnswerData();
        data.answerType = answerType;
        data.questionID = questionID;
        data.leftTime = leftTime;
        data.roleId = roleID;
        data.roleName = roleName;
        data.allTime = allLeftTime;
        data.rightAnswer = rightAnswer;
        string language = string.Empty;
        // Type 1 records when the question starts, tells the chat channel, and queues the popup.
        // Type 2 stores the data and end time in GlobalMethod and publishes to both ChatView and
        // the chat channel. Other types do nothing beyond the hint.
        switch (answerType)
        {
            case 1:
                DateTime time = GameGlobal.GetCorrectDateTime();
                // The start time is absolute. With leftTime 30 and a corrected clock at 12:00:00,
                // the start becomes 12:00:30, which WorldAnswerPopupCallBack later compares
                // against.
                GlobalMethod.worldAnswerStartTime = time.AddSeconds(data.leftTime);
                LogicEvnetSystem.Publish("WorldAnswerState", "ChatChannel", new object[] { data });

                // The popup is queued, not shown immediately, so other queued popups can come
                // first, and the callback decides at display time whether to show it.
                DelayPushArg subArg = new DelayPushArg();
                subArg.m_Object = data;
                UIPopupQueueManager.UIPopupQueue popupData = new UIPopupQueueManager.UIPopupQueue(PopupUIType.WorldAnswerView, 0, subArg, WorldAnswerPopupCallBack);
                UIPopupQueueManager.Instance.AddPopup(popupData, true, true);
                break;
            case 2:
                GlobalMethod.worldAnswerData = data;
                GlobalMethod.worldAnswerEndTime = GameGlobal.GetCorrectDateTime().AddSeconds(data.leftTime);
                LogicEvnetSystem.Publish("WorldAnswer", "ChatView", new object[] { data });
                LogicEvnetSystem.Publish("WorldAnswerState", "ChatChannel", new object[] { data });
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(language));
    }

    private static void WorldAnswerPopupCallBack(EventArgs a)
    {
        DelayPushArg args = a as DelayPushArg;
        if (args != null)
        {
            WorldAnswerData data = (WorldAnswerData)args.m_Object;
            if (data != null)
            {
                // If the queue reaches this popup at or after the stored start time, the popup is
                // marked finished without showing, so the queue moves on. Example: leftTime 30
                // with the popup reached after 40 seconds means it is skipped.
                if (GameGlobal.GetCorrectDateTime() >= GlobalMethod.worldAnswerStartTime)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.WorldAnswerView);
                }
                else
                {
                    UISystem.Push(new WorldAnswerContent(data), false);
                }
            }
        }
    }

    /// <summary>
    /// 设置世界答案的回应
    /// </summary>
    public static void Response_SetWorldAnswer(NetworkEventArgs e)
    {
        // Result codes here differ from the guild set-answer reply: -1 is an unknown answer, and
        // -6 means the question was declined.
        int reason = Convert.ToInt32(e.fields[0]);
        int answerType = Convert.ToInt32(e.fields[1]);
        int answerNum = Convert.ToInt32(e.fields[2]);

        string language = string.Empty;
        switch (reason)
        {
            case 0:
                // On success the chat box's world-quiz state is reset and the text stays empty.
                MainUI_ChatBox.instance.ResetWorldAnwser();
                break;
            case -1:
                // These texts are raw keys and are localized once at the final hint call.
                language = "不存在的答案";
                break;
            case -2:
                language = "现在不是设置答案阶段";
                break;
            case -3:
                language = "答题数据为空";
                break;
            case -4:
                language = "您不是出题者";
                break;
            case -5:
                language = "已经设置过答案了";
                break;
            case -6:
                language = "拒绝了答题";
                break;

        }
        HintMsgView.Hint(GameGlobal.GetLang(language));
    }

    /// <summary>
    /// 回答世界问题的回应
    /// </summary>
    public static void Response_AnswerWorldProblem(NetworkEventArgs e)
    {
        // Code 0 leaves the text empty. Code -6 is the level requirement for joining the world
        // quiz.
        int reason = Convert.ToInt32(e.fields[0]);
        int answerType = Convert.ToInt32(e.fields[1]);
        int answerNum = Convert.ToInt32(e.fields[2]);

        string language = string.Empty;
        switch (reason)
        {
            case 0:
                break;
            case -1:
                language = "不存在的答案";
                break;
            case -2:
                language = "现在不是设置答案阶段";
                break;
            case -3:
                language = "答题数据为空";
                break;
            case -4:
                language = "出题者不能回答问题";
                break;
            case -5:
                language = "已经回答过问题";
                break;
            case -6:
                language = "5级才能参与世界答题";
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(language));
    }

    /// <summary>
    /// 通知玩家被选中出题
    /// </summary>
    public static void Response_NotifyAnswerSubject(NetworkEventArgs e)
    {
        // Fields are the chosen setter's role id and the seconds left to decide. Roles other than
        // the current session's role ignore the notice.
        int roleid = Convert.ToInt32(e.fields[0]);
        int leftTime = Convert.ToInt32(e.fields[1]);
        if (roleid == GameGlobal.Data.CurrentSession.RoleID)
        {
            // The callback receives the button index, which follows the order of these labels.
            string[] btnLabels = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            string title = GameGlobal.GetLang("提示");
            string message = GameGlobal.GetLang("恭喜您被抽选为世界问答出题者，(<color=#ED4343>答对的人越多，您获得的奖励越丰富</color>),是否打开出题界面设置问题？");
            Action<int> msgBoxCallBack = (int i) =>
            {
                // Index 1 sends Request_SetIsAnswerWorld(2) and index 2 sends
                // Request_SetIsAnswerWorld(1). Any other index sends no request.
                switch (i)
                {
                    case 1:
                        Request_SetIsAnswerWorld(2);
                        break;
                    case 2:
                        Request_SetIsAnswerWorld(1);
                        break;
                }
            };
            // The server's remaining seconds are passed to the message box along with the
            // callback.
            HintMsgView.ShowMessageBox(title, message, btnLabels, msgBoxCallBack, "default", false, leftTime);
        }                
    }

    /// <summary>
    /// 要出题的答复
    /// </summary>
    public static void Response_TobeAnswerSubject(NetworkEventArgs e)
    {
        int isAnswer = Convert.ToInt32(e.fields[0]);
        int leftTime = Convert.ToInt32(e.fields[1]);

    }

    #region ---------------------------------线路管理--------------------------------- ///

    /// <summary>
    /// 取得当前场景分线数据
    /// </summary>
    /// <param name="e"></param>
    public static void Response_GetMapLineData(NetworkEventArgs e)
    {
        // protoObj must be a List<ClientLineData>, and any other type or null does nothing. An
        // empty list shows a hint, and a non-empty list opens the branch-line view.
        List<ClientLineData> listBranchLineData = e.protoObj as List<ClientLineData>;
        if (listBranchLineData != null)
        {
            if (listBranchLineData.Count == 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("该场景暂无分线"));
                return;
            }
            if (listBranchLineData.Count > 0)
            {
                UISystem.Push(new ServerBranchLineContent(listBranchLineData), false);
            }
        }
    }

    /// <summary>
    /// 切换线路
    /// </summary>
    /// <param name="e"></param>
    public static void Response_ChangeLine(NetworkEventArgs e)
    {
        // Result 0 is success, -1 to -3 are specific refusals, and any other value takes the
        // default branch.
        int result = Convert.ToInt32(e.fields[0]);
        string msg = string.Empty;
        switch (result)
        {
            // On success the branch-line timer stops and the previous line's pets and NPCs are
            // cleared before StartPlayGame re-enters the game, and auto pathing is stopped.
            case 0:
                msg = "切换分线成功";
                TeamManager.StopBranchLineTimer();
                NkSporeGCAnyc.Instance.cleanAllPets();
                NkSporeGCAnyc.Instance.cleanNpcsAll();
                TCPGameManager.Instance.StartPlayGame();
                Debug.LogError("---切线--------->StartPlayGame;");
                TaskManager.shared.StopTaskAutoFindRoad(true);
                break;
            // The refusal branches differ in cleanup: -1 stops only auto pathing, -2 stops both,
            // and -3 stops only the branch-line timer.
            case -1:
                msg = "副本地图不能切线";
                TaskManager.shared.StopTaskAutoFindRoad(true);
                break;
            case -2:
                msg = "相同线路不能切换";
                TeamManager.StopBranchLineTimer();
                TaskManager.shared.StopTaskAutoFindRoad(true);
                break;
            case -3:
                msg = "线路已满";
                TeamManager.StopBranchLineTimer();
                break;
            default:
                msg = "位置的错误码！";
                TaskManager.shared.StopTaskAutoFindRoad(true);
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(msg));
    }

    /// <summary>
    /// 推送线路
    /// </summary>
    /// <param name="e"></param>
    public static void Response_LineNotify(NetworkEventArgs e)
    {
        // The line number is kept on MainUI_RadarMap and also published, so views that are already
        // open can refresh.
        int branchLine = Convert.ToInt32(e.fields[0]);
        MainUI_RadarMap.BranchLine = branchLine;
        LogicEvnetSystem.Publish("ServerBranchLine", "radarMap", new object[] { branchLine });
    }

    #endregion
    
    #region  --------------------------挖宝相关-------------------------- ///

    /// <summary>
    /// A new map use is refused while the treasure-map auto-find flag is set. Res_USESHANHETU
    /// clears that flag.
    /// </summary>
    private static void Res_NOTICE_USESHANHETU(NetworkEventArgs e)
    {
        if(DataTableManager.Get<ConfigShanHeTu>().getShanhetuIsAutoFind())
        {
            HintMsgView.Hint(GameGlobal.GetLang("正在寻宝中，请勿重复使用地图！"));
            return;
        }

        // Fields are the item's database id, the map code, the item id and the count. The
        // map-related fields are parsed with Int32.Parse, which throws on non-numeric text.
        long goodsDBId= Convert.ToInt64(e.fields[0]);
        // A database id of zero or less is only logged.
        if (goodsDBId > 0)
        {
            GoodsData goodsData = GameGlobal.GetGoodsDataByDbID(goodsDBId);
            // The item must still be in the local bag, or nothing opens.
            if (goodsData == null) return;
            ShanHetuClientData data = new ShanHetuClientData();
            data.mapCode = Int32.Parse(e.fields[1]);
            data.goodID = Int32.Parse(e.fields[2]);
            data.goodNum = Int32.Parse(e.fields[3]);
            data.goodsDbId = goodsDBId;

            // A positive map code remembers the item in TaskManager.waBaoGood, closes tips and
            // opens the map view. Zero or a negative code opens the wheel popup instead.
            if (data.mapCode > 0)
            {
                TaskManager.waBaoGood = goodsData;
                UISystem.Pop(UIFramework.UIType.TipsView, true);
                UISystem.Push(new ShanHetuMapContext(data), false);
            }
            else
            {
                UISystem.Push(new FateWheelPopContext(data), false);
            }
        }
        else
        {
            Debug.LogError("Res_NOTICE_USESHANHETU goodsDBId: " + goodsDBId);
        }


    }

    private static void Res_USESHANHETU(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[0]);
        // 寻宝标识 自动寻路标识
        DataTableManager.Get<ConfigShanHeTu>().setShanhetuIsAutoFind(false);

        // The auto-find flag is cleared before the result is checked, so any reply, success or
        // failure, lets a new map use through.
        if (result == 1)
        {
            // The item id comes from field 1 if present, then from the remembered
            // TaskManager.waBaoGood, and finally from the treasure-map config.
            int goodId = 0;
            if (e.fields.Length > 1)
            {
                goodId = Convert.ToInt32(e.fields[1]);

            }
            else if(TaskManager.waBaoGood != null){
                goodId = TaskManager.waBaoGood.GoodsID;
            }
            else
            {
                goodId = DataTableManager.Get<ConfigShanHeTu>().GetShanHetuIDs();
            }
          

            // The first bag entry with that item id supplies the database id that is buffered.
            List<GoodsData> goodsDatas = GlobalMethod.GetGoodsDatasByID(goodId);
            if (goodsDatas != null && goodsDatas.Count > 0)
            {
                long goodDBId = goodsDatas[0].Id;
                HintMsgView.PropBufferList.Add(goodDBId);
                // The buffer holds at most five ids, and the oldest is dropped first: adding a
                // sixth removes index 0.
                if (HintMsgView.PropBufferList.Count > 5)
                {
                    HintMsgView.PropBufferList.RemoveAt(0);
                }
                LogicEvnetSystem.Publish("sufferding", "QuickDrug", new object[0]);
            }
        }
        else
        {
            // Only codes -1 and -2 show a hint, and other failure codes are silent.
            string msg = null;
            switch(result)
            {
                case -1: msg = "未找到远古遗迹图"; break;
                case -2: msg = "挖宝地图错误"; break;
            }
            if(!String.IsNullOrEmpty(msg))
            {
                HintMsgView.Hint(GameGlobal.GetLang(msg));
            }
        }
    }
    #endregion
 
    #region  -----------------------------------匹配组队-------------------------------///
    private static void Res_MATCH_TASK_TEAM_OPEN(NetworkEventArgs e)
    {
        // protoObj must be MatchOpenData, and anything else is ignored.
        MatchOpenData mData = e.protoObj as MatchOpenData;
        if (mData == null)
        {
            return;
        }
        
        // If the matching view is closed, all views are popped and a new one opens with the
        // dungeon name. If it is already open, the data is published to that view.
        if (UISystem.IsUIOpen(UIFramework.UIType.TeamJoinFirstFuBenView, true) == false)
        { 
            UISystem.PopAllView(true);        
            UISystem.Push(new TeamJoinFirstFuBenContext(mData,GetTargetFuBenName(mData.taskID)), false);        
        }
        else //若打开则刷新
        {
            LogicEvnetSystem.Publish("TeamJoinFirstFuBenView_AddData", LogicEventName.GROUP_UI, new object[] { mData });            
        }
    }

    /// <summary>
    /// Walks task, then target NPC 1 as a monster, then the monster's map code, then the daily
    /// dungeon, then its name. A missing link at any step returns the default text.
    /// </summary>
    private static String GetTargetFuBenName(Int32 taskID)
    {
        String name = "没有找到名字";
        TaskNode node = null;
        DataTableManager.Get<ConfigTasks>().TaskXmlNodeDict.TryGetValue(taskID, out node);
        if (node != null)
        {
            MonsterNode mNode = null;
            DataTableManager.Get<ConfigMonsters>().MonsterXmlNode.TryGetValue(node.TargetNPC1, out mNode);
            if (mNode != null)
            {
                DailyFuBenData fNode = null;
                DataTableManager.Get<ConfigFuBen>().DailyFBAll_Dic.TryGetValue(mNode.MapCode, out fNode);
                if (fNode != null)
                {
                    name = fNode.CopyName;
                }
            }
        }
        return name;
    }
 
    private static void Res_MATCH_TASK_TEAM_UPDATE(NetworkEventArgs e)
    {
    }
    #endregion
    #region-------------------------封印相关-----------------------
    
    /// <summary>
    /// 取得技能阶段更新
    /// </summary>
    /// <param name="e"></param>
    private static void ResponseSealIDChange(NetworkEventArgs e)
    {
        // A negative nextID means there is no next stage, so the cached data is left unchanged.
        // data is assumed to be non-null.
        BreakThroughLevelResData data = e.protoObj as BreakThroughLevelResData;

        if (data.nextID < 0)
        {
            return;
        }
        GameGlobal.Data.currentBreakThroughLevelResData = data;
        // The new data is always cached, but the seal view only opens while the role info view is
        // open.
        if (UISystem.IsUIOpen(UIFramework.UIType.RoleInfoView, true))
        {
            UISystem.Push(new SealInfoContent(data), false);
        }
    }
    /// <summary>
    /// 请求改变封印信息
    /// </summary>
    public static void RequestSealIdInfo()
    {
        
        string roleID = GameGlobal.Data.roleData.RoleID.ToString();
        
       // Wraps a BreakThroughLevelReqData for the current role into a packet from the client's
       // pool, tagged with the seal-change command.
       tcpClient.SendData(DataHelper.ObjectToTCPOutPacket(new BreakThroughLevelReqData(GameGlobal.Data.roleData.RoleID), tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_GET_SEALIDCHANGE));        
    }

    #endregion
   #region ---------------------基金相关-----------------------
    /// <summary>
    /// 相应购买基金
    /// </summary>
    /// <param name="e"></param>
    private static void Response_BuyFund(NetworkEventArgs e)
    {
        // FundId doubles as the status: zero or more is an updated fund record, and a negative
        // value is an error code from -2200 to -2207.
        FundData data = e.protoObj as FundData;
        string msg = string.Empty;
        if (data.FundId >= 0)
        {
            // The role's fund list is updated before the event is published, so subscribers that
            // read role data see the new record.
            UpdateFundDataInRoleData(data);
            LogicEvnetSystem.Publish("UpdateBtnState", "Fund", new object[] { data });
            ShowGetFundSuccess(data);
        }
        else
        {
            switch (data.FundId)
            {
                case -2200:
                    msg = GameGlobal.GetLang("错误的基金"); ;
                    break;
                case -2201:
                    msg = GameGlobal.GetLang("错误的基金奖励"); ;
                    break;
                case -2202:
                    msg = GameGlobal.GetLang("已购买此基金"); ;
                    break;
                case -2203:
                    msg = GameGlobal.GetLang("玩家等级不足"); ;
                    break;
                case -2204:
                    msg = GameGlobal.GetLang("钻石不足， 无法购买"); ;
                    break;
                case -2205:
                    msg = GameGlobal.GetLang("已领取此基金奖励"); ;
                    break;
                case -2206:
                    msg = GameGlobal.GetLang("未购买此基金"); ;
                    break;
                case -2207:
                    msg = GameGlobal.GetLang("服务器忙"); ;
                    break;
                default:
                    msg = "未知的错误码：{0}" + data.FundId;
                    break;
            }
            HintMsgView.Hint(msg);
        }
    }
    /// <summary>
    /// 更新角色中的基金数据
    /// </summary>
    private static void UpdateFundDataInRoleData(FundData data)
    {
        // Negative ids are error codes, not funds, so they are never stored.
        if (data.FundId < 0)
        {
            return;
        }

        // A missing list is created and attached to the role data before the lookup.
        List<FundData> fundlist = GameGlobal.Data.roleData.FundList;
        if (fundlist == null)
        {
            fundlist = new List<FundData>();
            GameGlobal.Data.roleData.FundList = fundlist;
        }
        bool isHave = false;
        // Every entry with the same FundId is replaced, since the loop does not stop at the first
        // match. Example: a list of ids [3,5] with incoming 5 replaces the entry for 5, while
        // incoming 7 is appended, giving [3,5,7].
        for (int i = 0; i < fundlist.Count; i++)
        {
            FundData oldData = fundlist[i];
            if (fundlist[i].FundId == data.FundId)
            {
                isHave = true;
                fundlist[i] = data;
            }
        }
        if (!isHave)
        {
            fundlist.Add(data);
        }
        GameGlobal.Data.roleData.FundList = fundlist;
    }
    /// <summary>
    /// 领取基金奖励
    /// </summary>
    /// <param name="e"></param>
    private static void Response_GetFundPriz(NetworkEventArgs e)
    {
        // Uses the same status convention as the buy reply. Success refreshes the fund tip instead
        // of showing a purchase message.
        FundData data = e.protoObj as FundData;
        string msg = string.Empty;
        if (data.FundId >= 0)
        {
            UpdateFundDataInRoleData(data);
            LogicEvnetSystem.Publish("UpdateBtnState", "Fund", new object[] { data });
            Fund.RefreshTipAlive();
        }
        else
        {
            switch (data.FundId)
            {
                case -2200:
                    msg = "错误的基金";
                    break;
                case -2201:
                    msg = "错误的基金奖励";
                    break;
                case -2202:
                    msg = "已购买此基金";
                    break;
                case -2203:
                    msg = "玩家等级不足";
                    break;
                case -2204:
                    msg = "钻石不足， 无法购买";
                    break;
                case -2205:
                    msg = "已领取此基金奖励";
                    break;
                case -2206:
                    msg = "未购买此基金";
                    break;
                case -2207:
                    msg = "服务器忙";
                    break;
                default:
                    msg = "未知的错误码：{0}" + data.FundId;
                    break;
            }
            // Here the texts are localized at the hint call, unlike the buy reply, which localizes
            // each case.
            HintMsgView.Hint(GameGlobal.GetLang(msg));
        }
    }
    /// <summary>
    /// 显示获取基金奖励成功
    /// </summary>
    private static void ShowGetFundSuccess(FundData data)
    {
        if (data == null)
        {
            return;
        }
        // Looks up the fund's config node by id and localizes its name before inserting it into
        // the localized template.
        string msg=string.Format(GameGlobal.GetLang("{0}基金购买成功"), GameGlobal.GetLang(DataTableManager.Get<ConfigFund>().GetFoundMoneyNode(data.FundId).Name));
            HintMsgView.Hint(msg);
            Fund.RefreshTipAlive();
    }
    #endregion
    #region---------------------红包答题相关-------------------

    private static void Response_Notify_RedAnswerState(NetworkEventArgs e)
    {
    }

    private static void Response_Refresh_RedAnswerMemNum(NetworkEventArgs e)
    {
        // Field 0 is an online count, forwarded to the cash-quiz view.
        int roleMemData = Convert.ToInt32(e.fields[0]);
        LogicEvnetSystem.Publish("UpdataOnLinePeopleNum", "AnswerToWinCashView", new object[] { roleMemData });
    }

    private static void Response_Push_RedAnswerQuestion(NetworkEventArgs e)
    {
    }

    private static void Response_Replay_RedAnswerQuestion(NetworkEventArgs e)
    {
    }

    private static void Response_Settle_RedAnswerInfo(NetworkEventArgs e)
    {
    }

    private static void Response_Finish_RedAnswerInfo(NetworkEventArgs e)
    {
    }


    /// <summary>
    /// 红包数量变化
    /// </summary>
    private static void Response_RedPacketChange(NetworkEventArgs e)
    {
        // Only the local role's balance is updated, and pushes for other role ids are ignored.
        int roleid = Convert.ToInt32(e.fields[0]);
        int rmb = Convert.ToInt32(e.fields[1]);

        if (roleid == GameGlobal.Data.roleData.RoleID)
        {
            GameGlobal.Data.roleData.RedPackRMB = rmb;
        }
    }

    /// <summary>
    /// 答题红包兑换
    /// </summary>
    private static void Response_ExchangeQuestionRMB(NetworkEventArgs e)
    {
        int roleid = Convert.ToInt32(e.fields[0]);
        int backValue = Convert.ToInt32(e.fields[1]);
        // Zero or more means the exchange was submitted. Codes -2270 to -2272 have specific texts,
        // and any other code is formatted into the message before localization.
        if (backValue >= 0)
        {
            HintMsgView.HintTop(GameGlobal.GetLang("提交审核成功，请耐心等待"));
        }
        else
        {
            string language = string.Empty;
            switch (backValue)
            {
                case -2270:
                    language = "错误的答题兑换配置";
                    break;
                case -2271:
                    language = "答题红包不足";
                    break;
                case -2272:
                    language = "超过兑换次数";
                    break;
                default:
                    language = string.Format("未知的错误码:{0}", backValue);
                    break;
            }
            HintMsgView.HintTop(GameGlobal.GetLang(language));
        }
        
    }

    /// <summary>
    /// 答题兑换钻石
    /// </summary>
    private static void Response_ExchangeQuestionDiamond(NetworkEventArgs e)
    {
        // Only the sign of the result matters: zero or more is success.
        int backValue = Convert.ToInt32(e.fields[0]);
        if (backValue >= 0)
        {
            HintMsgView.HintTop(GameGlobal.GetLang("兑换钻石成功"));
        }
        else
        {
            HintMsgView.HintTop(GameGlobal.GetLang("兑换钻石失败"));
        }
    }
    #endregion

    public static void loginConnection(NetworkEventArgs e)
    {
        // -1 marks keep-alive tracking as inactive, and it stays -1 until other code changes it.
        if (RoleSelectorView.lastReceiveKeepAliveTick == -1)
        {
            return;
        }

        // Ticks are 100-nanosecond units, so dividing by TicksPerMillisecond (10,000) gives
        // milliseconds. For example, 20,000,000 ticks become 2,000.
        RoleSelectorView.lastReceiveKeepAliveTick = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
    }

    public static void Response_Relation(NetworkEventArgs e)
    {
        // errCode 1 opens the relationship view with the data, and any other code shows the
        // offline hint. data is assumed to be non-null.
        RelationshipRetData data = e.protoObj as RelationshipRetData;
        if (data.errCode == 1)
        {
            UISystem.Push(new RelationshipContext(data), false);            
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("该玩家不在线！"));            
        }
    }
}
