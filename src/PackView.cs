/*
 * Runs the bag screen, which has three modes: bag plus equipped body slots, warehouse, and recycle
 * bin. The mode is held in PackState. Assigning it calls InitPackState, which shows that mode's
 * page and rebuilds it from the role data in GameGlobal. One pool of 35 PackItem cells
 * (m_ItemList) is moved between the bag list, the right warehouse list and the right recycle list.
 * Each list's PackItemContentCom fills its visible cells through a per-mode callback that reads
 * goodsDicInBag. Warehouse, unlock, tidy and recycle requests go out through GameNetworkManager.
 * Their results come back as MonoEventManager events whose handlers patch the dictionaries and the
 * affected cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;

using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using UIFramework;
using UnityEngine.EventSystems;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Enum;
using TeldeRiaServer.Tools;

/// <summary>
/// Selects which page PackView shows; assigning the PackView.PackState property switches pages and
/// runs InitPackState.
/// </summary>
public enum PackState
{
    Pack,
    Warehouse,
    Recycle
}

public class PackView : BaseView
{
    /// <summary>
    /// Width of one left warehouse page in local units; MoveToWarehousePage targets x = -index *
    /// 434, so tab 2 slides the list to -868.
    /// </summary>
    private static float WareHouseSize = 434f;
    /// <summary>
    /// Smallest horizontal swipe, in screen pixels, that OnDragWareHouseEnd treats as a page
    /// change; a drag of 100 or less keeps the current tab.
    /// </summary>
    private static float lenghtValue = 100f;

    private GameObject CurLevelContainer;
    private GameObject NextLevelContainer;
    private RectTransform Bak;
    private Text m_txtNextBuffValue;
    private Text m_txtNextShengMingValue;
    private Text m_txtNextScore;
    private Text lbl_nextDes;
    private Text m_txtCurBuffValue;
    private Text m_txtCurShengMingValue;
    private Text m_txtCurScore;
    private Text lbl_curDes;
    private Image sp_curSingleStar;
    private Image sp_curDoubleStar;
    private Image sp_nextSingleStar;
    private Image sp_nextDoubleStar;
    private Button btn_closeSuit;
    private Transform curSingleStart;
    private Transform curDoubleStart;
    private Transform nextSingleStart;
    private Transform nextDoubleStart;
    private GameObject _arrow;

    /// <summary>
    /// Height of the suit window's background when only one of the current/next blocks is shown
    /// (size1) or both (size2); SetComponent picks between them.
    /// </summary>
    private int size1 = 234;
    private int size2 = 468;
    /// <summary>
    /// Rebuilt by RefreshSuitUI before any GetDesc call; occup is set to empty there, so each label
    /// is just the localized attribute prefix.
    /// </summary>
    private string occup;
    private string liliang;
    private string zhili;
    private string minjie;
    private string tili;
    /// <summary>
    /// Replaced with a fresh builder on every GetDesc call, so nothing carries over between
    /// descriptions.
    /// </summary>
    private StringBuilder _str;



    private Button btn_OK;
    private Button btn_Cancel;
    private Button btn_closeUnlock;
    private Toggle toggle_UnlockOne;
    private Toggle toggle_UnlockOneRow;
    private Toggle toggle_UnlockAll;
    /// <summary>
    /// True only while the unlock popup is open, so ShowUnlockPackWin's own toggle resets (made
    /// before it sets this flag) play no click sound.
    /// </summary>
    private bool playPackUnlockPage;

    /// <summary>
    /// Invoked with the clicked cell's GameObject by clickInPack and clickInWarehouse whenever it
    /// is non-null.
    /// </summary>
    private Action<GameObject> secPack;

    private Transform _bodyContent;
    private Transform _bodyPage;
    private Text _equipScore;
    private Transform _rightPack;
    private Transform _packAnimRoot;
    private Transform _RolePoint;
    private Transform _TestRolePoint;
    private Transform _warehouseBtnContent;
    private Transform _warehousePage;

    private Button btn_CloseSelectBg;

    /// <summary>
    /// Zero-based warehouse tab (0 to 2); write it through WarehouseTabNow so the page dots stay in
    /// step.
    /// </summary>
    private int _warehouseTabNow = 0;

    /// <summary>
    /// Setting the tab only refreshes the dot indicator; sliding the list to that page is
    /// MoveToWarehousePage's job, so callers set this and then move.
    /// </summary>
    public int WarehouseTabNow
    {
        get { return _warehouseTabNow; }
        set
        {
            _warehouseTabNow = value;
            RefreshWarehousePoint();
        }
    }

    /// <summary>
    /// The setter always reruns InitPackState, even when the value is unchanged, so assigning the
    /// same mode fully rebuilds its page.
    /// </summary>
    private PackState PackState
    {
        get { return m_PackState; }
        set
        {
            m_PackState = value;
            InitPackState(LogicEventType.NONE, null);
        }
    }

    /// <summary>
    /// Unlock choice from the popup toggles: 1 one cell, 2 the rest of the current row, 3 all
    /// remaining cells; -1 until a toggle turns on, and SendUnlockPack ignores any value of 0 or
    /// below.
    /// </summary>
    private int nowUnlockType = -1;

    // 右侧背包格子Ui
    private Button btn_close;
    private Toggle btn_Pack;
    private Button btn_Recycle, btn_FashionDress, btn_MagicWeapon;
    //背包整理
    private Button btn_Tidy, btn_Tidy2, btn_TidyWareHouse;

    // 仓库
    private Toggle btn_Warehouse;
    private Text txtUnlockDress;
    private PackItemContentCom _rightWearhouseRoot;
    private Transform _leftWearhouseRoot;
    /// <summary>
    /// Bag contents keyed by BagIndex, holding only goods with Site 0 that are not in use; rebuilt
    /// by SetItemDic and patched in place by the event handlers.
    /// </summary>
    private readonly Dictionary<int, GoodsData> goodsDicInBag = new Dictionary<int, GoodsData>();
    /// <summary>
    /// Warehouse contents keyed first by tab index and then by BagIndex within that tab; rebuilt
    /// from scratch by SetWearHouseItem.
    /// </summary>
    private readonly Dictionary<int, Dictionary<int, GoodsData>> goodsDicInWarehouse = new Dictionary<int, Dictionary<int, GoodsData>>();
    /// <summary>
    /// Worn goods keyed by goods Id rather than slot, since several worn goods can share a
    /// category.
    /// </summary>
    private readonly Dictionary<long, GoodsData> goodsDicOnBody = new Dictionary<long, GoodsData>();
    /// <summary>
    /// Body slot cells keyed by equipment category; key 11 stands for categories 11 to 21 and key
    /// 31 for a second category-6 item. Filled once in refreshItemsOnbody.
    /// </summary>
    private readonly Dictionary<int, BodyGoodItem> m_BodyItemDic = new Dictionary<int, BodyGoodItem>();
    private readonly List<PackItem> m_RightWarehouseList = new List<PackItem>();
    /// <summary>
    /// One list per left warehouse page, each holding Row * Colum cells; built on the first
    /// RefreshLeftWarehouseOnly call and only refilled after that.
    /// </summary>
    private List<List<PackItem>> m_LeftWarehouseItemList = new List<List<PackItem>>();
    private List<long> secActionCache = new List<long>();
    /// <summary>
    /// Suit level from the last RefreshBuffUI, -1 when none is reached; ShowSuitInfo passes it to
    /// RefreshSuitUI.
    /// </summary>
    private int CurrentTaoZhuangIndex = -1;


    // 左侧仓库格子Ui
    private Button btn_Warehouse_1;
    private Button btn_Warehouse_2;
    private Button btn_Warehouse_3;
    private Text text_Warehouse_1;
    private Text text_Warehouse_2;
    private Text text_Warehouse_3;
    private Button btn_WarehouseNow; // 滑动时的Btn
    private Text text_btnWarehouseNow;
    
    // 右侧套装属性Ui
    private Button btn_suit;
    private Text txt_suit;
    private Button btn_attribute;
    private PackItemContentCom itemRoot;
    private Transform packUnlockPage;
    private Transform Attribute;

    private Transform forgeSuitPage;

    private Transform _coinPoint;
    private UiItemControl _dragArea;
    private Vector2 _dragStartPos;
    /// <summary>
    /// Filled by GameGlobal.GetCurrentTaoZhuangIndex through its out parameter; SetNextSuitInfo
    /// subtracts it from the worn count shown for the next level.
    /// </summary>
    private int nextTaoZhuangNotAchieveCount = 0;
    /// <summary>
    /// The 35 shared bag cells; each mode switch reparents them under that mode's content root and
    /// resets their type, so no mode owns them.
    /// </summary>
    private List<PackItem> m_ItemList = new List<PackItem>();
    /// <summary>
    /// Seconds of the last bag tidy request. It is static so closing and reopening the view does
    /// not restart the 3-second tidy cooldown; the warehouse has its own timer below.
    /// </summary>
    private static long lastTidyTime = 0;
    private static long lastTidyTimeWareHouse = 0;
    // The warehouse slot that the coin prompt offers to unlock (ShowConfirm4Unlock).
    private int unlockWareHouseIndex;
    /// <summary>
    /// Set true in Awake.
    /// </summary>
    public static bool IsOpenPack = false;
    private PackState m_PackState;
    private SkeletonGraphic _spineInBody;
    private SkeletonGraphic _spineLeft;
    private SkeletonGraphic _spineRight;
    /// <summary>
    /// Number of bag cells initPackItems creates for m_ItemList.
    /// </summary>
    private int maxCount = 35;
    //左侧仓库 对应的parent
    private GameObject _wareHouseLeft;
    private List<GameObject> m_leftWarehouseList = new List<GameObject>();
    /// <summary>
    /// Screen positions recorded by OnDragWareHouseBegin and OnDragWareHouse; OnDragWareHouseEnd
    /// compares their x values.
    /// </summary>
    private Vector3 beginPoint = Vector3.zero;
    private Vector3 EndPoint = Vector3.zero;
    /// <summary>
    /// Units per second that Update slides the left warehouse list toward _targetPosX.
    /// </summary>
    public float _wareMoveSpeed = 400.0f;
    private Transform _wareHouseLeftListRoot;
    private UiItemControl _wareHouseLeftListItemControl;
    private List<Transform> _wareHouseLeftPointList = new List<Transform>();
    //右侧仓库
    private ScrollRectDragArrowHelper _packDragHelper;
    private ScrollRectDragArrowHelper _wearHouseDragHelper;
    
    /// <summary>
    /// Slide state read by Update: while _isMoving is true in warehouse mode, the list steps toward
    /// _targetPosX and stops once it lands there exactly.
    /// </summary>
    private bool _isMoving;
    private float _targetPosX;
    /// <summary>
    /// SpineTimeScale drives the body skeleton in playSpine; SpineBtnTime is the duration of the
    /// button scale tweens in both directions.
    /// </summary>
    public float SpineTimeScale = 1f;
    public float SpineBtnTime = 0.5f;
    public float SpineFadeTime = 1.62f;
    public float SpineSingleTime = 0.2f;

    public BaseContext context;
    /// <summary>
    /// The ten body slot cells in creation order; cell i follows the skeleton bone named "bone" +
    /// (i + 3).
    /// </summary>
    private List<BodyGoodItem> tempList;
    private CoinSpine coin;
    private int currentValue = 0;

    private TrackEntry leftTrck;
    private TrackEntry bodyTrck;
    private TrackEntry rightTrck;
    private CanvasGroup scoreRoot;
    private NKTimer leftTimer;
    private NKTimer bodyTimer;
    private NKTimer rightTimer;
    /// <summary>
    /// Order in which playBodyBtnScale fades in the body cells; it holds each index 0 to 9 of
    /// tempList exactly once.
    /// </summary>
    private readonly int[] equipKeys = new int[]{4,9,3,8,2,7,1,6,0,5};
    //背包
    private bool _autoGetRoleModel = false;

    public bool IsSceneLoadCompleted;
    /// <summary>
    /// Leader model shown at _RolePoint; Update and DragModel fetch it again from the cache
    /// whenever it becomes null.
    /// </summary>
    public GameObject oldRole;
    private GameObject _objSec;

    /// <summary>
    /// Caches child nodes by fixed hierarchy paths, wires the controls and subscribes to events. A
    /// renamed node makes Find return null and the chained GetComponent throw. AwakeRecycle must
    /// run before the last lines, which use the _rightRecycleRoot it assigns. initPackItems must
    /// run before the content callbacks can fill cells.
    /// </summary>
    void Awake()
    {
        GlobalMethod.InitBagParams();
        
        Attribute = transform.Find("UIBody/Attribute");
        packUnlockPage = transform.Find("UIBody/PackUnlockPage");
        forgeSuitPage = transform.Find("UIBody/TaoZhuangBuff");

        _coinPoint = transform.Find("UIBody/CoinPoint");
        scoreRoot = transform.Find("UIBody/BodyPage/ScoreRoot").GetComponent<CanvasGroup>();
        _equipScore = transform.Find("UIBody/BodyPage/ScoreRoot/EquipScore").GetComponent<Text>();
        _RolePoint = transform.Find("UIBody/BodyPage/RolePoint");
        _TestRolePoint = transform.Find("UIBody/BodyPage/TestRolePoint");
        //整理 button
        _warehousePage = transform.Find("UIBody/Warehouse");
        btn_Tidy2 = _warehousePage.Find("Btn_TidyPack").GetComponent<Button>();
        btn_TidyWareHouse = _warehousePage.Find("Btn_TidyWearhouse").GetComponent<Button>();
        
        _warehouseBtnContent = _warehousePage.Find("SelectBg");
        btn_WarehouseNow = _warehousePage.Find("SelectTab").GetComponent<Button>();
        text_btnWarehouseNow = btn_WarehouseNow.transform.Find("Text").GetComponent<Text>();
        btn_CloseSelectBg = _warehousePage.Find("CloseSelectTab").GetComponent<Button>();
        btn_Warehouse_1 = _warehousePage.Find("SelectBg/SelectTab_1").GetComponent<Button>();
        btn_Warehouse_2 = _warehousePage.Find("SelectBg/SelectTab_2").GetComponent<Button>();
        btn_Warehouse_3 = _warehousePage.Find("SelectBg/SelectTab_3").GetComponent<Button>();
        text_Warehouse_1 = _warehousePage.Find("SelectBg/SelectTab_1/Text").GetComponent<Text>();
        text_Warehouse_2 = _warehousePage.Find("SelectBg/SelectTab_2/Text").GetComponent<Text>();
        text_Warehouse_3 = _warehousePage.Find("SelectBg/SelectTab_3/Text").GetComponent<Text>();
        _rightWearhouseRoot = _warehousePage.Find("WarehouseRight/Viewport/Content").GetComponent<PackItemContentCom>();
        _leftWearhouseRoot = _warehousePage.Find("WarehouseLeft/Viewport/Content");

        //外观相关
        btn_FashionDress = transform.Find("UIBody/BodyPage/btn_FashionDress").GetComponent<Button>();
        btn_MagicWeapon = transform.Find("UIBody/BodyPage/btn_MagicWeapon").GetComponent<Button>();
        txtUnlockDress = btn_FashionDress.transform.Find("TextUnLock").GetComponent<Text>();

        _bodyPage = transform.Find("UIBody/BodyPage");
        _bodyContent = _bodyPage.Find("BodyContent");
        _rightPack = transform.Find("UIBody/SpineInPackRoot/RightPack"); // 实际上是左侧
        _packAnimRoot = transform.Find("UIBody/SpineInPackRoot/RightPack/Viewport");
        btn_Tidy = transform.Find("UIBody/SpineInPackRoot/Btn_Tidy/Btn_Tidy").GetComponent<Button>();
        btn_Recycle = transform.Find("UIBody/SpineInPackRoot/Btn_Recycle/Btn_Recycle").GetComponent<Button>();
        btn_Pack = transform.Find("UIBody/PackTab/Btn_Pack").GetComponent<Toggle>();
        btn_Warehouse = transform.Find("UIBody/PackTab/Btn_Warehouse").GetComponent<Toggle>();
        btn_suit = transform.Find("UIBody/BodyPage/btn_suit").GetComponent<Button>();
        txt_suit = transform.Find("UIBody/BodyPage/btn_suit/txt_suit").GetComponent<Text>();
        btn_attribute = transform.Find("UIBody/BodyPage/btn_attribute").GetComponent<Button>();
        itemRoot = transform.Find("UIBody/SpineInPackRoot/RightPack/Viewport/Content").GetComponent<PackItemContentCom>();
        btn_close = transform.Find("UIBody/btn_close").GetComponent<Button>();
        // The close button stays hidden; closing goes through the coin bar's callback,
        // BtnCloseCallBack, wired once the bar has loaded.
        btn_close.gameObject.SetActive(false);
        
        _dragArea = transform.Find("UIBody/BodyPage/DragArea").GetComponent<UiItemControl>();
        _wareHouseLeft = transform.Find("UIBody/Warehouse/WarehouseLeft").gameObject;
        _wareHouseLeftListRoot = transform.Find("UIBody/Warehouse/WarehouseList/Viewport/Content");
        _wareHouseLeftListItemControl = transform.Find("UIBody/Warehouse/WarehouseList").GetComponent<UiItemControl>();
        _wearHouseDragHelper = transform.Find("UIBody/Warehouse/WarehouseRight").GetComponent<ScrollRectDragArrowHelper>();
        _packDragHelper = transform.Find("UIBody/SpineInPackRoot/RightPack").GetComponent<ScrollRectDragArrowHelper>();
        _wareHouseLeftPointList.Add(transform.Find("UIBody/Warehouse/Points/Point1"));
        _wareHouseLeftPointList.Add(transform.Find("UIBody/Warehouse/Points/Point2"));
        _wareHouseLeftPointList.Add(transform.Find("UIBody/Warehouse/Points/Point3"));
        //回收
        AwakeRecycle();
        AwakeSpine();
        // The coin bar loads asynchronously, so coin stays null until this callback runs; OnEnter
        // checks for that.
        UIUtility.AysnAddCoinSpine(_coinPoint, delegate(CoinSpine b)
        {
            coin = b;
            coin.SetMoneys(false, GameGlobal.GetLang("背包"), BtnCloseCallBack, string.Empty);
        });
          
        // Both tab toggles go through OnPackValueChanged, which acts only when a toggle turns on,
        // so the matching off event from the other toggle does nothing.
        btn_Pack.onValueChanged.AddListener((isOn) =>
        {
            OnPackValueChanged(isOn, btn_Pack.gameObject);
        });
        EventTriggerListener.Get(btn_Pack.gameObject).onClick = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
        btn_Warehouse.onValueChanged.AddListener((isOn) =>
        {
            OnPackValueChanged(isOn, btn_Warehouse.gameObject);
        });   
        EventTriggerListener.Get(btn_Warehouse.gameObject).onClick = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
        btn_Recycle.onClick.AddListener(PackTabChange);
        //外观相关
        btn_FashionDress.onClick.AddListener(OnClickFashionDress);
        btn_MagicWeapon.onClick.AddListener(OnClickMagicWeapon);
        //整理 button
        btn_Tidy.onClick.AddListener(SpriteResetBag);
        btn_WarehouseNow.onClick.AddListener(ChangeWareTabSelect);
        btn_Warehouse_1.onClick.AddListener(delegate { SelectWareTab(btn_Warehouse_1.gameObject); });
        btn_Warehouse_2.onClick.AddListener(delegate { SelectWareTab(btn_Warehouse_2.gameObject); });
        btn_Warehouse_3.onClick.AddListener(delegate { SelectWareTab(btn_Warehouse_3.gameObject); });
        // Closes the warehouse dropdown from the backdrop button and turns the arrow back to -90
        // degrees, the reverse of the 90 set when ChangeWareTabSelect opens it.
        btn_CloseSelectBg.onClick.AddListener(delegate
        {
            Transform t = btn_WarehouseNow.GetComponent<Transform>().Find("Arrow");
            Vector3   now = t.localEulerAngles;
            now.z = -90;
            t.localRotation = Quaternion.Euler(now);
            _warehouseBtnContent.gameObject.SetActive(false);
            btn_CloseSelectBg.gameObject.SetActive(false);
        });
        btn_Tidy2.onClick.AddListener(SpriteResetBag);
        btn_TidyWareHouse.onClick.AddListener(TidyWareHouse);

        _dragArea.ItemDragBegin += DragModelBegin;
        _dragArea.ItemDrag += DragModel;
        btn_suit.onClick.AddListener(ShowSuitInfo);
        btn_attribute.onClick.AddListener(ShowAttribute);
        _wareHouseLeftListItemControl.ItemDragBegin += OnDragWareHouseBegin;
        _wareHouseLeftListItemControl.ItemDrag += OnDragWareHouse;
        _wareHouseLeftListItemControl.ItemDragEnd += OnDragWareHouseEnd;
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshLostSoul, LogicEventName.GROUP_UI,
                                  refreshItemsOnbody);
        InitEvent();
        InitForgeSuitPage();
        GetUnlockPageComponents();
        GetAttributeCompoments();
        IsOpenPack = true;

        //便于Pool优化，
        initPackItems();
        // Each content component calls its callback with a cell and a bag index; all three read
        // goodsDicInBag but set a different cell type and behaviour.
        itemRoot.m_OnInitializeItem = packContentSetItem;
        _rightWearhouseRoot.m_OnInitializeItem = RightWarehouseSetItem;
        _rightRecycleRoot.m_OnInitializeItem = RightRecycleSetItem;
    }
    /// <summary>
    /// Handlers receive a params object[] and cast fixed positions. For example, the bag-reset
    /// event needs a bool in t[0], and the set-house event needs an int tab in t[0].
    /// </summary>
    private void InitEvent()
    {
        // 接收背包仓库格子数量变化  参数：bool is_reset_bag
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ResetBagGROUP_UI, UpdateWearhousePage);

        // A null payload makes SetUnLockState recompute every cell's lock; an int payload updates
        // the one cell with that index.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_UnlockBagGROUP_UI, SetUnLockState);

        // Goods changes patch a single cell through RefreshPackItemsNoReset instead of rebuilding
        // the whole list.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_MOD_GOODSGROUP_UI,
                                   RefreshPackItemsNoReset);
        //apply for strong reset 
        MonoEventManager.Subscribe(gameObject, LogicEventType.NotifyEquipStrongGROUP_LOBBY,
                                   RefreshItemsOnbody);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_MOD_GOODSGROUP_LOBBY,
                                   RefreshItemsOnbody);

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_Mod_GoodsValueGROUP_UI,
                                   OnModGoodsValue);

        // 接收背包物品变化
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_AddGoodsGROUP_UI,
                                   RefreshPackItemsNoReset);

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_MoveGoodsGROUP_UI,
                                   RefreshPackItemsNoReset);
        // 仓库打开
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_OpenWareHouseGROUP_UI,
                                   OpenWareHouseResult);
        // 存入仓库
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_WareHouseInputGROUP_UI,
                                   SendWareHouseInput);
        // 取出仓库
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_WareHouseOutputGROUP_UI,
                                   SendWareHouseOutPut);
        // 刷新仓库
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_RefreshWareHousePageGROUP_UI,
                                   RefreshWearhousePage);
        // 解锁仓位
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_TryToUnlockWareHouseGROUP_UI,
                                   TryToUnlockWareHouse);
        //刷新CD
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_RefreshBackCdGROUP_UI,
            ResetCommonCd);
        // Lets other code ask for the current mode's page to be rebuilt without changing the mode.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_PackViewRefreshGROUP_UI, InitPackState);
        // SetHouseIndex reads the target tab from t[0].
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_OpenWareHouseEVE_OpenWareHouse, SetHouseIndex);
        //背包角标刷新
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_RefreshPackCornerGROUP_UI, RefreshPackCorners);
        //装备评分
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_RefreshEquieScore, RefreshScore);
        //法宝拦开启
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_FabaoLanSwitch, OnSwitchFabaoLan);
        
    }

    public Transform GetRolePoint()
    {
        return _RolePoint;
    }

    #region 背包动画相关

    /// <summary>
    /// The body, left tab and right pack areas are each a SkeletonGraphic whose intro animation
    /// playSpine starts together.
    /// </summary>
    private void AwakeSpine()
    {
        _spineInBody = transform.Find("UIBody/BodyPage/BodyContent").GetComponent<SkeletonGraphic>();
        _spineLeft = transform.Find("UIBody/PackTab").GetComponent<SkeletonGraphic>();
        _spineRight = transform.Find("UIBody/SpineInPackRoot").GetComponent<SkeletonGraphic>();
    }

    /// <summary>
    /// Only the body skeleton uses the tunable SpineTimeScale; the other two always play at normal
    /// speed. The returned track entries are kept in the three fields.
    /// </summary>
    void playSpine()
    {
        _spineInBody.timeScale = SpineTimeScale;
        _spineLeft.timeScale = 1f;
        _spineRight.timeScale = 1f;
        
        bodyTrck = _spineInBody.Play();
        leftTrck =_spineLeft.Play();
        rightTrck = _spineRight.Play();
        
        playBodyBtnScale();
    }

    /// <summary>
    /// Takes a TrackEntry so it matches a Spine track callback; it only shows the role point.
    /// </summary>
    void SetRolePointState(TrackEntry trackEntry)
    {
        _RolePoint.gameObject.SetActive(true);
    }

    /// <summary>
    /// The reverse intro only shrinks the buttons; the body cells and the score keep their alpha.
    /// </summary>
    void PlaySpineRewind()
    {
        playRewindBodyBtnScale();
    }

    /// <summary>
    /// 人物的4个按钮
    /// </summary>
    void playBodyBtnScale()
    {
        //强化套装
        btn_suit.transform.localScale = Vector3.zero;
        btn_suit.transform.DOScale(Vector3.one, SpineBtnTime);
        //属性
        btn_attribute.transform.localScale = Vector3.zero;
        btn_attribute.transform.DOScale(Vector3.one, SpineBtnTime);
        //法宝蓝
        btn_MagicWeapon.transform.localScale = Vector3.zero;
        btn_MagicWeapon.transform.DOScale(Vector3.one, SpineBtnTime);

        if (btn_FashionDress.gameObject.activeSelf)
        {
            btn_FashionDress.transform.localScale = Vector3.zero;
            btn_FashionDress.transform.DOScale(Vector3.one, SpineBtnTime);
        }
        for (int i = 0; i < equipKeys.Length; i++)
        {
            int index = equipKeys[i];
            if(tempList == null || tempList.Count <= index)
                continue;
            BodyGoodItem item = tempList[index];
            item.ItemCG.alpha = 0;
            item.ItemCG.DOFade(1f, 0.4f).SetDelay(0.4f);
        }
        scoreRoot.alpha = 0;
        scoreRoot.DOFade(1f, 0.4f).SetDelay(0.4f);
    }

    /// <summary>
    /// Shrinks the same buttons back to zero; the fashion button is touched only if it is active,
    /// as on the way in.
    /// </summary>
    void playRewindBodyBtnScale()
    {
        btn_suit.transform.DOScale(Vector3.zero, SpineBtnTime);
        btn_attribute.transform.DOScale(Vector3.zero, SpineBtnTime);
        btn_MagicWeapon.transform.DOScale(Vector3.zero, SpineBtnTime);

        if (btn_FashionDress.gameObject.activeSelf)
        {
            btn_FashionDress.transform.DOScale(Vector3.zero, SpineBtnTime); 
        }
    }

    #endregion

    /// <summary>
    /// Rebuilds the attribute rows before showing the panel and turns the button 180 degrees to
    /// mark it open; CloseAttribute turns it back to 0.
    /// </summary>
    private void ShowAttribute()
    {
        GlobalMethod.PlayUISound("ui_2", "ui");
        RefreshAttribute();
        Attribute.gameObject.SetActive(true);
        btn_attribute.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
    }

    /// <summary>
    /// Uses the suit level and missing count cached by the last RefreshBuffUI, so it shows what was
    /// true at the last body refresh.
    /// </summary>
    private void ShowSuitInfo()
    {
        GlobalMethod.PlayUISound("ui_6", "ui");
        RefreshSuitUI(CurrentTaoZhuangIndex, nextTaoZhuangNotAchieveCount);
        forgeSuitPage.gameObject.SetActive(true);
    }
    
    private Button btn_RecycleCommit, btn_RecycleToPack;
    private Transform _recyclePage;
    private Transform _leftRecycleRoot;
    private Toggle tgl_Blue;
    private PackItemContentCom _rightRecycleRoot;

    #region 强化套装

    /// <summary>
    /// SetTextsInChildren is given the whole view's transform, so it localizes every text under the
    /// view, not just the suit window.
    /// </summary>
    private void InitForgeSuitPage()
    {
        btn_closeSuit = forgeSuitPage.Find("Close").GetComponent<Button>();
        CurLevelContainer = forgeSuitPage.Find("Win/Current").gameObject;
        NextLevelContainer = forgeSuitPage.Find("Win/Next").gameObject;
        Bak = forgeSuitPage.Find("Win").GetComponent<RectTransform>();
        m_txtNextBuffValue = forgeSuitPage.Find("Win/Next/txtNextBuffValue").GetComponent<Text>();
        m_txtNextShengMingValue = forgeSuitPage.Find("Win/Next/txtNextShengMingValue").GetComponent<Text>();
        m_txtNextScore = forgeSuitPage.Find("Win/Next/txtNextShangHaiValue").GetComponent<Text>();
        lbl_nextDes = forgeSuitPage.Find("Win/Next/nextDes").GetComponent<Text>();
        sp_nextSingleStar = forgeSuitPage.Find("Win/Next/SingleStart/Stars").GetComponent<Image>();
        sp_nextDoubleStar = forgeSuitPage.Find("Win/Next/DoubleStart/Stars").GetComponent<Image>();
        m_txtCurBuffValue = forgeSuitPage.Find("Win/Current/txtCurBuffValue").GetComponent<Text>();
        m_txtCurShengMingValue = forgeSuitPage.Find("Win/Current/txtCurShengMingValue").GetComponent<Text>();
        m_txtCurScore = forgeSuitPage.Find("Win/Current/txtCurShangHaiValue").GetComponent<Text>();
        lbl_curDes = forgeSuitPage.Find("Win/Current/curDes").GetComponent<Text>();
        sp_curSingleStar = forgeSuitPage.Find("Win/Current/SingleStart/Stars").GetComponent<Image>();
        sp_curDoubleStar = forgeSuitPage.Find("Win/Current/DoubleStart/Stars").GetComponent<Image>();
        _arrow = forgeSuitPage.Find("Win/Next/Arrow").gameObject;
        curSingleStart = forgeSuitPage.Find("Win/Current/SingleStart");
        curDoubleStart = forgeSuitPage.Find("Win/Current/DoubleStart");
        nextSingleStart = forgeSuitPage.Find("Win/Next/SingleStart");
        nextDoubleStart = forgeSuitPage.Find("Win/Next/DoubleStart");
        btn_closeSuit.onClick.AddListener(CloseSuitPage);
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    private void CloseSuitPage()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        forgeSuitPage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Chooses one of three layouts from the current level. With -1, only level 1 is shown as the
    /// next target. At or above the table size, only the top level is shown as current. Otherwise
    /// both the current and the next level are shown; for example, with 10 levels and level 4,
    /// current is 4 and next is 5.
    /// </summary>
    public void RefreshSuitUI(int currentTaoZhuangLevel, int nextLevelNotAchieveCount)
    {
        occup = string.Empty;
        liliang = occup + GameGlobal.GetLang("力量 +");
        zhili = occup + GameGlobal.GetLang("智力 +");
        minjie = occup + GameGlobal.GetLang("敏捷 +");
        tili = occup + GameGlobal.GetLang("体力 +");
        SetComponent(currentTaoZhuangLevel);
        if (currentTaoZhuangLevel == -1)
        {
            SetNextSuitInfo(1, nextLevelNotAchieveCount, false, false);
        }
        else if (currentTaoZhuangLevel >= DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic.Count)
        {
            SetCurSuitInfo(DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic.Count, nextLevelNotAchieveCount, false);
        }
        else
        {
            SetCurSuitInfo(currentTaoZhuangLevel, nextLevelNotAchieveCount, true);
            SetNextSuitInfo(currentTaoZhuangLevel + 1, nextLevelNotAchieveCount, false, true);
        }
    }

    /// <summary>
    /// Mirrors RefreshSuitUI's three cases. With a single block, the background is size1 high and
    /// the block sits at the origin. With both blocks, it is size2 high, the next block is moved
    /// down 232 units, and the arrow between them is shown.
    /// </summary>
    private void SetComponent(int suitId)
    {
        _arrow.SetActive(false);
        if (suitId == -1)
        {
            Bak.sizeDelta = new Vector2(Bak.sizeDelta.x, size1);
            NextLevelContainer.transform.localPosition = new Vector3(0f, 0f, 0f);
            CurLevelContainer.SetActive(false);
            NextLevelContainer.SetActive(true);
        }
        else if (suitId >= DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic.Count)
        {
            Bak.sizeDelta = new Vector2(Bak.sizeDelta.x, size1);
            CurLevelContainer.transform.localPosition = new Vector3(0f, 0f, 0f);
            CurLevelContainer.SetActive(true);
            NextLevelContainer.SetActive(false);
        }
        else
        {
            Bak.sizeDelta = new Vector2(Bak.sizeDelta.x, size2);
            CurLevelContainer.transform.localPosition = new Vector3(0f, 0f, 0f);
            NextLevelContainer.transform.localPosition = new Vector3(0f, -232f, 0f);
            CurLevelContainer.SetActive(true);
            NextLevelContainer.SetActive(true);
            _arrow.SetActive(true);
        }
    }

    /// <summary>
    /// A level missing from the table returns early and leaves the previous texts. A reached level
    /// shows EquipCount/EquipCount. isDouble true shows the SingleStart star group and false shows
    /// DoubleStart. PerfectStar is parsed with float.Parse, which throws on a non-numeric value.
    /// </summary>
    private void SetCurSuitInfo(int suitId, int nextLevelNotAchieveCount, bool isDouble)
    {
        ForgeSuitNode node = null;
        if (!DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic.TryGetValue(suitId, out node))
        {
            return;
        }
        m_txtCurBuffValue.text = string.Format(GameGlobal.GetLang("{0}: {1}/{2}"), GameGlobal.GetLang(node.Name), node.EquipCount, node.EquipCount);
        m_txtCurShengMingValue.text = GetDesc(node);
        m_txtCurScore.text = GameGlobal.GetLang("装备评分") + " +" + node.SuitScore;
        lbl_curDes.text = string.Format(GameGlobal.GetLang("穿戴{0}件强化{1}级"), node.EquipCount, node.ForgeLevel);
        Image starImage = null;
        if (isDouble)
        {
            starImage = sp_curSingleStar;
            curSingleStart.gameObject.SetActive(true);
            curDoubleStart.gameObject.SetActive(false);
        }
        else
        {
            starImage = sp_curDoubleStar;
            curSingleStart.gameObject.SetActive(false);
            curDoubleStart.gameObject.SetActive(true);
        }
        GlobalMethod.SetForgeStarSprite(starImage, GameGlobal.CalEquipForgeStarLevel1(node.ForgeLevel), float.Parse(node.PerfectStar));
    }

    /// <summary>
    /// The worn count shows how close the next level is. Worn goods that count toward the suit are
    /// tallied, then the not-yet-qualified count is subtracted. For example, 8 counted and 3 short
    /// shows "5/EquipCount". With nothing worn it stays 0. isZero forces a 0 perfect-star value;
    /// both calls in RefreshSuitUI pass false.
    /// </summary>
    private void SetNextSuitInfo(int suitId, int nextLevelNotAchieveCount, bool isZero, bool isDouble)
    {
        ForgeSuitNode node = null;
        if (!DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic.TryGetValue(suitId, out node))
        {
            return;
        }
        int wearCount = 0;
        Dictionary<long, GoodsData> usingGoods = GlobalMethod.GetUsingGoodsDataList();
        if (usingGoods.Count > 0)
        {
            foreach (KeyValuePair<long, GoodsData> kv in usingGoods)
            {
                if (!GameGlobal.IsCalcTaoZhuangProps(kv.Value))
                {
                    continue;
                }
                wearCount++;
            }
            wearCount -= nextLevelNotAchieveCount;
        }
        m_txtNextBuffValue.text = string.Format(GameGlobal.GetLang("下一级: {0}: {1}/{2}"), GameGlobal.GetLang(node.Name), wearCount, node.EquipCount);
        m_txtNextShengMingValue.text = GetDesc(node);
        m_txtNextScore.text = GameGlobal.GetLang("装备评分") + " +" + node.SuitScore;
        lbl_nextDes.text = string.Format(GameGlobal.GetLang("穿戴{0}件强化{1}级"), node.EquipCount, node.ForgeLevel);
        float perfectStar = !isZero ? float.Parse(node.PerfectStar) : 0f;
        Image starImage = null;
        if (isDouble)
        {
            starImage = sp_nextSingleStar;
            nextSingleStart.gameObject.SetActive(true);
            nextDoubleStart.gameObject.SetActive(false);
        }
        else
        {
            starImage = sp_nextDoubleStar;
            nextSingleStart.gameObject.SetActive(false);
            nextDoubleStart.gameObject.SetActive(true);
        }
        GlobalMethod.SetForgeStarSprite(starImage, GameGlobal.CalEquipForgeStarLevel1(node.ForgeLevel), perfectStar);
    }

    /// <summary>
    /// Joins the four stat lines with newlines and no trailing newline; it depends on the labels
    /// RefreshSuitUI set just before.
    /// </summary>
    private string GetDesc(ForgeSuitNode node)
    {
        _str = new StringBuilder();
        _str.Append(liliang);
        _str.Append(node.Strength);
        _str.Append("\n");
        _str.Append(zhili);
        _str.Append(node.Intelligence);
        _str.Append("\n");
        _str.Append(minjie);
        _str.Append(node.Dexterity);
        _str.Append("\n");
        _str.Append(tili);
        _str.Append(node.Constitution);
        return _str.ToString();
    }

    #endregion

    /// <summary>
    /// The three toggles feed PackUnlockSelectedChange; OK sends the request, while Cancel and
    /// Close only hide the popup.
    /// </summary>
    private void GetUnlockPageComponents()
    {
        btn_OK = packUnlockPage.Find("OK").GetComponent<Button>();
        btn_Cancel = packUnlockPage.Find("Cancel").GetComponent<Button>();
        btn_closeUnlock = packUnlockPage.Find("Close").GetComponent<Button>();
        toggle_UnlockOne = packUnlockPage.Find("Group/Toggle_1").GetComponent<Toggle>();
        toggle_UnlockOneRow = packUnlockPage.Find("Group/Toggle_2").GetComponent<Toggle>();
        toggle_UnlockAll = packUnlockPage.Find("Group/Toggle_3").GetComponent<Toggle>();

        btn_OK.onClick.AddListener(SendUnlockPack);
        btn_Cancel.onClick.AddListener(HideUnlockPage);
        btn_closeUnlock.onClick.AddListener(HideUnlockPage);
        toggle_UnlockOne.onValueChanged.AddListener((isOn)=>
        {
	        PackUnlockSelectedChange(isOn, toggle_UnlockOne);
        });
        toggle_UnlockOneRow.onValueChanged.AddListener((isOn)=>
        {
	        PackUnlockSelectedChange(isOn, toggle_UnlockOneRow);
        });
        toggle_UnlockAll.onValueChanged.AddListener((isOn)=>
        {
	        PackUnlockSelectedChange(isOn, toggle_UnlockAll);
	
        });
    }

    /// <summary>
    /// Only the on transition records a choice; the matching off event from the toggle that lost
    /// selection is ignored.
    /// </summary>
    private void PackUnlockSelectedChange(bool isOn, Toggle toggle)
    {
        if (isOn)
        {
            if (playPackUnlockPage)
            {
                GlobalMethod.PlayUISound("ui_10", "ui");
            }
            if (toggle == toggle_UnlockOne)
                nowUnlockType = 1;
            else if (toggle == toggle_UnlockOneRow)
                nowUnlockType = 2;
            else if (toggle == toggle_UnlockAll)
                nowUnlockType = 3;
        }
    }

    /// <summary>
    /// Clearing the flag keeps the next ShowUnlockPackWin's toggle resets silent.
    /// </summary>
    private void HideUnlockPage()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        packUnlockPage.gameObject.SetActive(false);
        playPackUnlockPage = false;
    }

    /// <summary>
    /// 解锁背包
    /// </summary>
    private void SendUnlockPack()
    {
        if (nowUnlockType <= 0)
        {
            return;
        }
        int unlockGridNum = 0;
        int unlockPrice = 0;
        switch (nowUnlockType)
        {
            case 1:
                unlockGridNum = 1;
                unlockPrice = GlobalMethod.GetExtBagGridNeedYuanBao(unlockGridNum, 0, BaoGuoMode.None);
                break;
            case 2:
                // Unlocks just enough cells to complete the current row; see GetRowRestCount.
                unlockGridNum = GetRowRestCount();
                unlockPrice = GlobalMethod.GetExtBagGridNeedYuanBao(unlockGridNum, 0, BaoGuoMode.None);
                break;
            case 3:
                // Unlocks everything up to the bag maximum, so the count is the maximum minus the
                // current capacity.
                unlockGridNum = GlobalMethod.MaxBagGridNum - GlobalMethod.GetSelfBagCapacity();
                unlockPrice = GlobalMethod.GetExtBagGridNeedYuanBao(unlockGridNum, 0, BaoGuoMode.None);
                break;
        }
        // 花费
        int haveMoneys = PlayerInfo.GetInt(PlayerInfo.Type.Money3);
        if (unlockPrice > haveMoneys)
        {
            HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money3);
        }
        else
        {
            HintMsgView.ShowNetWaiting(30, 1);
            GameNetworkManager.SpriteExtBagNumByYuanBao(unlockGridNum, 2, unlockPrice);
        }
        HideUnlockPage();
    }

    /// <summary>
    /// Turns on the one-cell option, which makes its listener set nowUnlockType to 1 if the toggle
    /// changed. It then writes each option's price into its label before opening the popup.
    /// </summary>
    private void ShowUnlockPackWin()
    {
        toggle_UnlockOne.isOn = true;
        toggle_UnlockOneRow.isOn = false;
        toggle_UnlockAll.isOn = false;
        int unlockGridNum = 1;
        int unlockPrice = GlobalMethod.GetExtBagGridNeedYuanBao(unlockGridNum, 0, BaoGuoMode.None);
        toggle_UnlockOne.transform.Find("Label").GetComponent<Text>().text = StringUtil.substitute(
                                                            GameGlobal.GetLang("花费<color=#e8df91>{0}</color>水晶开启一格背包"), unlockPrice);

        unlockGridNum = GetRowRestCount();
        unlockPrice = GlobalMethod.GetExtBagGridNeedYuanBao(unlockGridNum, 0, BaoGuoMode.None);
        toggle_UnlockOneRow.transform.Find("Label").GetComponent<Text>().text = StringUtil.substitute(
                                                            GameGlobal.GetLang("花费<color=#e8df91>{0}</color>水晶开启一排背包"), unlockPrice);

        unlockGridNum = GlobalMethod.MaxBagGridNum - GlobalMethod.GetSelfBagCapacity();
        unlockPrice = GlobalMethod.GetExtBagGridNeedYuanBao(unlockGridNum, 0, BaoGuoMode.None);
        toggle_UnlockAll.transform.Find("Label").GetComponent<Text>().text = StringUtil.substitute(
                                                            GameGlobal.GetLang("花费<color=#e8df91>{0}</color>水晶开启所有背包"), unlockPrice);
        packUnlockPage.gameObject.SetActive(true);
        playPackUnlockPage = true;
    }

    /// <summary>
    /// Returns the smallest count of at least 1 that brings the capacity to a multiple of the row
    /// width. With 5 per row, a capacity of 37 gives 3 (up to 40), and 35 gives 5, a full new row.
    /// The row width must be positive for the modulo.
    /// </summary>
    private int GetRowRestCount()
    {
        int bagCapacity = GlobalMethod.GetSelfBagCapacity();
        int count = 1;
        while ((bagCapacity + count) % GlobalMethod.BagGridCountOneRow != 0)
        {
            count += 1;
        }
        return count;
    }


    /// <summary>
    /// Keeps trying to fetch the leader model while it is missing. In warehouse mode it slides the
    /// left list by speed * deltaTime, clamped so it lands exactly on the target and then stops. At
    /// 400 units/s and 0.02 s per frame that is 8 units per frame, so one 434-unit page takes about
    /// 55 frames.
    /// </summary>
    public void Update()
    {
        if (oldRole == null)//如果原来的没了 重新取一遍UI模型类            
        {
            oldRole = NKForeverCachMgr.Instance.GetShowLeaderAvatarModel(true);
        }

        if (m_PackState == PackState.Warehouse && _isMoving)
        {
            float oldX = _wareHouseLeftListRoot.localPosition.x;
            if (oldX == _targetPosX)
            {
                _isMoving = false;
            }
            else
            {
                float nextX = 0;
                if (oldX < _targetPosX)
                {
                    nextX = oldX + _wareMoveSpeed*Time.deltaTime;
                    nextX = nextX < _targetPosX ? nextX : _targetPosX;
                }
                else
                {
                    nextX = oldX - _wareMoveSpeed * Time.deltaTime;
                    nextX = nextX > _targetPosX ? nextX : _targetPosX;
                }
                _wareHouseLeftListRoot.localPosition =
                    new Vector3(nextX, _wareHouseLeftListRoot.localPosition.y,
                                _wareHouseLeftListRoot.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Turns the model about Y by -delta.x degrees (-0.5 * 2 = -1 per pixel), measured from the
    /// previous drag event. Dragging 30 px to the right gives -30 degrees. The turn is multiplied
    /// on the left, so it is about the parent's axis.
    /// </summary>
    private void DragModel(PointerEventData eventdata)
    {
        Vector2 delta = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        if (oldRole == null)//如果原来的没了 重新取一遍UI模型类            
        {
            oldRole = NKForeverCachMgr.Instance.GetShowLeaderAvatarModel(true);
        }

        if (oldRole != null)
        {
            oldRole.transform.localRotation = Quaternion.Euler(0.0f, (-0.5f) * delta.x*2 , 0.0f)* oldRole.transform.localRotation;
        }
    }

    /// <summary>
    /// Stores the start point so the first DragModel delta is measured from where the press began.
    /// </summary>
    private void DragModelBegin(PointerEventData eventdata)
    {
        _dragStartPos = eventdata.position;
    }

    /// <summary>
    /// Allows one warehouse tidy per packTidyDelta (3) seconds on a timer separate from the bag's.
    /// With the last tidy at 100 s and now 102 s, 2 &lt; 3, so it only shows the hint. The request
    /// targets the current tab.
    /// </summary>
    private void TidyWareHouse()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        long tidyTimeWarE = TimeManager.GetCorrectLocalTime() / 1000;
        if (tidyTimeWarE - lastTidyTimeWareHouse < packTidyDelta)
        {
            HintMsgView.Hint(GameGlobal.GetLang("仓库整理过快，请歇会"));
            return;
        }
        lastTidyTimeWareHouse = tidyTimeWarE;
        GameNetworkManager.WareHouseTidy(WarehouseTabNow);
    }

    /// <summary>
    ///  选择仓库
    /// </summary>
    private void SelectWareTab(GameObject sender)
    {
        if (sender.name == "SelectTab_1")
        {
            if (!WarehousePageIsUnlocked(0))
                return;
            WarehouseTabNow = 0;
        }
        else if (sender.name == "SelectTab_2")
        {
            if (!WarehousePageIsUnlocked(1))
                return;
            WarehouseTabNow = 1;
        }
        else if (sender.name == "SelectTab_3")
        {
            if (!WarehousePageIsUnlocked(2))
                return;
            WarehouseTabNow = 2;
        }

        GlobalMethod.PlayUISound("ui_4", "ui");
        ChangeWareTabSelect(false);
        MoveToWarehousePage(WarehouseTabNow);
    }

    /// <summary>
    /// Sets the tab from t[0] without an unlock check; MoveToWarehousePage steps back to an
    /// unlocked page if needed.
    /// </summary>
    void SetHouseIndex(LogicEventType e, params object[] t)
    {
        int index = (int)t[0];
        WarehouseTabNow = index;
        MoveToWarehousePage(WarehouseTabNow);
    }

    /// <summary>
    /// 判断仓库是否解锁
    /// </summary>
    /// <param name="index">0.1.2</param>
    /// <returns></returns>
    private bool WarehousePageIsUnlocked(int index, bool showTips = true)
    {
        List<WareHousePart> whoreHouse = GameGlobal.Data.CurrentSession.roleData.WareHouse.whoreHouse;
        if (whoreHouse == null)
        {
            if (showTips)
            {
                ShowConfirm4Unlock(index);
            }
            return false;
        }

        foreach (WareHousePart house in whoreHouse)
        {
            if (house.tabsIndex == index && house.state == 0)
            {
                if (showTips)
                {
                    ShowConfirm4Unlock(index);
                }
                return false;
            }
        }
        return true;
    }

    //试着解锁
    void TryToUnlockWareHouse(LogicEventType e, params object[] t)
    {
        List<WareHousePart> whoreHouse = GameGlobal.Data.CurrentSession.roleData.WareHouse.whoreHouse;
        for(int i = 0; i < whoreHouse.Count; i++)
        {
            if (whoreHouse[i].state == 0)
            {
                WarehousePageIsUnlocked(i);
                break;
            }
        }
    }

    /// <summary>
    /// 确认解锁仓库
    /// </summary>
    private void ShowConfirm4Unlock(int num)
    {
        int index = -1;
        List<WareHousePart> whoreHouse = GameGlobal.Data.CurrentSession.roleData.WareHouse.whoreHouse;

        for (int i = 0; i < whoreHouse.Count; i++)
        {
            if (whoreHouse[i].tabsIndex == i && whoreHouse[i].state == 0)
            {
                index = i;
                break;
            }
        }

        if (index > 0)
        {
            unlockWareHouseIndex = index;
            var deblockInfo =
                DataTableManager.Get<ConfigWareHouseConfig>()
                                .GetWareHouseconfigByIndex(index)
                                .deblockNumConsume.Split(',');
            string[] cancelOrcommit = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            string msg = string.Format(GameGlobal.GetLang("是否消耗{0}绑金/金币开启下一仓库？") + "    ", deblockInfo[1]);
            string lengmsg = GlobalMethod.ChangeStrColor("\r\n" + GameGlobal.GetLang("(绑金不足自动扣除金币)"), "1df26d");
            GlobalMethod.PlayUISound("tankuang", "ui");
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg + lengmsg, cancelOrcommit, CoinMsgBoxCallBack);
        }
        else
        {
            GlobalMethod.PlayUISound("tankuang", "ui");
            string[] cancelOrcommit = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"),
                                 string.Format(
                                     GameGlobal.GetLang("解锁仓库需要达到VIP{0},是否前去充值？"),
                                     DataTableManager.Get<ConfigWareHouseConfig>().GetWareHouseConfigBase().VipOpenLevel),
                                 cancelOrcommit,
                                 VIPLevelMsgBoxCallBack);
        }
    }

    /// <summary>
    /// Only button 2 (confirm) sends the unlock, for the index ShowConfirm4Unlock stored; 1 and 3
    /// do nothing.
    /// </summary>
    private void CoinMsgBoxCallBack(int i)
    {
        switch (i)
        {
            case 1:
                break;
            case 2:
                GameNetworkManager.WareHouseDeBlocking(unlockWareHouseIndex);
                break;
            case 3:
                break;
        }
    }

    /// <summary>
    /// Only button 2 (confirm) opens the recharge shop on the top-up tab.
    /// </summary>
    private void VIPLevelMsgBoxCallBack(int i)
    {
        switch (i)
        {
            case 1:
                break;
            case 2:
                UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi), false);
                break;
            case 3:
                break;
        }
    }


    private void ChangeWareTabSelect()
    {
        ChangeWareTabSelect(true);
    }

    /// <summary>
    /// Flips the dropdown and its backdrop button together, so each press opens or closes both. The
    /// arrow turns to 90 degrees only when the dropdown ends up open. The label always shows the
    /// current tab number, 1-based.
    /// </summary>
    private void ChangeWareTabSelect(bool playsound)
    {
        if (playsound)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        }

        text_btnWarehouseNow.text = GameGlobal.GetLang("仓库") + (WarehouseTabNow + 1);
        _warehouseBtnContent.gameObject.SetActive(!_warehouseBtnContent.gameObject.activeSelf);
        btn_CloseSelectBg.gameObject.SetActive(!btn_CloseSelectBg.gameObject.activeSelf);
        if (_warehouseBtnContent.gameObject.activeInHierarchy)
        {
            Transform t = btn_WarehouseNow.GetComponent<Transform>().Find("Arrow");
            Vector3   now = t.localEulerAngles;
            now.z               = 90;
            t.localRotation     = Quaternion.Euler(now);
        }
    }

    /// <summary>
    /// 整理背包
    /// </summary>
    private void SpriteResetBag()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        long tidyTime = TimeManager.GetCorrectLocalTime() / 1000;
        if (tidyTime - lastTidyTime < packTidyDelta)
        {
            HintMsgView.Hint(GameGlobal.GetLang("背包整理过快，请歇会"));
            return;
        }
        lastTidyTime = tidyTime;
        StopCommonCd();
        GameNetworkManager.SpriteResetBag();
    }

    /// <summary>
    /// 窗口显示前会修改"右侧"状态
    /// </summary>
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        _proScore = 0;

        txtUnlockDress.text = DataTableManager.Get<ConfigSystemParams>().GetDressUnlockLevel() + GameGlobal.GetLang("级解锁");
        txtUnlockDress.gameObject.SetActive(GameGlobal.Data.roleData.Level < DataTableManager.Get<ConfigSystemParams>().GetDressUnlockLevel());

        // The context payload must be an ExContext; any other type makes this cast throw.
        ExContext data = (ExContext)context.ViewType.Data;
        switch (data.state)
        {
            case PackState.Warehouse:
                // Turning the toggle on fires OnPackValueChanged, which switches to warehouse mode
                // and sends the open request. If the toggle is already on, no event fires and the
                // mode is left as it was.
                btn_Warehouse.isOn = true;
                break;
            default:
                // Assigning Pack rebuilds the bag and body pages through InitPackState before
                // cooldown timers are restored.
                PackState = PackState.Pack;
                ResetCommonCd(LogicEventType.NONE);
                break;
        }
        CloseSuitPage();
        CloseAttribute();
        // The tab is reset to 0 and the list's x is set to 0, which is page 0's position, so the
        // warehouse always reopens on the first page.
        WarehouseTabNow = 0;
        _wareHouseLeftListRoot.localPosition = new Vector3(0,_wareHouseLeftListRoot.localPosition.y,_wareHouseLeftListRoot.localPosition.z);
        if (data.context != null)
        {
            UISystem.Push(data.context, false);
        }

        // Shows the cached leader model before the intro animation, so the model is in place as
        // the body skeleton plays.
        ShowRoleModel(true);
        playSpine();
        _RolePoint.gameObject.SetActive(true);
        itemRoot.transform.localPosition = new Vector3(itemRoot.transform.localPosition.x, 0f, itemRoot.transform.localPosition.z);
    }

    /// <summary>
    /// Coming back from a pushed view puts the cached model back at the role point and refreshes
    /// the corner marks, which only act in Pack mode.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        ShowRoleModel(true);
		RefreshPackCorners(LogicEventType.EVE_RefreshPackCornerGROUP_UI, null);
    }

    void OnEnable()
    {
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Turning the coin bar off and on restarts its OnEnable logic on each entry; coin is set
        // by an async callback, and on the first entry it may still be loading (it wakes as it comes).
        if (coin != null)
        {
            coin.gameObject.SetActive(false);
            coin.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 外观
    /// </summary>
    private void OpenFashionDress()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        if (GameGlobal.Data.roleData.Level >=
            DataTableManager.Get<ConfigSystemParams>().GetDressUnlockLevel())
        {
            UISystem.Push(new DecorateContext(DecorateState.FashionDress), false);
        }
    }

    //预备退出，使界面相关的GameObject还活着
    public override void PreExit()
    {
        base.PreExit();
    }

    /// <summary>
    /// Stops cooldown timers and clears the highlight. The leader model is handed back only if it
    /// is still parented under this view's role point.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        StopCommonCd();
        unSecItem();
        base.OnExit(context);
        if (oldRole != null)
        {
            if (oldRole.transform.parent == _RolePoint)
                NKRolesSpore.Instance.OnSetLeaderModelBack(false);
        }
    }
    
    
    /// <summary>
    /// 因为pop 导致队起顺序不对
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitOnExit()
    {
        yield return new WaitForFixedUpdate();
        StopCommonCd();
        unSecItem();
        
        base.OnExit(context);
        if (oldRole != null)
        {
            if (oldRole.transform.parent == _RolePoint)
                NKRolesSpore.Instance.OnSetLeaderModelBack(false);
        }
    }

    /// <summary>
    /// Only the 35 shared bag cells in m_ItemList are returned to the pool here.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (oldRole != null)
        {
            if (oldRole.transform.parent == _RolePoint)
                NKRolesSpore.Instance.OnSetLeaderModelBack(false);
        }

        PackItemPool.Instance.RecycleCells(m_ItemList);
    }

    /// <summary>
    /// Clears the recycle selection and tells the server the warehouse is closed. It then pops the
    /// view if the UI system lists it as open, and otherwise just deactivates it.
    /// </summary>
    void BtnCloseCallBack()
    {
        _secList.Clear();
        GameNetworkManager.CLOSEWAREHOUSE();
        if (UISystem.IsUIOpen(UIType.PackView))
        {
            UISystem.Pop(UIType.PackView);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 背包中的物品
    /// </summary>
    private void SetItemDic()
    {
        goodsDicInBag.Clear();
        List<GoodsData> goodDatas = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
        if (goodDatas == null)
        {
            return;
        }
        foreach (var data in goodDatas)
        {
            if (data == null)
            {
                continue;
            }
            if (data.Site == 0 && data.Using <= 0)
            {
                goodsDicInBag[data.BagIndex] = data;
            }
        }
    }

    /// <summary>
    /// 角色身上装备
    /// </summary>
    private void SetItemsOnbody()
    {
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }
        goodsDicOnBody.Clear();
        List<GoodsData> goodDatas = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
        if (goodDatas == null)
        {
            return;
        }
        foreach (var data in goodDatas)
        {
            // 法宝不应该放进角色装备中
            if (data.Using > 0 && !MagicWeaponManager.Instance.IsMagicWeapon(data.GoodsID))
            {
                goodsDicOnBody.Add(data.Id, data);
            }
        }
    }

    /// <summary>
    /// Groups every warehouse part's goods by tabsIndex, creating a tab's inner dictionary on its
    /// first good. Parts with no goods get no entry, which GetGoodsDataInWarehouse reads as empty.
    /// </summary>
    private void SetWearHouseItem()
    {
        goodsDicInWarehouse.Clear();
        if (GameGlobal.Data.CurrentSession.roleData.WareHouse != null)
        {
            List<WareHousePart> wareHouses = GameGlobal.Data.CurrentSession.roleData.WareHouse.whoreHouse;
            if (wareHouses == null)
                return;
            for (int i = 0; i < wareHouses.Count; i++)
            {
                if (wareHouses[i].GoodList != null)
                {
                    foreach (var gd in wareHouses[i].GoodList)
                    {
                        if (!goodsDicInWarehouse.ContainsKey(wareHouses[i].tabsIndex))
                        {
                            goodsDicInWarehouse.Add(wareHouses[i].tabsIndex, new Dictionary<int, GoodsData>());
                        }
                        goodsDicInWarehouse[wareHouses[i].tabsIndex][gd.BagIndex] = gd;
                    }
                }
            }
        }
    }

    #region Wearhouse
    /// <summary>
    /// Uses gd.BagIndex directly as a position in m_ItemList and clears the cell unless the good is
    /// in the bag and unused.
    /// </summary>
    void RefreshWearhousePageNoReset(GoodsData gd)
    {
        if (m_PackState != PackState.Warehouse)
        {
            return;
        }
        m_ItemList[gd.BagIndex].GoodInfo = (gd.Site == 0 && gd.Using == 0) ? gd : null;
    }

    /// <summary>
    /// 通过Ingangoods 传值刷新仓库
    /// 数据来自仓库操作等
    /// </summary>
    void UpdateWearhousePage(LogicEventType e, params object[] t)
    {
        bool reset = (bool)t[0];
        refreshPackItems(reset);
        refreshWearhousePage(reset, null);
    }

    void UpdateWearhousePage(bool reset)
    {
        if (m_PackState != PackState.Warehouse)
        {
            return;
        }
        refreshWearhousePage(reset, null);
    }

    /// <summary>
    /// 通过Lua脚本 刷新仓库
    /// 数据源直接来自服务器
    /// </summary>
    void RefreshWearhousePage(LogicEventType e, params object[] t)
    {
        bool reset = (bool)t[0];
        List<GoodItemSimple> goodItem = (List<GoodItemSimple>)t[1];
        refreshWearhousePage(reset, goodItem);

    }

    /// <summary>
    /// 背包刷新物品
    /// </summary>
    /// <param name="reset"></param>
    /// <param name="goodItem">记录需要刷新的 index</param>
    void refreshWearhousePage(bool reset, List<GoodItemSimple> goodItem)
    {
        if (m_PackState != PackState.Warehouse)
        {
            return;
        }
        SetWearHouseItem();
        if (!reset)
        {
            SetItemDic();
            resetItemInRightWarehouse();
            _rightWearhouseRoot.InitContent();
        }
        else if (goodItem != null && goodItem.Count != 0)
        {
            for (int i = 0; i < goodItem.Count; i++)
            {
                GoodItemSimple item = goodItem[i];
                PackItem pi = null;
                for (int index2 = 0; index2 < m_ItemList.Count; index2++)
                {
                    if (m_ItemList[index2].index == item.bagIndexPack)
                    {
                        pi = m_ItemList[index2];
                    }
                }
                if (pi != null)
                {
                    pi.GoodInfo = null;
                    if (goodsDicInBag.ContainsKey(item.bagIndexPack))
                    {
                        goodsDicInBag.Remove(item.bagIndexPack);
                    }
                }
            }
        }
        RefreshLeftWarehouseOnly();
    }

    /// <summary>
    /// Reparents every shared cell under the right warehouse list, clears selection and cooldown,
    /// and sets double-click to store into the current tab.
    /// </summary>
    private void resetItemInRightWarehouse()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].gameObject.SetActive(true);
            m_ItemList[i]._packItemType = PackItemType.WarehouseRight;
            m_ItemList[i].transform.SetParent(_rightWearhouseRoot.transform,false);
            m_ItemList[i].SecMask = CheckedInPackItem.Unchecked;
            m_ItemList[i].CountTime = 0.0f;
            SetEventWareHouse(m_ItemList[i],false);
        }
    }

    /// <summary>
    /// Cells at or above the role's BagNum show as locked. With BagNum 30, cells 30 to 34 are
    /// locked.
    /// </summary>
    private void RightWarehouseSetItem(GameObject obj, int index)
    {
        GoodsData gd = null;
        goodsDicInBag.TryGetValue(index, out gd);
        PackItem pi = obj.GetComponent<PackItem>();
        pi._packItemType = PackItemType.WarehouseRight;
        pi.GoodInfo = gd;
        pi.SetSecState(false);
        SetEventWareHouse(pi,false);
        if (index < GameGlobal.Data.CurrentSession.roleData.BagNum)
        {
            pi.UnLockState = PackItemUnlockState.Unlock;
        }
        else
        {
            pi.UnLockState = PackItemUnlockState.Lock;
        }
    }

    /// <summary>
    /// 刷新DicInWarehouse中的物品
    /// </summary>
    private void RefreshLeftWarehouseOnly()
    {
        _warehouseBtnContent.gameObject.SetActive(true);
        btn_CloseSelectBg.gameObject.SetActive(true);
        SetTabBtnStatu();
        ChangeWareTabSelect(false);
        // 初始化所有gobject和item
        WareHouseConfigBase config = DataTableManager.Get<ConfigWareHouseConfig>().GetWareHouseConfigBase();

        if (m_LeftWarehouseItemList.Count == 0)
        {
            for (int i = 0; i < config.MaxNum; i++)
            {
                if (_wareHouseLeft != null)
                {
                    GameObject warehouseGo = UnityEngine.Object.Instantiate(_wareHouseLeft);
                    warehouseGo.transform.SetParent(_wareHouseLeftListRoot, false);
                    warehouseGo.transform.localScale = Vector3.one;
                    warehouseGo.transform.SetAsLastSibling();
                    m_leftWarehouseList.Add(warehouseGo);
                    m_LeftWarehouseItemList.Add(new List<PackItem>());

                    // 生成仓内物品
                    for (int j = 0; j < config.Row * config.Colum; j++)
                    {
                        PackItem item = PackItemPool.Instance.GetPackItem();
                        item.transform.SetParent(warehouseGo.transform.Find("Viewport/Content"), false);
                        item.transform.localScale = Vector3.one;
                        item.name = "item" + i + "_" + j;
                        item.transform.SetAsLastSibling();
                        item.gameObject.SetActive(true);
                        if (item != null)
                        {
                            item._packItemType = PackItemType.InWarehouse;
                            item.UnLockState = PackItemUnlockState.Lock;
                            m_LeftWarehouseItemList[i].Add(item);
                            RegisterItemClick(item);  
                            // Only cells that hold a good get the take-out double-click; empty
                            // cells have none set here.
                            item.GoodInfo = GetGoodsDataInWarehouse(i, j);
                            if (item.GoodInfo!=null)
                                SetEventWareHouse(item, true);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < m_LeftWarehouseItemList.Count; i++)
            {
                for (int j = 0; j < m_LeftWarehouseItemList[i].Count; j++)
                {
                    m_LeftWarehouseItemList[i][j].GoodInfo = GetGoodsDataInWarehouse(i,j);
                    if (m_LeftWarehouseItemList[i][j].GoodInfo!=null)
                        SetEventWareHouse(m_LeftWarehouseItemList[i][j], true);
                }
            }
        }

        // 解锁仓库中的格子
        List<WareHousePart> warehouseList = GameGlobal.Data.CurrentSession.roleData.WareHouse.whoreHouse;
        if (warehouseList == null)
        {
            return;
        }
        foreach (var house in warehouseList)
        {
            if (m_LeftWarehouseItemList.Count > house.tabsIndex)
            {
                for (int i = 0; i < m_LeftWarehouseItemList[house.tabsIndex].Count; i++)
                {
                    // A position value of 0 means unlocked; the array must have at least as many
                    // entries as the page has cells.
                    m_LeftWarehouseItemList[house.tabsIndex][i].UnLockState =
                        house.position[i] == 0 ? PackItemUnlockState.Unlock : PackItemUnlockState.Lock;
                }
            }
        }
        SetWarehouseActive();
    }

    /// <summary>
    /// Steps down from the requested tab to the nearest unlocked one before setting the target.
    /// With tab 2 locked and tab 1 open, the target is -434. The label still shows WarehouseTabNow,
    /// not the stepped index.
    /// </summary>
    private void MoveToWarehousePage(int index)
    {
        _isMoving = true;
        while (!WarehousePageIsUnlocked(index, false))
        {
            index--;
        }
        _targetPosX = -index * WareHouseSize;
        text_btnWarehouseNow.text = GameGlobal.GetLang("仓库") + (WarehouseTabNow + 1);
    }

    private void OnDragWareHouseBegin(PointerEventData eventdata)
    {
        beginPoint = eventdata.position;
    }

    private void OnDragWareHouse(UnityEngine.EventSystems.PointerEventData eventdata)
    {
        EndPoint = eventdata.position;
    }

    /// <summary>
    /// A swipe to the left (begin x greater than end x) beyond 100 px goes to the next tab, and one
    /// to the right goes to the previous tab. The result is clamped to 0 to 2. For example, a drag
    /// from 500 to 350 is 150 px, which moves tab 0 to 1. A locked target is ignored with no
    /// prompt.
    /// </summary>
    private void OnDragWareHouseEnd()
    {
        float lenght = Mathf.Abs(beginPoint.x - EndPoint.x);
        int next = WarehouseTabNow;
        if (beginPoint.x > EndPoint.x && lenght > lenghtValue)
        {
            next++;
        }
        else if (beginPoint.x < EndPoint.x && lenght > lenghtValue)
        {
            next--;
        }

        next = Mathf.Max(next, 0);
        next = Mathf.Min(next, 2);

        if (!WarehousePageIsUnlocked(next, false))
        {
            return;
        }
        WarehouseTabNow = next;
        MoveToWarehousePage(WarehouseTabNow);
    }

    /// <summary>
    /// 设置仓库活跃状态
    /// </summary>
    private void SetWarehouseActive()
    {
        for (int i = 0; i < m_leftWarehouseList.Count; i++)
        {
            bool b = WarehousePageIsUnlocked(i, false);
            m_leftWarehouseList[i].SetActive(b);
            _wareHouseLeftPointList[i].gameObject.SetActive(b);
        }
    }

    /// <summary>
    /// Exactly one dot, the one at WarehouseTabNow, shows its Select child; the others show
    /// UnSelect.
    /// </summary>
    private void RefreshWarehousePoint()
    {
        for (int i = 0; i < _wareHouseLeftPointList.Count; i++)
        {
            Transform item = _wareHouseLeftPointList[i];
            if (WarehouseTabNow == i)
            {
                item.Find("Select").gameObject.SetActive(true);
                item.Find("UnSelect").gameObject.SetActive(false);
            }
            else
            {
                item.Find("Select").gameObject.SetActive(false);
                item.Find("UnSelect").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each tab label shows a numbered warehouse name once its part has a nonzero state. A tab with
    /// no part keeps whatever text it had before.
    /// </summary>
    private void SetTabBtnStatu()
    {
        if (GameGlobal.Data.CurrentSession.roleData.WareHouse == null || GameGlobal.Data.CurrentSession.roleData.WareHouse.whoreHouse == null)
        {
            text_Warehouse_1.text = GameGlobal.GetLang("未开启");
            text_Warehouse_2.text = GameGlobal.GetLang("未开启");
            text_Warehouse_3.text = GameGlobal.GetLang("未开启");
            return;
        }
        
        foreach (var house in GameGlobal.Data.CurrentSession.roleData.WareHouse.whoreHouse)
        {
            if (house.tabsIndex == 0)
            {
                text_Warehouse_1.text = house.state == 0 ? GameGlobal.GetLang("未开启") : GameGlobal.GetLang("仓库") + (1);
            }
            else if (house.tabsIndex == 1)
            {
                text_Warehouse_2.text = house.state == 0 ? GameGlobal.GetLang("未开启") : GameGlobal.GetLang("仓库") + (2);
            }
            else if (house.tabsIndex == 2)
            {
                text_Warehouse_3.text = house.state == 0 ? GameGlobal.GetLang("未开启") : GameGlobal.GetLang("仓库") + (3);
            }
        }
    }

    /// <summary>
    /// Returns null when either the tab or the slot has no entry, which leaves the cell empty.
    /// </summary>
    private GoodsData GetGoodsDataInWarehouse(int tab, int index)
    {
        GoodsData gd = null;
        if (goodsDicInWarehouse.ContainsKey(tab) && goodsDicInWarehouse[tab].ContainsKey(index))
        {
            gd = goodsDicInWarehouse[tab][index];
        }
        return gd;
    }

    #endregion
    #region pack

    void RefreshPackItems(LogicEventType e, params object[] t)
    {
        bool reset = (bool)t[0];
        refreshPackItems(reset);
    }

    /// <summary>
    /// Does nothing outside Pack mode. The bag dictionary is rebuilt first because resetCommonCd
    /// and the fill callback both look goods up in it.
    /// </summary>
    void refreshPackItems(bool reset)
    {
        if (m_PackState != PackState.Pack)
        {
            return;
        }
        SetItemDic();
        resetCommonCd();
        resetItemInPack();
        itemRoot.InitContent();
    }

    /// <summary>
    /// Replaces the stored good only where the same Id still sits at that slot or on the body, so
    /// an update for a moved good does not overwrite a different one. In Pack mode, upgrade arrows
    /// on all filled cells are then re-evaluated.
    /// </summary>
    void OnModGoodsValue(LogicEventType e, params object[] t)
    {
        GoodsData gd = t[0] as GoodsData;
        if (gd == null)
        {
            return;
        }

        if (goodsDicInBag.ContainsKey(gd.BagIndex) && goodsDicInBag[gd.BagIndex].Id == gd.Id)
        {
            goodsDicInBag[gd.BagIndex] = gd;
        }
        if (goodsDicOnBody.ContainsKey(gd.Id))
        {
            goodsDicOnBody[gd.Id] = gd;
        }
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].index == gd.BagIndex && m_ItemList[i].GoodInfo != null && m_ItemList[i].GoodInfo.Id == gd.Id)
            {
                m_ItemList[i].GoodInfo = gd;
                break;
            }
        }
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].GoodInfo != null && m_PackState == PackState.Pack)
            {
                m_ItemList[i].RefreshUpArrow();
            }
        }
    }

    /// <summary>
    /// Patches one bag slot from t[0], a GoodsData, with an optional old slot in t[2]. A move from
    /// slot 4 to 9 (t[2] = 4, BagIndex 9) drops the entry and cell at 4, stores the good at 9, and
    /// then updates cell 9.
    /// </summary>
    void RefreshPackItemsNoReset(LogicEventType e, params object[] t)
    {
        int indexinPack = -1;
        GoodsData gd = t[0] as GoodsData;
        if (gd == null)
        {
            return;
        }
        indexinPack = gd.BagIndex;
        if (t.Length >= 3 && t[2] is int)
        {
            indexinPack = (int)t[2];
        }
        if (gd.Site == 0 && gd.Using == 0 && gd.GCount > 0)
        {
            // A good that is in the bag, not worn and not used up is stored at its own BagIndex.
            // One that moved within the bag leaves the old slot's entry and cell, and its new cell
            // is set below.
            if (indexinPack != gd.BagIndex)
            {
                // Removes the old entry only if it is still this same object, so a good that has
                // since taken slot 4 is kept.
                if (goodsDicInBag.ContainsKey(indexinPack) && goodsDicInBag[indexinPack] == gd)
                {
                    goodsDicInBag.Remove(indexinPack);
                }
                for (int j = 0; j < m_ItemList.Count; j++)
                {
                    if (m_ItemList[j].index == indexinPack && m_ItemList[j].GoodInfo == gd)
                    {
                        m_ItemList[j].GoodInfo = null;
                    }
                }
                indexinPack = gd.BagIndex;
            }
            goodsDicInBag[gd.BagIndex] = gd;
        }
        else
        {
            if (indexinPack < 0)
            {
                indexinPack = gd.BagIndex;
            }
            if (goodsDicInBag.ContainsKey(indexinPack))
            {
                goodsDicInBag.Remove(indexinPack);
            }
        }

        PackItem item = null;
        for (int j = 0; j < m_ItemList.Count; j++)
        {
            if (m_ItemList[j].index == indexinPack)
            {
                item = m_ItemList[j];
            }
        }
        if (item == null)
        {
            return;
        }
        // The cell found is the one at indexinPack; it is cleared when the good has left the bag,
        // been worn or used up (a count of 0: removed).
        item.GoodInfo = (gd.Site == 0 && gd.Using == 0 && gd.GCount > 0) ? gd : null;

        // In warehouse mode, a refilled cell gets the store-on-double-click handler again.
        if (item.GoodInfo != null && m_PackState == PackState.Warehouse)
            SetEventWareHouse(item,false);
        // Clears the highlight if it was on this cell, since its content may have changed.
        checkUnSecItem(item);
        
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].GoodInfo != null && m_PackState == PackState.Pack)
            {
                m_ItemList[i].RefreshUpArrow();
            }
        }
    }

    /// <summary>
    /// Adds cells only up to maxCount, so a second call would add none. Cells are named by index,
    /// "0" to "34".
    /// </summary>
    private void initPackItems()
    {
        for (int i = m_ItemList.Count; i < maxCount; i++)
        {
            PackItem item = PackItemPool.Instance.GetPackItem();
            item.transform.SetParent(itemRoot.transform, false);
            item.transform.localScale = Vector3.one;
            item.gameObject.SetActive(true);
            item.name = i.ToString();
            RegisterItemClick(item);
            m_ItemList.Add(item);
        }
    }

    /// <summary>
    /// Fills one bag cell and restarts its cooldown display. The remaining time is (StartTicks +
    /// CDTicks - now) in ms times 0.001. For example, a start at 10000 with a 5000 cooldown, at
    /// 12000, leaves 3.0 s. Cooldowns already over are not shown.
    /// </summary>
    private void packContentSetItem(GameObject obj,int index)
    {
        if (obj == null)
            return;
        GoodsData gd = null;
        goodsDicInBag.TryGetValue(index, out gd);
        PackItem pi = obj.GetComponent<PackItem>();
        if (pi)
        {
            pi._packItemType = PackItemType.InPack;
            pi.GoodInfo = gd;
            pi.RefreshUpArrow();
            pi.SetSecState(false);
            if (index < GameGlobal.Data.CurrentSession.roleData.BagNum)
            {
                pi.UnLockState = PackItemUnlockState.Unlock;
            }
            else
            {
                pi.UnLockState = PackItemUnlockState.Lock;
            }
            pi.StopCountTime();
            if (gd != null)
            {
                CoolDownItem outGood;
                if (RoleGoodCoolDownMgr.Mgr.TryGetCoolDownItem(gd.GoodsID, out outGood))
                {
                    long nowTime = TimeManager.GetCorrectLocalTime();
                    long finishTime = outGood.CDTicks + outGood.StartTicks;
                    float cdTime = (finishTime - nowTime) * 0.001f;
                    if (cdTime > 0)
                    {
                        pi.SetCountTime(cdTime);
                    }
                }    
            }
        }
    }

    /// <summary>
    /// Moves all shared cells back under the bag list and clears their countdown before InitContent
    /// refills them.
    /// </summary>
    private void resetItemInPack()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i]._packItemType = PackItemType.InPack;
            m_ItemList[i].transform.SetParent(itemRoot.transform,false);
            m_ItemList[i].gameObject.SetActive(true);
            m_ItemList[i].CountTime = 0.0f;
        }
    }

    /// <summary>
    /// Coroutine that scrolls the bag list to the top.
    /// </summary>
    IEnumerator scrollResest()
    {
        _rightPack.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
        yield return null;
    }


    void SetUnLockState(LogicEventType e, params object[] t)
    {
        if (t == null)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                PackItem item = m_ItemList[i];
                
                if (item.index < GameGlobal.Data.CurrentSession.roleData.BagNum)
                {
                    m_ItemList[i].UnLockState = PackItemUnlockState.Unlock;
                }
                else
                {
                    m_ItemList[i].UnLockState = PackItemUnlockState.Lock;
                }
            }
        }
        else
        {
            int newBagSize = (int)t[0];
            SetUnLockState(newBagSize);
        }
    }

    /// <summary>
    /// Updates the one cell whose index equals the value given; it is locked if that index is at or
    /// above BagNum.
    /// </summary>
    void SetUnLockState(int index)
    {
        PackItem pi = null;
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].index == index)
            {
                pi = m_ItemList[i];
            }
        }
        if (pi != null)
        {
            if (index < GameGlobal.Data.CurrentSession.roleData.BagNum)
            {
                pi.UnLockState = PackItemUnlockState.Unlock;
            }
            else
            {
                pi.UnLockState = PackItemUnlockState.Lock;
            }
        }

    }

    #endregion

    #region body

    /// <summary>
    /// Places worn goods on the body cells without clearing them first, then redraws the slot
    /// backgrounds and starts the score tween. A category-6 good with BagIndex 1 goes to key 6 and
    /// one with BagIndex 2 goes to key 31. Categories 11 to 21 use key 11. If key 6 is already
    /// filled, a category-6 good goes to key 31.
    /// </summary>
    void RefreshScore(LogicEventType e, params object[] t)
    {
        foreach (GoodsData gd in goodsDicOnBody.Values)
        {
            GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
            if (gn.Categoriy == 6 && gd.BagIndex > 0)
            {
                if (gd.BagIndex == 1)
                {
                    m_BodyItemDic[gn.Categoriy].SetGood(gd);
                    continue;
                }
                else if (gd.BagIndex == 2)
                {
                    m_BodyItemDic[31].SetGood(gd);
                    continue;
                }
            }
            // Categories 11 to 21 all share the weapon slot under key 11.
            var categoriy = gn.Categoriy;
            if (categoriy >= 11 && categoriy < 22)//武器
            {
                categoriy = 11;
            }
            if (m_BodyItemDic.ContainsKey(categoriy))
            {
                if (m_BodyItemDic[categoriy].GoodInfo == null)
                {
                    m_BodyItemDic[categoriy].SetGood(gd);
                }
                else if (categoriy == 6)
                {
                    m_BodyItemDic[31].SetGood(gd);
                }
            }
        }

        foreach (var kv in m_BodyItemDic) {
            kv.Value.SetEquipBg(GetEquipBackImg(kv.Key));
        }

        int equipScore = PlayerInfo.CommonGetEquipScoreByScore(null);
        playScoreAnim(equipScore);

    }

    /// <summary>
    /// Event wrapper that does a full body refresh.
    /// </summary>
    private void RefreshItemsOnbody(LogicEventType e, params object[] t)
    {
        refreshItemsOnbody();
    }

    /// <summary>
    /// Only magic weapon cells re-evaluate their upgrade arrows when that slot's open state
    /// changes.
    /// </summary>
    private void OnSwitchFabaoLan(LogicEventType e, params object[] t)
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].GoodInfo != null && MagicWeaponManager.Instance.IsMagicWeapon(m_ItemList[i].GoodInfo.GoodsID))
            {
                m_ItemList[i].RefreshUpArrow();
            }
        }
    }

    /// <summary>
    /// Last score shown; 0 means the next score is written directly with no count-up.
    /// </summary>
    private int _proScore = 0;

    /// <summary>
    /// While the view is active and a previous score exists, counts the text from the old to the
    /// new value over 0.8 s, for example 1200 to 1500. Otherwise it writes the value at once. The
    /// new score is stored for the next call in every case.
    /// </summary>
    private void playScoreAnim(int newScore)
    {
        if (gameObject.activeInHierarchy)
        {
            if (_proScore <= 0)
            {
                _equipScore.text = string.Format("{0}{1}", GameGlobal.GetLang("装评:"), (newScore));
            }
            else
            {

                int s_oldScore = _proScore;
                DG.Tweening.Tweener t = DG.Tweening.DOTween.To(n =>
                {
                    _equipScore.text = string.Format("{0}{1}", GameGlobal.GetLang("装评:"), ((int)n));
                }, s_oldScore, newScore, 0.8f);
            }
        }
        else if (null != _equipScore)
        {
            _equipScore.text = string.Format("{0}{1}", GameGlobal.GetLang("装评:"), (newScore));
        }

        _proScore = newScore;
    }

    /// <summary>
    /// Builds the ten body cells the first time, each bound to a skeleton bone. Each call then
    /// clears all slots and places worn goods by category. Suit state and the score are updated
    /// last because both depend on what is worn.
    /// </summary>
    void refreshItemsOnbody()
    {
        SetItemsOnbody();
        if (m_BodyItemDic.Count <= 0)
        {
            tempList = new List<BodyGoodItem>();
            for (int i = 0; i < 10; i++)
            {
                var item = GlobalMethod.NEW<BodyGoodItem>(_bodyContent);
                item.name = "BodyItem" + i;
                item.transform.SetAsLastSibling();
                BodyGoodItem sec = item.GetComponent<BodyGoodItem>();
                tempList.Add(sec);
                BoneFollowerGraphic boneFollower = item.gameObject.AddComponent<BoneFollowerGraphic>();
                string boneName = "bone" + (i + 3);
                boneFollower.boneName = boneName;
                boneFollower.SkeletonGraphic = _spineInBody;

            }
            // Maps category keys to creation order: 0 to 0, 5 to 5, 1 to 1, 6 to 6, 11 to 2, 31 to
            // 7, 2 to 3, 24 to 8, 23 to 4 and 4 to 9. For example, key 11's cell tempList[2]
            // follows "bone5".
            m_BodyItemDic[0] = tempList[0];
            m_BodyItemDic[5] = tempList[5];
            m_BodyItemDic[1] = tempList[1];
            m_BodyItemDic[6] = tempList[6];
            m_BodyItemDic[11] = tempList[2];
            m_BodyItemDic[31] = tempList[7];
            m_BodyItemDic[2] = tempList[3];
            m_BodyItemDic[24] = tempList[8];
            m_BodyItemDic[23] = tempList[4];
            m_BodyItemDic[4] = tempList[9];
        }

        foreach (KeyValuePair<int, BodyGoodItem> kv in m_BodyItemDic)
        {
            kv.Value.SetGood(null);
        }

        foreach (GoodsData gd in goodsDicOnBody.Values)
        {
            GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
            // Any category-6 good with BagIndex 1 goes to key 6, and one with a higher BagIndex
            // goes to key 31, before the general category rule.
            if (gn.Categoriy == 6 && gd.BagIndex > 0)
            {
                if (gd.BagIndex == 1)
                {
                    m_BodyItemDic[gn.Categoriy].SetGood(gd);
                    continue;
                }
                else
                {
                    m_BodyItemDic[31].SetGood(gd);
                    continue;
                }
            }
            var categoriy = gn.Categoriy;
            if (categoriy >= 11 && categoriy < 22)//武器
            {
                categoriy = 11;
            }
            if (m_BodyItemDic.ContainsKey(categoriy))
            {
                if (m_BodyItemDic[categoriy].GoodInfo == null)
                {
                    m_BodyItemDic[categoriy].SetGood(gd);
                }
                else if (categoriy == 6)
                {
                    m_BodyItemDic[31].SetGood(gd);
                }
            }
        }

        foreach (var kv in m_BodyItemDic)
        {
            kv.Value.SetEquipBg(GetEquipBackImg(kv.Key));
        }
        RefreshBuffUI();
        int equipScore = PlayerInfo.CommonGetEquipScoreByScore(null);
        playScoreAnim(equipScore);
    }

    #endregion


    #region RightPack

    /// <summary>
    /// Adds rather than replaces the handler, so each cell should be registered once; cells are
    /// registered when they are created.
    /// </summary>
    void RegisterItemClick(PackItem sender)
    {
        sender.ClickItem += clickItemInPackView;
    }

    /// <summary>
    /// Bag and warehouse clicks open tips and move the single highlight to the clicked cell. In
    /// recycle mode the highlight is cleared, because selection there uses check boxes.
    /// </summary>
    void clickItemInPackView(PackItem sender)
    {
        switch (m_PackState)
        {
            case PackState.Pack: 
                clickInPack(sender);
                setSecItem(sender);
                break;
            case PackState.Warehouse:
                clickInWarehouse(sender);
                setSecItem(sender);
                break;
            case PackState.Recycle: {
                clickInRecycle(sender);
                unSecItem();
                break;
            }
        }
    }


    /// <summary>
    /// Cells marked for recycling ignore clicks. A filled cell opens tips from the bag or body
    /// side. An empty locked bag cell opens the unlock popup.
    /// </summary>
    void clickInPack(PackItem sender)
    {
        if (secPack!=null)
        {
            secPack(sender.gameObject);
        }
        if (sender.GoodInfo != null)
        {
            //回收中
            if (sender.IsRecycle)
            {
                return;
            }
            if (sender._packItemType == PackItemType.InPack)
            {
                UISystem.Push(new TipsContext(new TipsData(sender.GoodInfo, TipsSender.Pack)), false);
            }
            else if (sender._packItemType == PackItemType.OnBody)
            {
                UISystem.Push(new TipsContext(new TipsData(sender.GoodInfo, TipsSender.Body)), false);
            }
        }
        else
        {
           
            // 解锁扩展背包
            if (sender.UnLockState == PackItemUnlockState.Lock && sender._packItemType == PackItemType.InPack)
            {
                GlobalMethod.PlayUISound("ui_12", "ui");
                ShowUnlockPackWin();
            }
        }
    }

    /// <summary>
    /// Tips are opened only for goods with a positive count, from the side the cell belongs to. An
    /// empty locked left cell shows a hint with the VIP level needed on the current tab.
    /// </summary>
    void clickInWarehouse(PackItem sender)
    {
        if (secPack!=null)
        {
            secPack(sender.gameObject);
            secPack(sender.gameObject);
        }
        StopCommonCd();
        if (sender.GoodInfo != null&& sender.GoodInfo.GCount>0)
        {
            if (sender._packItemType == PackItemType.InWarehouse)
            {
                UISystem.Push(new TipsContext(new TipsData(sender.GoodInfo, TipsSender.LeftWarehouse)), false);
            }
            else if (sender._packItemType == PackItemType.WarehouseRight)
            {
                UISystem.Push(new TipsContext(new TipsData(sender.GoodInfo, TipsSender.RightWarehouse)), false);
            }
        }
        else if (sender.UnLockState == PackItemUnlockState.Lock && sender._packItemType == PackItemType.InWarehouse)
        {
            HintMsgView.Hint(StringUtils.substitute(
                             GameGlobal.GetLang("Vip{0}可解锁本仓库的剩余格子"),
                             DataTableManager.Get<ConfigWareHouseConfig>().GetWareHouseconfigByIndex(WarehouseTabNow).residueOpenVip));
        }
    }


    /// <summary>
    /// Switches to recycle only from another mode, so a second press does not rebuild the page.
    /// </summary>
    void PackTabChange()
    {
        if (m_PackState != PackState.Recycle)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            PackState = PackState.Recycle;
        }
    }

    /// <summary>
    /// Closes any open tips and acts only on the on transition. Switching to warehouse sets the
    /// mode before sending the open request; the reply sets it again in OpenWareHouseResult.
    /// </summary>
    void OnPackValueChanged(bool isOn, GameObject sender)
    {
        if (isOn)
        {
            if (UISystem.IsUIOpen(UIType.TipsView))
            {
                UISystem.Pop(UIType.TipsView);
            }
            if (sender.name == "Btn_Warehouse" && m_PackState != PackState.Warehouse)
            {
                PackState = PackState.Warehouse;
                GameNetworkManager.OPENWAREHOUSE();
            }
            if (sender.name == "Btn_Pack" && m_PackState != PackState.Pack)
            {
                _secList.Clear();
                PackState = PackState.Pack;
            }
        }
    }

    /// <summary>
    /// If the warehouse feature is not open for the role, it shows the opening condition and leaves
    /// the mode unchanged. Otherwise it clears the recycle selection and reruns warehouse mode.
    /// </summary>
    void OpenWareHouseResult(LogicEventType e, params object[] t)
    {
        int tempLevel = 0, tempState = 0, tempGrid = 0;
        if (!GlobalMethod.IsGongNengOpened(GongNengIDs.CangKu, ref tempLevel, ref tempState, ref tempGrid))
        {
            GlobalMethod.HintGongNengOpenCondition(GongNengIDs.CangKu, tempLevel, tempState, tempGrid, true);
            return;
        }
        _secList.Clear();
        PackState = PackState.Warehouse;
    }

    /// <summary>
    /// Outside recycle mode it syncs the tab toggles. Their listeners see the mode already set and
    /// do nothing. Turning the blue toggle off calls choosingGood, which returns early outside
    /// recycle. The page for the mode is then shown and rebuilt.
    /// </summary>
    void InitPackState(LogicEventType e, params object[] t)
    {
        if (m_PackState != PackState.Recycle)
        {
            btn_Pack.isOn = PackState.Pack == m_PackState;
            btn_Warehouse.isOn = PackState.Warehouse == m_PackState;
            tgl_Blue.isOn = false;
        }
        _rightPack.parent.gameObject.SetActive(PackState.Pack == m_PackState);
        _bodyPage.gameObject.SetActive(PackState.Pack == m_PackState);
        _recyclePage.gameObject.SetActive(PackState.Recycle == m_PackState);
        _warehousePage.gameObject.SetActive(PackState.Warehouse == m_PackState);
        switch (m_PackState)
        {
            case PackState.Pack:
                refreshPackItems(true);
                refreshItemsOnbody();
                resetCommonCd();
                GameNetworkManager.CLOSEWAREHOUSE();
                SetBtn_FashionDressState();
                _packDragHelper.Refresh();
                break;

            case PackState.Warehouse:
                UpdateWearhousePage(false);
                StopCommonCd();
                _wearHouseDragHelper.Refresh();
                break;

            case PackState.Recycle:
                RefreshRecyclePage();
                StopCommonCd();
                GameNetworkManager.CLOSEWAREHOUSE();
                break;

            default:
                StopCommonCd();
                // A mode outside the three known values stops timers and throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    void OnClickFashionDress()
    {
        OpenFashionDress();
    }

    void OnClickMagicWeapon()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        UISystem.Push(new MagicWeaponContext(MagicWeaponViewState.Wear, MagicWeaponViewSubState.ChongZhu), false);
    }

    #endregion

    /// <summary>
    /// Gets the current suit level from the worn goods and publishes it on GameGlobal. The label
    /// shows the ForgeLevel of that level's table node, or "0" at -1. The index must be a key of
    /// the table, or the indexer throws.
    /// </summary>
    private void RefreshBuffUI()
    {
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }
        // 套装
        string currentTaoZhuangEffName = string.Empty;
        CurrentTaoZhuangIndex = GameGlobal.GetCurrentTaoZhuangIndex(out nextTaoZhuangNotAchieveCount,out currentTaoZhuangEffName, GlobalMethod.GetUsingGoodsDataList(), true, GameGlobal.Data.roleData.Occupation);
        if (txt_suit != null)
        {
            if (CurrentTaoZhuangIndex < 0)
            {
                txt_suit.text = "0";
            }
            else if (DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic.Count > 0)
            {
                txt_suit.text = DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic[CurrentTaoZhuangIndex].ForgeLevel.ToString();
            }
        }
        GameGlobal.CurrentRoleTaoZhuangEffName = currentTaoZhuangEffName;
        GameGlobal.CurrentRoleTaoZhuangIndex = CurrentTaoZhuangIndex;
    }


    #region FashionDress

    /// <summary>
    /// Builds or reuses the model, then refreshes its effect sorting so the effects draw correctly
    /// over this UI.
    /// </summary>
    public void ShowRoleModel(bool bUseCach = false)
    {
        CreateFashionCharacterModel(bUseCach);
        RefreshRoleEffectLayer();


    }

    /// <summary>
    /// 刷新role 身上的控制层的UIOrder
    /// </summary>
    void RefreshRoleEffectLayer()
    {
        if (null != oldRole)
        {
            Transform effectRoot = oldRole.transform.Find("Effectroot");
            UIEffectOrder uie = effectRoot.GetComponent<UIEffectOrder>();
            if (null != uie)
            {
                uie.Refresh();
            }
        }
    }
    /// <summary>
    /// Empties the test role point.
    /// </summary>
    private void ShowTestRoleModel()
    {
        RoleData data = GameGlobal.Data.CurrentSession.roleData;

        UIUtility.DestroyAllChild(_TestRolePoint);
    }

    /// <summary>
    /// The cached path reuses the leader model turned 180 degrees and keeps oldRole when the create
    /// fails. The other path destroys the old model and builds a new one asynchronously; oldRole is
    /// set only in the load callback.
    /// </summary>
    private void CreateFashionCharacterModel(bool bUseCach = false)
    {
        if (bUseCach)
        {
            GameObject cache = NKRolesSpore.Instance.OnCreate3DLeaderPlayer(_RolePoint,180f);
            // A failed create (no leader model) gives null: nothing is played then.
            if (GameGlobal.Data.roleData.Occupation == 0 && cache != null)
            {

                cache.transform.GetComponent<Animator>().Play("ZS_Bstand");
            }
            if (cache != null)
                oldRole = cache;
        }
        else
        {
            UIUtility.DestroyAllChild(_RolePoint);
            if (null != oldRole)
            {
                GameObject.Destroy(oldRole);
            }

            {
                RoleData data = GameGlobal.Data.CurrentSession.roleData;
                
                // 拼装真实模型
                List<ClothesNode> openClothes = GameGlobal.GetOpenClothesByGoodsData(GameGlobal.Data.roleData.DressList, GameGlobal.Data.roleData.DressShowList);
                GlobalMethod.CreatePlayer3dModel(data.Occupation, data.RoleSex, data.RoleName, _RolePoint, data.GoodsDataList, data.MyWingData, openClothes, 180, (go) =>
                {
                    oldRole = go;
                }, -1, NDKRoleSpore.AniControllerName.Skill);
            }
        }
    }

    #endregion

    #region 仓库

    /// <summary>
    /// 向仓库输入物品
    /// </summary>
    private void SendWareHouseInput(LogicEventType e, params object[] t)
    {
        GoodsData gd = (GoodsData)t[0];
        GameNetworkManager.WareHouseInput(gd, WarehouseTabNow);
    }
    
    private void SendWareHouseInput(PackItem packItem)
    {
        if (packItem.GoodInfo == null)
            return;
        GameNetworkManager.WareHouseInput(packItem.GoodInfo, WarehouseTabNow);
        
    }
    /// <summary>
    /// 从仓库取出物品
    /// </summary>
    private void SendWareHouseOutPut(LogicEventType e, params object[] t)
    {
        GoodsData gd = (GoodsData)t[0];
        GameNetworkManager.WareHouseOutput(gd, WarehouseTabNow);
        unSecItem();
    }
    
    private void SendWareHouseOutPut(PackItem packItem)
    {
        if (packItem.GoodInfo == null)
            return;
        GameNetworkManager.WareHouseOutput(packItem.GoodInfo, WarehouseTabNow);
        unSecItem();
    }
    
    /// <summary>
    /// Replaces the cell's double-click handler. For output it takes the good out of the warehouse.
    /// For input it stores the good only if its config has CanStore &gt; 0, and otherwise shows a
    /// hint. Empty or zero-count cells do nothing.
    /// </summary>
    private void SetEventWareHouse(PackItem houseItem, bool isOutPut)
    {
        if (null == houseItem)
        {
            return;
        }
        if (isOutPut)
        {
            houseItem.DoubleClickItem = (n) =>
            {
                if (null == houseItem)
                {
                    return;
                }
                SendWareHouseOutPut(houseItem);
            };
        }
        else
        {
            houseItem.DoubleClickItem = (n)=>
            {
                if (null == houseItem || houseItem.GoodInfo == null || houseItem.GoodInfo.GCount <= 0)
                {
                    return;
                }
                GoodNode goodInfo = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(houseItem.GoodInfo.GoodsID);
                if (goodInfo != null)
                {
                    if (houseItem.GoodInfo != null && goodInfo.CanStore > 0)
                    {
                        SendWareHouseInput(houseItem);
                    }
                    else
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("该物品不能存放到仓库！"));
                    }
                }
            };
        }
    }
    #endregion

    /// <summary>
    /// Returns the empty-slot background sprite name for a body key. Keys 6 and 31 share one
    /// sprite, and any other key, such as the weapon key 11, gets the plain default.
    /// </summary>
    public static string GetEquipBackImg(int type)
    {
        string imgItemName = string.Empty;
        switch (type)
        {
            case 0:
                imgItemName = "Nbag_kong6";
                break;
            case 5:
                imgItemName = "Nbag_kong5";
                break;
            case 1:
                imgItemName = "Nbag_kong1";
                break;
            case 6:
                imgItemName = "Nbag_kong4";
                break;
            case 31:
                imgItemName = "Nbag_kong4";
                break;
            case 2:
                imgItemName = "Nbag_kong2";
                break;
            case 24:
                imgItemName = "Nbag_kong3";
                break;
            case 23:
                imgItemName = "Nbag_kong8";
                break;
            case 4:
                imgItemName = "Nbag_kong7";
                break;
            default:
                imgItemName = "Nbag_kong"; // Items/Goods/武器背景
                break;
        }

        return imgItemName;
    }

    /// <summary>
    /// 外观按钮开启状态
    /// </summary>
    private void SetBtn_FashionDressState()
    {
        bool isFaBaoLanOpen = SystemOpenManager.Instance.IsOpen(201,false);
        btn_FashionDress.gameObject.SetActive(isFaBaoLanOpen);
    }

    /// <summary>
    /// 刷新角标
    /// </summary>
    /// <param name="e"></param>
    /// <param name="t"></param>
    void RefreshPackCorners(LogicEventType e, params object[] t)
    {
        if (m_PackState != PackState.Pack)
        {
            return;
        }
        
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].RefreshCorner();
        }
    }

    /// <summary>
    /// At most one cell is highlighted at a time; setSecItem always clears the previous one first.
    /// </summary>
    private PackItem _secPackitem;

    void checkUnSecItem(PackItem packItem)
    {
        if (_secPackitem == packItem)
        {
            unSecItem();
        }
    }

    void unSecItem()
    {
        if (_secPackitem == null)
            return;
        _secPackitem.SetSecState(false);
        _secPackitem = null;
    }

    void setSecItem(PackItem packItem)
    {
        unSecItem();
        if (packItem == null)
            return;
        _secPackitem = packItem;
        packItem.SetSecState(true);
    }

    private bool IsSameOccupationEquip(GoodNode equip)
    {
        return GlobalMethod.IsSameOccupationEquip(equip);
    }

    /// <summary>
    /// 获取背包中某个部位的最佳物品
    /// </summary>
    private GoodsData GetBestScore(int bodyPart, List<PackItem> equips)
    {
        if (equips == null || equips.Count == 0)
        {
            return null;
        }

        int bodyScore = m_BodyItemDic.ContainsKey(bodyPart) ? EquipScoreMgr.Share.GetEquipScore(m_BodyItemDic[bodyPart].GoodInfo, false) : 0;
        List<int> scores = new List<int>();
        int itemScore;
        for (int i = 0; i < equips.Count; i++)
        {
            itemScore = EquipScoreMgr.Share.GetEquipScore(equips[i].GoodInfo, false);
            scores.Add(itemScore);
        }

        int biggestScore = scores.Max();

        if (bodyScore < biggestScore)
        {
            int maxIndex = scores.IndexOf(biggestScore);
            return equips[maxIndex].GoodInfo;
        }

        return null;
    }

    private void ClearLastRole(GameObject obj)
    {
        if (null != obj)
            UnityEngine.Object.Destroy(obj);
    }

    /// <summary>
    /// 翅膀加载完成（CS）
    /// </summary>
    public void WingsLoaderComplete(WingsLoader loader, GameObject go)
    {
    }

    /// <summary>
    /// 武器加载完成（CS）
    /// </summary>
    public void WeaponLoaderComplete(WeaponLoader loader, List<GameObject> gameObjectList)
    {
        for (int i = 0; i < gameObjectList.Count; i++)
        {
            List<string> ChildNameList = gameObjectList[i].FindGameObjectFirstChildName();
            loader.gameObject.AddChild(gameObjectList[i]);
            foreach (var name in ChildNameList)
            {
                GameObject goPlayer = loader.gameObject.FindGameObjectByName(name);
                if (null == goPlayer)
                {
                    GameObject.Destroy(gameObjectList[i]);
                    continue;
                }
                GameObject findChild = gameObjectList[i].FindGameObjectByName(name);
                goPlayer.AddChild(findChild, false);
            }
        }
    }
    
    private void ResetCommonCd(LogicEventType e, params object[]t)
    {
        resetCommonCd();
    }
    
    /// <summary>
    /// For each goods ID with a cooldown, finds the bag copies, works back from the good to its
    /// slot, then to the cell, and starts the countdown. A reverse lookup that misses yields key 0,
    /// which the equality check then rejects. It does nothing when the bag is empty.
    /// </summary>
    private void resetCommonCd()
    {
        if (goodsDicInBag.Count == 0)
        {
            return;
        }
        var roleCD = RoleGoodCoolDownMgr.Mgr.GetRoleCoolDown();
        if(roleCD == null)
            return;
        Dictionary<int, CoolDownItem> items = roleCD.GoodsCoolDownDict;
        long nowTime = TimeManager.GetCorrectLocalTime();
        foreach (var gd in items)
        {
            var gds = GlobalMethod.GetGoodsDatasByID(gd.Key);
            for (int i = 0; i < gds.Count; i++)
            {
                var indexInfo = goodsDicInBag.FirstOrDefault(q => q.Value == gds[i]);
                int index = indexInfo.Key;
                if (!goodsDicInBag.ContainsKey(index) || goodsDicInBag[index] != gds[i])
                {
                    continue;
                }
                PackItem pi = null;
                for (int j = 0; j < m_ItemList.Count; j++)
                {
                    if (m_ItemList[j].index == index)
                    {
                        pi = m_ItemList[j];
                    }
                }
                if (pi != null)
                {
                    long finishTime = gd.Value.CDTicks + gd.Value.StartTicks;
                    float cdTime = (finishTime - nowTime) * 0.001f;
                    if (cdTime > 0)
                    {
                        pi.SetCountTime(cdTime);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Same lookup as resetCommonCd, but it stops each matching cell's countdown; IDs with no goods
    /// list are skipped.
    /// </summary>
    private void StopCommonCd()
    {
        if (goodsDicInBag.Count == 0)
        {
            return;
        }
        var roleCD = RoleGoodCoolDownMgr.Mgr.GetRoleCoolDown();
        if(roleCD == null)
            return;
        Dictionary<int, CoolDownItem> items = roleCD.GoodsCoolDownDict;
        long nowTime = TimeManager.GetCorrectLocalTime();
        foreach (var gd in items)
        {
            var gds = GlobalMethod.GetGoodsDatasByID(gd.Key);
            if (gds == null)
            {
                continue;
            }
            for (int i = 0; i < gds.Count; i++)
            {
                var indexInfo = goodsDicInBag.FirstOrDefault(q => q.Value == gds[i]);
                int index = indexInfo.Key;
                if (!goodsDicInBag.ContainsKey(index) || goodsDicInBag[index] != gds[i])
                {
                    continue;
                }
                PackItem pi = null;
                for (int j = 0; j < m_ItemList.Count; j++)
                {
                    if (m_ItemList[j].index == index)
                    {
                        pi = m_ItemList[j];
                    }
                }
                if (null != pi)
                {
                    pi.StopCountTime();
                }
            }
        }
    }

    #region  Recycle
    /// <summary>
    /// Minimum seconds between tidy requests, for the bag and the warehouse alike.
    /// </summary>
    private const int packTidyDelta = 3;

    /// <summary>
    /// Wires the recycle page. The bin size comes from the BackPackRecyclebinMaxVol setting when it
    /// is present and stays 25 otherwise; int.Parse throws if that value is not a number.
    /// </summary>
    private void AwakeRecycle()
    {
        _recyclePage = transform.Find("UIBody/RecyclePage");
        _leftRecycleRoot = _recyclePage.Find("RecycleLeft/Viewport/Content");
        _rightRecycleRoot = _recyclePage.Find("RecycleRight/Viewport/Content").GetComponent<PackItemContentCom>();
        tgl_Blue = _recyclePage.transform.Find("ToggleBlue").GetComponent<Toggle>();
        btn_RecycleToPack = _recyclePage.transform.Find("Btn_Back").GetComponent<Button>();
        btn_RecycleCommit = _recyclePage.transform.Find("Btn_Recycle").GetComponent<Button>();

        btn_RecycleToPack.onClick.AddListener(BackToPack);
        EventTriggerListener.Get(btn_RecycleToPack.gameObject).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        btn_RecycleCommit.onClick.AddListener(OnKeyRecycle);

        tgl_Blue.isOn = false;
        tgl_Blue.onValueChanged.AddListener(choosingGood);
        EventTriggerListener.Get(tgl_Blue.gameObject).onClick = delegate(GameObject o)
        {
            if (tgl_Blue.GetComponent<Toggle>().isOn)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        };
        
        
        string maxBagRecy = DataTableManager.Get<ConfigSystemParams>().GetValueByName("BackPackRecyclebinMaxVol");
        if (!string.IsNullOrEmpty(maxBagRecy))
        {
            maxGridNum = int.Parse(maxBagRecy);
        }

        MonoEventManager.Subscribe<GoodsData>(gameObject, LogicEventName.EVE_Recycle, LogicEventName.GROUP_UI, RecycleCallBack);

        MonoEventManager.Subscribe<List<GoodsData>>(gameObject, LogicEventName.EVE_AddGoodsInRecycle, LogicEventName.GROUP_UI, AddRecycleGood);

        MonoEventManager.Subscribe<List<long>>(gameObject, LogicEventName.EVE_DelGoods2Recycle, LogicEventName.GROUP_UI, DelRecycleGood);
    }

    /// <summary>
    /// toInit rebuilds the right list and empties the left bin cells, creating them on first use,
    /// then reapplies auto-selection. Otherwise it handles one recycled good: it updates that
    /// good's cell, drops it from the selection and from the left cells, and reapplies
    /// auto-selection once nothing is selected. The left bin is redrawn last in both cases.
    /// </summary>
    void RefreshRecyclePage(bool toInit = true, GoodsData gd = null)
    {
       
        unSecItem();
        if (toInit)
        {
            SetItemDic();
            resetItemInRightRecycle();
            _rightRecycleRoot.InitContent();
            if (_leftPackItems.Count == 0)
            {
                for (int i = 0; i < maxGridNum; i++)
                {
                    PackItem item = PackItemPool.Instance.GetPackItem();
                    item.gameObject.SetActive(true);
                    item.transform.SetParent(_leftRecycleRoot, false);
                    item.transform.localScale = Vector3.one;
                    item.name = "item" + i;
                    item.transform.SetAsLastSibling();
                    item._packItemType = PackItemType.RecycleLeft;
                    _leftPackItems.Add(item);
                    RegisterItemClick(item);
                    item.GoodInfo = null;
                }
            }
            else
            {
                for (int i = 0; i < _leftPackItems.Count; i++)
                {
                    _leftPackItems[i].GoodInfo = null;
                }
            }
            choosingGood(tgl_Blue.isOn);
        }
        else
        {
            PackItem pi = null;
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].index == gd.BagIndex)
                {
                    pi = m_ItemList[i];
                }
            }
            if (pi != null)
            {
                pi.GoodInfo = (gd.Site == 0 && gd.Using == 0 && gd.GCount > 0) ? gd : null;
            }

            if (_secList.Contains(gd))
            {
                _secList.Remove(gd);
            }
            foreach (PackItem item in _leftPackItems)
            {
                if (item.GoodInfo != null && item.GoodInfo.Id == gd.Id)
                {
                    item.GoodInfo = null;
                    break;
                }
            }
            if (_secList.Count == 0)
                choosingGood(tgl_Blue.isOn);
        }

        refreshLeftRecycle();
    }

    /// <summary>
    /// Reparents the shared cells under the recycle list and clears their highlight and countdown.
    /// </summary>
    private void resetItemInRightRecycle()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i]._packItemType = PackItemType.RecycleRight;
            m_ItemList[i].transform.SetParent(_rightRecycleRoot.transform,false);
            m_ItemList[i].SecMask = CheckedInPackItem.Unchecked;
            m_ItemList[i].CountTime = 0.0f;
        }
    }

    /// <summary>
    /// Restores each good's check mark from _secList as cells are refilled, so scrolling keeps the
    /// selection visible.
    /// </summary>
    private void RightRecycleSetItem(GameObject obj, int index)
    {
        GoodsData gd = null;
        goodsDicInBag.TryGetValue(index, out gd);
        PackItem pi = obj.GetComponent<PackItem>();
        pi._packItemType = PackItemType.RecycleRight;
        pi.GoodInfo = gd;
        pi.SetSecState(false);
        if (gd != null)
        {
            pi.SecBox = _secList.Contains(gd)? CheckedInPackItem.Checked : CheckedInPackItem.Unchecked;
        }
        if (index < GameGlobal.Data.CurrentSession.roleData.BagNum)
        {
            pi.UnLockState = PackItemUnlockState.Unlock;
        }
        else
        {
            pi.UnLockState = PackItemUnlockState.Lock;
        }
    }

    /// <summary>
    /// Left recycle bin cells, created once in RefreshRecyclePage.
    /// </summary>
    private List<PackItem> _leftPackItems = new List<PackItem>();
    /// <summary>
    /// Maps a good's Id to the left cell showing it; cleared and refilled by refreshLeftRecycle.
    /// </summary>
    private Dictionary<long, PackItem> _leftRecyclesCache = new Dictionary<long, PackItem>();
    private List<PackItem> _rightRecycles = new List<PackItem>();
    /// <summary>
    /// Goods chosen for the next recycle, capped at maxGridNum.
    /// </summary>
    private List<GoodsData> _secList = new List<GoodsData>();
    private int maxGridNum = 25;
    private int loadMaxCount = 24;
    /// <summary>
    /// Comma-joined Ids built by OnKeyRecycle and sent later by BtnOKorCancel after confirmation.
    /// </summary>
    private string goodslist = string.Empty;

    /// <summary>
    /// Rebuilds the selection from the bag and does nothing outside recycle mode. It skips goods
    /// that are empty, bound, not of Fake value type, outside categories 0 to 24, in category 9 or
    /// 10, or in use. With the toggle on, goods of quality 2 or below that are marked CanRecycle
    /// are added, up to maxGridNum. With it off, the selection stays empty. Each cell's check mark
    /// is then updated.
    /// </summary>
    private void choosingGood(bool isOn)
    {
        if (m_PackState != PackState.Recycle)
        {
            return;
        }
        _secList.Clear();
        int category = -1;
        foreach (var gd in goodsDicInBag.Values)
        {
            if (gd == null || gd.GCount <= 0 || gd.Binding > 0)
            {
                continue;
            }
            if (GlobalMethod.GetGoodsValueType(gd) != ItemValueType.Fake)
            {
                continue;
            }
            category = GameGlobal.GetCategoriyByGoodsID(gd.GoodsID);
            if (category < 0 || category >= 25 || category == 9 || category == 10)
            {
                continue;
            }
            if (gd.Using > 0)
            {
                continue;
            }
            if (_secList.Count >= maxGridNum)
            {
                break;
            }
            if (isOn && gd.Quality <= 2)
            {
                    
                if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID).CanRecycle == 0)
                {
                    continue;
                }
                if (_secList.Count < maxGridNum)
                {
                    _secList.Add(gd);
                }
            }
        }
        
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            PackItem item = m_ItemList[i];
            if (item.GoodInfo == null)
            {
                item.SecBox = CheckedInPackItem.Unchecked;
                continue;
            }
            
            if (item.GoodInfo != null)
            {
                item.SecBox = _secList.Contains(item.GoodInfo)? CheckedInPackItem.Checked : CheckedInPackItem.Unchecked;
            }
        }
    }

    /// <summary>
    /// Appends to the shared recycle list, creating it first if needed, then redraws the bin.
    /// </summary>
    void AddRecycleGood(List<GoodsData> goods)
    {
        if (goods == null || goods.Count == 0)
        {
            return;
        }

        if (GameGlobal.Data.RecycleGoods == null)
        {
            GameGlobal.Data.RecycleGoods = new List<GoodsData>();
        }
        List<GoodsData> recycleList = GameGlobal.Data.RecycleGoods;
        for (int i = 0; i < goods.Count; i++)
        {
            GoodsData gData = goods[i];
            recycleList.Add(gData);
        }
        refreshLeftRecycle();
    }

    /// <summary>
    /// Removes each listed Id from the shared list if present; Ids not in the list are ignored.
    /// </summary>
    void DelRecycleGood(List<long> goods)
    {
        List<GoodsData> recycleList = GameGlobal.Data.RecycleGoods;
        if (goods == null || goods.Count == 0 || recycleList == null || recycleList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < goods.Count; i++)
        {
            long dbId = goods[i];
            GoodsData gd = recycleList.Find(q => q.Id == dbId);
            if (gd != null)
            {
                recycleList.Remove(gd);
            }
        }
        refreshLeftRecycle();
    }

    /// <summary>
    /// Fills the left cells newest first by walking the list backwards: a list [a, b, c] puts c, b,
    /// a in cells 0, 1, 2. Cells past the list's end are emptied and lose their double-click.
    /// </summary>
    private void refreshLeftRecycle()
    {
        _leftRecyclesCache.Clear();

        List<GoodsData> recycleList = GameGlobal.Data.RecycleGoods;
        if (recycleList != null)
        {
            for (int i = 0; i < recycleList.Count; i++)
            {
                GoodsData gd = recycleList[recycleList.Count-1 - i];
                setLeftItemGood(i, gd);
            }
        }
        // 左侧空余的格子仍需隐藏
        int start = recycleList != null ? recycleList.Count : 0;
        for (int i = start; i < _leftPackItems.Count; i++)
        {
            _leftPackItems[i].GoodInfo = null;
            _leftPackItems[i].DoubleClickItem = null;
        }
    }

    /// <summary>
    /// An index outside the left cells is logged and skipped, so goods beyond the bin's cell count
    /// are not shown.
    /// </summary>
    private void setLeftItemGood(int index, GoodsData gd)
    {
        if (index >= _leftPackItems.Count || index <0)
        {
            NKDebugTool.Log("taldemex_addGoodsInLeft :index is error");
            return;
        }
        PackItem item = _leftPackItems[index];
        item.GoodInfo = gd;

        item.DoubleClickItem = doubleClickInRecycle;
        _leftRecyclesCache[gd.Id] = item;
    }

    /// <summary>
    /// The server's per-good recycle result updates the page only while it is showing.
    /// </summary>
    void RecycleCallBack(GoodsData gd)
    {
        if (m_PackState == PackState.Recycle)
        {
            RefreshRecyclePage(false, gd);
        }
    }

    /// <summary>
    /// Clears the recycle selection before going back to the bag.
    /// </summary>
    void BackToPack()
    {
        _secList.Clear();
        PackState = PackState.Pack;
    }
    
    /// <summary>
    /// Builds the Id list of the selection and names up to three goods whose value type is not
    /// Fake. With none named, it plays a sound and sends straight away; otherwise it asks for
    /// confirmation. It also counts selected goods with ID 45000001 and flags the role's quick-use
    /// drug when it is selected.
    /// </summary>
    void OnKeyRecycle()
    {
        if (_secList.Count <= 0)
        {
            return;
        }
        goodslist = string.Empty;
        string goodsname = string.Empty;
        int showColorGoods = 0;
        bookBoxNum = 0;
        for (int i = 0; i < _secList.Count; i++)
        {
            GoodsData gd = _secList[i];
            if (gd == null)
            {
                continue;
            }
            if (goodslist.Length > 0)
            {
                goodslist += ",";
            }
            goodslist += gd.Id;
            if (showColorGoods < 3 && GlobalMethod.GetGoodsValueType(gd) != ItemValueType.Fake)
            {
                if (goodsname.Length > 0)
                {
                    goodsname += ",";
                }
                GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
                goodsname += GlobalMethod.ChangeStrColor(GameGlobal.GetLang(goodNode.Title), goodNode.GoodsColor);
                showColorGoods += 1;
            }
            if (gd.GoodsID == 45000001)
            {
                bookBoxNum++;
            }
            if (gd.GoodsID == GameGlobal.Data.roleData.QuickUseDrug)
            {
                GameGlobal.Data.isSaveQuickUseDrug = true;
            }
        }
        if (goodslist != string.Empty)
        {
            if (showColorGoods == 0)
            {
                GlobalMethod.PlayUISound("ui_9", "ui");
                //一键回收
                GameNetworkManager.SpriteOneKeyQuickSaleOut(1, goodslist);
            }
            else
            {
                GlobalMethod.PlayUISound("tankuang", "ui");
                string[] cancelOrcommit = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"),
                                     string.Format(GameGlobal.GetLang("确定要将{0}共{1}件价值较高或已绑定的物品放进回收站吗？"), (goodsname), _secList.Count), cancelOrcommit, BtnOKorCancel);
            }
        }
    }

    private int bookBoxNum=0;
    /// <summary>
    /// On confirm (2) it checks one case first. If every held good with ID 45000001 is selected and
    /// the role's BookPackList is not empty, it shows a message and sends nothing. Otherwise it
    /// sends the stored Id list.
    /// </summary>
    void BtnOKorCancel(int i)
    {
        switch (i)
        {
            case 1:
                break;
            case 2:
                if (bookBoxNum >0)
                {
                    int count = GameGlobal.GetTotalGoodsCountByID(45000001);
                    if (bookBoxNum == count && GameGlobal.Data.CurrentSession.roleData.BookPackList != null && GameGlobal.Data.CurrentSession.roleData.BookPackList.Count > 0)
                    {
                        string[] cancel = { GameGlobal.GetLang("确定") };
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("藏书箱中装有书籍无法回收"), cancel);
                        return;
                    }
                }
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.SpriteOneKeyQuickSaleOut(1, goodslist);
                break;
            case 3:
                break;
        }
    }
    /// <summary>
    /// 在界面回收状态下
    /// </summary>
    void clickInRecycle(PackItem sender)
    {
        StopCommonCd();
        switch (sender._packItemType)
        {
             case PackItemType.RecycleLeft: {
                if (sender.GoodInfo != null)
                {
                        UISystem.Push(new TipsContext(new TipsData(sender.GoodInfo, TipsSender.Recycle)), false);
                  
                }
                break;
            }
            case PackItemType.RecycleRight: {
                if (sender.GoodInfo == null || sender.GoodInfo.GCount <= 0)
                {
                    // 解锁扩展背包
                    if (sender.UnLockState == PackItemUnlockState.Lock && sender._packItemType == PackItemType.RecycleRight)
                    {
                        GlobalMethod.PlayUISound("ui_12", "ui");
                        ShowUnlockPackWin();
                    }
                    break;
                }
                if (sender.SecBox == CheckedInPackItem.Checked)
                {
                   
                    if (_secList.Contains(sender.GoodInfo))
                    {
                        _secList.Remove(sender.GoodInfo);
                    }
                    sender.SecBox = CheckedInPackItem.Unchecked;
                }
                else if (sender.SecBox == CheckedInPackItem.Unchecked)
                {
                    
                    if (!sender.CanRecycle())
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("该物品不可回收"));
                        break;
                    }
                    if (_secList.Count < maxGridNum)
                    {
                        sender.SecBox = CheckedInPackItem.Checked;
                        _secList.Add(sender.GoodInfo);
                    }
                    else
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("超出单次回收数量限制"));
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Double-clicking a left bin cell asks to buy the good back.
    /// </summary>
    private void doubleClickInRecycle(PackItem item)
    {
        if (item == null || item.GoodInfo == null)
            return;
        SendTakeOut(item.GoodInfo);
    }
    
    /// <summary>
    /// Good awaiting the buy-back confirmation; it is static because SendTakeOut is static and the
    /// callback only gets the button index, so a newer prompt replaces it.
    /// </summary>
    private static GoodsData _gd;
    /// <summary>
    /// Shows the unit and total buy-back price: salegold, and salegold * GCount. For example, 50
    /// each for 4 items is 200. A missing config node shows nothing.
    /// </summary>
    public static void SendTakeOut(GoodsData gd)
    {
        if (gd == null)
        {
            NKDebugTool.LogError("taldemex_Recycle:ScendTaskOut_gd is error");
            return;
        }
        _gd = gd;
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        if (goodNode == null)
        {
            return;
        }
        string[] cancelOrcommit = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        string msg =
            string.Format(
                GameGlobal.GetLang("取回该道具需要花费\n单价:{0}绑金/金币\n总价:{1}绑金/金币,是否取回?\n注：回收站的物品在角色下线后清空。"),
                goodNode.salegold, goodNode.salegold * gd.GCount);
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg, cancelOrcommit, TakeOutMsgBoxCallBack);
    }

    /// <summary>
    /// Only button 2 closes any tips and sends the buy-back for the stored good.
    /// </summary>
    static void TakeOutMsgBoxCallBack(int i)
    {
        switch (i)
        {
            case 2:
                UISystem.Pop(UIType.TipsView);
                GameNetworkManager.SpriteBuyRecycleGoods(_gd.Id);
                break;
        }
    }

    #endregion

    #region 右侧属性面板

    Transform simpleAttributeParent;
    GameObject simpleAtkCell, simpleAttributeCell, simpleEmptyCell;
    Button btn_closeAttribute, mask;
    /// <summary>
    /// Counts the rows added by the latest RefreshAttribute.
    /// </summary>
    int index = 0;

    /// <summary>
    /// The attack cell is a fixed child that is relabeled in place, while other rows are cloned
    /// from the Cell template into the grid.
    /// </summary>
    private void GetAttributeCompoments()
    {
        simpleAtkCell = Attribute.Find("Body/Atk").gameObject;
        simpleAttributeCell = Attribute.Find("Body/Cell").gameObject;
        simpleAttributeParent = Attribute.Find("Body/Grid").transform;
        simpleEmptyCell = Attribute.Find("Body/EmptyCell").gameObject;
        btn_closeAttribute = Attribute.Find("btn_closeAttribute").GetComponent<Button>();
        mask = Attribute.Find("Mask").GetComponent<Button>();

        btn_closeAttribute.onClick.AddListener(CloseAttribute);
        mask.onClick.AddListener(CloseAttribute);
    }

    /// <summary>
    /// 关闭角色属性框
    /// </summary>
    private void CloseAttribute()
    {
        GlobalMethod.PlayUISound("ui_2", "ui");
        Attribute.gameObject.SetActive(false);
        btn_attribute.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// 刷新属性
    /// </summary>
    void RefreshAttribute()
    {
        index = 0;
        UIUtility.DestroyAllChild(simpleAttributeParent);

        int occup = PlayerInfo.GetInt(PlayerInfo.Type.Occupation) ;

        AddSimpleAttribute(PlayerInfo.Type.STR);
        AddSimpleAttribute(PlayerInfo.Type.DEX);
        AddSimpleAttribute(PlayerInfo.Type.INT);
        AddSimpleAttribute(PlayerInfo.Type.VIT);
        UIUtility.AddCell(simpleEmptyCell, simpleAttributeParent);

        if (occup == 1 || occup == 3)
        {
            AddSimpleAttribute(PlayerInfo.Type.mAttack); //魔攻
            AddSimpleAttribute(PlayerInfo.Type.mCrit); //暴击
            AddSimpleAttribute(PlayerInfo.Type.mHit); //命中
        }
        else
        {
            AddSimpleAttribute(PlayerInfo.Type.pAttack);
            AddSimpleAttribute(PlayerInfo.Type.pCrit);
            AddSimpleAttribute(PlayerInfo.Type.pHit);
        }

        AddSimpleAttribute(PlayerInfo.Type.pDefense);
        AddSimpleAttribute(PlayerInfo.Type.mDefense);

        AddSimpleAttribute(PlayerInfo.Type.pDodge);
        AddSimpleAttribute(PlayerInfo.Type.mDodge);
        UIUtility.AddCell(simpleEmptyCell, simpleAttributeParent);
        AddSimpleAttribute(PlayerInfo.Type.pCritResistance);
        AddSimpleAttribute(PlayerInfo.Type.mCritResistance);

    }

    /// <summary>
    /// Attack types reuse the single fixed attack cell and show "min～max". Other types get a new
    /// grid row. The cell name stores the numeric type, which the click handler parses back.
    /// Listeners are removed before adding, so repeated refreshes do not stack clicks. Grid rows
    /// add the grid's offset to their position.
    /// </summary>
    void AddSimpleAttribute(PlayerInfo.Type type)
    {
        GameObject go = null;
        switch (type)
        {
            case PlayerInfo.Type.mAttack:
                go = simpleAtkCell;
                string minattack = PlayerInfo.GetStr(PlayerInfo.Type.mMinAttack);
                string maxattack = PlayerInfo.GetStr(PlayerInfo.Type.mMaxAttack);
                go.name = ((int)type).ToString();
                go.transform.GetComponent<Text>().text = PlayerInfo.GetStrName(PlayerInfo.Type.mAttack) + ":";
                go.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}～{1}", minattack, maxattack);
                go.GetComponent<Button>().onClick.RemoveAllListeners();
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnClickAttr(int.Parse(go.name), go.transform.localPosition);
                });
                break;
            case PlayerInfo.Type.pAttack:
                go = simpleAtkCell;
                string pMinAttack = PlayerInfo.GetStr(PlayerInfo.Type.pMinAttack);
                string pMaxAttack = PlayerInfo.GetStr(PlayerInfo.Type.pMaxAttack);
                go.name = ((int)type).ToString();
                go.transform.GetComponent<Text>().text = PlayerInfo.GetStrName(PlayerInfo.Type.pAttack) + ":";
                string pStr = pMaxAttack;
                go.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}～{1}", pMinAttack, pStr);

                go.GetComponent<Button>().onClick.RemoveAllListeners();
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnClickAttr(int.Parse(go.name), go.transform.localPosition);
                });
                break;
            default:
                go = UIUtility.AddCell(simpleAttributeCell, simpleAttributeParent);
                go.name = ((int)type).ToString();
                string str = GlobalMethod.ChangeStrColor(PlayerInfo.GetStrName(type) + ":", "9ebaef");
                str = string.Format("{0} {1}", str, PlayerInfo.GetStr(type));
                go.transform.GetComponent<Text>().text = str;
                go.GetComponent<Button>().onClick.RemoveAllListeners();
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnClickAttr(int.Parse(go.name), go.transform.localPosition + simpleAttributeParent.localPosition);
                });
                break;
        }
        index++;
    }

    /// <summary>
    /// Opens the attribute tip view for that type at the given position, with no extra content.
    /// </summary>
    void OnClickAttr(int index, Vector3 pos)
    {
        RoleInfoAttributeTipsView.Par data = new RoleInfoAttributeTipsView.Par();
        data.index = index;
        data.pos = new Vector2(pos.x, pos.y);
        data.m_ExtraContent = string.Empty;
        UISystem.Push(new RoleInfoAttributeTipsViewContext(data), false);
    }
    #endregion
}
