/*
 * Computes gold shop maintenance costs from the GoldShopParam resource XML and runs the shop's
 * cash panel, which shows the shop's name, role name, time, shelf count, operating gold and daily
 * maintenance. ShopCash takes its parent ShopSonPage and grandparent PlayerShopUI in Awake and
 * sends two PlayerShop requests each time it is enabled. Its buttons set ShopSonPage.pSate to
 * switch pages. The withdraw button compares operating gold with ConfigGoldShopParam's total
 * running cost, and RefreshCashPage fills the texts from PlayerShop.ShopServerData.
 */
using TeldeRia.Common.Data;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ConfigGoldShopParam
{


    /// <summary>
    /// Holds the last total computed by Get_GoldMarketTotalRunMoney, which overwrites it on every
    /// call.
    /// </summary>
    public static int GoldMarketTotalRunMoney;
    /// <summary>
    /// 计算维护费,
    /// 黄金商铺每日维修费用 = C1+（额外开启货架n-4）*C2
    /// 表示基础维修费+增加的维修费*增加格子数
    /// </summary>
    /// <param name="increaseCell">增加格子数</param>
    /// <returns></returns>
    public static int Get_GoldMarketMaintenance(int increaseCell)
    {
        System.Xml.Linq.XElement GoldShopParam = GameGlobal.GetGameResXml("GoldShopParam");
        // Each Param element is picked by its Name attribute, giving C1 here and C2 on the next
        // line.
        System.Xml.Linq.XElement GoldMarketMaintenance = GameGlobal.GetXElement(GoldShopParam, "Param", "Name", "GoldMarketMaintenance");//基础维修费c1
        System.Xml.Linq.XElement addunlock = GameGlobal.GetXElement(GoldShopParam, "Param", "Name", "addunlock");//增加维修费c2


        int addunlockNum = GameGlobal.GetXElementAttributeInt(addunlock, "Value", -1);

        // The cost is C1 plus increaseCell times C2; for example, C1 = 100, C2 = 20 and
        // increaseCell = 3 give 100 + 3 * 20 = 160.
        var RunMonwyOneDay = GameGlobal.GetXElementAttributeInt(GoldMarketMaintenance, "Value", -1) + increaseCell *addunlockNum;


        return RunMonwyOneDay;
    }
    /// <summary>
    /// 总运营成本
    /// 黄金商铺总运营成本2=（C1+（额外开启货架n-4）*C2）*GoldMarketDays天数
    /// </summary>
    /// <param name="increaseCell"></param>
    /// <returns></returns>
    public static int Get_GoldMarketTotalRunMoney(int increaseCell)
    {
        // Rebuilds the same daily cost as Get_GoldMarketMaintenance from the config, then scales
        // it by the GoldMarketDays value.
        System.Xml.Linq.XElement GoldShopParam = GameGlobal.GetGameResXml("GoldShopParam");
        System.Xml.Linq.XElement GoldMarketMaintenance = GameGlobal.GetXElement(GoldShopParam, "Param", "Name", "GoldMarketMaintenance");//基础维修费c1
        System.Xml.Linq.XElement addunlock = GameGlobal.GetXElement(GoldShopParam, "Param", "Name", "addunlock");//增加维修费c2
        int addunlockNum = GameGlobal.GetXElementAttributeInt(addunlock, "Value", -1);

        var RunMonwyOneDay = GameGlobal.GetXElementAttributeInt(GoldMarketMaintenance, "Value", -1) + increaseCell * addunlockNum;


        System.Xml.Linq.XElement GoldMarketDays = GameGlobal.GetXElement(GoldShopParam, "Param", "Name", "GoldMarketDays");
        var TimeNum = GameGlobal.GetXElementAttributeInt(GoldMarketDays, "Value", -1);

        // For example, a daily cost of 160 and a GoldMarketDays value of 15 give 2400.
        var TotalRunMoney = RunMonwyOneDay * TimeNum;
        GoldMarketTotalRunMoney = TotalRunMoney;
        return TotalRunMoney;
    }
}


public class ShopCash : MonoBehaviour
{
    private Button TouruButton;
    private Button QuChuButton;
    private Button ShenheButton;
    private Button CloseButton;
    private Button ChangNameButton;
   
    private Text ShopName;
    private Text PlayerName;
    private Text DateNum;
    private Text ShangjiaNum;
    private Text Cash;
    private Text WeihuFei;

    private GameObject PlayerShopObj;
    [HideInInspector]
    public PlayerShopUI PlayerShop;
    [HideInInspector]
    public ShopSonPage ShopSonUI;
    private GameObject ShopSonObj; 
    /// <summary>
    /// This object must be a child of the ShopSonPage object, and that object a child of the
    /// PlayerShopUI object. Each Find name must match a child exactly.
    /// </summary>
    void Awake()
    {
        ShopSonObj = transform.parent.gameObject;
        ShopSonUI = ShopSonObj.GetComponent<ShopSonPage>();

        PlayerShopObj = ShopSonObj.transform.parent.gameObject;
        PlayerShop = PlayerShopObj.GetComponent<PlayerShopUI>();

        TouruButton = transform.Find("touruBtn").GetComponent<Button>();
        QuChuButton = transform.Find("getBtn").GetComponent<Button>();
        ShenheButton = transform.Find("shengheBtn").GetComponent<Button>();
        CloseButton = transform.Find("CloseBtn").GetComponent<Button>();
        // The lookup name ends in a space, so the child's name must end in one too.
        ChangNameButton = transform.Find("changeNameBtn ").GetComponent<Button>();


        ShopName = transform.Find("shopname02").GetComponent<Text>();
        PlayerName = transform.Find("shop02").GetComponent<Text>();
        DateNum = transform.Find("date02").GetComponent<Text>();
        ShangjiaNum = transform.Find("shangjia02").GetComponent<Text>();
        Cash = transform.Find("cash02").GetComponent<Text>();
        WeihuFei =transform.Find("cashDay02").GetComponent<Text>();
        // Localizes the child texts once all references are found.
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    /// <summary>
    /// Awake runs before this, so PlayerShop is already set, and shop data is requested again each
    /// time the panel is shown.
    /// </summary>
    void OnEnable()
    {
        Request();
    }

    void Start()
    {
        // Listeners are added in Start, which runs once, so enabling the panel again does not
        // stack them.
        TouruButton.onClick.AddListener(delegate ()
        {
            // takeCash is set to 1 for a deposit and -1 for a withdrawal before the page changes.
            PlayerShop.takeCash = 1;
            ShopSonUI.SetPageActive(ShopSonUI.pSate = ShopSonPage.PageState.IconInit);
        });

        QuChuButton.onClick.AddListener(delegate ()
        {
            PlayerShop.takeCash = -1;
            // The cell count is CellOwnNum minus numOwn, the same value RefreshCashPage passes for
            // the daily fee.
            var needGoldNum = ConfigGoldShopParam.Get_GoldMarketTotalRunMoney(ShopSonUI.CellOwnNum- ShopSonUI.numOwn);
            if (PlayerShop.ShopServerData.OperateGold >= needGoldNum)
            {
                // When GetoutLimit is at least GetMoneyTimes, a wait message is shown; otherwise
                // the Wuse page opens.
                if (PlayerShop.ShopServerData.GetoutLimit >= PlayerShop.GetMoneyTimes)
                {
                    var temphour = 23 - System.DateTime.Now.Hour;
                    // Counts minutes left until midnight; at 21:40, temphour is 2 and tempMinu is
                    // 60 - 40 + 120 = 140.
                    var tempMinu = 60 - System.DateTime.Now.Minute + temphour * 60;

                    HintMsgView.Hint(GameGlobal.GetLang("您还需") + tempMinu + GameGlobal.GetLang("分钟才能提取运营资金"));
                }
                else
                {
                    ShopSonUI.SetPageActive(ShopSonUI.pSate = ShopSonPage.PageState.Wuse);
                }
            }
            else
            {
                // Shown when operating gold is below the total running cost from the config.
                HintMsgView.Hint(GameGlobal.GetLang("运营资金少于15天维护费用，无法提取资金"));
            }
        });

        ShenheButton.onClick.AddListener(delegate ()
        {
            ShopSonUI.SetPageActive(ShopSonUI.pSate = ShopSonPage.PageState.InPutChange);
        });

        CloseButton.onClick.AddListener(delegate ()
        {
            // Only hides this object and leaves ShopSonUI.pSate unchanged.
            this.gameObject.SetActive(false);
        });

        ChangNameButton.onClick.AddListener(delegate ()
        {
            ShopSonUI.SetPageActive(ShopSonUI.pSate = ShopSonPage.PageState.ShopNameChange);
        });
    }

    public void RefreshCash(bool temp)
    {
    }

    public void RefreshCashPage(bool temp)
    {
        // Returns before Awake has set PlayerShop; after that, ShopServerData is read directly.
        if (null == PlayerShop)
        {
            return;
        }
        ShopName.text = GameGlobal.GetLang(PlayerShop.ShopServerData.ShopName);
        PlayerName.text = GameGlobal.GetLang(GameGlobal.FormatRoleName(GameGlobal.Data.roleData));
        ShangjiaNum.text = PlayerShop.ShangJia;

        long tempServerTimeCD = PlayerShop.ShopServerData.ShopTime;
        DateNum.text = TransformTimeFormat(tempServerTimeCD);
        
        Cash.text = PlayerShop.ShopServerData.OperateGold.ToString();
        WeihuFei.text = ConfigGoldShopParam.Get_GoldMarketMaintenance(ShopSonUI.CellOwnNum - ShopSonUI.numOwn).ToString(); //GoldShopParam配置表计算
    }

    void Request()
    {
        PlayerShop.PlayShopRequest(0,string.Empty);
        PlayerShop.SaleGoodDataRequest(4, 0, 0, 0, false);
        
    }
    public string TransformTimeFormat(long CDTime)
    {
        // ShopTime is taken as seconds and multiplied by 10,000,000 to get DateTime ticks, which
        // count from year 1, not 1970.
        System.DateTime inputTime2 = new System.DateTime(CDTime * 10000000);
        return inputTime2.ToString("yyyy-MM-dd HH:mm");
    }

}
