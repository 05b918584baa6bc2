/*
 * Drives the buy side of a goods-trading panel: it lists market or followed goods as CatalogueItem
 * rows, tracks one selected row, and opens a quantity panel for buying it. Awake caches child
 * controls by path and wires every button, so the child hierarchy must match those paths. Refresh
 * and RefreshFromAttention rebuild the list from the owning TradeGoldUI's lists, and OnClickBanner
 * keeps CurItem and the follow label in step with the selection. The quantity controls, the number
 * keyboard and the typed input all funnel through setNumBtnsGray and refreshPrice, which share
 * inputNum, totalPrice and CurItem. Buy and follow actions are sent through TradeGoldUI request
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using DG.Tweening;

using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Scene;
using TeldeRiaServer.Tools;
using TeldeRia.Client;
using TeldeRia.Client.Module.GUI;


/// <summary>
/// Sits under the trade page; BuyPage is the parent object, and BuyPageUI falls back to the
/// TradeGoldUI found there when it is not assigned.
/// </summary>
public class ShowSellPage : MonoBehaviour
{
    [HideInInspector]
    public TradeGoldUI BuyPageUI;
    #region 面板数据
    private GameObject BuyPage;                       //商店
    private GameObject BuyGoodPage;                       //购买界面
    private GameObject cataItem;                          //商品Item

    //GameObject
    private Button BuyGoodPageCloseBtn;                    //关闭购买商品界面按钮
    private Button AttentionBtn;                           //关注商品按钮
    private Button BuyBtn;                                 //购买商品按钮
    private Button OKBtn;                                       //确认btn
    private Button CanselBtn;                                       //取消btn
    private InputField UiInPut;                                       //输入数值的输入框
    private Text BuyNumLabel;                              //购买数量
    private Text TotalPriceLabel;                          //总价
    private Text AttentionLabel;                           //关注UI文字
    private Text ConcernDecLabel;                       //关注说明
    private GameObject AddBtn;                             //增加btn
    private GameObject SubBtn;                             //减少btn
    private GameObject MaxBtn;                             //最大btn
    private GameObject Content_Item;                      //列表控件
    private GameObject KeyBordPoint;
    private GameObject obj_noGoodsDes;


    //buyPage
    private Image Bp_goodsIcon;                       //商品
    private Image QualityImage;
    private Button Bp_goodsIcon_bt;                       //商品
    private Text Bp_title;                                //购买界面标题
    private Text Bp_haveGoldNum;                          //拥有元宝
    private Button Bp_AddGold;                           //增加元宝按钮
    private Text Item_Name;                                //道具名字
    #endregion

    #region 数据成员

    //界面状态
    [HideInInspector]
    public PageState pState;
    [HideInInspector]
    public enum PageState
    {
        NONE,
        CATA,
        FUZZ,
        EQUIP,
    }

    [HideInInspector]
    public AttState aState = AttState.NONE;


    [HideInInspector]
    public enum AttState
    {
        /// <summary>
        /// These values are cast to int and sent with the follow request, so ATT sends 1 and CASEL
        /// sends 0; NONE is only the starting value.
        /// </summary>
        NONE = 10, ATT = 1, CASEL = 0
    }

    /// <summary>
    /// The selected row; quantity and price handlers read its sellNum and Price, so they expect a
    /// row to be selected first.
    /// </summary>
    [HideInInspector]
    public CatalogueItem CurItem = null;           //购买商品索引
    /// <summary>
    /// Together with CurBuyGoodsIndex, remembers which row to reselect after the list is rebuilt; 0
    /// and -1 mean there is none.
    /// </summary>
    int CurBuyGoodsid = 0;                         //当前准备购买商品的id
    int CurBuyGoodsIndex = -1;                     //当前准备购买商品的索引

    long totalPrice = 0;                           //购买商品的总价格
    /// <summary>
    /// Placeholder text; the add, subtract and max handlers check for it before parsing the label
    /// as a number.
    /// </summary>
    private string INPUT_VALUE = "请输入数量";
    private int inputNum = 1;                      //输入的数值


    /// <summary>
    /// Database id of the row whose follow state was just changed, so Refresh can reselect it; -1
    /// means none.
    /// </summary>
    long operationGoodsId = -1;

    /// <summary>
    /// When Search, the next Refresh bumps the search mark once and resets this to NONE.
    /// </summary>
    [HideInInspector]
    public SearchState sState = SearchState.NONE;

    /// <summary>
    /// Records the last follow action that OnClickAttentionBtn sent.
    /// </summary>
    public AttState FocasType = AttState.NONE;
    [HideInInspector]
    public enum SearchState
    {
        NONE = 0,
        Search = 1
    }
    #endregion


    /// <summary>
    /// Loads the row template once, parents it here and hides it; each row is an Instantiate copy
    /// that is then made active.
    /// </summary>
    private GameObject CataItem
    {
        get
        {
            if (cataItem == null)
            {
                cataItem = UIManager.Instance.LoadUiGameObject("View/CatalogueItem", transform);
                cataItem.gameObject.SetActive(false);
            }
            return cataItem;
        }
    }

    private void Awake()
    {
        #region 界面查找、赋值
        BuyPage = transform.parent.gameObject;
        BuyGoodPage = transform.Find("BuyPanel").gameObject;
        BuyGoodPageCloseBtn = transform.Find("BuyPanel/btn_close").GetComponent<Button>();
        AttentionBtn = transform.Find("Bottom/ConcernBtn").GetComponent<Button>();
        BuyBtn = transform.Find("Bottom/BuyBtn").GetComponent<Button>();
        Content_Item = transform.Find("ItemPanel/Scroll View/Viewport/Content").gameObject;
        Bp_goodsIcon = transform.Find("BuyPanel/goodsIcon").GetComponent<Image>();
        QualityImage = transform.Find("BuyPanel/QualityImage").GetComponent<Image>();
        Bp_goodsIcon_bt = transform.Find("BuyPanel/goodsIcon").GetComponent<Button>();
        Bp_title = transform.Find("BuyPanel/title").GetComponent<Text>();
        Bp_haveGoldNum = transform.Find("BuyPanel/haveGoldNum").GetComponent<Text>();
        Bp_AddGold = transform.Find("BuyPanel/AddGold").GetComponent<Button>();
        UiInPut = transform.Find("BuyPanel/InputField").GetComponent<InputField>();
        AddBtn = transform.Find("BuyPanel/AddBtn").gameObject;
        SubBtn = transform.Find("BuyPanel/SubBtn").gameObject;
        MaxBtn = transform.Find("BuyPanel/MaxBtn").gameObject;
        KeyBordPoint = transform.Find("BuyPanel/KeyBordPoint").gameObject;
        OKBtn = transform.Find("BuyPanel/BuyBtn").GetComponent<Button>();
        CanselBtn = transform.Find("BuyPanel/CaselBtn").GetComponent<Button>();
        BuyNumLabel = ((UiInPut.transform.Find("Text")).GetComponent<Text>());
        TotalPriceLabel = transform.Find("BuyPanel/price").GetComponent<Text>();
        AttentionLabel = (AttentionBtn.transform.Find("Text")).GetComponent<Text>();
        ConcernDecLabel = transform.Find("Bottom/ConcernDec").GetComponent<Text>();
        obj_noGoodsDes = transform.Find("ItemPanel/tr_noGoodsDes").gameObject;
        Item_Name = transform.Find("BuyPanel/itemName").GetComponent<Text>();
        #endregion

        #region 按钮初始化
        // Only looks up the parent's TradeGoldUI when no instance was assigned before Awake runs.
        if (null == BuyPageUI)
        {
            BuyPageUI = BuyPage.GetComponent<TradeGoldUI>();
        }
        // These handlers take a GameObject argument but are called with null; none of them reads
        // it.
        AddBtn.GetComponent<Button>().onClick.AddListener(delegate { this.OnClickAddBtn(null); });
        SubBtn.GetComponent<Button>().onClick.AddListener(delegate { this.OnClickSubBtn(null); });
        MaxBtn.GetComponent<Button>().onClick.AddListener(delegate { this.OnClickMaxBtn(null); });
        Bp_AddGold.onClick.AddListener(delegate
        {
            UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 10002));
        });
        // Tapping the input field opens the number keyboard instead of typing straight into the
        // field.
        EventTriggerListener.Get(UiInPut.gameObject).onClick = InputOnClick;
        BuyBtn.onClick.AddListener(delegate { this.OnClickBuyGoodsBtn(); });
        AttentionBtn.onClick.AddListener(delegate { this.OnClickAttentionBtn(); });
        OKBtn.onClick.AddListener(delegate { this.OnClickOKBtn(); });
        CanselBtn.onClick.AddListener(delegate { this.OnClickCloseBtn(null); });
        BuyGoodPageCloseBtn.onClick.AddListener(delegate { this.OnClickCloseBtn(null); });
        #endregion
    }
    //我想买
    public void SetShowBtn(bool show = false)
    {
        // With show set, both buttons appear; otherwise they appear only while the followed-goods
        // list has entries.
        if (show)
        {
            AttentionBtn.gameObject.SetActive(true);
            BuyBtn.gameObject.SetActive(true);
        }
        else
        {
            AttentionBtn.gameObject.SetActive(BuyPageUI.AttentionGoodsList.Count > 0);
            BuyBtn.gameObject.SetActive(BuyPageUI.AttentionGoodsList.Count > 0);
        }
    }

    public void InputOnClick(GameObject go)
    {
        // The keyboard is limited to 0 through the row's sellNum and writes into BuyNumLabel.
        NumberKeyboardUI numController = UIUtility.AddNumberKeyboard(KeyBordPoint.transform);
        numController.OpenKeyboardUI(0, CurItem.sellNum, (i) =>
        {
            // An over-limit entry only shows a hint; it still goes to NumValue, where
            // OnClickInputNum clamps it to sellNum.
            if (i > CurItem.sellNum)
            {
                HintMsgView.Hint(GameGlobal.GetLang("输入数值已超过最大值"));
            }
            NumValue(i);
        }, BuyNumLabel);
    }

    /// <summary>
    /// A value of -1 is ignored; any other value is written to the label and then clamped and
    /// priced by OnClickInputNum.
    /// </summary>
    public void NumValue(int value)
    {
        if (value != -1)
        {
            BuyNumLabel.text = value.ToString();
            OnClickInputNum(BuyNumLabel.text);
        }
    }
    #region 界面的刷新
    //大类列表的刷新
    public void Refresh(bool temp)
    {
        // Rebuilds the market list: resets the quantity state, destroys old rows, then creates one
        // row per MarketGoodsList entry that passes the tab filter and selects the right one.
        inputNum = 1;
        totalPrice = 0;
        CurItem = null;
        // GetComponentsInChildren also returns the container's own Transform, so the name check
        // keeps the container and removes only the rows; walking backwards destroys children
        // before their parents.
        Transform[] trans = Content_Item.GetComponentsInChildren<Transform>();
        if (trans != null)
            for (int i = trans.Length - 1; i >= 0; i--)
            {
                if (!trans[i].gameObject.name.Equals("Content"))
                    Destroy(trans[i].gameObject);
            }
        // Without the goods-type table nothing is rebuilt, but old rows are already gone and
        // CurItem is cleared.
        XElement root = GameGlobal.GetGameResXml("GoodsType");
        if (root == null)
        {
            return;
        }
        // A pending search is counted once here and then cleared.
        if (sState == SearchState.Search)
        {
            BuyPageUI.PlayerGoldTradeUIPg.JiaoYiSuo.SearchGoodsMark++;
            sState = SearchState.NONE;
        }

        #region
        AttentionLabel.text = GameGlobal.GetLang("取消关注");
        ConcernDecLabel.gameObject.SetActive(false);
        // With an empty market list the buy and follow buttons hide and the empty-list note shows.
        AttentionBtn.gameObject.SetActive(BuyPageUI.MarketGoodsList.Count!=0);
        BuyBtn.gameObject.SetActive(BuyPageUI.MarketGoodsList.Count!=0);
        obj_noGoodsDes.SetActive(BuyPageUI.MarketGoodsList.Count == 0);
        for (int i = 0; i < BuyPageUI.MarketGoodsList.Count; i++)
        {
            // Outside a fuzzy-search reload, tab 1 skips valuable goods and tab 2 skips the
            // others; any other tab value shows all.
            if (!FuzzySearchPage.isFuzzySearchDatasRequest)
            {
                bool isVaule = GlobalMethod.IsValuable(BuyPageUI.MarketGoodsList[i].GoodsData);
                if (BuyPageUI.CurProTab2 == 1)
                {
                    if (isVaule)
                        continue;
                }
                else if (BuyPageUI.CurProTab2 == 2)
                {
                    if (!isVaule)
                        continue;
                }
            }
           // Each row gets its own objArr, so the click lambdas capture that row and not the loop
           // variable.
           CatalogueItem CI = Instantiate(CataItem).GetComponent<CatalogueItem>();
            CI.gameObject.SetActive(true);
            GoodNode goods = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(BuyPageUI.MarketGoodsList[i].GoodsData.GoodsID);
            int qulity = goods.QualityID;//道具品质
            XElement Gtype = GameGlobal.GetXElement(root, "type", "GoodsID", BuyPageUI.MarketGoodsList[i].GoodsData.GoodsID.ToString());
            string idx = GameGlobal.GetXElementAttributeStr(Gtype, "EquipColour", string.Empty, false);
            // Both branches pass the same arguments; the EquipColour attribute text is parsed with
            // int.Parse, so it must be an integer such as -1.
            if (!idx.Equals("-1"))
            {
                int attstat = 0;
                if (BuyPageUI.MarketGoodsList[i].fllowRole != null)
                {
                    attstat = BuyPageUI.MarketGoodsList[i].fllowRole.Count;
                }
                CI.SetSellItem(GameGlobal.GetLang(goods.Title), BuyPageUI.MarketGoodsList[i].GoodsData.GCount, BuyPageUI.MarketGoodsList[i].GoodsData, int.Parse(idx), BuyPageUI.MarketGoodsList[i].follow, attstat, BuyPageUI.MarketGoodsList[i].GoodsData.SaleMoney1, BuyPageUI.MarketGoodsList[i].GoodsData.Id, int.Parse(idx), goods.IconCode);
            }
            else
            {
                int attstat = 0;
                if (BuyPageUI.MarketGoodsList[i].fllowRole != null)
                {
                    attstat = BuyPageUI.MarketGoodsList[i].fllowRole.Count;
                }
                CI.SetSellItem(GameGlobal.GetLang(goods.Title), BuyPageUI.MarketGoodsList[i].GoodsData.GCount, BuyPageUI.MarketGoodsList[i].GoodsData, int.Parse(idx), BuyPageUI.MarketGoodsList[i].follow, attstat, BuyPageUI.MarketGoodsList[i].GoodsData.SaleMoney1, BuyPageUI.MarketGoodsList[i].GoodsData.Id, int.Parse(idx), goods.IconCode);

            }
            // The row keeps its market entry and index, which OnClickBuyGoodsBtn and OnClickOKBtn
            // later read back through DataIndex.
            CI.m_MarketGoodsData = BuyPageUI.MarketGoodsList[i];
            CI.SetColor();
            CI.SetIndex(i);
            object[] objArr = new object[] { CI };
            // Clicking the row selects it; clicking its icon also opens a tip through
            // OnClickGoodsIcon2.
            CI.GetComponent<Button>().onClick.AddListener(() => { OnClickBanner(CI.gameObject, objArr); });
            CI.GoodImg.GetComponent<Button>().onClick.AddListener(() => { OnClickGoodsIcon2(CI.GoodImg.gameObject, objArr); });

            CI.transform.SetParent(Content_Item.transform);
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;

            //只更新第一个item，只显示其详细信息
            if (i == 0)
            {
                OnClickBanner(CI.gameObject, objArr);
            }

            // Selection calls run in list order, so a later match overrides the first-row
            // selection; the follow-change id is cleared once it is found.
            if (BuyPageUI.MarketGoodsList[i].GoodsData.Id == operationGoodsId)
            {
                OnClickBanner(CI.gameObject, objArr);
                operationGoodsId = -1;
            }

            // Reselects the row bought from last time, but only if the same goods id is still at
            // the same index.
            if (CurBuyGoodsid != 0 && CurBuyGoodsIndex != -1 && CurBuyGoodsid == BuyPageUI.MarketGoodsList[i].GoodsData.GoodsID && CurBuyGoodsIndex == i)
            {
                OnClickBanner(CI.gameObject, objArr);
            }
        }
        #endregion

        // Two rows per line, so the height uses ceil(count / 2f); for example 5 goods give 3
        // lines.
        Content_Item.GetComponent<ContentComponent>().UpdateWidthOrHeightAccordingNum(Mathf.CeilToInt(BuyPageUI.MarketGoodsList.Count / 2f));//更新给定列数的内容大小
        Content_Item.transform.localPosition = Vector2.zero;
        // Clears the fuzzy-search flag so the next Refresh applies the tab filter again.
        FuzzySearchPage.isFuzzySearchDatasRequest = false;
    }

    //将关注的物品刷新
    public void RefreshFromAttention(bool temp)
    {
        // Rebuilds the list from the followed goods, with the same reset and row cleanup as
        // Refresh but with no filter and no reselection beyond the first row.
        inputNum = 1;
        totalPrice = 0;
        CurItem = null;
        Transform[] trans = Content_Item.GetComponentsInChildren<Transform>();

        if (trans != null)
            for (int i = trans.Length - 1; i >= 0; i--)
            {
                if (!trans[i].gameObject.name.Equals("Content"))
                    Destroy(trans[i].gameObject);
            }
        XElement root = GameGlobal.GetGameResXml("GoodsType");
        if (root == null)
        {
            return;
        }
        // With no followed goods, the follow label and the explanation text show instead of the
        // cancel label.
        AttentionLabel.text = (BuyPageUI.AttentionGoodsList.Count > 0) ? GameGlobal.GetLang("取消关注") : GameGlobal.GetLang("关注");
        ConcernDecLabel.gameObject.SetActive((BuyPageUI.AttentionGoodsList.Count <= 0));
        obj_noGoodsDes.SetActive(false);
        for (int i = 0; i < BuyPageUI.AttentionGoodsList.Count; i++)
        {
            CatalogueItem CI = Instantiate(CataItem).GetComponent<CatalogueItem>();
            CI.gameObject.SetActive(true);

            GoodNode goods = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(BuyPageUI.AttentionGoodsList[i].GoodsID);
            int qulity = goods.QualityID;//道具品质
            XElement Gtype = GameGlobal.GetXElement(root, "type", "GoodsID", BuyPageUI.AttentionGoodsList[i].GoodsID.ToString());
            string idx = GameGlobal.GetXElementAttributeStr(Gtype, "EquipColour", string.Empty, false);
            if (!idx.Equals("-1"))
            {
                // Followed rows pass 1 for the follow flag and use the entry's own follow count.
                CI.SetSellItem(GameGlobal.GetLang(goods.Title), BuyPageUI.AttentionGoodsList[i].GCount, BuyPageUI.AttentionGoodsList[i], int.Parse(idx), 1, BuyPageUI.AttentionGoodsList[i].follownum,
                    BuyPageUI.AttentionGoodsList[i].SaleMoney1, BuyPageUI.AttentionGoodsList[i].Id, int.Parse(idx), goods.IconCode);
            }
            else
            {
                CI.SetSellItem(goods.Title, BuyPageUI.AttentionGoodsList[i].GCount, BuyPageUI.AttentionGoodsList[i], int.Parse(idx), 1, BuyPageUI.AttentionGoodsList[i].follownum,
                    BuyPageUI.AttentionGoodsList[i].SaleMoney1, BuyPageUI.AttentionGoodsList[i].Id, int.Parse(idx), goods.IconCode);
            }
            CI.SetColor();
           
            object[] objArr = new object[] { CI };
            CI.GetComponent<Button>().onClick.AddListener(() => { OnClickBanner(CI.gameObject, objArr); });
            // Icon clicks here look the goods up in the followed list, not the market list.
            CI.GoodImg.GetComponent<Button>().onClick.AddListener(() => { OnClickGoodsIcon(CI.GoodImg.gameObject, objArr); });

            if (i == 0)
            {
                OnClickBanner(CI.gameObject, objArr);
            }

            CI.transform.SetParent(Content_Item.transform);
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;
        }
        // Integer division plus one: 4 goods give 2 + 1 = 3 lines and 5 goods give 2 + 1 = 3.
        Content_Item.GetComponent<ContentComponent>().UpdateWidthOrHeightAccordingNum(Mathf.CeilToInt(BuyPageUI.AttentionGoodsList.Count / 2) + 1);//更新给定列数的内容大小
    }


    /// <summary>
    /// Needs a selected row; only ATT sets the flag true, while CASEL and NONE set it false.
    /// </summary>
    public void RefreshAttentionGoods()
    {
        if (aState == AttState.ATT)
        {
            CurItem.SetXiangou(true);
        }
        else
        {
            CurItem.SetXiangou(false);
        }
    }



    /// <summary>
    /// Opens the quantity panel for a row; the price comes from CurItem, so cell should be the
    /// selected row.
    /// </summary>
    public void RefreshBuyGoodPage(CatalogueItem cell)
    {
        // When this goods id was preselected elsewhere, the starting amount is the requested count
        // capped at stock, e.g. NeedCount 5 with sellNum 3 gives 3; NeedCount is then reset to 1
        // so it applies once.
        if (cell.goodsId == JiaoYiSuoView.selectItemID)
        {
            inputNum = cell.sellNum >= JiaoYiSuoView.NeedCount ? JiaoYiSuoView.NeedCount : cell.sellNum;
            JiaoYiSuoView.NeedCount = 1;
        }
        else
        {
            inputNum = 1;
        }

        // Header and icon are filled first, then the amount and price, then the button states for
        // that amount.
        initBuyGoodsPageData(cell.goodsId);
        refreshPrice(inputNum);
        setNumBtnsGray(inputNum, cell.sellNum);

        BuyGoodPage.SetActive(true);
    }
    #endregion


    #region 界面的显示以及按钮委托
    /// <summary>
    /// Fills the panel header from the goods config: quality frame, icon, coloured name and the
    /// player's current balance.
    /// </summary>
    private void initBuyGoodsPageData(int goodsId)
    {
        GoodNode goods = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsId);
        Bp_goodsIcon.gameObject.SetActive(true);
        Bp_title.text = GameGlobal.GetLang("购买商品");
        Bp_haveGoldNum.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.Money2));

        GlobalMethod.GetQualityLine(goods.QualityID, QualityImage);
        // Old icon listeners are removed first so repeated openings do not stack several tip
        // handlers.
        Bp_goodsIcon_bt.onClick.RemoveAllListeners();
        GlobalMethod.AsynLoadSprite(Bp_goodsIcon, "goods", goods.IconCode + "");

        Bp_goodsIcon_bt.onClick.AddListener(() =>
        {
            GoodsData data = GameGlobal.GetDummyGoodsData(goodsId);

            // No tip opens when no sample goods data can be built for this id.
            if(data == null)
            {
                return;
            }
            TipsData tipsData = new TipsData(data, TipsSender.CommonNoBtn);
            tipsData.m_OverridePos = new Vector3(-406, -6, 0);
            tipsData.m_IsSwallow = true;
            UISystem.Push(new TipsContext(tipsData));

        });

        // Rich-text colour tag built from the configured goods colour around the translated name.
        Item_Name.text = "<color=#" + goods.GoodsColor + ">" + GameGlobal.GetLang(goods.Title) + "</color>";
    }
    /// <summary>
    /// Selects the clicked row: the previous row's SelectStat is flipped and the new one forced
    /// true, so clicking the same row again leaves it selected.
    /// </summary>
    public void OnClickBanner(GameObject btn, object[] s)
    {
        CatalogueItem go = s[0] as CatalogueItem;
        if (null == CurItem)
        {
            CurItem = go;
        }
        else
        {
            CurItem.SelectStat = !CurItem.SelectStat;
            CurItem = go;
        }
        CurItem.SelectStat = true;
        // The follow button label follows the row's follow marker, which OnClickAttentionBtn also
        // reads to choose cancel or follow.
        if (CurItem.FocasSp.gameObject.activeSelf)
        {
            AttentionLabel.text = GameGlobal.GetLang("取消关注");
        }
        else
        {
            AttentionLabel.text = GameGlobal.GetLang("关 注");
        }
    }

    /// <summary>
    /// Selects the row, then shows a tip for the followed goods whose database id matches the row.
    /// </summary>
    public void OnClickGoodsIcon(GameObject btn, object[] s)
    {
        CatalogueItem CI = s[0] as CatalogueItem;
        OnClickBanner(btn, s);

        // FirstOrDefault gives null when no followed entry has this id, and that null goes into
        // the tip data.
        GoodsData gData = BuyPageUI.AttentionGoodsList.Where(m => m.Id == CI.goodDbid).FirstOrDefault();
        UISystem.Push(new TipsContext(new TipsData(gData, TipsSender.TradeBank)));
    }

    /// <summary>
    /// Selects the row, then shows a pet tip for pet goods or a normal trade tip otherwise.
    /// </summary>
    public void OnClickGoodsIcon2(GameObject btn, object[] s)
    {
        CatalogueItem CI = s[0] as CatalogueItem;
        OnClickBanner(btn, s);
        // Expects a market entry with the row's database id; the GoodsData is read straight from
        // the first match.
        var iter = BuyPageUI.MarketGoodsList.Where(m => m.GoodsData.Id == CI.goodDbid);
        GoodsData gData = iter.FirstOrDefault().GoodsData;
        if (WorldSystem.Instance.RolePetMgr.IsPetGoods(gData))
        {
            PetTipsContext context = new PetTipsContext(gData, 0, true);
            UISystem.Push(context);
        }
        else
        {
            UISystem.Push(new TipsContext(new TipsData(gData, TipsSender.TradeBank)));
        }
    }

    /// <summary>
    /// Without a selection it only shows a hint; single-stock goods buy through a confirm box,
    /// others open the quantity panel.
    /// </summary>
    private void OnClickBuyGoodsBtn()
    {
        if (null == CurItem)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请选中您想要购买的商品"));
            return;
        }
        // The branch inside records or clears the goods id and row index that Refresh uses to
        // reselect the row after the purchase.
        if (1 == CurItem.sellNum)
        {
            if (1 < CurItem.sellNum)
            {
                CurBuyGoodsid = CurItem.goodsId;
                CurBuyGoodsIndex = CurItem.DataIndex;
            }
            else
            {
                CurBuyGoodsid = 0;
                CurBuyGoodsIndex = -1;
            }
            GoodNode goods = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(CurItem.goodsId);

            var lst = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), StringUtil.substitute(GameGlobal.GetLang("您确定要购买 {0} 吗？"), GameGlobal.GetLang(goods.Title)), lst,
            ((i) =>
            {
                // The box reports 1 for the first button and 2 for the second; only 2 sends a
                // request for quantity 1.
                switch (i)
                {
                    case 1://取消
                        break;
                    case 2://确认
                        BuyPageUI.PlayerBuyGoodsRequest(CurItem.goodDbid, 1);
                        break;
                }
            }));

        }
        else
        {
            // The panel starts at 1 or a preselected amount; subtract is disabled here and
            // setNumBtnsGray sets it again for that amount.
            SubBtn.GetComponent<Button>().interactable = false;
            //显示详细信息面板
            RefreshBuyGoodPage(CurItem);
        }
    }

    private void OnClickAttentionBtn()
    {
        if (null == CurItem)
        {
            return;
        }
        // Remembered so the next Refresh reselects this row after the follow state changes.
        operationGoodsId = CurItem.goodDbid;
        // A visible follow marker means the goods are already followed, so this sends a cancel
        // (0); otherwise it sends a follow (1).
        if (CurItem.FocasSp.gameObject.activeSelf)
        {
            BuyPageUI.PlayerFocasGoodsRequest(CurItem.goodDbid, (int)(aState = AttState.CASEL));
            FocasType = AttState.CASEL;
        }
        else
        {
            BuyPageUI.PlayerFocasGoodsRequest(CurItem.goodDbid, (int)(aState = AttState.ATT));
            FocasType = AttState.ATT;
        }

    }

    /// <summary>
    /// Sends the purchase for the current amount and closes the panel; nothing happens without a
    /// selection.
    /// </summary>
    private void OnClickOKBtn()
    {
        if (null == CurItem)
        {
            return;
        }
        // Buying fewer than in stock remembers this row for reselection, e.g. 2 of 5; buying all
        // clears it.
        if (inputNum < CurItem.sellNum)
        {
            CurBuyGoodsid = CurItem.goodsId;
            CurBuyGoodsIndex = CurItem.DataIndex;
        }
        else
        {
            CurBuyGoodsid = 0;
            CurBuyGoodsIndex = -1;
        }
        BuyPageUI.PlayerBuyGoodsRequest(CurItem.goodDbid, inputNum);
        OnClickCloseBtn(null);
    }

    /// <summary>
    /// Resets the amount to 1 and the price to 0 and hides the panel; the row selection is kept.
    /// </summary>
    private void OnClickCloseBtn(GameObject go)
    {
        inputNum = 1;
        totalPrice = 0;

        BuyGoodPage.SetActive(false);
    }

    private void OnClickNumInPutBtn(GameObject go)
    {

    }

    /// <summary>
    /// Parses the typed text and clamps it to 1 through sellNum, e.g. "8" with sellNum 5 gives 5
    /// and "0" gives 1; with sellNum 0 the first check gives 0.
    /// </summary>
    public void OnClickInputNum(string value)
    {
        //用户输入的数字
        int typedNum = CheckData(value);
        //可以卖出的数字
        int count = CurItem.sellNum;
        if (typedNum >= count)
        {
            typedNum = count;
        }
        else if (typedNum <= 1)
        {
            typedNum = 1;
        }
        refreshPrice(typedNum);
        setNumBtnsGray(typedNum, CurItem.sellNum);
    }

    //检测数据
    public int CheckData(string value)
    {
        // Strips leading zeros and parses the rest; every character must be a digit, or int.Parse
        // throws.
        string intStr = value;
        char[] charArr = intStr.ToCharArray();
        var charList = new List<char>(charArr);

        // Counts leading zeros minus one: "007" gives 1, a value with no leading zero stays -1.
        int zeroNum = -1;
        bool hasZero = false;//检测重复0
        for (int i = 0; i < charList.Count; i++)
        {
            char ch = charList[i];
            if (int.Parse(ch.ToString()) == 0 && 0 == i)
            {
                //此处检测为0的是首位
                zeroNum++;
                hasZero = true;
            }
            else
            {
                //从第二位开始
                if (hasZero == true)
                {
                    ch = charList[i];
                    //如果当前字符还是0，记录
                    if (int.Parse(ch.ToString()) == 0)
                    {
                        zeroNum++;
                        hasZero = true;
                    }
                    else//如果不是0说明正在读的数字可能是正常数字
                    {
                        ch = charList[i];
                        if (int.Parse(ch.ToString()) != 0)
                        {
                            hasZero = false;
                        }
                    }
                }
            }

        }

        // Removes zeroNum + 1 leading characters: "007" drops two to leave "7", "0105" drops one
        // to leave "105", "12" drops none.
        for (int i = 0; i < zeroNum + 1; i++)
        {
            charList.RemoveAt(0);
        }
        int Len = charList.Count;
        var builder = new StringBuilder(Len);
        for (int i = 0; i < Len; i++)
        {
            builder.Append(charList[i]);
        }
        string result = builder.ToString();
        // An all-zero or empty input leaves nothing to parse and yields 0; the result is also
        // stored in numtemp.
        if (string.IsNullOrEmpty(result))
        {
            numtemp = 0;
        }
        else
        {
            numtemp = int.Parse(result);
        }
        return numtemp;
    }

    //增加数量
    private int numtemp = 0;
    /// <summary>
    /// Scratch values shared by the add, subtract and max handlers; each handler sets them again
    /// before use.
    /// </summary>
    private int buyNum = 0;
    private int count = 0;
    /// <summary>
    /// Reads the shown amount, adds one up to sellNum, e.g. 4 with stock 5 gives 5 and 5 stays 5,
    /// then updates buttons and price.
    /// </summary>
    public void OnClickAddBtn(GameObject go)
    {
        // While the placeholder shows, the first press only writes 1 and does not change the
        // price.
        if (BuyNumLabel.text.Equals(INPUT_VALUE))
        {
            BuyNumLabel.text = string.Format("1");
            return;
        }
        if (!string.IsNullOrEmpty(BuyNumLabel.text))
        {
            buyNum = int.Parse(BuyNumLabel.text);
        }
        else
        {
            buyNum = inputNum;
        }
        count = CurItem.sellNum;
        if (buyNum >= count)
        {
            buyNum = count;
        }
        else
        {
            buyNum++;
        }
        setNumBtnsGray(buyNum, CurItem.sellNum);
        refreshPrice(buyNum);
    }

    /// <summary>
    /// 减少数量
    /// </summary>
    /// <param name="go"></param>
    public void OnClickSubBtn(GameObject go)
    {
        // Lowers the shown amount by one, with 1 as the floor; it repeats the refreshPrice steps
        // inline instead of calling it.
        if (BuyNumLabel.text.Equals(INPUT_VALUE))
        {
            BuyNumLabel.text = string.Format("1");
            return;
        }
        if (!string.IsNullOrEmpty(BuyNumLabel.text))
        {
            buyNum = int.Parse(BuyNumLabel.text);
        }
        else
        {
            buyNum = inputNum;
        }
        if (buyNum <= 1)
        {
            buyNum = 1;
        }
        else
        {
            buyNum--;
        }
        setNumBtnsGray(buyNum, CurItem.sellNum);
        inputNum = buyNum;
        totalPrice = inputNum * CurItem.Price;
        BuyNumLabel.text = inputNum.ToString();
        UiInPut.text = inputNum.ToString();
        TotalPriceLabel.text = GlobalMethod.ChangeNumColor(totalPrice);
    }

    //最大数量
    public void OnClickMaxBtn(GameObject go)
    {

        // Raises the amount to sellNum; an amount already at or above stock is kept as it is
        // before pricing.
        if (BuyNumLabel.text.Equals(INPUT_VALUE))
        {
            BuyNumLabel.text = string.Format("1");
            return;
        }
        if (string.IsNullOrEmpty(BuyNumLabel.text))
        {
            buyNum = inputNum;
        }
        else
        {
            buyNum = int.Parse(BuyNumLabel.text);
        }
        if (buyNum < CurItem.sellNum)
            buyNum = CurItem.sellNum;
        setNumBtnsGray(buyNum, CurItem.sellNum);
        refreshPrice(buyNum);
    }
    #endregion

    /// <summary>
    /// All three buttons are enabled first; at 1 or below only subtract is disabled, so with num 1
    /// and max 1 add and max stay on.
    /// </summary>
    private void setNumBtnsGray(int num, int max)
    {
        AddBtn.GetComponent<Button>().interactable = true;
        SubBtn.GetComponent<Button>().interactable = true;
        MaxBtn.GetComponent<Button>().interactable = true;
        if (num <= 1)
        {
            SubBtn.GetComponent<Button>().interactable = false;
        }
        else if (num >= max)
        {
            AddBtn.GetComponent<Button>().interactable = false;
            MaxBtn.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Single place that stores the amount, recomputes amount times CurItem.Price and writes both
    /// the label and the input field.
    /// </summary>
    private void refreshPrice(int num)
    {
        inputNum = num;
        totalPrice = inputNum * CurItem.Price;
        BuyNumLabel.text = inputNum.ToString();
        UiInPut.text = inputNum.ToString();
        TotalPriceLabel.text = GlobalMethod.ChangeNumColor(totalPrice);
    }

    private void Start()
    {

    }
}
