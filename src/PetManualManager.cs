/*
 * Shows a browsable pet catalogue: a list built once from the manual table, a dropdown filter by
 * pet type, stage toggles, a detail panel, a rotatable 3D model and a skill tooltip. StartEx wires
 * the controls and then builds the list, selecting its first item. Selecting an item resets the
 * shown stage to 1 and refreshes the detail panel and model through showCurrentSelectPetInfo. The
 * filter, the stage toggles and the tooltip all read the shared selected item, shown stage and
 * shown skill id. Each time the screen is entered, the filter is reset to all and the first listed
 * pet is reselected.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PetManualManager : BaseView {

    public Text PetName;

    public Transform PetSkillIconBg;

    public Image PetSkillIcon;

    public Image PetTypeIcon;

    public Text PetSkillName;

    public Text CanFightLevel;

    public Text GrownUpValue;

    public Text MainZZName;

    public Text MainZZValue;

    public Text PetType;

    public Text PetSource;

    public Dropdown PetScreen;

    public List<Toggle> PetPJScreen;

    public Transform PetTrans;

    /// <summary>
    /// Highlighted list item whose data the detail panel shows; null before the first selection and
    /// briefly while refreshPetList reselects.
    /// </summary>
    private PetItem currentSelectPet;

    private List<PetItem> currentScreenPet = new List<PetItem>();

    private List<PetItem> _petItemList = new List<PetItem>();

    private Button close_btn;

    private Button btnPetSkill;

    private Button btnCloseSkillTips;

    private Transform pettrans;

    private UiItemControl _dragArea;

    /// <summary>
    /// Pointer position at the previous drag event; DragModel rotates by the change since then and
    /// then overwrites it.
    /// </summary>
    private Vector3 _dragStartPos;

    /// <summary>
    /// Set by the CreatPet3dModel callback; while it is null, drags are ignored.
    /// </summary>
    private GameObject cuPetObj;

    /// <summary>
    /// Shown stage, starting at 1; it is both the suffix of the pet type key "PetID/stage" and the
    /// low two digits of the manual key PetID*100+stage.
    /// </summary>
    private int currentShowStage = 1;

    private Transform skillTipsPanel;

    private Text skillTipsTitle;

    private Text skillTipsContent;

    /// <summary>
    /// Filter index last applied: 0 shows all items, 1 and 2 show items whose BasicData.PetType
    /// matches.
    /// </summary>
    private int currentShowType = 0;

    /// <summary>
    /// Skill shown in the detail panel, or -1 when the manual row's skill is missing from the skill
    /// table; -1 makes ShowSkillTips do nothing.
    /// </summary>
    private int currentShowSkillId = -1;

    private int relativeMonsterID;

    private void Awake() {
        close_btn = transform.Find("close_btn").GetComponent<Button>();
        pettrans = transform.Find("rightpanel/PetDetail/PetSeat");
        skillTipsPanel = transform.Find("rightpanel/PetDetail/SkillTips");
        btnCloseSkillTips = skillTipsPanel.GetComponent<Button>();
        skillTipsTitle = skillTipsPanel.Find("PopupBG/Title").GetComponent<Text>();
        skillTipsContent = skillTipsPanel.Find("PopupBG/Content").GetComponent<Text>();
        btnPetSkill = transform.Find("rightpanel/PetDetail/Skill/icon").GetComponent<Button>();
        // Option captions are overwritten in place with their localized text, so this must run
        // only once per view instance.
        foreach (Dropdown.OptionData data in PetScreen.options) {
            data.text = TeldeRia.Common.Data.GameGlobal.GetLang(data.text);
        }
        LanguagesManager.Instance.OnLoadSprite(transform.Find("rightpanel/PetDetail/PetType").GetComponent<Image>(), "pet", "N_tubiao", false, false);
    }

    public override void StartEx() {
        close_btn.onClick.AddListener(closeMenualPanel);
        EventTriggerListener.Get(close_btn.gameObject).onDown = delegate { GlobalMethod.PlayUISound("ui_8", "ui"); };
        PetScreen.onValueChanged.AddListener((@select) => {
            showCurrentPetPanelData(@select);
        });
        // Each toggle's GameObject name is parsed as its stage number, so the names must be
        // integers or int.Parse throws.
        foreach (Toggle cuSw in PetPJScreen) {
            cuSw.onValueChanged.AddListener(isOn => {
                showCurrentStagePet(isOn, cuSw.gameObject.name);
            });
        }
        btnPetSkill.onClick.AddListener(ShowSkillTips);
        this.btnCloseSkillTips.onClick.AddListener(CloseSkillTips);
        EventTriggerListener.Get(btnCloseSkillTips.gameObject).onDown = delegate { GlobalMethod.PlayUISound("ui_8", "ui"); };
        EventTriggerListener.Get(btnPetSkill.gameObject).onDown = delegate { GlobalMethod.PlayUISound("ui_5", "ui"); };
        InitPetList();
    }

    public override void OnExit(BaseContext context) {
        base.OnExit(context);
        // Hands the shown 3D model back to GlobalMethod when the screen is left.
        GlobalMethod.RecyclePet3dModel(cuPetObj);
    }

    private void Update() {

    }

    private void InitPetList() {
        List<PetManualConfig> items = new List<PetManualConfig>();
        // Only entries whose MaxStage is 1 become list items, so the basic data key built below is
        // always "PetId/1".
        foreach (KeyValuePair<int, PetManualConfig> data in TeldeRia.Common.Manager.DataTableManager.Get<ConfigPetManual>().PetManualMgr) {
            if (data.Value.MaxStage == 1) {
                items.Add(data.Value);
            }
        }
        // Sorts ascending by Order; List.Sort is not stable, so entries with equal Order may come
        // out in any order.
        items.Sort((item1, item2) => item1.Order.CompareTo(item2.Order));
        for (int i = 0; i < items.Count; i++) {
            GameObject go = UIManager.Instance.LoadUiGameObject("View/PetManualItem");
            go.transform.SetParent(PetTrans);
            // After reparenting, z is zeroed and the scale is reset so the item sits in the list's
            // plane at unit size.
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);
            go.transform.localScale = Vector3.one;
            GlobalMethod.GetQualityLine(items[i].QualityID, go.transform.Find("iconbg").GetComponent<Image>());
            PetItem cupetItem = go.GetComponent<PetItem>();
            {
                string id = items[i].PetId.ToString() + "/" + items[i].MaxStage.ToString();
                // The indexer throws if the pet type table has no row for this key, which stops
                // the remaining items from being built.
                cupetItem.SetCurrentPetBasicData(TeldeRia.Common.Manager.DataTableManager.Get<ConfigPetType>().PetTypeMgr[id]);
                go.GetComponent<Button>().onClick.AddListener(() => {
                    GlobalMethod.PlayUISound("ui_6", "ui");
                    showCurrentPetInfo(cupetItem);
                });
                // The first item built becomes the initial selection, which loads its details and
                // model.
                if (currentSelectPet == null) {
                    showCurrentPetInfo(cupetItem);
                }
                _petItemList.Add(cupetItem);
            }
        }
    }

    //Pet模型加载
    void showCurrentPetModle() {
        // If the pet type table has no row for this pet and stage, the previous model and monster
        // id are kept.
        if (TeldeRia.Common.Manager.DataTableManager.Get<ConfigPetType>().PetTypeMgr.ContainsKey(currentSelectPet.BasicData.PetID.ToString() + "/" + currentShowStage.ToString())) {
            cuPetObj = null;
            // MonsterIDs is parsed as a single integer; a non-numeric value throws.
            relativeMonsterID = int.Parse(TeldeRia.Common.Manager.DataTableManager.Get<ConfigPetType>().PetTypeMgr[currentSelectPet.BasicData.PetID.ToString() + "/" + currentShowStage.ToString()].MonsterIDs);
            // The model arrives through the callback, so cuPetObj stays null, and DragModel
            // ignores input, until it is loaded.
            GlobalMethod.CreatPet3dModel(relativeMonsterID, pettrans, 100f, new Vector3(0, 0, -170f), (go) => {
                cuPetObj = go;
            });
            _dragArea = pettrans.parent.Find("DragArea").GetComponent<UiItemControl>();
            _dragArea.ItemDragBegin += new DragBeginItemEventHandler(DragModelBegin);
            _dragArea.ItemDrag += new DragtemEventHandler(DragModel);
        }
    }
    void DragModel(PointerEventData eventdata) {
        if (cuPetObj == null) {
            return;
        }
        Vector2 delta = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        // The factor -0.5f * 2 turns each pixel of horizontal drag into one degree about Y in the
        // opposite direction: a 30-pixel drag to the right gives -30 degrees. Vertical movement is
        // ignored.
        cuPetObj.transform.localRotation = Quaternion.Euler(0, -0.5f * delta.x * 2, 0) * cuPetObj.transform.localRotation;
    }
    void DragModelBegin(PointerEventData eventdata) {
        _dragStartPos = eventdata.position;
    }

    //显示不同的宠物类型
    void showCurrentPetPanelData(int selectType) {
        // Reapplying the active filter does nothing, so no sound plays and the selection is kept.
        if (currentShowType == selectType) {
            return;
        }
        GlobalMethod.PlayUISound("ui_4", "ui");
        currentShowType = selectType;
        refreshPetList(selectType);
    }
    void refreshPetList(int selectType) {
        // The selection is cleared first so that each loop below selects the first matching item
        // through showCurrentPetInfo.
        if (currentSelectPet != null) {
            currentSelectPet.SetCurrentItemSelectStation(false);
            currentSelectPet = null;
        }
        // Any other index leaves visibility unchanged and nothing selected.
        switch (selectType) {
            case 0:
                //全部
                foreach (PetItem item in _petItemList) {
                    if (currentSelectPet == null) {
                        showCurrentPetInfo(item);
                    }
                    item.gameObject.SetActive(true);
                }
                break;
            case 1:
                //宠物
                foreach (PetItem item in _petItemList) {
                    if (item.BasicData.PetType == 1) {
                        if (currentSelectPet == null) {
                            showCurrentPetInfo(item);
                        }
                        item.gameObject.SetActive(true);
                    }
                    else {
                        item.gameObject.SetActive(false);
                        // Hidden items lose their highlight, so none of them looks selected when a
                        // later filter shows them again.
                        item.SetCurrentItemSelectStation(false);
                    }
                }
                break;
            case 2:
                foreach (PetItem item in _petItemList) {
                    if (item.BasicData.PetType == 2) {
                        if (currentSelectPet == null) {
                            showCurrentPetInfo(item);
                        }
                        item.gameObject.SetActive(true);
                    }
                    else {
                        item.gameObject.SetActive(false);
                        item.SetCurrentItemSelectStation(false);
                    }
                }
                break;
        }
    }

    //显示当前阶段的宠物
    void showCurrentStagePet(bool isOn, string indexname) {
        // Turning a toggle off does nothing; only the toggle that turns on changes the stage.
        if (isOn) {
            GlobalMethod.PlayUISound("ui_4", "ui");
            int currentstage = int.Parse(indexname);
            // Reselecting the stage already shown skips the reload. This also absorbs the callback
            // fired when showCurrentPetInfo turns the first toggle on, provided that toggle is
            // named 1.
            if (currentShowStage == currentstage) {
                return;
            }
            currentShowStage = currentstage;
            showCurrentSelectPetInfo();
        }
    }

    //显示当前Pet信息
    void showCurrentPetInfo(PetItem cupet) {
        // Clicking the pet that is already selected, matched by BasicData.ID, does nothing, so its
        // shown stage is not reset.
        if ((currentSelectPet != null) && (currentSelectPet.BasicData.ID == cupet.BasicData.ID)) {
            return;
        }
        if (currentSelectPet != null) {
            currentSelectPet.SetCurrentItemSelectStation(false);
        }
        currentSelectPet = cupet;
        currentSelectPet.SetCurrentItemSelectStation(true);
        // A newly selected pet always starts at stage 1 with only the first toggle on. PetPJScreen
        // needs at least four entries, and setting isOn fires the toggles' listeners.
        currentShowStage = 1;
        PetPJScreen[0].isOn = true;
        PetPJScreen[1].isOn = false;
        PetPJScreen[2].isOn = false;
        PetPJScreen[3].isOn = false;
        showCurrentSelectPetInfo();
    }

    void showCurrentSelectPetInfo() {
        showCurrentPetModle();
        // Manual rows are keyed by PetID*100+stage, so PetID "12" at stage 3 gives 1203; the stage
        // must stay below 100 for keys not to overlap. If the row is missing, the fields below
        // keep the previous pet's text.
        if (TeldeRia.Common.Manager.DataTableManager.Get<ConfigPetManual>().PetManualMgr.ContainsKey(int.Parse(currentSelectPet.BasicData.PetID) * 100 + currentShowStage)) {
            PetManualConfig petManual = TeldeRia.Common.Manager.DataTableManager.Get<ConfigPetManual>().PetManualMgr[int.Parse(currentSelectPet.BasicData.PetID) * 100 + currentShowStage];
            PetName.text = TeldeRia.Common.Data.GameGlobal.GetLang(petManual.PetName);
            // The type icon is shown only for PetType 2.
            PetTypeIcon.gameObject.SetActive(currentSelectPet.BasicData.PetType == 2);
            CanFightLevel.text = petManual.CarryLev.ToString();
            GrownUpValue.text = petManual.MinGrowth.ToString() + "~" + petManual.MaxGrowth.ToString();
            MainZZName.text = PetManager.GetCurrentPetMainZizhi(petManual.MainApt) + TeldeRia.Common.Data.GameGlobal.GetLang("资质");
            MainZZValue.text = petManual.MinMainApt.ToString() + "~" + petManual.MaxMainApt;
            PetSource.text = TeldeRia.Common.Data.GameGlobal.GetLang(TeldeRia.Common.Manager.DataTableManager.Get<ConfigPetManual>().PetManualMgr[int.Parse(currentSelectPet.BasicData.PetID) * 100 + currentShowStage].ShowGain);
            if (TeldeRia.Common.Manager.DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.ContainsKey(petManual.ShowInitSkill)) {
                SkillLogicData skillimtalization = TeldeRia.Common.Manager.DataTableManager.Get<ConfigSkill>().skillLogicDataMgr[petManual.ShowInitSkill];
                PetSkillIconBg.gameObject.SetActive(true);
                PetSkillIcon.gameObject.SetActive(true);
                PetSkillName.gameObject.SetActive(true);
                PetSkillIcon.LoadSprite("skillicon", skillimtalization.ShowIconName);
                PetSkillName.text = TeldeRia.Common.Data.GameGlobal.GetLang(skillimtalization.ShowName);
                currentShowSkillId = petManual.ShowInitSkill;
            }
            else {
                PetSkillIconBg.gameObject.SetActive(false);
                PetSkillIcon.gameObject.SetActive(false);
                PetSkillName.gameObject.SetActive(false);
                currentShowSkillId = -1;
            }
        }
        // The PetType text is updated even when the manual row is missing.
        PetType.text = TeldeRia.Common.Data.GameGlobal.GetLang(PetManager.GetCurrentPetTypeValue(currentSelectPet.BasicData.PetAttrType));
    }

    void ShowSkillTips() {
        if (this.currentShowSkillId == -1) {
            return;
        }
        PetSkillDataItem item = TeldeRia.Common.Manager.DataTableManager.Get < ConfigPetSkillData>().GetPetSkillItem(this.currentShowSkillId);
        if (item != null) {
            skillTipsTitle.text = TeldeRia.Common.Data.GameGlobal.GetLang( item.SkillName);
            skillTipsContent.text = TeldeRia.Common.Data.GameGlobal.GetLang( item.SkillDesc);
            // The description stores line breaks as the literal characters backslash-r
            // backslash-n; here they become real CR LF breaks.
            skillTipsContent.text = skillTipsContent.text.Replace("\\r\\n", "\r\n");
            skillTipsPanel.gameObject.SetActive(true);
        }
    }

    void CloseSkillTips() {
        if ((skillTipsPanel != null ) &&(skillTipsPanel.gameObject != null)) {
            skillTipsPanel.gameObject.SetActive(false);
        }
    }

    //关闭当前界面
    void closeMenualPanel() {
        // PetManualShow is set on pre-enter and cleared here, so it stays true while this screen
        // is open.
        PetManager.PetManualShow = false;
        UISystem.Pop();
    }

    public override void OnPreEnter(BaseContext context) {
        base.OnPreEnter(context);
        PetManager.PetManualShow = true;
        // Each time the screen is entered, the filter is reset to all, the first pet is reselected
        // at stage 1 and any open tooltip is hidden.
        PetScreen.value = 0;
        refreshPetList(0);
        this.CloseSkillTips();
    }

    public override void OnEnter(BaseContext context) {
        base.OnEnter(context);
    }
}
