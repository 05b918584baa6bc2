/*
 * Drives the magic weapon upgrade panel. Awake caches child controls by path, Start wires the
 * buttons and subscribes to two logic events, and RefreshCurrentPanel rebuilds the list of
 * upgradable weapons from MagicWeaponManager. Selecting an entry stores its database id in
 * MagicWeaponManager.CurrentSelectItemDbId, the selection shared with the rest of the code, and
 * shows the source, the target and the cost. Each cost slot opens a picker filtered by the refine
 * table, and the chosen item returns through the select-cost-item event. Upgrade sends the source
 * id and both cost ids; the upgrade event brings the result code, reloads the manager's dictionary
 * and rebuilds the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TeldeRia.Network.Tool;
using TeldeRia.Network;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using UIFramework;

public class MagicWeaponUpgradeManager : MonoBehaviour
{
    private Transform _itemContent;
    private Transform _costItemPanel;
    private Transform _costItemContent;
    private Transform _noItemTag;
    private Transform _tipsPanel;

    private Button _btnUpgrade;
    private Button _btnAddItemLeft;
    private Button _btnAddItemRight;
    private Button _btnCloseCostItemPanel;
    private Button _btnTips;
    private Button _btnCloseTips;

    private Image _selectItemIcon;
    private Image _costItemIconLeft;
    private Image _costItemAddLeft;
    private Image _costItemIconRight;
    private Image _costItemAddRight;
    private Image _targetItemIcon;

    private Transform _selectItemQualityBg;
    private Transform _costItemQualityBgLeft;
    private Transform _costItemQualityBgRight;
    private Transform _targetItemQualityBg;

    private Text _selectItemName;
    private Text _targetItemName;
    private Text _textTips;

    /// <summary>
    /// The first shows what the selected upgrade costs; the second's count is checked against
    /// _needMoneyNum before a request is sent.
    /// </summary>
    private CurrencyInfo cryif_MoneyNeed;
    private CurrencyInfo cryif_MoneyHave;
    /// <summary>
    /// Picker entry currently marked Checked, unmarked again when another entry is clicked or the
    /// picker is closed.
    /// </summary>
    private PackItem _clickedCostItem;

    /// <summary>
    /// Maps item database id to its list cell. It is rebuilt by RefreshCurrentPanel and used to
    /// deselect the previous cell and to find the remembered selection.
    /// </summary>
    private Dictionary<long, MagicWeaponItem> _itemDic = new Dictionary<long, MagicWeaponItem>();
    /// <summary>
    /// Slot the picker is filling, 1 for left and 2 for right. OnClickAddCostItem sets it before
    /// opening the picker, and OnSelectCostItem reads it.
    /// </summary>
    private int _curSelectCostItemListIndex = 1;
    /// <summary>
    /// Database ids of the items in the two cost slots, -1 when a slot is empty. ResetSelect
    /// empties both, so picking another weapon clears the slots.
    /// </summary>
    private long _costItemIdLeft;
    private long _costItemIdRight;
    /// <summary>
    /// Tip text key, fetched from the system params the first time the tips panel opens.
    /// </summary>
    private string _tips = string.Empty;
    /// <summary>
    /// Money cost of the selected upgrade, set from the refine config in SelectItem.
    /// </summary>
    private int _needMoneyNum;

    /// <summary>
    /// Goods node of the upgrade result; OnClickUpgrade reads its needLevel.
    /// </summary>
    private GoodNode _targetItemNode;

    /// <summary>
    /// Resolves each control by hierarchy path once. If a child is renamed, Find returns null and
    /// the GetComponent call chained on it throws.
    /// </summary>
    void Awake()
    {
        _btnUpgrade = transform.Find("ShowPanel/BtnUpgrade").GetComponent<Button>();
        _btnAddItemLeft = transform.Find("ShowPanel/CostItemLeft").GetComponent<Button>();
        _btnAddItemRight = transform.Find("ShowPanel/CostItemRight").GetComponent<Button>();
        _costItemPanel = transform.Find("CostItemPanel");
        _btnCloseCostItemPanel = _costItemPanel.GetComponent<Button>();
        _costItemContent = _costItemPanel.Find("ItemList/List/Viewport/Content").transform;
        _itemContent = transform.Find("ItemList/Viewport/Content");
        _noItemTag = transform.Find("NoItemTag");

        _selectItemIcon = transform.Find("ShowPanel/SelectItem/Icon").GetComponent<Image>();
        _costItemIconLeft = transform.Find("ShowPanel/CostItemLeft/Icon").GetComponent<Image>();
        _costItemIconRight = transform.Find("ShowPanel/CostItemRight/Icon").GetComponent<Image>();
        _costItemAddLeft = transform.Find("ShowPanel/CostItemLeft/BtnPlus").GetComponent<Image>();
        _costItemAddRight = transform.Find("ShowPanel/CostItemRight/BtnPlus").GetComponent<Image>();

        _costItemQualityBgLeft = transform.Find("ShowPanel/CostItemLeft/QualityBg");
        _costItemQualityBgRight = transform.Find("ShowPanel/CostItemRight/QualityBg");
        _selectItemQualityBg = transform.Find("ShowPanel/SelectItem/QualityBg");
        _targetItemQualityBg = transform.Find("ShowPanel/TargetItem/QualityBg");

        _targetItemIcon = transform.Find("ShowPanel/TargetItem/Icon").GetComponent<Image>();

        _selectItemName = transform.Find("ShowPanel/SelectItem/Name").GetComponent<Text>();
        _targetItemName = transform.Find("ShowPanel/TargetItem/Name").GetComponent<Text>();

        cryif_MoneyNeed = transform.Find("ShowPanel/obj_costMoney/cryif_MoneyNeed").GetComponent<CurrencyInfo>();
        cryif_MoneyHave = transform.Find("ShowPanel/obj_costMoney/cryif_MoneyHave").GetComponent<CurrencyInfo>();
        _tipsPanel = transform.Find("TipsPanel");
        _btnCloseTips = _tipsPanel.GetComponent<Button>();
        _textTips = _tipsPanel.Find("Tips/Text").GetComponent<Text>();

        _btnTips = transform.Find("ShowPanel/BtnTips").GetComponent<Button>();
        // Localizes the panel's static texts after the controls have been found.
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    void Start()
    {
        _btnUpgrade.onClick.AddListener(OnClickUpgrade);
        // Both slot buttons share OnClickAddCostItem and differ only in the slot index passed.
        _btnAddItemLeft.onClick.AddListener(()=> { OnClickAddCostItem(1); });
        _btnAddItemRight.onClick.AddListener(() => { OnClickAddCostItem(2); });
        _btnCloseCostItemPanel.onClick.AddListener(OnClickCloseCostItemPanel);
        _btnTips.onClick.AddListener(OnClickTips);
        _btnCloseTips.onClick.AddListener(()=> { _tipsPanel.gameObject.SetActive(false); });

        // The press sounds run on pointer down, apart from the click handlers. The upgrade and add
        // buttons only sound while interactable, so they stay silent when the list is empty and
        // they are disabled.
        EventTriggerListener.Get(_btnUpgrade.gameObject).onDown = (o) =>
        {
            if (_btnUpgrade.interactable)
            {
                GlobalMethod.PlayUISound("ui_3", "ui");
            }

        };

        EventTriggerListener.Get(_btnAddItemLeft.gameObject).onDown = (o) =>
        {
            if (_btnAddItemLeft.interactable)
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
            }

        };

        EventTriggerListener.Get(_btnAddItemRight.gameObject).onDown = (o) =>
        {
            if (_btnAddItemRight.interactable)
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
            }

        };

        EventTriggerListener.Get(_btnCloseCostItemPanel.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        EventTriggerListener.Get(_btnTips.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };

        EventTriggerListener.Get(_btnCloseTips.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };



        // Subscriptions are bound to this game object; upgrade results and picker choices only
        // arrive through them.
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_FabaoUpgrade, UpgradeCallBack);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_SelectFabaoUpgradeCostItem, OnSelectCostItem);

    }

    /// <summary>
    /// Hides the tips panel so it starts closed the next time the panel is shown.
    /// </summary>
    private void OnDisable()
    {
        _tipsPanel.gameObject.SetActive(false);
    }
    void Update()
    {

    }

    /// <summary>
    /// Clears the slots, the cells and _itemDic, then lists only the weapons that IsShowItem
    /// accepts. After that it restores or picks a selection and scrolls to it.
    /// </summary>
    public void RefreshCurrentPanel()
    {
        ResetSelect();
        _itemContent.DestroyChildren();
        _itemDic.Clear();

        List<GoodsData> sortedData = new List<GoodsData>();
        foreach (var kv in MagicWeaponManager.Instance.MagicWeaponDic)
        {
            if (IsShowItem(kv.Value))
            {
                sortedData.Add(kv.Value);
            }
        }

        // sortedData is used as it stands after this call, so the display order is whatever the
        // call leaves in the list.
        MagicWeaponManager.Instance.GetOrderedList(sortedData);

        for (int i = 0; i < sortedData.Count; ++i)
        {
            // item is declared inside the loop, so each cell's click lambda captures its own cell.
            MagicWeaponItem item = UIUtility.AddCell<MagicWeaponItem>(MagicWeaponManager.Instance.MagicWeaponItemPrefab, _itemContent);
            item.SetItemInfo(sortedData[i]);
            item.gameObject.GetComponent<Button>().onClick.AddListener(()=> { SelectItem(item); });
            // Dictionary.Add throws on a repeated key, so listed weapon ids must be unique.
            _itemDic.Add(item.ItemData.Id, item);

            // When nothing is remembered, the first cell in sorted order becomes the selection and
            // is selected below.
            if (MagicWeaponManager.Instance.CurrentSelectItemDbId == -1)
            {
                MagicWeaponManager.Instance.CurrentSelectItemDbId = item.ItemData.Id;
            }

        }

        // With no upgradable weapons the empty tag shows and the upgrade and slot buttons are
        // disabled.
        if (_itemDic.Count == 0)
        {
            _noItemTag.gameObject.SetActive(true);
            _btnUpgrade.interactable = false;
            _btnAddItemLeft.interactable = false;
            _btnAddItemRight.interactable = false;
        }
        else
        {
            _btnUpgrade.interactable = true;
            _noItemTag.gameObject.SetActive(false);
            _btnAddItemLeft.interactable = true;
            _btnAddItemRight.interactable = true;

            // index is the entry's position in _itemDic's enumeration. The manager turns it and
            // the count into the scroll position. If the remembered id is not listed, nothing is
            // selected and the show panel stays cleared.
            int index = 0;

            foreach (var kv in _itemDic)
            {
                if (kv.Value.ItemData.Id == MagicWeaponManager.Instance.CurrentSelectItemDbId)
                {
                    SelectItem(kv.Value);
                    // Content sits under Viewport under ItemList, so the ScrollRect is found two
                    // parents up.
                    ScrollRect scrollerRect = _itemContent.parent.parent.GetComponent<ScrollRect>();
                    scrollerRect.verticalNormalizedPosition = MagicWeaponManager.Instance.CalculateScrollRectVerticalNormalize(_itemDic.Count, index);
                    break;
                }

                index++;
            }
        }
    }
    /// <summary>
    /// Empties both cost slots to -1, shows the plus icons, hides the source and target visuals and
    /// shows a zero cost.
    /// </summary>
    private void ResetSelect()
    {
        _costItemIdLeft = -1;
        _costItemIdRight = -1;
        _costItemIconLeft.gameObject.SetActive(false);
        _costItemIconRight.gameObject.SetActive(false);
        _costItemAddLeft.gameObject.SetActive(true);
        _costItemAddRight.gameObject.SetActive(true);
        _costItemQualityBgLeft.gameObject.SetActive(false);
        _costItemQualityBgRight.gameObject.SetActive(false);

        _selectItemQualityBg.gameObject.SetActive(false);
        _targetItemQualityBg.gameObject.SetActive(false);
        _targetItemIcon.gameObject.SetActive(false);
        _selectItemIcon.gameObject.SetActive(false);
        _selectItemName.gameObject.SetActive(false);
        _targetItemName.gameObject.SetActive(false);
        cryif_MoneyNeed.SetCount(0);

    }
    /// <summary>
    /// Plays the select sound and clears the slots. It deselects the previous cell only if that
    /// cell is still listed, then stores the new id as the shared selection.
    /// </summary>
    private void SelectItem(MagicWeaponItem item)
    {
        GlobalMethod.PlayUISound("ui_6", "ui");
        ResetSelect();
        if (MagicWeaponManager.Instance.CurrentSelectItemDbId != -1 && _itemDic.ContainsKey(MagicWeaponManager.Instance.CurrentSelectItemDbId))
        {
            _itemDic[MagicWeaponManager.Instance.CurrentSelectItemDbId].Selected = false;
        }
        MagicWeaponManager.Instance.CurrentSelectItemDbId = item.ItemData.Id;
        item.Selected = true;

        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(item.ItemData.GoodsID);
        if (node != null)
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_selectItemIcon,"goods", node.IconCode);
            _selectItemIcon.gameObject.SetActive(true);
            _selectItemName.gameObject.SetActive(true);
            _selectItemQualityBg.gameObject.SetActive(true);
            // The name is wrapped in a rich-text color tag that uses the node's GoodsColor hex
            // value.
            _selectItemName.text = "<color=#" + node.GoodsColor + ">" + GameGlobal.GetLang(node.Title) + "</color>";

        }

        // The refine entry for the source goods id gives the target goods id and the cost. Without
        // an entry, the target stays hidden and the shown cost stays at zero.
        FabaoRefineDataItem upgradeConfig = DataTableManager.Get<ConfigFabaoRefine>().GetFabaoRefineDataItemById(item.ItemData.GoodsID);
        if (upgradeConfig != null)
        {
            _targetItemNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(upgradeConfig.TargetId);

            if (_targetItemNode != null)
            {
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_targetItemIcon, "goods", _targetItemNode.IconCode);
                _targetItemIcon.gameObject.SetActive(true);
                _targetItemName.gameObject.SetActive(true);
                _targetItemQualityBg.gameObject.SetActive(true);
                _targetItemName.text = "<color=#" + _targetItemNode.GoodsColor + ">" + GameGlobal.GetLang(_targetItemNode.Title) + "</color>";
            }

            // The cost is read from index 1 of CostMoneyNum, so that array needs at least two
            // elements.
            _needMoneyNum = upgradeConfig.CostMoneyNum[1];
            cryif_MoneyNeed.SetCount(_needMoneyNum);
        }
    }

    /// <summary>
    /// A weapon is listed only when the manager reports that its goods id can be upgraded.
    /// </summary>
    private bool IsShowItem(GoodsData data)
    {
        bool canUpgrade = false;

        if(MagicWeaponManager.Instance.CanUpgrade(data.GoodsID))
        {
            canUpgrade = true;
        }

        return canUpgrade;
    }

    /// <summary>
    /// Checks run in order: both slots filled, enough money, then, for a worn source, a role level
    /// at or above the target's needLevel. Only if all pass is the request sent. Example: a worn
    /// weapon, role level 30 and needLevel "40" give a message box and no request.
    /// </summary>
    private void OnClickUpgrade()
    {
        if (_costItemIdLeft == -1 || _costItemIdRight == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有可以用于升阶的原料法宝"));
        }
        else
        {
            if(cryif_MoneyHave.count >=_needMoneyNum)
            {
                //判断是否佩戴及等级要求
                if(MagicWeaponManager.Instance.MagicWeaponDic[MagicWeaponManager.Instance.CurrentSelectItemDbId].Using > 0)
                {
                    // needLevel is parsed with int.Parse, so it must be integer text.
                    if(GameGlobal.Data.roleData.Level < int.Parse(_targetItemNode.needLevel))
                    {
                        string[] arrayOptios = new string[] { GameGlobal.GetLang("确定") };
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("升阶后的法宝等级高于当前角色等级,无法佩戴,请先卸下该法宝."),
                        arrayOptios, new Action<int>((i) => { }));
                        return;
                    }
                }

                    SendUpgradeRequest();
            }
            else
            {
                // The shortage hint names Money2, the currency shown in cryif_MoneyHave.
                HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money2);
            }
            
        }
    }

    /// <summary>
    /// The cost ids go in left then right. The packet is taken from the TCP out-packet pool under
    /// command 2462, and the reply arrives as EVE_FabaoUpgrade.
    /// </summary>
    private void SendUpgradeRequest()
    {
        FabaoRefineData fd = new FabaoRefineData();
        fd.RoleId = GameGlobal.Data.roleData.RoleID;
        fd.OriginItemId = MagicWeaponManager.Instance.CurrentSelectItemDbId;
        fd.CostItemList = new List<long>();
        fd.CostItemList.Add(_costItemIdLeft);
        fd.CostItemList.Add(_costItemIdRight);
        var packet = DataHelper.ObjectToTCPOutPacket<FabaoRefineData>(fd, GameNetworkManager.tcpClient.OutPacketPool, 2462);
        GameNetworkManager.tcpClient.SendData(packet);
    }

    /// <summary>
    /// t[0] is the int result code, where 0 means success and any other value is passed to
    /// ShowErrorMsg. Either way the dictionary is reloaded and the panel rebuilt, so the slots are
    /// emptied and the list reflects consumed items.
    /// </summary>
    private void UpgradeCallBack(LogicEventType e, params object[] t)
    {
        int code = (int)t[0];
        if (code == 0)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("升阶成功"));

        }
        else
        {
            MagicWeaponManager.Instance.ShowErrorMsg(code);

        }

        MagicWeaponManager.Instance.InitItemDic();

        RefreshCurrentPanel();
    }

    /// <summary>
    /// Records the slot, opens the picker and rebuilds its entries from the eligible weapons. The
    /// first eligible entry is clicked automatically, which checks it and shows its tips. The slot
    /// itself is filled only when EVE_SelectFabaoUpgradeCostItem arrives.
    /// </summary>
    private void OnClickAddCostItem(int index)
    {
        _curSelectCostItemListIndex = index;
        _costItemPanel.gameObject.SetActive(true);
        _costItemContent.DestroyChildren();

        bool selectFlag = true;
        foreach (var kv in MagicWeaponManager.Instance.MagicWeaponDic)
        {
            if (CanBeCostItem(kv.Value))
            {
                var itemObj = PackItem.CreateFabaoIcon(_costItemContent, TipsSender.FabaoUpgradeCost, PackItemType.MagicWeaponItem);
                itemObj.GoodInfo = kv.Value;
                // The handler ignores its parameter and uses the captured itemObj, which is
                // declared per iteration.
                itemObj.ClickItem = (PackItem e) =>
                {
                    OnClickCostItem(itemObj);
                    itemObj.ShowTips();
                };

                if (selectFlag)
                {
                    itemObj.ClickItem(itemObj);
                    selectFlag = false;
                }
            }
        }
    }

    /// <summary>
    /// t[0] is the chosen GoodsData, and it fills the slot named by _curSelectCostItemListIndex.
    /// Any other index changes no slot, but the picker still closes.
    /// </summary>
    private void OnSelectCostItem(LogicEventType e, params object[] t)
    {
        GoodsData data = (GoodsData)t[0];

        switch (_curSelectCostItemListIndex)
        {
            case 1:
                _costItemIdLeft = data.Id;
                GoodNode node1 = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
                if (node1 != null)
                {
                    MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_costItemIconLeft, "goods", node1.IconCode);
                }
                // The icon is shown even when no goods node was found and no sprite was loaded.
                _costItemIconLeft.gameObject.SetActive(true);
                _costItemAddLeft.gameObject.SetActive(false);
                _costItemQualityBgLeft.gameObject.SetActive(true);
                break;
            case 2:
                _costItemIdRight = data.Id;
                GoodNode node2 = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
                if (node2 != null)
                {
                    MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_costItemIconRight, "goods", node2.IconCode);
                }
                _costItemIconRight.gameObject.SetActive(true);
                _costItemAddRight.gameObject.SetActive(false);
                _costItemQualityBgRight.gameObject.SetActive(true);
                break;
        }

        _costItemPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closing the picker unmarks the checked entry without filling any slot.
    /// </summary>
    private void OnClickCloseCostItemPanel()
    {
        _costItemPanel.gameObject.SetActive(false);
        if (_clickedCostItem != null)
        {
            _clickedCostItem.SecMask = CheckedInPackItem.Unchecked;
        }
    }

    /// <summary>
    /// Keeps a single checked entry: the previous one is unchecked, then the sender is checked and
    /// remembered.
    /// </summary>
    private void OnClickCostItem(PackItem sender)
    {
        GlobalMethod.PlayUISound("ui_6", "ui");
        if (_clickedCostItem != null)
        {
            _clickedCostItem.SecMask = CheckedInPackItem.Unchecked;
        }

        sender.SecMask = CheckedInPackItem.Checked;
        _clickedCostItem = sender;

    }

    /// <summary>
    /// Rejects worn weapons and requires the shared selection to be present in the manager's
    /// dictionary. A candidate qualifies when its goods id matches one of the comma-separated ids
    /// in the selected weapon's refine entry and it is neither the source nor already in a slot.
    /// Example: with CostItemList "1001,1002", an unworn 1002 that is not the source or in a slot
    /// passes.
    /// </summary>
    private bool CanBeCostItem(GoodsData data)
    {
        bool isListedCost = false;
        if(data.Using > 0)
        {
            return false;
        }

        if (!MagicWeaponManager.Instance.MagicWeaponDic.ContainsKey(MagicWeaponManager.Instance.CurrentSelectItemDbId))
        {
            return false;
        }

        FabaoRefineDataItem refineData = DataTableManager.Get<ConfigFabaoRefine>().GetFabaoRefineDataItemById(MagicWeaponManager.Instance.MagicWeaponDic[MagicWeaponManager.Instance.CurrentSelectItemDbId].GoodsID);
        if (refineData != null)
        {
            // Matching is exact string equality, so entries padded with spaces never match a goods
            // id.
            string[] costList = refineData.CostItemList.Split(',');

            foreach (var cost in costList)
            {
                if (data.GoodsID.ToString() == cost && data.Id != MagicWeaponManager.Instance.CurrentSelectItemDbId && data.Id != _costItemIdLeft && data.Id != _costItemIdRight)
                {
                    isListedCost = true;
                    
                }
                
            }
        }

        return isListedCost;
    }

    /// <summary>
    /// Opens the tips panel, fetches the tip key once and localizes it on each open.
    /// </summary>
    private void OnClickTips()
    {
        _tipsPanel.gameObject.SetActive(true);

        if (_tips == string.Empty)
        {
            _tips = DataTableManager.Get<ConfigSystemParams>().GetValueByName("FaoBaoGradeUpTips");
        }

        _textTips.text = GameGlobal.GetLang(_tips);
    }


}
