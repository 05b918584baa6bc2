/*
 * Drives a pet skill transfer screen: it fills a scrollable list with the player's pets, lets the
 * player place one pet on a left side and one on a right side, and sends a transfer request whose
 * kind depends on the skill book passed in through the context. The outer view holds the selection
 * state, meaning which side the next pick fills and the two chosen PetItem rows, and owns the
 * shared skill description popup. PetInfoItem draws one side's pet and its skill slots, SkillItem
 * handles each slot's clicks and selection, and PetItem is one list row. Skill book IDs 44999003
 * and 44999004 decide which slots are visible, how many may be selected and whose selection is
 * sent. OnPreEnter must run first, because every PetInfoItem and SkillItem reads SkillBook. When
 * the transfer reply event arrives, the session pet list and both sides are refreshed, and a
 * result popup replaces the body.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine.EventSystems;

internal class PetSkillTranferView : GenPetSkillTranferView
{
    private Transform _PetList;
    private Transform _PetItem;
    private Transform SkillInfoItemLeft;
    private Transform SkillInfoItemRight;
    /// <summary>
    /// Shared skill description popup. SkillItem.ShowPopDec fills and positions it, and Update
    /// hides it on the next click outside a filled skill slot.
    /// </summary>
    public GameObject popUpDec;
    public Transform popUpBack;
    public Text title;
    public Text popUpContent;
    public Text title1;
    public Text nextPopupContent;
    private Transform Popup;
    public GameObject body;
    private PetItem leftPetItem;
    private PetItem rightPetItem;
    private PetInfoItem leftPetInfoItem;
    private PetInfoItem rightPetInfoItem;
    private PopupView popupView;
    private GoodNode SkillBook;
    private int leftDbId;
    private int rightDbId;
    private List<PetItem> PetList = new List<PetItem>();
    /// <summary>
    /// Starts as the PetManager dictionary. initData clears and refills it, then replaces this
    /// field with a copy ordered by DbID, which refurbishList walks to build rows in ascending DbID
    /// order.
    /// </summary>
    private Dictionary<int, RolePetData> ClientRolePetList = PetManager.ClientRolePetList;
    /// <summary>
    /// True while the left toggle is the one last switched on. SetPetItem reads it to choose which
    /// side a picked pet fills, and only the two toggle callbacks change it.
    /// </summary>
    private bool isLeftPetInfo = true;

    protected override void Awake()
    {
        base.Awake();
        // The transfer reply handler is subscribed once per instance, at Awake. It reads SkillBook
        // and both chosen rows, so it depends on OnPreEnter and on a completed selection.
        SubscribeEvent();
        this.popUpDec = transform.Find("PopupDec").gameObject;
        this.popUpBack = transform.Find("PopupDec/PopupBG");
        this.title = transform.Find("PopupDec/PopupBG/Title").GetComponent<Text>();
        this.popUpContent = transform.Find("PopupDec/PopupBG/PopupContent").GetComponent<Text>();
        this.title1 = transform.Find("PopupDec/PopupBG/Title1").GetComponent<Text>();
        this.nextPopupContent = transform.Find("PopupDec/PopupBG/NextPopupContent").GetComponent<Text>();
        this.body = transform.Find("Body").gameObject;
        this._PetList = transform.Find("Body/Scroll View/Viewport/Content");
        this._PetItem = transform.Find("Body/PetItem");
        this.SkillInfoItemLeft = transform.Find("Body/Info/SkillInfoItemLeft");
        this.SkillInfoItemRight = transform.Find("Body/Info/SkillInfoItemRight");
        this.Popup = transform.Find("Popup");
        Button closeButton = transform.Find("Body/Btn_Close").GetComponent<Button>();
        // The close button pops this view from the UI stack, the same as OnClickBtn_CloseCallBack.
        closeButton.onClick.AddListener(() => { UISystem.Pop(UIType.PetSkillTranferView, true); });
    }

    private void Update()
    {
        // Acts only on a left mouse press while the description popup is open and the event system
        // has a selected object. A press that leaves nothing selected keeps the popup open.
        if (!popUpDec.activeSelf || !Input.GetMouseButtonDown(0) || EventSystem.current == null ||
            EventSystem.current.currentSelectedGameObject == null)
        {
            return;
        }

        GameObject selected = EventSystem.current.currentSelectedGameObject;
        // The popup stays open only when the selected object is a skill slot holding a skill
        // (CurrentSkillID above 0) on the left side, the right side or the result popup's pet.
        // Such a click refills the popup through the slot's own handler instead.
        bool needClose = true;
        if (leftPetInfoItem != null)
        {
            for (int i = 0; i < leftPetInfoItem.skillItems.Length; i++)
            {
                if (leftPetInfoItem.skillItems[i].transform.gameObject == selected)
                {
                    if (leftPetInfoItem.skillItems[i].CurrentSkillID > 0)
                    {
                        needClose = false;
                    }

                    // A slot matched the selection, so the remaining slots need no check. A
                    // matched slot that is empty leaves needClose true.
                    break;
                }
            }
        }

        if (needClose && rightPetInfoItem != null)
        {
            for (int i = 0; i < rightPetInfoItem.skillItems.Length; i++)
            {
                if (rightPetInfoItem.skillItems[i].transform.gameObject == selected)
                {
                    if (rightPetInfoItem.skillItems[i].CurrentSkillID > 0)
                    {
                        needClose = false;
                    }

                    break;
                }
            }
        }

        if (needClose && popupView.leftPetInfoItem != null)
        {
            for (int i = 0; i < popupView.leftPetInfoItem.skillItems.Length; i++)
            {
                if (popupView.leftPetInfoItem.skillItems[i].transform.gameObject == selected)
                {
                    if (popupView.leftPetInfoItem.skillItems[i].CurrentSkillID > 0)
                    {
                        needClose = false;
                    }

                    break;
                }
            }
        }

        if (needClose)
        {
            ClosePopupDec();
        }
    }

    private void ClosePopupDec()
    {
        popUpDec.SetActive(false);
    }

    private void initData()
    {
        // Rebuilds the pet dictionary from the session's pet list. With no list the dictionary is
        // left empty, and the screen then shows no rows.
        ClientRolePetList.Clear();
        List<PetClientData> petClientList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        if (petClientList == null)
        {
            return;
        }

        foreach (PetClientData petClientData in petClientList)
        {
            RolePetData rolePetData = new RolePetData();
            // The config key joins template ID and stage with a slash. For example, template 101
            // at stage 2 gives the key "101/2".
            string typeKey = petClientData.PetTemplateID.ToString() + "/" + petClientData.stage.ToString();
            PetTypeConfig petTypeConfig = DataTableManager.Get<ConfigPetType>().PetTypeMgr[typeKey];
            rolePetData.ClientPetData = petClientData;
            rolePetData.AttackType = petTypeConfig.AttackType;
            rolePetData.PetCharacterType = petTypeConfig.PetAttrType;
            rolePetData.PetCanBeInvitedLevel = petTypeConfig.CarryLev;
            rolePetData.PetMaxLife = petTypeConfig.Life;
            rolePetData.PetMaxHuoli = petClientData.MaxVitality;
            rolePetData.PetIcon = petTypeConfig.PetIcon;
            // Upgrade experience and upgrade energy cost are both computed from the pet's current
            // level, mythical type and stage.
            rolePetData.PetUpgradeExp = PetManager.GetPetUpgradeNeedExp(petClientData.Level,
                petClientData.MythicalType, petClientData.stage);
            rolePetData.PetUpgradeHuoli = PetManager.GetPetUpgradeCostHuoliValue(petClientData.Level,
                petClientData.MythicalType, petClientData.stage);
            rolePetData.Gender = petClientData.gender;
            if (rolePetData.ClientPetData.LockSkills != null)
            {
                // Removes zero and negative entries from the lock list in place on the session pet
                // data, so only positive skill IDs remain in it.
                rolePetData.ClientPetData.LockSkills.RemoveAll(item => item <= 0);
            }

            // Dictionary.Add throws if two session pets share a DbID.
            ClientRolePetList.Add(petClientData.DbID, rolePetData);
        }

        // Sorted by DbID, so list rows appear in ascending DbID order.
        ClientRolePetList = ClientRolePetList.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        // SkillBook has to be taken from the context before the PetInfoItem constructors below
        // run, because they read SkillBook.ID to choose which skill container to show.
        SkillBook = ((PetSkillTranferViewContext) context).SkillBook;
        initData();
        // pos 1 marks the left side and pos 2 the right one. RefreshSkillHandleType uses it to
        // decide which side gets a select button.
        leftPetInfoItem = new PetInfoItem(SkillInfoItemLeft, this, false, 1);
        rightPetInfoItem = new PetInfoItem(SkillInfoItemRight, this, false, 2);
        popupView = new PopupView(Popup, this);
        leftPetItem = null;
        rightPetItem = null;
        // With the left toggle on, the first pet picked from the list fills the left side.
        _Toggle_Left.isOn = true;
        _Toggle_Right.isOn = false;
        // ClearInfo sets otherPetInfoItem to null, so the two sides are linked to each other only
        // after both are cleared.
        leftPetInfoItem.ClearInfo();
        rightPetInfoItem.ClearInfo();
        leftPetInfoItem.otherPetInfoItem = rightPetInfoItem;
        rightPetInfoItem.otherPetInfoItem = leftPetInfoItem;
        refurbishList();
    }

    public override void StartEx()
    {
        base.StartEx();
    }

    private void refurbishList()
    {
        // Rows are rebuilt from scratch. PetList and the content children are emptied before the
        // clones are added.
        PetList.Clear();
        UIUtility.DestroyAllChild(_PetList);
        // The template row is switched on before cloning so every clone starts active, then
        // switched off again so only the clones show.
        _PetItem.gameObject.SetActive(true);
        foreach (KeyValuePair<int, RolePetData> pair in ClientRolePetList)
        {
            Transform itemTrans = Instantiate(_PetItem);
            itemTrans.SetParent(_PetList, false);
            PetList.Add(new PetItem(itemTrans, pair.Value, this));
        }

        _PetItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Places the clicked row's pet on the side chosen by the toggles. While the opposite side is
    /// still empty, its toggle is switched on, so a first pick on the left makes the next pick go
    /// right and the reverse. The opposite side is then redrawn with its own data, so its skill
    /// counts and select buttons are recomputed against the new pet. That redraw also clears its
    /// selected skills.
    /// </summary>
    public void SetPetItem(PetItem petItem)
    {
        if (isLeftPetInfo)
        {
            if (rightPetItem == null)
            {
                // Turning the right toggle on fires its callback and sets isLeftPetInfo to false.
                // This branch has already been chosen, so the current pick still goes to the left.
                _Toggle_Right.isOn = true;
            }

            leftPetItem = petItem;
            leftPetInfoItem.refurbishInfo(petItem.PetRolePetData);
            if (rightPetInfoItem != null && rightPetInfoItem.rolePetData != null)
            {
                rightPetInfoItem.refurbishInfo(rightPetInfoItem.rolePetData);
            }
        }
        else
        {
            if (leftPetItem == null)
            {
                _Toggle_Left.isOn = true;
            }

            rightPetItem = petItem;
            rightPetInfoItem.refurbishInfo(petItem.PetRolePetData);
            if (leftPetInfoItem != null && leftPetInfoItem.rolePetData != null)
            {
                leftPetInfoItem.refurbishInfo(leftPetInfoItem.rolePetData);
            }
        }

        // Tags are refreshed last so both chosen rows show as taken.
        setTag();
    }

    private void setTag()
    {
        // A row is tagged when its DbID matches the pet on either side. All other rows lose their
        // tag.
        for (int i = 0; i < PetList.Count; i++)
        {
            bool isSelected = (leftPetItem != null && PetList[i].DbID == leftPetItem.DbID) ||
                              (rightPetItem != null && PetList[i].DbID == rightPetItem.DbID);
            PetList[i].SetTag(isSelected);
        }
    }

    /// <summary>
    /// Only switching on changes isLeftPetInfo. The other toggle's off event is ignored, so the
    /// value follows whichever toggle was switched on last.
    /// </summary>
    protected override void OnClickToggle_LeftCallBack(bool isOn)
    {
        base.OnClickToggle_LeftCallBack(isOn);
        if (isOn)
        {
            isLeftPetInfo = true;
        }
    }

    protected override void OnClickToggle_RightCallBack(bool isOn)
    {
        base.OnClickToggle_RightCallBack(isOn);
        if (isOn)
        {
            isLeftPetInfo = false;
        }
    }

    /// <summary>
    /// Checks the chosen pets against the rules of the current skill book and opens a confirm
    /// dialog. The request itself is sent from the dialog callbacks.
    /// </summary>
    protected override void OnClickButton_TranferCallBack()
    {
        base.OnClickButton_TranferCallBack();
        if (SkillBook == null)
        {
            NKDebugTool.LogError("技能书不存在");
            return;
        }

        // Both sides must hold a pet before any check, because every later step reads both rows.
        if (leftPetItem == null || rightPetItem == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请选择要进行技能交换的宠物"));
            return;
        }

        string leftName = GameGlobal.GetLang(leftPetItem.PetRolePetData.ClientPetData.PetName);
        string rightName = GameGlobal.GetLang(rightPetItem.PetRolePetData.ClientPetData.PetName);
        // Skill book 44999003: the left pet's skill list from index 3 onward is checked, and the
        // confirm dialog leads to MessageBoxCallBackNormal.
        if (SkillBook.ID == 44999003)
        {
            List<int> skills = leftPetItem.PetRolePetData.ClientPetData.skills;
            int skillCount = 0;
            // Counts entries from index 3 that are zero or above, and fewer than 5 stops with a
            // hint. For example, a list of 10 entries with entries 3 to 9 all non-negative counts
            // 7, which passes.
            for (int i = 3; i < skills.Count; i++)
            {
                if (skills[i] >= 0)
                {
                    skillCount++;
                }
            }

            if (skillCount < 5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("原宠物【自动/被动技能】的数量必须大于等于5"));
                return;
            }

            string content = string.Format(
                GameGlobal.GetLang("【{0}】的【自动/被动技能】将转移至【{1}】身上，是否继续？\n（注：转移后，转移的宠物身上技能将会消失，未解锁位置上的技能将不会生效）"),
                leftName, rightName);
            string[] buttons = new string[] {GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定")};
            HintMsgView.ShowMessageBox("提示", content, buttons, MessageBoxCallBackNormal, "default", false, 0, 0,
                true, true, null, false);
        }
        else if (SkillBook.ID == 44999004)
        {
            // Skill book 44999004 needs one skill selected on the left first. In this mode the
            // left side is the only one given a select button.
            if (leftPetInfoItem.selectSkill.Count == 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("请先选择您所要转移的固本或灭道技能"));
                return;
            }

            int selectedSkillID = leftPetInfoItem.selectSkill[0];
            List<int> targetSkills = rightPetInfoItem.rolePetData.ClientPetData.skills;
            for (int i = 0; i < targetSkills.Count; i++)
            {
                int targetSkillID = targetSkills[i];
                // A skill ID holds a root in its thousands and a level in its last three digits.
                // For example, 5003 is root 5 at level 3.
                int targetRootID = targetSkillID / 1000;
                int targetLevel = targetSkillID % 1000;
                // Blocks the transfer when the target already has the same root at a higher level.
                // For example, selected 5002 against target 5004 stops here, while 5004 against
                // 5002, or equal levels, goes on.
                if (targetRootID == selectedSkillID / 1000 && selectedSkillID % 1000 < targetLevel)
                {
                    SkillLogicData targetLogic = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(targetSkillID);
                    SkillLogicData selectedLogic = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(selectedSkillID);
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("【{0}】的【{1}】等级大于【{2}】的【{3}】等级，无法转移"),
                        GameGlobal.GetLang(rightPetInfoItem.rolePetData.ClientPetData.PetName),
                        GameGlobal.GetLang(targetLogic.ShowName),
                        GameGlobal.GetLang(leftPetInfoItem.rolePetData.ClientPetData.PetName),
                        GameGlobal.GetLang(selectedLogic.ShowName)));
                    return;
                }
            }

            string content = string.Format(
                GameGlobal.GetLang("确定要将【{0}】宠物的固本或灭道技能转移到【{1}】宠物上吗？\n注意：目标宠物的固本或灭道技能将被顶替"),
                leftName, rightName);
            string[] buttons = new string[] {GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定")};
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), content, buttons, MessageBoxCallBack, "default",
                false, 0, 0, true, true, null, false);
        }
    }

    /// <summary>
    /// Runs after the confirm dialog for skill book 44999003, and only index 2 continues. In this
    /// mode the right side (pos 2) is the one that can show the select button, so its selectSkill
    /// list goes into the request. If the pets' charactertype values differ, a second dialog asks
    /// again, and the request is sent only from its index 2.
    /// </summary>
    private void MessageBoxCallBackNormal(int index)
    {
        if (index != 2)
        {
            return;
        }

        if (leftPetItem.PetRolePetData.ClientPetData.charactertype !=
            rightPetItem.PetRolePetData.ClientPetData.charactertype)
        {
            string content = string.Format("两只宠物性格不同，您确定要进行技能转移操作吗？");
            string[] buttons = new string[] {GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定")};
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), content, buttons, (int i) =>
            {
                if (i == 2)
                {
                    GameNetworkManager.SendPetSkillTransfer(leftPetItem.DbID, rightPetItem.DbID, SkillBook.ID,
                        rightPetInfoItem.selectSkill);
                }
            }, "default", false, 0, 0, true, true, null, false);
        }
        else
        {
            GameNetworkManager.SendPetSkillTransfer(leftPetItem.DbID, rightPetItem.DbID, SkillBook.ID,
                rightPetInfoItem.selectSkill);
        }
    }

    /// <summary>
    /// Same two-step confirmation for skill book 44999004, but it sends the left side's
    /// selectSkill, which holds the single skill picked on the left pet.
    /// </summary>
    private void MessageBoxCallBack(int index)
    {
        if (index != 2)
        {
            return;
        }

        if (leftPetItem.PetRolePetData.ClientPetData.charactertype !=
            rightPetItem.PetRolePetData.ClientPetData.charactertype)
        {
            string content = string.Format("两只宠物性格不同，您确定要进行技能转移操作吗？");
            string[] buttons = new string[] {GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定")};
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), content, buttons, (int i) =>
            {
                if (i == 2)
                {
                    GameNetworkManager.SendPetSkillTransfer(leftPetItem.DbID, rightPetItem.DbID, SkillBook.ID,
                        leftPetInfoItem.selectSkill);
                }
            }, "default", false, 0, 0, true, true, null, false);
        }
        else
        {
            GameNetworkManager.SendPetSkillTransfer(leftPetItem.DbID, rightPetItem.DbID, SkillBook.ID,
                leftPetInfoItem.selectSkill);
        }
    }

    private void SubscribeEvent()
    {
        // The reply is bound to this view's game object within the UI event group.
        MonoEventManager.Subscribe<PetSkillTransferResponse>(gameObject, LogicEventName.EVE_PetSkillTRANSFER,
            LogicEventName.GROUP_UI,
            new LogicEvnetSystem.MyAction<PetSkillTransferResponse>(petSkillTransferCallBack));
    }

    /// <summary>
    /// Handles the server reply. result 0 means success, 1, 2 and 6 each map to a specific hint,
    /// and any other value shows a generic error hint.
    /// </summary>
    private void petSkillTransferCallBack(PetSkillTransferResponse petSkillTransferResponse)
    {
        if (petSkillTransferResponse.result == 0)
        {
            if (SkillBook.ID == 44999003)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("自动及被动技能转移成功"),
                    GameGlobal.GetLang(petSkillTransferResponse.FromPet.PetName)));
            }
            else if (SkillBook.ID == 44999004)
            {
                // The hint reads the left selection before refurbishInfo below, because
                // RefreshSkillHandleType clears selectSkill during that redraw.
                if (leftPetInfoItem.selectSkill != null && leftPetInfoItem.selectSkill.Count > 0)
                {
                    SkillLogicData skillLogicData =
                        DataTableManager.Get<ConfigSkill>().GetSkillLogicData(leftPetInfoItem.selectSkill[0]);
                    if (skillLogicData != null)
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("【{0}】转移成功"),
                            GameGlobal.GetLang(skillLogicData.ShowName)));
                    }
                }
                else
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("固本/灭道技能转移成功"),
                        GameGlobal.GetLang(petSkillTransferResponse.FromPet.PetName)));
                }
            }

            // The session pet list is patched first so other readers see the new skills. Both
            // sides' RolePetData then take the returned pet data and are redrawn.
            RefurbishSkill(petSkillTransferResponse.FromPet);
            RefurbishSkill(petSkillTransferResponse.ToPet);
            leftPetItem.PetRolePetData.ClientPetData = petSkillTransferResponse.FromPet;
            rightPetItem.PetRolePetData.ClientPetData = petSkillTransferResponse.ToPet;
            leftPetInfoItem.refurbishInfo(leftPetItem.PetRolePetData);
            rightPetInfoItem.refurbishInfo(rightPetItem.PetRolePetData);
            // The body is hidden and the popup shows the target pet. Closing that popup pops the
            // whole view.
            body.SetActive(false);
            popupView.ShowPopup(rightPetItem.PetRolePetData);
        }
        else if (petSkillTransferResponse.result == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("转移技能的宠物,【自动及被动】技能数量必须大于等于3个"));
        }
        else if (petSkillTransferResponse.result == 2)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}未解锁技能，无法进行技能转移"),
                GameGlobal.GetLang(petSkillTransferResponse.ToPet.PetName)));
        }
        else if (petSkillTransferResponse.result == 6)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}未解锁技能，无法进行技能转移"),
                GameGlobal.GetLang(petSkillTransferResponse.FromPet.PetName)));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("未知错误"));
        }
    }

    /// <summary>
    /// Replaces every session entry whose DbID equals the returned pet's DbID. If no entry matches,
    /// the list is left unchanged.
    /// </summary>
    private void RefurbishSkill(PetClientData data)
    {
        List<PetClientData> petClientList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        for (int i = 0; i < petClientList.Count; i++)
        {
            if (petClientList[i].DbID == data.DbID)
            {
                petClientList[i] = data;
            }
        }
    }

    protected override void OnClickBtn_CloseCallBack()
    {
        base.OnClickBtn_CloseCallBack();
        UISystem.Pop(UIType.PetSkillTranferView, true);
    }

    /// <summary>
    /// Result popup shown after a successful transfer. It draws the target pet through its own
    /// PetInfoItem, and its close button restores the body and leaves the screen.
    /// </summary>
    public class PopupView
    {
        private PetSkillTranferView petSkillTranferView;
        public PetSkillTranferView.PetInfoItem leftPetInfoItem;
        private PetSkillTranferView.PetInfoItem rightPetInfoItem;
        private Transform transform;
        private GameObject gameObject;
        private Transform skillInfoItemLeft;
        private Button close;

        public PopupView(Transform transform, PetSkillTranferView petSkillTranferView)
        {
            this.petSkillTranferView = petSkillTranferView;
            this.transform = transform;
            this.gameObject = transform.gameObject;
            this.skillInfoItemLeft = transform.Find("Info/SkillInfoItemLeft");
            this.close = transform.Find("Close").GetComponent<Button>();

            this.close.onClick.AddListener(ClosePopup);

            // This info item has a model and pos 0, so it never gets select buttons. The outer
            // Update also checks its skill slots before closing the description popup.
            this.leftPetInfoItem = new PetInfoItem(skillInfoItemLeft, petSkillTranferView, true);
        }

        private void ClosePopup()
        {
            gameObject.SetActive(false);
            petSkillTranferView.body.SetActive(true);
            UISystem.Pop(UIType.PetSkillTranferView, true);
        }

        public void ShowPopup(RolePetData petItem)
        {
            leftPetInfoItem.refurbishInfo(petItem);
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Draws one pet: name, level, combat power, aptitude stars, gender and quality icons, either a
    /// 3D model or an icon, and two sets of skill slots, of which only the set matching the skill
    /// book is visible. It also keeps selectSkill, the skill IDs the player marked, with limits set
    /// by RefreshSkillHandleType. A link to the opposite side lets it compare skill counts.
    /// </summary>
    public class PetInfoItem
    {
        private Transform transform;
        private Text _Text_PetName;//宠物名称
        private Text _Text_PetLevel;//宠物级别
        private Image _Image_Icon;//境界背景
        private Image[] images;//资质（星星）

        private Text _Text_Ability;//总战力

        private Image sexIcon;//性别icon

        private Image image_pj;//品阶

        private Text _Text_Charachter;//性格

        private bool hasModel;
        private Image petIcon;

        //宠物模型
        private Transform petTrans;

        private UiItemControl uiItemControl;
        private int ModelID = -1;

        private Transform _Num;//宠物星

        private Transform _Skills;//技能集合_0-6

        private Transform _Skills2;//技能集合_1-2

        public SkillItem[] skillItems;

        public SkillItem[] skillItems2;

        private Button startSelect;
        private Button confirmSelect;
        /// <summary>
        /// Skill IDs marked on this side's slots. SkillItem adds and removes entries, and
        /// RefreshSkillHandleType empties the list on every redraw.
        /// </summary>
        public List<int> selectSkill = new List<int>();
        private PetSkillTranferView petSkillTransferView;
        public int maxSelectSkillNum;
        public int minSelectSkillNum;
        /// <summary>
        /// 0 for the result popup, 1 for the left side and 2 for the right; it decides which side
        /// shows the select button.
        /// </summary>
        private int pos;
        public PetInfoItem otherPetInfoItem;
        public RolePetData rolePetData;
        /// <summary>
        /// Set only when the asynchronous model load calls back. Until then, drag rotation does
        /// nothing.
        /// </summary>
        private GameObject cuPetObj;
        private Vector2 _dragStartPos;

        public PetInfoItem(Transform transform, PetSkillTranferView petSkillTransferView, bool hasModel = true, int pos = 0)
        {
            this.petSkillTransferView = petSkillTransferView;
            this.transform = transform;
            this.hasModel = hasModel;
            this.pos = pos;
            // Only items without a model get an icon and select and confirm buttons. With a model
            // these fields stay null, so code touching them first checks hasModel.
            if (hasModel)
            {
                this.petTrans = transform.Find("Model");
            }
            else
            {
                this.petIcon = transform.Find("PetIconBg/PetIcon").GetComponent<Image>();
                this.startSelect = transform.Find("Button_Select").GetComponent<Button>();
                this.confirmSelect = transform.Find("Button_Confirm").GetComponent<Button>();
            }

            _Text_PetName = transform.Find("PetNameBG/Text_PetName").GetComponent<Text>();
            this._Text_PetLevel = transform.Find("PetNameBG/Text_PetLevel").GetComponent<Text>();
            this._Image_Icon = transform.Find("Image_Icon").GetComponent<Image>();
            this._Text_Ability = transform.Find("Text_Ability").GetComponent<Text>();
            this._Text_Charachter = transform.Find("CharachterText").GetComponent<Text>();
            this.sexIcon = transform.Find("SexIcon").GetComponent<Image>();
            this._Num = transform.Find("Aptitude/Num");
            this._Skills = transform.Find("Skills");
            this._Skills2 = transform.Find("Skills2");
            this.image_pj = transform.Find("Image_Icon").GetComponent<Image>();
            if (petSkillTransferView.SkillBook.ID == 44999003)
            {
                this._Skills.gameObject.SetActive(true);
                this._Skills2.gameObject.SetActive(false);
            } 
            else if (petSkillTransferView.SkillBook.ID == 44999004)
            {
                this._Skills.gameObject.SetActive(false);
                this._Skills2.gameObject.SetActive(true);
            }

            // One star image per child of Aptitude/Num, filled by the Num setter.
            images = new Image[this._Num.childCount];
            for (int i = 0; i < images.Length; i++)
            {
                this.images[i] = this._Num.GetChild(i).GetComponent<Image>();
            }

            // The drag area is a sibling of this item's parent, named after this item. For
            // example, SkillInfoItemLeft looks for SkillInfoItemLeftDragArea.
            string dragAreaName = string.Format("{0}DragArea", transform.name);
            Transform itemRoot = transform.parent.parent;
            this.uiItemControl = itemRoot.Find(dragAreaName).GetComponent<UiItemControl>();
            // Both slot sets are built whatever the skill book is, so ClearInfo and setSkillInfo
            // can reset both.
            int count = this._Skills.childCount;
            skillItems = new SkillItem[count];
            for (int i = 0; i < count; i++)
            {
                skillItems[i] = new SkillItem(_Skills.GetChild(i), i, petSkillTransferView, this);
            }

            count = this._Skills2.childCount;
            skillItems2 = new SkillItem[count];
            for (int i = 0; i < count; i++)
            {
                skillItems2[i] = new SkillItem(_Skills2.GetChild(i), i, petSkillTransferView, this);
            }
        }

        #region 属性

        /// <summary>
        /// 宠物名称
        /// </summary>
        string Text_PetName
        {
            set
            {
                // Writes the label only when the text actually changes. The next two setters
                // follow the same rule.
                if (_Text_PetName.text != value)
                {
                    _Text_PetName.text = value;
                }
            }
        }

        /// <summary>
        /// 宠物等级
        /// </summary>
        string Text_PetLevel
        {
            set
            {
                if (_Text_PetLevel.text != value)
                {
                    _Text_PetLevel.text = value;
                }
            }
        }

        /// <summary>
        /// 强度
        /// </summary>
        string Text_Ability
        {
            set
            {
                if (_Text_Ability.text != value)
                {
                    _Text_Ability.text = value;
                }
            }
        }

        /// <summary>
        /// 资质
        /// </summary>
        float Num
        {
            set
            {
                int fullStars = (int) value;
                // max is always equal to fullStars for the non-negative values used here, so the one
                // star at index fullStars gets the fractional part. For example, 2.5 fills two stars
                // fully, fills the third to 0.5, and leaves the rest empty.
                int max = Mathf.FloorToInt(value);
                float surplus = value - fullStars;
                for (int i = 0; i < images.Length; i++)
                {
                    if (i < fullStars)
                    {
                        images[i].fillAmount = 1;
                    }
                    else if (max == i)
                    {
                        images[i].fillAmount = surplus;
                    }
                    else
                    {
                        images[i].fillAmount = 0;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Puts every slot of the visible set into selecting mode and swaps the start button for
        /// the confirm button. Slots without a root skill ignore SetCanSelect.
        /// </summary>
        private void StartLock()
        {
            if (petSkillTransferView.SkillBook.ID == 44999003)
            {
                for (int i = 0; i < this.skillItems.Length; i++)
                {
                    skillItems[i].SetCanSelect(true);
                }
            }
            else if (petSkillTransferView.SkillBook.ID == 44999004)
            {
                for (int i = 0; i < this.skillItems2.Length; i++)
                {
                    skillItems2[i].SetCanSelect(true);
                }
            }
            this.startSelect.gameObject.SetActive(false);
            this.confirmSelect.gameObject.SetActive(true);
        }

        /// <summary>
        /// Ends selecting mode. Slots already selected keep their mark and stay in selectSkill, and
        /// the start button comes back.
        /// </summary>
        private void ConfirmLock()
        {
            if (petSkillTransferView.SkillBook.ID == 44999003)
            {
                for (int i = 0; i < this.skillItems.Length; i++)
                {
                    skillItems[i].SetCanSelect(false);
                }
            }
            else if (petSkillTransferView.SkillBook.ID == 44999004)
            {
                for (int i = 0; i < this.skillItems2.Length; i++)
                {
                    skillItems2[i].SetCanSelect(false);
                }
            }
            this.startSelect.gameObject.SetActive(true);
            this.confirmSelect.gameObject.SetActive(false);
        }

        /// <summary>
        /// Start handler used in skill book 44999004 mode. It behaves like StartLock: the visible
        /// slots become selectable and the confirm button appears.
        /// </summary>
        private void StartSelect()
        {
            if (petSkillTransferView.SkillBook.ID == 44999003)
            {
                for (int i = 0; i < this.skillItems.Length; i++)
                {
                    skillItems[i].SetCanSelect(true);
                }
            }
            else if (petSkillTransferView.SkillBook.ID == 44999004)
            {
                for (int i = 0; i < this.skillItems2.Length; i++)
                {
                    skillItems2[i].SetCanSelect(true);
                }
            }
            this.startSelect.gameObject.SetActive(false);
            this.confirmSelect.gameObject.SetActive(true);
        }

        /// <summary>
        /// Confirm handler for skill book 44999004 mode. It ends selecting mode the same way
        /// ConfirmLock does.
        /// </summary>
        private void ConfirmSelect()
        {
            if (petSkillTransferView.SkillBook.ID == 44999003)
            {
                for (int i = 0; i < this.skillItems.Length; i++)
                {
                    skillItems[i].SetCanSelect(false);
                }
            }
            else if (petSkillTransferView.SkillBook.ID == 44999004)
            {
                for (int i = 0; i < this.skillItems2.Length; i++)
                {
                    skillItems2[i].SetCanSelect(false);
                }
            }
            this.startSelect.gameObject.SetActive(true);
            this.confirmSelect.gameObject.SetActive(false);
        }

        private void createCurrentPet3DModel()
        {
            // Skips the rebuild when the pet's model ID equals the one already shown. ClearInfo
            // sets ModelID to -1 so the next pet always builds.
            if (this.ModelID == this.rolePetData.ClientPetData.ModelID)
            {
                return;
            }

            this.ModelID = rolePetData.ClientPetData.ModelID;
            cuPetObj = null;
            // Loads the model under petTrans. The callback stores the result, which may arrive
            // after this method has returned.
            GlobalMethod.CreatPet3dModel(rolePetData.ClientPetData.ModelID, this.petTrans, 100,
                new Vector3(0f, -105f, -170f),
                delegate(GameObject go) { cuPetObj = go; });
            // Drag handlers are added on each new model. ClearInfo sets these delegates to null,
            // which removes them before another pet is shown.
            this.uiItemControl.ItemDragBegin += this.DragModelBegin;
            this.uiItemControl.ItemDrag += this.DragModel;
        }

        /// <summary>
        /// Clicking the model area switches on the toggle for the side named in this item's
        /// transform, so the next list pick refills this side.
        /// </summary>
        private void ClickModel(UiItemControl sender)
        {
            if (this.transform.name.IndexOf("Left") > -1)
            {
                petSkillTransferView._Toggle_Left.isOn = true;
            }

            if (this.transform.name.IndexOf("Right") > -1)
            {
                petSkillTransferView._Toggle_Right.isOn = true;
            }
        }

        /// <summary>
        /// Rotates by the horizontal movement since the previous event: -0.5 × dx × 2 equals -dx
        /// degrees about Y. For example, a 30 pixel drag to the right turns the model by -30
        /// degrees. The start point moves on every event, so each step adds to the rotation.
        /// </summary>
        private void DragModel(PointerEventData eventdata)
        {
            Vector2 l_imgPos;
            Vector2 pos = eventdata.position;
            l_imgPos = new Vector2(pos.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
            _dragStartPos = eventdata.position;
            if (cuPetObj == null) return;
            cuPetObj.transform.localRotation = Quaternion.Euler(0, -0.5f * l_imgPos.x * 2, 0) *
                                                   cuPetObj.transform.localRotation;
        }

        /// <summary>
        /// Records where the drag began and selects this side, as a click on the model does.
        /// </summary>
        private void DragModelBegin(PointerEventData eventdata)
        {
            _dragStartPos = eventdata.position;

            if (this.transform.name.IndexOf("Left") > -1)
            {
                petSkillTransferView._Toggle_Left.isOn = true;
            }

            if (this.transform.name.IndexOf("Right") > -1)
            {
                petSkillTransferView._Toggle_Right.isOn = true;
            }
        }

        /// <summary>
        /// Stores the data first, because setSkillInfo reads this.rolePetData, then writes labels,
        /// stars, icons and skill slots. It ends with RefreshSkillHandleType, which clears
        /// selectSkill and rebinds the select buttons.
        /// </summary>
        public void refurbishInfo(RolePetData rolePetData)
        {
            this.rolePetData = rolePetData;
            Text_PetName = GameGlobal.GetLang(rolePetData.ClientPetData.PetName);
            _Text_Charachter.text = GameGlobal.GetLang(rolePetData.ClientPetData.PetName) + "  " +
                                    PetManager.GetPetCharacterDest(rolePetData.ClientPetData.charactertype);
            Text_PetLevel = "Lv." + rolePetData.ClientPetData.Level.ToString();
            Text_Ability = rolePetData.ClientPetData.totalcombatforce.ToString();
            // aptitude_lev drives the star fill. For example, a value of 3 fills three stars and
            // empties the rest.
            Num = (float)rolePetData.ClientPetData.aptitude_lev;
            this.sexIcon.gameObject.SetActive(true);
                spriteLoaderExt.LoadSprite(this.sexIcon, "pet",
                    PetManager.GetPetSexIconName(rolePetData.Gender), false);
            this.image_pj.gameObject.SetActive(true);
                spriteLoaderExt.LoadSprite(this.image_pj, "pet",
                    PetManager.GetPetQualityIconName(rolePetData.ClientPetData.quality), true);
            setSkillInfo(rolePetData);
            if (hasModel)
            {
                createCurrentPet3DModel();
            }
            else
            {
                this.petIcon.gameObject.SetActive(true);
                spriteLoaderExt.LoadSprite(this.petIcon, "pet",
                    rolePetData.PetIcon, true);
            }

            RefreshSkillHandleType();
        }

        /// <summary>
        /// Sets the selection limits and select button handlers for items without a model. It does
        /// nothing before a pet is shown or on the popup's model item.
        /// </summary>
        public void RefreshSkillHandleType()
        {
            if (this.rolePetData == null)
            {
                return;
            }

            if (petSkillTransferView.SkillBook.ID == 44999003)
            {
                if (!hasModel)
                {
                    // Counts entries from index 3 that are zero or above, for this pet and, when
                    // linked and filled, for the opposite side.
                    List<int> tempSkills = this.rolePetData.ClientPetData.skills;
                    int ownSkillCount = 0;
                    for (int i = 3; i < tempSkills.Count; i++)
                    {
                        if (tempSkills[i] >= 0)
                        {
                            ownSkillCount++;
                        }
                    }

                    int otherSkillCount = 0;
                    if (otherPetInfoItem != null && otherPetInfoItem.rolePetData != null)
                    {
                        tempSkills = otherPetInfoItem.rolePetData.ClientPetData.skills;
                        for (int i = 3; i < tempSkills.Count; i++)
                        {
                            if (tempSkills[i] >= 0)
                            {
                                otherSkillCount++;
                            }
                        }
                    }

                    selectSkill.Clear();

                    // For example, if this pet has 7 and the other side 5, up to 2 slots may be
                    // marked. If the difference is zero or negative, every selection attempt hits
                    // the limit hint.
                    this.maxSelectSkillNum = ownSkillCount - otherSkillCount;
                    this.minSelectSkillNum = 0;
                    this.startSelect.onClick.RemoveAllListeners();
                    this.startSelect.onClick.AddListener(StartLock);
                    this.confirmSelect.onClick.RemoveAllListeners();
                    this.confirmSelect.onClick.AddListener(ConfirmLock);

                    switch (pos)
                    {
                        case (0):
                            this.startSelect.gameObject.SetActive(false);
                            this.confirmSelect.gameObject.SetActive(false);
                            break;
                        case (1):
                            this.startSelect.gameObject.SetActive(false);
                            this.confirmSelect.gameObject.SetActive(false);
                            break;
                        case (2):
                            // The right side gets the start button only when it counts more than
                            // the left and the left counts more than 4. For example, right 7 and
                            // left 5 shows it, while right 7 and left 4 does not.
                            if (ownSkillCount > otherSkillCount && otherSkillCount > 4)
                            {
                                this.startSelect.gameObject.SetActive(true);
                                this.confirmSelect.gameObject.SetActive(false);
                            }
                            else
                            {
                                this.startSelect.gameObject.SetActive(false);
                                this.confirmSelect.gameObject.SetActive(false);
                            }

                            break;
                    }
                }
            }
            else if (petSkillTransferView.SkillBook.ID == 44999004)
            {
                if (!hasModel)
                {
                    // Skill book 44999004 allows exactly one marked slot, and only the left side
                    // (pos 1) shows the start button.
                    selectSkill.Clear();

                    this.maxSelectSkillNum = 1;
                    this.minSelectSkillNum = 1;
                    this.startSelect.onClick.RemoveAllListeners();
                    this.startSelect.onClick.AddListener(StartSelect);
                    this.confirmSelect.onClick.RemoveAllListeners();
                    this.confirmSelect.onClick.AddListener(ConfirmSelect);
                    switch (pos)
                    {
                        case (0):
                            this.startSelect.gameObject.SetActive(false);
                            this.confirmSelect.gameObject.SetActive(false);
                            break;
                        case (1):
                            this.startSelect.gameObject.SetActive(true);
                            this.confirmSelect.gameObject.SetActive(false);
                            break;
                        case (2):
                            this.startSelect.gameObject.SetActive(false);
                            this.confirmSelect.gameObject.SetActive(false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Empties this side. otherPetInfoItem is set to null, so callers relink the sides
        /// afterwards. All uiItemControl delegates are cleared and only ClickModel is added back,
        /// so the area accepts clicks but not drags until a model is built.
        /// </summary>
        public void ClearInfo()
        {
            rolePetData = null;
            Text_PetName = string.Empty;
            _Text_Charachter.text = string.Empty;
            Text_PetLevel = string.Empty;
            Text_Ability = string.Empty;
            this.uiItemControl.ItemDragBegin = null;
            this.uiItemControl.ItemDrag = null;
            this.uiItemControl.ClickUiItem = null;
            this.sexIcon.gameObject.SetActive(false);
            this.image_pj.gameObject.SetActive(false);
            otherPetInfoItem = null;
            if (hasModel)
            {
            }
            else
            {
                this.petIcon.gameObject.SetActive(false);
                this.startSelect.gameObject.SetActive(false);
                this.confirmSelect.gameObject.SetActive(false);
            }

            Num = 0;
            for (int i = 0; i < skillItems.Length; i++)
            {
                skillItems[i].ClearItem();
            }

            for (int i = 0; i < skillItems2.Length; i++)
            {
                skillItems2[i].ClearItem();
            }

            this.ModelID = -1;
            UIUtility.DestroyAllChild(petTrans);
            this.uiItemControl.ClickUiItem += this.ClickModel;
        }

        /// <summary>
        /// Empties both slot sets, then fills the set that matches the skill book from
        /// this.rolePetData's skill list. A null list leaves every slot empty.
        /// </summary>
        private void setSkillInfo(RolePetData rolePetData)
        {
            for (int i = 0; i < this.skillItems.Length; i++)
            {
                this.skillItems[i].ClearItem();
            }

            for (int i = 0; i < this.skillItems2.Length; i++)
            {
                this.skillItems2[i].ClearItem();
            }

            List<int> skills = this.rolePetData.ClientPetData.skills;
            if (this.petSkillTransferView.SkillBook.ID == 44999003)
            {
                this._Skills.gameObject.SetActive(true);
                this._Skills2.gameObject.SetActive(false);
                // Skill book 44999003 shows the list from index 3: entry 3 goes to slot 0, entry 4
                // to slot 1, and so on. Entries past the slot count are dropped, and slots past
                // the list receive 0 and show as empty.
                int leng = this.skillItems.Length;
                int[] skillIds = new int[leng];
                if (skills != null)
                {
                    for (int i = 3; i < skills.Count; i++)
                    {
                        if ((i - 3) < skillIds.Length)
                            skillIds[i - 3] = skills[i];
                    }
                }

                for (int i = 0; i < skillIds.Length; i++)
                {
                    this.skillItems[i].RefurbishItem(rolePetData, skillIds[i], this.petSkillTransferView);
                }
            }
            else if (this.petSkillTransferView.SkillBook.ID == 44999004)
            {
                this._Skills.gameObject.SetActive(false);
                this._Skills2.gameObject.SetActive(true);
                // Skill book 44999004 shows list entries 1 and 2 in slots 0 and 1. This needs at
                // least 3 entries in the list and at least 2 slots, and any further slots receive
                // 0.
                int leng = this.skillItems2.Length;
                int[] skillIds = new int[leng];
                if (skills != null)
                {
                    for (int i = 1; i < 3; i++)
                    {
                        skillIds[i - 1] = skills[i];
                    }
                }

                for (int i = 0; i < skillIds.Length; i++)
                {
                    this.skillItems2[i].RefurbishItem(rolePetData, skillIds[i], this.petSkillTransferView);
                }
            }
        }
    }

    /// <summary>
    /// One list row for a pet. Switching its toggle on places the pet on the current side through
    /// SetPetItem, and its tag marks pets already placed.
    /// </summary>
    public class PetItem
    {
        private Transform transform;
        private GameObject gameObject;
        private Toggle toggle;
        private Image petIcon;

        private Text _petName;

        private Text _petLevel;

        private Image petSex;

        private GameObject _Tag;

        private PetSkillTranferView petSkillTranferView;

        public int DbID;
        public RolePetData PetRolePetData;
        private bool isShowTag;

        public PetItem(Transform transform, RolePetData rolePetData, PetSkillTranferView petSkillTranferView)
        {
            this.PetRolePetData = rolePetData;
            this.DbID = rolePetData.ClientPetData.DbID;
            this.petSkillTranferView = petSkillTranferView;
            this.transform = transform;
            this.gameObject = transform.gameObject;
            this.toggle = transform.GetComponent<Toggle>();
            this.toggle.onValueChanged.AddListener(onToggleChange);
            this.toggle.isOn = false;
            this.petIcon = transform.Find("Image_Icon").GetComponent<Image>();
            this._petName = transform.Find("PetName").GetComponent<Text>();
            this._petLevel = transform.Find("PetLevel").GetComponent<Text>();
            this._Tag = transform.Find("Tag").gameObject;
            this.petSex = transform.Find("sexIcon").GetComponent<Image>();
            petName = GameGlobal.GetLang(rolePetData.ClientPetData.PetName);
            petLevel = GameGlobal.GetLang(PetManager.GetPetPinJieInfo(rolePetData.ClientPetData.stage)) +
                       string.Format(GameGlobal.GetLang("{0}级"), rolePetData.ClientPetData.Level);
            //削弱异步加载带来的影响，让其他宠物也能直接加载到图片
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(petIcon, "pet", rolePetData.PetIcon, false, false);
            spriteLoaderExt.LoadSprite(this.petSex, "pet",
                PetManager.GetPetSexIconName(rolePetData.Gender), false); //加载性别
            // The flag is first synced with the prefab's tag state, so the setter below really
            // hides the tag when the prefab had it active.
            this.isShowTag = _Tag.activeSelf;
            this.IsShowTag = false;
        }

        public string petName
        {
            set
            {
                if (this._petName.text != value)
                {
                    this._petName.text = value;
                }
            }
        }

        public string petLevel
        {
            set
            {
                if (this._petLevel.text != value)
                {
                    this._petLevel.text = value;
                }
            }
        }

        public bool IsShowTag
        {
            get { return isShowTag; }
            set
            {
                // Toggles the tag object only on a real change, which relies on isShowTag matching
                // the object's state.
                if (isShowTag != value)
                {
                    _Tag.SetActive(value);
                    isShowTag = value;
                }
            }
        }

        public void SetTag(bool isOn)
        {
            IsShowTag = isOn;
        }

        private void onToggleChange(bool isOn)
        {
            // A row already tagged as placed on either side is refused with a hint. Switching the
            // toggle off does nothing.
            if (isOn)
            {
                if (IsShowTag)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("此宠物已添加"));
                }
                else
                {
                    petSkillTranferView.SetPetItem(this);
                }
            }
        }

        /// <summary>
        /// Redraws icon, name and stage plus level for new data. Null data is ignored.
        /// </summary>
        public void RefurbishItem(RolePetData rolePetData)
        {
            if (rolePetData == null)
            {
                return;
            }

            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(petIcon, "pet", rolePetData.PetIcon, false, false);
            petName = GameGlobal.GetLang(rolePetData.ClientPetData.PetName);
            petLevel = GameGlobal.GetLang(PetManager.GetPetPinJieInfo(rolePetData.ClientPetData.stage)) +
                       rolePetData.ClientPetData.Level.ToString() +
                       GameGlobal.GetLang("级");
        }
    }

    /// <summary>
    /// One skill slot. RefurbishItem fills it from a skill ID and uses the slot index to decide
    /// whether the slot is unlocked, and ClearItem empties it. Clicks follow SelectState: none
    /// opens the description popup, selecting adds the skill to the owner's selectSkill up to
    /// maxSelectSkillNum, and selected removes it again.
    /// </summary>
    public class SkillItem
    {
        private enum SelectState
        {
            none,
            selecting,
            selected
        }

        public Transform transform;
        private Image _icon;
        private Text _leve;
        private Text _LOCK;
        private Transform _isLockicon;
        private Transform _skillicon;
        private GameObject obisCanSelect;
        private GameObject selectIcon;
        private Button BtnItem;
        private SelectState selectState = SelectState.none;
        private bool canSelect;

        /// <summary>
        /// 当前技能
        /// </summary>
        public SkillLogicData PetSkillLogicData;

        public int index = -1;

        public int RootSkillID
        {
            get;
            set;
        }

        public int CurrentSkillID
        {
            get;
            set;
        }

        public int SkillLevel
        {
            get;
            set;
        }

        private PetSkillTranferView petSkillTranferView;

        private PetInfoItem petinfoitem;
        public GoodNode PetGoodNode;
        private RolePetData rolePetData;
        public PetSkillDataItem PetSkillData;
        public int LaunchLevel;

        public int Lannchstage;
        /// <summary>
        /// Maps stages 1 to 9 to localized numerals. Any other value gives the fallback text.
        /// </summary>
        public string LannchstageStr
        {
            get
            {
                switch (Lannchstage)
                {
                    case 1:
                        return GameGlobal.GetLang("一");
                    case 2:
                        return GameGlobal.GetLang("二");
                    case 3:
                        return GameGlobal.GetLang("三");
                    case 4:
                        return GameGlobal.GetLang("四");
                    case 5:
                        return GameGlobal.GetLang("五");
                    case 6:
                        return GameGlobal.GetLang("六");
                    case 7:
                        return GameGlobal.GetLang("七");
                    case 8:
                        return GameGlobal.GetLang("八");
                    case 9:
                        return GameGlobal.GetLang("九");
                    default:
                        return "无";
                }
            }
        }
        string leve
        {
            set
            {
                // Skips the write when the level text is unchanged.
                if (this._leve.text == value)
                {
                    return;
                }

                this._leve.text = value;
            }
        }

        private string _skillIcon;

        string icon
        {
            // Caches the last icon name so the sprite loads only when the name changes. ClearItem
            // does not reset this cache.
            set
            {
                if (this._skillIcon == value)
                {
                    return;
                }

                spriteLoaderExt.LoadSprite(this._icon, "skillicon", value, false);
                this._skillIcon = value;
            }
        }

        private bool _isLock;

        bool isLockicon
        {
            get { return _isLock; }
            // Hides the lock label by scaling it to zero rather than deactivating it, so it keeps
            // its place in the layout.
            set
            {
                this._LOCK.transform.localScale = value ? Vector3.one : Vector3.zero;
                _isLock = value;
            }
        }

        private string _lockStr;

        string LockStage
        {
            set
            {
                if (_lockStr != value)
                {
                    _lockStr = value;
                    _LOCK.text = string.Format(GameGlobal.GetLang("{0}介\n开启"), value);
                }
            }
        }

        private bool _isShowSkillIcon;

        bool isShowSkillIcon
        {
            set
            {
                // Scales the skillicon node, which holds the icon image and level text, to zero
                // when the slot has no skill.
                this._isLockicon.localScale = value ? Vector3.one : Vector3.zero;
            }
        }

        /// <param name="trans">技能图标根节点路径</param>
        /// <param name="index">技能下标</param>
        public SkillItem(Transform trans, int index,
            PetSkillTranferView petSkillTransferView, PetInfoItem petinfoitem)
        {
            // index is the slot's position in its container, and getLock also uses it to choose
            // the unlock rule.
            this.petSkillTranferView = petSkillTransferView;
            this.petinfoitem = petinfoitem;
            this.transform = trans;
            this.BtnItem = this.transform.GetComponent<Button>();
            this.index = index;
            // The child named skillicon is both the icon image and the node that isShowSkillIcon
            // scales.
            this._isLockicon = this.transform.Find("skillicon");
            this._isLockicon.gameObject.SetActive(true);
            this._LOCK = this.transform.Find("LOCK").GetComponent<Text>();
            this._LOCK.gameObject.SetActive(true);
            this._icon = this._isLockicon.GetComponent<Image>();
            this._icon.gameObject.SetActive(true);
            this._leve = this.transform.Find("skillicon/lv").GetComponent<Text>();
            this.obisCanSelect = this.transform.Find("IsCanLock").gameObject;
            this.selectIcon = this.transform.Find("gou").gameObject;
            this.BtnItem.onClick.RemoveAllListeners();
            this.BtnItem.onClick.AddListener(OnClick_BtnItem);
        }

        private void OnClick_BtnItem()
        {
            // Every click first switches on the toggle for the side named two levels up, which is
            // the info item's transform. Empty slots then return just below. For the popup's item
            // the name also contains Left.
            if (this.transform.parent.parent.name.IndexOf("Left") > -1)
            {
                petSkillTranferView._Toggle_Left.isOn = true;
            }

            if (this.transform.parent.parent.name.IndexOf("Right") > -1)
            {
                petSkillTranferView._Toggle_Right.isOn = true;
            }

            if (this.RootSkillID <= 0)
            {
                return;
            }

            // Outside selecting mode, a click on a filled slot only opens its description.
            if (canSelect)
            {
                switch (selectState)
                {
                    case SelectState.none:
                        this.ShowPopDec();
                        break;
                    case SelectState.selecting:
                        // The owner's limit blocks new marks. With a limit of 1 in skill book
                        // 44999004 mode, a second mark is refused until the first is undone.
                        if (petinfoitem.selectSkill.Count >= petinfoitem.maxSelectSkillNum)
                        {
                            if (petSkillTranferView.SkillBook.ID == 44999003)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("技能锁定数量已达上限"));
                            } 
                            else if (petSkillTranferView.SkillBook.ID == 44999004)
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("每次只可转移1个宠物固本或灭道技能"));
                            }
                        }
                        else
                        {
                            selectState = SelectState.selected;
                            petinfoitem.selectSkill.Add(CurrentSkillID);
                            selectIcon.SetActive(true);
                        }

                        break;
                    case SelectState.selected:
                        selectState = SelectState.selecting;
                        petinfoitem.selectSkill.Remove(CurrentSkillID);
                        selectIcon.SetActive(false);
                        break;
                }
            }
            else
            {
                this.ShowPopDec();
            }
        }

        /// <summary>
        /// Opens the shared description popup at this slot, shifted by 400 in z. The next level is
        /// CurrentSkillID + 1, so 5003 looks up 5004, and when that lookup finds nothing, the
        /// next-level title and text are hidden.
        /// </summary>
        private void ShowPopDec()
        {
            petSkillTranferView.popUpDec.SetActive(true);
            petSkillTranferView.popUpBack.position = new Vector3(transform.position.x, transform.position.y,
                transform.position.z - 400);

            SkillLogicData nextLevelPetSkillLogicData =
                DataTableManager.Get<ConfigSkill>().GetSkillLogicData(CurrentSkillID + 1);
            string nextlevelIntro = string.Empty;
            if (nextLevelPetSkillLogicData != null)
            {
                nextlevelIntro = nextLevelPetSkillLogicData.ShowDescription;
            }

            // A PetType above 3 fills the description's placeholder with the magic damage text,
            // and 3 or below with the physical one.
            petSkillTranferView.popUpContent.text = string.Format(GameGlobal.GetLang(PetSkillLogicData.ShowDescription),
                petinfoitem.rolePetData.ClientPetData.PetType > 3
                    ? GameGlobal.GetLang("魔法伤害")
                    : GameGlobal.GetLang("物理伤害"));
            petSkillTranferView.title.text = GameGlobal.GetLang(PetSkillLogicData.ShowName) + " " +
                                             string.Format(GameGlobal.GetLang("{0}级"), SkillLevel);
            if (string.IsNullOrEmpty(nextlevelIntro))
            {
                petSkillTranferView.title1.gameObject.SetActive(false);
                petSkillTranferView.nextPopupContent.gameObject.SetActive(false);
            }
            else
            {
                petSkillTranferView.title1.gameObject.SetActive(true);
                petSkillTranferView.nextPopupContent.gameObject.SetActive(true);
                petSkillTranferView.nextPopupContent.text = string.Format(GameGlobal.GetLang(nextlevelIntro),
                    petinfoitem.rolePetData.ClientPetData.PetType > 3
                        ? GameGlobal.GetLang("魔法伤害")
                        : GameGlobal.GetLang("物理伤害"));
            }
        }

        /// <summary>
        /// Switches selecting mode for this slot and shows or hides the can-select marker. Slots
        /// without a root skill stay unchanged.
        /// </summary>
        public void SetCanSelect(bool select)
        {
            if (RootSkillID <= 0)
            {
                return;
            }

            if (select)
            {
                // A selected slot keeps its state when selecting mode opens or closes, so
                // confirmed marks survive both.
                if (selectState != SelectState.selected)
                {
                    selectState = SelectState.selecting;
                }
            }
            else
            {
                if (selectState != SelectState.selected)
                {
                    selectState = SelectState.none;
                }
            }

            this.canSelect = select;
            obisCanSelect.SetActive(select);
        }

        /// <summary>
        /// Fills the slot from one skill ID and sets the lock label from the pet's unlock state.
        /// </summary>
        public void RefurbishItem(RolePetData rolePetData, int skillID, PetSkillTranferView petSkillTranferView = null)
        {
            this.rolePetData = rolePetData;
            this.petSkillTranferView = petSkillTranferView;

            // getLock also sets Lannchstage and LaunchLevel. LockStage reads the stage right
            // after.
            isLockicon = !getLock();
            if (isLockicon)
            {
                LockStage = LannchstageStr;
            }

            // Empty slot: the icon is hidden and the ID stored, but RootSkillID keeps its earlier
            // value, which is 0 after ClearItem, so clicks on it return early.
            if (skillID <= 0)
            {
                isShowSkillIcon = false;
                CurrentSkillID = skillID;
                this.BtnItem.onClick.RemoveAllListeners();
                this.BtnItem.onClick.AddListener(this.OnClick_BtnItem);
            }
            else
            {
                isShowSkillIcon = true;
                CurrentSkillID = skillID;
                // For example, skill 5003 gives root 5, level 3 and the label "LV.3".
                RootSkillID = skillID / 1000;
                SkillLevel = skillID % 1000;
                leve = "LV." + SkillLevel.ToString();
                PetSkillData = DataTableManager.Get<ConfigPetSkillData>().GetPetSkillItemBySkillID(RootSkillID);
                // On missing table data the method returns before the click listener is added
                // again, so after ClearItem the slot has no handler.
                if (PetSkillData == null)
                {
                    NKDebugTool.LogError("宠物技能表PetSkillData错误" + RootSkillID);
                    return;
                }

                PetSkillLogicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(CurrentSkillID);
                if (PetSkillLogicData == null)
                {
                    NKDebugTool.LogError("技能复合表PetSkillLogicData错误" + RootSkillID);
                    return;
                }

                icon = PetSkillLogicData.ShowIconName;
                this.BtnItem.onClick.RemoveAllListeners();
                this.BtnItem.onClick.AddListener(this.OnClick_BtnItem);
            }
        }

        /// <summary>
        /// Removes the click listener, so the slot stays unclickable until RefurbishItem adds it
        /// back. Selection state, markers and IDs are reset, but the icon cache is kept.
        /// </summary>
        public void ClearItem()
        {
            this.BtnItem.onClick.RemoveAllListeners();
            leve = string.Empty;
            CurrentSkillID = 0;
            RootSkillID = 0;
            SkillLevel = 0;
            isShowSkillIcon = false;
            isLockicon = false;
            selectState = SelectState.none;
            obisCanSelect.SetActive(false);
            selectIcon.SetActive(false);
        }

        /// <summary>
        /// 获取固本丸数量
        /// </summary>
        public int GetSkillGoodNum()
        {
            // Counts the entries in the role's goods list whose GoodsID equals PetGoodNode.ID, one
            // per entry regardless of the quantity it holds. PetGoodNode must be set first.
            int stackCount = 0;
            List<GoodsData> temp = GameGlobal.Data.roleData.GoodsDataList;
            List<GoodsData> result = temp.FindAll(item => item.GoodsID == PetGoodNode.ID);
            if (result != null)
            {
                stackCount = result.Count;
            }

            return stackCount;
        }

        bool getLock()
        {
            int[] LaunchBelow;
            // Asks PetManager whether the function at enum value 7 plus the slot index is open for
            // this pet. For example, slot 2 uses value 9. The returned array must have at least
            // two entries: stage first, then level.
            bool b = PetManager.IsFunOpen((PetManager.PetFunc) (7 + index), out LaunchBelow, rolePetData.ClientPetData);
            Lannchstage = LaunchBelow[0];
            LaunchLevel = LaunchBelow[1];
            return b;
        }
    }
}
