/*
 * Drives a trading view with a gold side and a diamond side, each with buy and sell pages, plus a
 * notice page that is reachable while the gold side is shown. OnEnter picks a global trade path
 * and reads the context. SetPath parses the path into m_path and the type fields, and
 * SetLockGoodsPosition then sets the toggles, button highlights and visible child panel. Child
 * panels are loaded lazily under m_Pnl; the two side panels receive the shared m_path array and a
 * back-reference to this view. SetNewPart hides every child before showing the requested page and
 * records it in the open-index fields. TaskNeedGoods separately builds static lookups from the
 * current freight task orders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System;
using UIFramework;
using UIFramework.Core;
using UnityEngine.UI;
using Spine.Unity;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class JiaoYiSuoView : BaseView
{
    #region page
    public enum BuyOrSell
    {
        NONE,
        BUY,
        SELL
    }
    public enum GoldOrDiamond
    {
        NONE,
        GOLD,
        DIAMOND
    }

    /// <summary>
    /// SetBigPart treats 0 as gold and any other value as diamond. SetDiamondBtnOrJinbiBtnActive
    /// instead treats only 1 as diamond and any other value, such as the 2 its callers pass, as
    /// gold.
    /// </summary>
    [HideInInspector]
    const int GOLD_TRADE = 0;

    [HideInInspector]
    const int DIAMOND_TRADE = 1;

    [HideInInspector]
    public GoldOrDiamond BigPageType = GoldOrDiamond.GOLD;

    [HideInInspector]
    public BuyOrSell SmallPageType = BuyOrSell.NONE;

    /// <summary>
    /// These are the page codes used by SetNewPart and SetBuyBtnOrSellActive: 0 is buy, 1 is sell
    /// and 5 is notice. Callers also pass the open-index enums cast to int as page codes.
    /// </summary>
    [HideInInspector]
    const int BUY_PAGE = 0;

    [HideInInspector]
    const int SELL_PAGE = 1;

    [HideInInspector]
    const int NOTICE_PAGE = 5;

    /// <summary>
    /// Only slots 2, 3 and 4 are filled in Awake, holding the buy, sell and notice highlights, so
    /// slots 0 and 1 stay null.
    /// </summary>
    GameObject[] BtnBg = new GameObject[5];

    /// <summary>
    /// Uses the same slot layout as BtnBg, with only indices 2 to 4 assigned.
    /// </summary>
    Text[] BtnText = new Text[5];

    GameObject BtnTab;

    /// <summary>
    /// This background spine is played once on each entry and reset in PreExit.
    /// </summary>
    SkeletonGraphic _BGSkele;

    /// <summary>
    /// 退出按钮
    /// </summary>
    Button m_CloseBtn;

    /// <summary>
    /// 购买按钮
    /// </summary>
    Button m_BuyGoodsBtn;

    /// <summary>
    /// 出售按钮
    /// </summary>
    Button m_SaleGoodsBtn;

    Button m_BtnNoticeGoods;

    /// <summary>
    /// 钻石按钮
    /// </summary>
    Toggle m_DianmondBtn;

    /// <summary>
    /// 金币按钮
    /// </summary>
    Toggle m_JinbiBtn;

    /// <summary>
    /// UI组件生成的位置
    /// </summary>
    GameObject m_Pnl;

    public BaseContext context = null;

    [HideInInspector]
    CoinSpine coin;

    /// <summary>
    /// These five search fields are overwritten together by SearchGoodPattern when its flag is set;
    /// the tab and mark fields are reset to 0 there.
    /// </summary>
    [HideInInspector]
    public int SearchGoodsId = 0;

    [HideInInspector]
    public int SearchGoodsColor = 0;

    [HideInInspector]
    public int SearchGoodsPropTab1 = 0;

    [HideInInspector]
    public int SearchGoodsPropTab2 = 0;

    [HideInInspector]
    public int SearchGoodsMark = 0;

    /// <summary>
    /// Holds the four path segments parsed by SetPath. Index 1 set to 1 selects diamond, and a
    /// nonzero index 2 selects the sell page. Each loaded side panel gets this same array instance,
    /// so later SetPath calls are visible to it without reassignment.
    /// </summary>
    [HideInInspector]
    public int[] m_path = new int[4];

    /// <summary>
    /// Each child panel is null until its Add method loads it, and it is then kept for the life of
    /// the view.
    /// </summary>
    [HideInInspector]
    public DiamondTradeUI m_DiamondTradeUIPart;

    [HideInInspector]
    public PlayerGoldTradeUI m_PlayerGoldTradeUI;

    [HideInInspector]
    public TradeNoticeGoodsUI m_TradeNoticeGoodsUI;

    /// <summary>
    /// This static backing field is overwritten from the context in OnEnter; NeedCount reads it
    /// with a floor of 1.
    /// </summary>
    static int needCount = 0;
    /// <summary>
    /// 钻石界面购买物品选中数据
    /// </summary>
    public DimmondMarketOpenType DimmondMarketOpenIndex = DimmondMarketOpenType.Buy;
    /// <summary>
    /// 金币界面购买物品选中数据
    /// </summary>
    public JinbiPlayerShopOpenType JinbiPlayerShopOpenIndex = JinbiPlayerShopOpenType.Buy;
    /// <summary>
    /// Any stored value of zero or below reads as 1. For example, a context needCount of -3 reads
    /// as 1, while 5 reads as 5.
    /// </summary>
    public static int NeedCount
    {
        set { needCount = value; }
        get
        {
            if (needCount <= 0)
            {
                return 1;
            }
            return needCount;
        }
    }

    /// <summary>
    /// Stays true until the first Refresh. InitPartData uses it to build panels through SetPart
    /// once, then switches pages through SetNewPart on later refreshes.
    /// </summary>
    bool FirstAdd = true;

    /// <summary>
    /// Set from the context on entry. While it is true, a preselected goods id is passed as
    /// selectedID but is not written to the catalogue page's GoodID.
    /// </summary>
    public static bool isQuickBuy = false;
    [HideInInspector]
    public JiaoyisuoType jiaoyisuoType;
    /// <summary>
    /// Decides buy versus sell when OnEnter places the view. SetPath overwrites the context value
    /// with one derived from the path.
    /// </summary>
    JiaoyisuoType pageType = JiaoyisuoType.None;
    /// <summary>
    /// Holds the goods id from the context only during OnEnter and is reset to -1 at its end, so
    /// any handler running after entry reads -1.
    /// </summary>
    int selectedID = -1;

    public uint SelectColor = 1061981u;

    public uint UnSelectColor = 16777215u;

    #endregion

    #region 初始化

    /// <summary>
    /// Caches child components by hierarchy path; if a transform is renamed, Find returns null and
    /// the chained GetComponent throws. Awake also hides the close button, starts the async coin
    /// bar whose callback wires closing to BtnCloseCallBack, and subscribes SetDiamondPage to a
    /// DiamondMarket event.
    /// </summary>
    private void Awake()
    {
        _BGSkele = transform.Find("JiaoYiSuoTab").GetComponent<SkeletonGraphic>();
        m_CloseBtn = transform.Find("BtnClose").GetComponent<Button>();
        m_CloseBtn.gameObject.SetActive(false);
        m_BuyGoodsBtn = transform.Find("ShopBG/Btn/BtnBuyGoods").GetComponent<Button>();
        m_SaleGoodsBtn = transform.Find("ShopBG/Btn/BtnSaleGoods").GetComponent<Button>();
        m_BtnNoticeGoods = transform.Find("ShopBG/Btn/BtnNoticeGoods").GetComponent<Button>();
        m_DianmondBtn = transform.Find("JiaoYiSuoTab/BtnDianmond").GetComponent<Toggle>();
        m_JinbiBtn = transform.Find("JiaoYiSuoTab/BtnJinbi").GetComponent<Toggle>();
        m_Pnl = transform.Find("Pnl").gameObject;
        BtnTab = transform.Find("ShopBG/Btn").gameObject;
        BtnBg[2] = transform.Find("ShopBG/Btn/BtnBuyGoods/bg").gameObject;
        BtnBg[3] = transform.Find("ShopBG/Btn/BtnSaleGoods/bg").gameObject;
        BtnBg[4] = transform.Find("ShopBG/Btn/BtnNoticeGoods/bg").gameObject;

        BtnText[2] = transform.Find("ShopBG/Btn/BtnBuyGoods/Text").GetComponent<Text>();
        BtnText[3] = transform.Find("ShopBG/Btn/BtnSaleGoods/Text").GetComponent<Text>();
        BtnText[4] = transform.Find("ShopBG/Btn/BtnNoticeGoods/Text").GetComponent<Text>();

        // The coin bar is created asynchronously, so coin stays null until this callback runs.
        UIUtility.AysnAddCoinSpine(transform.Find("CoinPoint"), 
            (CoinSpine coinSpine)=> 
        {
            coinSpine.SetMoneys(false, GameGlobal.GetLang("交易行"), new UnityEngine.Events.UnityAction(BtnCloseCallBack), string.Empty);
            this.coin = coinSpine;
        });

        MonoEventManager.Subscribe<int, int>(this.gameObject, "DiamondMarket", "SetDiamondPage", this.SetDiamondPage);
    }

    /// <summary>
    /// Each button first updates the highlights and then swaps the visible panel. The toggle
    /// handlers act only when isOn is true, because Unity raises onValueChanged both when a toggle
    /// turns on and when it turns off.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();

        m_BuyGoodsBtn.onClick.AddListener(() =>
        {
            SetBuyBtnOrSellActive(true, 0);
            SetNewPart(BUY_PAGE);

            // m_PlayerGoldTradeUI is used here without a null check. After OnEnter it exists,
            // because SetBigActive loads both side panels.
            m_PlayerGoldTradeUI.TGoldUI.OnCilckConcernBtn2();
        });

        m_BtnNoticeGoods.onClick.AddListener(() =>
        {
            SetBuyBtnOrSellActive(true, NOTICE_PAGE);
            SetNewPart(NOTICE_PAGE);
        });

        m_SaleGoodsBtn.onClick.AddListener(() =>
        {
            SetBuyBtnOrSellActive(true, 1);
            SetNewPart(SELL_PAGE);
        });

        EventTriggerListener.Get(m_JinbiBtn.gameObject).onClick = (GameObject o) =>
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
            };
        EventTriggerListener.Get(m_DianmondBtn.gameObject).onClick = (GameObject o) =>
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
            };

        #region 登陆回来的协议问题
        // When gold turns on, it stores 1 as the global market index so the next OnEnter opens on
        // gold, and it restores the last gold page from JinbiPlayerShopOpenIndex. Only on the
        // first run for this view instance does it copy selectedID into the gold panel and refresh
        // the panel.
        m_JinbiBtn.onValueChanged.AddListener((bool b) =>
        {
            if (m_JinbiBtn.isOn)
            {
                GameGlobal.Data.LANVAREX_macketIndex = 1;
                SetDiamondBtnOrJinbiBtnActive(true, 2);

                SetBuyBtnOrSellActive(true, (int)JinbiPlayerShopOpenIndex);
                SetBigPart(GOLD_TRADE);

                SetNewPart((int)JinbiPlayerShopOpenIndex);
                if (JinbiPlayerShopOpenIndex == 0)
                {
                    m_PlayerGoldTradeUI.TGoldUI.OnCilckConcernBtn2();
                }

                if (!isFristJinBi)
                {
                    isFristJinBi = true;
                    m_PlayerGoldTradeUI.TGoldUI.selectedID = this.selectedID;
                    if (!isQuickBuy && selectedID != -1)
                    {
                        m_PlayerGoldTradeUI.TGoldUI.ShowCataPg.GoodID = this.selectedID;
                    }
                    m_PlayerGoldTradeUI.TGoldUI.Refresh(false);
                }
            }

        });

        // When diamond turns on, it stores 0 as the global market index and reopens the last
        // diamond page from DimmondMarketOpenIndex.
        m_DianmondBtn.onValueChanged.AddListener((bool b) =>
        {
            if (m_DianmondBtn.isOn)
            {
                GameGlobal.Data.LANVAREX_macketIndex = 0;
                SetDiamondBtnOrJinbiBtnActive(true, 1);
                SetBigPart(DIAMOND_TRADE);

                SetBuyBtnOrSellActive(true, (int)DimmondMarketOpenIndex);
                SetNewPart((int)DimmondMarketOpenIndex);
            }
        });
        #endregion

        m_CloseBtn.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        });
    }

    /// <summary>
    /// The order matters here. The open indices are reset to Buy, and TradePath is chosen from the
    /// stored market index (0 for diamond, anything else for gold) before SetPath parses it. The
    /// context then overrides type, page and counts, but SetPath replaces jiaoyisuoType and
    /// pageType again from the path. SearchGoodPattern triggers the Refresh that builds panels on
    /// the first entry, and SetLockGoodsPosition then shows the side and page.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        _BGSkele.Play("animation", false, false);

        DimmondMarketOpenIndex = DimmondMarketOpenType.Buy;
        JinbiPlayerShopOpenIndex = JinbiPlayerShopOpenType.Buy;
        if (GameGlobal.Data.LANVAREX_macketIndex == 0)
        {
            jiaoyisuoType = JiaoyisuoType.DimmondMarket;
            BigPageType = GoldOrDiamond.DIAMOND;
            // For example, "0_1_0_0" parses to m_path {0,1,0,0}, which gives the diamond type and
            // the buy page.
            GlobalMethod.TradePath = "0_1_0_0";
            // Any TradeModel other than -1 sets the path's third segment to 1 and the open index
            // to Sell.
            if (GlobalMethod.TradeModel != -1)
            {
                GlobalMethod.TradePath = "0_1_1_0";
                DimmondMarketOpenIndex = DimmondMarketOpenType.Sell;
            }
        }
        else
        {
            jiaoyisuoType = JiaoyisuoType.JinbiPlayerShop;
            BigPageType = GoldOrDiamond.GOLD;
            GlobalMethod.TradePath = "0_0_0_0";
            if (GlobalMethod.TradeModel != -1)
            {
                GlobalMethod.TradePath = "0_0_1_0";
                JinbiPlayerShopOpenIndex = JinbiPlayerShopOpenType.Sell;
            }

        }
        base.OnEnter(context);

        // This cast assumes a JiaoYiSuoContext; with any other context type btm is null and the
        // next line throws.
        JiaoYiSuoContext btm = context as JiaoYiSuoContext;
        jiaoyisuoType = btm.Type;
        pageType = btm.pageType;
        isQuickBuy = btm.isQuickBuy;
        needCount = btm.needCount;
        // A goodid of -1 means nothing is preselected. selectItemID keeps the id after selectedID
        // is cleared, until exit or close resets it.
        if (btm.goodid != -1)
        {
            selectedID = btm.goodid;
            selectItemID = selectedID;
        }
        SetPath(GlobalMethod.TradePath);
        SearchGoodPattern(GlobalMethod.IsSetSearch, GlobalMethod.TradeGoodsid);
        // pageType now comes from SetPath, so the sell branch runs whenever m_path[2] is nonzero.
        if (pageType == JiaoyisuoType.Buy)
        {
            SetLockGoodsPosition(btm.bEquip);
        }
        else
        {
            SetLockGoodsPosition(btm.bEquip, SELL_PAGE);
        }

        // Clearing it here stops later toggle and page switches from reapplying the entry
        // selection.
        selectedID = -1;
    }

    /// <summary>
    /// The coin bar arrives asynchronously, so coin can still be null when the view exits.
    /// </summary>
    public override void PreExit()
    {
        base.PreExit();
        _BGSkele.ResetSpine();
        if (coin != null)
        {
            coin.ResetPlay();
        }
    }

    /// <summary>
    /// Clears the static quick-buy selection and the global TradeModel. The next OnEnter then
    /// starts on the buy segment unless a caller sets TradeModel again.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        selectItemID = -1;
        GlobalMethod.TradeModel = -1;
        base.OnExit(context);
    }

    IEnumerator WaitOnExit()
    {
        yield return new WaitForFixedUpdate();
        selectItemID = -1;
        this.context = null;
        base.OnExit(context);
    }

    #region 设置物品相关
    /// <summary>
    /// 钻石达到某个级别解锁之后直接跳到某页去
    /// </summary>
    /// <param name="bigId">大页索引</param>
    /// <param name="smallId">小页索引</param>
    public void SetDiamondPage(int bigId, int smallId)
    {
        // The catalogue is locked first. Setting isOn then fires the diamond toggle handler, which
        // shows the diamond panel, but only if the toggle was off, since Unity raises no event
        // when the value does not change.
        m_DiamondTradeUIPart.LockAtCatalogueBtn(bigId, smallId);
        m_DianmondBtn.isOn = true;
    }

    /// <summary>
    /// Shows the side chosen by jiaoyisuoType. Only DimmondMarket and JinbiPlayerShop are handled,
    /// and any other type leaves the view unchanged. pageType is the page code passed on to
    /// SetNewPart.
    /// </summary>
    void SetLockGoodsPosition(bool bequip = false, int pageType = 0)
    {
        switch (jiaoyisuoType)
        {
            case JiaoyisuoType.DimmondMarket:

                // If the diamond toggle was off, turning it on fires its handler, which switches
                // panels before the explicit steps below repeat that work.
                SetDiamondBtnOrJinbiBtnActive(true, DIAMOND_TRADE);

                SetBuyBtnOrSellActive(true, (int)DimmondMarketOpenIndex);//0,1

                SetBigPart(DIAMOND_TRADE);

                m_DiamondTradeUIPart.selectedID = this.selectedID;

                SetNewPart(pageType);

                m_DiamondTradeUIPart.Refresh();

                break;
            case JiaoyisuoType.JinbiPlayerShop:

                // 2 here is simply a non-diamond value: it turns the gold toggle on and shows the
                // notice button.
                SetDiamondBtnOrJinbiBtnActive(true, 2);

                SetBuyBtnOrSellActive(true, (int)JinbiPlayerShopOpenIndex);
                SetBigPart(GOLD_TRADE);

                SetNewPart(pageType);
                m_PlayerGoldTradeUI.TGoldUI.selectedID = this.selectedID;
                // Under quick buy, the id is given only as selectedID, and the catalogue page's
                // GoodID is left as it was.
                if (!isQuickBuy && selectedID != -1)
                {
                    m_PlayerGoldTradeUI.TGoldUI.ShowCataPg.GoodID = this.selectedID;
                }
                m_PlayerGoldTradeUI.TGoldUI.Refresh(bequip);

                break;
        }
    }

    /// <summary>
    /// 刷新物品数据
    /// </summary>
    void Refresh()
    {
        // Because InitPartData is called with its default type 0, every refresh after the first
        // switches to the buy page.
        InitPartData();
        FirstAdd = false;
    }

    /// <summary>
    /// 刷新金条钻石数量
    /// </summary>
    public void RefreshMoney()
    {
    }

    #endregion

    #region 生成UI

    void InitPartData(int type = 0)
    {
        if (!FirstAdd)
        {
            SetNewPart(type);
        }
        else
        {
            SetPart(); 
        }
    }
    /// <summary>
    /// The coin bar's close action calls this, clearing the quick-buy selection before the view
    /// closes.
    /// </summary>
    public void BtnCloseCallBack()
    {
        selectItemID = -1;
        UISystem.CloseView(UIType.JiaoYiSuoView, false);

    }
    /// <summary>
    /// 创建交易所界面
    /// </summary>
    void SetPart()
    {
        // Loads only one side panel: m_path[0] of 0 gives gold, otherwise m_path[1] of 1 gives
        // diamond, and anything else gives gold. For example, {0,1,0,0} takes the first branch;
        // SetBigActive loads the diamond panel later.
        if (m_path[0] == 0)
        {
            this.BigPageType = GoldOrDiamond.GOLD;
            AddPlayerTradeUI();
        }
        else if (m_path[1] == 1)
        {
            this.BigPageType = GoldOrDiamond.DIAMOND;
            AddDiamondTradeUI();
        }
        else
        {
            this.BigPageType = GoldOrDiamond.GOLD;
            AddPlayerTradeUI();
        }
    }
    /// <summary>
    /// 现实隐藏钻石 金币界面
    /// </summary>
    /// <param name="type"> 0 金 1钻</param>
    void SetBigPart(int type)
    {
        // After this call both side references are non-null, because SetBigActive loads whichever
        // panel is missing.
        if (type == 0)
        {
            this.BigPageType = GoldOrDiamond.GOLD;
            SetBigActive(false, true);
        }
        else
        {
            this.BigPageType = GoldOrDiamond.DIAMOND;
            SetBigActive(true, false);
        }
    }
    /// <summary>
    /// 显示 钻石 金币界面
    /// </summary>
    /// <param name="diamond">钻石界面.</param>
    /// <param name="gold">金币界面.</param>
    void SetBigActive(bool diamond, bool gold)
    {
        if (null != m_DiamondTradeUIPart)
        {
            m_DiamondTradeUIPart.gameObject.SetActive(diamond);
        }
        else
        {
            AddDiamondTradeUI();
            m_DiamondTradeUIPart.gameObject.SetActive(diamond);
        }
        if (null != m_PlayerGoldTradeUI)
        {
            m_PlayerGoldTradeUI.gameObject.SetActive(gold);
        }
        else
        {
            AddPlayerTradeUI();
            m_PlayerGoldTradeUI.gameObject.SetActive(gold);
        }
    }

    /// <summary>
    /// 隐藏所有子界面
    /// </summary>
    void HideAllOtherView()
    {
        if (null != m_TradeNoticeGoodsUI)
        {
            m_TradeNoticeGoodsUI.gameObject.SetActive(false);
        }
        if (null != m_PlayerGoldTradeUI)
        {
            m_PlayerGoldTradeUI.gameObject.SetActive(false);
        }
        if (null != m_DiamondTradeUIPart)
        {
            m_DiamondTradeUIPart.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 重新显示界面
    /// </summary>
    /// <param name="type">0:BUY_PAGE/1:SELL_PAGE/5:NOTICE_PAGE</param>
    void SetNewPart(int type)
    {
        // Hides every child first. The notice page returns early and stores NoticePage as the gold
        // open index, so selecting gold again reopens the notice page. Otherwise BigPageType
        // decides which side to activate, and the resulting active state picks the branch below.
        HideAllOtherView();

        //显示交易公告
        if (type == NOTICE_PAGE)
        {
            if (null == m_TradeNoticeGoodsUI)
            {
                AddTradeNoticeGoodsUI();
            }
            m_TradeNoticeGoodsUI.gameObject.SetActive(true);
            m_TradeNoticeGoodsUI.Open();

            JinbiPlayerShopOpenIndex = JinbiPlayerShopOpenType.NoticePage;
            return;
        }

        if (BigPageType == GoldOrDiamond.GOLD)
        {
            if (null != m_PlayerGoldTradeUI)
            {
                m_PlayerGoldTradeUI.gameObject.SetActive(true);
            }
        }
        else if (BigPageType == GoldOrDiamond.DIAMOND)
        {
            if (null != m_DiamondTradeUIPart)
            {
                m_DiamondTradeUIPart.gameObject.SetActive(true);
            }
        }

        //显示钻石交易所/金币交易所中的 "购买/出售/收购" 界面
        if ((null != m_DiamondTradeUIPart && m_DiamondTradeUIPart.gameObject.activeSelf))
        {
            if (null == m_PlayerGoldTradeUI || !m_PlayerGoldTradeUI.gameObject.activeSelf)
            {
                if (null == m_DiamondTradeUIPart)
                {
                    AddDiamondTradeUI();
                }
                if (type == BUY_PAGE)
                {
                    m_DiamondTradeUIPart.pState = DiamondTradeUI.PageState.BUY_PAGE;
                    DimmondMarketOpenIndex = DimmondMarketOpenType.Buy;

                    if (m_DiamondTradeUIPart)
                    {
                        m_DiamondTradeUIPart.OnChangeTAB();
                    }
                }
                else if (type == SELL_PAGE)
                {
                    m_DiamondTradeUIPart.pState = DiamondTradeUI.PageState.SELL_PAGE;
                    DimmondMarketOpenIndex = DimmondMarketOpenType.Sell;
                }
                // SellPageRefresh runs for every non-notice code, including codes other than 0 and
                // 1, which keep the current pState.
                m_DiamondTradeUIPart.SellPageRefresh();
            }
        }
        else
        {
            if (null == m_PlayerGoldTradeUI)
            {
                AddPlayerTradeUI();
            }
            if (type == BUY_PAGE)
            {
                m_PlayerGoldTradeUI.pState = PlayerGoldTradeUI.BuyOrSell.BUY;
                JinbiPlayerShopOpenIndex = JinbiPlayerShopOpenType.Buy;

                if (m_PlayerGoldTradeUI)
                {
                    m_PlayerGoldTradeUI.OnChangeTAB();
                }
            }
            else if (type == SELL_PAGE)
            {
                m_PlayerGoldTradeUI.pState = PlayerGoldTradeUI.BuyOrSell.SELL;

                JinbiPlayerShopOpenIndex = JinbiPlayerShopOpenType.Sell;
            }
            m_PlayerGoldTradeUI.PageRefresh();

            // After PageRefresh, the buy page also reloads the gold listing with the equip flag
            // set to false.
            if (type == BUY_PAGE)
            {
                m_PlayerGoldTradeUI.TGoldUI.Refresh(false);
            }
        }
    }

    void AddDiamondTradeUI()
    {
        if (null == m_DiamondTradeUIPart)
        {
            // The panel is loaded once and given the shared m_path plus a back-reference to this
            // view; later calls only refresh its sell page.
            m_DiamondTradeUIPart = UIManager.Instance.LoadUiGameObject("View/DiamondTradeUI").GetComponent<DiamondTradeUI>();
            m_DiamondTradeUIPart.m_path = this.m_path;
            m_DiamondTradeUIPart.JiaoYiSuo = this;

            GameUtility.AddChild(m_Pnl.gameObject, m_DiamondTradeUIPart.gameObject);
        }
        else
        {
            m_DiamondTradeUIPart.SellPageRefresh();
        }
    }

    void AddPlayerTradeUI()
    {
        if (null == m_PlayerGoldTradeUI)
        {
            // The gold panel is created active and parented under m_Pnl, and SetSearchGoodsValue
            // is called only after JiaoYiSuo has been assigned.
            m_PlayerGoldTradeUI = UIManager.Instance.LoadUiGameObject("View/PlayerGoldTradeUI").GetComponent<PlayerGoldTradeUI>();
            m_PlayerGoldTradeUI.m_path = this.m_path;
            m_PlayerGoldTradeUI.JiaoYiSuo = this;
            m_PlayerGoldTradeUI.gameObject.SetActive(true);

            GameUtility.AddChild(m_Pnl.gameObject, m_PlayerGoldTradeUI.gameObject);

            if (null != m_PlayerGoldTradeUI)
            {
                m_PlayerGoldTradeUI.JiaoYiSuo = this;
            }

            m_PlayerGoldTradeUI.SetSearchGoodsValue();
        }
    }

    void AddTradeNoticeGoodsUI()
    {
        if (null == m_TradeNoticeGoodsUI)
        {
            // Unlike the side panels, the notice panel gets no path or back-reference; SetNewPart
            // calls Open on it each time the notice page is shown.
            m_TradeNoticeGoodsUI = UIManager.Instance.LoadUiGameObject("View/TradeNoticeUI").GetComponent<TradeNoticeGoodsUI>();
            GameUtility.AddChild(m_Pnl.gameObject, m_TradeNoticeGoodsUI.gameObject);
        }
    }


    //设置路径
    public void SetPath(string path)
    {
        // A null or empty path, or any path that does not split into exactly four '_' parts,
        // yields {0,0,0,0}. A four-part path with a non-integer part makes int.Parse throw. For
        // example, "0_0_1_0" gives {0,0,1,0}, which means the gold shop and the sell page. The
        // empty case returns before jiaoyisuoType and pageType are set, so they keep their earlier
        // values.
        if (string.IsNullOrEmpty(path))
        {
            m_path[0] = 0; m_path[1] = 0;
            m_path[2] = 0; m_path[3] = 0;
            return;
        }

        string[] strs = path.Split('_');
        if (strs.Length > 4 || strs.Length < 4)
        {
            m_path[0] = 0; m_path[1] = 0;
            m_path[2] = 0; m_path[3] = 0;
        }
        else
        {
            m_path[0] = int.Parse(strs[0]);
            m_path[1] = int.Parse(strs[1]);
            m_path[2] = int.Parse(strs[2]);
            m_path[3] = int.Parse(strs[3]);
        }

        // Malformed paths zeroed above also reach this point, and they map to the gold shop and
        // the buy page.
        jiaoyisuoType = JiaoyisuoType.JinbiPlayerShop;
        if (m_path[1] == 1)
        {
            jiaoyisuoType = JiaoyisuoType.DimmondMarket;
        }

        pageType = JiaoyisuoType.Buy;
        if (m_path[2] != 0)
        {
            pageType = JiaoyisuoType.Sell;
        }
    }

    /// <summary>
    /// 将物品ID传给子界面
    /// </summary>
    /// <param name="goodsid"></param>
    public void SearchGoodPattern(bool IsSetted, int goodsid = 0, int color = -1)
    {
        // When IsSetted is false, the search fields keep their old values but Refresh still runs.
        // Callers that omit color store -1.
        if (IsSetted)
        {
            SearchGoodsId = goodsid;
            SearchGoodsColor = color;
            SearchGoodsPropTab1 = 0;
            SearchGoodsPropTab2 = 0;
            SearchGoodsMark = 0;
        }
        this.Refresh();
    }

    /// <summary>
    /// 转换钻石界面和金币界面
    /// </summary>
    /// <param name="type">1钻石，2金币</param>
    public void SetDiamondBtnOrJinbiBtnActive(bool isSec, int type)
    {
        // Only 1 selects diamond and hides the notice button; any other value shows the notice
        // button and clears its highlight. Changing isOn may fire the toggle handlers registered
        // in StartEx.
        if (type == DIAMOND_TRADE)
        {
            m_BtnNoticeGoods.gameObject.SetActive(false);
        }
        else
        {
            m_BtnNoticeGoods.gameObject.SetActive(true);
            BtnBg[4].SetActive(false);
        }

        m_DianmondBtn.isOn = type == DIAMOND_TRADE;
        m_JinbiBtn.isOn = !(type == DIAMOND_TRADE);
    }

    /// <summary>
    /// 转换购买按钮和出售按钮
    /// </summary>
    /// <param name="type">0/购买 1/出售 5/交易公告</param>
    public void SetBuyBtnOrSellActive(bool isSec, int type)
    {
        // The notice highlight is cleared first and set again only for code 5, and any code other
        // than 0 and 5 is treated as sell. Passing isSec as false would swap the buy and sell
        // highlights, but every shown caller passes true.
        BtnBg[4].SetActive(false);
        if (type == 0)
        {
            BtnBg[2].SetActive(isSec);
            BtnBg[3].SetActive(!isSec);
        }
        else if (type == NOTICE_PAGE)
        {
            BtnBg[3].SetActive(false);
            BtnBg[2].SetActive(false);
            BtnBg[4].SetActive(true);
        }
        else
        {
            BtnBg[3].SetActive(isSec);
            BtnBg[2].SetActive(!isSec);
            // The sell request is sent only while the notice button is visible, which means the
            // gold side. The role level must also reach the value read from the GoldShopParam
            // resource, for which -1 is the fallback argument.
            if (m_BtnNoticeGoods.gameObject.activeSelf)
            {
                XElement openshop = GameGlobal.GetGameResXml("GoldShopParam");
                XElement xeTask = GameGlobal.GetXElement(openshop, "Param", "Name", "openshoptittle");
                int NeedLv = GameGlobal.GetXElementAttributeInt(xeTask, "Value",-1);
                if (NeedLv > GameGlobal.Data.roleData.Level)
                {
                    return;
                }
                GameNetworkManager.SpritePlayerSellGoodData(4, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// 转换数字中的颜色代码
    /// </summary>
    /// <returns>The item identifier.</returns>
    /// <param name="text">123</param>
    public static int GetNumByColorStr(string text)
    {
        // Takes the text of the last >...< span, so "<color=#fff>123</color>" yields 123. With no
        // such span the whole text is parsed, and int.Parse throws on non-numeric text.
        Regex regex = new Regex(@">([^>]+)<");
        string goodsId = string.Empty;
        foreach (Match match in regex.Matches(text))
        {
            goodsId = match.Groups[1].Value;
        }
        if (goodsId == string.Empty)
        {
            goodsId = text;
        }
        return int.Parse(goodsId);
    }
    #endregion
    /// <summary>
    /// 交易所快捷购买选中物品
    /// </summary>
    public static int selectItemID = -1;

    /// <summary>
    /// Guards the one-time selection copy in the gold toggle handler; nothing in this class sets it
    /// back to false.
    /// </summary>
    bool isFristJinBi = false;
    #endregion
}

/// <summary>
/// Answers which goods the current freight task orders still need. The returned dictionaries are
/// static instances that the next call clears and refills.
/// </summary>
public class TaskNeedGoods
{
    /// <summary>
    /// Freight item config keyed by goods id, replaced only when the freight id changes.
    /// </summary>
    static Dictionary<int, FreightRandomItemChildItem> dict;
    static Dictionary<int, int> dict2 = new Dictionary<int, int>();
    /// <summary>
    /// The starting value -1 forces a rebuild on first use. It is updated only after the config
    /// lookup succeeds, so a null lookup retries on the next call.
    /// </summary>
    static int curfrightID = -1;
    static Dictionary<int, Dictionary<int, int>> shopdict = new Dictionary<int, Dictionary<int, int>>();
    static Dictionary<int, int> diamondDict = new Dictionary<int, int>();

    /// <summary>
    /// Returns false when there is no task data, when the goods id is missing from the orders or
    /// from the freight config, or when a matching order has state 1. Otherwise it returns true.
    /// </summary>
    public static bool GetNeedByGoodsId(int goodsId)
    {
        FreightTaskSaveClientData ts = GameGlobal.Data.freightTaskClientData;
        if (ts == null)
        {
            return false;
        }
        // The goods lookup is rebuilt only when the freight id changes. Orders that change under
        // the same id are not added to dict2. A goods id that appears twice in currentPresent
        // is stored once.
        if (curfrightID != ts.frightID)
        {
            dict = DataTableManager.Get<ConfigFreightRandom>().GetItemDictByFreightID(ts.frightID);
            if (dict == null)
            {
                return false;
            }
            curfrightID = ts.frightID;
            dict2.Clear();
            for (int i = 0; i < ts.currentPresent.Count; i++)
            {
                dict2[ts.currentPresent[i].goodsID] = 1;
            }
        }

        if (dict2.ContainsKey(goodsId) && dict.ContainsKey(goodsId))
        {
            for (int i = 0; i < ts.currentPresent.Count; i++)
            {
                CurrentOrderClientData cur = ts.currentPresent[i];
                if (cur.goodsID == goodsId &&
                    cur.state == 1)
                {
                    return false;
                }
            }
            int cnt = GameGlobal.GetTotalGoodsCountByID(goodsId);
            return (cnt >= dict[goodsId].FillCount) || true;
        }
        return false;

    }

    /// <summary>
    /// Maps PropTab1 to a set of PropTab2 keys, each with value 1, for orders not in state 1 whose
    /// need exceeds the owned count. For example, an order needing 5 with 3 owned is included, but
    /// one with 5 owned is skipped. Goods without a goods-type node are ignored.
    /// </summary>
    public static Dictionary<int, Dictionary<int, int>> GetShopdict()
    {
        shopdict.Clear();
        FreightTaskSaveClientData ts = GameGlobal.Data.freightTaskClientData;
        if (ts == null)
        {
            return shopdict;
        }
        List<CurrentOrderClientData> data = ts.currentPresent;
        for (int i = 0; i < data.Count; i++)
        {
            CurrentOrderClientData cur = data[i];
            if (cur.state == 1 ||
                cur.needNumber <= GameGlobal.GetTotalGoodsCountByID(cur.goodsID))
            {
                continue;
            }
            if (DataTableManager.Get<ConfigGoodsType>().GetNodeByGoodsID(cur.goodsID) != null)
            {
                GoodsTypeNode GTN = DataTableManager.Get<ConfigGoodsType>().GetNodeByGoodsID(cur.goodsID);
                if (GTN != null && !shopdict.ContainsKey(GTN.PropTab1))
                {
                    shopdict.Add(GTN.PropTab1, new Dictionary<int, int>());
                }
                if (GTN != null && !shopdict[GTN.PropTab1].ContainsKey(GTN.PropTab2))
                {
                    shopdict[GTN.PropTab1].Add(GTN.PropTab2, 1);
                }
            }
        }
        return shopdict;
    }

    /// <summary>
    /// Collects the PropTab1 of every order's goods that appears in the diamond market table,
    /// regardless of order state or owned count, each with value 1.
    /// </summary>
    public static Dictionary<int, int> GetDiamondDict()
    {
        diamondDict.Clear();
        FreightTaskSaveClientData ts = GameGlobal.Data.freightTaskClientData;
        if (ts == null)
        {
            return diamondDict;
        }
        List<CurrentOrderClientData> data = ts.currentPresent;
        for (int i = 0; i < data.Count; i++)
        {
            if (DataTableManager.Get<ConfigTradeGoodsData>().diamondMarketDict.ContainsKey(data[i].goodsID))
            {
                ConfigTradeGoodsData.TradeGoodsData trade = DataTableManager.Get<ConfigTradeGoodsData>().diamondMarketDict[data[i].goodsID];
                if (!diamondDict.ContainsKey(trade.PropTab1))
                {
                    diamondDict.Add(trade.PropTab1, 1);
                }
            }
        }

        return diamondDict;
    }
}
