/*
 * Drives one product cell in the recharge shop grid. Awake caches the child widgets by path and
 * wires the icon button to a preview. SetItemInfos fills in the title, price, currency icon,
 * discount badge and purchase-limit state from a mall node and its goods config. A tap raises
 * ClickItem with this cell, and a press plays a browse sound.
 */
using UnityEngine;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ShopRechargeBodyItem : NKMonoBehaviour,IPointerClickHandler,IPointerDownHandler
{
    /// <summary>
    /// The owner sets this to learn which cell was tapped; while it is null, taps do nothing.
    /// </summary>
    public ClickShopRechargeItemEventHandler ClickItem;

    private Image m_icon;
    [HideInInspector]
    public Image m_OutLine;
    private Text m_title;
    private Text m_price;
    public NodeMall node;
    private GoodNode goodsNode;
    private Image discount_Icon;
    private Text discount_text;
    private Image soldOut_Icon;
    private Image small_icon;
    private Transform img_xiangou;
    private Text XiangouText;
    private Image m_needIcon;
    public Button btnOpenPreview;
    bool isNeed;
    bool soldOut;


    public void OnPointerClick(PointerEventData eventData)
    {
        if (ClickItem != null) ClickItem( this);
    }

    void Awake()
    {
        m_icon = transform.Find("Body/GoodIcon").GetComponent<Image>();
        btnOpenPreview = m_icon.transform.GetComponent<Button>();
        m_title = transform.Find("Body/Title").GetComponent<Text>();
        m_price = transform.Find("Body/Price").GetComponent<Text>();
        m_OutLine = transform.Find("Body/OutLine").GetComponent<Image>();
        discount_Icon = transform.Find("Body/discount_Icon").GetComponent<Image>();
        discount_text = transform.Find("Body/discount_Icon/Text").GetComponent<Text>();
        soldOut_Icon = transform.Find("Body/soldOutText").GetComponent<Image>();
        small_icon = transform.Find("Body/jinbi").GetComponent<Image>();
        img_xiangou = transform.Find("Body/XiangouImg");
        XiangouText = transform.Find("Body/XiangouImg/XiangouText").GetComponent<Text>();
        m_needIcon = transform.Find("Body/needIcon").GetComponent<Image>();
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Body/soldOutText").GetComponent<Image>(), "common", "Nshop_saled");
        btnOpenPreview.onClick.AddListener(OpenClothesPreview);
        if (GameGlobal.currentLanguage == "Korean")
        {
            m_title.fontSize = 10;
        }
    }
    public void SetItemInfos(NodeMall node)
    {
        if (node == null)
        {
            return;
        }
        this.node = node;
        // If the goods config has no entry, this stops with the labels unchanged, although node is
        // already stored.
        goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(node.GoodsID);
        if (goodsNode == null)
        {
            return;
        }
        // A MallName of "-1" makes the title fall back to the goods title from config.
        string str = node.MallName != "-1" ? GameGlobal.GetLang(node.MallName) : GameGlobal.GetLang(goodsNode.Title);
        m_title.text = str;
        // Shows the sale price only when it differs from the original and is positive: OrigPrice
        // 100 with Price 80 shows 80, but Price 0 shows 100.
        m_price.text = ((node.OrigPrice != node.Price) && (node.Price > 0)) ? node.Price.ToString() : node.OrigPrice.ToString();
        m_icon.LoadSprite("goods", goodsNode.IconCode);
        // Items on the hot-sell tab use one currency icon, and every other tab uses the other.
        string sp_smallStr = node.FirstTabID != (int)RechardType.HotSell
            ? "Icon_shuijing" : "Icon_zuanshi";
        small_icon.LoadSprite("spineCommon",sp_smallStr);
        // The badge value is the sale-to-original ratio, so 80 of 100 gives 0.8; a value of 1
        // hides the badge.
        DisplayDiscountTag = ((node.OrigPrice != node.Price) && (node.Price > 0)) ? (node.Price * 1f / node.OrigPrice) : 1f; //UI显示折扣为1f
        // RefreshQuotaInfo recomputes this from the same quota count, so its result is the one
        // that stays.
        SoldOut = GlobalMethod.GetMallQuotaCount(node) != 0 ? false : true;
        RefreshQuotaInfo();
    }

    void OpenClothesPreview()
    {
        // Tapping the icon also raises ClickItem before any preview opens.
        OnPointerClick(null);
        if (node != null)
        {
            var xmlNode = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(node.GoodsID);
            // Opens the dress preview for clothing goods, or for goods listing at least two dress
            // suits.
            if (xmlNode != null || goodsNode.DressSuits.Count>=2)
            {
                UISystem.Push(new FashionDressContext(node.GoodsID));
            }
        }
    }

    /// <summary> 刷新礼包购买剩余次数 </summary>
    public void RefreshQuotaInfo()
    {
        // Clears the sold-out state first so that a restored quota can remove the badge.
        SoldOut = false;
        int count = GlobalMethod.GetMallQuotaCount(node);
        if (count < 0)
        {
            img_xiangou.gameObject.SetActive(false);
            XiangouText.text = string.Empty;
            return;
        }
        string sText = string.Empty;
        // All three limit periods use the same localized template; any other period leaves it
        // empty, which makes the count text empty too.
        switch (node.LimitTime)
        {
            case (int)ShopPacksRefreshType.Day:
                sText = GameGlobal.GetLang("限购{0}");
                break;
            case (int)ShopPacksRefreshType.Week:
                sText = GameGlobal.GetLang("限购{0}");
                break;
            case (int)ShopPacksRefreshType.Month:
                sText = GameGlobal.GetLang("限购{0}");
                break;
        }
        img_xiangou.gameObject.SetActive(true);
        XiangouText.text = string.Format(sText, count);
        // A zero count shows the sold-out badge, which also hides the limit badge shown just
        // above.
        if (count == 0)
        {
            SoldOut = true;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        GlobalMethod.PlayUISound("browse");
    }

    /// <summary> 是否精品套餐 </summary>
    public bool IsNeed
    {
        set
        {
            isNeed = value;
            m_needIcon.gameObject.SetActive(isNeed);
        }
    }

    /// <summary> 折扣Tag </summary>
    public float DisplayDiscountTag
    {
        set
        {
            if (value == 1f)
            {
                discount_text.text = string.Empty;
                discount_Icon.gameObject.SetActive(false);
            }
            else
            {
                discount_Icon.gameObject.SetActive(true);
            }
            // Formats the ratio in tenths: 0.75 shows as 7.5 followed by the localized discount
            // word.
            discount_text.text = string.Format("{0:N1}{1}", value * 10f, GameGlobal.GetLang("折"));
        }
    }

    /// <summary> 售罄Tag </summary>
    public bool SoldOut
    {
        set
        {
            soldOut = value;
            soldOut_Icon.gameObject.SetActive(value);
            img_xiangou.gameObject.SetActive(!value);
            XiangouText.gameObject.SetActive(!value);
        }
        get
        {
            return soldOut;
        }
    }
}
