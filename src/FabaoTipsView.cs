/*
 * Builds and sizes a tooltip panel for a magic weapon item: a header with icon, name, required
 * level and type, a scrolling middle made of rows cloned from template children, and a footer with
 * the sell price. Awake caches every child from fixed hierarchy paths, can attach a PackItem icon,
 * and subscribes to language changes. SetAttributes is the entry point: it destroys the previous
 * item's rows, fills the header, spawns property, gem and set rows, writes the price, and then
 * resizes. Every spawned row is recorded in _tempObjList, and GetHeightDelta sums those rows, so
 * SetHeight must run after all rows are added.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRiaServer.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tooltip component whose child paths under Top, Mid and Down must match the lookups in Awake; a
/// missing child makes the GetComponent chain there throw.
/// </summary>
public class FabaoTipsView : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and also found lazily by the Down property; it is one of the three
    /// sections summed for the panel height.
    /// </summary>
    private RectTransform _down;

    private Text _equipForgeLevel;

    private Image _equipIcon;

    private Text _equipName;

    private Text _equipNeedLevel;

    private Image _equipQuality;

    private Image _binding;

    private Image _qualityLine;

    private Text _equipType;

    /// <summary>
    /// Upper bound on the whole panel height, used by GetHeightDelta to cap the Mid section after
    /// Top and Down are subtracted.
    /// </summary>
    public float _maxSize;

    /// <summary>
    /// Lower bound on the Mid content height; it is applied after the upper cap, so it wins when
    /// the two conflict.
    /// </summary>
    public float _minSize;

    /// <summary>
    /// Panel height from the last GetHeightDelta call: the sum of the Top, Mid and Down heights
    /// plus the spacing between them.
    /// </summary>
    private float _mHeightDelta;

    private RectTransform _mid;

    private Text _price;

    private GameObject _StarsContent;

    /// <summary>
    /// Parent of every spawned row; its VerticalLayoutGroup spacing is the gap GetHeightDelta adds
    /// between rows.
    /// </summary>
    private Transform _textContainer;

    /// <summary>
    /// Viewport of the Mid scroll area; its height is set to the clamped content height, while Mid
    /// itself gets 16 more.
    /// </summary>
    private RectTransform _textMask;

    /// <summary>
    /// Fixed score row inside the content; it is not in _tempObjList, so GetHeightDelta adds its
    /// height separately.
    /// </summary>
    private GameObject _equipScore;

    /// <summary>
    /// Template for plain text rows cloned by GetTextOnly, which sizes each clone to its text.
    /// </summary>
    private GameObject _textOnly;

    private GameObject _titelText;

    private GameObject _textWithPic;

    private GameObject _textGemBox;

    private GameObject _textEquipSetBox;

    private RectTransform _top;

    private GameObject _arrowImg;

    private Image mask;

    /// <summary>
    /// Outcome of comparing one value between two items; GetTextOnly draws an up or down arrow for
    /// the first two and nothing for none.
    /// </summary>
    private enum CompareEnum
    {
        up,

        down,

        none
    }

    /// <summary>
    /// Set back to true in OnDisable.
    /// </summary>
    public bool hasCiTiao = true;

    /// <summary>
    /// Positions in newBaseProperty.baseProperty, read by BaseAttCompare; the order (0 to 10, Max =
    /// 11) also matches the ids handled by GetAtttibuteName.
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

    /// <summary>
    /// Six frame sprite names; the last two entries are the same name, so the last two positions
    /// draw the same frame.
    /// </summary>
    public static readonly string[] RolespriteNames = new string[]
    {
        "Background_Frame_ItemList_Normal",
        "Background_Frame_ItemList_Green",
        "Background_Frame_ItemList_Blue",
        "Background_Frame_ItemList_Red",
        "Background_Frame_ItemList_Purple",
        "Background_Frame_ItemList_Purple"
    };

    /// <summary>
    /// Maps ids 0 to 10 to a localized label in ExtPropIndexesBaseEquip order; 2 and 3 share one
    /// label, as do 4 and 5, so a min/max pair reads the same. Any other id returns an empty
    /// string.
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
    /// Looks up the Down child on first use if Awake has not set it; it requires a child named
    /// Down.
    /// </summary>
    public GameObject Down
    {
        get
        {
            if (_down == null)
            {
                _down = transform.Find("Down") as RectTransform;
            }

            return _down.gameObject;
        }
    }

    /// <summary>
    /// Filled once, on the first item with FabaoIndex 99, by splitting a localized config value on
    /// '|'; only entries 0 and 1 are read.
    /// </summary>
    private string[] XianjiaFabaoBaseAttr;

    private string[] XianjiaFabaoExtraAttr;

    /// <summary>
    /// Top, Mid and Down in that order, filled in Awake; GetHeightDelta sums their heights to get
    /// the panel height.
    /// </summary>
    private readonly List<RectTransform> _clildList = new List<RectTransform>();

    /// <summary>
    /// Created in Awake only when the object is named TipFabao or CompareFabao; SetHeadValues
    /// writes the item into it.
    /// </summary>
    private PackItem packItem;

    /// <summary>
    /// Every row spawned for the current item; ClearTempList destroys them, and GetHeightDelta sums
    /// their heights.
    /// </summary>
    private readonly List<GameObject> _tempObjList = new List<GameObject>();

    /// <summary>
    /// Five localized prefixes followed by an empty string.
    /// </summary>
    private readonly string[] EquipHeadNames = new string[]
    {
        "普通的", "高级的", "稀有的", "英雄的", "传说的",
        string.Empty
    };

    /// <summary>
    /// Caches children by path, records the three sections in top-to-bottom order for the height
    /// sum, and localizes the static texts. The language subscription is bound to this gameObject.
    /// </summary>
    private void Awake()
    {
        _qualityLine = transform.Find("Top/TipIcon/QualityLine").GetComponent<Image>();
        _price = transform.Find("Down/Price").GetComponent<Text>();
        _equipQuality = transform.Find("Top/TipIcon/Quality").GetComponent<Image>();
        _binding = transform.Find("Top/TipIcon/Binding").GetComponent<Image>();
        _equipIcon = transform.Find("Top/TipIcon/EquipIcon").GetComponent<Image>();
        _equipForgeLevel = transform.Find("Top/TipIcon/Forge_level").GetComponent<Text>();
        _equipNeedLevel = transform.Find("Top/NeedLevel").GetComponent<Text>();
        _equipType = transform.Find("Top/Type").GetComponent<Text>();

        _equipName = transform.Find("Top/Name").GetComponent<Text>();
        _textContainer = transform.Find("Mid/Viewport/Content");

        mask = transform.Find("Top/TipIcon/Mask").GetComponent<Image>();
        _textMask = transform.Find("Mid/Viewport").GetComponent<RectTransform>();

        _equipScore = transform.Find("Mid/Viewport/Content/EquipScore").gameObject;
        _textOnly = transform.Find("Mid/Viewport/Content/TextComponent").gameObject;
        _titelText = transform.Find("Mid/Viewport/Content/TitelTextComponent").gameObject;
        _textWithPic = transform.Find("Mid/Viewport/Content/EntryComponent").gameObject;
        _textGemBox = transform.Find("Mid/Viewport/Content/GemBoxComponent").gameObject;
        _textEquipSetBox = transform.Find("Mid/Viewport/Content/EquipSetComponent").gameObject;
        _arrowImg = transform.Find("Mid/Viewport/Content/Arrow").gameObject;
        _StarsContent = transform.Find("Mid/Viewport/Content/StarsContent").gameObject;

        _top = transform.Find("Top").GetComponent<RectTransform>();
        _clildList.Add(_top);
        _mid = transform.Find("Mid").GetComponent<RectTransform>();
        _clildList.Add(_mid);
        _down = transform.Find("Down").GetComponent<RectTransform>();
        _clildList.Add(_down);
        // The sections' layout spacing is taken from MSpacing, so the real layout matches the
        // spacing term that GetHeightDelta adds between sections.
        GetComponent<VerticalLayoutGroup>().spacing = MSpacing;
        // Only these two tooltip instances get an embedded PackItem, which is reset to the icon's
        // origin and unit scale.
        if (gameObject.name == "TipFabao" || gameObject.name == "CompareFabao")
        {
            packItem = GlobalMethod.NEW<PackItem>();
            packItem._packItemType = PackItemType.InWarehouse;
            packItem.transform.SetParent(transform.Find("Top/TipIcon"));
            packItem.transform.localPosition = Vector3.zero;
            packItem.transform.localScale = Vector3.one;
            // Later siblings draw over earlier ones in UI, so index 5 sets where the item icon
            // sits in the TipIcon stack.
            packItem.transform.SetSiblingIndex(5);
        }

        LanguagesManager.Instance.SetTextsInChildren(transform);

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ChangeLang, refreshNameLang);
    }

    private void refreshNameLang(LogicEventType e, object[] t)
    {
        //刷新UI的语言要写在这里
        changeTexts();
    }

    /// <summary>
    /// For Korean the type and level labels are forced to size 10 and best-fit is turned off on the
    /// name; any other language turns best-fit on for the name.
    /// </summary>
    private void changeTexts()
    {
        if (GameGlobal.currentLanguage == "Korean")
        {
            transform.Find("Top/Type").GetComponent<Text>().fontSize = 10;
            transform.Find("Top/NeedLevel").GetComponent<Text>().fontSize = 10;
            _equipName.resizeTextForBestFit = false;
        }
        else
        {
            _equipName.resizeTextForBestFit = true;
        }
    }

    /// <summary>
    /// Reapplies the language layout whenever the tooltip is shown, in addition to the change
    /// event.
    /// </summary>
    private void OnEnable()
    {
        changeTexts();
    }

    /// <summary>
    /// Keeps the width and sets the panel height to the total that GetHeightDelta computes, which
    /// also resizes Mid and the viewport.
    /// </summary>
    private void SetHeight()
    {
        this.rectTransform().sizeDelta = new Vector2(this.rectTransform().sizeDelta.x, GetHeightDelta());
    }

    /// <summary>
    /// Content height is the sum of the row heights, plus the row spacing times (rows - 1), plus
    /// the score row. It is capped at _maxSize - Top - Down, then raised to _minSize. Mid gets
    /// result+16, the viewport gets result, and the panel total is Top+Mid+Down+2*MSpacing.
    /// Example: rows 30, 40 and 50 with spacing 4 give 128, and a score row of 40 makes 168. The
    /// cap 500-100-60 = 340 leaves 168, and _minSize 200 raises it to 200. Mid becomes 216, and
    /// with MSpacing 5 the panel is 100+216+60+10 = 386.
    /// </summary>
    private float GetHeightDelta()
    {
        float result = 0f;
        foreach (GameObject gameObject in _tempObjList)
        {
            result += gameObject.GetComponent<RectTransform>().sizeDelta.y;
        }

        if (_tempObjList.Count > 0)
        {
            result += _textContainer.GetComponent<VerticalLayoutGroup>().spacing * (_tempObjList.Count - 1);
        }

        result += _equipScore.GetComponent<RectTransform>().sizeDelta.y;

        result = (result <= _maxSize - _top.sizeDelta.y - _down.sizeDelta.y)
            ? result
            : (_maxSize - _top.sizeDelta.y - _down.sizeDelta.y);
        result = (result >= _minSize) ? result : _minSize;
        _mid.sizeDelta = new Vector2(_mid.sizeDelta.x, result + 16f);
        if (result + 16f <= _maxSize - _top.sizeDelta.y - _down.sizeDelta.y)
        {
            _mid.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
        }
        else
        {
            _mid.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
        }

        _textMask.sizeDelta = new Vector2(_textMask.sizeDelta.x, result);

        // Recomputed from scratch each call, because Mid has just changed height.
        _mHeightDelta = 0f;
        foreach (RectTransform rectTransform in _clildList)
        {
            _mHeightDelta += rectTransform.sizeDelta.y;
        }

        if (_clildList.Count > 0)
        {
            _mHeightDelta += MSpacing * (_clildList.Count - 1);
        }

        return _mHeightDelta;
    }

    /// <summary>
    /// Clones the plain text template under the content and sizes the row to the text's preferred
    /// height plus 6. For up or down, an arrow is placed 20 units past the end of the text; the
    /// down arrow uses another sprite turned 180 degrees.
    /// </summary>
    private void GetTextOnly(string str, CompareEnum result = CompareEnum.none)
    {
        GameObject gameObject = Instantiate(_textOnly);
        gameObject.transform.SetParent(_textContainer);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        _tempObjList.Add(gameObject);
        Text label = gameObject.transform.Find("Text").GetComponent<Text>();
        label.text = str;
        RectTransform rowRect = gameObject.GetComponent<RectTransform>();
        Vector2 sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;
        // preferredHeight is read after the text is set, so it reflects the new string with the
        // template's width.
        rowRect.sizeDelta = new Vector2(sizeDelta.x, label.GetComponent<Text>().preferredHeight + 6f);
        switch (result)
        {
            case CompareEnum.up:
                GameObject upArrow = UIUtility.AddCell(_arrowImg, gameObject.transform);
                upArrow.transform.localPosition =
                    new Vector3(label.transform.localPosition.x + label.GetComponent<Text>().preferredWidth + 20,
                        0, 0);
                upArrow.GetComponent<Image>().LoadSprite("spineCommon", "new_common_jtl");
                upArrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case CompareEnum.down:
                GameObject downArrow = UIUtility.AddCell(_arrowImg, gameObject.transform);
                downArrow.transform.localPosition =
                    new Vector3(label.transform.localPosition.x + label.GetComponent<Text>().preferredWidth + 20,
                        0, 0);
                downArrow.GetComponent<Image>().LoadSprite("spineCommon", "new_common_jth");
                downArrow.transform.localRotation = Quaternion.Euler(0, 0, 180);
                break;
        }
    }

    /// <summary>
    /// Clones the section title template; its height stays at the template's height, unlike the
    /// text rows.
    /// </summary>
    private void GetTitelText(string str)
    {
        GameObject gameObject = Instantiate(_titelText);
        gameObject.transform.SetParent(_textContainer);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        _tempObjList.Add(gameObject);
        Text titleText = gameObject.transform.Find("TitelText").GetComponent<Text>();
        titleText.text = str;
    }

    /// <summary>
    /// Sizes both the inner text and the row to the text's preferred height, with the row 2 units
    /// taller, so multi-line property strings push later rows down.
    /// </summary>
    private void GetTextWithPic(string str)
    {
        GameObject gameObject = Instantiate(_textWithPic);
        gameObject.transform.SetParent(_textContainer);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        _tempObjList.Add(gameObject);
        Text entryText = gameObject.transform.Find("EntryText").GetComponent<Text>();
        entryText.text = str;
        (entryText.GetComponent<RectTransform>()).sizeDelta =
            new Vector2(entryText.GetComponent<RectTransform>().sizeDelta.x,
                entryText.GetComponent<Text>().preferredHeight);
        gameObject.GetComponent<RectTransform>().sizeDelta =
            new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x,
                entryText.GetComponent<Text>().preferredHeight + 2f);
    }

    /// <summary>
    /// Shows one hole slot per gem hole. indexList, filled by GetIndexList, gives the display
    /// order, so slot i shows allHoles[indexList[i]]. A hole's inner child is shown when its State
    /// is above 0, and only State 1 loads a gem icon from the goods table. Slots beyond the hole
    /// count are hidden. indexList needs at least allHoles.Count entries.
    /// </summary>
    private void GetGemBoxWithPic(List<HoleState> allHoles)
    {
        List<int> indexList = new List<int>();
        SmithyView_InlayGem.GetIndexList(allHoles, ref indexList);
        GameObject gameObject;
        gameObject = UIUtility.AddCell(_textGemBox, _textContainer);
        _tempObjList.Add(gameObject);
        Text boxText = gameObject.transform.Find("Box").GetComponent<Text>();
        GameObject gameObject2 = gameObject.transform.GetChild(0).gameObject;
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject holeObj = gameObject.transform.GetChild(i).gameObject;
            if (i < allHoles.Count)
            {
                HoleState holeState = allHoles[indexList[i]];
                Transform child = holeObj.transform.GetChild(0);
                child.gameObject.SetActive(holeState.State > 0);
                if (holeState.State == 1)
                {
                    Image gemIcon = child.GetComponent<Image>();
                    GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(holeState.StoneId);
                    gemIcon.LoadSprite("goods", goodsXmlNodeByID.IconCode, false);
                }
            }

            holeObj.gameObject.SetActive((i < allHoles.Count));
        }
    }

    /// <summary>
    /// Hides every child, shows each index in allEquipSetIndex at half opacity, then sets each
    /// index in equipSetIndex to full opacity. The second pass must run after the first to override
    /// the alpha. Each index is a child position, and each of those children needs a CanvasGroup.
    /// </summary>
    private void GetEquipSetWithPic(List<int> allEquipSetIndex, List<int> equipSetIndex)
    {
        GameObject gameObject = Instantiate(_textEquipSetBox);
        gameObject = UIUtility.AddCell(_textEquipSetBox, _textContainer);
        _tempObjList.Add(gameObject);
        for (int i = gameObject.transform.childCount, j = 0; j < i; j++)
        {
            gameObject.transform.GetChild(j).gameObject.SetActive(false);
        }

        for (int k = 0; k < allEquipSetIndex.Count; k++)
        {
            gameObject.transform.GetChild(allEquipSetIndex[k]).gameObject.SetActive(true);
            gameObject.transform.GetChild(allEquipSetIndex[k]).GetComponent<CanvasGroup>().alpha = 0.5f;
        }

        for (int l = 0; l < equipSetIndex.Count; l++)
        {
            gameObject.transform.GetChild(equipSetIndex[l]).GetComponent<CanvasGroup>().alpha = 1f;
        }
    }

    /// <summary>
    /// Adds a forge star row, with stars set only when Forge_level is 0 or more. The slider is
    /// AppendPropLev divided by the item's maximum level (3 of 10 gives 0.3). The label shows the
    /// percentage from EquipScoreMgr, which is a separate calculation from the slider value.
    /// </summary>
    private void GetStatsContent(GoodsData good)
    {
        GameObject gameObject = Instantiate(_StarsContent);
        gameObject.transform.SetParent(_textContainer);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        _tempObjList.Add(gameObject);
        GameGlobal.EquipForgeInfo equipForgeInfo = GameGlobal.CalEquipForgeInfo(good);
        Image starsImage = gameObject.transform.Find("Stars").GetComponent<Image>();
        if (good.Forge_level >= 0)
        {
            GlobalMethod.SetForgeStarSprite(starsImage, equipForgeInfo.Starlevel1, equipForgeInfo.Starlevel2);
        }

        Slider propSlider = gameObject.transform.Find("Slider").GetComponent<Slider>();
        Text sliderText = gameObject.transform.Find("Slider/SliderText").GetComponent<Text>();
        Text additionalText = gameObject.transform.Find("Additional_attributes").GetComponent<Text>();
        int maxZhuijiaLevelByGoodsData = GameGlobal.GetMaxZhuijiaLevelByGoodsData(good);
        int propLevPercent = (int) EquipScoreMgr.Share.GetPercentOfPropLev(good);
        sliderText.text = string.Format("{0}{1}", propLevPercent, "%");
        propSlider.value = good.AppendPropLev / (float) maxZhuijiaLevelByGoodsData;
        additionalText.text = EquipScoreMgr.Share.GetAddMagicStr(good, -1);
    }

    private void OnDisable()
    {
        hasCiTiao = true;
    }

    private GoodsData _GoodsSelected;

    /// <summary>
    /// Spacing between Top, Mid and Down; Awake pushes it onto the VerticalLayoutGroup, and
    /// GetHeightDelta adds it twice for three sections.
    /// </summary>
    public float MSpacing;

    /// <summary>
    /// Entry point. The old rows are cleared before new ones are built, the rows are added in
    /// display order (header, score and properties, set info, footer), and SetHeight runs last
    /// because it measures the spawned rows. With otherRoleData the set section counts that role's
    /// equipped pieces instead of the player's.
    /// </summary>
    public void SetAttributes(GoodsData good, GoodsData goodToCompare = null, RoleDataSelect otherRoleData = null)
    {
        _GoodsSelected = good;
        gameObject.SetActive(true);
        Down.SetActive(true);
        // Without this, rows from the previously shown item would remain and add to the height.
        ClearTempList();
        GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        SetHeadValues(good, goodsXmlNodeByID);
        GetScrollValue(good, goodsXmlNodeByID, goodToCompare);
        GetFabaoSetValue(good, goodsXmlNodeByID, otherRoleData);
        SetFootValues(good, goodsXmlNodeByID);
        SetHeight();
        // A vertical normalized position of 1 is the top of a ScrollRect, so each new item starts
        // scrolled to the top.
        _mid.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
    }


    /// <summary>
    /// The name is colored with the item's GoodsColor. The required level turns red when it exceeds
    /// the player's level, and the +N forge tag appears only above 0. QualityID 4 items show the
    /// target occupation's body-type label, in red when it differs from the player's occupation;
    /// other items show their category name.
    /// </summary>
    private void SetHeadValues(GoodsData good, GoodNode goodNode)
    {
        packItem.GoodInfo = good;
        if (gameObject.name == "CompareFabao")
        {
            packItem._equipeIcon.gameObject.SetActive(true);
        }

        string tipsQualityBgName = GlobalMethod.GetTipsQualityBgName(good.Quality);
        _qualityLine.LoadSprite("TipsView", tipsQualityBgName);
        _equipName.text = "<color=#" + goodNode.GoodsColor + ">" + GameGlobal.GetLang(goodNode.Title) + "</color>";
        string text = string.Empty;
        int goodCurLevel = GetGoodCurLevel(good, goodNode);
        if (goodCurLevel > GameGlobal.Data.CurrentSession.roleData.Level)
        {
            text = "<color=#" + GameGlobal.COLOR_RED + ">" + string.Format(GameGlobal.GetLang("{0}级"), goodCurLevel) +
                   "</color>";
        }
        else
        {
            text = "<color=#" + GameGlobal.COLOR_WHITE + ">" + string.Format(GameGlobal.GetLang("{0}级"), goodCurLevel) +
                   "</color>";
        }

        GlobalMethod.AsynLoadSprite(_equipIcon, "goods", goodNode.IconCode);
        _equipNeedLevel.text = text;
        if (good.Forge_level > 0)
        {
            _equipForgeLevel.text = "<color=#" + GameGlobal.COLOR_YELLOW + ">+" + good.Forge_level + "</color>";
        }
        else
        {
            _equipForgeLevel.text = string.Empty;
        }

        string equipTypeText;
        if (goodNode.QualityID == 4)
        {
            PlayerNode playerXmlNodeByOccupation2 =
                DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByOccupation(goodNode.ToOccupation);
            if (goodNode.ToOccupation == GameGlobal.Data.roleData.Occupation)
            {
                equipTypeText = string.Format(GameGlobal.GetLang("秘宝({0})"),
                    GameGlobal.GetLang(playerXmlNodeByOccupation2.BodyTypeName));
            }
            else
            {
                equipTypeText = string.Format(GameGlobal.GetLang("<color=#{0}>秘宝({1})</color>"), GameGlobal.COLOR_RED,
                    GameGlobal.GetLang(playerXmlNodeByOccupation2.BodyTypeName));
            }
        }
        else
        {
            equipTypeText = GameGlobal.GetLang(
                DataTableManager.Get<ConfigGoodsTypeinto>().GetGoodsTypeintoByCategoriy(goodNode.Categoriy).goodsname);
        }

        _equipType.text = equipTypeText;
    }

    /// <summary>
    /// Starts from NeedLevelList[0] and raises it to the highest NeedLevel among inlaid gems (State
    /// 1) found in the gem table. It then subtracts GetGemBaseValue with argument 35 for each
    /// inlaid gem, plus the gem skill level for 35 when present, and returns at least 1. Example:
    /// base 40, gems needing 45 and 30, reductions 3+2 and skill 2 give 45-7 = 38. A null item
    /// returns 0.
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

        int curLevel = 0;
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
                        gemNeedLevel = ((gemNeedLevel >= node.NeedLevel) ? gemNeedLevel : node.NeedLevel);
                    }
                }
            }

            needLevel = Mathf.Max(gemNeedLevel, needLevel);
        }

        int levelReduction = 0;
        if (good.HoleStates != null && good.HoleStates.Count != 0)
        {
            for (int j = 0; j < good.HoleStates.Count; j++)
            {
                HoleState holeState2 = good.HoleStates[j];
                if (holeState2.State == 1)
                {
                    int gemBaseValue = GlobalMethod.GetGemBaseValue(goodNode, holeState2.StoneId, 35);
                    levelReduction += gemBaseValue;
                }
            }
        }

        int gemSkillLevel;
        if (GlobalMethod.GetGemSkillLevel(good, 35, out gemSkillLevel))
        {
            levelReduction += gemSkillLevel;
        }

        curLevel = needLevel - levelReduction;
        curLevel = ((curLevel >= 1) ? curLevel : 1);
        return curLevel;
    }

    /// <summary>
    /// Returns a localized affix name chosen by quality and the number of online epic properties,
    /// or empty when there are none.
    /// </summary>
    private string GetPolishName(GoodsData good)
    {
        if (good.EpicPro == null)
        {
            return string.Empty;
        }

        if (good.EpicPro.online != null)
        {
            return GameGlobal.GetLang(
                DataTableManager.Get<ConfigPolishName>().GetAffixName(good.Quality, good.EpicPro.online.Count));
        }

        return string.Empty;
    }

    /// <summary>
    /// Always removes the first entry until the list is empty; Unity's Destroy takes effect at the
    /// end of the frame, but the list is emptied at once.
    /// </summary>
    private void ClearTempList()
    {
        while (_tempObjList.Count > 0)
        {
            GameObject gameObject = _tempObjList[0];
            _tempObjList.Remove(gameObject);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns " +N" for a positive forge level, otherwise empty.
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
    /// Returns the localized enchant label with the percent from EquipScoreMgr, only when
    /// AppendPropLev is positive.
    /// </summary>
    private string GetAppendPropLevStr(GoodsData good)
    {
        if (good.AppendPropLev > 0)
        {
            return GameGlobal.GetLang("附魔") + EquipScoreMgr.Share.GetPercentOfPropLev(good) + "%";
        }

        return string.Empty;
    }

    private void GetScrollValue(GoodsData good, GoodNode goodNode, GoodsData goodToCompare = null)
    {
        int forgePropTotal = 0;
        if (good.ForgeProps != null && good.ForgeProps.Count > 0)
        {
            foreach (int forgeProp in good.ForgeProps)
            {
                forgePropTotal += forgeProp;
            }
        }

        string text = string.Empty;
        if (forgePropTotal > 0)
        {
            text = string.Concat(new object[]
            {
                "+<color=#",
                GameGlobal.COLOR_GREEN,
                ">",
                forgePropTotal,
                "%</color>"
            });
        }

        //装备评分计算
        int itemScore = MagicWeaponManager.Instance.GetItemScore(good);
        // The score goes into the fixed score row rather than a spawned one, which is why
        // GetHeightDelta counts that row on its own.
        _equipScore.transform.Find("Text").GetComponent<Text>().text = StringUtil.substitute("<color=#{0}>{1}</color>  ", new object[]
        {
            GameGlobal.COLOR_YELLOW,
            GameGlobal.GetLang("装备评分")
        }) + itemScore;
        if (good.HoleStates != null && good.HoleStates.Count != 0)
        {
            GetGemBoxWithPic(good.HoleStates);
        }

        // Items with FabaoIndex 99 get fixed base and extra text from system params; each config
        // string needs at least two '|'-separated parts, shown as two lines.
        if (good.FabaoIndex == 99)
        {
            if (XianjiaFabaoBaseAttr == null)
            {
                string valueByName = DataTableManager.Get<ConfigSystemParams>().GetValueByName("XianjiaFabaoBaseAttr");
                XianjiaFabaoBaseAttr = GameGlobal.GetLang(valueByName).Split(new[] {'|'});
                string valueByName2 =
                    DataTableManager.Get<ConfigSystemParams>().GetValueByName("XianjiaFabaoExtraAttr");
                XianjiaFabaoExtraAttr = GameGlobal.GetLang(valueByName2).Split(new[] {'|'});
            }

            GetTitelText(GameGlobal.GetLang("基础属性"));
            GetTextWithPic(string.Format("<color=#{0}>{1}\n{2}</color>", GameGlobal.COLOR_PURPLE, XianjiaFabaoBaseAttr[0],
                XianjiaFabaoBaseAttr[1]));
            GetTitelText(GameGlobal.GetLang("额外属性"));
            GetTextWithPic(string.Format("<color=#{0}>{1}\n{2}</color>", GameGlobal.COLOR_PURPLE,
                XianjiaFabaoExtraAttr[0], XianjiaFabaoExtraAttr[1]));
        }

        // One row per online base property; entries with an empty value list are skipped, so a
        // section title can appear with no rows under it.
        if (good.FabaoProperty != null && good.FabaoProperty.online != null && good.FabaoProperty.online.Count > 0)
        {
            GetTitelText(GameGlobal.GetLang("基础属性"));
            foreach (EquipProAgile equipProAgile in good.FabaoProperty.online.Values)
            {
                if (equipProAgile.vale.Count > 0)
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                    string proStr = GlobalMethod.GetProStr(equipProAgile.vale, stringBuilder, goodNode.GoodsColor, true);
                    GetTextWithPic(proStr);
                }
            }
        }

        // Extra properties are wrapped in the item's color tag, and GetProStr is given the same
        // color.
        if (good.EpicPro != null && good.EpicPro.online != null && good.EpicPro.online.Count > 0)
        {
            GetTitelText(GameGlobal.GetLang("额外属性"));
            string colorOpenTag = "<color=#" + goodNode.GoodsColor + ">";
            string colorCloseTag = "</color>";
            foreach (EquipProAgile equipProAgile2 in good.EpicPro.online.Values)
            {
                if (equipProAgile2.vale.Count > 0)
                {
                    System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder();
                    GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
                    string proStr2 = GlobalMethod.GetProStr(equipProAgile2.vale, stringBuilder2,
                        goodsXmlNodeByID.GoodsColor, true);
                    GetTextWithPic(colorOpenTag + proStr2 + colorCloseTag);
                }
            }
        }
    }

    /// <summary>
    /// Finds the set row by the key "FabaoSetId/FabaoRefineLv", for example "12/3". SuitParameter
    /// holds tiers "pieces:paramId" separated by '|', and the last tier's piece count is the full
    /// set size, so "2:101|4:102" gives 4. The header shows pieces worn over set size. Each tier
    /// line is green when its piece count is at most the worn count, otherwise drawn in ffffff74.
    /// Tiers whose param or gem-combination entry is missing produce no line.
    /// </summary>
    private void GetFabaoSetValue(GoodsData good, GoodNode goodNode, RoleDataSelect otherRoleData = null)
    {
        if (goodNode.FabaoSetId != 0)
        {
            GetTitelText(GameGlobal.GetLang("套装属性"));
            string text = string.Concat(new object[]
            {
                goodNode.FabaoSetId,
                "/",
                goodNode.FabaoRefineLv
            });
            FabaoSetDataItem fabaoSetDataItemById = DataTableManager.Get<ConfigFabaoSet>().GetFabaoSetDataItemById(text);
            string[] tiers = fabaoSetDataItemById.SuitParameter.Split(new[] {'|'});
            string[] lastTierFields = tiers[tiers.Length - 1].Split(new[] {':'});
            int setSize = int.Parse(lastTierFields[0]);
            int wornCount = 0;
            // With another role given, pieces are counted from that role's equipped items.
            // Otherwise the local player's magic weapons are used.
            // The set filter reads the manager's loadout index, so another role's index stands in
            // for the local player's while its pieces are counted.
            Dictionary<long, GoodsData> magicweaponDic = GetMagicweaponDic(otherRoleData);
            // Restored right after the set lookup, so only GetActivceSetFromItems sees the other
            // role's index.
            int savedLanIndex = MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex;
            if (otherRoleData != null)
                MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex = otherRoleData.FabaoIndex;
            Dictionary<string, List<List<long>>> activeSets =
                MagicWeaponManager.Instance.GetActivceSetFromItems(magicweaponDic);
            MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex = savedLanIndex;
            // wornCount stays 0 when the set is not active or this item is in none of its groups, so
            // the header reads 0/total.
            if (activeSets.ContainsKey(text))
            {
                List<List<long>> groups = activeSets[text];
                List<long> itemGroup = null;
                // Finds the first active group that contains this exact item; its size is the worn
                // count.
                for (int i = 0; i < groups.Count; i++)
                {
                    if (groups[i].Contains(good.Id))
                    {
                        itemGroup = groups[i];
                        break;
                    }
                }

                if (itemGroup != null)
                {
                    wornCount = itemGroup.Count;
                    GetTextOnly(
                        string.Format("<color=#{0}>【{1}】{2}/{3}</color>", GameGlobal.COLOR_GREEN,
                            GameGlobal.GetLang(fabaoSetDataItemById.Name), wornCount, setSize));
                    // Below QualityID 4 the header is followed by the names of the worn pieces;
                    // each id in the group must be a key in magicweaponDic.
                    if (goodNode.QualityID < 4)
                    {
                        foreach (long key in itemGroup)
                        {
                            GoodNode goodsXmlNodeByID =
                                DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(magicweaponDic[key].GoodsID);
                            GetTextOnly(string.Format("<color=#{0}>{1}</color>", GameGlobal.COLOR_GREEN,
                                GameGlobal.GetLang(goodsXmlNodeByID.Title)));
                        }
                    }
                }
                else
                {
                    GetTextOnly(
                        string.Format("<color=#{0}>【{1}】{2}/{3}</color>", GameGlobal.COLOR_GREEN,
                            GameGlobal.GetLang(fabaoSetDataItemById.Name), wornCount, setSize));
                }
            }
            else
            {
                GetTextOnly(
                    string.Format("<color=#{0}>【{1}】{2}/{3}</color>", GameGlobal.COLOR_GREEN,
                        GameGlobal.GetLang(fabaoSetDataItemById.Name), wornCount, setSize));
            }

            for (int j = 0; j < tiers.Length; j++)
            {
                string[] tierFields = tiers[j].Split(new[] {':'});
                int tierPieceCount = int.Parse(tierFields[0]);
                int tierParamId = int.Parse(tierFields[1]);
                FabaoSetParamDataItem fabaoSetParamDataItemById =
                    DataTableManager.Get<ConfigFabaoSetParam>().GetFabaoSetParamDataItemById(tierParamId);
                if (fabaoSetParamDataItemById != null &&
                    DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic
                        .ContainsKey(fabaoSetParamDataItemById.EffectId))
                {
                    GemCombinationNode gemCombinationNode = DataTableManager.Get<ConfigGemCombination>()
                        .GemCombinationXmlDic[fabaoSetParamDataItemById.EffectId];
                    // Only equipped items whose effect has combination QualityID 4 or higher ask
                    // the manager for replacement attributes; otherwise the combination's own
                    // description and score are shown.
                    if (gemCombinationNode.QualityID >= 4 && good.Using > 0)
                    {
                        List<FabaoAttrDataItem> replaceSetAttrData = MagicWeaponManager.Instance.GetReplaceSetAttrData(
                            fabaoSetDataItemById.SetId, fabaoSetParamDataItemById.EffectId, good.FabaoIndex,
                            otherRoleData);
                        if (replaceSetAttrData.Count > 0)
                        {
                            string replaceAttrText = string.Empty;
                            int replaceScore = 0;
                            foreach (FabaoAttrDataItem fabaoAttrDataItem in replaceSetAttrData)
                            {
                                // Entries without a value at RefineLevel are skipped. The texts
                                // are joined with ';', and the score is overwritten each pass, so
                                // the last qualifying entry's score is shown.
                                if (fabaoAttrDataItem.AttrNum.Length >= fabaoSetDataItemById.RefineLevel)
                                {
                                    if (replaceAttrText != string.Empty)
                                    {
                                        replaceAttrText += ";";
                                    }

                                    replaceAttrText += string.Format(GameGlobal.GetLang(fabaoAttrDataItem.AttrDescribe),
                                        fabaoAttrDataItem.AttrNum[fabaoSetDataItemById.RefineLevel - 1]);
                                    replaceAttrText += MagicWeaponManager.Instance.GetAttachAttr(fabaoAttrDataItem,
                                        goodNode.FabaoRefineLv);
                                    replaceScore = fabaoAttrDataItem.Score[fabaoSetDataItemById.RefineLevel - 1];
                                }
                            }

                            if (tierPieceCount <= wornCount)
                            {
                                GetTextOnly(string.Format(
                                    GameGlobal.GetLang("<color=#{0}>【{1}】{2}(评分+{3})</color>"),
                                    GameGlobal.COLOR_GREEN,
                                    GameGlobal.GetLang(fabaoSetParamDataItemById.Description),
                                    replaceAttrText, replaceScore));
                            }
                            else
                            {
                                GetTextOnly(string.Format(GameGlobal.GetLang("<color=#{0}>【{1}】{2}(评分+{3})</color>"),
                                    "ffffff74",
                                    GameGlobal.GetLang(fabaoSetParamDataItemById.Description),
                                    replaceAttrText, replaceScore));
                            }
                        }
                        else
                        {
                            if (tierPieceCount <= wornCount)
                            {
                                GetTextOnly(string.Format(
                                    GameGlobal.GetLang("<color=#{0}>【{1}】{2}(评分+{3})</color>"),
                                    GameGlobal.COLOR_GREEN,
                                    GameGlobal.GetLang(fabaoSetParamDataItemById.Description),
                                    GameGlobal.GetLang(gemCombinationNode.Description),
                                    MagicWeaponManager.Instance.GetGemCombinationScore(fabaoSetParamDataItemById.EffectId,
                                        goodNode.FabaoRefineLv)));
                            }
                            else
                            {
                                GetTextOnly(string.Format(
                                    GameGlobal.GetLang("<color=#ffffff74>【{0}】{1}(评分+{2})</color>"),
                                    GameGlobal.GetLang(fabaoSetParamDataItemById.Description),
                                    GameGlobal.GetLang(gemCombinationNode.Description),
                                    MagicWeaponManager.Instance.GetGemCombinationScore(fabaoSetParamDataItemById.EffectId,
                                        goodNode.FabaoRefineLv)));
                            }
                        }
                    }
                    else
                    {
                        if (tierPieceCount <= wornCount)
                        {
                            GetTextOnly(string.Format(
                                GameGlobal.GetLang("<color=#{0}>【{1}】{2}(评分+{3})</color>"),
                                GameGlobal.COLOR_GREEN,
                                GameGlobal.GetLang(fabaoSetParamDataItemById.Description),
                                GameGlobal.GetLang(gemCombinationNode.Description),
                                MagicWeaponManager.Instance.GetGemCombinationScore(fabaoSetParamDataItemById.EffectId,
                                    goodNode.FabaoRefineLv)));
                        }
                        else
                        {
                            GetTextOnly(string.Format(
                                GameGlobal.GetLang("<color=#ffffff74>【{0}】{1}(评分+{2})</color>"),
                                GameGlobal.GetLang(fabaoSetParamDataItemById.Description),
                                GameGlobal.GetLang(gemCombinationNode.Description),
                                MagicWeaponManager.Instance.GetGemCombinationScore(fabaoSetParamDataItemById.EffectId,
                                    goodNode.FabaoRefineLv)));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// With no role given, returns the manager's MagicWeaponDic. Otherwise it builds a new
    /// dictionary of that role's items that are in use, are magic weapons, and belong to the role's
    /// current FabaoIndex. Add throws if two items share an Id.
    /// </summary>
    private Dictionary<long, GoodsData> GetMagicweaponDic(RoleDataSelect otherRoleData = null)
    {
        if (otherRoleData == null)
        {
            return MagicWeaponManager.Instance.MagicWeaponDic;
        }

        Dictionary<long, GoodsData> dictionary = new Dictionary<long, GoodsData>();
        foreach (GoodsData goodsData in otherRoleData.GoodsDataList)
        {
            if (goodsData.Using > 0 && MagicWeaponManager.Instance.IsMagicWeapon(goodsData.GoodsID) &&
                goodsData.FabaoIndex == otherRoleData.FabaoIndex)
            {
                dictionary.Add(goodsData.Id, goodsData);
            }
        }

        return dictionary;
    }

    /// <summary>
    /// An occupation of -1 on either item counts as a match for any occupation.
    /// </summary>
    private bool isSameOccupion(GoodsData gd, GoodsData toCompareGood)
    {
        int toOccupation = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID).ToOccupation;
        int toOccupation2 = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(toCompareGood.GoodsID).ToOccupation;
        return toOccupation == -1 || toOccupation2 == -1 || toOccupation == toOccupation2;
    }

    /// <summary>
    /// Returns none without a second item or when occupations differ. The attack types compare
    /// min+max sums: 10+20 = 30 against 12+15 = 27 gives up. Every other type compares the single
    /// stored value, so passing MaxAttack compares only the maximums.
    /// </summary>
    private CompareEnum BaseAttCompare(GoodsData good_1, GoodsData good_2, ExtPropIndexesBaseEquip type)
    {
        if (good_2 == null || !isSameOccupion(good_1, good_2))
        {
            return CompareEnum.none;
        }

        int forgeProps = GetForgeProps(good_1);
        int forgeProps2 = GetForgeProps(good_2);
        int value1 = 0;
        int value2 = 0;
        switch (type)
        {
            case ExtPropIndexesBaseEquip.MinAttack:
                value1 = good_1.newBaseProperty.baseProperty[(int) ExtPropIndexesBaseEquip.MinAttack].vale + good_1.newBaseProperty.baseProperty[(int) ExtPropIndexesBaseEquip.MaxAttack].vale;
                value2 = good_2.newBaseProperty.baseProperty[(int) ExtPropIndexesBaseEquip.MinAttack].vale + good_2.newBaseProperty.baseProperty[(int) ExtPropIndexesBaseEquip.MaxAttack].vale;
                break;
            case ExtPropIndexesBaseEquip.MinMAttack:
                value1 = good_1.newBaseProperty.baseProperty[(int) ExtPropIndexesBaseEquip.MinMAttack].vale + good_1.newBaseProperty.baseProperty[(int) ExtPropIndexesBaseEquip.MaxMAttack].vale;
                value2 = good_2.newBaseProperty.baseProperty[(int) ExtPropIndexesBaseEquip.MinMAttack].vale + good_2.newBaseProperty.baseProperty[(int) ExtPropIndexesBaseEquip.MaxMAttack].vale;
                break;
            default:
                value1 = good_1.newBaseProperty.baseProperty[(int) type].vale;
                value2 = good_2.newBaseProperty.baseProperty[(int) type].vale;
                break;
        }

        if (value1 > value2)
        {
            return CompareEnum.up;
        }

        if (value1 < value2)
        {
            return CompareEnum.down;
        }

        return CompareEnum.none;
    }

    /// <summary>
    /// Sum of all forge props, or 0 when the list is null or empty.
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
    /// Price comes from the goods table's SellingPrice, shown in yellow after the localized label.
    /// </summary>
    private void SetFootValues(GoodsData good, GoodNode goodNode)
    {
        int sellingPrice = goodNode.SellingPrice;
        _price.text = string.Format("{0}:<color=#{1}>{2}</color>", GameGlobal.GetLang("售价"),
            GameGlobal.COLOR_YELLOW, sellingPrice);
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the star row is skipped for categories 7 to 9 and for
    /// 22 and above 24. It is shown for 6 and below, 10 to 21, 23 and 24; for example 22 returns
    /// early and 23 adds the row.
    /// </summary>
    private void ShowStars(GoodsData good, GoodNode goodNode)
    {
        GameGlobal.EquipForgeInfo equipForgeInfo = GameGlobal.CalEquipForgeInfo(good);
        if (goodNode.Categoriy > 6 && goodNode.Categoriy < 10 ||
            goodNode.Categoriy > 19 && goodNode.Categoriy != 21 && goodNode.Categoriy != 20 &&
            goodNode.Categoriy != 23 && goodNode.Categoriy != 24)
        {
            return;
        }

        GetStatsContent(good);
    }
}
