/*
 * Builds a merge screen where the player picks a target item and pays a cost item plus money to
 * request the merge from the server. OnPreEnter resets the target slot, then SetCostItem and
 * SetTargetList fill the cost display. SetTargetList also sets the cost counts and builds one cell
 * per configured target that matches the player's occupation. Clicking a cell stores its goods id,
 * and OnClickMerge checks that id and both costs before sending a FabaoComposeData packet. The
 * integer result arrives through the subscribed event in OnComposeFabao.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Tool;
using TeldeRia.Common.EvnetSystem;

public class MagicWeaponMergeView : BaseView
{
    private Button _btnMerge;
    private Button _btnClose;
    private Button _btnTargetItem;
    private Button _btnCloseItemPanel;

    private Transform _itemPanel;
    private Transform _itemContent;

    private Transform _targetItemQualityBg;
    private Image _targetItemIcon;
    private Image _addTargetIcon;

    private Text _costItemName;
    private Text _targetItemName;

    /// <summary>
    /// Both counts are set only by SetTargetList from the compose config row. If no row is found
    /// they keep their earlier values (0 on the first open), and then the cost checks in
    /// OnClickMerge always pass.
    /// </summary>
    private int _costMoneyNum;
    private int _costItemNum;

    /// <summary>
    /// Serves both as the consumed goods id and as the key for the compose config row, so changing
    /// it changes which targets and costs the view shows.
    /// </summary>
    private int _costItemId = 4500011;
    /// <summary>
    /// -1 means no target is chosen. OnPreEnter resets it to -1, and OnClickMerge refuses to send
    /// while it holds that value.
    /// </summary>
    private int _targetItemId = -1;

    private PackItem _costItem;
    private CurrencyInfo _costMoney;

    private MagicWeaponItem _currentSelectItem;
    /// <summary>
    /// Holds the cells made by SetTargetList for the current occupation so that
    /// RefreshTargetItemsNum can update their counts. It is cleared and refilled on every
    /// OnPreEnter.
    /// </summary>
    private List<MagicWeaponItem> _targetItemList = new List<MagicWeaponItem>();

    private void Awake()
    {
        _btnClose = transform.Find("BtnClose").GetComponent<Button>();
        _btnMerge = transform.Find("BtnMerge").GetComponent<Button>();
        _btnTargetItem = transform.Find("TargetItem").GetComponent<Button>();

        _costItem = PackItem.CreateSmithyIcon(transform.Find("CostItem/PackItem"), PackItemType.SmithyCostL);
        _costMoney = transform.Find("CostMoney/cryif_MoneyNeed").GetComponent<CurrencyInfo>();
        _costItemName = transform.Find("CostItem/Name").GetComponent<Text>();

        _itemContent = transform.Find("ItemPanel/ItemList/Viewport/Content");
        _itemPanel = transform.Find("ItemPanel");
        _btnCloseItemPanel = _itemPanel.GetComponent<Button>();

        _targetItemIcon = transform.Find("TargetItem/Icon").GetComponent<Image>();
        _addTargetIcon = transform.Find("TargetItem/IconPlus").GetComponent<Image>();
        _targetItemName = transform.Find("TargetItem/Name").GetComponent<Text>();
        _targetItemQualityBg = transform.Find("TargetItem/QualityBg");

    }

    public override void StartEx()
    {
        _btnClose.onClick.AddListener(OnClickClose);
        _btnMerge.onClick.AddListener(OnClickMerge);
        _btnTargetItem.onClick.AddListener(ShowItemList);
        _btnCloseItemPanel.onClick.AddListener(CloseItemList);

        // 音效
        EventTriggerListener.Get(_btnClose.gameObject).onDown = delegate(GameObject o) {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        EventTriggerListener.Get(_btnMerge.gameObject).onDown = delegate(GameObject o) {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(_btnTargetItem.gameObject).onDown = delegate(GameObject o) {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(_btnCloseItemPanel.gameObject).onDown = delegate(GameObject o) {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };


        // 服务器返回
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_FabaoCompose, LogicEventName.GROUP_UI, OnComposeFabao);
    }


    private void Update()
    {

    }

    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);

        // The cells from an earlier opening are destroyed before SetTargetList adds new ones, so
        // the panel does not show each target twice.
        _itemContent.DestroyChildren();
        _targetItemId = -1;
        _targetItemIcon.gameObject.SetActive(false);
        _addTargetIcon.gameObject.SetActive(true);
        _targetItemQualityBg.gameObject.SetActive(false);
        _targetItemName.text = string.Empty;
        SetCostItem();
        SetTargetList();
    }

    private void SetTargetList()
    {
        _targetItemList.Clear();

        // The row is looked up by the cost item id; when it is missing the list stays empty and
        // the cost counts are left as they were.
        FabaoComposeDataItem fabaoSetData = DataTableManager.Get<ConfigFabaoCompose>().GetFabaoSetDataItemById(_costItemId);
        if (fabaoSetData != null)
        {
            _costMoneyNum = fabaoSetData.CostMoneyNum;
            _costItemNum = fabaoSetData.CostItemNum;
            _costItem.SetSmithyCount(_costItemNum);
            _costMoney.SetCount(_costMoneyNum);

            //赋值物品列表
            string[] fabaoSetItemList = fabaoSetData.TargetItemList.Split(';');
            // TargetItemList uses ';' between entries and ',' between fields, and only field 0 (a
            // goods id) is read. For example, "101,1;102,1" yields candidates 101 and 102.
            for (int i = 0; i < fabaoSetItemList.Length; i++)
            {
                string[] itemDetail = fabaoSetItemList[i].Split(',');

                // An entry is skipped when its goods row is missing or its ToOccupation differs
                // from the role's occupation. A non-numeric first field makes int.Parse throw and
                // stops the loop.
                GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(itemDetail[0])); // 职业
                if (node != null && node.ToOccupation == GameGlobal.Data.roleData.Occupation)
                {
                    var targetItem = UIUtility.AddCell<MagicWeaponItem>(MagicWeaponManager.Instance.MagicWeaponItemPrefab, _itemContent);
                    var dummyData = GameGlobal.GetDummyGoodsData(int.Parse(itemDetail[0]));
                    dummyData.FabaoIndex = 99;
                    // Each cell gets two handlers: the SetItemInfo callback only moves the
                    // highlight, while the Button click below records the target and closes the
                    // panel.
                    targetItem.SetItemInfo(dummyData, () => { OnClickPackItem(targetItem); });
                    // The owned count is taken now and updated later by RefreshTargetItemsNum
                    // whenever the panel opens.
                    targetItem.Num = GameGlobal.GetTotalGoodsCountByID(int.Parse(itemDetail[0]));
                    targetItem.gameObject.GetComponent<Button>().onClick.AddListener(() =>{ SelectItem(int.Parse(itemDetail[0])); });
                    _targetItemList.Add(targetItem);
                }
            }
        }
    }

    private void RefreshTargetItemsNum()
    {
        for (int i = 0; i < _targetItemList.Count; i++)
        {
            _targetItemList[i].RefreshItemNum();
        }
    }

    private void SetCostItem()
    {
        GoodsData data = GameGlobal.GetDummyGoodsData(_costItemId);
        _costItem.GoodInfo = data;

        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_costItemId);
        if (node != null)
        {
            _costItemName.text = GameGlobal.GetLang(node.Title);
        }
    }


    private void SelectItem(int goodsId)
    {
        GlobalMethod.PlayUISound("ui_6", "ui");

        // The highlight is dropped as well, so a reopened panel shows no highlighted cell.
        if (_currentSelectItem != null)
        {
            _currentSelectItem.Selected = false;
            _currentSelectItem = null;
        }

        _targetItemId = goodsId;
        _itemPanel.gameObject.SetActive(false);
        _addTargetIcon.gameObject.SetActive(false);
        _targetItemQualityBg.gameObject.SetActive(true);

        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsId);
        // If the goods row is missing, the icon is still activated below but keeps its previous
        // sprite, and the name text stays unchanged.
        if (node != null)
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_targetItemIcon, "goods", node.IconCode, false, false);
            // The name is wrapped in a rich-text color tag built from the row's GoodsColor hex
            // value.
            _targetItemName.text = "<color=#" + node.GoodsColor + ">" + GameGlobal.GetLang(node.Title) + "</color>";
        }

        _targetItemIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// 侦听服务器返回消息
    /// </summary>
    private void OnComposeFabao(int result)
    {
        // 0 is success and closes MagicWeaponMergeView. Any other code is passed on for an error
        // message.
        if (result == 0)
        {
            UISystem.Pop(UIType.MagicWeaponMergeView);
        }
        else
        {
            MagicWeaponManager.Instance.ShowErrorMsg(result);
        }
    }

    private void ShowItemList()
    {
        // Counts are refreshed before the panel is shown so they reflect pack changes made after
        // the list was built.
        RefreshTargetItemsNum();
        _itemPanel.gameObject.SetActive(true);
    }

    private void CloseItemList()
    {
        _itemPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only moves the visual highlight between cells; _targetItemId is not changed here.
    /// </summary>
    private void OnClickPackItem(MagicWeaponItem item)
    {
        GlobalMethod.PlayUISound("ui_6", "ui");

        if (_currentSelectItem != null)
        {
            _currentSelectItem.Selected = false;
        }

        _currentSelectItem = item;
        _currentSelectItem.Selected = true;
    }

    private void OnClickMerge()
    {
        // The checks run in order: target chosen, then cost item count, then money. Only the first
        // failing one shows a hint.
        if (_targetItemId == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请选择要合成的法宝"));
            return;
        }


        // Compares the configured count with the total number of cost items the player owns.
        if (_costItemNum > GameGlobal.GetTotalGoodsCountByID(_costItemId))
        {
            HintMsgView.Hint(GameGlobal.GetLang("道具数量不足"));
            return;
        }

        // The money requirement is compared with the count held by the CurrencyInfo cost widget.
        if (_costMoneyNum > _costMoney.count)
        {
            HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money2);
            return;
        } 


        // The view stays open after sending; OnComposeFabao closes it on result 0 or shows the
        // error code.
        FabaoComposeData _fabaoComposeData = new FabaoComposeData();
        _fabaoComposeData.OriginItemId = _costItemId;
        _fabaoComposeData.RoleId = GameGlobal.Data.roleData.RoleID;
        _fabaoComposeData.TargetItemId = _targetItemId;

        GameNetworkManager.tcpClient.SendData(DataHelper.ObjectToTCPOutPacket<FabaoComposeData>(_fabaoComposeData, GameNetworkManager.tcpClient.OutPacketPool, 2467));
    }

    private void OnClickClose()
    {
        UISystem.Pop(UIType.MagicWeaponMergeView);
    }
}
