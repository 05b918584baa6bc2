/*
 * Shows one pet slot in a Unity UI list, filling child widgets from a role pet record, a pet type
 * config or an egg goods record. Each child widget is looked up by name on first use and then
 * cached. SetCurrentItemData is the full fill: it clears the selection, hides the icons until
 * their sprites finish loading, writes the name and stage/level text, and registers the item with
 * PetManager as the current fight or standby entry. It also sets the battle tag and the foster
 * marker. Selection display depends on the optional "select" child that Awake found, and on
 * PetManager's foster-view flag and current action pet.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class PetItem : MonoBehaviour
{
	private Image _icon;
	/// <summary>
	/// The child named "icon" must exist, because GetComponent is called on the result of Find
	/// without a check; the other lookups below follow the same pattern.
	/// </summary>
	private Image Icon
	{
		get
		{
			if (null == _icon)
				_icon = transform.Find("icon").GetComponent<Image>();

			return _icon;
		}
	}

	private Image _sexicon;
	private Image SexIcon
	{
		get
		{
			if (null == _sexicon)
				_sexicon = transform.Find("sexIcon").GetComponent<Image>();

			return _sexicon;
		}
	}

	private Text _petname;
	private Text petname
	{
		get
		{
			if (null == _petname)
				_petname = transform.Find("name").GetComponent<Text>();

			return _petname;
		}
	}

	private Text _des;
	private Text des
	{
		get
		{
			if (null == _des)
				_des = transform.Find("describe").GetComponent<Text>();

			return _des;
		}
	}

	private Image _fight;
	private Image fight
	{
		get
		{
			
			if (null == _fight)
				_fight = transform.Find("tag").GetComponent<Image>();

			return _fight;
		}
	}

	/// <summary>
	/// Set by SetCurrentItemData, UpdateCurrentPetItemData and UPdateCurrentPetName, and read by
	/// SetCurrentItemSelectStation when the item is selected.
	/// </summary>
	public RolePetData CuPetData
	{
		set;
		get;
	}

	public PetTypeConfig BasicData;

	private Image _springObj;
	private Image springObj
	{
		get
		{
			if (null == _springObj)
				_springObj = transform.Find("spring").GetComponent<Image>();

			return _springObj;
		}
	}

	private Button btnPetItem;
	public Button BtnPetItem
	{
		get
		{
			if(btnPetItem == null)
			{
				btnPetItem = transform.GetComponent<Button>();
			}
			return btnPetItem;
		}
	}

	private Transform _iconPlus;
	private Transform IconPlus
	{
		get
		{

			if (null == _iconPlus)
				_iconPlus = transform.Find("iconPlus");

			return _iconPlus;
		}
	}

	private Transform _iconLock;
	private Transform IconLock
	{
		get
		{
			if (null == _iconLock)
				_iconLock = transform.Find("iconLock");

			return _iconLock;
		}
	}

	public void SetCurrentItemData(RolePetData data = null , bool isShowFigt = true)
	{
		// A null record leaves every widget as it was.
		if(data == null)
		{
			return;
		}
		SetCurrentItemSelectStation(false);
		CuPetData = data;
		// The icon stays hidden until the load callback fires, so a reused item does not briefly
		// show the previous pet's sprite.
		Icon.gameObject.SetActive(false);
		MeltaZoLoadAysnMgr.Instance.OnLoadSpriteCall(Icon, "pet", CuPetData.PetIcon, false, (MeltaZoLoadAysnReq b) =>
		{
			Icon.gameObject.SetActive(true);
		}, false);
		IconPlus.gameObject.SetActive(false);
		IconLock.gameObject.SetActive(false);
		SexIcon.gameObject.SetActive(false);
		MeltaZoLoadAysnMgr.Instance.OnLoadSpriteCall(SexIcon, "pet", PetManager.GetPetSexIconName(CuPetData.Gender), false, (MeltaZoLoadAysnReq b) =>
		{
			SexIcon.gameObject.SetActive(true);
		}, false);
		petname.text = GameGlobal.GetLang(CuPetData.ClientPetData.PetName);
        des.text = GameGlobal.GetLang(PetManager.GetPetPinJieInfo(CuPetData.ClientPetData.stage)) + string.Format(GameGlobal.GetLang("{0}级"), CuPetData.ClientPetData.Level);
		// The tag is hidden first, so a reused item keeps no tag when this pet is neither the
		// fight pet nor the standby pet.
		SetCurrnentPetFightStation(2);
		//战斗出战宠物状态
		if(CuPetData.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.PetDbID)
		{
			// Both checks run in turn, so if one DbID matched both role fields, the standby block
			// would run last and its tag would win.
			PetManager.CurrentFightPetItem = this;
			if(isShowFigt)
			{
				SetCurrnentPetFightStation(0);
			}
            else
            {
				SetCurrnentPetFightStation(2);
			}
		}
		//战斗预备宠物状态
		if(CuPetData.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID)
		{
			PetManager.CurrentStandByPetItem = this;
			if(isShowFigt)
			{
				SetCurrnentPetFightStation(1);
			}
            else
            {
				SetCurrnentPetFightStation(2);
			}
		}
		//宠物寄养状态
		if(CuPetData.ClientPetData.IsInFetation == 1)
		{
			// Only the value 1 counts as fostered; any other value hides the marker.
			SetCurrentPetSpringStation(true);
		}
        else
        {
			SetCurrentPetSpringStation(false);
		}

	}

	public void SetCurrentPetSpringStation(bool spring)
	{
		springObj.gameObject.SetActive(spring);
		// A fostered pet never keeps the select frame visible.
		if(spring && select != null)
		{
			select.SetActive(false);
		}
	}

	/// <summary>
	/// 0 shows the fight sprite, 1 the standby sprite and 2 hides the tag; any other value shows
	/// the tag with whatever sprite it already holds.
	/// </summary>
	public void SetCurrnentPetFightStation(int index)
	{
        fight.gameObject.SetActive(true);
		if(index == 0)
		{
			LanguagesManager.Instance.OnLoadSprite(fight, "pet", "fight");
		}
        else if(index == 1)
        {
			LanguagesManager.Instance.OnLoadSprite(fight, "pet", "standby");
		}
		else if(index == 2)
		{
            fight.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Unlike SetCurrentItemData, this leaves the sex icon, battle tag, foster marker and
	/// PetManager registrations unchanged, and data must be non-null because it is read straight
	/// away.
	/// </summary>
	public void UpdateCurrentPetItemData(RolePetData data = null)
	{
		
        CuPetData = data;
        Icon.LoadSprite("pet",CuPetData.PetIcon);
		Icon.gameObject.SetActive(true);
		IconPlus.gameObject.SetActive(false);
		IconLock.gameObject.SetActive(false);

		petname.text = GameGlobal.GetLang(CuPetData.ClientPetData.PetName);
		des.text = GameGlobal.GetLang(PetManager.GetPetPinJieInfo(CuPetData.ClientPetData.stage)) + string.Format(GameGlobal.GetLang("{0}级"), CuPetData.ClientPetData.Level);

	}

	/// <summary>
	/// Turns the slot into a locked capacity-upgrade entry; setting local y to 0 moves the
	/// description to the slot's vertical center.
	/// </summary>
	public void SetCurrentPetPanelAddItem()
	{
        Icon.gameObject.SetActive(false);
		IconPlus.gameObject.SetActive(false);
		IconLock.gameObject.SetActive(true);
		des.text = GameGlobal.GetLang("增加携带上限");
		des.transform.localPosition = new Vector3(des.transform.localPosition.x, 0, des.transform.localPosition.z);
	}

	public void SetCurrentPetBasicData(PetTypeConfig basic)
	{
		BasicData = basic;
		Icon.LoadSprite("pet", basic.PetIcon);
		petname.text = GameGlobal.GetLang(BasicData.PetName);

	}
	
	public void SetCurrentPetEggData(GoodsData cuEgg)
	{
		GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(cuEgg.GoodsID);
		Icon.LoadSprite("goods",goodNode.IconCode);
		// The title is wrapped in a rich-text color tag built from the goods color code.
		string name = string.Format("<color=#{0}>{1}</Color>", goodNode.GoodsColor, GameGlobal.GetLang(goodNode.Title));
		petname.text = name;
	}

	public void UPdateCurrentPetName()
	{
		// PetManager.CurrentActionPet must be set before this is called.
		CuPetData = PetManager.CurrentActionPet;
		petname.text = GameGlobal.GetLang(CuPetData.ClientPetData.PetName);
	}

	private GameObject _light;
	private GameObject Light
	{
		get
		{
			if(null == _light)
			{
				_light = transform.Find("light").gameObject;
			}
			return _light;
		}
	}

	private GameObject select;
	private Image img_select;
	private Image img_spring;
	/// <summary>
	/// The "select" and "spring" children are optional; without "select", the selection code only
	/// toggles the light.
	/// </summary>
	void Awake()
	{
		Transform trans_select = transform.Find("select");
		if(trans_select != null)
		{
			select = trans_select.gameObject;
			img_select = trans_select.GetComponent<Image>( );
            LanguagesManager.Instance.OnLoadSprite(img_select, "pet", "choose");
		}

		Transform trans_spring = transform.Find("spring");
		if(trans_spring != null)
		{
			img_spring = trans_spring.GetComponent<Image>( );
            LanguagesManager.Instance.OnLoadSprite(img_spring, "pet", "spring");
		}
        LanguagesManager.Instance.SetTextsInChildren(transform);
	}

	public void SetCurrentItemSelectStation(bool selected)
	{
		if(selected)
		{
			Light.SetActive(true);
			if(select != null)
			{
				//宠物寄养界面
				if(PetManager.PetSpringViewShow)
				{
					// In the foster view, the frame appears only when this pet is not fostered;
					// the next check then hides it again if the current action pet is fostered, so
					// the order of these two checks matters.
					if(CuPetData.ClientPetData.IsInFetation == 0)
					{
						select.SetActive(true);
					}
					if(PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData.IsInFetation == 1)
					{
						select.SetActive(false);
					}
					SetCurrnentPetFightStation(2);
				}
                else
                {
					select.SetActive(false);
				}
			}
		}
        else
        {
			Light.SetActive(false);
			if(select != null)
			{
				select.SetActive(false);
			}
		}
	}
}
