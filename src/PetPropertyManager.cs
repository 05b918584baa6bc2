/*
 * Runs the pet property screen for the pet held in PetManager.CurrentActionPet. It shows the pet's
 * 3D model, its basic and detail stats, skill slots, bars, renaming and release. Awake resolves
 * child widgets by path, wires buttons and subscribes to pet data events, and Start then adds
 * toggle, name-validation and attribute-tip handlers to the objects Awake found, so Awake must
 * come first. RefreshCurrentPanelInfo redraws everything, while each data event redraws only its
 * own part. State shared across methods: currentShowPanelType picks the visible PropertyPanel
 * entry, and three popup-close blockers are shown together by SetSkillProperty and hidden together
 * by HideTips.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using UIFramework;
using TeldeRia.Client.Main.UISystem;

/// <summary>
/// Expects the popup panels PopPanel/PetNameFix and PopPanel/PetZizhiTips under its grandparent,
/// and UIBodyPopupClose under its parent. Awake reaches them through transform.parent, so if the
/// object is moved in the hierarchy, those Find calls return null and the following GetComponent
/// calls throw.
/// </summary>
public class PetPropertyManager : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned widgets that the refresh methods write into. PetType is hidden when the
    /// pet's MythicalType is 1 and shown otherwise.
    /// </summary>
    public Image PetType;
    public Text PetLevel;
    public Text PetName;
    public Button NameFix;
    public Image PetPJ;
    public Text PetModel;
    public Image PetSex;
    public Text PetFightValue;
    public Text PetCharacter;
    public Button CharacterTips;
    public Text GrownValue;
    public Text AttackValue;
    public Text LifeValue;
    public Text PhysicalDefense;
    public Text XiuweiValue;
    public Text MagicDefense;
    public Text WuxingValue;
    public Text TakeLevel;
    /// <summary>
    /// Each bar's size is set to current divided by maximum, and the sibling Text under the bar's
    /// parent shows "current/max".
    /// </summary>
    public Scrollbar ExpBar;
    public Scrollbar HuoliBar;
    public Scrollbar LifeBar;
    /// <summary>
    /// Each aptitude has a pair of widgets: the plain one shows the value truncated to an int, and
    /// the Added one shows the percentage change and is hidden when the change is exactly zero.
    /// </summary>
    public Text LLZZvalue;
    public Text LLZZvalueAdded;
    public Text ZLZZvalue;
    public Text ZLZZvalueAdded;
    public Text MJZZvalue;
    public Text MJZZvalueAdded;
    public Text TLZZvalue;
    public Text TLZZvalueAdded;
    public Text Power;
    public Text Minjie;
    public Text Smart;
    public Text Tili;
    public Text PhysicalHit;
    public Text MagicHit;
    public Text PhysicalShanbi;
    public Text MagicShanbi;
    public Text PhysicBoom;
    public Text MagicBoom;
    /// <summary>
    /// The Basic and Detail toggles select PropertyPanel entries 0 and 1 through
    /// ShowCurrentPropertyPanel.
    /// </summary>
    public Toggle Basic;
    public Toggle Detail;

    public Button FashengButton;
    public Button AdjustButton;

    public List<GameObject> SkillObj = new List<GameObject>();
    /// <summary>
    /// Star object lists passed to GlobalMethod.SetCurrentPetStarStation together with the pet's
    /// aptitude_lev, one list for each property tab.
    /// </summary>
    public List<GameObject> ZizhiStar = new List<GameObject>();
    public List<GameObject> detailStar = new List<GameObject>();

    /// <summary>
    /// Attribute tip buttons, resolved in Awake and wired in Start. Each one opens
    /// RoleInfoAttributeTipsView through OnClickAttr with its own AT_TYPE index.
    /// </summary>
    private Button btnQualityTips;
    private Button btnStageTips;
    private Button btnSexTips;
    private Button btnCharacterTips;
    private Button btnBasicAptitueTips;
    private Button btnDetailAptitueTips;
    private Button btnGrowthTips;
    private Button btnAttackTips;
    private Button btnLifeTips;
    private Button btnCultivationTips;
    private Button btnComprehendTips;
    private Button btnDefenseTips;
    private Button btnMDefenseTips;
    private Button btnCarryLevTips;
    private Button btnExpTips;
    private Button btnEnergyTips;
    private Button btnLifeTimeTips;
    private Button btnStrengthAptitueTips;
    private Button btnIntelligenceAptitueTips;
    private Button btnDexterityAptitueTips;
    private Button btnConstitutionAptitueTips;
    private Button btnStrengthTips;
    private Button btnIntelligenceTips;
    private Button btnDexterityTips;
    private Button btnConstitutionTips;
    private Button btnPHHitTips;
    private Button btnMHitTips;
    private Button btnPHDogeTips;
    private Button btnMDogeTips;
    private Button btnPHCritTips;
    private Button btnMCritTips;
    /// <summary>
    /// Added to a tip button's local position so the tip opens 320 units to its right. The quality,
    /// stage and sex tips skip it and use the button's own position.
    /// </summary>
    private Vector3 _attributeTipsOffset = new Vector3(320, 0, 0);



    /// <summary>
    /// Plus buttons beside the Exp, Tili and life bars. They publish EVE_ApplyPetPropertyItem with
    /// item types 0, 1 and 2 respectively.
    /// </summary>
    private Button addExpBtn;
    private Button addHuoliBtn;
    private Button addLifeBtn;

    /// <summary>
    /// Parts of the rename popup. The popup is a sibling panel under PopPanel, not a child of this
    /// object, so it is shown and hidden explicitly.
    /// </summary>
    private Transform petNameFixPanel;
    private Button petFixConfirm;
    private Button petFixCancle;
    private Button petFixClose;
    private InputField nameTex;


    private Transform PetTrans;
    /// <summary>
    /// Panels indexed by currentShowPanelType: exactly one entry is active after a toggle switch.
    /// </summary>
    public List<GameObject> PropertyPanel = new List<GameObject>();

    /// <summary>
    /// PopupClose, propertypanelPopupClose and UIBodyPopupClose act as full-area click catchers
    /// while a skill popup is open. A click on any of them calls HideTips.
    /// </summary>
    private Transform Popup;
    private Button PopupClose;
    private Button propertypanelPopupClose;
    private Button UIBodyPopupClose;


    private Text _attckTypeValue;
    /// <summary>
    /// Looks up the GJvalue Text on first use and caches it. It is the same object whose Button
    /// becomes btnAttackTips.
    /// </summary>
    private Text attckTypeValue
    {
        get
        {
            if (_attckTypeValue == null)
            {
                _attckTypeValue = transform.Find("propertypanel/basic/GJvalue").GetComponent<Text>();
            }
            return _attckTypeValue;
        }
    }

    private Transform _SkillPanel;
    private SkillItem currentSkillItem;
    /// <summary>
    /// One SkillItem per child of showpanel/SkillPanel, built in child order. The slot count shown
    /// therefore equals that child count.
    /// </summary>
    private SkillItem[] skillItems;

    /// <summary>
    /// Drag area whose click and drag events rotate the model and trigger its attack animation.
    /// </summary>
    private UiItemControl _dragArea;
    private Vector2 _dragStartPos;

    /// <summary>
    /// Atlas name used for the quality and gender icons.
    /// </summary>
    private string atlasPath = "pet";

    Button zizhiTips;
    Button zizhiCloseBTN;
    private Transform petZizhiTipsView;

    /// <summary>
    /// Last maximum values used by the bar refreshes.
    /// </summary>
    private long currentWholeExp;
    private int currentWholeHuoli;
    private int currentWholeLife;
    /// <summary>
    /// 0 means the basic panel, 1 means the detail panel. Start sets it to 0 before the Basic
    /// toggle is first turned on, so that first toggle event returns early without a redraw.
    /// </summary>
    private int currentShowPanelType;
    /// <summary>
    /// Finds every widget by path and wires clicks, press sounds and data-event subscriptions. A
    /// wrong path here throws a NullReferenceException at the GetComponent call on that line.
    /// </summary>
    void Awake()
    {
        addExpBtn = transform.Find("propertypanel/basic/Exp/btnPlus").GetComponent<Button>();
        addExpBtn.onClick.AddListener(() =>
        {
            showPropertyItemPanel(0);
            HideTips();
        });

        addHuoliBtn = transform.Find("propertypanel/basic/Tili/btnPlus").GetComponent<Button>();
        addHuoliBtn.onClick.AddListener(() =>
        {
            showPropertyItemPanel(1);
            HideTips();
        });

        addLifeBtn = transform.Find("propertypanel/basic/life/btnPlus").GetComponent<Button>();
        // The popup panels live two levels up, outside this object's own subtree.
        petNameFixPanel = transform.parent.parent.Find("PopPanel/PetNameFix");
        petFixConfirm = petNameFixPanel.Find("Button0").GetComponent<Button>();
        petFixCancle = petNameFixPanel.Find("Button1").GetComponent<Button>();
        petFixClose = petNameFixPanel.Find("BackGround/Button").GetComponent<Button>();
        nameTex = petNameFixPanel.Find("PetNameFix").GetComponent<InputField>();
        // Localised hint in the rename popup, formatted with the same 10-character limit that
        // Start's input validator enforces.
        Text tips = petNameFixPanel.Find("Tips").GetComponent<Text>();
        petFixCancle.onClick.AddListener(petFixCancleAction);
        petFixClose.onClick.AddListener(petFixCancleAction);

        zizhiTips = transform.Find("propertypanel/Detail/tips").GetComponent<Button>();
        petZizhiTipsView = transform.parent.parent.Find("PopPanel/PetZizhiTips");
        // The close Button sits on the whole tips view, so a click anywhere on the view closes it.
        zizhiCloseBTN = petZizhiTipsView.GetComponent<Button>();

        PetTrans = transform.Find("showpanel/DZ").transform;
        _SkillPanel = transform.Find("showpanel/SkillPanel");

        PopupClose = transform.Find("showpanel/PopupClose").GetComponent<Button>();
        propertypanelPopupClose = transform.Find("propertypanel/propertypanelPopupClose").GetComponent<Button>();
        UIBodyPopupClose = transform.parent.Find("UIBodyPopupClose").GetComponent<Button>();

        // The three click catchers start hidden. Only SetSkillProperty shows them.
        PopupClose.gameObject.SetActive(false);
        propertypanelPopupClose.gameObject.SetActive(false);
        UIBodyPopupClose.gameObject.SetActive(false);
        UIBodyPopupClose.onClick.AddListener(HideTips);
        propertypanelPopupClose.onClick.AddListener(HideTips);
        PopupClose.onClick.AddListener(HideTips);
        // Builds the skill slot wrappers, passing each child transform and its index.
        int itemCount = _SkillPanel.childCount;
        skillItems = new SkillItem[itemCount];
        for (int i = 0; i < itemCount; i++)
        {
            skillItems[i] = new SkillItem(_SkillPanel.GetChild(i), i);
        }
        addLifeBtn.onClick.AddListener(() =>
        {
            showPropertyItemPanel(2);
            HideTips();
        });

        petFixConfirm.onClick.AddListener(CheckInputValue);
        zizhiCloseBTN.onClick.AddListener(closeZizhiTipsView);
        zizhiTips.onClick.AddListener(showZizhiTipsView);
        NameFix.onClick.AddListener(NameFixEvent);

        // Press sounds are attached to onDown, separate from the onClick actions, so they play
        // when the pointer goes down.
        EventTriggerListener.Get(PopupClose.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        EventTriggerListener.Get(UIBodyPopupClose.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        EventTriggerListener.Get(addExpBtn.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(addHuoliBtn.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(addLifeBtn.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(NameFix.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(zizhiCloseBTN.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        // Quality, stage, sex and character tips use Buttons on the inspector-assigned icon and
        // text objects. The others come from fixed paths under the basic and Detail panels.
        btnQualityTips = PetPJ.GetComponent<Button>();
        btnStageTips = PetModel.GetComponent<Button>();
        btnSexTips = PetSex.GetComponent<Button>();
        btnCharacterTips = PetCharacter.GetComponent<Button>();
        btnBasicAptitueTips = transform.Find("propertypanel/basic/ZZstar").GetComponent<Button>();
        btnDetailAptitueTips = transform.Find("propertypanel/Detail/ZZstar").GetComponent<Button>();
        btnGrowthTips = transform.Find("propertypanel/basic/CZvalue").GetComponent<Button>();
        btnAttackTips = transform.Find("propertypanel/basic/GJvalue").GetComponent<Button>();
        btnLifeTips = transform.Find("propertypanel/basic/SMvalue").GetComponent<Button>();
        btnCultivationTips = transform.Find("propertypanel/basic/XWvalue").GetComponent<Button>();
        btnComprehendTips = transform.Find("propertypanel/basic/WXvalue").GetComponent<Button>();
        btnDefenseTips = transform.Find("propertypanel/basic/WLFYvalue").GetComponent<Button>();
        btnMDefenseTips = transform.Find("propertypanel/basic/MFFYvalue").GetComponent<Button>();
        btnCarryLevTips = transform.Find("propertypanel/basic/XDDJvalue").GetComponent<Button>();
        btnExpTips = transform.Find("propertypanel/basic/Exp").GetComponent<Button>();
        btnEnergyTips = transform.Find("propertypanel/basic/Tili").GetComponent<Button>();
        btnLifeTimeTips = transform.Find("propertypanel/basic/life").GetComponent<Button>();
        btnStrengthAptitueTips = transform.Find("propertypanel/Detail/LLZZ").GetComponent<Button>();
        btnIntelligenceAptitueTips = transform.Find("propertypanel/Detail/ZLZZ").GetComponent<Button>();
        btnDexterityAptitueTips = transform.Find("propertypanel/Detail/MJZZ").GetComponent<Button>();
        btnConstitutionAptitueTips = transform.Find("propertypanel/Detail/TLZZ").GetComponent<Button>();
        btnStrengthTips = transform.Find("propertypanel/Detail/LL").GetComponent<Button>();
        btnIntelligenceTips = transform.Find("propertypanel/Detail/ZL").GetComponent<Button>();
        btnDexterityTips = transform.Find("propertypanel/Detail/MJ").GetComponent<Button>();
        btnConstitutionTips = transform.Find("propertypanel/Detail/TL").GetComponent<Button>();
        btnPHHitTips = transform.Find("propertypanel/Detail/WLMZ").GetComponent<Button>();
        btnMHitTips = transform.Find("propertypanel/Detail/MFMZ").GetComponent<Button>();
        btnPHDogeTips = transform.Find("propertypanel/Detail/WLSB").GetComponent<Button>();
        btnMDogeTips = transform.Find("propertypanel/Detail/MFSB").GetComponent<Button>();
        btnPHCritTips = transform.Find("propertypanel/Detail/WLBJ").GetComponent<Button>();
        btnMCritTips = transform.Find("propertypanel/Detail/MFBJ").GetComponent<Button>();
        // Ties pet data events in the UI group to the redraw methods, with the subscription bound
        // to this gameObject.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_UpdateRolePetExpData, LogicEventName.GROUP_UI, showExpUpdatePanel);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_UpdateRolePetHuoliData, LogicEventName.GROUP_UI, showHuoliUpdatePanel);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_UpdateRolePetLifeData, LogicEventName.GROUP_UI, showLifeUpdatePanel);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_UpdateRolePetData, LogicEventName.GROUP_UI, petUpgradeCallBack);
        // This event carries the pet's database id and its new name, and is handled by
        // petNewNameCallBack.
        MonoEventManager.Subscribe<int, string>(gameObject, LogicEventName.EVE_PetNewName, LogicEventName.GROUP_UI, petNewNameCallBack);
        // Station changes arrive through LogicEvnetSystem with an object[] payload, handled by
        // setPetStation.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_PetChangeStation, new LogicEvnetSystem.LogicEventAction(setPetStation));

        LanguagesManager.Instance.OnLoadSprite(this.PetType, "pet", "N_tubiao", false, false);

        // Must match the limit in Start's onValidateInput delegate. The hint text and the
        // validator read separate copies of this value.
        int MitaNameMaxLen = 10;
        tips.text = string.Format(GameGlobal.GetLang("请输入新的宠物名称, 最多输入{0}个字符"),MitaNameMaxLen);
    }

    /// <summary>
    /// Hides the three click catchers only when propertypanelPopupClose is currently active, then
    /// always asks PopupView to hide. The null check covers calls that arrive before Awake has
    /// assigned it.
    /// </summary>
    public void HideTips()
    {
        if (propertypanelPopupClose != null && propertypanelPopupClose.gameObject.activeSelf)
        {
            propertypanelPopupClose.gameObject.SetActive(false);
            UIBodyPopupClose.gameObject.SetActive(false);
            PopupClose.gameObject.SetActive(false);
        }
        Singleton<PopupView>.Instance.HidePopup();
    }



    /// <summary>
    /// Resets the panel index first so that turning Basic on below is treated as no change and
    /// redraws nothing.
    /// </summary>
    void Start()
    {
        currentShowPanelType = 0;

        Basic.onValueChanged.AddListener(delegate (bool isOn)
        {
            HideTips();
            ShowCurrentPropertyPanel(isOn, 0);
        });

        EventTriggerListener.Get(Basic.gameObject).onClick = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
        // Set before the Detail listener is added, so Detail's own value change from this
        // assignment is not observed.
        Basic.isOn = true;
        Detail.onValueChanged.AddListener(delegate (bool isOn)
        {
            HideTips();
            ShowCurrentPropertyPanel(isOn, 1);
        });

        EventTriggerListener.Get(Detail.gameObject).onClick = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };

        FashengButton.onClick.AddListener(showFashengPanel);
        AdjustButton.onClick.AddListener(AdjustBattleMember);
        // Returning '\0' rejects the typed character. The length check measures the existing text
        // plus the new character with LanguagesManager.JudeNameLengthByBytes, and any character
        // that would push the measure past 10 is refused.
        nameTex.onValidateInput += delegate (string text, int charIndex, char addedChar)
        {
            int MitaNameMaxLen = 10;
            if(LanguagesManager.JudeNameLengthByBytes(text+ addedChar)>MitaNameMaxLen)
            {
                return '\0';
            }
            else
            {
                return addedChar;
            }
        };

        btnQualityTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_QUALITY, btnQualityTips.transform.localPosition);
        });
        btnStageTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_STAGE, btnStageTips.transform.localPosition);
        });
        // Chooses the tip by gender: 0 uses AT_PET_GENDER and any other value uses
        // AT_PET_HERMAPHRODITE. The position comes from the RectTransform's anchoredPosition
        // instead of localPosition.
        btnSexTips.onClick.AddListener(() =>
        {
            int tipsindex = 0;
            if (PetManager.CurrentActionPet.ClientPetData.gender == 0)
            {
                tipsindex = (int)AT_TYPE.AT_PET_GENDER;
            }
            else
            {
                tipsindex = (int)AT_TYPE.AT_PET_HERMAPHRODITE;
            }
            OnClickAttr(tipsindex, btnSexTips.rectTransform().anchoredPosition);
        });
        btnCharacterTips.onClick.AddListener(() =>
        {
            // The Vector3 sum is cast to Vector2, dropping z. For example, a button at (100, -40,
            // 0) opens its tip at (420, -40).
            OnClickAttr((int)AT_TYPE.AT_PET_CHARACTER, (Vector2)(btnCharacterTips.transform.localPosition + _attributeTipsOffset));
        });
        btnBasicAptitueTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_APTITUDE, (Vector2)(btnBasicAptitueTips.transform.localPosition + _attributeTipsOffset));
        });
        btnDetailAptitueTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_APTITUDE, (Vector2)(btnDetailAptitueTips.transform.localPosition + _attributeTipsOffset));
        });
        btnGrowthTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_GROWTH, (Vector2)(btnGrowthTips.transform.localPosition + _attributeTipsOffset));
        });
        // AttackType 0 picks the physical attack-type tip and any other value picks the magic one,
        // matching the text written by refreshCurrentPetBasicInfo.
        btnAttackTips.onClick.AddListener(() =>
        {
            int tipsindex = 0;
            if (PetManager.CurrentActionPet.AttackType == 0)
            {
                tipsindex = (int)AT_TYPE.AT_PET_ATTACKTYPE_PHYSIC;
            }
            else
            {
                tipsindex = (int)AT_TYPE.AT_PET_ATTACKTYPE_MAGIC;
            }
            OnClickAttr(tipsindex, (Vector2)(btnAttackTips.transform.localPosition + _attributeTipsOffset));
        });
        btnLifeTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_LIFE, (Vector2)(btnLifeTips.transform.localPosition + _attributeTipsOffset));
        });
        btnCultivationTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_CULTIVATION, (Vector2)(btnCultivationTips.transform.localPosition + _attributeTipsOffset));
        });
        btnComprehendTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_COMPREHEND, (Vector2)(btnComprehendTips.transform.localPosition + _attributeTipsOffset));
        });
        btnDefenseTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_PHYSIC_DEFENSE, (Vector2)(btnDefenseTips.transform.localPosition + _attributeTipsOffset));
        });
        btnMDefenseTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_MAGIC_DEFENSE, (Vector2)(btnMDefenseTips.transform.localPosition + _attributeTipsOffset));
        });
        btnCarryLevTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_MAX_LEVEL, (Vector2)(btnCarryLevTips.transform.localPosition + _attributeTipsOffset));
        });
        btnExpTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_EXP, (Vector2)(btnExpTips.transform.localPosition + _attributeTipsOffset));
        });
        btnEnergyTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_ENERGY, (Vector2)(btnEnergyTips.transform.localPosition + _attributeTipsOffset));
        });
        btnLifeTimeTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_LIFETIME, (Vector2)(btnLifeTimeTips.transform.localPosition + _attributeTipsOffset));
        });
        btnStrengthAptitueTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_STRENGTH_APTITUE, (Vector2)(btnStrengthAptitueTips.transform.localPosition + _attributeTipsOffset));
        });
        btnIntelligenceAptitueTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_INTELLIGENCE_APTITUE, (Vector2)(btnIntelligenceAptitueTips.transform.localPosition + _attributeTipsOffset));
        });
        btnDexterityAptitueTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_DEXTERITY_APTITUE, (Vector2)(btnDexterityAptitueTips.transform.localPosition + _attributeTipsOffset));
        });
        btnConstitutionAptitueTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_CONSTITUTION_APTITUE, (Vector2)(btnConstitutionAptitueTips.transform.localPosition + _attributeTipsOffset));
        });
        btnStrengthTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_STRENGTH, (Vector2)(btnStrengthTips.transform.localPosition + _attributeTipsOffset));
        });
        btnIntelligenceTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_INTELLIGENCE, (Vector2)(btnIntelligenceTips.transform.localPosition + _attributeTipsOffset));
        });
        btnDexterityTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_DEXTERITY, (Vector2)(btnDexterityTips.transform.localPosition + _attributeTipsOffset));
        });
        btnConstitutionTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_CONSTITUTION, (Vector2)(btnConstitutionTips.transform.localPosition + _attributeTipsOffset));
        });
        btnPHHitTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_PHYSIC_HIT, (Vector2)(btnPHHitTips.transform.localPosition + _attributeTipsOffset));
        });
        btnMHitTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_MAGIC_HIT, (Vector2)(btnMHitTips.transform.localPosition + _attributeTipsOffset));
        });
        btnPHDogeTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_PHYSIC_DODGE, (Vector2)(btnPHDogeTips.transform.localPosition + _attributeTipsOffset));
        });
        btnMDogeTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_MAGIC_DODGE, (Vector2)(btnMDogeTips.transform.localPosition + _attributeTipsOffset));
        });
        btnPHCritTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_PHYSIC_CRIT, (Vector2)(btnPHCritTips.transform.localPosition + _attributeTipsOffset));
        });
        btnMCritTips.onClick.AddListener(() =>
        {
            OnClickAttr((int)AT_TYPE.AT_PET_MAGIC_CRIT, (Vector2)(btnMCritTips.transform.localPosition + _attributeTipsOffset));
        });
    }

    /// <summary>
    /// Runs every time the screen is shown: both popups start closed, and the pet effect is turned
    /// back on in case a popup hid it before the screen was closed.
    /// </summary>
    private void OnEnable()
    {
        petZizhiTipsView.gameObject.SetActive(false);
        petNameFixPanel.gameObject.SetActive(false);
        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowPetEffect, true);
    }

    /// <summary>
    /// Hands the current model back to GlobalMethod. cuPetObj is null if no load has finished or
    /// the last load failed.
    /// </summary>
    public void OnExit()
    {
        GlobalMethod.RecyclePet3dModel(cuPetObj);
    }

    /// <summary>
    /// Full redraw for the current pet. It does nothing when there is no current pet, and otherwise
    /// closes any open tip, reloads the model, then fills both property panels, the skill slots and
    /// the combat power, whichever tab is visible.
    /// </summary>
    public void RefreshCurrentPanelInfo()
    {
        if (PetManager.CurrentActionPet == null)
        {
            return;
        }
        HideTips();
        createrCurrentPet3DModel();
        refreshCurrentPetBasicInfo();
        refreshCurrentPetDetailInfo();
        refurbishSkillInfo();
        refurbishFight();
    }

    /// <summary>
    /// Plays the click sound and pushes an attribute tip view built from the AT_TYPE index and
    /// position, with no extra content.
    /// </summary>
    private void OnClickAttr(int index, Vector2 pos)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        RoleInfoAttributeTipsView.Par pA = new RoleInfoAttributeTipsView.Par();
        pA.index = index;
        pA.pos = pos;
        pA.m_ExtraContent = string.Empty;
        UISystem.Push(new RoleInfoAttributeTipsViewContext(pA));
    }
    
    /// <summary>
    /// Hides the pet effect while the help view is open. The text comes from the system parameter
    /// petzizhitips passed through GetLang. Literal backslash-n pairs in that text are turned into
    /// real line breaks, and if the parameter is absent a fixed localised message is shown instead.
    /// </summary>
    private void showZizhiTipsView()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        HideTips();
        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowPetEffect, false);
        petZizhiTipsView.gameObject.SetActive(true);
        Text tips = petZizhiTipsView.Find("txt_help").GetComponent<Text>();

        if(GameGlobal.GetSystemParamByName("petzizhitips") != null)
        {
           string content = GameGlobal.GetLang(GameGlobal.GetSystemParamByName("petzizhitips"));
           tips.text = content.Replace("\\n", "\n");
        }
        else
        {
            tips.text = GameGlobal.GetLang("请去更新配置文件，更新完成记得打包哦");
        }
    }

    /// <summary>
    /// Reverses showZizhiTipsView: the effect is shown again and the view is deactivated.
    /// </summary>
    private void closeZizhiTipsView()
    {
        HideTips();
        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowPetEffect, true);
        petZizhiTipsView.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills every skill slot from the pet's skills list starting at list element 1. For example,
    /// skills [0, 101, 205] with four slots give slot data [101, 205, 0, 0]. A null list leaves all
    /// slots at 0, and skills beyond the slot count are dropped. The delegate forwards whatever
    /// SkillItem it receives to SetSkillProperty.
    /// </summary>
    void refurbishSkillInfo()
    {
        if (PetManager.CurrentActionPet == null || PetManager.CurrentActionPet.ClientPetData == null)
        {
            return;
        }
        if (skillItems == null)
        {
            return;
        }
        List<int> currentPetSkill = PetManager.CurrentActionPet.ClientPetData.skills;
        int maxSkillCount = skillItems.Length;
        int[] cuSkillItemData = new int[maxSkillCount];


        if (currentPetSkill != null)
        {
            for (int index = 1; index < currentPetSkill.Count; index++)
            {
                if (index - 1 < cuSkillItemData.Length)
                {
                    cuSkillItemData[index - 1] = currentPetSkill[index];//由于一号位空缺始终为0
                }
            }
        }
        for (int len = 0; len < cuSkillItemData.Length; len++)
        {
            skillItems[len].RefurbishItem(cuSkillItemData[len], delegate (SkillItem item)
            { 
                SetSkillProperty(item); 

            });
        }
    }

    /// <summary>
    /// Writes the basic tab from ClientPetData and PetManager lookups, refreshes the three bars,
    /// and relabels the adjust button. The pet counts as deployed when its DbID equals the role's
    /// PetDbID or ReadyBattlePetID, the same test AdjustBattleMember uses.
    /// </summary>
    private void refreshCurrentPetBasicInfo()
    {
        if (PetManager.CurrentActionPet == null || PetManager.CurrentActionPet.ClientPetData == null)
        {
            return;
        }
        if (PetManager.CurrentActionPet.ClientPetData.MythicalType == 1)
        {
            PetType.gameObject.SetActive(false);
        }
        else
        {
            PetType.gameObject.SetActive(true);
        }
        PetLevel.text = "LV." + PetManager.CurrentActionPet.ClientPetData.Level;
        PetName.text = GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName);

        PetPJ.LoadSprite(atlasPath, PetManager.GetPetQualityIconName(PetManager.CurrentActionPet.ClientPetData.quality), true, null, false);
        PetModel.text = PetManager.GetPetPinJieInfo(PetManager.CurrentActionPet.ClientPetData.stage);
        PetSex.LoadSprite(atlasPath, PetManager.GetPetSexIconName(PetManager.CurrentActionPet.ClientPetData.gender), true, null, false);
        refurbishFight();
        PetCharacter.text = PetManager.GetPetCharacterDest(PetManager.CurrentActionPet.ClientPetData.charactertype) + "  " + PetManager.GetCurrentPetTypeValue(PetManager.CurrentActionPet.ClientPetData.PetType);
        CharacterTips.onClick.AddListener(CharacterTipsEvent);
        GlobalMethod.SetCurrentPetStarStation(ZizhiStar, PetManager.CurrentActionPet.ClientPetData.aptitude_lev);
        float growth = (float)(PetManager.CurrentActionPet.ClientPetData.growth);
        // The growth category text is wrapped in full-width brackets and coloured, then appended
        // to the raw value. A growth of 1.2 whose category text is X displays "1.2（X）" with the
        // bracketed part in colour.
        string strGrowth = "（" + PetManager.GetCurrentPetGrownthType(PetManager.CurrentActionPet.ClientPetData.PetTemplateID,growth,PetManager.CurrentActionPet.ClientPetData.stage) + "）";
        strGrowth = string.Format("<color=#71D3AAFF>{0}</color>", strGrowth);
        GrownValue.text = PetManager.CurrentActionPet.ClientPetData.growth.ToString() + strGrowth;
        attckTypeValue.text = PetManager.GetCurrentPetAttackTypeValue(PetManager.CurrentActionPet.AttackType);
        AttackValue.text = PetManager.GetCurrentPetAttackValue(PetManager.CurrentActionPet);
        LifeValue.text = (PetManager.CurrentActionPet.ClientPetData.MaxHP).ToString();

        PhysicalDefense.text = PetManager.CurrentActionPet.ClientPetData.Defense.ToString();
        XiuweiValue.text = PetManager.CurrentActionPet.ClientPetData.cultivation.ToString();
        MagicDefense.text = PetManager.CurrentActionPet.ClientPetData.MDefense.ToString();
        WuxingValue.text = PetManager.CurrentActionPet.ClientPetData.comprehend.ToString();
        // TakeLevel shows the pet's PetCanBeInvitedLevel.
        TakeLevel.text = PetManager.CurrentActionPet.PetCanBeInvitedLevel.ToString();

        refreshBarPanelInfo();

        // A deployed pet gets the 休息 label and any other pet gets 上阵调整. setPetStation later keeps
        // this label in step with station-change events.
        if (PetManager.CurrentActionPet.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.PetDbID || PetManager.CurrentActionPet.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID)
        {
            AdjustButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("休息");
        }
        else
        {
            AdjustButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("上阵调整");
        }
    }

    /// <summary>
    /// Label is the localised prefix, a colon, then totalcombatforce.
    /// </summary>
    void refurbishFight()
    {
        PetFightValue.text = GameGlobal.GetLang("总战力") + ":" + PetManager.CurrentActionPet.ClientPetData.totalcombatforce;
    }

    /// <summary>
    /// t[0] is the pet's database id and t[1] its old station, both unboxed as int. For the pet on
    /// screen, old station 0 or 2 sets the 休息 label and 1 sets 上阵调整; any other value leaves the
    /// label as it is. An event for a different pet sets 上阵调整.
    /// </summary>
    private void setPetStation(LogicEventType e, object[] t)
    {
        int dbid = (int)t[0];
        int oldStation = (int)t[1];
        if (PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData != null)
        {
            if (PetManager.CurrentActionPet.ClientPetData.DbID == dbid)
            {
                switch (oldStation)
                {
                    case 0:
                    case 2:
                        AdjustButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("休息");
                        break;
                    case 1:
                        AdjustButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("上阵调整");
                        break;
                }
            }
            else
            {
                AdjustButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("上阵调整");
            }
        }
    }

    /// <summary>
    /// Set by the model-load callback. Update, OnClickModel and DragModel act on these.
    /// </summary>
    GameObject cuPetObj;
    Animator petAnimator;

    /// <summary>
    /// Clears cuPetObj before requesting the new model, so Update and DragModel ignore the old one
    /// until the load callback assigns the result. The callback stores the result even when it is
    /// missing, then logs and stops before reading its Animator.
    /// </summary>
    void createrCurrentPet3DModel()
    {
        PetTrans = transform.Find("showpanel/DZ").transform;
        cuPetObj = null;

        GlobalMethod.CreatPet3dModel(PetManager.CurrentActionPet.ClientPetData.ModelID, PetTrans, 100, new Vector3(0, 0, -170), (GameObject go) =>
        {
            cuPetObj = go;
            if (!go)
            {
                NKDebugTool.LogError("宠物模型加载失败");
                return;
            }
            petAnimator = cuPetObj.GetComponent<Animator>();

            EventTriggerListener.Get(cuPetObj.gameObject).onClick = (GameObject o) =>
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
            };
        }); 

        // The DragArea is found beside the DZ mount, and its click and drag events are hooked to
        // the model handlers each time the model is rebuilt.
        _dragArea = PetTrans.parent.Find("DragArea").GetComponent<UiItemControl>();
        _dragArea.ClickUiItem += OnClickModel;
        _dragArea.ItemDragBegin += DragModelBegin;
        _dragArea.ItemDrag += DragModel;
    }

    /// <summary>
    /// animState starts at StandForAttack, the enum's zero value. OnClickModel and Update move it
    /// between Attack and StandForRotate.
    /// </summary>
    enum petAnimState
    {
        StandForAttack,
        StandForRotate,
        Attack,
        Rotate
    }

    float _holdTime;
    float _standTime = 3f;
    float _rotationTime = 3f;
    /// <summary>
    /// Seconds the attack animation plays before Update cross-fades back to Stand.
    /// </summary>
    float _atackTime = .5f;
    petAnimState animState;
    private int rotationDirection = 1;

    /// <summary>
    /// While in Attack, adds frame time until it reaches _atackTime (0.5 s, about 30 frames at 60
    /// fps). It then blends to Stand over 0.15 s, switches to StandForRotate and clears the timer.
    /// </summary>
    void Update()
    {
        if (cuPetObj != null)
        {
            if (animState == petAnimState.Attack)
            {
                _holdTime += Time.deltaTime;
                if (_holdTime >= _atackTime)
                {
                    petAnimator.CrossFade("Stand", .15f);
                    animState = petAnimState.StandForRotate;
                    _holdTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Clicks during an attack are ignored, so the animation is not restarted mid-swing. Otherwise
    /// it blends into Attack01 and restarts the timer that Update watches.
    /// </summary>
    private void OnClickModel(UiItemControl itemControl)
    {
        if (animState == petAnimState.Attack)
        {
            return;
        }
        petAnimator.CrossFade("Attack01", .15f);
        animState = petAnimState.Attack;
        _holdTime = 0;

    }

    /// <summary>
    /// Only horizontal movement matters: -0.5 × dx × 2 gives -dx degrees of yaw, so a 30-pixel drag
    /// to the right turns the model -30°. The start point moves to the current position on every
    /// event, so each rotation uses only the movement since the last event.
    /// </summary>
    private void DragModel(PointerEventData eventdata)
    {
        if (cuPetObj)
        {
            Vector2 deltaPos;
            deltaPos = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
            _dragStartPos = eventdata.position;
            cuPetObj.transform.localRotation = Quaternion.Euler(0f, -0.5F * deltaPos.x * 2, 0f) * cuPetObj.transform.localRotation;
        }
    }

    /// <summary>
    /// Sets the drag anchor so the first DragModel delta is measured from where the drag began.
    /// </summary>
    private void DragModelBegin(PointerEventData eventdata)
    {
        _dragStartPos = eventdata.position;
    }

    /// <summary>
    /// Fills the detail tab. Aptitude indices 0 to 3 go to LL, ZL, MJ and TL, with values truncated
    /// by the int cast, so 1234.9 shows as 1234. SX indices 0 to 3 fill Power, Minjie, Smart and
    /// Tili in that order.
    /// </summary>
    void refreshCurrentPetDetailInfo()
    {
        if (PetManager.CurrentActionPet == null || PetManager.CurrentActionPet.ClientPetData == null)
        {
            return;
        }
        GlobalMethod.SetCurrentPetStarStation(detailStar, PetManager.CurrentActionPet.ClientPetData.aptitude_lev);
        LLZZvalue.text = ((int)PetManager.GetCurrentZZValue(0)).ToString();
        ZLZZvalue.text = ((int)PetManager.GetCurrentZZValue(1)).ToString();
        MJZZvalue.text = ((int)PetManager.GetCurrentZZValue(2)).ToString();
        TLZZvalue.text = ((int)PetManager.GetCurrentZZValue(3)).ToString();
        float valueChanged = 0f;
        valueChanged = PetManager.GetZZValueChanged(0);
        if (valueChanged != 0)
        {
            // The change is a fraction shown as a percentage with two decimals, so 0.125 displays
            // as "(+12.50%)".
            LLZZvalueAdded.text = "(+" + (valueChanged * 100).ToString("0.00") + "%)";
            LLZZvalueAdded.gameObject.SetActive(true);
        }
        else
        {
            LLZZvalueAdded.gameObject.SetActive(false);
        }

        valueChanged = PetManager.GetZZValueChanged(1);
        if (valueChanged != 0)
        {
            ZLZZvalueAdded.text = "(+" + (valueChanged * 100).ToString("0.00") + "%)";
            ZLZZvalueAdded.gameObject.SetActive(true);
        }
        else
        {
            ZLZZvalueAdded.gameObject.SetActive(false);
        }

        valueChanged = PetManager.GetZZValueChanged(2);
        if (valueChanged != 0)
        {
            MJZZvalueAdded.text = "(+" + (valueChanged * 100).ToString("0.00") + "%)";
            MJZZvalueAdded.gameObject.SetActive(true);
        }
        else
        {
            MJZZvalueAdded.gameObject.SetActive(false);
        }

        valueChanged = PetManager.GetZZValueChanged(3);
        if (valueChanged != 0)
        {
            TLZZvalueAdded.text = "(+" + (valueChanged * 100).ToString("0.00") + "%)";
            TLZZvalueAdded.gameObject.SetActive(true);
        }
        else
        {
            TLZZvalueAdded.gameObject.SetActive(false);
        }

        Power.text = PetManager.GetCurrentSXValue(0).ToString();
        Minjie.text = PetManager.GetCurrentSXValue(1).ToString();
        Smart.text = PetManager.GetCurrentSXValue(2).ToString();
        Tili.text = PetManager.GetCurrentSXValue(3).ToString();
        PhysicalHit.text = PetManager.CurrentActionPet.ClientPetData.PHHit.ToString();
        MagicHit.text = PetManager.CurrentActionPet.ClientPetData.MHit.ToString();
        PhysicalShanbi.text = PetManager.CurrentActionPet.ClientPetData.PHDoge.ToString();
        MagicShanbi.text = PetManager.CurrentActionPet.ClientPetData.MHDoge.ToString();
        PhysicBoom.text = PetManager.CurrentActionPet.ClientPetData.PHCrit.ToString();
        MagicBoom.text = PetManager.CurrentActionPet.ClientPetData.MHCrit.ToString();
    }

    void UpgrateCurrentPet()
    {
    }


    /// <summary>
    /// Shows a localised message box. Button 1 plays a confirm sound when there is only one button
    /// and a cancel sound otherwise. Button 2 opens the item panel for index 0, 1 or 2, or starts a
    /// release for index 4; any other index does nothing.
    /// </summary>
    void showPopPanel(string title, string content, string[] btn, int index = 0)
    {
        HintMsgView.ShowMessageBox(GameGlobal.GetLang(title), content, btn, delegate (int i)
        {
            switch (i)
            {
                case 1:
                    if (btn.Length == 1)
                    {
                        GlobalMethod.PlayUISound("ui_5", "ui");
                    }
                    else
                    {
                        GlobalMethod.PlayUISound("ui_8", "ui");
                    }
                    break;
                case 2:
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    if (index == 0)
                    {
                        showPropertyItemPanel(0);
                    }
                    else if (index == 1)
                    {
                        showPropertyItemPanel(1);
                    }
                    else if (index == 2)
                    {
                        showPropertyItemPanel(2);
                    }
                    else if (index == 4)
                    {
                        releaveCurrentPet();
                    }
                    break;
                case 3:
                    break;
            }
        });
    }

    /// <summary>
    /// Redraws everything except the model after pet data changes, then pushes the updated pet into
    /// the selected list entry.
    /// </summary>
    private void petUpgradeCallBack()
    {
        if (PetManager.CurrentActionPet == null || PetManager.CurrentActionPet.ClientPetData == null)
        {
            return;
        }
        refreshCurrentPetBasicInfo();
        refreshCurrentPetDetailInfo();
        refurbishSkillInfo();
        refurbishFight();
        PetManager.CurrentSelectPetItem.UpdateCurrentPetItemData(PetManager.CurrentActionPet);
    }

    /// <summary>
    /// Publishes the item type (0 exp, 1 Huoli, 2 life, as the plus buttons use them) for whichever
    /// view handles item use.
    /// </summary>
    void showPropertyItemPanel(int itemType)
    {
        LogicEvnetSystem.Publish(LogicEventName.EVE_ApplyPetPropertyItem, LogicEventName.GROUP_UI, itemType);      
    }

    /// <summary>
    /// Clamps vitality down to PetMaxHuoli in the shared pet data itself, then draws it. A vitality
    /// of 120 with a max of 100 is stored as 100 and shows a full bar with the text "100/100".
    /// </summary>
    void showHuoliUpdatePanel()
    {
        currentWholeHuoli = PetManager.CurrentActionPet.PetMaxHuoli;
        if (PetManager.CurrentActionPet.ClientPetData.vitality >= currentWholeHuoli)
        {
            PetManager.CurrentActionPet.ClientPetData.vitality = currentWholeHuoli;
        }
        HuoliBar.size = PetManager.CurrentActionPet.ClientPetData.vitality / (float)(currentWholeHuoli);
        HuoliBar.transform.parent.Find("Text").GetComponent<Text>().text = PetManager.CurrentActionPet.ClientPetData.vitality.ToString() + "/" + currentWholeHuoli.ToString();
    }

    /// <summary>
    /// Same clamp-then-draw for lifetime against PetMaxLife, also writing the clamped value back
    /// into ClientPetData.
    /// </summary>
    void showLifeUpdatePanel()
    {
        if (PetManager.CurrentActionPet.ClientPetData.lifetime >= PetManager.CurrentActionPet.PetMaxLife)
        {
            PetManager.CurrentActionPet.ClientPetData.lifetime = PetManager.CurrentActionPet.PetMaxLife;
        }
        LifeBar.size = PetManager.CurrentActionPet.ClientPetData.lifetime / (float)(PetManager.CurrentActionPet.PetMaxLife);
        LifeBar.transform.parent.Find("Text").GetComponent<Text>().text = PetManager.CurrentActionPet.ClientPetData.lifetime.ToString() + "/" + PetManager.CurrentActionPet.PetMaxLife.ToString();
    }

    /// <summary>
    /// Exp is not clamped. An exp of 250 with PetUpgradeExp 1000 gives a size of 0.25 and the text
    /// "250/1000". The Huoli bar is redrawn too, since an exp event also refreshes it.
    /// </summary>
    void showExpUpdatePanel()
    {
        currentWholeExp = PetManager.CurrentActionPet.PetUpgradeExp;
        ExpBar.size = PetManager.CurrentActionPet.ClientPetData.exp / (float)(currentWholeExp);
        ExpBar.transform.parent.Find("Text").GetComponent<Text>().text = PetManager.CurrentActionPet.ClientPetData.exp.ToString() + "/" + currentWholeExp.ToString();
        showHuoliUpdatePanel();
    }

    /// <summary>
    /// A deployed pet (active or ready) is sent station 1 through the network manager. Any other
    /// pet opens the adjust view. The button label changes later through the station event.
    /// </summary>
    void AdjustBattleMember()
    {

        HideTips();
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (PetManager.CurrentActionPet.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.PetDbID || PetManager.CurrentActionPet.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID)
        {
            GameNetworkManager.SetCurrentPetStation(PetManager.CurrentActionPet.ClientPetData.DbID, 1);
        }
        else
        {
           UISystem.Push(new PetAdjustContext(PetState.Adjust));
        }
    }

    /// <summary>
    /// NPC id used both for the name in the release hint and for auto-pathing in FangshengCallBack.
    /// </summary>
    int _fangShengNpcId = 128;
    /// <summary>
    /// Release entry point with ordered gates: a pet in the PFT_ADULT breeding state, or a deployed
    /// pet, gets a hint and stops. Then a pet with MythicalType 2 or a level at or above
    /// PetFreeLevelLimit, when PetManager.PetMythicalTypeFasheng is false, gets a link box pointing
    /// to the NPC. Every other pet gets a confirm box.
    /// </summary>
    void showFashengPanel()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        HideTips();
        // int.Parse throws if the PetFreeLevelLimit config value is not an integer.
        int scLevel = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["PetFreeLevelLimit"].Value);

#region 宠物放生状态限制

        if (PetManager.CurrentActionPet.ClientPetData.IsInFetation == (int)PET_FETATION_TYPE.PFT_ADULT)
        {
            HintMsgView.Hint(String.Format(GameGlobal.GetLang("【{0}】正在繁育中，无法放生"), GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName)));
            return;
        }
#endregion
        if (PetManager.CurrentActionPet.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.PetDbID ||
            PetManager.CurrentActionPet.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID)
        {
            HintMsgView.Hint(GameGlobal.GetLang("出战或助战中的宠物无法放生！"));
            return;
        }
        // For example, with a limit of 50, a level-60 pet is redirected to the NPC while the flag
        // is false, and reaches the plain confirm box when it is true.
        if (PetManager.CurrentActionPet.ClientPetData.MythicalType == 2 || PetManager.CurrentActionPet.ClientPetData.Level >= scLevel)
        {
            if (!PetManager.PetMythicalTypeFasheng)
            {
                // Stops the CallPet progress bar before the dialog opens.
                if (MainUI_ProgressBar.currentBarType == MainUI_ProgressBar.BarType.CallPet)
                {
                    LogicEvnetSystem.Publish(LogicEventName.EVE_StopProgressBar, LogicEventName.GROUP_UI);
                }

                string[] btnLongtext = new string[]
                {
                    GameGlobal.GetLang("确定"),
                };

                string strNpcName = DataTableManager.Get<ConfigNPCs>().GetNPCNameByID(_fangShengNpcId);

                // Rich text with an anchor whose href is "link", wrapping the coloured NPC name
                // and fixed coordinates. ShowLinkMessageBox is given FangshengCallBack as the link
                // handler.
                string ddname = string.Format("{0}<a href={1}><color=#71D3AAFF>[{2},{3}:82,64]</color></a>{4}", GameGlobal.GetLang("您确定？如此珍贵的宠物请到"), "link", GameGlobal.GetLang(strNpcName), GameGlobal.GetLang("坐标"), GameGlobal.GetLang("处进行放生操作吧"));
                HintMsgView.ShowLinkMessageBox(GameGlobal.GetLang("提示"), ddname, btnLongtext, delegate (int i)
                {
                    switch (i)
                    {
                        case 1:
                            GlobalMethod.PlayUISound("ui_5", "ui");
                            break;
                        case 2:
                            GlobalMethod.PlayUISound("ui_5", "ui");
                            break;
                    }
                }, FangshengCallBack, "default", false, 0, 0, true);
                return;
            }
        }
        if (MainUI_ProgressBar.currentBarType == MainUI_ProgressBar.BarType.CallPet)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_StopProgressBar, LogicEventName.GROUP_UI);
        }
        string[] btn = new string[]
        {
            GameGlobal.GetLang("确定"),
            GameGlobal.GetLang("取消"),
        };
        string ddtext = DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetFreeText");

        // Buttons are listed confirm then cancel, so callback index 1 releases the pet and index 2
        // only plays the cancel sound.
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), ddtext, btn, delegate (int i)
        {
            switch (i)
            {
                case 1:
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    releaveCurrentPet();
                    break;
                case 2:
                    GlobalMethod.PlayUISound("ui_8", "ui");
                    break;
            }
        });
    }

    /// <summary>
    /// Repeats the MythicalType/level redirect so that callers which skip showFashengPanel, such as
    /// showPopPanel index 4, still send such pets to the NPC. Otherwise it sends the drop request
    /// for the pet's DbID.
    /// </summary>
    void releaveCurrentPet()
    {
        int scLevel = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["PetFreeLevelLimit"].Value);
        if (PetManager.CurrentActionPet.ClientPetData.MythicalType == 2 || PetManager.CurrentActionPet.ClientPetData.Level >= scLevel)
        {
            if (!PetManager.PetMythicalTypeFasheng)
            {
                if (MainUI_ProgressBar.currentBarType == MainUI_ProgressBar.BarType.CallPet)
                {
                    LogicEvnetSystem.Publish(LogicEventName.EVE_StopProgressBar, LogicEventName.GROUP_UI);
                }

                string[] btnLongtext = new string[]
                {
                    GameGlobal.GetLang("确定"),
                };

                string strNpcName = DataTableManager.Get<ConfigNPCs>().GetNPCNameByID(_fangShengNpcId);

                string ddname = string.Format("{0}<a href={1}><color=#71D3AAFF>[{2},{3}:82,64]</color></a>{4}", GameGlobal.GetLang("您确定？如此珍贵的宠物请到"), "link", GameGlobal.GetLang(strNpcName), GameGlobal.GetLang("坐标"), GameGlobal.GetLang("处进行放生操作吧"));
                HintMsgView.ShowLinkMessageBox(GameGlobal.GetLang("提示"), ddname, btnLongtext, delegate (int i)
                {
                    switch (i)
                    {
                        case 1:
                            GlobalMethod.PlayUISound("ui_5", "ui");
                            break;
                        case 2:
                            GlobalMethod.PlayUISound("ui_5", "ui");
                            break;
                    }
                }, FangshengCallBack, "default", false, 0, 0, true);

                return;
            }
        }
        GameNetworkManager.PetDropAction(PetManager.CurrentActionPet.ClientPetData.DbID);

    }

    /// <summary>
    /// Off events are ignored, so each switch is handled once by the toggle that turns on. Choosing
    /// the already visible index does nothing. Otherwise only the chosen PropertyPanel entry stays
    /// active and that tab is redrawn; for example, Detail turning on shows entry 1, hides entry 0
    /// and calls refreshCurrentPetDetailInfo.
    /// </summary>
    void ShowCurrentPropertyPanel(bool isOn, int showindex)
    {
        if (isOn)
        {
            if (showindex == currentShowPanelType)
            {
                return;
            }

            currentShowPanelType = showindex;

            for (int index = 0; index < PropertyPanel.Count; index++)
            {
                if (index == currentShowPanelType)
                {
                    PropertyPanel[index].gameObject.SetActive(true);
                }
                else
                {
                    PropertyPanel[index].gameObject.SetActive(false);
                }
            }
            if (currentShowPanelType == 0)
            {
                refreshCurrentPetBasicInfo();
            }
            else if (currentShowPanelType == 1)
            {
                refreshCurrentPetDetailInfo();
            }
        }
    }

    /// <summary>
    /// Redraws all three bars with the same rules as the separate event handlers, including writing
    /// clamped vitality and lifetime back into ClientPetData.
    /// </summary>
    private void refreshBarPanelInfo()
    {
        currentWholeExp = PetManager.CurrentActionPet.PetUpgradeExp;
        ExpBar.size = PetManager.CurrentActionPet.ClientPetData.exp / (float)(currentWholeExp);
        ExpBar.transform.parent.Find("Text").GetComponent<Text>().text = PetManager.CurrentActionPet.ClientPetData.exp.ToString() + "/" + currentWholeExp.ToString();

        currentWholeHuoli = PetManager.CurrentActionPet.PetMaxHuoli;
        currentWholeHuoli = PetManager.CurrentActionPet.PetMaxHuoli;
        if (PetManager.CurrentActionPet.ClientPetData.vitality >= currentWholeHuoli)
        {
            PetManager.CurrentActionPet.ClientPetData.vitality = currentWholeHuoli;
        }
        HuoliBar.size = PetManager.CurrentActionPet.ClientPetData.vitality / (float)(currentWholeHuoli);
        HuoliBar.transform.parent.Find("Text").GetComponent<Text>().text = PetManager.CurrentActionPet.ClientPetData.vitality.ToString() + "/" + currentWholeHuoli.ToString();

        if (PetManager.CurrentActionPet.ClientPetData.lifetime >= PetManager.CurrentActionPet.PetMaxLife)
        {
            PetManager.CurrentActionPet.ClientPetData.lifetime = PetManager.CurrentActionPet.PetMaxLife;
        }
        LifeBar.size = PetManager.CurrentActionPet.ClientPetData.lifetime / (float)(PetManager.CurrentActionPet.PetMaxLife);
        LifeBar.transform.parent.Find("Text").GetComponent<Text>().text = PetManager.CurrentActionPet.ClientPetData.lifetime.ToString() + "/" + PetManager.CurrentActionPet.PetMaxLife.ToString();
    }

    /// <summary>
    /// Opens the rename popup with an empty field and hides the pet effect, which
    /// petFixCancleAction restores.
    /// </summary>
    void NameFixEvent()
    {
        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowPetEffect, false);
        petNameFixPanel.gameObject.SetActive(true);
        nameTex.text = string.Empty;
    }

    /// <summary>
    /// Shared by Cancel, the close button and petNewNameCallBack: plays the cancel sound, restores
    /// the pet effect and hides the popup.
    /// </summary>
    void petFixCancleAction()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowPetEffect, true);
        petNameFixPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Validates the name locally before sending it. An empty name is refused, a name with filtered
    /// words is cleared and refused, and each character must be an ASCII letter or digit or have a
    /// code above 127, excluding the listed full-width punctuation. "Mimi2" passes, "Mi mi" fails
    /// on the space, and "小白！" fails on "！". The popup stays open until the rename event arrives.
    /// </summary>
    void CheckInputValue()
    {
        HideTips();
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (nameTex.text.Length <= 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("名字不可为空"));
            return;
        }
        else
        {
            int flag = GlobalMethod.IncludeReplaceFilterFileds(nameTex.text) ? 1 : 0;

            if (flag > 0)
            {
                nameTex.text = string.Empty;
                HintMsgView.Hint(GameGlobal.GetLang("输入的名称包含屏蔽字"));
                return;
            }
            List<char> JudgeLimitNameChars = new List<char>(new char[] { '，', '。', '！', '？', '“', '”', '‘', '’', '（', '）', '：', '【', '】', '{', '}', '《', '》' });
            for (int i = 0; i < nameTex.text.Length; i++)
            {
                int charAsc = nameTex.text[i];
                bool judgeCharlimit = JudgeLimitNameChars.IndexOf(nameTex.text[i]) >= 0;
                if (charAsc > 127 || ((charAsc >= 'a' && charAsc <= 'z') || (charAsc >= 'A' && charAsc <= 'Z') || (charAsc >= '0' && charAsc <= '9')))
                {
                    //判断角色名是否符合标准
                    if (judgeCharlimit)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("输入的名称包含非法字符"));
                        return;
                    }
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("输入的名称包含非法字符"));
                    return;
                }

            }
        }
        GameNetworkManager.FixCurrentPetName(nameTex.text, PetManager.CurrentActionPet.ClientPetData.DbID);
    }

    /// <summary>
    /// Always closes the rename popup. The name and list entry are updated only when the id matches
    /// the pet on screen, but PetManager.UpdateCurrentActionPetName is called in every case.
    /// </summary>
    private void petNewNameCallBack(int petDbID, string newName)
    {
        petFixCancleAction();
        if (PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData != null && PetManager.CurrentActionPet.ClientPetData.DbID == petDbID)
        {
            PetManager.CurrentActionPet.ClientPetData.PetName = newName;
            PetManager.CurrentSelectPetItem.UPdateCurrentPetName();
            PetName.text = GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName);
        }
        PetManager.UpdateCurrentActionPetName();
    }

    void CharacterTipsEvent()
    {

    }

    /// <summary>
    /// The link data is not read. It builds auto-find info for the release NPC with an NPC-dialogue
    /// action, closes the pet main view, then starts auto-pathing with 2000 as the second argument.
    /// </summary>
    void FangshengCallBack(string data)
    {
        TaskManager.TaskInfo ti = TaskManager.GetAutoFindNPCInfo(_fangShengNpcId, ExtActionTypes.EXTACTION_NPCDLG, 0, 0);

        UISystem.CloseView(UIFramework.UIType.PetMainView, false);

        TaskManager.AutoFindRoad(ti, 2000);
    }

    /// <summary>
    /// Remembers the clicked slot, shows the three click catchers if they are hidden so that the
    /// next click outside closes the popup through HideTips, then opens PopupView for that skill
    /// item.
    /// </summary>
    public void SetSkillProperty(SkillItem skillItem)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        currentSkillItem = skillItem;

        if (!propertypanelPopupClose.gameObject.activeSelf)
        {
            propertypanelPopupClose.gameObject.SetActive(true);
            UIBodyPopupClose.gameObject.SetActive(true);
            PopupClose.gameObject.SetActive(true);
        }
        Singleton<PopupView>.Instance.ShowPopup(currentSkillItem);
    }
}
