/*
 * Sends client requests and handles server replies for prize claims, dungeon entry, PK duels,
 * charge totals, role selection, chat, mail and sign-in rewards. Most senders build a
 * colon-separated text string, wrap it with TCPSendPacket.MakeTCPOutPacket and send it on the
 * shared tcpClient, and many return early unless GameGlobal.Data.PlayGame is set. Reply handlers
 * read either the decoded protoObj or the split text fields of NetworkEventArgs, then either show
 * localized hints or publish LogicEvnetSystem events to the UI group. PK data is shared between
 * PKTriggerManager.PKData and GameGlobal.Data.roleData.ValuePKList. A PK result must be appended
 * to that list before its state is applied, because the state update finds its entry by PKID.
 */
using UnityEngine;
using TeldeRia.Network.Core;
using TeldeRia.Network.Tool;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
using System.Collections.Generic;


using TeldeRia.Client.Kernel;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager {

    #region EventSystem Public Methods

    #region 天仙玉女

    /// <summary>
    /// Handles the prize-claim reply. Result 0 publishes EVE_REFRESHDIAMONDUI with the reply as the
    /// only argument. Codes -1 to -4 each show a localized hint, and any other code does nothing.
    /// </summary>
    static void Response_DiamondObtainData(NetworkEventArgs obj)
    {

        DiamondPrizeObtainResData data = obj.protoObj as DiamondPrizeObtainResData;

        if (data.result == 0)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_REFRESHDIAMONDUI, LogicEventName.GROUP_UI, new object[]{
    			data
    		});
        }
        else if (data.result == -1)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("选中的道具不存在!"));
        }
        else if (data.result == -2)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("连续登录天数不足!"));
        }
        else if (data.result == -3)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("今日获得的活跃度不足，快去活动日程里看看吧!"));
        }
        else if (data.result == -4)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("错误信息!"));
        }
    }

    /// <summary>
    /// Handles the prize-info reply. On result 0 it opens DiamondPackContext unless the item is
    /// empty or the login-day check fails. Codes -1 to -4 map to hints, as in the claim handler.
    /// For example, with State 1, loginDayNum 3 and three obtained prizes, a hint is shown; with
    /// two obtained prizes, the panel opens.
    /// </summary>
    static void Response_DiamondResData(NetworkEventArgs obj)
    {
        DiamondPrizeInfoResData data = obj.protoObj as DiamondPrizeInfoResData;

        if (data.result == -1)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("选中的道具不存在!"));
        }
        else
            if (data.result == 0)
            {
                // A goodsUid of 0 is treated as "no data" and stops here, before the prize list is
                // read.
                if (data.goodsUid == 0)
                {
                    HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("选中的道具没有数据!"));
                }
                else
                {
                    // A null list is replaced so that Count can be compared below and the pushed
                    // context always gets a list. With State 1 and loginDayNum 0, an empty list
                    // makes both counts 0, so the hint path is taken.
                    if (data.obtainPrizeList == null)
                    {
                        data.obtainPrizeList = new List<int>();
                    }

                    // Only State 1 takes part in the comparison. Any other State opens the panel
                    // whatever the counts are.
                    if (data.State == 1 && data.loginDayNum == data.obtainPrizeList.Count)
                    {

                        if (data.State == 1)
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("连续登录天数不足!"));
                        }
                    }
                    else
                    {
                        UISystem.Push(new DiamondPackContext(data), false);
                    }
                }
            }
            else
                    if (data.result == -2)
                    {
                        HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("连续登录天数不足!"));
                    }
                    else
                        if (data.result == -3)
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("今日获得的活跃度不足，快去活动日程里看看吧!"));
                        }
                        else
                            if (data.result == -4)
                            {
                                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("错误信息!"));
                            }
    }

    #endregion

    #region 游戏进入初始化

    /// <summary>
    /// 获得登录team,family，friend,
    /// </summary>
    public static void GetInitPlayGameMsg()
    {
        // Despite the summary, only the friends request is sent here.
        S_GetFriends();
    }

    #endregion

    #region 功能开放
    /// <summary>
    /// The signature fits a logic-event handler, but both arguments are ignored. The stored network
    /// event is forwarded once and then cleared.
    /// </summary>
    public static void NotifyOpentrans(LogicEventType e, object[] T)
    {
        if (NotifyOpentransNetworkEventArgs != null)
        {
            notifyTransTo(NotifyOpentransNetworkEventArgs);
            // Clearing the stored event means a second notification does nothing until another
            // event is stored.
            NotifyOpentransNetworkEventArgs = null;
        }
    }

    #endregion

    #region 副本

    /// <summary>
    /// Field 0 holds a numeric code. Codes 1, 2 and 3 each show a hint, and 0, negative values and
    /// values above 3 pass silently.
    /// </summary>
    private static void OnEntertaskfuben(NetworkEventArgs e)
    {
        // int.Parse throws FormatException if the field is not a whole number.
        int ty = int.Parse(e.fields[0]);
        if (ty > 0)
        {
            if (ty == 1)
            {
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("请等待您的队长决定是否进入副本。"));
            }
            else if (ty == 2)
            {
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("您的队员不在附近，请先召唤队员跟随。"));
            }
            else if (ty == 3)
            {
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("您的队伍中有成员等级低于副本要求等级，无法进入副本！"));
            }
        }
    }

    #endregion 

    #region 寄售

    /// <summary>
    /// Only hides the network-waiting indicator when this reply arrives.
    /// </summary>
    public static void GetAllNOticeItemsBack(NetworkEventArgs e)
    {
        List<MarketGoodsData> list = e.protoObj as List<MarketGoodsData>;
        HintMsgView.HideNetWaiting();
    }

    #endregion

    #region PK

    /// <summary>
    /// Asks the server to start the PK with the given id. Nothing is sent outside active play.
    /// </summary>
    public static void SendStartPKToServer(int pkID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string content = string.Empty;
        // For example, role 1001 starting PK 7 sends "1001:7".
        content = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID,pkID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_PK_VALUE_START));               
    }
    /// <summary>
    /// Holds one cached popup callback, so every queued PK popup reuses the same delegate instance
    /// instead of allocating a new one.
    /// </summary>
    private static UIPopupQueueManager.UIPopupQueueCallBack pkResultPopupCallBack;

    /// <summary>
    /// Runs when the popup queue handles the PK message box, and tells the UI that the PK begins.
    /// </summary>
    private static void PKResultCallBck_Popup(System.EventArgs args)
    {
        LogicEvnetSystem.Publish(LogicEventName.EVE_PK_BEGIN, LogicEventName.GROUP_UI);
    }

    /// <summary>
    /// Handles the PK result. A negative result clears the in-progress flag and stops. Otherwise
    /// the data becomes the current PK, its myData is filled from the local robot info, it is
    /// appended to the role's list, its state is applied, and a message-box popup is queued.
    /// </summary>
    private static void PKResultCallBck(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        PKResultData data = e.protoObj as PKResultData;
        if (data == null)
        {
            return;
        }
        // On failure nothing is stored and no popup is queued, so only the in-progress flag
        // changes.
        if (data.PKState.result < 0)
        {
            PKTriggerManager.m_IsPkUnderWay = false;
            return;
        }
        

        // The data must be stored as PKTriggerManager.PKData before UpdatePKStateInRoleData runs,
        // because that method writes the state back into PKData.
        PKTriggerManager.PKData = data;
        data.myData = PKTriggerManager.GetMyRobotInfo();
        // The append has to come before the state update. Otherwise the PKID search there finds no
        // entry and shows the "not initialized" hint.
        UpdatePkDataInRoleData(data);
        UpdatePKStateInRoleData(data.PKState);

        // The popup is queued as Pending with the original event args. The delegate field is
        // assigned on first use and then reused.
        UIPopupQueueManager.UIPopupQueue queue =
                    new UIPopupQueueManager.UIPopupQueue(
                        PopupUIType.ShowPKMessageBox, // 将要处理的弹窗类视图类型
                        UIPopupQueueManager.UIPopupStateEnum.Pending,
                        e,
                        pkResultPopupCallBack ?? (pkResultPopupCallBack = PKResultCallBck_Popup));
        UIPopupQueueManager.Instance.AddPopup(queue, false, true);
    }

    /// <summary>
    /// Builds a readable dump of a PK result for logging. It is null-safe at every level and writes
    /// "null" for missing parts.
    /// </summary>
    static string GetPKResultDataStr(PKResultData data)
    {
        if (data == null)
        {
            return "PKResultData:null";
        }

        return string.Format("PKResultData: PKState：{0} ,myData：{1} ，robotData：{2}", GetPKStateStr(data.PKState), GetPKRobotInfoStr(data.myData), GetPKRobotInfoStr(data.robotData));
    }

    static string GetPKStateStr(PKResultState state)
    {
        if (state == null)
            return "null";

        return string.Format("PKState:(DBID:{0} ,PKID:{1} ,PKResult:{2} ,LeftTime:{3} ,PKNumMine:{4} ,PKNumTheir:{5} ,RobotFreshValueTick:{6} ,PKStartTick:{7}) ,PKEndTick:{8} ,RobotFreshStartTick:{9} ,RobotFreshEndTick:{10} , result:{11}", state.DBID, state.PKID, state.PKResult, state.LeftTime, state.PKNumMine, state.PKNumTheir, state.RobotFreshValueTick, state.PKStartTick, state.PKEndTick, state.RobotFreshStartTick, state.RobotFreshEndTick, state.result);
    }

    static string GetPKRobotInfoStr(PKRobotInfo info)
    {
        if (info == null)
            return "null";
        return string.Format("PKRobotInfo:(RoleName:{0} ,RoleSex:{1} ,Occupation:{2} ,BodyCode:{3})", info.RoleName, info.RoleSex, info.Occupation, info.BodyCode);
    }

    /// <summary>
    /// Creates the list on demand and always appends, even when an entry with the same PKID already
    /// exists. Later state updates change only the first matching entry.
    /// </summary>
    static void UpdatePkDataInRoleData(PKResultData data)
    {
        if(GameGlobal.Data.roleData.ValuePKList == null)
        {
            GameGlobal.Data.roleData.ValuePKList = new List<PKResultData>();
        }
        GameGlobal.Data.roleData.ValuePKList.Add(data);
    }

    /// <summary>
    /// Maps the server's PK result code to the client's code: 1 becomes 2, 2 becomes 3, 3 becomes
    /// 1, and anything else becomes 0. For example, a server value of 3 becomes 1.
    /// </summary>
    static int TransFormNetPKState(int pkResult)
    {
        int state = 0;
        if (pkResult == 1)
        {
            state = 2;
        }
        else if (pkResult == 2)
        {
            state = 3;
        }
        else if (pkResult == 3)
        {
            state = 1;
        }
        return state;
    }

    /// <summary>
    /// Converts the state's result code, attaches the state to the current PK, replaces the PKState
    /// of the first list entry with the same PKID, and publishes EVE_PK_STATE_CHANGE. A null state,
    /// or missing role data, returns before anything is published.
    /// </summary>
    static void UpdatePKStateInRoleData(PKResultState state)
    {
        if (state == null)
        {
            MiDebug.MiLogLocal("UpdatePKStateInRoleData data is null");
            return;
        }
        // The conversion changes the passed object in place. If the same object were passed twice,
        // it would be mapped twice: 1 becomes 2 and then 3.
        state.PKResult = TransFormNetPKState(state.PKResult);
        if(PKTriggerManager.PKData != null)
        {
            PKTriggerManager.PKData.PKState = state;
        }
        if(GameGlobal.Data.roleData == null)
        {
            return;
        }
        // A missing list is created empty. The search then fails and shows the hint, but the event
        // is still published.
        List<PKResultData> pkList = GameGlobal.Data.roleData.ValuePKList;
        if (pkList == null)
        {
            GameGlobal.Data.roleData.ValuePKList = new List<PKResultData>();
            pkList = GameGlobal.Data.roleData.ValuePKList;
        }
        int iIndex = -1;
        // Only the first match is updated, because the loop breaks as soon as a matching PKID is
        // found.
        for (int i = 0; i < pkList.Count; i++)
        {
            var _pkItem = pkList[i];
            var ds = _pkItem.PKState;
            if (ds.PKID == state.PKID)
            {
                iIndex = i;
                break;
            }
        }

        if (iIndex >= 0)
        {
            pkList[iIndex].PKState = state;
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("PK数据未初始化，未在玩家身上找到PK信息"));
        }
        // Published whether or not a list entry matched, so listeners always see the converted
        // state.
        LogicEvnetSystem.Publish(LogicEventName.EVE_PK_STATE_CHANGE, LogicEventName.GROUP_UI, new object[] { state });
    }

    /// <summary>
    /// Logs the login-queue position, total count, remaining seconds and state, then passes the
    /// data to QueueLoginView to show or refresh the queue view.
    /// </summary>
    static private void GetWaitingClientInfoPush(NetworkEventArgs e)
    {
        WaitingClientData wdata = e.protoObj as WaitingClientData;
        NKDebugTool.Log(string.Format("unity---->GetWaitingClientInfoPush 网络回传，  更新数据,第{0}名，人数{1}，时间{2}，状态{3}", wdata.waitingIndex, wdata.waitingAllNum, wdata.waitingLeftSecond, wdata.waitingState));
        QueueLoginView.TryOpenView(wdata);
    }

    /// <summary>
    /// Handles the server's notice that a PK can start. If the client is not in active play, a
    /// guide is running, or an NPC dialog is open, the id is parked in GameGlobal.PKID and
    /// EVE_DEL_PK is published instead of sending.
    /// </summary>
    static private void IsCanPKPush(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        ValuePkData data = e.protoObj as ValuePkData;
        int pkID = data.pkId;
        if (!GameGlobal.Data.PlayGame || GuideManager.IsPlaying() || GameGlobal.InNpcDialog) // 新手指引和跟npc对话过程中不需要立马发起pk协议。
        {
            GameGlobal.PKID = pkID;
            LogicEvnetSystem.Publish(LogicEventName.EVE_DEL_PK, LogicEventName.GROUP_UI);
            return;
        }
        
        // Otherwise the start request goes out right away with the pushed id.
        SendStartPKToServer(pkID);

    }

    /// <summary>
    /// Handles a pushed PK state. The state is applied first; finished states are then recorded and
    /// EVE_PK_END is published.
    /// </summary>
    static private void GetPKStatePush(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        PKResultState state = e.protoObj as PKResultState;
        if(state != null)
        {
            UpdatePKStateInRoleData(state);
            // This check runs after UpdatePKStateInRoleData has already converted PKResult, so it
            // tests the client codes. A server value of 1, 2 or 3 becomes 2, 3 or 1 and finishes
            // the PK. For example, a server value of 1 becomes 2, which records a finish. A server
            // value of 0 becomes 0 and does not.
            if (state.PKResult == 3 || state.PKResult == 1 || state.PKResult == 2  )
            {
                UpdateRolePKValueFinish(state);
                LogicEvnetSystem.Publish(LogicEventName.EVE_PK_END, LogicEventName.GROUP_UI);
            }
        }
    }

    /// <summary>
    /// Appends a finish record holding the PKID and the current day number, and creates the list if
    /// it is missing. Records are never deduplicated.
    /// </summary>
    static void UpdateRolePKValueFinish(PKResultState state)
    {
        List<PKFinishData> finishList = GameGlobal.Data.roleData.ValuePKFinishList;

        if (finishList == null)
        {
            finishList = new List<PKFinishData>();
            GameGlobal.Data.roleData.ValuePKFinishList = finishList;
        }

        PKFinishData item = new PKFinishData();
        item.PKId = state.PKID;
        // Stores a day number from TimeUtility, not a tick count, so finishes are tracked per day.
        item.PKFinishTick = TimeUtility.GetCurDayNum();

        finishList.Add(item);
    }

    /// <summary>
    /// Requests the account's total charge. The only field is the session UserID, and it is sent
    /// without the PlayGame check.
    /// </summary>
    public static void RequestAllCharge()
    {
        string content = string.Empty;
        content = string.Format("{0}", GameGlobal.Data.CurrentSession.UserID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_GET_ALL_CHARGE));
    }

    /// <summary>
    /// Parses the reply "roleID:isSend:chargeNum", for example "1001:1:600". The total is stored
    /// and announced only for the current role, when isSend is positive and the role exists.
    /// </summary>
    static private void GetRoleChargeData(NetworkEventArgs e)
    {
        // Convert.ToInt32 throws FormatException on a non-numeric field, so a malformed reply
        // stops the handler.
        int roleID = System.Convert.ToInt32(e.fields[0]);
        if (roleID != GameGlobal.Data.roleData.RoleID)
        {
            return;
        }

        int isSend = System.Convert.ToInt32(e.fields[1]);
        int chargeNum = System.Convert.ToInt32(e.fields[2]);
        // A zero or negative isSend leaves the stored total unchanged.
        if (isSend > 0)
        {
            if (GameGlobal.IsRoleExist())
            {
                GameGlobal.Data.roleData.AllChargedMoney = chargeNum;
                LogicEvnetSystem.Publish(LogicEventName.EVE_ChargeNumChange, LogicEventName.GROUP_UI, new object[] { chargeNum });
            }
        }
    }

    #endregion

    #region 选角

    /// <summary>
    /// Requests the role list. The current language name is turned into a code from 1 to 5 and sent
    /// with the UserID and ServerId.
    /// </summary>
    public static void RequireRoleSelectorData()
    {
        int lang = 0;
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                lang = 1;
                break;

            case "ChineseTraditional":
                lang = 2;
                break;

            case "Thai":
                lang = 3;
                break;

            case "English":
                lang = 4;
                break;

            case "Korean":
                lang = 5;
                break;

            // Any language not listed is sent as 0.
            default:
                break;
        }

        string content = string.Empty;
        // For example, English on server 12 for user 42 sends "42:1:4:12".
        content = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.UserID, 1, lang, ServerId);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_ROLE_LIST));
    }

    /// <summary>
    /// Sends a serialized object instead of colon text, with the session RoleID and the given
    /// language code.
    /// </summary>
    public static void RequireChangeLanguage(int lang)
    {
        SetMultiLanguageData setLang = new SetMultiLanguageData();
        setLang.RoleID = GameGlobal.Data.CurrentSession.RoleID;
        setLang.Lang = lang;
        tcpClient.SendData(setLang.ObjectToTCPOutPacket<SetMultiLanguageData>(tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SET_MULTI_LANGUAGE));
    }

    /// <summary>
    /// Sends ten colon-separated fields. The name and faceKey are inserted as they are, so callers
    /// must keep ':' out of them or the server would see extra fields.
    /// </summary>
    public static void CreateRole(int sex, int occupation, string name, int zoneID, string faceKey, int faceDataId)
    {
        string content = string.Empty;
        content = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}", GameGlobal.Data.CurrentSession.UserID, GameGlobal.Data.CurrentSession.UserName, sex, occupation, name, zoneID, NKBaseSDK.getPlatformID(), faceKey, faceDataId, ServerId);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_CREATE_ROLE));
    }

    /// <summary>
    /// Asks to delete a role of the current account. Sends "UserID:roleid".
    /// </summary>
    public static void RemoveRole(int roleid)
    {
        string content = string.Empty;
        content = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.UserID, roleid);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_REMOVE_ROLE));
    }

    #endregion

    #region 数据统计

    /// <summary>
    /// Sends a statistics key and value for the session role, but only during active play.
    /// </summary>
    public static void DataStatistics(string key, string value)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        // Only the key is checked. Keys containing ':' or '|' are logged and dropped, while the
        // value is sent unchecked.
        if (key.Contains(":") || key.Contains("|"))
        {
            NKDebugTool.LogError("请检查您发送的消息,发送的字符串中必须不允许包含 : |");
            return;
        }

        string content = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, key, value);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPE_DATA_STATISITICS));
    }

    #endregion

    #region 进入游戏构建图标

    /// <summary>
    /// Enters the game world. It shows the waiting indicator, sends the init packet, logs into the
    /// IM SDK, and records the start time.
    /// </summary>
    public static void InitPlayGame()
    {
        HintMsgView.ShowNetWaiting(30f, 1f);

        string content = string.Empty;
        // The fifth field is 1 for the Windows and macOS standalone players and 0 on every other
        // platform. The last field is the numeric RuntimePlatform value.
        if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {

            content = string.Format("{0}:{1}:{2}:{3}:{4}:{5}", 
                GameGlobal.Data.CurrentSession.UserID, 
                GameGlobal.Data.CurrentSession.RoleID,
                NKBaseSDK.getPlatformID(),
                NKBaseSDK.getDeviceID(),
                1,(int)Application.platform);
            
        }
        else
        {
            content = string.Format("{0}:{1}:{2}:{3}:{4}:{5}",
                GameGlobal.Data.CurrentSession.UserID,
                GameGlobal.Data.CurrentSession.RoleID,
                NKBaseSDK.getPlatformID(),
                NKBaseSDK.getDeviceID(),
                0, (int)Application.platform);
        }
        
        // The remaining fields are UserID, RoleID, platform id and device id, in that order.
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_INIT_GAME));

        LoginYunva();
        // The start time comes from TimeManager's corrected clock, not from raw device time.
        PlayerInfo.startTick = TimeManager.GetCorrectLocalTime();
    }

    /// <summary>
    /// Logs into the IM SDK once per successful login. The static flag is set only inside the
    /// success callback.
    /// </summary>
    static void LoginYunva()
    {
        if (yunVaIsLogin) return;
        // Doubled braces in the format string produce literal JSON braces, so the result looks
        // like {"nickname":"…","uid":"…"}.
        string sNickName = "{{\"nickname\":\"{0}\",\"uid\":\"{1}\"}}";
        // The nickname is the RoleID. The uid joins the last server id, the RoleID and the UserID,
        // so server 5, role 1001 and user 42 give "5server1001rid42".
        string tt = string.Format(sNickName, GameGlobal.Data.CurrentSession.RoleID, PlayerPrefs.GetInt("LastServerInfoID") + "server" + GameGlobal.Data.CurrentSession.RoleID + "rid" + GameGlobal.Data.CurrentSession.UserID);
        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.YunVaOnLogin(tt, "1", new string[] { "0x001", "0x002" }, 0, delegate(YunvaIM.ImThirdLoginResp data)
        {

            // On failure the flag stays false, so the next InitPlayGame attempts the login again.
            if (data.result == 0)
            {
                yunVaIsLogin = true;
                YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordSetInfoReq(true);

            }
            else
            {
                Debug.LogError("++Error++ 云娃语音登录失败，错误消息：{0}" + data.result + "++1++" + data.msg + "++2++" + tt);
            }

        });
    }


    #endregion

    /// <summary>
    /// Sends a chat message as a serialized ChatReqData. Status is always 0, and the level bounds
    /// default to 0.
    /// </summary>
    public static void SendChat(int index, string fromRoleName, string toRoleName, string text, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType chatType = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.TextOrSymbol, int levelMin = 0, int levelMax = 0)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        ChatReqData cd = new ChatReqData();
        cd.RoleID = GameGlobal.Data.CurrentSession.RoleID;
        cd.RoleName = fromRoleName;
        cd.Status = 0;
        cd.ToRoleName = toRoleName;
        cd.ChatIndex = index;
        cd.TextMsg = text;
        cd.ChatType = (int)chatType;
        cd.minLevel = levelMin;
        cd.maxLevel = levelMax;
        // The command is the literal 167 instead of a TCPServerCmds member.
        TCPSendPacket packet = cd.ObjectToTCPOutPacket(tcpClient.OutPacketPool, 167);
        tcpClient.SendData(packet);
    }

    //好友聊天
    public static void SendFriendChat(int index, string fromRoleName, int toRoleId, string text, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType chatType = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.TextOrSymbol, bool ignoreReality = false)
    {
        if (!GameGlobal.Data.PlayGame)
            return;

        string content = string.Empty;
        // The third field is always 0 and the flag is sent as 0 or 1. Because fields are
        // colon-separated, a ':' inside the chat text is sent as a full-width colon so that it
        // stays one field for the server.
        content = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}", GameGlobal.Data.CurrentSession.RoleID, fromRoleName, 0, toRoleId, index, (text ?? string.Empty).Replace(":", "："), (int)chatType, System.Convert.ToInt32(ignoreReality));
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_FRIEND_CHAT));
    }

    // roleID 角色ID
    public static void SpriteGetUserMailList(int roleID)
    {
        // Mail requests use the role id supplied by the caller, not the session's.
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string content = string.Empty;
        content = string.Format("{0}", roleID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_GETUSERMAILLIST));
    }

    // storyID  剧情id
    public static void SpriteSpeechBubbleEnd(int storyID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        // Removes the speech bubbles of every NPC in the story, then tells the server the story
        // ended.
        List<int> all = SpeechBubbleManager.single.RetureOneSpeechAllNpcId(storyID);
        int changeid = 0;
        for (int i = 0; i < all.Count; i++)
        {
            // Each returned id is reduced by the fixed constant before it is removed from the
            // manager's list.
            changeid = all[i] - 1610612736;
            SpeechBubbleManager.single.DeleteNpcFromlist(changeid);
        }

        string content = string.Empty;
        // Builds "RoleID:storyID" with StringUtil.substitute instead of string.Format.
        content = TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, storyID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_CLIENTSTORY_END));
    }

    // copyId 副本ID   
    // 用于宝图穿越地图播动画
    public static void BaoTuEnterCopy(int copyId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string content = string.Empty;
        // Sends "RoleID:copyId" for the treasure-map dungeon entry.
        content = TeldeRiaServer.Tools.StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, copyId);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_TREASURE_PICTURE_ENTERFUBEN));
    }

    /// <summary>
    /// 七日登陆
    /// </summary>
    /// <param name="roleID">For role I.</param>
    public static void SpriteGetSingnInEachData(int roleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string content = string.Empty;
        // These sign-in senders send only the role id passed in, so callers must supply it.
        content = string.Format("{0}", roleID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_UPDATEEVERYDAYSERIESLOGININFO));
    }

    /// <summary>
    /// 领取每日登陆奖励
    /// </summary>
    /// <param name="roleID">For role I.</param>
    public static void SpriteGetSingnInEachAward(int roleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string content = string.Empty;
        // Uses the same single-field format as the sign-in data request, but with the award
        // command.
        content = string.Format("{0}", roleID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_GETEVERYDAYSERIESLOGINAWARDGIFT));
    }

    /// <summary>
    /// 领取七日登陆补签
    /// </summary>
    /// <param name="roleID">For role I.</param>
    public static void SpriteGetReSingnIn(int roleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string content = string.Empty;
        // Uses the same single-field format again, with the re-sign command.
        content = string.Format("{0}", roleID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_AGAINSIGN));
    }

    /// <summary>
    /// 领取升级后台奖励
    /// </summary>
    /// <param name="level">等级</param>
    public static void SpriteLevelUpAward(int level)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string content = string.Empty;
        // The level is sent beside the session RoleID, for example "1001:30".
        content = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, level);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_LEVELREWARD));
    }

    /// <summary>
    /// 月卡数据
    /// </summary>
    /// <param name="roleID">For role I.</param>
    public static void SpriteGetMonthCardData(int roleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string content = string.Empty;
        content = string.Format("{0}", roleID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_GET_YUEKA_DATA));
    }

    public static void GetYueKaDate(NetworkEventArgs e)
    {
        Debug.Log("月卡协议刷新");
        // Handles a push by requesting fresh month-card data for the session role. Nothing is sent
        // outside active play.
        SpriteGetMonthCardData(GameGlobal.Data.CurrentSession.RoleID);
    }

    /// <summary>
    /// 领取月卡奖励
    /// </summary>
    /// <param name="roleID">For role I.</param>
    public static void SpriteGetMonthCard(int roleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string content = string.Empty;
        content = string.Format("{0}", roleID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_GET_YUEKA_AWARD));
    }

    /// <summary>
    /// 请求同步时间
    /// </summary>
    public static void SpriteGetSYNCTime()
    {
        // Has no PlayGame check, so time can be synchronized before entering the game.
        // DateTime.Now.Ticks is local time in 100-nanosecond units.
        long curTime = System.DateTime.Now.Ticks;

        string content = string.Empty;
        content = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, curTime);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SYNC_TIME_BY_CLIENT));
    }

    /// <summary>
    /// 请求同步在线时间
    /// </summary>
    public static void GetSYNCOnTime()
    {
        long curTime = System.DateTime.Now.Ticks;

        string content = string.Empty;
        content = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, curTime);
        // Uses the same payload as SpriteGetSYNCTime, but with the literal command 115.
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, 115));
    }

    /// <summary>
    /// 领取在线奖励
    /// </summary>
    /// <param name="ID">ID.</param>
    public static void SpriteGetOnLineAward(int ID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        long curTime = System.DateTime.Now.Ticks;

        string content = string.Empty;
        // Sends "RoleID:ID". The ticks read above are not part of the content.
        content = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, ID);
        tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_ONLINETIME));
    }

    /// <summary>
    /// 请求周奖励信息
    /// </summary>
    /// <param name="day">当前周ID</param>
    public static void SpriteGetWeekAward(int day)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string content = string.Empty;
        content = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, day);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_GET_LOGINREWAR));
    }

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="goodid">购买道具ID</param>
    /// <param name="goodNum">购买数量</param>
    /// <param name="saleType">购买类别</param>
    public static void SpriteBuyNPCShopGood(int goodid, int goodNum, int saleType)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string content = string.Empty;
        // Sends "RoleID:goodid:goodNum:saleType", for example "1001:305:2:1".
        content = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, goodid, goodNum, saleType);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_NPC_BUY));
    }

    public static void SpriteRefreshDoubleExp(int theType)
    {
        if (!GameGlobal.Data.PlayGame) return;
        long curTime = System.DateTime.Now.Ticks;

        string content = string.Empty;
        content = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, theType);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_DOUBLE_EXP));
    }

    /// <summary>
    /// 使用礼包CDK
    /// </summary>
    /// <param name="CDKCode"></param>
    public static void GetCDKGoodSpack(string CDKCode)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string content = string.Empty;
        // The code is inserted as it is, so a ':' in it would split into an extra field.
        content = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, CDKCode);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_GETCDK_GOODSPACK));
    }

    /// <summary>
    /// 采矿boss雇佣协议
    /// </summary>
    /// <param name="keyId"></param>
    public static void SpriteAliveCaiFuBoss(int keyId)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string content = string.Empty;
        // Takes the role id from roleData instead of CurrentSession.
        content = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, keyId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_ACTIVEWEALTHBOSSTEAM));
    }

    /// <summary>
    /// 请求采矿boss信息
    /// </summary>
    public static void SpriteCaiFuBossInfo()
    {
        if (!GameGlobal.Data.PlayGame) return;
        long curTime = System.DateTime.Now.Ticks;

        string content = string.Empty;

        // Sends only the roleData RoleID, with the wealth-boss key command.
        content = string.Format("{0}", GameGlobal.Data.roleData.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_GETACTIVEWEALTHBOSSKEY));
    }

    /// <summary>
    /// 请求邮件列表数据
    /// </summary>
    /// <param name="roleID"></param>
    public static void SpriteGetUserMailData(int roleID, int mailID)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string content = string.Empty;
        // Sends "roleID:mailID" using the ids the caller passes in.
        content = string.Format("{0}:{1}", roleID, mailID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_GETUSERMAILDATA));
    }
    /// <summary>
    /// 领取邮件物品
    /// </summary>
    /// <param name="roleID"></param>
    public static void SpriteFetchMailGoods(int roleID, int mailID)
    {
        if (!GameGlobal.Data.PlayGame) return;

        string content = string.Empty;
        // Uses the same "roleID:mailID" format as the mail-data request, with the fetch-goods
        // command.
        content = string.Format("{0}:{1}", roleID, mailID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, content, (int)TCPServerCmds.CMD_SPR_FETCHMAILGOODS));
    }

#endregion
}
