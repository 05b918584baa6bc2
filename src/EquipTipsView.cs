/*
 * Builds and sizes a tooltip panel for one item of equipment. SetAttributes first destroys the
 * rows left from the previous item. It then fills the fixed header (icon, name, level, type) and
 * the footer (price, durability, repair state), and clones inactive template objects, found in
 * Awake, into one row per detail line in the scrolling middle content. Every generated row is
 * tracked in _tempObjList, so ClearTempList can destroy it and GetHeightDelta can add up its
 * height. When a second item is passed, base stat rows may get an up or down arrow from comparing
 * the two items. Awake must run before SetAttributes, because every child reference is resolved
 * there.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using TeldeRiaServer.Tools;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UnityEngine.UI;

public class EquipTipsView : MonoBehaviour
{
	/// <summary>
	/// Six frame sprite names; the fifth and sixth entries are the same string.
	/// </summary>
	public static readonly string[] RolespriteNames = new string[]
	{
		"Background_Frame_ItemList_Normal",
		"Background_Frame_ItemList_Green2",
		"Background_Frame_ItemList_Blue2",
		"Background_Frame_ItemList_Red2",
		"Background_Frame_ItemList_Purple2",
		"Background_Frame_ItemList_Purple2"
	};

	private RectTransform _down;

	private UnityEngine.UI.Text _durability;

	private UnityEngine.UI.Text _equipForgeLevel;

	private UnityEngine.UI.Image _equipIcon;

	private UnityEngine.UI.Text _equipName;

	private UnityEngine.UI.Text _equipNeedLevel;

	private UnityEngine.UI.Image _equipQuality;

	private UnityEngine.UI.Image _binding;

	private UnityEngine.UI.Image _qualityLine;

	private UnityEngine.UI.Text _equipType;

	/// <summary>
	/// Upper bound for the whole tooltip height. GetHeightDelta caps the middle section at _maxSize
	/// minus the Top and Down heights, and then applies _minSize as a floor after that cap.
	/// </summary>
	public float _maxSize;

	public float _minSize;

	/// <summary>
	/// Total tooltip height from the last GetHeightDelta call: the Top, Mid and Down heights plus
	/// MSpacing between them.
	/// </summary>
	private float _mHeightDelta;

	private RectTransform _mid;

	private UnityEngine.UI.Text _price;

	private UnityEngine.UI.Text SoulState;

	private UnityEngine.UI.Text StateTime;

	private UnityEngine.UI.Text SinglePrice;

	private GameObject _StarsContent;

	private GameObject _fumoContent;

	private Transform _textContainer;

	private RectTransform _textMask;

	private GameObject _equipScore;

	private GameObject _textOnly;

	private GameObject _titelText;

	private GameObject _textWithPic;

	private GameObject _textGemBox;

    private GameObject _textEquipSetBox;

	private GameObject _SpaceComponent;

	private RectTransform _top;

	private GameObject _arrowImg;

	private UnityEngine.UI.Image mask;

	/// <summary>
	/// Item cell created in Awake only when this object is named TipRight. SetHeadValues uses it
	/// only under the same name check, so both checks must stay in step or this reference is null.
	/// </summary>
	private PackItem packItem;

	/// <summary>
	/// Copied onto packItem each time SetHeadValues runs for TipRight.
	/// </summary>
	public PackItemType m_PackItemType = PackItemType.InWarehouse;

	private UnityEngine.UI.Image bindingImg;

	/// <summary>
	/// When false, the row for good.integrals gets an extra localized note. OnDisable sets it back
	/// to true, so a caller that wants false must set it again after each disable and before
	/// SetAttributes.
	/// </summary>
	public bool hasCiTiao = true;

	/// <summary>
	/// Gap between Top, Mid and Down. Awake writes it into this object's VerticalLayoutGroup and
	/// GetHeightDelta adds it between sections, so the computed height matches what the layout
	/// draws.
	/// </summary>
	public float MSpacing;

	/// <summary>
	/// Top, Mid and Down, added in that order in Awake and nowhere else, so the list holds those
	/// three for GetHeightDelta to sum.
	/// </summary>
	private readonly List<RectTransform> _clildList = new List<RectTransform>();

	/// <summary>
	/// Every row instantiated into the middle content since the last ClearTempList. It serves both
	/// as the list of objects to destroy and as the list whose heights size the scroll area.
	/// </summary>
	private readonly List<GameObject> _tempObjList = new List<GameObject>();

	/// <summary>
	/// Quality prefixes indexed by good.Quality in SetHeadValues, so Quality must be 0 to 5. Index
	/// 5 is empty and adds no prefix to the name.
	/// </summary>
	private readonly string[] EquipHeadNames = new string[]
	{
		"普通的",
		"高级的",
		"稀有的",
		"英雄的",
		"传说的",
		string.Empty
	};

	/// <summary>
	/// Maps an attribute id to a localized label using the same numbering as
	/// ExtPropIndexesBaseEquip. Ids 2 and 3 (MinAttack, MaxAttack) give the same label, as do 4 and
	/// 5, and any id outside 0 to 10 gives an empty string.
	/// </summary>
	private string GetAtttibuteName(int attriteId)
	{
		string result = string.Empty;
		if (attriteId == 2)
		{
			result = GameGlobal.GetLang("物理攻击");
		}
		if (attriteId == 3)
		{
			result = GameGlobal.GetLang("物理攻击");
		}
		if (attriteId == 4)
		{
			result = GameGlobal.GetLang("魔法攻击");
		}
		if (attriteId == 5)
		{
			result = GameGlobal.GetLang("魔法攻击");
		}
		if (attriteId == 6)
		{
			result = GameGlobal.GetLang("生命值");
		}
		if (attriteId == 0)
		{
			result = GameGlobal.GetLang("物理防御");
		}
		if (attriteId == 1)
		{
			result = GameGlobal.GetLang("魔法防御");
		}
		if (attriteId == 7)
		{
			result = GameGlobal.GetLang("物理命中");
		}
		if (attriteId == 8)
		{
			result = GameGlobal.GetLang("物理躲避");
		}
		if (attriteId == 9)
		{
			result = GameGlobal.GetLang("魔法命中");
		}
		if (attriteId == 10)
		{
			result = GameGlobal.GetLang("魔法躲避");
		}
		return result;
	}

	/// <summary>
	/// Finds the Down child only if _down is still unset. Awake also sets _down, so after Awake
	/// this just returns the cached object.
	/// </summary>
	public GameObject Down
	{
		get
		{
			if (_down == null)
			{
				_down = (base.transform.Find("Down") as RectTransform);
			}
			return _down.gameObject;
		}
	}

	/// <summary>
	/// Resolves every child by a fixed path under this transform. If a child is renamed or moved in
	/// the prefab, Find returns null and the following GetComponent or gameObject access throws.
	/// The templates under Mid/Viewport/Content are left in place and only cloned later.
	/// </summary>
	private void Awake()
	{
		_qualityLine = base.transform.Find("Top/TipIcon/QualityLine").GetComponent<UnityEngine.UI.Image>();
		_price = base.transform.Find("Down/Price").GetComponent<UnityEngine.UI.Text>();
		SoulState = base.transform.Find("Down/SoulState").GetComponent<UnityEngine.UI.Text>();
		StateTime = base.transform.Find("Down/StateTime").GetComponent<UnityEngine.UI.Text>();
		SinglePrice = base.transform.Find("Down/SinglePrice").GetComponent<UnityEngine.UI.Text>();
		_durability = base.transform.Find("Down/Durability").GetComponent<UnityEngine.UI.Text>();
		_equipQuality = base.transform.Find("Top/TipIcon/Quality").GetComponent<UnityEngine.UI.Image>();
		_binding = base.transform.Find("Top/TipIcon/Binding").GetComponent<UnityEngine.UI.Image>();
		_equipIcon = base.transform.Find("Top/TipIcon/EquipIcon").GetComponent<UnityEngine.UI.Image>();
		_equipForgeLevel = base.transform.Find("Top/TipIcon/Forge_level").GetComponent<UnityEngine.UI.Text>();
		_equipNeedLevel = base.transform.Find("Top/NeedLevel").GetComponent<UnityEngine.UI.Text>();
		_equipType = base.transform.Find("Top/Type").GetComponent<UnityEngine.UI.Text>();
		_equipName = base.transform.Find("Top/Name").GetComponent<UnityEngine.UI.Text>();
		_textContainer = base.transform.Find("Mid/Viewport/Content");
		mask = base.transform.Find("Top/TipIcon/Mask").GetComponent<UnityEngine.UI.Image>();
		bindingImg = base.transform.Find("Top/TipIcon/Binding").GetComponent<UnityEngine.UI.Image>();
		if (bindingImg != null)
		{
			LanguagesManager.Instance.OnLoadSprite(bindingImg, "spineCommon", "N_beibao_zhuang", false, false);
		}
		_textMask = base.transform.Find("Mid/Viewport").GetComponent<RectTransform>();
		_equipScore = base.transform.Find("Mid/Viewport/Content/EquipScore").gameObject;
		_textOnly = base.transform.Find("Mid/Viewport/Content/TextComponent").gameObject;
		_titelText = base.transform.Find("Mid/Viewport/Content/TitelTextComponent").gameObject;
		_textWithPic = base.transform.Find("Mid/Viewport/Content/EntryComponent").gameObject;
		_textGemBox = base.transform.Find("Mid/Viewport/Content/GemBoxComponent").gameObject;
        _textEquipSetBox = base.transform.Find("Mid/Viewport/Content/EquipSetComponent").gameObject;
		_arrowImg = base.transform.Find("Mid/Viewport/Content/Arrow").gameObject;
		_StarsContent = base.transform.Find("Mid/Viewport/Content/StarsContent").gameObject;
		_fumoContent = base.transform.Find("Mid/Viewport/Content/FumoContent").gameObject;
		_SpaceComponent = base.transform.Find("Mid/Viewport/Content/SpaceComponent").gameObject;
		_top = base.transform.Find("Top").GetComponent<RectTransform>();
		_clildList.Add(_top);
		_mid = base.transform.Find("Mid").GetComponent<RectTransform>();
		_clildList.Add(_mid);
		_down = base.transform.Find("Down").GetComponent<RectTransform>();
		_clildList.Add(_down);
		// Set before any layout pass, so the spacing the layout group draws equals the MSpacing
		// used in the height calculation.
		base.GetComponent<VerticalLayoutGroup>().spacing = MSpacing;
		// Only the object named TipRight gets a live item cell in its icon slot. Sibling index 5
		// fixes where the cell sits among the TipIcon children, and later siblings draw over it.
		if (base.gameObject.name == "TipRight")
		{
			packItem = GlobalMethod.NEW<PackItem>(null);
			packItem._packItemType = PackItemType.InWarehouse;
			packItem.transform.SetParent(base.transform.Find("Top/TipIcon"));
			packItem.transform.localPosition = Vector3.zero;
			packItem.transform.localScale = Vector3.one;
			packItem.transform.SetSiblingIndex(5);
		}
		LanguagesManager.Instance.SetTextsInChildren(base.transform);
		// Re-applies the language-specific font sizes whenever the language changes, in addition
		// to each OnEnable.
		MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_ChangeLang, new TeldeRia.Common.EvnetSystem.LogicEvnetSystem.LogicEventAction(refreshNameLang));
	}

	private void OnEnable()
	{
		changeTexts();
	}

	private void refreshNameLang(LogicEventType e, object[] t)
	{
		changeTexts();
	}

	/// <summary>
	/// Only the Korean language changes anything here: the Type and NeedLevel texts get font size
	/// 10.
	/// </summary>
	private void changeTexts()
	{
		if (GameGlobal.currentLanguage == "Korean")
		{
			base.transform.Find("Top/Type").GetComponent<UnityEngine.UI.Text>().fontSize = 10;
			base.transform.Find("Top/NeedLevel").GetComponent<UnityEngine.UI.Text>().fontSize = 10;
		}
	}

	/// <summary>
	/// Keeps the current width and sets the height to GetHeightDelta's total. It must run after all
	/// rows and the Down height are set.
	/// </summary>
	private void SetHeight()
	{
		this.rectTransform().sizeDelta = new Vector2(this.rectTransform().sizeDelta.x, GetHeightDelta());
	}

	/// <summary>
	/// Computes the middle height from the generated rows, resizes Mid and its viewport mask, and
	/// returns the height of the whole tooltip. Example: three rows of 30 with content spacing 4
	/// give 98, and a score row of 40 brings that to 138. With _maxSize 600, Top 100 and Down 30
	/// the cap is 470, so 138 stands if _minSize is at most 138. Mid becomes 154, the mask 138, and
	/// the result is 100 + 154 + 30 + 2 × MSpacing.
	/// </summary>
	private float GetHeightDelta()
	{
		float height = 0f;
		foreach (GameObject item in _tempObjList)
		{
			height += item.GetComponent<RectTransform>().sizeDelta.y;
		}
		// Spacing is added only between rows, so n rows add n − 1 gaps; the check keeps zero rows
		// from adding a negative gap.
		if (_tempObjList.Count > 0)
		{
			height += this._textContainer.GetComponent<VerticalLayoutGroup>().spacing * (_tempObjList.Count - 1);
		}
		height += this._equipScore.GetComponent<RectTransform>().sizeDelta.y;
		// Caps the content at what remains of _maxSize after Top and Down.
		height = ((height <= this._maxSize - this._top.sizeDelta.y - this._down.sizeDelta.y) ? height : (this._maxSize - this._top.sizeDelta.y - this._down.sizeDelta.y));
		// The floor is applied after the cap, so if _minSize is larger than the cap, _minSize wins
		// and the tooltip grows past _maxSize.
		height = ((height >= this._minSize) ? height : this._minSize);
		// Mid is 16 units taller than its viewport mask, which gets the plain height below.
		this._mid.sizeDelta = new Vector2(this._mid.sizeDelta.x, height + 16f);
		if (height + 16f <= this._maxSize - this._top.sizeDelta.y - this._down.sizeDelta.y)
		{
			this._mid.GetComponent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Elastic;
		}
		else
		{
			this._mid.GetComponent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Elastic;
		}
		this._textMask.sizeDelta = new Vector2(this._textMask.sizeDelta.x, height);
		this._mHeightDelta = 0f;
		// Sums the three section heights as they are now, so Down must already have the size
		// SetFootValues gave it.
		foreach (RectTransform child in this._clildList)
		{
			this._mHeightDelta += child.sizeDelta.y;
		}
		if (this._clildList.Count > 0)
		{
			this._mHeightDelta += this.MSpacing * (this._clildList.Count - 1);
		}
		return this._mHeightDelta;
	}

	/// <summary>
	/// Clones the plain text template as a new row and sizes the row to the text's preferred height
	/// plus 6. For up or down it also adds an arrow to the right of the text; the default none adds
	/// no arrow.
	/// </summary>
	private void GetTextOnly(string str, EquipTipsView.CompareEnum result = EquipTipsView.CompareEnum.none)
	{
		GameObject row = UnityEngine.Object.Instantiate<GameObject>(this._textOnly);
		row.transform.SetParent(this._textContainer);
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		row.SetActive(true);
		this._tempObjList.Add(row);
		UnityEngine.UI.Text label = row.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
		label.text = str;
		RectTransform rectTransform = row.GetComponent<RectTransform>();
		Vector2 sizeDelta = row.GetComponent<RectTransform>().sizeDelta;
		rectTransform.sizeDelta = new Vector2(sizeDelta.x, label.GetComponent<UnityEngine.UI.Text>().preferredHeight + 6f);
		switch (result)
		{
		case EquipTipsView.CompareEnum.up:
		{
			GameObject arrowUp = UIUtility.AddCell(this._arrowImg, row.transform);
			// The arrow sits 20 units past the right end of the text, as measured by
			// preferredWidth. The down arrow uses its own sprite and is also turned 180 degrees.
			arrowUp.transform.localPosition = new Vector3(label.transform.localPosition.x + label.GetComponent<UnityEngine.UI.Text>().preferredWidth + 20f, 0f, 0f);
			spriteLoaderExt.LoadSprite(arrowUp.GetComponent<UnityEngine.UI.Image>(), "spineCommon", "new_common_jtl", true, null, false);
			arrowUp.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			break;
		}
		case EquipTipsView.CompareEnum.down:
		{
			GameObject arrowDown = UIUtility.AddCell(this._arrowImg, row.transform);
			arrowDown.transform.localPosition = new Vector3(label.transform.localPosition.x + label.GetComponent<UnityEngine.UI.Text>().preferredWidth + 20f, 0f, 0f);
			spriteLoaderExt.LoadSprite(arrowDown.GetComponent<UnityEngine.UI.Image>(), "spineCommon", "new_common_jth", true, null, false);
			arrowDown.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
			break;
		}
		}
	}

	/// <summary>
	/// Clones the section title template and sets its text. Unlike the other text rows, its height
	/// is left at the template's own size.
	/// </summary>
	private void GetTitelText(string str)
	{
		GameObject row = UnityEngine.Object.Instantiate<GameObject>(this._titelText);
		row.transform.SetParent(this._textContainer);
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		row.SetActive(true);
		this._tempObjList.Add(row);
		UnityEngine.UI.Text titleText = row.transform.Find("TitelText").GetComponent<UnityEngine.UI.Text>();
		titleText.text = str;
	}

	/// <summary>
	/// Clones the entry template and sets the inner text's height to its preferred height. The row
	/// is made 2 units taller than the text so the text fits.
	/// </summary>
	private void GetTextWithPic(string str)
	{
		GameObject row = UnityEngine.Object.Instantiate<GameObject>(this._textWithPic);
		row.transform.SetParent(this._textContainer);
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		row.SetActive(true);
		this._tempObjList.Add(row);
		UnityEngine.UI.Text entryText = row.transform.Find("EntryText").GetComponent<UnityEngine.UI.Text>();
		entryText.text = str;
        entryText.GetComponent<RectTransform>().sizeDelta = new Vector2 (entryText.GetComponent<RectTransform>().sizeDelta.x, entryText.GetComponent<UnityEngine.UI.Text>().preferredHeight);
		row.GetComponent<RectTransform>().sizeDelta = new Vector2(row.GetComponent<RectTransform>().sizeDelta.x, entryText.GetComponent<UnityEngine.UI.Text>().preferredHeight + 2f);
	}

	/// <summary>
	/// Adds the gem slot row. Each template child stands for one slot, and slot i shows the hole at
	/// list[i], where list is the display order filled by SmithyView_InlayGem.GetIndexList. Slots
	/// at or past allHoles.Count are hidden. The caller passes this method only a non-empty hole
	/// list.
	/// </summary>
	private void GetGemBoxWithPic(List<HoleState> allHoles)
	{
		List<int> list = new List<int>();
        SmithyView_InlayGem.GetIndexList(allHoles, ref list);
		GameObject gemBox;
		gemBox = UIUtility.AddCell(this._textGemBox, this._textContainer);
		this._tempObjList.Add(gemBox);
		UnityEngine.UI.Text boxText = gemBox.transform.Find("Box").GetComponent<UnityEngine.UI.Text>();
		GameObject firstChild = gemBox.transform.GetChild(0).gameObject;
		for (int i = 0; i < gemBox.transform.childCount; i++)
		{
			GameObject slot = gemBox.transform.GetChild(i).gameObject;
			if (i < allHoles.Count)
			{
                // list[i] is read for each i below allHoles.Count, so the index list must hold at
                // least that many entries.
                HoleState holeState = allHoles[list[i]];
				Transform gemIcon = slot.transform.GetChild(0);
				// The gem icon shows for any state above 0, but a stone sprite is loaded only for
				// state 1. Other positive states keep the template's sprite.
				gemIcon.gameObject.SetActive(holeState.State > 0);
				if (holeState.State == 1)
				{
					UnityEngine.UI.Image gemImage = gemIcon.GetComponent<UnityEngine.UI.Image>();
					GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(holeState.StoneId);
					spriteLoaderExt.LoadSprite(gemImage, "goods", goodsXmlNodeByID.IconCode, false, null, false);
				}
			}
			slot.gameObject.SetActive(i < allHoles.Count);
		}
	}

    /// <summary>
    /// 获取装备套装属性框
    /// </summary>
    private void GetEquipSetWithPic(List<int> allEquipSetIndex, List<int> equipSetIndex) {
        GameObject equipSetBox;
        equipSetBox = UIUtility.AddCell(this._textEquipSetBox, this._textContainer);
        this._tempObjList.Add(equipSetBox);
        int childCount = equipSetBox.transform.childCount;
        // Every slot starts hidden, so slots that belong to no member of the set stay out of view.
        for (int i = 0; i < childCount; i++) {
            equipSetBox.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Every slot that belongs to the set is shown at half opacity. Each index must be below
        // the template's child count, and that child must carry a CanvasGroup.
        for (int i = 0; i < allEquipSetIndex.Count; i++) {
            equipSetBox.transform.GetChild(allEquipSetIndex[i]).gameObject.SetActive(true);
            equipSetBox.transform.GetChild(allEquipSetIndex[i]).GetComponent<CanvasGroup>().alpha = 0.5f;
        }
        // Equipped slots are then raised to full opacity. This must come after the loop above, or
        // they would be set back to half. Example: allEquipSetIndex {0, 1, 7} and equipSetIndex
        // {1} show three slots, with only slot 1 opaque.
        for (int i = 0; i < equipSetIndex.Count; i++) {
            equipSetBox.transform.GetChild(equipSetIndex[i]).GetComponent<CanvasGroup>().alpha = 1f;
        }
    }

	/// <summary>
	/// Adds the star row. The star sprite is set from the forge info only when Forge_level is 0 or
	/// more; otherwise the template image stays.
	/// </summary>
	private void GetStatsContent(GoodsData good)
	{
		GameObject row = UnityEngine.Object.Instantiate<GameObject>(this._StarsContent);
		row.transform.SetParent(this._textContainer);
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		row.SetActive(true);
		this._tempObjList.Add(row);
		GameGlobal.EquipForgeInfo equipForgeInfo = GameGlobal.CalEquipForgeInfo(good);
		UnityEngine.UI.Image starsImage = row.transform.Find("Stars").GetComponent<UnityEngine.UI.Image>();
		if (good.Forge_level >= 0)
		{
			GlobalMethod.SetForgeStarSprite(starsImage, equipForgeInfo.Starlevel1, equipForgeInfo.Starlevel2);
		}
	}

	/// <summary>
	/// Adds the row for the appended property level. The slider text reads level over maximum and
	/// the fill is their ratio: AppendPropLev 3 with a maximum of 10 shows "3/10" and fills 0.3.
	/// The text below the slider comes from EquipScoreMgr.GetAddMagicStr.
	/// </summary>
	private void GetFumoContent(GoodsData good)
	{
		GameObject row = UnityEngine.Object.Instantiate<GameObject>(this._fumoContent);
		row.transform.SetParent(this._textContainer);
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		row.SetActive(true);
		this._tempObjList.Add(row);
		GameGlobal.EquipForgeInfo equipForgeInfo = GameGlobal.CalEquipForgeInfo(good);
		UnityEngine.UI.Slider slider = row.transform.Find("Slider").GetComponent<UnityEngine.UI.Slider>();
		UnityEngine.UI.Text sliderText = row.transform.Find("Slider/SliderText").GetComponent<UnityEngine.UI.Text>();
		UnityEngine.UI.Text additionalText = row.transform.Find("Additional_attributes").GetComponent<UnityEngine.UI.Text>();
		int maxZhuijiaLevelByGoodsData = GameGlobal.GetMaxZhuijiaLevelByGoodsData(good);
		int percent = (int)EquipScoreMgr.Share.GetPercentOfPropLev(good);
		sliderText.text = string.Format("{0}/{1}", good.AppendPropLev, maxZhuijiaLevelByGoodsData);
		// The cast to float makes this a real division; without it, 3 / 10 would be 0.
		slider.value = good.AppendPropLev / (float)maxZhuijiaLevelByGoodsData;
		additionalText.text = EquipScoreMgr.Share.GetAddMagicStr(good, -1);
	}

	/// <summary>
	/// Adds an empty spacer row, which still counts toward the height sum.
	/// </summary>
	private void GetSpaceContent()
	{
		GameObject row = UnityEngine.Object.Instantiate<GameObject>(this._SpaceComponent);
		row.transform.SetParent(this._textContainer);
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		row.SetActive(true);
		this._tempObjList.Add(row);
	}

	/// <summary>
	/// Restores hasCiTiao to its default each time the tooltip is disabled.
	/// </summary>
	private void OnDisable()
	{
		this.hasCiTiao = true;
	}

	/// <summary>
	/// Entry point that rebuilds the whole tooltip for one item. goodToCompare, if given, is used
	/// only for the arrows on base stat rows. The order matters: old rows are destroyed first, then
	/// the header and rows are built, then the footer fixes the Down height, and only then is the
	/// height measured.
	/// </summary>
	public void SetAttributes(GoodsData good, GoodsData goodToCompare = null)
	{
		base.gameObject.SetActive(true);
		this.Down.SetActive(true);
		// Without this step, the previous item's rows would stay in the content and be counted in
		// the height.
		this.ClearTempList();
		GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
		this.SetHeadValues(good, goodNode);
		this.GetScrollValue(good, goodNode, goodToCompare);
		this.SetFootValues(good, goodNode);
		this.SetHeight();
		// Scrolls the middle section back to the top for the new item.
		this._mid.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1f;
	}

	private void SetHeadValues(GoodsData good, GoodNode goodNode)
	{
		// Objects other than TipRight show the binding image when the item is in use or bound.
		// TipRight instead hands the item to its packItem cell and hides or moves that cell's
		// quality line, outline, mask and binding icon.
		if (base.gameObject.name != "TipRight")
		{
			if (good.Using == 1)
			{
				this._binding.gameObject.SetActive(true);
			}
			else if (good.Binding == 1)
			{
				this._binding.gameObject.SetActive(true);
			}
			else
			{
				this._binding.gameObject.SetActive(false);
			}
		}
		else
		{
			this.packItem._packItemType = this.m_PackItemType;
			this.packItem.GoodInfo = good;
			string tipsQualityBgName = GlobalMethod.GetTipsQualityBgName(good.Quality);
			this.packItem._qualityLine.gameObject.SetActive(false);
			this.packItem._qualityLine.transform.localPosition = new Vector3(120f, 0f, 0f);
			this.packItem._outLine.gameObject.SetActive(false);
			this.packItem._maskImage.gameObject.SetActive(false);
			this.packItem._bindingIcon.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(-7f, 7f, 0f);
			// Leftxk is hidden while the cell shows its own binding or equipped icon, and shown
			// otherwise.
			if ((this.packItem._bindingIcon != null && this.packItem._bindingIcon.gameObject.activeInHierarchy) || (this.packItem._equipeIcon != null && this.packItem._equipeIcon.gameObject.activeInHierarchy))
			{
				base.transform.Find("Top/TipIcon/Leftxk").gameObject.SetActive(false);
			}
			else
			{
				base.transform.Find("Top/TipIcon/Leftxk").gameObject.SetActive(true);
			}
		}
		string qualityBgName = GlobalMethod.GetTipsQualityBgName(good.Quality);
		MeltaZoLoadAysnMgr.Instance.OnLoadSprite(this._qualityLine, "TipsView", qualityBgName, true, false);
		this._qualityLine.gameObject.SetActive(true);
		// The name is one color tag wrapped around the quality prefix, title, polish name, forge
		// suffix and appended level. Example: Forge_level 3, and AppendPropLev 2 with a maximum of
		// 5, end the name with " +3", two spaces, the localized label and "2/5".
		this._equipName.text = string.Concat(new string[]
		{
			"<color=#",
			goodNode.GoodsColor,
			">",
			GameGlobal.GetLang(this.EquipHeadNames[good.Quality]),
			GameGlobal.GetLang(goodNode.Title),
			GameGlobal.GetLang(this.GetPolishName(good)),
			this.GetFrogeStr(good),
			this.GetAppendPropLevStr(good),
			"</color>"
		});
		string levelText = string.Empty;
		int goodCurLevel = EquipTipsView.GetGoodCurLevel(good, goodNode);
		// Equipment always shows its required level; other goods show it only when that level is
		// above 1.
		if (GlobalMethod.IsEquipGood(goodNode.ID, goodNode))
		{
			this._equipNeedLevel.gameObject.SetActive(true);
		}
		else
		{
			this._equipNeedLevel.gameObject.SetActive(goodCurLevel > 1);
		}
		// The level is red when it is above the role's current level and white otherwise.
		if (goodCurLevel > GameGlobal.Data.CurrentSession.roleData.Level)
		{
			levelText = "<color=#" + GameGlobal.COLOR_RED + ">" + string.Format(GameGlobal.GetLang("{0}级"), goodCurLevel) + "</color>";
		}
		else
		{
			levelText = "<color=#" + GameGlobal.COLOR_WHITE + ">" + string.Format(GameGlobal.GetLang("{0}级"), goodCurLevel) + "</color>";
		}
		GlobalMethod.AsynLoadSprite(this._equipIcon, "goods", goodNode.IconCode, false);
		this._equipNeedLevel.text = levelText;
		if (good.Forge_level > 0)
		{
			this._equipForgeLevel.text = string.Concat(new object[]
			{
				"<color=#",
				GameGlobal.COLOR_YELLOW,
				">+",
				good.Forge_level,
				"</color>"
			});
		}
		else
		{
			this._equipForgeLevel.text = string.Empty;
		}
		string typeText = string.Empty;
		typeText += GameGlobal.GetLang(DataTableManager.Get<ConfigGoodsTypeinto>().GetGoodsTypeintoByCategoriy(goodNode.Categoriy).goodsname);
		// ToOccupation −1 hides the mask and adds a localized suffix. Any other value adds that
		// occupation's body type name, shown in red and with the mask visible when it differs from
		// the role's occupation.
		if (goodNode.ToOccupation == -1)
		{
			this.mask.gameObject.SetActive(false);
			typeText += GameGlobal.GetLang("(通用)");
		}
		else
		{
			PlayerNode playerXmlNodeByOccupation = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByOccupation(goodNode.ToOccupation);
			if (goodNode.ToOccupation == GameGlobal.Data.roleData.Occupation)
			{
				this.mask.gameObject.SetActive(false);
				typeText = typeText + "(" + GameGlobal.GetLang(playerXmlNodeByOccupation.BodyTypeName) + ")";
			}
			else
			{
				typeText = typeText + "<color=#" + GameGlobal.COLOR_RED + ">(" + GameGlobal.GetLang(playerXmlNodeByOccupation.BodyTypeName) + ")</color>";
				this.mask.gameObject.SetActive(true);
			}
		}
		this._equipType.text = typeText;
	}

	/// <summary>
	/// Returns the level needed to use the item. It starts from the goods table's first need level,
	/// raises it to the highest need level among inlaid gems (state 1), subtracts the reductions
	/// and never goes below 1. A null good returns 0, and goodNode is looked up when not given.
	/// Example: base 40 and a gem needing 45 give 45; reductions of 3, 2 and 5 then give 35.
	/// Reductions totalling 50 would give −5, which is raised to 1.
	/// </summary>
	public static int GetGoodCurLevel(GoodsData good, GoodNode goodNode = null)
	{
		if (good == null)
		{
			return 0;
		}
		if (goodNode == null)
		{
			goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
		}
		int level = 0;
		// Only the first entry of NeedLevelList is read, so the list must not be empty.
		int needLevel = goodNode.NeedLevelList[0];
		if (good.HoleStates != null && good.HoleStates.Count != 0)
		{
			int gemNeedLevel = 0;
			for (int i = 0; i < good.HoleStates.Count; i++)
			{
				HoleState holeState = good.HoleStates[i];
				if (holeState.State == 1)
				{
					GemattributeNode node = DataTableManager.Get<ConfigGemattribute>().GetNode(holeState.StoneId, true);
					if (node != null)
					{
						gemNeedLevel = ((gemNeedLevel < node.NeedLevel) ? node.NeedLevel : gemNeedLevel);
					}
				}
			}
			// Gems can only raise the need level above the base, never lower it.
			needLevel = Mathf.Max(gemNeedLevel, needLevel);
		}
		int reduceLevel = 0;
		if (good.HoleStates != null && good.HoleStates.Count != 0)
		{
			for (int j = 0; j < good.HoleStates.Count; j++)
			{
				HoleState holeState = good.HoleStates[j];
				if (holeState.State == 1)
				{
					// Each inlaid gem subtracts the value GetGemBaseValue returns for code 35 on
					// this item.
					int gemBaseValue = GlobalMethod.GetGemBaseValue(goodNode, holeState.StoneId, 35);
					reduceLevel += gemBaseValue;
				}
			}
		}
		int skillLevel = 0;
		// The gem skill level for the same code 35 is subtracted only when GetGemSkillLevel
		// reports one.
		if (GlobalMethod.GetGemSkillLevel(good, 35, out skillLevel))
		{
			reduceLevel += skillLevel;
		}
		if (good.EpicPro != null && good.EpicPro.online != null && good.EpicPro.online.Count > 0)
		{
			foreach (KeyValuePair<int, EquipProAgile> pair in good.EpicPro.online)
			{
				foreach (ProAgile pro in pair.Value.vale)
				{
					// Every online entry value with effectID 46, across all groups, also lowers
					// the level.
					if (pro.effectID == 46)
					{
						reduceLevel += pro.vale;
					}
				}
			}
		}
		level = needLevel - reduceLevel;
		level = ((level >= 1) ? level : 1);
		return level;
	}

	/// <summary>
	/// Returns the affix name chosen by quality and the number of online entries, or an empty
	/// string when EpicPro or its online map is null.
	/// </summary>
	private string GetPolishName(GoodsData good)
	{
		if (good.EpicPro == null)
		{
			return string.Empty;
		}
		if (good.EpicPro.online != null)
		{
			return GameGlobal.GetLang(DataTableManager.Get<ConfigPolishName>().GetAffixName(good.Quality, good.EpicPro.online.Count));
		}
		return string.Empty;
	}

	/// <summary>
	/// Removes and destroys rows one at a time from the front until the list is empty. Destroy
	/// takes effect later in the frame, but each row leaves the list at once, so it is not counted
	/// in the new height.
	/// </summary>
	private void ClearTempList()
	{
		while (this._tempObjList.Count > 0)
		{
			GameObject tempObj = this._tempObjList[0];
			this._tempObjList.Remove(tempObj);
			UnityEngine.Object.Destroy(tempObj);
		}
	}

	/// <summary>
	/// Name suffix for the forge level: 3 gives " +3", and 0 or less gives nothing.
	/// </summary>
	private string GetFrogeStr(GoodsData good)
	{
		if (good.Forge_level > 0)
		{
			return " +" + good.Forge_level;
		}
		return string.Empty;
	}

	/// <summary>
	/// For an appended level above 0, returns two spaces, the localized label and "level/maximum";
	/// otherwise it returns nothing.
	/// </summary>
	private string GetAppendPropLevStr(GoodsData good)
	{
		if (good.AppendPropLev > 0)
		{
			int maxZhuijiaLevelByGoodsData = GameGlobal.GetMaxZhuijiaLevelByGoodsData(good);
			return "  " + GameGlobal.GetLang("附魔") + string.Format("{0}/{1}", good.AppendPropLev, maxZhuijiaLevelByGoodsData);
		}
		return string.Empty;
	}

	/// <summary>
	/// Sets the score text, then adds rows in a fixed order: gem slots, base stats, stars, entries,
	/// integrals, spacer, equipment set, appended level, gem stats and gem combination. Each helper
	/// appends to _tempObjList, so the on-screen order follows the call order here.
	/// </summary>
	private void GetScrollValue(GoodsData good, GoodNode goodNode, GoodsData goodToCompare = null)
	{
		int forgeTotal = 0;
		if (good.ForgeProps != null && good.ForgeProps.Count > 0)
		{
			foreach (int forgeProp in good.ForgeProps)
			{
				forgeTotal += forgeProp;
			}
		}
		string forgeText = string.Empty;
		// The summed forge percentages are appended to every base stat line; ForgeProps 5 and 3
		// give "+8%" in green. A total of 0 appends nothing.
		if (forgeTotal > 0)
		{
			forgeText = string.Concat(new object[]
			{
				"+<color=#",
				GameGlobal.COLOR_GREEN,
				">",
				forgeTotal,
				"%</color>"
			});
		}
		int equipScore = EquipScoreMgr.Share.GetEquipScore(good, false);
		// The score sits in a fixed template child rather than a generated row, and GetHeightDelta
		// adds its height separately.
		this._equipScore.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = StringUtil.substitute("<color=#{0}>{1}   {2}</color>  ", new object[]
		{
			GameGlobal.COLOR_YELLOW,
			GameGlobal.GetLang("装备评分"),
			equipScore
		});
		if (good.HoleStates != null && good.HoleStates.Count != 0)
		{
			this.GetGemBoxWithPic(good.HoleStates);
		}
		this.GetTitelText(GameGlobal.GetLang("基础属性"));
		if (good.newBaseProperty != null)
		{
			// Each base stat row is added only when its key is present, in this fixed order. The
			// attack rows also read the matching max key, so a min key without its max fails the
			// lookup.
			if (good.newBaseProperty.baseProperty.ContainsKey((int)EquipTipsView.ExtPropIndexesBaseEquip.MinAttack))
			{
				this.GetTextOnly(string.Concat(new string[]
				{
					"<color=#",
					GameGlobal.COLOR_BLUE,
					">",
					GameGlobal.GetLang("物理攻击"),
					"    </color>",
					string.Format("{0}-{1}{2}", good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MinAttack].vale, good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MaxAttack].vale, forgeText)
				}), this.BaseAttCompare(good, goodToCompare, EquipTipsView.ExtPropIndexesBaseEquip.MinAttack));
			}
			if (good.newBaseProperty.baseProperty.ContainsKey((int)EquipTipsView.ExtPropIndexesBaseEquip.MinMAttack))
			{
				this.GetTextOnly(string.Format(string.Concat(new string[]
				{
					"<color=#",
					GameGlobal.COLOR_BLUE,
					">{0}    </color>{1}-{2}{3}"
				}), new object[]
				{
					GameGlobal.GetLang("魔法攻击"),
					good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MinMAttack].vale,
					good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MaxMAttack].vale,
					forgeText
				}), this.BaseAttCompare(good, goodToCompare, EquipTipsView.ExtPropIndexesBaseEquip.MinMAttack));
			}
			if (good.newBaseProperty.baseProperty.ContainsKey((int)EquipTipsView.ExtPropIndexesBaseEquip.MaxLifeV))
			{
				this.GetTextOnly(string.Format(string.Concat(new string[]
				{
					"<color=#",
					GameGlobal.COLOR_BLUE,
					">{0}      </color>{1}{2}"
				}), GameGlobal.GetLang("生命值"), good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MaxLifeV].vale, forgeText), this.BaseAttCompare(good, goodToCompare, EquipTipsView.ExtPropIndexesBaseEquip.MaxLifeV));
			}
			if (good.newBaseProperty.baseProperty.ContainsKey((int)EquipTipsView.ExtPropIndexesBaseEquip.MinDefense))
			{
				this.GetTextOnly(string.Format(string.Concat(new string[]
				{
					"<color=#",
					GameGlobal.COLOR_BLUE,
					">{0}    </color>{1}{2}"
				}), GameGlobal.GetLang("物理防御"), good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MinDefense].vale, forgeText), this.BaseAttCompare(good, goodToCompare, EquipTipsView.ExtPropIndexesBaseEquip.MinDefense));
			}
			if (good.newBaseProperty.baseProperty.ContainsKey((int)EquipTipsView.ExtPropIndexesBaseEquip.MinMDefense))
			{
				this.GetTextOnly(string.Format(string.Concat(new string[]
				{
					"<color=#",
					GameGlobal.COLOR_BLUE,
					">{0}    </color>{1}{2}"
				}), GameGlobal.GetLang("魔法防御"), good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MinMDefense].vale, forgeText), this.BaseAttCompare(good, goodToCompare, EquipTipsView.ExtPropIndexesBaseEquip.MinMDefense));
			}
			if (good.newBaseProperty.baseProperty.ContainsKey((int)EquipTipsView.ExtPropIndexesBaseEquip.HitV))
			{
				this.GetTextOnly(string.Format(string.Concat(new string[]
				{
					"<color=#",
					GameGlobal.COLOR_BLUE,
					">{0}    </color>{1}{2}"
				}), GameGlobal.GetLang("物理命中"), good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.HitV].vale, forgeText), this.BaseAttCompare(good, goodToCompare, EquipTipsView.ExtPropIndexesBaseEquip.HitV));
			}
			if (good.newBaseProperty.baseProperty.ContainsKey((int)EquipTipsView.ExtPropIndexesBaseEquip.Dodge))
			{
				this.GetTextOnly(string.Format(string.Concat(new string[]
				{
					"<color=#",
					GameGlobal.COLOR_BLUE,
					">{0}    </color>{1}{2}"
				}), GameGlobal.GetLang("物理躲避"), good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.Dodge].vale, forgeText), this.BaseAttCompare(good, goodToCompare, EquipTipsView.ExtPropIndexesBaseEquip.Dodge));
			}
			if (good.newBaseProperty.baseProperty.ContainsKey((int)EquipTipsView.ExtPropIndexesBaseEquip.HitVMagic))
			{
				this.GetTextOnly(string.Format(string.Concat(new string[]
				{
					"<color=#",
					GameGlobal.COLOR_BLUE,
					">{0}    </color>{1}{2}"
				}), GameGlobal.GetLang("魔法命中"), good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.HitVMagic].vale, forgeText), this.BaseAttCompare(good, goodToCompare, EquipTipsView.ExtPropIndexesBaseEquip.HitVMagic));
			}
			if (good.newBaseProperty.baseProperty.ContainsKey((int)EquipTipsView.ExtPropIndexesBaseEquip.MagicDodge))
			{
				this.GetTextOnly(string.Format(string.Concat(new string[]
				{
					"<color=#",
					GameGlobal.COLOR_BLUE,
					">{0}    </color>{1}{2}"
				}), GameGlobal.GetLang("魔法躲避"), good.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MagicDodge].vale, forgeText), this.BaseAttCompare(good, goodToCompare, EquipTipsView.ExtPropIndexesBaseEquip.MagicDodge));
			}
		}
		this.ShowStars(good, goodNode);
		if (good.EpicPro != null && good.EpicPro.online != null && good.EpicPro.online.Count > 0)
		{
			// Each online entry becomes a row colored with the item's goods color.
			this.GetTitelText(GameGlobal.GetLang("词条属性"));
			string colorStart = "<color=#" + goodNode.GoodsColor + ">";
			string str = "</color>";
			foreach (EquipProAgile pro in good.EpicPro.online.Values)
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
				string proStr = GlobalMethod.GetProStr(pro.vale, stringBuilder, goodsXmlNodeByID.GoodsColor, true);
				this.GetTextWithPic(colorStart + proStr + str);
			}
		}
		// Integrals above 0 get a row; with hasCiTiao false the row also carries a localized note
		// after the value.
		if (good.integrals > 0)
		{
			if (!this.hasCiTiao)
			{
				this.GetTextOnly(GameGlobal.GetLang("词条洗练积分:") + good.integrals + " " + GameGlobal.GetLang("(交易后清零)"), EquipTipsView.CompareEnum.none);
			}
			else
			{
				this.GetTextOnly(GameGlobal.GetLang("词条洗练积分:") + good.integrals, EquipTipsView.CompareEnum.none);
			}
		}
		this.GetSpaceContent();
        // For an item in a set, builds two slot lists. allEquipSetIndex holds the slot of every
        // set member, and equipSetIndex holds the slot of every member the role has equipped. Both
        // lists map categories to slots the same way.
        if (goodNode.EquipSetId != 0) {
            List<int> equipSetIndex = new List<int>();
            List<int> allEquipSetIndex = new List<int>();
            List<GoodsData> goodsList = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
            List<GoodNode> equipSetListByEquipSetId = DataTableManager.Get<ConfigGoods>().GetEquipSetListByEquipSetId(goodNode.EquipSetId);
            for (int j = 0; j < equipSetListByEquipSetId.Count; j++) {
                int categoriy = equipSetListByEquipSetId[j].Categoriy;
                // Categories 11 to 21 share slot 7. The full map is 0, 1 and 2 to slots 0 to 2, 4
                // to 3, 5 to 4, 11 to 7, 23 to 8 and 24 to 9. Any other category, such as 3 or 22,
                // gets no slot.
                if (categoriy >= 11 && categoriy < 22) {
                    categoriy = 11;
                }
                if (categoriy == 0 && !allEquipSetIndex.Contains(0)) {
                    allEquipSetIndex.Add(0);
                }
                if (categoriy == 1 && !allEquipSetIndex.Contains(1)) {
                    allEquipSetIndex.Add(1);
                }
                if (categoriy == 2 && !allEquipSetIndex.Contains(2)) {
                    allEquipSetIndex.Add(2);
                }
                if (categoriy == 4 && !allEquipSetIndex.Contains(3)) {
                    allEquipSetIndex.Add(3);
                }
                if (categoriy == 5 && !allEquipSetIndex.Contains(4)) {
                    allEquipSetIndex.Add(4);
                }
                // Category 6 can fill two slots: the first such member takes slot 5 and a second
                // takes slot 6; a third gets none.
                if (categoriy == 6) {
                    if (!allEquipSetIndex.Contains(5)) {
                        allEquipSetIndex.Add(5);
                    } else if (!allEquipSetIndex.Contains(6)) {
                        allEquipSetIndex.Add(6);
                    }
                }
                if (categoriy == 11 && !allEquipSetIndex.Contains(7)) {
                    allEquipSetIndex.Add(7);
                }
                if (categoriy == 23 && !allEquipSetIndex.Contains(8)) {
                    allEquipSetIndex.Add(8);
                }
                if (categoriy == 24 && !allEquipSetIndex.Contains(9)) {
                    allEquipSetIndex.Add(9);
                }
            }

            // A member counts as equipped when some role good has its ID and Using above 0. For
            // category 6, otherGoodId remembers the first equipped ID, so a different equipped ID
            // can take slot 6.
            int otherGoodId = 0;
            if (goodsList != null) {
                for (int j = 0; j < equipSetListByEquipSetId.Count; j++) {
                    foreach (GoodsData goodsData in goodsList) {
                        int categoriy = equipSetListByEquipSetId[j].Categoriy;
                        if (categoriy >= 11 && categoriy < 22) {
                            categoriy = 11;
                        }
                        if (categoriy == 0 && goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID) {
                            equipSetIndex.Add(0);
                        }
                        if (categoriy == 1 && goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID) {
                            equipSetIndex.Add(1);
                        }
                        if (categoriy == 2 && goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID) {
                            equipSetIndex.Add(2);
                        }
                        if (categoriy == 4 && goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID) {
                            equipSetIndex.Add(3);
                        }
                        if (categoriy == 5 && goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID) {
                            equipSetIndex.Add(4);
                        }
                        if (categoriy == 6) {
                            if (otherGoodId == 0) {
                                if (goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID) {
                                    equipSetIndex.Add(5);
                                    otherGoodId = equipSetListByEquipSetId[j].ID;
                                }
                            } else if (goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID && otherGoodId != goodsData.GoodsID) {
                                equipSetIndex.Add(6);
                            }
                        }
                        if (categoriy == 11 && goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID) {
                            equipSetIndex.Add(7);
                        }
                        if (categoriy == 23 && goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID) {
                            equipSetIndex.Add(8);
                        }
                        if (categoriy == 24 && goodsData.Using > 0 && goodsData.GoodsID == equipSetListByEquipSetId[j].ID) {
                            equipSetIndex.Add(9);
                        }
                    }
                }
            }

            EquipSetDataItem equipSetItemById = DataTableManager.Get<ConfigEquipSet>().GetEquipSetItemById(goodNode.EquipSetId);
            // The title shows equipped members over total members; 3 of 5 equipped gives
            // "name(3/5)".
            this.GetTitelText(string.Format ("{0}({1}/{2})", GameGlobal.GetLang (equipSetItemById.Name), equipSetIndex.Count, equipSetListByEquipSetId.Count));
            GetEquipSetWithPic(allEquipSetIndex, equipSetIndex);

            // SuitParameter holds pairs of "count:paramId" joined by '|'. For example,
            // "2:101|4:102" makes two rows needing 2 and 4 pieces. A pair with no colon or with a
            // non-number fails in int.Parse or the index.
            string[] suitParameters = equipSetItemById.SuitParameter.Split('|');
            for (int z = 0; z < suitParameters.Length; z++) {
                string suitPart = suitParameters[z];
                string[] suitPair = suitPart.Split(':');
                int needCount = int.Parse(suitPair[0]);
                int paramId = int.Parse(suitPair[1]);
                EquipSetParamDataItem equipSetParamDataItemById = DataTableManager.Get<ConfigEquipSetParam>().GetEquipSetParamDataItemById(paramId);
                string suitText = string.Format(GameGlobal.GetLang("{0}件：") + "\n", needCount);
                // With EffectId 0, the effect is a list of "attributeId,value" pairs joined by
                // ';'. Each pair is written as the attribute's description, "+value" and a
                // full-width semicolon, one per line. Otherwise a gem combination description is
                // used, with its literal "\n" sequences turned into line breaks. An id found in
                // neither place adds only the heading.
                if (equipSetParamDataItemById.EffectId == 0) {
                    string s = equipSetParamDataItemById.AttributeEffect;
                    string[] attributes = s.Split(new char[]
                    {
                        ';'
                    });
                    for (int j = 0; j < attributes.Length; j++) {
                        string[] attribute = attributes[j].Split(new char[]
                        {
                            ','
                        });
                        int attributeId = int.Parse(attribute[0]);
                        int attributeValue = int.Parse(attribute[1]);
                        EnumAttributeDataItem enumAttributeDataItemById = DataTableManager.Get<ConfigEnumAttribute>().GetEnumAttributeDataItemById(attributeId);
                        string attributeName = GameGlobal.GetLang(enumAttributeDataItemById.Describe);
                        suitText += attributeName;
                        suitText = suitText + "+" + attributeValue.ToString() + "；";
                        if (j < attributes.Length - 1) {
                            suitText += "\n";
                        }
                    }
                } else if (DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.ContainsKey(equipSetParamDataItemById.EffectId)) {
                    suitText += GameGlobal.GetLang(DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic[equipSetParamDataItemById.EffectId].Description).Replace("\\n", "\n");
                }

                // Compared with the equipped count: 3 equipped lights the 2-piece row but not the
                // 4-piece row, which is drawn in translucent white.
                if (equipSetIndex.Count >= needCount) {//该词条生效
                    suitText = string.Format("<color=#{0}>{1}</color>", GameGlobal.COLOR_BLUE, suitText);
                } else {
                    suitText = string.Format("<color=#ffffff74>{0}</color>", suitText);
                }
                this.GetTextOnly(suitText, EquipTipsView.CompareEnum.none);
            }
        }

		// The appended-level row follows the set rows and is skipped for the same categories as
		// the stars.
		this.FumoShuxing(good, goodNode);
		if (good.HoleStates != null && good.HoleStates.Count != 0)
		{
			List<HoleState> holeStates = good.HoleStates;
			if (holeStates.Exists((HoleState q) => q.State == 1))
			{
				this.GetTitelText(GameGlobal.GetLang("宝石属性"));
				List<int> list = new List<int>();
				SmithyView_InlayGem.GetIndexList(good.HoleStates, ref list);
				for (int j = 0; j < good.HoleStates.Count; j++)
				{
					// Gem stat lines follow the same display order as the gem slot row, and empty
					// results are skipped.
					HoleState holeState = good.HoleStates[list[j]];
					if (holeState.State == 1)
					{
						string gemBaseValue = GlobalMethod.GetGemBaseValue(good.GoodsID, holeState.StoneId, true);
						if (gemBaseValue != string.Empty)
						{
							gemBaseValue = GlobalMethod.ChangeStrColor(gemBaseValue, GameGlobal.COLOR_YELLOW);
							this.GetTextWithPic(gemBaseValue);
						}
					}
				}
			}
		}
		// A gem combination id of 0 adds nothing, and so does an id missing from the table.
		if (good.GemCombinationEff != null && good.GemCombinationEff.GemConId != 0)
		{
			GemCombinationNode gemCombinationNode = null;
			if (DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.TryGetValue(good.GemCombinationEff.GemConId, out gemCombinationNode))
			{
				this.GetTitelText(string.Format(GameGlobal.GetLang("源中韵属性•{0}({1})级"), GameGlobal.GetLang(gemCombinationNode.Name), gemCombinationNode.Level));
				string[] descriptions = GameGlobal.GetLang(gemCombinationNode.Description).Split(new char[]
				{
					';'
				});
				// The localized description is split on ';', and each part becomes its own blue
				// row.
				for (int j = 0; j < descriptions.Length; j++)
				{
					string line = descriptions[j];
					string coloredLine = GlobalMethod.ChangeStrColor(line, GameGlobal.COLOR_BLUE);
					this.GetTextWithPic(coloredLine);
				}
			}
		}
	}

	/// <summary>
	/// Two items are comparable when either has ToOccupation −1 or both have the same value.
	/// </summary>
	private bool isSameOccupion(GoodsData gd, GoodsData toCompareGood)
	{
		int toOccupation = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID).ToOccupation;
		int toOccupation2 = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(toCompareGood.GoodsID).ToOccupation;
		return toOccupation == -1 || toOccupation2 == -1 || toOccupation == toOccupation2;
	}

	/// <summary>
	/// Returns up when good_1's value is higher and down when it is lower. It returns none when the
	/// values are equal, when there is no second item, or when the occupations differ. Attack types
	/// compare min plus max: 10 + 20 = 30 against 12 + 15 = 27 gives up. Other types compare the
	/// single key, which must exist in both items.
	/// </summary>
	private EquipTipsView.CompareEnum BaseAttCompare(GoodsData good_1, GoodsData good_2, EquipTipsView.ExtPropIndexesBaseEquip type)
	{
		if (good_2 == null || !this.isSameOccupion(good_1, good_2))
		{
			return EquipTipsView.CompareEnum.none;
		}
		int forgeProps = this.GetForgeProps(good_1);
		int forgeProps2 = this.GetForgeProps(good_2);
		int value1 = 0;
		int value2 = 0;
		switch (type)
		{
		case EquipTipsView.ExtPropIndexesBaseEquip.MinAttack:
			value1 = good_1.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MinAttack].vale + good_1.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MaxAttack].vale;
			value2 = good_2.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MinAttack].vale + good_2.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MaxAttack].vale;
			break;
		case EquipTipsView.ExtPropIndexesBaseEquip.MinMAttack:
			value1 = good_1.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MinMAttack].vale + good_1.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MaxMAttack].vale;
			value2 = good_2.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MinMAttack].vale + good_2.newBaseProperty.baseProperty[(int)EquipTipsView.ExtPropIndexesBaseEquip.MaxMAttack].vale;
			break;
		default:
			value1 = good_1.newBaseProperty.baseProperty[(int)type].vale;
			value2 = good_2.newBaseProperty.baseProperty[(int)type].vale;
			break;
		}
		if (value1 > value2)
		{
			return EquipTipsView.CompareEnum.up;
		}
		if (value1 < value2)
		{
			return EquipTipsView.CompareEnum.down;
		}
		return EquipTipsView.CompareEnum.none;
	}

	/// <summary>
	/// Sums ForgeProps, giving 0 for a null or empty list.
	/// </summary>
	private int GetForgeProps(GoodsData good)
	{
		int total = 0;
		if (good.ForgeProps != null && good.ForgeProps.Count > 0)
		{
			foreach (int forgeProp in good.ForgeProps)
			{
				total += forgeProp;
			}
		}
		return total;
	}

	/// <summary>
	/// Fills the footer. While jail_end_time is in the future, Down grows to 110 and shows a state
	/// line, an end time and a repair cost. Otherwise those are hidden and Down is 30 high. Price
	/// and durability follow in both cases.
	/// </summary>
	private void SetFootValues(GoodsData good, GoodNode goodNode)
	{
		// The tick is divided by 1000 to compare it in seconds with jail_end_time; a value of 0
		// skips this state.
		if (good.jail_end_time != 0L && good.jail_end_time > TimeManager.GetCorrectLocalTimeTick() / 1000L)
		{
			this._down.sizeDelta = new Vector2(297f, 110f);
			this.SoulState.text = GameGlobal.GetLang("失魂状态(装备属性失效)");
			// jail_end_time is in seconds since 1970 (UTC); one second is 10,000,000 DateTime ticks.
			long ticks = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).Ticks + good.jail_end_time * 10000000L;
			System.DateTime dateTime = new System.DateTime(ticks, System.DateTimeKind.Utc).ToLocalTime();
			this.StateTime.text = GameGlobal.GetLang("失魂截止至:") + dateTime.ToString("yyyy-MM-dd hh:mm:ss");
			int burdenRate = Convert.ToInt32(GameGlobal.GetSystemParamByName("Burdenrateforequipmentrepair"));
			int repairPrice = goodNode.RepairPrice;
			// Whole days left plus one, so any partial day counts as a full day. Example: 90000
			// seconds left gives 1 + 1 = 2, and with burden rate 2 and repair price 50 the cost is
			// 200.
			int days = (int)(good.jail_end_time - TimeManager.GetCorrectLocalTimeTick() / 1000L) / 86400 + 1;
			int repairCost = burdenRate * repairPrice * days;
			this.SinglePrice.text = GameGlobal.GetLang("单次修理费用：") + repairCost;
			this.SoulState.gameObject.SetActive(true);
			this.StateTime.gameObject.SetActive(true);
			this.SinglePrice.gameObject.SetActive(true);
		}
		else
		{
			this.SoulState.gameObject.SetActive(false);
			this.StateTime.gameObject.SetActive(false);
			this.SinglePrice.gameObject.SetActive(false);
			this._down.sizeDelta = new Vector2(297f, 30f);
		}
		int strong = goodNode.MaxStrong;
		int sellingPrice = goodNode.SellingPrice;
		bool showPrice = TipsManager.IsShowPrice(good);
		// The price line shows only when TipsManager.IsShowPrice allows it for this item.
		this._price.gameObject.SetActive(showPrice);
		if (showPrice)
		{
			this._price.text = string.Concat(new object[]
			{
				GameGlobal.GetLang("售价"),
				":<color=#",
				GameGlobal.COLOR_YELLOW,
				">",
				sellingPrice,
				"</color>"
			});
		}
		// Durability is shown in units of 500 with integer division: MaxStrong 5000 and Strong
		// 1000 give (5000 − 1000) / 500 = 8 over 10.
		this._durability.text = string.Concat(new object[]
		{
			GameGlobal.GetLang("耐久"),
			":<color=#",
			GameGlobal.COLOR_YELLOW,
			">",
			(strong - good.Strong) / 500,
			"/",
			strong / 500,
			"</color>"
		});
	}

	/// <summary>
	/// Adds the star row except for categories 7 to 9 and categories above 19 other than 20, 21, 23
	/// and 24. For example, 22 or 25 get no row, while 5 or 15 do.
	/// </summary>
	private void ShowStars(GoodsData good, GoodNode goodNode)
	{
		GameGlobal.EquipForgeInfo equipForgeInfo = GameGlobal.CalEquipForgeInfo(good);
		if ((goodNode.Categoriy > 6 && goodNode.Categoriy < 10) || (goodNode.Categoriy > 19 && goodNode.Categoriy != 21 && goodNode.Categoriy != 20 && goodNode.Categoriy != 23 && goodNode.Categoriy != 24))
		{
			return;
		}
		this.GetStatsContent(good);
	}

	/// <summary>
	/// Applies the same category filter as ShowStars, here to the appended-level row.
	/// </summary>
	private void FumoShuxing(GoodsData good, GoodNode goodNode)
	{
		GameGlobal.EquipForgeInfo equipForgeInfo = GameGlobal.CalEquipForgeInfo(good);
		if ((goodNode.Categoriy > 6 && goodNode.Categoriy < 10) || (goodNode.Categoriy > 19 && goodNode.Categoriy != 21 && goodNode.Categoriy != 20 && goodNode.Categoriy != 23 && goodNode.Categoriy != 24))
		{
			return;
		}
		this.GetFumoContent(good);
	}

	/// <summary>
	/// Result of BaseAttCompare that picks the arrow in GetTextOnly; none is the default and draws
	/// no arrow.
	/// </summary>
	private enum CompareEnum
	{
		up,
		down,
		none
	}

	/// <summary>
	/// The values are the integer keys of newBaseProperty.baseProperty, from MinDefense 0 to
	/// MagicDodge 10. The casts in this class depend on that numbering, so the members must not be
	/// reordered.
	/// </summary>
	public enum ExtPropIndexesBaseEquip
	{
		MinDefense,
		MinMDefense,
		MinAttack,
		MaxAttack,
		MinMAttack,
		MaxMAttack,
		MaxLifeV,
		HitV,
		Dodge,
		HitVMagic,
		MagicDodge,
		Max
	}
}
