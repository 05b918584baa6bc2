/*
 * Handles the replies of the account and game server login, watches socket events, and builds the
 * requests and replies for the player space, flower, like, ranking and world boss features. Most
 * request methods return at once unless GameGlobal.Data.PlayGame is set. They then join values
 * with ':' into a text payload, usually led by the session role id, and send it through
 * tcpClient's packet pool under a KHD.SendTypes command code. Handlers read either the string
 * array e.fields or the object in e.protoObj, then show hints, push or close UISystem views, or
 * publish logic events. Login runs in order: LoginServerVerifyHandler fills CurrentSession and
 * calls ConnectToGameServer; a successful SOCKET_CONNECT calls LoginToGameServerWithSession;
 * GameServerVerifyHandler then opens role selection or resumes play. These steps share static
 * state: CurrentSession, reconnectTimes, connectionState, bRoleInGame and ActiveDisconnect.
 */
using UnityEngine;
using System;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.Scene;
using TeldeRia.Network;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Enum;
using TeldeRia.Network.Tool;
using TeldeRia.Util;
using TeldeRia.Client.Kernel;
using MessageContent = NKBaseSDK.MessageContent;
using System.Collections.Generic;
using UIFramework;
using TeldeRia.Common.Manager;
using TeldeRiaServer.Tools;

/// <summary>
/// 函数命名缩写规则
/// 第一个字母表示操作类型，Recv-接收，Ack-应答，Send-发送，Res-响应，Request-请求
/// 中"Ack"接收， "Res"响应  "Request"请求 "Send" :发送 "Resp" :应答
/// </summary>
public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// 处理账号服务器验证消息
    /// </summary>
    /// <param name="e"></param>
    private static void LoginServerVerifyHandler(NetworkEventArgs e)
    {
        // 公用Wait界面，如果Wait界面还在显示，则清除ShowWait定时器
        HintMsgView.HideNetWaiting();

        // Each field of the reply is logged before any of it is read, so the raw server answer
        // appears in the log even when the conversions further down throw.
        NKDebugTool.Log("LoginServerVerifyHandler");
        for (int i = 0; i < e.fields.Length; ++i)
		{
            NKDebugTool.Log("login received: "+e.fields[i]);
		}

        // fields[0] is compared as a string. "-1", "-2" and "-3" are status codes, and any other
        // value is taken as the user id of a successful verification.
        if ("-1" == e.fields[0])
        {
            // A wrong username or password only shows a hint, so the player stays on the login
            // screen and can try again.
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("您输入的用户名或密码错误, 请重新输入后再试") + "...");
            NKDebugTool.Log("您输入的用户名或密码错误, 请重新输入后再试...");

        }
        else if ("-2" == e.fields[0])
        {
            // Code -2 goes to GotoUpdate. GameServerVerifyHandler sends its own code -3 to the
            // same method.
            GotoUpdate();
        }
        else if ("-3" == e.fields[0])
        {
            //退出游戏
            var button = new string[] { TeldeRia.Common.Data.GameGlobal.GetLang("退出") };
            var title = TeldeRia.Common.Data.GameGlobal.GetLang("提示");
            var content = TeldeRia.Common.Data.GameGlobal.GetLang("您的验证已经失效，请退出游戏重新登录");

            // The message box has one Exit button, and its callback quits the application whatever
            // index it receives.
            HintMsgView.ShowMessageBox(title, content, button, (i) => {
                Application.Quit();

            });
        }
        else
        {
            // On success the reply must hold at least four fields, read in order as user id, user
            // name, token and adult flag. If fields[3] is not an integer, Convert.ToInt32 throws
            // and the game server connection never starts.
            TeldeRia.Common.Data.GameGlobal.loginVerifyState = TeldeRia.Network.Enum.VERIFY_STATE.SUCCESS;
            TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.UserID = e.fields[0];
            TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.UserName = e.fields[1];
            TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.UserToken = e.fields[2];
            TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.UserIsAdult = Convert.ToInt32(e.fields[3]);
            NKDebugTool.Log("验证成功");
            // The game server connection is opened only after the session is filled. Its
            // SOCKET_CONNECT event in SocketConnectGameServer then logs in with these values.
            ConnectToGameServer();
        }
    }

    /// <summary>
    /// The socket callback does all its work in a closure queued through
    /// NetworkEventSystem.QueueOnMainThread, because that work calls HintMsgView and UISystem.
    /// </summary>
    private static void SocketConnectGameServer(object sender, NetworkEventArgs e)
    {
        NetworkEventSystem.QueueOnMainThread(() => {
            // 公用Wait界面，收到游戏服务器应答消息后，则清除ShowWait定时器
            HintMsgView.HideNetWaiting();
            NKDebugTool.Log("unity-------->SocketConnectGameServer  sdk登陆回调,NetSocketType:" + e.NetSocketType+"err:"+e.Error);
            

            switch (e.NetSocketType)
            {
                case NetSocketTypes.SOCKET_CONNECT:
                    // The result of a connect attempt arrives as text in e.Error, and only the
                    // exact string "Success" counts as connected.
                    if (e.Error == "Success")
                    {
                        //发送应答
                        reconnectTimes = 0;
                        // reconnectTimes is cleared on every successful connect, and then the
                        // session login is sent. Its reply is handled by GameServerVerifyHandler.
                        LoginToGameServerWithSession();
                    }
                    else
                    {
                        HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("连接游戏服务器失败"));

                        // A failed connect calls PingTimeOut only when ActiveDisconnect is set and
                        // the scene is not already going back to login. In every other case the
                        // hint is the only reaction.
                        if (ActiveDisconnect && !GameSceneNode.IsBackToLogin)
                        {
                            PingTimeOut();
                        }
                    }
                    break;
                case NetSocketTypes.SOCKET_SEND:
                    // A send failure matters only while connectionState is non-zero. The
                    // disconnect hint is shown only when a role is in the game, but the queue view
                    // is closed in both cases.
                    if (e.Error == "Failed")
                    {
                        NKDebugTool.Log("与游戏服务器通讯失败");
                        if (connectionState != 0)
                        {
                            if (bRoleInGame)
                            {
                                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("您与游戏服务器的连接已经断开!"));
                            }
                            UISystem.CloseView(UIType.QueueLoginView, false);
                        }
                    }
                    break;
                case NetSocketTypes.SOCKET_RECV:
                    // Receive failures follow the same rule as send failures, with both conditions
                    // joined into one test.
                    if (e.Error == "Failed" && connectionState != 0)
                    {
                        NKDebugTool.Log("与游戏服务器通讯失败");
                        if (bRoleInGame)
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("您与游戏服务器的连接已经断开!"));
                        }
                        UISystem.CloseView(UIType.QueueLoginView,false);
                    }
                    break;
                // A closed socket only closes the login queue view. SOCKT_CMD and any other type
                // are ignored here.
                case NetSocketTypes.SOCKET_CLOSE:
                    UISystem.CloseView(UIType.QueueLoginView, false);
                    break;
                case NetSocketTypes.SOCKT_CMD:
                    break;
                default:
                    break;
            }
        });
    }

    /// <summary>
    /// 处理游戏服务器验证消息
    /// </summary>
    static void GameServerVerifyHandler(NetworkEventArgs e)
    {
        // 公用Wait界面，收到游戏服务器应答消息后，则清除ShowWait定时器
        HintMsgView.HideNetWaiting();

        NKDebugTool.Log("unity----> GameServerVerifyHandler 登陆游戏");
        // value stays -1 when the reply has no fields. That case goes through the account failure
        // branch: the client goes back to login and the -1 hint is shown.
        int value = -1;
        if (e.fields.Length > 0)
            value = Convert.ToInt32(e.fields[0]);

        // A value of zero or more is the role random token, and it is stored in
        // CurrentSession.RoleRandToken.
        if (value >= 0)
        {
            // The analytics hit point is sent only while the PlayerPrefs key
            // "LoginGameServerSuccess" is absent. This method never writes that key.
            if (!PlayerPrefs.HasKey("LoginGameServerSuccess"))
            {
                List<MessageContent> contents = new List<MessageContent>();
                MessageContent messageContent = new MessageContent("LoginGameServerSuccess", "LoginGameServerSuccess");
                contents.Add(messageContent);
                NKBaseSDK.HitPoint("LoginGameServerSuccess", contents);
            }
           
            TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleRandToken = value;     
            // bRoleInGame picks the path. With a role already in play, the client goes straight
            // back into the game. On a fresh login, the queue, loading and login views are closed,
            // the view stack is popped and role selection is pushed.
            if (bRoleInGame)
            {
                InitPlayGame();
            }
            else
            {
                //关闭排队页面
                QueueLoginView.CloseView();
                UISystem.CloseView(UIType.LoadingGame, false);
                UISystem.CloseView(UIType.Login, false);
                UISystem.PopAllView(true);
                UISystem.Push(new RoleSelectorContext(), true);
            }
        }
        else
        {
            // Codes -2, -3 and -100 keep the client where it is. Every other negative code first
            // calls BackToLogin, and then the switch below shows its hint.
            if (value != -2 && value != -3 && value != -100)
            {
                UnityEngine.Debug.LogError("dev--------------------->GameServerVerifyHandlerBackToLogin,randToken=" + value);
                // 如果不是重复登陆，则回到登陆界面
                GameSceneNode.Instance.BackToLogin();
            }
        
            switch (value)
            {
                case -1:
                    HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("账号验证失败，返回重新验证"));
                    break;
                case -2:
                    // When ActiveDisconnect is set, code -2 goes to PingTimeOut and breaks out
                    // early, so the duplicate-login hint is skipped.
                    if (ActiveDisconnect)
                    {
                        PingTimeOut();
                        break;
                    }
                    HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("登陆的用户名已经在线，请稍后重新刷新登陆"));
                    break;
                case -3:
                    GotoUpdate();
                    break;
                case -10:
                    HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("登陆游戏服务器时失败, 您已经被游戏管理员禁止登陆"));
                    break;
                case -100:
                    // Code -100 is only written to the log, and the player sees no hint for it.
                    NKDebugTool.Log(TeldeRia.Common.Data.GameGlobal.GetLang("登陆的线路人数已经满, 请选择其他线路登陆"));
                    break;
                case -11008:
                    HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("服务器正在维护中，请稍后尝试登录"));
                    break;
                default:
                    // Codes not listed show the generic failure text with the code filled in. For
                    // example, value -7 puts -7 into {0}.
                    HintMsgView.Hint(string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("登陆游戏服务器时失败, 错误码:{0}"), value));
                    break;
            }
        }
    }

    /// <summary>
    /// 处理角色创建消息
    /// </summary>
    static void RoleCreatedHandler(NetworkEventArgs e)
    {
        // fields[0] is the new role's id, which enters the game at once; -1 means the name is
        // already in use, and the creator takes its Create button back with that hint.
        int roleID = Convert.ToInt32(e.fields[0]);
        // Any negative id takes this path, not only -1, and the session role id is left unchanged.
        if (roleID < 0)
        {
            LogicEvnetSystem.Publish("ResetCreateBtn", "UI", TeldeRia.Common.Data.GameGlobal.GetLang("该名字已被使用，请道友重新输入。"));
            return;
        }
        // The role id is stored first, so CurrentSession holds the new role when InitPlayGame
        // runs.
        TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID = roleID;
        InitPlayGame();
    }

    /// <summary>
    /// Sends roleID:taskID:npcID under REQUEST_TASK_FUBEN. For role 1001, task 5 and npc 30 the
    /// payload is "1001:5:30".
    /// </summary>
    public static void Request_EnterTaskFuben(int taskID, int npcID)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        string str = string.Empty;
        str = string.Format("{0}:{1}:{2}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, taskID,npcID);
        NKDebugTool.Log(taskID+"+++进入指定副本击杀怪物请求+++"+npcID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_TASK_FUBEN));
    }

    /// <summary>
    /// Uses the same three-part format with the robot camp and command: roleID:camp:cmd under
    /// REQUEST_ROBOT_CHANGECMD.
    /// </summary>
    public static void RequestRobotChangeCMD(int RobotCamp,int RobotCMD)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        string str = string.Empty;
        str = string.Format("{0}:{1}:{2}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, RobotCamp, RobotCMD);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_ROBOT_CHANGECMD));
    }

    public static void RequestGotoWBMap()
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        // The request to the world boss map is refused with a hint while Transfiguration.ID is 6
        // or 4. This check runs before any packet is built.
        if (TeldeRia.Common.Data.GameGlobal.Data.roleData.Transfiguration.ID == 6 || TeldeRia.Common.Data.GameGlobal.Data.roleData.Transfiguration.ID == 4)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("剧情变身状态下无法进行传送！"));
            return;
        }
       
        string str = string.Empty;
        // The payload is only the session role id, with no separators.
        str = string.Format("{0}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_GOTO_WB_MAP));
    }

    /// <summary>
    /// selectType defaults to 2. The payload is the own role id, the requested role id and the
    /// type, for example "1001:2002:2".
    /// </summary>
    public static void GetSpaceData(int GetRoleId,int selectType =2)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;

        string str = string.Empty;
        str = StringUtil.substitute("{0}:{1}:{2}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, GetRoleId , selectType);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQEUST_SPACE_DATA));
    }

    //他人空间资料
    public static void Res_SpaceData(NetworkEventArgs e)
    {
        // e.protoObj must be a SpaceDataToClient. A null or any other object is ignored without
        // feedback.
        SpaceDataToClient spaceDataToClient = e.protoObj as SpaceDataToClient;
        if (spaceDataToClient != null)
        {
            int ret = spaceDataToClient.Ret;
            // Ret 0 means the data is usable. Ret 1 reports the level at which the space opens.
            // Ret 2 says the other player has not opened a space. Any other non-zero Ret shows
            // nothing.
            if (ret != 0)
            {
                if (ret == 1)
                {
                    // The opening level is read from the SpaceOpenLevel system parameter when the
                    // reply arrives. A configured value of "30" gives a hint with 30, and a value
                    // that is not an integer makes int.Parse throw.
                    int openLevel = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["SpaceOpenLevel"].Value);
                    HintMsgView.Hint(string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("空间功能将在{0}级开放"),openLevel));
                }
                else if (ret == 2)
                {
                    HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("对方没有开启空间"));
                }
            }
            else
            {
                // An open SpaceView is refreshed in place through a logic event that carries the
                // space data and its Type. Otherwise the network wait indicator is shown and a new
                // SpaceContext is pushed with the whole reply.
                if (UISystem.IsUIOpen(UIType.SpaceView))
                    LogicEvnetSystem.Publish("SpaceView", "RefreshData", spaceDataToClient.SpaceSafeClientData, spaceDataToClient.Type);
                else
                {
                    HintMsgView.ShowNetWaiting(30f, 1f);
                    UISystem.Push(new SpaceContext(spaceDataToClient), false);
                }
            }
        }
    }

    /// <summary>
    /// 发送心情
    /// </summary>
    /// <param name="content"></param>
    /// <param name="type"></param>
    public static void Pub_Mood(PubMoodFromClient content, int type = 1)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        string title = string.Empty;
        // type 1 trims the mood's Title and type 2 trims its ForwardTitle. Any other type leaves
        // title empty, so nothing is trimmed and the content is sent unchanged.
        if (type == 1)
        {
            title = content.Title;
        }
        else if (type == 2)
        {
            title = content.ForwardTitle;
        }

        // Above 500 characters, the text is split on the "//<a" marker, the last piece is dropped
        // and the rest are joined again with the marker. For "A//<aB//<aC" the pieces are A, B and
        // C, and the result is "A//<aB". RemoveEmptyEntries also drops the empty piece in front of
        // a leading marker.
        if (title.Length > 500)
        {
            string[] strs = title.Split(new string[] {"//<a"},StringSplitOptions.RemoveEmptyEntries);
            title = string.Empty ;
            for (int i = 0; i < strs.Length - 1; i++)
            {
                title += strs[i];

                if (i != strs.Length - 2)
                {
                    title += "//<a";
                }

            }
            // When the split gives only one piece, the loop adds nothing and title stays empty. In
            // that case the content keeps its original text.
            if (title.Length >0)
            {
               if (type == 1)
                {
                content.Title = title;
                }
                else if (type == 2)
                {
                    content.ForwardTitle = title;
                }

            }

        }
        if (content != null)
        {
            tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<PubMoodFromClient>(content, tcpClient.OutPacketPool, (int)KHD.SendTypes.REQUEST_PUB_MOOD));
        }
    }

    /// <summary>
    /// 发送评论
    /// </summary>
    public static void Pub_Comment(PubCommentFromClient content)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        if (content != null)
        {
            tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<PubCommentFromClient>(content, tcpClient.OutPacketPool, (int)KHD.SendTypes.REQUEST_PUB_COMMENT));
        }
    }

    /// <summary>
    /// 获取心情 type 1,发送心情 2.获取心情
    /// </summary>
    public static void GetNextMoodData(int selectRoleId, int selectCount, long lastTime, int type)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;

        string str = string.Empty;
        // The payload order is own role id, target role, count, lastTime and type, all separated
        // by ':'.
        str = StringUtil.substitute("{0}:{1}:{2}:{3}:{4}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, selectRoleId, selectCount, lastTime, type);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQEUST_GET_MOOD));
    }

    /// <summary>
    /// 获取心情评论
    /// </summary>
    public static void GetNextCommentData(int selectRoleId, long moodId, int selectCount, long lastTime)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;

        string str = string.Empty;
        // In this payload the moodId comes between the target role and the count:
        // roleID:target:moodId:count:lastTime.
        str = StringUtil.substitute("{0}:{1}:{2}:{3}:{4}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, selectRoleId, moodId, selectCount, lastTime);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQEUST_GET_COMMENT));
    }

    /// <summary>
    /// 设置空间应用
    /// </summary>
    public static void SetSpaceInfo(SpaceStreamFromInfo content)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        if (content != null)
        {
            tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<SpaceStreamFromInfo>(content, tcpClient.OutPacketPool, (int)KHD.SendTypes.REQUEST_SET_SPACE));
        }
    }

    /// <summary>
    /// 删除心情
    /// </summary>
    /// <param name="moodId"></param>
    public static void DelMood(long moodId)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;

        // Deletion sends only the own role id and the mood id, for example "1001:55".
        string str = StringUtil.substitute("{0}:{1}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, moodId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_DEL_MOOD));
    }

    /// <summary>
    /// 申请删除评论
    /// </summary>
    public static void DelCommentent(long moodId, long commentId)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;

        // The comment to delete is named by both its mood id and its own comment id.
        string str = StringUtil.substitute("{0}:{1}:{2}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, moodId, commentId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_DEL_COMMENT));
    }

    /// <summary>
    /// Unlike Res_SpaceData, this handler has no Ret check and no refresh of an open view. Any
    /// SpaceDataToClient pushes a new SpaceContext.
    /// </summary>
    public static void Res_SpaceOpen(NetworkEventArgs e)
    {
        SpaceDataToClient spaceDataToClient = e.protoObj as SpaceDataToClient;
        if (spaceDataToClient != null)
        {
            UISystem.Push(new SpaceContext(spaceDataToClient), false);
        }
    }

    /// <summary>
    /// 第一次打开留言板
    /// </summary>
    /// <param name="getRoleId"></param>
    /// <param name="pageSize"></param>
    /// <param name="lastTime"></param>
    public static void GetLeaveMessage(int getRoleId, int pageSize,long lastTime = -1)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        string str = string.Empty;
        // lastTime defaults to -1, and that value is sent as the text "-1" when the first page is
        // requested.
        str = StringUtil.substitute("{0}:{1}:{2}:{3}",TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, getRoleId,pageSize,lastTime);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_GET_LEAVE_MSG));
    }

    /// <summary>
    /// 发送留言
    /// </summary>
    public static void PubLeavingMessage(PubLeavingMessage content)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        if (content != null)
        {
            tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<PubLeavingMessage>(content, tcpClient.OutPacketPool, (int)KHD.SendTypes.REQUEST_PUB_LEAVE_MSG));
        }
    }

    /// <summary>
    /// 删除留言
    /// </summary>
    public static void DelLeavingMessage(long leavingMessageId)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;

        // The payload is the own role id and the id of the message to delete.
        string str = StringUtil.substitute("{0}:{1}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, leavingMessageId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_DEL_LEAVE_MSG));
    }

   

    #region 最近来访
    /// <summary>
    ///  发送最近来访
    /// </summary>
    public static void Send_RecentVisitMsg(int anotherId)
    {
        // This request and the gift, flower, like, admirer and history requests below send without
        // the PlayGame check.
        string str = StringUtil.substitute("{0}:{1}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, anotherId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_RECENTVISIT));
    }
    #endregion

    #region 送礼
    /// <summary>
    /// 请求开启送礼界面,发送公告
    /// </summary>
    public static void Send_PlaceGift(int num,int roleId)
    {
        // The payload holds the own role id, the count and the receiving role id, in that order.
        string str = StringUtil.substitute("{0}:{1}:{2}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, num,roleId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUST_SEND_GIFT_NOTICE_MSG));
    }

    /// <summary>
    /// 送礼记录
    /// </summary>
    public static void Send_FlowerRecord(int anotherId, int numparam ,long lastTime)
    {
        // The record request pages with a count and a lastTime after the other role's id.
        string str = StringUtil.substitute("{0}:{1}:{2}:{3}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, anotherId,numparam,lastTime);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUST_GET_FLOWER_RECORD));
    }

    /// <summary>
    /// 送花
    /// </summary>
    public static void Send_Flower(int otherId, int itemId, int num)
    {
        // The flower payload names the receiver, the item id and the quantity after the own role
        // id.
        string str = StringUtil.substitute("{0}:{1}:{2}:{3}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, otherId,itemId, num);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQEUST_SEND_FLOWER));
    }

  
    #endregion

    #region 点赞
    /// <summary>
    /// 点赞
    /// </summary>
    public static void Send_AddLike(int roleId, long moodId,int otherRoleId)
    {
        // The like requests take the acting role id from the caller instead of reading it from
        // CurrentSession.
        string str = StringUtil.substitute("{0}:{1}:{2}", roleId, moodId, otherRoleId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUIST_ADD_LIKE));
    }

    /// <summary>
    /// 取消点赞
    /// </summary>
    public static void Send_RemoveLike(int roleId, long moodId, int otherRoleId)
    {
        string str = StringUtil.substitute("{0}:{1}:{2}", roleId, moodId, otherRoleId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_REMOVE_LIKE));
    }
    #endregion

    #region 排行
    /// <summary>
    /// 排行
    /// </summary>
    public static void Send_Hot(int num,long lastTime ,int type)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        string str = string.Empty;
        // The ranking payload is own role id, count, lastTime and type.
        str = StringUtil.substitute("{0}:{1}:{2}:{3}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, num, lastTime, type);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_HOT));
    }
    #endregion

    #region 倾慕
    /// <summary>
    /// 添加倾慕对象
    /// </summary>
    /// <param name="otherId"></param>
    public static void Send_AddSolicitude(int otherId)
    {
        // The admirer requests read GameGlobal.Data.RoleID rather than CurrentSession.RoleID.
        string str = StringUtil.substitute("{0}:{1}", TeldeRia.Common.Data.GameGlobal.Data.RoleID, otherId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_ADD_SOLICITUDE));
    }

    /// <summary>
    /// 取消倾慕对象
    /// </summary>
    public static void Send_RemoveSolicitude(int otherId)
    {
        string str = StringUtil.substitute("{0}:{1}", TeldeRia.Common.Data.GameGlobal.Data.RoleID, otherId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_REMOVE_SOLICITUDE));
    }



    #endregion

    #region 空间任务
    /// <summary>
    /// 发送空间道具任务
    /// </summary>
    public static void SpriteUseActionTask()
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        // A task must already be held in GameGlobal.Data.selectTargetTask. Without one, only a
        // debug log is written and nothing is sent.
        if (TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask == null)
        {
            UnityEngine.Debug.Log("任务缓存错误");
            return;
        }

        // The payload is the own role id and the selected task's ID.
        string str = StringUtil.substitute("{0}:{1}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID, TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.ID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_SPRITE_USE_ACTIONTASK));
    }
    #endregion

    #region 历史排行
    /// <summary>
    /// 历史排行
    /// </summary>
    /// <param name="num"></param>
    /// <param name="lastTime"></param>
    public static void Send_HistoryList(int num, long lastTime)
    {
        // The history list also reads GameGlobal.Data.RoleID, followed by the count and lastTime.
        string str = StringUtil.substitute("{0}:{1}:{2}", TeldeRia.Common.Data.GameGlobal.Data.RoleID, num, lastTime);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_HISTORY_LIST));
    }

    #endregion

    #region 送花
    /// <summary>
    /// 送花
    /// </summary>
    public static void Res_FlowerEffect(NetworkEventArgs e)
    {
        // The reply's fields are not read. The goods id comes from the FlowerEffect system
        // parameter, its effect is played, and its sound is played only when Sound is not empty
        // and effectType is 2.
        int flowerId = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("FlowerEffect"));
        WorldSystem.Instance.updateGoodsEffect(flowerId);
        GoodNode limitData = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(flowerId);
        if (limitData.Sound != string.Empty)
        {
            if (limitData.effectType == 2)
            {
                // Only the part of the sound name before the first '.' is passed to PlayUISound.
                // For example, "flower.ogg" plays "flower".
                string [] newsoundname = limitData.Sound.Split(new char[] { '.' });
                GlobalMethod.PlayUISound(newsoundname[0], "effect");
            }
        }

    }
    #endregion


    /// <summary>
    /// 对比装备战力
    /// </summary>
    /// <param name="goodsdbid"></param>
    public static void CompareEquipSocre(long goodsdbid)
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        // The payload is the own role id and the database id of the goods to compare.
        string str = StringUtil.substitute("{0}:{1}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID,goodsdbid);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_COMPARE_EQUIP));
    }

    /// <summary>
    /// signWorldBossOpenState and signWorldBoss both send only the role id and differ only in their
    /// command code.
    /// </summary>
    public static void signWorldBossOpenState()
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        string str = StringUtil.substitute("{0}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_SIGN_WORLDBOSS_OPENSTATE));
    }

    public static void signWorldBoss()
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        string str = StringUtil.substitute("{0}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_SIGNWORLDBOSS));
    }

    /// <summary>
    /// fields[0] is the result of the entry request. 0 closes the notify view. -1 and -7 only show
    /// a hint and keep the view open. -2 through -5 show a hint and close the view. Codes not
    /// listed do nothing.
    /// </summary>
    public static void response_EnterWorldBoss(NetworkEventArgs e)
    {
        if (e.fields == null)
        {
            return;
        }
        else
        {
            if (e.fields.Length > 0)
            {
                switch (Convert.ToInt32(e.fields[0]))
                {
                    case 0:
                        {
                            UISystem.CloseView(UIType.WorldBossNotifyView, false);
                        }
                        break;
                    case -1:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("当前尚未报名，无法进入"));
                        }
                        break;
                    case -2:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("活动还没开启"));
                            UISystem.CloseView(UIType.WorldBossNotifyView, false);
                        }
                        break;
                    case -3:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("未知错误"));
                            UISystem.CloseView(UIType.WorldBossNotifyView, false);
                        }
                        break;
                    case -4:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("您当前处于青铜仙殿场景"));
                            UISystem.CloseView(UIType.WorldBossNotifyView, false);
                        }
                        break;
                    case -5:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("您已超时"));
                            UISystem.CloseView(UIType.WorldBossNotifyView, false);
                        }
                        break;
                    case -7:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("今日青铜仙殿您未报名，无法参加"));
                        }
                        break;
                };
            }
        }
    }

    /// <summary>
    /// 返回活动通知
    /// e.fields[1] 1=>申请通知 2=>开始通知
    /// </summary>
    /// <param name="e"></param>
    public static void notifyOpenWorldBoss(NetworkEventArgs e)
    {
        if (e.fields == null)
        {
            return;
        }
        else
        {
            if (e.fields.Length > 0)
            {
                // fields[1] selects the notice. All the schedule fields, from fields[2] to
                // fields[7], are converted before that choice is made, and fields[0] is never
                // read.
                int openTypeNumber = Convert.ToInt32(e.fields[1]);
                string startTimeData = Convert.ToString(e.fields[2]);
                string endTimeData = Convert.ToString(e.fields[3]);
                string signTimeData = Convert.ToString(e.fields[4]);
                string openDays = Convert.ToString(e.fields[5]);
                int openWeekTimeNumber = Convert.ToInt32(e.fields[6]);
                long endTimeTicking = Convert.ToInt64(e.fields[7]);

                if (openTypeNumber == 1)
                {
                    // The signup notice is pushed only when no WorldBossNotifyView is open, so
                    // repeated notices do not stack. The start view in the other branch has no
                    // such check.
                    if (!UISystem.IsUIOpen(UIType.WorldBossNotifyView, true))
                    {
                        // The first two context arguments are fixed at 1 and 0.
                        // response_SignWorldBoss passes the real sign state and count in those
                        // places, and the last argument here is the server's end tick.
                        UISystem.Push(new WorldBossNotifyContext(1, 0, startTimeData, endTimeData, signTimeData, openDays, openWeekTimeNumber, endTimeTicking), false);                     
                    }
                }
                else if (openTypeNumber == 2)
                {                 
                    UISystem.Push(new WorldBossStartContext(), false);
                }
            }
        }
    }

    public static void enrollWorldBoss()
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        // Enrollment is refused locally, with a hint and no packet, while nIsLoseSoul is 1.
        if (TeldeRia.Common.Data.GameGlobal.Data.roleData.nIsLoseSoul == 1)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("魂飞魄散下不能参加该活动"));
            return;
        }
        string str = StringUtil.substitute("{0}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_ENROLLWORLDBOSS));
    }

    public static void enterWorldBoss()
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame)
            return;
        // The entry request sends only the role id, and its result comes back as the code that
        // response_EnterWorldBoss handles.
        string str = StringUtil.substitute("{0}", TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, str, (int)KHD.SendTypes.REQUEST_ENTERWORLDBOSS));
    }

    public static void notifyStartWorldBoss(NetworkEventArgs e)
    {
        if (e.fields == null)
        {
            return;
        }
        else
        {
            if (e.fields.Length >= 2)
            {
                // fields[1] is passed as the countdown value to HintMsgView.Countdown, and
                // fields[0] is not read.
                int endTimeTicking = Convert.ToInt32(e.fields[1]);
                HintMsgView.Countdown(endTimeTicking, null, false);            
            }
        }
    }

    public static void notifyEndTimeWorldBoss(NetworkEventArgs e)
    {
        if (e.fields == null)
        {
            return;
        }
        else
        {
            if (e.fields.Length >= 2)
            {
                int endTimeTicking = Convert.ToInt32(e.fields[1]);
                // The end tick is not shown directly. It is published as a UI-group logic event,
                // and any view listening for EVE_WorldBossEndTick handles it.
                LogicEvnetSystem.Publish(LogicEventName.EVE_WorldBossEndTick, LogicEventName.GROUP_UI, endTimeTicking);
            }
        }
    }

    /// <summary>
    /// 请求报名回调
    /// </summary>
    /// <param name="e"></param>
    public static void response_EnRollWorldBoss(NetworkEventArgs e)
    {
        if (e.fields == null)
        {
            return;
        }
        else
        {
            if (e.fields.Length > 0)
            {
                // fields[0] is the enrollment result. 0 closes the notify view and confirms. -2
                // closes the view as well. The other listed codes only show a hint, and codes not
                // listed do nothing.
                switch (Convert.ToInt32(e.fields[0]))
                {
                    case 0:
                        {
                            UISystem.CloseView(UIType.WorldBossNotifyView, false);
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("报名成功"));
                        }
                        break;
                    case -1:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("活动还没开启"));
                        }
                        break;
                    case -2:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("活动已超时"));
                            UISystem.CloseView(UIType.WorldBossNotifyView, false);
                        }
                        break;
                    case -3:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("金币不足,无法报名"));
                        }
                        break;
                    case -4:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("这个等级段没有配置的活动"));
                        }
                        break;
                    case -5:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("已经报名了"));
                        }
                        break;
                    case -6:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("没有完成主线任务"));
                        }
                        break;
                    case -7:
                        {
                            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("等级不够"));
                        }
                        break;
                };
            }
        }
    }

    /// <summary>
    /// Turns an "H&amp;M" string into minutes since midnight. For example, "20&amp;30" becomes
    /// 20*60+30 = 1230. It throws if there is no '&amp;' or if either part is not an integer.
    /// </summary>
    private static int ToMinuteOfDay(string hourMinute)
    {
        string[] parts = hourMinute.Split('&');
        return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
    }

    public static void response_SignWorldBoss(NetworkEventArgs e)
    {
        if (e.fields == null)
        {
            return;
        }
        else
        {
            if (e.fields.Length >= 2)
            {
                // The fields are read in order as sign state, current count, three schedule
                // strings, the open-day text and the open-day number.
                int signState = Convert.ToInt32(e.fields[0]);
                int signCurrentCount = Convert.ToInt32(e.fields[1]);
                string startTimeData = Convert.ToString(e.fields[2]);
                string endTimeData = Convert.ToString(e.fields[3]);
                string signTimeData = Convert.ToString(e.fields[4]);
                string openDayString = Convert.ToString(e.fields[5]);
                int openDayNumber = Convert.ToInt32(e.fields[6]);
                // The time check and the push run only when no WorldBossNotifyView is open. An
                // open view is left as it is.
                if (!UISystem.IsUIOpen(UIType.WorldBossNotifyView, true))
                {
                    // Takes the hour and minute of the corrected local time as minutes of the day.
                    DateTime now = TimeManager.GetCorrectDateTime();
                    int currentTimeNumber = now.Hour * 60 + now.Minute;
                    // startTimeData is split on '-' into start and end parts, and each part's
                    // hour and minute around '&' are read as minutes of the day. For example,
                    // "20&00-20&30" gives end 20:30, so a current time after 20:33 refuses entry.
                    string[] compareTimeString = startTimeData.Split('-');
                    int startTimeNumber = ToMinuteOfDay(compareTimeString[0]);
                    int endTimeNumber = ToMinuteOfDay(compareTimeString[1]);
                    // The end time gets three extra minutes. With an end of 1230 the limit is
                    // 1233, so 20:33 still opens the view and 20:34 is refused. Only the minutes
                    // within one day are compared.
                    int temporary = endTimeNumber + 3;
                    if (currentTimeNumber > temporary)
                    {
                        HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("活动正在进行中，当前无法参加"));
                        return;
                    }
                    else
                    {
                        // The end tick is passed as -1L here, while notifyOpenWorldBoss passes the
                        // server's fields[7] in that place.
                        UISystem.Push(new WorldBossNotifyContext(signState, signCurrentCount, startTimeData, endTimeData, signTimeData, openDayString, openDayNumber, -1L), false);
                    }
                }
            }
        }
    }
}
