/*
 * Drives a pet skill screen: it fills the current pet's details, shows one slot per skill and lets
 * the player raise the level of the selected skill. Init must run first, because it resolves every
 * UI child and builds the SkillItem slots. Refurbish then reads PetManager.CurrentActionPet,
 * creates the 3D model and initialises the slots. Toggling a slot calls SetSkillProperty, which
 * stores currentSkillItem and fills the cost panel through refurbishSkillInfo. The upgrade button
 * sends a network request, and callBackPetSkillUpLvel refreshes the slots from the reply. Show
 * subscribes to the skill events and Hide removes those subscriptions along with the coin handler.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
/// <summary>
/// 宠物技能学习界面
/// </summary>
public class SkillMainView : PetSkillVeiw
{
    /// <summary>
    /// Set once in the constructor; used to switch to the study panel and to show the pet sets
    /// panel whenever Show runs.
    /// </summary>
    PetSkillMainManager petSkillMainManager;
    /// <summary>
    /// The isShowSkillProperty setter only touches skillProperty when the value changes, so this
    /// backing field must differ from false for the first hide in Init to scale the panel to zero.
    /// </summary>
    private bool _isShowSkillProperty = true;
    /// <summary>
    /// 
    /// </summary>
    /// <param name="transform"></param>
    public SkillMainView(Transform transform, PetSkillMainManager petSkillMainManager)
        : base(transform)
    {
        // Only stores the manager; every UI lookup is deferred to Init.
        this.petSkillMainManager = petSkillMainManager;
    }
    #region 面板组件
    /// <summary>
    /// 等级标签
    /// </summary>
    Text _Text_level;
    /// <summary>
    /// 名称标签
    /// </summary>
    Text _Text_name;
    /// <summary>
    /// 
    /// </summary>
    Image _Image_icon;
    /// <summary>
    /// 宠物品阶图标
    /// </summary>
    Image _Image_PJIcon;
    /// <summary>
    /// 品级ICON
    /// </summary>
    Text _Text_PJValue;
    /// <summary>
    /// 战力值标签
    /// </summary>
    Text _Text_ZLValue;
    /// <summary>
    /// 性别 图标ICON
    /// </summary>
    Image _Image_SexIcon;
    /// <summary>
    /// 《按钮》升级按钮
    /// </summary>
    Button _Button_LX_btn;
    /// <summary>
    /// 个性性格类型
    /// </summary>
    Text _Text_intoduction;
    /// <summary>
    /// 技能槽面板
    /// </summary>
    Transform _SkillPanel;
    /// <summary>
    /// 《按钮》升阶
    /// </summary>
    Button _Button_UP_btn;
    /// <summary>
    /// 《ICON》技能icon
    /// </summary>
    Image _Image_skillicon;
    /// <summary>
    /// 《TEXT》技能等级
    /// </summary>
    Text _Text_lv;
    /// <summary>
    /// 《TEXT》 技能名称
    /// </summary>
    Text _Text_skillname;
    /// <summary>
    /// 
    /// </summary>
    Text _TextcostTL_value;
    /// <summary>
    /// 
    /// </summary>
    Text _TextownTL_value;
    /// <summary>
    /// 
    /// </summary>
    Button _Button_add;
    /// <summary>
    /// 
    /// </summary>
    Text _Text_NeedTiliValue;
    /// <summary>
    /// 
    /// </summary>
    Text _Text_OwnTiliValue;
    /// <summary>
    /// 暂未开放的一个标志
    /// </summary>
    Text _UnOpenTag;
    //个性性格提示
    Transform Popup;
    /// <summary>
    /// Activated together with the skill popup in SetSkillProperty; clicking it runs HidePopup,
    /// which deactivates it again.
    /// </summary>
    Button PopupClose;
    Transform petTrans;
    Transform skillProperty;
    Transform _MaxLevle;
    /// <summary>
    /// Supplies the drag events that rotate the pet model once createCurrentPet3DModel has hooked
    /// them.
    /// </summary>
    UiItemControl _dragArea;
    #endregion
    #region 私有变量
    /// <summary>
    /// One entry per child of _SkillPanel, in child order; each entry's index also selects which
    /// unlock function getLock checks for that slot.
    /// </summary>
    SkillItem[] itemList;
    /// <summary>
    /// The last slot passed to SetSkillProperty; Resume and refurbishSkillInfo return early while
    /// it is null.
    /// </summary>
    public SkillItem currentSkillItem;
    /// <summary>
    /// Last pointer position seen; reset on drag begin and after every drag step, so each rotation
    /// uses only the movement since the previous event.
    /// </summary>
    Vector2 _dragStartPos;
    #endregion
    #region io
    /// <summary>
    /// Write-only wrappers that skip the assignment when the label already shows the same string.
    /// </summary>
    string Text_PJValue
    {
        set
        {
            if (_Text_PJValue.text == value) return;
            _Text_PJValue.text = value;
        }
    }
    string Text_ZLValue
    {
        set
        {
            if (_Text_ZLValue.text == value) return;
            _Text_ZLValue.text = value;
        }
    }
    string Text_intoduction
    {
        set
        {
            if (_Text_intoduction.text == value) return;
            _Text_intoduction.text = value;
        }
    }
    /// <summary>
    /// 
    /// </summary>
    string Text_lv
    {
        set
        {
            if (_Text_lv.text == value) return;
            _Text_lv.text = value;
        }
    }
    /// <summary>
    /// 
    /// </summary>
    string Text_skillname
    {
        set
        {
            if (_Text_skillname.text == value) return;
            _Text_skillname.text = value;
        }
    }
    /// <summary>
    /// 
    /// </summary>
    long TextcostTL_value
    {
        set
        {
            // The label holds ChangeNumColor's formatted text, so the early return only happens
            // when StrToLong reads back the same number from that formatted text.
            if (GlobalMethod.StrToLong(_TextcostTL_value.text) == value) return;
            _TextcostTL_value.text = GlobalMethod.ChangeNumColor(value);
        }
    }
    /// <summary>
    /// 
    /// </summary>
    long TextownTL_value
    {
        set
        {
            if (GlobalMethod.StrToLong(_TextownTL_value.text) == value) return;
            _TextownTL_value.text = GlobalMethod.ChangeNumColor(value);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    string Text_level
    {
        get
        {
            return _Text_level.text;
        }
        set
        {
            if (_Text_level.text == value) return;
            _Text_level.text = value;

        }
    }
    /// <summary>
    /// 
    /// </summary>
    string Text_name
    {
        get
        {
            return _Text_name.text;
        }
        set
        {
            if (_Text_name.text == value) return;
            _Text_name.text = value;
        }
    }
    /// <summary>
    /// 宠物品质图标
    /// </summary>
    string Image_PJIcon
    {
        set
        {
           
            // Unlike the text wrappers, the image setters have no unchanged check and reload the
            // sprite on every assignment.
            _Image_PJIcon.LoadSprite("pet", value);

        }
    }
    /// <summary>
    /// ，技能图标
    /// </summary>
    string Image_skillicon
    {
        set
        {
           
            _Image_skillicon.LoadSprite("pet", value);
        }
    }

    /// <summary>
    /// 宠物性别图标
    /// </summary>
    string Image_SexIcon
    {
        set
        {
            _Image_SexIcon.LoadSprite("pet", value);
        }
    }
    //是否显示技能属性
    bool isShowSkillProperty
    {
        get { return _isShowSkillProperty; }
        set
        {
            // Shows or hides the cost panel by scaling instead of deactivating it;
            // On_Button_UP_btn also reads this flag to decide whether a skill is selected.
            if (_isShowSkillProperty != value)
            {
                skillProperty.localScale = value ? Vector3.one : Vector3.zero;
                _isShowSkillProperty = value;
            }
        }
    }
    bool isSkillMaxLevel
    {
        // Write-only and with no change check: it rescales the max-level marker on every
        // assignment.
        set { _MaxLevle.localScale = value ? Vector3.one : Vector3.zero; }
    }
    #endregion
    Button btnSkillPay;
    GameObject skillMask;
    /// <summary>
    /// -1 means no model has been created; createCurrentPet3DModel skips creation while this
    /// matches the pet's model, and OnExit resets it so the next Refurbish builds a fresh model.
    /// </summary>
    int ModelID = -1;
    GameObject cuPetObj;
    /// <summary>
    /// Every lookup uses a fixed child path, so a missing child makes GetComponent run on a null
    /// Transform and throws before later fields are set.
    /// </summary>
    public override void Init()
    {
        _Text_level = transform.Find("lvframe/Text_level").GetComponent<Text>();
        _Text_name = transform.Find("lvframe/Text_name").GetComponent<Text>();
        _Image_icon = transform.Find("lvframe/Image_icon").GetComponent<Image>();
        LanguagesManager.Instance.OnLoadSprite(_Image_icon, "pet", "N_tubiao");

        _Image_PJIcon = transform.Find("Image_PJIcon").GetComponent<Image>();
        _Text_PJValue = transform.Find("Text_PJValue").GetComponent<Text>();
        _Text_ZLValue = transform.Find("Text_ZLValue").GetComponent<Text>();
        _Image_SexIcon = transform.Find("Image_SexIcon").GetComponent<Image>();
        _Button_LX_btn = transform.Find("Button_LX_btn").GetComponent<Button>();
        _Text_intoduction = transform.Find("Text_intoduction").GetComponent<Text>();
        _SkillPanel = transform.Find("updatepanel/SkillPanel");
        _Button_UP_btn = transform.Find("updatepanel/Button_UP_btn").GetComponent<Button>();
        _Image_skillicon = transform.Find("updatepanel/DI2/skill/Image_skillicon").GetComponent<Image>();
        _Text_lv = transform.Find("updatepanel/DI2/skill/Text_lv").GetComponent<Text>();
        _Text_skillname = transform.Find("updatepanel/DI2/skill/Text_skillname").GetComponent<Text>();
        _TextcostTL_value = transform.Find("updatepanel/DI2/costTL/BG/Text_costTLvalue").GetComponent<Text>();
        _TextownTL_value = transform.Find("updatepanel/DI2/ownTL/BG/Text_ownTLvalue").GetComponent<Text>();
        _Button_add = transform.Find("updatepanel/DI2/ownTL/Button_add").GetComponent<Button>();
        _isShowSkillProperty = transform.Find("updatepanel/DI2");
        _MaxLevle = transform.Find("updatepanel/MaxLevle");
        // Hides the max-level marker until a selected skill proves to be at max level.
        isSkillMaxLevel = false;
        btnSkillPay = transform.Find("updatepanel/DI2/skill").GetComponent<Button>();
        skillMask = transform.Find("updatepanel/DI2/skill/Mask").gameObject;
        Button _Button_Test = transform.Find("Button_Test").GetComponent<Button>();
        _Button_Test.onClick.AddListener(() =>
        {
            // Opens the skill transfer view on top of this one.
            UISystem.Push(new PetSkillTranferViewContext());
        });

        Singleton<PopupView>.Instance.HidePopup();
        PopupClose = transform.Find("PopupClose").GetComponent<Button>();
        PopupClose.gameObject.SetActive(false);
        PopupClose.onClick.AddListener(HidePopup);
        // The click sound plays on pointer down, while the hide itself runs on click.
        EventTriggerListener.Get(PopupClose.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_8","ui");
        };
        skillProperty = transform.Find("updatepanel/DI2");
        petTrans = transform.Find("DZ");
        _dragArea = transform.Find("DragArea").GetComponent<UiItemControl>();
        // Hides the cost panel until a slot is selected.
        isShowSkillProperty = false;

        // Slots are created once here; Refurbish only re-initialises them, so the number of slots
        // is fixed by the prefab.
        int _SkillPanelChild = _SkillPanel.childCount;
        itemList = new SkillItem[_SkillPanelChild];
        for (int i = 0; i < _SkillPanelChild; i++)
        {
            itemList[i] = new SkillItem(_SkillPanel.GetChild(i), i);
        }
        _Button_LX_btn.onClick.AddListener(On_Button_LX_btn);//研习
        _Button_UP_btn.onClick.AddListener(On_Button_UP_btn);//升级
        _Button_add.onClick.AddListener(On_Button_add);//添加体力
        _UnOpenTag = transform.Find("UnOpenTag").GetComponent<Text>();
    }
    /// <summary>
    /// 刷新选中技能的ui
    /// </summary>
    /// <param name="index"></param>
    void refurbishSkillInfo(int index)
    {
        // Handler for PlayerInfo.coinChange; only the values 1 and 2 trigger a refresh of the
        // selected skill panel, and every other value is ignored.
        if (index == 1 || index == 2)
            refurbishSkillInfo();
    }
    #region ui事件相关
    /// <summary>
    /// 
    /// </summary>
    public void HidePopup()
    {
        // Clicking outside the popup and the upgrade or study buttons all route through here, so
        // both the close button and the shared popup are hidden together.
        if (PopupClose.gameObject.activeSelf)
            PopupClose.gameObject.SetActive(false);
        Singleton<PopupView>.Instance.HidePopup();
    }
    /// <summary>
    /// 
    /// </summary>
    public override void Hide()
    {
        // Undoes the coinChange subscription that Refurbish adds on each run, and the two skill
        // events that SubscribeSkillStudy listens to.
        PlayerInfo.coinChange -= refurbishSkillInfo;
        LogicEvnetSystem.DeSubscribe<PetSkillUpLevResponse>(LogicEventName.EVE_PetSkillUpLev, LogicEventName.GROUP_UI, callBackPetSkillUpLvel);
        LogicEvnetSystem.DeSubscribe(LogicEventName.EVE_MainPetSkillBookUp, LogicEventName.GROUP_UI, refurbishSkillInfo);
    }
    /// <summary>
    /// 
    /// </summary>
    public override void Refurbish()
    {
        // Both panels start hidden on every refresh; a later selection shows them again.
        isSkillMaxLevel = false;
        isShowSkillProperty = false;
        PlayerInfo.coinChange += refurbishSkillInfo;
        HidePopup();
        // With no active pet, every label is blanked and the method returns before the model,
        // slots or unlock check are touched.
        if (PetManager.CurrentActionPet == null)
        {
            _UnOpenTag.gameObject.SetActive(false);
            _Button_LX_btn.gameObject.SetActive(true);
            _Button_UP_btn.gameObject.SetActive(true);
            Text_level = string.Empty;
            Text_name = string.Empty;
            Text_PJValue = string.Empty;
            Text_ZLValue = string.Empty;
            Text_intoduction = string.Empty;
            Text_lv = string.Empty;
            Text_skillname = string.Empty;
            // Passing 0 is skipped by the setter when the label already parses to 0.
            TextcostTL_value = 0;
            TextownTL_value = 0;
            isShowSkillProperty = false;
            _Image_icon.gameObject.SetActive(false);
            return;
        }
        Text_level = "LV." + PetManager.CurrentActionPet.ClientPetData.Level;
        Text_name = GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName);
        Text_PJValue = PetManager.GetPetPinJieInfo(PetManager.CurrentActionPet.ClientPetData.stage);
        Text_ZLValue = GameGlobal.GetLang("总战力") + ":" + PetManager.CurrentActionPet.ClientPetData.totalcombatforce;
        Text_intoduction = PetManager.GetPetCharacterDest(PetManager.CurrentActionPet.ClientPetData.charactertype) + "  " + PetManager.GetCurrentPetTypeValue(PetManager.CurrentActionPet.ClientPetData.PetType);
        Image_PJIcon = PetManager.GetPetQualityIconName(PetManager.CurrentActionPet.ClientPetData.quality);
        Image_SexIcon = PetManager.GetPetSexIconName(PetManager.CurrentActionPet.ClientPetData.gender);
        // The extra icon is only visible when MythicalType is 2.
        _Image_icon.gameObject.SetActive(PetManager.CurrentActionPet.ClientPetData.MythicalType == 2);
        isShowSkillProperty = false;
        // Does nothing when the model shown already matches the pet's model ID.
        createCurrentPet3DModel();

        refurbishSkill();
        int[] funStage;
        // funStage holds the required stage at [0] and the required level at [1]. Stage is checked
        // first, so when both are short only the stage message is shown; if neither comparison
        // holds, the tag keeps its earlier text.
        if (!PetManager.IsFunOpen(PetManager.PetFunc.JiNeng, out funStage))
        {
            _UnOpenTag.gameObject.SetActive(true);
            _Button_LX_btn.gameObject.SetActive(false);
            _Button_UP_btn.gameObject.SetActive(false);
            if (funStage[0] > PetManager.CurrentActionPet.ClientPetData.stage)
            {
                _UnOpenTag.text = string.Format(GameGlobal.GetLang("宠物达到{0}阶后开启"), funStage[0].ToString());
            }
            else if (funStage[1] > PetManager.CurrentActionPet.ClientPetData.Level)
            {
                _UnOpenTag.text = string.Format(GameGlobal.GetLang("宠物达到{0}级后开启"), funStage[1].ToString());
            }
        }
        else
        {
            _UnOpenTag.gameObject.SetActive(false);
            _Button_LX_btn.gameObject.SetActive(true);
            _Button_UP_btn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Repeats refurbishSkillInfo's panel update without its active-in-hierarchy check, so it also
    /// runs while the view is hidden.
    /// </summary>
    public override void Resume()
    {
        if (this == null) return;
        if (currentSkillItem == null) return;
        isSkillMaxLevel = currentSkillItem.IsMaxLevel;
        _Button_UP_btn.interactable = !currentSkillItem.IsMaxLevel;
        isShowSkillProperty = !currentSkillItem.IsMaxLevel;
        if (currentSkillItem.IsMaxLevel) return;
        // Skill IDs encode root * 1000 + level, so the next level's row is skillID + 1; for
        // example 12003 (root 12, level 3) looks up 12004.
        var skillData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(currentSkillItem.skillID + 1);
        if (skillData == null) return;
        int itemID = 0;
        int itemNum = 0;
        if (skillData.CostItem != null)
        {
            // CostItem has the form "itemID:count"; "5001:3" gives itemID 5001 and itemNum 3. With
            // fewer than two parts itemNum stays 0, so any owned count of zero or more counts as
            // enough.
            string[] costItemS = skillData.CostItem.Split(':');
            if (costItemS.Length > 1)
            {
                int.TryParse(costItemS[0], out itemID);
                int.TryParse(costItemS[1], out itemNum);
            }
        }
        int ownNum = currentSkillItem.GetSkillGoodNum();
        // The "own" label shows the sum of the two money types, not either one alone.
        long costMoney = PlayerInfo.GetLong(PlayerInfo.Type.Money1);
        costMoney += PlayerInfo.GetLong(PlayerInfo.Type.Money2);
        TextownTL_value = costMoney;
        // Shows owned books against the required count, for example "2/3".
        Text_lv = string.Format("{0}/{1}", ownNum, itemNum);
        if (currentSkillItem.PetGoodNode != null)
        {
            Text_skillname = GameGlobal.GetLang(currentSkillItem.PetGoodNode.Title);
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_Image_skillicon, "goods", currentSkillItem.PetGoodNode.IconCode);
        }
        TextcostTL_value = skillData.LevelUpGold;


        // When the books are enough, the mask hides and every click listener is cleared. Otherwise
        // the listener is removed before it is added, so repeated refreshes keep exactly one copy.
        if (ownNum >= itemNum)
        {
            skillMask.SetActive(false);
            btnSkillPay.onClick.RemoveAllListeners();
        }
        else
        {
            skillMask.SetActive(true);
            btnSkillPay.onClick.RemoveListener(onClick_SkillPay);
            btnSkillPay.onClick.AddListener(onClick_SkillPay);
        }
    }
    /// <summary>
    /// Called from a slot toggle. The cost panel and close button are shown before the data check,
    /// so with missing skill data they stay visible while the popup is skipped.
    /// </summary>
    public void SetSkillProperty(SkillItem currentSkillItem)
    {
        isShowSkillProperty = true;
        PopupClose.gameObject.SetActive(true);
        this.currentSkillItem = currentSkillItem;
        if (currentSkillItem.PetSkillData == null)
        {
            NKDebugTool.LogError("宠物技能错误");
            return;
        }
        Singleton<PopupView>.Instance.ShowPopup(currentSkillItem);
        refurbishSkillInfo();
    }
    /// <summary>
    /// 监听宠物技能升级
    /// </summary>
    public void SubscribeSkillStudy(GameObject gameObject)
    {
        // These subscriptions are keyed on the view's GameObject and are made on every Show(true).
        MonoEventManager.Subscribe<PetSkillUpLevResponse>(gameObject, LogicEventName.EVE_PetSkillUpLev, LogicEventName.GROUP_UI, callBackPetSkillUpLvel);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_MainPetSkillBookUp, LogicEventName.GROUP_UI, refurbishSkillInfo);
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowVeiw(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Returns the model to GlobalMethod's recycler and resets ModelID, so the next
    /// createCurrentPet3DModel recreates it.
    /// </summary>
    public void OnExit()
    {
        GlobalMethod.RecyclePet3dModel(cuPetObj);
        ModelID = -1;
    }

    /// <summary>
    /// Subscribes only when the view is shown, but asks the manager to show the pet sets panel in
    /// both cases.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            SubscribeSkillStudy(gameObject);
        }
        petSkillMainManager.ShowPetSetsPanel(true);
    }
    #endregion
    /// <summary>
    /// 创建3d模型
    /// </summary>
    void createCurrentPet3DModel()
    {
        // Skips creation when the current pet uses the same model as the one already shown.
        if (ModelID == PetManager.CurrentActionPet.ClientPetData.ModelID)
            return;
        ModelID = PetManager.CurrentActionPet.ClientPetData.ModelID;
        // cuPetObj is cleared until the creation callback sets it. A drag before that callback
        // runs is ignored.
        cuPetObj = null;
        GlobalMethod.CreatPet3dModel(ModelID, petTrans, 100, new Vector3(0, -105, -170), go => { cuPetObj = go; });
        // The drag handlers are attached each time a new model is requested, not once in Init.
        _dragArea.ItemDragBegin += DragModelBegin;
        _dragArea.ItemDrag += DragModel;
    }

    private void DragModel(PointerEventData eventdata)
    {
        // The delta is measured from the previous event; moving 10 px right gives delta.x 10 and a
        // rotation of -10 degrees (−10 × 0.5 × 2) about Y.
        Vector2 _delta;
        _delta = new Vector2(eventdata.position.x - _dragStartPos.x,
            eventdata.position.y - _dragStartPos.y);
        // Updated before the null check, so a drag that starts before the model exists still
        // measures later deltas from the latest point.
        _dragStartPos = eventdata.position;
        if (cuPetObj == null) return;
        // The new rotation is multiplied on the left, so it turns the model about its parent's Y
        // axis rather than its own tilted axis.
        cuPetObj.transform.localRotation = Quaternion.Euler(0, -_delta.x * 0.5F * 2, 0) * cuPetObj.transform.localRotation;
    }
    private void DragModelBegin(PointerEventData eventdata)
    {
        _dragStartPos = eventdata.position;
    }

    private void RefurbishIconList()
    {

    }
    /// <summary>
    /// 宠物技能升级回调
    /// </summary>
    /// <param name="data"></param>
    void callBackPetSkillUpLvel(PetSkillUpLevResponse petSkillUpLevResponse)
    {

        // Result 0 is success and 1 to 3 each show their own hint; any other code shows nothing.
        if (petSkillUpLevResponse.result == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("技能升级成功"));
            // Pet data is replaced first, because refurbishSkillList and the power label both read
            // the refreshed CurrentActionPet.
            PetManager.RefurbishPetData(petSkillUpLevResponse.PetData);
            refurbishSkillList();
            Text_ZLValue = GameGlobal.GetLang("总战力") + ":" + PetManager.CurrentActionPet.ClientPetData.totalcombatforce.ToString();
        }
        else if (petSkillUpLevResponse.result == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币不足，无法学习"));
        }
        else if (petSkillUpLevResponse.result == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("技能书不足"));
        }
        else if (petSkillUpLevResponse.result == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("技能已满级"));
        }
    }
    /// <summary>
    /// 刷新技能槽
    /// </summary>
    void refurbishSkill()
    {
        // Entry 0 of skills is skipped: entries 1..n go to slots 0..n-1, extra entries are dropped
        // and missing ones stay 0. For example, [x, 12003, 15001] with four slots gives [12003,
        // 15001, 0, 0], which leaves the last two slots empty.
        List<int> skills = PetManager.CurrentActionPet.ClientPetData.skills;
        int iLength = itemList.Length;
        int[] petSkills = new int[iLength];
        if (skills != null)
        {
            for (int i = 1; i < skills.Count; i++)
            {
                if (i - 1 < petSkills.Length)
                {
                    petSkills[i - 1] = skills[i];

                }
            }
        }
        for (int i = 0; i < petSkills.Length; i++)
        {
            itemList[i].InitItem(petSkills[i], this);
        }
    }
    /// <summary>
    /// 刷新技能槽
    /// </summary>
    void refurbishSkillList()
    {
        List<int> skills = PetManager.CurrentActionPet.ClientPetData.skills;
        int iLength = itemList.Length;
        // Matches by root ID (skill / 1000), so an upgraded ID such as 12004 reaches the slot
        // holding root 12. Unlike refurbishSkill, entry 0 is also compared here.
        for (int j = 0; j < skills.Count; j++)
        {
            for (int i = 0; i < iLength; i++)
            {
                if (itemList[i].RootSkillID == skills[j] / 1000)
                {
                    itemList[i].RefurbishItem(skills[j]);
                }
            }
        }
        refurbishSkillInfo();
    }
    /// <summary>
    /// 刷新选中技能的ui
    /// </summary>
    void refurbishSkillInfo()
    {
        // Skips the update while the view is inactive; Resume covers the same update without this
        // check.
        if (null == gameObject || !gameObject.activeInHierarchy) return;
        if (this == null) return;
        if (currentSkillItem == null) return;
        isSkillMaxLevel = currentSkillItem.IsMaxLevel;
       _Button_UP_btn.interactable = !currentSkillItem.IsMaxLevel;
        isShowSkillProperty = !currentSkillItem.IsMaxLevel;
        if (currentSkillItem.IsMaxLevel) return;
        var skillData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(currentSkillItem.skillID + 1);
        if (skillData == null) return;
        int itemID = 0;
        int itemNum = 0;
        if (skillData.CostItem != null)
        {
            string[] costItemS = skillData.CostItem.Split(':');
            if (costItemS.Length > 1)
            {
                int.TryParse(costItemS[0], out itemID);
                int.TryParse(costItemS[1], out itemNum);
            }
        }
        int ownNum = currentSkillItem.GetSkillGoodNum();
        long costMoney = PlayerInfo.GetLong(PlayerInfo.Type.Money1);
        costMoney += PlayerInfo.GetLong(PlayerInfo.Type.Money2);
        TextownTL_value = costMoney;
        Text_lv = string.Format("{0}/{1}", ownNum, itemNum);
        if (currentSkillItem.PetGoodNode != null)
        {
            Text_skillname = GameGlobal.GetLang(currentSkillItem.PetGoodNode.Title);
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_Image_skillicon, "goods", currentSkillItem.PetGoodNode.IconCode);
        }
        TextcostTL_value = skillData.LevelUpGold;


        if (ownNum >= itemNum)
        {
            skillMask.SetActive(false);
            btnSkillPay.onClick.RemoveAllListeners();
        }
        else
        {
            skillMask.SetActive(true);
            btnSkillPay.onClick.RemoveListener(onClick_SkillPay);
            btnSkillPay.onClick.AddListener(onClick_SkillPay);
        }
    }
    /// <summary>
    /// 
    /// </summary>
    private void On_Button_LX_btn()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        HidePopup();
        // Hides any open popup before switching the manager to the study panel.
        petSkillMainManager.TooglePanel(SkillPanelType.StadySkill);
    }
    /// <summary>
    /// 升级
    /// </summary>
    private void On_Button_UP_btn()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        HidePopup();
        // The flag is false when nothing is selected or when the selected skill is at max level,
        // so both cases stop here.
        if (!isShowSkillProperty)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请选择需要升级的技能"));
            return;
        }
        NKDebugTool.Log(string.Format("宠物技能升级PetID:{0},SkillID:{1}", PetManager.CurrentActionPet.ClientPetData.DbID, currentSkillItem.skillID));
        int ownNum = currentSkillItem.GetSkillGoodNum();
        // SkillBookNum comes from the next level's cost parsed in RefurbishItem. When books are
        // short, the guide for the book item opens instead of sending a request.
        if (ownNum < currentSkillItem.SkillBookNum)
        {
            if (currentSkillItem.PetGoodNode != null)
            {
                UISystem.Push(new GonglueGuideUIViewContent(currentSkillItem.PetGoodNode.ID));
            }
            return;
        }
        // The reply arrives through the EVE_PetSkillUpLev subscription in callBackPetSkillUpLvel.
        GameNetworkManager.SendPetSkillUpLevel(PetManager.CurrentActionPet.ClientPetData.DbID, currentSkillItem.skillID);
    }
    void onClick_SkillPay()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Only opens the guide when owned books are below the required count and the book item is
        // known.
        if (currentSkillItem.SkillBookNum > currentSkillItem.GetSkillGoodNum() && currentSkillItem != null && currentSkillItem.PetGoodNode != null)
        {
            UISystem.Push(new GonglueGuideUIViewContent(currentSkillItem.PetGoodNode.ID));
        }
    }
    /// <summary>
    /// 购买技能体力 
    /// </summary>
    void On_Button_add()
    {
        HidePopup();
        // If the shop is already open, it is switched to the requested tab; otherwise a new shop
        // context is pushed with the same tab and value.
        if (UISystem.IsUIOpen(UIFramework.UIType.ShopRechargeView))
        {
            UISystem.GetSingleUI(UIFramework.UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.diamond, 10002);
        }
        else
        {
            UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 10002));
        }
    }


    #region 技能icon
    /// <summary>
    /// One skill slot. It wraps a Toggle, an icon, a level label and a lock label, and caches the
    /// config rows for its current skillID so the view can read costs and descriptions.
    /// </summary>
    public class SkillItem : IskillItem
    {
        Transform _isSelectImg;
        Image _icon;
        Image BtnItemImg;
        Text _leve;
        Text _LOCK;               //技能槽锁住时的显示文本
        Transform _isLockicon;
        Transform _skillicon;
        Toggle tglItem;

        public SkillLogicData PetSkillLogicData;
        public SkillLogicData NextPetSkillLogicData;
        private SkillMainView skillMainView;
        public GoodNode PetGoodNode;
        public PetSkillDataItem PetSkillData;

        /// <summary>
        /// LaunchLevel and Lannchstage are copied from funStage in getLock on each InitItem.
        /// </summary>
        public int LaunchLevel;

        public int Lannchstage;

        public int FightingCapacity;
        private int skillLevel;
        /// <summary>
        /// index is assigned in the constructor; SkillBookID and SkillBookNum stay -1 until
        /// RefurbishItem parses a cost string.
        /// </summary>
        public int index = -1;
        public int SkillBookID = -1;
        public int SkillBookNum = -1;
        private string _skillIcon;
        private bool _isSelect;
        private bool _isLock;
        private string _lockStr;
        private bool _isShowSkillIcon;

        /// <summary>
        /// The "skillicon" child serves as the lock icon Transform and as the Image the skill icon
        /// loads into.
        /// </summary>
        public SkillItem(Transform trans, int index)
        {
            transform = trans;
            tglItem = transform.GetComponent<Toggle>();
            BtnItemImg = transform.GetComponent<Image>();
            this.index = index;
            _isSelectImg = transform.Find("gou");
            _isLockicon = transform.Find("skillicon");
            _isLockicon.gameObject.SetActive(true);
            _LOCK = transform.Find("LOCK").GetComponent<Text>();
            _LOCK.gameObject.SetActive(true);
            _icon = _isLockicon.GetComponent<Image>();
            _icon.gameObject.SetActive(true);
            _leve = transform.Find("skillicon/lv").GetComponent<Text>();
        }

        public Transform transform { get; set; }
        /// <summary>
        /// 取交待数数
        /// </summary>
        public string LannchstageStr
        {
            get
            {
                // Values 1 to 9 map to localised numerals; anything else returns an unlocalised
                // fallback.
                switch (Lannchstage)
                {
                    case 1: return GameGlobal.GetLang("一");
                    case 2: return GameGlobal.GetLang("二");
                    case 3: return GameGlobal.GetLang("三");
                    case 4: return GameGlobal.GetLang("四");
                    case 5: return GameGlobal.GetLang("五");
                    case 6: return GameGlobal.GetLang("六");
                    case 7: return GameGlobal.GetLang("七");
                    case 8: return GameGlobal.GetLang("八");
                    case 9: return GameGlobal.GetLang("九");
                    default: return "无";
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public int SkillLevel
        {
            get
            {
                return skillLevel;
            }
            set
            {
                // The label is only rewritten when the level changes.
                if (skillLevel == value) return;
                skillLevel = value;
                _leve.text = "LV." + value;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        private string icon
        {
            set
            {
                // An empty icon name is logged as an error, but the load is still attempted with
                // it.
                if (_skillIcon == value) return;
                if (string.IsNullOrEmpty(value))
                {
                    NKDebugTool.LogError("技能表图片未配置");
                }
                NKDebugTool.Log("技能表图片 "+value);
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_icon, "skillicon", value);
                _skillIcon = value;
            }
        }
        private bool isSelect
        {
            get
            {
                return _isSelect;
            }
            set
            {
                // The check mark is shown by scaling, in the same way as the view's panels.
                _isSelectImg.localScale = value ? Vector3.one : Vector3.zero;
                _isSelect = value;
            }
        }
        private bool isLockicon
        {
            get
            {
                return _isLock;
            }
            set
            {
                // A true value shows the lock text; InitItem sets it to true when the slot's
                // function is not yet open.
                _LOCK.transform.localScale = value ? Vector3.one : Vector3.zero;
                _isLock = value;
            }
        }
        private string LockStage
        {
            set
            {
                // The text is only reformatted when the stage string changes.
                if (_lockStr != value)
                {
                    _lockStr = value;
                    _LOCK.text = string.Format(GameGlobal.GetLang("{0}介\n开启"), value);
                }
            }
        }
        private bool isShowSkillIcon
        {
            set
            {
                _isLockicon.localScale = value ? Vector3.one : Vector3.zero;
            }
        }

        private bool isCancelBtn
        {
            set
            {
                // Disabling both the toggle and the raycast target makes an empty slot ignore
                // clicks completely.
                tglItem.interactable = value;
                BtnItemImg.raycastTarget = value;
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string SkillName { get; set; }
        /// <summary>
        /// 介绍
        /// </summary>
        public string SkillDescription { get; set; }
        /// <summary>
        /// 下级技能
        /// </summary>
        public string NextSkillDescription { get; set; }

        public bool IsMaxLevel { get; set; }

        public int RootSkillID { get; set; }

        public int skillID { get; set; }

        /// <summary>
        /// Toggle handler. Selection always updates the check mark, but only slots with a positive
        /// root forward to SetSkillProperty.
        /// </summary>
        private void OnClick_BtnItem(bool isOn)
        {
            GlobalMethod.PlayUISound("ui_5","ui");
            isSelect = isOn;
            if (isOn)
            {
                if (RootSkillID > 0 )
                {
                    skillMainView.SetSkillProperty(this);
                }
            }
        }
        /// <summary>
        /// The lock state is computed before the empty check, so an empty slot can still show its
        /// unlock stage.
        /// </summary>
        public void InitItem(int skillID, SkillMainView skillMainView = null)
        {
            if (skillMainView != null)
                this.skillMainView = skillMainView;
            isLockicon = !getLock();
            if (isLockicon) LockStage = LannchstageStr;
            // A skillID of zero or less turns the slot into an inert placeholder with no
            // listeners.
            if (skillID <= 0)
            {
                isCancelBtn = false;
                isSelect = false;
                isShowSkillIcon = false;
                tglItem.onValueChanged.RemoveAllListeners();
                return;
            }
            isShowSkillIcon = true;
            isCancelBtn = true;
            this.skillID = skillID;
            // For example, 12003 gives root 12.
            RootSkillID = skillID / 1000;
            // Listeners are cleared before rebinding, so repeated Refurbish calls do not stack
            // handlers.
            tglItem.onValueChanged.RemoveAllListeners();
            tglItem.onValueChanged.AddListener(OnClick_BtnItem);
            isSelect = false;
            RefurbishItem(skillID);

        }
        /// <summary>
        /// 刷新item
        /// </summary>
        /// <param name="skillID"></param>
        public void RefurbishItem(int skillID)
        {
            // Ignores IDs from another root. InitItem sets RootSkillID first, so its own call
            // always matches.
            if (RootSkillID == skillID / 1000)
            {
                this.skillID = skillID;
                // The level is the last three digits; for example, 12003 gives level 3.
                SkillLevel = skillID % 1000;
                FightingCapacity = getFightingCapacity();
                PetSkillData = DataTableManager.Get<ConfigPetSkillData>().GetPetSkillItemBySkillID(RootSkillID);
                if (PetSkillData == null)
                {
                    if (RootSkillID > 0)
                    {
                        NKDebugTool.LogError("宠物技能表PetSkillData错误" + RootSkillID);
                    }
                    return;
                }
                PetSkillLogicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(this.skillID);
                if (PetSkillLogicData == null)
                {
                    NKDebugTool.LogError("技能表PetSkillLogicData错误" + this.skillID);
                    return;
                }
                SkillDescription = PetSkillLogicData.ShowDescription;
                SkillName = PetSkillLogicData.ShowName;
                icon = PetSkillLogicData.ShowIconName;
                NextPetSkillLogicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(this.skillID + 1);
                // The max level is detected by the absence of a next-level row, not by a stored
                // cap.
                if (NextPetSkillLogicData == null)
                {
                    IsMaxLevel = true;
                    NextSkillDescription = string.Empty;
                    return;
                }
                NextSkillDescription = NextPetSkillLogicData.ShowDescription;
                IsMaxLevel = false;
                // Without a next-level cost string the method returns before looking up
                // PetGoodNode, and malformed strings leave SkillBookID and SkillBookNum unchanged.
                if (NextPetSkillLogicData.CostItem != null)
                {
                    string[] costItemS = NextPetSkillLogicData.CostItem.Split(':');
                    if (costItemS.Length > 1)
                    {
                        int.TryParse(costItemS[0], out SkillBookID);
                        int.TryParse(costItemS[1], out SkillBookNum);
                    }
                }
                else
                {
                    return;
                }
                PetGoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(SkillBookID);
                if (PetGoodNode == null)
                {
                    NKDebugTool.LogError(string.Format("Goods物品表错误，技能书获取失败skillID:{0},SkillBookID:{1}", skillID, SkillBookID));
                    return;
                }
            }
        }
        /// <summary>
        /// 获取战力值
        /// </summary>
        /// <returns></returns>
        int getFightingCapacity()
        {
            // Sums LevelUpForce over levels 1..SkillLevel; for root 12 at level 3 it reads 12001,
            // 12002 and 12003, and a missing row adds 0.
            int fighting = 0;
            for (int i = 1; i <= SkillLevel; i++)
            {
                var skillData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(RootSkillID *1000 + i);
                if (skillData != null)
                {
                    fighting += skillData.LevelUpForce;
                }
            }
            return fighting;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public int GetSkillGoodNum()
        {
            // Adds GCount across every goods stack whose ID matches the book item; it returns 0
            // when there is no goods list or no book item.
            int ownNum = 0;
            if (GameGlobal.Data.roleData.GoodsDataList == null)
                return ownNum;
            var goodsList = GameGlobal.Data.roleData.GoodsDataList;
            if (goodsList == null)
            {
                NKDebugTool.LogError("goods表 技能书获取失败");
                return 0;
            }
            if (PetGoodNode == null) return 0;
            var listItem = goodsList.FindAll(item => item.GoodsID == PetGoodNode.ID);
            for (int i = 0; i < listItem.Count; i++)
            {
                ownNum += listItem[i].GCount;
            }
            return ownNum;
        }
        /// <summary>
        /// 
        /// </summary>
        void setLock()
        {
            var lockSkills = PetManager.CurrentActionPet.ClientPetData.LockSkills;
            bool isLock = false;
            if (lockSkills != null)
            {
                for (int i = 0; i < lockSkills.Count; i++)
                {
                    if (lockSkills[i] == RootSkillID)
                        isLock = true;
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        bool getLock()
        {
            int[] funStage;
            
            // Slot index selects unlock function 7 + index, so slot 0 checks function 7. The
            // return value is true when the function is open, and InitItem inverts it into the
            // lock flag.
            bool isLock = PetManager.IsFunOpen((PetManager.PetFunc)(7 + index), out funStage);
            Lannchstage = funStage[0];
            LaunchLevel =  funStage[1];
            return isLock;
        }
    }
    #endregion
}
