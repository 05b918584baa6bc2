/*
 * Runs a shop screen where the player spends a lollipop balance on goods from the lollipop shop
 * table, which groups them into tabs. Awake takes its widgets from a CommonShopView on the same
 * object and builds one toggle per tab. Choosing a tab sets UIState, whose setter rebuilds that
 * tab's rows and reselects the current goods ID or the first row. Selecting a row fills the right
 * panel and resets the buy count. The add, subtract and keyboard controls keep that count at least
 * 1 and stop it from going past a maximum set by the balance and the remaining purchase limit.
 * OnEnter requests limit data, and the server reply rebuilds the list with the new counts.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TeldeRia.Client.Module.GUI;

public class LollipopShopView : BaseView
{
    #region UI
    private Button btnClose;
    private Button btnBuy;
    private Text _rightShopGoodsName;
    private Text _rightShopGoodsDes;
    private Text _rightShopGoodsNum;
    private Text _rightShopGoodsPrice;
    private Text _rightShopGoodsLv;
    private Text txtBuyNums;
    private Text txtAllPrice;
    private Text txtHasNum;
    private Text txtNeedLV;
    private Button btnSub;
    private Button btnAdd;
    private Button btnOpenKeyBoard;
    private NumberKeyboardUI m_KeyBoarkUI;
    private Transform m_KeyboardParent;

    #region 售卖列表
    private GameObject m_SellItem;
    private Transform m_SellItemRoot;
    #endregion

    #endregion

    #region 资源
    private string jinbiIconname;
    private Image rightGoodIcon;

    #endregion

    #region 商店UI 当前选择
    /// <summary>
    /// Goods ID of the selected row, also the key into m_TreasureShopItems; -1 means none, so the
    /// next list rebuild selects the first row.
    /// </summary>
    private int m_CurSelectID = -1;

    /// <summary>
    /// Largest count the player may buy of the selected goods, recomputed from balance and
    /// remaining limit whenever the count changes.
    /// </summary>
    private int m_CurMaxNum = -1;
    private int m_CurNum = -1;
    #endregion

    #region
    /// <summary>
    /// Currently shown tab ID; 0 until a tab is chosen.
    /// </summary>
    private int m_UIState = 0;
    private int UIState
    {
        get
        {
            return m_UIState;
        }
        // Rebuilds only when the value changes, so assigning the same tab does nothing; callers
        // that need a rebuild of the same tab call SetUpUIState directly.
        set
        {
            if (m_UIState != value)
            {
                m_UIState = value;
                SetUpUIState(m_UIState);
            }
        }
    }
    #endregion

    private CommonShopView commonobj;
    /// <summary>
    /// Collects widgets from the CommonShopView, builds the tab toggles and sets jinbiIconname,
    /// which RefreshAllSellItem later hands to every row.
    /// </summary>
    private void Awake()
    {
        // intiui
        commonobj = transform.GetComponent<CommonShopView>();

        btnClose = commonobj.btn_closeShop;
        btnBuy = commonobj.btn_buyShopItem;

        // txtNeedLV and _rightShopGoodsLv are the same Text, so the plain level text written in
        // SelectItem is replaced by SetUpItemInfo right after.
        txtNeedLV = commonobj._rightShopGoodsLv;
        _rightShopGoodsDes = commonobj._rightShopGoodsDes;
        _rightShopGoodsName = commonobj._rightShopGoodsName;
        _rightShopGoodsNum = commonobj._rightShopGoodsNum;
        _rightShopGoodsNum.text = String.Empty;
        _rightShopGoodsNum.gameObject.SetActive(true);
        _rightShopGoodsPrice = commonobj._rightShopGoodsPrice;
        _rightShopGoodsLv = commonobj._rightShopGoodsLv;

        txtBuyNums = commonobj._numText;
        txtAllPrice = commonobj._totalPrice;
        txtHasNum = commonobj._ownJifen;

        btnSub = commonobj.btn_reduceForShop;
        btnAdd = commonobj.btn_plusForShop;
        btnOpenKeyBoard = commonobj.btn_BuyAmountVal;

        m_KeyboardParent = commonobj.m_KeyboardParent;

        m_SellItem = commonobj._shopItem;
        // The row template stays hidden; rows are made from it by UIUtility.AddCell under
        // m_SellItemRoot.
        m_SellItem.gameObject.SetActive(false);
        m_SellItemRoot = commonobj._itemGrid;
        InitShopTab();

        // Replies with this message ID go to RefreshAfterBuyLimit, which reads them as
        // MallLimitBuyNumListData.
        MonoEventManager.AddServerMsgListener(gameObject, 991, RefreshAfterBuyLimit);

        rightGoodIcon = commonobj.rightGoodIcon;

        RefreshBasicIcon();
    }

    // 刷新在处理服务器发回的购买信息以得到每日限购数量，然后刷新显示
    void RefreshAfterBuyLimit(NetworkEventArgs e)
    {
        // Anything that is not MallLimitBuyNumListData, or has a Sign other than 1, is ignored;
        // otherwise the data is stored in GameGlobal.Data and the current tab is rebuilt, keeping
        // the selected goods ID.
        MallLimitBuyNumListData mallLimitBuyData = e.protoObj as MallLimitBuyNumListData;
        int sign = mallLimitBuyData != null ? mallLimitBuyData.Sign : 0;
        if (sign == 1 && mallLimitBuyData != null)
        {
            GameGlobal.Data.mallLimitBuyNumListData = mallLimitBuyData;
            RefreshAllSellItem(m_UIState, true);
        }
    }

    //处理显示的限购信息
    string UpdateXianGou(NodeLolipop node, int type)
    {
        //type1是表示限购 type2是一般文本显示
        string xiangousul = string.Empty;
        // A negative ExchangeUpLimit means no limit, so the label stays empty and the limit
        // background is hidden.
        if (node.ExchangeUpLimit < 0)
        {
            xiangousul = string.Empty;
            commonobj.xiangouBg.SetActive(false);
        }
        else
        {
            // Type 1 gives the short list label; type 2 gives a period label picked by a LimitType
            // of 1, 7 or 30 for day, week or month.
            switch (type)
            {
                case 1:
                    {
                        xiangousul = "限购";
                        break;
                    }
                case 2:
                    {
                        if (node.LimitType == 1)
                        {
                            xiangousul = "每日限购:";
                        }
                        else if (node.LimitType == 7)
                        {
                            xiangousul = "每周限购:";
                        }
                        else if (node.LimitType == 30)
                        {
                            xiangousul = "每月限购:";
                        }
                        break;
                    }
            }
            xiangousul = GameGlobal.GetLang(xiangousul);

            int hasBuyNums = GlobalMethod.GetArenaSoldNum(node.ID); //已兑换的数量
            // Appends the remaining count, so a limit of 10 with 4 already bought gives the label
            // followed by 6.
            xiangousul += (node.ExchangeUpLimit - hasBuyNums);
            // xiangouBg is one object shared by every call, so its visibility follows whichever
            // call ran last.
            commonobj.xiangouBg.SetActive(true);
        }
        return xiangousul;
    }

    #region 商店按钮
    /// <summary>
    /// Rows of the current tab keyed by goods ID; a new map replaces it on every list rebuild.
    /// </summary>
    private Dictionary<int, TreasureShopItem> m_TreasureShopItems;

    private Transform m_ShopTabRoot;
    private GameObject m_ShopTabObj;
    /// <summary>
    /// Tab toggles keyed by tab ID, filled in table order.
    /// </summary>
    private Dictionary<int, Toggle> m_ShopTabToggle;
    private void InitShopTab()
    {
        this.m_ShopTabRoot = base.transform.Find("TabGroup");
        this.m_ShopTabObj = base.transform.Find("GuildShopTabItem").gameObject;

        this.m_ShopTabToggle = new Dictionary<int, Toggle>();
        var tableData = DataTableManager.Get<ConfigLollipopShop>().GetLollipopShopTabList();

        UIUtility.DestroyAllChild(m_ShopTabRoot);

        for (int i = 0; i < tableData.Count; i++)
        {
            // node is declared inside the loop, so each listener captures its own tab.
            NodeLolipopShopTab node = tableData[i];
            GameObject cell = UIUtility.AddCell(m_ShopTabObj, m_ShopTabRoot);
            Toggle toggle = cell.GetComponent<Toggle>();
            // Only the toggle that turns on changes the tab; the one turning off is ignored.
            toggle.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    UIState = node.TabID;
                }
            });

            m_ShopTabToggle[node.TabID] = toggle;

            // The toggle is named by the untranslated tab name, while its label shows the
            // localized text.
            toggle.name = node.TabName;
            cell.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(node.TabName);
        }
    }


    void SelectShopTabFirst()
    {
        // Needs at least one tab row, since Enumerable.First throws on an empty dictionary.
        Toggle toggle = m_ShopTabToggle.Values.First();
        if (null != toggle)
        {
            // Turning the toggle on fires its listener, which sets UIState. The explicit
            // assignment covers a toggle that was already on, and the setter skips a second
            // rebuild when the value is unchanged.
            toggle.isOn = true;
            UIState = m_ShopTabToggle.Keys.First();
        }
    }
    #endregion


    #region 售卖列表操作
    /// <summary>
    /// Destroys the old rows and builds one for each table row whose Tap equals tabID, then
    /// reselects m_CurSelectID, or the first row if it is negative.
    /// </summary>
    private void RefreshAllSellItem(int tabID, bool isReset = true)
    {
        UIUtility.DestroyAllChild(m_SellItemRoot);
        m_TreasureShopItems = new Dictionary<int, TreasureShopItem>();

        foreach (NodeLolipop item in DataTableManager.Get<ConfigLollipopShop>().GetLolipopItemList())
        {
            if (item.Tap != tabID)
            {
                continue;
            }

            TreasureShopItem cell = UIUtility.AddCell<TreasureShopItem>(m_SellItem, m_SellItemRoot);
            // Each row is joined to its goods entry by GoodsID, which supplies its icon, title and
            // level.
            GoodNode goodnode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(item.GoodsID);
            cell.SetUpIcon(goodnode.IconCode, "goods");
            cell.SetUpName(GameGlobal.GetLang(goodnode.Title));
            cell.SetUpPrice(item.Price.ToString());

            int hasBuyNums = GlobalMethod.GetArenaSoldNum(item.ID); //已兑换的数量
            int limit = item.ExchangeUpLimit;
            string showNums = string.Empty;
            //显示限购数量
            if (limit != -1)
            {
                if (limit > hasBuyNums)
                {
                    showNums = string.Format(GameGlobal.GetLang("限购:{0}"), limit - hasBuyNums);
                    cell.saleoutbg.SetActive(false);
                }
                else
                {
                    cell.SetUpNum(string.Empty);
                    cell.saleoutbg.SetActive(true);
                }
            }
            else
            {
                cell.SetUpNum(string.Empty);
                cell.saleoutbg.SetActive(false);
            }

            cell.GoodsNode = goodnode;
            cell.NodeLolipop = item;

            // The listener ignores isOn, so this toggle turning either on or off calls SelectItem
            // with this row.
            cell.togSelect.onValueChanged.AddListener((bool isOn) =>
            {
                SelectItem(cell);
            });

            cell.SetJinbiIcon(jinbiIconname);

            String need = "Lv:" + goodnode.needLevel;
            cell.SetGoodLevel(need);

            string xianGou = UpdateXianGou(cell.NodeLolipop, 1);
            cell.SetUpXianGou(xianGou);
            // A second row with the same goods in this tab replaces the first one in the map.
            m_TreasureShopItems[item.GoodsID] = cell;
        }      
        // Selection runs after every row exists, so SelectTarget can find the stored goods ID.
        SelectTarget(m_CurSelectID);
    }

    void SelectShopItemTapFirst()
    {
        // An empty tab selects nothing and leaves the right panel as it was.
        TreasureShopItem firstItem = m_TreasureShopItems.Values.FirstOrDefault();
        if (null != firstItem)
        {
            firstItem.togSelect.isOn = true;
        }
    }

    /// <summary>
    /// Setting isOn reaches SelectItem through the row listener. An ID that is not in this tab
    /// selects nothing.
    /// </summary>
    private void SelectTarget(int targetID)
    {
        if (targetID < 0)
        {
            SelectShopItemTapFirst();
            return;
        }
        TreasureShopItem tsItem = null;
        m_TreasureShopItems.TryGetValue(targetID, out tsItem);
        if (null != tsItem)
        {
            tsItem.togSelect.isOn = true;
        }
    }

    #endregion


    #region 数量滑动条及按钮
    /// <summary>
    /// Set by SelectItem; the count, keyboard and buy handlers read it, so a row must be selected
    /// before they run.
    /// </summary>
    private TreasureShopItem m_CurTreasureShopItem;//当前选择的
    private void OnClickOpenKeyBoardCallBack()
    {
        // The keyboard is created once and then reused.
        if (null == m_KeyBoarkUI)
        {
            m_KeyBoarkUI = UIUtility.AddNumberKeyboard(m_KeyboardParent);
        }

        // Example: a balance of 250 and a price of 60 give 4; with a limit of 5 and 3 bought, the
        // limit leaves 2, so the maximum is 2.
        m_CurMaxNum = PlayerInfo.GetInt(PlayerInfo.Type.Lolipop) / m_CurTreasureShopItem.NodeLolipop.Price;

        int hasBuyNums = GlobalMethod.GetArenaSoldNum(m_CurTreasureShopItem.NodeLolipop.ID); //已兑换的数量
        if (m_CurTreasureShopItem.NodeLolipop.ExchangeUpLimit >= 0)
            m_CurMaxNum = Math.Min(m_CurMaxNum, m_CurTreasureShopItem.NodeLolipop.ExchangeUpLimit - hasBuyNums);

        // A maximum of 0 or less becomes 1, so the keyboard's range from 1 to the maximum stays
        // valid.
        if (m_CurMaxNum <= 0)
            m_CurMaxNum = 1;
        m_KeyBoarkUI.OpenKeyboardUI(1, m_CurMaxNum, (int i) =>
        {
            // Keyboard input above the maximum is clamped before it becomes the count.
            if (i > m_CurMaxNum) i = m_CurMaxNum;
            m_CurNum = i;
            UpdateBtnState(m_CurNum);
        }, txtBuyNums);
    }

    private void OnClickBtnAddCallBack()
    {
        // UpdateBtnState disables the add button once the count reaches the maximum, which stops
        // further presses.
        m_CurNum++;
        UpdateBtnState(m_CurMaxNum);
    }

    private void OnClickBtnSubCallBack()
    {
        // UpdateBtnState raises a count below 1 back to 1.
        m_CurNum--;
        UpdateBtnState(m_CurNum);
    }

    private void UpdateBtnState(int num)
    {
        // Recomputed on each call because the balance and bought counts can change between
        // presses. Unlike the keyboard path, it is not raised to 1, so a balance below the price
        // gives 0 and a disabled add button.
        m_CurMaxNum = PlayerInfo.GetInt(PlayerInfo.Type.Lolipop) / m_CurTreasureShopItem.NodeLolipop.Price;

        int hasBuyNums = GlobalMethod.GetArenaSoldNum(m_CurTreasureShopItem.NodeLolipop.ID); //已兑换的数量
        if (m_CurTreasureShopItem.NodeLolipop.ExchangeUpLimit >= 0)
            m_CurMaxNum = Math.Min(m_CurMaxNum, m_CurTreasureShopItem.NodeLolipop.ExchangeUpLimit - hasBuyNums);

        // The count is raised to 1 but never lowered to the maximum; at or above the maximum only
        // the add button is disabled.
        if (m_CurNum <= 1)
        {
            m_CurNum = 1;
            btnSub.interactable = false;
        }
        else
        {
            btnSub.interactable = true;
        }

        if (m_CurNum >= m_CurMaxNum)
        {
            btnAdd.interactable = false;
        }
        else
        {
            btnAdd.interactable = true;
        }

        SetUpCurNum();
        // The total is price times count, for example 60 × 2 = 120.
        txtAllPrice.text = GlobalMethod.ChangeNumColor(m_CurTreasureShopItem.NodeLolipop.Price * m_CurNum);
    }
    #endregion

    /// <summary>
    /// Called on every PlayerInfo.coinChange. Once a row is selected, it shows the balance in the
    /// warning color when price times count exceeds it, for example 60 × 5 = 300 against a balance
    /// of 250.
    /// </summary>
    private void UpdatePebbleNum(int index = 0x65)
    {
        int lolipopBalance = PlayerInfo.GetInt(PlayerInfo.Type.Lolipop);
        if (index == 0x65 && index == 0x65)
        {
            txtHasNum.text = GlobalMethod.ChangeNumColor(lolipopBalance);
        }
        // Needs a selected item. When called from OnEnter before the list has selected one,
        // m_CurTreasureShopItem is still null and this line is skipped.
        if (null != m_CurTreasureShopItem)
            txtHasNum.text = (m_CurTreasureShopItem.NodeLolipop.Price * m_CurNum <= lolipopBalance) ? GlobalMethod.ChangeNumColor(lolipopBalance) : GlobalMethod.ChangeStrColor(PlayerInfo.GetStr(PlayerInfo.Type.Lolipop), "ff0000");
    }
    #region 事件
    private void SelectItem(TreasureShopItem item)
    {
        // The sound plays only when a different goods is chosen, not when the same goods is
        // reselected after a rebuild.
        if (m_CurSelectID != item.NodeLolipop.GoodsID)
        {
            GlobalMethod.PlayUISound("ui_4");
        }

        this.m_CurTreasureShopItem = item;
        m_CurSelectID = item.NodeLolipop.GoodsID;
        // The count resets to 1 on every selection, including the automatic one after a list
        // rebuild.
        this.m_CurNum = 1;
        txtNeedLV.text = "Lv." + item.GoodsNode.needLevel;

        string xiangou = UpdateXianGou(item.NodeLolipop, 2);
        _rightShopGoodsNum.text = xiangou;

        SetUpItemInfo(item);
        UpdateBtnState(m_CurNum);
    }

    private void SetUpItemInfo(TreasureShopItem item)
    {
        // Turns literal backslash-r-backslash-n sequences in the localized description into real
        // line breaks.
        this._rightShopGoodsDes.text = GameGlobal.GetLang(item.GoodsNode.Description).Replace("\\r\\n", "\r\n");
        this._rightShopGoodsName.text = GameGlobal.GetLang(item.GoodsNode.Title);
        this._rightShopGoodsPrice.text = item.NodeLolipop.Price.ToString();
        rightGoodIcon.LoadSprite("goods", item.GoodsNode.IconCode);

        // The level line appears only when UnLockLevel is above 1, and takes a different color
        // when the role level is below needLevel read as an integer.
        if (item.GoodsNode.UnLockLevel > 1)
        {
            string goodLevel = "Lv:" + item.GoodsNode.needLevel;
            this._rightShopGoodsLv.text = GameGlobal.Data.roleData.Level < int.Parse(item.GoodsNode.needLevel) ?
                GlobalMethod.ChangeStrColor(goodLevel, "ed4343") : GlobalMethod.ChangeStrColor(goodLevel, "ffffff");
        }
        else
        {
            this._rightShopGoodsLv.text = string.Empty;
        }

    }

    private void SetUpCurNum()
    {
        this.txtBuyNums.text = this.m_CurNum.ToString();
    }

    private void OnClickbtnBuyCallBack()
    {
        // Sends the shop row ID, not the goods ID, together with the chosen count.
        GameNetworkManager.Request_ShopDiamondBuy(m_CurTreasureShopItem.NodeLolipop.ID, m_CurNum, false, 4);
    }

    private void OnClickBtnCloseCallBack()
    {
        // Publishes EVE_RefreshIntegral to the UI group before the view closes.
        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshIntegral, LogicEventName.GROUP_UI);
        UISystem.CloseView(UIType.LollipopShopView, false);
    }

    #endregion
    public override void StartEx()
    {
        base.StartEx();

        // Subscribed here and removed in OnDestroy, so balance changes update the owned amount
        // only while the view exists.
        PlayerInfo.coinChange += UpdatePebbleNum;
        btnClose.onClick.AddListener(OnClickBtnCloseCallBack);
        btnBuy.onClick.AddListener(OnClickbtnBuyCallBack);
        btnAdd.onClick.AddListener(OnClickBtnAddCallBack);
        btnSub.onClick.AddListener(OnClickBtnSubCallBack);
        btnOpenKeyBoard.onClick.AddListener(OnClickOpenKeyBoardCallBack);

        // The sound plays on press down, before the click closes the view.
        EventTriggerListener.Get(btnClose.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8");
        };
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        PlayerInfo.coinChange -= UpdatePebbleNum;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // 获取限购信息
        GameNetworkManager.Request_ShopLimitBuyNum();

        // context must be a LollipopShopContext, or the as-cast gives null and reading CallInfo
        // throws. The limit request above is answered through RefreshAfterBuyLimit, which rebuilds
        // the list again.
        LollipopShopContext normalContext = context as LollipopShopContext;
        LollipopShopCallInfo callinfo = normalContext.CallInfo;
        // Set before the tab change so the list rebuild selects this goods ID; -1 selects the
        // first row.
        this.m_CurSelectID = callinfo.ID;
        // A ToPage of 0 or below opens the first tab. The same page as before is rebuilt directly.
        if (this.UIState == callinfo.ToPage)
            SetUpUIState(callinfo.ToPage);
        else
            this.UIState = callinfo.ToPage;
        UpdatePebbleNum(0x65);

        // The drag helper is refreshed after the rows for the tab have been built.
        commonobj.dragHelper.Refresh();
    }

    private void SetUpUIState(int UIState)
    {
        // A positive tab ID rebuilds that tab's rows. Zero or a negative ID picks the first tab,
        // whose toggle sets UIState and comes back here with that tab's ID.
        if (UIState > 0)
        {
            RefreshAllSellItem(UIState, true);
        }
        else
        {
            SelectShopTabFirst();
        }
    }

    private void RefreshBasicIcon()
    {
        // Must be set before any list rebuild, because each row takes it as its price icon.
        jinbiIconname = "Lollipop";

        // The title and the buy label are fixed strings that skip GetLang; the paths assume this
        // view's child hierarchy.
        Text shopgoodtype = transform.Find("bg/txt_title").GetComponent<Text>();
        shopgoodtype.text = "棒棒糖商店";

        Image shopHadIcon = transform.Find("RightPanel/DownContent/PriceObj/jinbi").GetComponent<Image>();
        shopHadIcon.LoadSprite("common", jinbiIconname);

        Image shopNeedIcon = transform.Find("RightPanel/DownContent/OwnObj/jinbi").GetComponent<Image>();
        shopNeedIcon.LoadSprite("common", jinbiIconname);

        Text shoptypeIcon = transform.Find("RightPanel/Btn_Buy/Text").GetComponent<Text>();
        shoptypeIcon.text = "兑换";
    }
}
