/*
 * Runs an exchange shop priced in Money3 on top of a CommonShopView component. Awake copies widget
 * references from CommonShopView and adds one tab. StartEx subscribes to coin changes, builds a
 * cell for each ConfigTreasureShop entry and wires the buttons, and OnEnter records the goods ID
 * requested in TreasureShopCallInfo and selects it. Selecting a cell fills the right-hand panel
 * and resets the count to 1, and UpdateBtnState keeps the count between 1 and what the held Money3
 * can pay for. Buying sends the shop entry ID and the count to the server.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.Module.GUI;

/// <summary>
/// Carries the TreasureShopCallInfo in ViewType.Data, where OnEnter reads it back with a hard cast.
/// </summary>
public class TreasureShopContext : BaseContext
{
    public TreasureShopContext(TreasureShopCallInfo info)
        : base(UIType.TreasureShopView)
    {
        ViewType.Data = info;
    }
}

public class TreasureShopView : BaseView
{
    /// <summary>
    /// Written through UIState, whose setter also calls SetUpUIState.
    /// </summary>
    private TreasureShopEnum m_UIState;

    /// <summary>
    /// GoodsID of the selected cell, or -1 before any selection. It also holds the ID requested by
    /// OnEnter until the cells exist.
    /// </summary>
    private int m_CurSelectID = -1;
    /// <summary>
    /// The buy count and its limit; UpdateBtnState recomputes both from Money3 and the selected
    /// price.
    /// </summary>
    private int m_CurMaxNum = -1;
    private int m_CurNum = -1;

    private TreasureShopItem m_CurTreasureShopItem;


    private Button btnClose;
    private Button btnBuy;
    private Text _rightShopGoodsName;        //右侧形象名称
    private Text _rightShopGoodsDes;         //右侧形象获得途径
    private Text _rightShopGoodsNum;         //右侧形象持有数量
    private Text _rightShopGoodsPrice;         //右侧形象价格
    private Text _rightShopGoodsLv;         //右侧物品等级
    private Text txtBuyNums;
    private Text txtAllPrice;
    private Text txtHasNum;
    private Button btnSub;
    private Button btnAdd;
    private Button btnOpenKeyBoard;

    private NumberKeyboardUI m_KeyBoarkUI;
    private Transform m_KeyboardParent;

    private GameObject m_SellItem;
    private Transform m_SellItemRoot;
    private string jinbiIconname;
    private GameObject _ShopTabItem;
    private Image rightGoodIcon;
    /// <summary>
    /// Keyed by GoodsID and built once; later opens reuse the same cells.
    /// </summary>
    private Dictionary<int, TreasureShopItem> m_TreasureShopItems;//已经初始化的角色，每次打开使用复用的方式进行打开

    private CommonShopView commonObject;
    private TreasureShopEnum UIState
    {
        get { return m_UIState; }
        set
        {
            m_UIState = value;
            SetUpUIState(m_UIState);
        }
    }

    void Awake()
    {
        // Every widget reference comes from the CommonShopView on this object, so that component
        // must be present when Awake runs.
        commonObject = this.transform.GetComponent<CommonShopView>();
        btnClose = commonObject.btn_closeShop;
        btnBuy = commonObject.btn_buyShopItem;

        _rightShopGoodsName = commonObject._rightShopGoodsName;
        _rightShopGoodsDes = commonObject._rightShopGoodsDes;
        _rightShopGoodsNum = commonObject._rightShopGoodsNum;
        _rightShopGoodsNum.text = string.Empty;
        _rightShopGoodsPrice = commonObject._rightShopGoodsPrice;
        _rightShopGoodsLv = commonObject._rightShopGoodsLv;


        txtBuyNums = commonObject._numToBuy;
        txtAllPrice = commonObject._totalPrice;
        txtHasNum = commonObject._ownJifen;

        btnSub = commonObject.btn_reduceForShop;
        btnAdd = commonObject.btn_plusForShop;
        btnOpenKeyBoard = commonObject.btn_BuyAmountVal;

        m_KeyboardParent = transform.Find("point_1");

        m_SellItem = commonObject._shopItem;
        m_SellItemRoot = commonObject._itemGrid;
        rightGoodIcon = commonObject.rightGoodIcon;

        _ShopTabItem = commonObject._ShopTabItem;
        // Runs in Awake, so jinbiIconname is set before StartEx builds the cells that use it.
        RefreshBasicIcon();

    }

    private void RefreshBasicIcon()
    {
        CommonShopView shopView = this.transform.GetComponent<CommonShopView>();
        jinbiIconname = "Icon_shuijing";
        shopView.txt_title.text = "宝箱商店";

        shopView.priceicon.LoadSprite("common", jinbiIconname, true, null, false);
        shopView.ownpriceicon.LoadSprite("common", jinbiIconname, true, null, false);
        shopView.buy_text.text = "兑换";
        // Builds a single tab under TabGroup with its listeners cleared, so toggling it changes
        // nothing.
        GameObject obj = UnityEngine.Object.Instantiate<GameObject>(_ShopTabItem);
        obj.transform.SetParent(transform.Find("TabGroup"));
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        Toggle tog = obj.GetComponent<Toggle>();
        tog.onValueChanged.RemoveAllListeners();
        obj.transform.Find("Text").GetComponent<Text>().text = "基础道具";
        obj.SetActive(true);
        tog.isOn = true;
    }
    private void RefreshAllSellItem()
    {
        // Cells are built only on the first call; later calls just reselect the requested or first item.
        if (m_TreasureShopItems == null)
        {
            m_TreasureShopItems = new Dictionary<int, TreasureShopItem>();

            var list = DataTableManager.Get<ConfigTreasureShop>().GetTreasureShopList();
            foreach (NodeTreasureShop baoitem in list)
            {
                TreasureShopItem item = UIUtility.AddCell<TreasureShopItem>(m_SellItem, m_SellItemRoot);
                GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(baoitem.GoodsID);
                item.SetUpIcon(node.IconCode, "goods");
                item.SetUpName(GameGlobal.GetLang(node.Title));
                item.SetUpPrice(baoitem.Price.ToString());
                item.GoodsNode = node;
                item.NodeTreasureShop = baoitem;
                // The listener ignores isOn, so SelectItem runs on both the on and the off
                // transition.
                item.togSelect.onValueChanged.AddListener((isOn) => { SelectItem(item); });

                item.SetJinbiIcon(jinbiIconname);
                string lvltext = "Lv:" + node.needLevel;
                item.SetGoodLevel(lvltext);
                item.SetUpXianGou(null, false);
                // A repeated GoodsID in the config still gets a cell, but only the last of them
                // stays in the dictionary.
                m_TreasureShopItems[baoitem.GoodsID] = item;
            }
        }
        SelectFirst();
    }

    private void SelectFirst()
    {
        // The item with the current ID is selected when present; otherwise, since dictionary order
        // is not guaranteed, "first" is whichever entry enumeration yields first.
        TreasureShopItem item;
        if (!m_TreasureShopItems.TryGetValue(m_CurSelectID, out item))
        {
            item = m_TreasureShopItems.Values.FirstOrDefault();
        }
        if (null != item)
        {
            item.togSelect.isOn = true;
        }
    }

    private void OnClickOpenKeyBoardCallBack()
    {
        if (m_KeyBoarkUI == null)
        {
            m_KeyBoarkUI = UIUtility.AddNumberKeyboard(m_KeyboardParent);
        }
        // With 250 held at price 100, the limit is 2. With 50 held, the result is 0 and is raised
        // to 1, so the keyboard range is never empty.
        m_CurMaxNum = PlayerInfo.GetInt(PlayerInfo.Type.Money3) / m_CurTreasureShopItem.NodeTreasureShop.Price;
        if (m_CurMaxNum <= 0)
        {
            m_CurMaxNum = 1;
        }
        m_KeyBoarkUI.OpenKeyboardUI(1, m_CurMaxNum, (i) =>
        {
            m_CurNum = i;
            UpdateBtnState(m_CurNum);
        }, txtBuyNums);
    }

    private void OnClickBtnAddCallBack()
    {
        // UpdateBtnState clamps the new count, so presses beyond the limit have no effect.
        m_CurNum += 1;
        UpdateBtnState(m_CurMaxNum);
    }

    private void OnClickBtnSubCallBack()
    {
        m_CurNum -= 1;
        UpdateBtnState(m_CurNum);
    }

    private void UpdateBtnState(int num)
    {
        // The limit and clamp are redone from Money3 on every call, so a coin change between
        // clicks is respected. Example: 250 held, price 100 and count 5 give limit 2 and count 2,
        // with minus enabled, plus disabled and a total of 200. With a limit of 0, the count still
        // ends at 1 and both buttons are disabled.
        m_CurMaxNum = PlayerInfo.GetInt(PlayerInfo.Type.Money3) / m_CurTreasureShopItem.NodeTreasureShop.Price;
        m_CurNum = m_CurNum >= m_CurMaxNum ? m_CurMaxNum : m_CurNum;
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
        txtAllPrice.text = GlobalMethod.ChangeNumColor(m_CurTreasureShopItem.NodeTreasureShop.Price * m_CurNum);
    }

    private void UpdatePebbleNum(int index = (int)PlayerInfo.Type.Money3)
    {
        int nHasNum = PlayerInfo.GetInt(PlayerInfo.Type.Money3);
        if (index == (int)PlayerInfo.Type.Money3)
        {
            if (index == (int)PlayerInfo.Type.Money3)
            {
                txtHasNum.text = GlobalMethod.ChangeNumColor(nHasNum);
            }
        }
        // The held amount turns red when the current total exceeds it; for example, price 100,
        // count 3 and 250 held show red.
        txtHasNum.text = m_CurTreasureShopItem.NodeTreasureShop.Price * m_CurNum > nHasNum ? GlobalMethod.ChangeStrColor(nHasNum, "ff0000") : GlobalMethod.ChangeNumColor(nHasNum);
    }

    //选中道具
    private void SelectItem(TreasureShopItem item)
    {
        // The sound plays only when the selection changes.
        if (m_CurSelectID != item.NodeTreasureShop.GoodsID)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        }
        m_CurTreasureShopItem = item;
        m_CurSelectID = item.NodeTreasureShop.GoodsID;
        // Each selection restarts the count at 1 before UpdateBtnState clamps it.
        m_CurNum = 1;

        if (item.GoodsNode.UnLockLevel > 1)
        {
            _rightShopGoodsLv.text = "Lv." + item.GoodsNode.needLevel;
        }
        else
        {
            _rightShopGoodsLv.text = string.Empty;
        }

        //更新右边数据
        SetUpItemInfo(item);
        UpdateBtnState(m_CurNum);
    }

    private void SetUpItemInfo(TreasureShopItem item)
    {
        // The config text holds literal backslash-r-backslash-n pairs, which are turned into real
        // line breaks here.
        _rightShopGoodsDes.text = GameGlobal.GetLang(item.GoodsNode.Description).Replace(@"\r\n", "\r\n");
        _rightShopGoodsName.text = GameGlobal.GetLang(item.GoodsNode.Title);
        _rightShopGoodsPrice.text = item.NodeTreasureShop.Price.ToString();
        rightGoodIcon.LoadSprite("goods", item.GoodsNode.IconCode, true, null, false);
        if (item.GoodsNode.UnLockLevel > 1)
        {
            string lvltext = "Lv:" + item.GoodsNode.needLevel;
            // needLevel is parsed as an int. A role level below it shows the text in ed4343, and
            // any other level in ffffff; for example, need "30" with level 25 gives "Lv:30" in
            // ed4343.
            _rightShopGoodsLv.text = GameGlobal.Data.roleData.Level < int.Parse(item.GoodsNode.needLevel) ? GlobalMethod.ChangeStrColor(lvltext, "ed4343") : GlobalMethod.ChangeStrColor(lvltext, "ffffff");
        }
        else
        {
            _rightShopGoodsLv.text = string.Empty;
        }
    }

    private void SetUpCurNum()
    {
        txtBuyNums.text = m_CurNum.ToString();
    }

    private void OnClickbtnBuyCallBack()
    {
        // Sends the shop entry ID, not the GoodsID, with the current count.
        GameNetworkManager.ReqSPR_BOX_MALL_BUY(m_CurTreasureShopItem.NodeTreasureShop.ID, m_CurNum);
    }

    private void OnClickBtnCloseCallBack()
    {
        // The refresh event is published before the view closes.
        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshIntegral, LogicEventName.GROUP_UI);
        UISystem.CloseView(UIType.TreasureShopView, false);
    }

    public override void StartEx()
    {
        base.StartEx();
        // The handler sits on PlayerInfo's event, so OnDestroy removes it to stop calls into a
        // destroyed view.
        PlayerInfo.coinChange += UpdatePebbleNum;
        //初始化
        RefreshAllSellItem();

        btnClose.onClick.AddListener(OnClickBtnCloseCallBack);
        btnBuy.onClick.AddListener(OnClickbtnBuyCallBack);
        btnAdd.onClick.AddListener(OnClickBtnAddCallBack);
        btnSub.onClick.AddListener(OnClickBtnSubCallBack);
        btnOpenKeyBoard.onClick.AddListener(OnClickOpenKeyBoardCallBack);
        EventTriggerListener.Get(btnClose.gameObject, null).onDown = o => { GlobalMethod.PlayUISound("ui_8", "ui"); };
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        PlayerInfo.coinChange -= UpdatePebbleNum;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        TreasureShopCallInfo info = (TreasureShopCallInfo)context.ViewType.Data;
        // The requested ID is stored and its item is selected when present; otherwise the first
        // item is selected.
        m_CurSelectID = info.ID;
        // Cells exist only after StartEx. If they do not exist yet, RefreshAllSellItem selects the
        // stored ID when it builds them.
        if (m_TreasureShopItems != null)
        {
            SelectFirst();
        }
        UIState = info.ToPage;
        UpdatePebbleNum();
        commonObject.dragHelper.Refresh();
    }

    private void SetUpUIState(TreasureShopEnum uiState)
    {
    }

}
