/*
 * Runs the client side of the game connection. It builds colon-separated request strings and sends
 * them over the shared static tcpClient, connects to the SDK, login and game servers, handles ping
 * timeouts with a bounded number of reconnects, and receives pet-related replies. Most requests
 * check GameGlobal.Data.PlayGame first, put the role id before their arguments, and wrap the text
 * with TCPSendPacket.MakeTCPOutPacket under a TCPServerCmds command. Each connect replaces
 * tcpClient with a new TCPNetworkManager, records the stage in connectionState, and attaches a
 * connect handler before calling Connect. Reply handlers read e.fields or e.protoObj and pass the
 * result on to PetManager, HintMsgView or LogicEvnetSystem events.
 */
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using TeldeRia.Util;
using TeldeRiaServer.Tools;
using System;
using System.Text;
using System.Threading;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;


public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// Requests of this kind all share one shape: return without sending unless PlayGame is set,
    /// join the role id and the arguments with colons, and send the text under one command. For
    /// example, role 1001, dbId 55, hole 2 and stone 300 become 1001:55:2:300.
    /// </summary>
    public static void Sprite_StoneLevelUp(long dbId, int holeId, int upStoneId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}:{2}:{3}", GameGlobal.Data.RoleID, dbId, holeId, upStoneId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_UPGRADEGEMSTONE));
    }
    public static void Sprite_StoneSynthesis(int stoneId, int num)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}:{2}", GameGlobal.Data.RoleID, stoneId,  num);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_SYNTHETICGEMSTONE));
    }
    public static void SpriteWuZuanXiLian(long dbId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.RoleID, dbId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_NOTHINGBORNCHANGE));
    }
    public static void Sprite_TakeFightTheDragon(int npcId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.RoleID, npcId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_ZGANFLONGTANG_TAKENEWTASKGUILD));
    }

    public static void Sprite_SpyOtherGuild(int taskId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.RoleID, taskId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_ZGANFLONGTANG_SPYGUILDTASK));
    }

    public static void Sprite_CheckTheDragonTask()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}", GameGlobal.Data.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_ZGANFLONGTANG_LOOKOVERCOUNT));
    }

    public static void SpriteFollowGuildMap()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}", GameGlobal.Data.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_FOLLOWGUILDMAPCHANGE));
    }

    /// <summary>
    /// 客户端向服务器发送Ping请求
    /// </summary>
    public static void SpriteCheck()
    {
        // Unlike the other requests, this guard only blocks the ping when a role exists but is not
        // in play, so a ping can go out before any role is set.
        if (GameGlobal.IsRoleExist() && !GameGlobal.Data.PlayGame)
        {
            return;
        }
        string strPacket = string.Empty;
        // The send time doubles as the ping's id: it is written into the packet and kept in
        // PingTimeIDList, which PingTimeOut clears.
        long checkPingTimeTick = TimeManager.GetCorrectLocalTimeTick();
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, checkPingTimeTick);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_CHECK));
        PingTimeIDList.Add(checkPingTimeTick);
        LogicEvnetSystem.Publish("SendPing", "mainui_faceplate");
        NKPingHandle.RecordSendCmd(621);
    }

    //无响应
    public static void PingTimeOut()
    {
        // Both ping lists are emptied first, so no ping sent on the lost connection stays
        // recorded.
        PingTimeIDList.Clear();
        DealyPingTimeIDList.Clear();

        GameSceneNode.Instance.BackQuickLogin();
        UISystem.CloseView(UIType.QueueLoginView, false);

        NKDebugTool.Log("NKTCPGameManager PingTimeOut");

        // ActiveDisconnect is set true here; ConnectLoginServer sets it back to false.
        ActiveDisconnect = true;
        WorldSystem.Instance.CtoSStartPlayGameIng = false;
        // Auto-fight, leader following, team data and the session's PlayGame flag are all cleared
        // before any reconnect is tried.
        GameGlobalData.bAutoFightOperationFlag = false;
        GameGlobalData.AutoFindRoadSetting.IsFollowLeader = false;
        GameGlobalData.IsToFollowLeader = false;
        GameGlobal.Data.CurrentTeamData = null;
        GameGlobal.Data.CurrentSession.PlayGame = false;
        //N秒没收到服务器ping 检查剧情是否播放中，重连操作暂停，等剧情结束并回到了游戏场后在开始
        if (DramaManager.Share != null && DramaManager.Share.IsPlaying)
        {
            // While a drama is playing, the reconnect is parked in ActionOnReload and
            // WaitGameSocketFailedIng marks it as pending; GameSocketFailed clears that mark when
            // it finally runs.
            DramaManager.Share.ActionOnReload = GameSocketFailed;
            WaitGameSocketFailedIng = true;
        }
        else
        {
            GameSocketFailed();
        }

    }

    /// <summary>
    /// Holds the latest reconnect step passed to NetworkEventSystem.QueueOnMainThread.
    /// </summary>
    private static Action gameSocketFailedAction;
    private static void GameSocketFailed()
    {
        WaitGameSocketFailedIng = false;
        // The decision is made inside the queued action, so the counter check, the UI calls and
        // the new connection all happen when the main thread runs it.
        gameSocketFailedAction = () =>
        {
            // Starting from 0, six failures in a row each add one to the counter and try the game
            // server again; the seventh sees 6 > 5, resets the counter, drops the connection and
            // shows the lost-connection box.
            if (reconnectTimes > 5)
            {
                reconnectTimes = 0;
                HintMsgView.HideNetWaiting();
                ResetConnection();
                LogicEvnetSystem.Publish("ReceivePing", "mainui_faceplate");
                LoseConnection();
            }
            else
            {
                HintMsgView.ShowNetWaiting(30, 1f);
                reconnectTimes++;
                // Setting IsLoginGameDir makes LoginToGameServerWithSession send 1 in its seventh
                // field for this reconnect.
                GameSceneNode.IsLoginGameDir = true;
                ConnectToGameServer();
            }
        };
        NetworkEventSystem.QueueOnMainThread(gameSocketFailedAction);
    }
    public static void LoseConnection()
    {
        string[] btns = new string[] { GameGlobal.GetLang("返回登录") };

        System.Action action = () =>
        {
            GameSceneNode.Instance.BackToLogin();
        };
        string caption = GameGlobal.GetLang("断开连接");
        string content = GameGlobal.GetLang("您与服务器的连接已经断开");
        // The button index is ignored; whichever button is pressed returns to the login scene.
        System.Action<int> onButtonClicked = (int i) => { action(); };

        HintMsgView.ShowMessageBox(caption, content, btns, onButtonClicked, "reconnect", false, 10, 0, true, true, null, false);
    }


    //查询变身数据（CMD_SPR_QUERY_WINGDATA = 688; //客户端：向服务器查询自己的天翼翅膀数据）
    public void SpriteQueryWingData()
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_GETWINGINFO));
    }
    //升级变身（CMD_SPR_WING_UPSTAR = 618; //客户端：升级翅膀）
    public void SpriteWingUpStarCmd(int upStarType)
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, upStarType);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_WINGUPSTAR));

    }
    public void SpriteWingUpgradeCmd(int upgradeType)
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, upgradeType);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_WINGUPGRADE));
    }

    /// <summary>
    /// The text is built from the flags: role 1001 with content 5:7 gives 1001:5:7; with
    /// isWithContent false the content is dropped and only 1001 is sent; with both flags false an
    /// empty string is sent. cmdID goes out exactly as given.
    /// </summary>
    public static void SendCMD(int cmdID, string content, bool isWithRoleID = true, bool isWithContent = true)
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        string strPacket = string.Empty;
        if (isWithRoleID)
        {
            strPacket += GameGlobal.Data.CurrentSession.RoleID + ":";
        }
        strPacket += content;
        if(!isWithContent)
        {
            strPacket = string.Empty;
            if (isWithRoleID)
            {
                strPacket += GameGlobal.Data.CurrentSession.RoleID;
            }
        }
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, cmdID));
    }
    //设置天翼top显示（CMD_SPR_SET_TOP = 620; //客户端：设置天翼显示）
    public void SpriteWingoffonCmd(int WingID)
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, WingID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_WINGOFFON));

    }
    public static void S_GetFuBenBeginInfo()
    {
        // remainTicks is set to -999 before asking; this request has no PlayGame check and is sent
        // in any state.
        FubenSystemUIView.remainTicks = -999L;
        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_GETFUBENBEGININFO));
    }

    /// <summary>
    /// 请求查看其他玩家信息
    /// </summary>
    /// <param name="OtherRoleID"></param>
    public static void Request_OtherRoleInfo(int OtherRoleID, int UIType = ShowRoleType.Normal)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, OtherRoleID, UIType);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_GET_ROLESTREAMDTA));
    }

    /// <summary>
    ///关注，查看玩家信息
    /// </summary>
    /// <param name="OtherRoleID"></param>
    public static void Request_OtherRoleInfoImport(int OtherRoleID, int showMarge = 0)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}:{2}", GameGlobal.Data.RoleID, OtherRoleID, showMarge);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_GETROLEDATASELECT));
    }

    private static void NotifyLeaderRoleFace(int enemyRoleID, bool refreshLeader = true)
    {
        if (refreshLeader)
        {
        }
    }

    public static void connectToSDKServer()
    {
        // The waiting indicator is shown before the switch, so any value of loginVerifyState other
        // than -1, 0, 1 or 2 leaves only the indicator on screen.
        HintMsgView.ShowNetWaiting(30f, 1f);
        switch (GameGlobal.loginVerifyState)
        {
            // Case -1 has no body of its own and runs the same code as case 0.
            case -1://全部关闭重新走流程

            case 0://已关闭状态 SDK
                if (tcpClient != null)
                {
                    tcpClient.Disconnect();
                }
                // Sleep blocks the calling thread for 300 ms after the disconnect, before the new
                // client is built.
                Thread.Sleep(300);
                connectionState = 1;
                tcpClient = new TCPNetworkManager(2);
                // The handler is attached before Connect, so it is in place when the connect
                // result arrives.
                tcpClient.SocketConnect += new SocketConnectEventHandler(SocketConnectSDKServer);
                tcpClient.Connect(sdkServerIP, sdkServerPort);
                break;

            case 1://已和SDK建立连接
                // If the SDK is in use and there is no server list yet, the list is requested, a
                // hint is shown, and nothing connects on this call.
                if (MainGame.IsUseSDK && ServerListDataManager.serverListData == null)
                {
                    ServerListDataManager.Instance.GetServerListData();//获取服务器信息
                    HintMsgView.Hint(GameGlobal.GetLang("网络信号过差，正在重新获取服务器数据"));
                    return;
                }
                ConnectLoginServer();
                break;

            case 2://已和SDK断开连接
                ConnectToGameServer();
                break;

        }
    }

    /// <summary>
    /// Stored callbacks for the SDK login and re-login; each one shows the login buttons again and
    /// re-enters ConnectToLoginServer.
    /// </summary>
    private static Action sdkLoginDoneCallBack;
    private static Action sdkReLoginDoneCallBack;
    /// <summary>
    /// 向SDK连接账号服务器
    /// </summary>
    public static void ConnectToLoginServer()
    {
        if (MainGame.IsUseSDK && ServerListDataManager.serverListData == null)
        {
            ServerListDataManager.Instance.GetServerListData();//获取服务器信息
            HintMsgView.Hint(GameGlobal.GetLang("网络信号过差，正在重新获取服务器数据"));
            return;
        }

        // SelectLine receives the chosen server's id and name before any of the branches below
        // run.
        SDKManager.SelectLine(ServerId.ToString(), ServerName);

        if (MainGame.IsUseSDK)
        {
            // State 0 hides the login buttons, starts the SDK login and returns; login only
            // continues through the callback.
            if (GameGlobal.loginVerifyState == 0)
            {
                LoginView.HideBtns();
                sdkLoginDoneCallBack = () =>
                {
                    LoginView.ShowBtns();
                    ConnectToLoginServer();
                };
                SDKManager.Login(sdkLoginDoneCallBack);
                return;
            }

            if (GameGlobal.loginVerifyState == 2)
            {
                ConnectToGameServer();
                return;
            }

            if (GameGlobal.loginVerifyState == -1)
            {
                // The state is set to 1 before the re-login so that, when the callback re-enters,
                // none of these branches match and the flow falls through to ConnectLoginServer.
                GameGlobal.loginVerifyState = 1;
                LoginView.HideBtns();
                sdkReLoginDoneCallBack = () =>
                {
                    LoginView.ShowBtns();
                    ConnectToLoginServer();
                };
                SDKManager.ReLogin(sdkReLoginDoneCallBack);
                return;
            }

        }
        // Without the SDK, or with state 1, the login server is connected directly.
        ConnectLoginServer();

    }

    public static void ConnectLoginServer()
    {
        HintMsgView.ShowNetWaiting(30f, 1f);
        LoginView.BtnLoginEnableClick = true;
        // ResetConnection runs first: it sets connectionState to 0, disconnects the old client and
        // sleeps. Only after that is the stage set to 1 and the new client created.
        ResetConnection();
        connectionState = 1;
        ActiveDisconnect = false;
        tcpClient = new TCPNetworkManager(2);
        string newIP = string.Empty;
        // UpdateIpType turns the stored ip into the address that is actually used and returns it
        // through newIP; the login server uses port1, while ConnectToGameServer uses port2.
        tcpClient.UpdateIpType(ip, out newIP);
        tcpClient.SocketConnect += new SocketConnectEventHandler(SocketConnectLoginServer);
        tcpClient.Connect(newIP, port1);
    }

    /// <summary>
    /// 非SDK登陆游戏
    /// </summary>
    public static void LoginToLoginServerWithUsrAndPwd(string usr, string pwd)
    {
        HintMsgView.ShowNetWaiting(30f, 1f);
        NKDebugTool.Log("unity---> LoginToLoginServerWithUsrAndPwd 非手机登陆 usr：" + usr);
        string strPacket = string.Empty;
        byte[] byteArray = null;
        // The login text is the version sign, user and password joined by colons. It is UTF-8
        // encoded and written into a new packet with command id 50, without going through
        // MakeTCPOutPacket.
        strPacket = string.Format("{0}:{1}:{2}", MainGame.VerSign, usr, pwd);
        byteArray = Encoding.UTF8.GetBytes(strPacket);
        TCPSendPacket outPacket = new TCPSendPacket();
        outPacket.PacketCmdID = 50;
        outPacket.FinalWriteData(byteArray, 0, byteArray.Length);
        tcpClient.SendData(outPacket);
    }

    private static void PushNoticeAuto()
    {
        if (NoticeDataManager.Instance)
        {
            NoticeDataManager.Instance.PushNoticeAuto();
        }
    }

    /// <summary>
    /// SDK版本
    /// </summary>
    public static void LoginToLoginServerUseSDK()
    {
        HintMsgView.ShowNetWaiting(30f, 1f);
        // uid and token come from GameGlobal.RootParams and are sent as uid:token under command id
        // 60, built the same way as the plain login.
        string uid = GameGlobal.RootParams["uid"];
        string token = GameGlobal.RootParams["token"];
        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}", uid, token);
        byte[] byteArray = Encoding.UTF8.GetBytes(strPacket);
        NKDebugTool.Log("unity ---->LoginToLoginServerUseSDK  sdk登陆游戏" + uid);
        TCPSendPacket outPacket = new TCPSendPacket();
        outPacket.PacketCmdID = 60;
        outPacket.FinalWriteData(byteArray, 0, byteArray.Length);
        tcpClient.SendData(outPacket);
    }

    //死亡
    public static void SpriteDead()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_DEAD));
        NKDebugTool.Log("Send Dead Msg");
    }

    //C->S进入后台判断是否断线
    public static void C2SCMD_SPR_ENTERBACK(bool enterBack)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // enterBack true is sent as 0 and false as 1.
        var type = enterBack ? 0 : 1;
        var strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, type);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_ENTERBACK));
    }

    public static void SpriteNotifyGetGoodsPack(string id)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        var strPacket = string.Empty;
        // The first nine characters of id are dropped before sending; an id shorter than nine
        // characters makes Substring throw.
        id = id.Substring(9);
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, id);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_NOTIFYGETGOODSPACK));
    }

    /// <summary>
    /// 复活
    /// </summary>
    public static void SpriteRealive(int x, int y, int direction)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, x, y, direction);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_REALIVE));
    }

    public static void RealiveSkill(int isResurre)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, isResurre);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_RESURRE_SKILL));
    }

    public static void LoginToGameServerWithSession()
    {
        HintMsgView.ShowNetWaiting(30f, 1f);
        string strPacket = string.Empty;
        // Eight fields in this order: user id, user name, user token, role token, version sign,
        // adult flag, 1 when IsLoginGameDir is set and 0 otherwise, and the device model.
        strPacket = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}",
            GameGlobal.Data.CurrentSession.UserID, GameGlobal.Data.CurrentSession.UserName,
            GameGlobal.Data.CurrentSession.UserToken, GameGlobal.Data.CurrentSession.RoleRandToken, MainGame.VerSign, GameGlobal.Data.CurrentSession.UserIsAdult, (!GameSceneNode.IsLoginGameDir ? 0 : 1),SystemInfo.deviceModel);
        NKDebugTool.Log("unity----------> LoginToGameServerWithSession发起登陆数据：" + GameGlobal.Data.CurrentSession.UserID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_LOGIN_ON));
    }

    /// <summary>
    /// 向SDK连接游戏服
    /// </summary>
    public static void ConnectToGameServer()
    {
        HintMsgView.ShowNetWaiting(30f, 1f);
        ResetConnection();
        // Same sequence as ConnectLoginServer, except the stage is 2, the handler is
        // SocketConnectGameServer and the port is port2; ActiveDisconnect is not changed here.
        connectionState = 2;
        tcpClient = new TCPNetworkManager(2);
        string newIP = string.Empty;
        tcpClient.UpdateIpType(ip, out newIP);
        tcpClient.SocketConnect += new SocketConnectEventHandler(SocketConnectGameServer);
        tcpClient.Connect(newIP, port2);
    }

    public static void ResetConnection()
    {
        connectionState = 0;
        if (tcpClient != null)
        {
            tcpClient.Disconnect();
        }
        // The 300 ms sleep always runs, even when there was no client to disconnect.
        Thread.Sleep(300);
    }

    public static void SceneLoaded()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}", GameGlobal.Data.RoleID, GameGlobal.Data.roleData.MapCode);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_NOTIFY_SCENCLOADINGOVER));
    }

    public static void GetAncientBattleInfo()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}", GameGlobal.Data.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_PALAEOID_GET_APPLYINFOR));
    }

    public static void ApplyAncientBattle(int type, int keyid)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        // If nIsLoseSoul equals 1, the request is refused with a hint and nothing is sent.
        if (GameGlobal.Data.roleData.nIsLoseSoul == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("魂飞魄散下不能参加该活动"));
            return;
        }
        // The waiting indicator only appears once the request is actually going out.
        HintMsgView.ShowNetWaiting(10f, 1f);
        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}:{1}:{2}", GameGlobal.Data.RoleID, type, keyid);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_PALAEOID_APPLY_GOPALAEOID));
    }

    public static void TurnOverAncientFlag()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}", GameGlobal.Data.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_PALAEOID_TURNIN_BANNER));
    }
    public static void GetAncientBattleScore()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}", GameGlobal.Data.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_PALAEOID_ALLPLAYERINFOR));
    }

    public static void GetDoubleAward()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string strPacket = string.Empty;
        strPacket = StringUtil.substitute("{0}", GameGlobal.Data.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_PALAEOID_DOUBLEGIFT));
    }

    private static void PetEggSpringTimePush(NetworkEventArgs e)
    {
        // Reply fields are text and are read with int.Parse, which throws when a field is not a
        // number; here the count is passed to the UI group with EVE_PetEggSpringTime.
        int springCount = int.Parse(e.fields[0]);
        LogicEvnetSystem.Publish(LogicEventName.EVE_PetEggSpringTime, LogicEventName.GROUP_UI, springCount);
    }

    private static void PetDropCallBack(NetworkEventArgs e)
    {
        int res = int.Parse(e.fields[0]);
        string strMsg = e.fields[1];

        // A result of 0 drops the current pet, refreshes the role's pet list and then notifies the
        // UI, in that order; any other result only shows the server's message.
        if (res == 0)
        {
            PetManager.DropCurrentPet(strMsg);
            PetManager.RefreshClientRolePetList();
            LogicEvnetSystem.Publish(LogicEventName.EVE_PetDropAction, LogicEventName.GROUP_UI);
        }
        else
        {
            HintMsgView.Hint(strMsg);
        }
    }

    private static void PetResetAptCallBack(NetworkEventArgs e)
    {
        // protoObj is cast with as, so a reply of any other type reaches PetManager as null.
        PetResetAptGrowthResponse response = e.protoObj as PetResetAptGrowthResponse;
        PetManager.ResetCurrentPetApt(response);
    }

    private static void PetSetAptCallBack(NetworkEventArgs e)
    {
        PetSetAptGrowthResponse response = e.protoObj as PetSetAptGrowthResponse;
        PetManager.SetCurrentPetApt(response);
    }

    private static void PetAddComprehenCallBack(NetworkEventArgs e)
    {
        PetAddCompreResponse response = e.protoObj as PetAddCompreResponse;
        PetManager.AddComprehenCallBack(response);
    }

    private static void PetAddCultivationCallBack(NetworkEventArgs e)
    {
        PetAddCultivationResponse response = e.protoObj as PetAddCultivationResponse;
        PetManager.AddCultivationCallBack(response);

    }

    private static void PetInfoCallBack(NetworkEventArgs e)
    {
        // Unlike Response_OtherPetInfo, this handler pushes the view without checking the cast
        // result for null.
        PetClientData petData = e.protoObj as PetClientData;
        UISystem.Push(new OtherRolePetContext(petData), false);
    }

    private static void AddPetGridCallBack(NetworkEventArgs e)
    {
        int result = int.Parse(e.fields[0]);
        string strMsg = e.fields[1];

        if (result == 0)
        {
            // On success, the locally stored grid count goes up by one before the UI is told.
            GameGlobal.Data.CurrentSession.roleData.BuyPetGridNum++;
            LogicEvnetSystem.Publish(LogicEventName.EVE_PetGridAdd, LogicEventName.GROUP_UI);
            HintMsgView.Hint(GameGlobal.GetLang("解锁成功，宠物可携带数量+1"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("增加宠物格子数据返回报错") + "!!!" + strMsg);
        }
    }

    private static void OnPetActionCallBack(NetworkEventArgs e)
    {
        int actionId = int.Parse(e.fields[0]);
        string strMsg = e.fields[1];

        // An action id of 0 shows nothing; otherwise the message is prefixed with the bracketed
        // name of PetManager.CurrentActionPet, which must be set when this reply arrives.
        if (actionId != 0)
        {
            string strHint = "【" + GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName) + "】";
            HintMsgView.Hint(strHint + strMsg);
        }
    }
    //其他玩家宠物信息回包
    public static void Response_OtherPetInfo(NetworkEventArgs e)
    {
        PetClientData clientData = e.protoObj as PetClientData;
        if (clientData != null)
        {
            UISystem.Push(new PetPopContext(clientData), false);
        }
    }

    private static void AcceptSpringAwardCallBack(NetworkEventArgs e)
    {
        int result = int.Parse(e.fields[0]);
        string strMsg = e.fields[1];
        if (result != 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang(strMsg));
        }
        else
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_AcceptSpringEgg, LogicEventName.GROUP_UI);
        }
    }

    private static void SpringStartCallBack(NetworkEventArgs e)
    {
        int result = int.Parse(e.fields[0]);
        int station = int.Parse(e.fields[1]);
        // The station is passed to PetManager with a fixed first argument of 1, and the first
        // field is published as the spring count.
        PetManager.SetCurrentPetSpringStation(1, station);
        LogicEvnetSystem.Publish(LogicEventName.EVE_SetSpringCount, LogicEventName.GROUP_UI, result);
    }

    private static void PetCanSpringCallBack(NetworkEventArgs e)
    {
        int station = int.Parse(e.fields[0]);
        LogicEvnetSystem.Publish(LogicEventName.EVE_GetPetSpringStation, LogicEventName.GROUP_UI, station);
    }

    private static void ChooseSpringPetCallBack(NetworkEventArgs e)
    {
        FetationPetProbData springData = e.protoObj as FetationPetProbData;
        LogicEvnetSystem.Publish(LogicEventName.EVE_SetPetSpringConfirm, LogicEventName.GROUP_UI, springData);
    }

    private static void CancleChooseCallBack(NetworkEventArgs s)
    {
        // Cancel and confirm share EVE_SetSpringPetDone: cancel publishes false, a confirm with
        // result 0 publishes true, and a failed confirm shows the second field as a hint instead.
        LogicEvnetSystem.Publish(LogicEventName.EVE_SetSpringPetDone, LogicEventName.GROUP_UI, false);
    }

    private static void MakeSurePetSpringCallBack(NetworkEventArgs e)
    {
        int result = int.Parse(e.fields[0]);

        if (result == 0)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_SetSpringPetDone, LogicEventName.GROUP_UI, true);
        }
        else
        {
            HintMsgView.Hint(e.fields[1]);
        }
    }
}
