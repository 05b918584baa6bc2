/*
 * Shows a soul task panel and lets the player pick a normal or risky option. Awake binds child
 * widgets by path and subscribes RefreshUI to the task update event. OnEnter takes the task node
 * from the context and fills in the progress text and dialogue description. Each option either
 * starts the light animation at once (SoulTask2 targets) or first asks the player to confirm a
 * coin cost. When the last light finishes, RequestSoulTask sends the role ID, option and isPay
 * flag to the server. IsBtnCd blocks both options while an animation runs, and StopAll, set in
 * PreExit, stops the request once the view is leaving.
 */
using System;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Core;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XmlConfigManager = TeldeRia.Common.Manager.DataTableManager;

public class SoulTaskView : BaseView
{
    /// <summary>
    /// Eight slots, indexed modulo AryLength by PlayReqAnim. A slot only flashes if it has a child
    /// named "light" with a CanvasGroup; slots without one are skipped.
    /// </summary>
    [SerializeField] private GameObject[] SoulObjArrau    = new GameObject[AryLength];
    private                  Button       Button_Close;//关闭
    private                  Button       NormalBtn;//普通
    private                  Button       RiskBtn;//有风险

    private Text         Content;
    private Button       Btn_Des;
    private Transform    TaskDes;
    private Button       Btn_Transfet;
    private Transform DesUI;
    private Button     Mask;
    private Text       Des_Text;
    private TaskNode taskNode;
    private TaskData taskData;
    /// <summary>
    /// Set to 1 when the current task's first target is SoulTask2, otherwise 2, and sent as the
    /// last field of the request string.
    /// </summary>
    private int      isPay;
    /// <summary>
    /// Set by PreExit and cleared by OnEnter; while true, a finishing animation sends no request.
    /// </summary>
    private bool     StopAll;
    /// <summary>
    /// True from the start of PlayReqAnim until RequestSoulTask runs, during which both option
    /// buttons only show a hint.
    /// </summary>
    private bool     IsBtnCd;

    private const int AryLength = 8;


    static UnityAction evl;
    private void Awake()
    {
        NormalBtn = transform.Find("BG/InnerBg/Bg/NormalBtn").GetComponent<Button>();
        NormalBtn.onClick.AddListener(NormalCallback);
        RiskBtn = transform.Find("BG/InnerBg/Bg/RiskBtn").GetComponent<Button>();
        RiskBtn.onClick.AddListener(RiskCallBack);
        Button_Close = transform.Find("BG/Button_Close").GetComponent<Button>();
        Button_Close.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.SoulTaskView, true);
        });
        Content = transform.Find("BG/InnerBg/TaskDes/Content").GetComponent<Text>();
        Btn_Des = transform.Find("BG/InnerBg/TaskDes/Btn_Des").GetComponent<Button>();
        Btn_Des.onClick.AddListener(ShowDesUI);
        // RefreshUI receives the task ID carried by the update event.
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_UPDATETASK, LogicEventName.EVE_SKILLUI, new LogicEvnetSystem.MyAction<int>(RefreshUI));

        Btn_Transfet = transform.Find("BG/InnerBg/Btn_Transfet").GetComponent<Button>();
        Btn_Transfet.onClick.AddListener(TransfetCallBack);
        TaskDes = transform.Find("BG/InnerBg/TaskDes").GetComponent<Transform>();
        DesUI = transform.Find("BG/DesUI").GetComponent<Transform>();
        Mask = transform.Find("BG/DesUI/Mask").GetComponent<Button>();
        Mask.onClick.AddListener(HideDesUI);
        Des_Text = transform.Find("BG/DesUI/Des_Text").GetComponent<Text>();
        Image image = transform.Find("BG/InnerBg/Bg/SoulArray").GetComponent<Image>();
        LanguagesManager.Instance.OnLoadSprite(image, "SoulTask", "zh-neiy", false, false);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SoulTaskContext enterContext = context as SoulTaskContext;
        taskNode = enterContext.taskNode;
        taskData = TaskManager.GetTaskData((TaskClasses) taskNode.TaskClass, taskNode.ID);
        HideDesUI();

        StopAll = false;
        IsBtnCd = false;
        // Called after the flags are reset, so the panel is always redrawn on entry even without
        // an update event.
        RefreshUI(taskNode.ID);
    }

    private void RefreshUI(int TaskID)
    {
        // Reloads the node by ID because the update event may refer to a different task than the
        // one passed in OnEnter.
        // Events for tasks of another class are ignored.
        TaskNode node = XmlConfigManager.Get<ConfigTasks>().GetTaskXmlNodeByID( TaskID );
        if (taskNode != null && node.TaskClass != taskNode.TaskClass)
        {
            return;
        }
        taskNode = node;

        // Free SoulTask2 tasks send isPay 1; all other target types go through the coin prompt and
        // send 2.
        if (taskNode.TargetType1 == (int)TargetType.SoulTask2) {
            isPay = 1;
        }
        else {
            isPay = 2;
        }
        taskData = TaskManager.GetTaskData((TaskClasses)taskNode.TaskClass, TaskID);
        bool           curIsComplete  = TaskManager.GetTaskCompleteSecond(taskNode, taskData);
        int   curNum = 0, maxNum = 0;
        // If taskData is null, GetTaskDescValue returns early, so this text keeps both counts at 0
        // and shows "(0/0)".
        string         desc           = GameGlobal.GetLang(taskNode.TaskBar); //显示desc

        GetTaskDescValue(taskData, taskNode, curIsComplete, ref desc, ref curNum, ref maxNum);

        // For example, a first-stage task with DoingTaskVal1 3 and TargetNum1 5 reads "<bar
        // text>(3/5)".
        desc += $"({curNum}/{maxNum})";
        Content.text = desc;
        
        // Only the first entry of the DoingTalk dialogue group is shown; an empty or missing group
        // clears the text.
        var langDict = DataTableManager.Get<ConfigPlotdialogueData>().GetGroupByGroupId(taskNode.DoingTalk);

        if (langDict != null && langDict.Count > 0)
        {
            Des_Text.text = GameGlobal.GetLang(langDict[0].Content);

        }
        else
        {
            Des_Text.text = string.Empty;
        }
        

        if (taskNode.TargetType1 == (int)TargetType.SoulTask2)
        {
            TaskDes.gameObject.SetActive(false);
        }
        else
        {
            TaskDes.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// 解析任务目标文字
    /// </summary>
    /// <param name="taskData"></param>
    /// <param name="taskNode"></param>
    /// <param name="secondState"></param>
    /// <param name="desc"></param>
    /// <param name="curNum"></param>
    /// <param name="maxNum"></param>
    private static void GetTaskDescValue(TaskData taskData,  TaskNode taskNode,  bool secondState,ref string desc, ref int curNum, ref int maxNum)
    {
        if (taskData == null)
            return;

        desc = GameGlobal.GetLang(taskNode.TaskBar);
        // secondState picks which stage's counters to show: the first pair when false, the second
        // pair when true.
        curNum = !secondState ? taskData.DoingTaskVal1 : taskData.DoingTaskVal2;
        maxNum = !secondState ? taskNode.TargetNum1 : taskNode.TargetNum2;
    }

    private void NormalCallback() {
        if (IsBtnCd)
        {
            HintMsgView.Hint(GameGlobal.GetLang("正在重置招魂任务~"));
            return;
        }
        // SoulTask2 starts the animation directly with option 1; other types first confirm a 10000
        // coin cost.
        if (taskNode.TargetType1 == (int)TargetType.SoulTask2) {
            PlayReqAnim(1);
        }
        else {
            ShowPayBox(10000, 1);
        }
       
    }
    private void RiskCallBack() {
        if (IsBtnCd)
        {
            HintMsgView.Hint(GameGlobal.GetLang("正在重置招魂任务~"));
            return;
        }
        // Same branching as NormalCallback, but with option 2 and a 20000 coin cost.
        if (taskNode.TargetType1 == (int)TargetType.SoulTask2) {
            PlayReqAnim(2);
        }
        else {
            ShowPayBox(20000, 2);
        }
    }
    private void PlayReqAnim(int taskType)
    {
        IsBtnCd = true;
        // Random.Range with ints excludes the upper bound, so cnt is 20–29 and startIndex is 0–7.
        int cnt = UnityEngine.Random.Range(20, 30);
        int startIndex = UnityEngine.Random.Range(0, AryLength);
        Sequence se = DOTween.Sequence();
        if (TaskDes != null)
        {
            TaskDes.gameObject.SetActive(false);
        }
        // The loop runs from startIndex to cnt - 1 and wraps around the slots. For example, cnt 22
        // and startIndex 5 give 17 flashes, and the last one lands on slot 21 % 8 = 5.
        for (int i = startIndex; i < cnt; i++)
        {
            if (SoulObjArrau[i % AryLength] == null)
            {
                continue;
            }
            Transform light = SoulObjArrau[i % AryLength].transform.Find("light");
            if (light == null)
            {
                continue;
            }
            CanvasGroup alpha1 = light.GetComponent<CanvasGroup>();
            if (alpha1 == null)
            {
                continue;
            }

            // The gap before step i is 0.01·i seconds, so later steps wait longer and the light's
            // circling slows down, e.g. 0.1 s before step 10 and 0.25 s before step 25.
            se.AppendInterval(0.01f * i);
            // Only the final step triggers the request and restores the description panel, after
            // its light has faded in.
            if (i == (cnt - 1))
            {
                se.AppendCallback(() =>
                {
                    alpha1.DOFade(1, 0.1f).OnComplete(() =>
                    {
                        alpha1.DOFade(0, 0.5f);
                        RequestSoulTask(taskType);
                        if (TaskDes != null)
                        {
                            TaskDes.gameObject.SetActive(true);
                        }
                    });
                });
            }
            else
            {
                se.AppendCallback(() =>
                {
                    // Each flash fades in over 0.1 s and fades out over 0.5 s, so the fades of
                    // neighbouring slots overlap.
                    alpha1.DOFade(1, 0.1f).OnComplete(() =>
                    {
                        alpha1.DOFade(0, 0.5f);
                    });
                });
            }
        }
    }

    private void RequestSoulTask(int taskType)
    {
        // If the view started exiting during the animation, nothing is sent and IsBtnCd stays set
        // until the next OnEnter clears it.
        if (StopAll)
        {
            return;
        }
        IsBtnCd = false;
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Fields are colon-separated: role ID, chosen option (1 normal, 2 risky), then isPay, e.g.
        // "1001:2:1".
        string thestr = $"{GameGlobal.Data.roleData.RoleID}:{taskType}:{isPay}";
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, thestr, (int)NetworkProtocol.TCP_QT_UPTASK6));
    }

    private void ShowPayBox(int needNum, int taskType)
    {
        string       msg = GameGlobal.GetLang("确定要放弃当前招魂任务重新领取吗");
        string[] buttons   = {    GameGlobal.GetLang("取消"),  GameGlobal.GetLang("确定") };
        HintMsgView.ShowNeedCoinMessageBox(PlayerInfo.Type.Money1,
                                           needNum,
                                           GameGlobal.GetLang("提示"),
                                           msg,
                                           buttons,
                                           (i) =>
                                           {
                                               // Button index 1 is Cancel and does nothing; index 2
                                               // is Confirm.
                                               switch (i)
                                               {
                                                   case 1:   break;

                                                   case 2:
                                                       // The coin balance is only checked here; the
                                                       // animation is then started and the request is sent
                                                       // without any local deduction.
                                                       if (needNum <= PlayerInfo.GetLong(PlayerInfo.Type.Money1))
                                                       {
                                                           PlayReqAnim(taskType);
                                                       }
                                                       else
                                                       {
                                                           long gold = PlayerInfo.GetLong(PlayerInfo.Type.Money2);
                                                           // Example: needNum 10000 with 7000 coins gives lack
                                                           // 3000. With at least 3000 gold, the player is
                                                           // offered to cover it and the animation starts after
                                                           // that prompt.
                                                           long lack = needNum - PlayerInfo.GetLong(PlayerInfo.Type.Money1);
                                                           if (gold >= lack)
                                                           {
                                                               GlobalMethod.showGoldContinueToBuy(lack, () =>
                                                               {
                                                               PlayReqAnim(taskType);//选择则放弃当前的重新领取
                                                               });
                                                           }
                                                           else
                                                           {
                                                               HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
                                                           }
                                                           // Returns from the callback once the shortfall case
                                                           // has been handled.
                                                           return;
                                                       }
                                                       break;
                                               }
                                           });
    }

    private void HideDesUI()
    {
        DesUI.gameObject.SetActive(false);
    }

    private void ShowDesUI()
    {
        DesUI.gameObject.SetActive(true);
    }

    private void TransfetCallBack()
    {
        //需要传送的MapCode
        string youMingMapCode = DataTableManager.Get<ConfigSystemParams>().Dict["YouMingJieMapCode"].Value;
        int mapcode = Convert.ToInt32(youMingMapCode);
        if (GameGlobal.Data.roleData.MapCode == mapcode)
        {
            HintMsgView.Hint(GameGlobal.GetLang("这里已经是冥土了！"));
            return;
        }
        // The help system is notified before the map change starts.
        SystemHelpManager.OnAction(UIObjIDs.WorldMapTrans,
                                   HelpStateEvents.Clicked, mapcode);
        ChangeMapMgr.Share.ChangeMapNormal(mapcode,ChangeMapMgr._MapType.NORMAL_MAP);
        // Pops with a null type rather than UIType.SoulTaskView as the close button does.
        UISystem.Pop(null, true);

    }

    public override void PreExit()
    {
        base.PreExit();
        // Set after the base exit logic, so any pending animation callbacks still run but
        // RequestSoulTask returns early.
        StopAll = true;
    }
}
