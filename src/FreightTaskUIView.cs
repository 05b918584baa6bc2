/*
 * Drives the freight-loading window: it lists the cargo slots of an order, shows the selected
 * slot's details and rewards, and sends fill, buy-and-fill and help requests to the server.
 * OnEnter picks one of two modes from its context. One is the player's own order, built from
 * GameGlobal.Data.freightTaskClientData by RefreshSetItem; the other is another player's order,
 * built from GameGlobal.Data.FirmOrderClientData by RefreshSetOtherItem. Clicking a slot goes
 * through ClickItemEvent or OnOtherHelperSelectItemClick, which redraw the right-hand panel and,
 * via SetButTextState, set the buttons and flags that the button callbacks later read. Server
 * replies registered in StartEx store fresh data in GameGlobal and call the same refresh methods
 * again.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using System.Text;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Client.Module.GUI;

/// <summary>
/// 货运界面
/// </summary>
public class FreightTaskUIView : BaseView {

    #region 界面控件
    private Button BtnClose;                //关闭按钮
    /// <summary>
    /// Both modes put their slot cells under this box, and each full rebuild destroys all of its
    /// children first.
    /// </summary>
    private Transform loadlistBox;          //装载物品box
    private Transform CompletelistBox;      //货运完成物品box
    /// <summary>
    /// Holds exactly one PackItem for the selected slot; every selection destroys the old icon and
    /// adds a new one.
    /// </summary>
    private Transform GoodIconList;         //货运物品Icon树
    private Text GoodTitle;                 //货运物品名
    /// <summary>
    /// Shown only when the selected own slot is filled or has a help request; in helper mode it
    /// shows the daily help count instead.
    /// </summary>
    private Text stateText;                 //货运物品状态
    private Button AppleHelpBtn;            //申请帮助按钮
    private Text AppleHelpBtn_text;         //申请帮助按钮文本
    private Button BuyLoadBtn;              //购买并装填按钮
    private Text BuyLoadBtn_text;           //购买并装填按钮文本
    private Button HelpOtherBtn;            //帮助装填按钮
    private Button FinishBtn;               //完成装填按钮
    /// <summary>
    /// Turned on only in the player's own view once at least five slots are filled, and turned off
    /// when finishing or in helper mode.
    /// </summary>
    private Transform FinishBtnTipIcon;     //完成装填按钮提醒ICON
    /// <summary>    
    /// 是否为购买并装填    
    /// </summary>    
    private bool isLoadBuy = false;
    private Text banggong_text;             //帮贡显示
    private Text banggongFont_text;         //货运帮贡显示
    private Text Jinbi_text;                //金币显示
    private Text jingyan_text;              //经验显示
    private Text loadfiveText;              //装载上限
    /// <summary>
    /// Rewritten once a second by the parameterless RefreshTaskLeftTimer through InvokeRepeating.
    /// </summary>
    private Text leftTimerText;             //任务剩余时间
    private Button HelpBtnView;             //帮助按钮
    /// <summary>
    /// SetButTextState stores the selected order's ID here, not its goods ID. AppleHelpBtnCallBack
    /// sends it with the help request.
    /// </summary>
    private int helpGoodsId;                //求助货物ID
    #endregion

    #region 基本变量
    /// <summary>
    /// 收到的Cell集合
    /// </summary>
    List<FreightTaskItem> ItemsList = new List<FreightTaskItem>();
    /// <summary>
    /// 其他玩家订单Cell
    /// </summary>
    List<FreightTaskItem> OtherHelperList = new List<FreightTaskItem>();
    /// <summary>
    /// 货运任务Ui开启方式
    /// </summary>
    FreightUIType openFright_Type = FreightUIType.MyUIView;
    /// <summary>
    /// 是否完成任务
    /// </summary>
    bool isAllFinish = false;
    /// <summary>
    /// 上次选中的Cell
    /// </summary>
    FreightTaskItem LastSelectItem = null;
    /// <summary>
    /// 记录当前选中
    /// </summary>
    private FreightTaskItem SelectedItemSave;
    /// <summary>
    /// 当前货运任务client数据
    /// </summary>
    private FreightTaskSaveClientData curentFreightTaskData;
    /// <summary>
    /// 最近货运任务数据
    /// </summary>
    private List<CurrentOrderClientData> currentOrder;
    /// <summary>
    /// 其他玩家订单数据
    /// </summary>
    private FirmOrderClientData otherHelperFreighrTaskData;
    /// <summary>
    /// 其他玩家订单数据
    /// </summary>
    private List<CurrentOrderClientData> otherHelper;
    /// <summary>
    /// 剩余时间定时器
    /// </summary>
    private NKTimer timer;
    /// <summary>
    /// 货运物品所需帮贡
    /// </summary>
    private int huoyunmin;
    /// <summary>
    /// 点击标示符
    /// </summary>
    private Button btn_ClickItem;
    /// <summary>
    /// 货运任务数据
    /// </summary>
    private TaskData taskData;
    /// <summary>
    /// 货运任务配置数据
    /// </summary>
    private TaskNode taskNode;
    /// <summary>
    /// 拼接字符串
    /// </summary>
    private StringBuilder sb;
    /// <summary>
    /// 是否是进入界面
    /// </summary>
    private bool isEnter = false;
    /// <summary>
    /// 物品缩略图
    /// </summary>
    private PackItem goodsIcon;
    /// <summary>
    /// 当前物品ID
    /// </summary>
    private int _CurGoodsID = 0;
    /// <summary>
    /// 当前物品数量
    /// </summary>
    private int _NeedNum = 0;
    #endregion

    #region 界面事件与初始化

    /// <summary>
    /// Each Find path must exist under this view. Transform.Find returns null for a missing child,
    /// so the chained GetComponent call would throw before the view is usable. The last lines also
    /// fill the fixed captions through GameGlobal.GetLang.
    /// </summary>
    private void Awake() {
        BtnClose = transform.Find("Btn_Close").GetComponent<Button>();
        loadlistBox = transform.Find("LeftContent/UpScroll View/Viewport/Content");
        CompletelistBox = transform.Find("LeftContent/DownScroll View/Viewport/Content");
        GoodIconList = transform.Find("RightUPContent/IconBg");
        GoodTitle = transform.Find("RightUPContent/GoodName").GetComponent<Text>();
        stateText = transform.Find("RightUPContent/StateText").GetComponent<Text>();
        AppleHelpBtn = transform.Find("RightUPContent/AppleBtn").GetComponent<Button>();
        AppleHelpBtn_text = transform.Find("RightUPContent/AppleBtn/Text").GetComponent<Text>();
        BuyLoadBtn = transform.Find("RightUPContent/BuyLoadBtn").GetComponent<Button>();
        BuyLoadBtn_text = transform.Find("RightUPContent/BuyLoadBtn/Text").GetComponent<Text>();
        HelpOtherBtn = transform.Find("RightUPContent/HelpOther").GetComponent<Button>();
        FinishBtn = transform.Find("RightUPContent/FinishBtn").GetComponent<Button>();
        FinishBtnTipIcon = transform.Find("RightUPContent/FinishBtn/ActivityTipIcon");
        banggong_text = transform.Find("RightDownContent/banggong/Text").GetComponent<Text>();              //帮贡显示
        banggongFont_text = transform.Find("RightDownContent/banggong/TextFont").GetComponent<Text>();      //货运帮贡显示
        Jinbi_text = transform.Find("RightDownContent/jinbi/Text").GetComponent<Text>();                    //金币显示
        jingyan_text = transform.Find("RightDownContent/jingyan/Text").GetComponent<Text>();                //经验显示
        loadfiveText = transform.Find("DownContent/LoadFive").GetComponent<Text>();                         //装载上限
        leftTimerText = transform.Find("DownContent/leftTime").GetComponent<Text>();                        //任务剩余时间
        HelpBtnView = transform.Find("RightDownContent/Button").GetComponent<Button>();                     //帮助

        transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("搬运货物");
        transform.Find("LeftContent/Text").GetComponent<Text>().text = GameGlobal.GetLang("完成奖励");
        HelpOtherBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("帮助装填");
        FinishBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("完成装填");
        transform.Find("RightDownContent/Text").GetComponent<Text>().text = GameGlobal.GetLang("装填物品获得");
        btn_ClickItem = transform.Find("RightUPContent/ButtonClickItem").GetComponent<Button>();
    }

    /// <summary>
    /// Wires four server messages to the Response_ handlers and the GoodsDataChanged event to
    /// SetSelectItemCount, then hooks every button. It also starts a one-second timer whose ticks
    /// run OnTimerCallback.
    /// </summary>
    public override void StartEx() {
        base.StartEx();
        MonoEventManager.AddServerMsgListener(gameObject, 968, Response_FreightTaskFill);
        MonoEventManager.AddServerMsgListener(gameObject, 969, Response_FreightSeekHelp);
        MonoEventManager.AddServerMsgListener(gameObject, 995, Response_FreightTaskAbandon);
        MonoEventManager.AddServerMsgListener(gameObject, 996, Response_UpdateFreightData);
        MonoEventManager.Subscribe<int>(this.gameObject, "GoodsDataChanged", "GoodsData", SetSelectItemCount);
        BtnClose.onClick.AddListener(CloseBtnCallBack);
        AppleHelpBtn.onClick.AddListener(AppleHelpBtnCallBack);
        BuyLoadBtn.onClick.AddListener(BuyLoadBtnCallBack);
        HelpOtherBtn.onClick.AddListener(HelpOtherBtnCallBack);
        FinishBtn.onClick.AddListener(onFinishLoad_CallBack);
        HelpBtnView.onClick.AddListener(OnHelpBtnView_CallBack);
        // Reads the contribution threshold that decides which of the two contribution labels shows
        // a slot's reward. int.Parse throws if the config value is missing or not numeric.
        huoyunmin = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["huoyunmin"].Value);
        timer = new NKTimer("FreightTaskUI");
        timer.Interval = TimeSpan.FromSeconds(1f);
        timer.Tick += OnTimerCallback;
        timer.Start();
        btn_ClickItem.onClick.AddListener(ClickItem);
    }

    /// <summary>
    /// Opens the guide view for the goods shown in the right panel, passing how many the order
    /// needs. _CurGoodsID stays 0 until a slot has been selected, so clicks before that only play
    /// the sound.
    /// </summary>
    private void ClickItem() {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (_CurGoodsID == 0) {
            return;
        }
        GonglueGuideUIViewContent view = new GonglueGuideUIViewContent(_CurGoodsID);
        view.m_NeedNum = this._NeedNum;
        UISystem.Push(view, false);
    }

    public override void OnEnter(BaseContext context) {
        base.OnEnter(context);
        // Rebuilds the own-mode cell list if any stored cell now compares equal to null, as a
        // destroyed Unity object does. Otherwise, cells kept from an earlier visit are refreshed
        // in place.
        isEnter = ItemsList.Exists(q => q == null);
        openFright_Type = (FreightUIType)UItype.Data;       //获取货运UI类型
        OpenUIByFreightType(openFright_Type);
        // Resetting here makes later refreshes, such as those triggered by server replies, update
        // the existing cells instead of rebuilding them.
        isEnter = false;
    }

    /// <summary>
    /// 通过传值判断打开UI
    /// </summary>
    /// <param name="fright_type"></param>
    void OpenUIByFreightType(FreightUIType fright_type) {
        // A value outside these two cases leaves the window unchanged.
        switch (fright_type) {
            case FreightUIType.MyUIView:
                RefreshSetItem();
                break;
            case FreightUIType.OtherUIView:
                RefreshSetOtherItem();
                break;
        }
    }

    /// <summary>
    /// Counts each cell's help cooldown down by one per tick. The &gt;= 0 test lets a value reach
    /// -1 and then stop; for example, 60 set by AppleHelpBtnCallBack passes through 0 after 60
    /// ticks.
    /// </summary>
    void OnTimerCallback(object o, EventArgs s) {
        foreach (var item in ItemsList) {
            if (item.SaveTimer >= 0) {
                item.SaveTimer -= 1;
            }
        }
    }
    #endregion

    #region UI刷新
    /// <summary>
    /// 刷新任务剩余时间
    /// </summary>
    public void RefreshTaskLeftTimer(int timer) {
        // A positive count shows a seconds countdown and locks the help button. Exactly 0 restores
        // the request counter and unlocks it. Negative values leave the button as it is, so the
        // reset happens only on the tick that lands on 0.
        if (timer > 0) {
            AppleHelpBtn_text.text = string.Format("{0}S",timer);
            AppleHelpBtn.interactable = false;
        } 
        if (timer == 0) {
            AppleHelpBtn_text.text  = string.Format(GameGlobal.GetLang("求助（{0}/3）"),curentFreightTaskData.seekHelpCount);
            AppleHelpBtn.interactable = true;
        }         
    }

    /// <summary>
    /// 刷新货运任务剩余时间
    /// </summary>
    public void RefreshTaskLeftTimer() {
        // TaskLeftTimer and the corrected local tick are divided by 1000, so they are treated as
        // milliseconds and leftTime comes out in seconds.
        var leftTime = (GameGlobal.Data.TaskLeftTimer - TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick()) / 1000;

        // Worked example: 3725 seconds gives hour 1, minute (3725-3600)/60 = 2 and second 125%60 =
        // 5, shown as 1:02:05. With 125 seconds, hour is 0 and the text is 02:05.
        int hour = (int)(leftTime / 3600);
        int minute = (int)((leftTime - hour * 3600) / 60);
        int second = (int)((leftTime - hour * 3600) % 60);

        string minuteStr = minute >= 10 ? minute.ToString() : string.Format("0{0}", minute);
        string secondStr = second >= 10 ? second.ToString() : string.Format("0{0}", second);
        string result = hour <= 0 ? string.Format("{0}:{1}", minuteStr, secondStr) : string.Format("{0}:{1}:{2}", hour, minuteStr, secondStr);
        result = string.Format(GameGlobal.GetLang("任务剩余时间{0}"), result);
        // Once the deadline has passed, the label is blanked instead of showing a negative time.
        leftTimerText.text = leftTime <= 0 ? string.Empty : result;        
    }

    public void CloseBtnCallBack() {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIType.FreightTaskUIView, true);
    }

    /// <summary>
    /// The success hint is shown as soon as the request is sent, before the server answers. The
    /// 60-second cooldown goes on the currently selected cell, so SelectedItemSave must already be
    /// set by a slot selection.
    /// </summary>
    public void AppleHelpBtnCallBack() {
        GlobalMethod.PlayUISound("ui_5", "ui");
        HintMsgView.Hint(GameGlobal.GetLang("求助发布成功!"));
        SelectedItemSave.SaveTimer = 60;
        GameNetworkManager.FreightGoodsHelpCmd(curentFreightTaskData.frightID,helpGoodsId);
    }

    /// <summary>
    /// 购买并装填
    /// </summary>
    public void BuyLoadBtnCallBack() {
        GlobalMethod.PlayUISound("ui_9", "ui");
        // isLoadBuy comes from SetButTextState. It is true when the player owns fewer goods than
        // the slot needs, so the request asks the server to buy the shortfall (fillType 2).
        // Otherwise it is a plain fill from owned goods (fillType 1). All other fields are the
        // same in both branches.
        if (isLoadBuy) {     //购买并装填
            RequestFillInfo info = new RequestFillInfo();
            info.fillRoleID = GameGlobal.Data.roleData.RoleID;
            info.freightID = curentFreightTaskData.frightID;
            info.id = SelectedItemSave.currentOrderSave.ID;
            info.fillType = 2;
            info.taskID = taskData.DoingTaskID;
            GameNetworkManager.FreightFillEventCmd(info);
        } else {        //直接装填
            RequestFillInfo info = new RequestFillInfo();
            info.fillRoleID = GameGlobal.Data.roleData.RoleID;
            info.freightID = curentFreightTaskData.frightID;
            info.id = SelectedItemSave.currentOrderSave.ID;
            info.fillType = 1;
            info.taskID = taskData.DoingTaskID;
            GameNetworkManager.FreightFillEventCmd(info);
        }
    }
    /// <summary>
    /// 帮助装填
    /// </summary>
    public void HelpOtherBtnCallBack() {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // In helper mode the request names the other player's role and freight and sends task ID
        // 0. It always uses fillType 1, so helping never buys goods.
        RequestFillInfo info = new RequestFillInfo();
        info.fillRoleID = otherHelperFreighrTaskData.armRid;
        info.freightID = otherHelperFreighrTaskData.freightID;
        info.fillType = 1;
        info.id = otherHelperFreighrTaskData.id;
        info.taskID = 0;
        GameNetworkManager.FreightFillEventCmd(info);
    }

    /// <summary>
    /// 完成装填
    /// </summary>
    public void onFinishLoad_CallBack() {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // isAllFinish is set only by SetButTextState once all eight slots are filled. In that case
        // the window closes and the character pathfinds to the task's destination NPC right away;
        // with fewer slots filled, a confirmation box comes first.
        if (isAllFinish) {
            FinishBtnTipIcon.gameObject.SetActive(false);
            CloseBtnCallBack();
            TaskManager.TaskInfo destInfo = TaskManager.GetAutoFindNPCInfo(taskNode.DestNPC, ExtActionTypes.EXTACTION_NPCDLG, GameGlobal.Data.roleData.Faction, 0);
            TaskManager.AutoFindRoad(destInfo, 2000);
        }
        else {
            string title = GameGlobal.GetLang("装满后可获得额外奖励，目前只能获得基础奖励，是否继续");
            string[] buttons = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(
                GameGlobal.GetLang("货运任务"),
                title,
                buttons,
                (i) =>
                {
                    // The callback index follows the buttons array counting from 1: 1 is the first
                    // (cancel) button and 2 the second (confirm), which runs the same
                    // close-and-pathfind steps as the full case.
                    switch (i)
                    {
                        case 1:
                            LogSystem.Info("取消");
                            break;
                        case 2:
                            FinishBtnTipIcon.gameObject.SetActive(false);
                            CloseBtnCallBack();

                            TaskManager.TaskInfo destInfo = TaskManager.GetAutoFindNPCInfo(taskNode.DestNPC, ExtActionTypes.EXTACTION_NPCDLG, GameGlobal.Data.roleData.Faction, 0);
                            TaskManager.AutoFindRoad(destInfo, 2000);
                            break;
                    }
                });
        }
    }

    /// <summary>
    /// 帮助
    /// </summary>
    public void OnHelpBtnView_CallBack() {
        GlobalMethod.PlayUISound("ui_5", "ui");
        string desc = GameGlobal.GetLangByID(103);
        UISystem.Push(new CommonHelpContent(desc),false);
    }

    /// <summary>
    /// 注册货运任务Cell点击事件
    /// </summary>
    /// <param name="sender"></param>
    private void RegisterFreightTaskCellClick(FreightTaskItem sender) {
        // Own-mode cells are hooked to ClickItemEvent. Helper-mode cells use
        // RegisterOtherFreightTaskCellClick instead.
        sender.ClickItem += ClickItemEvent;
    }

    /// <summary>
    /// 点击刷新界面事件
    /// </summary>
    /// <param name="sender"></param>
    private void ClickItemEvent(FreightTaskItem sender) {
        // SetButTextState runs first so that helpGoodsId, isLoadBuy and the button states match
        // this cell, and so that a receives owned minus needed. For example, owning 3 of 5 gives a
        // = -2.
        if (sender != null) {
            GlobalMethod.PlayUISound("ui_5", "ui");
            int a;
            SetButTextState(sender, out a);
            SelectedItemSave = sender;
            if (sender != null) {
                foreach (var item in ItemsList) {
                    item.IsSelect = false;
                }
            }
            sender.IsSelect = true;
            // Despite its name, mallGoodsID holds the owned count from GetTotalBookNumber, not an
            // ID.
            int mallGoodsID = GetTotalBookNumber(sender.currentOrderSave.goodsID);
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(sender.currentOrderSave.goodsID);
            GoodTitle.text = "<color=#" + goodNode.GoodsColor + ">" + TeldeRia.Common.Data.GameGlobal.GetLang(goodNode.Title) + "</color>";
            UIUtility.DestroyAllChild(GoodIconList);
            GoodsData goodsData = GlobalMethod.GetDummyGoodsDataMu(sender.currentOrderSave.goodsID, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
            _CurGoodsID = goodNode.ID;
            _NeedNum = sender.currentOrderSave.needNumber;
            goodsIcon = null;
            goodsIcon = GlobalMethod.NEW<PackItem>();
            goodsIcon.transform.SetParent(GoodIconList);
            goodsIcon.transform.localPosition = Vector3.zero;
            goodsIcon.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            goodsIcon.gameObject.SetActive(true);
            goodsIcon.GoodInfo = goodsData;
            goodsIcon.tipsSender = TipsSender.SysGifts;
            goodsIcon.CloseClickEvent(false);
            goodsIcon.ClickItem += (PackItem item) => {
                GlobalMethod.PlayUISound("ui_5", "ui");
                goodsIcon.ShowTips();
            };
            string str = string.Empty;
            // The count text shows owned/needed. A slot with a help request uses colour fff43d, a
            // slot with enough goods uses 4fff85, and a short one uses ff3d3d. A filled slot
            // (state 1) then gets no count text at all.
            if (sender.currentOrderSave.signHelp == 1)
            {
                str = string.Format("<color=#{0}>{1}/{2}</color>", "fff43d", mallGoodsID, sender.currentOrderSave.needNumber);
            }
            else if (mallGoodsID >= sender.currentOrderSave.needNumber)
            {
                str = string.Format("<color=#{0}>{1}/{2}</color>", "4fff85", mallGoodsID, sender.currentOrderSave.needNumber);
            }
            else
            {
                str = string.Format("<color=#{0}>{1}/{2}</color>", "ff3d3d", mallGoodsID, sender.currentOrderSave.needNumber);
            }
            if (sender.currentOrderSave.state == 1)
            {
                str = string.Empty;
            }
            goodsIcon.GoodCount = str;
            goodsIcon.MaskImage = false;
            // The get-item shortcut is off for a filled slot, or for an unfilled slot whose goods
            // already cover the need (a >= 0). It stays on only for an unfilled slot that is
            // short, such as 3 of 5.
            goodsIcon.IsClickToGetItem = (sender.currentOrderSave.state == 0 && a >= 0 || sender.currentOrderSave.state == 1) ? false : true;
            // fillReward is read as at least three '|'-separated fields: contribution, gold and
            // experience, for example "120|5000|300". With fewer fields, the index reads below
            // throw.
            string[] awardArr = sender.currentOrderSave.fillReward.Split('|');
            if (sender.currentOrderSave.state == 1 || sender.currentOrderSave.signHelp == 1)
            {
                stateText.gameObject.SetActive(true);
                stateText.text = sender.SetCellTitle;
            }
            else
            {
                stateText.gameObject.SetActive(false);
            }

            // A contribution reward at or above huoyunmin goes into banggongFont_text, and a lower
            // one into the plain banggong_text; only one of the two labels is visible at a time.
            if (int.Parse(awardArr[0]) >= huoyunmin)
            {
                banggongFont_text.gameObject.SetActive(true);
                banggong_text.gameObject.SetActive(false);
                banggongFont_text.text = awardArr[0];
            }
            else
            {
                banggongFont_text.gameObject.SetActive(false);
                banggong_text.gameObject.SetActive(true);
                banggong_text.text = awardArr[0];
            }
            Jinbi_text.text = awardArr[1];
            jingyan_text.text = awardArr[2];
            // Keeps the selection in LastSelectItem as well. RefreshSetItem later uses it to
            // decide whether to re-select the same slot after a refresh.
            LastSelectItem = sender;
            LastSelectItem.RefreshTaskLeftTimer();
        }
    }

    /// <summary>
    /// 设置物品 修改物品数量
    /// </summary>
    private void SetSelectItemCount(int goodsID)
    {
        // Called with a goods ID whenever GoodsDataChanged fires. It acts only when that ID
        // matches the selected slot's goods and a right-panel icon exists.
        if (SelectedItemSave != null)
        {
            if (goodsID == SelectedItemSave.currentOrderSave.goodsID)
            {
                if (goodsIcon != null)
                {
                    int mallGoodsID = GetTotalBookNumber(goodsID);
                    int count = mallGoodsID - SelectedItemSave.currentOrderSave.needNumber;
                    // count is owned minus needed. In this branch it is at least 0, so the count
                    // text is cleared, the get-item shortcut is switched off and the buttons are
                    // recomputed. In the other branch a short unfilled slot shows plain
                    // owned/needed, for example 2/5, without colour tags.
                    if (count >= 0 && SelectedItemSave.currentOrderSave.state == 0)
                    {
                        goodsIcon.GoodCount = SelectedItemSave.currentOrderSave.state != 1 && count < 0 ? string.Format("{0}/{1}", mallGoodsID, SelectedItemSave.currentOrderSave.needNumber) : string.Empty;
                        goodsIcon.IsClickToGetItem = (SelectedItemSave.currentOrderSave.state == 0 && count >= 0 || SelectedItemSave.currentOrderSave.state == 1) ? false : true;
                        SetButTextState(SelectedItemSave, out count);
                    }
                    else
                    {
                        goodsIcon.GoodCount = SelectedItemSave.currentOrderSave.state != 1 && count < 0 ? string.Format("{0}/{1}", mallGoodsID, SelectedItemSave.currentOrderSave.needNumber) : string.Empty;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 刷新货运任务界面
    /// </summary>
    public void RefreshSetItem() {
        // Both lookups ask TaskManager for the freight task with argument 0. Their results feed
        // BuyLoadBtnCallBack (taskData.DoingTaskID) and the finish pathfinding (taskNode.DestNPC).
        taskData = TaskManager.GetTaskData(TaskClasses.FreightTask, 0);       //获取任务数据
        taskNode = TaskManager.GetTaskNode(TaskClasses.FreightTask, 0);       //获取任务配置数据
        curentFreightTaskData = GameGlobal.Data.freightTaskClientData;
        // With no data or an empty order list, the method returns before the countdown starts or
        // any cell is touched.
        if (curentFreightTaskData == null || curentFreightTaskData.currentPresent.Count == 0) {
            return;
        }
        bool shouldSelectItem = false;          //默认不选中
        GameGlobal.Data.TaskLeftTimer = taskData.TaskOverTime;
        // Cancelling first keeps each refresh from stacking another one-second repeat of the
        // countdown.
        CancelInvoke("RefreshTaskLeftTimer");
        InvokeRepeating("RefreshTaskLeftTimer", 0, 1);
        HelpOtherBtn.gameObject.SetActive(false);
        if (curentFreightTaskData != null && curentFreightTaskData.currentPresent.Count > 0) {
            currentOrder = curentFreightTaskData.currentPresent;
            // A full rebuild happens on the first fill or when OnEnter found a dead cell.
            // Otherwise cells are refreshed by position, which relies on the order list being no
            // longer than ItemsList.
            if (ItemsList.Count == 0 || isEnter) {  //界面为第一次打开时
                ItemsList.Clear();
                UIUtility.DestroyAllChild(loadlistBox);
                for (int i = 0; i < currentOrder.Count; i++)    //刷新任务物品
                {
                    GameObject loadUI = UIManager.Instance.LoadUiGameObject("View/FreightTaskItem");
                    loadUI.transform.SetParent(loadlistBox);
                    loadUI.transform.localScale = Vector3.one;
                    loadUI.transform.localPosition = Vector3.zero;
                    var freightTaskCell = loadUI.GetComponent<FreightTaskItem>();
                    // Each cell gets a reference back to this view, set before the cell is filled
                    // from its order.
                    freightTaskCell.freightTaskUIViewPart = this;
                    freightTaskCell.RefreshFreightTaskCell(currentOrder[i]);
                    RegisterFreightTaskCellClick(freightTaskCell);
                    ItemsList.Add(freightTaskCell);
                }
            }
            else {
                for (int i = 0; i < currentOrder.Count; i++)    //刷新任务物品
                {
                    ItemsList[i].RefreshFreightTaskCell(currentOrder[i]);
                }
            }
            // Each ReachAwardFourArr entry starts with a goods ID before its first comma; only
            // that ID is used to add a reward icon. The dictionary lookup throws if the freight ID
            // has no configuration.
            var cheatItem = DataTableManager.Get<ConfigFreightConfiguration>().FreightConfigurationDict[curentFreightTaskData.frightID].ReachAwardFourArr;
            UIUtility.DestroyAllChild(CompletelistBox);
            for (int i = 0; i < cheatItem.Length; i++) {
                int goodId = int.Parse(cheatItem[i].Split(',')[0]);
                GoodsData goodsData = GlobalMethod.GetDummyGoodsDataMu(goodId, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
                UIUtility.AddGoodsIcon(CompletelistBox, goodId, TipsSender.SysGifts);
            }
            // Selection priority, first pass: the first cell with BagIsSure true and duigouIsSure
            // false.
            if (ItemsList.Count > 0) {
                for (int i = 0; i < ItemsList.Count; i++)       //进入界面默认选择第一个物品
                {
                    var item = ItemsList[i];
                    if (item.BagIsSure) {
                        if (!item.duigouIsSure) {
                            ClickItemEvent(item);
                            shouldSelectItem = true;
                            break;
                        }
                    }
                }
            }
            if (shouldSelectItem == false) {
                // Second choice: if the previous selection is still unfilled and not BagIsSure,
                // select it again. ClickItemEvent sets SelectedItemSave and LastSelectItem to the
                // same cell, so this re-selects it.
                if (LastSelectItem != null && LastSelectItem.currentOrderSave.state == 0 && !LastSelectItem.BagIsSure) {
                    ClickItemEvent(SelectedItemSave);
                    return;
                } else {
                    // Last choices: the first unfilled cell that is not BagIsSure, or failing that
                    // the first cell. This way something is always selected when the list is not
                    // empty.
                    for (int i = 0; i < ItemsList.Count; i++)       //进入界面默认选择第一个物品
                    {
                        var item = ItemsList[i];
                        if (!item.BagIsSure && item.currentOrderSave.state == 0) {
                            ClickItemEvent(item);
                            shouldSelectItem = true;
                            break;
                        }
                    }
                    if (shouldSelectItem == false)
                        ClickItemEvent(ItemsList[0]);
                }
            }
        } else {
            LogSystem.Info("curentFreightTaskData.currentPresent == null ");
        }
    }

    /// <summary>
    /// 帮助其他玩家界面刷新
    /// </summary>
    public void RefreshSetOtherItem() {
        // The countdown is started from FirmOrderClientData.OverTime before the null check below,
        // so this mode expects the other player's order data to be present.
        otherHelperFreighrTaskData = GameGlobal.Data.FirmOrderClientData;
        GameGlobal.Data.TaskLeftTimer = GameGlobal.Data.FirmOrderClientData.OverTime;
        CancelInvoke("RefreshTaskLeftTimer");
        InvokeRepeating("RefreshTaskLeftTimer", 0, 1);
        if (otherHelperFreighrTaskData != null && otherHelperFreighrTaskData.currentPresent != null) {
            otherHelper = otherHelperFreighrTaskData.currentPresent;
            OtherHelperList.Clear();
            UIUtility.DestroyAllChild(loadlistBox);
            for (int i = 0; i < otherHelper.Count; i++) {
                var freightTaskCell = GlobalMethod.NEW<FreightTaskItem>();
                freightTaskCell.transform.SetParent(loadlistBox);
                freightTaskCell.transform.localScale = Vector3.one;
                freightTaskCell.transform.localPosition = Vector3.zero;
                // Only the cell holding the requested goods is clickable. It is shown as selected
                // and opened at once; every other cell is disabled and has its click handler
                // cleared.
                if (otherHelperFreighrTaskData.goodsID == otherHelper[i].goodsID) {
                    freightTaskCell.RefreshOtherHelperFreightTaskCell(otherHelper[i], true);
                    RegisterOtherFreightTaskCellClick(freightTaskCell);
                    freightTaskCell.selectItem_Bg.gameObject.SetActive(true);
                    OnOtherHelperSelectItemClick(freightTaskCell);
                } else {
                    freightTaskCell.RefreshOtherHelperFreightTaskCell(otherHelper[i], false);
                    freightTaskCell.enabled = false;
                    freightTaskCell.ClickItem = null;
                    freightTaskCell.selectItem_Bg.gameObject.SetActive(false);
                }
                // The finish button belongs only to the player's own order, so it is locked
                // throughout helper mode.
                FinishBtn.interactable = false;
                OtherHelperList.Add(freightTaskCell);
            }
        }
        string[] goodsArr = DataTableManager.Get<ConfigFreightConfiguration>().FreightConfigurationDict[GameGlobal.Data.FirmOrderClientData.freightID].ReachAwardFourArr;
        UIUtility.DestroyAllChild(CompletelistBox);
        for (int i = 0; i < goodsArr.Length; i++) {
            int goodId = int.Parse(goodsArr[i].Split(',')[0]);
            GoodsData goodsData = GlobalMethod.GetDummyGoodsDataMu(goodId, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
            UIUtility.AddGoodsIcon(CompletelistBox, goodId, TipsSender.SysGifts);
        }
    }

    private void RegisterOtherFreightTaskCellClick(FreightTaskItem sender) {
        sender.ClickItem += OnOtherHelperSelectItemClick;
    }

    /// <summary>
    /// 帮助界面选择物品
    /// </summary>
    public void OnOtherHelperSelectItemClick(FreightTaskItem cell) {
        // The selection flags cleared here are the ones on ItemsList, the own-mode list, while the
        // helper cells live in OtherHelperList.
        GlobalMethod.PlayUISound("ui_3", "ui");
        if (cell != null) {
            foreach (var item in ItemsList) {
                item.IsSelect = false;
            }
        }
        UIUtility.DestroyAllChild(GoodIconList);               
        FreightTaskItem sender = cell;
        sender.IsSelect = true;
        var goodsnum = GetTotalBookNumber(cell.MallGoodsID);      //物品数量
        // Helper rewards come from helpFillReward, split by '|' into contribution, gold and
        // experience in the same three-field layout as fillReward.
        string[] awardArr = otherHelperFreighrTaskData.helpFillReward.Split('|');
        GoodNode cItem = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(sender.currentOrderSave.goodsID);
        GoodTitle.text = "<color=#" + cItem.GoodsColor + ">" + TeldeRia.Common.Data.GameGlobal.GetLang(cItem.Title) + "</color>";
        GoodsData goodsData = GlobalMethod.GetDummyGoodsDataMu(cell.currentOrderSave.goodsID, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
        // This local PackItem is not stored in the goodsIcon field, so SetSelectItemCount does not
        // update it when goods counts change.
        PackItem goodsIcon =  GlobalMethod.NEW<PackItem>();
        _CurGoodsID = goodsData.GoodsID;
        _NeedNum = cell.currentOrderSave.needNumber;
        goodsIcon.transform.SetParent(GoodIconList);
        goodsIcon.transform.localPosition = Vector3.zero;
        goodsIcon.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        goodsIcon.gameObject.SetActive(true);
        goodsIcon.GoodInfo = goodsData;
        goodsIcon.tipsSender = TipsSender.SysGifts;

        goodsIcon.ClickItem += (PackItem item) => {
            GlobalMethod.PlayUISound("ui_6", "ui");
            goodsIcon.ShowTips();
        };
        // The shortcut is offered only while the slot is unfilled and the player owns fewer than
        // it needs.
        goodsIcon.IsClickToGetItem = cell.currentOrderSave.state == 1 || cell.currentOrderSave.needNumber <= goodsnum ? false : true;
        string goodsColor = string.Empty;
        // Example: owning 2 of 5 shows 2 in ff4e4e, then "/", then 5 in fff43d. The mask and the
        // text appear only while fillNumber is below needNumber.
        if (goodsnum >= cell.currentOrderSave.needNumber) {
            goodsColor = GlobalMethod.ChangeStrColor(goodsnum, "fff43d");
        } else {
            goodsColor = GlobalMethod.ChangeStrColor(goodsnum, "ff4e4e");
        }
        sb = new StringBuilder();
        sb.Append(goodsColor);
        sb.Append("/");
        sb.Append(GlobalMethod.ChangeStrColor(cell.currentOrderSave.needNumber, "fff43d"));

        goodsIcon.MaskImage = cell.currentOrderSave.fillNumber < cell.currentOrderSave.needNumber ? true : false;
        goodsIcon.GoodCount = cell.currentOrderSave.fillNumber < cell.currentOrderSave.needNumber ? sb.ToString() : string.Empty;

        if (int.Parse(awardArr[0]) >= huoyunmin) {
            banggongFont_text.gameObject.SetActive(true);
            banggong_text.gameObject.SetActive(false);
            banggongFont_text.text = awardArr[0];
        } else {
            banggongFont_text.gameObject.SetActive(false);
            banggong_text.gameObject.SetActive(true);
            banggong_text.text = awardArr[0];
        }
        Jinbi_text.text = awardArr[1];
        jingyan_text.text = awardArr[2];

        stateText.text = GameGlobal.GetLang("今日已帮助装填") + string.Format("{0}/3", otherHelperFreighrTaskData.helpingOthersCount);
        AppleHelpBtn.gameObject.SetActive(false);
        BuyLoadBtn.gameObject.SetActive(false);
        HelpOtherBtn.gameObject.SetActive(true);
        FinishBtnTipIcon.gameObject.SetActive(false);
        // A filled slot cannot be helped. Owning at least goodsCount unlocks the button, and
        // reaching three helps today only adds a hint while the button stays usable. Owning fewer
        // locks it.
        if (sender.currentOrderSave.state == 1) {
            HelpOtherBtn.interactable = false;
        } else if (goodsnum >= otherHelperFreighrTaskData.goodsCount) {
            if (otherHelperFreighrTaskData.helpingOthersCount >= 3) {
                HintMsgView.Hint(GameGlobal.GetLang("今日装填已达上限"));
            }
            HelpOtherBtn.interactable = true;
        } else {
            HelpOtherBtn.interactable = false;
        }
    }

    /// <summary>
    /// 货物已装满八个
    /// </summary>
    public static bool FillGoodsEight() {
        // Counts slots with state 1 in the global own-order data. The result is true only for
        // exactly eight, and false when no data exists.
        var fillNum = 0;
        if (GameGlobal.Data.freightTaskClientData != null) {
            foreach (var item in GameGlobal.Data.freightTaskClientData.currentPresent) {
                if (item.state == 1)
                    fillNum++;
            }
            if (fillNum == 8) {
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }

    /// <summary>
    /// 已装填物品少于五个
    /// </summary>
    public static bool ISFillGoodsLessThanFive() {
        // True for zero to four filled slots. When there is no order data it returns false, so
        // missing data does not count as fewer than five.
        var fillNum = 0;
        if (GameGlobal.Data.freightTaskClientData != null) {
            foreach (var item in GameGlobal.Data.freightTaskClientData.currentPresent) {
                if (item.state == 1)
                    fillNum++;
            }
            if (fillNum < 5) {
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }

    /// <summary>
    /// 设置按钮状态文本
    /// </summary>
    public void SetButTextState(FreightTaskItem taskCell, out int helpGoodsNum) {
        // Derives the selected slot's button setup from the owned count and the number of filled
        // slots. helpGoodsNum returns owned minus needed to the caller.
        var BookNumber = GetTotalBookNumber(taskCell.MallGoodsID);        //获取物品数量
        helpGoodsId = taskCell.currentOrderSave.ID;
        helpGoodsNum = BookNumber - taskCell.currentOrderSave.needNumber;

        // Owning at least the needed count labels the button as a plain fill and clears isLoadBuy.
        // Any shortfall switches it to buy-and-fill, which BuyLoadBtnCallBack turns into fillType
        // 2.
        if (BookNumber >= taskCell.currentOrderSave.needNumber) {
            BuyLoadBtn_text.text = GameGlobal.GetLang("装填");     //方便下一个货位装填设置的按钮事件
            isLoadBuy = false;
        } else {
            BuyLoadBtn_text.text = GameGlobal.GetLang("购买并装填");     //方便下一个货位装填设置的按钮事件
            isLoadBuy = true;
        }
        var fillNum = 0;
        if (curentFreightTaskData != null) {
            foreach (var item in curentFreightTaskData.currentPresent) {
                if (item.state == 1)
                    fillNum++;
            }
            // From five filled slots on, finishing and help requests are unlocked and the help
            // text shows the server's request count. Below five, both are locked and the text
            // shows 0/3. isAllFinish becomes true only at exactly eight.
            if (fillNum >= 5) {
                FinishBtn.interactable = true;
                if (openFright_Type == FreightUIType.MyUIView) {
                    FinishBtnTipIcon.gameObject.SetActive(true);
                }
                AppleHelpBtn.gameObject.SetActive(true);
                AppleHelpBtn.interactable = true;
                BuyLoadBtn.gameObject.SetActive(true);
                BuyLoadBtn.interactable = true;
                AppleHelpBtn_text.text = GameGlobal.GetLang("求助") + string.Format("（{0}/3）", curentFreightTaskData.seekHelpCount);
                isAllFinish = false;
            } else {
                AppleHelpBtn.gameObject.SetActive(true);
                BuyLoadBtn.gameObject.SetActive(true);
                FinishBtn.interactable = false;
                FinishBtnTipIcon .gameObject.SetActive(false);
                AppleHelpBtn.interactable = false;
                BuyLoadBtn.interactable = true;
                AppleHelpBtn_text.text = GameGlobal.GetLang("求助") + "（0/3）";
            }
            if (fillNum == 8) {
                isAllFinish = true;
            }
            // On a filled slot there is nothing left to fill or ask for, so both action buttons
            // are hidden whatever the branch above chose.
            if (taskCell.currentOrderSave.state == 1) {
                AppleHelpBtn.gameObject.SetActive(false);
                BuyLoadBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 获取物品数量
    /// </summary>
    public static int GetTotalBookNumber(int goodid) {
        // The total is the general owned count. For goods in categories 842 to 845 it also adds
        // the matching stacks from BookPackList.
        int totalNum = 0;
        totalNum = GameGlobal.GetTotalGoodsCountByID(goodid);

        var goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodid);
        if (goodNode.Categoriy == 842 || goodNode.Categoriy == 843 || goodNode.Categoriy == 844 || goodNode.Categoriy == 845) {
            totalNum += GetSmallBookBoxNum(goodid);
        }
        return totalNum;
    }

    ///小药箱里的数量
    public static int GetSmallBookBoxNum(int goodid) {
        int totalNum = 0;
        // Returns 0 when role data or BookPackList is missing or empty. It repeats the category
        // test on its own, so other goods also give 0.
        if ((GameGlobal.Data.roleData == null) || (GameGlobal.Data.roleData.BookPackList == null)) {
            return totalNum;
        }
        if (GameGlobal.Data.roleData.BookPackList.Count <= 0) {
            return totalNum;
        }

        var goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodid);
        if (goodNode.Categoriy == 842 || goodNode.Categoriy == 843 || goodNode.Categoriy == 844 || goodNode.Categoriy == 845) {
            // Sums GCount over every non-null entry with the same goods ID, so split stacks add
            // up.
            foreach (var item in GameGlobal.Data.CurrentSession.roleData.BookPackList) {
                if (item != null && item.GoodsID == goodid) {
                    totalNum += item.GCount;
                }
            }
        }
        return totalNum;
    }
    #endregion

    #region 服务器消息

    /// <summary>
    /// 服务器返回物品填充
    /// </summary>
    /// <param name="e"></param>
    public void Response_FreightTaskFill(NetworkEventArgs e) {
        // The reply's ret field selects the outcome. Codes 0 and 1 redraw a view, 2 does nothing,
        // and each known negative code sets a localized toast key. Unknown codes are only logged,
        // so no toast appears.
        var data = e.protoObj as FirmOrderClientData;
        // The reply replaces the global order data before ret is checked. Code 0 refreshes the
        // helper view and code 1 refreshes the own view.
        GameGlobal.Data.FirmOrderClientData = data;
        var errorCode = data.ret;
        var toastStr = string.Empty;
        switch (errorCode) {
            case 0:             //帮助装填成功
                RefreshSetOtherItem();
                break;
            case 1:             //装填成功
                RefreshSetItem();
                break;
            case 2:             //当前物品已填充（有多个订单相同物品）
                break;
            case -1:            //没有此物品
                toastStr = "没有此物品";
                break;
            case -2:            //没有任务信息
                toastStr = "没有任务信息";
                break;
            case -3:            //没有任务配置
                toastStr = "没有任务配置";
                break;
            case -4:            //当前货物已填充
                toastStr = "当前货物已填充";
                break;
            case -5:            //任务不需填充此物品
                toastStr = "任务不需填充此物品";
                break;
            case -6:            //扣除道具失败
                toastStr = "扣除道具失败";
                break;
            case -7:            //奖励发送失败
                toastStr = "奖励发送失败";
                break;
            case -8:            //当前道具不足
                toastStr = "当前道具不足";
                break;
            case -9:            //已被帮助装填
                toastStr = "道具已填充";
                break;
            case -10:           //帮助次数已达上限
                toastStr = "帮助次数已达上限";
                break;
            case -11:           //死亡不可购买
                toastStr = "死亡不可购买";
                break;
            case -12:           //金币不足
                toastStr = "金币不足";
                break;
            case -13:           //背包空间不足
                toastStr = "背包空间不足，请清理背包";
                break;
            case -14:           //物品数量不足
                toastStr = "物品剩余数量不足";
                break;
            case -15:           //交易行数量不足需求道具数
                toastStr = "交易行道具不足，点击获取查看获得途径或求助公会成员";
                // When GotoNpcScaleDir returns true, the toast for this code is dropped.
                if (GonglueGuideUIView.GotoNpcScaleDir(data.goodsID, 811)) {
                    toastStr = string.Empty;
                }   
                break;
            case -16:           //物品不需要购买
                toastStr = "物品不需要购买";
                break;
            // This code shows the toast and also a box whose second button opens the exchange
            // shop.
            case -17:           //水晶不足
                toastStr = "水晶不足";
                string[] buttons = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                HintMsgView.ShowMessageBox("提示"
                    , "您的水晶不足，是否前往兑换"
                    , buttons
                    , (i) =>
                    {
                        switch (i)
                        {
                            case 1:
                                break;
                            case 2:
                                UISystem.Push(new ShopUIExchangeContent());
                                break;
                        }
                    }
                    );
                break;
            default:
                NKDebugTool.LogErrorFormat("未知错误: {0}", errorCode);
                break;
        }
        if (toastStr != string.Empty) {
            HintMsgView.Hint(GameGlobal.GetLang(toastStr));
        }
    }

    /// <summary>
    /// 是否为消耗品点击获取
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    private bool IsSaleInTarget(int goodsID, string pathWay) {
        // Returns true only when the goods has a CheatsList node whose OutputID contains pathWay.
        // A missing node logs its own error and returns false; any other case reaches the final
        // error log and returns false.
        if (DataTableManager.Get<ConfigCheatsList>().baodianlistDict != null) {
            NodeCheatsList node = null;
            DataTableManager.Get<ConfigCheatsList>().baodianlistDict.TryGetValue(goodsID, out node);
            if (node == null) {
                NKDebugTool.LogError("没有在CheatsList.xml找到对应ID" + goodsID);
                return false;
            }
            if (node.OutputID.Contains(pathWay)) {
                return true;
            }
        }
        NKDebugTool.LogError("未初始化配置CheatsList");
        return false;
    }

    /// <summary>
    /// 发送求助
    /// </summary>
    /// <param name="e"></param>
    public void Response_FreightSeekHelp(NetworkEventArgs e) {
        LogSystem.Info("收到消息: CMD_SPR_FREIGHT_SEEKHELP");
        // The reply carries four integer fields in this order: result code, goods ID, total needed
        // count and order ID. Convert.ToInt32 throws if a field cannot be converted.
        int errorCode = Convert.ToInt32(e.fields[0]);       //消息错误码
        int goodsId = Convert.ToInt32(e.fields[1]);         //物品id
        int needNum = Convert.ToInt32(e.fields[2]);         //需要的所有物品数量
        int orderID = Convert.ToInt32(e.fields[3]);         //任务ID
        string goodName = GameGlobal.GetGoodsNameByID(goodsId,false);
        var toastStr = string.Empty;
        switch (errorCode) {
            // On success the own view is redrawn, so the help counter and button states show the
            // new data.
            case 0:             //发布货运求助
                LogSystem.Info("发布货运求助");
                string text = string.Format("{0}|{1}|{2}|{3}",goodsId, needNum, GameGlobal.Data.roleData.RoleName, orderID);
                RefreshSetItem();
                break;
            case -1:            //物品不存在
                toastStr = "没有物品配置";
                break;
            case -2:            //任务已超时
                toastStr = "任务已超时";
                break;
            case -3:            //没有缓存数据
                toastStr = "没有缓存数据";
                break;
            case -4:            //任务已失败
                toastStr = "任务已失败";
                break;
            case -5:            //未达到填充数量
                toastStr = "没有到达可以发布填充的数量";
                break;
            case -6:            //最大求助次数
                toastStr = "已达最大求助次数";
                break;
            case -7:            //当前订单没有此物品
                toastStr = "当前订单没有此物品";
                break;
            case -8:            //已填充成功
                toastStr = "物品已填充";
                break;
            default:
                NKDebugTool.LogErrorFormat("未知错误: {0}", errorCode);
                break;
        }
        if (toastStr != string.Empty) {
            HintMsgView.Hint(GameGlobal.GetLang(toastStr));
        }
    }

    /// <summary>
    /// 放弃任务
    /// </summary>
    /// <param name="e"></param>
    public void Response_FreightTaskAbandon(NetworkEventArgs e) {
        // Success is only logged; failures show a localized toast, and unknown codes only reach
        // the error log.
        LogSystem.Info("收到消息: CMD_SPR_FREIGHTTASK_ABANDON");
        int errorCode = Convert.ToInt32(e.fields[0]);       //消息错误码
        var toastStr = string.Empty;
        switch (errorCode) {
            case 0:             //放弃货运任务
                LogSystem.Info("放弃货运任务");
                break;
            case -1:            //没有任务数据
                toastStr = "没有任务数据";
                break;
            case -2:            //没有接取任务
                toastStr = "没有接取任务";
                break;
            default:
                NKDebugTool.LogErrorFormat("未知错误: {0}", errorCode);
                break;
        }
        if (toastStr != string.Empty) {
            HintMsgView.Hint(GameGlobal.GetLang(toastStr));
        }
    }

    /// <summary>
    /// 货运数据更新
    /// </summary>
    /// <param name="e"></param>
    public void Response_UpdateFreightData(NetworkEventArgs e) {
        // The pushed data replaces the global own-order data before the redraw. If the cast yields
        // null, RefreshSetItem sees no data and returns early without touching the cells.
        var data = e.protoObj as FreightTaskSaveClientData;
        GameGlobal.Data.freightTaskClientData = data;
        RefreshSetItem();
    }
    #endregion
}
