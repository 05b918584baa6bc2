/*
 * Drives the fashion-dress screen: a closet grid of owned clothes, a list of body-part slots
 * showing what is worn, and a 3D leader model the player can rotate by dragging. Awake finds the
 * child nodes and subscribes to logic events, and StartEx wires the buttons and builds the part
 * slots. Entering the view sets the state to FashionDress, which rebuilds the closet and the
 * model. Three dictionaries stay in sync through the event handlers: sorted position to GoodsData,
 * GoodsData.Id to closet cell, and category to part cell. Exiting resets the state and hands the
 * leader model back.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 整装界面状态
/// </summary>
public enum DecorateState
{
    /// <summary>
    /// With None, InitDecorateState hides the fashion root; only FashionDress shows it and triggers
    /// a refresh.
    /// </summary>
    None=0,
    FashionDress,
}
/// <summary>
/// 整装系统
/// </summary>
public class DecorateView : BaseView
{
    /// <summary>
    /// Static, so other code can set it before the view opens. When true, RefreshFashionDressAll
    /// scrolls the closet to the bottom and calls GetMoreClosetItem on the lock cell; OnExit sets
    /// it back to false.
    /// </summary>
    public static bool IsSetInclosetScrollBottom = false;
    GameObject objFashionDressRoot; //时装父节点

    //公用组件
    Transform m_FashionDressRoot;   //时装界面根节点
    Transform m_SpineInPackRoot;    //包裹界面中的根节点
    Transform m_CharacterFashionPoint;      //时装人物位置
    Transform m_CoinPoint;
    Toggle togFashionDress;

    //DecorateBtnPanel组件
    Button btnDefaultView;                  //默认视角
    Button btnRenew;              //时装续费
    Button btnFashionMall;        //时装商城

    Button btnClose;

    //*衣橱*//

    Text txtClosetCellUseInfo;            //衣橱个数使用情况

    /// <summary>
    /// The extra last cell that InitClosetScrollView creates at index m_CellNum.
    /// </summary>
    InClothesClosetCell m_LockCell;
    List<InClothesClosetCell> m_InClothesClosetCells;

    Transform m_ScrollClosetRoot;   //衣橱滚动列表根节点
    ScrollRect ScrollRectCloset;    //衣橱滚动列表
    GameObject m_ClosetCell;        //衣橱，“衣服选项” 

    //*衣柜*//

    Transform m_ScrollSelectDressRoot;   //部位选项－滚动列表根节点
    GameObject m_InSelectCellObj;  //部位选项

    /// <summary>
    /// 模型拖拽
    /// </summary>
    public GameObject m_FashionDressRole;      //人物模型
    Vector2 m_FashionDressDragStartPos; //拖动起始点
    UiItemControl m_FashionDressModleDragger;


    //*数据*//
    Dictionary<int, InClothesSelectCell> m_InclothesSelectDic;          //部位选项列表
    /// <summary>
    /// Keys are 0-based positions after sorting by GoodsData.Id, not goods ids;
    /// SetUpGoodsDataInCloset clears and refills the map each time.
    /// </summary>
    Dictionary<int, GoodsData> m_GoodsDataInCloset;                     //表示当前拥有衣服的数据列表
    /// <summary>
    /// Keyed by GoodsData.Id. InitClosetScrollView and AddNewInClothesClosetCell add entries, and
    /// SetClosetItemNull removes them; the time and dress events use it to find the cell to update.
    /// </summary>
    Dictionary<long, InClothesClosetCell> m_InClothesClosetCell;        //数据<---->物品映射关系

    CoinSpine coinSpine;

    //spine动画
    private SkeletonGraphic _spineLeft;
    private SkeletonGraphic _spineRight;

    /// <summary>
    /// Unlocked slot count, from the config unlock count plus the role's DressAddPackage; for
    /// example 20 + 5 gives 25.
    /// </summary>
    int m_CellNum = 0;       //衣橱个数
    /// <summary>
    /// Counts every entry in DressList, including entries the closet filter leaves out. With 3
    /// entries and 25 slots the label reads 3/25.
    /// </summary>
    int m_CellNumUse = 0;    //使用的衣橱个数

    private DecorateState m_DecorateState = DecorateState.None;
    /// <summary>
    /// Assigning this property also runs InitDecorateState, so any assignment rebuilds the screen.
    /// OnEnter and OnExit write the field directly to control when, or whether, that happens.
    /// </summary>
    private DecorateState DecorateState
    {
        get { return m_DecorateState; }
        set
        {
            m_DecorateState = value;
            InitDecorateState();
        }
    }

    /// <summary>
    /// objFashionDressRoot must be found before FashionDressAwake, which reads it. The dictionary
    /// is created here before any event can reach the handlers that use it.
    /// </summary>
    void Awake()
    {
        notifyOpenDone += RefreshRoleEffectLayer;
        objFashionDressRoot = transform.Find("FashionDressRoot").gameObject;
        togFashionDress = transform.Find("PackTab/Toggle_Dress").GetComponent<Toggle>();
        m_CoinPoint = transform.Find("CoinPoint");

        _spineLeft = transform.Find("PackTab").GetComponent<SkeletonGraphic>();
        _spineRight = transform.Find("FashionDressRoot/SpineInPackRoot").GetComponent<SkeletonGraphic>();

        togFashionDress.onValueChanged.AddListener(OnClickTogFashionDress);

        m_InClothesClosetCell = new Dictionary<long, InClothesClosetCell>();
        FashionDressAwake();

        RegisterLogicEvent();

        initialText();
    }

    /// <summary>
    /// Runs at the end of OnEnter. coinSpine stays null until the async load started in StartEx
    /// calls back, hence its check.
    /// </summary>
    private void playSpine()
    {
        this._spineLeft.timeScale = 1;
        this._spineRight.timeScale = 1;

        if (this.coinSpine != null)	
        {
            this.coinSpine.Play();
        }

        if (this._spineLeft != null)
        {
            this._spineLeft.Play(true, 1);
        }

        if (this._spineRight != null)
        {
            this._spineRight.Play(true, 1);
        }
    }
    /// <summary>
    /// Sets the static labels through GetLang. Each path must match the prefab hierarchy, because a
    /// failed Find returns null and the GetComponent call on it would throw.
    /// </summary>
    private void initialText()
    {
        this.transform.Find("PackTab/Toggle_Dress/Label").GetComponent<Text>().text = GameGlobal.GetLang("时装");
        this.transform.Find("FashionDressRoot/FashionDress/SelectShowCell/Content/TextName").GetComponent<Text>().text = GameGlobal.GetLang("头部");
        this.transform.Find("FashionDressRoot/FashionDress/SelectShowCell/Content/ToggleShow/BackGround/Text").GetComponent<Text>().text = GameGlobal.GetLang("关");
        this.transform.Find("FashionDressRoot/FashionDress/SelectShowCell/Content/ToggleShow/CheckMark/Text").GetComponent<Text>().text = GameGlobal.GetLang("开");
        this.transform.Find("FashionDressRoot/FashionDress/ButtonDefaultView/Text").GetComponent<Text>().text = GameGlobal.GetLang("默认视角");
        this.transform.Find("FashionDressRoot/SpineInPackRoot/Btn_RenewBG/Btn_Renew/Text").GetComponent<Text>().text = GameGlobal.GetLang("一键续费");
        this.transform.Find("FashionDressRoot/SpineInPackRoot/Btn_FashionMallBG/Btn_FashionMall/Text").GetComponent<Text>().text = GameGlobal.GetLang("时装商城");


    }

    public Transform GetRolePoint()
    {
        return m_CharacterFashionPoint;
    }

    #region 取消按钮按下
    /// <summary>
    /// Passed as the close callback to the coin spine in StartEx. After popping the view it
    /// publishes a pack refresh event.
    /// </summary>
    void CloseView()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIType.DecorateView, true);
        LogicEvnetSystem.Publish(LogicEventType.EVE_PackViewRefreshGROUP_UI, null);
    }
    #endregion

    #region 时装按钮按下
    /// <summary>
    /// Only a switch to on that changes the state is acted on, so selecting the tab again does not
    /// rebuild the screen.
    /// </summary>
    void OnClickTogFashionDress(bool isOn)
    {
        if(isOn && m_DecorateState != DecorateState.FashionDress)
        {
            DecorateState = DecorateState.FashionDress;
        }
    }
    #endregion

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // Recreates the leader model under the role point each time the view resumes.
        CreateFashionCharacterModel();
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The view type data carries the requested state. Only FashionDress is handled, so any
        // other value leaves the state and the root as they were. The field is written directly
        // and InitDecorateState is called once explicitly.
        DecorateState decorateState = (DecorateState)context.ViewType.Data;
        switch (decorateState)
        {
            case DecorateState.FashionDress:
                {
                    togFashionDress.isOn = true;
                    m_DecorateState = DecorateState.FashionDress;
                    InitDecorateState();
                    break;
                }
        }

        playSpine();
    }
    /// <summary>
    /// 设置衣橱滚动界面底部
    /// </summary>
    void SetInClosetSrollViewBottom()
    {
        // In a Unity ScrollRect, 0 is the bottom of the content and 1 is the top, as used in
        // ResetClosetScrollRect.
        ScrollRectCloset.verticalNormalizedPosition = 0;
    }

    # region super method
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        // If the toggle was off, setting isOn fires onValueChanged, which calls
        // OnClickTogFashionDress. That assigns the property, so a refresh can already happen here,
        // before OnEnter.
        DecorateState decorateState = (DecorateState)context.ViewType.Data;
        switch (decorateState)
        {
            case DecorateState.FashionDress:
                {
                    togFashionDress.isOn = true;
                    break;
                }
        }
    }
    
    /// <summary>
    /// 注册事件
    /// </summary>
    void RegisterLogicEvent()
    {
        // Subscriptions are tied to this gameObject. The dress handlers read a GoodsData from
        // t[0]; the part-open handler reads an int category from t[0] and an int flag from t[1].
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_AddDressGROUP_UI, AddNewNullInClothesClosetCell);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_AddDress_UI, SetUpGoodsDataInCloset4Msg);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_UpdateDressTime_UI, RefreshInDressDressPack4Msg);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_AddDressTime_UI, RefreshInDressDressPack4Msg);

        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_DressUpGROUP_UI, UpdatePartOn);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_DressDwonGROUP_UI, UpdatePartDown);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_MOD_DRESS_PART_UI, SetUpPartOpen);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_DisCardDress_UI, DiscardDress);
    }
    #endregion

    /// <summary>
    /// 刷新时装效果
    /// </summary>
    private void RefreshRoleEffectLayer()
    {
        // Re-sorts the effect layers under the model's Effectroot. It runs when the open finishes
        // (hooked in Awake) and after each model is created.
        if (null != m_FashionDressRole)
        {
            Transform transEffectRoot = m_FashionDressRole.transform.Find("Effectroot");
            UIEffectOrder effectOrder = transEffectRoot.GetComponent<UIEffectOrder>();
            if (null != effectOrder)
            {
                effectOrder.Refresh();
            }
        }
    }

    #region 时装界面

    /// <summary>
    /// 时装界面初始化
    /// </summary>
    void FashionDressAwake()
    {
        // The FashionCell and SelectShowCell nodes serve as templates that UIUtility.AddCell
        // clones into the two scroll contents. The drag area's begin and drag events rotate the
        // model.
        m_InClothesClosetCells = new List<InClothesClosetCell>();
        m_GoodsDataInCloset = new Dictionary<int, GoodsData>();

        m_FashionDressRoot = objFashionDressRoot.transform.Find("FashionDress");
        m_SpineInPackRoot = objFashionDressRoot.transform.Find("SpineInPackRoot");
        m_CharacterFashionPoint = m_FashionDressRoot.Find("RolePoint");

        btnDefaultView = m_FashionDressRoot.Find("ButtonDefaultView").GetComponent<Button>();
        btnRenew = m_SpineInPackRoot.Find("Btn_RenewBG/Btn_Renew").GetComponent<Button>();
        btnFashionMall = m_SpineInPackRoot.Find("Btn_FashionMallBG/Btn_FashionMall").GetComponent<Button>();

        m_ScrollClosetRoot = m_SpineInPackRoot.Find("ClothesScrollView/Viewport/Content");
        ScrollRectCloset = m_SpineInPackRoot.Find("ClothesScrollView").GetComponent<ScrollRect>();
        m_ClosetCell = m_SpineInPackRoot.Find("FashionCell").gameObject;

        m_ScrollSelectDressRoot = m_FashionDressRoot.Find("ClothesSelectScrollView/Viewport/Content");

        txtClosetCellUseInfo = m_SpineInPackRoot.Find("ClothesScrollView/ImageTittle/Text").GetComponent<Text>();
        m_InSelectCellObj = m_FashionDressRoot.Find("SelectShowCell").gameObject;

        m_FashionDressModleDragger = m_FashionDressRoot.Find("DragArea").GetComponent<UiItemControl>();
        m_FashionDressModleDragger.ItemDragBegin += DragFashionDressModelBegin;
        m_FashionDressModleDragger.ItemDrag += DragFashionDressModel;

        m_InclothesSelectDic = new Dictionary<int, InClothesSelectCell>();
    }
    void InitDecorateState()
    {
        // The fashion root is active only in the FashionDress state, whichever branch follows.
        objFashionDressRoot.gameObject.SetActive(DecorateState.FashionDress == m_DecorateState);
        switch (m_DecorateState)
        {
            case DecorateState.FashionDress:
                {
                    RefreshFashionDressAll();
                    break;
                }
            default:
                break;
        }
    }
    void SetUpGoodsDataInCloset4Msg(LogicEventType e, object[] t)
    {
        SetUpGoodsDataInCloset();
    }
   
    private void SetUpGoodsDataInCloset()
    {
        // The counts and label are updated before the closet is rebuilt, because
        // InitClosetScrollView sizes the grid from m_CellNum.
        UpdateCellUseInfo();
        List<GoodsData> lstGoodsData = new List<GoodsData>();
        m_GoodsDataInCloset.Clear();
        if (null != GameGlobal.Data.roleData.DressList)
        {
            foreach (GoodsData itemData in GameGlobal.Data.roleData.DressList)
            {
                // Keeps only goods that have a clothes config entry and whose Site equals 7000.
                if (JudgeIsFashionDress(itemData.GoodsID) && itemData.Site == 7000)
                {
                    lstGoodsData.Add(itemData);
                }
            }
            // Sorting ascending by Id fixes the slot order. For example, Ids 42, 7 and 19 map to
            // 0→7, 1→19, 2→42.
            lstGoodsData.Sort((GoodsData good1, GoodsData good2) =>
            {
                return good1.Id.CompareTo(good2.Id);
            });
            for (int i = 0; i < lstGoodsData.Count; i++)
            {
                m_GoodsDataInCloset[i] = lstGoodsData[i];
            }
        }
        // If DressList is null the map stays empty, and every unlocked slot is built empty.
        InitClosetScrollView();
    }

    public override void StartEx()
    {
        btnDefaultView.onClick.AddListener(OnClickBtnDefaultView);
        btnRenew.onClick.AddListener(OnClickBtnRenew);
        btnFashionMall.onClick.AddListener(OnClickBtnFashionMall);
        InitSuitPartScrollView();  
		// The coin spine loads asynchronously. coinSpine is assigned only in this callback, which
		// also sets its title and close handler.
		UIUtility.AysnAddCoinSpine(m_CoinPoint, delegate(CoinSpine b)
        {
            coinSpine = b;
            b.SetMoneys(false, GameGlobal.GetLang("时装"), CloseView, string.Empty);
        });
    }
    /// <summary>
    /// 通过服务器发来的goodid对道具进行筛选
    /// </summary>
    /// <param name="goodID"></param>
    bool JudgeIsFashionDress(int goodID)
    {
        bool result = false;
        ClothesNode clothesNode = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(goodID);
        // True exactly when the clothes config has a node for goodID.
        result = !(clothesNode == null) ? true : false;
        return result;
    }
    /// <summary>
    /// 更新时装的总个数和使用的的个数。
    /// </summary>
    void UpdateCellUseInfo()
    {
        m_CellNum = DataTableManager.Get<ConfigClothes>().s_ClosetUnLock + GameGlobal.Data.roleData.DressAddPackage;
        m_CellNumUse = null != GameGlobal.Data.roleData.DressList ? GameGlobal.Data.roleData.DressList.Count : 0;
        SetUpClosetCellUseInfo();
    }

    /// <summary>
    /// 设置衣橱个数文本。
    /// </summary>
    void SetUpClosetCellUseInfo()
    {
        if (null != txtClosetCellUseInfo)
        {
            // Same label format that AddNewNullInClothesClosetCell writes after adding a slot.
            string strUseCellInfo = GameGlobal.GetLang("衣橱 ") + m_CellNumUse.ToString() + "/" + m_CellNum.ToString();
            txtClosetCellUseInfo.text = strUseCellInfo;
        }
    }

    /// <summary>
    /// 更新已拥有衣服“衣橱”
    /// 已拥有衣服根据ID排序。
    /// </summary>
    void InitClosetScrollView()
    {
        // Destroys all cells, then builds m_CellNum + 1 of them. Indices below m_CellNum are
        // filled from the sorted map or left empty, and the last one is the lock cell. With
        // m_CellNum 3 and two items, cells 0 and 1 hold data, cell 2 is empty and cell 3 is
        // locked. Items at positions of m_CellNum or more get no cell.
        UIUtility.DestroyAllChild(m_ScrollClosetRoot);
        for (int j = 0; j < m_CellNum + 1; j++)
        {
            InClothesClosetCell closetCell = UIUtility.AddCell<InClothesClosetCell>(m_ClosetCell, m_ScrollClosetRoot);
            if (j == m_CellNum)
            {
                closetCell.ClotheCellState = InClothesClosetCell.ClothesCellState.Lock;
                this.m_LockCell = closetCell;
            }
            else
            {
                GoodsData itemData = null;
                if (m_GoodsDataInCloset.TryGetValue(j, out itemData))
                {
                    m_InClothesClosetCell[itemData.Id] = closetCell;
                    closetCell.ClotheCellState = InClothesClosetCell.ClothesCellState.UnlockHasInfo;
                    closetCell.ClothesGoodsData = itemData;
                }
                else
                {
                    closetCell.ClotheCellState = InClothesClosetCell.ClothesCellState.Unlock;
                }
            }
        }
    }

    void InitSuitPartScrollView()
    {
        // One part cell is created per clothes position config entry. Its open state comes from
        // GameGlobal, and the worn items are filled in afterwards by SetDresUpPart.
        UIUtility.DestroyAllChild(m_ScrollSelectDressRoot);
        foreach (var itemConfig in DataTableManager.Get<ConfigClothes>().ClothesPositionConfigurationList)
        {
            InClothesSelectCell cell = UIUtility.AddCell<InClothesSelectCell>(m_InSelectCellObj, m_ScrollSelectDressRoot);
            // int.Parse throws on a non-numeric Value. The parsed key is the category that
            // UpdatePartByID matches against GoodNode.Categoriy.
            int key = int.Parse(itemConfig.Value);
            m_InclothesSelectDic[key] = cell;
            cell.IsOpen = GameGlobal.GetClothePartIsOpen(key);
            cell.ClothConfigurationData = itemConfig;
        }
        SetDresUpPart();
    }
    void SetDresUpPart()
    {
        // Each item with Using > 0 is placed into its category's part slot.
        if (null != GameGlobal.Data.roleData.DressList && GameGlobal.Data.roleData.DressList.Count > 0)
        {
            foreach (GoodsData itemData in GameGlobal.Data.roleData.DressList)
            {
                if (itemData.Using > 0)
                {
                    UpdatePartByID(itemData, true);
                }
            }
        }
    }

    void DiscardDress(LogicEventType e, object[] t)
    {
        // Order matters here: the counts are refreshed first, then the item leaves its part slot,
        // then SetClosetItemNull clears its cell and rebuilds the closet.
        if (null != t)
        {
            UpdateCellUseInfo();
            UpdatePartByID((GoodsData)t[0], false);
            DressChange();
            SetClosetItemNull((GoodsData)t[0]);
        }
    }
    void SetClosetItemNull(GoodsData data)
    {
        if (null != data)
        {
            InClothesClosetCell clothesCell;
            // Only items that currently have a closet cell trigger the removal and full rebuild;
            // for any other item nothing happens.
            if (m_InClothesClosetCell.TryGetValue(data.Id, out clothesCell))
            {
                clothesCell.ClotheCellState = InClothesClosetCell.ClothesCellState.Unlock;
                m_InClothesClosetCell.Remove(data.Id);
                SetUpGoodsDataInCloset();
            }
        }
    }
    void UpdatePartByID(GoodsData data, bool isOn = true)
    {
        ClothesNode clothesNode = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(data.GoodsID);
        // Goods without a clothes config entry are ignored in both directions.
        if (null == clothesNode)
        {
            return;
        }
        GoodNode xmlGoodData = clothesNode.GoodData;
        if (!isOn)
        {
            // Removal matches by GoodsData.Id across every part cell, not by category, so it
            // clears whichever slot holds that item.
            foreach (var item in m_InclothesSelectDic)
            {
                if (item.Value.GoodsData != null && item.Value.GoodsData.Id == data.Id)
                {
                    item.Value.SetUpIconNull();
                    item.Value.GoodsData = null;
                }
            }
        }
        else
        {
            InClothesSelectCell cell;
            // Equipping writes into the cell for the config category. If no position config has
            // that category, nothing is shown.
            if (m_InclothesSelectDic.TryGetValue(xmlGoodData.Categoriy, out cell))
            {
                cell.GoodsData = data;
            }
        }
    }
    void DressChange()
    {
    }
    void SetUpPartOpen(LogicEventType e, object[] t)
    {
        if (null != t)
        {
            InClothesSelectCell cell;
            if (m_InclothesSelectDic.TryGetValue((int)t[0], out cell))
            {
                // t[0] is the category key, and the part is open only when t[1] equals 1.
                cell.IsOpen = ((int)t[1] == 1) ? true : false;
            }
            DressChange();
        }
    }

    void UpdatePartDown(LogicEventType e, object[] t)
    {
        if (null != t)
        {
            // The closet cell gets the new data first, then the item is removed from its part
            // slot.
            RefreshInDressDressPack((GoodsData)t[0]);
            UpdatePartByID((GoodsData)t[0], false);
            DressChange();
        }
    }
    void RefreshInDressDressPack4Msg(LogicEventType e, object[] t)
    {
        if (null != t)
        {
            // Handles both dress-time events; only the matching closet cell's data is replaced.
            RefreshInDressDressPack((GoodsData)t[0]);
        }
    }
    void UpdatePartOn(LogicEventType e, object[] t)
    {
        if (null != t)
        {
            // Same order as UpdatePartDown, but the item is placed into its category slot.
            RefreshInDressDressPack((GoodsData)t[0]);
            UpdatePartByID((GoodsData)t[0], true);
            DressChange();
        }
    }
    /// <summary>
    /// 设置人物默认视角
    /// </summary>
    void SetDefaultView()
    {
        if (null != m_FashionDressRole)
        {
            // The default view is a 180-degree turn about Y in local space. When no model is held
            // yet, one is taken from NKForeverCachMgr first.
            m_FashionDressRole.transform.localRotation = Quaternion.Euler(0.0f, 180, 0);
        }
        else
        {
            m_FashionDressRole = NKForeverCachMgr.Instance.GetShowLeaderAvatarModel(true);
            m_FashionDressRole.transform.localRotation = Quaternion.Euler(0.0f, 180, 0);
        }
    }

    /// <summary>
    /// 按下默认视角按钮
    /// </summary>
    void OnClickBtnDefaultView()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        SetDefaultView();
    }

    /// <summary>
    /// 按下一键续费按钮
    /// </summary>
    void OnClickBtnRenew()
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
        // Opens the renew option view only when GetAllOutTimeDress(true) returns a non-empty list;
        // otherwise it shows a hint and returns.
        List<GoodsData> outTimeList = GameGlobal.GetAllOutTimeDress(true);
        if (null == outTimeList || outTimeList.Count <= 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有时装需要续费"));
            return;
        }
        UISystem.Push(new DressRenewOptionContext(outTimeList), false);
    }

    void ShowAddDressTimeConfirm(int diamondNums, string clotheName)
    {
        string[] strOptions = new string[]{
               GameGlobal.GetLang("取消"),
               GameGlobal.GetLang("确定"),
            };
        // The diamond balance is read when the box is built, not when an option is chosen.
        int hasDimondNums = (int)PlayerInfo.GetDouble(PlayerInfo.Type.Money4);
        string strContent = GameGlobal.GetLang("您确定消耗") + diamondNums.ToString() + GameGlobal.GetLang("钻石对") + clotheName + GameGlobal.GetLang("进行续费吗？");
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), strContent, strOptions, (int i) =>
        {
            switch (i)
            {
                // Index 1 closes with no action. Index 2 only shows the not-enough-money hint when
                // the cost exceeds the balance read above.
                case 1:
                    {
                        break;
                    }
                case 2:
                    {
                        if(diamondNums >hasDimondNums)
                        {
                            HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money4);
                        }
                        break;
                    }
            }
        }, "default", false);
    }

    bool GetAllDiamondsNeedOneKeyAddTime(out int diamondNums, out string clothesContent)
    {
        bool isHasOutTimeClothes = true;
        diamondNums = 0;
        clothesContent = string.Empty;
        // Returns false with 0 and an empty string when nothing has expired; otherwise true.
        List<GoodsData> outTimeList = GameGlobal.GetAllOutTimeDress(false);
        if (null == outTimeList || outTimeList.Count <= 0)
        {
            return false;
        }
        foreach (var itemData in outTimeList)
        {
            GoodNode itemNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(itemData.GoodsID);
            ClothesNode clotheNode = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(itemData.GoodsID);
            // Titles are joined with a trailing separator, and the costs are summed from each
            // clothes node's Money. For two items A and B costing 30 and 50, the loop gives "A、B、"
            // and 80.
            clothesContent += GameGlobal.GetLang(itemNode.Title) + "、";
            diamondNums += System.Convert.ToInt32(clotheNode.Money);
        }
        // Drops the last character, the trailing separator, so "A、B、" becomes "A、B".
        if (clothesContent.Length > 1)
        {
            clothesContent = clothesContent.Substring(0, clothesContent.Length - 1);
        }
        return isHasOutTimeClothes;
    }
    /// <summary>
    /// 按下时装商城的按钮
    /// </summary>
    void OnClickBtnFashionMall()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 4, 0), false);
    }
    void RefreshFashionDressAll()
    {
        // Rebuilds the closet and the model first. The scroll position is then set on the rebuilt
        // content: the bottom with the lock cell prompt, or the top.
        SetUpGoodsDataInCloset();
        RefreshFashionDressCharacterModel();
        if (IsSetInclosetScrollBottom)
        {
            SetInClosetSrollViewBottom();
            if (null != m_LockCell)
            {
                m_LockCell.GetMoreClosetItem();
            }
        }
        else
        {
            ResetClosetScrollRect();
        }
    }
    private void ResetClosetScrollRect()
    {
        ScrollRectCloset.verticalNormalizedPosition = 1;
    }
    void AddNewInClothesClosetCell(GoodsData data)
    {
        if (null != data)
        {
            // Appends one cell outside the full rebuild and records it under the item's Id.
            InClothesClosetCell closetCell = UIUtility.AddCell<InClothesClosetCell>(m_ClosetCell, m_ScrollClosetRoot);
            m_InClothesClosetCell[data.Id] = closetCell;
            closetCell.ClothesGoodsData = data;
        }
    }

    void AddNewNullInClothesClosetCell(LogicEventType e, object[] t)
    {
        InClothesClosetCell closetCell = UIUtility.AddCell<InClothesClosetCell>(m_ClosetCell, m_ScrollClosetRoot);
        closetCell.ClotheCellState = InClothesClosetCell.ClothesCellState.Unlock;

        // m_CellNum is incremented directly rather than recomputed from config. The rebuild that
        // follows then makes one more unlocked slot, so 25 becomes 26 with 27 cells in total.
        m_CellNum += 1;

        string strUseCellInfo = GameGlobal.GetLang("衣橱 ") + m_CellNumUse.ToString() + "/" + m_CellNum.ToString();
        txtClosetCellUseInfo.text = strUseCellInfo;
        InitClosetScrollView();

        HintMsgView.Hint(GameGlobal.GetLang("恭喜成功解锁新的时装栏位！"));
    }
    void AbandonOneClothes()
    {
        InitClosetScrollView();
    }

    void RefreshInDressDressPack(GoodsData goodsData)
    {
        InClothesClosetCell clothesItem;
        // Cells are looked up by GoodsData.Id; an item without a closet cell is skipped.
        if (m_InClothesClosetCell.TryGetValue(goodsData.Id, out clothesItem))
        {
            clothesItem.ClothesGoodsData = goodsData;
        }
    }
    #region 拖拽模型部分
    /// <summary>
    /// 时装界面拖拽模型开始
    /// </summary>
    /// <param name="eventdata"></param>
    void DragFashionDressModelBegin(PointerEventData eventdata)
    {
        // Stores the start point so the first drag event measures its delta from here.
        m_FashionDressDragStartPos = eventdata.position;
    }

    /// <summary>
    /// 时装界面拖拽模型
    /// </summary>
    /// <param name="eventdata"></param>
    void DragFashionDressModel(PointerEventData eventdata)
    {
        Vector2 dragDelta;
        Vector2 mousePos;
        mousePos = eventdata.position;
        // The delta is measured from the previous event, and the start is then moved to the
        // current point, so each event rotates only by its own movement.
        dragDelta = new Vector2(mousePos.x - m_FashionDressDragStartPos.x, eventdata.position.y - m_FashionDressDragStartPos.y);
        m_FashionDressDragStartPos = eventdata.position;
        if (null == m_FashionDressRole)
        {
            m_FashionDressRole = NKForeverCachMgr.Instance.GetShowLeaderAvatarModel(true);
        }
        // -0.5 * dx * 2 equals -dx, so each pixel dragged turns the model one degree about Y.
        // Dragging right 10 pixels turns it by -10 degrees, applied on top of the current local
        // rotation.
        m_FashionDressRole.transform.localRotation = Quaternion.Euler(0, -0.5f * dragDelta.x * 2, 0) * m_FashionDressRole.transform.localRotation;
    }

    /// <summary>
    /// 在人偶上生成人物模型
    /// </summary>
    void CreateFashionCharacterModel()
    {
        // When creation returns null, the previously held model is kept.
        GameObject leaderGameObject = NKRolesSpore.Instance.OnCreate3DLeaderPlayer(m_CharacterFashionPoint);
        if (null != leaderGameObject)
        {
            m_FashionDressRole = leaderGameObject;
        }
    }

    /// <summary>
    /// 刷新时装页面角色模型
    /// </summary>
    void RefreshFashionDressCharacterModel()
    {
        CreateFashionCharacterModel();
        RefreshRoleEffectLayer();
    }

    /// <summary>
    /// 刷新时装界面的整个列表
    /// </summary>
    void RefreshFashionDressTable()
    {
    }

    #endregion

    
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // The state field is written directly so leaving does not trigger a refresh; the static
        // scroll flag is cleared for the next open.
        this.togFashionDress.isOn = false;
        IsSetInclosetScrollBottom = false;
        m_DecorateState = DecorateState.None;
        RecycleLeaderModel();
    }

    void RecycleLeaderModel()
    {
        // The model is handed back only while it is still parented under the role point, so a
        // model parented elsewhere is left alone.
        if(null!=m_FashionDressRole && m_FashionDressRole.transform.parent == m_CharacterFashionPoint)
        {
            NKRolesSpore.Instance.OnSetLeaderModelBack();
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Destroying the view also hands the model back, with the same parent check.
        RecycleLeaderModel();
    }
    #endregion
}
