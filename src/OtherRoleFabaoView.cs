/*
 * Shows another role's equipped fabao items in eight fixed slots, along with the role's name and a
 * score. Awake maps each FabaoType category to one slot component. OnEnter takes the
 * RoleDataSelect from the OtherRoleFabaoContext, sets the title, places the items in their slots
 * and asks MagicWeaponManager for the score. The slots are cleared and refilled on every entry, so
 * nothing from a previously shown role remains.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class OtherRoleFabaoView : BaseView
{
    private RoleDataSelect _roleData;

    private Button _btnClose;
    private Text _title;
    private Text _score;

    /// <summary>
    /// Holds the goods that were placed in slots during the last refresh.
    /// </summary>
    public List<GoodsData> _itemList = new List<GoodsData>();
    /// <summary>
    /// Keys are FabaoType values cast to int. They are matched against each item's config
    /// Categoriy.
    /// </summary>
    private Dictionary<int, MagicWeaponPostionItem> _itemPosDict = new Dictionary<int, MagicWeaponPostionItem>();

    public OtherRoleFabaoView()
    {

    }

    private void Awake()
    {
        _itemPosDict[(int)FabaoType.ClaspItem] = transform.Find("PositionList/PositionItem0").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[(int)FabaoType.ShellItem] = transform.Find("PositionList/PositionItem1").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[(int)FabaoType.FireItem] = transform.Find("PositionList/PositionItem2").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[(int)FabaoType.JuyuanItem] = transform.Find("PositionList/PositionItem3").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[(int)FabaoType.GoldItem] = transform.Find("PositionList/PositionItem4").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[(int)FabaoType.PinItem] = transform.Find("PositionList/PositionItem5").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[(int)FabaoType.WoodItem] = transform.Find("PositionList/PositionItem6").GetComponent<MagicWeaponPostionItem>();
        _itemPosDict[(int)FabaoType.HuYaoItemType] = transform.Find("PositionList/PositionItem7").GetComponent<MagicWeaponPostionItem>();
        _btnClose = transform.Find("Button_Close").GetComponent<Button>();
        _title = transform.Find("BG/TitleImg/Title").GetComponent<Text>();
        _score = transform.Find("Score/Value").GetComponent<Text>();
        LanguagesManager.Instance.OnLoadSprite(transform.Find("PositionList/BG/Center").GetComponent<Image>(), "MagicWeapon", "Nfb_pan_05", false, false);
    }

    public override void StartEx()
    {
        base.StartEx();

        _btnClose.onClick.AddListener(OnClickClose);
        // The sound plays when the button is pressed; the view closes on click.
        EventTriggerListener.Get(_btnClose.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The context must be an OtherRoleFabaoContext. Any other type makes the cast null, and
        // the next line then throws.
        _roleData = (context as OtherRoleFabaoContext).RoleData;

        _title.text = _roleData.RoleName + GameGlobal.GetLang("的法宝");
        RefreshItemsInSeat();
        _score.text = MagicWeaponManager.Instance.GetOtherRoleFabaoLanScore(_roleData).ToString();
    }

    private void RefreshItemsInSeat()
    {
        // Every slot is emptied first, so a role with no goods list still ends with clear slots.
        _itemList.Clear();
        foreach (var kvp in _itemPosDict)
        {
            kvp.Value.RemoveItem();
        }
        if (_roleData.GoodsDataList == null)
            return;
        foreach (var g in _roleData.GoodsDataList)
        {
            // Only magic weapons that are in use (Using > 0) and match the role's current
            // FabaoIndex are placed. For example, with FabaoIndex 1, an item with FabaoIndex 0 is
            // skipped.
            if (!MagicWeaponManager.Instance.IsMagicWeapon(g.GoodsID) || g.Using <= 0 || g.FabaoIndex != _roleData.FabaoIndex)
                continue;
            var item = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(g.GoodsID);
            if (item != null)
            {
                // Items whose category has no slot are dropped. If two items share a category, the
                // later one overwrites the slot, but both stay in _itemList.
                if (_itemPosDict.ContainsKey(item.Categoriy))
                {
                    _itemPosDict[item.Categoriy].Data = g;
                    // Tips opened from these slots use FabaoNoButton and are given the other
                    // role's data.
                    _itemPosDict[item.Categoriy].TipsSenderType = TipsSender.FabaoNoButton;
                    _itemPosDict[item.Categoriy].OtherRoleData = _roleData;
                    _itemList.Add(g);
                }
            }
        }
    }

    private void OnClickClose()
    {
        UISystem.Pop(UIType.OtherRoleFabaoView);
    }
}
