/*
 * Shows one goods item in a slot as an icon over a quality background, and opens a tips view when
 * the icon is clicked. Assigning Data loads both sprites from the goods row, and RemoveItem
 * empties the slot. The TipsSenderType and OtherRoleData setters only store values, which are
 * passed into TipsData when the slot is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class MagicWeaponPostionItem : MonoBehaviour
{
    private Image _icon;
    private GoodsData _data;
    private Image _qulityBg;
    private Button _btnIcon;


    private TipsSender _tipsSenderType;
    private RoleDataSelect _otherRoleData;

    public GoodsData Data
    {
        get { return _data; }
        set
        {
            _data = value;
            RefreshItem();
        }
    }
	
	/// <summary>
	/// Write-only. The value is read only when the tips view is pushed, and RemoveItem resets it to
	/// TipsSender.Pack.
	/// </summary>
	public TipsSender TipsSenderType
	{
		set
		{
			_tipsSenderType = value;
        }
	}

    public RoleDataSelect OtherRoleData
    { 
        set
        {
            _otherRoleData = value;
        }
    }

    private void Awake()
    {
        _icon = transform.Find("Icon").GetComponent<Image>();
        _btnIcon = transform.Find("Icon").GetComponent<Button>();
        _qulityBg = transform.Find("QualityBG").GetComponent<Image>();

        _icon.gameObject.SetActive(false);
        _qulityBg.gameObject.SetActive(false);

        _btnIcon.onClick.AddListener(OnClickItem);


        LanguagesManager.Instance.SetTextsInChildren(transform);

    }

    private void Update()
    {

    }

    private void RefreshItem()
    {
       
        // A null value returns without hiding the images, so emptying a slot goes through
        // RemoveItem instead.
        if (_data == null)
            return;

        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_data.GoodsID);

        if (node == null)
        {
            NKDebugTool.LogError("Goods表里没有这个法宝！");
            return;
        }
          
        // QualityID 1 to 4 each choose a background sprite. Any other value loads nothing, yet the
        // background is still activated below with whatever sprite it already had.
        switch (node.QualityID)
        {
            case 1:
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_qulityBg, "MagicWeapon", "Nfb_dk_lv", false, false);
                break;
            case 2:
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_qulityBg, "MagicWeapon", "Nfb_dk_lan", false, false);
                break;
            case 3:
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_qulityBg, "MagicWeapon", "Nfb_dk_hong", false, false);
                break;
            case 4:
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_qulityBg, "MagicWeapon", "Nfb_dk_zi", false, false);
                break;
        }
             
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_icon, "goods", node.IconCode, false, false);
        _qulityBg.gameObject.SetActive(true);
        _icon.gameObject.SetActive(true);
    }

    public void RemoveItem()
    {
        _data = null;
        _tipsSenderType = TipsSender.Pack;
        _otherRoleData = null;
        _icon.gameObject.SetActive(false);
        _qulityBg.gameObject.SetActive(false);
    }

    private void OnClickItem()
    { 
        // An empty slot ignores clicks, so no tips view is opened without goods data.
        if (_data == null)
            return;

        UISystem.Push(new TipsContext(new TipsData(_data, _tipsSenderType, _otherRoleData)));
    }
}
