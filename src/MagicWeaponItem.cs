/*
 * A list entry that shows one fabao goods item: its icon, a coloured name, an owned count and a
 * selection highlight. The Selected and Num setters push their values to the UI straight away.
 * SetItemInfo binds the goods data and the click behaviour, and RefreshItemNum reads the owned
 * count again from the inventory.
 */
using TeldeRia.Common.Data;
using System;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia;

public class MagicWeaponItem : MonoBehaviour
{
    public GoodsData ItemData;

    public PackItem PackItem;

    private bool _selected;

    private Text _itemName;

    private Text _itemNum;

    private Image _bgSelect;

    private int _num;

    public bool Selected
    {
        get
        {
            return _selected;
        }
        set
        {
            _selected = value;
            SetSelectStation();
        }
    }

    public int Num
    {
        get
        {
            return _num;
        }
        set
        {
            _num = value;
            ShowItemNum();
        }
    }

    private void Awake()
    {
        _itemName = base.transform.Find("ItemName").GetComponent<Text>();
        _bgSelect = base.transform.Find("BgSelect").GetComponent<Image>();
        _itemNum = base.transform.Find("Num").GetComponent<Text>();
        PackItem = global::PackItem.CreateFabaoIcon(base.transform.Find("PackItem"), TipsSender.FabaoNoButton, PackItemType.MagicWeaponItem);
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
    }

    private void Update()
    {
    }

    private void OnPreEnter()
    {
        // Hides the highlight without changing _selected, so Selected can still return true while
        // the highlight is hidden.
        _bgSelect.gameObject.SetActive(false);
    }

    public void SetItemInfo(GoodsData data, Action callBack = null)
    {
        PackItem.GoodInfo = data;
        GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
        if (goodsXmlNodeByID != null)
        {
            // The name is wrapped in a rich-text colour tag taken from the goods table. If the
            // goods table has no entry, the name text is left as it was, but ItemData is still
            // set.
            _itemName.text = "<color=#" + goodsXmlNodeByID.GoodsColor + ">" + GameGlobal.GetLang(goodsXmlNodeByID.Title) + "</color>";
        }
        ItemData = data;
        // On click, the optional callback runs before the tips are shown.
        PackItem.ClickItem = delegate
        {
            if (callBack != null)
            {
                callBack();
            }
            PackItem.ShowTips();
        };
    }

    private void SetSelectStation()
    {
        _bgSelect.gameObject.SetActive(_selected);
    }

    private void ShowItemNum()
    {
        // A count of zero is drawn in a red tint and any other count in white; the count text is
        // activated in both cases.
        if (_num == 0)
        {
            _itemNum.text = $"<color=#F77676FF>{_num}</color>";
        }
        else
        {
            _itemNum.text = $"<color=#FFFFFFFF>{_num}</color>";
        }
        _itemNum.gameObject.SetActive(true);
    }

    public void RefreshItemNum()
    {
        // Needs SetItemInfo to have run first, because ItemData is only assigned there.
        Num = GameGlobal.GetTotalGoodsCountByID(ItemData.GoodsID);
    }
}
