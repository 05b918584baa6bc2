/*
 * Shows a read-only panel of another role's pets, or of one pet passed in directly. OnEnter reads
 * the role and pet from the context. When the role is null, only that single pet is shown and both
 * arrows are hidden. Otherwise the arrows page through the role's PetClientList by index.
 * RefreshCurrentPanel sets the arrow visibility and then calls RefreshPetInfo, which resolves the
 * current pet, spawns its 3D model and fills every name, icon, attribute, aptitude and skill
 * field. Dragging over the drag area spins the model, and tapping a skill slot opens a tooltip
 * placed at that slot. The references cached in Awake are used by every later method.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OtherRolePetView : BaseView
{
    /// <summary>
    /// Holds the five aptitude star objects, added in Awake in the order star1 to star5. The order
    /// matters because the whole list is handed to SetCurrentPetStarStation together with the pet's
    /// aptitude_lev.
    /// </summary>
    public List<GameObject> _zizhiStarList = new List<GameObject>();

    /// <summary>
    /// Holds the role whose pets are paged through. A null value switches the view to single-pet
    /// mode, where _petData is shown instead.
    /// </summary>
    private RoleDataSelect _roleData;

    /// <summary>
    /// Holds the pet passed directly in the context. It is read only when _roleData is null.
    /// </summary>
    private PetClientData _petData;

    /// <summary>
    /// Holds the pet currently on screen. RefreshPetInfo resolves it on every refresh, and the
    /// skill slots also receive it.
    /// </summary>
    private PetClientData _currentShowPetData;

    /// <summary>
    /// Holds the index into PetClientList. OnEnter resets it to 0, and the arrows move it by one.
    /// Because each arrow is hidden at its end of the list, the buttons keep the index within 0 to
    /// Count-1.
    /// </summary>
    private int _currentShowPetIndex;

    private Button _btnArrowLeft;

    private Button _btnArrowRight;

    private Button _btnClose;

    private Text _title;

    private Text _petName;

    private Text _level;

    private Text _stage;

    private Image _typeIcon;

    private Image _qualityIcon;

    private Image _genderIcon;

    private Text _totalcombatforce;

    private Text _character;

    private Transform _petDZ;

    /// <summary>
    /// Holds the model from the latest load callback. It stays null, or becomes a destroyed object,
    /// when loading fails, so DragModel tests it before use. OnExit recycles it.
    /// </summary>
    private GameObject _currentShowPetModel;

    private UiItemControl _dragArea;

    /// <summary>
    /// Holds the last pointer position seen during a drag. DragModel overwrites it on every event,
    /// so each rotation uses only the movement since the previous event.
    /// </summary>
    private Vector2 _dragStartPos;

    private Transform _skillPanel;

    /// <summary>
    /// Holds one SkillItem per child of SkillPanel. The slot count therefore comes from the prefab
    /// and not from the pet's data.
    /// </summary>
    private SkillItem[] _skillItems;

    private Transform _skillTipsPanel;

    private Transform _skillTipsBg;

    private Text _skillTipsTitle;

    private Text _skillTipsContent;

    private Button _btnCloseSkillTips;

    private Text _strength;

    private Text _intelligence;

    private Text _dexterity;

    private Text _constitution;

    private Text _strength_aptitude;

    private Text _intelligence_aptitude;

    private Text _dexterity_aptitude;

    private Text _constitution_aptitude;

    private Text _growth;

    private Text _cultivation;

    private Text _comprehend;

    private Text _attack;

    private Text _defense;

    private Text _mDefense;

    private Text _maxHP;

    private Text _phHit;

    private Text _mhHit;

    private Text _phDoge;

    private Text _mhDoge;

    private Text _phCrit;

    private Text _mhCrit;

    private Text _carryLevel;

    private Text _strengthValueAdded;

    private Text _intelligenceValueAdded;

    private Text _dexterityValueAdded;

    private Text _constitutionValueAdded;

    private void Awake()
    {
        // These paths are fixed to this prefab's hierarchy. If Find returns null, the GetComponent
        // call that follows throws a NullReferenceException, so renamed nodes break Awake.
        this._title = base.transform.Find("BG/TitleImg/Title").GetComponent<Text>();
        this._btnArrowLeft = base.transform.Find("ArrowLeft").GetComponent<Button>();
        this._btnArrowRight = base.transform.Find("ArrowRight").GetComponent<Button>();
        this._btnClose = base.transform.Find("BG/Button_Close").GetComponent<Button>();
        // The same Image is cached below as _typeIcon, so its sprite is loaded only once here.
        // RefreshPetInfo only toggles its visibility.
        LanguagesManager.Instance.OnLoadSprite(base.transform.Find("ShowPanel/Title/icon").GetComponent<Image>(), "pet", "N_tubiao", false, false);
        this._petName = base.transform.Find("ShowPanel/Title/name").GetComponent<Text>();
        this._level = base.transform.Find("ShowPanel/Title/level").GetComponent<Text>();
        this._typeIcon = base.transform.Find("ShowPanel/Title/icon").GetComponent<Image>();
        this._stage = base.transform.Find("ShowPanel/PJValue").GetComponent<Text>();
        this._qualityIcon = base.transform.Find("ShowPanel/PJIcon").GetComponent<Image>();
        this._petDZ = base.transform.Find("ShowPanel/DZ");
        this._genderIcon = base.transform.Find("ShowPanel/SexIcon").GetComponent<Image>();
        this._totalcombatforce = base.transform.Find("ShowPanel/Combatforce/Value").GetComponent<Text>();
        this._character = base.transform.Find("ShowPanel/Character").GetComponent<Text>();
        this._dragArea = base.transform.Find("ShowPanel/DragArea").GetComponent<UiItemControl>();
        this._skillPanel = base.transform.Find("ShowPanel/SkillPanel");
        // Adding or removing children under SkillPanel changes the number of skill slots. Each
        // slot also gets its child index.
        int childCount = this._skillPanel.childCount;
        this._skillItems = new SkillItem[childCount];
        for (int i = 0; i < childCount; i++)
        {
            this._skillItems[i] = new SkillItem(this._skillPanel.GetChild(i), i);
        }
        this._skillTipsPanel = base.transform.Find("SkillTips");
        this._skillTipsBg = this._skillTipsPanel.Find("PopupBG");
        // The tips panel itself acts as the close button, so tapping anywhere on it hides the
        // tooltip.
        this._btnCloseSkillTips = this._skillTipsPanel.GetComponent<Button>();
        this._skillTipsTitle = this._skillTipsBg.Find("Title").GetComponent<Text>();
        this._skillTipsContent = this._skillTipsBg.Find("Content").GetComponent<Text>();
        this._zizhiStarList.Add(base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem/TwoCol/ZZstar/star1").gameObject);
        this._zizhiStarList.Add(base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem/TwoCol/ZZstar/star2").gameObject);
        this._zizhiStarList.Add(base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem/TwoCol/ZZstar/star3").gameObject);
        this._zizhiStarList.Add(base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem/TwoCol/ZZstar/star4").gameObject);
        this._zizhiStarList.Add(base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem/TwoCol/ZZstar/star5").gameObject);
        this._growth = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem/TwoCol/Value1").GetComponent<Text>();
        // Each PropertyItem row pairs a base value (Value1) with an aptitude value (Value2) and a
        // bonus label (ValueAdd). Rows 1 to 4 cover strength, intelligence, dexterity and
        // constitution, in that order.
        this._strength = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem1/TwoCol/Value1").GetComponent<Text>();
        this._strength_aptitude = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem1/TwoCol/Value2").GetComponent<Text>();
        this._strengthValueAdded = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem1/TwoCol/ValueAdd").GetComponent<Text>();
        this._intelligence = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem2/TwoCol/Value1").GetComponent<Text>();
        this._intelligence_aptitude = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem2/TwoCol/Value2").GetComponent<Text>();
        this._intelligenceValueAdded = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem2/TwoCol/ValueAdd").GetComponent<Text>();
        this._dexterity = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem3/TwoCol/Value1").GetComponent<Text>();
        this._dexterity_aptitude = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem3/TwoCol/Value2").GetComponent<Text>();
        this._dexterityValueAdded = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem3/TwoCol/ValueAdd").GetComponent<Text>();
        this._constitution = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem4/TwoCol/Value1").GetComponent<Text>();
        this._constitution_aptitude = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem4/TwoCol/Value2").GetComponent<Text>();
        this._constitutionValueAdded = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem4/TwoCol/ValueAdd").GetComponent<Text>();
        this._attack = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem5/TwoCol/Value1").GetComponent<Text>();
        this._carryLevel = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem5/TwoCol/Value2").GetComponent<Text>();
        this._maxHP = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem6/ThreeCol/Value1").GetComponent<Text>();
        this._comprehend = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem6/ThreeCol/Value2").GetComponent<Text>();
        this._cultivation = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem6/ThreeCol/Value3").GetComponent<Text>();
        this._defense = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem7/TwoCol/Value1").GetComponent<Text>();
        this._mDefense = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem7/TwoCol/Value2").GetComponent<Text>();
        this._phHit = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem8/TwoCol/Value1").GetComponent<Text>();
        this._mhHit = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem8/TwoCol/Value2").GetComponent<Text>();
        this._phDoge = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem9/TwoCol/Value1").GetComponent<Text>();
        this._mhDoge = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem9/TwoCol/Value2").GetComponent<Text>();
        this._phCrit = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem10/TwoCol/Value1").GetComponent<Text>();
        this._mhCrit = base.transform.Find("DetailPanel/ScrollView/Viewport/Content/PropertyItem10/TwoCol/Value2").GetComponent<Text>();
    }

    public override void StartEx()
    {
        base.StartEx();
        // The click handlers do the paging and closing. The onDown delegates below only play a
        // press sound, with ui_5 for the arrows and ui_8 for the close buttons.
        this._btnArrowLeft.onClick.AddListener(new UnityAction(this.ShowLastPet));
        this._btnArrowRight.onClick.AddListener(new UnityAction(this.ShowNextPet));
        this._btnClose.onClick.AddListener(new UnityAction(this.OnClickClose));
        this._btnCloseSkillTips.onClick.AddListener(new UnityAction(this.CloseSkillTips));
        EventTriggerListener.Get(this._btnArrowLeft.gameObject, null).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(this._btnArrowRight.gameObject, null).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(this._btnClose.gameObject, null).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        EventTriggerListener.Get(this._btnCloseSkillTips.gameObject, null).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // If the context is not an OtherRolePetContext, the `as` cast yields null and this line
        // throws.
        this._roleData = (context as OtherRolePetContext).RoleData;
        this._petData = (context as OtherRolePetContext).petData;
        // In single-pet mode the title is the localized pet name. Otherwise it is the role's name
        // followed by a localized suffix.
        if (this._roleData == null)
        {
            this._title.text = GameGlobal.GetLang(this._petData.PetName);
        }
        else
        {
            this._title.text = this._roleData.RoleName + GameGlobal.GetLang("的宠物");
        }
        // Each entry starts at the first pet and hides any tooltip left open from the previous
        // visit.
        this._currentShowPetIndex = 0;
        this._skillTipsPanel.gameObject.SetActive(false);
        this.RefreshCurrentPanel();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Only the model referenced at exit is handed back to be recycled.
        GlobalMethod.RecyclePet3dModel(this._currentShowPetModel);
    }

    private void RefreshCurrentPanel()
    {
        if (this._roleData == null)
        {
            this._btnArrowLeft.gameObject.SetActive(false);
            this._btnArrowRight.gameObject.SetActive(false);
        }
        else
        {
            // For example, with three pets, index 0 hides the left arrow and index 2 hides the
            // right one. With a single pet, 0 equals Count-1, so both arrows are hidden.
            if (this._currentShowPetIndex == 0)
            {
                this._btnArrowLeft.gameObject.SetActive(false);
            }
            else
            {
                this._btnArrowLeft.gameObject.SetActive(true);
            }
            if (this._currentShowPetIndex == this._roleData.PetClientList.Count - 1)
            {
                this._btnArrowRight.gameObject.SetActive(false);
            }
            else
            {
                this._btnArrowRight.gameObject.SetActive(true);
            }
        }
        this.RefreshPetInfo();
    }

    private void RefreshPetInfo()
    {
        // The pet data is picked from the same null test on _roleData as RefreshCurrentPanel.
        // Because of that, the index is used only when a role list exists.
        if (this._roleData == null)
        {
            this._currentShowPetData = this._petData;
        }
        else
        {
            this._currentShowPetData = this._roleData.PetClientList[this._currentShowPetIndex];
        }
        // The model load starts before the text fields are filled. Its result arrives through a
        // callback.
        this.CreatPetModel();
        this._petName.text = GameGlobal.GetLang(this._currentShowPetData.PetName);
        this._level.text = "Lv." + this._currentShowPetData.Level;
        // The type icon is visible only when MythicalType equals 2.
        this._typeIcon.gameObject.SetActive(this._currentShowPetData.MythicalType == 2);
        this._stage.text = PetManager.GetPetPinJieInfo(this._currentShowPetData.stage);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(this._qualityIcon, "pet", PetManager.GetPetQualityIconName(this._currentShowPetData.quality), false, false);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(this._genderIcon, "pet", PetManager.GetPetSexIconName(this._currentShowPetData.gender), false, false);
        this._totalcombatforce.text = this._currentShowPetData.totalcombatforce.ToString();
        this._character.text = PetManager.GetPetCharacterDest(this._currentShowPetData.charactertype) + "  " + PetManager.GetCurrentPetTypeValue(this._currentShowPetData.PetType);
        GlobalMethod.SetCurrentPetStarStation(this._zizhiStarList, this._currentShowPetData.aptitude_lev);
        // The raw growth value is followed by the growth category in parentheses, wrapped in a
        // green rich-text color tag.
        this._growth.text = this._currentShowPetData.growth + string.Format("<color=#1df26d>({0})</color>", PetManager.GetCurrentPetGrownthType(this._currentShowPetData.PetTemplateID, (float)this._currentShowPetData.growth, this._currentShowPetData.stage));
        // The attribute indices passed to GetCurrentSXValue are 0, 2, 1 and 3 for strength,
        // intelligence, dexterity and constitution. The aptitude indices passed to
        // GetCurrentZZValue run 0 to 3 in row order. The aptitude is truncated to an integer by
        // the cast.
        this._strength.text = PetManager.GetCurrentSXValue(0, this._currentShowPetData).ToString();
        this._strength_aptitude.text = ((int)PetManager.GetCurrentZZValue(0, 0, this._currentShowPetData)).ToString();
        // A nonzero ratio is shown as a percentage with two decimals, so 0.05 becomes "(+5.00%)".
        // A ratio of exactly zero hides the label instead. The same pattern repeats for the other
        // three attributes.
        float zZValueChanged = PetManager.GetZZValueChanged(0, this._currentShowPetData);
        if (zZValueChanged != 0f)
        {
            this._strengthValueAdded.text = "(+" + (zZValueChanged * 100f).ToString("0.00") + "%)";
            this._strengthValueAdded.gameObject.SetActive(true);
        }
        else
        {
            this._strengthValueAdded.gameObject.SetActive(false);
        }
        this._intelligence.text = PetManager.GetCurrentSXValue(2, this._currentShowPetData).ToString();
        this._intelligence_aptitude.text = ((int)PetManager.GetCurrentZZValue(1, 0, this._currentShowPetData)).ToString();
        zZValueChanged = PetManager.GetZZValueChanged(1, this._currentShowPetData);
        if (zZValueChanged != 0f)
        {
            this._intelligenceValueAdded.text = "(+" + (zZValueChanged * 100f).ToString("0.00") + "%)";
            this._intelligenceValueAdded.gameObject.SetActive(true);
        }
        else
        {
            this._intelligenceValueAdded.gameObject.SetActive(false);
        }
        this._dexterity.text = PetManager.GetCurrentSXValue(1, this._currentShowPetData).ToString();
        this._dexterity_aptitude.text = ((int)PetManager.GetCurrentZZValue(2, 0, this._currentShowPetData)).ToString();
        zZValueChanged = PetManager.GetZZValueChanged(2, this._currentShowPetData);
        if (zZValueChanged != 0f)
        {
            this._dexterityValueAdded.text = "(+" + (zZValueChanged * 100f).ToString("0.00") + "%)";
            this._dexterityValueAdded.gameObject.SetActive(true);
        }
        else
        {
            this._dexterityValueAdded.gameObject.SetActive(false);
        }
        this._constitution.text = PetManager.GetCurrentSXValue(3, this._currentShowPetData).ToString();
        this._constitution_aptitude.text = ((int)PetManager.GetCurrentZZValue(3, 0, this._currentShowPetData)).ToString();
        zZValueChanged = PetManager.GetZZValueChanged(3, this._currentShowPetData);
        if (zZValueChanged != 0f)
        {
            this._constitutionValueAdded.text = "(+" + (zZValueChanged * 100f).ToString("0.00") + "%)";
            this._constitutionValueAdded.gameObject.SetActive(true);
        }
        else
        {
            this._constitutionValueAdded.gameObject.SetActive(false);
        }
        // Attack is shown as a "min-max" range.
        this._attack.text = this._currentShowPetData.MinAttack + "-" + this._currentShowPetData.MaxAttack;
        // The lookup key joins the template ID and the stage with a slash, so template 1001 at
        // stage 2 gives "1001/2". The code expects PetTypeMgr to contain that key.
        string key = this._currentShowPetData.PetTemplateID + "/" + this._currentShowPetData.stage;
        this._carryLevel.text = DataTableManager.Get<ConfigPetType>().PetTypeMgr[key].CarryLev.ToString();
        this._maxHP.text = this._currentShowPetData.MaxHP.ToString();
        this._comprehend.text = this._currentShowPetData.comprehend.ToString();
        this._cultivation.text = this._currentShowPetData.cultivation.ToString();
        this._defense.text = this._currentShowPetData.Defense.ToString();
        this._mDefense.text = this._currentShowPetData.MDefense.ToString();
        this._phHit.text = this._currentShowPetData.PHHit.ToString();
        this._mhHit.text = this._currentShowPetData.MHit.ToString();
        this._phDoge.text = this._currentShowPetData.PHDoge.ToString();
        this._mhDoge.text = this._currentShowPetData.MHDoge.ToString();
        this._phCrit.text = this._currentShowPetData.PHCrit.ToString();
        this._mhCrit.text = this._currentShowPetData.MHCrit.ToString();
        if (this._skillItems == null)
        {
            return;
        }
        // Element 0 of skills is skipped. Elements from 1 onward fill slots from 0, entries beyond
        // the slot count are dropped, and unfilled slots keep id 0. For example, skills [a, b, c]
        // with four slots yields [b, c, 0, 0]. A null list leaves every slot at 0.
        List<int> skills = this._currentShowPetData.skills;
        int[] skillIds = new int[this._skillItems.Length];
        if (skills != null)
        {
            for (int i = 1; i < skills.Count; i++)
            {
                if (i - 1 < skillIds.Length)
                {
                    skillIds[i - 1] = skills[i];
                }
            }
        }
        for (int j = 0; j < skillIds.Length; j++)
        {
            // Every slot is refreshed, including those with id 0. Tapping a slot routes to
            // ShowSkillTips.
            this._skillItems[j].RefurbishItem(skillIds[j], delegate (SkillItem item)
            {
                this.ShowSkillTips(item);
            }, this._currentShowPetData);
        }
    }

    private void ShowSkillTips(SkillItem skillItem)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        this._skillTipsPanel.gameObject.SetActive(true);
        this._skillTipsTitle.text = GameGlobal.GetLang(skillItem.PetSkillData.SkillName);
        this._skillTipsContent.text = GameGlobal.GetLang(skillItem.PetSkillData.SkillDesc);
        // Literal backslash-r-backslash-n sequences in the localized description become real line
        // breaks.
        this._skillTipsContent.text = this._skillTipsContent.text.Replace("\\r\\n", "\r\n");
        // The tooltip background is moved to the slot's world position. Casting to Vector2 drops
        // the slot's z, so the assigned z becomes 0.
        this._skillTipsBg.transform.position = (Vector2)skillItem.transform.position;
    }

    private void CloseSkillTips()
    {
        this._skillTipsPanel.gameObject.SetActive(false);
    }

    private void ShowLastPet()
    {
        // No bounds check is made here. The method relies on RefreshCurrentPanel hiding the left
        // arrow at index 0.
        this._currentShowPetIndex--;
        this.RefreshCurrentPanel();
    }

    private void ShowNextPet()
    {
        // This likewise relies on the right arrow being hidden at the last index.
        this._currentShowPetIndex++;
        this.RefreshCurrentPanel();
    }

    private void CreatPetModel()
    {
        // The model is created under the DZ anchor with the fixed arguments 100 and (0, 0, -200).
        // The callback stores the result even when loading failed, which is why DragModel tests
        // the reference.
        GlobalMethod.CreatPet3dModel(this._currentShowPetData.ModelID, this._petDZ, 100f, new Vector3(0f, 0f, -200f), delegate (GameObject go)
        {
            this._currentShowPetModel = go;
            if (!go)
            {
                NKDebugTool.LogError("宠物模型加载失败");
            }
        });
        // Connects the drag area's begin and drag events to the rotation handlers below.
        this._dragArea.ItemDragBegin += new DragBeginItemEventHandler(this.DragModelBegin);
        this._dragArea.ItemDrag += new DragtemEventHandler(this.DragModel);
    }

    private void DragModelBegin(PointerEventData eventdata)
    {
        // Records where the drag began, so the first DragModel call measures movement from this
        // point.
        this._dragStartPos = eventdata.position;
    }

    private void DragModel(PointerEventData eventdata)
    {
        if (this._currentShowPetModel)
        {
            // Only the horizontal change drives the rotation. The angle is -0.5 × dx × 2 = -dx
            // degrees about the Y axis, applied on top of the current local rotation. A 30-pixel
            // drag to the right turns the model -30 degrees.
            Vector2 dragVector = new Vector2(eventdata.position.x - this._dragStartPos.x, eventdata.position.y - this._dragStartPos.y);
            this._dragStartPos = eventdata.position;
            this._currentShowPetModel.transform.localRotation = Quaternion.Euler(0f, -0.5f * dragVector.x * 2f, 0f) * this._currentShowPetModel.transform.localRotation;
        }
    }

    private void OnClickClose()
    {
        // Pops this view from the UI stack. The model is then recycled in OnExit.
        UISystem.Pop(UIType.OtherRolePetView, true);
    }
}
