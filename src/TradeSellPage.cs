/*
 * Builds and drives the sell tab of a crystal trading window. Refresh reads goods entries from the
 * DiamondMarket resource XML and keeps those with CanSell set to 1 that the bag holds. It lays
 * them out as pooled SellItem icons, then selects one, which fills the right-hand detail panel and
 * requests market data for that goods id. The plus, minus and keyboard paths all change one shared
 * quantity, clamp it to the bag count and redraw the total price. Selling sends the bag item's db
 * id, the quantity and the expected total; the reply on server message 926 shows the outcome and
 * calls Refresh again.
 */
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using System.Text;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.Client.Module.GUI;


public class TradeSellPage : MonoBehaviour
{
    /// <summary>
    /// Parent trade window, set from outside this class; only the two request helpers read its
    /// pState and call DiamondTradeRequest.
    /// </summary>
    [HideInInspector]
    public DiamondTradeUI DUI;

    GameObject SellContent;                 //出售物品的容器
    Text ItemContent;                       //出售物品的描述
    Text PriceUPOrDown;                     //物品涨幅
    Text SellNum;                           //出售数量
    Text TotalPrice;                        //总价格
    Text ItemName;                          //物品名称

    Button SellButton;                      //出售按钮
    Button Plus;                            //数量加减按钮
    Button Redus;                           //数量减按钮
    Image Plus_img;                         //加减按钮置灰
    Image Redus_img;                        //减按钮置灰
    InputField InputNum;                    //输入框按钮
    Image upOrdown;                         //上升或下降

    GameObject RightPage;                   //右侧区域
    Text NotForSell;                        //没有可出售物品的提示
    Text NotForSell02;                      //没有可出售物品的提示

    GameObject item;                        //单个出售物品
    GameObject upOrdownGameObj;             //上升或者下降gameObj
    Transform line1;
    Transform line2;

    [HideInInspector]
    public List<DiamondMarketData> DMDataList;      //通过网络得到的水晶市场数据
    /// <summary>
    /// One entry per sellable goods id, built by DataManage; a SellItem's DataIndex is its position
    /// in this list, so icons and list must come from the same refresh.
    /// </summary>
    [HideInInspector]
    public List<DiamondTradeUI.SellData> SellDataList;

    //临时xml的检查
    [HideInInspector]
    List<XElement> goodsList = new List<XElement>();

    [HideInInspector]
    public Dictionary<int, SellItem> SellDic;           //出售物品字典
    /// <summary>
    /// Every SellItem this page has created; it only grows, and the first Count entries receive the
    /// current refresh's data in order.
    /// </summary>
    [HideInInspector]
    public List<SellItem> SellList;

    //一些状态

    int CurMaxSellNum = 1;          //当前最大出售数量

    int GoodItemNum;                //物品个数
    /// <summary>
    /// Highlighted icon whose DataIndex and Owned bound the quantity, so it must be set through
    /// SetSellect before any quantity handler runs.
    /// </summary>
    SellItem CurSellItem;           //当前出售物品

    /// <summary>
    /// Market data keyed by goods id; the detail panel looks the selected goods up here and skips
    /// the price display when no entry exists.
    /// </summary>
    public Dictionary<int, DiamondMarketData> CurDmdDict = new Dictionary<int, DiamondMarketData>();
    /// <summary>
    /// Market entry for the selected goods; while null the price labels are left as they are and a
    /// sell request carries a total of 0.
    /// </summary>
    [HideInInspector]
    public DiamondMarketData CurDmd;

    /// <summary>
    /// Index of the goods in the last sell request, or -1 when none is set or the whole stack was
    /// sold.
    /// </summary>
    int CurGoodIndex = -1;

    /// <summary>
    /// Goods id to reselect after a refresh; 0 means none, and AddGoodItem then falls back to the
    /// first icon.
    /// </summary>
    int CurGoodsId { get; set; }

    GameObject sellItemPrefab;          //物品预制体

    /// <summary>
    /// Loads the SellItem prefab from Resources on first access and caches it in sellItemPrefab.
    /// </summary>
    GameObject SellItemPrefab
    {
        get
        {
            if (sellItemPrefab == null)
            {
                sellItemPrefab = Resources.Load<GameObject>("View/SellItem");
            }
            return sellItemPrefab;
        }
    }

    GameObject KeyBordPoint; // 键盘的Point

    /// <summary>
    /// Icon pool from the previous layout: AddGoodItem hides all of them, takes from the front as
    /// it needs icons, then refills it with every object in SellList.
    /// </summary>
    List<GameObject> list = new List<GameObject>();

    bool started;

    /// <summary>
    /// Creates the collections and resolves each child widget by hierarchy path, so a renamed child
    /// makes Find return null and the next member access throws here; it also writes localized text
    /// into the static labels.
    /// </summary>
    void Awake()
    {
        SellDic = new Dictionary<int, SellItem>();
        SellList = new List<SellItem>();

        DMDataList = new List<DiamondMarketData>();
        SellDataList = new List<DiamondTradeUI.SellData>();

        goodsList = new List<XElement>();

        RightPage = transform.Find("rightPage").gameObject;

        KeyBordPoint = transform.Find("KeyBordPoint").gameObject;

        NotForSell = transform.Find("Label").GetComponent<Text>();
        NotForSell02 = transform.Find("Label02").GetComponent<Text>();

        SellContent = transform.Find("ItemPanel/Scroll View/Viewport/Content").gameObject;

        ItemContent = transform.Find("rightPage/Scroll View/Viewport/Content/des").GetComponent<Text>();
        ItemContent.text = string.Empty;

        PriceUPOrDown = transform.Find("rightPage/UpOrDown/Label").GetComponent<Text>();
        SellNum = transform.Find("rightPage/plusOrSubtract/Btn/Input/Text").GetComponent<Text>();
        TotalPrice = transform.Find("rightPage/totale/Btn/num").GetComponent<Text>();

        ItemName = transform.Find("rightPage/title").GetComponent<Text>();
        ItemName.text = string.Empty;

        upOrdown = transform.Find("rightPage/UpOrDown/icon").GetComponent<Image>();

        item = transform.Find("rightPage/item").gameObject;
        upOrdownGameObj = transform.Find("rightPage/UpOrDown").gameObject;

        SellButton = transform.Find("rightPage/SellBtn").GetComponent<Button>();

        Plus = transform.Find("rightPage/plusOrSubtract/Btn/Plus").GetComponent<Button>();
        Redus = transform.Find("rightPage/plusOrSubtract/Btn/Sub").GetComponent<Button>();
        Plus_img = Redus.transform.GetComponent<Image>();
        Redus_img = Redus.transform.GetComponent<Image>();

        InputNum = transform.Find("rightPage/plusOrSubtract/Btn/Input").GetComponent<InputField>();

        line1 = transform.Find("rightPage/title_01");
        line2 = transform.Find("rightPage/title_02");

        transform.Find("rightPage/plusOrSubtract/Btn/Text").GetComponent<Text>().text = GameGlobal.GetLang("数量");
        transform.Find("rightPage/totale/Btn/Text").GetComponent<Text>().text = GameGlobal.GetLang("总价");
        transform.Find("rightPage/SellBtn/Text").GetComponent<Text>().text = GameGlobal.GetLang("出售");
        transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("您当前没有物品可以出售");
        transform.Find("Label02").GetComponent<Text>().text = GameGlobal.GetLang("请选择左侧物品进行出售");
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
        
    }

    /// <summary>
    /// Hooks the three buttons, the keyboard trigger and the handler for server message 926, then
    /// does the first Refresh; Awake has already resolved every widget these use.
    /// </summary>
    void Start()
    {
        started = true;
        SellButton.onClick.AddListener(() => { OnClickSellBtn(SellButton.gameObject); });
        Plus.onClick.AddListener(() => { OnClickPlusBtn(Plus.gameObject); });
        Redus.onClick.AddListener(() => { OnClickReduceBtn(Redus.gameObject); });

        //数字输入框点击
        EventTriggerListener.Get(InputNum.gameObject).onClick = OnClickNumInPutBtn;

        MonoEventManager.AddServerMsgListener(gameObject, 926, SellGoodDataReceive);

        Refresh();
    }

    void OnEnable()
    {
        
    }

    /// <summary>
    /// Clearing the remembered selection makes the next refresh start on the first icon unless
    /// JiaoYi_Id.diamondSelectId names another goods id.
    /// </summary>
    void OnDisable()
    {
        CurGoodsId = 0;
        CurGoodIndex = -1;
    }

    /// <summary>
    /// Order matters: GetXml fills goodsList, DataManage filters it into SellDataList, and
    /// AddGoodItem lays out icons from SellDataList.
    /// </summary>
    public void Refresh()
    {
        GetXml();
        DataManage();
        AddGoodItem();
    }

    /// <summary>
    /// Walks BigButton entries with ids 1, 2, 3 and so on until one is missing, appending every
    /// child element of each to goodsList; ids 1, 2 and 4 would read only 1 and 2.
    /// </summary>
    public void GetXml()
    {
        goodsList.Clear();

        //获取临时主界面数据
        XElement ele = GameGlobal.GetGameResXml("DiamondMarket");

        bool isFind = true;
        int ii = 0;

        while (isFind)
        {
            ii++;
            XElement item = null;
            item = GameGlobal.GetXElement(ele, "DiamondMarket", "BigButton", ii.ToString());

            if (item == null)
            {
                isFind = false;
                break;
            }

            List<XElement> eleItem = GameGlobal.GetXElementList(item, "*");

            for (int i = 0; i < eleItem.Count; i++)
            {
                goodsList.Add(eleItem[i]);
            }
        }
    }

    /// <summary>
    /// Rebuilds SellDataList from goodsList; a missing CanSell attribute reads as -1 and is skipped
    /// like any value other than 1.
    /// </summary>
    public void DataManage()
    {
        GoodItemNum = goodsList.Count;

        if (DMDataList != null)
        {
            DMDataList.Clear();
        }

        if (SellDataList != null)
        {
            SellDataList.Clear();
        }


        int goodsID = 0;
        int canSell = 0;
        int count = 0;

        for (int ii = 0; ii < GoodItemNum; ii++)
        {
            goodsID = GameGlobal.GetXElementAttributeInt(goodsList[ii], "GoodsID", -1);

            canSell = GameGlobal.GetXElementAttributeInt(goodsList[ii], "CanSell", -1);

            //是否可以出售 
            if (canSell != 1)
            {
                continue;
            }

            //得到包裹物品 【完全包括现在物品，允许和禁止交易， ， 但目前不能显示绑定物品的具体数量】
            //背包包含的物品数量
            //加入可交易禁止交易
            count = GlobalMethod.GetGoodsAllNumByID(goodsID);

            // A goods id with no copies in the bag is dropped, so a stack sold out disappears from
            // the list on the next refresh.
            if (count <= 0)            //背包中必须包含此物品
            {
                continue;
            }

            // 实例化出售数据
            DiamondTradeUI.SellData sData = new DiamondTradeUI.SellData();

            sData.goodid = goodsID;
            sData.count = count;
            //是否绑定
            GoodsData data = GlobalMethod.GetIsBindGoodsDataByID(goodsID);
            sData.goodbid = data.Id;
            //获得物品表数据
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsID);

            sData.name = GameGlobal.GetLang(goodNode.Title);

            SellDataList.Add(sData);
        }
    }

    //水晶交易显示物品逻辑【包括可供出售、禁止出售、仅可购买三种情况】
    public void AddGoodItem()
    {
        //赛在添加新物品之前将游戏下面的Item全部隐藏
        for (int i = 0; i < list.Count; i++)
        {
            // Hides every pooled icon first; ones not reused below stay hidden, e.g. 6 old icons
            // and 4 entries leave the last 2 inactive.
            list[i].SetActive(false);
        }

        //如果要出售的物品表中的物品大于0，显示所有的，否则隐藏
        item.SetActive(SellDataList.Count > 0);
        upOrdownGameObj.SetActive(SellDataList.Count > 0);

        // Icons come from the pool first and are only created through UIManager once the pool is
        // empty, each new one being appended to SellList.
        if (SellDataList.Count > 0)
        {
            line1.gameObject.SetActive(true);
            line2.gameObject.SetActive(true);
            NotForSell.gameObject.SetActive(false);
            NotForSell02.gameObject.SetActive(false);

            string path = string.Empty;

            SellItem sellitem;

            for (var i = 0; i < SellDataList.Count; i++)
            {
                //生成图标实例
                GameObject tempItem;

                // Item data is fetched by the stored bag db id, while the icon code comes from the
                // goods table through that item's GoodsID.
                GoodsData data = GameGlobal.GetGoodsDataByDbID(SellDataList[i].goodbid);

                if (list.Count > 0)
                {
                    sellitem = list[0].GetComponent<SellItem>();
                    sellitem.gameObject.SetActive(true);
                    list.RemoveAt(0);
                }
                else
                {
                    tempItem = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/SellItem");
                    sellitem = tempItem.GetComponent<SellItem>();
                    SellList.Add(sellitem);
                }

                GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);

                // A per-iteration copy is captured because sellitem is declared outside the loop;
                // capturing it directly would make every listener see the last icon.
                var sellTemp = sellitem;
                sellitem.GetComponent<Button>().onClick.RemoveAllListeners();
                sellitem.GetComponent<Button>().onClick.AddListener(() => { OnClickGoodIcon(sellTemp.gameObject, new object[] { sellTemp }); });
                // Old listeners were removed first so a reused icon fires once; i becomes the
                // icon's data index into SellDataList, and path stays empty.
                sellitem.SetData(data, path, i, SellDataList[i].name, SellDataList[i].count, goodNode.IconCode);
                sellitem.transform.SetParent(this.SellContent.transform);
                sellitem.transform.localPosition = Vector3.zero;
                sellitem.transform.localScale = Vector3.one;
            }

            // Rebuilds the pool from every created icon, including those just used, so the next
            // refresh can reuse all of them.
            list.Clear();
            for (int i = 0; i < SellList.Count; i++)
            {
                list.Add(SellList[i].gameObject);
            }
            // A JiaoYi_Id selection other than -1 overrides the remembered goods id.
            int temp = JiaoYi_Id.diamondSelectId;

            if (temp != -1)
            {
                CurGoodsId = temp;
            }

            // The remembered goods is reselected when an icon with that id exists; otherwise
            // SellList[0] is chosen, which always receives entry 0 of this refresh.
            SellItem currentSellItem = SellList.Find(c => c.goodsid == CurGoodsId);
            if (CurGoodsId != 0 && currentSellItem != null)
            {
                OnClickGoodIcon(currentSellItem);
            }
            else
            {
                OnClickGoodIcon(SellList[0]);
            }

            //重置容器
            SellContent.GetComponent<ContentComponent>().UpdateWidthOrHeightAccordingNum(Mathf.CeilToInt(SellDataList.Count / 5) + 1);
            // The content size was set from Count / 5 in integer division plus 1, e.g. 7 entries
            // give 2; the scroll content then goes back to local position zero.
            SellContent.transform.localPosition = Vector2.zero;
        }
        else
        {
            //如果当前没有出售的物品
            InputNum.text = "0";
            // With nothing to sell the counters read zero and the hint labels replace the title
            // lines; the quantity handlers check those hint labels and do nothing while they show.
            TotalPrice.text = GlobalMethod.ChangeNumColor(0);
            PriceUPOrDown.text = string.Empty;

            NotForSell.gameObject.SetActive(true);
            NotForSell02.gameObject.SetActive(true);

            line2.gameObject.SetActive(false);


            line1.gameObject.SetActive(false);


            NotForSell.text = GameGlobal.GetLang("您当前没有物品可以出售");

            NotForSell02.text = GameGlobal.GetLang("请点击左侧物品进行出售");

            ItemName.text = string.Empty;
            ItemContent.text = string.Empty;
        }
    }

    //物品数量输入框点击
    public void OnClickNumInPutBtn(GameObject go)
    {
        // The visible no-items label is the guard, since without entries there is no CurSellItem
        // to bound the keyboard.
        if (NotForSell.gameObject.activeSelf)
        {
            return;
        }

        SellNum.text = "1";
        // 打开数字键盘
        NumberKeyboardUI numKB = UIUtility.AddNumberKeyboard(KeyBordPoint.transform);
        // The keyboard range runs from 0 to the selected icon's owned count, and each entered
        // value passes through NumValue.
        numKB.OpenKeyboardUI(0, CurSellItem.Owned, i =>
        {
            NumValue(i);
        }, SellNum);
    }

    /// <summary>
    /// A value of -1 keeps the text already in SellNum; either way the text is reparsed and clamped
    /// by OnClickInputNum.
    /// </summary>
    public void NumValue(int value)
    {
        if (value != -1)
        {
            SellNum.text = value.ToString();
            OnClickInputNum(SellNum.text);
        }
        else
        {
            OnClickInputNum(SellNum.text);
        }
    }

    /// <summary>
    /// 水晶交易的物资样本管理【物品公共数据的处理和请求】
    /// </summary>
    public void RefreshRightPage(SellItem sellitem)
    {
        // DataIndex ties the icon to its SellDataList entry, so this must run against the list the
        // icons were built from.
        var tempData = SellDataList[sellitem.DataIndex];
        GoodsData goodData = GameGlobal.GetGoodsDataByDbID(SellDataList[sellitem.DataIndex].goodbid);

        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(SellDataList[sellitem.DataIndex].goodid);

        ItemName.text = GameGlobal.GetLang(goodNode.Title);

        // Literal backslash-r-backslash-n sequences in the localized description become real line
        // breaks.
        ItemContent.text = GameGlobal.GetLang(goodNode.Description).Replace("\\r\\n", "\r\n");

        Image icon = item.transform.Find("icon").GetComponent<Image>();

        GlobalMethod.AsynLoadSprite(icon, "goods", goodNode.IconCode);

        GlobalMethod.GetQualityLine(goodData.Quality, item.GetComponent<Image>());

        // Plus and minus states are set before the market lookup, so they update even when no
        // market data exists for this goods.
        checkIsMinOrMax();
        //价格改变以及出售按钮控制

        CurDmd = CurDmdDict.ContainsKey(tempData.goodid) ? CurDmdDict[tempData.goodid] : null;
        if (CurDmd == null)
        {
            return;
        }
        SetRightPage();
    }

    /// <summary>
    /// With no remembered goods it takes the first entry's id, and it only redraws when CurDmdDict
    /// holds market data for that id.
    /// </summary>
    public void RefreshPrice()
    {
        if (CurGoodsId == 0 && SellDataList.Count > 0)
        {
            CurGoodsId = SellDataList[0].goodid;
        }

        if (SellDataList.Count > 0 && CurDmdDict.ContainsKey(CurGoodsId))
        {
            CurDmd = CurDmdDict[CurGoodsId];
            SetRightPage();
        }
    }

    /// <summary>
    /// A rate of zero or more uses the first arrow sprite and red text, a negative rate the second
    /// sprite and green text; the rate is multiplied by 100, so 0.5 shows as 50%. The total starts
    /// at the unit price because the quantity is reset to 1.
    /// </summary>
    void SetRightPage()
    {
        if (CurDmd.floatingRate >= 0)
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(upOrdown, "common", "IconBG_SArrow");
        }
        else if (CurDmd.floatingRate < 0)
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(upOrdown, "common", "IconBG_SArrow1");
        }

        string color = CurDmd.floatingRate >= 0 ? "ed4343" : "1df26d";

        string rateText = string.Format("{0}%", CurDmd.floatingRate * 100);

        PriceUPOrDown.text = GlobalMethod.ChangeStrColor(rateText, color);

        TotalPrice.text = GlobalMethod.ChangeNumColor(CurDmd.price);
        CurMaxSellNum = 1;
        SellNum.text = "1";
    }

    //文本输入框改变
    public void OnClickInputNum(string value)
    {

        // Strips leading zeros, parses the rest as the quantity and clamps it to the bag count;
        // when nothing is left, as from "0" or "00", the quantity becomes 1.
        string str = value;

        char[] charArr = str.ToCharArray();
        List<char> CharList = new List<char>(charArr);

        // count ends as the number of leading zeros minus one, because only a zero at index 0
        // starts the run: "007" gives 1 so two characters are removed leaving "7", and "100" gives
        // -1 so nothing is removed.
        int count = -1; //计数值不为负数
        bool FindStart = false;  //是否发现首个0
        for (int i = 0; i < CharList.Count; i++)
        {
            if (int.Parse(CharList[i].ToString()) == 0 && i == 0)
            {
                count++;
                FindStart = true;
            }
            else
            {
                if (FindStart)
                {
                    if (int.Parse(CharList[i].ToString()) == 0)
                    {
                        count++;
                        FindStart = true;
                        continue;
                    }
                }
                if (FindStart)
                {
                    if (int.Parse(CharList[i].ToString()) != 0)
                    {
                        FindStart = false;
                    }
                }

            }
        }

        // Removes count + 1 characters from the front, which is exactly the run of leading zeros.
        for (int i = 0; i < count + 1; i++)
        {
            CharList.RemoveAt(0);
        }

        int length = CharList.Count;

        StringBuilder sbStr = new StringBuilder(length);
        for (int i = 0; i < length; i++)
            sbStr.Append(CharList[i].ToString());
        string uniStr = sbStr.ToString();

        CurMaxSellNum = uniStr.Length > 0 ? int.Parse(uniStr) : 1;

        // A value above the bag count is cut back to it with a hint, e.g. 12 typed with 9 owned
        // shows 9.
        if (CurMaxSellNum > SellDataList[CurSellItem.DataIndex].count)
        {
            SellNum.text = SellDataList[CurSellItem.DataIndex].count.ToString();
            InputNum.text = SellDataList[CurSellItem.DataIndex].count.ToString();
            CurMaxSellNum = SellDataList[CurSellItem.DataIndex].count;
            HintMsgView.Hint(GameGlobal.GetLang("出售数量大于背包可出售数量"));
        }
        else
        {
            SellNum.text = CurMaxSellNum.ToString();
            InputNum.text = CurMaxSellNum.ToString();
        }

        // Without market data the total price and the plus and minus states keep their previous
        // values.
        if (CurDmd == null)
        {
            return;
        }

        TotalPrice.text = GlobalMethod.ChangeNumColor(CurMaxSellNum * CurDmd.price);
        checkIsMinOrMax();
    }

    // 点击出售物品图标
    public void OnClickGoodIcon(GameObject btn, object[] s)
    {
        // Listener form used by the icon buttons: the SellItem arrives as the first element of s
        // and is handled like the SellItem overload.
        if (s != null && s[0] != null)
        {
            CurMaxSellNum = 1;
            var ss = s[0] as SellItem;
            SetSellect(ss);
            RefreshRightPage(ss);
            CurGoodsId = ss.goodsid;
            // The detail panel is filled before CurGoodsId changes; then a market request for the
            // new goods id is sent with fixed arguments 2, 0, 0.
            GameNetworkManager.SpriteMarketGoodsListForDiamondsTrade(2, 0, 0, CurGoodsId);
        }
    }

    /// <summary>
    /// Selects the icon, resets the quantity to 1, refills the detail panel and sends the market
    /// request; AddGoodItem uses this form for its automatic selection.
    /// </summary>
    public void OnClickGoodIcon(SellItem s)
    {
        CurMaxSellNum = 1;
        var ss = s;
        SetSellect(ss);
        RefreshRightPage(ss);
        CurGoodsId = ss.goodsid;
        GameNetworkManager.SpriteMarketGoodsListForDiamondsTrade(2, 0, 0, CurGoodsId);
    }
    // 点击数量增加按钮
    public void OnClickPlusBtn(GameObject go)
    {
        // Going past the bag count shows a hint and keeps the count, e.g. 5 owned and 5 chosen
        // stays at 5.
        if (NotForSell.gameObject.activeSelf)
        {
            return;
        }

        CurMaxSellNum += 1;

        if (CurMaxSellNum > SellDataList[CurSellItem.DataIndex].count)
        {
            HintMsgView.Hint(GameGlobal.GetLang("出售数量大于背包可出售数量"));
            CurMaxSellNum = SellDataList[CurSellItem.DataIndex].count;
        }

        if (CurDmd == null)
        {
            return;
        }

        TotalPrice.text = GlobalMethod.ChangeNumColor(CurMaxSellNum * CurDmd.price);
        SellNum.text = CurMaxSellNum.ToString();
        InputNum.text = CurMaxSellNum.ToString();
        checkIsMinOrMax();
    }

    /// <summary>
    /// Plus is disabled once the quantity reaches the bag count and minus only when it is exactly
    /// 1; with 3 owned, a quantity of 3 leaves only minus active.
    /// </summary>
    private void checkIsMinOrMax()
    {
        //控制加减画面置灰
        if (CurMaxSellNum >= SellDataList[CurSellItem.DataIndex].count)                 //达到最大值时变成灰色 
        {
            Plus.interactable = false;
        }
        else
        {
            Plus.interactable = true;
        }

        if (CurMaxSellNum == 1)                                 //最小值
        {
            Redus.interactable = false;
        }
        else
        {
            Redus.interactable = true;
        }
    }

    /// <summary>
    /// Turning gray on builds a new material from the gray shader with the image's texture on every
    /// call; turning it off sets the material to null, which gives the Image Unity's default UI
    /// material.
    /// </summary>
    public static void SetImageGray(Image img, bool isSetGray = true)
    {
        if (isSetGray)
        {
            Material m = new Material(Shader.Find("NiKGame/UI/Default-Gray"));
            m.mainTexture = img.mainTexture;
            img.material = m;
        }
        else
        {
            img.material = null;
        }
    }

    // 点击数量减少按钮
    public void OnClickReduceBtn(GameObject go)
    {
        if (NotForSell.gameObject.activeSelf)
        {
            return;
        }

        // The quantity never drops below 1.
        CurMaxSellNum -= 1;
        if (CurMaxSellNum <= 0)
        {
            CurMaxSellNum = 1;
        }

        if (CurDmd == null)
        {
            return;
        }

        TotalPrice.text = GlobalMethod.ChangeNumColor(CurMaxSellNum * CurDmd.price);
        SellNum.text = CurMaxSellNum.ToString();
        InputNum.text = CurMaxSellNum.ToString();
        checkIsMinOrMax();
    }

    /// <summary>
    /// The first selection also activates the icon; later ones clear the previous highlight before
    /// marking the new icon, so only one icon is highlighted through this method.
    /// </summary>
    private void SetSellect(SellItem sm)
    {
        if (null == CurSellItem)
        {
            CurSellItem = sm;
            CurSellItem.gameObject.SetActive(true);
            CurSellItem.SetSeclected(true);
        }
        else
        {
            CurSellItem.SetSeclected(false);
            CurSellItem = sm;
            CurSellItem.SetSeclected(true);
        }
    }

    // 点击出售按钮
    public void OnClickSellBtn(GameObject go)
    {
        SellGoodDataRequest();
    }

    /// <summary>
    /// Sends a trade request for the parent window's current state with all other arguments 0.
    /// </summary>
    void SellPageDataRequest()
    {
        DUI.DiamondTradeRequest((int)DUI.pState, 0, 0, 0);
    }

    /// <summary>
    /// Same request as above, but carrying the goods id of the selected entry.
    /// </summary>
    void GoodDataPriceRequest()
    {
        int goodId = SellDataList[CurSellItem.DataIndex].goodid;            //  得到DMD数据的物品ID
        DUI.DiamondTradeRequest((int)DUI.pState, 0, 0, goodId);
    }
    void SellGoodDataRequest()
    {
        if (null != CurSellItem)
        {
            // An index past the end of SellDataList sends nothing.
            if (SellDataList.Count <= CurSellItem.DataIndex)
            {
                return;
            }
            CurGoodsId = SellDataList[CurSellItem.DataIndex].goodid;            //  得到DMD数据的物品ID
            CurGoodIndex = CurSellItem.DataIndex;
            // Selling the whole owned stack clears the remembered goods, since the entry drops out
            // in the next refresh and the first icon is selected instead.
            if (CurMaxSellNum >= CurSellItem.Owned)
            {
                CurGoodsId = 0;
                CurGoodIndex = -1;
            }
            HintMsgView.ShowNetWaiting(30);
            int goodUnitPrice = 0;
            if (CurDmd != null)
            {
                goodUnitPrice = CurDmd.price;
            }
            // The expected total is unit price times quantity, e.g. 40 × 3 sends 120; with no
            // market data it sends 0.
            GameNetworkManager.SpriteSellMarketGoods(SellDataList[CurSellItem.DataIndex].goodbid, CurMaxSellNum, goodUnitPrice * CurMaxSellNum);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("当前无选中物品"));
        }
    }

    /// <summary>
    /// Handles server message 926: the reply must have exactly 5 fields, field 0 is the result
    /// code, and codes -1 to -5 map to localized error hints.
    /// </summary>
    public void SellGoodDataReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        if (!GameGlobal.AssertException(e.fields.Length == 5, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"),
            e.fields.Length, (TCPServerCmds)e.CmdID)))
        {
            return;
        }
        string[] rows = e.fields;

        int result = int.Parse(rows[0]);

        string DataMsg = string.Empty;
        switch (result)
        {
            case 0:
                break;
            case -1:
                DataMsg = GameGlobal.GetLang("未找到物品数据");
                break;
            case -2:
                DataMsg = GameGlobal.GetLang("输入的物品数量有误");
                break;
            case -3:
                DataMsg = GameGlobal.GetLang("未找到指定物品配置");
                break;
            case -4:
                DataMsg = GameGlobal.GetLang("扣除手续费失败");
                break;
            case -5:
                DataMsg = GameGlobal.GetLang("价格发生变化");
                break;
        }

        // On success, fields 1 to 3 give the goods id, the count sold and the crystals gained; the
        // message goes both to the hint and to the system chat.
        if (result == 0)
        {
            int id = int.Parse(rows[1]);
            int sellCount = int.Parse(rows[2]);
            int get_diamond = int.Parse(rows[3]);
            int diamond = int.Parse(rows[4]);
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(id);
            DataMsg = string.Format(GameGlobal.GetLang("恭喜出售{0}成功,获得{1}水晶"), GameGlobal.GetLang(goodNode.Title), get_diamond);

            GameChatLogic.AddSystemChatMessage(string.Format(GameGlobal.GetLang("恭喜出售{0}成功,获得{1}水晶"), GameGlobal.GetLang(goodNode.Title), get_diamond));
        }
        HintMsgView.Hint(DataMsg);
        // Refresh rebuilds the list and the icons from the current bag contents.
        Refresh();
    }
}
