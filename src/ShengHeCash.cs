/*
 * Panel that lists PlayerShopUI.CheckGold records as selectable ShenheItem rows. Awake finds the
 * parent ShopSonPage and the grandparent PlayerShopUI in the hierarchy, and every enable asks
 * PlayerShopUI for the data. Refresh reads the period setting from config and rebuilds the list
 * from whatever CheckGold holds. Selection keeps one row highlighted, and closing returns the shop
 * page to its main state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Client.Module.GUI;
public class ShengHeCash : MonoBehaviour {

    private GameObject ShopPage;
    [HideInInspector]
    public ShopSonPage ShopSonUI;

    private GameObject PlayerShopPage;
    [HideInInspector]
    public PlayerShopUI PlayerShop;

    private Button Close;

    private GameObject shenheItemObj;
    /// <summary>
    /// The prefab is loaded on first use, then instantiated once for each row.
    /// </summary>
    GameObject ShenheItemObj
    {
        get
        {
            if (shenheItemObj == null)
            {
                shenheItemObj = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/ShenheItem");
            }
            return shenheItemObj;
        }
    }

    private GameObject Content_Item;

    void Awake()
    {
        Content_Item = transform.Find("ItemPanel/Scroll View/Viewport/Content").gameObject;
        // Expects to sit under a ShopSonPage whose own parent holds PlayerShopUI; references that
        // are already set are kept.
        ShopPage = transform.parent.gameObject;
        if (null == ShopSonUI)
        {
            ShopSonUI = ShopPage.GetComponent<ShopSonPage>();
        }

        PlayerShopPage = ShopPage.transform.parent.gameObject;
        if (null == PlayerShop)
        {
            PlayerShop = PlayerShopPage.GetComponent<PlayerShopUI>();
        }

        Close = transform.Find("CloseBtn").GetComponent<Button>();
        Close.onClick.AddListener(() => { OnClickCloseBtn(); });

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }


    void OnEnable()
    {
        // Data is requested on every enable, so reopening the panel fetches it again.
        Request();

    }

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// 请求审核数据
    /// </summary>
    void Request()
    {
        if (null != PlayerShop)
        {
            PlayerShop.ShengHeCashRequest();
        }
    }
    /// <summary>
    /// 初始化界面信息
    /// </summary>
    public void Refresh()
    {
        DataManange();
        SetUI();
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    public void DataManange()
    {
        // If GoldShopParam can't be loaded, Period keeps its previous value; -1 is the default
        // passed for the Value attribute.
        System.Xml.Linq.XElement nodeXml = GameGlobal.GetGameResXml("GoldShopParam");
        if (nodeXml == null)
            return;
        System.Xml.Linq.XElement periodNode = GameGlobal.GetXElement(nodeXml, "Param", "Name", "GoldMarketCheckTime");
        Period = GameGlobal.GetXElementAttributeInt(periodNode, "Value", -1);
    }
    [HideInInspector]
    public int Period;
    /// <summary>
    /// 设置面板信息
    /// </summary>
    void SetUI()
    {
        string dateStart = string.Empty;
        string dateEnd = string.Empty;
        // GetComponentsInChildren includes Content_Item itself, so the name check keeps the
        // container while the rows below it are destroyed. Destroy takes effect at the end of the
        // frame, after the new rows have been added.
        Transform[] Panel = Content_Item.GetComponentsInChildren<Transform>();
        if (null != Panel)
        {
            for (int i = Panel.Length - 1; i >= 0; i--)
            {
                if (!Panel[i].gameObject.name.Equals("Content"))
                {
                    Destroy(Panel[i].gameObject);
                }
            }
        }


        // Each row's click passes the row, wrapped in a one-element array, to OnClickBanner; both
        // times go through TransformTimeFormat.
        if (null != PlayerShop.CheckGold)
        {
            for (int i = 0; i < PlayerShop.CheckGold.Count; i++)
            {
                ShenheItem SI = Instantiate<GameObject>(ShenheItemObj).GetComponent<ShenheItem>();
                object[] ob = { SI };
                SI.GetComponent<Button>().onClick.AddListener(() => { OnClickBanner(SI.gameObject, ob); });
                dateEnd = TransformTimeFormat(PlayerShop.CheckGold[i].EndTime);
                dateStart = TransformTimeFormat(PlayerShop.CheckGold[i].StartTime);
                SI.SetItem(PlayerShop.CheckGold[i].CheckGold.ToString(), dateStart, dateEnd, PlayerShop.CheckGold[i].id, i);
                SI.transform.SetParent(Content_Item.transform);
                SI.transform.localPosition = Vector3.zero;
                SI.transform.localScale = Vector3.one;
            }
            // The container is sized for the row count plus one.
            Content_Item.GetComponent<ContentComponent>().UpdateWidthOrHeightAccordingNum(PlayerShop.CheckGold.Count + 1);
        }

    }

    private ShenheItem CurItem;
    /// <summary>
    /// 选择商品
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="s"></param>
    public void OnClickBanner(GameObject btn, object[] s)
    {
        // Deselects the previously chosen row before selecting the new one; clicking the same row
        // again leaves it selected.
        ShenheItem si = s[0] as ShenheItem;
        if (null == CurItem)
        {
            CurItem = si;
            CurItem.SetSecleced(true);
        }
        else
        {
            CurItem.SetSecleced(false);
            CurItem = si;
            CurItem.SetSecleced(true);
        }
    }

    public void OnClickCloseBtn()
    {
        this.gameObject.SetActive(false);
        // The assignment sets pSate to Page_Main and passes that same value to SetPageActive.
        ShopSonUI.SetPageActive(ShopSonUI.pSate = ShopSonPage.PageState.Page_Main);
    }

    /// <summary>
    /// 转换格式
    /// </summary>
    /// <param name="CDTime"></param>
    /// <returns></returns>
    public string TransformTimeFormat(long CDTime)
    {
        // Treats CDTime as seconds since 0001-01-01, at 10,000,000 ticks per second, with no
        // time-zone conversion. Example: 86400 gives "0001-01-02 00:00".
        System.DateTime data = new System.DateTime(CDTime * 10000000);
        return data.ToString("yyyy-MM-dd HH:mm");
    }

    public long ComputeTime(long CDTime)
    {
        // Subtracts Period hours expressed in seconds: a Period of 24 removes 86,400, while the -1
        // default adds 3,600 instead.
        long realTime = Period * 60;
        long realTime2 = realTime * 60;
        long time = CDTime - realTime2;

        return time;
    }
 
}
