/*
 * Drives a tabbed rewards window whose left column of toggles picks which sub-page is drawn into
 * the shared right-hand panel. Awake caches the hierarchy and wires each toggle, StartEx then
 * subscribes to data events and builds one sub-view per tab, and OnEnter chooses which set of
 * buttons to show (page 0 or otherwise), selects a default tab and plays the slide-in animations.
 * Tabs opened through Ask are shown later by an event handler once their data arrives, while tabs
 * opened through Show are drawn at once. The integer curTab is shared by every handler so that
 * late data for a tab the user has left is dropped.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class WelfareView : BaseView
{
    /// <summary>
    /// Code of the tab currently open: 1 month card, 2 double exp, 3 online award, 4 sign-in, 6
    /// level up, 7 other award, 10 to 12 the three funds, 13 real name, 14 consume, 15 recharge, 16
    /// discount pack; 0 means none yet, and it is not reset between openings.
    /// </summary>
    int curTab = 0;
    /// <summary>
    /// BtnNode transforms that resetAnim pushes back to x = -300 when the window exits; order in
    /// the list has no effect.
    /// </summary>
    List<Transform> tglBtnNodes = new List<Transform>();

    Button btn_Close;

    Toggle tgl_RealNameRegister;
    Transform realNameRegisterNode;

    Toggle tgl_monthCard;
    Transform monthCardTipIcon;
    Transform monthCardNode;

    Transform CoinPoint;
    Transform innerBg;

    Toggle tgl_SignInEachDay;
    Transform SignInEachDayTipIcon;
    Transform SignInEachDayNode;

    Toggle tgl_LeveUpAward;
    Transform LeveUpAwardTipIcon;
    Transform LeveUpAwardNode;

    Toggle tgl_OnlineAward;
    Transform OnlineAwardTipIcon;
    Transform OnlineAwardNode;

    Toggle tgl_OnWeekAward;
    Transform OnWeekAwardTipIcon;
    Transform OnWeekAwardNode;

    Toggle tgl_DoubleExp;
    Transform DoubleExpTipIcon;
    Transform DoubleExpNode;

    Toggle tgl_OtherAward;
    Transform OtherAwardNode;

    Toggle tgl_Fund;
    Toggle tgl_fund1;
    Transform fund1TipIcon;
    Transform fund1Node;

    Toggle tgl_fund2;
    Transform fund2TipIcon;
    Transform fund2Node;

    Toggle tgl_fund3;
    Transform fund3TipIcon;
    Transform fund3Node;

    Toggle tgl_DiscountPack;
    Transform DiscountPackTipIcon;
    Transform DiscountPackNode;

    Transform btns_Welfare;

    /// <summary>
    /// Child indices under btns_Welfare, not tab codes: this set is shown when m_PageID is 0, the
    /// next one otherwise, and the first entry of each is the toggle ShowButton switches on.
    /// </summary>
    int[] m_arrWealfares = { 1, 2, 3, 8, 14, 16, 17 };
    int[] m_arrEspecials = { 0, 4, 5, 6, 7, 9, 10, 15 };

    Toggle tgl_consume;
    Transform consumeTipIcon;
    Transform consumeNode;

    Toggle tgl_recharge;
    Transform rechargeTipIcon;
    Transform rechargeNode;

    public static int signInDayCount = 0;

    Toggle tgl_BigGift;
    Transform BigGiftTipIcon;
    Transform BigGiftNode;
    Toggle tgl_AllActive;
    Transform AllActiveTipIcon;
    Transform AllActiveNode;
    Transform ExchangePanel;

    bool WelfarePlaySound = false;

    public static Action<string> showPage;
    SignInEachDayView signEachDay;
    OtherAwardView otherAward;
    OnWeekAwardView onWeekAward;
    OnlineAwardView onOnlieAward;
    MonthCardView monthCard;
    /// <summary>
    /// Written by the fund tab handlers just before they show their page, so it holds 1, 2 or 3 for
    /// the fund most recently opened.
    /// </summary>
    public static int FundIndex = 0;
    LevelUpView levelUp;
    FundView fund1View;
    FundView fund2View;
    FundView fund3View;
    DoubleExpView doubleExp;
    FunctionRealNameRegister realNameRegister;
    DiscountPackView discountPack;
    ConsumeView consumeView;
    RechargeView rechargeView;

    Transform objs_Welfare;
    Animator longtou;
    Animator longwei;
    ScrollRect Btn_Scroll;
    CoinSpine coinSpine;
    /// <summary>
    /// Lets OnEnter call Fund.RefreshTipAlive only on the first entry after this component is
    /// created.
    /// </summary>
    bool isRefreshFund = true;
    /// <summary>
    /// Copied from the WelfareData passed to OnEnter; 0 selects the first button set and title, any
    /// other value the second, and the consume, recharge and discount buttons only appear when it
    /// is 1.
    /// </summary>
    public int m_PageID = 0;

    /// <summary>
    /// Every Find here runs on a fixed path, so renaming a node in the prefab leaves the field null
    /// and the later GetComponent or AddListener throws.
    /// </summary>
    private void Awake()
    {
        innerBg = transform.Find("innerBg").transform;
        objs_Welfare = transform.Find("innerBg/RightPage");
        ExchangePanel = transform.Find("ExchangePanel");
        btns_Welfare = transform.Find("innerBg/LeftPage/Scroll View/Viewport/Content");
        Btn_Scroll = transform.Find("innerBg/LeftPage/Scroll View").GetComponent<ScrollRect>();

        tgl_monthCard = btns_Welfare.Find("Btn_MouthCard").GetComponent<Toggle>();
        monthCardTipIcon = btns_Welfare.Find("Btn_MouthCard/BtnNode/ActivityTipIcon");
        monthCardNode = btns_Welfare.Find("Btn_MouthCard/BtnNode");

        tgl_RealNameRegister = btns_Welfare.Find("Btn_RegisterRealName").GetComponent<Toggle>();
        // The real-name button starts hidden; it only reappears through the
        // EVE_ShowRealNameRegister event handled by the two-argument ShowRealNameRegister.
        tgl_RealNameRegister.gameObject.SetActive(false);
        realNameRegisterNode = btns_Welfare.Find("Btn_RegisterRealName/BtnNode");

        tgl_SignInEachDay = btns_Welfare.Find("Btn_SignInEachDay").GetComponent<Toggle>();
        SignInEachDayTipIcon = btns_Welfare.Find("Btn_SignInEachDay/BtnNode/ActivityTipIcon");
        SignInEachDayNode = btns_Welfare.Find("Btn_SignInEachDay/BtnNode");

        tgl_LeveUpAward = btns_Welfare.Find("Btn_LeveUpAward").GetComponent<Toggle>();
        LeveUpAwardTipIcon = btns_Welfare.Find("Btn_LeveUpAward/BtnNode/ActivityTipIcon");
        LeveUpAwardNode = btns_Welfare.Find("Btn_LeveUpAward/BtnNode");

        tgl_OnlineAward = btns_Welfare.Find("Btn_OnlineAward").GetComponent<Toggle>();
        OnlineAwardTipIcon = btns_Welfare.Find("Btn_OnlineAward/BtnNode/ActivityTipIcon");
        OnlineAwardNode = btns_Welfare.Find("Btn_OnlineAward/BtnNode");

        tgl_OnWeekAward = btns_Welfare.Find("Btn_OnWeekAward").GetComponent<Toggle>();
        OnWeekAwardTipIcon = btns_Welfare.Find("Btn_OnWeekAward/BtnNode/ActivityTipIcon");
        OnWeekAwardNode = btns_Welfare.Find("Btn_OnWeekAward/BtnNode");

        tgl_DoubleExp = btns_Welfare.Find("Btn_DoubleExp").GetComponent<Toggle>();
        DoubleExpTipIcon = btns_Welfare.Find("Btn_DoubleExp/BtnNode/ActivityTipIcon");
        DoubleExpNode = btns_Welfare.Find("Btn_DoubleExp/BtnNode");

        tgl_fund1 = btns_Welfare.Find("Btn_Fund1").GetComponent<Toggle>();
        fund1TipIcon = btns_Welfare.Find("Btn_Fund1/BtnNode/ActivityTipIcon");
        fund1Node = btns_Welfare.Find("Btn_Fund1/BtnNode");

        tgl_fund2 = btns_Welfare.Find("Btn_Fund2").GetComponent<Toggle>();
        fund2TipIcon = btns_Welfare.Find("Btn_Fund2/BtnNode/ActivityTipIcon");
        fund2Node = btns_Welfare.Find("Btn_Fund2/BtnNode");

        tgl_fund3 = btns_Welfare.Find("Btn_Fund3").GetComponent<Toggle>();
        fund3TipIcon = btns_Welfare.Find("Btn_Fund3/BtnNode/ActivityTipIcon");
        fund3Node = btns_Welfare.Find("Btn_Fund3/BtnNode");

        tgl_OtherAward = btns_Welfare.Find("Btn_OtherAward").GetComponent<Toggle>();
        tgl_OtherAward.gameObject.SetActive(false);
        OtherAwardNode = btns_Welfare.Find("Btn_OtherAward/BtnNode");

        tgl_Fund = transform.Find("Btn_Fund").GetComponent<Toggle>();

        tgl_consume = btns_Welfare.Find("Btn_Consume").GetComponent<Toggle>();
        consumeTipIcon = btns_Welfare.Find("Btn_Consume/BtnNode/ActivityTipIcon");
        consumeNode = btns_Welfare.Find("Btn_Consume/BtnNode");

        tgl_recharge = btns_Welfare.Find("Btn_Recharge").GetComponent<Toggle>();
        rechargeTipIcon = btns_Welfare.Find("Btn_Recharge/BtnNode/ActivityTipIcon");
        rechargeNode = btns_Welfare.Find("Btn_Recharge/BtnNode");

        tgl_DiscountPack = btns_Welfare.Find("Btn_DiscountPack").GetComponent<Toggle>();
        DiscountPackTipIcon = btns_Welfare.Find("Btn_DiscountPack/BtnNode/ActivityTipIcon");
        DiscountPackNode = btns_Welfare.Find("Btn_DiscountPack/BtnNode");

        tgl_BigGift = btns_Welfare.Find("Btn_BigGift").GetComponent<Toggle>();
        BigGiftTipIcon = btns_Welfare.Find("Btn_BigGift/BtnNode/ActivityTipIcon");
        BigGiftNode = btns_Welfare.Find("Btn_BigGift/BtnNode");
        tgl_AllActive = btns_Welfare.Find("Btn_AllActive").GetComponent<Toggle>();
        AllActiveTipIcon = btns_Welfare.Find("Btn_AllActive/BtnNode/ActivityTipIcon");
        AllActiveNode = btns_Welfare.Find("Btn_AllActive/BtnNode");

        btn_Close = transform.Find("BGContiner/bg2/CloseBtn").GetComponent<Button>();

        CoinPoint = transform.Find("CoinPoint").GetComponent<Transform>();

        // Registers the BtnNode of each left-hand button so resetAnim can move them off to the
        // left together on exit.
        tglBtnNodes.Add(monthCardNode);
        tglBtnNodes.Add(SignInEachDayNode);
        tglBtnNodes.Add(LeveUpAwardNode);
        tglBtnNodes.Add(OnlineAwardNode);
        tglBtnNodes.Add(rechargeNode);
        tglBtnNodes.Add(fund1Node);
        tglBtnNodes.Add(fund2Node);
        tglBtnNodes.Add(fund3Node);
        tglBtnNodes.Add(DoubleExpNode);
        tglBtnNodes.Add(DiscountPackNode);
        tglBtnNodes.Add(consumeNode);
        tglBtnNodes.Add(realNameRegisterNode);

        tglBtnNodes.Add(OtherAwardNode);
        tglBtnNodes.Add(OnWeekAwardNode);
        tglBtnNodes.Add(AllActiveNode);
        tglBtnNodes.Add(BigGiftNode);

        longtou = transform.Find("innerBg/ui_longtou").GetComponent<Animator>();
        longwei = transform.Find("innerBg/ui_longwei").GetComponent<Animator>();

        // Every button under the scroll content starts at the local origin of its parent.
        for (int i = 0, size = btns_Welfare.childCount; i < size; i++)
        {
            btns_Welfare.GetChild(i).transform.localPosition = Vector3.zero;
        }

        tgl_RealNameRegister.onValueChanged.AddListener(ShowRealNameRegister);
        tgl_monthCard.onValueChanged.AddListener(SendMonthCard);
        tgl_SignInEachDay.onValueChanged.AddListener(SendSignEach);
        tgl_LeveUpAward.onValueChanged.AddListener(ShowLevelUp);
        // Only the switch to on opens the page; ShowOnlineAward itself also ignores a repeat while
        // curTab is already 3.
        tgl_OnlineAward.onValueChanged.AddListener((b) =>
        {
            if (b) { ShowOnlineAward(); }
        });
        tgl_OnWeekAward.onValueChanged.AddListener((b) =>
        {
            if (b) { ShowOnWeekAward(); }
        });
        tgl_DoubleExp.onValueChanged.AddListener(SendDoubleExp);
        tgl_OtherAward.onValueChanged.AddListener(ShowOtherAward);
        tgl_fund1.onValueChanged.AddListener(ShowFund1);
        tgl_fund2.onValueChanged.AddListener(ShowFund2);
        tgl_fund3.onValueChanged.AddListener(ShowFund3);
        tgl_DiscountPack.onValueChanged.AddListener(ShowDiscountPack);
        tgl_consume.onValueChanged.AddListener(ShowConsume);
        tgl_recharge.onValueChanged.AddListener(ShowRecharge);
        // The big-gift and all-active buttons do not fill the right panel: they close this window
        // first and then push a different view.
        tgl_BigGift.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                GlobalMethod.PlayUISound("ui_1", "ui");
                UISystem.CloseView(UIType.WelfareView, false);
                UISystem.Push(new CrystalLabaContext(), false);
            }
        });
        tgl_AllActive.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                GlobalMethod.PlayUISound("ui_1", "ui");
                UISystem.CloseView(UIType.WelfareView, false);
                UISystem.Push(new OpenAllActiveContext(), false);
            }
        });
        // The close button is kept hidden; closing goes through the callback given to coinSpine in
        // OnEnter.
        btn_Close.gameObject.SetActive(false);

        Image image = monthCardNode.Find("sec/Image").GetComponent<Image>();
        LanguagesManager.Instance.OnLoadSprite(image, "dailyActivities", "NFuli_qieye_icon_yk", false);

        // Runs after all toggles are found so the localised texts are applied to the whole
        // hierarchy in one pass.
        LanguagesManager.Instance.SetTextsInChildren(transform);

        // For the Thai language the real-name button is hidden on top of the earlier
        // SetActive(false).
        if (GameGlobal.currentLanguage == "Thai")
        {
            tgl_RealNameRegister.gameObject.SetActive(false);
        }
        // Reads MainUI_TopIconBox.Instance, so that instance has to exist before this view wakes.
        ShowOpenAllActivity();
    }

    /// <summary>
    /// Called from OnEnter with the page id: 0 shows the first button set and selects sign-in, any
    /// other value shows the second set and forces the month card tab, then the background slides
    /// in.
    /// </summary>
    public void CheckWhichHalf(int id)
    {
        if (id == 0)
        {
            ShowButton(m_arrWealfares);
            tgl_SignInEachDay.isOn = true;
            // On page 0 the real-name button is hidden on every platform except Android.
            if (SDKManager.Platform != Platform.Android)
            {
                tgl_RealNameRegister.gameObject.SetActive(false);
            }
        }
        else
        {
            ShowButton(m_arrEspecials);
            // Turning the month card toggle off and then on makes Unity raise onValueChanged(true)
            // even if it was already on, so SendMonthCard runs on every entry; SendMonthCard still
            // only requests data when curTab is not 1.
            tgl_DiscountPack.isOn = false;
            tgl_monthCard.isOn = false;
            tgl_monthCard.isOn = true;
            if (SDKManager.Platform == Platform.Guh_supply_tool || SDKManager.Platform == Platform.Guhsupply_tool)
            {
                tgl_OtherAward.gameObject.SetActive(false);
            }
        }
        showBgAct();
    }

    /// <summary>
    /// Only activates buttons; ones shown by an earlier call stay visible. The array must be
    /// non-empty, each index must be below childCount, and child arr[0] needs a Toggle. For example
    /// the first set activates children 1, 2, 3, 8, 14, 16 and 17 and switches on child 1.
    /// </summary>
    public void ShowButton(int[] arr)
    {
        foreach (var item in arr)
        {
            btns_Welfare.GetChild(item).gameObject.SetActive(true);
        }
        btns_Welfare.GetChild(arr[0]).GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Subscriptions come before InitFunctions, and both run before any data request, so responses
    /// always find a handler and a sub-view to fill.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        InitSubscribes();
        InitFunctions();
        Fund.RefreshTipAlive();
    }

    /// <summary>
    /// Every subscription is tied to this GameObject; the Back handlers below receive the replies
    /// to the requests made by Ask and OnEnter.
    /// </summary>
    void InitSubscribes()
    {
        MonoEventManager.Subscribe<YueKaData>(this.gameObject, "MonthCardData", "WelfareView", BackMonthCard);
        MonoEventManager.Subscribe<DailySignData>(this.gameObject, "SignInEachDayData", "WelfareView", BackSignEachDay);
        MonoEventManager.Subscribe<int>(this.gameObject, "LeveUpAward", "WelfareView", BackLevelUp);
        MonoEventManager.Subscribe(this.gameObject, "OnWeekAward", "WelfareView", ShowOnWeekAward);
        MonoEventManager.Subscribe(this.gameObject, "MainUI_topIconBox", "WelfardView", BackDoubleExp);
        MonoEventManager.Subscribe(this.gameObject, "RefreshOnlineAward", "WelfareView", RefreshOnlineAward);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_WelfarePackData, ShowWelfarePackgeData);
        MonoEventManager.Subscribe<bool>(this.gameObject, "ClearSomeonePage", "WelfareView", RefreshBtnState);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_ShowRealNameRegister, ShowRealNameRegister);
        MonoEventManager.Subscribe<int>(this.gameObject, LogicEventName.ROLE_LEVEL_CHANGE, LogicEventName.GROUP_UI, RoleLevelChange);
        MonoEventManager.Subscribe<DiamondConsumeListResData>(this.gameObject, "DiamondData", "WelfareView", BackDiamond);
        MonoEventManager.Subscribe<DailyRechargeListResData>(this.gameObject, "DiamondRechargeData", "WelfareView", BackDiamondRecharge);
        MonoEventManager.Subscribe<DiamondConsumeMainInfoResData>(this.gameObject, "DiamondMainInfoData", "WelfareView", BackDiamondMainInfo);
        MonoEventManager.Subscribe<DailyRechargeMainInfoResData>(this.gameObject, "DiamondRechargeMainInfoData", "WelfareView", BackRechargeMainInfo);
        MonoEventManager.Subscribe<bool>(this.gameObject, "ShowBigGiftBtn", "mainui", ShowBigGiftBtn);
    }

    /// <summary>
    /// Driven by the ShowBigGiftBtn event in the mainui group; OnEnter also sets the same button
    /// from LaBaStateManager.ShowCrystalLabaBtn.
    /// </summary>
    void ShowBigGiftBtn(bool show)
    {
        tgl_BigGift.gameObject.SetActive(show);
    }

    /// <summary>
    /// Reply to CMD_SendDiamondMainInfo from OnEnter. The consume button is hidden first, so a
    /// reply for another role, or no role at all, leaves it hidden.
    /// </summary>
    void BackDiamondMainInfo(DiamondConsumeMainInfoResData data)
    {
        tgl_consume.gameObject.SetActive(false);
        if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.RoleID != data.roleId)
        { return; }
        // DateTime ticks are 100 ns units, so dividing by 10000 gives milliseconds; DateTime.Parse
        // throws on a malformed date. The local tick from TimeManager has to use the same unit for
        // the comparison below to hold.
        long beginDateTick = DateTime.Parse(data.beginDate).Ticks / 10000;
        long endDateTick = DateTime.Parse(data.endDate).Ticks / 10000;
        long localTick = TimeManager.GetCorrectLocalTimeTick();
        var dec = consumeNode.Find("dec").GetComponent<Text>();
        dec.text = GameGlobal.GetLang(data.title);

        // Bounds are strict: at exactly the begin or end millisecond the button stays hidden, and
        // on any page other than 1 it is never shown, though the title text is still updated.
        if (m_PageID == 1)
        {
            tgl_consume.gameObject.SetActive(localTick > beginDateTick && localTick < endDateTick);
        }
    }

    /// <summary>
    /// Same steps as BackDiamondMainInfo, applied to the recharge button, its title and its date
    /// window.
    /// </summary>
    void BackRechargeMainInfo(DailyRechargeMainInfoResData data)
    {
        tgl_recharge.gameObject.SetActive(false);
        if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.RoleID != data.roleId)
        { return; }
        long beginDateTick = DateTime.Parse(data.beginDate).Ticks / 10000;
        long endDateTick = DateTime.Parse(data.endDate).Ticks / 10000;
        long localTick = TimeManager.GetCorrectLocalTimeTick();
        var dec = rechargeNode.Find("dec").GetComponent<Text>();
        dec.text = GameGlobal.GetLang(data.title);
        if(m_PageID == 1)
        {
            tgl_recharge.gameObject.SetActive(beginDateTick < localTick && localTick < endDateTick);
        }
    }

    /// <summary>
    /// Every sub-view is built on objs_Welfare, the shared right panel, so only the most recently
    /// shown one should be visible there.
    /// </summary>
    void InitFunctions()
    {
        levelUp = new LevelUpView(objs_Welfare);
        monthCard = new MonthCardView(objs_Welfare);
        doubleExp = new DoubleExpView(objs_Welfare);
        realNameRegister = new FunctionRealNameRegister(objs_Welfare);
        otherAward = new OtherAwardView(objs_Welfare);
        onWeekAward = new OnWeekAwardView(objs_Welfare);
        onOnlieAward = new OnlineAwardView(objs_Welfare);
        signEachDay = new SignInEachDayView(objs_Welfare);
        fund1View = new FundView(objs_Welfare, 1);
        fund2View = new FundView(objs_Welfare, 2);
        fund3View = new FundView(objs_Welfare, 3);
        discountPack = new DiscountPackView(objs_Welfare);
        consumeView = new ConsumeView(objs_Welfare);
        rechargeView = new RechargeView(objs_Welfare);

        // Ties each tip type to the red-dot icon on its button so the tips manager can switch that
        // icon on and off.
        GameActivityTipsManager.RegTipNormal(ActivityTipTypes.YueKaFanLi, monthCardTipIcon);
        GameActivityTipsManager.RegTipNormal(ActivityTipTypes.FuLiUpLevelGift, LeveUpAwardTipIcon);
        GameActivityTipsManager.RegTipNormal(ActivityTipTypes.FuLiMeiRiZaiXian, OnlineAwardTipIcon);
        GameActivityTipsManager.RegTipNormal(ActivityTipTypes.FuLiDengLuQiRi, OnWeekAwardTipIcon);
        GameActivityTipsManager.RegTipNormal(ActivityTipTypes.FuLiDoubleExperice, DoubleExpTipIcon);

        GameActivityTipsManager.RegTipNormal(ActivityTipTypes.AccumulateConsume, consumeTipIcon);
        GameActivityTipsManager.RegTipNormal(ActivityTipTypes.DiamondRecharge, rechargeTipIcon);


        // Ids 3070 to 3072 drive the three fund icons; the fund tab handlers clear the same ids in
        // ActivityTipItemDict when the user opens the tab.
        GameActivityTipsManager.RegActivityTipItem(3070, delegate (int s, ActivityTipItem e)
        {
            if (fund1TipIcon != null)
            {
                fund1TipIcon.gameObject.SetActive(e.IsActive);
            }
        }, false);
        GameActivityTipsManager.RegActivityTipItem(3071, delegate (int s, ActivityTipItem e)
        {
            if (fund2TipIcon != null)
            {
                fund2TipIcon.gameObject.SetActive(e.IsActive);
            }
        }, false);
        GameActivityTipsManager.RegActivityTipItem(3072, delegate (int s, ActivityTipItem e)
        {
            if (fund3TipIcon != null)
            {
                fund3TipIcon.gameObject.SetActive(e.IsActive);
            }
        }, false);
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Order matters: m_PageID must be set before CheckWhichHalf, RefreshBtnStateEnter and the
    /// page-1 checks in the reply handlers read it.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        LaBaStateManager.RequestRewardSpend();
        WelfarePlaySound = false;
        WelfareData view = (WelfareData)context.ViewType.Data;
        m_PageID = view.m_ID;
        coinSpine = UIUtility.AddCoinSpine(CoinPoint);
        // Deactivating and reactivating the coin display makes Unity run its OnDisable and
        // OnEnable again on each entry.
        coinSpine.gameObject.SetActive(false);
        coinSpine.gameObject.SetActive(true);

        // Both branches pass the same close callback: it slides innerBg up by 650 over 0.3 s,
        // undoing showBgAct, and closes the window when the tween ends.
        if (m_PageID == 0)
        {
            coinSpine.SetMoneys(false, GameGlobal.GetLang("福利"), delegate ()
           {
               var tweener = innerBg.DOLocalMoveY(650, 0.3f).SetRelative();
               tweener.OnComplete(delegate { UISystem.CloseView(UIType.WelfareView, false); });
           }, string.Empty);
        }
        else
        {
            coinSpine.SetMoneys(false, GameGlobal.GetLang("豪礼"), delegate ()
            {
                var tweener = innerBg.DOLocalMoveY(650, 0.3f).SetRelative();
                tweener.OnComplete(delegate { UISystem.CloseView(UIType.WelfareView, false); });
            }, string.Empty);
        }

        CheckWhichHalf(view.m_ID);
        RefreshBtnStateEnter();
        if (isRefreshFund)
        {
            Fund.RefreshTipAlive();
            isRefreshFund = false;
        }
        // The two replies arrive in BackDiamondMainInfo and BackRechargeMainInfo, which decide
        // whether the consume and recharge buttons appear.
        Singleton<GameNetworkManager>.Instance.CMD_SendDiamondMainInfo();
        Singleton<GameNetworkManager>.Instance.CMD_SendSprDiamondRechargeMainInfo();

        tgl_BigGift.gameObject.SetActive(LaBaStateManager.ShowCrystalLabaBtn);

        // Runs after CheckWhichHalf so the buttons it slides in are the ones just activated.
        if (m_PageID == 0)
        {
            PlayBtn(m_arrWealfares);
        }
        else {
            PlayBtn(m_arrEspecials);
        }
    }

    /// <summary>
    /// Returning to this window re-requests the list for the consume or recharge tab if either is
    /// selected, so the Back handler redraws it with fresh data.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        if (tgl_consume.isOn)
        {
            Singleton<GameNetworkManager>.Instance.CMD_SendSprDiamondList();
        }
        if (tgl_recharge.isOn)
        {
            Singleton<GameNetworkManager>.Instance.CMD_SendSprDiamondRecharge();
        }
    }
    /// <summary>
    /// innerBg is placed at y = 650 and then moved by -640 over 0.6 s with an OutBack ease, so it
    /// settles at y = 10; the close callback later moves it back up by 650.
    /// </summary>
    private void showBgAct()
    {
        longtou.Play("ui_longtou");
        longwei.Play("ui_longwei");
        innerBg.gameObject.transform.localPosition = new Vector3(-3, 650, 0);

        // A normalised position of 1 scrolls the button list back to its top.
        Btn_Scroll.verticalNormalizedPosition = 1f;
        innerBg.DOLocalMoveY(-640, 0.6f).SetEase(Ease.OutBack).SetRelative().OnComplete(delegate { });
    }

    /// <summary>
    /// Maps a mode to its toggle and switches it on; an unknown mode falls back to the month card.
    /// A toggle that is already on raises no event.
    /// </summary>
    private void SetBtn(WelfareMode mode)
    {
        switch (mode)
        {
            case WelfareMode.MonthCard:
                tgl_monthCard.isOn = true;
                break;
            case WelfareMode.DoubleExp:
                tgl_DoubleExp.isOn = true;
                break;
            case WelfareMode.OnlineAward:
                tgl_OnlineAward.isOn = true;
                break;
            case WelfareMode.SignInEach:
                tgl_SignInEachDay.isOn = true;
                break;
            case WelfareMode.OnWeekAward:
                tgl_OnWeekAward.isOn = true;
                break;
            case WelfareMode.LeveUpAward:
                tgl_LeveUpAward.isOn = true;
                break;
            case WelfareMode.OtherAward:
                tgl_OtherAward.isOn = true;
                break;
            case WelfareMode.fund1:
                tgl_fund1.isOn = true;
                break;
            case WelfareMode.fund2:
                tgl_fund2.isOn = true;
                break;
            case WelfareMode.fund3:
                tgl_fund3.isOn = true;
                break;
            case WelfareMode.DiscountPack:
                tgl_DiscountPack.isOn = true;
                break;
            case WelfareMode.consume:
                tgl_consume.isOn = true;
                break;
            case WelfareMode.recharge:
                tgl_recharge.isOn = true;
                break;
            case WelfareMode.BigGift:
                tgl_BigGift.isOn = true;
                break;
            case WelfareMode.AllActive:
                tgl_AllActive.isOn = true;
                break;
            default:
                tgl_monthCard.isOn = true;
                break;
        }
    }
    /// <summary>
    /// Builds one sequence that waits 0.1 s before each button and then starts a 0.2 s move of that
    /// button's first child to local x = 1; with seven entries the last move starts at 0.7 s.
    /// </summary>
    private void PlayBtn(int[] arr)
    {
        int i = 0;
        Sequence movSq = DOTween.Sequence();
        foreach (var item in arr)
        {
            Transform t = btns_Welfare.GetChild(item).GetChild(0).transform;
            i = i + 1;
            movSq.AppendInterval(0.1f);
            // t is declared inside the loop, so each callback keeps its own button transform.
            movSq.AppendCallback(() =>
            {
                t.DOLocalMoveX(1, 0.2f);
            });
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        resetAnim();
    }

    /// <summary>
    /// Moves each registered BtnNode to x = -300 while keeping its y and z.
    /// </summary>
    private void resetAnim()
    {
        for (int i = 0; i < tglBtnNodes.Count; i++)
        {
            tglBtnNodes[i].localPosition = new Vector3(-300, tglBtnNodes[i].localPosition.y, tglBtnNodes[i].localPosition.z);
        }
    }

    /// <summary>
    /// Handler for ClearSomeonePage; the bool argument is not read. On page 0 it re-evaluates the
    /// level-up and online buttons, then on every page selects the sign-in tab.
    /// </summary>
    void RefreshBtnState(bool juage)
    {
        if (m_PageID == 0)
        {
            tgl_LeveUpAward.gameObject.SetActive(!levelUp.IsHide());

            tgl_OnlineAward.gameObject.SetActive(!onOnlieAward.IsHide());
        }
        
        SetBtn(WelfareMode.SignInEach);
    }

    void ShowOpenAllActivity()
    {
        tgl_AllActive.gameObject.SetActive(MainUI_TopIconBox.Instance.isShowAllActiveView);
    }

    /// <summary>
    /// Same visibility check as RefreshBtnState, but without changing the selected tab.
    /// </summary>
    void RefreshBtnStateEnter()
    {
        if (m_PageID == 0)
        {
            tgl_LeveUpAward.gameObject.SetActive(!levelUp.IsHide());
            tgl_OnlineAward.gameObject.SetActive(!onOnlieAward.IsHide());
        }
    }

    /// <summary>
    /// Month card data is drawn only while curTab is 1, so a reply that arrives after the user
    /// switched tabs is dropped; the other Back handlers follow the same rule with their own code.
    /// </summary>
    void BackMonthCard(YueKaData yuekaData)
    {
        if (curTab != 1)
        {
            return;
        }
        monthCard.SetPageInfo(yuekaData);
        monthCard.ShowPage();
        WelfarePlaySound = true;
    }

    /// <summary>
    /// Opening the tab hides its red dot and clears tip 3010 in the tips manager; the data request
    /// goes out only when the tab was not already open.
    /// </summary>
    void SendMonthCard(bool isOn)
    {
        if (isOn)
        {
            if (monthCardTipIcon.gameObject.activeSelf)
            {
                monthCardTipIcon.gameObject.SetActive(false);

                GameActivityTipsManager.ActivityTipItemDict[3010].IsActive = false;
                GameActivityTipsManager.OnChangeItemCountValue(3010, 0);
            }
            if (curTab != 1)
            {
                GlobalMethod.PlayUISound("qieye", "ui");
                Ask(monthCard);
                curTab = 1;
            }
        }
    }

    void BackSignEachDay(DailySignData SignInData)
    {
        if (curTab != 4)
        {
            return;
        }
        signEachDay.SetPageInfo(SignInData);
        signEachDay.ShowPage();
    }

    /// <summary>
    /// Uses Ask, so the page is drawn by BackSignEachDay when the sign-in data arrives.
    /// </summary>
    void SendSignEach(bool isOn)
    {
        if (isOn && curTab != 4)
        {
            GlobalMethod.PlayUISound("browse", "ui");
            Ask(signEachDay);
            curTab = 4;
        }
    }
    /// <summary>
    /// Drawn only while the level-up tab (6) is open; the level from the event drives the award
    /// animation on the page.
    /// </summary>
    void BackLevelUp(int level)
    {
        if (curTab != 6)
        {
            return;
        }
        levelUp.ShowPage();
        levelUp.getPage().AwardAnim(level);
    }

    /// <summary>
    /// Level up uses Show, so its page is drawn at once without waiting for data.
    /// </summary>
    void ShowLevelUp(bool isOn)
    {
        if (isOn)
        {

            if (LeveUpAwardTipIcon.gameObject.activeSelf)
            {
                LeveUpAwardTipIcon.gameObject.SetActive(false);
                GameActivityTipsManager.ActivityTipItemDict[3030].IsActive = false;
            }
            if (curTab != 6)
            {
                GlobalMethod.PlayUISound("fanzhuan", "ui");
                levelUp.isPlay = true;
                Show(levelUp);
                curTab = 6;
            }
        }
    }

    /// <summary>
    /// Each fund handler clears its own tip id, sets FundIndex and opens its own FundView; the
    /// three differ only in id (3070 to 3072), index and tab code (10 to 12).
    /// </summary>
    void ShowFund1(bool isOn)
    {
        if (isOn)
        {
            if (fund1TipIcon.gameObject.activeSelf)
            {
                fund1TipIcon.gameObject.SetActive(false);
                GameActivityTipsManager.ActivityTipItemDict[3070].IsActive = false;
                GameActivityTipsManager.OnChangeItemCountValue(3070, 0);
            }
            if (curTab != 10)
            {
                GlobalMethod.PlayUISound("fanzhuan", "ui");
                fund1View.isPlay = true;
                FundIndex = 1;
                Show(fund1View);
                curTab = 10;
            }
        }
    }
    void ShowFund2(bool isOn)
    {
        if (isOn)
        {
            if (fund2TipIcon.gameObject.activeSelf)
            {
                fund2TipIcon.gameObject.SetActive(false);
                GameActivityTipsManager.ActivityTipItemDict[3071].IsActive = false;
                GameActivityTipsManager.OnChangeItemCountValue(3071, 0);
            }
            if (curTab != 11)
            {
                GlobalMethod.PlayUISound("fanzhuan", "ui");
                fund2View.isPlay = true;
                FundIndex = 2;
                Show(fund2View);
                curTab = 11;
            }
        }
    }
    void ShowFund3(bool isOn)
    {
        if (isOn)
        {
            if (fund3TipIcon.gameObject.activeSelf)
            {
                fund3TipIcon.gameObject.SetActive(false);
                GameActivityTipsManager.ActivityTipItemDict[3072].IsActive = false;
                GameActivityTipsManager.OnChangeItemCountValue(3072, 0);
            }
            if (curTab != 12)
            {
                GlobalMethod.PlayUISound("fanzhuan", "ui");
                fund3View.isPlay = true;
                FundIndex = 3;
                Show(fund3View);
                curTab = 12;
            }
        }
    }

    /// <summary>
    /// Uses Ask; the list comes back through BackDiamond. Tip 3080 is cleared here, and recharge
    /// below clears 3081 in the same way.
    /// </summary>
    void ShowConsume(bool isOn)
    {
        if (isOn)
        {
            if (consumeTipIcon.gameObject.activeSelf)
            {
                consumeTipIcon.gameObject.SetActive(false);
                GameActivityTipsManager.ActivityTipItemDict[3080].IsActive = false;
            }
            if (curTab != 14)
            {
                GlobalMethod.PlayUISound("fanzhuan", "ui");
                Ask(consumeView);
                curTab = 14;
            }
        }
    }

    void ShowRecharge(bool isOn)
    {
        if (isOn)
        {
            if (rechargeTipIcon.gameObject.activeSelf)
            {
                rechargeTipIcon.gameObject.SetActive(false);
                GameActivityTipsManager.ActivityTipItemDict[3081].IsActive = false;
            }
            if (curTab != 15)
            {
                GlobalMethod.PlayUISound("fanzhuan", "ui");
                Ask(rechargeView);
                curTab = 15;
            }
        }
    }

    /// <summary>
    /// Handler for the MainUI_topIconBox event; it redraws the double-exp page only while that tab
    /// (2) is open.
    /// </summary>
    void BackDoubleExp()
    {
        if (curTab != 2)
        {
            return;
        }
        if (doubleExp != null)
            doubleExp.ShowPage();
    }

    void SendDoubleExp(bool isOn)
    {
        if (isOn)
        {
            if (DoubleExpTipIcon.gameObject.activeSelf)
            {
                DoubleExpTipIcon.gameObject.SetActive(false);

                GameActivityTipsManager.ActivityTipItemDict[3060].IsActive = false;
            }
            if (curTab != 2)
            {
                GlobalMethod.PlayUISound("qieye", "ui");
                
                Ask(doubleExp);
                curTab = 2;
            }
        }
    }

    /// <summary>
    /// Called only for a true toggle value; the red dot and tip 3050 are cleared only when the tab
    /// is first opened.
    /// </summary>
    void ShowOnlineAward()
    {
        if (curTab != 3)
        {
            if (OnlineAwardTipIcon.gameObject.activeSelf)
            {
                OnlineAwardTipIcon.gameObject.SetActive(false);

                GameActivityTipsManager.ActivityTipItemDict[3050].IsActive = false;
            }
            GlobalMethod.PlayUISound("fanzhuan", "ui");
            onOnlieAward.isPlay = true;
            Show(onOnlieAward);
            curTab = 3;
        }
    }

    void ShowRealNameRegister(bool isOn)
    {
        if (isOn)
        {
            if (curTab != 13)
            {
                GlobalMethod.PlayUISound("qieye", "ui");
                Show(realNameRegister);
                curTab = 13;
            }
        }
    }

    /// <summary>
    /// Redraws the online page when RefreshOnlineAward fires, but only while that tab (3) is open.
    /// </summary>
    void RefreshOnlineAward()
    {
        if (curTab != 3)
        {
            return;
        }
        Show(onOnlieAward);
    }

    /// <summary>
    /// Used by both the toggle and the OnWeekAward event: it pushes another view on top without
    /// closing this one, unlike the big-gift and all-active buttons.
    /// </summary>
    void ShowOnWeekAward()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");

        UISystem.Push(new OpenActiveContext(), false);
    }

    void ShowOtherAward(bool isOn)
    {
        if (isOn == false) return;
        if (curTab != 7)
        {
            GlobalMethod.PlayUISound("qieye", "ui");
            Show(otherAward);
            curTab = 7;
        }
    }

    /// <summary>
    /// t[0] must be a bool, otherwise the cast or the index throws. When the button is hidden the
    /// selection moves to the month card so a hidden tab is not left selected.
    /// </summary>
    void ShowRealNameRegister(LogicEventType e, params object[] t)
    {
        bool b = (bool)t[0];
        tgl_RealNameRegister.gameObject.SetActive(b);
        if (!b)
        {
            tgl_monthCard.isOn = true;
        }
    }
    void ShowDiscountPack(bool isOn)
    {
        if (isOn && curTab != 16)
        {
            GlobalMethod.PlayUISound("fanzhuan", "ui");
            Show(discountPack);
            curTab = 16;
        }
    }

    /// <summary>
    /// On page 1 the discount button is shown only while the discount sub-view does not report
    /// itself hidden.
    /// </summary>
    void ShowWelfarePackgeData(LogicEventType e, params object[] t)
    {
        if (m_PageID == 1)
        {
            tgl_DiscountPack.gameObject.SetActive(!discountPack.IsHide());
        }
    }

    /// <summary>
    /// A level change can change fund eligibility, so the fund tips are refreshed and then
    /// reinitialised.
    /// </summary>
    void RoleLevelChange(int level)
    {
        Fund.RefreshTipAlive();
        Fund.InitTipAlive();
    }

    /// <summary>
    /// Consume list reply: drawn only while tab 14 is open.
    /// </summary>
    void BackDiamond(DiamondConsumeListResData diamondConsume)
    {
        if (curTab != 14)
        {
            return;
        }
        consumeView.SetPageInfo(diamondConsume);
        consumeView.ShowPage();
    }

    /// <summary>
    /// Recharge list reply: drawn only while tab 15 is open.
    /// </summary>
    void BackDiamondRecharge(DailyRechargeListResData diamondConsume)
    {
        if (curTab != 15)
        {
            return;
        }
        rechargeView.SetPageInfo(diamondConsume);
        rechargeView.ShowPage();
    }

    /// <summary>
    /// Loads the sub-view into the right panel and draws it at once.
    /// </summary>
    void Show(Welfare function)
    {
        PlaySound();
        function.LoadPage();
        function.ShowPage();
    }

    /// <summary>
    /// Loads the sub-view and calls AskPage instead of ShowPage; the page is drawn later by the
    /// matching Back handler.
    /// </summary>
    void Ask(Welfare function)
    {
        PlaySound();
        function.LoadPage();
        function.AskPage();
    }

    void PlaySound(string name = "ui_4")
    {
    }

    /// <summary>
    /// Static and reads GameGlobal.Data.roleData.RoleID, so it has to run after role data exists;
    /// it resets the first-landing flags of the two other views before querying.
    /// </summary>
    public static void InitLandingTips()
    {
        WelfareView_CostAward.firstLanding = true;
        WelfareView_Leijichongzhi.firstLanding = true;
        #region 游戏活动Tip
        GameNetworkManager.QueryPayActiveInfo(GameGlobal.Data.roleData.RoleID, 38, 0);
        GameNetworkManager.QueryPayActiveInfo(GameGlobal.Data.roleData.RoleID, 44, 0);
        #endregion
    }

}
