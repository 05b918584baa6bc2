/*
 * Drives the main screen's top icon strip. Awake finds every button and marker under Box, Box2 and
 * AncientBattleBox, wires a press sound on onDown and an action on onClick, and subscribes to
 * logic and Mono events that later show or hide those objects. Init then refreshes the red-dot
 * tips, the PK button, the first-pet eggs and the timed COK and LuckPack buttons, so Awake must
 * run first. The PK part keeps a per-second countdown on btnPK and shares state with
 * PKTriggerManager's static fields. Many widgets are static fields, so static methods such as
 * SetPkBtnCDNum and JuageCaiFuBossAlive act on whichever instance last ran Awake.
 */
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MainUI_TopIconBox : MonoBehaviour {
    /// <summary>
    /// Set in Awake; the static countdown callback in SetPkBtnCDNum reaches TryHidePkBtn through
    /// it.
    /// </summary>
    public static MainUI_TopIconBox Instance;
    /// <summary>
    /// Seconds ShowPKBeginFly waits before goPkItem appears; frameN below is how many frames
    /// ShowStepByStep takes to grow it to full size.
    /// </summary>
    public float InterVal = 0.4f;
    public int   frameN    = 7;
    public float flyTime  = 0.5f;
    Button                                    TradeBank;
    /// <summary>
    /// Passed to GlobalMethod.SetTradeBankMode on every TradeBank click, before the trade view is
    /// pushed.
    /// </summary>
    string                                    TradeBankPath = "0_1_0_0";
    Button                                    ActivitySchedule;
    Button                                    Recharge;
    Button                                    SeventTargetBtn;
    Button                                    HaoLi;
    GameObject                                sevendayobj;
    GameObject                                openAllActivityObj;
    GameObject                                openActivityObj;
    Button                                    ShouChong;
    Image                                     img_Shouchong;
    Button                        Welfare;
    Transform                     ActivityTipIcon;
    Transform                     WelfareTipIcon;
    Transform                     HaoLiTipIcon;
    Transform                     welfareRoot;
    GameObject                    SeventTipIcon;
    Transform                     richanghuodongRedTip;
    public GameObject             ActiveTipIcon;
    GameObject                    AllActiveTipIcon;
    GameObject                    ShopRechargeTipIcon;
    GameObject                    ShouChongTipIcon;
    GameObject                    rootBox;
    GameObject                    rootBox2;
    AncientBattleBox              ancientBox;
    public MainUI_TopIcon_WelfareBtns welfares;
    /// <summary>
    /// Last value handed to ReFreshDoubleExpData; may be null.
    /// </summary>
    public static TeldeRia.Common.Data.DoubleExpData dexpData;
    /// <summary>
    /// These static references are assigned only in Awake, so static members that use them throw
    /// NullReferenceException if called before any instance has woken.
    /// </summary>
    static GameObject             doubleWord;
    static Button                 btn_caifu;
    static Button                 WorldBossMini;
    static Button                 btn_exp;
    static Button                 btn_gold;
    static Button                 teamAnswer;
    static Button                 btn_CashShare;
    static Button                 btn_cok;
    static Button                 btn_LuckPack;
    static Text                   txt_time;
    static Text                   txt_LuckTime;
    static Transform              trans_CashShareEffect;

    static Spine.Unity.SkeletonGraphic baoxiang;
    static Spine.Unity.SkeletonGraphic baoxiang2;
    static Spine.AnimationState.TrackEntryDelegate nDelegate;

    private DailyFuBenData        data = new DailyFuBenData();
    private int minuteTime;
    private int secondTime;
    /// <summary>
    /// Mirrors the OpenOrClose flag of the most recent SetFubenUIMode call.
    /// </summary>
    public  bool isFubenOpen = false;
    /// <summary>
    /// Set by ShowOpenAllActivity from the event's first argument: true only when it is 1.
    /// </summary>
    public  bool isShowAllActiveView;

    static Button                 btnPK;
    static GameObject             goPKSwordEffect;
    static GameObject             goPkItem;
    static Text                   txtPKDesc;
    public static Image 			 imgPKState;
    private static FubenSystemUIView fubenSystemUiView;
    public  Transform body;
    private int allTimeInFuben = 1800;


    /// <summary>
    /// Read by TryShowCashShare; the CashShare button is turned on only while this is true.
    /// </summary>
    public static bool ShowCashShare = false;
    static bool ShowEffect = false;
    /// <summary>
    /// The setter applies the value to trans_CashShareEffect at once, so it needs Awake to have
    /// found that transform; the getter only returns the cached flag.
    /// </summary>
    public static bool ShowCashShareEffect {
        set {
            ShowEffect = value;
            trans_CashShareEffect.gameObject.SetActive(ShowEffect);
        }
        get {
            return ShowEffect;
        }
    }

    GameObject t_huodongBoneGameObject;
    GameObject t_jiaoyihangBoneGameObject;
    GameObject t_fuliBoneGameObject;
    GameObject t_shangchengBoneGameObject;
    GameObject t_ShouChongBoneGameObject;
    GameObject t_HaoLiBoneGameObject;

    /// <summary>
    /// Filled once in Awake in the order ActivitySchedule, TradeBank, ShopRecharge, WelfareRoot,
    /// HaoLi. The name list gets an entry only for objects carrying a BoneFollowerGraphic, so it
    /// can be shorter than the object list, and UpadteBoxSkeletonBone hands names out by counting
    /// followers, not indexes.
    /// </summary>
    List<GameObject> BoxBoneGameObjects = new List<GameObject>();
    List<string> BoxBoneFollowerGraphic = new List<string>();
    Spine.Unity.SkeletonGraphic topSpine;


    #region Init


    /// <summary>
    /// Order matters here: each Find must come before the first use of its field. For example
    /// TryShowPKButton needs the PK objects, SetRechargeText needs img_Shouchong, and InitWelfares
    /// needs Welfare and rootBox2.
    /// </summary>
    void Awake()
    {
        Instance = this;
        body = transform.Find("Box/WelfareRoot/WelfareBtns/Body");
        btn_caifu = transform.Find("Box2/WealthBoss").GetComponent<Button>();
        WorldBossMini = transform.Find("Box2/WorldBossMini").GetComponent<Button>();
        // WorldBossMini opens its context on the press itself; it has no onClick listener, unlike
        // the other buttons, which only play a sound on press.
        EventTriggerListener.Get(WorldBossMini.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
            UISystem.Push(new WorldBossMiniContext());
        };
        btn_exp = transform.Find("Box2/ExpBoss").GetComponent<Button>();
        btn_gold = transform.Find("Box2/GoldBoss").GetComponent<Button>();
        doubleWord = transform.Find("Box/WelfareRoot/Welfare/double").gameObject;
        LanguagesManager.Instance.OnLoadSprite(doubleWord.GetComponent<Image>(), "common", "double", true, false);

        txtPKDesc = transform.Find("Box2/ImagePK/btnPK/Text").GetComponent<Text>();
        btnPK = transform.Find("Box2/ImagePK/btnPK").GetComponent<Button>();
        goPkItem = transform.Find("Box2/ImagePK").gameObject;
        goPKSwordEffect = transform.Find("Box2/ImagePK/btnPK/EffectObj").gameObject;

        // The egg transforms are declared near the end of the class; RefreshFirstPetBtn and
        // OnGainFirstPet switch them on and off.
        petEggParent = transform.Find("Box2/FirstPetParent");
        petEgg0 = petEggParent.Find("FirstPet0");
        petEgg1 = petEggParent.Find("FirstPet1");

        btn_cok = transform.Find("Box2/COK").GetComponent<Button>();
        txt_time = transform.Find("Box2/COK/Timer").GetComponent<Text>();
        btn_LuckPack = transform.Find("Box2/LuckPack").GetComponent<Button>();
        txt_LuckTime = transform.Find("Box2/LuckPack/Timer").GetComponent<Text>();
        // onDown is assigned, not added, so each object holds one press handler; the panel itself
        // opens from onClick.
        EventTriggerListener.Get(btn_cok.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        btn_cok.onClick.AddListener(() =>
        {
            UISystem.Push(new CokContext(0));
        });

        EventTriggerListener.Get(btn_LuckPack.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        btn_LuckPack.onClick.AddListener(() =>
        {
            UISystem.Push(new LuckPackContext(-1));
        });

        // Re-evaluates the WorldBossMini button whenever the task list refreshes.
        LogicEvnetSystem.AddSubScribe(LogicEventType.EVE_TaskListRefresh, RefreshTopIcon);

        imgPKState = transform.Find("Box2/ImagePK/btnPK/ImageIcon").GetComponent<Image>();
        fubenSystemUiView = transform.Find("Box2/FubenSystemUIView").GetComponent<FubenSystemUIView>();


        // Each subscription pairs an event name with a group string; a publisher must use the same
        // pair for the handler to run.
        MonoEventManager.Subscribe<TeldeRia.Common.Data.DoubleExpData>(gameObject, "DoubleExpData", "WelfareView", ReFreshDoubleExpData);

        MonoEventManager.Subscribe<int, int>(gameObject, "GetTeamName", "CaiFuBoss", DelCaiFuBoss);

        MonoEventManager.Subscribe(this.gameObject, "FirstRecharge", "ChongZhiText", SetRechargeText);
        MonoEventManager.Subscribe<bool>(this.gameObject, "setBox", "topiconbox", setBox);

        MonoEventManager.Subscribe<TeldeRia.Common.Data.PKResultState>(this.gameObject, LogicEventName.EVE_PK_STATE_CHANGE, LogicEventName.GROUP_UI, UpdatePKState);
        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_PK_BEGIN, LogicEventName.GROUP_UI, BeginPK);
        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_PK_END, LogicEventName.GROUP_UI, EndPK);
        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_DEL_PK, LogicEventName.GROUP_UI, delayedPK);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GainFirstPet, OnGainFirstPet);

        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_SystemOpen, LogicEventName.GROUP_UI, OpenSystem);

        // Box holds the bone-following buttons and Box2 the second row; HideBattleInfo and
        // ShowAncientBattle swap both against AncientBattleBox.
        rootBox = transform.Find("Box").gameObject;
        rootBox2 = transform.Find("Box2").gameObject;
        // The Spine graphic on Box, replayed by UpadteBoxSkeletonBone after followers are given
        // new bones.
        topSpine = transform.Find("Box").GetComponent<Spine.Unity.SkeletonGraphic>();

        t_huodongBoneGameObject = rootBox.transform.Find("ActivitySchedule").gameObject;
        BoxBoneGameObjects.Add(t_huodongBoneGameObject);
        t_jiaoyihangBoneGameObject = rootBox.transform.Find("TradeBank").gameObject;
        BoxBoneGameObjects.Add(t_jiaoyihangBoneGameObject);
        t_shangchengBoneGameObject = rootBox.transform.Find("ShopRecharge").gameObject;
        BoxBoneGameObjects.Add(t_shangchengBoneGameObject);
        t_fuliBoneGameObject = rootBox.transform.Find("WelfareRoot").gameObject;
        BoxBoneGameObjects.Add(t_fuliBoneGameObject);
        t_HaoLiBoneGameObject = rootBox.transform.Find("HaoLi").gameObject;
        BoxBoneGameObjects.Add(t_HaoLiBoneGameObject);

        // Captures each follower's starting bone name; these become the pool that
        // UpadteBoxSkeletonBone deals out again.
        for (int i = 0; i < BoxBoneGameObjects.Count; i++)
        {
            if (null != BoxBoneGameObjects[i].GetComponent<Spine.Unity.BoneFollowerGraphic>())
            {
                BoxBoneFollowerGraphic.Add(BoxBoneGameObjects[i].GetComponent<Spine.Unity.BoneFollowerGraphic>().boneName);
            }
        }
        ancientBox = transform.Find("AncientBattleBox").GetComponent<AncientBattleBox>();
        ///// Box
        ////交易行
        TradeBank         = transform.Find("Box/TradeBank/TradeBank").GetComponent<Button>();
		EventTriggerListener.Get(TradeBank.gameObject).onDown = delegate(GameObject o)
		{
			GlobalMethod.PlayUISound("ui_1", "ui");
		};
        TradeBank.onClick.AddListener(delegate()
        {
            // Sets the trade bank mode with TradeBankPath before the view is pushed, so the view
            // opens in that mode.
            GlobalMethod.SetTradeBankMode(false, 0, TradeBankPath);
            UISystem.Push(new JiaoYiSuoContext(false));
        });
        Recharge          = transform.Find("Box/ShopRecharge/ShopRecharge").GetComponent<Button>();
		EventTriggerListener.Get(Recharge.gameObject).onDown = delegate(GameObject o)
		{
			GlobalMethod.PlayUISound("shangchengjiemian", "ui");
		};
        Recharge.onClick.AddListener(delegate()
        {
            // Clears the shop tip both on screen and in tip 21001, so the red dot goes away on
            // click without waiting for a later refresh.
            ShopRechargeTipIcon.SetActive(false);
            GameActivityTipsManager.ActivityTipItemDict[21001].IsActive = false;
            UISystem.Push(new ShopRechargeContext(ShopTabType.diamond));
        });


        // HaoLi has no onDown handler, so its sound plays inside the click handler instead.
        HaoLi = rootBox.transform.Find("HaoLi/HaoLi").GetComponent<Button>();
        HaoLi.onClick.AddListener(delegate ()
        {
            HaoLiTipIcon.gameObject.SetActive(false);
            // Zeroes tip item 3888, the same item whose callback in RefreshRed drives
            // HaoLiTipIcon.
            GameActivityTipsManager.OnChangeItemCountValue(3888, 0);
            GlobalMethod.PlayUISound("ui_1", "ui");
            UISystem.Push(new WelfareContext(new WelfareData(WelfareMode.SignInEach, 1)));
            Singleton<GameNetworkManager>.Instance.SprWelfarePackgeList();
        });

        bool       IsWelfareOpen = false;
        SeventTargetBtn = transform.Find("Box/WelfareRoot/WelfareBtns/Body/SevenTarget").GetComponent<Button>();
        EventTriggerListener.Get(SeventTargetBtn.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        // welfares is assigned by InitWelfares near the end of Awake, hence the null check; the
        // seven-day data request is sent either way.
        SeventTargetBtn.onClick.AddListener(delegate()
        {
            if (welfares != null)
            {
                welfares.Open();
            }
            GameNetworkManager.GetSevenData();
        });
        sevendayobj = transform.Find("Box/WelfareRoot/WelfareBtns/Body/SevenTarget").gameObject;

        // Shown and hidden by the tip 20001 callback registered in RefreshRed.
        SeventTipIcon = sevendayobj.transform.Find("ActivityTipIcon").gameObject;

        richanghuodongRedTip                                             = transform.Find("Box/WelfareRoot/Welfare/ActivityTipIcon");
        ActiveTipIcon                                                    = transform.Find("Box2/btnactive/ActivityTipIcon").gameObject;
        AllActiveTipIcon                                                 = transform.Find("Box/WelfareRoot/WelfareBtns/Body/btnallactive/ActivityTipIcon").gameObject;




        HaoLiTipIcon     = transform.Find("Box/HaoLi/HaoLi/ActivityTipIcon");
        ShopRechargeTipIcon = transform.Find("Box/ShopRecharge/ShopRecharge/ActivityTipIcon").gameObject;
        ShouChongTipIcon = transform.Find("Box2/ShouChong/ActivityTipIcon").gameObject;

        GameObject openAllActivity = transform.Find("Box/WelfareRoot/WelfareBtns/Body/btnallactive").gameObject;
        openAllActivityObj = openAllActivity;
        GameObject openActivity = transform.Find("Box2/btnactive").gameObject;
        openActivityObj = openActivity;
        // Clears tip 20003 before opening, the item that drives ActiveTipIcon.
        openActivityObj.GetComponent<Button>().onClick.AddListener(delegate()
        {
            ActiveTipIcon.SetActive(false);
            GameActivityTipsManager.ActivityTipItemDict[20003].IsActive = false;
            GlobalMethod.PlayUISound("ui_1", "ui");
            UISystem.Push(new OpenActiveContext());
        });

        // ShowSevenBtn shows the SevenTarget entry only for state 1; the two logic events below
        // carry their flag in args[0].
        MonoEventManager.Subscribe<int>(gameObject, "ShowSevenBtn", "mainui", ShowSevenBtn);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_ShowAllActivity, ShowOpenAllActivity);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_ShowActivity, ShowOpenActivity);

        ActivitySchedule = transform.Find("Box/ActivitySchedule/ActivitySchedule").GetComponent<Button>();
        ActivityTipIcon = transform.Find("Box/ActivitySchedule/ActivitySchedule/ActivityTipIcon");
        ActivitySchedule.onClick.AddListener(() => {
            UISystem.Push(new ActivityScheduleContext(-1));
        });
		EventTriggerListener.Get(ActivitySchedule.gameObject).onDown = delegate(GameObject o)
		{
			GlobalMethod.PlayUISound("huodongricheng", "ui");
		};
        ShouChong = transform.Find("Box2/ShouChong").GetComponent<Button>();
        img_Shouchong = transform.Find("Box2/ShouChong/Image").GetComponent<Image>();
        // The rotating effect is loaded only outside low-memory mode; the load callback parents it
        // under ShouChong at local origin with unit scale.
        if (!GameGlobal.ISLowMemory)
        {
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/ui_anniu_xuanzhuan.unity3d", (NKAssetBundleLoadRequest obj) =>
            {
                GameObject go = obj.m_loadObj as GameObject;
                go.transform.SetParent(ShouChong.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.gameObject.SetActive(true);
            }, false);
        }
        // Picks the ShouChong label sprite for the current recharge state; needs img_Shouchong
        // found just above.
        SetRechargeText();
		EventTriggerListener.Get(ShouChong.gameObject).onDown = delegate(GameObject o)
		{
			GlobalMethod.PlayUISound("ui_1", "ui");
		};
        ShouChong.onClick.AddListener(delegate ()
        {
            // Tip 21004 is cleared only when its icon is showing.
            if (ShouChongTipIcon.activeSelf)
            {
                ShouChongTipIcon.gameObject.SetActive(false);
                GameActivityTipsManager.ActivityTipItemDict[21004].IsActive = false;
            }
            // Threshold read from config on every click; float.Parse throws FormatException if the
            // parameter is not numeric.
            float limitNum = float.Parse(TeldeRia.Common.Manager.DataTableManager.Get<ConfigSystemParams>().GetValueByName("FirstRechargeChangeAccumulative"));
            // From NONE the state moves to NoRecharge and a query is sent; the rest of this
            // handler runs straight away with NoRecharge, not with the query's answer.
            if (GlobalMethod.ShouchongType == FirstRechargeType.NONE)
            {
                GlobalMethod.ShouchongType = FirstRechargeType.NoRecharge;
                GameNetworkManager.QueryPayActiveInfo(GameGlobal.Data.RoleID, 1);// activity 1: first recharge
            }
            // With CZTaskID 1: below the threshold the first-recharge view opens (RechargeYiLingqv
            // is shown as NoRecharge), at or above it the daily view opens. Example: threshold
            // 100, nRechargeMoney 30 and RechargeYiLingqv gives ShouChongFirstContent(NoRecharge),
            // while nRechargeMoney 150 gives ShouChongDailyContent.
            if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.CZTaskID == 1)
            {

                if (GlobalMethod.nRechargeMoney < limitNum)
                {

                    switch (GlobalMethod.ShouchongType)
                    {
                        case FirstRechargeType.NoRecharge:
                        case FirstRechargeType.RechargeNoLingqv:
                            UISystem.Push(new ShouChongFirstContent(GlobalMethod.ShouchongType));
                            break;
                        case FirstRechargeType.RechargeYiLingqv:
                            UISystem.Push(new ShouChongFirstContent(FirstRechargeType.NoRecharge));
                            break;
                    }
                }
                else
                {
                    UISystem.Push(new ShouChongDailyContent());
                }
            }

            else
            {
                // Otherwise only NoRecharge and RechargeNoLingqv open a view; for RechargeYiLingqv
                // the click clears the tip and opens nothing.
                switch (GlobalMethod.ShouchongType)
                {
                    case FirstRechargeType.NoRecharge:
                    case FirstRechargeType.RechargeNoLingqv:
                        UISystem.Push(new ShouChongFirstContent(GlobalMethod.ShouchongType));
                        break;
                }
            }
        });
        //福利
        Welfare                                  = transform.Find("Box/WelfareRoot/Welfare").GetComponent<Button>();
        WelfareTipIcon                           = transform.Find("Box/WelfareRoot/Welfare/ActivityTipIcon");
        EventTriggerListener.Get(Welfare.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        Welfare.onClick.AddListener(delegate ()
        {
            WelfareTipIcon.gameObject.SetActive(false);
            // Zeroes tip item 3000, whose callback drives WelfareTipIcon.
            GameActivityTipsManager.OnChangeItemCountValue(3000, 0);
            GlobalMethod.PlayUISound("ui_1", "ui");
            // Same welfare context as HaoLi, with 0 as the second WelfareData argument where HaoLi
            // passes 1.
            UISystem.Push(new WelfareContext(new WelfareData(WelfareMode.SignInEach, 0)));
            Singleton<GameNetworkManager>.Instance.SprWelfarePackgeList();
        });

        btn_CashShare = rootBox2.transform.Find("CashShare").GetComponent<Button>();
        trans_CashShareEffect = btn_CashShare.transform.Find("effect");
		EventTriggerListener.Get(btn_CashShare.gameObject).onDown = delegate(GameObject o)
		{
			GlobalMethod.PlayUISound("ui_1", "ui");
		};
        btn_CashShare.onClick.AddListener(delegate()
        {
            // A click here only stops automatic path finding; the button itself is shown by
            // TryShowCashShare.
            TaskManager.shared.StopTaskAutoFindRoad();
        });

        // 战斗
        MonoEventManager.Subscribe(this.gameObject, "ShowAncientBattle", "mainui", ShowAncientBattle);
        MonoEventManager.Subscribe(this.gameObject, "HideBattleInfo", "mainui", HideBattleInfo);
        MonoEventManager.Subscribe<bool, int, bool>(this.gameObject, LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, SetFubenUIMode);
        MonoEventManager.Subscribe<bool>(this.gameObject, "setTopIconBoxShow", "mainui", setTopIconBoxShow);
        MonoEventManager.Subscribe(this.gameObject, "ShowCashShareView", "mainui", TryShowCashShare);
        MonoEventManager.Subscribe<bool>(this.gameObject, "ShowBigGiftBtn", "mainui", ShowBigGiftBtn);
        EventTriggerListener.Get(btnPK.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        btnPK.onClick.AddListener(TryShowPKView);

        // Both checks run once at wake-up; Init runs TryShowPKButton again later.
        TryShowPKButton();
        TryShowGetJDCardConfirm();

        // Must follow the Welfare and Box2 lookups above, because it hands those objects to the
        // welfare buttons component.
        InitWelfares();

        // Builds the task ID list that RefreshTopIconByTaskList matches against, so it must run
        // before Init.
        GetWorldBossTaskIdList();

        // Each image gets a localized sprite by atlas and name; the two flags differ only for the
        // double marker and the COK icon.
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/TradeBank/TradeBank/Image").GetComponent<Image>()                , "mainui", "NZ_jiaoyi", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/ActivitySchedule/ActivitySchedule/Image").GetComponent<Image>(), "mainui", "NZ_hd", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/ShopRecharge/ShopRecharge/Image").GetComponent<Image>()        , "mainui", "NZ_sc", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/WelfareRoot/Welfare/Image").GetComponent<Image>()               , "mainui", "NZ_fl", false, false);

        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/WelfareRoot/WelfareBtns/Body/Welfare/BG").GetComponent<Image>()      , "mainui", "NZ_rchd", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/HaoLi/HaoLi/Image").GetComponent<Image>()                            , "mainui", "NZ_hl", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/WelfareRoot/WelfareBtns/Body/SevenTarget/Image").GetComponent<Image>(), "mainui", "NZ_qirihuoyue", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/WelfareRoot/WelfareBtns/Body/btnallactive/BG").GetComponent<Image>(), "mainui", "NZ_kuafuqiri", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box2/btnactive/BG").GetComponent<Image>()                                , "mainui", "NZ_gerenqiri", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/WelfareRoot/WelfareBtns/Body/BigGift/BG").GetComponent<Image>()      , "mainui", "NZ_sjlb", false, false); 
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box/WelfareRoot/WelfareBtns/Body/BtnFund/BG").GetComponent<Image>()      , "mainui", "NZ_zt", false, false);    
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box2/FubenSystemUIView/BackBtn").GetComponent<Image>()                   , "mainui", "NZ_tc", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box2/WealthBoss/Icon").GetComponent<Image>()                             , "mainui", "shen-icon", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box2/ExpBoss/Icon").GetComponent<Image>()                                , "mainui", "mo-icon", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box2/GoldBoss/Icon").GetComponent<Image>()                               , "mainui", "gui-icon", false, false);

        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box2/LuckPack/Icon").GetComponent<Image>(), "LuckPack", "TJHF-ICON", false, false);
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("Box2/COK/DayGiftPack/Icon").GetComponent<Image>(), "CokGiftPack", "icon", false, true);

        LanguagesManager.Instance.OnLoadSprite(goPKSwordEffect.transform.Find("ImageLeft").GetComponent<Image>(), "common", "NZ_PK", false, false);
        LanguagesManager.Instance.OnLoadSprite(goPKSwordEffect.transform.Find("ImageRight").GetComponent<Image>(), "common", "NZ_PK", false, false);
        LanguagesManager.Instance.OnLoadSprite(img_Shouchong, "mainui", "NZ_hsc", false, false);
    }

    void Start()
    {
    }
    /// <summary>
    /// Public refresh entry point: resets the battle layout, then re-evaluates PK, the ShouChong
    /// button, tips, pet eggs, timed buttons and the task-driven icon. It ends by forcing
    /// openActivityObj on; a later EVE_ShowActivity event can hide it again.
    /// </summary>
    public void Init()
    {
        HideBattleInfo();
        TryShowPKButton();
        SystemOpenManager.Instance.TryShowShouChongBtn();
        RefreshRed();
        RefreshFirstPetBtn();
        LaBaStateManager.RequestRewardSpend();
        ShowCOKBtn();
        ShowLuckPackBtn();
        RefreshTopIconByTaskList();
        openActivityObj.gameObject.SetActive(true);
    }


    /// <summary>
    /// Both wrappers just pass their open or closed flag to UpadteBoxSkeletonBone.
    /// </summary>
    public void ColseChongZhiBtn()
    {
        UpadteBoxSkeletonBone(false);

    }

    public void OpenChongzhiBtn()
    {
        UpadteBoxSkeletonBone(true);
    }

    /// <summary>
    /// Deals the captured bone names out again, walking both lists from the end, so visible
    /// followers take the highest-indexed bones and the gaps left by hidden buttons move to the
    /// front. Example: all five objects have followers and TradeBank is hidden: HaoLi gets name 4,
    /// WelfareRoot 3, ShopRecharge 2, ActivitySchedule 1, and name 0 goes unused.
    /// </summary>
    public void UpadteBoxSkeletonBone(bool isopen)
    {
        if (isopen)
        {
            int j = BoxBoneFollowerGraphic.Count - 1;
            for (int i = BoxBoneGameObjects.Count - 1; i >= 0; i--)
            {

                if (BoxBoneGameObjects[i] != null)
                {
                    if (BoxBoneGameObjects[i].activeInHierarchy == true)
                    {
                        Spine.Unity.BoneFollowerGraphic bonefollower = BoxBoneGameObjects[i].GetComponent<Spine.Unity.BoneFollowerGraphic>();
                        if (null != bonefollower)
                        {
                            bonefollower.SetBone(BoxBoneFollowerGraphic[j]);
                            j--;
                        }
                    }
                }
            }

        }
        else
        {
            // Same backward walk, but once j reaches 0 it stays there, so any further active
            // follower also gets the first captured name.
            int j = BoxBoneFollowerGraphic.Count - 1;
            for (int i = BoxBoneGameObjects.Count - 1; i >= 0; i--)
            {
                if (BoxBoneGameObjects[i] != null)
                {
                    if (BoxBoneGameObjects[i].activeInHierarchy == true)
                    {
                        Spine.Unity.BoneFollowerGraphic bonefollower = BoxBoneGameObjects[i].GetComponent<Spine.Unity.BoneFollowerGraphic>();
                        if (null != bonefollower)
                        {
                            if (j > 0)
                            {
                                bonefollower.SetBone(BoxBoneFollowerGraphic[j]);
                                j--;
                            }
                            else
                            {
                                bonefollower.SetBone(BoxBoneFollowerGraphic[0]);
                            }
                        }

                    }


                }
            }
        }
        // The Box skeleton is replayed only when its object is active itself.
        if (topSpine.gameObject.activeSelf)
        {
            topSpine.Play(true, 1);
        }
    }

    /// <summary>
    /// Only hides the PK button and its container.
    /// </summary>
    public void ClearLastState()
    {
        HidePKBtn();
    }

    /// <summary>
    /// System-open events re-run RefreshRed, because the 3001 aggregate reads
    /// SystemOpenManager.IsOpen.
    /// </summary>
    void OpenSystem()
    {
        RefreshRed();
    }
    public void RefreshRed()
    {

        // Tip 3001 is the aggregate of its children: it becomes active when any child of the five
        // listed types is active and its matching system ID is open. Example: an active LaPa child
        // with 212 closed is ignored, while an active SevenDay child with 216 open sets it true.
        // Other child types never count, and when WelfareTipIcon or Children is null the item is
        // left unchanged.
        GameActivityTipsManager.RegActivityTipItem(3001, delegate(int s, ActivityTipItem e)
        {
            if ((WelfareTipIcon!=null)&&(e.Children != null))
            {
                bool eightb = false;
                for (int i = 0; i < e.Children.Count; i++)
                {
                    switch ((ActivityTipTypes)e.Children[i].type)
                    {
                        case ActivityTipTypes.MainFuLiIcon:
                            if (e.Children[i].IsActive && SystemOpenManager.Instance.IsOpen(213))
                            {
                                eightb = true;
                            }
                            break;
                        case ActivityTipTypes.LaPa:
                            if (e.Children[i].IsActive && SystemOpenManager.Instance.IsOpen(212))
                            {
                                eightb = true;
                            }
                            break;
                        case ActivityTipTypes.OpenServerGlobal:
                            if (e.Children[i].IsActive && SystemOpenManager.Instance.IsOpen(215))
                            {
                                eightb = true;
                            }
                            break;
                        case ActivityTipTypes.OpenServerSelf:
                            if (e.Children[i].IsActive && SystemOpenManager.Instance.IsOpen(214))
                            {
                                eightb = true;
                            }
                            break;
                        case ActivityTipTypes.SevenDay:
                            if (e.Children[i].IsActive && SystemOpenManager.Instance.IsOpen(216))
                            {
                                eightb = true;
                            }
                            break;
                    }
                }
                e.IsActive = eightb;
            }

        }, true, true);

        // The remaining registrations each copy the item's IsActive onto one icon, guarded in case
        // that icon was never found.
        GameActivityTipsManager.RegActivityTipItem(3888, delegate (int s, ActivityTipItem e)
        {
            if (HaoLiTipIcon != null)
            {
                HaoLiTipIcon.gameObject.SetActive(e.IsActive);
            }

        }, true, false);
        GameActivityTipsManager.RegActivityTipItem(3000, delegate(int s, ActivityTipItem e)
        {
            if (WelfareTipIcon!=null)
            {
                WelfareTipIcon.gameObject.SetActive(e.IsActive);
            }

        }, true, false);
        GameActivityTipsManager.RegActivityTipItem(20001, delegate(int s, ActivityTipItem e)
        {
            if (SeventTipIcon!=null)
            {
                SeventTipIcon.SetActive(e.IsActive);
            }

        }, true, false);
        GameActivityTipsManager.RegActivityTipItem(20002, delegate(int s, ActivityTipItem e)
        {
            if (AllActiveTipIcon!=null)
            {
                AllActiveTipIcon.SetActive(e.IsActive);
            }

        }, true, false);
        GameActivityTipsManager.RegActivityTipItem(20003, delegate(int s, ActivityTipItem e)
        {
            if (ActiveTipIcon!=null)
            {
                ActiveTipIcon.SetActive(e.IsActive);
            }

        }, true, false);
        GameActivityTipsManager.RegActivityTipItem(21001, delegate(int s, ActivityTipItem e)
        {
            if (ShopRechargeTipIcon!=null)
            {
                ShopRechargeTipIcon.SetActive(e.IsActive);
            }

        }, true, false);
        GameActivityTipsManager.RegActivityTipItem(21004, delegate(int s, ActivityTipItem e)
        {
            if (ShouChongTipIcon!=null)
            {
                ShouChongTipIcon.SetActive(e.IsActive);
            }

        }, true, false);
        // Also applies the role's stored double-exp state, skipped when no role data is loaded
        // yet.
        if (GameGlobal.Data != null && GameGlobal.Data.roleData != null)
        {
            ReFreshDoubleExpData(GameGlobal.Data.roleData.DoubleExpData);
        }

    }


    /// <summary>
    /// Shares the Welfare button, Box2 and WelfareRoot with the welfare buttons component, which
    /// uses them when it opens or closes.
    /// </summary>
    void InitWelfares()
    {
        welfareRoot = transform.Find("Box/WelfareRoot");
        welfares = transform.Find("Box/WelfareRoot/WelfareBtns").GetComponent<MainUI_TopIcon_WelfareBtns>();
        welfares.btn_Welfare = Welfare;
        welfares.box2 = rootBox2;
        welfares.welfareRoot = welfareRoot;
    }

    /// <summary>
    /// Shows the confirm view for the newest card not yet shown; does nothing when there is none.
    /// </summary>
    public void TryShowGetJDCardConfirm()
    {
        JDCardData jdCard = GetNewJingdongCard();
        if (jdCard == null)
        {
            return;
        }

        GetJDCardConfirmView.ShowJDCardConfirm(jdCard);
    }

    /// <summary>
    /// Pops the last card from the role's own list, so the list shrinks; returns null when the list
    /// is null or empty.
    /// </summary>
    JDCardData GetFirstUnUseJDCard()
    {
        var jdCards = GameGlobal.Data.roleData.JDCardList;
        if (jdCards != null && jdCards.Count > 0)
        {
            int iFoundIndex = jdCards.Count - 1;
            var ret = jdCards[iFoundIndex];
            jdCards.RemoveAt(iFoundIndex);
            return ret;
        }

        return null;
    }

    /// <summary>
    /// Walks the card list from the newest entry and returns the first one whose ID is not in
    /// JDCardView's saved list, then saves it so the next call skips it. Example: cards [A, B, C]
    /// with C saved gives B; the next call gives A. Returns null when no role exists or every card
    /// is saved.
    /// </summary>
    JDCardData GetNewJingdongCard()
    {
        JDCardData ret = null;
        if (!GameGlobal.IsRoleExist())
        {
            return null;
        }

        var jdCards = GameGlobal.Data.roleData.JDCardList;
        if (jdCards != null)
        {
            var list = JDCardView.GetOldJDCards();
            for (int i = jdCards.Count - 1; i >= 0; --i)
            {
                var jdCard = jdCards[i];
                if (list.Contains(jdCard.JDCardId))
                {
                    continue;
                }
                else
                {
                    ret = jdCard;
                    break;
                }
            }
        }

        if (ret != null)
        {
            JDCardView.SaveOldCardId(ret);
        }

        return ret;
    }

    #endregion Init
    #region PK

    /// <summary>
    /// While a guide plays nothing happens. A set IsComplete flag is consumed once and hides the
    /// button, and the PK view still opens if PKData is present.
    /// </summary>
    void TryShowPkViewCheckGuide()
    {
        if (GuideManager.IsPlaying2())
        {
            return;
        }

        if (PKTriggerManager.IsComplete)
        {
            PKTriggerManager.IsComplete = false;
            HidePKBtn();
        }

        if (PKTriggerManager.PKData != null)
        {
            UISystem.Push(new PKViewContext(PKTriggerManager.PKData));
        }
    }


    void TryShowPKView()
    {

        TryShowPkViewCheckGuide();
    }

    /// <summary>
    /// The ongoing PK is cached and marked under way whatever its result, but only result 0 shows
    /// the button and sword effect and starts the countdown; imgPKState always shows the opposite
    /// of the button.
    /// </summary>
    void TryShowPKButton()
    {
        bool canShow = false;
        if (null != PKTriggerManager.Instance)
        {
            PKResultData  data = PKTriggerManager.Instance.GetIngPK();
            if (null != data)
            {
                PKTriggerManager.m_IsPkUnderWay = true;
                PKTriggerManager.PKData = data;
                if (data.PKState.PKResult == 0)
                {
                    canShow = true;
                    PKTriggerManager.PKData.myData = PKTriggerManager.GetMyRobotInfo();
                    SetPkBtnCDNum(data.PKState.LeftTime, data.PKState.PKEndTick);
                }
            }
        }
        goPkItem.gameObject.SetActive(canShow);
        btnPK.gameObject.SetActive(canShow);
        goPKSwordEffect.gameObject.SetActive(canShow);
        imgPKState.gameObject.SetActive(!canShow);
        
    }

    /// <summary>
    /// Can only show the CashShare button; nothing here hides it.
    /// </summary>
    void TryShowCashShare()
    {
        if (ShowCashShare)
        {
            btn_CashShare.gameObject.SetActive(true);
            if (GlobalMethod.isShowAnswerUIAtChangemap)
            {
                RedAnswerUITop();
            }
        }
    }

    /// <summary>
    /// Every toggle of a child of body is followed by SetLittleViewPos, because its offset depends
    /// on how many children are visible.
    /// </summary>
    void ShowSevenBtn(int state)
    {
        if (sevendayobj != null)
        {
            sevendayobj.SetActive(state == 1); 
        }
        SetLittleViewPos();
    }
    /// <summary>
    /// args[0] is unboxed as int, so any other boxed type throws InvalidCastException.
    /// </summary>
    void ShowOpenAllActivity(LogicEventType e, object[] t)
    {
        if (openAllActivityObj != null)
            openAllActivityObj.SetActive((int)t[0] == 1);
        if ((int)t[0] == 1)
        {
            isShowAllActiveView = true;
        }
        else
        {
            isShowAllActiveView = false;
        }

        SetLittleViewPos();
    }
    void ShowOpenActivity(LogicEventType e, object[] t)
    {
        if (openActivityObj != null)
            openActivityObj.SetActive((int)t[0] == 1);

        SetLittleViewPos();
    }

    void ShowBigGiftBtn(bool state)
    {
        if (welfares != null)
            welfares.ShowBigGiftButton(state);
        SetLittleViewPos();
    }

    /// <summary>
    /// Counts the visible children of body. Example: three visible gives anchoredPosition (30,
    /// -80); two or fewer gives (30, -40).
    /// </summary>
    void SetLittleViewPos()
    {
        int activeNumber = 0;
        for (int i = 0; i < body.childCount; i++)
        {
            if (body.GetChild(i).gameObject.activeSelf)
            {
                activeNumber++;
            }
        }
        if (activeNumber > 2)
        {
            body.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, -80);
        }
        else
        {
            body.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, -40);
        }
    }


    void RedAnswerUITop()
    {
    }

    /// <summary>
    /// Grows goPkItem from 0 to 64 by 64 in frameCount equal steps, one per frame. Example:
    /// frameCount 7 adds about 9.14 per frame, and on the seventh frame i reaches 0, the action
    /// runs and the last step is applied. After that the callback keeps firing but returns early.
    /// Assigning CallBackPerFrame replaces any earlier callback on that helper.
    /// </summary>
    void ShowStepByStep(int frameCount = 15, Action action = null)
    {
        int i = frameCount;
        Vector2 deltaVec = new Vector2(64f / frameCount, 64f / frameCount);
        RectTransform trans = goPkItem.transform.GetComponent<RectTransform>();
        trans.sizeDelta = new Vector2(0, 0);
        CountDownHelper.Get(goPkItem.gameObject).CallBackPerFrame = delegate ()
        {
            i--;
            if (i == 0 && action != null)
            {
                action();
            }
            if (i < 0)
            {
                return;
            }
            Vector2 oldSize = trans.sizeDelta;
            trans.sizeDelta += deltaVec;
        };
    }
    /// <summary>
    /// Builds fixed sample PK data, the player's side taken from the current role, and stores it in
    /// PKTriggerManager.PKData, replacing whatever was there.
    /// </summary>
    void NewPKData()
    {
        PKResultData pkStickData = new PKResultData();
        pkStickData.PKState                   = new PKResultState();
        pkStickData.PKState.PKID               = 1;
        pkStickData.PKState.PKNumMine          = 100;
        pkStickData.PKState.PKNumTheir         = 99;

        RoleData                 xRole         = GameGlobal.Data.roleData;
        PKResultData              xData        = new PKResultData();
        pkStickData.myData             = new PKRobotInfo();
        pkStickData.myData.RoleSex     = xRole.RoleSex;
        pkStickData.myData.Occupation      = xRole.Occupation;
        pkStickData.robotData                = new PKRobotInfo();
        pkStickData.robotData.RoleSex          = 0;
        pkStickData.robotData.Occupation       = 1;

        PKTriggerManager.PKData              = pkStickData;
    }
    /// <summary>
    /// Clears IsEffectRuning, which BeginPK and ShowPKBeginFly set while their effects play.
    /// </summary>
    void ShowPKBtn()
    {
        PKTriggerManager.IsEffectRuning      = false;
        goPkItem.gameObject.SetActive(true);
        btnPK.gameObject.SetActive(true);
    }

    void HidePKBtn()
    {
        goPkItem.gameObject.SetActive(false);
        btnPK.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the sword effect and hides the item until ShowPKWillOpen calls back into
    /// TryShowPKView.
    /// </summary>
    void BeginPK()
    {
        PKView.IsFirstOpen                   = true;
        goPKSwordEffect.gameObject.SetActive(true);
        imgPKState.gameObject.SetActive(false);
        goPkItem.gameObject.SetActive(false);

        if (null != PKTriggerManager.PKData)
        {
            NodePK                stickData     = DataTableManager.Get<ConfigPKData>().GetNode(PKTriggerManager.PKData.PKState.PKID);
            if(stickData == null)
            {
                // Marks the ShowPKMessageBox popup finished when the PK ID has no config node or
                // there is no PK data, so the popup queue is not left waiting.
                UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.ShowPKMessageBox);
                return;
            }
            PKTriggerManager.IsEffectRuning  = true;
            PKTriggerManager.ShowPKWillOpen(stickData, () => { TryShowPKView(); });
        }else
        {
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.ShowPKMessageBox);
        }
    }

    /// <summary>
    /// Flies an icon to the right-hand slot of Box2. After InterVal seconds goPkItem appears and
    /// grows over frameN frames, while btnPK stays hidden until the fly view's completion callback
    /// calls ShowPKBtn.
    /// </summary>
    public void ShowPKBeginFly()
    {
        if (null != PKTriggerManager.PKData)
        {
            NodePK stickData = DataTableManager.Get<ConfigPKData>().GetNode(PKTriggerManager.PKData.PKState.PKID);
            PKTriggerManager.IsEffectRuning = true;
            string[] btnNames = new string[] { GameGlobal.GetLang("确定") };
            FlyIconItem iconItem = new FlyIconItem();
            iconItem.Duartion = 0.5f;
            iconItem.EndPos = GetTopSecondPos(true);
            iconItem.PrefabPath = "View/Template/FlyBtnItem";

            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(InterVal);
            btnPK.gameObject.SetActive(false);
            seq.AppendCallback(() =>
            {
                goPkItem.SetActive(true);
                ShowStepByStep(frameN);
            });
            UISystem.Push(new IconFlyViewContext(iconItem, () =>
            {
                PKView.IsFirstOpen = false;
                ShowPKBtn();
            }));
        }

    }

    /// <summary>
    /// Starts the guide step, then checks every 3 seconds whether the PK start can be sent.
    /// </summary>
    void delayedPK()
    {
        UISystem.guideManager.PKStart();
        Invoke("checkCanPk", 3f);
    }

    /// <summary>
    /// Retries every 3 seconds while the game is not playing, a guide is running or an NPC dialog
    /// is open. Once sent, GameGlobal.PKID is reset to -1, and CancelInvoke drops any other pending
    /// checks, for example one left by a second delayedPK.
    /// </summary>
    void checkCanPk()
    {
        if (!GameGlobal.Data.PlayGame || GuideManager.IsPlaying() || GameGlobal.InNpcDialog)
        {
            Invoke("checkCanPk", 3f);
            return;
        }
        GameNetworkManager.SendStartPKToServer(GameGlobal.PKID);
        GameGlobal.PKID = -1;
        CancelInvoke("checkCanPk");
    }

    void EndPK()
    {
        UpdatePKEnd();
    }

    /// <summary>
    /// Shows the result icon in place of the button, then either opens the PK view or, if it is
    /// already open, tells it through EVE_PK_END_VIEWOPEN.
    /// </summary>
    void UpdatePKEnd()
    {
        goPkItem.gameObject.SetActive(true);
        goPKSwordEffect.gameObject.SetActive(false);
        imgPKState.gameObject.SetActive(true);
        HidePKBtn();
        if (!UISystem.IsUIOpen(UIFramework.UIType.PKView))
        {
            TryShowPKView();
        }
        else
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_PK_END_VIEWOPEN, LogicEventName.GROUP_UI);
        }
    }

    /// <summary>
    /// A finished PK (non-zero PKResult) passes a countdown of 0, which hides the timer text.
    /// </summary>
    void UpdatePKState(PKResultState pkState)
    {
        if (null == pkState)
        {
            return;
        }
        int cd = pkState.LeftTime;
        if (pkState.PKResult != 0)
        {
            cd = 0;
        }
        SetPkBtnCDNum(cd, pkState.PKEndTick);

        SetUpPkState();
    }

    void SetUpPkState()
    {
        string sIcon = PKTriggerManager.GetRolePkStateIcon();
    }


    static void SetBtnPKActive(bool isActive)
    {
        if(null != btnPK)
        {
            btnPK.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Shows the remaining time on btnPK and keeps it current once a second through a
    /// CountDownHelper, which is added only when the button lacks one. Values over 86400 seconds
    /// (one day) hide the text.
    /// </summary>
    public static void SetPkBtnCDNum(int cdNum, long endTime)
    {

        if (null == txtPKDesc)
        {
            return;
        }
        if (cdNum > 86400)
        {
            txtPKDesc.gameObject.SetActive(false);
        }
        else
        {
            txtPKDesc.text = TimeUtility.GetHourToSeconds(cdNum);
            txtPKDesc.gameObject.SetActive(true);
        }

        CountDownHelper helper = btnPK.GetComponent<CountDownHelper>();
        if (null == helper)
        {
            helper = btnPK.gameObject.AddComponent<CountDownHelper>();
        }

        // A countdown of zero or less returns before a new callback is set.
        if (cdNum <= 0)
        {
            txtPKDesc.gameObject.SetActive(false);
            return;
        }

        // While positive, the countdown is recomputed from endTime minus the corrected local tick,
        // in milliseconds. Example: 5400 ms left gives 5. Once it is zero or less, it drops by one
        // per tick; after 16 such ticks it passes -15, and the helper is destroyed and
        // TryHidePkBtn runs. Assigning CallBackPerSec replaces any earlier callback, so repeated
        // calls do not stack.
        helper.CallBackPerSec = () =>
        {
            if (cdNum > 0)
            {
                cdNum = (int)((endTime - GameGlobal.GetCorrectLocalTimeTick()) / 1000);
            }

            if (cdNum <= 0)
            {
                cdNum--;
                txtPKDesc.gameObject.SetActive(false);
                if (cdNum < -15)
                {
                    helper.CallBackPerSec = null;
                    Destroy(helper);
                    Instance.TryHidePkBtn();
                }
            }
            if (cdNum > 86400)
            {
                txtPKDesc.gameObject.SetActive(false);
            }
            else
            {
                txtPKDesc.text = TimeUtility.GetHourToSeconds(cdNum);
                txtPKDesc.gameObject.SetActive(true);
            }
        };
    }

    /// <summary>
    /// Hides the button only when an ongoing PK exists and its PKResult is none of 1, 2 or 3.
    /// </summary>
    void TryHidePkBtn()
    {
        if(null == PKTriggerManager.Instance)
        {
            return;
        }
        PKResultData data = PKTriggerManager.Instance.GetIngPK();
        if (null != data && (
            data.PKState.PKResult != 3 &&
            data.PKState.PKResult != 1 &&
            data.PKState.PKResult != 2))
        {
            HidePKBtn();
        }
    }


    #endregion PK

    #region BoxRight

    /// <summary>
    /// Calls setTopIconBoxShow(true), then shows or hides Box alone; Box2 is left as it is.
    /// </summary>
    void setBox(bool show)
    {
        setTopIconBoxShow(true);
        rootBox.SetActive(show);
    }
    #endregion BoxRight

    #region AncientBattle
    /// <summary>
    /// Replaces both rows with AncientBattleBox, shows btn_swap and hides btn_swap2 when present,
    /// and stops welfares from showing Box2; welfares must be set by then.
    /// </summary>
    void ShowAncientBattle()
    {
        rootBox.gameObject.SetActive(false);
        rootBox2.gameObject.SetActive(false);
        ancientBox.gameObject.SetActive(true);
        if (ancientBox.btn_swap != null)
        {
            ancientBox.btn_swap.gameObject.SetActive(true);
        }
        if(ancientBox.btn_swap2 != null)
        {
            ancientBox.btn_swap2.gameObject.SetActive(false);
        }
        welfares.BcanShowBox2 = false;
    }
    /// <summary>
    /// Does nothing while inactive. Otherwise it finds any roots that are missing, shows Box, and
    /// shows Box2 only when the welfare buttons exist and are not active in the hierarchy.
    /// </summary>
    void HideBattleInfo()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (rootBox == null)
        {
            rootBox = transform.Find("Box").gameObject;
        }
        if (rootBox2 == null)
        {
            rootBox2 = transform.Find("Box2").gameObject;
        }
        if (ancientBox == null)
        {
            ancientBox = transform.Find("AncientBattleBox").GetComponent<AncientBattleBox>();
        }

        rootBox.gameObject.SetActive(true);
        if (welfares != null && !welfares.gameObject.activeInHierarchy)
        {
            rootBox2.gameObject.SetActive(true);
        }

        ancientBox.gameObject.SetActive(false);

    }

    public void setTopIconBoxShow(bool bs)
    {
        string AnimationName = bs ? "animation" : "animation2";
    }
    #endregion AncientBattle


    #region 0612 for FubenSystemUIView

    /// <summary>
    /// 动态开启副本目标等UI
    /// </summary>
    public void SetFubenUIMode(bool OpenOrClose, int time = 0, bool showCount = false)
    {
        // time -1 with OpenOrClose true only reveals the existing copy UI for the listed scene
        // classes and returns, skipping the COK and LuckPack refresh. Any other open call starts
        // the view with showCount and time, and a close call passes false and -1.
        isFubenOpen = OpenOrClose;
        if (OpenOrClose && time == -1)
        {
            switch (GameGlobal.GetMapSceneUIClass())
            {
                case SceneUIClasses.YiTiaoLong:
                case SceneUIClasses.BaoTuCopy:
                case SceneUIClasses.TreasrueMap:
                case SceneUIClasses.WorldBoss:
                case SceneUIClasses.SimpleCopy:
                case SceneUIClasses.NormalCopy:
                case SceneUIClasses.JingJiChang:
                    fubenSystemUiView.DisplayUI(true);
                    break;
                default:
                    break;
            }
            return;
        }

        if (OpenOrClose)
        {
            fubenSystemUiView.FubenStart(showCount, time);
        }
        else
        {
            fubenSystemUiView.FubenStart(false, -1);
        }
        // Both buttons hide themselves while fubenSystemUiView's object is active, so they follow
        // the copy UI's state.
        ShowCOKBtn();
        ShowLuckPackBtn();
    }
    #endregion 0612 for FubenSystemUIView

    #region 跳转到财富BOSS

    /// <summary>
    /// 跳转到财富BOSS，储备
    /// </summary>
    public static void JuageCaiFuBossAlive()
    {
        // Hides all three boss buttons on an isolated map or when WealthBossInfor is null or
        // empty. Otherwise each button shows only when its NPC list is non-empty and its required
        // level is at most the role level. Example: caiFuBossLevel 50 with role level 45 hides
        // btn_caifu.
        SpecialBossManager.RefreshSpecialData();
        int caiFuBossLevel = SpecialBossManager.caiFuBossLevel;
        int expLevel = SpecialBossManager.ExpBossLevel;
        int goldLevel = SpecialBossManager.GoldBossLevel;
        int level = GameGlobal.Data.roleData.Level;
        int mapIsolatedMap = GlobalMethod.GetMapIsolatedMap(GameGlobal.Data.roleData.MapCode);
        if (mapIsolatedMap != 0)
        {
            // 财富BOSS不开启了
            btn_caifu.gameObject.SetActive(false);
            btn_exp.gameObject.SetActive(false);
            btn_gold.gameObject.SetActive(false);
            return;
        }

        if (GameGlobal.Data.roleData.WealthBossInfor != null)
        {
            if (GameGlobal.Data.roleData.WealthBossInfor.Count == 0)
            {
                btn_caifu.gameObject.SetActive(false);
                btn_exp.gameObject.SetActive(false);
                btn_gold.gameObject.SetActive(false);
                return;
            }
            else
            {
                if (SpecialBossManager.NPCCaiFu.Count == 0 || caiFuBossLevel > level)
                {
                    btn_caifu.gameObject.SetActive(false);
                }
                else
                {
                    DealWithClick(btn_caifu, SpecialBossType.CaifuBoss, SpecialBossManager.GetCountCaiFuBoss());
                }

                if (SpecialBossManager.NPCExp.Count == 0 || expLevel > level)
                {
                    btn_exp.gameObject.SetActive(false);
                }
                else
                {
                    DealWithClick(btn_exp, SpecialBossType.ExperienBoss, SpecialBossManager.GetCountExpBoss());
                }

                if (SpecialBossManager.NPCGold.Count == 0 || goldLevel > level)
                {
                    btn_gold.gameObject.SetActive(false);
                }
                else
                {
                    DealWithClick(btn_gold, SpecialBossType.GoldBoss, SpecialBossManager.GetCountGoldBoss());
                }
            }
        }
        else if (GameGlobal.Data.roleData.WealthBossInfor == null)
        {
            btn_caifu.gameObject.SetActive(false);
            btn_exp.gameObject.SetActive(false);
            btn_gold.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Used for all three boss buttons; the parameter hides the static field of the same name.
    /// Removing all listeners first keeps repeated refreshes from stacking click handlers.
    /// </summary>
    private static void DealWithClick(Button btn_caifu, SpecialBossType typeBoss, int count)
    {
        btn_caifu.gameObject.SetActive(true);
        btn_caifu.onClick.RemoveAllListeners();
		EventTriggerListener.Get(btn_caifu.gameObject).onDown = delegate(GameObject o)
		{
			GlobalMethod.PlayUISound("ui_1", "ui");
		};
        btn_caifu.onClick.AddListener(() =>
        {
            UISystem.Push(new CaiFuBossContext(typeBoss));
        });

        // The label text is resolved through localization from a fixed key; the count goes into
        // TextNum only when that child exists.
        Text txtYu = btn_caifu.transform.Find("Text").GetComponent<Text>();
        LanguagesManager.Instance.ResumeLocalizationInfo(txtYu, "余:");

        Transform trTexNum = btn_caifu.transform.Find("TextNum");
        if (null != trTexNum)
        {
            trTexNum.GetComponent<Text>().text = count.ToString();
        }
    }

    #endregion

    /// <summary>
    /// Returns a point in reference-resolution space with the origin at the bottom-left: half the
    /// CanvasScaler reference resolution plus this object's and Box2's anchored positions. Box2's
    /// height serves as one button's width. It needs a CanvasScaler exactly four parents up.
    /// </summary>
    public Vector3 GetTopSecondPos(bool isRight = false)
    {
        RectTransform rt = rootBox2.GetComponent<RectTransform>();
        CanvasScaler cs = transform.parent.parent.parent.parent.GetComponent<CanvasScaler>();
        Vector2 po = transform.GetComponent<RectTransform>().anchoredPosition + rootBox2.GetComponent<RectTransform>().anchoredPosition;
        Vector2 localPos = cs.referenceResolution * 0.5f + po;
        int btnCount = 0;
        for (int i = 0; i < rootBox2.transform.childCount; i++)
        {
            if (rootBox2.transform.GetChild(i).gameObject.activeSelf)
            {
                btnCount++;
            }
        }
        // Example: reference 1280x720 and combined anchor (500, 300) give localPos (1140, 660);
        // with height 80 and isRight the result is (1100, 620).
        if (btnCount == 0 || isRight)
        {
            return new Vector3(localPos.x - rt.sizeDelta.y / 2, localPos.y - rt.sizeDelta.y / 2);
        }
        else
        {
            HorizontalLayoutGroup lay = rootBox2.GetComponent<HorizontalLayoutGroup>();
            float padding = 0f;
            if (null != lay)
            {
                padding = lay.spacing;
            }
            // Continuing the example with three active Box2 children: x = 1140 - 40 - 3 * 80 =
            // 860, y = 620.
            return new Vector3(localPos.x - rt.sizeDelta.y / 2 - btnCount * rt.sizeDelta.y, localPos.y - rt.sizeDelta.y / 2, 0);
        }
    }

    void RefreshTopIcon(LogicEventType e, object[] T)
    {
        RefreshTopIconByTaskList();
    }

    /// <summary>
    /// Hides WorldBossMini and clears the current task first. Award flag 0 shows it when any doing
    /// task's ID is in WorldBossTaskIDList; flag 1 shows it; flag 2 or any other value leaves it
    /// hidden.
    /// </summary>
    public void RefreshTopIconByTaskList()
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        GameGlobal.curWorldBossMiniTask = 0;
        WorldBossMini.gameObject.SetActive(false);
        if (GameGlobal.Data.roleData.IsGetWorldBossMiniAwards == 0)
        {
            foreach (var item in GameGlobal.Data.roleData.TaskDataList)
            {
                foreach (var jitem in WorldBossTaskIDList)
                {
                    // When several doing tasks match, the last one in TaskDataList order ends up
                    // in curWorldBossMiniTask.
                    if (item.DoingTaskID == jitem)
                    {
                        GameGlobal.curWorldBossMiniTask = item.DoingTaskID;
                        WorldBossMini.gameObject.SetActive(true);
                    }
                }
            }
        }
        else if (GameGlobal.Data.roleData.IsGetWorldBossMiniAwards == 1)
        {
            WorldBossMini.gameObject.SetActive(true);
        }
        else if (GameGlobal.Data.roleData.IsGetWorldBossMiniAwards == 2)
        {
            WorldBossMini.gameObject.SetActive(false);
        }
    }
    List<int> WorldBossTaskIDList;
    /// <summary>
    /// Flattens the config value into one ID list, splitting on '|' and then on ','. Example:
    /// "101,102|205" gives [101, 102, 205]. A token that is not an integer makes int.Parse throw
    /// FormatException.
    /// </summary>
    void GetWorldBossTaskIdList()
    {
        WorldBossTaskIDList = new List<int>();
        string valueStrList = DataTableManager.Get<ConfigSystemParams>().GetValueByName("WorldBossTaskID");
        if (valueStrList != string.Empty)
        {
            foreach (var item in valueStrList.Split('|'))
            {
                var tempStr = item.Split(',');
                for (int i = 0; i < tempStr.Length; i++)
                {
                    WorldBossTaskIDList.Add(int.Parse(tempStr[i]));
                }
            }
        }
    }
    /// <summary>
    /// The double marker shows only when data is present and nowState is 0.
    /// </summary>
    private void ReFreshDoubleExpData(TeldeRia.Common.Data.DoubleExpData doubleExp)
    {
        dexpData = doubleExp;
        if (doubleExp == null || doubleExp.nowState != 0)
        {
            doubleWord.SetActive(false);
        }
        else
        {
            doubleWord.SetActive(true);
        }
    }

    /// <summary>
    /// Forwards the map and monster IDs from the GetTeamName event to the network request.
    /// </summary>
    private void DelCaiFuBoss(int map, int monsterId)
    {
        GameNetworkManager.SpriteCaiFuBossTeamName(map, monsterId);
    }

    /// <summary>
    /// NONE keeps the current sprite; the two not-yet-claimed states use NZ_hsc and
    /// RechargeYiLingqv uses NZ_chongzhi.
    /// </summary>
    void SetRechargeText()
    {
        switch (GlobalMethod.ShouchongType)
        {
            case FirstRechargeType.NONE:
                break;
            case FirstRechargeType.NoRecharge:
            case FirstRechargeType.RechargeNoLingqv:
                LanguagesManager.Instance.OnLoadSprite(img_Shouchong, "mainui", "NZ_hsc", false, false);
                break;
            case FirstRechargeType.RechargeYiLingqv:
                LanguagesManager.Instance.OnLoadSprite(img_Shouchong, "mainui", "NZ_chongzhi", false, false);
                break;
        }
    }


    /// <summary>
    /// A positive GainPetTicks shows the egg parent; GainPetID 11500 selects FirstPet0 and any
    /// other ID selects FirstPet1.
    /// </summary>
    public void RefreshFirstPetBtn()
    {
        if (GameGlobal.Data.roleData.GainPetTicks > 0)
        {
            petEggParent.gameObject.SetActive(true);

            if (GameGlobal.Data.roleData.GainPetID == 11500)
            {
                petEgg0.gameObject.SetActive(true);
                petEgg1.gameObject.SetActive(false);
            }
            else
            {
                petEgg0.gameObject.SetActive(false);
                petEgg1.gameObject.SetActive(true);
            }
        }
        else
        {
            petEggParent.gameObject.SetActive(false);
            petEgg0.gameObject.SetActive(false);
            petEgg1.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// World position of the egg parent, for callers that place effects relative to it.
    /// </summary>
    public Vector3 GetFirstPetBtnPos()
    {
        return petEggParent.transform.position;
    }

    /// <summary>
    /// Hides only the parent; the egg children keep their state until RefreshFirstPetBtn runs.
    /// </summary>
    void OnGainFirstPet(LogicEventType e, object[] t)
    {
        petEggParent.gameObject.SetActive(false);
    }

    Transform petEggParent;
    Transform petEgg0;
    Transform petEgg1;

    /// <summary>
    /// Shows the COK button when any entry in the day gift list has IsBuy other than 1, and starts
    /// a one-second timer for its label. A null or empty list, or every entry at 1, hides it.
    /// </summary>
    public void ShowCOKBtn()
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        var list = GameGlobal.Data.roleData.DayGiftPackDataList;
        var clist = new List<DayGiftPackData>();

        if(list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].IsBuy == 1)
                {
                    clist.Add(list[i]);
                }
            }
            if (list.Count > clist.Count)
            {
                btn_cok.gameObject.SetActive(true);
                // A new timer is made on each such call; CokTick disposes a timer only when it
                // ticks while the button is hidden.
                var timer = new TeldeRia.Util.NKTimer("CokBtn");
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += CokTick;
                timer.Start();
            }
            else
            {
                btn_cok.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            btn_cok.gameObject.SetActive(false);
            return;
        }

        // While the copy UI is active the button is hidden again, so the timer just started
        // disposes itself on its first tick.
        if (fubenSystemUiView.gameObject.activeSelf)
        {
            btn_cok.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts down to the next midnight of the corrected clock. TimeSpan.ToString gives hh:mm:ss
    /// with an optional fraction, which the '.' split drops, and aryhour[1] holds the minutes.
    /// Example: 01:00:00 left shows "01:00:00" at size 13; 00:05:07 shows "05:07"; 00:00:29.5 shows
    /// "29" at size 20.
    /// </summary>
    public void CokTick(object sender, EventArgs args)
    {

        if (btn_cok.gameObject.activeSelf)
        {
            var t_currentTime = GameGlobal.GetCorrectDateTime();
            var t_nextday = t_currentTime.AddDays(1);
            var t_nextdaytime = t_nextday.Date;
            var subtime = t_nextdaytime - t_currentTime;
            var arytime = subtime.ToString().Split('.');
            var aryhour = arytime[0].Split(':');
            string hour = aryhour[1];
            string second = aryhour[2];
            if (subtime.Hours > 0)
            {
                txt_time.text = arytime[0];
            }
            else if (subtime.Minutes > 0)
            {
                txt_time.text = string.Format("{0}:{1}", hour, second);
            }
            else
            {
                txt_time.text = second;
            }
            if (subtime.Hours > 0)
            {
                txt_time.fontSize = 13;
            }
            else
            {
                txt_time.fontSize = 20;
            }

            if (subtime.Hours <= 0 && subtime.Minutes <= 0 && subtime.Seconds <= 0)
            {
                btn_cok.gameObject.SetActive(false);
            }
        }
        else
        {
            // The timer is the event sender; it is disposed the first time it ticks while the
            // button is hidden.
            var timer = sender as TeldeRia.Util.NKTimer;
            timer.Dispose();
        }
    }

    /// <summary>
    /// Shows the LuckPack button while the pack has items, records its end tick, and starts a
    /// one-second timer; missing data or an empty item list hides it. As with COK, it is hidden
    /// again while the copy UI is active.
    /// </summary>
    public void ShowLuckPackBtn()
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        var luckPackData = GameGlobal.Data.roleData.LuckPackData;
        if (luckPackData == null || luckPackData.LuckPack == null)
        {
            btn_LuckPack.gameObject.SetActive(false);
            return;
        }

        var itemList = luckPackData.LuckPack.LuckPackItemDataList;
        if (itemList != null && itemList.Count > 0)
        {
            btn_LuckPack.gameObject.SetActive(true);
            // Shared with LuckPackTick; each call overwrites it, so every running timer counts
            // toward the latest end tick.
            endTick = luckPackData.LuckPack.EndTicks;
            var timer = new TeldeRia.Util.NKTimer("LuckPackBtn");
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += LuckPackTick;
            timer.Start();
        }
        else
        {
            btn_LuckPack.gameObject.SetActive(false);
            return;
        }

        if (fubenSystemUiView.gameObject.activeSelf)
        {
            btn_LuckPack.gameObject.SetActive(false);
        }
    }

    long endTick = 0;

    /// <summary>
    /// Converts the millisecond gap to whole seconds and formats it. Example: 3725000 ms left gives
    /// 3725 s, 1 h 2 min 5 s, shown as "01:02:05" at size 13; 65 s shows "01:05" and 9 s shows "9",
    /// both at size 20.
    /// </summary>
    public void LuckPackTick(object sender, EventArgs args)
    {
        if (btn_LuckPack.gameObject.activeSelf)
        {
            var now = TimeManager.GetCorrectLocalTimeTick();
            int rTime = (int)((endTick - now) * 0.001f);
            
            int hour   = rTime / 3600;
            int minute = (rTime % 3600) / 60;
            int second = rTime % 60;
            
            if (hour > 0)
            {
                txt_LuckTime.text = string.Format(GameGlobal.GetLang("{0:D2}:{1:D2}:{2:D2}"), hour, minute, second);
            }
            else if (minute > 0)
            {
                txt_LuckTime.text = string.Format(GameGlobal.GetLang("{0:D2}:{1:D2}"), minute, second);
            }
            else
            {
                txt_LuckTime.text = second.ToString();
            }

            if (hour > 0)
            {
                txt_LuckTime.fontSize = 13;
            }
            else
            {
                txt_LuckTime.fontSize = 20;
            }

            // At zero or below the button hides, and the next tick disposes this timer.
            if (rTime <= 0)
            {
                btn_LuckPack.gameObject.SetActive(false);
            }
        }
        else
        {
            var timer = sender as TeldeRia.Util.NKTimer;
            timer.Dispose();
        }
    }


    void Update()
    {

    }
}
