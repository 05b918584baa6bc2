/*
 * Drives the magic-weapon smithy panel, which has two sub-views, ChongZhu and LianHua, switched by
 * a pair of toggles. RefreshCurrentPanel picks the active sub-view and filters
 * MagicWeaponManager.Instance.MagicWeaponDic through CanChongZhu or CanLianHua. It then orders the
 * result, builds one list cell per item and selects one of them. The selected item's id is kept in
 * MagicWeaponManager.Instance.CurrentSelectItemDbId, which is shared with the manager, and -1
 * there means nothing is selected. SelectItem marks the chosen cell, shows its icon and looks up
 * the stone cost for the active sub-view, while the action buttons open separate UI contexts
 * through UISystem.Push.
 */
using System;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using DG.Tweening;
using Spine.Unity;

/// <summary>
/// Panel component that holds references to its child widgets, found by path in Awake, and rebuilds
/// the weapon list whenever RefreshCurrentPanel is called.
/// </summary>
public class MagicWeaponCastManager : MonoBehaviour
{
    /// <summary>
    /// 法宝列表
    /// </summary>
    private Transform _itemContent;
    /// <summary>
    /// 无法宝标记
    /// </summary>
    private Transform _noItemTag;
    /// <summary>
    /// 当前选中法宝显示位置
    /// </summary>
    private Transform _currentSelectItemContent;
    /// <summary>
    /// 消耗锻造石材
    /// </summary>
    private PackItem _costItem;
    /// <summary>
    /// 当前显示的子界面
    /// </summary>
    private MagicWeaponViewSubState _currentViewState = MagicWeaponViewSubState.ChongZhu;
    /// <summary>
    /// 法宝按钮  重铸
    /// </summary>
    private Button _btnCZ;
    /// <summary>
    /// 法宝按钮  炼化
    /// </summary>
    private Button _btnLH;
    /// <summary>
    /// 法宝按钮  自动炼化
    /// </summary>
    private Button _btnAutoLH;

    /// <summary>
    /// 法宝切换按钮
    /// </summary>
    private Toggle _toggleCZ;
    /// <summary>
    /// LianHua counterpart of _toggleCZ; the two are kept opposite by RefreshCurrentPanel.
    /// </summary>
    private Toggle _toggleLH;

    /// <summary>
    /// 法宝动画资源
    /// </summary>
    private SkeletonGraphic _skeleGraphic;

    /// <summary>
    /// 重铸提示
    /// </summary>
    private Transform _chongzhuTips;
    /// <summary>
    /// 炼化提示
    /// </summary>
    private Transform _lianhuaTips;

    /// <summary>
    /// Maps each listed item's Id to its list cell, rebuilt on every refresh; SelectItem uses it to
    /// clear the previous cell's Selected flag.
    /// </summary>
    private Dictionary<long, MagicWeaponItem> _itemDic = new Dictionary<long, MagicWeaponItem>(); 

    void Awake()
    {
        // All lookups are by fixed child path, so renaming a child in the prefab leaves the field
        // null and later calls fail.
        _itemContent = transform.Find("ItemList/Viewport/Content");
        _noItemTag = transform.Find("NoItemTag");

        _btnCZ = transform.Find("BtnCZ").GetComponent<Button>();
        _btnLH = transform.Find("BtnLH").GetComponent<Button>();
        _btnAutoLH = transform.Find("BtnAutoLH").GetComponent<Button>();

        _toggleCZ = transform.Find("btn_sets/ToggleCZ").GetComponent<Toggle>();
        _toggleLH = transform.Find("btn_sets/ToggleLH").GetComponent<Toggle>();

        _skeleGraphic = transform.Find("ShowPanel").GetComponent<SkeletonGraphic>();

        // The cost icon is created once here and only has its GoodInfo and count replaced by
        // SelectItem.
        _costItem = PackItem.CreateSmithyIcon(transform.Find("ShowPanel/RightInfo"), PackItemType.SmithyCostL);
        _currentSelectItemContent = transform.Find("ShowPanel/LeftInfo");

        _chongzhuTips = transform.Find("ChongZhuTips");
        _lianhuaTips = transform.Find("LianHuaTips");
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    void Start()
    {
        // Listeners are added in Start, after Awake has resolved every reference they use.
        _btnCZ.onClick.AddListener(OnClickChongZhu);
        _btnLH.onClick.AddListener(OnClickLianHua);
        _btnAutoLH.onClick.AddListener(OnClickAutoLianHua);

        _toggleCZ.onValueChanged.AddListener((bool isOn) => { SwitchPanel(isOn, MagicWeaponViewSubState.ChongZhu); });
        _toggleLH.onValueChanged.AddListener((bool isOn) => { SwitchPanel(isOn, MagicWeaponViewSubState.LianHua); });

        // The press sound plays only while the button is interactable, so buttons disabled by an
        // empty list stay silent.
        EventTriggerListener.Get(_btnCZ.gameObject).onDown = delegate(GameObject o)
        {
            if (_btnCZ.interactable)
            {
                GlobalMethod.PlayUISound("ui_3", "ui");
            }
        };

        EventTriggerListener.Get(_btnLH.gameObject).onDown = delegate(GameObject o)
        {
            if (_btnLH.interactable)
            {
                GlobalMethod.PlayUISound("ui_3", "ui");
            }
        };

        EventTriggerListener.Get(_btnAutoLH.gameObject).onDown = delegate(GameObject o)
        {
            if (_btnAutoLH.interactable)
            {
                GlobalMethod.PlayUISound("ui_3", "ui");
            }
        };

        // Toggles play their sound on every press, with no interactable check.
        EventTriggerListener.Get(_toggleCZ.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };

        EventTriggerListener.Get(_toggleLH.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };

        // Subscriptions are registered with this gameObject passed as the owner.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_MOD_GOODSGROUP_UI, ItemOperationCallBack);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_AddGoodsGROUP_UI, OnAddItem);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_MoveGoodsGROUP_UI, OnRemoveItem);
    }
    /// <summary>
    /// 刷新当前面板
    /// </summary>
    public void RefreshCurrentPanel(MagicWeaponViewSubState subState)
    {
        // Only the animation is null-checked; every other reference from Awake is used directly.
        if (_skeleGraphic != null)
        {
            _skeleGraphic.Play(true, 1);
        }

        // The list, _itemDic and the left icon are all cleared so the rebuild starts empty;
        // without the Clear, the Add at the end of the build loop would throw on repeated ids.
        _itemContent.DestroyChildren();
        _itemDic.Clear();

        _currentSelectItemContent.DestroyChildren();

        // Buttons are re-enabled and the cost icon hidden here; the icon only reappears when
        // SelectItem runs, and the buttons are disabled again if the rebuilt list is empty.
        _btnAutoLH.interactable = true;
        _btnLH.interactable = true;
        _btnCZ.interactable = true;

        _noItemTag.gameObject.SetActive(false);
        _costItem.gameObject.SetActive(false);

        // An existing selection overrides subState: a weapon that passes CanChongZhu forces
        // ChongZhu, otherwise one passing CanLianHua forces LianHua, and if neither passes the
        // previous state is kept. The selected id must be a key of MagicWeaponDic.
        if (MagicWeaponManager.Instance.CurrentSelectItemDbId != -1)
        {
            if (CanChongZhu(MagicWeaponManager.Instance.MagicWeaponDic[MagicWeaponManager.Instance.CurrentSelectItemDbId]))
            {
                _currentViewState = MagicWeaponViewSubState.ChongZhu;
            }
            else if (CanLianHua(MagicWeaponManager.Instance.MagicWeaponDic[MagicWeaponManager.Instance.CurrentSelectItemDbId]))
            {
                _currentViewState = MagicWeaponViewSubState.LianHua;
            }
        }
        else
        {
            _currentViewState = subState;
        }

        // The view state has to be settled before this point, because IsShowItem filters by it.
        List<GoodsData> tempList = new List<GoodsData>();

        foreach (var item in MagicWeaponManager.Instance.MagicWeaponDic)
        {
            if (IsShowItem(item.Value))
            {
                tempList.Add(item.Value);
            }
        }

        MagicWeaponManager.Instance.GetOrderedList(tempList);

        for (int i = 0; i < tempList.Count; i++)
        {
            // item is declared inside the loop, so each click lambda captures its own cell.
            MagicWeaponItem item = UIUtility.AddCell<MagicWeaponItem>(MagicWeaponManager.Instance.MagicWeaponItemPrefab, _itemContent);
            item.SetItemInfo(tempList[i], null);
            item.gameObject.GetComponent<Button>().onClick.AddListener(() => { SelectItem(item); });
            // Dictionary.Add throws if two items share an Id.
            _itemDic.Add(item.ItemData.Id, item);

            // When nothing is selected, the first item of the ordered list becomes the selection.
            if (MagicWeaponManager.Instance.CurrentSelectItemDbId == -1)
            {
                MagicWeaponManager.Instance.CurrentSelectItemDbId = item.ItemData.Id;
            }
        }

        int index = 0;
        // index counts the entries enumerated before the match and, together with the total count,
        // sets the list's scroll position so the selected cell is in view.
        foreach (var weapon in _itemDic)
        {
            if (weapon.Value.ItemData.Id == MagicWeaponManager.Instance.CurrentSelectItemDbId)
            {
                SelectItem(weapon.Value);
                // Content sits under Viewport under ItemList, so two parents up is the object
                // found as ItemList, which holds the ScrollRect.
                ScrollRect scroll = _itemContent.parent.parent.GetComponent<ScrollRect>();
                scroll.verticalNormalizedPosition = MagicWeaponManager.Instance.CalculateScrollRectVerticalNormalize(_itemDic.Count, index);
                break;
            }

            index++;
        }
        // With an empty list no item is selected and no cost is shown; all three actions are
        // disabled and the empty tag appears.
        if (_itemDic.Count == 0)
        {
            _btnAutoLH.interactable = false;
            _btnLH.interactable = false;
            _btnCZ.interactable = false;

            _noItemTag.gameObject.SetActive(true);
        }

        switch (_currentViewState)
        {
            case MagicWeaponViewSubState.ChongZhu:
                // Setting isOn raises onValueChanged and calls SwitchPanel, which returns early
                // because _currentViewState already matches.
                _toggleLH.isOn = false;
                _toggleCZ.isOn = true;

                _btnCZ.gameObject.SetActive(true);
                _btnAutoLH.gameObject.SetActive(false);
                _btnLH.gameObject.SetActive(false);

                _chongzhuTips.gameObject.SetActive(true);
                _lianhuaTips.gameObject.SetActive(false);

                break;
            case MagicWeaponViewSubState.LianHua:
                _toggleCZ.isOn = false;
                _toggleLH.isOn = true;

                _btnCZ.gameObject.SetActive(false);
                _btnAutoLH.gameObject.SetActive(true);
                _btnLH.gameObject.SetActive(true);

                _chongzhuTips.gameObject.SetActive(false);
                _lianhuaTips.gameObject.SetActive(true);

                break;
        }
    }
    /// <summary>
    /// 子面板切换
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="state"></param>
	void SwitchPanel(bool isOn, MagicWeaponViewSubState state)
	{
        // Ignores toggles turning off and re-entry into the current state, which also stops
        // RefreshCurrentPanel from recursing when it sets the toggles.
        if (isOn && _currentViewState != state)
        {
			// The selection is cleared so that the first item of the newly filtered list gets
			// selected.
			MagicWeaponManager.Instance.CurrentSelectItemDbId = -1;
            _currentViewState = state;
            RefreshCurrentPanel(_currentViewState);
        }
	}
    /// <summary>
    /// 选择法宝
    /// </summary>
    /// <param name="item"></param>
    void SelectItem(MagicWeaponItem item)
    {
        GlobalMethod.PlayUISound("ui_6", "ui");

        // The previous selection may be absent from _itemDic, for example when it is filtered out
        // of the current view, so it is only un-marked if present.
        if (MagicWeaponManager.Instance.CurrentSelectItemDbId != -1 && _itemDic.ContainsKey(MagicWeaponManager.Instance.CurrentSelectItemDbId))
        {
            _itemDic[MagicWeaponManager.Instance.CurrentSelectItemDbId].Selected = false;
        }

        MagicWeaponManager.Instance.CurrentSelectItemDbId = item.ItemData.Id;
        item.Selected = true;

        // Each call replaces the icon under LeftInfo with a new one.
        _currentSelectItemContent.DestroyChildren();
        // Clicking the icon on the left shows the tips for the selected item.
        PackItem selectItem = PackItem.CreateFabaoIcon(_currentSelectItemContent, TipsSender.FabaoNoButton, PackItemType.MagicWeaponItem);
        selectItem.GoodInfo = item.ItemData;
		selectItem.ClickItem = delegate(PackItem e) { selectItem.ShowTips(); };

        switch (_currentViewState)
        {
            case MagicWeaponViewSubState.ChongZhu:
                // The cost row is looked up by the item's quality; ChongZhu uses the final
                // argument 1 and LianHua uses 2. ItemAgiles[0] is the stone's goods id and
                // ItemAgiles[1] the amount shown on the cost icon.
                ConsumeAgileNode currents = DataTableManager.Get<ConfigConsumeAgile>().GetAgileNode(item.ItemData.Quality, 1, 1);
                int gcmID = currents.ItemAgiles[0];
                int gcm = currents.ItemAgiles[1];

                GoodsData gcmData = GameGlobal.GetDummyGoodsData(gcmID);
                _costItem.GoodInfo = gcmData;
                _costItem.SetSmithyCount(gcm, null);
                _costItem.gameObject.SetActive(true);
                break;
            case MagicWeaponViewSubState.LianHua:
                ConsumeAgileNode refineCostNode = DataTableManager.Get<ConfigConsumeAgile>().GetAgileNode(item.ItemData.Quality, 1, 2);
                int gclID = refineCostNode.ItemAgiles[0];
                int gcl = refineCostNode.ItemAgiles[1];
                GoodsData gclData = GameGlobal.GetDummyGoodsData(gclID);
                _costItem.GoodInfo = gclData;
                _costItem.SetSmithyCount(gcl, null);
                _costItem.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 判断数据是否符合当前筛选条件
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    bool IsShowItem(GoodsData data)
    {
        // Any state other than the two sub-views shows every item.
        if (_currentViewState == MagicWeaponViewSubState.ChongZhu)
        {
            return CanChongZhu(data);
        }
        else if (_currentViewState == MagicWeaponViewSubState.LianHua)
        {
            return CanLianHua(data);
        }

        return true;
    }
    /// <summary>
    /// 是否可以重铸
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    bool CanChongZhu(GoodsData data)
    {
        // Requires a non-empty FabaoProperty.online list and a goods config with QualityID 3 or 4;
        // a missing config entry gives false.
        if (data.FabaoProperty != null && data.FabaoProperty.online != null && data.FabaoProperty.online.Count > 0)
        {
            GoodNode xml = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
            if (xml != null)
            {
                return xml.QualityID == 3 || xml.QualityID == 4;
            }
            else
            {
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// 是否可以炼化
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    bool CanLianHua(GoodsData data)
    {
        // Requires a non-empty EpicPro.online list and QualityID 2, 3 or 4. For example, a
        // QualityID 2 weapon can only appear under LianHua, while a QualityID 3 weapon that has
        // both lists qualifies for both views, and RefreshCurrentPanel then prefers ChongZhu.
        if (data.EpicPro != null && data.EpicPro.online != null && data.EpicPro.online.Count > 0)
        {
            GoodNode xml = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
            if (xml != null)
            {
                return xml.QualityID == 2 || xml.QualityID == 3 || xml.QualityID == 4;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    void OnClickChongZhu()
    {
        // Each action button opens its own context view.
        UISystem.Push(new MagicWeaponChongZhuContext(), false);
    }

    void OnClickLianHua()
    {
        UISystem.Push(new MagicWeaponLianHuaContext(), false);
    }

    void OnClickAutoLianHua()
    {
        UISystem.Push(new MagicWeaponAutoLianHuaContext(), false);
    }

    void ItemOperationCallBack(LogicEventType e, params object[] t)
    {
        GoodsData data = (GoodsData)t[0];
    }

    void OnAddItem(LogicEventType e, params object[] t)
    {
        GoodsData data = (GoodsData)t[0];
    }

    void OnRemoveItem(LogicEventType e, params object[] t)
    {
        GoodsData data = (GoodsData)t[0];
    }
}
