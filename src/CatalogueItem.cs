/*
 * Drives one cell in a goods catalogue or market list: it shows the item name tinted by quality, a
 * quality line, an icon, on-sale count, price, stack size, a follower bar and a remaining time.
 * Awake caches the children once; the binding, attention image, end time and attention button are
 * looked up as optional. Each fill method writes the data and then picks a display mode through
 * SetActive, which first hides every mode-dependent child through UnAliveObjs. SetItem and
 * SetCatagoryInfo use Search mode and SetSellItem uses UnReal. SetSellDetail sets no mode, so its
 * caller chooses one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
public class CatalogueItem : MonoBehaviour
{
    Text goodsName;
    Image m_Quality;
    Image _qualityLine;
    Text goodsNum;
    [HideInInspector]
    public Image GoodImg;
    Image goodConcer;
    Image SelectBak;
    Image BG;
    Image BG2;
    Image BG3;
    Text SellPriceLabel;
    Text SellNumLabel;
    [HideInInspector]
    public Image FocasSp;
    Image GoldSp;
    Image HuoBiBg;
    GameObject TaskUI;

    /// <summary>
    /// Set by SetSellItem before SetActive(UnReal) reads it, so the stack label shows only when
    /// more than one unit is sold.
    /// </summary>
    bool showNum;
    [HideInInspector]
    public int DataIndex;
    [HideInInspector]
    public int color;
    [HideInInspector]
    public int xmlColor;
    [HideInInspector]
    public int goodsId;
    [HideInInspector]
    public long goodDbid;
    [HideInInspector]
    public int sellNum;
    [HideInInspector]
    public int Index;
    [HideInInspector]
    public long Price;
    Text txtEndTime;
    Image imgAttention;
    Button btnAttention;
    GameObject Attention;
    public MarketGoodsData m_MarketGoodsData;

    public ShopGoods m_ShopGoods;

    /// <summary>
    /// Quality adjectives indexed by GoodsData.Quality, used as a name prefix for categories up to
    /// 25. The six entries cover qualities 0 to 5, and the last adds no prefix.
    /// </summary>
    private readonly string[] EquipHeadNames = { "普通的", "高级的", "稀有的", "英雄的", "传说的", string.Empty };
    /// <summary>
    /// -1 means no follower count has been given; the attention button then shows no hint.
    /// </summary>
    public int m_followRoleNum = -1;
    void Awake()
    {
        goodsName = transform.Find("name").GetComponent<Text>();
        goodsNum = transform.Find("num").GetComponent<Text>();
        GoodImg = transform.Find("goodsIcon").GetComponent<Image>();
        Transform transformBinding = GoodImg.transform.Find("Binding");
        if (null != transformBinding)
        {
            goodConcer = transformBinding.GetComponent<Image>();
        }
        SelectBak = transform.Find("seclect").GetComponent<Image>();
        SellPriceLabel = transform.Find("price").GetComponent<Text>();
        SellNumLabel = transform.Find("num2").GetComponent<Text>();
        FocasSp = transform.Find("xiangou").GetComponent<Image>();
        GoldSp = transform.Find("huobi").GetComponent<Image>();
        HuoBiBg = transform.Find("huobibg").GetComponent<Image>();

        Transform transformAtt = transform.Find("Attention/ImageAttentionIn");
        if (null != transformAtt)
        {
            imgAttention = transformAtt.GetComponent<Image>();
        }
        Transform transformEndTime = transform.Find("TextEndTime");
        if (null != transformEndTime)
        {
            txtEndTime = transformEndTime.GetComponent<Text>();
        }
        Attention = transform.Find("Attention").gameObject;
        Transform transformAttBtn = transform.Find("Attention/ButtonAttention");
        if (null != transformAttBtn)
        {
            btnAttention = transformAttBtn.GetComponent<Button>();
        }
        _qualityLine = transform.Find("QualityLine").GetComponent<Image>();
        m_Quality=transform.Find("Quality").GetComponent<Image>();
        TaskUI = transform.Find("TaskUI").gameObject;

        if (null != btnAttention)
        {
            btnAttention.onClick.AddListener(() =>
            {
                if (m_followRoleNum != -1)
                {
                    string txt = GameGlobal.GetLang("当前共有") + m_followRoleNum + GameGlobal.GetLang("个人关注了该物品");
                    HintMsgView.Hint(txt);
                }
                
            });
        }
        LanguagesManager.Instance.SetTextsInChildren(transform);
        LanguagesManager.Instance.OnLoadSprite(transform.Find("xiangou").GetComponent<Image>(), "common", "bq-gz", false, false);

    }

    void Start()
    {
      
    }

    public bool SelectStat
    {
        // The selection highlight's own active flag doubles as the selected state.
        get { return SelectBak.gameObject.activeSelf; }
        set { SelectBak.gameObject.SetActive(value); }
    }
    public bool TaskUIStat
    {
        set { TaskUI.SetActive(value); }
    }
    public void SetItem(string name, int num, int Goodsid, int Color, string icon)
    {

        GoodNode xmlGood = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Goodsid);
        goodsName.text = "<color=#" + xmlGood.GoodsColor + ">" + GameGlobal.GetLang(xmlGood.Title) + "</color>";
        //背包品级
        GlobalMethod.GetQualityLine(xmlGood.QualityID, _qualityLine);
        // A positive count and a zero or negative count are shown in different highlight colours,
        // with the same label.
        if (num > 0)
        {
            goodsNum.color = new Color(255f, 255f, 255f, 255f);
            goodsNum.text = GameGlobal.GetLang("在售") + string.Format(": <color=#ffb744>{0}</color>", num);
        }
        else
        {
            goodsNum.color = new Color(255f, 255f, 255f, 255f);
            goodsNum.text = GameGlobal.GetLang("在售") + string.Format(": <color=#ea2626>{0}</color>", num);
        }
        
        spriteLoaderExt.LoadSprite(GoodImg, "goods", icon, true, null, false);
        goodsId = Goodsid;
        color = Color;

        // Search mode shows the on-sale count and hides the price and currency.
        SetActive(CatalogueType.Search);
    }
	
    public void SetSellItem(string name, int num, GoodsData good,  int Color, int isFocas, int attentionNums, long price, long GoodsDbid, int xmlcolor, string icon)
	{
        if (good == null)
            return;
        GoodNode xmlGood = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        string strName = "<color=#" + xmlGood.GoodsColor + ">" + GameGlobal.GetLang(xmlGood.Title) + "</color>";
        if (xmlGood.Categoriy <= 25)
        {
            // For example, a category-10 item with Quality 2 gets the third adjective in front of
            // its title.
            strName = "<color=#" + xmlGood.GoodsColor + ">" + GameGlobal.GetLang(EquipHeadNames[good.Quality]) + GameGlobal.GetLang(xmlGood.Title) + "</color>";
        }
        goodsName.text = strName;
        //背包品级
        GlobalMethod.GetQualityLine(xmlGood.QualityID, _qualityLine);
        SellNumLabel.text = (num).ToString();
        showNum = num > 1;
        SellNumLabel.gameObject.SetActive(showNum);
        SellPriceLabel.text = GlobalMethod.ChangeNumColor(price);
        sellNum = num;
        goodsId = good.GoodsID;
        goodDbid = GoodsDbid;
        Price = price;
        color = Color;
        xmlColor = xmlcolor;
        spriteLoaderExt.LoadSprite(GoodImg, "goods", icon, true, null, false);
        if (null != goodConcer)
        {
            PackItem.SetPackItemSprite(good, goodConcer, false);
        }
        // Only the value 1 counts as focused; any other number is treated as not focused.
        bool isF = isFocas == 1 ? true : false;
        // SetActive(UnReal) turns the focus badge and attention widgets on, and the next two calls
        // then set their real state, so they must come after it.
        SetActive(CatalogueType.UnReal);
        SetXiangou(isF);
        SetUpAttentionNums(attentionNums, 10);
        m_followRoleNum = attentionNums;
	}
    /// <summary>
    /// 设置剩余时间
    /// </summary>
    /// <param name="ticks"></param>
    void SetTime(long ticks)
    {
        // The value is treated as a count of seconds and shown as hours and minutes, with seconds
        // dropped. For example, 3725 shows "01:02", and the default 10000 shows "02:46".
        Int32 totalSeconds = (Int32)ticks;
        Int32 showMinutes = totalSeconds % 3600 / 60;
        Int32 showHour = totalSeconds / 3600;
        txtEndTime.text = String.Format("{0:D2}:{1:D2}", showHour, showMinutes);
    }
    public void SetCatagoryInfo(int goodsID, int sellNums)
    {
        GoodNode xmlGood = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsID);
        string Icon = xmlGood.IconCode;
        goodsName.text = "<color=#" + xmlGood.GoodsColor + ">" + GameGlobal.GetLang(xmlGood.Title) + "</color>";
        //背包品级
        GlobalMethod.GetQualityLine(xmlGood.QualityID, _qualityLine);
        if (sellNums > 0)
        {
            goodsNum.color = new Color(255f, 255f, 255f, 255f);
            goodsNum.text = GameGlobal.GetLang("在售") + string.Format(": <color=#ffb744>{0}</color>", sellNums);
        }
        else
        {
            goodsNum.color = new Color(255f, 255f, 255f, 255f);
            goodsNum.text = GameGlobal.GetLang("在售") + string.Format(": <color=#ea2626>{0}</color>", sellNums);
        }
        spriteLoaderExt.LoadSprite(GoodImg, "goods", Icon, true, null, false);
        SetActive(CatalogueType.Search);
    }

    /// <summary>
    /// 详细该物品信息
    /// </summary>
    public void SetSellDetail(GoodsData good, int isFocas, long price, int attentionNums, long ticks = 10000L)
    {
        if (good == null)
            return;
        GoodNode xmlGood = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        string Icon = xmlGood.IconCode;
        goodsName.text = "<color=#" + xmlGood.GoodsColor + ">" + GameGlobal.GetLang(xmlGood.Title) + "</color>";
        //背包品级
        GlobalMethod.GetQualityLine(xmlGood.QualityID, _qualityLine);
        SellPriceLabel.text = GlobalMethod.ChangeNumColor(price);
        spriteLoaderExt.LoadSprite(GoodImg, "goods", Icon, true, null, false);
        if (null != goodConcer)
        {
            PackItem.SetPackItemSprite(good, goodConcer, false);
        }
        SetUpAttentionNums(attentionNums, 10);
        SetTime(ticks);
    }
    /// <summary>
    /// Fill is the follower count over allNums, capped at 1: 3 of 10 gives 0.3, and 12 gives a full
    /// bar. A negative count hides the whole attention group.
    /// </summary>
    public void SetUpAttentionNums(int attentionsNums, int allNums = 10)
    {
        if (null != imgAttention)
        {
            m_followRoleNum = attentionsNums;
            Attention.gameObject.SetActive(attentionsNums >= 0);
            imgAttention.gameObject.SetActive(true);
            float howMuch = 0;

            if (attentionsNums < allNums)
            {
                howMuch = attentionsNums / (float)allNums;
            }
            else if (attentionsNums >= allNums)
            {
                howMuch = 1;
            }
            imgAttention.fillAmount = howMuch;
        }
    }
	public void SetColor()
	{
	}

	public void SetListIndex(int index)
	{
		Index = index;
	}

	public void SetXiangou(bool IsFocas)
	{
        FocasSp.gameObject.SetActive(IsFocas);
	}

	public void SetActive(CatalogueType type)
	{
        UnAliveObjs();
		// UnReal shows price, currency, focus and attention for a listed sale. Trade also shows
		// the end time but leaves the focus badge and stack label hidden.
		switch (type) {
		case CatalogueType.Search:
			goodsNum.gameObject.SetActive (true);
            HuoBiBg.gameObject.SetActive(false);
            GoldSp.gameObject.SetActive(false);
            SellPriceLabel.gameObject.SetActive(false);			
			break;

		case CatalogueType.UnReal:
            SellPriceLabel.gameObject.SetActive(true);
            SellNumLabel.gameObject.SetActive(showNum);
            HuoBiBg.gameObject.SetActive(true);
            FocasSp.gameObject.SetActive(true);
            GoldSp.gameObject.SetActive(true);
            Attention.SetActive(true);
            imgAttention.gameObject.SetActive(true);
            btnAttention.gameObject.SetActive(true);
			break;

        case CatalogueType.Trade:
            txtEndTime.gameObject.SetActive(true);
            Attention.SetActive(true);
            imgAttention.gameObject.SetActive(true);
            btnAttention.gameObject.SetActive(true);
            HuoBiBg.gameObject.SetActive(true);
            GoldSp.gameObject.SetActive(true);
            SellPriceLabel.gameObject.SetActive(true);
            break;
		}
	}

    /// <summary>
    /// Resets every mode-dependent child to hidden, so each mode only needs to turn on what it
    /// shows.
    /// </summary>
    void UnAliveObjs()
    {
        goodsNum.gameObject.SetActive(false);
        SellNumLabel.gameObject.SetActive(false);
        HuoBiBg.gameObject.SetActive(false);
        GoldSp.gameObject.SetActive(false);
        SellPriceLabel.gameObject.SetActive(false);
        FocasSp.gameObject.SetActive(false);
        imgAttention.gameObject.SetActive(false);
        txtEndTime.gameObject.SetActive(false);
        Attention.SetActive(false);
        btnAttention.gameObject.SetActive(false);
    }

	
	public void SetIndex(int value)
	{
		DataIndex = value;
	}

	public void OnClickIcon(GameObject go)
	{
	}

}
