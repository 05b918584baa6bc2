/*
 * Runs a gold-trading market panel: it builds a two-level category menu from the GoldClass XML,
 * turns menu, search and paging clicks into server requests, and shows one of five child pages
 * when the replies arrive. Awake resolves the child objects. Start registers the server message
 * handlers and binds the refresh delegates to the child page components. Refresh then rebuilds the
 * menu in a coroutine: XML first, then prefabs, then buttons. Click handlers set TradeCState and
 * the current button ids, and the receivers read them to choose which page to show and which
 * delegate to call. Each request method saves its arguments so that SendPageChange can send it
 * again with only the page number changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

public class TradeGoldUI : MonoBehaviour
{
    #region ToolClass

    /// <summary>
    /// One top-level category read from the GoldClass XML. LoadButtonXml sets buttonId to the
    /// 1-based position of the BigButton element and fills btnName and smallBtnDataList directly,
    /// without calling Set or SetSmallBtnNum.
    /// </summary>
    public class ButtonData   //主按钮数据
    {
        public int buttonId;
        public string btnName = string.Empty;
        /// <summary>
        /// Starts at -1, and Destroy resets it to -1, so -1 means no column has been assigned.
        /// </summary>
        public int column = -1;

        public List<SmallButtonData> smallBtnDataList = new List<SmallButtonData>();

        /// <summary>
        /// Stored apart from smallBtnDataList and not derived from it; AddBigButton takes the count
        /// from smallBtnDataList.Count instead.
        /// </summary>
        public int smallBtnNum = 0;

        public void Set(int bigbtnid, string btnname, int col)
        {
            this.buttonId = bigbtnid;
            this.btnName = btnname;
            this.column = col;
        }

        public void SetSmallBtnNum(int num)
        {
            this.smallBtnNum = num;
        }

        /// <summary>
        /// Destroys the entries from last to first, clears the list, then nulls the field. After
        /// this call the instance cannot collect subcategories again, because smallBtnDataList is
        /// null.
        /// </summary>
        public void Destroy()
        {
            buttonId = 0;
            btnName = null;
            column = -1;
            if (smallBtnDataList != null)
            {
                for (int i = smallBtnDataList.Count - 1; i >= 0; i--)
                {
                    if (smallBtnDataList[i] != null)
                    {
                        smallBtnDataList[i].Destroy();
                        smallBtnDataList[i] = null;
                    }
                }
                smallBtnDataList.Clear();
                smallBtnDataList = null;
            }
        }
    }

    /// <summary>
    /// One subcategory. LoadButtonXml takes sbuttonId from the PropTab2 attribute, defaulting to -1
    /// when it is absent, and sbtnName from ColumnName, which AddBigButton later passes through
    /// GameGlobal.GetLang.
    /// </summary>
    public class SmallButtonData     //小按钮数据
    {
        public int sbuttonId;
        public string sbtnName = string.Empty;

        public void Set(int sbid, string sbtnname)
        {
            this.sbuttonId = sbid;
            this.sbtnName = sbtnname;
        }

        public void Destroy()
        {
            sbuttonId = 0;
            sbtnName = null;
        }
    }

    #endregion //小工具类

    #region MemberData


    /// <summary>
    /// Bound in Start to methods of the child page components. The network receivers call these to
    /// redraw whichever page they have just activated.
    /// </summary>
    public Refresh_Catalogue_Page Del_Refresh_Catalogue_Page;
    public Refresh_Catalogue_Page_Tips Del_Refresh_Catalogue_Page_Tips;
    public Refresh_ShowSell_Page Del_Refresh_ShowSell_Page;
    public Refresh_SearchHistory_Page Del_Refresh_SearchHistory_Page;
    public Refresh_Equip_Page Del_Refresh_Equip_Page;
    public Refresh_Fabao_Page Del_Refresh_Fabao_Page;
    public Refresh_Attention_Page Del_Refresh_Attention_Page;

    /// <summary>
    /// Server results that the pages read through these public fields. Most receivers clear the old
    /// list and then replace the reference with the new one, so anything still holding the old
    /// instance sees it empty.
    /// </summary>
    public List<ShopGoods> CatalogueList = new List<ShopGoods>();
    public List<MarketGoodsData> MarketGoodsList = new List<MarketGoodsData>();
    public List<goodsColour> MySearchHistorysList = new List<goodsColour>();
    public List<GoodsData> AttentionGoodsList = new List<GoodsData>();
    /// <summary>
    /// BDList is the parsed category data and is filled only once. BigButtonObjectList holds the
    /// live buttons in display order. The attention button is always added first, at index 0, so
    /// the category with ButtonId k sits at index k.
    /// </summary>
    private List<ButtonData> BDList = new List<ButtonData>();
    private List<BigButton> BigButtonObjectList = new List<BigButton>();
    /// <summary>
    /// Set from outside. After AddBigButton has built the buttons it passes a value other than -1
    /// to LockAtGoodPosition and resets it to -1.
    /// </summary>
    public int selectedID = -1;

    private Button SearchBtn;    //搜索按钮
    private Button ConcernBtn;    //关注按钮

    private Text ConcernBtnTXT;

    /// <summary>
    /// The expanded category. SetButtonTween compares clicks against it. refreshEx nulls it before
    /// a rebuild so that it never points at a destroyed button.
    /// </summary>
    [HideInInspector]
    private BigButton CurBigButton;  //当前被按下的主按钮

    [HideInInspector]
    private SmallButton CurSmallButton;    //当前被按下的小按钮

    [HideInInspector]
    private ShowCataloguePage showCataPg;    //目录页面

    private GameObject ShowCataObj;

    /// <summary>
    /// Resolves the component lazily and caches it. Unlike the getters below, it returns null
    /// instead of throwing when Awake has not yet found ShowCataObj.
    /// </summary>
    public ShowCataloguePage ShowCataPg
    {
        get
        {
            if (showCataPg == null && ShowCataObj != null)
            {
                showCataPg = ShowCataObj.GetComponent<ShowCataloguePage>();
            }
            return showCataPg;
        }
    }


    [HideInInspector]
    private ShowSellPage showPg;        //物品展示页面

    /// <summary>
    /// The getters below call GetComponent on objects found in Awake, so they must not be used
    /// before Awake has run.
    /// </summary>
    public ShowSellPage ShowPg
    {
        get
        {
            if (showPg == null)
            {
                showPg = ShowObj.GetComponent<ShowSellPage>();
            }
            return showPg;
        }
    }

    private GameObject ShowObj;

    [HideInInspector]
    private FuzzySearchPage fuzzySearchPg;    //搜索主页面

    public FuzzySearchPage FuzzySearchPg
    {
        get
        {
            if (fuzzySearchPg == null)
            {
                fuzzySearchPg = FuzzySearchObj.GetComponent<FuzzySearchPage>();
            }
            return fuzzySearchPg;
        }
    }

    private GameObject FuzzySearchObj;

    [HideInInspector]
    private EquipSearchPage equipSearchPg;

    public EquipSearchPage EquipSearchPg
    {
        get
        {
            if (equipSearchPg == null)
            {
                equipSearchPg = EquipSearchObj.GetComponent<EquipSearchPage>();
            }
            return equipSearchPg;
        }
    }

    private FabaoSearchPage fabaoSearchPg;

    public FabaoSearchPage FabaoSearchPg
    {
        get
        {
            if (fabaoSearchPg == null)
            {
                fabaoSearchPg = FaBaoSearchObj.GetComponent<FabaoSearchPage>();
            }
            return fabaoSearchPg;
        }
    }

    private GameObject EquipSearchObj;
    private GameObject FaBaoSearchObj;

    [HideInInspector]
    private PlayerGoldTradeUI playerGoldTradeUIPg;

    public PlayerGoldTradeUI PlayerGoldTradeUIPg
    {
        get
        {
            if (playerGoldTradeUIPg == null)
            {
                playerGoldTradeUIPg = PlayerGoldTradeObj.GetComponent<PlayerGoldTradeUI>();
            }
            return playerGoldTradeUIPg;
        }
    }

    private GameObject PlayerGoldTradeObj;

    /// <summary>
    /// Tells which sub-view logic is active. Click handlers set it early, and the receivers branch
    /// on it to pick the page and the delegate to call.
    /// </summary>
    [HideInInspector]
    public TradeControlState TradeCState;

    /// <summary>
    /// RefreshSellingPage maps this value to a trade type: 2 becomes 1, and anything else becomes
    /// 0.
    /// </summary>
    public int CurProTab2
    {
        get
        {
            return CurrentSmallButtonID;
        }
    }

    private int CurrentSmallButtonID;
    private int CurrentBigButtonID;

    private int ButtonNum;

    /// <summary>
    /// Shared by every instance and filled once by loadPrefab. AddBigButton creates its buttons
    /// through UIManager.LoadUiGameObject rather than from these fields.
    /// </summary>
    public static GameObject bigButton_;
    public static GameObject smallButton_;
    public static GameObject goodsItem;

    private GameObject Content_Btn;
    private ScrollRect scroll;
    private RectTransform Viewport_Btn;
    private Vector2 VB_Size;
    /// <summary>
    /// While this is true, LoadButtonXml returns at once. refreshEx sets it after the buttons are
    /// built, and AddBigButton clears it when it starts.
    /// </summary>
    private bool inited = false;

    private GameObject m_PageSelectorRoot;
    private Button btnAddNum;
    private Button btnSubNum;
    private Button btnShowKeyBoard;
    private Text txtPageNum;
    private Transform m_KeyboardParent;
    private NumberKeyboardUI m_KeyBoarkUI;
    /// <summary>
    /// 1-based page state. GetGoldMarketIndexCallBack overwrites both values from the server reply.
    /// </summary>
    private int m_CurPageIndex = 1;
    private int m_CurMaxPage = 1;

    /// <summary>
    /// The list type that paging sends again. Receivers switch TradeCState to SHOW_SELL when they
    /// display results, so GetGoldMarketIndexCallBack copies TradeCState only when it is not
    /// SHOW_SELL, which keeps the state that made the request.
    /// </summary>
    public TradeControlState pageType;
    /// <summary>
    /// Time of the last page change, in whole seconds. With an interval of 1, a second change in
    /// the same second is refused. For example, last 100 and now 100 gives 0 &lt; 1 and is refused;
    /// now 101 is allowed.
    /// </summary>
    private long m_LastSelectPageTime = 0L;
    private int m_SelectIntervalTime = 1;//切换间隔1秒

    //玩家请求关注物品页面协议发送保存(上次请求)
    private List<int> playerAttentionGoodsReq;         
    //交易市场搜索结果请求协议发送
    private List<int> otherSellGoodsReqDate;
    /// <summary>
    /// Each list stores its request's arguments in parameter order, so that SendPageChange can
    /// rebuild the call by index. Each stays null until its request has been sent once.
    /// </summary>
    private List<int> otherSellFabaoCiTiaoReqDate;
    private List<int> otherSellEquipCiTiaoReqData;

    //模糊搜索保存的数据
    private List<ShopGoldSearchData> Savedata;
    //商品目录上次请求
    [HideInInspector]
    public List<int> lastRequest = new List<int>();

    /// <summary>
    /// Buttons marked through TaskUIStat by LockAtGoodPosition. OnEnable turns their marks off or
    /// on depending on JiaoYiSuoView.selectItemID and isQuickBuy.
    /// </summary>
    private BigButton selectBigBtn;
    private SmallButton selectSmallBtn;
    private bool boos = false;
    /// <summary>
    /// isRefresh records whether Refresh got as far as starting a rebuild while the object was
    /// active. _bequip keeps Refresh's argument so that a rebuild put off until OnEnable uses the
    /// same flag.
    /// </summary>
    private bool islastRequest = false;
    private bool _bequip = false;
    private bool isRefresh = false;
    #endregion

    #region 标签三入口

    /// <summary>
    /// Finds the child pages and menu parts by fixed hierarchy paths. A missing path makes Find
    /// return null, and the chained call then throws. The panel's parent is expected to carry
    /// PlayerGoldTradeUI, and the paging controls sit under ShowSellPage.
    /// </summary>
    void Awake()
    {
        SearchBtn = transform.Find("SearchBtn").GetComponent<Button>();
        ShowCataObj = transform.Find("ShowCataloguePage").gameObject;
        ShowObj = transform.Find("ShowSellPage").gameObject;
        FuzzySearchObj = transform.Find("FuzzySearchPage").gameObject;
        EquipSearchObj = transform.Find("EquipSearchPage").gameObject;
        FaBaoSearchObj = transform.Find("FabaoSearchPage").gameObject;
        PlayerGoldTradeObj = transform.parent.gameObject;
        Content_Btn = transform.Find("BtnPanel/Scroll View/Viewport/Content").gameObject;
        Viewport_Btn = transform.Find("BtnPanel/Scroll View/Viewport").GetComponent<RectTransform>();
        scroll = transform.Find("BtnPanel/Scroll View").GetComponent<ScrollRect>();
        VB_Size = Content_Btn.GetComponent<RectTransform>().sizeDelta;

        m_PageSelectorRoot = ShowObj.transform.Find("PageSelect").gameObject;
        btnAddNum = ShowObj.transform.Find("PageSelect/Btn_Add").GetComponent<Button>();
        btnSubNum = ShowObj.transform.Find("PageSelect/But_Sub").GetComponent<Button>();
        btnShowKeyBoard = ShowObj.transform.Find("PageSelect/ButtonPageSelecter").GetComponent<Button>();
        txtPageNum = ShowObj.transform.Find("PageSelect/TextPageNum").GetComponent<Text>();
        m_KeyboardParent = ShowObj.transform.Find("PageSelect/KeyBoardParent");

        // Registered once here. Paging through these buttons goes to SendPageChange, which is
        // throttled.
        btnAddNum.onClick.AddListener(OnClickAddNum);
        btnSubNum.onClick.AddListener(OnClickSubNum);
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    /// <summary>
    /// Wires the search button, subscribes to server messages for the life of this GameObject, and
    /// binds the refresh delegates. The getters used here call GetComponent, so each child page
    /// object must carry its page component.
    /// </summary>
    void Start()
    {
        SearchBtn.onClick.AddListener(() =>
        {
            // Collapses the open category and deselects its subcategory before the search-history
            // view takes over.
            if (null != CurBigButton)
            {
                CurBigButton.ToggleState = false;
                CurBigButton.SetContent(false);
            }
            if (null != CurSmallButton)
            {
                CurSmallButton.SetSeclected(false);
            }
            SetOrtherBtnSecFalse();
            // SetOrtherBtnSecFalse has just turned "sec" off, so this toggle always ends with the
            // highlight on.
            SearchBtn.transform.Find("sec").gameObject.SetActive(!SearchBtn.transform.Find("sec").gameObject.activeSelf);
            // 玩家搜索历史记录请求
            PlayerSearchHistoryRequest();
        });

        // The numbers are server message ids. 929 and 2409 both feed PlayerClassifyGoodsReceive.
        MonoEventManager.AddServerMsgListener(this.gameObject, 929, PlayerClassifyGoodsReceive);
        MonoEventManager.AddServerMsgListener(this.gameObject, 2409, PlayerClassifyGoodsReceive);
        MonoEventManager.AddServerMsgListener(this.gameObject, 930, OtherSellGoodsReceive);
        MonoEventManager.AddServerMsgListener(this.gameObject, 2408, OtherSellEquipCiTiaoReceive);
        MonoEventManager.AddServerMsgListener(this.gameObject, 2411, OtherSellFabaoCiTiaoReceive);
        MonoEventManager.AddServerMsgListener(this.gameObject, 928, PlayerSearchHistoryReceive);
        MonoEventManager.AddServerMsgListener(this.gameObject, 927, PlayerAttentionGoodsReceive);
        MonoEventManager.AddServerMsgListener(this.gameObject, 936, PlayerFocasGoodsReceive);
        MonoEventManager.AddServerMsgListener(this.gameObject, 935, PlayerBuyGoodsReceive);
        MonoEventManager.AddServerMsgListener(this.gameObject, 1213, GetGoldMarketIndexCallBack);

        // Every delegate points at a page component method, so each receiver redraws only its own
        // page.
        Del_Refresh_Catalogue_Page = ShowCataPg.Refresh;       //目录分类显示页面刷新
        Del_Refresh_Catalogue_Page_Tips = ShowCataPg.RefreshTips;      //标题刷新
        Del_Refresh_ShowSell_Page = ShowPg.Refresh;        //物品展示页面刷新
        Del_Refresh_SearchHistory_Page = FuzzySearchPg.RefreshSearchHistory;  //搜索记录页面刷新
        Del_Refresh_Equip_Page = EquipSearchPg.RefreshSellingPage;
        Del_Refresh_Fabao_Page = FabaoSearchPg.RefreshSellingPage;
        Del_Refresh_Attention_Page = ShowPg.RefreshFromAttention;
    }

    #endregion

    /// <summary>
    /// 关注按钮点击回调
    /// </summary>
    public void OnCilckConcernBtn2()
    {
        // Collapses the current category and deselects its subcategory, then opens the attention
        // view. The text color set at the end is the same one AddBigButton starts with, while
        // SetOrtherBtnSecFalse applies the other color when another view is chosen.
        if (null != CurBigButton)
        {
            CurBigButton.ToggleState = false;
            CurBigButton.SetContent(false);
        }
        if (null != CurSmallButton)
        {
            CurSmallButton.SetSeclected(false);
        }
        OnClickConsernButton();
        if (ConcernBtnTXT != null)
        {
            ConcernBtnTXT.color = new UnityEngine.Color(220f / 255f, 233f / 255f,  250f/ 255f,1);
        }    
    }
    /// <summary>
    /// Returns null until AddBigButton has created the attention button.
    /// </summary>
    public UnityEngine.UI.Button getGzBtn() {
        return ConcernBtn;
    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
        // Keeps the current listing or search view when the panel is shown again, so that view is
        // not replaced by a rebuild.
        if (ShowObj.activeSelf || FuzzySearchObj.activeSelf)
        {
            return;
        }
        // A selectItemID of -1 clears the highlight of the remembered buttons. In quick-buy mode
        // the highlight is turned on instead.
        if (JiaoYiSuoView.selectItemID == -1)
        {
            if (selectBigBtn != null)
            {
                selectBigBtn.TaskUIStat = false;
            }
            if (selectSmallBtn != null)
            {
                selectSmallBtn.TaskUIStat = false;
            }
        }
        else if (JiaoYiSuoView.isQuickBuy)
        {
            if (selectBigBtn != null)
            {
                selectBigBtn.TaskUIStat = true;
            }
            if (selectSmallBtn != null)
            {
                selectSmallBtn.TaskUIStat = true;
            }
        }
        // Refresh returns early and leaves isRefresh false when the panel is inactive, so the
        // rebuild it skipped happens here. Otherwise only the task marks are recomputed.
        if (!isRefresh)
        {
            Refresh(_bequip);
        }
        else
        {
            if (!JiaoYiSuoView.isQuickBuy)
            {
                // The outer key is a big-button id and the inner key is a small-button id. For
                // example, with {3:{5:..}}, category 3 and its subcategory 5 are marked and the
                // others are cleared. The attention button has id -1.
                Dictionary<int, Dictionary<int, int>> dic = TaskNeedGoods.GetShopdict();
                for (var i = 0; i < BigButtonObjectList.Count; i++)
                {
                    var bigBtn = BigButtonObjectList[i];
                    bigBtn.TaskUIStat = dic.ContainsKey(bigBtn.ButtonId);
                    var smallList = BigButtonObjectList[i].SmallList;
                    for (var j = 0; j < smallList.Count; j++)
                    {
                        smallList[j].TaskUIStat = dic.ContainsKey(bigBtn.ButtonId) && dic[bigBtn.ButtonId].ContainsKey(smallList[j].SmallButtonId);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sends the last catalogue request again and keeps islastRequest true for one second of scaled
    /// time. It reads six entries, which PlayerClassifyGoodsRequest always writes.
    /// </summary>
    private IEnumerator enableRequest() {
        islastRequest = true;
        if (lastRequest.Count > 0) {
            PlayerClassifyGoodsRequest(lastRequest[0], lastRequest[1], lastRequest[2], lastRequest[3], lastRequest[4], lastRequest[5]);
        }   
        yield return new WaitForSeconds(1);
        islastRequest = false;
    }
    void OnDisable()
    {
        boos = false;
    }

    /// <summary>
    /// When the panel is inactive, this only records the flag and leaves isRefresh false, so that
    /// OnEnable rebuilds later. Stopping by name works here because refreshEx is also started by
    /// name, so a repeat call restarts the rebuild instead of running two at once.
    /// </summary>
    public void Refresh(bool bequip = false)
    {
        this._bequip = bequip;
        isRefresh = false;
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        isRefresh = true;
        StopCoroutine("refreshEx");
        StartCoroutine("refreshEx", bequip);
    }

    /// <summary>
    /// Loads each prefab asynchronously only if its static field is still null, so the loading
    /// happens once per run. Yielding a ResourceRequest waits until it completes. A missing asset
    /// leaves the field null, so the next call tries again.
    /// </summary>
    public static IEnumerator loadPrefab()
    {
        if (bigButton_ == null)
        {
            ResourceRequest rr = Resources.LoadAsync<GameObject>("View/BigButton");
            yield return rr;
            bigButton_ = rr.asset as GameObject;
        }
        if (smallButton_ == null)
        {
            ResourceRequest rr = Resources.LoadAsync<GameObject>("View/SmallButton");
            yield return rr;
            smallButton_ = rr.asset as GameObject;
        }
        if (goodsItem == null)
        {
            ResourceRequest rr = Resources.LoadAsync<GameObject>("View/DiamondItem");
            yield return rr;
            goodsItem = rr.asset as GameObject;
        }
    }

    /// <summary>
    /// Waits one frame, parses the XML (a no-op once it is loaded), loads the prefabs and rebuilds
    /// the buttons, in that order. With bequip it opens the category whose ButtonId is 1 and stops
    /// there. Otherwise the attention view opens unless AddBigButton already opened a category.
    /// </summary>
    private IEnumerator refreshEx(bool bequip = false)
    {
        yield return null;
        LoadButtonXml();
        yield return loadPrefab();

        CurBigButton = null;
        AddBigButton();
        inited = true;
        if (bequip)
        {
            foreach (var item in BigButtonObjectList)
            {
                if (item.ButtonId == 1)
                {
                    // Nulling this makes SetButtonTween take its first-selection branch, so the
                    // category always expands.
                    CurBigButton = null;
                    object[] objs = 
                    {
                        item,
                    };
                    OnClickBigButton(objs);
                    yield break;
                }
            }
        }
        // AddBigButton may already have opened a category from JiaoYiSuo's search goods. This
        // check keeps the attention view from replacing it.
        if (null == CurBigButton)
        {
            OnClickConsernButton();
        }
    }

    #region 网络协议/回调

    /// <summary>
    /// 购买商品后刷新界面
    /// </summary>
    public void RefreshSellingPage(int goodid, int color, int type)
    {
        // Always asks for the first page with both flags set to 0.
        OtherSellGoodsRequest(goodid, color, type, 0, 0, 1);
    }

    public void RefreshSellingPage()
    {
        // Only meaningful while listings or the attention list are shown, because it reads
        // ShowPg.CurItem. The mapped trade type goes into the iszhenpin slot. For example,
        // subcategory 2 sends 1 and subcategory 5 sends 0.
        if (TradeCState == TradeControlState.SHOW_SELL || TradeCState == TradeControlState.MY_ATTENTION)
        {
            int CurTradeType = CurProTab2 == 2 ? 1 : 0;
            OtherSellGoodsRequest(ShowPg.CurItem.goodsId, ShowPg.CurItem.xmlColor, 0, CurTradeType, 0, 1);
        }
    }

    #endregion

    #region 标签四

    /// <summary>
    /// 加载xml文件
    /// </summary>
    public void LoadButtonXml()
    {
        // Parses the menu once. BigButton ids are tried as 1, 2, 3 and so on, and parsing stops at
        // the first missing id. For example, entries 1, 2 and 4 load only 1 and 2. Every child
        // element of a BigButton becomes a subcategory.
        if (inited) return;
        if (BDList != null && BDList.Count > 0)
        {
            return;
        }
        XElement goldclassxml = GameGlobal.GetGameResXml("GoldClass");
        bool Isfind = true;
        int i = 0;
        while (Isfind)
        {
            i++;
            XElement xe = null;
            ButtonData bd = new ButtonData();
            xe = GameGlobal.GetXElement(goldclassxml, "DiamondMarket", "BigButton", i.ToString());
            if (xe == null)
            {
                Isfind = false;
                break;
            }
            bd.buttonId = i;
            bd.btnName = GameGlobal.GetXElementAttributeStr(xe, "BigButtonName", string.Empty);
            List<XElement> xel = GameGlobal.GetXElementList(xe, "*");

            for (int j = 0; j < xel.Count; j++)
            {
                SmallButtonData sbd = new SmallButtonData();
                sbd.sbuttonId = GameGlobal.GetXElementAttributeInt(xel[j], "PropTab2", -1);
                sbd.sbtnName = GameGlobal.GetXElementAttributeStr(xel[j], "ColumnName", string.Empty);
                bd.smallBtnDataList.Add(sbd);
            }
            BDList.Add(bd);
        }
    }

    public void AddBigButton()
    {
        // Because the flag is cleared just above, the rebuild below runs on every call.
        inited = false;
        if (!inited)
        {
            BigButtonObjectList.Clear();
            // GetComponentsInChildren includes the root and every nested child, so every
            // descendant except objects named "Content" is destroyed, and spared nested "Content"
            // objects go with their destroyed parents. Unity performs Destroy at the end of the
            // frame, so the old children still count in childCount until then.
            Transform[] childs = Content_Btn.GetComponentsInChildren<Transform>();
            if (childs != null)
            {
                for (int i = childs.Length - 1; i >= 0; i--)
                {
                    if (!childs[i].gameObject.name.Equals("Content"))
                    {
                        GameObject.Destroy(childs[i].gameObject);
                    }
                }
            }
            // The attention entry is created first, with ButtonId -1 and SmallBtnNum -1, so it is
            // always index 0 in both the list and the content children.
            BigButton concernBtn = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/BigButton").GetComponent<BigButton>();
            concernBtn.ButtonId = -1;
            concernBtn.btnName.text = GameGlobal.GetLang("我的关注");
            concernBtn.SmallBtnNum = -1;
            concernBtn.TaskUIStat = false;
            concernBtn.btnName.color = new UnityEngine.Color(220f / 255f, 233f / 255f, 250f / 255f, 1);
            ConcernBtnTXT = concernBtn.btnName;

            concernBtn.transform.SetParent(Content_Btn.transform);
            concernBtn.transform.localPosition = Vector3.zero;
            concernBtn.transform.localScale = Vector3.one;
            BigButtonObjectList.Add(concernBtn);

            ConcernBtn = concernBtn.GetComponent<Button>();
            ConcernBtn.transform.Find("sec02").gameObject.SetActive(true);

            concernBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnCilckConcernBtn2();
            });

            // Same lookup as in OnEnable, used to set the initial task marks.
            Dictionary<int, Dictionary<int, int>> dic = TaskNeedGoods.GetShopdict();

            ButtonNum = BDList.Count;
            if (BDList != null && BDList.Count > 0)
            {
                for (int i = 0; i < BDList.Count; i++)
                {
                    BigButton bgbtn = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/BigButton").GetComponent<BigButton>();
                    bgbtn.ButtonId = BDList[i].buttonId;
                    bgbtn.btnName.text = GameGlobal.GetLang(BDList[i].btnName);
                    bgbtn.SmallBtnNum = BDList[i].smallBtnDataList.Count;
                    bgbtn.TaskUIStat = dic.ContainsKey(bgbtn.ButtonId);


                    ButtonView view = bgbtn.gameObject.GetComponent<ButtonView>();
                    // Categories without subcategories get view state -1.
                    if (bgbtn.SmallBtnNum <= 0)
                    {
                        view.State = -1;
                    }
                    // The array is declared inside the loop body, so each listener captures its
                    // own button rather than the last one built.
                    object[] ob = 
                    {
                        bgbtn,
                    };
                    // Besides opening the category, a click also clears the item list on
                    // PlayerGoldTradeUI.
                    bgbtn.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OnClickBigButton(ob);
                        //刷新在售列表CellCount
                        PlayerGoldTradeUIPg.DestroyItemList();
                    });

                    for (int j = 0; j < BDList[i].smallBtnDataList.Count; j++)
                    {
                        SmallButton sbt = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/SmallButton").GetComponent<SmallButton>();
                        sbt.SmallButtonId = BDList[i].smallBtnDataList[j].sbuttonId;
                        sbt.Name.text = GameGlobal.GetLang(BDList[i].smallBtnDataList[j].sbtnName);
                        // A subcategory is marked only when its parent's id and its own id are
                        // both present in the task dictionary.
                        sbt.TaskUIStat = dic.ContainsKey(bgbtn.ButtonId) && dic[bgbtn.ButtonId].ContainsKey(sbt.SmallButtonId);
                        object[] sob = 
                        {
                            sbt
                        };
                        // sbt is declared inside the inner loop body, so each listener refers to
                        // its own small button.
                        sbt.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            OnClickSmallButton(sbt.gameObject, sob);
                        });
                        bgbtn.AddSmallButton(sbt);
                        sbt.transform.SetParent(bgbtn.Content.transform);
                    }
                    bgbtn.transform.SetParent(Content_Btn.transform);
                    bgbtn.transform.localPosition = Vector3.zero;
                    bgbtn.transform.localScale = Vector3.one;
                    BigButtonObjectList.Add(bgbtn);

                    // When JiaoYiSuo points at specific goods (id not 0, mark not above 0), the
                    // category whose 0-based index equals PropTab1 - 1, and so whose ButtonId
                    // equals PropTab1, opens during the build. For example, PropTab1 3 opens i 2,
                    // which is ButtonId 3.
                    if (PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsId != 0 && PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsMark <= 0)
                    {
                        if (i == PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsPropTab1 - 1)
                        {
                            object[] objTemp = 
                            {
                                bgbtn,
                            };
                            OnClickBigButton(objTemp);
                        }
                    }
                }
            }
        }
        // Runs after every button exists, so LockAtGoodPosition can index BigButtonObjectList.
        if (selectedID != -1)
        {
            LockAtGoodPosition(selectedID);
            selectedID = -1;
        }
    }

    public void LockAtGoodPosition(int onlyId)
    {
        // The ids -101 to -104 are fixed shortcuts. -101 and -102 open list index 0, and -103 and
        // -104 open index 1 and also mark index 0, each choosing a subcategory by fixed position.
        // The two-element array lets OnClickBigButton skip SetButtonTween when that category is
        // already current.
        if (onlyId == -101)
        {
            //最近浏览
            selectBigBtn = BigButtonObjectList[0];
            selectBigBtn.TaskUIStat = true;
            SmallButton smallBtn = null;
            if (selectBigBtn.SmallList.Count > 0)
            {
                smallBtn = selectBigBtn.SmallList[0];
            }
            OnClickBigButton(new object[] { selectBigBtn, selectBigBtn }, smallBtn);
            return;
        }
        else if (onlyId == -102)
        {
            //修为推送
            selectBigBtn = BigButtonObjectList[0];
            selectBigBtn.TaskUIStat = true;
            SmallButton smallBtn = null;
            if (selectBigBtn.SmallList.Count > 0)
            {
                smallBtn = selectBigBtn.SmallList[1];
            }
            OnClickBigButton(new object[] { selectBigBtn, selectBigBtn }, smallBtn);
            return;
        }
        else if (onlyId == -103)
        {
            BigButtonObjectList[0].TaskUIStat = true;
            selectBigBtn = BigButtonObjectList[1];
            selectBigBtn.TaskUIStat = true;
            SmallButton smallBtn = null;
            if (selectBigBtn.SmallList.Count > 0)
            {
                smallBtn = selectBigBtn.SmallList[0];
            }
            OnClickBigButton(new object[] { selectBigBtn, selectBigBtn }, smallBtn);
            return;
        }
        else if (onlyId == -104)
        {
            BigButtonObjectList[0].TaskUIStat = true;
            selectBigBtn = BigButtonObjectList[1];
            selectBigBtn.TaskUIStat = true;
            SmallButton smallBtn = null;
            if (selectBigBtn.SmallList.Count > 0)
            {
                smallBtn = selectBigBtn.SmallList[2];
            }
            OnClickBigButton(new object[] { selectBigBtn, selectBigBtn }, smallBtn);
            return;
        }
        // For any other id the goods row is looked up and its PropTab1 picks the category, with
        // the last match winning. PropTab2 picks the subcategory. Unknown ids return without any
        // change.
        BigButton targetBigBtn = null;
        ConfigTradeGoodsData.TradeGoodsData temp = DataTableManager.Get<ConfigTradeGoodsData>().FindTradeGoodsDataById(onlyId);
        if (temp == null)
        {
            return;
        }
        foreach (var item in BigButtonObjectList)
        {
            if (item.ButtonId == temp.PropTab1)
            {
                targetBigBtn = item;
            }
        }
        object[] objTemp = 
        {
            targetBigBtn,
            targetBigBtn,
        };
        foreach (var item in targetBigBtn.SmallList)
        {
            if (item.SmallButtonId == temp.PropTab2)
            {
                // Only the goods selected in JiaoYiSuoView get the persistent highlight that
                // OnEnable later reads.
                if (onlyId == JiaoYiSuoView.selectItemID)
                {
                    selectBigBtn = targetBigBtn;
                    selectSmallBtn = item;
                    selectBigBtn.TaskUIStat = true;
                    selectSmallBtn.TaskUIStat = true;
                }
                OnClickBigButton(objTemp, item);
            }
        }
    }

    public void OnClickGZButton()
    {
    }

    public void OnClickBigButton(object[] s, SmallButton smallButton = null)
    {
        // s[0] must be the BigButton.
        if (s == null || s[0] == null)
        {
            return;
        }
        SetOrtherBtnSecFalse();
        BigButton btn = s[0] as BigButton;
        CurrentBigButtonID = btn.ButtonId;

        // ButtonId 1 is the equipment branch; every other category is a plain catalogue.
        if (btn.ButtonId == 1)
        {
            TradeCState = TradeControlState.EQUIP_SEARCH;
        }
        else
        {
            TradeCState = TradeControlState.CLASSIFIED_CATALOGUE;
        }

        // && binds tighter than ||. A two-element array whose button is already current skips
        // SetButtonTween; otherwise SetButtonTween decides whether the subcategory selection
        // should continue.
        if (s.Length == 2 && CurBigButton == btn || SetButtonTween(btn))
        {
            if (btn.SmallBtnNum > 0)
            {
                SmallButton temp = null;
                // With no targeted goods, this selects the given subcategory or else the first
                // one. With targeted goods it selects the subcategory matching
                // SearchGoodsPropTab2; if none matches, nothing is selected.
                if (PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsId == 0 || PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsMark > 0)
                {
                    if (smallButton != null)
                    {
                        OnClickSmallButton(smallButton);
                    }
                    else
                    {
                        temp = btn.SmallList[0];
                        OnClickSmallButton(temp);
                    }
                }
                else
                {
                    for (int i = 0; i < btn.SmallList.Count; i++)
                    {
                        temp = btn.SmallList[i];
                        if (temp.SmallButtonId == PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsPropTab2)
                        {
                            OnClickSmallButton(temp);
                            break;
                        }
                    }
                }
            }
        }
        // Runs even when no subcategory was selected.
        locationScroll(btn);
    }

    /// <summary>
    /// Sizes the clicked category's Content to 50 units per small button. For example, 4 children
    /// make it 200 high. It matches by sibling index against ButtonId, which works because the
    /// attention button is child 0. The attention id -1 finds no match and leaves the height at 0.
    /// For ids above 3 it moves the menu content up by that height in world space.
    /// </summary>
    private void locationScroll(BigButton btn)
    {
        float nowTotalHeight = 0;
        for (int i = 0; i < Content_Btn.transform.childCount; i++)
        {
            BigButton bgbtn = Content_Btn.transform.GetChild(i).GetComponent<BigButton>();
            if (i == btn.ButtonId)
            {
                Transform tf = bgbtn.transform.Find("Content");
                int smallBtnNum = tf.childCount;
                nowTotalHeight = smallBtnNum * 50;
                var temp = tf.rectTransform().sizeDelta;
                tf.rectTransform().sizeDelta = new Vector2(temp.x, nowTotalHeight);
                break;
            }
        }
        if (btn.ButtonId > 3)
        {
            Vector3 temp = Content_Btn.GetComponent<RectTransform>().position;
            Content_Btn.transform.position = new Vector3(temp.x, temp.y + nowTotalHeight, temp.z);
        }
    }

    /// <summary>
    /// Listener for a small-button click; it reads the SmallButton from the clicked object. In
    /// category 1, subcategory 3 is the magic-weapon search and every other subcategory is
    /// equipment. Other categories send a catalogue request whose arguments are saved in
    /// lastRequest.
    /// </summary>
    public void OnClickSmallButton(GameObject btn, object[] s)
    {
        SmallButton temp = btn.GetComponent<SmallButton>();
        SetOrtherBtnSecFalse();
        SetSmallBtnSeclected(temp);

        CurrentSmallButtonID = temp.SmallButtonId;
        if (CurrentBigButtonID == 1)
        {
            if (CurrentSmallButtonID == 3)
            {
                TradeCState = TradeControlState.MAGICWEAPON_SEARCH;
            }
            else
            {
                TradeCState = TradeControlState.EQUIP_SEARCH;
            }
        }
        else
        {
            TradeCState = TradeControlState.CLASSIFIED_CATALOGUE;
        }

        // The page title changes at once, before any reply arrives.
        Del_Refresh_Catalogue_Page_Tips(CurrentBigButtonID, CurrentSmallButtonID);
        if (CurrentBigButtonID != 1)
        {
            PlayerClassifyGoodsRequest(CurrentBigButtonID, CurrentSmallButtonID, 0, 63, 0, -1);
        }
        else
        {
            // The equipment page is refreshed directly only if it is already visible, and is then
            // shown. The equipment refresh gets the subcategory id here, while the programmatic
            // overload passes 1.
            if (TradeCState == TradeControlState.EQUIP_SEARCH)
            {
                EquipSearchPg.PropTab2 = CurrentSmallButtonID;
                if (EquipSearchObj.activeSelf)
                {
                    EquipSearchPg.Refresh(EquipSearchPg.PropTab2);
                }
                TradeCState = TradeControlState.EQUIP_SEARCH;
                SetPageActive(TradeControlState.EQUIP_SEARCH);
            }
            else
            {
                FabaoSearchPg.PropTab2 = CurrentSmallButtonID;
                if (FaBaoSearchObj.activeSelf)
                {
                    FabaoSearchPg.Refresh(0);
                }
                TradeCState = TradeControlState.MAGICWEAPON_SEARCH;
                SetPageActive(TradeControlState.MAGICWEAPON_SEARCH);
            }
        }

    }

    /// <summary>
    /// Programmatic selection used by OnClickBigButton, with two modes chosen by JiaoYiSuo's search
    /// fields. With no targeted goods it behaves like the click handler. With a positive goods id
    /// and mark 0 it requests that goods' listings directly. A negative id, or a positive id with a
    /// negative mark, matches neither mode, so only the highlight reset runs.
    /// </summary>
    public void OnClickSmallButton(SmallButton temp)
    {
        SetOrtherBtnSecFalse();
        if (PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsId == 0 || PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsMark > 0)   //直接进入搜索界面，不选择标签上的子目录时，进入默认界面
        {
            CurrentSmallButtonID = temp.SmallButtonId;
            SetSmallBtnSeclected(temp);
            if (CurrentBigButtonID == 1)
            {
                if (CurrentSmallButtonID == 3)
                {
                    TradeCState = TradeControlState.MAGICWEAPON_SEARCH;
                }
                else
                {
                    TradeCState = TradeControlState.EQUIP_SEARCH;
                }
            }
            else
            {
                TradeCState = TradeControlState.CLASSIFIED_CATALOGUE;
            }

            Del_Refresh_Catalogue_Page_Tips(CurrentBigButtonID, CurrentSmallButtonID);
            if (CurrentBigButtonID != 1)
            {
                PlayerClassifyGoodsRequest(CurrentBigButtonID, CurrentSmallButtonID, 0, 63, 0, -1);
            }
            else
            {
                if (TradeCState == TradeControlState.EQUIP_SEARCH)
                {
                    EquipSearchPg.PropTab2 = CurrentSmallButtonID;
                    if (EquipSearchObj.activeSelf)
                    {
                        EquipSearchPg.Refresh(1);
                    }
                    TradeCState = TradeControlState.EQUIP_SEARCH;
                    SetPageActive(TradeControlState.EQUIP_SEARCH);
                }
                else
                {
                    FabaoSearchPg.PropTab2 = CurrentSmallButtonID;
                    if (FaBaoSearchObj.activeSelf)
                    {
                        FabaoSearchPg.Refresh(0);
                    }
                    TradeCState = TradeControlState.MAGICWEAPON_SEARCH;
                    SetPageActive(TradeControlState.MAGICWEAPON_SEARCH);
                }
            }
        }
        else if (PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsId > 0 && PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsMark == 0)  //标签一切入搜索界面，精准到具体商品，进入相应的显示商品界面
        {
            CurrentSmallButtonID = temp.SmallButtonId;
            SetSmallBtnSeclected(temp);
            RefreshSellingPage(PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsId, PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsColor, 0);
            // Marks the listing page as showing search results for the goods requested just above.
            ShowPg.sState = ShowSellPage.SearchState.Search;
        }
    }

    public void OnClickConsernButton()
    {
        // Sets the highlight and the state before the reply arrives, so a paging reply in between
        // is recorded as the attention type.
        if (ConcernBtn)
        {
            ConcernBtn.transform.Find("sec02").gameObject.SetActive(true);
        }
        PlayerAttentionGoodsRequest();
        TradeCState = TradeControlState.MY_ATTENTION;
        SetPageActive(TradeControlState.MY_ATTENTION);
    }

    //大小按钮状态处理

    private bool SetButtonTween(BigButton temp)    //大按钮设置是否被点击
    {
        temp.BtnOnClick();

        if (null == CurBigButton)   //当前没有被选中的主按钮
        {
            CurBigButton = temp;
            CurBigButton.ToggleState = true;
            return true;  //动画效果
        }

        if (CurBigButton.ButtonId == temp.ButtonId)  //当前被选中的主按钮和被点到的主按钮是同一个
        {
            CurBigButton.ToggleState = true;    //打开当前被点击的主按钮
            if (CurSmallButton != null && CurSmallButton.IsSeclected() == false)  //当没有小按钮被点时
            {
                return true;
            }
            return !CurBigButton.ToggleState;   //点掉该目录，关闭该大按钮
        }
        //依次关闭当前显示的大按钮，打开被点击的大按钮
        CurBigButton.SetContent(false);
        CurBigButton.ToggleState = false;
        CurBigButton = temp;
        CurBigButton.ToggleState = true;
        CurBigButton.SetContent(true);
        return true;
    }

    /// <summary>
    /// Keeps at most one small button selected at a time.
    /// </summary>
    private void SetSmallBtnSeclected(SmallButton temp)     //小按钮处理
    {
        if (null != CurSmallButton)
        {
            CurSmallButton.SetSeclected(false);
        }
        CurSmallButton = temp;
        CurSmallButton.SetSeclected(true);
    }
    #endregion

    #region MyRegion

    public void SetPageActive(TradeControlState Sate)
    {
        // Hides the five child pages first, so at most one is left visible. NONE, and any state
        // with no case such as EQUIP_SEARCH_WITHCITIAO, leave all of them hidden.
        SetAllFalse();
        switch (Sate)
        {
            case TradeControlState.NONE:
                break;
            case TradeControlState.MY_SEARCH:
                if (FuzzySearchObj)
                {
                    FuzzySearchObj.SetActive(true);
                }
                break;
            // The attention list and the listings share ShowSellPage. Only SHOW_SELL turns its
            // buttons on, and PlayerAttentionGoodsReceive turns them off.
            case TradeControlState.MY_ATTENTION:
                if (ShowObj)
                {
                    ShowObj.SetActive(true);
                }
                break;
            case TradeControlState.EQUIP_SEARCH:
                if (EquipSearchObj)
                {
                    EquipSearchObj.SetActive(true);
                }
                break;
            case TradeControlState.CLASSIFIED_CATALOGUE:
                if (ShowCataObj)
                {
                    ShowCataObj.SetActive(true);
                }
                break;
            case TradeControlState.SHOW_SELL:
                if (ShowObj)
                {
                    ShowObj.SetActive(true);
                }
                if (ShowPg)
                {
                    ShowPg.SetShowBtn(true);
                }
                break;
            case TradeControlState.MAGICWEAPON_SEARCH:
                if (FaBaoSearchObj)
                {
                    FaBaoSearchObj.SetActive(true);
                }
                break;
        }
    }

    private void SetAllFalse()
    {
        if (ShowCataObj)
        {
            ShowCataObj.SetActive(false);
        }
        if (ShowObj)
        {
            ShowObj.SetActive(false);
        }
        if (FuzzySearchObj)
        {
            FuzzySearchObj.SetActive(false);
        }
        if (EquipSearchObj)
        {
            EquipSearchObj.SetActive(false);
        }
        if (FaBaoSearchObj) {
            FaBaoSearchObj.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the search and attention highlights when another entry is chosen. ConcernBtnTXT is
    /// assigned only in AddBigButton, so this relies on the menu having been built.
    /// </summary>
    private void SetOrtherBtnSecFalse()
    {
        SearchBtn.transform.Find("sec").gameObject.SetActive(false);
        ConcernBtnTXT.color = new UnityEngine.Color(158 / 255f, 186 / 255f, 239 / 255f, 1);
        if (ConcernBtn)
        {
            ConcernBtn.transform.Find("sec02").gameObject.SetActive(false);
        }
    }

    #region 关注商品界面

    /// <summary>
    /// 关注商品界面协议请求
    /// </summary>
    public void PlayerAttentionGoodsRequest()
    {
        // Shows the waiting overlay, then asks for the attention list with the values 0 and 1. It
        // records both values because SendPageChange sends element 0 again with a new page.
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);

        GameNetworkManager.SpritePlayerAttentionGoodData(0, 1);
        if (playerAttentionGoodsReq != null)
        {
            playerAttentionGoodsReq.Clear();
        }
        else 
        {
            playerAttentionGoodsReq = new List<int>();
        }
        playerAttentionGoodsReq.Add(0);
        playerAttentionGoodsReq.Add(1);
    }

    int index = -1;
    List<ShopGoods> MyShopGoods = new List<ShopGoods>();

    /// <summary>
    ///  关注商品界面协议回调
    /// </summary>
    /// <param name="e"></param>
    public void PlayerAttentionGoodsReceive(NetworkEventArgs e)
    {
        // With a null payload it returns before hiding the waiting overlay. When the panel is
        // inactive the overlay is hidden but nothing else changes.
        if (e.protoObj == null) return;
        List<GoodsData> result = e.protoObj as List<GoodsData>;
        HintMsgView.HideNetWaiting();

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // A payload that is not a List<GoodsData> leaves the old list in place but cleared, so the
        // page draws it empty.
        if (AttentionGoodsList != null)
        {
            AttentionGoodsList.Clear();
        }
        if (result != null)
        {
            AttentionGoodsList = result;
        }
        if (null == Del_Refresh_Attention_Page)
        {
            return;
        }

        Del_Refresh_Attention_Page(true);

        ShowPg.SetShowBtn(false);
    }
    #endregion

    #region 玩家搜索历史记录

    /// <summary>
    /// 获取玩家搜索历史记录协议请求
    /// </summary>
    public void PlayerSearchHistoryRequest()
    {
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);

        GameNetworkManager.SpritePlayerSearchHistroyGoodData();
    }
    /// <summary>
    /// 获取玩家搜索历史记录协议回调
    /// </summary>
    /// <param name="e"></param>
    public void PlayerSearchHistoryReceive(NetworkEventArgs e)
    {
        // There is no activity check here. The result, which may be null, replaces the list, and
        // the search page opens. The delegate is called without a null check, so Start must
        // already have run.
        HintMsgView.HideNetWaiting();
        List<goodsColour> his = e.protoObj as List<goodsColour>;
        if (MySearchHistorysList != null)
        {
            MySearchHistorysList.Clear();
        }
        MySearchHistorysList = his;

        TradeCState = TradeControlState.MY_SEARCH;
        SetPageActive(TradeControlState.MY_SEARCH);
        Del_Refresh_SearchHistory_Page(true);
    }
    #endregion

    #region 玩家搜索商品请求
    /// <summary>
    /// 玩家搜索商品请求协议请求
    /// </summary>
    /// <param name="propButton1"> </param>
    /// <param name="propButton2"></param>
    /// <param name="equipType1"></param>
    /// <param name="occupation"></param>
    /// <param name="levelType"></param>
    /// <param name="colour"> </param>
    public void PlayerClassifyGoodsRequest(int propButton1, int propButton2, int equipType1, int occupation, int levelType, int colour)
    {
        // Saves all six arguments in call order; enableRequest relies on there being exactly six.
        lastRequest.Clear();
        lastRequest.Add(propButton1);
        lastRequest.Add(propButton2);
        lastRequest.Add(equipType1);
        lastRequest.Add(occupation);
        lastRequest.Add(levelType);
        lastRequest.Add(colour);
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);
        GameNetworkManager.SpritePlayerClassissfyGoodData(propButton1, propButton2, equipType1, occupation, levelType, colour);
    }

    /// <summary>
    /// 玩家搜索商品请求协议回调
    /// </summary>
    /// <param name="e"></param>
    public void PlayerClassifyGoodsReceive(NetworkEventArgs e)
    {
        // When the panel is inactive it returns before hiding the overlay.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        HintMsgView.HideNetWaiting();
        MyShopGoods = e.protoObj as List<ShopGoods>;
        CatalogueList.Clear();
        if (MyShopGoods != null && MyShopGoods.Count > 0) {
            // Only the first entry with GoodsID -1 is removed. A null or empty result leaves
            // CatalogueList as the cleared list.
            index = MyShopGoods.FindIndex(m => m.GoodsID == -1);
            if (index != -1)
            {
                MyShopGoods.RemoveAt(index);
            }
        }

        if (MyShopGoods != null && MyShopGoods.Count > 0)
        {
            CatalogueList = MyShopGoods;
        }

        // Routes to the catalogue unless the state is an equipment or magic-weapon search or
        // category 1 is current. For example, state CLASSIFIED_CATALOGUE with category 1 fails
        // both tests and goes to the magic-weapon delegate.
        if (TradeCState != TradeControlState.EQUIP_SEARCH && TradeCState != TradeControlState.MAGICWEAPON_SEARCH && CurrentBigButtonID != 1)
        {
            TradeCState = TradeControlState.CLASSIFIED_CATALOGUE;
            SetPageActive(TradeControlState.CLASSIFIED_CATALOGUE);
            if (Del_Refresh_Catalogue_Page != null)
            {
                Del_Refresh_Catalogue_Page(true);
            }
        }
        else if (TradeCState == TradeControlState.EQUIP_SEARCH)
        {
            if (Del_Refresh_Equip_Page != null)
            {
                Del_Refresh_Equip_Page(true);
            }
        }
        else
        {
            if (Del_Refresh_Fabao_Page != null)
            {
                Del_Refresh_Fabao_Page(true);
            }
        }
    }

    #endregion

    #region 玩家关注商品 取消关注商品

    /// <summary>
    /// 玩家关注商品 取消关注商品协议请求
    /// </summary>
    /// <param name="GoodsDBID"></param>
    /// <param name="type"></param>
    public void PlayerFocasGoodsRequest(Int64 GoodsDBID, int type)
    {
        // Passes type through unchanged; the reply handler decides which message to show from
        // ShowPg.FocasType, not from this value.
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);
        GameNetworkManager.SpriteChangePlayerAttentionGoodData(GoodsDBID, type);
    }
    /// <summary>
    /// 玩家关注物品 取消关注物品回调
    /// </summary>
    /// <param name="e"></param>
    public void PlayerFocasGoodsReceive(NetworkEventArgs e)
    {

        HintMsgView.HideNetWaiting();

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // A payload that is not a FocasGoods is ignored.
        FocasGoods fg = e.protoObj as FocasGoods;
        if (fg == null)
        {
            return;
        }
        int result = fg.Ret;
        // After success the view the player is looking at is requested again. Any Ret other than 1
        // shows nothing.
        if (result == 1)    //关注物品或取消关注物品成功后通知服务端刷新服务端客户端玩家关注界面和销售界面
        {
            if (TradeCState == TradeControlState.MY_ATTENTION)
            {
                PlayerAttentionGoodsRequest();
            }
            else
            {
                RefreshSellingPage();
            }

            if (ShowPg.FocasType == ShowSellPage.AttState.ATT)
            {
                HintMsgView.Hint(GameGlobal.GetLang("关注成功"));
            }
            else if (ShowPg.FocasType == ShowSellPage.AttState.CASEL)
            {
                HintMsgView.Hint(GameGlobal.GetLang("取消关注成功"));
            }
        }
    }
    #endregion

    #region 玩家购买商品
    /// <summary>
    /// 购买金币市场商品协议请求
    /// </summary>
    /// <param name="GoodsDBID"></param>
    /// <param name="GoodsNum"></param>
    public void PlayerBuyGoodsRequest(Int64 GoodsDBID, int GoodsNum)
    {
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);
        GameNetworkManager.PlayerBuyGoodData(GoodsDBID, GoodsNum);
    }

    /// <summary>
    /// 购买金币市场商品回调
    /// </summary>
    /// <param name="e"></param>
    public void PlayerBuyGoodsReceive(NetworkEventArgs e)
    {
        // int.Parse throws if the first field is not numeric.
        HintMsgView.HideNetWaiting();
        int result = int.Parse(e.fields[0]);
        string str = string.Empty;
        switch (result)
        {
            case -1:
                str = string.Format("未找到该物品");
                break;
            case -2:
                str = string.Format("不能购买自己的物品");
                break;
            case -3:
                str = string.Format("您当前购买的物品已经被人抢光啦");
                break;
            case -4:
                str = string.Format("该物品因过期已经下架");
                break;
            case -5:
                str = string.Format("金币不足");
                break;
            case -6:
                str = string.Format("金币扣除失败");
                break;
            case -7:
                str = string.Format("物品拆分失败");
                break;
            case -8:
                str = string.Format("背包空间不足，请清理背包");
                break;
            case -9:
                str = string.Format("购买失败，写入数据库失败");
                break;
            case -10:
                str = string.Format("购买失败，当前市场没有符合您购买数量的物品");
                break;
            case -105:
                str = string.Format("购买失败，您购买的商品已下架或已被卖空!");
                break;
            case -1000:
                str = String.Format("交易市场禁用");
                break;
            default:
                break;
        }
        //刷新界面
        if (TradeCState == TradeControlState.MY_ATTENTION)
        {
            PlayerAttentionGoodsRequest();
        }
        else
        {
            RefreshSellingPage();
        }
        // Result 1 refreshes the money display. Every other code goes to the hint branch, and str
        // is set only for the codes listed above.
        if (result == 1)
        {
            PlayerGoldTradeUIPg.JiaoYiSuo.RefreshMoney();
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang(str));
        }
    }

    #endregion

    #region 交易市场其他玩家销售物品搜索结果
    /// <summary>
    /// 交易市场其他玩家销售物品搜索结果
    /// </summary>
    /// <param name="goodid"></param>
    /// <param name="color"></param>
    public void OtherSellGoodsRequest(int goodid, int color, int type, int iszhenpin = 0, int isNotice = 0, int pageNum = 1)
    {
        // Saves the six arguments in parameter order so SendPageChange can send them again with a
        // new pageNum. Pages count from 1.
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);
        GameNetworkManager.OtherPlayerSellingDatasRequest(goodid, color, type, iszhenpin, isNotice, pageNum);
        if (otherSellGoodsReqDate != null)
        {
            otherSellGoodsReqDate.Clear();
        }
        else 
        {
            otherSellGoodsReqDate = new List<int>();
        }
        otherSellGoodsReqDate.Add(goodid);
        otherSellGoodsReqDate.Add(color);
        otherSellGoodsReqDate.Add(type);
        otherSellGoodsReqDate.Add(iszhenpin);
        otherSellGoodsReqDate.Add(isNotice);
        otherSellGoodsReqDate.Add(pageNum);
    }
    /// <summary>
    /// 保存搜索消息
    /// </summary>
    /// <param name="list"></param>
    public void SaveSearchData(List<ShopGoldSearchData> list) 
    {
        // Stores the reference, not a copy. SendPageChange writes the page into each element, so
        // the caller's list changes too.
        Savedata = list;
    }
    /// <summary>
    /// Saves four values. Paging sends elements 0, 1 and 3 again and puts the new page in the
    /// startIndex position.
    /// </summary>
    public void OtherSellFabaoCiTiaoRequest(int goodsID, int isNotice, int startIndex, int color)
    {
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);
        GameNetworkManager.OtherPlayerSellingFabaoCiTiaoRequest(goodsID, isNotice, startIndex, color);
        if (otherSellFabaoCiTiaoReqDate != null)
        {
            otherSellFabaoCiTiaoReqDate.Clear();
        }
        else 
        {
            otherSellFabaoCiTiaoReqDate = new List<int>();
        }
        otherSellFabaoCiTiaoReqDate.Add(goodsID);
        otherSellFabaoCiTiaoReqDate.Add(isNotice);
        otherSellFabaoCiTiaoReqDate.Add(startIndex);
        otherSellFabaoCiTiaoReqDate.Add(color);
    }

    /// <summary>
    /// 交易市场其他玩家销售物品搜索回调
    /// </summary>
    /// <param name="e"></param>
    public void OtherSellGoodsReceive(NetworkEventArgs e)
    {
        // Hides the overlay before the activity check.
        HintMsgView.HideNetWaiting();
        if (!gameObject.activeInHierarchy)
        {
            return;
        }


        List<MarketGoodsData> mgd = e.protoObj as List<MarketGoodsData>;
        MarketGoodsList.Clear();
        if (mgd != null)
        {
            // The first element is dropped before storing. For example, 11 entries leave 10
            // listings.
            if (mgd.Count > 0)
            {
                mgd.RemoveAt(0);
            }
            MarketGoodsList = mgd;
        }

        TradeCState = TradeControlState.SHOW_SELL;
        SetPageActive(TradeControlState.SHOW_SELL);
        Del_Refresh_ShowSell_Page(true);
    }

    /// <summary>
    /// 获取金币市场系列消息回调
    /// </summary>
    /// <param name="e"></param>
    void GetGoldMarketIndexCallBack(NetworkEventArgs e)
    {
        // The three fields are the current page, the maximum page and a flag. A flag above 0 opens
        // the number keyboard.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        m_CurPageIndex = int.Parse(e.fields[0]);
        m_CurMaxPage = int.Parse(e.fields[1]);

        int IsNotice = int.Parse(e.fields[2]);

        if (IsNotice > 0)
        {
            AddKeyBoard();
        }
        if (TradeCState != TradeControlState.SHOW_SELL)
        {
            pageType = TradeCState;
        }
        // The minimum is fixed at 1, so both arrows are disabled when the maximum page is 1.
        SetupPageNum(m_CurPageIndex, m_CurMaxPage, 1);
    }
    /// <summary>
    /// Creates the keyboard once under its parent and opens it limited to pages 1 through the
    /// current maximum.
    /// </summary>
    void AddKeyBoard()
    {
        if (m_KeyBoarkUI == null)
        {
            m_KeyBoarkUI = UIUtility.AddNumberKeyboard(m_KeyboardParent);
        }
        m_KeyBoarkUI.OpenKeyboardUI(1, m_CurMaxPage, (i) =>
        {
            NumKeyBoardCallBack(i);
        });
    }
    /// <summary>
    /// 键盘点击回调
    /// </summary>
    /// <param name="num"></param>
    void NumKeyBoardCallBack(int num)
    {
        SendPageChange(num);
    }
    void OnClickAddNum()
    {
        // The index changes only when the request goes out; the server's page reply in
        // GetGoldMarketIndexCallBack overwrites it.
        SendPageChange(m_CurPageIndex + 1);
    }
    /// <summary>
    /// At page 1 SetupPageNum has already disabled this button whenever the maximum is above 1.
    /// </summary>
    void OnClickSubNum()
    {
        SendPageChange(m_CurPageIndex - 1);
    }
    /// <summary>
    /// 发送操作改变页码协议
    /// </summary>
    /// <param name="targetPageNum"> 目标页码</param>
    /// <param name="isOpenKeyBoard">是否操作了键盘</param>
    void SendPageChange(int targetPageNum, int isOpenKeyBoard = 0)
    {
        //先判断时间间隔
        long NowSeconds = TimeManager.GetCorrectLocalTime() / 1000;
        // The corrected local time divided by 1000 gives whole seconds. A change within the
        // interval is refused with a hint, and the timestamp is not updated.
        long Time = NowSeconds - m_LastSelectPageTime;
        if (Time < m_SelectIntervalTime)
        {
            HintMsgView.Hint(GameGlobal.GetLang("切换操作过于频繁"));
            return;
        }
        m_LastSelectPageTime = NowSeconds;
        // Set before the request is sent; GetGoldMarketIndexCallBack later replaces it with the
        // server's value.
        m_CurPageIndex = targetPageNum;

        HintMsgView.ShowNetWaiting(30.0f, 1.0f);
        // Chooses the saved request by pageType. The matching list must already have been filled,
        // because it is indexed directly. Equipment and catalogue paging both use the plain
        // listing request. Types with no branch hide the overlay and send nothing.
        if (pageType == TradeControlState.MY_ATTENTION)
        {
            GameNetworkManager.SpritePlayerAttentionGoodData(playerAttentionGoodsReq[0], targetPageNum);
        }
        else if(pageType == TradeControlState.EQUIP_SEARCH || pageType == TradeControlState.CLASSIFIED_CATALOGUE)
        {
            OtherSellGoodsRequest(otherSellGoodsReqDate[0], otherSellGoodsReqDate[1], otherSellGoodsReqDate[2], otherSellGoodsReqDate[3], otherSellGoodsReqDate[4], targetPageNum);
        }
        else if (pageType == TradeControlState.MAGICWEAPON_SEARCH)
        {
            OtherSellFabaoCiTiaoRequest(otherSellFabaoCiTiaoReqDate[0], otherSellFabaoCiTiaoReqDate[1], targetPageNum, otherSellFabaoCiTiaoReqDate[3]);
        }
        else if (pageType == TradeControlState.EQUIP_SEARCH_WITHCITIAO)
        {
            OtherSellEquipCiTiaoRequest(otherSellEquipCiTiaoReqData[0], otherSellEquipCiTiaoReqData[1], otherSellEquipCiTiaoReqData[2], otherSellEquipCiTiaoReqData[3], otherSellEquipCiTiaoReqData[4], otherSellEquipCiTiaoReqData[5], otherSellEquipCiTiaoReqData[6], otherSellEquipCiTiaoReqData[7], otherSellEquipCiTiaoReqData[8], otherSellEquipCiTiaoReqData[9], targetPageNum);
        }
        else if (pageType == TradeControlState.MY_SEARCH) 
        {
            // Writes the page into every saved search entry, then sends all entries with the
            // player's role id.
            for (int i = 0; i < Savedata.Count;i++ ) 
            {
                Savedata[i].index = targetPageNum;
            }
            GoldSearchData gsd = new GoldSearchData();
            gsd.roleID = TeldeRia.Common.Data.GameGlobal.Data.RoleID;
            gsd.SearchList = Savedata;
            GameNetworkManager.FuzzySearchDatasRequest(gsd);
        }
        else
        {
            HintMsgView.HideNetWaiting();
        }
    }
    /// <summary>
    /// 配置页码按钮
    /// </summary>
    /// <param name="maxNum">最大页数，只有最大页=最小页时，锁定按钮</param>
    /// <param name="minNum">最小页数，只有最大页=最小页时，锁定按钮</param>
    void SetupPageNum(int pageNum, int maxNum = 10, int minNum = 1)
    {
        // Both arrows are enabled first, then disabled by case. For example, 3/3 disables next,
        // 1/5 disables previous, and 1/1 disables both. The text reads page/max.
        btnAddNum.interactable = true;
        btnSubNum.interactable = true;
        txtPageNum.text = pageNum + "/" + maxNum;
        if (maxNum == minNum)
        {
            btnAddNum.interactable = false;
            btnSubNum.interactable = false;
        }
        else if (maxNum <= pageNum)
        {
            btnAddNum.interactable = false;
        }
        else if (minNum >= pageNum)
        {
            btnSubNum.interactable = false;
        }
    }

    /// <summary>
    /// 交易市场其他玩家销售物品词条搜索请求
    /// </summary>
    public void OtherSellEquipCiTiaoRequest(int propButton1, int propButton2, int equipType1, int occupation, int levelType, int colour, int isNotice, int ciTiaoID, int isFixedV, int Value, int startIndex)
    {
        // The state is set before the reply. Because GetGoldMarketIndexCallBack copies it into
        // pageType, paging returns to this request. Eleven values are saved, and paging sends the
        // first ten again with the page in the last position.
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);
        TradeCState = TradeControlState.EQUIP_SEARCH_WITHCITIAO;
        GameNetworkManager.OtherPlayerSellingEquipCiTiaoRequest(propButton1, propButton2, equipType1, occupation, levelType, colour, isNotice, ciTiaoID, isFixedV, Value, startIndex);
        if (otherSellEquipCiTiaoReqData != null)
        {
            otherSellEquipCiTiaoReqData.Clear();
        }
        else 
        {
            otherSellEquipCiTiaoReqData = new List<int>();
        }
        otherSellEquipCiTiaoReqData.Add(propButton1);
        otherSellEquipCiTiaoReqData.Add(propButton2);
        otherSellEquipCiTiaoReqData.Add(equipType1);
        otherSellEquipCiTiaoReqData.Add(occupation);
        otherSellEquipCiTiaoReqData.Add(levelType);
        otherSellEquipCiTiaoReqData.Add(colour);
        otherSellEquipCiTiaoReqData.Add(isNotice);
        otherSellEquipCiTiaoReqData.Add(ciTiaoID);
        otherSellEquipCiTiaoReqData.Add(isFixedV);
        otherSellEquipCiTiaoReqData.Add(Value);
        otherSellEquipCiTiaoReqData.Add(startIndex);
    }

    /// <summary>
    /// 交易市场其他玩家销售物品词条搜索回调
    /// </summary>
    /// <param name="e"></param>
    public void OtherSellEquipCiTiaoReceive(NetworkEventArgs e)
    {
        // Same handling as OtherSellGoodsReceive: the first element is dropped and the listings
        // page is shown.
        HintMsgView.HideNetWaiting();

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        List<MarketGoodsData> mgd = e.protoObj as List<MarketGoodsData>;
        MarketGoodsList.Clear();
        if (mgd != null)
        {
            if (mgd.Count > 0)
            {
                mgd.RemoveAt(0);
            }
            MarketGoodsList = mgd;
        }

        TradeCState = TradeControlState.SHOW_SELL;
        SetPageActive(TradeControlState.SHOW_SELL);
        Del_Refresh_ShowSell_Page(true);
    }
    /// <summary>
    /// 交易市场其他玩家销售物魔武词条搜索请求
    /// </summary>
    public void OtherSellFabaoCiTiaoRequest(int propButton1, int propButton2, int equipType1, int occupation, int levelType, int colour, int isNotice, int ciTiaoID, int isFixedV, int Value, int startIndex)
    {
        // Sends the same network call as the equipment affix search, but saves no arguments and
        // leaves TradeCState unchanged.
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);

        GameNetworkManager.OtherPlayerSellingEquipCiTiaoRequest(propButton1, propButton2, equipType1, occupation, levelType, colour, isNotice, ciTiaoID, isFixedV, Value, startIndex);
    }
    /// <summary>
    /// 交易市场其他玩家销售物品魔武词条搜索回调
    /// </summary>
    /// <param name="e"></param>
    public void OtherSellFabaoCiTiaoReceive(NetworkEventArgs e)
    {
        // Unlike the other two listing receivers, this keeps every element. It takes the list only
        // when it is not empty, so an empty reply leaves the previous, now cleared, list.
        HintMsgView.HideNetWaiting();

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        List<MarketGoodsData> mgd = e.protoObj as List<MarketGoodsData>;
        MarketGoodsList.Clear();
        if (mgd != null && mgd.Count > 0)
        {
            MarketGoodsList = mgd;
        }

        TradeCState = TradeControlState.SHOW_SELL;
        SetPageActive(TradeControlState.SHOW_SELL);
        Del_Refresh_ShowSell_Page(true);
    }
    #endregion      //协议  TradeGoldUI
    #endregion
    #region 刷新接口
    /// <summary>
    /// Every shown call of the bool-taking delegates passes true. The tips delegate takes the
    /// current big and small button ids.
    /// </summary>
    public delegate void Refresh_Catalogue_Page(bool temp); //目录刷新接口
    public delegate void Refresh_Catalogue_Page_Tips(int bigIndex, int smallIndex); //目录的标题刷新接口
    public delegate void Refresh_ShowSell_Page(bool temp); //展示页面刷新接口
    public delegate void Refresh_SearchHistory_Page(bool temp); //搜索历史页面刷新接口
    public delegate void Refresh_Equip_Page(bool temp); //搜索装备界面接口
    public delegate void Refresh_Fabao_Page(bool temp); //搜索魔武界面接口
    public delegate void Refresh_Attention_Page(bool temp); //搜索关注商品界面接口
    #endregion
    /// <summary>
    /// The states behind page switching. SetPageActive has no case for EQUIP_SEARCH_WITHCITIAO, and
    /// SendPageChange treats it as a paging type of its own.
    /// </summary>
    public enum TradeControlState
    {
        NONE,
        MY_SEARCH,
        EQUIP_SEARCH,
        MY_ATTENTION,
        CLASSIFIED_CATALOGUE,
        SHOW_SELL,
        MAGICWEAPON_SEARCH,
        EQUIP_SEARCH_WITHCITIAO,
    }
}
