/*
 * Runs a two-level shop screen: a left category and a top tab pick a list of mall nodes from
 * ConfigMall. Those nodes become pooled item rows, and the clicked row fills a detail pane with
 * name, description, discount, quota and a quantity picker whose total and owned-currency text
 * follow the count. Setting LeftType rebuilds the top toggles and picks a tab, and TopType then
 * reloads the rows: the first ten at once, the rest one per frame in refreshEx. CurrentNode, set
 * by ClickItemEvent, is read by the price, quota, count and buy code, so a row must be selected
 * before they run. onlyID and TabeID let a caller open on a given tab and item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;

public class ShopPanel : MonoBehaviour
{
    /// <summary>
    /// Rows filled by the latest refresh, in list order. RefshGoodsInfo clears it, both
    /// RefshGoodsInfo and refreshEx append to it, and RefreshLimitNum walks it.
    /// </summary>
    public List<ShopRechargeBodyItem> m_ItemList = new List<ShopRechargeBodyItem>();
    /// <summary>
    /// Top tab key requested by the caller; -1 means none. GetTopTglKey honours it only while
    /// onlyID is 0 and the tab is present.
    /// </summary>
    public int TabeID = -1;

    private ToggleGroup TopTglGroup;
    private Transform listBox;

    /// <summary>
    /// Node of the selected row, set only in ClickItemEvent. Most detail methods dereference it
    /// without a null check.
    /// </summary>
    private NodeMall CurrentNode;
    private GoodsData CurrentgoodData;
    /// <summary>
    /// Row matching onlyID in the current refresh. SetGoodNeedState sets it, ResetLoadDone clears
    /// it and LoadDone uses it to scroll.
    /// </summary>
    private ShopRechargeBodyItem selectGood;
    private Toggle targetTopTgl;

    private Text m_name;
    private Text m_Desc;

    private Button Btn_NumSub;
    private Button Btn_NumAdd;
    private Text Btn_BuyAmountVal;
    private Text m_AllPrice;
    private Text m_ownText;
    private Button Btn_OwnAdd;

    private Transform m_Discount;
    private Text m_orignalPrice;
    private Text m_dicountPrice;
    private Text discount_Percent;
    private Image discount_Percent_bg;

    private Text xiangou_Text;
    private Text own_Text;

    /// <summary>
    /// Row whose outline is showing, kept so ClickItemEvent can hide the previous highlight.
    /// </summary>
    private ShopRechargeBodyItem lastSelected;

    private Image Orignal_smallIcon;
    private Image Dicount_smallIcon;
    private Image AllPrice_smallIcon;
    private Image Own_smallIcon;

    private Button Btn_Buy;
    private NumberKeyboardUI _keyBoard;

    /// <summary>
    /// One-shot flag: ShowHint shows its message only while this is true, then clears it.
    /// </summary>
    [HideInInspector]
    public bool showHIntSwitch = false;

    [HideInInspector]
    public ShopRechargeView shopRechargeView;

    [HideInInspector]
    public ShopPresentView shopPresentView;

    /// <summary>
    /// ID of the mall node to preselect and mark with IsNeed; 0 means none.
    /// </summary>
    [HideInInspector]
    public int onlyID;


    /// <summary>
    /// Top toggles reused across rebuilds. The i-th tab of a rebuild takes entry i, and entries
    /// past the tab count are hidden.
    /// </summary>
    List<ShopToggleNew> lstToptglCache = new List<ShopToggleNew>();

    /// <summary>
    /// Pooled row objects. Index i always holds row i, so pooled rows are relabelled rather than
    /// recreated.
    /// </summary>
    List<GameObject> lstItemCache = new List<GameObject>();
    private GameObject prefabShopItem;
    /// <summary>
    /// Looks up the child named ShopRechargeBodyItem once and uses it as the Instantiate template;
    /// the template itself stays a child of the panel.
    /// </summary>
    private GameObject PrefabShopItem
    {
        get
        {
            if (prefabShopItem == null)
            {
                prefabShopItem = transform.Find("ShopRechargeBodyItem").gameObject;
            }
            return prefabShopItem;
        }
    }

    /// <summary>
    /// Every widget is resolved by hierarchy path, so renaming a child breaks here with a null
    /// reference. After wiring the button handlers it requests limit and present counts from the
    /// network and localizes the child texts.
    /// </summary>
    void Awake()
    {
        TopTglGroup = transform.Find("TopShopTab/Scroll View/Viewport/Content").GetComponent<ToggleGroup>();
        listBox = transform.Find("LeftPanel/LeftPartScrollRect/Mask/BodyContent");

        m_name = transform.Find("RightPanel/UpperContent/Title_text").GetComponent<Text>();
        m_Desc = transform.Find("RightPanel/UpperContent/ScrollView/Viewport/Content/Prop_Desc").GetComponent<Text>();

        Btn_NumSub = transform.Find("RightPanel/DownContent/NumObj/But_Sub").GetComponent<Button>();
        Btn_BuyAmountVal = transform.Find("RightPanel/DownContent/NumObj/Btn_BuyAmountVal/Text").GetComponent<Text>();
        Btn_NumAdd = transform.Find("RightPanel/DownContent/NumObj/Btn_Add").GetComponent<Button>();

        m_AllPrice = transform.Find("RightPanel/DownContent/PriceObj/AllPrice_Text").GetComponent<Text>();
        m_ownText = transform.Find("RightPanel/DownContent/OwnObj/Own_Text").GetComponent<Text>();
        Btn_OwnAdd = transform.Find("RightPanel/DownContent/OwnObj/Btn_Add").GetComponent<Button>();

        m_Discount = transform.Find("RightPanel/UpperContent/Discount");
        discount_Percent = m_Discount.Find("OrignalObj/Icon/Text").GetComponent<Text>();
        discount_Percent_bg = m_Discount.Find("OrignalObj/Icon").GetComponent<Image>();
        m_orignalPrice = m_Discount.Find("OrignalObj/orignalPrice").GetComponent<Text>();
        m_dicountPrice = m_Discount.Find("DiscountObj/dicountPrice").GetComponent<Text>();

        xiangou_Text = transform.Find("RightPanel/UpperContent/Xiangou_text").GetComponent<Text>();
        own_Text = transform.Find("RightPanel/UpperContent/Own_text").GetComponent<Text>();

        Orignal_smallIcon = m_Discount.Find("OrignalObj/jinbi").GetComponent<Image>();
        Dicount_smallIcon = m_Discount.Find("DiscountObj/jinbi").GetComponent<Image>();
        AllPrice_smallIcon = transform.Find("RightPanel/DownContent/PriceObj/jinbi").GetComponent<Image>();
        Own_smallIcon = transform.Find("RightPanel/DownContent/OwnObj/jinbi").GetComponent<Image>();
        Btn_Buy = transform.Find("RightPanel/Btn_Buy").GetComponent<Button>();
        Btn_NumAdd.onClick.AddListener(Btn_NumAddFunc);
        Btn_NumSub.onClick.AddListener(Btn_NumSubFunc);
        Btn_OwnAdd.onClick.AddListener(Btn_OwnAddFunc);
        Btn_Buy.onClick.AddListener(Btn_BuyFunc);
        // The count label opens the numeric keyboard through an EventTriggerListener because it is
        // a Text, not a Button.
        EventTriggerListener.Get(Btn_BuyAmountVal.gameObject).onClick = Btn_BuyAmountValFunc;
        GameNetworkManager.Request_ShopLimitBuyNum();
        GameNetworkManager.Request_ShopRemainPresentNum();
        LanguagesManager.Instance.SetTextsInChildren(transform);
        if (GameGlobal.currentLanguage == "Korean")
        {
            xiangou_Text.fontSize = 10;
            own_Text.fontSize = 10;
        }
    }

    /// <summary>
    /// own_Text starts blank and is refilled by RefreshQuotaInfo or by the GoodsDataChanged
    /// subscription below.
    /// </summary>
    void Start()
    {
        own_Text.text = string.Empty;
        MonoEventManager.Subscribe<int>(gameObject, "GoodsDataChanged", "GoodsData", updateGoodShopOwnText);
    }

    /// <summary>
    /// Ignores changes to goods other than the selected one. It dereferences CurrentNode, so the
    /// event must not arrive before a row is selected.
    /// </summary>
    void updateGoodShopOwnText(int goodId)
    {
        if (CurrentNode.GoodsID != goodId)
        {
            return;
        }
        int count = GameGlobal.GetTotalGoodsCountByID(CurrentNode.GoodsID);
        own_Text.text = string.Format(GameGlobal.GetLang("已拥有{0}个"), count);
    }

    /// <summary>
    /// Raises the count by one, capped at GetMaxBuyNum; e.g. with a max of 5 and a count of 5 it
    /// stays 5. The SelectCount setter then updates the buttons and prices.
    /// </summary>
    void Btn_NumAddFunc()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        int num = SelectCount.ToString().Length;
        int add = 1;
        int maxValue = GetMaxBuyNum(CurrentNode);
        SelectCount = Math.Min(SelectCount + add, maxValue);
        if (selectCount >= maxValue)
        {
            return;
        }
    }

    /// <summary>
    /// Stops at 1, so this button never takes the count below 1.
    /// </summary>
    void Btn_NumSubFunc()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (SelectCount <= 1) return;
        SelectCount = SelectCount -= 1;
    }

    /// <summary>
    /// Routes the add button beside the owned currency by FirstTabID: tab 1 goes to the recharge
    /// view and tab 2 pushes the exchange UI.
    /// </summary>
    void Btn_OwnAddFunc()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        switch (CurrentNode.FirstTabID)
        {
            case 1:
                // Setting isOn to a value it already has does not fire a Unity Toggle's
                // onValueChanged, so when the toggle is already on the callback is invoked
                // directly.
                if (shopRechargeView.tgl_chongzhi.isOn)
                {
                    shopRechargeView.btnChongZhiCallBack(true);
                }
                else
                {
                    shopRechargeView.tgl_chongzhi.isOn = true;
                }
                break;
            case 2:
                UISystem.Push(new ShopUIExchangeContent(), false);
                break;
            default:
                NKDebugTool.LogError("未知类型");
                break;
        }

    }

    /// <summary>
    /// Sends the purchase request for CurrentNode.ID and SelectCount. FirstTabID picks the request
    /// type, and no UI state changes here.
    /// </summary>
    void Btn_BuyFunc()
    {
        switch (CurrentNode.FirstTabID)//商品购买
        {
            case 1:
                GameNetworkManager.Request_ShopDiamondBuy(CurrentNode.ID, SelectCount, false, 1);
                break;
            case 2:
                GameNetworkManager.Request_ShopYuanbaoBuy(CurrentNode.ID, SelectCount);
                break;
            default:
                NKDebugTool.LogError("未知类型商品购买");
                break;
        }
    }
    /// <summary>
    /// Sends the same requests as Btn_BuyFunc for the same FirstTabID values.
    /// </summary>
    void Btn_BuyFuncShuiJing()
    {
        switch (CurrentNode.FirstTabID)//商品购买
        {
            case 1:
                 GameNetworkManager.Request_ShopDiamondBuy(CurrentNode.ID, SelectCount,false,1);
                break;
            case 2:
                GameNetworkManager.Request_ShopYuanbaoBuy(CurrentNode.ID, SelectCount);
                break;
            default:
                NKDebugTool.LogError("未知类型商品购买");
                break;
        }
    }
    /// <summary>
    /// The keyboard is attached to the Num_kayCode node on first use and reused afterwards. It
    /// opens with the range 1 to GetMaxBuyNum and reports back through NumValue.
    /// </summary>
    void Btn_BuyAmountValFunc(GameObject obj)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (_keyBoard == null)
        {
            _keyBoard = transform.Find("RightPanel/DownContent/NumObj/Num_kayCode").AddNumberKeyboard();
        }
        int addCount = GetMaxBuyNum(CurrentNode);
        _keyBoard.OpenKeyboardUI(1, addCount, (i => { NumValue(i); }), Btn_BuyAmountVal);
    }

    /// <summary>
    /// A value of -1 from the keyboard resets the count to 1. Otherwise the value is shown, a hint
    /// appears if it is above the max, and the text is clamped. E.g. max 8 and input 12 gives a
    /// hint, the text "8", a total of 8 × price and a count of 8. This writes the selectCount field
    /// directly, skipping the setter, so CheckValue updates the buttons at the end.
    /// </summary>
    public void NumValue(int value)
    {
        if (value != -1)
        {
            Btn_BuyAmountVal.text = value.ToString();
            int addCount = GetMaxBuyNum(CurrentNode);
            if (value > addCount)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您输入的超过了最大值"));
            }
            Btn_BuyAmountVal.text = int.Parse(Btn_BuyAmountVal.text) <= addCount ? Btn_BuyAmountVal.text : addCount.ToString();
            m_AllPrice.text = GlobalMethod.ChangeNumColor(int.Parse(Btn_BuyAmountVal.text) * GetPrice());
            // A parsed 0 still leaves the label at "0", but the stored count is raised to 1.
            selectCount = int.Parse(Btn_BuyAmountVal.text);
            if (selectCount == 0)
            {
                selectCount = 1;
            }
        }
        else
        {
            Btn_BuyAmountVal.text = "1";
            m_AllPrice.text = GlobalMethod.ChangeNumColor(int.Parse(Btn_BuyAmountVal.text) * GetPrice());
            selectCount = int.Parse(Btn_BuyAmountVal.text);
            if (selectCount == 0)
            {
                selectCount = 1;
            }
        }
        CheckValue();
    }

    /// <summary>
    /// Reads the displayed text, not selectCount: minus is enabled above 1, plus below the max.
    /// </summary>
    void CheckValue()
    {
        Btn_NumSub.interactable = int.Parse(Btn_BuyAmountVal.text) > 1;
        Btn_NumAdd.interactable = int.Parse(Btn_BuyAmountVal.text) < GetMaxBuyNum(CurrentNode);
    }

    private int topType = 0;

    /// <summary>
    /// Every assignment reloads the rows for the current leftType, even when the value is
    /// unchanged.
    /// </summary>
    public int TopType
    {
        get { return topType; }
        set
        {
            topType = value;
            RefshGoodsInfo(leftType, topType);
        }
    }

    int leftType = 0;
    /// <summary>
    /// Order matters: InitTopTag may rewrite topType through ref before TopType reloads the rows,
    /// and the count resets last. Turning the chosen toggle on inside InitTopTag also fires its
    /// listener, which runs SetTopToggle as well.
    /// </summary>
    public int LeftType
    {
        get { return leftType; }
        set
        {
            leftType = value;
            InitTopTag(leftType, ref topType);
            TopType = topType;
            SelectCount = 1;
        }
    }

    /// <summary>
    /// The StoreLevel parameter sets the level threshold, with 45 when it is empty. At or above the
    /// threshold tab 1 is dropped; below it tab 0 is dropped and topType moves to the first
    /// remaining key. E.g. level 30, threshold 45 and tabs {0,1,2} give {1,2} and topType 1. More
    /// than one tab is re-sorted by key.
    /// </summary>
    private Dictionary<int, string> GetTopTagByleftType(int type)
    {
        Dictionary<int, string> topTabs = DataTableManager.Get<ConfigMall>().GetTopTabNames(type);
        string temLv = DataTableManager.Get<ConfigSystemParams>().GetValueByName("StoreLevel");
        int TremLv = temLv != string.Empty ? Convert.ToInt32(temLv) : 45;
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.Level >= TremLv)
        {
            if (topTabs.ContainsKey(1))
            {
                topTabs.Remove(1);
            }
        }
        else
        {
            if (topTabs.ContainsKey(0))
            {
                topTabs.Remove(0);
                topType = topTabs.Keys.First();
            }
        }
        if (topTabs.Count <= 1)
        {
            return topTabs;
        }
        Dictionary<int, string> newDic = topTabs.OrderBy(o => o.Key).ToDictionary(p => p.Key, p => p.Value);//排序
        return newDic;
    }

    /// <summary>
    /// The chosen tab is GetTopTglKey's result, or the first key when that returns -1. Either way
    /// it is one of the keys, so targetTopTgl is always set by the loop.
    /// </summary>
    void InitTopTag(int type, ref int topType)
    {
        Dictionary<int, string> topTabs = null;
        topTabs = GetTopTagByleftType(type);
        if(topTabs == null)
        {
            return;
        }

        int key = GetTopTglKey(topTabs);
        topType = key != -1 ? key : topTabs.Keys.First();

        int editorIT = 0;
        foreach (var item in topTabs)
        {
            ShopToggleNew o = null;
            if (editorIT < lstToptglCache.Count)
            {
                o = lstToptglCache[editorIT];
            }
            else
            {
                o = GlobalMethod.NEW<ShopToggleNew>();
                o.transform.SetParent(TopTglGroup.transform);
                o.transform.localScale = Vector3.one;
                o.transform.localPosition = Vector3.zero;
                lstToptglCache.Add(o);
            }

            o.ToggleName = item.Value;
            o.ToggleID = item.Key;

            Toggle tgl = o.transform.gameObject.GetComponent<Toggle>();
            tgl.group = TopTglGroup;
            // Pooled toggles still carry the handler bound to their previous key, so handlers are
            // cleared before rebinding.
            tgl.onValueChanged.RemoveAllListeners();
            o.gameObject.SetActive(true);
            // Every toggle is switched off first, so turning the target on at the end is a real
            // change and fires its listener.
            tgl.isOn = false;

            if (topType == item.Key)
            {
                targetTopTgl = tgl;
            }
            // Reacts only to turning on, so toggles the group switches off do not reload the list.
            tgl.onValueChanged.AddListener(
                (b) =>
                {
                    if (b)
                    {
                        SetTopToggle(item.Key);
                    }
                });
            editorIT += 1;
        }

        // Hides pooled toggles beyond this category's tab count.
        for (; editorIT < lstToptglCache.Count; editorIT++)
        {
            lstToptglCache[editorIT].gameObject.SetActive(false);
        }

        targetTopTgl.isOn = true;
    }

    /// <summary>
    /// Returns TabeID, or a tab taken from the onlyID node, only when that tab is present in
    /// topTabs. Otherwise it returns -1 and the caller falls back to the first tab.
    /// </summary>
    int GetTopTglKey(Dictionary<int, string> topTabs)
    {
        int key = -1;
        if (TabeID != -1)
        {
            key = TabeID;
        }
        bool tabFound = false;
        // onlyID wins only when no TabeID is set: the first of the node's TabIDs that is visible
        // becomes the tab. With both set, tabFound stays false and -1 is returned.
        if(TabeID == -1 && onlyID != 0)
        {
            NodeMall node = DataTableManager.Get<ConfigMall>().MallXmlNodeDictByID[onlyID];
            int[] tabIds = node.TabID;
            for (int i = 0; i < tabIds.Length; i++)
            {
                if (topTabs.ContainsKey(tabIds[i]))
                {
                    key = tabIds[i];
                    tabFound = true;
                    break;
                }
            }
        }
        // TabeID is kept only when no onlyID is set and the tab exists for this category.
        if(TabeID != -1 && onlyID == 0)
        {
            if (topTabs.ContainsKey(TabeID))
            {
                tabFound = true;
            }
        }
        if (!tabFound)
        {
            key = -1;
        }

        return key;
    }

    public void SetLeftToggle(int leftType)
    {
        LeftType = leftType;
    }
    public void SetTopToggle(int topType)
    {
        TopType = topType;
    }
    /// <summary>
    /// Reads the LeftType and TopType properties rather than its parameters; the callers here pass
    /// the same values. Any pending refreshEx is stopped and the list scrolls to the top. An empty
    /// result returns early and leaves the previous rows visible.
    /// </summary>
    public void RefshGoodsInfo(int leftType, int topType)
    {
        ResetLoadDone();
        StopCoroutine("refreshEx");
        listBox.localPosition = new Vector3(listBox.localPosition.x, 0, listBox.localPosition.z);
        mallInfoList = DataTableManager.Get<ConfigMall>().GetNodeByTabID(LeftType, TopType);
        if (mallInfoList == null || mallInfoList.Count == 0)
        {
            return;
        }

        m_ItemList.Clear();
        // Only the first ten rows are built in this frame; refreshEx builds the rest.
        for (int i = 0; i < Mathf.Min(mallInfoList.Count, 10); i++)
        {
            GameObject itemObj = null;
            if (i < lstItemCache.Count)
            {
                itemObj = lstItemCache[i];
            }
            else
            {
                itemObj = GameObject.Instantiate(PrefabShopItem);
                lstItemCache.Add(itemObj);
                itemObj.transform.SetParent(listBox);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.zero;
            }
            itemObj.SetActive(true);
            itemObj.name = "ShopItem" + i;

            ShopRechargeBodyItem shopItem = itemObj.GetComponent<ShopRechargeBodyItem>();
            shopItem.SetItemInfos(mallInfoList[i]);
            RegisterShopItemClick(shopItem);
            // The first row is selected automatically, so the detail pane always shows a node
            // after a non-empty load.
            if (i == 0)
            {
                ClickItemEvent(shopItem);
            }
            m_ItemList.Add(shopItem);
            // The row matching onlyID is marked and selected, replacing the first-row selection;
            // every other row has its mark cleared.
            if (onlyID != 0 && onlyID == mallInfoList[i].ID)
            {
                SetGoodNeedState(shopItem);
            }
            else
            {
                shopItem.IsNeed = false;
            }
            // Rows slide in with index-based delays. Each animation end stops and restarts
            // refreshEx by name, so the coroutine that keeps running is the one started by the
            // last callback.
            GlobalMethod.PlayUIAnim(shopItem.gameObject, i, UIMoveType.rightToLeft, 9, () =>
            {
                StopCoroutine("refreshEx");
                StartCoroutine("refreshEx");
            }, 300);
        }
        // Pooled rows past the first ten are hidden; refreshEx reactivates those the list still
        // needs.
        for (int i = Mathf.Min(mallInfoList.Count, 10); i < lstItemCache.Count; i++)
        {
            lstItemCache[i].SetActive(false);
        }
    }

    /// <summary>
    /// Builds rows from index 10 on, one per frame because the yield comes before each row. No row
    /// is auto-selected here except the onlyID match. With ten or fewer nodes the loop body never
    /// runs and only LoadDone executes.
    /// </summary>
    IEnumerator refreshEx()
    {
        for (int i = 10; i < mallInfoList.Count; i++)
        {
            yield return null;

            GameObject itemObj = null;
            if (lstItemCache.Count > i)
            {
                itemObj = lstItemCache[i];
            }
            else
            {
                itemObj = GameObject.Instantiate(PrefabShopItem);
                lstItemCache.Add(itemObj);
                itemObj.transform.SetParent(listBox);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.zero;
            }
            itemObj.SetActive(true);
            itemObj.name = "ShopItem" + i;

            ShopRechargeBodyItem shopItem = itemObj.GetComponent<ShopRechargeBodyItem>();
            shopItem.SetItemInfos(mallInfoList[i]);
            RegisterShopItemClick(shopItem);
            m_ItemList.Add(shopItem);
            if (onlyID != 0 && onlyID == mallInfoList[i].ID)
            {
                SetGoodNeedState(shopItem);
            }
            else
            {
                shopItem.IsNeed = false;
            }
        }

        LoadDone();
    }

    private void RegisterShopItemClick(ShopRechargeBodyItem sender)
    {
        sender.ClickItem += new ClickShopRechargeItemEventHandler(ClickItemEvent);
    }

    /// <summary>
    /// Rows with a null node are ignored. A MallName or Description of "-1" falls back to the goods
    /// table text, and escaped \r\n sequences become real line breaks.
    /// </summary>
    private void ClickItemEvent(ShopRechargeBodyItem sender)
    {
        if (sender.node != null)
        {
            CurrentNode = sender.node;

            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(sender.node.GoodsID);
            CurrentgoodData = GlobalMethod.GetGoodsDataByID(CurrentNode.GoodsID);
            string name = sender.node.MallName == "-1" ? GameGlobal.GetLang(goodNode.Title) : GameGlobal.GetLang(sender.node.MallName);
            // UnLockLevel 1 shows the plain name. Above 1 it appends "Lv:" plus needLevel, red
            // when the role level is below UnLockLevel and yellow otherwise. Values below 1 leave
            // the previous title in place.
            if (goodNode.UnLockLevel == 1)
            {
                m_name.text = name;
            }
            else if (goodNode.UnLockLevel > 1)
            {
                string temStr = "Lv:" + goodNode.needLevel;
                string beLowLvStr = GameGlobal.Data.roleData.Level < goodNode.UnLockLevel ? GlobalMethod.ChangeStrColor(string.Format(temStr), "ed4343") : GlobalMethod.ChangeStrColor(temStr, "FFF43DFF");

                m_name.text = name + "        " + beLowLvStr;
            }
            m_Desc.text = CurrentNode.Description == "-1" ? GameGlobal.GetLang(goodNode.Description).Replace("\\r\\n", "\r\n") : GameGlobal.GetLang(CurrentNode.Description).Replace("\\r\\n", "\r\n");
            SetPrice();
            RefreshQuotaInfo();
            // Shows the unit price: the discounted Price when it is positive and differs from
            // OrigPrice, else OrigPrice. The SelectCount assignment below then rewrites the total
            // through RefreshPrice.
            string Price = (sender.node.OrigPrice != sender.node.Price && sender.node.Price > 0) ? sender.node.Price.ToString() : sender.node.OrigPrice.ToString();
            m_AllPrice.text = GlobalMethod.ChangeNumColor(Price);
            SelectCount = 1;
            SetCoinIcon();

            // Moves the outline from the previous selection to this row; clicking the same row
            // again changes nothing.
            if (lastSelected != sender)
            {
                if (lastSelected != null)
                {
                    lastSelected.m_OutLine.gameObject.SetActive(false);
                }
                sender.m_OutLine.gameObject.SetActive(true);
                lastSelected = sender;
            }
        }
    }

    /// <summary>
    /// Shows the ratio times ten with one decimal plus a localized suffix; e.g. Price 80 and
    /// OrigPrice 100 give 0.8, shown as 8.0.
    /// </summary>
    public float DisplayDiscountTag
    {
        set
        {
            if (value == 1)
            {
                discount_Percent.text = string.Empty;
            }
            discount_Percent.text = string.Format(GameGlobal.GetLang("{0:N1}折"), value * 10);
        }
    }

    /// <summary>
    /// The discount block is visible only when Price is positive and differs from OrigPrice; e.g.
    /// OrigPrice 100 with Price 0 hides it and the ratio is 1.
    /// </summary>
    void SetPrice()
    {
        m_orignalPrice.text = CurrentNode.OrigPrice.ToString();
        m_dicountPrice.text = CurrentNode.Price.ToString();
        DisplayDiscountTag = (CurrentNode.OrigPrice != CurrentNode.Price && CurrentNode.Price > 0) ? (float)CurrentNode.Price / CurrentNode.OrigPrice : 1;
        bool val = CurrentNode.OrigPrice != CurrentNode.Price && CurrentNode.Price > 0 ? true : false;
        m_Discount.gameObject.SetActive(val);
    }

    /// <summary>
    /// Asks each listed row to refresh its own quota. Destroyed rows compare equal to null in Unity
    /// and are skipped.
    /// </summary>
    public void RefreshLimitNum()
    {
        for (int j = 0; j < m_ItemList.Count; j++)
        {
            ShopRechargeBodyItem item = m_ItemList[j];
            if (item != null)
            {
                item.RefreshQuotaInfo();
            }
        }
    }

    /// <summary>
    /// Owned currency turns red ("ff3d3d") when SelectCount × unit price exceeds holdings: Money4
    /// for tab 1, Money3 otherwise. A negative quota clears the limit label. LimitTime 1, 7 or 30
    /// picks a localized format; any other value leaves msg empty, so the label ends up blank.
    /// </summary>
    public void RefreshQuotaInfo()
    {
        if (CurrentNode == null)
        {
            return;
        }

        int limitNum = GlobalMethod.GetMallQuotaCount(CurrentNode);
        int price = SelectCount * GetPrice();//GetPrice()是价格
        int have = CurrentNode.FirstTabID == 1 ? PlayerInfo.GetInt(PlayerInfo.Type.Money4) : PlayerInfo.GetInt(PlayerInfo.Type.Money3);
        m_ownText.text = price <= have ? GlobalMethod.ChangeNumColor(have) : GlobalMethod.ChangeStrColor(have.ToString(), "ff3d3d");
        int count = GameGlobal.GetTotalGoodsCountByID(CurrentNode.GoodsID);
        own_Text.text = string.Format(GameGlobal.GetLang("已拥有{0}个"), count);

        if (limitNum < 0)
        {
            xiangou_Text.text = string.Empty;
            return;
        }
        string msg = string.Empty;
        switch (CurrentNode.LimitTime)
        {
            case 1:
                msg = GameGlobal.GetLang("每日限购:{0}");
                break;
            case 7:
                msg = GameGlobal.GetLang("每周限购:{0}");
                break;
            case 30:
                msg = GameGlobal.GetLang("每月限购:{0}");
                break;
        }
        xiangou_Text.text = string.Format(msg, limitNum);
    }

    /// <summary>
    /// Tab 1 and every other tab each use one sprite name, loaded into all four coin icons; the
    /// owned-currency colour is then recomputed for the current count.
    /// </summary>
    void SetCoinIcon()
    {
        if (CurrentNode == null)
        {
            return;
        }
        string Memory = CurrentNode.FirstTabID == 1 ? "Icon_zuanshi" : "Icon_shuijing";
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(Orignal_smallIcon, "common", Memory, false, false);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(Dicount_smallIcon, "common", Memory, false, false);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(AllPrice_smallIcon, "common", Memory, false, false);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(Own_smallIcon, "common", Memory, false, false);

        int price = SelectCount * GetPrice();
        int have = CurrentNode.FirstTabID == 1 ? PlayerInfo.GetInt(PlayerInfo.Type.Money4) : PlayerInfo.GetInt(PlayerInfo.Type.Money3);

        m_ownText.text = price <= have ? GlobalMethod.ChangeNumColor(have) : GlobalMethod.ChangeStrColor(have.ToString(), "ff3d3d");
    }

    private int selectCount = 0;
    /// <summary>
    /// Needs CurrentNode, because GetMaxBuyNum and RefreshPrice read it. Minus is disabled exactly
    /// at 1, plus at or above the max.
    /// </summary>
    public int SelectCount
    {
        get { return selectCount; }
        set
        {
            selectCount = value;
            Btn_NumSub.interactable = selectCount != 1;
            Btn_NumAdd.interactable = value < GetMaxBuyNum(CurrentNode);
            Btn_BuyAmountVal.text = value.ToString();
            RefreshPrice();
        }
    }


    /// <summary>
    /// Nodes for the current tab pair, shared by RefshGoodsInfo, refreshEx and
    /// GetTargetShopGoodIndex.
    /// </summary>
    private List<NodeMall> mallInfoList;



    /// <summary>
    /// E.g. a count of 3 at price 50 gives a total of 150; with 120 held the owned text turns red.
    /// An unknown tab logs an error and leaves holdings at 0.
    /// </summary>
    void RefreshPrice()
    {
        int price = SelectCount * GetPrice();
        m_AllPrice.text = GlobalMethod.ChangeNumColor(price);

        int have = 0;
        switch (CurrentNode.FirstTabID)
        {
            case 1:
                have = PlayerInfo.GetInt(PlayerInfo.Type.Money4);
                break;
            case 2:
                have = PlayerInfo.GetInt(PlayerInfo.Type.Money3);
                break;
            default:
                NKDebugTool.LogError("未知商品类型");
                break;
        }

        m_AllPrice.text = GlobalMethod.ChangeNumColor(price);
        m_ownText.text = price <= have ? GlobalMethod.ChangeNumColor(have) : GlobalMethod.ChangeStrColor(have.ToString(), "ff3d3d");
    }

    /// <summary>
    /// Falls back to OrigPrice when Price is not positive; e.g. Price 0 and OrigPrice 200 give 200.
    /// </summary>
    int GetPrice()
    {
        int price = CurrentNode.Price;
        if (price <= 0)
        {
            price = CurrentNode.OrigPrice;
        }
        return price;
    }

    /// <summary>
    /// Holdings divided by unit price, at least 1, capped by a positive quota. E.g. 1000 held at
    /// price 150 gives 6, and a quota of 3 makes it 3. Holdings of 0 give 1, and a quota of 0 or
    /// less adds no cap.
    /// </summary>
    int GetMaxBuyNum(NodeMall node)
    {
        int MaxValue = 1;
        int price = node.Price > 0 ? node.Price : node.OrigPrice;
        int have = node.FirstTabID == 1 ? PlayerInfo.GetInt(PlayerInfo.Type.Money4) : PlayerInfo.GetInt(PlayerInfo.Type.Money3);
        if (have > 0)
        {
            MaxValue = have / price < 1 ? 1 : have / price;
        }

        int limitNum = GlobalMethod.GetMallQuotaCount(node);
        if (limitNum > 0 && MaxValue > limitNum)
        {
            MaxValue = limitNum;
        }
        return MaxValue;
    }

    /// <summary>
    /// Shows the remaining gift allowance from GameGlobal.Data.mallSurplusNum once per time the
    /// flag is set.
    /// </summary>
    public void ShowHint()
    {
        if (showHIntSwitch)
        {
            showHIntSwitch = false;
            int mallSurplusNum = GameGlobal.Data.mallSurplusNum;
            string str = string.Format("{0}: {1}", GameGlobal.GetLang("赠送成功，剩余赠送额度"), mallSurplusNum);
            HintMsgView.Hint(str);
        }
    }

    /// <summary>
    /// Recomputes the owned-currency colour and the owned-goods count without touching the quota
    /// label. It needs CurrentNode to be set.
    /// </summary>
    public void RefreshShuijing()
    {
        int price = SelectCount * GetPrice();
        int have = CurrentNode.FirstTabID == 1 ? PlayerInfo.GetInt(PlayerInfo.Type.Money4) : PlayerInfo.GetInt(PlayerInfo.Type.Money3);
        m_ownText.text = price <= have ? GlobalMethod.ChangeNumColor(have) : GlobalMethod.ChangeStrColor(have.ToString(), "ff3d3d");
        int count = GameGlobal.GetTotalGoodsCountByID(CurrentNode.GoodsID);
        own_Text.text = string.Format(GameGlobal.GetLang("已拥有{0}个"), count);
    }

    #region 注魂池转过来使用URLParam相关代码

    /// <summary>
    /// Marks the row, selects it and remembers it so LoadDone can scroll to it after the later rows
    /// are built.
    /// </summary>
    void SetGoodNeedState(ShopRechargeBodyItem target)
    {
        target.IsNeed = true;
        ClickItemEvent(target);
        selectGood = target;
    }

    /// <summary>
    /// Index of the onlyID node in the current list, or 0 when it is absent, so an absent target
    /// never reaches LoadDone's threshold.
    /// </summary>
    private int GetTargetShopGoodIndex()
    {
        int target = 0;
        NodeMall node = mallInfoList.Find(q => onlyID == q.ID);
        if (node != null)
        {
            target = mallInfoList.IndexOf(node);
        }
        return target;
    }

    /// <summary>
    /// Acts only for targets at index 10 or later, which refreshEx builds. It selects the row again
    /// and scrolls to it; targets among the first ten are selected in RefshGoodsInfo without
    /// scrolling.
    /// </summary>
    private void LoadDone()
    {
        if (GetTargetShopGoodIndex() >= 10 && selectGood != null)
        {
            SetGoodNeedState(selectGood);
            SetContextPosition();
        }
    }

    /// <summary>
    /// Clears the previous list's target, so LoadDone does not act on a row from an earlier load.
    /// </summary>
    private void ResetLoadDone()
    {
        selectGood = null;
    }

    /// <summary>
    /// Sets the content's local y to the row's distance from the content origin. E.g. a row at y
    /// -1450 moves the content to y 1450, bringing that row to the top when rows stack downward.
    /// </summary>
    private void SetContextPosition()
    {
        Vector3 trans;
        Vector3 now;
        float absY = Mathf.Abs(selectGood.transform.localPosition.y);

        now = listBox.localPosition;
        trans = new Vector3(now.x, absY, listBox.localPosition.z);
        listBox.localPosition = trans;
    }

    #endregion 注魂池转过来使用URLParam相关代码
}
