/*
 * Drives a panel that lists the player's magic-weapon goods by quality tab and shows the goods
 * worn in the current fabao set on eight position slots. Awake finds the child widgets and keys
 * each slot widget by a goods category value. Start wires the toggles, dropdown and buttons and
 * subscribes to goods events. RefreshCurrentPanel builds one pooled PackItem per entry of
 * MagicWeaponManager.Instance.MagicWeaponDic into _itemDic. RefreshItemList then filters those
 * items by the active quality, and RefreshItemOnBody fills the slots. The event callbacks keep
 * MagicWeaponDic and _itemDic in step as goods change, are added or are removed, and re-run those
 * refreshes.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;

public class MagicWeaponWearManager : MonoBehaviour
{
    /// <summary>
    /// Tab filter for the bag list. IsShowItem maps Common to goods quality IDs 1 and 2, Advanced
    /// to 3 and Secret to 4.
    /// </summary>
    private enum QualityType
    {
        Common = 0,
        Advanced,
        Secret,
    }

    private Transform _itemContent;
    /// <summary>
    /// Starts as Common, the enum default, and changes only in SwitchItemList when a tab toggle
    /// turns on.
    /// </summary>
    private QualityType _currentShowQuality;

    private Dropdown _fabaoLan;
    private Text _noItemTag;
    private Text _score;
    private Transform _selectPoint1;
    private Transform _selectPoint2;
    /// <summary>
    /// Filled in Awake with the eight slot widgets. OnWearItem and TakeOffItem look up a slot by
    /// the goods config Categoriy, so goods whose category is not one of these keys are never
    /// placed in a slot.
    /// </summary>
    private Dictionary<int, MagicWeaponPostionItem> _itemPosDict = new Dictionary<int, MagicWeaponPostionItem>(); //key为装备位置
    /// <summary>
    /// Holds every pooled item built for MagicWeaponDic, whether shown or hidden. PreExit,
    /// RefreshCurrentPanel and OnRemoveItem return entries to PackItemPool.
    /// </summary>
    private Dictionary<long, PackItem> _itemDic = new Dictionary<long, PackItem>(); //key为物品DBID
    /// <summary>
    /// Order matters: RefreshCurrentPanel turns on index 0 as the Common tab.
    /// </summary>
    private List<Toggle> _itemTypeToggleList = new List<Toggle>();

    private Button _btnMerge;
    private Button _btnBuy;
    /// <summary>
    /// -1 means nothing is selected. Any other value is the Id of the bag item whose SecMask is
    /// Checked.
    /// </summary>
    private long _currentSelectItemDbId = -1;

    private SkeletonGraphic _skeleGraphic;

    private void Awake()
    {
        // Paths are relative to this panel. If a child is missing, Find returns null and the
        // chained GetComponent throws, so renaming the hierarchy needs matching edits here.
        _itemContent = transform.Find("RightPanel/ItemList/Viewport/Content");
        _fabaoLan = transform.Find("LeftPanel/Title").GetComponent<Dropdown>();
        _itemTypeToggleList.Add(transform.Find("RightPanel/TabSet/BtnCommon").GetComponent<Toggle>());
        _itemTypeToggleList.Add(transform.Find("RightPanel/TabSet/BtnAdvanced").GetComponent<Toggle>());
        _itemTypeToggleList.Add(transform.Find("RightPanel/TabSet/BtnSecret").GetComponent<Toggle>());
        _noItemTag = transform.Find("RightPanel/NoItemTag").GetComponent<Text>();
        _score = transform.Find("LeftPanel/Score/Value").GetComponent<Text>();
        _btnMerge = transform.Find("RightPanel/BtnGroup/BtnMerge").GetComponent<Button>();
        _btnBuy = transform.Find("RightPanel/BtnGroup/BtnBuy").GetComponent<Button>();
        _selectPoint1 = transform.Find("LeftPanel/Title/Point1/Select");
        _selectPoint2 = transform.Find("LeftPanel/Title/Point2/Select");

        // Slot widgets are keyed by category value, not by their order in the list. For example,
        // PositionItem0 is stored under 31 and PositionItem1 under 38.
        _itemPosDict[31] = transform.Find("LeftPanel/PositionList/PositionItem0").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[38] = transform.Find("LeftPanel/PositionList/PositionItem1").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[34] = transform.Find("LeftPanel/PositionList/PositionItem2").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[37] = transform.Find("LeftPanel/PositionList/PositionItem3").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[33] = transform.Find("LeftPanel/PositionList/PositionItem4").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[36] = transform.Find("LeftPanel/PositionList/PositionItem5").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[32] = transform.Find("LeftPanel/PositionList/PositionItem6").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[35] = transform.Find("LeftPanel/PositionList/PositionItem7").GetComponent<MagicWeaponPostionItem>();

        _skeleGraphic = transform.Find("LeftPanel/PositionList").GetComponent<SkeletonGraphic>();
        LanguagesManager.Instance.OnLoadSpineTexture(_skeleGraphic, "SpineTexture", "fabao");
        LanguagesManager.Instance.SetTextsInChildren(transform);

        // Each dropdown option text is used as a language key and replaced in place with its
        // translated text.
        foreach (var fabaoData in _fabaoLan.options)
        {
            fabaoData.text = GameGlobal.GetLang(fabaoData.text);
        }
        // For Korean, best-fit resizing is turned off on the three tab labels, so they keep their
        // set font size.
        if (GameGlobal.currentLanguage == "Korean")
        {
            transform.Find("RightPanel/TabSet/BtnCommon/Label").GetComponent<Text>().resizeTextForBestFit = false;
            transform.Find("RightPanel/TabSet/BtnAdvanced/Label").GetComponent<Text>().resizeTextForBestFit = false;
            transform.Find("RightPanel/TabSet/BtnSecret/Label").GetComponent<Text>().resizeTextForBestFit = false;
        }
    }

    private void Start()
    {
        foreach (var btn in _itemTypeToggleList)
        {
            // Each lambda captures its own toggle. SwitchItemList switches on the toggle's
            // GameObject name, so the tab objects must keep the names BtnCommon, BtnAdvanced and
            // BtnSecret.
            btn.onValueChanged.AddListener(isOn => { SwitchItemList(isOn, btn.gameObject.name); });
            EventTriggerListener.Get(btn.gameObject).onDown = o => GlobalMethod.PlayUISound("ui_4", "ui");
        }
        // The dropdown index is zero-based, while fabao set indexes start at 1.
        // ShowCurrentSelectFabaoLan converts between them.
        _fabaoLan.onValueChanged.AddListener(select => { ShowCurrentSelectFabaoLan(select); });
        _btnMerge.onClick.AddListener(OnClickMerge);
        _btnBuy.onClick.AddListener(OnClickBuy);

        EventTriggerListener.Get(_btnMerge.gameObject).onDown = o => GlobalMethod.PlayUISound("ui_5", "ui");
        EventTriggerListener.Get(_btnBuy.gameObject).onDown = o => GlobalMethod.PlayUISound("ui_5", "ui");
        EventTriggerListener.Get(_fabaoLan.gameObject).onDown = o => GlobalMethod.PlayUISound("ui_4", "ui");

        // These subscriptions are tied to this GameObject. The handlers below keep MagicWeaponDic,
        // _itemDic and the slots consistent with goods changes.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_MOD_GOODSGROUP_UI, ItemOperationCallBack); //物品操作
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_AddGoodsGROUP_UI, OnAddItem);               //添加物品
        MonoEventManager.Subscribe<GoodsData>(gameObject, LogicEventName.EVE_MoveGoods, LogicEventName.GROUP_UI, OnRemoveItem);//移动物品
        MonoEventManager.Subscribe<GoodsData>(gameObject, LogicEventName.EVE_Recycle, LogicEventName.GROUP_UI, OnRecycle);        //回收物品
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_FabaoLanSwitch, OnSwitchFabaoLan);
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        // Each time the panel is enabled, "animation" plays once. Its Complete handler then starts
        // "animation2" looping.
        var en = _skeleGraphic.Play("animation", false, false);
        en.Complete += (x =>
        {
            _skeleGraphic.Play("animation2", true, false);
        });
    }

    //清除面板
    public void PreExit()
    {
        // Only the pooled bag items are returned and the map emptied. The slot widgets and
        // MagicWeaponDic are left unchanged.
        foreach (var pair in _itemDic)
        {
            PackItemPool.Instance.RecycleCell(pair.Value);
        }
        _itemDic.Clear();
    }

    /// <summary>
    /// Full rebuild: recycles old items, clears the list, resets the selection, and syncs the
    /// dropdown and set markers with the manager's set index. It then creates one item per
    /// MagicWeaponDic entry, filters them and fills the slots.
    /// </summary>
    public void RefreshCurrentPanel()
    {
        if (_itemDic.Count > 0)
        {
            foreach (var pair in _itemDic)
            {
                PackItemPool.Instance.RecycleCell(pair.Value);
            }
            _itemDic.Clear();
        }
        // Clears whatever is still parented under the list content after the pooled items were
        // recycled.
        _itemContent.DestroyChildren();
        _noItemTag.gameObject.SetActive(false);
        _currentSelectItemDbId = -1;
        // Set index 1 maps to dropdown value 0 and index 2 to value 1. A changed value fires
        // onValueChanged, but ShowCurrentSelectFabaoLan ignores it because the index already
        // equals the current one.
        _fabaoLan.value = MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex - 1;
        // Any set index other than 1 lights the second marker.
        if (MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex == 1)
        {
            _selectPoint1.gameObject.SetActive(true);
            _selectPoint2.gameObject.SetActive(false);
        }
        else
        {
            _selectPoint1.gameObject.SetActive(false);
            _selectPoint2.gameObject.SetActive(true);
        }

        // Every item starts active here. RefreshItemList then hides the items outside the current
        // tab, and RefreshItemOnBody hides the worn ones.
        foreach (var pair in MagicWeaponManager.Instance.MagicWeaponDic)
        {
            var item = PackItemPool.Instance.GetPackItem();
            item.gameObject.SetActive(true);
            item.transform.SetParent(_itemContent, false);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.transform.SetAsLastSibling();
            item.GoodInfo = pair.Value;
            item.ClickItem += OnClickGoodItem;
            _itemDic[pair.Value.Id] = item;
        }

        RefreshItemList();
        RefreshItemOnBody();

        // Turning on the Common toggle fires SwitchItemList, which re-filters the list. If the
        // toggle is already on, no event fires and the current quality stays.
        _itemTypeToggleList[0].isOn = true;
        _score.text = PlayerInfo.CommonGetEquipScoreByScore(GameGlobal.Data.roleData).ToString();
    }

    /// <summary>
    /// Each bag item that passes the tab filter reloads its GoodsData from MagicWeaponDic. Items
    /// whose goods are gone from the dictionary get GoodInfo cleared and are hidden. A cleared item
    /// then fails IsShowItem on every later pass, because its GoodInfo is null.
    /// </summary>
    private void RefreshItemList()
    {
        foreach (var pair in _itemDic)
        {
            if (IsShowItem(pair.Value.GoodInfo))
            {
                if (MagicWeaponManager.Instance.MagicWeaponDic.ContainsKey(pair.Value.GoodInfo.Id))
                {
                    pair.Value.GoodInfo = MagicWeaponManager.Instance.MagicWeaponDic[pair.Value.GoodInfo.Id];
                    pair.Value.gameObject.SetActive(true);
                }
                else
                {
                    pair.Value.GoodInfo = null;
                    pair.Value.gameObject.SetActive(false);
                }
            }
            else
            {
                pair.Value.gameObject.SetActive(false);
            }
        }

        ShowNoItemTag();
    }

    /// <summary>
    /// Counts items by isActiveAndEnabled, so it must run after visibility changes. When nothing is
    /// visible, the tag shows a message for the current quality tab.
    /// </summary>
    private void ShowNoItemTag()
    {
        int itemCount = 0;
        foreach (var pair in _itemDic)
        {
            if (pair.Value.isActiveAndEnabled)
            {
                itemCount++;
            }
        }
        bool isShow = itemCount <= 0;
        _noItemTag.gameObject.SetActive(isShow);
        if (isShow)
        {
            switch (_currentShowQuality)
            {
                case QualityType.Common:
                    _noItemTag.text = GameGlobal.GetLang("您的包裹里没有普通法宝哦");
                    break;
                case QualityType.Advanced:
                    _noItemTag.text = GameGlobal.GetLang("您的包裹里没有高级法宝哦");
                    break;
                case QualityType.Secret:
                    _noItemTag.text = GameGlobal.GetLang("您的包裹里没有大帝秘宝哦");
                    break;
            }
        }
    }

    /// <summary>
    /// Empties all slots first. It then wears each goods whose Using is above zero and whose
    /// FabaoIndex equals the current set index, so goods worn in the other set leave their slots
    /// empty.
    /// </summary>
    private void RefreshItemOnBody()
    {
        foreach (var pair in _itemPosDict)
        {
            pair.Value.RemoveItem();
        }
        foreach (var pair in MagicWeaponManager.Instance.MagicWeaponDic)
        {
            if (pair.Value.Using > 0 && pair.Value.FabaoIndex == MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex)
            {
                OnWearItem(pair.Value);
            }
        }
    }

    /// <summary>
    /// Null goods and worn goods (Using &gt; 0) are never listed. Otherwise the config quality ID
    /// decides. For example, quality 2 shows under Common, quality 3 only under Advanced, and any
    /// ID outside 1 to 4 is never shown.
    /// </summary>
    private bool IsShowItem(GoodsData data)
    {
        if (data == null)
        {
            return false;
        }
        if (data.Using > 0)
        {
            return false;
        }
        var goodConfig = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
        switch (_currentShowQuality)
        {
            case QualityType.Common:
                return goodConfig.QualityID == 1 || goodConfig.QualityID == 2;
            case QualityType.Advanced:
                return goodConfig.QualityID == 3;
            case QualityType.Secret:
                return goodConfig.QualityID == 4;
            default:
                return false;
        }
    }

    /// <summary>
    /// Puts the goods into the slot keyed by its config Categoriy and hides its bag entry. Goods
    /// with no config or an unmapped category are skipped, though the empty-tag check still runs.
    /// </summary>
    private void OnWearItem(GoodsData good)
    {
        GoodNode good_node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        if (good_node != null && _itemPosDict.ContainsKey(good_node.Categoriy))
        {
            _itemPosDict[good_node.Categoriy].Data = good;
            if (_itemDic.ContainsKey(good.Id))
            {
                _itemDic[good.Id].gameObject.SetActive(false);
            }
        }
        ShowNoItemTag();
    }

    /// <summary>
    /// Reverse of OnWearItem: it clears the slot and re-shows the bag entry only when the goods
    /// passes the current tab filter.
    /// </summary>
    private void TakeOffItem(GoodsData good)
    {
        GoodNode good_node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        if (good_node != null && _itemPosDict.ContainsKey(good_node.Categoriy))
        {
            _itemPosDict[good_node.Categoriy].RemoveItem();
            if (IsShowItem(good))
            {
                _itemDic[good.Id].GoodInfo = good;
                _itemDic[good.Id].gameObject.SetActive(true);
            }
        }
        ShowNoItemTag();
    }

    //点击包裹里的物品
    private void OnClickGoodItem(PackItem sender)
    {
        if (sender == null || sender.GoodInfo == null)
            return;

        if (_currentSelectItemDbId != -1)
        {
            // If the earlier selection was recycled meanwhile, only the stored Id is reset.
            if (_itemDic.ContainsKey(_currentSelectItemDbId))
            {
                _itemDic[_currentSelectItemDbId].SecMask = CheckedInPackItem.Unchecked;
            }
            else
            {
                _currentSelectItemDbId = -1;
            }
        }
        sender.SecMask = CheckedInPackItem.Checked;
        _currentSelectItemDbId = sender.GoodInfo.Id;

        UISystem.Push(new TipsContext(new TipsData(sender.GoodInfo, TipsSender.Pack)), false);
    }

    /// <summary>
    /// Only the isOn=true call from the newly chosen toggle acts; the off call from the old toggle
    /// is ignored. The merge and buy buttons appear only on the Secret tab.
    /// </summary>
    private void SwitchItemList(bool isOn, string toggleName)
    {
        if (isOn)
        {
            switch (toggleName)
            {
                case "BtnCommon":
                    _currentShowQuality = QualityType.Common;
                    _btnMerge.gameObject.SetActive(false);
                    _btnBuy.gameObject.SetActive(false);
                    break;
                case "BtnAdvanced":
                    _currentShowQuality = QualityType.Advanced;
                    _btnMerge.gameObject.SetActive(false);
                    _btnBuy.gameObject.SetActive(false);
                    break;
                case "BtnSecret":
                    _currentShowQuality = QualityType.Secret;
                    _btnMerge.gameObject.SetActive(true);
                    _btnBuy.gameObject.SetActive(true);
                    break;
            }
            RefreshItemList();
        }
    }

    private void OnClickMerge()
    {
        UISystem.Push(new MagicWeaponMergeContext(), false);
    }

    private void OnClickBuy()
    {
        GameGlobal.Data.LANVAREX_macketIndex = 1; //跳转到道具
        // Global market and trade-bank state is set before the trade view is pushed.
        GlobalMethod.SetTradeBankMode(false, 0, "0_0_0_0", -1);
        UISystem.Push(new JiaoYiSuoContext(-103, JiaoyisuoType.JinbiPlayerShop, JiaoyisuoType.Buy), false);
    }

    //物品操作
    private void ItemOperationCallBack(LogicEventType e, object[] t)
    {
        var good = (GoodsData)t[0];
        if (!MagicWeaponManager.Instance.IsMagicWeapon(good.GoodsID))
        {
            return;
        }
        MagicWeaponManager.Instance.MagicWeaponDic[good.Id] = good;
        if (_itemDic.ContainsKey(good.Id))
        {
            _itemDic[good.Id].GoodInfo = good;
        }

        if (t.Length == 3)
        {
            var type = (ModGoodsTypes)t[1];
            if (type == ModGoodsTypes.ReplaceDressFabao)
            {
                var otherGoods = (GoodsData)t[2];
                MagicWeaponManager.Instance.MagicWeaponDic[otherGoods.Id] = otherGoods;
                _itemDic[otherGoods.Id].GoodInfo = otherGoods;
            }
        }

        RefreshItemList();
        RefreshItemOnBody();
        MagicWeaponManager.Instance.RefreshCurrentActiveSets();
        _score.text = PlayerInfo.CommonGetEquipScoreByScore(GameGlobal.Data.roleData).ToString();
        LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshEquieScore);
    }

    private void OnAddItem(LogicEventType e, object[] t)
    {
        var data = (GoodsData)t[0];

        if (MagicWeaponManager.Instance.IsMagicWeapon(data.GoodsID))
        {
            MagicWeaponManager.Instance.MagicWeaponDic[data.Id] = data;
            var item = PackItemPool.Instance.GetPackItem();
            item.transform.SetParent(_itemContent, false);
            item.transform.localScale = Vector3.one;
            item.transform.SetAsLastSibling();
            item.GoodInfo = data;
            item.ClickItem += OnClickGoodItem;
            _itemDic[data.Id] = item;
            if (IsShowItem(data))
            {
                item.gameObject.SetActive(true);
                ShowNoItemTag();
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Drops the goods from MagicWeaponDic and detaches its bag item before returning it to the
    /// pool. The empty-tag recount runs only when the removed goods would have been visible under
    /// the current tab.
    /// </summary>
    private void OnRemoveItem(GoodsData data)
    {
        if (MagicWeaponManager.Instance.MagicWeaponDic.ContainsKey(data.Id))
        {
            MagicWeaponManager.Instance.MagicWeaponDic.Remove(data.Id);
        }
        if (_itemDic.ContainsKey(data.Id))
        {
            _itemDic[data.Id].gameObject.transform.SetParent(null);
            PackItemPool.Instance.RecycleCell(_itemDic[data.Id]);
            _itemDic.Remove(data.Id);
            if (IsShowItem(data))
            {
                ShowNoItemTag();
            }
        }
    }

    private void OnRecycle(GoodsData data)
    {
        // Recycle events are handled only while the panel is active in the hierarchy.
        if (!this.gameObject.activeInHierarchy)
            return;

        OnRemoveItem(data);
    }

    private void ShowCurrentSelectFabaoLan(int index)
    {
        // A zero-based dropdown index of 0 means set 1. Choosing the set that is already current
        // does nothing, which keeps the dropdown sync in RefreshCurrentPanel from starting a
        // switch.
        if (index+1 == MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex)
        {
            return;
        }
        GlobalMethod.PlayUISound("ui_4", "ui");
        MagicWeaponManager.Instance.SwitchFabaoLan(index+1);
    }

    /// <summary>
    /// Updates the set markers and refills the slots for the new set. It then refreshes the up
    /// arrow on visible bag items and recomputes the active sets and score.
    /// </summary>
    private void OnSwitchFabaoLan(LogicEventType e, object[] t)
    {
        if (MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex == 1)
        {
            _selectPoint1.gameObject.SetActive(true);
            _selectPoint2.gameObject.SetActive(false);
        }
        else
        {
            _selectPoint1.gameObject.SetActive(false);
            _selectPoint2.gameObject.SetActive(true);
        }

        RefreshItemOnBody();
        foreach (var item in _itemDic.Values)
        {
            if (item.gameObject.activeSelf)
            {
                item.RefreshUpArrow();
            }
        }
        MagicWeaponManager.Instance.RefreshCurrentActiveSets();
        _score.text = PlayerInfo.CommonGetEquipScoreByScore(GameGlobal.Data.roleData).ToString();
        LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshEquieScore);
    }
}
