/*
 * A Unity panel for requesting a replacement of the set attributes on one of two fabao slots and
 * showing the results. Awake caches child widgets by path, and Start wires the toggles, dropdown
 * and buttons and subscribes to the replace-result and slot-switch events. RefreshCurrentPanel is
 * the outside entry point: it syncs the slot toggle, loads the cost item and rebuilds the property
 * cells. Cells are built from MagicWeaponManager's DefaultSetDataList and overlaid with its shared
 * ReplaceSetDataList. OnClickReplace sends the request, and OnReplaceFabaoSetProperty writes the
 * result back into that shared list and into the selected cell.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Tool;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class MagicWeaponExtractManager : MonoBehaviour
{
    /// <summary>
    /// A 1-based level pushed to every property cell; it stays equal to the dropdown index plus
    /// one, so it starts at 1 to match index 0.
    /// </summary>
    private int _currentShowFabaoSetLevel = 1;
    private GameObject _objCostItem;

    private GameObject _objCostMoney;

    private Toggle _toggleFisrtField;

    private Toggle _toggleSecondField;

    private Toggle _tgl_useMoney;

    private Text _propertySetTitle;

    private Button _btnReplace;

    private Transform _propertyPanel;

    private Dropdown _showLevel;

    private PackItem costItem;

    private CurrencyInfo cryif_DiamondNeed;

    private Transform _propertyContent;

    private ToggleGroup _propertyToggleGroup;

    /// <summary>
    /// The cell that replace requests and results act on. RefreshPropertyList sets it to the first
    /// cell it builds, and the toggles change it afterwards; it stays null until at least one cell
    /// has been built.
    /// </summary>
    private MagicWeaponSetPropertyItem _currentSelectProperty;

    private List<MagicWeaponSetPropertyItem> _propertyList = new List<MagicWeaponSetPropertyItem>();

    private GameObject _magicWeaponPropertyItemPrefab;

    /// <summary>
    /// Filled by SetCostItem from the system config; it stays 0 until RefreshCurrentPanel has run.
    /// </summary>
    private int _costItemId;

    private int _costItemNum;

    private Text _costItemName;

    private Text _descriptionTxt;

    private Transform _popTipsPanel;

    private Transform _tipsTextContent;

    private GameObject _txtWithPic;

    private Button _btnCloseTips;

    private Button _btnShowTips;

    private void Awake()
    {
        _objCostItem = base.transform.Find("RightPanel/CostItem/Item").gameObject;
        _objCostMoney = base.transform.Find("RightPanel/CostItem/obj_costMoney").gameObject;
        _toggleFisrtField = base.transform.Find("FabaoField/First").GetComponent<Toggle>();
        _toggleSecondField = base.transform.Find("FabaoField/Second").GetComponent<Toggle>();
        _tgl_useMoney = base.transform.Find("RightPanel/CostItem/tgl_useMoney").GetComponent<Toggle>();
        _propertyPanel = base.transform.Find("RightPanel");
        _propertySetTitle = base.transform.Find("RightPanel/Title/Text").GetComponent<Text>();
        _costItemName = base.transform.Find("RightPanel/CostItem/Item/Name").GetComponent<Text>();
        _btnReplace = base.transform.Find("RightPanel/BtnReplace").GetComponent<Button>();
        _showLevel = base.transform.Find("RightPanel/ShowLevel").GetComponent<Dropdown>();
        _propertyContent = base.transform.Find("RightPanel/PropertyList/Viewport/Content");
        _propertyToggleGroup = _propertyContent.GetComponent<ToggleGroup>();
        // The prefab is loaded once here and reused for every property cell that
        // RefreshPropertyList creates.
        _magicWeaponPropertyItemPrefab = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/MagicWeaponSetPropertyItem", null, false);
        costItem = PackItem.CreateSmithyIcon(base.transform.Find("RightPanel/CostItem/Item/PackItem"), PackItemType.SmithyCostL);
        cryif_DiamondNeed = base.transform.Find("RightPanel/CostItem/obj_costMoney/cryif_DiamondNeed").GetComponent<CurrencyInfo>();
        _descriptionTxt = base.transform.Find("FabaoField/Description/Text").GetComponent<Text>();
        base.transform.Find("FabaoField/Description/Title/Text").GetComponent<Text>().text = GameGlobal.GetLang("秘宝提炼");
        _popTipsPanel = base.transform.Find("TipsPanel");
        _btnCloseTips = _popTipsPanel.GetComponent<Button>();
        _btnShowTips = base.transform.Find("FabaoField/Description/BtnTips").GetComponent<Button>();
        _tipsTextContent = _popTipsPanel.Find("List/Viewport/Content");
        _txtWithPic = _popTipsPanel.Find("EntryComponent").gameObject;
        // Localizes child texts first. The loop below then replaces each dropdown option's key
        // text with its translation in place, which works only because Awake runs once per
        // instance.
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
        List<Dropdown.OptionData> options = _showLevel.options;
        foreach (Dropdown.OptionData item in options)
        {
            item.text = GameGlobal.GetLang(item.text);
        }
    }

    private void Start()
    {
        // Each slot toggle passes its fixed slot index, 1 or 2, to SwitchField. The onDown
        // handlers below only play sounds on pointer down and are separate from the click and
        // value callbacks.
        _toggleFisrtField.onValueChanged.AddListener(delegate(bool isOn)
        {
            SwitchField(isOn, 1);
        });
        _toggleSecondField.onValueChanged.AddListener(delegate(bool isOn)
        {
            SwitchField(isOn, 2);
        });
        _tgl_useMoney.onValueChanged.AddListener(delegate(bool b)
        {
            UpdateCostUse();
        });
        _btnReplace.onClick.AddListener(OnClickReplace);
        _showLevel.onValueChanged.AddListener(delegate(int select)
        {
            SwitchLevel(select);
        });
        _btnShowTips.onClick.AddListener(ShowTips);
        _btnCloseTips.onClick.AddListener(CloseTips);
        EventTriggerListener.Get(_btnReplace.gameObject).onDown = delegate
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(_btnShowTips.gameObject).onDown = delegate
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(_btnCloseTips.gameObject).onDown = delegate
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        EventTriggerListener.Get(_toggleFisrtField.gameObject).onDown = delegate
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
        EventTriggerListener.Get(_toggleSecondField.gameObject).onDown = delegate
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
        EventTriggerListener.Get(_tgl_useMoney.gameObject).onDown = delegate
        {
            GlobalMethod.PlayUISound("ui_10", "ui");
        };
        // Both subscriptions are tied to this gameObject. The replace-result event drives
        // OnReplaceFabaoSetProperty, and the slot-switch event rebuilds the list.
        MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_FabaoReplaceSetProperty, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<FabaoSetReplacePropResultData>(OnReplaceFabaoSetProperty));
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_FabaoLanSwitch, OnSwitchFabaoLan);
        // Runs only once, because SetDescription appends new tip entries on every call; calling it
        // again would duplicate them.
        SetDescription();
    }
    
    private void OnDisable()
    {
        // Hides the tips pop-up whenever the panel is disabled, so it starts closed the next time
        // the panel is shown.
        CloseTips();
    }

    private void Update()
    {
    }

    public void RefreshCurrentPanel()
    {
        // Setting isOn fires the toggle callback, but SwitchField asks the manager to switch only
        // when the index differs, so syncing here sends no switch. Any index other than 1 or 2
        // leaves both toggles unchanged.
        switch (MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex)
        {
            case 1:
                _toggleFisrtField.isOn = true;
                break;
            case 2:
                _toggleSecondField.isOn = true;
                break;
        }
        SetCostItem();
        RefreshPropertyList();
    }

    private void SetCostItem()
    {
        // The config value has the form "id:count"; for example "1001:5" gives item 1001 with a
        // count of 5. int.Parse throws on text that is not a number, and a value without a colon
        // makes costFields[1] throw.
        string[] costFields = DataTableManager.Get<ConfigSystemParams>().GetValueByName("FabaoSetAttrWashCost").Split(':');
        _costItemId = int.Parse(costFields[0]);
        _costItemNum = int.Parse(costFields[1]);
        // A placeholder goods record built from the id alone, used only to draw the cost icon.
        GoodsData dummyGoodsData = GameGlobal.GetDummyGoodsData(_costItemId);
        costItem.GoodInfo = dummyGoodsData;
        costItem.SetSmithyCount(_costItemNum, null);
        GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_costItemId);
        if (goodsXmlNodeByID != null)
        {
            _costItemName.text = GameGlobal.GetLang(goodsXmlNodeByID.Title);
        }
        else
        {
            // When the goods table has no entry, the previous name text stays and only an error is
            // logged.
            NKDebugTool.LogError("goods表里找不到！！！");
        }
    }

    private void SetDescription()
    {
        _descriptionTxt.text = GameGlobal.GetLang(DataTableManager.Get<ConfigSystemParams>().GetValueByName("XianjiaFabaoLeftdown"));
        // The pop-up text is split on '|', and each piece becomes one entry cloned from the
        // _txtWithPic template; for example "A|B|C" yields three entries.
        string[] tipLines = GameGlobal.GetLang(DataTableManager.Get<ConfigSystemParams>().GetValueByName("XianjiaFabaoPoPUp")).Split('|');
        for (int i = 0; i < tipLines.Length; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(_txtWithPic);
            gameObject.transform.SetParent(_tipsTextContent);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
            gameObject.SetActive(true);
            Text entryText = gameObject.transform.Find("EntryText").GetComponent<Text>();
            entryText.text = tipLines[i];
            // Sets the text's height to its preferred height, then makes the entry 2 units taller
            // so each entry fits its wrapped text.
            entryText.GetComponent<RectTransform>().sizeDelta = new Vector2(entryText.GetComponent<RectTransform>().sizeDelta.x, entryText.GetComponent<Text>().preferredHeight);
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, entryText.GetComponent<Text>().preferredHeight + 2f);
        }
    }

    private void SwitchField(bool isOn, int index)
    {
        // Ignores the toggle turning off, and ignores turning on the slot that is already current,
        // so only a real change reaches the manager.
        if (isOn && MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex != index)
        {
            MagicWeaponManager.Instance.SwitchFabaoLan(index);
        }
    }

    private void OnSwitchFabaoLan(LogicEventType e, object[] t)
    {
        RefreshPropertyList();
        // If the dropdown was on another index, this fires SwitchLevel(0), so the rebuilt cells
        // get level 1.
        _showLevel.value = 0;
    }

    private void SwitchLevel(int select)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // The dropdown index is 0-based; for example index 2 gives level 3. The sound plays even
        // when the level is unchanged, but the cells are updated only on a change.
        if (_currentShowFabaoSetLevel != select + 1)
        {
            _currentShowFabaoSetLevel = select + 1;
            foreach (MagicWeaponSetPropertyItem property in _propertyList)
            {
                property.Level = _currentShowFabaoSetLevel;
            }
        }
    }

    private void RefreshPropertyList()
    {
        // Destroys the old cells and clears the list before rebuilding, so _propertyList holds
        // only the cells that are currently shown.
        _propertyContent.DestroyChildren();
        _propertyList.Clear();
        List<FabaoSetAttrData> defaultSetDataList = MagicWeaponManager.Instance.DefaultSetDataList;
        for (int i = 0; i < defaultSetDataList.Count; i++)
        {
            FabaoSetAttrData fabaoSetAttrData = defaultSetDataList[i];
            // Default sets with an empty AttrsList get no cell at all.
            if (fabaoSetAttrData.AttrsList.Count <= 0)
            {
                continue;
            }
            MagicWeaponSetPropertyItem item = UIUtility.AddCell<MagicWeaponSetPropertyItem>(_magicWeaponPropertyItemPrefab, _propertyContent);
            item.DefaultData = defaultSetDataList[i];
            item.SubstituteAttrList.Clear();
            // Collects this cell's replacement attributes from the shared list, matching the
            // current slot, SetId and EffectId. Result ids missing from the attribute table are
            // skipped.
            foreach (FabaoSetAttrReplaceData replaceSetData in MagicWeaponManager.Instance.ReplaceSetDataList)
            {
                if (replaceSetData.FabaoLanIndex != MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex || replaceSetData.SetId != item.DefaultData.SetId || replaceSetData.EffectId != item.DefaultData.EffectId)
                {
                    continue;
                }
                FabaoAttrDataItem fabaoAttrDataItemById = DataTableManager.Get<ConfigFabaoAttr>().GetFabaoAttrDataItemById(replaceSetData.ResultAttrId);
                if (fabaoAttrDataItemById != null)
                {
                    item.SubstituteAttrList.Add(fabaoAttrDataItemById);
                }
            }
            // The description is refreshed with false only when replacements exist; otherwise the
            // cell keeps its default display.
            if (item.SubstituteAttrList.Count > 0)
            {
                item.RefreshDescription(false);
            }
            item.SetToggleGroup(_propertyToggleGroup);
            // Each listener captures its own cell, so turning on that cell's toggle makes it the
            // current selection.
            item.PropertyToggle.onValueChanged.AddListener(delegate(bool isOn)
            {
                SwitchSelectProperty(isOn, item);
            });
            _propertyList.Add(item);
            // Uses the cell count, so the first cell created is selected even when earlier entries
            // were skipped for having no attributes.
            if (_propertyList.Count == 1)
            {
                item.SetToggleIsOn(true);
                _currentSelectProperty = item;
                _propertySetTitle.text = GameGlobal.GetLang(defaultSetDataList[i].Name);
            }
            else
            {
                item.SetToggleIsOn(false);
            }
        }
    }

    private void SwitchSelectProperty(bool isOn, MagicWeaponSetPropertyItem item)
    {
        // Only a toggle turning on changes the selection. The matching off event from the group's
        // previous cell is ignored, so the field always holds the cell turned on last.
        if (isOn)
        {
            GlobalMethod.PlayUISound("ui_10", "ui");
            _currentSelectProperty = item;
        }
    }

    private void UpdateCostUse()
    {
        // With buying allowed and too few items owned, the currency widget shows the shortfall;
        // for example, needing 5 and owning 2 sets it to 3. In every other case the item widget is
        // shown.
        if (_tgl_useMoney.isOn)
        {
            int totalGoodsCountByID = GameGlobal.GetTotalGoodsCountByID(_costItemId);
            if (totalGoodsCountByID >= _costItemNum)
            {
                _objCostItem.SetActive(true);
                _objCostMoney.SetActive(false);
            }
            else
            {
                cryif_DiamondNeed.SetCount(_costItemNum - totalGoodsCountByID);
                _objCostItem.SetActive(false);
                _objCostMoney.SetActive(true);
            }
        }
        else
        {
            _objCostItem.SetActive(true);
            _objCostMoney.SetActive(false);
        }
    }

    private void OnReplaceFabaoSetProperty(FabaoSetReplacePropResultData data)
    {
        // The selected cell's replacements are rebuilt from the result list alone; result ids
        // missing from the attribute table are dropped from the display but still recorded below.
        _currentSelectProperty.SubstituteAttrList.Clear();
        foreach (FabaoSetResultData fabaoResult in data.FabaoResultList)
        {
            FabaoAttrDataItem fabaoAttrDataItemById = DataTableManager.Get<ConfigFabaoAttr>().GetFabaoAttrDataItemById(fabaoResult.ResultAttrId);
            if (fabaoAttrDataItemById != null)
            {
                _currentSelectProperty.SubstituteAttrList.Add(fabaoAttrDataItemById);
            }
            bool recordExisted = false;
            for (int i = 0; i < MagicWeaponManager.Instance.ReplaceSetDataList.Count; i++)
            {
                FabaoSetAttrReplaceData fabaoSetAttrReplaceData = MagicWeaponManager.Instance.ReplaceSetDataList[i];
                // Upserts into the shared list, keyed by slot, set, effect and original attribute.
                // Every entry that matches gets the new result id, and a new entry is added only
                // when none matched.
                if (fabaoSetAttrReplaceData.FabaoLanIndex == data.fabaoEquipIndex && fabaoSetAttrReplaceData.SetId == data.fabaoSetId && fabaoSetAttrReplaceData.EffectId == data.OriginEffectId && fabaoSetAttrReplaceData.OriginAttrId == fabaoResult.OriginAttrId)
                {
                    fabaoSetAttrReplaceData.ResultAttrId = fabaoResult.ResultAttrId;
                    recordExisted = true;
                }
            }
            if (!recordExisted)
            {
                MagicWeaponManager.Instance.ReplaceSetDataList.Add(new FabaoSetAttrReplaceData
                {
                    FabaoLanIndex = data.fabaoEquipIndex,
                    SetId = data.fabaoSetId,
                    EffectId = data.OriginEffectId,
                    OriginAttrId = fabaoResult.OriginAttrId,
                    ResultAttrId = fabaoResult.ResultAttrId
                });
            }
            List<FabaoSetAttrReplaceData> relativeSetAttrReplaceData = MagicWeaponManager.Instance.GetRelativeSetAttrReplaceData(data.fabaoEquipIndex, data.fabaoSetId, data.OriginEffectId, fabaoResult.OriginAttrId, fabaoResult.ResultAttrId);
            // If the record already existed, matching entries for each related record get the new
            // result id. Otherwise the related records are appended to the shared list as they are
            // returned.
            for (int j = 0; j < relativeSetAttrReplaceData.Count; j++)
            {
                if (recordExisted)
                {
                    for (int k = 0; k < MagicWeaponManager.Instance.ReplaceSetDataList.Count; k++)
                    {
                        FabaoSetAttrReplaceData fabaoSetAttrReplaceData2 = MagicWeaponManager.Instance.ReplaceSetDataList[k];
                        if (fabaoSetAttrReplaceData2.FabaoLanIndex == relativeSetAttrReplaceData[j].FabaoLanIndex && fabaoSetAttrReplaceData2.SetId == relativeSetAttrReplaceData[j].SetId && fabaoSetAttrReplaceData2.EffectId == relativeSetAttrReplaceData[j].EffectId && fabaoSetAttrReplaceData2.OriginAttrId == relativeSetAttrReplaceData[j].OriginAttrId)
                        {
                            fabaoSetAttrReplaceData2.ResultAttrId = fabaoResult.ResultAttrId;
                        }
                    }
                }
                else
                {
                    MagicWeaponManager.Instance.ReplaceSetDataList.Add(relativeSetAttrReplaceData[j]);
                }
            }
        }
        // UpdateCostUse runs again after the result because the owned item count may have changed,
        // which can switch between the item and currency widgets.
        _currentSelectProperty.RefreshDescription(true);
        UpdateCostUse();
    }

    private void OnClickReplace()
    {
        // The request is blocked, with a hint, only when the player has too few items and buying
        // is off; when buying is on, it is sent even with too few items.
        if (_costItemNum > GameGlobal.GetTotalGoodsCountByID(_costItemId) && !_tgl_useMoney.isOn)
        {
            GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_costItemId);
            if (goodsXmlNodeByID != null)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}数量不足，可勾选下方自动商城购买"), GameGlobal.GetLang(goodsXmlNodeByID.Title)));
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("道具数量不足，可勾选下方自动商城购买"));
            }
        }
        else
        {
            FabaoSetReplacePropData fabaoSetReplacePropData = new FabaoSetReplacePropData();
            fabaoSetReplacePropData.RoleId = GameGlobal.Data.roleData.RoleID;
            fabaoSetReplacePropData.fabaoEquipIndex = MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex;
            // The set and effect ids and the original attribute list come from the selected cell's
            // default data.
            fabaoSetReplacePropData.fabaoSetId = _currentSelectProperty.DefaultData.SetId;
            fabaoSetReplacePropData.OriginEffectId = _currentSelectProperty.DefaultData.EffectId;
            fabaoSetReplacePropData.OriginAttrIdList = new List<int>();
            foreach (FabaoAttrDataItem attrs in _currentSelectProperty.DefaultData.AttrsList)
            {
                fabaoSetReplacePropData.OriginAttrIdList.Add(attrs.AttrId);
            }
            // AllAttrIdString covers every cell, not just the selected one, as "attrId,firstNum;"
            // pairs. For example, attributes 12 with num 30 and 15 with num 8 give "12,30;15,8;".
            foreach (MagicWeaponSetPropertyItem property in _propertyList)
            {
                string text = string.Empty;
                List<int> currentShowAttrIdList = property.GetCurrentShowAttrIdList();
                for (int i = 0; i < currentShowAttrIdList.Count; i++)
                {
                    FabaoAttrDataItem fabaoAttrDataItem = DataTableManager.Get<ConfigFabaoAttr>().GetFabaoAttrDataItemById(currentShowAttrIdList[i]);
                    text += string.Format("{0},{1};", fabaoAttrDataItem.AttrId, fabaoAttrDataItem.AttrNum[0]);
                }
                fabaoSetReplacePropData.AllAttrIdString += text;
            }
            // Serializes and sends the request; nothing on the panel changes here, since updates
            // happen only when the result event is handled.
            GameNetworkManager.tcpClient.SendData(DataHelper.ObjectToTCPOutPacket(fabaoSetReplacePropData, GameNetworkManager.tcpClient.OutPacketPool, 2463));
        }
    }

    private void ShowTips()
    {
        // The tips panel's own Button, wired in Start, closes it, so a click anywhere on the panel
        // hides it.
        _popTipsPanel.gameObject.SetActive(true);
    }

    private void CloseTips()
    {
        _popTipsPanel.gameObject.SetActive(false);
    }
}
