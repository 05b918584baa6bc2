/*
 * Shows the login queue screen with the player's position, the total number queued, the remaining
 * wait time, and the default server's name and status icon. Queue data arrives either from the
 * context passed when the view is pushed (OnPreEnter) or from a server push registered in Awake.
 * Both routes go through TryUpdateData, which refreshes the labels and, when the queue state
 * changes, restarts a repeating login attempt. Closing or exiting asks for confirmation in a
 * message box whose ID is recorded so that OnDestroy can close it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia;
using TeldeRia.Common.Data;

/// <summary>
/// 游戏登录界面
/// </summary>
class QueueLoginView : GenQueueLoginView
{
    /// <summary>
    /// Starts at -1 so that the first state received differs from it and always runs the scheduling
    /// logic.
    /// </summary>
    private int _lastQueueState = -1;
    /// <summary>
    /// Boxes are only appended here, so OnDestroy closes every box this view opened, including ones
    /// already answered.
    /// </summary>
    private List<int> _MessageBoxIDs = new List<int>();
    #region 静态方法

    /// <summary>
    /// 尝试打开登录界面
    /// </summary>
    public static void TryOpenView(WaitingClientData data)
    {
        // Prevents a second instance; if the view is already open, the passed data is dropped.
        if (!UISystem.IsUIOpen(UIFramework.UIType.QueueLoginView))
        {
            UISystem.Push(new QueueLoginViewContext(data));
        }
    }

    public static bool IsOpen()
    {
        return UISystem.IsUIOpen(UIFramework.UIType.QueueLoginView);
    }

    /// <summary>
    /// 关闭登录界面
    /// </summary>
    public static void CloseView()
    {
        if (UISystem.IsUIOpen(UIFramework.UIType.QueueLoginView))
        {
            UISystem.CloseView(UIFramework.UIType.QueueLoginView);
        }
    }

    #endregion
    
    public void TryUpdateData(WaitingClientData data)
    {
        if (data == null)
            return;
        NKDebugTool.Log(string.Format("unity----> TryUpdateData  更新数据,第{0}名，人数{1}，时间{2}，状态{3}", data.waitingIndex, data.waitingAllNum, data.waitingLeftSecond,data.waitingState));
        // Data that arrives while the view is inactive is logged but not applied, and its state is
        // not recorded, so the schedule is evaluated again on the next update.
        if (!gameObject.activeInHierarchy)
            return;
        SetUpContent(data);
        //排队状态为1时，每隔20到40秒循环尝试登陆
        if (_lastQueueState != data.waitingState)
        {
            _lastQueueState = data.waitingState;
            // Cancelling first keeps state changes from stacking repeating invokes, and leaving
            // state 1 stops the retries. The string must match the TryLogin method name because
            // Invoke looks methods up by name.
            CancelInvoke("TryLogin");
            if (data.waitingState == 1)
            {
                // One random value serves as both the first delay and the interval, so 27.5 gives
                // attempts at 27.5 s, 55 s, and so on.
                float time = UnityEngine.Random.Range(20f, 40f);
                InvokeRepeating("TryLogin", time, time);
            }
        }
    }

    private void TryLogin()
    {
        NKDebugTool.Log("unity--------->TryLogin：排队尝试登陆游戏");
        GameNetworkManager.LoginToGameServerWithSession();
    }

    private void SetUpContent(WaitingClientData data)
    {
        if(data == null)
            return;

        //初始化排队状态UI
        _Text_WaitingCurNumDes.text = GetMyRankDesc(data.waitingIndex) + ",";
        _Text_WaitingAllNum.text = GetAllRankDesc(data.waitingAllNum);
        _Text_WaitingTime.text = GetTime(data.waitingLeftSecond);
    }

    /// <summary>
    /// 自己到底排第几了
    /// </summary>
    /// <param name="rankNum"></param>
    private string GetMyRankDesc(int rankNum)
    {
        string str = string.Empty;
        // Ranks above 9000 show fixed text, while exactly 9000 is still formatted with the number.
        if (rankNum > 9000)
        {
            str = TeldeRia.Common.Data.GameGlobal.GetLang("目前排在：超过9000名");
        }
        else
        {
            str = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("目前排在第{0}名"), rankNum);
        }
        return str;
    }

    private string GetAllRankDesc(int allRankNum)
    {
        string str = string.Empty;
        if (allRankNum > 9000)
        {
            str = TeldeRia.Common.Data.GameGlobal.GetLang("超过9000名玩家正在排队");
        }
        else
        {
            str = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("有{0}名玩家正在排队"), allRankNum);
        }
        return str;
    }

    /// <summary>
    /// 根据秒数获取格式化时间
    /// </summary>
    /// <param name="secs"></param>
    /// <returns></returns>
    private string GetTime(int secs)
    {
        // Any value under 60, including a negative one, shows fixed text. For example, 3725 gives
        // h=1 and m=2, shown as hours and minutes with the seconds dropped, and 125 gives 2
        // minutes 5 seconds.
        if (secs < 60)
        {
            return TeldeRia.Common.Data.GameGlobal.GetLang("<60秒");
        }
        int h = secs / 3600;
        int m = (secs % 3600) / 60;
        int s = secs % 60;

        if (secs >= 3600)
        {
            return string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("{0}小时{1}分钟"), h.ToString(), m.ToString());
        }
        else
        {
            return string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("{0}分{1}秒"), m.ToString(), s.ToString());
        }
    }

    private void SetDefaultServerName()
    {
        // A null server leaves the server labels unchanged because SetUpServerState ignores null.
        serverItem data = LoginView.GetDefaultServer();
        SetUpServerState(data);
    }

    /// <summary>
    /// 缓存提示界面的ID,UI被关闭后删除ID对应的界面
    /// </summary>
    /// <param name="ID"></param>
    private void RecordMessageBoxID(int ID)
    {
        _MessageBoxIDs.Add(ID);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Closes the recorded confirmation boxes so that none outlives the view.
        foreach (var item in _MessageBoxIDs)
        {
            HintMsgView.CloseMessageBoxByID(item);
        }
    }

    /// <summary>
    /// 设置服务器状态ICON
    /// </summary>
    /// <param name="data"></param>
    void SetUpServerState(serverItem data)
    {
        if (data != null)
        {
            _Text_ServerList.text = data.name;
            _Image_State.LoadSprite("serverlist", ServerListView.SetServerState(data));
        }
    }

    protected override void Awake()
    {
        base.Awake();
        RegisterNetCallBack();
    }

    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
        QueueLoginViewContext data = context as QueueLoginViewContext;
        TryUpdateData(data.m_Data);
        SetDefaultServerName();
    }
    
    public override void StartEx()
    {
        base.StartEx();
    }
    #region 网络回调

    private void RegisterNetCallBack()
    {
        // The listener is tied to this gameObject, and the handler ignores pushes while the view
        // is inactive.
        MonoEventManager.AddServerMsgListener(gameObject, 2390, GetWaitingClientInfoPush);
    }

    public void GetWaitingClientInfoPush(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        if (gameObject.activeInHierarchy)
        {
            WaitingClientData data = e.protoObj as WaitingClientData;
            TryUpdateData(data);
        }
    }

    #endregion
    protected override void OnClickButton_CloseCallBack()
    {
        base.OnClickButton_CloseCallBack();
        // The close button and the exit button both lead to the same confirmation.
        CloseWithConfirm();
    }

    private void CloseWithConfirm()
    {
        string[] confirmBtnNames = new string[2] { TeldeRia.Common.Data.GameGlobal.GetLang("取消"), TeldeRia.Common.Data.GameGlobal.GetLang("确认") };
        int ID = HintMsgView.ShowMessageBox(TeldeRia.Common.Data.GameGlobal.GetLang("登录排队"),
            TeldeRia.Common.Data.GameGlobal.GetLang("退出排队后再次进入将重新排位，是否确认？"), confirmBtnNames, (int i) =>
            {
                // Only a result of 2 resets the connection and closes the view; any other result
                // leaves the player in the queue.
                if (i == 2)
                {
                    GameNetworkManager.ResetConnection();
                    CloseView();
                }
            });
        RecordMessageBoxID(ID);
    }

    #region UI_Events

    protected override void OnClickButton_ChoiceCallBack()
    {
        base.OnClickButton_ChoiceCallBack();
        ServerListDataManager.Instance.OpenServerlistView();
    }

    protected override void OnClickButton_ExitLoginCallBack()
    {
        base.OnClickButton_ExitLoginCallBack();
        CloseWithConfirm();
    }

    #endregion
}
