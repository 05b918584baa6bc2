/*
 * Drives a points-based exchange shop: tabs from AncientBattleManager.ArenaShopTabs filter
 * ExChangeItems into a pooled grid of toggles, and the selected item fills the right panel, where
 * a quantity is chosen and paid for with the role's AncientIntegral. Control flows from OnEnter to
 * InitArenaShop. Switching on a tab toggle sets NowShopTab, whose setter refreshes the grid; from
 * there the path runs RefreshShopPage, OnSelectShopItem, SetRightInfos and SetCountPart. Purchase
 * results and purchase-limit data from the server both trigger a refresh that keeps the current
 * selection. Widget references come from a CommonShopView in Awake, which must run before StartEx
 * wires listeners to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;

using UIFramework;
using TeldeRia.Client.Module.GUI;

public class AncientBattleShopView : BaseView
{
    /// <summary>
    /// Id of the item to preselect, taken from the context data in OnEnter; -1 means none, so the
    /// first item of the tab is selected instead.
    /// </summary>
    private int shopGoodId = 0;
    private Button btn_closeShop;
    private Button btn_buyShopItem;
    private Transform _itemGrid;
    private GameObject _shopItem;
    private Text _rightShopGoodsName;
    private Text _rightShopGoodsDes;
    private Text _rightShopGoodsNum;
    private Text _rightShopGoodsPrice;
    private Text _rightShopGoodsLv;
    private Button btn_reduceForShop;
    private Button btn_plusForShop;
    private Text _numToBuy;
    private Text _totalPrice;
    private Text _ownJifen;
    private GameObject _ShopTabItem;
    /// <summary>
    /// Grid rows are pooled and never destroyed; rows beyond the current tab's item count are only
    /// hidden.
    /// </summary>
    private List<Transform> _itemPool = new List<Transform>();
    /// <summary>
    /// Maps each pooled row to the item it shows now; rewritten on every refresh and read when a
    /// row's toggle turns on.
    /// </summary>
    private Dictionary<GameObject, AncientBattleExChangeItem> _itemDic = new Dictionary<GameObject, AncientBattleExChangeItem>();
    private List<GameObject> _shopTabPool = new List<GameObject>();
    private Dictionary<Toggle, int> _shopTabDic = new Dictionary<Toggle, int>();
    private Button btn_BuyAmountVal;
    private Text _numText;
    /// <summary>
    /// Item whose details fill the right panel; GetMaxCount, CheckValue, SendBuyItem and
    /// SetCountPart all read it, so a selection must exist before they run.
    /// </summary>
    private AncientBattleExChangeItem _nowSelectedExChangeItem;
    private GameObject _nowSelectedExChangePrefab;
    private int nowShopLevel = 0; // 当前积分商店的累计等级
    private int _nowShopTab;
    private NumberKeyboardUI _keyBoard;
    private Image rightGoodIcon;
    private CommonShopView commonObject;
    /// <summary>
    /// Id of the last selected item, used only to play the selection sound when the choice actually
    /// changes; -1 before any selection.
    /// </summary>
    private int currSelectId = -1;
    /// <summary>
    /// Setting the tab always rebuilds the grid with a reset, so the selection returns to the
    /// preselected item or the first one.
    /// </summary>
    private int NowShopTab
    {
        get { return _nowShopTab; }
        set
        {
            _nowShopTab = value;
            RefreshShopPage(true);
        }
    }

    void Awake()
    {
        // Widget references are taken from a CommonShopView on the same GameObject; the fields
        // below hold its references.
        commonObject = this.transform.GetComponent<CommonShopView>();

        btn_closeShop = commonObject.btn_closeShop;
        btn_buyShopItem = commonObject.btn_buyShopItem;

        _itemGrid = commonObject._itemGrid;
        _shopItem = commonObject._shopItem;

        _rightShopGoodsName = commonObject._rightShopGoodsName;
        _rightShopGoodsDes = commonObject._rightShopGoodsDes;
        _rightShopGoodsNum = commonObject._rightShopGoodsNum;
        _rightShopGoodsPrice = commonObject._rightShopGoodsPrice;
        _rightShopGoodsLv = commonObject._rightShopGoodsLv;

        btn_reduceForShop = commonObject.btn_reduceForShop;
        btn_plusForShop = commonObject.btn_plusForShop;

        _numToBuy = commonObject._numToBuy;
        _totalPrice = commonObject._totalPrice;
        _ownJifen = commonObject._ownJifen;

        _ShopTabItem = commonObject._ShopTabItem;

        btn_BuyAmountVal = commonObject.btn_BuyAmountVal;
        _numText = commonObject._numText;

        this.rightGoodIcon = commonObject.rightGoodIcon;
    }

    /// <summary>
    /// 加载结束，界面正式弹出前会执行一次
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();

        // Listeners are wired here, which runs once before the view first appears.
        btn_closeShop.onClick.AddListener(btnCloseCallback);
        btn_reduceForShop.onClick.AddListener(() => ChangeShopNum(btn_reduceForShop.gameObject));
        btn_plusForShop.onClick.AddListener(() => ChangeShopNum(btn_plusForShop.gameObject));
        btn_buyShopItem.onClick.AddListener(SendBuyItem);
        btn_BuyAmountVal.onClick.AddListener(CallNumKeyBoard);
        EventTriggerListener.Get(btn_closeShop.gameObject).onDown = obj =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        // A purchase result refreshes the grid without reset, so sold counts update and the
        // selected row stays selected.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_BuyArenaItemResult, LogicEventName.GROUP_UI, BuyItemCallBack);
        // Server message 991 carries per-item purchase counts; they are requested only when no
        // copy is cached globally.
        MonoEventManager.AddServerMsgListener(gameObject, 991, new Action<NetworkEventArgs>(this.Request_ShopLimitBuyNum));
        if (GameGlobal.Data.mallLimitBuyNumListData == null)
            GameNetworkManager.Request_ShopLimitBuyNum();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        shopGoodId = -1;

        // context.ViewType.Data must hold a boxed int; -1 means no item to preselect.
        shopGoodId = (int)context.ViewType.Data;
        
        // Tabs are built first because switching on the first tab toggle sets NowShopTab, which
        // RefreshShopPage uses to pick items. The explicit refresh covers the case where that tab
        // id already equals NowShopTab and the setter is not called.
        InitArenaShop();
        RefreshShopPage(true);

        initialText();
        commonObject.dragHelper.Refresh();

        LanguagesManager.Instance.SetTextsInChildren(base.transform);
    }

    void initialText()
    {
        transform.Find("bg/txt_title").GetComponent<Text>().text = GameGlobal.GetLang("战场商店");
        var rightPanel = transform.Find("RightPanel").transform;
        rightPanel.Find("Btn_Buy/Text").GetComponent<Text>().text = GameGlobal.GetLang("兑换");
        rightPanel.Find("DownContent/NumObj/Number_text").GetComponent<Text>().text = GameGlobal.GetLang("数量");
        rightPanel.Find("DownContent/PriceObj/AllPrice").GetComponent<Text>().text = GameGlobal.GetLang("总价");
        rightPanel.Find("DownContent/OwnObj/Own").GetComponent<Text>().text = GameGlobal.GetLang("拥有");
        rightPanel.Find("UpperContent/OrignalObj/AllPrice").GetComponent<Text>().text = GameGlobal.GetLang("价格");
    }

    private void CallNumKeyBoard()
    {
        // The keyboard is created once under point_1 and reused afterwards.
        if (_keyBoard == null)
            _keyBoard = UIUtility.AddNumberKeyboard(this.transform.Find("point_1"));

        // The keyboard range is 1 to GetMaxCount and never drops below 1; NumValue receives the
        // result.
        _keyBoard.OpenKeyboardUI(1, GetMaxCount() <= 1 ? 1 : GetMaxCount(), NumValue, _numText);
    }
    public void NumValue(int value)
    {
        // A value of -1 resets the quantity to 1; any other value is clamped to GetMaxCount, e.g.
        // 7 with a cap of 3 shows 3.
        if (value != -1)
        {
            _numText.text = value.ToString();
            _numText.text = int.Parse(_numText.text) <= GetMaxCount() ? _numText.text : GetMaxCount().ToString();
            CheckValue();
        }
        else
        {
            _numText.text = "1";
        }

        CheckValue();
    }

    /// <summary>
    /// The quantity cap is the remaining purchase limit, further capped by how many the owned
    /// points can pay for, and never below 1.
    /// </summary>
    private int GetMaxCount()
    {
        // Example: a limit of 5 with 2 sold gives 3; with 100 points at price 40 the affordable
        // count is 2, so the result is 2.
        var maxCount = _nowSelectedExChangeItem.ExchangeUpLimit - GlobalMethod.GetArenaSoldNum(_nowSelectedExChangeItem.id);
        // A negative remainder, as with a limit of -1, becomes 99.
        if (maxCount < 0)
            maxCount = 99;
        var tempCount = (GameGlobal.Data.CurrentSession.roleData.AncientIntegral / _nowSelectedExChangeItem.price);
        if (tempCount < maxCount)
            maxCount = tempCount;
        // A result of 1 when nothing is affordable or the limit is used up keeps the quantity at
        // its minimum; SendBuyItem then rejects an unaffordable purchase.
        if (maxCount == 0)
            maxCount = 1;
        return maxCount;
    }

    //检查按键是否可以点
    private void CheckValue()
    {
        // Minus is enabled only above 1 and plus only below the cap; the total then shows unit
        // price times the typed quantity.
        btn_reduceForShop.interactable = int.Parse(_numText.text) > 1;
        btn_plusForShop.interactable = int.Parse(_numText.text) < GetMaxCount();

        _totalPrice.text = GlobalMethod.ChangeNumColor(_nowSelectedExChangeItem.price * int.Parse(_numText.text));
    }

    private void BuyItemCallBack()
    {
        RefreshShopPage(false);
    }

    private void SendBuyItem()
    {
        // Points are checked before sending: cost is quantity times unit price, e.g. 3 × 40 = 120
        // against AncientIntegral. On failure an error sound and hint play and no request is sent.
        if (int.Parse(_numToBuy.text) * _nowSelectedExChangeItem.price > GameGlobal.Data.CurrentSession.roleData.AncientIntegral)
        {
            GlobalMethod.PlayUISound("error", "ui");
            HintMsgView.Hint(GameGlobal.GetLang("仙域战场积分不足"));
            return;
        }

        // The result comes back as EVE_BuyArenaItemResult, handled by BuyItemCallBack.
        GameNetworkManager.Request_ShopDiamondBuy(_nowSelectedExChangeItem.id, int.Parse(_numToBuy.text), false, 3);
    }

    private void ChangeShopNum(GameObject obj)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Both step buttons share this handler and are told apart by GameObject name; SetCountPart
        // clamps the new value, so stepping past either end has no effect.
        if (obj.name == "But_Sub")
        {
            SetCountPart(int.Parse(_numToBuy.text) - 1);
        }
        if (obj.name == "Btn_Add")
        {
            SetCountPart(int.Parse(_numToBuy.text) + 1);
        }
    }

    private void btnCloseCallback()
    {
        // Subscribers to EVE_RefreshIntegral are notified before the shop is popped.
        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshIntegral, LogicEventName.GROUP_UI);
        UISystem.Pop(UIType.AncientBattleShop, true);
    }


    private void InitArenaShop()
    {
        // GetRange over the full count gives a separate list holding the manager's tabs.
        var arenaTabInfos = AncientBattleManager.Instance.ArenaShopTabs.GetRange(0, AncientBattleManager.Instance.ArenaShopTabs.Count);
        // The tab pool only grows; every pooled tab is hidden, and only the first
        // arenaTabInfos.Count are shown again.
        if (_shopTabPool.Count < arenaTabInfos.Count)
        {
            for (int i = _shopTabPool.Count; i < arenaTabInfos.Count; i++)
            {
                var copyObj = GameObject.Instantiate(_ShopTabItem);
                copyObj.transform.SetParent(this.transform.Find("TabGroup"));
                copyObj.transform.localPosition = Vector3.zero;
                copyObj.transform.localScale = Vector3.one;
                _shopTabPool.Add(copyObj);
            }
        }

        foreach (var go in _shopTabPool)
        {
            go.SetActive(false);
        }

        ArenaExChangeItem tempItem = null;
        for (int i = 0; i < arenaTabInfos.Count; i++)
        {
            Toggle tog = _shopTabPool[i].GetComponent<Toggle>();
            // Old listeners go before isOn is cleared, so resetting a reused toggle fires no stale
            // handler. The new listener is added before any isOn = true below, so switching a tab
            // on reaches OnShopTabChanged.
            tog.onValueChanged.RemoveAllListeners();
            tog.isOn = false;

            _shopTabDic[tog] = arenaTabInfos[i].TabID;
            _shopTabPool[i].transform.Find("Text").GetComponent<Text>().text = arenaTabInfos[i].TabName;
            tog.onValueChanged.AddListener((bool isOn) => { OnShopTabChanged(isOn, tog); });
            _shopTabPool[i].SetActive(true);

            // With tempItem null, the first tab is the one switched on.
            if (tempItem != null && arenaTabInfos[i].TabID == tempItem.tabIDs[0])
            {
                tog.isOn = true;
            }
            else if (i == 0)
            {
                tog.isOn = true;
            }
        }
    }

    private void OnShopTabChanged(bool isOn, Toggle tog)
    {
        if (isOn)
        {
            // Only a change of tab id calls the setter, so re-selecting the current tab does not
            // rebuild the grid.
            if (NowShopTab != _shopTabDic[tog])
                NowShopTab = _shopTabDic[tog];
        }
    }

    //刷新商店界面
    private void RefreshShopPage(bool needReset = false)
    {
        // needReset is true on a tab change or on entry, when selection goes to the preselected or
        // first row. It is false after a purchase or new limit data, when selection stays on the
        // current row.
        var currentShopInfos = GetArenaShopInfoByTab();
        while (_itemPool.Count < currentShopInfos.Count)
        {
            GameObject shopItem = GameObject.Instantiate(_shopItem);
            shopItem.transform.SetParent(_itemGrid);
            shopItem.transform.localPosition = Vector3.zero;
            shopItem.transform.localScale = Vector3.one;

            _itemPool.Add(shopItem.transform);
            // The lambda captures this row's GameObject, so a pooled row always reports itself;
            // its item is looked up in _itemDic at selection time.
            shopItem.GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) => { OnSelectShopItem(isOn, shopItem); });
        }

        foreach (var t in _itemPool)
        {
            t.gameObject.SetActive(false);
        }

        AncientBattleExChangeItem ancientInfo = null;
        if (this.shopGoodId != -1)
        {
            ancientInfo = AncientBattleManager.Instance.GetAncientBattle(this.shopGoodId);
        }

        for (int i = 0; i < currentShopInfos.Count; i++)
        {

            Transform t = _itemPool[i];
            // Turning the toggle off fires OnSelectShopItem with false, which does nothing.
            t.GetComponent<Toggle>().isOn = false;

            AncientBattleExChangeItem yuanbaoInfo = currentShopInfos[i];
            // Detail is comma-separated; its first field is the goods id used to look up the
            // title, icon and level.
            string[] des = yuanbaoInfo.Detail.Split(',');
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(des[0]));
            t.Find("Title").GetComponent<Text>().text = GameGlobal.GetLang(goodNode.Title);
            spriteLoaderExt.LoadSprite(t.Find("GoodIcon"), "goods", goodNode.IconCode);
            t.Find("Price").GetComponent<Text>().text = yuanbaoInfo.price.ToString();

            var lvStr = "Lv:" + goodNode.needLevel;
            t.Find("LV").GetComponent<Text>().text = lvStr;

            Text saleTxt = t.Find("XiangouText").GetComponent<Text>();
            GameObject _buyLimitBg = t.Find("xiangoubg").gameObject;
            GameObject saleOutBg = t.Find("saleOutbg").gameObject;
            GameObject taskui = t.Find("TaskUI").gameObject;

            LanguagesManager.Instance.OnLoadSprite(saleOutBg.GetComponent<Image>(), "common", "Nshop_saled");

            // A limit of -1 hides both the limit and sold-out markers. Otherwise remaining = limit
            // - sold, e.g. 5 - 2 shows 3 left, and 0 or less shows sold out.
            int count = yuanbaoInfo.ExchangeUpLimit;
            int soldNum = GlobalMethod.GetArenaSoldNum(yuanbaoInfo.id);
            if (count != -1)
            {
                if (count > soldNum)
                {
                    saleTxt.text = string.Format(GameGlobal.GetLang("限购{0}"), (count - soldNum));
                    _buyLimitBg.SetActive(true);
                    saleOutBg.SetActive(false);
                }
                else
                {
                    saleTxt.text = string.Empty;
                    _buyLimitBg.gameObject.SetActive(false);
                    saleOutBg.SetActive(true);
                }
            }
            else
            {
                saleTxt.text = string.Empty;
                _buyLimitBg.SetActive(false);
                saleOutBg.SetActive(false);
            }

            // The row must be mapped before its toggle is switched on below, since the toggle's
            // listener reads _itemDic.
            _itemDic[t.gameObject] = yuanbaoInfo;
            t.gameObject.SetActive(true);

            taskui.gameObject.SetActive(false);
            Toggle toggle = t.GetComponent<Toggle>();
            // A preselected item id from the context wins and also shows the TaskUI marker; the
            // first row is chosen only on a reset with no preselection.
            if (ancientInfo != null && ancientInfo.id == yuanbaoInfo.id)
            {
                toggle.isOn = true;
                taskui.gameObject.SetActive(true);
            }
            else if (needReset && i == 0 && ancientInfo == null)
            {
                toggle.isOn = true;
            }

            // Without reset, the previous row is switched back on and OnSelectShopItem is called
            // directly. Setting isOn to the value it already has fires no event, and the right
            // panel still needs the new limit numbers.
            if (!needReset && _nowSelectedExChangePrefab != null)
            {
                _nowSelectedExChangePrefab.transform.GetComponent<Toggle>().isOn = true;
                OnSelectShopItem(true, _nowSelectedExChangePrefab);
            }
        }
    }

    //获取当前当前页数据
    private List<AncientBattleExChangeItem> GetArenaShopInfoByTab()
    {
        // Keeps ExChangeItems order; the break adds an item once even if it lists the same tab id
        // twice.
        List<AncientBattleExChangeItem> arenaShopInfos = new List<AncientBattleExChangeItem>();
        foreach (var info in AncientBattleManager.Instance.ExChangeItems)
        {
            foreach (var tabID in info.tabIDs)
            {
                if (tabID == NowShopTab)
                {
                    arenaShopInfos.Add(info);
                    break;
                }
            }
        }
        return arenaShopInfos;
    }

    //计算剩余数量
    private int GetSellNum(AncientBattleExChangeItem info)
    {
        int remainingCount = 0;
        // Only limit types 1, 7 and 30 have a remaining count; any other type returns 0.
        if (info.LimitType == 1 || info.LimitType == 7 || info.LimitType == 30)
        {
            remainingCount = info.ExchangeUpLimit - GlobalMethod.GetArenaSoldNum(info.id);
        }
        return remainingCount;
    }

    //选择购买物品
    private void OnSelectShopItem(bool isOn, GameObject o)
    {
        // Only the switch to on selects; the off events raised while rows are reset are ignored.
        if (isOn)
        {
            _nowSelectedExChangeItem = _itemDic[o];
            if (currSelectId != _nowSelectedExChangeItem.id)
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
            }
            currSelectId = _nowSelectedExChangeItem.id;
            _nowSelectedExChangePrefab = o;
            SetRightInfos();
        }
    }

    //设置右边购买界面
    private void SetRightInfos()
    {
        string[] des = _nowSelectedExChangeItem.Detail.Split(',');
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(des[0]));

        spriteLoaderExt.LoadSprite(rightGoodIcon, "goods", goodNode.IconCode);
        _rightShopGoodsName.text = GameGlobal.GetLang(goodNode.Title);
        // Descriptions store line breaks as literal backslash-r backslash-n sequences, which are
        // turned into real line breaks.
        _rightShopGoodsDes.text = GameGlobal.GetLang(goodNode.Description).Replace("\\r\\n", "\r\n");
        var lvStr = "Lv:" + goodNode.needLevel;
        // Level text appears only when UnLockLevel is above 1. It is red when the role's level is
        // below UnLockLevel and white otherwise, while the number shown is needLevel.
        if (goodNode.UnLockLevel > 1)
        {
            _rightShopGoodsLv.text = GameGlobal.Data.roleData.Level < goodNode.UnLockLevel ? GlobalMethod.ChangeStrColor(lvStr, "F77676FF") : GlobalMethod.ChangeStrColor(lvStr, "ffffff");
        }
        else
            _rightShopGoodsLv.text = string.Empty;

        // Type 0 clears the limit text; types 1, 7 and 30 show the remaining count with a daily,
        // weekly or monthly label.
        switch (_nowSelectedExChangeItem.LimitType)
        {
            case 0:
                _rightShopGoodsNum.text = string.Empty;
                break;
            case 1:
                _rightShopGoodsNum.text = GameGlobal.GetLang("每日限购") + string.Format(":{0}", GetSellNum(_nowSelectedExChangeItem));
                break;
            case 7:
                _rightShopGoodsNum.text = GameGlobal.GetLang("每周限购") + string.Format(":{0}", GetSellNum(_nowSelectedExChangeItem));
                break;
            case 30:
                _rightShopGoodsNum.text = GameGlobal.GetLang("每月限购") + string.Format(":{0}", GetSellNum(_nowSelectedExChangeItem));
                break;
        }

        _rightShopGoodsPrice.text = _nowSelectedExChangeItem.price.ToString();
        // Each new selection resets the quantity to 1.
        SetCountPart(1);
    }

    private void SetCountPart(int count)
    {
        // Clamps low first, then high. With a cap of 3, a request of 5 becomes 3 and disables
        // plus; with a cap of 1, both buttons are disabled at 1.
        if (count <= 1)
        {
            count = 1;
            btn_reduceForShop.interactable = false;
        }
        else
        {
            btn_reduceForShop.interactable = true;
        }

        if (count >= GetMaxCount())
        {
            count = GetMaxCount() <= 1 ? 1 : GetMaxCount();
            btn_plusForShop.interactable = false;
        }
        else
        {
            btn_plusForShop.interactable = true;
        }

        _numToBuy.text = count.ToString();
        _totalPrice.text = GlobalMethod.ChangeNumColor(count * _nowSelectedExChangeItem.price);
        var ownJf = GameGlobal.Data.CurrentSession.roleData.AncientIntegral;
        // Owned points are drawn in red when the total cost exceeds them.
        _ownJifen.text = count * _nowSelectedExChangeItem.price <= ownJf ? GlobalMethod.ChangeNumColor(ownJf) : GlobalMethod.ChangeStrColor(ownJf, "F77676FF");
    }


    public void Request_ShopLimitBuyNum(NetworkEventArgs e)
    {
        MallLimitBuyNumListData _listData = e.protoObj as MallLimitBuyNumListData;
        int sign = _listData.Sign;

        string errMsg = string.Empty;

        // Sign 1 caches the data globally, refreshes the grid without reset so the selection
        // stays, and tells QuickPurchaseView to refresh; any other sign is logged.
        switch (sign)
        {
            case 1:
                if (_listData == null)
                {
                    NKDebugTool.LogError(" MallLimitBuyNumListData == null");
                    return;
                }

                GameGlobal.Data.mallLimitBuyNumListData = _listData;
                RefreshShopPage(false);
                LogicEvnetSystem.Publish("QuickPurchaseView", "RefreshQuato");
                break;

            default:
                NKDebugTool.LogErrorFormat("未知错误: {0}", sign);
                break;
        }

        if (errMsg != string.Empty)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang(errMsg)));
        }
    }
}
