/*
 * Runs the shop page that lists the player's sellable goods on the left and the shop's shelf slots
 * on the right. Refresh first rebuilds the data lists (DataManage, ShangJiaDataManage) and then
 * the UI rows built from them (AddShangjiaItem, AddBagItem), so the lists have to be filled before
 * their rows are made. Clicking a sellable row goes through CheckShangJia to open the listing
 * panel, provided an empty slot exists. Clicking a shelf slot opens the delisting panel or an
 * unlock prompt. SetPageActive hides every sub-panel through SetAllFalse and then shows the one
 * that matches a PageState. Awake resolves child objects and hooks Refresh into the parent's
 * refresh delegate, and Start reads the slot counts from the GoldShopParam config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using TeldeRia.Common.EvnetSystem;
using System.Xml.Linq;

public class ShopSonPage : MonoBehaviour
{
    /// <summary>
    /// One row of the left sellable list. DataManage puts the goods DB id into both id and
    /// goodsDbId, and sets isInBook for entries taken from the book pack.
    /// </summary>
    public class SellGoodsData
    {
        public long id;                                     //goodsdata.id
        public string goodsName = string.Empty;             //名称
        public int goodsId;                                 //物品ID
        public long goodsDbId;                              //物品DBid
        public int color;                                   //颜色
        public int num;                                     //数量
        public string dec = string.Empty;                   //描述
        public string url = string.Empty;                   //装备描述地址
        public bool isInBook;
    }

    /// <summary>
    /// One shelf slot. For a listed slot the fields come from the server's listing. For an empty
    /// slot, id is just the slot index. The IsEmpty and IsNeedUnLock pair picks the display state
    /// in AddShangjiaItem.
    /// </summary>
    public class ShangJiaData
    {
        public long id;                                     //goodsdata.Id
        public string goodsName = string.Empty;             //名称
        public int goodsId;                                 //物品ID
        public long goodsDbId;                              //物品DBid
        public int color;                                   //颜色
        public int num;                                     //数量
        public string dec = string.Empty;                   //描述
        public string url = string.Empty;                   //装备描述地址
        public long price;                                  //售价
        public int unLockPrice;                             //解锁价格
        public bool IsEmpty;                                //是否是空的
        public bool IsNeedUnLock;                           //是否需要解锁
        public bool IsOverDue;                              //是否过期
        public GoodsData m_goodsData;                       //数据
    }

    /// <summary>
    /// SetPageActive switches on these values. The aliases share values with the original names, so
    /// CASH or BaiTan reaches the SHANGJIA_INTO case and Cash reaches SHOPCASH. Because of this, an
    /// alias can never be a case label of its own.
    /// </summary>
    public enum PageState
    {
        NONE,

        OPEN,           //打开市场页面
        SHOPCASH,       //跳向元宝市场资金
        SHENGHE,        //跳向审核面板
        CHANGE_NAME,    //跳向更改店铺名称界面
        CHANGE_NAME_TIPS,    //跳向更改店铺名称界面
        SHANG_JIA,      //跳向上架
        XIA_JIA,        //跳向下架界面
        CLOSE,           //关闭市场页面
        PUT_INTO,       //跳向存银界面
        TAKE_OUT,       //跳向取银界面
        BILL,          //跳向账单界面
        SHANGJIA_INTO,//跳向上架（存银）界面
        // Other names the shop panels use for the pages above.
        CASH = SHANGJIA_INTO,
        BaiTan = SHANGJIA_INTO,
        Cash = SHOPCASH,
        IconInit = PUT_INTO,
        Wuse = TAKE_OUT,
        InPutChange = SHENGHE,
        ShopNameChange = CHANGE_NAME,
        ShopChangeMoneyTip = CHANGE_NAME_TIPS,
        ShopMain = OPEN,
        Page_Main = OPEN,
        MyGoods = OPEN,
    }

    /// <summary>
    /// The button handlers write this before passing it to SetPageActive. SetPageActive only uses
    /// its argument and never reads this field.
    /// </summary>
    [HideInInspector]
    public PageState pSate = PageState.NONE;                   //当前页面状态

    /// <summary>
    /// Holds the current selection. Clicking another row deselects this one before replacing it.
    /// </summary>
    [HideInInspector]
    public SellItem CurSellitem = null;                      //当前选择的出售物品
    [HideInInspector]
    public ShangJiaItem CurShangjia = null;                   //当前选择的上架物品
    /// <summary>
    /// The order of this list matters: the row index i given to SellItem.SetData is a position in
    /// this list, and OnClickGoodIcon reads SellGoodsList[CurSellitem.DataIndex].
    /// </summary>
    private List<SellGoodsData> SellGoodsList = new List<SellGoodsData>();
    /// <summary>
    /// Keyed by goods DB id, so an item present in both the book pack and the bag is listed once.
    /// The book pack is scanned first, so that copy wins.
    /// </summary>
    private Dictionary<long, SellGoodsData> SellGoodsDic = new Dictionary<long, SellGoodsData>();

    [HideInInspector]
    public List<ShangJiaData> ShangJiaList = new List<ShangJiaData>();
    /// <summary>
    /// A pool of shelf UI items kept across refreshes. AddShangjiaItem adds to it by index and
    /// reuses existing items, and nothing here destroys them.
    /// </summary>
    private List<ShangJiaItem> ShangJiaObjList = new List<ShangJiaItem>();
    /// <summary>
    /// Keyed by slot index. For listed slots the value's id is the goods DB id, not this key.
    /// </summary>
    private Dictionary<int, ShangJiaData> ShangJiaDic = new Dictionary<int, ShangJiaData>();

    /// <summary>
    /// The base slot count read from GoldMarketLatticeNum. It is loaded lazily together with
    /// feelist in UnLockFee.
    /// </summary>
    private int gudingGrid;
    private int[] feelist = null;
    /// <summary>
    /// Returns the fee for the next slot unlock. On first use it loads the comma-separated fee
    /// table and the base slot count. If GoldShopParam is missing, it returns 100000 and caches
    /// nothing, so the config is read again on each call.
    /// </summary>
    public int UnLockFee
    {
        get
        {
            if (feelist == null || feelist.Length <= 0)
            {
                XElement xml1 = GameGlobal.GetGameResXml("GoldShopParam");
                if (xml1 == null)
                    return 100000;
                XElement xelement = GameGlobal.GetXElement(xml1, "Param", "Name", "UnlockGoldMarketLattice");
                feelist = GameGlobal.GetXElementAttributeIntArray(xelement, "Value", ",");

                XElement xmlguding = GameGlobal.GetXElement(xml1, "Param", "Name", "GoldMarketLatticeNum");
                gudingGrid = GameGlobal.GetXElementAttributeInt(xmlguding, "Value");

            }
            // The fee is chosen by how many slots are owned beyond the base count. For example,
            // with gudingGrid 6 and fees [100,200,300], CellOwnNum 8 gives index 2 and a fee of
            // 300. CellOwnNum 10 gives index 4, which is past the end, so the last fee of 300 is
            // used.
            int Index = CellOwnNum - gudingGrid;
            return Index < feelist.Length ? feelist[Index] : feelist.Last();
        }
    }
        #region xml数据
    [HideInInspector]
    public int MaxCellNum = 0;               //最大上架格子数
    [HideInInspector]
    public int CellOwnNum = 0;               //拥有的上架格子数
    /// <summary>
    /// Read in Start from the same GoldMarketLatticeNum key as gudingGrid.
    /// </summary>
    public int numOwn = 0;                  //默认的上架格子数
    #endregion

    #region 左下角按钮
    private Button XiaJiaButton;                              //下架按钮
    private Button CareButton;                                //问号按钮
    private Button CashButton;                                //金库按钮
    private Button BillButton;                                //账单按钮
    #endregion

    #region 右页面数据
    private GameObject Content_RightTable;                   //右边表格
    private GameObject Content_LeftTable;                    //左边表格
    private GameObject ShopParent;                           //总父物体
    [HideInInspector]
    public PlayerShopUI ShopParentUI;
    private GameObject ShenghePage;                            //审核页面
    [HideInInspector]
    public ShengHeCash ShenHeUI;
    private GameObject ShopCashGameObj;                        //商会资金
    [HideInInspector]
    public ShopCash ShopCashUI;
    [HideInInspector]
    public ShopChangeName SpChangeName;
    private GameObject ChangeNameObj;                            //更改商会名称
    [HideInInspector]
    public ShopChangeTip SpChangeNameTip;
    private GameObject ChangeNameTips;                            //更改商会名称
    [HideInInspector]
    public TakeCash TakeCashUI;
    private GameObject TakeCashUIObj;
    [HideInInspector]
    public ShangJiaPanel shangJiaPanelUI;
    /// <summary>
    /// Loads the panel prefab under this transform on first access and resets its position and
    /// scale. Any read of this property creates the panel, which is why SetAllFalse checks the
    /// backing field instead.
    /// </summary>
    public ShangJiaPanel ShangJiaPanelUI
    {
        get
        {
            if (shangJiaPanelUI == null)
            {
                shangJiaPanelUI = UIManager.Instance.LoadUiGameObject("View/ShangJiaPanel", transform).GetComponent<ShangJiaPanel>();
                shangJiaPanelUI.transform.localPosition = Vector3.zero;
                shangJiaPanelUI.transform.localScale = Vector3.one;
            }
            return shangJiaPanelUI;
        }
    }
    private Text NoSell;                                    //左边商品为空的描述
    #endregion

    #region 账单数据
    [HideInInspector]
    public BillPage BillPageUI;
    private GameObject BillPageUIObj;
    #endregion

    #region 左上角数据
    private Text ShopName;                                    //商店名称
    private Text ShopCellNum;                                //商店格子数
    #endregion

    #region 所开子面板的引用
    private GameObject sellItemObj;
    /// <summary>
    /// A template row loaded once and kept inactive. AddBagItem clones it and activates each clone.
    /// </summary>
    private GameObject SellItemObj
    {
        get
        {
            if (sellItemObj == null)
            {
                sellItemObj = UIManager.Instance.LoadUiGameObject("View/SellItem", transform);
                sellItemObj.gameObject.SetActive(false);
            }

            return sellItemObj;
        }
    }
    private GameObject shangjiaObj;
    /// <summary>
    /// A shelf-slot template that works like SellItemObj. Only AddShangjiaItem clones it.
    /// </summary>
    private GameObject ShangjiaObj
    {
        get
        {
            if (shangjiaObj == null)
            {
                shangjiaObj = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/ShangJiaItem", transform);
                shangjiaObj.gameObject.SetActive(false);
            }
            return shangjiaObj;
        }
    }
    #endregion

    #region 文字
    /// <summary>
    /// Holds a {0} placeholder that OnClickShangjiaItem fills with UnLockFee.
    /// </summary>
    private string UnLockString = GameGlobal.GetLang("您确定花费{0}金币解锁格子吗？");
    private string UnLockString2 = GameGlobal.GetLang("当前解锁格子所需的金币不足");
    /// <summary>
    /// The equipment sale rule, mapping a quality to the minimum entry count in EpicPro.online.
    /// Qualities from cansale1 map to 0, and qualities from cansale take the citiao count from
    /// equippedquality. CanSell builds it on first use.
    /// </summary>
    Dictionary<int, int> xmlDict = new Dictionary<int, int>();
    /// <summary>
    /// The qualities of prop-use-3 goods that may be sold, from cansaleFabao. Only the keys are
    /// checked.
    /// </summary>
    Dictionary<int, int> xmlFBDict = new Dictionary<int, int>();
    #endregion

    /// <summary>
    /// Every child path is found by a fixed name, so a missing child throws here. The parent's
    /// Del_NeedRefresh_YunYinCash is replaced with = and then Refresh is appended, so a refresh of
    /// the cash page also rebuilds this page. The hook is set only while ShopCashUI has not yet
    /// been set.
    /// </summary>
    void Awake()
    {
        Content_RightTable = transform.Find("ItemPanel/Scroll View/Viewport/Content").gameObject;
        Content_LeftTable = transform.Find("SellPanel/Scroll View/Viewport/Content").gameObject;

        NoSell = transform.Find("SellPanel/NoSell").GetComponent<Text>();

        ShopParent = this.transform.parent.gameObject;

        if (null == ShopParentUI)
        {
            ShopParentUI = ShopParent.GetComponent<PlayerShopUI>();
        }
        //审核数据面板
        ShenghePage = this.transform.Find("ShenHeCash").gameObject;
        if (null == ShenHeUI)
        {
            ShenHeUI = ShenghePage.GetComponent<ShengHeCash>();
        }
        //商会资金面板
        ShopCashGameObj = this.transform.Find("ShopCash").gameObject;
        if (null == ShopCashUI)
        {
            ShopCashUI = ShopCashGameObj.GetComponent<ShopCash>();
            ShopParentUI.Del_NeedRefresh_YunYinCash = ShopCashUI.RefreshCashPage;
            ShopParentUI.Del_NeedRefresh_YunYinCash += Refresh;
        }
        //更改名字
        ChangeNameObj = this.transform.Find("ChangeName").gameObject;
        if (null == SpChangeName)
        {
            SpChangeName = ChangeNameObj.GetComponent<ShopChangeName>();
        }
        ChangeNameTips = this.transform.Find("ChangeTip").gameObject;
        if (null == SpChangeNameTip)
        {
            SpChangeNameTip = ChangeNameTips.GetComponent<ShopChangeTip>();
        }
        //取款和存款界面
        TakeCashUIObj = this.transform.Find("TakeCash").gameObject;
        if (null == TakeCashUI)
        {
            TakeCashUI = TakeCashUIObj.GetComponent<TakeCash>();
        }

        //账单面板
        BillPageUIObj = this.transform.Find("BillPage").gameObject;
        if (null == BillPageUI)
        {
            BillPageUI = BillPageUIObj.GetComponent<BillPage>();
        }


        XiaJiaButton = this.transform.Find("BGPanel/XiajiaBtn").GetComponent<Button>();
        CashButton = this.transform.Find("BGPanel/CashBtn").GetComponent<Button>();
        BillButton = this.transform.Find("BGPanel/BillBtn").GetComponent<Button>();
        ShopName = this.transform.Find("BGPanel/Text").GetComponent<Text>();
        ShopCellNum = this.transform.Find("BGPanel/SurplusCell").GetComponent<Text>();
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    /// <summary>
    /// Hides the deposit and withdraw panel every time the page is shown. Unity runs Awake before
    /// the first OnEnable, so TakeCashUIObj is set by then.
    /// </summary>
    void OnEnable()
    {
        TakeCashUIObj.SetActive(false);
    }


    /// <summary>
    /// If GoldShopParam is missing, Start returns before reading the slot counts and before
    /// subscribing. MaxCellNum then stays 0, so ShangJiaDataManage builds no slots.
    /// </summary>
    void Start()
    {
        XiaJiaButton.onClick.AddListener(delegate ()
        {
            // Asks the parent for a sale request with the literal arguments 3, 0, 0, 0 and false.
            ShopParentUI.SaleGoodDataRequest(3, 0, 0, 0, false);
        });

        CashButton.onClick.AddListener(delegate ()
        {
            pSate = PageState.SHOPCASH;
            SetPageActive(pSate);
        });

        BillButton.onClick.AddListener(delegate ()
        {
            pSate = PageState.BILL;
            SetPageActive(pSate);
        });

        XElement shopxml = GameGlobal.GetGameResXml("GoldShopParam");
        if (shopxml == null)
            return;
        XElement unlockLatticeNode = GameGlobal.GetXElement(shopxml, "Param", "Name", "UnlockGoldLattice");
        MaxCellNum = GameGlobal.GetXElementAttributeInt(unlockLatticeNode, "Value");

        XElement latticeNumNode = GameGlobal.GetXElement(shopxml, "Param", "Name", "GoldMarketLatticeNum");
        numOwn = GameGlobal.GetXElementAttributeInt(latticeNumNode, "Value");


        //抛售物品响应刷新
        MonoEventManager.Subscribe<GoodsData>(this.gameObject, LogicEventName.EVE_MoveGoods, LogicEventName.GROUP_UI, MoveGoodsRefresh);
    }

    void OnDestroy()
    {
    }

    #region 数据管理
    //刷新
    public void MoveGoodsRefresh(GoodsData gd)
    {
        // Triggered by the EVE_MoveGoods subscription made in Start. It rebuilds the whole page
        // rather than the single goods item passed in.
        Refresh(true);
    }
    /// <summary>
    /// Does nothing until the parent holds ShopServerData. The order below matters: each Add method
    /// builds UI from the list that the preceding data method filled.
    /// </summary>
    public void Refresh(bool temp)
    {
        if (ShopParentUI.ShopServerData == null)
        {
            return;
        }
        ShopName.text = GameGlobal.GetLang(ShopParentUI.ShopServerData.ShopName);
        DataManage();
        ShangJiaDataManage();
        AddShangjiaItem();
        AddBagItem();
    }

    /// <summary>
    /// Refreshes the audit panel only when the flag is true and the panel is visible.
    /// </summary>
    public void RefreshCash(bool temp)
    {
        if (temp == true)
        {
            if (ShenghePage.gameObject.activeSelf == true)
            {
                ShenHeUI.Refresh();
            }
        }
    }

    //购物展示区数据
    public void DataManage()
    {
        //出售数据清理
        if (SellGoodsList != null)
        {
            SellGoodsList.Clear();
        }

        //词典数据清理
        if (SellGoodsDic != null)
        {
            SellGoodsDic.Clear();
        }
        //可出售物品循环
        ConfigTradeGoodsData.TradeGoodsData tradeGoodsData = null;
        // Book-pack entries are added first, so when a bag entry has the same id, the dedupe check
        // drops the bag copy and isInBook stays true.
        if (GameGlobal.Data.CurrentSession.roleData.BookPackList != null)
        {
            for (int j = 0; j < GameGlobal.Data.CurrentSession.roleData.BookPackList.Count; j++)
            {
                GoodsData goodsDataB = GameGlobal.Data.CurrentSession.roleData.BookPackList[j];
                if (goodsDataB == null)
                    continue;
                tradeGoodsData = DataTableManager.Get<ConfigTradeGoodsData>().FindTradeGoodsDataById(goodsDataB.GoodsID);
                if (tradeGoodsData == null)
                    continue;
                GoodNode mItemObj = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsDataB.GoodsID);

                SellGoodsData sggd = new SellGoodsData();
                sggd.id = goodsDataB.Id;
                sggd.goodsName = GameGlobal.GetLang(tradeGoodsData.GoodsName);
                sggd.goodsId = goodsDataB.GoodsID;
                sggd.goodsDbId = goodsDataB.Id;
                sggd.color = goodsDataB.Quality;
                sggd.num = goodsDataB.GCount;
                sggd.dec = mItemObj.Description;
                sggd.isInBook = true;
                if (SellGoodsDic.ContainsKey(sggd.id))
                {
                    continue;
                }
                SellGoodsList.Add(sggd);
                SellGoodsDic[sggd.id] = sggd;
            }

        }

        if (GameGlobal.Data.roleData.GoodsDataList != null)
        {
            for (int i = 0; i < GameGlobal.Data.roleData.GoodsDataList.Count; i++)
            {
                GoodsData goodsData = GameGlobal.Data.roleData.GoodsDataList[i];
                if (goodsData == null)
                    continue;
                // Skips bag goods with no count, goods that are in use, goods at a non-zero Site
                // and bound goods.
                if (goodsData.GCount <= 0 || goodsData.Using != 0 || goodsData.Site != 0 || goodsData.Binding > 0)
                    continue;

                tradeGoodsData = DataTableManager.Get<ConfigTradeGoodsData>().FindTradeGoodsDataById(goodsData.GoodsID);
                if (tradeGoodsData == null)
                    continue;
                // An EquipColour of -1 accepts any quality. Otherwise the quality must match
                // exactly, so EquipColour 4 rejects goods of quality 3.
                if (tradeGoodsData.EquipColour != -1 && tradeGoodsData.EquipColour != goodsData.Quality)
                    continue;

                if (!CanSell(goodsData))
                    continue;

                GoodNode mItemObj = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);
                SellGoodsData sggd = new SellGoodsData();
                sggd.id = goodsData.Id;
                sggd.goodsName = GameGlobal.GetLang(tradeGoodsData.GoodsName);
                sggd.goodsId = goodsData.GoodsID;
                sggd.goodsDbId = goodsData.Id;
                sggd.color = goodsData.Quality;
                sggd.num = goodsData.GCount;
                sggd.dec = mItemObj.Description;
                sggd.isInBook = false;
                if (SellGoodsDic.ContainsKey(sggd.id))
                {
                    continue;
                }
                SellGoodsList.Add(sggd);
                SellGoodsDic[sggd.id] = sggd;
            }

        }
    }

    //是否可被出售
    bool CanSell(GoodsData goodsData)
    {
        if (WorldSystem.Instance.RolePetMgr.GetTimePetHatching(goodsData) > 0)
        {
            return false;
        }
        //玩法子类型
        int gameplaytype1 = DataTableManager.Get<ConfigTradeGoodsData>().FindTradeGoodsDataById(goodsData.GoodsID).PropTab1;
        //物品用途
        int propUse = DataTableManager.Get<ConfigTradeGoodsData>().FindTradeGoodsDataById(goodsData.GoodsID).PropTab2;
        //物品不为装备类型
        if (gameplaytype1 != 1)
        {
            return true;
        }
        //是法宝
        if (propUse == 3)
        {
            // The set is built only while it is empty. If the config yields no qualities, it is
            // read again on every call.
            if (xmlFBDict.Count <= 0)
            {
                XElement xml = GameGlobal.GetGameResXml("GoldShopParam");
                XElement fabaoParam = GameGlobal.GetXElement(xml, "Param", "Name", "cansaleFabao");
                if (fabaoParam != null)
                {
                    int[] fabaoQualities = GameGlobal.GetXElementAttributeIntArray(fabaoParam, "Value", ",");
                    for (int i = 0; i < fabaoQualities.Length; i++)
                    {
                        xmlFBDict.Add(fabaoQualities[i], 0);
                    }
                }
            }
            if (xmlFBDict.ContainsKey(goodsData.Quality))
            {
                return true;
            }
        }
        else
        {
            if (xmlDict.Count <= 0)
            {
                XElement xml = GameGlobal.GetGameResXml("GoldShopParam");
                XElement qualityXml = GameGlobal.GetGameResXml("equippedquality");

                XElement cansaleParam = GameGlobal.GetXElement(xml, "Param", "Name", "cansale");
                XElement cansale1Param = GameGlobal.GetXElement(xml, "Param", "Name", "cansale1");

                int[] cansaleQualities = GameGlobal.GetXElementAttributeIntArray(cansaleParam, "Value", ",");
                if (cansale1Param != null)
                {
                    int[] cansale1Qualities = GameGlobal.GetXElementAttributeIntArray(cansale1Param, "Value", ",");
                    for (int i = 0; i < cansale1Qualities.Length; i++)
                    {
                        // Each quality may appear only once across cansale1 and cansale, because
                        // Dictionary.Add throws on a repeated key.
                        xmlDict.Add(cansale1Qualities[i], 0);
                    }
                }
                for (int i = 0; i < cansaleQualities.Length; i++)
                {
                    XElement qualityColorNode = GameGlobal.GetXElement(qualityXml, "qualitycolor", "id", cansaleQualities[i].ToString());
                    int citiaoCount = GameGlobal.GetXElementAttributeInt(qualityColorNode, "citiao");
                    xmlDict.Add(cansaleQualities[i], citiaoCount);
                }
            }

            if (goodsData.EpicPro == null || goodsData.EpicPro.online == null)
            {
                return false;
            }

            if (!xmlDict.ContainsKey(goodsData.Quality))
            {
                return false;
            }
            
            // For example, if quality 5 requires 3 entries, goods with 2 entries fall through to
            // the IsValuable check. A cansale1 quality requires 0 entries, so any non-null online
            // list passes.
            if (goodsData.EpicPro.online.Count >= xmlDict[goodsData.Quality])
            {
                return true;
            }

        }

        //物品为可出售物品
        if (GlobalMethod.IsValuable(goodsData))
        {
            return true;
        }
        return false;
    }

    //商店格子数据
    public void ShangJiaDataManage()
    {

        CellOwnNum = numOwn;
        //出售取回的格子数
        if (ShopParentUI.ShopServerData.Grid > 0)
        {
            CellOwnNum += ShopParentUI.ShopServerData.Grid;
        }


        int shangjialistCount = ShopParentUI.ShangjiaDataList.Count;
        //词典数据清理
        if (ShangJiaList != null)
        {
            ShangJiaList.Clear();
        }
        if (ShangJiaDic != null)
        {
            ShangJiaDic.Clear();
        }

        ShopCellNum.text = string.Format(GameGlobal.GetLang("格子{0}/{1}"), CellOwnNum, MaxCellNum);

        // The bound is inclusive of CellOwnNum so the unlock slot is included. The check on
        // MaxCellNum stops the loop at the cap.
        for (int i = 0; i < CellOwnNum + 1; i++)
        {
            if (i >= MaxCellNum)
                break;

            ShangJiaData sjgd = new ShangJiaData();
            if (shangjialistCount == 0)
            {
                sjgd.id = i;
                sjgd.IsEmpty = true;
                sjgd.IsNeedUnLock = i == CellOwnNum ? true : false;
                sjgd.unLockPrice = i == CellOwnNum ? UnLockFee : 0;
                ShangJiaList.Add(sjgd);
                ShangJiaDic[i] = sjgd;
                continue;
            }
            //出售中
            else if (shangjialistCount > 0 && i < shangjialistCount)
            {
                GoodNode mItemObj = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(ShopParentUI.ShangjiaDataList[i].GoodsData.GoodsID);
                sjgd.m_goodsData = ShopParentUI.ShangjiaDataList[i].GoodsData;
                sjgd.id = ShopParentUI.ShangjiaDataList[i].GoodsData.Id;
                sjgd.goodsDbId = ShopParentUI.ShangjiaDataList[i].GoodsData.Id;
                sjgd.goodsId = ShopParentUI.ShangjiaDataList[i].GoodsData.GoodsID;
                sjgd.num = ShopParentUI.ShangjiaDataList[i].GoodsData.GCount;
                sjgd.price = ShopParentUI.ShangjiaDataList[i].GoodsData.SaleMoney1;
                sjgd.color = ShopParentUI.ShangjiaDataList[i].GoodsData.ExcellenceInfo;
                sjgd.IsEmpty = false;
                sjgd.IsNeedUnLock = false;
                // An overdue value of 1 marks the listing as expired. AddShangjiaItem shows that
                // with SetItemIsOverDue(-1).
                sjgd.IsOverDue = ShopParentUI.ShangjiaDataList[i].overdue == 1 ? true : false;
                sjgd.goodsName = GameGlobal.GetLang(mItemObj.Title);
                sjgd.dec = mItemObj.Description;
                ShangJiaList.Add(sjgd);
                ShangJiaDic[i] = sjgd;
                continue;
            }
            else if (i >= shangjialistCount)
            {
                sjgd.id = i;
                sjgd.IsEmpty = true;
                // Every empty slot stores the fee here. AddShangjiaItem calls SetUnLock only for
                // the slot whose IsNeedUnLock is true.
                sjgd.unLockPrice = UnLockFee;
                sjgd.IsNeedUnLock = i == CellOwnNum ? true : false;
                ShangJiaList.Add(sjgd);
                ShangJiaDic[i] = sjgd;
                continue;
            }
        }
    }
    #endregion

    //检查是否存在于交易行
    public GoodsData checkBookPackList(long dbID)
    {
        if (GameGlobal.Data.CurrentSession.roleData == null)
            return null;

        if (GameGlobal.Data.CurrentSession.roleData.BookPackList == null)
            return null;

        for (int i = 0; i < GameGlobal.Data.CurrentSession.roleData.BookPackList.Count; i++)
        {
            if (GameGlobal.Data.CurrentSession.roleData.BookPackList[i].Id == dbID)
            {
                return GameGlobal.Data.CurrentSession.roleData.BookPackList[i];
            }
        }
        return null;
    }

    //购买展示区物体
    public void AddBagItem()
    {
        // GetComponentsInChildren also returns the Content transform itself, which is skipped by
        // name. Unity's Destroy takes effect at the end of the frame, so the new rows are added
        // alongside the old ones until then.
        Transform[] childs = Content_LeftTable.GetComponentsInChildren<Transform>();
        if (childs != null)
        {
            for (int i = childs.Length - 1; i >= 0; i--)
            {
                if (!childs[i].gameObject.name.Equals("Content"))
                {
                    Destroy(childs[i].gameObject);
                }
            }
        }
        GoodsData goodsdata = new GoodsData();

        string str = string.Empty;
        for (int i = 0; i < SellGoodsList.Count; i++)
        {
            goodsdata = GameGlobal.GetGoodsDataByDbID(SellGoodsList[i].id, null, -1);
            if (goodsdata == null)
            {
                goodsdata = checkBookPackList(SellGoodsList[i].id);
            }
            SellItem mSellItem = GameObject.Instantiate(SellItemObj).GetComponent<SellItem>();
            mSellItem.gameObject.SetActive(true);
            GoodNode mItemObj = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsdata.GoodsID);
            mSellItem.SetData(goodsdata, str, i, SellGoodsList[i].goodsName, SellGoodsList[i].num, mItemObj.IconCode);
            mSellItem.SetQuality(goodsdata);
            mSellItem._isInBook = SellGoodsList[i].isInBook;
            // mSellItem is declared inside the loop, so each click closure captures its own row.
            object[] temp3 = new object[] { mSellItem };

            mSellItem.GetComponent<Button>().onClick.AddListener(delegate () { OnClickGoodIcon(mSellItem.gameObject, temp3); });
            mSellItem.transform.SetParent(Content_LeftTable.transform);
            mSellItem.transform.localPosition = Vector3.zero;
            mSellItem.transform.localScale = Vector3.one;

            //从交易行上架道具自动选中
            if (GameGlobal.Data.LANVAREX_macketSellId == SellGoodsList[i].goodsId)
            {
                OnClickGoodIcon(mSellItem.gameObject, temp3);
                GameGlobal.Data.LANVAREX_macketSellId = -1;
            }
        }
        if (SellGoodsList.Count > 0)
        {
            NoSell.gameObject.SetActive(false);
        }
        else
        {
            NoSell.gameObject.SetActive(true);
        }
    }

    //产生店铺展示区物体
    public void AddShangjiaItem()
    {
        GoodsData goodsdata = new GoodsData();
        for (int i = 0; i < ShangJiaList.Count; i++)
        {
            ShangJiaItem shangJiaItem = null;
            //如果还没有生成
            if (ShangJiaObjList.Count < i + 1)
            {
                shangJiaItem = GameObject.Instantiate(ShangjiaObj).GetComponent<ShangJiaItem>();
                shangJiaItem.gameObject.SetActive(true);
                object[] temp3 = new object[] { shangJiaItem };
                shangJiaItem.GetComponent<Button>().onClick.AddListener(delegate () { OnClickShangjiaItem(shangJiaItem.gameObject, temp3); });


                shangJiaItem.SetIndex(i);
                shangJiaItem.transform.SetParent(Content_RightTable.transform);
                shangJiaItem.transform.localPosition = Vector3.zero;
                shangJiaItem.transform.localScale = Vector3.one;

                ShangJiaObjList.Add(shangJiaItem);
            }
            else
            {
                shangJiaItem = ShangJiaObjList[i];
            }


            //已经上架
            if (ShangJiaList[i].IsEmpty == false && ShangJiaList[i].IsNeedUnLock == false)
            {
                shangJiaItem.SetItemState(shangJiaItem.ShangJiaState = ShangJiaItem.SJState.SHANGJIA);

                goodsdata = ShangJiaList[i].m_goodsData;

                GoodNode zbItem = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsdata.GoodsID);

                // The expiry display takes -1 for an expired listing. Otherwise it takes 1 when
                // the goods Site is -1 and 2 for any other Site.
                if (ShangJiaList[i].IsOverDue)//过期
                {
                    shangJiaItem.SetItemIsOverDue(-1);
                }
                else
                {
                    if (ShangJiaList[i].m_goodsData.Site == -1)
                    {
                        shangJiaItem.SetItemIsOverDue(1);
                    }
                    else
                    {
                        shangJiaItem.SetItemIsOverDue(2);
                    }
                }
                // GoodsData is a reference type, so this writes the config quality (clamped to at
                // least 0) into the GoodsData object held by the parent's ShangjiaDataList.
                goodsdata.Quality = zbItem.QualityID >= 0 ? zbItem.QualityID : goodsdata.Quality;
                if (goodsdata.Quality < 0)
                {
                    goodsdata.Quality = 0;
                }
                shangJiaItem.SetContent(ShangJiaList[i].price, ShangJiaList[i].goodsName, goodsdata, ShangJiaList[i].url, zbItem.IconCode);
                shangJiaItem.SetSellNum(ShangJiaList[i].num);
            }
            //空
            else if (ShangJiaList[i].IsEmpty == true && ShangJiaList[i].IsNeedUnLock == false)
            {
                shangJiaItem.SetItemState(shangJiaItem.ShangJiaState = ShangJiaItem.SJState.EMPTY);

            }
            //需要解锁
            else if (ShangJiaList[i].IsEmpty == true && ShangJiaList[i].IsNeedUnLock == true)
            {
                shangJiaItem.SetItemState(shangJiaItem.ShangJiaState = ShangJiaItem.SJState.CAN_UNLOCK);
                shangJiaItem.SetUnLock(ShangJiaList[i].unLockPrice);
            }
        }
    }
    #region 子面板设置
    /// <summary>
    /// For SHANGJIA_INTO and its aliases CASH and BaiTan, this also shows the amount of money
    /// needed.
    /// </summary>
    public void SetPageActive2(PageState Sate, int needMoney)
    {
        SetPageActive(Sate);
        if (Sate == PageState.SHANGJIA_INTO)
        {
            TakeCashUI.SetPutIntoText(needMoney);
        }
    }

    /// <summary>
    /// Always hides every sub-panel first, so only one is visible at a time. The exceptions are
    /// CHANGE_NAME and CHANGE_NAME_TIPS, which keep the cash panel behind their dialog. NONE, OPEN
    /// and CLOSE leave everything hidden.
    /// </summary>
    public void SetPageActive(PageState Sate)
    {
        SetAllFalse();
        switch (Sate)
        {
            //无动作
            case PageState.NONE:
                break;
            //打开商店
            case PageState.OPEN:
                break;
            case PageState.SHOPCASH:
                ShopCashGameObj.SetActive(true);
                break;
            case PageState.SHENGHE:
                ShenghePage.SetActive(true);
                break;
            case PageState.CHANGE_NAME:
                ShopCashGameObj.SetActive(true);
                ChangeNameObj.SetActive(true);
                break;
            case PageState.CHANGE_NAME_TIPS:
                ShopCashGameObj.SetActive(true);
                ChangeNameTips.SetActive(true);
                break;
            case PageState.SHANG_JIA:
                // Reading ShangJiaPanelUI here loads the panel the first time. The SHANG_JIA and
                // XIA_JIA cases differ only in pState and IsActive.
                ShangJiaPanelUI.pState = ShangJiaPanel.PState.SHANGJIA;
                ShangJiaPanelUI.IsActive = false;
                ShangJiaPanelUI.SetPosition(true);
                ShangJiaPanelUI.gameObject.SetActive(true);
                break;
            case PageState.XIA_JIA:
                ShangJiaPanelUI.pState = ShangJiaPanel.PState.XIAJIA;
                ShangJiaPanelUI.IsActive = true;
                ShangJiaPanelUI.SetPosition(true);
                ShangJiaPanelUI.gameObject.SetActive(true);
                break;
            case PageState.CLOSE:

                break;
            case PageState.PUT_INTO:
                // Each cash-panel case sets Cashstate, fills the page content and calls
                // changeCashstate, and only then activates the panel.
                TakeCashUI.Cashstate = TakeCash.CashState.PUT;
                TakeCashUI.SetPageContent(TakeCash.CashState.PUT);
                TakeCashUI.changeCashstate();
                TakeCashUIObj.SetActive(true);
                break;
            case PageState.TAKE_OUT:
                TakeCashUI.Cashstate = TakeCash.CashState.TAKE;
                TakeCashUI.SetPageContent(TakeCash.CashState.TAKE);
                TakeCashUI.changeCashstate();
                TakeCashUIObj.SetActive(true);
                break;
            case PageState.BILL:
                BillPageUIObj.SetActive(true);
                break;
            case PageState.SHANGJIA_INTO:
                TakeCashUI.Cashstate = TakeCash.CashState.SHANGJIAPUT;
                TakeCashUI.SetPageContent(TakeCash.CashState.SHANGJIAPUT);
                TakeCashUI.changeCashstate();
                TakeCashUIObj.SetActive(true);
                break;

        }
    }

    //全部关闭
    void SetAllFalse()
    {
        ShenghePage.SetActive(false);
        ShopCashGameObj.SetActive(false);
        ChangeNameObj.SetActive(false);
        ChangeNameTips.SetActive(false);
        TakeCashUIObj.SetActive(false);
        if (shangJiaPanelUI != null)
        {
            shangJiaPanelUI.gameObject.SetActive(false);
        }
        BillPageUIObj.SetActive(false);
    }
    #endregion

    #region 设置角色按按钮
    //物品按钮

    public void OnClickGoodIcon(GameObject btn, object[] s)
    {
        SellItem mData = s[0] as SellItem;

        if (CurSellitem == null)
        {
            CurSellitem = mData;
            CurSellitem.SetSeclected(true);
        }
        else
        {
            CurSellitem.SetSeclected(false);
            CurSellitem = mData;
            CurSellitem.SetSeclected(true);
        }

        CheckShangJia(SellGoodsList[CurSellitem.DataIndex].id, mData.Owned, -1, mData._isInBook);
    }

    //店铺按钮
    public void OnClickShangjiaItem(GameObject btn, object[] s)
    {
        ShangJiaItem mData = s[0] as ShangJiaItem;
        if (CurShangjia == null)
        {
            CurShangjia = mData;
            CurShangjia.SetSeclected(true);
        }
        else
        {
            CurShangjia.SetSeclected(false);
            CurShangjia = mData;
            CurShangjia.SetSeclected(true);
        }

        if (mData.ShangJiaState == ShangJiaItem.SJState.SHANGJIA)
        {
            ShangJiaPanelUI.GoodsDatas = ShopParentUI.ShangjiaDataList[CurShangjia.DataIndex].GoodsData;
            // Counts EMPTY items in the pool, which excludes the unlock slot.
            ShangJiaPanelUI.SurplusCellNum = ShangJiaObjList.Where(m => m.ShangJiaState == ShangJiaItem.SJState.EMPTY).ToList().Count;
            pSate = PageState.XIA_JIA;
            SetPageActive(pSate);
        }
        else if (mData.ShangJiaState == ShangJiaItem.SJState.CAN_UNLOCK)
        {
            long havyMoney = GlobalMethod.GetRoleOwnNumByMoneyType(8);
            if (havyMoney >= UnLockFee)
            {
                string[] btns = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                // In the callback, index 1 maps to the first button (cancel) and index 2 to the
                // second (confirm). Only confirm sends PlayShopRequest(2, ...).
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("解锁提示"), string.Format(GameGlobal.GetLang(UnLockString), UnLockFee), btns, (i) =>
                {
                    switch (i)
                    {
                        //取消
                        case 1:
                            GlobalMethod.PlayUISound("ui_8", "ui");
                            break;
                        //确定
                        case 2:
                            GlobalMethod.PlayUISound("ui_8", "ui");
                            ShopParentUI.PlayShopRequest(2, string.Empty);
                            break;
                        case 3:
                            break;
                    }
                });
            }
            else
            {
                HintMsgView.Hint(UnLockString2);
            }
        }

    }

    #region 上架货物
    /// <summary>
    /// Finds the goods in the bag and then in the book pack. If they are not found, it returns
    /// without any message. Goods still under protection get a hint with the minutes left.
    /// Otherwise it fills the listing panel and opens it, as long as an empty slot exists.
    /// </summary>
    public void CheckShangJia(long id, int inputNum, int gid = -1, bool isInBook = false)
    {
        GoodsData gidb = GameGlobal.GetGoodsDataByDbID(id, null, gid);

        if (gidb == null)
        {
            gidb = checkBookPackList(id);
        }
        // Dividing the tick by 1000 gives the unit that availableTime is compared in, and the wait
        // is then divided by 60 to get minutes.
        long time = TimeManager.GetCorrectLocalTimeTick() / 1000;
        if (gidb == null)
            return;
        if (time < gidb.availableTime)
        {
            // The difference is cast to int before the division, so the minutes round down. For
            // example, a remaining 150 shows as 2 minutes.
            int min = (int)(gidb.availableTime - time) / 60;
            HintMsgView.Hint(GameGlobal.GetLang("当前物品处于保护期，需要再等待") + min + GameGlobal.GetLang("分钟之后才能再次上架"));
            return;
        }

        ShangJiaPanelUI.GoodsDatas = gidb;
        ShangJiaPanelUI.SurplusCellNum = ShangJiaObjList.Where(m => m.ShangJiaState == ShangJiaItem.SJState.EMPTY).ToList().Count;
        ShangJiaPanelUI.GoodsNum = inputNum;
        // The backing field is non-null here because the property access at the start of this
        // block has already loaded the panel.
        shangJiaPanelUI._isInBook_ = isInBook;
        //找到则进入上架页面未找到提示无格子可上架
        ShangJiaItem mData = ShangJiaObjList.Where(m => m.ShangJiaState == ShangJiaItem.SJState.EMPTY).FirstOrDefault();
        if (null != mData)
        {
            pSate = PageState.SHANG_JIA;
            SetPageActive(pSate);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("上架货物已经达到最大"));
        }
    }
    #endregion
    #endregion
    #region 网络请求
    //申请审核资金
    public void RequestShengHeCash()
    {

    }
    //审核资金返回
    public void ReceiveShengHeCash()
    {

    }
    #endregion
}
