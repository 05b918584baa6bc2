/*
 * Drives the pet skill-learning panel, which has two halves: a scrolling list of skill books and a
 * row of the current pet's skill slots. Init builds one SkillItem per entry in
 * PetManager.PetSkillData and one OwnSkillItem per child of the special-skill node. Picking a book
 * through its toggle makes it currentItem, and the detail area, the costs and the pay button are
 * all redrawn from currentItem. The study button checks money and book count and then sends a
 * study request. The confirm button works in two phases, first choosing slots to lock and then
 * sending them. Show(true) subscribes to the server replies, whose handlers update the pet data
 * and refresh the panel; Hide unsubscribes them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UIFramework;

public class PetSkillStudy : PetSkillVeiw
{
    /// <summary>
    /// Wraps one cloned book entry in the list. It keeps the GoodNode, its pet-skill config row and
    /// the owned count of the required book, and reports selection back to the owning panel through
    /// SetSkillProperty.
    /// </summary>
    public class SkillItem
    {
        public Transform transform;
        Transform _isSelectImg;
        Image _icon;
        Text _leve;
        Text _LOCK;
        Text _Text_Number;
        Transform _isLockicon;
        Transform _skillicon;
        Transform _StudyTag;
        Button BtnItem;
        Toggle tglSkillBook;
        GameObject _LockIcon;
        /// <summary>
        /// Stays -1 until InitData copies the goods ID from the node.
        /// </summary>
        public int ID = -1;

        public SkillLogicData PetSkillData;

        public PetSkillDataItem SkillDataItem;

        public GoodNode GoodNodeData;

        private PetSkillStudy petSkillStudy;

        /// <summary>
        /// Total number of the required book the player owns, summed by GetSkillGoodNum in
        /// RefurbishItem. The panel reads it for the "owned/needed" label and for the study check.
        /// </summary>
        public int GoodCount;

        int PetSkillID;

        #region 属性

        /// <summary>
        /// This setter and the ones below skip the write when the value is unchanged, which avoids
        /// needless UI rebuilds.
        /// </summary>
        string leve
        {
            set
            {
                if (_leve.text == value)
                {
                    return;
                }
                _leve.text = value;
            }
        }

        Sprite icon
        {
            set
            {
                if (_icon.overrideSprite == value)
                {
                    return;
                }
                _icon.overrideSprite = value;
            }
        }

        bool _isSelect = false;
        /// <summary>
        /// Shows or hides the check mark by scaling it between one and zero, and touches the
        /// transform only when the flag changes. Because _isSelect starts false, the first
        /// assignment of false leaves the mark's scale as it was.
        /// </summary>
        public bool IsSelect
        {
            get
            {
                return _isSelect;
            }
            set
            {
                if (_isSelect != value)
                {
                    _isSelectImg.localScale = value ? Vector3.one : Vector3.zero;
                    _isSelect = value;
                }
            }
        }

        string Text_Number
        {
            set
            {
                if (_Text_Number.text != value)
                {
                    _Text_Number.text = value;
                }
            }
        }

        /// <summary>
        /// Shows the lock text and hides the skill icon, or the other way round, and sets the
        /// selection flag to the opposite of the lock flag.
        /// </summary>
        bool isLockicon
        {
            set
            {
                _LOCK.transform.localScale = value ? Vector3.one : Vector3.zero;
                _isLockicon.localScale = !value ? Vector3.one : Vector3.zero;

                IsSelect = !value;
            }
        }

        bool isShowLockIcon
        {
            set
            {
                _LockIcon.SetActive(value);
            }
        }

        /// <summary>
        /// The constructor replaces this default with the Tag object's activeSelf. The setter then
        /// shows or hides the tag by scale, not by activation.
        /// </summary>
        private bool _isStudy = true;
        public bool isStudy
        {
            get
            {
                return _isStudy;
            }
            set
            {
                if (_isStudy != value)
                {
                    _StudyTag.localScale = value ? Vector3.one : Vector3.zero;
                    _isStudy = value;
                }
            }
        }

        #endregion




        /// <summary>
        /// Finds every part by a fixed child name or path, so the item prefab must contain these
        /// children or the GetComponent calls fail. Texts are localized last, once every child is
        /// in place.
        /// </summary>
        public SkillItem(Transform trans)
        {
            transform = trans;
            tglSkillBook = transform.GetComponent<Toggle>();
            _isSelectImg = transform.Find("gou");

            _isLockicon = transform.Find("skillicon");
            _isLockicon.gameObject.SetActive(true);

            _LOCK = transform.Find("LOCK").GetComponent<Text>();
            _LOCK.gameObject.SetActive(false);

            _LockIcon = transform.Find("LockIcon").gameObject;
            _LOCK.gameObject.SetActive(false);

            _icon = _isLockicon.GetComponent<Image>();
            _icon.gameObject.SetActive(true);

            _leve = transform.Find("skillicon/lv").GetComponent<Text>();

            _StudyTag = transform.Find("Tag");
            _isStudy = _StudyTag.gameObject.activeSelf;
            _Text_Number = transform.Find("Text_Number").GetComponent<Text>();
            LanguagesManager.Instance.SetTextsInChildren(transform);
        }



        /// <summary>
        /// Setting isOn raises onValueChanged when the value actually changes, which reaches
        /// OnClick_BtnItem and so selects this entry in the panel.
        /// </summary>
        public void setIsSelect(bool isOn)
        {
            tglSkillBook.isOn = isOn;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData(GoodNode node, PetSkillStudy petSkillStudy = null)
        {
            // The icon is loaded before the config lookup, so an entry with no config row still
            // shows its icon.
            GoodNodeData = node;
            this.petSkillStudy = petSkillStudy;
            ID = node.ID;
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_icon, "goods", node.IconCode, false, false);
            // An entry whose goods ID has no pet-skill row is logged, marked not learned, and left
            // without a toggle listener, so selecting it never reaches the panel.
            SkillDataItem = DataTableManager.Get<ConfigPetSkillData>().GetPetSkillItemByGood(ID);
            if (SkillDataItem == null)
            {
                NKDebugTool.LogError("不存在宠物技能表里ID" + ID);
                isStudy = false;
                return;
            }
            // Old listeners are removed before adding so that calling InitData again does not
            // stack handlers.
            tglSkillBook.onValueChanged.RemoveAllListeners();
            tglSkillBook.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(OnClick_BtnItem));
            IsSelect = false;
            if (node == null)
            {
                IsSelect = false;
                BtnItem.onClick.RemoveAllListeners();
            }
        }

        /// <summary>
        /// The sound plays on every toggle change, but only a change to on selects the entry;
        /// turning the toggle off does nothing more.
        /// </summary>
        void OnClick_BtnItem(bool isOn)
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            if (isOn == true)
            {
                if (GoodNodeData != null)
                {
                    NKDebugTool.LogError("技能" + ID);

                    petSkillStudy.SetSkillProperty(this);
                }
                else
                {
                    NKDebugTool.Log("错误");
                }
            }
        }

        /// <summary>
        /// The lock icon is shown when the given list holds an entry whose Id equals this node's
        /// goods ID.
        /// </summary>
        public void SetLock(List<GoodsData> goodsDatas, GoodNode goodsData)
        {
            isShowLockIcon = null != (goodsDatas.Find(item => { return item.Id == goodsData.ID; }));

        }

        /// <summary>
        /// Recomputes the learned flag, the owned book count, the number label and the lock icon
        /// from the current pet and the inventory.
        /// </summary>
        public void RefurbishItem()
        {
            if (SkillDataItem == null)
            {
                NKDebugTool.LogError("不存在宠物技能表里ID" + ID);
                isStudy = false;
                return;
            }

            IsSelect = false;
            if (GoodNodeData == null)
            {
                IsSelect = false;
                BtnItem.onClick.RemoveAllListeners();
            }
            List<int> skills = PetManager.CurrentActionPet.ClientPetData.skills;

            // Pet skill IDs are matched on their value divided by 1000. For example, a stored
            // 123005 gives 123, which matches SkillID 123. Find returns 0 when nothing matches, so
            // the test is for a result greater than 0.
            isStudy = skills == null ? false : skills.Find(item => { return item / 1000 == SkillDataItem.SkillID; }) > 0;
            // CostItem[0] is the goods ID of the required book; CostItem[1], used by the panel, is
            // how many are needed.
            GoodCount = GetSkillGoodNum(SkillDataItem.CostItem[0]);
            Text_Number = GoodCount.ToString();
            // The lock icon appears when the player owns none of the required book.
            isShowLockIcon = GoodCount <= 0;
        }


        /// <summary>
        /// Adds up GCount over every inventory stack whose GoodsID equals the argument. For
        /// example, stacks of 3 and 2 give 5. It returns 0 when the inventory list is null or has
        /// no match.
        /// </summary>
        public int GetSkillGoodNum(int skillID)
        {
            int goodsCount = 0;
            if (GameGlobal.Data.roleData.GoodsDataList != null)
            {
                List<GoodsData> goodsDatas = GameGlobal.Data.roleData.GoodsDataList;
                List<GoodsData> tmpList = goodsDatas.FindAll(item => { return item.GoodsID == skillID; });
                for (int j = 0; j < tmpList.Count; j++)
                {
                    goodsCount += tmpList[j].GCount;
                }
            }

            return goodsCount;


        }


    }
    PetSkillMainManager petSkillMainManager;
    /// <summary>
    /// The initializer reads roleData when the object is built, and Init replaces it with the list
    /// from the current session.
    /// </summary>
    List<GoodsData> GoodsDataList = GameGlobal.Data.roleData.GoodsDataList;
    Button _Button_Close;
    Image _Image_skillicon;
    Image _Image_costskillicon;
    Text _Text_Pettitle;
    Text _Text_PetName;
    Text _Text_ScillConcent;
    Text _Text_Himt;
    Button _Button_Studybtn;
    Text _Text_num;
    Text _Text_costTLvalue;
    Text _Text_ownTLvalue;
    Button _Button_add;

    Text _Text_jiachengvalue;
    Text _Text_LockNum;//技能锁定栏位数

    Text _Text_SkillNum;
	Text _Text_SkillName;

	Button Confirm_btn;
	Text Confirm_btn_Text;

    ScrollRect bookview;       //滑动
    Transform SkillBookPanelNode;  //ALLskillPanel  content
    Transform sillItem;
    Transform SkillLockPanelNode;
    Transform SkillPanel;
    Transform PecialSkill;//技能图标
    Transform Popup;
    Button PopupClose;
    Button costskill; //等待获取技能
    Transform PopupBG;
    Text PopupContent;
    GameObject Info;

    /// <summary>
    /// One SkillItem per entry of PetManager.PetSkillData, in the same order, built by
    /// initSkillItem.
    /// </summary>
    SkillItem[] itemList;
    /// <summary>
    /// The selected book entry. refurbishPanel and refurbishSkillBookInfo dereference it without a
    /// null check, so initSkillItem and setStartPanel must have set it before a refresh.
    /// </summary>
    SkillItem currentItem;

    OwnSkillItem currentOwnSkillItem;
    /// <summary>
    /// One slot per child of the special-skill node. For MainType 1 skills, slot 0 holds SubType 1
    /// and slot 1 holds SubType 2.
    /// </summary>
    public OwnSkillItem[] ownSkillItems;

    int goodCount;
    public int CurrentSkillLock;

    /// <summary>
    /// Only stores the manager here; every child lookup happens in Init.
    /// </summary>
    public PetSkillStudy(Transform transform, PetSkillMainManager petSkillMainManager) : base(transform)
    {
        this.petSkillMainManager = petSkillMainManager;
    }

    string Text_Pettitle
    {
        set
        {
            if (value != _Text_Pettitle.text)
            {
                _Text_PetName.text = value;
            }

        }
    }
    string Text_PetName
    {
        set
        {
            if (value != _Text_PetName.text)
            {
                _Text_PetName.text = value;
            }
        }
    }

    string Text_num
    {
        set
        {
            if (value != _Text_num.text)
            {
                _Text_num.text = value;
            }
        }
    }

    string Text_ScillConcent
    {
        set
        {
            if (value != _Text_ScillConcent.text)
            {
                _Text_ScillConcent.text = value;
                _Text_ScillConcent.text = _Text_ScillConcent.text.Replace("\\r\\n", "\r\n");
            }
        }
    }
    string Text_SkillNum
    {
        set
        {
            if (value != _Text_SkillNum.text)
            {
                _Text_SkillNum.text = value;
            }
        }
    }
    string Text_SkillName
    {
        set
        {
            if (value != _Text_SkillName.text)
            {
                _Text_SkillName.text = value;
            }
        }
    }
    /// <summary>
    /// The displayed text is parsed back with StrToLong so that an unchanged amount is not
    /// reformatted by ChangeNumColor.
    /// </summary>
    long Text_costTLvalue
    {
        set
        {
            if (value != GlobalMethod.StrToLong(_Text_costTLvalue.text))
            {
                _Text_costTLvalue.text = GlobalMethod.ChangeNumColor(value);
            }
        }
    }
    /// <summary>
    /// A missing text component is logged and the write is skipped instead of throwing.
    /// </summary>
    long Text_ownTLvalue
    {
        set
        {
            if (null == _Text_ownTLvalue)
            {
                NKDebugTool.LogError("_Text_ownTLvalue 组件丢失");
                return;
            }
            if (value != GlobalMethod.StrToLong(_Text_ownTLvalue.text))
            {
                _Text_ownTLvalue.text = GlobalMethod.ChangeNumColor(value);
            }

        }
    }
    string Text_jiachengvalue
    {
        set
        {
            if (value != _Text_jiachengvalue.text)
            {
                _Text_jiachengvalue.text = value;
            }
        }
    }
    string Text_LockNum
    {
        set
        {
            if (value != _Text_LockNum.text)
            {
                _Text_LockNum.text = value;
            }
        }
    }

    bool _isShowInfo = false;

    bool isShowInfo
    {
        set
        {
            if (_isShowInfo != value)
            {
                Info.SetActive(value);
                _isShowInfo = value;
            }
        }
    }

    /// <summary>
    /// True is the idle mode, where the confirm button offers to lock. False is the selection mode,
    /// where the slots show lock toggles. The label changes only on a real change, but the flag is
    /// always stored.
    /// </summary>
    private bool _isLockState = true;
    public bool IsLockState
    {
        get
        {
            return _isLockState;
        }
        set
        {
            if (_isLockState != value)
            {

                Confirm_btn_Text.text = value ? GameGlobal.GetLang("技能锁定") : GameGlobal.GetLang("确定");
            }

            _isLockState = value;
        }
    }

    bool _isShowPopup = false;
    bool isShowPopup
    {
        set
        {
            if (_isShowPopup != value)
            {
                Popup.gameObject.SetActive(value);
                _isShowPopup = value;
            }
        }
    }

    string _popupContent = null;
    string popupContent
    {
        set
        {
            if (_popupContent != value)
            {
                PopupContent.text = value;
                _popupContent = value;
            }
        }
    }

    /// <summary>
    /// The inventory reference and the pet skill bonus are set up first, then every child lookup.
    /// initSkillList and initSkillItem come last because they need PecialSkill, sillItem and
    /// SkillBookPanelNode from the lookups above.
    /// </summary>
    public override void Init()
    {
        GoodsDataList = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
        PetManager.GetPetSkillBonus();

        SkillBookPanelNode = transform.Find("SkillBookPanel/bookview/Viewport/Content");
        sillItem = transform.Find("SkillBookPanel/bookview/Item");
        SkillLockPanelNode = transform.Find("SkillLockPanel/SkillPanel");
        _Button_Close = transform.Find("Button_Close").GetComponent<Button>();
        _Text_Pettitle = transform.Find("skill/Text_Pettitle").GetComponent<Text>();
        _Text_PetName = transform.Find("skill/Text_PetName").GetComponent<Text>();
        _Text_ScillConcent = transform.Find("skill/Text_ScillConcent").GetComponent<Text>();
        _Button_Studybtn = transform.Find("Button_Studybtn").GetComponent<Button>();
        _Text_SkillNum = transform.Find("costskill/Text_SkillNum").GetComponent<Text>();
		_Text_SkillName = transform.Find("costskill/Text_SkillName").GetComponent<Text>();
		_Text_costTLvalue = transform.Find("costTL/BG/Text_costTLvalue1").GetComponent<Text>();
        _Text_ownTLvalue = transform.Find("ownTL/BG/Text_ownTLvalue1").GetComponent<Text>();
        _Button_add = transform.Find("ownTL/Button_add").GetComponent<Button>();

        _Text_jiachengvalue = transform.Find("SkillLockPanel/Info/Text_jiachengvalue").GetComponent<Text>();
        _Text_LockNum = transform.Find("SkillLockPanel/Info/Text_LockNum").GetComponent<Text>();
        _Image_skillicon = transform.Find("skill/Image_skillicon").GetComponent<Image>();
        _Image_costskillicon = transform.Find("costskill/Image_costskillicon").GetComponent<Image>();
        // costskill and btnSkillPay are looked up from the same child; after this, setIsPaySkill
        // decides whether the onClick_SkillPay listener stays attached.
        costskill = transform.Find("costskill").GetComponent<Button>();

        costskill.onClick.AddListener(onClick_SkillPay);
        Confirm_btn = transform.Find("SkillLockPanel/Confirm_btn").GetComponent<Button>();
        Confirm_btn_Text = transform.Find("SkillLockPanel/Confirm_btn/Text").GetComponent<Text>();

        PecialSkill = transform.Find("SkillLockPanel/PecialSkill");
        Popup = transform.Find("Popup");
        // The popup is a shared singleton, so it is hidden when the panel starts, and again by
        // most buttons, so it cannot stay open over a new action.
        Singleton<PopupView>.Instance.HidePopup();
        PopupClose = transform.Find("PopupClose").GetComponent<Button>();
        PopupClose.gameObject.SetActive(false);
        // PopupClose is only active while a slot popup is open, which ShowPopup arranges; a click
        // hides both the button and the popup.
        PopupClose.onClick.AddListener(() =>
        {
            PopupClose.gameObject.SetActive(false);
            Singleton<PopupView>.Instance.HidePopup();
        });
        // The press sound hooks onDown, so it plays on the press, apart from the click.
        EventTriggerListener.Get(PopupClose.gameObject).onDown = o =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        btnSkillPay = transform.Find("costskill").GetComponent<Button>();
        skillMask = transform.Find("costskill/Mask").gameObject;

        bookview = transform.Find("SkillBookPanel/bookview").GetComponent<ScrollRect>();
        Info = transform.Find("SkillLockPanel/Info").gameObject;
        _Button_Close.onClick.AddListener(onClick_Button_Close);
        _Button_Studybtn.onClick.AddListener(onClick_Button_Studybtn);
        _Button_add.onClick.AddListener(onClick_Button_add);
        Confirm_btn.onClick.AddListener(onClick_Button_SkillLock);
        EventTriggerListener.Get(_Button_Close.gameObject).onDown = o =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        initSkillList();

        initSkillItem();
    }

    /// <summary>
    /// The number of slots follows the number of children under PecialSkill.
    /// </summary>
    void initSkillList()
    {
        var count = PecialSkill.childCount;

        ownSkillItems = new OwnSkillItem[count];
        sillItem.gameObject.SetActive(true);
        for (int i = 0; i < count; i++)
        {

            ownSkillItems[i] = new OwnSkillItem(PecialSkill.GetChild(i));
        }
    }

    /// <summary>
    /// Binds the study result, the lock result and the book-update events to this panel's object.
    /// Show(true) calls it, and Hide removes the same three handlers.
    /// </summary>
    void SubscribeSkillStudy(GameObject gameObject)
    {
        MonoEventManager.Subscribe<PetSkillLearnResponse>(gameObject, LogicEventName.EVE_SkillStudy, LogicEventName.GROUP_UI, callBackSkillStudy);
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_SkillLock, LogicEventName.GROUP_UI, callBackSkillLock);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_PetSkillBookUp, LogicEventName.GROUP_UI, petSkillBookUp);
    }

    /// <summary>
    /// 技能升级
    /// </summary>
    void petSkillBookUp()
    {
        // Runs only while the panel is visible. The list is refreshed first so that GoodCount is
        // current before the detail label and the pay button read it.
        if (this.gameObject != null && gameObject.activeInHierarchy)
        {
            refurbishSkillList();
            refurbishSkillBookInfo();
            setIsPaySkill();
        }
    }

    /// <summary>
    /// Result 0 is success, and results 1 to 4 each show their own failure hint; any other result
    /// shows nothing and refreshes nothing.
    /// </summary>
    void callBackSkillStudy(PetSkillLearnResponse petSkillLearnResponse)
    {
        string[] btns = new string[] {
            GameGlobal.GetLang("取消"),
            GameGlobal.GetLang("确定"),

        };

        if (petSkillLearnResponse.result == 0)
        {
            #region change logic
            // This is the pet's skill list from before the update, so it can be compared with the
            // list in the response to tell which skill was replaced.
            List<int> skills = PetManager.CurrentActionPet.ClientPetData.skills;

            int index = -1;
            // For a MainType 1 skill, the SubType picks slot 0 or slot 1, and the hint reports a
            // new skill when that slot's SkillID is 0 or less, otherwise naming the skill it
            // replaced.
            if (currentItem.SkillDataItem.MainType == 1)
            {
                if (skills != null && skills.Count > 3)
                {
                    if (currentItem.SkillDataItem != null)
                    {
                        if (currentItem.SkillDataItem.SubType == 1)
                        {
                            index = 0;
                        }
                        else if (currentItem.SkillDataItem.SubType == 2)
                        {
                            index = 1;
                        }

                        if (index >= 0)
                        {
                            if (ownSkillItems[index].SkillID <= 0)
                            {
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang("恭喜您的宠物成功学会神技【{0}】"), GameGlobal.GetLang(currentItem.SkillDataItem.SkillName)));
                            }
                            else
                            {
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang("新技能【{0}】学习成功，顶替了【{1}】"), GameGlobal.GetLang(currentItem.SkillDataItem.SkillName), ownSkillItems[index].PetSkillData.SkillName));
                            }
                        }
                    }

                }

            }
            else
            {
                // For other types, equal list lengths mean an existing skill was replaced. The
                // first old ID missing from the new list is looked up among the slots and its name
                // is shown. For example, old [10,20,30] and new [10,40,30] name the slot holding
                // 20. If no slot holds that ID, no hint is shown.
                if (skills != null && skills.Count == petSkillLearnResponse.PetData.skills.Count)
                {
                    //学习成功，顶替了“飞扬”

                    bool changeSuccess = false;
                    for (int i = 0; i < skills.Count; i++)
                    {
                        if (!petSkillLearnResponse.PetData.skills.Contains(skills[i]))
                        {
                            for (int j = 0; j < ownSkillItems.Length; j++)
                            {
                                if (ownSkillItems[j].SkillID == skills[i])
                                {
                                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("新技能学习成功，顶替了【{0}】"), GameGlobal.GetLang(ownSkillItems[j].PetSkillData.SkillName)));
                                    changeSuccess = true;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("新技能学习成功")));
                }
            }




            // Zero entries are removed from the lock list before it is stored, in line with
            // getSkillLockNum, which ignores zeros.
            if (petSkillLearnResponse.PetData.LockSkills != null)
            {
                petSkillLearnResponse.PetData.LockSkills.RemoveAll(item => item == 0);
            }

            // The stored pet data is updated, then CurrentActionPet is fetched again by DbID so
            // that the refresh below reads the new skills.
            PetManager.RefurbishPetData(petSkillLearnResponse.PetData);
            PetManager.CurrentActionPet = PetManager.GetPetClientData(petSkillLearnResponse.PetData.DbID);
            #endregion
            refurbishPanel();
        }
        else if (petSkillLearnResponse.result == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币不足，无法学习"));
        }
        else if (petSkillLearnResponse.result == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("此技能已学习"));
        }
        else if (petSkillLearnResponse.result == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("格子不足"));
        }
        else if (petSkillLearnResponse.result == 4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("技能书不足"));
        }

    }

    /// <summary>
    /// True when the last lock request sent no IDs, which cancels locking; it suppresses the
    /// success hint in callBackSkillLock.
    /// </summary>
    bool isCancelLock = false;

    /// <summary>
    /// The panel always returns to idle lock mode, whatever the result. On success each slot
    /// reloads its lock data, then the slots and the bonus or lock counts are redrawn; on failure
    /// only the slots are redrawn.
    /// </summary>
    public void callBackSkillLock(int result)
    {
        IsLockState = true;
        //设置显示状态
        if (result == 0)
        {
            for (int i = 0; i < ownSkillItems.Length; i++)
            {
                ownSkillItems[i].SetLockData();
            }

            if (!isCancelLock)
            {
                HintMsgView.Hint(GameGlobal.GetLang("锁定成功"));
            }
            refurbishSkill();
            refurbishOwnSkillInfo();
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("锁定失败错误"));
            refurbishSkill();
        }
    }

    /// <summary>
    /// Does nothing while inactive. Otherwise it listens for currency changes, which Hide removes,
    /// resets lock mode, and selects the first book before the full refresh.
    /// </summary>
    public override void Refurbish()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        PlayerInfo.coinChange += refurbishSkillBookInfo;//货币改变刷新
        IsLockState = true;

        Singleton<PopupView>.Instance.HidePopup();
        setStartPanel();
        refurbishPanel();
    }

    /// <summary>
    /// Refreshes without moving the scroll position or changing the selected book.
    /// </summary>
    public override void Resume()
    {
        refurbishPanel();
    }


    /// <summary>
    /// Currency-change handler: only change kinds 1 and 2 redraw the detail area.
    /// </summary>
    void refurbishSkillBookInfo(int index)
    {
        if (index == 1 || index == 2)
        {
            refurbishSkillBookInfo();
        }
    }

    public override void Hide()
    {
        PlayerInfo.coinChange -= refurbishSkillBookInfo;//货币改变刷新


        LogicEvnetSystem.DeSubscribe<PetSkillLearnResponse>(LogicEventName.EVE_SkillStudy, LogicEventName.GROUP_UI, callBackSkillStudy);
        LogicEvnetSystem.DeSubscribe<int>(LogicEventName.EVE_SkillLock, LogicEventName.GROUP_UI, callBackSkillLock);
        LogicEvnetSystem.DeSubscribe(LogicEventName.EVE_PetSkillBookUp, LogicEventName.GROUP_UI, petSkillBookUp);
    }

    /// <summary>
    /// The steps run in this order so that slots and counts are current first. refurbishSkillList
    /// updates each GoodCount before refurbishSkillBookInfo and setIsPaySkill read it.
    /// </summary>
    void refurbishPanel()
    {
        refurbishSkill();
        refurbishSkillList();
        refurbishOwnSkillInfo();
        refurbishSkillBookInfo();
        setIsPaySkill();
        if (currentItem.GoodNodeData == null)
        {
            return;
        }
        Text_ScillConcent = GameGlobal.GetLang(currentItem.SkillDataItem.SkillDesc);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_Image_skillicon, "goods", currentItem.GoodNodeData.IconCode, false, false);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_Image_costskillicon, "goods", currentItem.GoodNodeData.IconCode, false, false);
        Text_costTLvalue = currentItem.SkillDataItem.CostGold;

        // Owned money is Money1 plus Money2, the same sum the study check uses.
        var ownMoney = PlayerInfo.GetLong(PlayerInfo.Type.Money1);
        ownMoney += PlayerInfo.GetLong(PlayerInfo.Type.Money2);
        Text_ownTLvalue = ownMoney;

    }

    void setStartPanel()
    {
        // A normalized position of (1,1) scrolls the list to its top-left.
        bookview.normalizedPosition = Vector2.one;
        currentItem = itemList[0];
        // Turning the first toggle on also selects that entry through its listener when the toggle
        // was off.
        currentItem.setIsSelect(true);
    }

    /// <summary>
    /// Skips the refresh when the list has not been built yet.
    /// </summary>
    void refurbishSkillList()
    {
        if (itemList == null)
        {
            return;
        }

        for (int j = 0; j < itemList.Length; j++)
        {

            itemList[j].RefurbishItem();
        }
    }
    /// <summary>
    /// Clears the list content and clones the template once per skill-book entry. The template is
    /// active while cloning so that the clones start active, and is hidden afterwards. SetParent
    /// with false keeps each clone's local layout. The first entry becomes currentItem only when
    /// nothing is selected yet.
    /// </summary>
    void initSkillItem()
    {

        UIUtility.DestroyAllChild(SkillBookPanelNode);
        var skillData = PetManager.PetSkillData;
        var skillCount = skillData.Length;

        itemList = new SkillItem[skillCount];
        sillItem.gameObject.SetActive(true);
        for (int i = 0; i < skillCount; i++)
        {
            Transform skillObj = UnityEngine.Object.Instantiate(sillItem);
            skillObj.SetParent(SkillBookPanelNode, false);
            SkillItem item = new SkillItem(skillObj);
            item.InitData(skillData[i], this);
            itemList[i] = item;
        }

        sillItem.gameObject.SetActive(false);

        if (currentItem == null)
        {
            currentItem = itemList[0];

        }

    }

    void refurbishSkillItem()
    {
        for (int i = 0; i < itemList.Length; i++)
        {
            itemList[i].RefurbishItem();
        }
    }


    /// <summary>
    /// Fills the slots from the pet's skills, skipping index 0: skills[1] goes to slot 0, skills[2]
    /// to slot 1, and so on. Skills beyond the slot count are dropped, and unfilled slots get 0.
    /// For example, skills [5,11,12] with 4 slots give [11,12,0,0].
    /// </summary>
    public void refurbishSkill()
    {
        List<int> skills = PetManager.CurrentActionPet.ClientPetData.skills;
        var skillLength = ownSkillItems.Length;
        int[] tmpSkillIDs= new int[skillLength];
        if (skills != null)
        {
            for (int i = 1; i < skills.Count; i++)
            {
                if ((i - 1) < tmpSkillIDs.Length)
                {
                    tmpSkillIDs[i - 1] = -1;
                    tmpSkillIDs[i - 1] = skills[i];
                }
            }
        }

        for (int i = 0; i < tmpSkillIDs.Length; i++)
        {

            ownSkillItems[i].RefurbishItem(tmpSkillIDs[i], i, this);
        }
    }

    /// <summary>
    /// Refreshes only the slots that currently hold the given skill ID.
    /// </summary>
    public void refurbishSkill(int skillID)
    {
        for (int i = 0; i < ownSkillItems.Length; i++)
        {
            if (ownSkillItems[i].SkillID == skillID)
            {
                ownSkillItems[i].RefurbishItem(skillID, i, this);
            }
        }
    }


    /// <summary>
    /// Subscribes only when shown, but hides the manager's pet-set panel in both cases.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            SubscribeSkillStudy(this.gameObject);
        }

        petSkillMainManager.ShowPetSetsPanel(false);
    }
    void HidePopup()
    {
        isShowPopup = false;
    }

    /// <summary>
    /// Opens the shared popup for the given slot and enables PopupClose, so the next click anywhere
    /// on it closes the popup.
    /// </summary>
    public void ShowPopup(OwnSkillItem ownSkillItem)
    {
        Singleton<PopupView>.Instance.ShowPopup(ownSkillItem);
        PopupClose.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the popup first, then switches the manager back to its main panel.
    /// </summary>
    void onClick_Button_Close()
    {
        Singleton<PopupView>.Instance.HidePopup();
        petSkillMainManager.TooglePanel(SkillPanelType.MainPanel);
    }

    /// <summary>
    /// Opens the guide view for the required book's goods ID. setIsPaySkill detaches this handler
    /// once the player owns enough books.
    /// </summary>
    void onClick_SkillPay()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        Singleton<PopupView>.Instance.HidePopup();
        if (currentItem != null && currentItem.GoodNodeData != null)
        {
            UISystem.Push(new GonglueGuideUIViewContent(currentItem.GoodNodeData.ID));
        }
    }

    void onClick_Button_SkillLock()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        Singleton<PopupView>.Instance.HidePopup();
        lockSkill();
    }
    /// <summary>
    /// Works in two phases keyed on IsLockState. The limit check runs first: locking is refused
    /// when no lock slot is allowed or when more skills are already locked than allowed. For
    /// example, a pet with 7 skills allows 1, so 2 existing locks block it.
    /// </summary>
    void lockSkill()
    {
        int skillLockCanNum = GetLockNum();
        var isLockNum = getSkillLockNum();
        if (skillLockCanNum == 0 || skillLockCanNum < isLockNum)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("最多可锁定{0}个技能，增加宠物技能数量，可提升锁定数"), skillLockCanNum));
            return;
        }

        // Entering selection mode: every slot shows its lock toggle, and each locked slot is
        // turned into a selected one, so the player edits the existing set.
        if (IsLockState)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请勾选需要锁定的技能"));
            setSkillIsCanLockAll(true);
            List<int> skills = PetManager.CurrentActionPet.ClientPetData.LockSkills;
            int count = 0;
            for (int i = 0; i < ownSkillItems.Length; i++)
            {
                if (ownSkillItems[i].IsSkillLock)
                {
                    count++;
                    ownSkillItems[i].IsSkillLock = false;
                    ownSkillItems[i].isSelect = true;
                }
            }
        }
        else
        {
            // Leaving selection mode: the selected slot IDs are joined with colons, for example
            // "11:12". An empty selection sends null, which cancels all locks and marks the
            // request as a cancel.
            string ids = string.Empty;
            for (int i = 0; i < ownSkillItems.Length; i++)
            {
                if (ownSkillItems[i].isSelect)
                {
                    ids += string.IsNullOrEmpty(ids) ? string.Empty : ":";
                    ids += ownSkillItems[i].SkillID;
                }
            }
            if (!string.IsNullOrEmpty(ids))
            {
                isCancelLock = false;
                GameNetworkManager.SendPetSkillLook(PetManager.CurrentActionPet.ClientPetData.DbID, ids);
            }
            else
            {
                isCancelLock = true;
                GameNetworkManager.SendPetSkillLook(PetManager.CurrentActionPet.ClientPetData.DbID, null);
            }
            setSkillIsCanLockAll(false);
        }

        // Flips the mode; callBackSkillLock later sets it back to idle when the server replies.
        IsLockState = !IsLockState;
    }


    void setSkillIsCanLockAll(bool isShow)
    {
        for (int i = 0; i < ownSkillItems.Length; i++)
        {
            ownSkillItems[i].SetCanLockSkill(isShow);
        }
    }

    /// <summary>
    /// While lock selection is open, pressing study first commits it. The checks then run in order:
    /// a book is selected, it is not already learned, money covers CostGold, and the owned books
    /// cover CostItem[1]. Too few books opens the guide view instead of studying.
    /// </summary>
    void onClick_Button_Studybtn()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (!IsLockState)
        {
            lockSkill();
        }
        Singleton<PopupView>.Instance.HidePopup();
        if (currentItem == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请选择需要升级的技能"));
            return;
        }

        if (currentItem.isStudy)
        {
            HintMsgView.Hint(GameGlobal.GetLang("此技能已学习"));
            return;
        }
        NKDebugTool.Log(string.Format("宠物学习协议，数据：PetID:{0},SkillID:{1}", PetManager.CurrentActionPet.ClientPetData.DbID, currentItem.ID));

        string[] btns = new string[] {
            GameGlobal.GetLang("取消"),
            GameGlobal.GetLang("确定"),
        };

        var ownMoney = PlayerInfo.GetLong(PlayerInfo.Type.Money1);
        ownMoney += PlayerInfo.GetLong(PlayerInfo.Type.Money2);
        if (currentItem.SkillDataItem.CostGold > ownMoney)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币不足，无法学习"));
            return;
        }
        if (currentItem.SkillDataItem.CostItem[1] > currentItem.GoodCount)
        {
            if (currentItem != null && currentItem.GoodNodeData != null)
            {
                UISystem.Push(new GonglueGuideUIViewContent(currentItem.GoodNodeData.ID));
            }

            return;
        }
        // A MainType 1 skill asks for confirmation, naming the skill it would replace when its
        // slot is filled; only dialog callback index 2 sends the request. If SubType is neither 1
        // nor 2, nothing is sent. Other types are sent at once.
        if (currentItem.SkillDataItem.MainType == 1)
        {

            int index = -1;
            if (currentItem.SkillDataItem != null)
            {
                if (currentItem.SkillDataItem.SubType == 1)
                {
                    index = 0;
                }
                else if (currentItem.SkillDataItem.SubType == 2)
                {
                    index = 1;
                }

                if (index >= 0)
                {
                    if (ownSkillItems[index].SkillID > 0)
                    {
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), string.Format(GameGlobal.GetLang("学习【{0}】将替换宠物当前所拥有的【{1}】，是否替换？"), GameGlobal.GetLang(currentItem.SkillDataItem.SkillName), ownSkillItems[index].PetSkillData.SkillName), btns, (btnIndex) =>
                        {
                            if (btnIndex == 2)
                            {
                                NKDebugTool.Log(string.Format("发送宠物学习协议，数据：PetID:{0},SkillID:{1}", PetManager.CurrentActionPet.ClientPetData.DbID, currentItem.ID));
                                GameNetworkManager.SendPetSkillStudy(PetManager.CurrentActionPet.ClientPetData.DbID, currentItem.ID);
                            }
                        });
                    }
                    else
                    {
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), string.Format(GameGlobal.GetLang("您的宠物【{0}】将学习<color=#B47BF4FF>【{1}】</color>，是否确定？"), PetManager.CurrentActionPet.ClientPetData.PetName, GameGlobal.GetLang(currentItem.SkillDataItem.SkillName)), btns, (btnIndex) =>
                        {
                            if (btnIndex == 2)
                            {
                                NKDebugTool.Log(string.Format("发送宠物学习协议，数据：PetID:{0},SkillID:{1}", PetManager.CurrentActionPet.ClientPetData.DbID, currentItem.ID));
                                GameNetworkManager.SendPetSkillStudy(PetManager.CurrentActionPet.ClientPetData.DbID, currentItem.ID);
                            }
                        });
                    }
                }
            }
        }
        else
        {
            NKDebugTool.Log(string.Format("发送宠物学习协议，数据：PetID:{0},SkillID:{1}", PetManager.CurrentActionPet.ClientPetData.DbID, currentItem.ID));
            GameNetworkManager.SendPetSkillStudy(PetManager.CurrentActionPet.ClientPetData.DbID, currentItem.ID);
        }
    }

    /// <summary>
    /// When the shop is already open, its tab is switched instead of pushing a second shop view.
    /// </summary>
    void onClick_Button_add()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        Singleton<PopupView>.Instance.HidePopup();

        if (UISystem.IsUIOpen(UIType.ShopRechargeView, true))
        {
            UISystem.GetSingleUI(UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.diamond, 10002);
        }
        else
        {
            UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 10002));
        }
    }

    bool IsStudy(int skillID)
    {
        if (PetManager.CurrentActionPet.ClientPetData.skills == null)
        {
            return false;
        }

        return PetManager.CurrentActionPet.ClientPetData.skills.Contains(skillID);
    }

    /// <summary>
    /// Called by a SkillItem when its toggle turns on; it makes that entry current and redraws the
    /// detail area.
    /// </summary>
    public void SetSkillProperty(SkillItem skillItem)
    {
        currentItem = skillItem;
        Singleton<PopupView>.Instance.HidePopup();
        refurbishSkillBookInfo();


    }

    /// <summary>
    /// 刷新技能信息
    /// </summary>
    void refurbishSkillBookInfo()
    {
        // Needs a currentItem with a non-null GoodNodeData and SkillDataItem; the name label and
        // the cost item label both use the goods title.
        Text_Pettitle = string.Empty;
        Text_PetName = GameGlobal.GetLang(currentItem.GoodNodeData.Title);
        Text_ScillConcent = GameGlobal.GetLang(currentItem.SkillDataItem.SkillDesc);
        Text_costTLvalue = currentItem.SkillDataItem.CostGold;
        var ownMoney = PlayerInfo.GetLong(PlayerInfo.Type.Money1);
        ownMoney += PlayerInfo.GetLong(PlayerInfo.Type.Money2);
        Text_ownTLvalue = ownMoney;

        // Shows "owned/needed", for example "3/5" when 3 books are owned and CostItem[1] is 5.
        Text_SkillNum = string.Format("{0}/{1}", currentItem.GoodCount, currentItem.SkillDataItem.CostItem[1]);
		Text_SkillName = GameGlobal.GetLang(currentItem.GoodNodeData.Title);

        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_Image_skillicon, "goods", currentItem.GoodNodeData.IconCode, false, false);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_Image_costskillicon, "goods", currentItem.GoodNodeData.IconCode, false, false);
        setIsPaySkill();
    }
    GameObject skillMask;

    /// <summary>
    /// With enough books the mask is hidden and every listener is removed, so the cost icon does
    /// nothing. Otherwise the mask is shown, and the listener is removed before it is added so it
    /// is attached only once. For example, GoodCount 2 with 5 needed shows the mask.
    /// </summary>
    void setIsPaySkill()
    {
        if (currentItem == null)
        {
            return;
        }

        var goodCount = currentItem.GoodCount;
        var needNum = currentItem.SkillDataItem.CostItem[1];
        if (goodCount >= needNum)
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
    Button btnSkillPay;
    /// <summary>
    /// The bonus shown is the sum of SkillBuff plus SkillBonus over all slots, with four decimals;
    /// the lock label reads "locked/allowed".
    /// </summary>
    void refurbishOwnSkillInfo()
    {
        PetClientData pet = PetManager.CurrentActionPet.ClientPetData;
        float bone = 0;
        for (int i = 0; i < ownSkillItems.Length; i++)
        {
            bone += ownSkillItems[i].SkillBuff + ownSkillItems[i].SkillBonus;

        }

        Text_jiachengvalue = bone.ToString("F4");
        Text_LockNum = string.Format("{0}/{1}", getSkillLockNum(), GetLockNum());
    }

    /// <summary>
    /// 获得当前锁定栏位数
    /// </summary>
    /// <returns></returns>
    int getSkillLockNum()
    {
        // Counts non-zero lock entries that the pet still has among its skills. For example,
        // LockSkills [11,0,99] with only 11 among the skills gives 1. A null list on either side
        // gives 0.
        var lockSkills = PetManager.CurrentActionPet.ClientPetData.LockSkills;
        var skills = PetManager.CurrentActionPet.ClientPetData.skills;
        int count = 0;

        if (lockSkills != null && skills != null)
        {
            for (int i = 0; i < lockSkills.Count; i++)
            {
                if (lockSkills[i] != 0)
                {
                    if (skills.Contains(lockSkills[i]))
                    {
                        count++;
                    }
                }
            }
        }

        return count;

    }

    public int GetLockNum()
    {
        // The allowed lock count follows the total skill count, including index 0: fewer than 7
        // gives 0, 7 gives 1, 8 gives 2, and 9 or more gives 3. A null list gives 0.
        var skills = PetManager.CurrentActionPet.ClientPetData.skills;
        var count = 0;
        if (skills == null)
        {
            return 0;
        }
        count = skills.Count;

        if (count == 7)
        {
            return 1;
        }
        else if (count == 8)
        {
            return 2;
        }
        else if (count >= 9)
        {
            return 3;
        }
        else
        {
            return 0;
        }
    }

    int getLock()
    {
        int openCount = 0;

        for (int i = 9; i < 15; i++)
        {
            bool open = false;
            int[] limit;
            open = PetManager.IsFunOpen((PetManager.PetFunc)i, out limit);

            if (open)
            {
                openCount++;
            }
        }

        return openCount;
    }

    void getStudy()
    {

    }


    public void SetOwnSkillProperty(OwnSkillItem ownSkillItem)
    {
        currentOwnSkillItem = ownSkillItem;
    }
}
