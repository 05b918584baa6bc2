/// <summary>
/// 商店项
/// </summary>
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class MasterView_ShopCell : MonoBehaviour
{
    GameObject Selected;
    Transform IconPos;
    Text Name;
    Text PriceCount;
	public GameObject taskUI;
    public Image PriceCoin;
	Text XianGou;

    public MasterApprenticeShopNode config;
	GameObject xiangoubg;
	GameObject soldoutbg;
    [HideInInspector]
    public GoodNode Node;
    [HideInInspector]
    public GoodsData Data;

    [HideInInspector]
    public int Price;
	[HideInInspector]
	public string StrxianGou = string.Empty;

    /// <summary>
    /// Setting the config fills the whole cell. It finds the components, resolves the goods entry
    /// and a display item for GoodsID, and shows the NeedMasterApprentice price and the icon. Last,
    /// it refreshes the purchase limit.
    /// </summary>
    public MasterApprenticeShopNode Config
    {
        set
        {
            // Called first because the cell has no Awake, so the setter works on a freshly
            // instantiated cell.
            FindUIComponents();

            // Must be stored before RefreshQuotaInfo runs, since that method reads the limit
            // fields from config.
            config = value;

            int GoodsID = value.GoodsID;
            Node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(GoodsID);
			Data = GlobalMethod.GetDummyGoodsDataMu(GoodsID, 0, 0, 0);
            Name.text = GameGlobal.GetLang(Node.Title);

            Price = value.NeedMasterApprentice;
            PriceCount.text = Price.ToString();

            //set coin
			spriteLoaderExt.LoadSprite(PriceCoin, "goods", "65010");

			PackItem _pi = UIUtility.AddGoodsIcon(IconPos, Data, TipsSender.SysGifts, true, null, 1);
			_pi.OutlineImage = false;
			_pi.QualityImage = false;
			RefreshQuotaInfo();   
        }
    }

    /// <summary>
    /// Each reference is looked up only while it is still null, so repeated calls reuse the cached
    /// ones. PriceCoin and taskUI are public and are searched for only when not already assigned.
    /// </summary>
    private void FindUIComponents()
    {
        if (null == Selected)
            Selected = this.transform.Find("Selected").gameObject;

        if (null == IconPos)
            IconPos = transform.Find("IconPos").transform;

        if (null == Name)
            Name = transform.Find("Name").GetComponent<Text>();

        if (null == PriceCount)
            PriceCount = transform.Find("Price/Text").GetComponent<Text>();

        if (null == PriceCoin)
            PriceCoin = transform.Find("Price/Coin").GetComponent<Image>();

        if(null == XianGou)
        {
            XianGou = transform.Find("LimitBuy").GetComponent<Text>();
        }

        if(null == xiangoubg)
        {
            xiangoubg = transform.Find("xiangoubg").gameObject;
        }

        if(null == soldoutbg)
        {
            soldoutbg = transform.Find("soldoutbg").gameObject;
        }
		if(null == taskUI)
		{
			taskUI = transform.Find("TaskUI").gameObject;
		}

		LanguagesManager.Instance.OnLoadSprite(soldoutbg.GetComponent<Image>(), "common", "Nshop_saled");
    }

    public bool IsSelected
    {
        set
        { 
            Selected.SetActive(value);
            if (MasterView.playSound) GlobalMethod.PlayUISound("ui_4", "ui");
        }
    }

    /// <summary>
    /// 刷新配额信息，并获取下配额数据
    /// </summary>
    public int RefreshQuotaInfo()
    {
        int type = config.LimitType;
        switch (type)
        {
            // LimitType 0 means unlimited: the labels are cleared and 0 is returned without
            // reading BuyLimit. LimitType 1, 7 and 30 pick daily, weekly and monthly wording.
            case 0: XianGou.text = string.Empty; xiangoubg.SetActive(false); return 0; //不限购
            case 1:
                XianGou.text = GameGlobal.GetLang("限购");
                StrxianGou = GameGlobal.GetLang("每日限购:");
                xiangoubg.SetActive(true);
                break;  
            case 7: XianGou.text = GameGlobal.GetLang("限购"); StrxianGou = GameGlobal.GetLang("每周限购:"); xiangoubg.SetActive(true); break;
            case 30: XianGou.text = GameGlobal.GetLang("限购"); StrxianGou = GameGlobal.GetLang("每月限购:"); xiangoubg.SetActive(true); break;
        }
        string[] Quota = config.BuyLimit.Split(',');  //商品配额
        int goodsID = config.GoodsID;       //商品ID
        // BuyLimit holds one maximum per VIP level, separated by commas. For example, "5,10,20" at
        // VIP level 1 gives 10, and 3 already bought in MasterView.LimitData leaves 7.
        int NewPlayerURL = int.Parse(Quota[GameGlobal.Data.roleData.VIPLevel]);   //最大可购买数量
		int buyWeekNum = 0;
        if (MasterView.LimitData.TryGetValue(goodsID, out buyWeekNum))   //查询字典结构
        {
			NewPlayerURL -= buyWeekNum;        //已购买数量
        }
		XianGou.text += NewPlayerURL;
		// A remaining count of 0 or less swaps the limit label for the sold-out image; either way
		// the method returns the remaining count.
		if(NewPlayerURL>0)
		{
			XianGou.text = XianGou.text;
			XianGou.gameObject.SetActive(true);
			xiangoubg.gameObject.SetActive(true);
			soldoutbg.gameObject.SetActive(false);
		}
		else
		{
			XianGou.gameObject.SetActive(false);
			xiangoubg.gameObject.SetActive(false);
			soldoutbg.gameObject.SetActive(true);
		}
		StrxianGou = StrxianGou + NewPlayerURL;
        return NewPlayerURL;
    }
}
