/*
 * Shows a popup with one pet's details and a rotatable 3D model. On pre-enter it looks up its
 * child widgets and re-registers the close listener. On enter it reads the pet from the
 * PetPopContext and fills those widgets, so pre-enter must run first. The template id and stage
 * form the "template/stage" key into the pet type table, which supplies the icon and carry level.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PetPopView : BaseView {

    private Button close_btn;

    private Image petIcon;

    private Text petName;

    private Text petDes;

    private Text petLev;

    private Image petType;

    private Text petStage;

    private Image petGender;

    private Text petTotalFightValue;

    private Transform petTrans;

    private Text strengthZZ;

    private Text intelligentZZ;

    private Text minjieZZ;

    private Text tiliZZ;

    private Text phDefend;

    private Text takeLv;

    private Text mgDefend;

    private PetPopContext selfContext;

    private PetClientData petInfo;

    private GameObject cuPetObj;

    public List<GameObject> ZizhiStar;

    private UiItemControl _dragArea;

    private Vector3 _dragStartPos;

    public override void StartEx() {
        base.StartEx();
    }

    public override void OnPreEnter(BaseContext context) {
        base.OnPreEnter(context);
        setViewInitialStation();
    }

    public override void OnEnter(BaseContext context) {
        base.OnEnter(context);
        // The context must be a PetPopContext; with any other type the cast gives null and the
        // next line throws.
        selfContext = context as PetPopContext;
        petInfo = selfContext.streamPetdata;
        showCurrentPetData();
    }

    void showCurrentPetData() {
        // Builds the key as "template/stage", so template 305 at stage 2 gives "305/2". If that
        // row is missing, the indexer throws and the remaining widgets stay unfilled.
        string id = petInfo.PetTemplateID.ToString() + "/" + petInfo.stage.ToString();
        PetTypeConfig currentPetXml = TeldeRia.Common.Manager.DataTableManager.Get<ConfigPetType>().PetTypeMgr[id];
        petIcon.LoadSprite("pet", currentPetXml.PetIcon);
        petName.text = TeldeRia.Common.Data.GameGlobal.GetLang(petInfo.PetName);
        petDes.text = PetManager.GetPetCharacterDest(petInfo.charactertype) + "  " + PetManager.GetCurrentPetTypeValue(petInfo.PetType);
        petLev.text = "LV." + petInfo.Level.ToString();
        petType.LoadSprite("pet", PetManager.GetPetQualityIconName(petInfo.quality));
        petStage.text = PetManager.GetPetPinJieInfo(petInfo.stage);
        petGender.LoadSprite("petNew", PetManager.GetPetSexIconName(petInfo.gender));
        petTotalFightValue.text = TeldeRia.Common.Data.GameGlobal.GetLang("总战力") + ":" + petInfo.totalcombatforce.ToString();
        strengthZZ.text = petInfo.strength_aptitude.ToString();
        intelligentZZ.text = petInfo.intelligence_aptitude.ToString();
        minjieZZ.text = petInfo.dexterity_aptitude.ToString();
        tiliZZ.text = petInfo.constitution_aptitude.ToString();
        phDefend.text = petInfo.Defense.ToString();
        // Same key as above; the carry level comes from the pet type table rather than from the
        // pet data.
        string takeid = petInfo.PetTemplateID.ToString() + "/" + petInfo.stage.ToString();
        takeLv.text = TeldeRia.Common.Manager.DataTableManager.Get<ConfigPetType>().PetTypeMgr[takeid].CarryLev.ToString();
        mgDefend.text = petInfo.MDefense.ToString();
        GlobalMethod.SetCurrentPetStarStation(ZizhiStar, petInfo.aptitude_lev);
        // The model is built from the pet data's ModelID, not from the table row.
        createCurrentPet3DModle(petInfo.ModelID);
    }

    private void createCurrentPet3DModle(int petid) {
        // The model arrives through the callback, so cuPetObj stays null, and drags are ignored,
        // until it is loaded.
        GlobalMethod.CreatPet3dModel(petid, petTrans, 100f, new Vector3(0, -108f, -170f), (go) => {
            cuPetObj = go;
        });
        _dragArea = petTrans.parent.Find("DragArea").GetComponent<UiItemControl>();
        _dragArea.ItemDragBegin += new DragBeginItemEventHandler(DragModelBegin);
        _dragArea.ItemDrag += new DragtemEventHandler(DragModel);
    }

    private void DragModel(PointerEventData eventdata) {
        if (cuPetObj == null) {
            return;
        }
        Vector2 delta = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        // Each pixel of horizontal drag turns the model one degree about Y in the opposite
        // direction, so a drag of 20 pixels to the left gives +20 degrees.
        cuPetObj.transform.localRotation = Quaternion.Euler(0, -0.5f * delta.x * 2, 0) * cuPetObj.transform.localRotation;
    }

    private void DragModelBegin(PointerEventData eventdata) {
        _dragStartPos = eventdata.position;
    }

    /// <summary>
    /// Widget lookups run on every pre-enter, before OnEnter fills them, so they are ready whenever
    /// the popup opens.
    /// </summary>
    void setViewInitialStation() {
        close_btn = transform.Find("close_btn").GetComponent<Button>();
        // Runs on every pre-enter, so the close listener is removed before being added to keep a
        // single Pop per click.
        close_btn.onClick.RemoveListener(BtnCloseCallBack);
        close_btn.onClick.AddListener(BtnCloseCallBack);
        Transform petitem = transform.Find("bg/PetItem").transform;
        petIcon = petitem.Find("icon").GetComponent<Image>();
        petName = petitem.Find("name").GetComponent<Text>();
        petDes = petitem.Find("describe").GetComponent<Text>();
        petLev = petitem.Find("lv").GetComponent<Text>();
        Transform petvalue = transform.Find("bg/currentpetvalue").transform;
        petType = petvalue.Find("PJIcon").GetComponent<Image>();
        petStage = petvalue.Find("PJValue").GetComponent<Text>();
        petGender = petvalue.Find("SexIcon").GetComponent<Image>();
        petTotalFightValue = petvalue.Find("ZLValue").GetComponent<Text>();
        petTrans = petvalue.Find("DZ").transform;
        strengthZZ = petvalue.Find("LLZZ/value").GetComponent<Text>();
        intelligentZZ = petvalue.Find("ZLZZ/value").GetComponent<Text>();
        minjieZZ = petvalue.Find("MJZZ/value").GetComponent<Text>();
        tiliZZ = petvalue.Find("TLZZ/value").GetComponent<Text>();
        phDefend = petvalue.Find("WLFYvalue/Text").GetComponent<Text>();
        takeLv = petvalue.Find("XDDJvalue/Text").GetComponent<Text>();
        mgDefend = petvalue.Find("MFFYvalue/Text").GetComponent<Text>();
        // onDown is assigned rather than added to, so repeated pre-enters keep a single sound
        // handler.
        EventTriggerListener.Get(close_btn.gameObject).onDown = delegate { GlobalMethod.PlayUISound("ui_8", "ui"); };
    }

    private void BtnCloseCallBack() {
        // Pops this popup by its UIType.
        UISystem.Pop(UIType.PetPop);
    }
}
