/*
 * Drives a shop panel that, depending on pState, either lets the player choose a quantity and unit
 * price for one GoodsData and send a sale request, or shows an existing listing's count and price
 * read-only and sends a withdrawal request. Awake caches the child widgets and wires the buttons,
 * input fields and number keyboards. OnEnable calls Request, which asks the parent shop for other
 * players' listings of the same item and fills in the item details through Refresh. When those
 * listings arrive, the parent invokes RefreshSellingData. That method derives the price step, the
 * allowed price band and the fee from the recommended price, clamps CurPrice, and shows up to five
 * competing listings. Every later edit of count or price lands in inputNum or CurPrice, then
 * redraws the total and the fee through SetTotalPrice and SetFee.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using UnityEngine;
using UnityEngine.UI;

public class ShangJiaPanel : MonoBehaviour
{
    private string INPUT_VALUE = GameGlobal.GetLang("请输入数量");
    private string INPUT_PRICE = GameGlobal.GetLang("请输入单价");


    private GameObject ShangjiaInfoPage;
    private GameObject OtherSellInfoPage;
    private GameObject ShopSonPageObj;
    private GameObject noItemSell;
    [HideInInspector] public ShopSonPage ShopSonPageUI;
    public PlayerShopUI PlayerShop;
    private InputField NumInPut;
    private Text NumInPutLabel;
    private GameObject Content_Right;
    private InputField PriceInPut;
    private Text PriceInPutLabel;
    private Button ShangXiaJiaButton;
    private Button CloseButton;
    private Button ReShangJiaButton;
    private Text ShouXuFei;
    private Text TotalPrice;
    private Text Des2;
    private Image Goods;
    private Image goodsbg;
    [HideInInspector] public GoodsData GoodsDatas;
    [HideInInspector] public PState pState;

    private Text Content;
    private Text Name;
    private Text PriceUPDownLabel;
    private Text CellNum;
    private Text SellState;
    private Text DecState;
    private Text GoodsLv;
    private GameObject NumPlus;
    private GameObject NumSub;
    private GameObject PricePlus;
    private GameObject PriceSub;
    private Image Quality;
    private Image iconbg;
    private Image goodConcer;
    private bool ShowMinPriceNum;

    /// <summary>
    /// Percentage that one price step moves away from the recommended price. It is taken from the
    /// trade table in Refresh and used both to size ChangePrice and to turn a step count back into
    /// a percentage.
    /// </summary>
    [HideInInspector] private float ChangeRatio;
    [HideInInspector] private float FeeRatio;
    [HideInInspector] private int inputNum = 1;
    /// <summary>
    /// UPMAXRatio and DownMAXRatio are percentages of the recommended price. ComputMaxPrice turns
    /// them into the absolute band MaxUPPrice and MaxDownPrice.
    /// </summary>
    [HideInInspector] private int UPMAXRatio;
    [HideInInspector] private int DownMAXRatio;

    /// <summary>
    /// Unit price currently offered. Every price path clamps it and then writes it to the labels,
    /// the total and the fee.
    /// </summary>
    [HideInInspector] private long CurPrice = 1;
    [HideInInspector] private long TotalPricee = 1;
    /// <summary>
    /// Absolute price bounds from the trade table. They apply whether or not the recommended-price
    /// band is checked.
    /// </summary>
    [HideInInspector] private int MaxPriceNum = 1;
    [HideInInspector] private int MinPriceNum = 1;
    [HideInInspector] private int MaxUPPrice;
    [HideInInspector] private int MaxDownPrice;

    /// <summary>
    /// Size of one plus or minus price step in money. It is derived from the recommended price
    /// times ChangeRatio percent.
    /// </summary>
    [HideInInspector] private int ChangePrice;

    private GameObject shangjiaItemObj;
    private Text TitleNotice;
    private GameObject KeyBordPoint01;
    private GameObject KeyBordPoint02;

    /// <summary>
    /// Set by RefreshSellingData. OnEnable hides the panel again when this is false, so the panel
    /// only stays visible after the fee check has passed.
    /// </summary>
    [HideInInspector] public bool IsActive;
    [HideInInspector] private bool IsInputActive = true;
    [HideInInspector] public int SurplusCellNum;
    [HideInInspector] public int GoodsNum;
    /// <summary>
    /// Marks that the pending withdrawal request comes from the re-list button, so that
    /// SaleGoodDataReceive re-opens the item instead of just closing. OnEnable clears it.
    /// </summary>
    [HideInInspector] private bool IsReShangJia;
    [HideInInspector] private bool CheckUPPrice;
    [HideInInspector] public bool _isInBook_;
    /// <summary>
    /// Lazily loads the row template under the parent and keeps it inactive. AddOrtherSellingGoods
    /// clones it and activates each clone.
    /// </summary>
    private GameObject ShangjiaItemObj
    {
        get
        {
         
            if (shangjiaItemObj == null)
            {
                shangjiaItemObj = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/ShangJiaItem", transform.parent, false);
                shangjiaItemObj.gameObject.SetActive(false);
            }
            return shangjiaItemObj;
        }
    }

    /// <summary>
    /// Resolves every widget by a fixed child path, so renaming a child in the prefab breaks the
    /// matching lookup. It then registers the click, end-edit and keyboard handlers and reads the
    /// fee ratio.
    /// </summary>
    void Awake()
    {
        ShangjiaInfoPage = transform.Find("GoodsInfoPage").gameObject;
        OtherSellInfoPage = transform.Find("PlayerSellInfoPage").gameObject;
        ShopSonPageObj = transform.parent.gameObject;
        Content_Right = transform.Find("PlayerSellInfoPage/ItemPanel/Scroll View/Viewport/Content").gameObject;

        NumPlus = transform.Find("GoodsInfoPage/Num/PlusBtn").gameObject;
        NumSub = transform.Find("GoodsInfoPage/Num/SubTractBtn").gameObject;
        PricePlus = transform.Find("GoodsInfoPage/Unitprice/PlusBtn").gameObject;
        PriceSub = transform.Find("GoodsInfoPage/Unitprice/SubTractBtn").gameObject;

        TitleNotice = transform.Find("GoodsInfoPage/title").GetComponent<Text>();

        GoodsLv = transform.Find("GoodsInfoPage/lv").GetComponent<Text>();
        Quality = transform.Find("GoodsInfoPage/quality").GetComponent<Image>();
        iconbg = transform.Find("GoodsInfoPage/iconbg").GetComponent<Image>();

        noItemSell = transform.Find("PlayerSellInfoPage/noItemSell").gameObject;
        // Uses the inspector references if they are assigned; otherwise finds them on the parent
        // and the grandparent objects.
        if (null == ShopSonPageUI)
        {
            ShopSonPageUI = ShopSonPageObj.GetComponent<ShopSonPage>();
        }
        if (null == PlayerShop)
        {
            PlayerShop = ShopSonPageObj.transform.parent.GetComponent<PlayerShopUI>();
        }
        NumInPut = transform.Find("GoodsInfoPage/Num/InputField").GetComponent<InputField>();
        PriceInPut = transform.Find("GoodsInfoPage/Unitprice/InputField").GetComponent<InputField>();

        NumInPutLabel = transform.Find("GoodsInfoPage/Num/InputField/Text").GetComponent<Text>();
        PriceInPutLabel = transform.Find("GoodsInfoPage/Unitprice/InputField/Text").GetComponent<Text>();

        ShangXiaJiaButton = transform.Find("GoodsInfoPage/OKBtn").GetComponent<Button>();
        CloseButton = transform.Find("GoodsInfoPage/CloseBtn").GetComponent<Button>();
        ReShangJiaButton = transform.Find("GoodsInfoPage/ReShangJia").GetComponent<Button>();
        ShouXuFei = transform.Find("GoodsInfoPage/Fee/Text").GetComponent<Text>();
        TotalPrice = transform.Find("GoodsInfoPage/Totalprice/Text").GetComponent<Text>();
        Des2 = transform.Find("GoodsInfoPage/dec2").GetComponent<Text>();
        Goods = transform.Find("GoodsInfoPage/goodsIcon").GetComponent<Image>();
        goodsbg = transform.Find("GoodsInfoPage/goodsbg").GetComponent<Image>();
        goodConcer = Goods.transform.Find("Binding").GetComponent<Image>();

        Content = transform.Find("GoodsInfoPage/ScrollView/Viewport/Content/dec").GetComponent<Text>();
        Name = transform.Find("GoodsInfoPage/Name").GetComponent<Text>();
        PriceUPDownLabel = transform.Find("GoodsInfoPage/dec3").GetComponent<Text>();
        CellNum = transform.Find("GoodsInfoPage/dec4").GetComponent<Text>();
        SellState = transform.Find("GoodsInfoPage/dec5").GetComponent<Text>();
        DecState = transform.Find("GoodsInfoPage/dec6").GetComponent<Text>();
        KeyBordPoint01 = transform.Find("KeyBordPoint01").gameObject;
        KeyBordPoint02 = transform.Find("KeyBordPoint02").gameObject;
        

        // This is a single delegate assignment, so it replaces any callback that another panel
        // registered earlier.
        ShopSonPageUI.ShopParentUI.Del_Refresh_OtherPlayerSelling = RefreshSellingData;

        ShangXiaJiaButton.onClick.AddListener(() =>
        {
            OnClickShangjiaBtn();
        });
        ReShangJiaButton.onClick.AddListener(() =>
        {
            OnClickReShangjiaBtn();
        });
        CloseButton.onClick.AddListener(() =>
        {
            OnClickCloseBtn();
        });
        NumPlus.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickNumBtn(1);
        });
        NumSub.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickNumBtn(0);
        });
        PricePlus.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickPriceBtn(1);
        });
        PriceSub.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickPriceBtn(0);
        });
        // Both end-edit handlers read the field's current text rather than the event argument.
        // This routes typed values through the same clamping as the keyboard path.
        NumInPut.onEndEdit.AddListener((string a) =>
        {
            OnClickInputNum(NumInPut.text);
        });
        PriceInPut.onEndEdit.AddListener((string a) =>
        {
            OnClickPriceInPut(PriceInPut.text);
        });
        EventTriggerListener.Get(NumInPut.gameObject).onClick = OnClickNumInPutBtn;
        EventTriggerListener.Get(PriceInPut.gameObject).onClick = OnClickPriceInPutBtn;

        // If the GoldShopParam table is missing, Awake stops here. FeeRatio then stays 0, and the
        // icon tip, text localization and font adjustment below are never set up.
        XElement shoufei = GameGlobal.GetGameResXml("GoldShopParam");
        if (shoufei == null)
        {
            return;
        }

        XElement tempNode = GameGlobal.GetXElement(shoufei, "Param", "Name", "GoldMarketShelf");

        // This ratio is a plain multiplier in ComputFee. For example, with a ratio of 0.05, a unit
        // price of 1000 gives a fee of 50.
        FeeRatio = float.Parse(GameGlobal.GetXElementAttributeStr(tempNode, "Value"));
        EventTriggerListener.Get(Goods.gameObject).onClick = (o) =>
        {
            UISystem.Push(new TipsContext(new TipsData(GoodsDatas, TipsSender.TradeBank)));
        };
        LanguagesManager.Instance.SetTextsInChildren(transform);
        if (GameGlobal.currentLanguage == "Korean")
        {
            noItemSell.transform.GetComponent<Text>().fontSize = 12;
        }
    }

    /// <summary>
    /// Handles the server's reply to SaleGoodDataRequest. It always hides the network wait
    /// indicator, but it ignores the reply while the panel is inactive.
    /// </summary>
    public void SaleGoodDataReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        if (gameObject.activeSelf)
        {
            ShopSaleGoodsData data = e.protoObj as ShopSaleGoodsData;
            string htg = string.Empty;

            switch (data.sign)
            {
                // A sale reply needs no work here, because OnClickShangjiaBtn has already closed
                // the panel.
                case (int)PState.SHANGJIA:
                    break;
                case (int)PState.XIAJIA:
                    // A withdrawal that came from the re-list button hands the same item and count
                    // back to the player shop so it can be listed again. If GoodsDatas is null,
                    // the page simply closes instead.
                    if (IsReShangJia)
                    {
                        if (GoodsDatas != null)
                        {
                            PlayerShop.setReShangjiaDate(GoodsDatas.Id, inputNum, GoodsDatas.GoodsID);
                        }
                        else
                        {
                            OnClickCloseBtn();
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Refreshing runs on every activation. This means pState, GoodsDatas and IsActive must be set
    /// before the object is enabled.
    /// </summary>
    void OnEnable()
    {
        IsReShangJia = false;
        StartCoroutine(RefreshGoodsData());
        Request();
        if (!IsActive)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the step counter so that a reopened panel does not start from the previous step
    /// count.
    /// </summary>
    void OnDisable()
    {
        priceUp = 0;
        StopCoroutine(RefreshGoodsData());
    }

    void Start()
    {

    }

    public void OnDestroy()
    {
    }

    /// <summary>
    /// Sets the button and title texts for the current mode and requests other players' listings
    /// for this item id and quality. The valuable flag is passed as 1 or 0. Only the withdraw mode
    /// shows the re-list button.
    /// </summary>
    private void Request()
    {
        if (pState == PState.SHANGJIA)
        {
            ShangXiaJiaButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("上架");
            TitleNotice.text = GameGlobal.GetLang("上架");
            int Issale = !GlobalMethod.IsValuable(GoodsDatas) ? 0 : 1;
            ShopSonPageUI.ShopParentUI.OtherPlayerSellingDataRequest(GoodsDatas.GoodsID, GoodsDatas.Quality, 0, Issale);
            ReShangJiaButton.gameObject.SetActive(false);
        }
        else if (pState == PState.XIAJIA)
        {
            ShangXiaJiaButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("免费下架");
            TitleNotice.text = GameGlobal.GetLang("下架");
            int Issale = !GlobalMethod.IsValuable(GoodsDatas) ? 0 : 1;
            ShopSonPageUI.ShopParentUI.OtherPlayerSellingDataRequest(GoodsDatas.GoodsID, GoodsDatas.Quality, 0, Issale);

            ReShangJiaButton.gameObject.SetActive(true);

        }
        Refresh();
    }

    /// <summary>
    /// Fills the name, description, icon, quality frame and level from the goods table. The
    /// remaining setup depends on the mode.
    /// </summary>
    private void Refresh()
    {
        if (GoodsDatas == null)
        {
            return;
        }
        var goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(GoodsDatas.GoodsID);
        // The name is wrapped in a rich-text color tag chosen by quality index. The Quality value
        // must therefore be a valid index into SellItem.colorQualitys.
        string colorname = "<color=#" + SellItem.colorQualitys[GoodsDatas.Quality] + ">" + GameGlobal.GetLang(goodsNode.Title) + "</color>";
        Name.text = GameGlobal.GetLang(colorname);
        Content.text = GameGlobal.GetLang(goodsNode.Description).Replace(@"\r\n", "\r\n");
        GlobalMethod.AsynLoadSprite(Goods, "goods", goodsNode.IconCode);
        GlobalMethod.GetQualityLine(GoodsDatas.Quality, goodsbg);
        PackItem.SetPackItemSprite(GoodsDatas, goodConcer);
        GoodsLv.text = string.Format("LV.{0}", goodsNode.needLevel);

        if (pState == PState.SHANGJIA)
        {
            int goodsZhuoYueAttributeCount = GameGlobal.GetZhuoyueAttributeCount(GoodsDatas.ExcellenceInfo);
            ConfigTradeGoodsData.TradeGoodsData td = null;
            // When there is no trade entry for this goods id, the method returns early. The price
            // limits then keep their previous values, and the label setup below is skipped.
            List<ConfigTradeGoodsData.TradeGoodsData> ts = DataTableManager.Get<ConfigTradeGoodsData>().FindGoodsDatasByGoodsId(GoodsDatas.GoodsID);
            if (ts == null)
            {
                return;
            }
            td = ts[0];
            // With several trade entries, the code picks the one whose PropTab2 is 1 for
            // non-valuable goods or 2 for valuable goods. If none matches, it falls back to the
            // first entry.
            if (ts.Count > 1)
            {
                var combinetype = !GlobalMethod.IsValuable(GoodsDatas) ? 1 : 2;
                for (int i = 0; i < ts.Count; i++)
                {
                    if (ts[i].PropTab2 == combinetype)
                    {
                        td = ts[i];
                        break;
                    }
                }
            }
            else
            {
                td = ts[0];
            }
            ChangeRatio = td.Float;
            UPMAXRatio = td.MaxRaise;
            DownMAXRatio = td.MinRaise;
            // The step buttons are shown first, so that input mode 1 below can hide the price
            // buttons again.
            SetPlusActive(true);
            // ManualInput selects how the price can be edited. With 0, only the step buttons work
            // and the keyboard is blocked through IsInputActive. With 1, only the keyboard works,
            // the band check is off and the minimum price is shown. With 2, both work and the band
            // is checked.
            switch (td.ManualInput)
            {
                case 0:
                    CheckUPPrice = true;
                    IsInputActive = false;
                    PricePlus.GetComponent<Button>().interactable = true;
                    PriceSub.GetComponent<Button>().interactable = true;
                    ShowMinPriceNum = false;
                    break;
                case 1:
                    CheckUPPrice = false;
                    IsInputActive = true;
                    PricePlus.GetComponent<Button>().interactable = false;
                    PriceSub.GetComponent<Button>().interactable = false;
                    PricePlus.SetActive(false);
                    PriceSub.SetActive(false);
                    ShowMinPriceNum = true;
                    break;
                case 2:
                    CheckUPPrice = true;
                    IsInputActive = true;
                    PricePlus.GetComponent<Button>().interactable = true;
                    PriceSub.GetComponent<Button>().interactable = true;
                    ShowMinPriceNum = false;
                    break;
            }
            MaxPriceNum = td.MaxPrice;
            MinPriceNum = td.MinPrice;

            // In the modes that use the band, the label shows the direction of CurPrice relative
            // to the recommended price: green for at or above, light blue for below. In
            // keyboard-only mode, it shows MinPriceNum instead.
            if (!ShowMinPriceNum)
            {
                float Ratio = priceUp * ChangeRatio;
                float pct = (float)(CurPrice - ShopSonPageUI.ShopParentUI.RecommendedPrice) / ShopSonPageUI.ShopParentUI.RecommendedPrice;
                string identify = pct >= 0 ? "+" : "-";
                string colorStr = !identify.Equals("-") ? "1df26d" : "bbdbf3";
                ChangePriceUPDownLabel(identify, pct, colorStr);
            }
            else
            {
                string minLimitPriceColor = string.Format(GameGlobal.GetLang("最低价格：{0}"), MinPriceNum);
                minLimitPriceColor = GlobalMethod.ChangeStrColor(minLimitPriceColor, "bbdbf3");
                PriceUPDownLabel.text = minLimitPriceColor;
            }
            PriceUPDownLabel.gameObject.SetActive(true);
            SellState.gameObject.SetActive(false);
            DecState.gameObject.SetActive(false);
        }
        else if (pState == PState.XIAJIA)
        {
            // In withdraw mode, the listing's saved price and count are shown read-only. The step
            // buttons are hidden, and the fee is displayed as 0.
            SetInputColiderActive(PriceInPut, false);
            SetInputColiderActive(NumInPut, false);

            CurPrice = GoodsDatas.SaleMoney1;
            inputNum = GoodsDatas.GCount;
            ShouXuFei.text = GlobalMethod.ChangeNumColor(0);
            SetNum();
            SetSingalPrice();
            SetTotalPrice();
            SetPlusActive(false);
            PriceUPDownLabel.gameObject.SetActive(false);
            // Exactly one of the two state labels is shown, chosen by whether the matching
            // ShangJiaList entry is marked IsOverDue.
            SellState.gameObject.SetActive(!IsShowTimeStateById(GoodsDatas.Id));
            DecState.gameObject.SetActive(IsShowTimeStateById(GoodsDatas.Id));
        }
    }

    /// <summary>
    /// Scans the whole list without stopping early, so if an id appears more than once, the last
    /// match decides. It returns false when the list is null or has no match.
    /// </summary>
    bool IsShowTimeStateById(long Id)
    {
        bool temp = false;
        if (this.ShopSonPageUI != null && ShopSonPageUI.ShangJiaList != null)
        {

            for (int i = 0; i < ShopSonPageUI.ShangJiaList.Count; i++)
            {
                if (ShopSonPageUI.ShangJiaList[i].id == Id)
                {
                    temp = ShopSonPageUI.ShangJiaList[i].IsOverDue;
                }
            }
        }
        return temp;
    }
    /// <summary>
    /// Called back once other players' listings are loaded. In sale mode it prepares every price
    /// limit before showing the panel; in both modes it rebuilds the listing column. The flag
    /// argument is not read.
    /// </summary>
    public void RefreshSellingData(bool temp)
    {
        if (pState == PState.SHANGJIA)
        {

            // The band and the step size must be computed from the server's recommended price
            // before the next lines overwrite RecommendedPrice with the clamped CurPrice. Example:
            // with a recommended price of 1000, a 50% rise gives MaxUPPrice 1500, a ratio of 80
            // gives MaxDownPrice 800, and a 5% ratio gives a step of 50.
            ComputMaxPrice(ShopSonPageUI.ShopParentUI.RecommendedPrice, UPMAXRatio, DownMAXRatio, ref MaxUPPrice, ref MaxDownPrice);
            ChangePrice = ComputSingalPriceChangeNum(ShopSonPageUI.ShopParentUI.RecommendedPrice, ChangeRatio);
            ComputFee(ShopSonPageUI.ShopParentUI.RecommendedPrice, FeeRatio);
            CurPrice = ShopSonPageUI.ShopParentUI.RecommendedPrice;
            // The maximum is applied first and the minimum second, so if MinPriceNum exceeds
            // MaxPriceNum, the minimum wins.
            CurPrice = CurPrice <= MaxPriceNum ? CurPrice : MaxPriceNum;
            CurPrice = CurPrice >= MinPriceNum ? CurPrice : MinPriceNum;
            // From here on, the clamped price is the baseline that SetSingalPrice measures steps
            // against.
            ShopSonPageUI.ShopParentUI.RecommendedPrice = CurPrice;
            inputNum = 1;
            // SetPrice must run before the fee text is parsed, because SetFee is what writes
            // ShouXuFei.
            SetPrice();
            long x = GlobalMethod.StrToLong(ShouXuFei.text);
            int operateGold = (int)(ShopSonPageUI.ShopParentUI.ShopServerData.OperateGold);
            // The quantity cap is the GoodsNum set by the caller. The plus button is disabled when
            // only one unit can be sold.
            maxInputNum = GoodsNum;
            SetPrice();
            NumPlus.GetComponent<Button>().interactable = maxInputNum == 1 ? false : true;
            NumSub.GetComponent<Button>().interactable = inputNum == 1 ? false : true;
            XElement xel = GameGlobal.GetGameResXml("GoodsType");
            XElement goodsTypeNode = GameGlobal.GetXElement(xel, "type", "GoodsID", GoodsDatas.GoodsID.ToString());
            int ShangJiaFaXiaJiafei = GameGlobal.GetXElementAttributeInt(goodsTypeNode, "ShelvesMaxFee", -1);

            // If the displayed fee for one unit exceeds the shop's operating funds, the panel
            // stays hidden. A hint is shown, and the parent switches back to its stall page.
            if (x > ShopSonPageUI.ShopParentUI.ShopServerData.OperateGold)
            {
                IsActive = false;
                HintMsgView.Hint(GameGlobal.GetLang("您的店铺运营资金不够扣除上架手续费"));
                ShopSonPageUI.pSate = ShopSonPage.PageState.BaiTan;
                ShopSonPageUI.SetPageActive2(ShopSonPage.PageState.BaiTan, ShangJiaFaXiaJiafei);
            }
            else
            {
                IsActive = true;
                gameObject.SetActive(true);
            }

        

            AddOrtherSellingGoods();
        }
        else if (pState == PState.XIAJIA)
        {
            AddOrtherSellingGoods();
        }
        // Baseline for the percentage shown after keyboard price entry in OnClickPriceInPut.
        orginPrice = CurPrice;
    }

    int temp_price;
    string temp = String.Empty;
    bool isMaxUp = false;
    bool isMaxdown = false;
    int up = 0;
    int down = 0;
    public IEnumerator RefreshGoodsData()
    {
        yield return new WaitForSeconds(.07f);
        GoodsData gd1 = GlobalMethod.GetDummyGoodsDataMu(GoodsDatas.GoodsID, 0, 0, GoodsDatas.ExcellenceInfo, 0, 0, 0, 0, null);
    }

    /// <summary>
    /// Clears the listing column and then adds one row per competing listing, capped at five.
    /// </summary>
    private void AddOrtherSellingGoods()
    {
        // GetComponentsInChildren also returns Content_Right itself. The name check keeps that
        // container while destroying every descendant, walking backwards over the array.
        Transform[] child_transform = Content_Right.GetComponentsInChildren<Transform>();
        if (child_transform != null)
        {
            for (int i = child_transform.Length - 1; i >= 0; i--)
            {
                if (!child_transform[i].gameObject.name.Equals("Content"))
                {
                    GameObject.Destroy(child_transform[i].gameObject);
                }
            }
        }

        string state = string.Empty;
        int maxCount = 5;
        int count = 0;
        if (ShopSonPageUI.ShopParentUI.OtherPlayerSellingDataList.Count > maxCount)
        {
            count = maxCount;
        }
        else
        {
            count = ShopSonPageUI.ShopParentUI.OtherPlayerSellingDataList.Count;
        }
        for (int i = 0; i < count; i++)
        {
            ShangJiaItem sellitem = GameObject.Instantiate(ShangjiaItemObj).GetComponent<ShangJiaItem>();
            sellitem.gameObject.SetActive(true);
            sellitem.SetIndex(i);

            sellitem.ShangJiaState = ShangJiaItem.SJState.Admin;
            sellitem.SetItemState(ShangJiaItem.SJState.Admin);

            // The declaration sits inside the loop body, so each row's click closure captures its
            // own listing's GoodsData.
            GoodsData gooddata = ShopSonPageUI.ShopParentUI.OtherPlayerSellingDataList[i].GoodsData;
            GoodNode n = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gooddata.GoodsID);
            sellitem.SetItemIsOverDue(0);
            sellitem.SetContent(gooddata.SaleMoney1, n.Title, gooddata, state, n.IconCode);
            sellitem.transform.SetParent(Content_Right.transform);
            sellitem.transform.localPosition = Vector3.zero;
            sellitem.transform.localScale = Vector3.one;
            sellitem.QualityLine.gameObject.AddComponent<EventTriggerListener>();
            EventTriggerListener.Get(sellitem.QualityLine.gameObject).onClick = (o) =>
            {
                UISystem.Push(new TipsContext(new TipsData(gooddata, TipsSender.CommonNoBtn)));
            };
        }
        // The empty-state text is shown only when no listings were added.
        noItemSell.SetActive(count == 0);

        Content_Right.transform.localPosition = Vector2.zero;
    }

    /// <summary>
    /// Re-finds the two pages if Awake has not run yet. It then shows the listing page and shifts
    /// the info page 60 units left.
    /// </summary>
    public void SetPosition(bool active)
    {
        Vector3 Pos = new Vector3(0f, 0f, 0f);
        if (null == OtherSellInfoPage)
        {
            OtherSellInfoPage = transform.Find("PlayerSellInfoPage").gameObject;
        }
        if (null == ShangjiaInfoPage)
        {
            ShangjiaInfoPage = transform.Find("GoodsInfoPage").gameObject;
        }
        Pos = new Vector3(-60f, 0f, 0f);
        OtherSellInfoPage.SetActive(true);
        ShangjiaInfoPage.transform.GetComponent<RectTransform>().localPosition = Pos;

    }

    /// <summary>
    /// Redraws count, unit price, total and fee in that order, from inputNum and CurPrice.
    /// </summary>
    public void SetPrice()
    {
        SetNum();
        SetSingalPrice();
        SetTotalPrice();
        SetFee();
    }

    /// <summary>
    /// Converts the price distance from the baseline into whole steps, rounded half away from zero.
    /// Example: baseline 1000, step 50, price 1100 gives 2 steps, and with a 5% ratio the label
    /// reads +10%. Nothing is computed when ChangePrice is 0.
    /// </summary>
    public void SetSingalPrice()
    {
        PriceInPutLabel.text = GlobalMethod.ChangeNumColor(CurPrice);
        // The editable field is only written while enabled; withdraw mode disables it and relies
        // on the label.
        if (PriceInPut.enabled)
        {
            PriceInPut.text = CurPrice.ToString();
        }
        if (ChangePrice != 0)
        {
            float step = (CurPrice - ShopSonPageUI.ShopParentUI.RecommendedPrice) * 1.0f / ChangePrice;
            value = step > 0 ? (int)(step + 0.5f) : (int)(step - 0.5f);

            float ratio = value * ChangeRatio;
            temp = ratio >= 0 ? "+" : "-";
            string tips = ratio > 0 ? "1df26d" : "ed4343";
            priceUp = Mathf.Abs(value);
            ratio = Mathf.Abs(ratio);
            ChangePriceUPDownLabel(temp, ratio, tips);
        }
    }

    /// <summary>
    /// The fee per unit is the smaller of ComputFee at the current price and the ShelvesMaxFee
    /// attribute for this goods id. It is then multiplied by the count. Example: price 1000 and
    /// ratio 0.05 give 50; a cap of 30 makes it 30, and three units show 90.
    /// </summary>
    public void SetFee()
    {
        XElement xel = GameGlobal.GetGameResXml("GoodsType");
        XElement goodsTypeNode = GameGlobal.GetXElement(xel, "type", "GoodsID", GoodsDatas.GoodsID.ToString());
        int ShangJiaFaXiaJiafei = GameGlobal.GetXElementAttributeInt(goodsTypeNode, "ShelvesMaxFee", -1);
        ShangJiaFaXiaJiafei = ComputFee(CurPrice, FeeRatio) <= ShangJiaFaXiaJiafei ? ComputFee(CurPrice, FeeRatio) : ShangJiaFaXiaJiafei;
        ShouXuFei.text = GlobalMethod.ChangeNumColor(ShangJiaFaXiaJiafei * inputNum);
    }

    public void SetTotalPrice()
    {
        // The product is kept in a long so that large counts times large prices do not overflow an
        // int.
        TotalPricee = CurPrice * inputNum;
        TotalPrice.text = GlobalMethod.ChangeNumColor(TotalPricee);
    }

    public void SetNum()
    {
        NumInPut.text = inputNum.ToString();
        NumInPutLabel.text = inputNum.ToString();
    }

    /// <summary>
    /// Disabling the InputField blocks typing, and the placeholder is hidden with it so that an
    /// empty field shows no prompt.
    /// </summary>
    public void SetInputColiderActive(InputField inPut, bool active)
    {
        inPut.enabled = active;
        inPut.transform.Find("Placeholder").gameObject.SetActive(active);
    }

    public void SetPlusActive(bool active)
    {
        NumPlus.SetActive(active);
        NumSub.SetActive(active);
        PricePlus.SetActive(active);
        PriceSub.SetActive(active);
    }

    /// <summary>
    /// In sale mode, this stores a summary message on the parent that uses the fee computed on the
    /// whole total, then sends the sale with the current count, price and book flag. In withdraw
    /// mode, it sends the withdrawal. Both modes then return to the goods list.
    /// </summary>
    public void OnClickShangjiaBtn()
    {
        if (pState == PState.SHANGJIA)
        {
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(GoodsDatas.GoodsID);
            ShopSonPageUI.ShopParentUI.ShangjiaMsg = string.Format(GameGlobal.GetLang("您上架了{0}个{1}，扣除了{2}运营资金作为手续费。"), inputNum, GameGlobal.GetLang(goodNode.Title), ComputFee(TotalPricee, FeeRatio));
            ShopSonPageUI.ShopParentUI.SaleGoodDataRequest((int)PState.SHANGJIA, GoodsDatas.Id, inputNum, CurPrice, _isInBook_);
            OnClickCloseBtn();
        }
        else if (pState == PState.XIAJIA)
        {
            ShopSonPageUI.ShopParentUI.SaleGoodDataRequest((int)PState.XIAJIA, GoodsDatas.Id, inputNum, CurPrice, false);
            OnClickCloseBtn();
        }
    }

    /// <summary>
    /// Sends a withdrawal without closing the panel. The reply is handled in SaleGoodDataReceive,
    /// where the flag set here triggers re-listing.
    /// </summary>
    public void OnClickReShangjiaBtn()
    {
        IsReShangJia = true;
        ShopSonPageUI.ShopParentUI.SaleGoodDataRequest((int)PState.XIAJIA, GoodsDatas.Id, inputNum, CurPrice, false);
    }

    /// <summary>
    /// Returns the parent page to its owned-goods view. The panel's own state is not reset here.
    /// </summary>
    public void OnClickCloseBtn()
    {
        ShopSonPageUI.pSate = ShopSonPage.PageState.MyGoods;
        ShopSonPageUI.SetPageActive(ShopSonPage.PageState.MyGoods);

    }

    int listNum = 0;
    int count = 0;
    /// <summary>
    /// A type of 1 adds one unit and 0 removes one, starting from the number shown in the label.
    /// The result is kept within 1 and the item's GCount. The plus button then follows maxInputNum
    /// rather than GCount.
    /// </summary>
    public void OnClickNumBtn(int type)
    {

        listNum = int.Parse(NumInPutLabel.text);
        count = GoodsDatas.GCount;
        if (type == 1)
        {
            if (listNum >= count)
            {
                listNum = count;
            }
            else
            {
                listNum++;
            }
        }
        else if (type == 0)
        {
            if (listNum <= 1)
            {
                listNum = 1;
            }
            else
            {
                listNum--;
            }

        }
        inputNum = listNum;
        NumPlus.GetComponent<Button>().interactable = inputNum < maxInputNum ? true : false;
        NumSub.GetComponent<Button>().interactable = inputNum == 1 ? false : true;
        SetNum();
        SetTotalPrice();
        SetFee();
    }

    /// <summary>
    /// Reads the current price from the label, stripping a color tag if there is one. For example,
    /// "&lt;color=#ffffff&gt;1200&lt;/color&gt;" is cut after the first "&gt;" and before the next
    /// "&lt;", which gives 1200.
    /// </summary>
    public void OnClickPriceBtn(int type)
    {
        string temp = String.Empty;
        if (PriceInPutLabel.text.Contains("</color>"))
        {
            temp = PriceInPutLabel.text;
            temp = temp.Substring(temp.IndexOf(">") + 1).Split('<')[0];
            temp_price = int.Parse(temp);
        }
        else { temp_price = int.Parse(PriceInPutLabel.text); }

        // This call only refreshes the local up and down values and the returned flag. MaxUPPrice
        // and MaxDownPrice keep the values set in RefreshSellingData.
        isMaxdown = ComputMaxPrice(ShopSonPageUI.ShopParentUI.RecommendedPrice, UPMAXRatio, DownMAXRatio, ref up, ref down, temp_price, isMaxUp);
        if (type == 1)
        {
            // A step that would pass the band top lands exactly on the lower of the band top and
            // MaxPriceNum, and disables plus. Example: 1480 plus a step of 50 exceeds 1500, so the
            // price becomes 1500.
            if (temp_price + ChangePrice > MaxUPPrice)
            {
                if (temp_price + ChangePrice > MaxPriceNum)
                {
                    temp_price = Math.Min(MaxPriceNum, MaxUPPrice);
                }
                else
                {
                    temp_price = MaxUPPrice;
                }
                HintMsgView.Hint(GameGlobal.GetLang("您输入的值已达到最高"));
                PricePlus.GetComponent<Button>().interactable = false;
                PriceSub.GetComponent<Button>().interactable = true;
            }
            else if (temp_price + ChangePrice <= MaxUPPrice)
            {
                if (temp_price + ChangePrice > MaxPriceNum)
                {
                    temp_price = MaxPriceNum;
                    HintMsgView.Hint(GameGlobal.GetLang("您输入的值已达到最高"));
                    PricePlus.GetComponent<Button>().interactable = false;
                    PriceSub.GetComponent<Button>().interactable = true;
                }
                else
                {
                    PricePlus.GetComponent<Button>().interactable = temp_price + ChangePrice < MaxUPPrice ? true : false;
                    PriceSub.GetComponent<Button>().interactable = true;
                    temp_price = temp_price + ChangePrice;
                }
            }
        }
        else if (type == 0)
        {
            // Mirrors the upward case. A step below the band floor lands on the higher of the
            // floor and MinPriceNum, and disables minus.
            if (temp_price - ChangePrice < MaxDownPrice)
            {
                if (temp_price - ChangePrice < MinPriceNum)
                {
                    temp_price = Math.Max(MinPriceNum, MaxDownPrice);
                }
                else
                {
                    temp_price = MaxDownPrice;
                }
                HintMsgView.Hint(GameGlobal.GetLang("您输入的值已达到最小"));
                PricePlus.GetComponent<Button>().interactable = true;
                PriceSub.GetComponent<Button>().interactable = false;
            }
            else if (temp_price - ChangePrice >= MaxDownPrice)
            {
                if (temp_price - ChangePrice < MinPriceNum)
                {
                    temp_price = MinPriceNum;
                    HintMsgView.Hint(GameGlobal.GetLang("您输入的值已达到最小"));
                    PricePlus.GetComponent<Button>().interactable = true;
                    PriceSub.GetComponent<Button>().interactable = false;

                }
                else
                {
                    PricePlus.GetComponent<Button>().interactable = true;
                    PriceSub.GetComponent<Button>().interactable = temp_price - ChangePrice > MaxDownPrice ? true : false;
                    temp_price = temp_price - ChangePrice;
                }
            }
        }
        CurPrice = temp_price;
        SetSingalPrice();
        SetTotalPrice();
        SetFee();
    }
    /// <summary>
    /// Quantity keyboard. It is ignored in withdraw mode and when only one unit can be sold.
    /// Keyboard results are capped at maxInputNum before being applied.
    /// </summary>
    public void OnClickNumInPutBtn(GameObject go)
    {
        if (pState == PState.XIAJIA || (maxInputNum == 1))
        {
            return;
        }
        NumberKeyboardUI keyBordPanel = UIUtility.AddNumberKeyboard(KeyBordPoint02.transform);
        keyBordPanel.OpenKeyboardUI(0, GoodsDatas.GCount, (int i) =>
        {
            if (i > maxInputNum)
            {
                i = maxInputNum;
            }
            NumValue(i);
        }, NumInPutLabel);
    }

    /// <summary>
    /// Values of zero or less become 1, and larger values are capped at GCount. OnClickInputNum
    /// applies the same clamping again.
    /// </summary>
    public void NumValue(int value)
    {
        if (value <= 0)
        {
            value = 1;
            NumInPutLabel.text = value.ToString();
            OnClickInputNum(value.ToString());
        }
        else
        {
            value = value <= GoodsDatas.GCount ? value : GoodsDatas.GCount;
            OnClickInputNum(value.ToString());
        }
        NumPlus.GetComponent<Button>().interactable = inputNum < maxInputNum ? true : false;
        NumSub.GetComponent<Button>().interactable = inputNum == 1 ? false : true;
    }

    /// <summary>
    /// Leading zeros are stripped by CheckData, and the result is clamped to the range 1 to GCount.
    /// An empty entry therefore becomes 1.
    /// </summary>
    public void OnClickInputNum(string value)
    {
        int tempInput = CheckData(value);

        count = GoodsDatas.GCount;
        if (tempInput >= count)
        {
            tempInput = count;
        }
        else if (tempInput <= 1)
        {
            tempInput = 1;
        }
        inputNum = tempInput;
        SetNum();
        SetTotalPrice();
        SetFee();
    }

    /// <summary>
    /// Price keyboard. It is blocked in withdraw mode and in the buttons-only input mode. The
    /// keyboard is opened with MinPriceNum and MaxPriceNum as its range.
    /// </summary>
    public void OnClickPriceInPutBtn(GameObject go)
    {
        if (pState == PState.XIAJIA)
        {
            return;
        }

        if (!IsInputActive)
        {
            return;
        }

        NumberKeyboardUI keyBordPanel = UIUtility.AddNumberKeyboard(KeyBordPoint01.transform);
        keyBordPanel.OpenKeyboardUI(MinPriceNum, MaxPriceNum, (int i) => { PriceValue(i); }, PriceInPutLabel);
    }

    /// <summary>
    /// A value of -1 re-applies the label's current text. Any other value is first written to the
    /// label as colored text and then applied.
    /// </summary>
    public void PriceValue(int value)
    {
        if (value == -1)
        {
            OnClickPriceInPut(PriceInPutLabel.text);
            return;
        }
        PriceInPutLabel.text = GlobalMethod.ChangeNumColor(value);
        OnClickPriceInPut(PriceInPutLabel.text);
        
 
    }

    /// <summary>
    /// Clamps keyboard or typed prices in a fixed order: band top (only when CheckUPPrice),
    /// MaxPriceNum, band floor, then MinPriceNum. Later clamps override earlier ones, so the floors
    /// win when bounds overlap, and both hints can appear.
    /// </summary>
    public void OnClickPriceInPut(string value)
    {
        string txt;

        int priceNum = JiaoYiSuoView.GetNumByColorStr(value);
        txt = priceNum.ToString();

        int activeValue = CheckData(txt);

        bool ActiveUp = false;
        bool ActiveDown = false;

        if (CheckUPPrice && activeValue >= MaxUPPrice)
        {
            activeValue = MaxUPPrice;
            ActiveUp = true;
        }
        if (activeValue >= MaxPriceNum)
        {
            activeValue = MaxPriceNum;
            ActiveUp = true;
        }
        if (CheckUPPrice && activeValue <= MaxDownPrice)
        {
            activeValue = MaxDownPrice;
            ActiveDown = true;
        }
        if (activeValue <= MinPriceNum)
        {
            activeValue = MinPriceNum;
            ActiveDown = true;
        }
        if (ActiveUp)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您输入的值已达到最高"));
        }
        if (ActiveDown)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您输入的值已达到最小"));
        }

        CurPrice = activeValue;
        SetSingalPrice();

        // This label is measured against orginPrice and overwrites the step-based label that
        // SetSingalPrice just wrote. Example: a baseline of 1000 and a price of 1200 give 0.2,
        // which is shown as +20.
        string signText = CurPrice - orginPrice < 0 ? "-" : "+";
        string colorHex = ((CurPrice - orginPrice) <= 0) ? "1df26d" : "ed4343";
        float percentChange = (float)(CurPrice - orginPrice) / orginPrice;
        percentChange = Mathf.Abs(percentChange * 100);
        ChangePriceUPDownLabel(signText, percentChange, colorHex);

        SetTotalPrice();
        SetFee();
    }

    /// <summary>
    /// Does nothing in keyboard-only mode, so the minimum-price text written by Refresh stays
    /// visible.
    /// </summary>
    private void ChangePriceUPDownLabel(string identify, float percent, string txtcolor)
    {
        if (ShowMinPriceNum)
        {
            return;
        }
        percent = Mathf.Abs(percent);
        string Des3 = string.Format(GameGlobal.GetLang("推荐价格{0}{1}%"), identify, percent);
        Des3 = GlobalMethod.ChangeStrColor(Des3, txtcolor);
        PriceUPDownLabel.text = Des3;
    }

    long orginPrice;
    int maxInputNum = 0;

    /// <summary>
    /// Drops leading zeros by counting them and removing that many characters from the front.
    /// Example: for "0045", the count rises to 1 over the two zeros, so two characters are removed
    /// and 45 is returned. For "0" or an empty string, nothing remains and 0 is returned.
    /// </summary>
    public int CheckData(string value)
    {

        string data = value;
        char[] dataChr = data.ToCharArray();
        List<char> List_chr = new List<char>(dataChr);

        int zeroNum = -1;
        bool IsFrontIn = false;
        for (int i = 0; i < List_chr.Count; i++)
        {
            char a = List_chr[i];
            string I_str = a.ToString();
            if (int.Parse(I_str) == 0 && i == 0)
            {
                zeroNum++;
                IsFrontIn = true;
            }
            else if (IsFrontIn && int.Parse(I_str) == 0)
            {
                zeroNum++;
                IsFrontIn = true;
            }
            else if (IsFrontIn && int.Parse(I_str) != 0)
            {
                IsFrontIn = false;
            }
        }
        for (int i = 0; i < zeroNum + 1; i++)
        {
            List_chr.RemoveAt(0);
        }
        int index = List_chr.Count;
        StringBuilder sb = new StringBuilder(index);
        for (int i = 0; i < index; i++)
        {
            sb.Append(List_chr[i]);
        }
        string endStr = sb.ToString();
        if (string.IsNullOrEmpty(endStr))//输入0的时候除去
        {
            numtemp = 0;
        }
        else { numtemp = int.Parse(endStr); }
        return numtemp;
    }

    /// <summary>
    /// value holds the last signed step count and priceUp its absolute value. Both are written only
    /// by SetSingalPrice.
    /// </summary>
    int value;
    int priceUp;

    int numtemp;


    /// <summary>
    /// Step size as a percentage of the recommended price, rounded up. Example: 1030 at 5% is 51.5,
    /// which becomes 52.
    /// </summary>
    public int ComputSingalPriceChangeNum(float rePrice, float ratio)
    {
        rePrice = rePrice * (ratio / 100);
        return Mathf.CeilToInt(rePrice);
    }

    public int ComputSingalPrice(int Price, int changeNum)
    {
        Price = Price + changeNum;
        return Mathf.CeilToInt(Price);
    }

    /// <summary>
    /// Fee is the price times the ratio, rounded up. Example: 999 times 0.05 is 49.95, which
    /// becomes 50.
    /// </summary>
    public int ComputFee(float price, float ratio)
    {
        price *= ratio;
        return Mathf.CeilToInt(price);
    }

    bool isMaxDown = false;
    /// <summary>
    /// MaxUp is the recommended price plus its rounded-up upratio percent. MaxDown is the
    /// rounded-up downratio percent of the recommended price itself, not a reduction from it. The
    /// return value is true when one step down from curprice would fall below MaxDown.
    /// </summary>
    public bool ComputMaxPrice(long reprice, int upratio, int downratio, ref int MaxUp, ref int MaxDown, int curprice = 0, bool isMax = false)
    {
        long tempUp = Mathf.CeilToInt(reprice * (upratio / 100.0f));//向上取整数
        MaxUp = (int)(reprice + tempUp);
        MaxDown = Mathf.CeilToInt(reprice * (downratio / 100.0f));
        isMax = curprice + ChangePrice <= MaxUp ? false : true;
        isMaxDown = curprice - ChangePrice >= MaxDown ? false : true;
        return isMaxDown;
    }

    /// <summary>
    /// The integer value is sent as the request sign and compared with the reply's sign in
    /// SaleGoodDataReceive. NONE matches neither branch in Request or Refresh.
    /// </summary>
    public enum PState : int
    {
        NONE,
        SHANGJIA,
        XIAJIA,
    }

}
