/*
 * Drives a Unity pet skill panel for the pet held in PetManager.CurrentActionPet.
 * RefreshPetSkillPanel resets the sub-panels, then fills the show panel with the pet's stats, a
 * draggable 3D model and one PetSkillItem per skill id. Clicking a skill item selects it and fills
 * the upgrade cost area. The LearnNewSkill button switches to the learn and lock panels, builds
 * the skill book list once and sets up the lock items for toggling. ShowCurrentSkillInfo, called
 * from outside, stores the chosen RolePetSkillConfig; the learn button then checks the pair of
 * PetSkillList_Lock slots for that skill's type and asks for confirmation in a message box before
 * filling a slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// Holds no pet data of its own: every read goes through PetManager.CurrentActionPet. The selection
/// and lock fields describe only the pet shown at the last refresh.
/// </summary>
public class PetSkillManager : MonoBehaviour {

    #region ShowPanel
    public Image PetType;
    public Text PetLevel;
    public Text PetName;
    public Image PetPJ;
    public Text PetModel;
    public Image PetSex;
    public Text PetFightValue;
    public Button LearnNewSkill;
    #endregion

    #region skillupdatepanel
    public Image SkillIcon;
    public Text SkillName;
    public Text SkillDes;
    public Text SkillDetail;

    public Image CostSkillIcon;
    public Text CostSkillNum;
    public Text CostTiliValue;
    public Text OwnTiliValue;

    public Button LearnSkill;
    #endregion

    #region skilldialbook
    public Transform SkillBookTransform;
    /// <summary>
    /// Read in pairs by skill type: a RolePetSkillConfig with SkillType t uses items 2*(t-1) and
    /// 2*(t-1)+1, so SkillType 3 maps to indices 4 and 5. The list must be long enough for both the
    /// pet's skill count and the highest type used.
    /// </summary>
    public List<PetSkillItem> PetSkillList_Lock;
    public Text LockText;
    /// <summary>
    /// Set by learnCurrentSkillEvent when both slots of the type are filled; replaceCurrentSkill
    /// reads it for its success message.
    /// </summary>
    private RolePetSkillConfig willBeReplaceSkill;
    /// <summary>
    /// Set through ShowCurrentSkillInfo and read throughout the learn flow; resetSkillPanel sets it
    /// back to null.
    /// </summary>
    private RolePetSkillConfig currentSkillData;
    private int replacedSkillPosition;
    private int currentLockNum;
    private int allSkillNum;
    #endregion

    #region updatepanel
    public List<PetSkillItem> PetSkillList;
    /// <summary>
    /// At most one item is highlighted: the previous one is deselected before this field is
    /// replaced.
    /// </summary>
    private PetSkillItem currentSelectSkill;
    public Text WillCostSkillName;
    public Image WillCostSkillIcon;
    public Text WillCostSkillNum;
    public Text WillCostTiliValue;
    public Text CurrentOwnTiliValue;

    public Button UpgradeBtn;
    private Button addTiliBtn;
    private Button addLearnTiliBtn;
    #endregion

    #region upperPanel
    public GameObject ShowPanel;
    public GameObject UpgradeSkillPanel;
    public GameObject SkillLearnPanel;
    public GameObject SkillLockPanel;
    #endregion

    #region 3dpet
    Transform PetTrans;
    private UiItemControl _dragArea;
    private Vector2 _dragStartPos;
    private Transform skillUpgradeCostTrans;
    private Text petCharacterInfo;
    /// <summary>
    /// Upper bound on lockskilllist.Count in lockCurrentSkill, and the denominator of LockText when
    /// lockSkillInitial runs.
    /// </summary>
    private int currentPetOwnSkillNum;
    /// <summary>
    /// Filled by the callback passed to GlobalMethod.CreatPet3dModel and cleared just before each
    /// call, so DragModel ignores drags until a model arrives.
    /// </summary>
    private GameObject cuPetObj;
    #endregion
    void Awake() {
        // updateCurrentRoleHuoliValue reads CurrentActionPet, so that pet must be set whenever
        // this event arrives.
        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_UpdateRolePetHuoliData, LogicEventName.GROUP_UI, updateCurrentRoleHuoliValue);

        // Child paths are fixed. If the hierarchy changes, Find returns null and the chained calls
        // throw.
        skillUpgradeCostTrans = this.transform.Find("updatepanel/DI2").transform;
        addTiliBtn = skillUpgradeCostTrans.Find("ownTL/add").GetComponent<Button>();
        addLearnTiliBtn = this.transform.Find("selectskillpanel/ownTL/add").GetComponent<Button>();

        petCharacterInfo = this.transform.Find("showpanel/intoduction").GetComponent<Text>();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }
    // Use this for initialization
    void Start() {
        // Both add buttons publish the same event and differ only in the PetPropertyItemMethodType
        // value they pass.
        addTiliBtn.onClick.AddListener(() => {
            showPropertyItemPanel((int)PetPropertyItemMethodType.Item_VIT);
        });
        addLearnTiliBtn.onClick.AddListener(() => {
            showPropertyItemPanel((int)PetPropertyItemMethodType.Item_Learn_VIT);
        });
        LearnNewSkill.onClick.AddListener(petLearnNewSkill);
        UpgradeBtn.onClick.AddListener(updateCurrentSkill);
    }

	public void RefreshPetSkillPanel ()
    {
        // With no current pet nothing is reset or redrawn, so the panel keeps whatever it showed
        // before.
        if(PetManager.CurrentActionPet==null)
        {
            return;
        }
        // The reset runs first, so the old selection is cleared before the skill items get new
        // data and listeners.
        resetSkillPanel();
        refreshShowPanel();
    }

    #region showpanel
    private void refreshShowPanel()
    {
        createCurrentPet3DModel();
        // Elves pets hide the PetType image; every other mythical type shows it.
        if (PetManager.CurrentActionPet.ClientPetData.MythicalType == TeldeRia.Common.PetMythicalLevel.Elves) {
            PetType.gameObject.SetActive(false);
        }
        else
        {
            PetType.gameObject.SetActive(true);
        }

        PetLevel.text= "LV."+PetManager.CurrentActionPet.ClientPetData.Level.ToString();
        PetName.text = GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName);
        spriteLoaderExt.LoadSprite(PetPJ, "pet", PetManager.GetPetQualityIconName(PetManager.CurrentActionPet.ClientPetData.quality), true);
        PetModel.text= PetManager.GetPetPinJieInfo(PetManager.CurrentActionPet.ClientPetData.stage);
        spriteLoaderExt.LoadSprite(PetSex, "pet", PetManager.GetPetSexIconName(PetManager.CurrentActionPet.ClientPetData.gender), true);
        PetFightValue.text = GameGlobal.GetLang("总战力")+":"+PetManager.CurrentActionPet.ClientPetData.totalcombatforce.ToString();
        petCharacterInfo.text = PetManager.GetPetCharacterDest(PetManager.CurrentActionPet.ClientPetData.charactertype)+"  "+PetManager.GetCurrentPetTypeValue(PetManager.CurrentActionPet.ClientPetData.PetType);

        // Assumes PetSkillList has at least as many items as the pet has skills; extra items are
        // hidden.
        for (int i = 0; i < PetManager.CurrentActionPet.ClientPetData.skills.Count; i++){
            int skillid = PetManager.CurrentActionPet.ClientPetData.skills[i];
            SkillLogicData skillData = DataTableManager.Get<ConfigSkill>().skillLogicDataMgr[skillid];
            PetSkillList[i].SetPetSkillInfo(skillData);
            GameObject skilobj = PetSkillList[i].gameObject;
            skilobj.SetActive(true);
            // RemoveAllListeners stops handlers from piling up on reused items across refreshes.
            // The lambda captures skilobj, which is declared inside the loop, so each button
            // selects its own item.
            skilobj.GetComponent<Button>().onClick.RemoveAllListeners();
            skilobj.gameObject.GetComponent<Button>().onClick.AddListener(()=> { SetCurrentSkillSelectStation(skilobj); });
        }
        // Example: with 4 skills and 6 items, items 4 and 5 are hidden.
        for (int i = PetManager.CurrentActionPet.ClientPetData.skills.Count; i < PetSkillList.Count; i++){
            PetSkillList[i].gameObject.SetActive(false);
        }
        allSkillNum= PetManager.CurrentActionPet.ClientPetData.skills.Count;
    }

    /// <summary>
    /// The first selection shows the cost area and the upgrade button. The highlight then moves
    /// from the old item to the clicked one, and the cost texts are refreshed.
    /// </summary>
    private void SetCurrentSkillSelectStation(GameObject obj)
    {
        PetSkillItem obskill = obj.GetComponent<PetSkillItem>();
        if (!skillUpgradeCostTrans.gameObject.activeSelf)
        {
            skillUpgradeCostTrans.gameObject.SetActive(true);
        }
        if (currentSelectSkill!=null)
        {
            currentSelectSkill.setSelectStation(false);
        }
        UpgradeBtn.gameObject.SetActive(true);
        currentSelectSkill = obskill;
        currentSelectSkill.setSelectStation(true);

        refreshSkillUpgradeCostInfo();
    }

    private void refreshSkillUpgradeCostInfo()
    {
        WillCostSkillName.text= GameGlobal.GetLang("消耗的技能书名称");
        spriteLoaderExt.LoadSprite(WillCostSkillIcon, "pet", "2001", true);
        WillCostSkillNum.text = "444/444";
        WillCostTiliValue.text = "444";
        // Ends by writing the pet's current vitality into both vitality texts.
        updateCurrentRoleHuoliValue();
    }

    /// <summary>
    /// Also the handler for the vitality update event subscribed in Awake. Both texts get the same
    /// value.
    /// </summary>
    private void updateCurrentRoleHuoliValue()
    {
        CurrentOwnTiliValue.text = PetManager.CurrentActionPet.ClientPetData.vitality.ToString();
        OwnTiliValue.text = PetManager.CurrentActionPet.ClientPetData.vitality.ToString();
    }

    private void updateCurrentSkill()
    {
    }
    #endregion

    #region updatepanel based on skilldialbook
    private void showPropertyItemPanel(int itemType)
    {
        // Publishes itemType instead of opening a panel here, so the subscribers to
        // EVE_ApplyPetPropertyItem decide what to show.
        LogicEvnetSystem.Publish(LogicEventName.EVE_ApplyPetPropertyItem, LogicEventName.GROUP_UI,itemType);
    }

    #endregion
    #region skilldialbook
    private void lockSkillInitial()
    {
        // Highlights from the last visit are cleared before the list is emptied, so item states
        // and list contents stay in step.
        if(lockskilllist != null&&lockskilllist.Count>0)
        {
            foreach(PetSkillItem petskilitem in lockskilllist)
            {
                petskilitem.setSelectStation(false);
            }
            lockskilllist.Clear();
        }
        LockText.text = "0/"+ currentPetOwnSkillNum.ToString();
        UpgradeSkillPanel.gameObject.SetActive(false);
        SkillLockPanel.gameObject.SetActive(true);

        // Only the first skills.Count lock items get new data and a single toggle listener.
        for (int i = 0; i < PetManager.CurrentActionPet.ClientPetData.skills.Count; i++)
        {
            int skillid = PetManager.CurrentActionPet.ClientPetData.skills[i];
            SkillLogicData skillData = DataTableManager.Get<ConfigSkill>().skillLogicDataMgr[skillid];
            PetSkillList_Lock[i].SetPetSkillInfo(skillData);
            GameObject skilobj = PetSkillList_Lock[i].gameObject;
            skilobj.GetComponent<Button>().onClick.RemoveAllListeners();
            skilobj.GetComponent<Button>().onClick.AddListener(() => { lockCurrentSkill(skilobj); });
        }
        HintMsgView.Hint(GameGlobal.GetLang("请勾选需要锁定的技能"));
    }
    /// <summary>
    /// Items currently marked for locking, in click order. lockSkillInitial empties it.
    /// </summary>
    private List<PetSkillItem> lockskilllist = new List<PetSkillItem>();
    private void lockCurrentSkill(GameObject obj)
    {
        // The limit is checked before the toggle, so once the list is full, clicking an already
        // marked item is refused too.
        if(lockskilllist.Count>= currentPetOwnSkillNum)
        {
            HintMsgView.Hint(GameGlobal.GetLang("锁定技能数量限制"));
            return;
        }
        PetSkillItem obskill = obj.GetComponent<PetSkillItem>();
        // SelectStation stands for membership in lockskilllist, because both are changed together
        // here.
        if(obskill.SelectStation)
        {
            lockskilllist.Remove(obskill);
            obskill.setSelectStation(false);
        }
        else
        {
            obskill.setSelectStation(true);
            lockskilllist.Add(obskill);
        }
        LockText.text = lockskilllist.Count.ToString()+"/"+ PetManager.CurrentActionPet.ClientPetData.skills.Count.ToString();
    }
    #endregion

    private void createCurrentPet3DModel()
    {
        PetTrans= this.transform.Find("showpanel/DZ").transform;

        // Cleared before the call so drags made before the callback fires don't rotate the
        // previous model.
        cuPetObj = null;
        GlobalMethod.CreatPet3dModel(PetManager.CurrentActionPet.ClientPetData.ModelID, PetTrans, 100f, new Vector3(0, -105, -170), (go)=> {cuPetObj = go; });
        _dragArea = PetTrans.parent.Find("DragArea").GetComponent<UiItemControl>();
        // The handlers are removed before being added, so each refresh keeps exactly one of each.
        _dragArea.ItemDragBegin -= DragModelBegin;
        _dragArea.ItemDrag -= DragModel;
        _dragArea.ItemDragBegin += DragModelBegin;
        _dragArea.ItemDrag += DragModel;
    }

    private void DragModel(PointerEventData eventdata)
    {

        Vector2 delta;
        var currentPos = eventdata.position;
        // Delta is the pointer movement since the last drag event. The start position advances on
        // every event, so the rotation follows each small step of the drag.
        delta = new Vector2(currentPos.x - _dragStartPos.x,
            eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        if (cuPetObj == null) return;
        // Only horizontal movement rotates the model, about the Y axis. -0.5*dx*2 equals -dx
        // degrees, so a 30 px drag to the right turns it -30 degrees. Multiplying on the left
        // applies the turn in the parent's frame.
        cuPetObj.transform.localRotation = Quaternion.Euler(0, -0.5f * delta.x * 2, 0) * cuPetObj.transform.localRotation;
    }
    /// <summary>
    /// Sets the start point so the first DragModel delta is measured from where the press began.
    /// </summary>
    private void DragModelBegin(PointerEventData eventdata)
    {
        _dragStartPos = eventdata.position;
    }

    /// <summary>
    /// Returns to the show and upgrade panels with no selection. The upgrade button stays hidden
    /// until a skill is clicked.
    /// </summary>
    private void resetSkillPanel()
    {
        if (!this.ShowPanel.gameObject.activeSelf)
        {
            this.ShowPanel.gameObject.SetActive(true);
        }
        if (!this.UpgradeSkillPanel.gameObject.activeSelf)
        {
            this.UpgradeSkillPanel.gameObject.SetActive(true);
        }
        if (this.SkillLearnPanel.gameObject.activeSelf)
        {
            this.SkillLearnPanel.gameObject.SetActive(false);
        }
        if (this.SkillLockPanel.gameObject.activeSelf)
        {
            this.SkillLockPanel.gameObject.SetActive(false);
        }
        UpgradeBtn.gameObject.SetActive(false);

        if (currentSelectSkill != null)
        {
            currentSelectSkill.setSelectStation(false);
        }
        currentSelectSkill = null;
        currentSkillData = null;
    }

    /// <summary>
    /// lockSkillInitial, called last, also hides UpgradeSkillPanel and shows SkillLockPanel.
    /// </summary>
    private void petLearnNewSkill()
    {
        if (this.ShowPanel.gameObject.activeSelf)
        {
            this.ShowPanel.gameObject.SetActive(false);
        }
        if (this.UpgradeSkillPanel.gameObject.activeSelf){
            this.UpgradeSkillPanel.gameObject.SetActive(false);
        }
        if (!this.SkillLearnPanel.gameObject.activeSelf)
        {
            this.SkillLearnPanel.gameObject.SetActive(true);
        }
        if (!this.SkillLockPanel.gameObject.activeSelf){
            this.SkillLockPanel.gameObject.SetActive(true);
        }
        loadSkillBookListPanel();
        lockSkillInitial();
    }

    private void loadSkillBookListPanel()
    {
        // Builds the items only once: any existing child means the list is already loaded.
        if (SkillBookTransform.childCount>0)
        {
            return;
        }
        for (int i = 0; i < 13; i++)
        {
            GameObject _tmp = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/PetSkillitem",null);
            _tmp.transform.SetParent(SkillBookTransform);
            _tmp.transform.localPosition = new Vector3(_tmp.transform.localPosition.x, _tmp.transform.localPosition.y, 0);
            _tmp.transform.localScale = Vector3.one;
            // Each item receives its loop index, 0 to 12.
            _tmp.GetComponent<PetSkillItem>().SetShowInfo(i);
        }
    }

    /// <summary>
    /// currentSkillData must be set through this method before the learn button is pressed.
    /// </summary>
    public void ShowCurrentSkillInfo(RolePetSkillConfig cuskill)
    {
        currentSkillData = cuskill;
        refreshCurrentLearnSkillPanel();
    }
    private void refreshCurrentLearnSkillPanel()
    {
        spriteLoaderExt.LoadSprite(SkillIcon, "pet", currentSkillData.SkillIcon.ToString(), true);
        SkillName.text = GameGlobal.GetLang(currentSkillData.SkillName);
        SkillDes.text = GameGlobal.GetLang(currentSkillData.SkillDes);
        SkillDetail.text = GameGlobal.GetLang(currentSkillData.SkillDes);

        
        spriteLoaderExt.LoadSprite(CostSkillIcon, "pet", currentSkillData.LearnCostSkillID.ToString(), true);
        CostSkillNum.text = currentSkillData.LearnCostSkillNum.ToString();
        CostTiliValue.text = currentSkillData.LearnCostTiliValue.ToString();
        // Writes constitution into OwnTiliValue, which updateCurrentRoleHuoliValue fills with
        // vitality, so the text shows whichever method ran last.
        OwnTiliValue.text = PetManager.CurrentActionPet.ClientPetData.constitution.ToString();

        // Removing before adding keeps a single learn listener however many skills are viewed.
        LearnSkill.onClick.RemoveListener(learnCurrentSkillEvent);
        LearnSkill.onClick.AddListener(learnCurrentSkillEvent);
    }

    private void learnCurrentSkillEvent()
    {
        bool canLearn = false;
        // SkillType is 1-based: type 1 uses lock items 0 and 1, type 2 uses 2 and 3.
        int placeNo = currentSkillData.SkillType - 1;
        // Learning is allowed when either slot of the pair has Station 0.
        if(PetSkillList_Lock[placeNo*2].Station==0|| PetSkillList_Lock[placeNo * 2 + 1].Station==0)
        {
            canLearn = true;
        }
        if (!canLearn)
        {
            string msg = GameGlobal.GetLang("当前宠物未达到X阶，无法学习该技能");
            string[] btn = { GameGlobal.GetLang("确定") };
            showPopPanel(GameGlobal.GetLang("提示"), msg, btn);
            return;
        }
        bool replace = false;
        willBeReplaceSkill = null;
        // If both slots already hold a skill, the new one replaces the first slot's skill, which
        // is kept for the messages.
        if (PetSkillList_Lock[placeNo * 2].CuSkillData!=null&& PetSkillList_Lock[placeNo * 2 + 1].CuSkillData != null)
        {
            replace = true;
            willBeReplaceSkill = PetSkillList_Lock[placeNo * 2].CuSkillData;
        }
        if (replace)
        {
            string msg = GameGlobal.GetLang("学习[{0}]将顶替宠物当前所拥有的[{1}]，是否确定替换？");
            string msgContent = string.Format(msg, GameGlobal.GetLang(currentSkillData.SkillName), GameGlobal.GetLang(willBeReplaceSkill.SkillName));
            string[] btn = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            // The index tells showPopPanel's callback what the second button does: 1 replaces, 2
            // learns.
            showPopPanel(GameGlobal.GetLang("提示"), msgContent, btn, 1);
        }
        else
        {
            string msg = GameGlobal.GetLang("您的宠物[{0}]将学习[{1}]，是否确定？");
            string msgContent = string.Format(msg, GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName), GameGlobal.GetLang(currentSkillData.SkillName));
            string[] btn = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定")};
            showPopPanel(GameGlobal.GetLang("提示"), msgContent, btn, 2);
        }
    }

    private void showPopPanel(string title,string content,string[] btn,int index=0)
    {
        // Only button result 2 acts, and only for index 1 or 2. Every other index, including 0 for
        // plain notices, just closes the box.
        HintMsgView.ShowMessageBox(GameGlobal.GetLang(title), content, btn, (i) => {
            switch (i) {
                case 1:
                    break;
                case 2:
                {
                        if(index == 0)
                        {
                            break;
                        }
                        else if (index == 1)
                        {
                            replaceCurrentSkill();
                        }
                        else if (index == 2)
                        {
                            learnNewSkill();
                        }
                        else if (index == 3)
                        {

                            break;
                        }
                        else if (index == 4)
                        {
                            break;
                        }
                        break;
                }
                case 3:
                    break;
            }
        },"default");
    }

    private void replaceCurrentSkill()
    {
        string msg= GameGlobal.GetLang("新技能[{0}]学习成功，顶替了[{1}]");
        string msgContent = string.Format(msg, GameGlobal.GetLang(currentSkillData.SkillName), GameGlobal.GetLang(willBeReplaceSkill.SkillName));
        string[] btn = { GameGlobal.GetLang("确定") };
        // With index 0 the notice's button does nothing, so no further prompt follows. The slot is
        // filled right after the box is opened.
        showPopPanel(GameGlobal.GetLang("提示"), msgContent, btn, 0);
        int placeNo = currentSkillData.SkillType - 1;
        // Replacement always targets the first slot of the type, the one whose skill was stored in
        // willBeReplaceSkill.
        PetSkillList_Lock[placeNo*2].SetCurrentSkillInfo(currentSkillData, this, 1);
    }
    private void learnNewSkill()
    {
        string msgContent = string.Format(GameGlobal.GetLang("恭喜您的宠物成功学会神技[{0}]"), GameGlobal.GetLang(currentSkillData.SkillName));
        string[] btn = { GameGlobal.GetLang("确定") };
        showPopPanel(GameGlobal.GetLang("提示"), msgContent, btn, 0);
        int placeNo = currentSkillData.SkillType - 1;
        // Fills the first empty slot of the pair. If both are full, nothing is written.
        if(PetSkillList_Lock[placeNo * 2].CuSkillData == null){
            PetSkillList_Lock[placeNo * 2].SetCurrentSkillInfo(currentSkillData, this, 1);
        }
        else if(PetSkillList_Lock[placeNo * 2+1].CuSkillData == null){
            PetSkillList_Lock[placeNo * 2+1].SetCurrentSkillInfo(currentSkillData, this, 1);
        }
    }
}
