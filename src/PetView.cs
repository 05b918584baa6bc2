using System;
using System.Collections.Generic;
using TeldeRia.Util;
using UnityEngine;
using TeldeRia;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Scene;
using DG.Tweening;
using UIFramework.Core;
using Spine.Unity;

public class PetView : BaseView
{
    /// <summary>
    /// Tab toggles. SwitchPanel picks the panel from each toggle's GameObject name (Btn_SX, Btn_PY,
    /// Btn_JN, Btn_SY), while toggleView, PreExit and the popup code address them by index, so both
    /// the names and the order of this list matter. Every toggle needs a "Background/Checkmark"
    /// child, and disCurrentSwitchTab also expects "lock" and "Label".
    /// </summary>
    public List<Toggle> SwitchSets;
    /// <summary>
    /// Parent of the pet slots; updatePetListPanel destroys all its children before rebuilding, and
    /// RefreshPetGrid inserts new empty slots just before its last child.
    /// </summary>
    public Transform PetItemTransform;
    public Button PetManual;
    public Transform PopPanel;
    public List<Transform> RolePetTrans;
    public GameObject RightBtnGroup;
    public GameObject AdjustBTn;

    Transform Popup;
    PetPropertyManager properyManager;
    PetSkillMainManager petSkillMainManager;
    PetSpringManager springManager;
    PetTrainManager trainManager;
    PetShowApplyItemManager showApplyItemManager;
    GameObject petSetsPanel;
    /// <summary>
    /// GameObject of the sub-panel currently shown. RefreshCurrentPanel and SwitchPanel activate or
    /// hide it without a null check, so setPetViewInitialStation must have assigned it before any
    /// tab change.
    /// </summary>
    GameObject currenPanel;
    Transform petEggTrans;
    Transform petEggContents;
    Transform petListContent;
    Transform petEggEmpty;
    Button petEggClose;
    /// <summary>
    /// Egg item currently highlighted in the egg popup; clicking another egg un-highlights this one
    /// first, so at most one egg shows as selected.
    /// </summary>
    PetItem lastClickEggItem;
    PetState m_PetState;
    /// <summary>
    /// Sub-state taken from the PetContext on entry and handed to trainManager.SwitchPanel when the
    /// Btn_PY tab opens.
    /// </summary>
    PetSubState m_SubState;
    PetAddGridView petAddGridPanel;
    CoinSpine coin;
    /// <summary>
    /// Slot template, loaded once and parented under WorldSystem's DataObjRoot instead of this
    /// view, so clearing the slot column never destroys it; updatePetListPanel builds its slots as
    /// Instantiate clones of it.
    /// </summary>
    GameObject _petItemPrefab;
    /// <summary>
    /// The trailing add-slot button from the latest rebuild; RefreshPetGrid hides it once the
    /// bought slot count reaches MaxAddGridNum.
    /// </summary>
    GameObject petGridObj;
    bool clickAction;

    /// <summary>
    /// Slots in creation order: one per pet in ClientRolePetList key order, then empty slots, then
    /// the add button. setTheOptimisticPet and setTheOptimisticPetToSprintStation count the same
    /// keys in the same order, which is why their results can index this list directly.
    /// </summary>
    List<GameObject> petSetsPetList = new List<GameObject>();

    List<GoodsData> petEggData = new List<GoodsData>();

    /// <summary>
    /// One PetItem per pet, kept across rebuilds: a rebuild overwrites the entry whose DbID matches
    /// instead of appending, so repeated rebuilds do not add a second entry for the same DbID.
    /// </summary>
    List<PetItem> petItemList = new List<PetItem>();
    /// <summary>
    /// Breeding cooldown countdown; created on first use and reused, with its tick count, handlers
    /// and args reassigned on each setCurrentPetSpringStation call.
    /// </summary>
    NKTimer timer;
    //用于切换宠物系统
    string lastClickName = "empty";
    /// <summary>
    /// Tab requested by the current SwitchPanel call, kept so that after the leave-breeding
    /// confirmation showPopPanel can rerun SwitchPanel for the tab the user actually picked.
    /// </summary>
    string templeName = string.Empty;
    /// <summary>
    /// When true, opening Btn_SY re-picks the default breeding pet, reassigns currenPanel and may
    /// reset the breeding panel.
    /// </summary>
    bool clearSpringPanel = true;
    Transform _coinPoint;
    SkeletonGraphic _SpineLeft;
    /// <summary>
    /// Writing the state immediately redraws through RefreshCurrentPanel, so callers must assign
    /// currenPanel first; each case in SwitchPanel does exactly that.
    /// </summary>
    PetState PetCuState
    {
        get
        {
            return m_PetState;

        }
        set
        {
            m_PetState = value;
            RefreshCurrentPanel();
        }
    }

    /// <summary>
    /// Awake: Caches every child component by a fixed path, subscribes to the UI and logic events
    /// with this GameObject as owner, and wires the tab toggles, manual button, egg backdrop and
    /// coin bar. A renamed child makes Find return null and the following GetComponent call throw,
    /// so these paths must match the prefab.
    /// </summary>
    void Awake()
    {
        PetManager.GetPetSkill();

        _coinPoint = base.transform.Find("UIBody/CoinPoint");
        _SpineLeft = base.transform.Find("UIBody/TabSet").GetComponent<SkeletonGraphic>();
        properyManager = base.transform.Find("UIBody/SXPanel").GetComponent<PetPropertyManager>();
        springManager = base.transform.Find("UIBody/SYPanel").GetComponent<PetSpringManager>();
        petSkillMainManager = base.transform.Find("UIBody/SKMainView").GetComponent<PetSkillMainManager>();
        trainManager = base.transform.Find("UIBody/PYPanel").GetComponent<PetTrainManager>();

        showApplyItemManager = base.transform.Find("PopPanel/PetShowApplyItem").GetComponent<PetShowApplyItemManager>();

        petSetsPanel = base.transform.Find("UIBody/PetSets").gameObject;

        petAddGridPanel = base.transform.Find("PopPanel/PetAddGrid").GetComponent<PetAddGridView>();
        petEggTrans = base.transform.Find("PopPanel/PetEggPanel").transform;
        petEggClose = petEggTrans.GetComponent<Button>();
        petEggClose.onClick.AddListener(petEggPanelDis);
        petEggContents = petEggTrans.Find("petListPanel/Viewport/Content").transform;
        petEggEmpty = petEggTrans.Find("BackGround/Empty");
        petListContent = base.transform.Find("UIBody/PetSets/petview/Viewport/Content").transform;
        Popup = transform.Find("UIBody/Popup");
        // The shared popup is created under this view's Popup node and kept hidden;
        // showPetEggPanel and addPetGirdNum hide it again before showing their own dialogs.
        Singleton<PopupView>.Instance.CreatePopupView(Popup);
        Singleton<PopupView>.Instance.HidePopup();
        //注册通知
        MonoEventManager.Subscribe<int>(base.gameObject, LogicEventName.EVE_ApplyPetPropertyItem, LogicEventName.GROUP_UI, ShowApplyItemList);
        MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_SetSpringPanelShow, LogicEventName.GROUP_UI, ShowSpringPanel);
        MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_PetGridAdd, LogicEventName.GROUP_UI, RefreshPetGrid);
        MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_PetDropAction, LogicEventName.GROUP_UI, DropCurrentPet);
        MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_PetSpringRelaxShow, LogicEventName.GROUP_UI, showSpingPetRelaxView);
        MonoEventManager.Subscribe<int>(base.gameObject, LogicEventName.EVE_GetPetSpringStation, LogicEventName.GROUP_UI, setCurrentPetSpringStation);
        MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_RefreshPetList, LogicEventName.GROUP_UI, RefreshPetPanel);
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_PetChangeStation, setPetStation);
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_PetStartSpring, StartSpring);

        //设置各个属性的按钮事件
        foreach (Toggle cuSw in SwitchSets)
        {
            //按钮点击方法
            cuSw.onValueChanged.AddListener((bool isOn) => { SwitchPanel(isOn, cuSw.gameObject.name, cuSw); });
            // The press sound plays on pointer down, before the toggle changes, so lastToggle
            // still holds the previous tab: pressing Btn_PY from another tab plays the training
            // sound, pressing it while it is already the current tab plays the ordinary click.
            EventTriggerListener.Get(cuSw.gameObject).onDown = delegate (GameObject o)
             {
                 if (cuSw.gameObject.name == "Btn_PY")
                 {
                     if (lastToggle == null || cuSw.gameObject.name != lastToggle.gameObject.name)
                     {
                         GlobalMethod.PlayUISound("chongwupeiyang", "ui");
                     }
                     else
                     {
                         GlobalMethod.PlayUISound("ui_4", "ui");
                     }
                 }
                 else
                 {
                     GlobalMethod.PlayUISound("ui_4", "ui");
                 }
             };
        }

        //图鉴
        PetManual.onClick.AddListener(showPetManualPanel);

        //宠物蛋面板
        EventTriggerListener.Get(petEggClose.gameObject).onDown = delegate (GameObject o) { GlobalMethod.PlayUISound("ui_8", "ui"); };

        // The coin bar loads asynchronously, so coin stays null until this callback runs, which is
        // why PreExit checks it. Its close button goes through BtnCloseCallBack, which may ask for
        // confirmation instead of closing.
        UIUtility.AysnAddCoinSpine(_coinPoint, (CoinSpine coinSpine) =>
        {
            this.coin = coinSpine;
            coinSpine.SetMoneys(false, GameGlobal.GetLang("宠物"), BtnCloseCallBack);
        });
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }


    /// <summary>
    /// OnDestroy: Clears the static PetManager flags so the invite and view-open state do not
    /// outlive the view.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemovePetViewState();
    }


    /// <summary>
    /// PreExit: Clears the static and breeding invite flags, switches off toggles 1 to 3, stops the
    /// cooldown timer and rewinds the coin and tab animations.
    /// </summary>
    public override void PreExit()
    {
        base.PreExit();

        RemovePetViewState();
        springManager.PetCaptainInviteStation = false;
        springManager.inviteOther = false;
        // Switching these off fires SwitchPanel with isOn false, which only updates lastClickName;
        // toggle 0 is not touched here.
        SwitchSets[1].isOn = false;
        SwitchSets[2].isOn = false;
        SwitchSets[3].isOn = false;

        //重置动画状态
        if (timer != null)
        {
            // The timer is removed from TimeManager and the field dropped, so the next cooldown
            // creates a fresh one.
            TeldeRia.Util.TimeManager.RemoveTimer(timer);
            timer = null;
        }
        if (coin != null)
        {
            coin.ResetPlay();
        }
        SpineExt.ResetSpine(_SpineLeft);
    }

    /// <summary>
    /// RemovePetViewState: Resets the static PetManager flags shared with other screens; both
    /// PreExit and OnDestroy call it, so the flags are cleared on either way out.
    /// </summary>
    private void RemovePetViewState()
    {
        PetManager.PetMythicalTypeFasheng = false;
        
        PetManager.PetViewShow = false;
        //接受繁育邀请的标识设为否
        PetManager.AcceptSpringInvite = false;
        //繁育伙伴信息设为空
        PetManager.SpringParternerData = null;
    }

    /// <summary>
    /// OnExit: Forwards the exit to each sub-panel manager that is still assigned.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        if (properyManager != null)
        {
            properyManager.OnExit();
        }
        if (petSkillMainManager != null)
        {
            petSkillMainManager.OnExit();
        }
        if (springManager != null)
        {
            springManager.OnExit();
        }
        if (trainManager != null)
        {
            trainManager.OnExit();
        }
    }

    /// <summary>
    /// Plays the tab-set animation once without looping; OnEnter calls it and PreExit resets the
    /// skeleton.
    /// </summary>
    void PlaySpine()
    {
        SpineExt.Play(_SpineLeft, "animation", isLoop: false);
    }

    public override void StartEx()
    {
        base.StartEx();
    }

    /// <summary>
    /// RefreshCurrentPanel: Redraws the sub-panel matching PetCuState for the selected pet. It runs
    /// on every PetCuState write and after each selection change; states without a case here, such
    /// as Manual, leave the panels untouched.
    /// </summary>
    public void RefreshCurrentPanel()
    {
        switch (PetCuState)
        {
            case (PetState.Propety):
                // With no pets the property panel is hidden instead of drawn, since it has no pet
                // to show.
                if (PetManager.ClientRolePetList.Count == 0)
                {
                    currenPanel.gameObject.SetActive(false);
                }
                else
                {
                    properyManager.gameObject.SetActive(true);
                    properyManager.RefreshCurrentPanelInfo();
                    currenPanel.gameObject.SetActive(true);
                }
                break;
            case (PetState.Train):

                // SwitchPanel hides the previous panel before switching, so the remaining tabs
                // re-show currenPanel here before redrawing it.
                if (!currenPanel.gameObject.activeSelf)
                {
                    currenPanel.gameObject.SetActive(true);
                }
                trainManager.RefreshCurrentPanelPetInfo();
                break;
            case (PetState.Skill):
                if (!currenPanel.gameObject.activeSelf)
                {
                    currenPanel.gameObject.SetActive(true);
                }
                petSkillMainManager.ShowPanel(true, SkillPanelType.MainPanel);
                break;
            case (PetState.Spring):
                if (!currenPanel.gameObject.activeSelf)
                {
                    currenPanel.gameObject.SetActive(true);
                }
                springManager.RefreshCurrentSprintPanel();
                break;
        }
    }

    //宠物蛋系列
    void showPetEggPanel()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        petEggTrans.gameObject.SetActive(true);
        Singleton<PopupView>.Instance.HidePopup();
        petEggData.Clear();
        if (GameGlobal.Data.CurrentSession.roleData.GoodsDataList == null) return;
        foreach (GoodsData cuGoods in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
        {
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(cuGoods.GoodsID);
            if (goodNode != null)
            {
                if (goodNode.Categoriy == 833 || goodNode.Categoriy == 834)
                {
                    petEggData.Add(cuGoods);
                }
            }
            else
            {
                HintMsgView.LogErrorFloat("PetView.ShowPetEggPanel: goods表里没有物品id=" + cuGoods.GoodsID);
            }
        }
        UIUtility.DestroyAllChild(petEggContents);
        if (petEggData.Count == 0)
        {
            petEggEmpty.gameObject.SetActive(true);

        }
        else
        {
            petEggEmpty.gameObject.SetActive(false);
            sortCurrentPetEggData();
        }
    }

    /// <summary>
    /// sortCurrentPetEggData: Sorts in four passes: GoodsID ascending, needLevel descending,
    /// Quality descending, Categoriy descending; the last pass sets the primary order, so for
    /// categories 833 and 834 the 834 eggs come first. The config lookups are not null-checked
    /// because showPetEggPanel admitted only goods whose node was found. It ends by building the
    /// items.
    /// </summary>
    void sortCurrentPetEggData()
    {
        petEggData.Sort(delegate (GoodsData x, GoodsData y)
        {
            return x.GoodsID.CompareTo(y.GoodsID);

        }
        );
        petEggData.Sort(delegate (GoodsData x, GoodsData y)
        {
            GoodNode xNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(x.GoodsID);
            GoodNode yNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(y.GoodsID);
            return yNode.needLevel.CompareTo(xNode.needLevel);

        }

        );
        petEggData.Sort(delegate (GoodsData x, GoodsData y)
        {
            return y.Quality.CompareTo(x.Quality);

        }

        );
        petEggData.Sort(delegate (GoodsData x, GoodsData y)
        {
            GoodNode xNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(x.GoodsID);
            GoodNode yNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(y.GoodsID);
            return yNode.Categoriy.CompareTo(xNode.Categoriy);

        }
        );
        generatePetEgg();
    }

    /// <summary>
    /// generatePetEgg: Builds one PetEggItem under the egg list per sorted entry; ggs and petObj
    /// are per-iteration locals, so each click handler opens tips for its own egg.
    /// </summary>
    void generatePetEgg()
    {

        foreach (GoodsData cuEgg in petEggData)
        {

            GoodsData ggs = cuEgg;
            {
                GameObject petObj = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/PetEggItem");
                petObj.transform.SetParent(petEggContents);
                petObj.transform.localPosition = new Vector3(petObj.transform.localPosition.x, petObj.transform.localPosition.y, 0);
                petObj.transform.localScale = Vector3.one;
                petObj.GetComponent<PetItem>().SetCurrentPetEggData(cuEgg);
                petObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    showPetEggDataTips(petObj.GetComponent<PetItem>(), ggs);
                });
            }

        }
    }

    /// <summary>
    /// showPetEggDataTips: Moves the highlight to the clicked egg, then pushes a pet tips context
    /// when the goods carry petEggInfo and the generic goods tips otherwise.
    /// </summary>
    void showPetEggDataTips(PetItem item, GoodsData cuEgg)
    {
        GlobalMethod.PlayUISound("ui_6", "ui");
        if (lastClickEggItem != null)
        {
            lastClickEggItem.SetCurrentItemSelectStation(false);
        }
        lastClickEggItem = item;
        lastClickEggItem.SetCurrentItemSelectStation(true);
        if (cuEgg.petEggInfo != null)
        {
            UISystem.Push(new PetTipsContext(cuEgg, 2, true));
        }
        else
        {
            UISystem.Push(new TipsContext(new TipsData(cuEgg, TipsSender.Pet)));
        }

    }

    void petEggPanelDis()
    {
        petEggTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// disCurrentSwitchTab: Locks a tab: shows its lock overlay, hides its label and disables the
    /// Toggle component so it stops reacting. The overlay button shows the skill message for index
    /// 2 and the training message for index 1; other indexes get no message.
    /// </summary>
    void disCurrentSwitchTab(int index)
    {
        SwitchSets[index].transform.Find("lock").gameObject.SetActive(true);
        Button cuButton = SwitchSets[index].transform.Find("lock").GetComponent<Button>();
        if (index == 2)
        {
            cuButton.onClick.AddListener(showSkillLockTips);
        }
        else if (index == 1)
        {
            cuButton.onClick.AddListener(showTrainLockTips);
        }
        SwitchSets[index].transform.Find("Label").gameObject.SetActive(false);
        SwitchSets[index].enabled = false;
    }

    /// <summary>
    /// 显示培养功能锁定的tips
    /// </summary>
    void showTrainLockTips()
    {
        HintMsgView.Hint(GameGlobal.GetLang("宠物培养暂未开放"));
    }

    /// <summary>
    /// 显示技能功能锁定的tips
    /// </summary>
    void showSkillLockTips()
    {
        HintMsgView.Hint(GameGlobal.GetLang("宠物技能暂未开放"));
    }

    /// <summary>
    /// 宠物系统切换
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="name"></param>
    private void SwitchPanel(bool isOn, string name, Toggle cuTog = null)
    {
        templeName = name;
        if (isOn)
        {
            PetManager.PetSpringViewShow = false;

            lastToggle = cuTog;
            if (PetCuState == PetState.Propety && properyManager != null)
            {
                properyManager.HideTips();
            }
            if (PetCuState == PetState.Skill && petSkillMainManager != null && petSkillMainManager.skillMainView != null)
            {
                petSkillMainManager.skillMainView.HidePopup();
            }
            //离开繁育窗口检查是否有弹窗存在
            if (PetCuState == PetState.Spring && springManager.clickInviteButton && templeName != "Btn_SY")
            {
                string[] btns = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                string content = GameGlobal.GetLang("离开繁育界面，将终止宠物繁育，是否继续？");
                showPopPanel(GameGlobal.GetLang("提示"), content, btns, 2);
                return;
            }
            else
            {
                // When this player invited another but breeding has not begun, switching away
                // cancels the request on the server and clears the right-hand partner side.
                if (PetCuState == PetState.Spring && springManager.inviteOther
                    && !springManager.beginSpring && templeName != "Btn_SY")
                {
                    GameNetworkManager.StopCurrentSpringAction();
                    springManager.SetRightSpringInitialStation();
                }
                currenPanel.gameObject.SetActive(false);
                // When the current tab is breeding and no action pet is set, the default pet from
                // setTheOptimisticPet is selected so the next tab has a pet; here the instance
                // field optimisticPetIndex is the slot index into petSetsPetList.
                if (PetCuState == PetState.Spring && PetManager.CurrentActionPet == null
                    && PetManager.ClientRolePetList.Count > 0)
                {
                    setTheOptimisticPet();
                    PetManager.CurrentSelectPetItem = petSetsPetList[optimisticPetIndex].GetComponent<PetItem>();
                    PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(true);
                    PetManager.CurrentActionPet = PetManager.CurrentSelectPetItem.CuPetData;
                }
                else
                {
                    if (PetCuState == PetState.Spring && PetManager.CurrentSelectPetItem != null)
                    {
                        PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(true);
                    }
                }

                // Each case assigns currenPanel before PetCuState because the setter's
                // RefreshCurrentPanel activates currenPanel; in the other order it would re-show
                // the panel just hidden above.
                switch (name)
                {
                    case ("Btn_SX"):
                        clearSpringPanel = true;
                        currenPanel = properyManager.gameObject;
                        PetCuState = PetState.Propety;
                        break;
                    case ("Btn_PY"):
                        clearSpringPanel = true;
                        currenPanel = trainManager.gameObject;
                        trainManager.ResetCurrentPYPanel();
                        PetCuState = PetState.Train;
                        // Train: after the state is set, the train manager opens the sub-panel for
                        // m_SubState.
                        trainManager.SwitchPanel(m_SubState);
                        break;
                    case ("Btn_JN"):
                        clearSpringPanel = true;
                        petSkillMainManager.ShowPanel(true, SkillPanelType.MainPanel);
                        currenPanel = petSkillMainManager.gameObject;
                        PetCuState = PetState.Skill;
                        break;
                    case ("Btn_SY"):
                        PetManager.PetSpringViewShow = true;
                        if (clearSpringPanel)
                        {
                            // Breeding uses PetManager.optimisticPetIndex, the slot of the first
                            // pet already in fetation, or -1 when none is; with -1 nothing is
                            // preselected. Example: if key order yields pets with IsInFetation 0,
                            // 0, 1, the index is 2 and the third slot is selected.
                            setTheOptimisticPetToSprintStation();
                            if (PetManager.CurrentSelectPetItem != null)
                            {
                                PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(false);
                            }
                            if (PetManager.optimisticPetIndex != -1)
                            {
                                PetManager.CurrentSelectPetItem = petSetsPetList[PetManager.optimisticPetIndex].GetComponent<PetItem>();
                                PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(true);
                                PetManager.CurrentActionPet = PetManager.CurrentSelectPetItem.CuPetData;
                                currentClickPet = PetManager.CurrentSelectPetItem;
                            }
                            else
                            {
                                PetManager.CurrentActionPet = null;
                                PetManager.CurrentSelectPetItem = null;
                            }
                            currenPanel = springManager.gameObject;
                            // The breeding panel is reset only when there is no partner data and
                            // no captain invite, so an invite already in progress keeps its state.
                            if (PetManager.SpringParternerData == null && !springManager.PetCaptainInviteStation)
                            {
                                springManager.ResetCurrentSpringPanel();
                            }
                        }

                        PetCuState = PetState.Spring;

                        break;
                    default:
                        break;
                }
                // Checkmarks are driven by hand from each toggle's isOn, so both the newly on and
                // the just-turned-off toggle show correctly.
                for (int i = 0; i < SwitchSets.Count; i++)
                {
                    SwitchSets[i].transform.Find("Background/Checkmark").gameObject.SetActive(SwitchSets[i].isOn);
                }
                springManager.inviteOther = false;

            }
        }

        lastClickName = name;
    }





    /// <summary>
    /// setTheOptimisticPetToSprintStation: Sets PetManager.optimisticPetIndex to the key-order
    /// position of the first pet with IsInFetation == 1, or -1 if none. refreshCurrentPanel treats
    /// any value other than -1 as a pet already breeding and refuses other picks.
    /// </summary>
    void setTheOptimisticPetToSprintStation()
    {
        int i = 0;
        PetManager.optimisticPetIndex = -1;

        foreach (int a in PetManager.ClientRolePetList.Keys)
        {
            RolePetData tempRolePetData = PetManager.ClientRolePetList[a];
            if (tempRolePetData.ClientPetData.IsInFetation == 1)
            {
                PetManager.optimisticPetIndex = i;
                break;
            }
            i++;
        }
    }

    /// <summary>
    /// RefreshPetPanel: Handler for EVE_RefreshPetList: closes the egg popup, reloads
    /// ClientRolePetList and rebuilds the slots, carrying the current selection over by DbID.
    /// </summary>
    void RefreshPetPanel()
    {
        petEggPanelDis();
        PetManager.RefreshClientRolePetList();
        updatePetListPanel();
    }

    /// <summary>
    /// Slot index of the default pet, written by setTheOptimisticPet; unlike
    /// PetManager.optimisticPetIndex it never becomes -1.
    /// </summary>
    int optimisticPetIndex = 0;

    /// <summary>
    /// 更新宠物列表
    /// </summary>
    void updatePetListPanel()
    {
        if (PetManager.CurrentActionPet != null)
        {
            GameNetworkManager.GetCurrentPetHuoliValue(PetManager.CurrentActionPet.ClientPetData.DbID);
        }
        // Holds the selected slot's index, not a DbID; it drives the scroll offset at the end.
        int optimisticCurrentActionPetDbid = 0;
        //寻找默认选中的宠物
        setTheOptimisticPet();


        UIUtility.DestroyAllChild(PetItemTransform);
        petSetsPetList.Clear();
        int index = 0;
        //为空，强制点击
        if (PetManager.ClientRolePetList.Count == 0)
        {
            // With no pets the first toggle is forced on; if it is already on, Unity's Toggle
            // raises no change and SwitchPanel does not run.
            SwitchSets[0].isOn = true;
        }

        if (_petItemPrefab == null)
        {
            _petItemPrefab = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/PetItem");
            _petItemPrefab.transform.SetParent(WorldSystem.Instance.DataObjRoot.transform);
        }

        foreach (int key in PetManager.ClientRolePetList.Keys)
        {
            GameObject petObj = GameObject.Instantiate(_petItemPrefab);
            petObj.transform.SetParent(PetItemTransform);
            petObj.transform.localPosition = new Vector3(petObj.transform.localPosition.x, petObj.transform.localPosition.y, 0);
            petObj.transform.localScale = Vector3.one;
            PetItem tempPetItem = petObj.GetComponent<PetItem>();
            int repeatIndex = -1;
            // Matching by DbID overwrites the previous build's item for the same pet instead of
            // adding another entry.
            if ((repeatIndex = petItemList.FindIndex(delegate (PetItem item)
            {
                return item.CuPetData.ClientPetData.DbID == PetManager.ClientRolePetList[key].ClientPetData.DbID;
            })) >= 0)
            {
                petItemList[repeatIndex] = tempPetItem;
            }
            else
            {
                petItemList.Add(tempPetItem);
            }
            tempPetItem.SetCurrentItemData(PetManager.ClientRolePetList[key], true);

            // With no selection and no accepted invite, the slot at optimisticPetIndex becomes the
            // selection and action pet and its panel is redrawn; during an accepted invite nothing
            // is preselected here.
            if (PetManager.CurrentSelectPetItem == null && !PetManager.AcceptSpringInvite && index == optimisticPetIndex)
            {
                PetManager.CurrentSelectPetItem = tempPetItem;
                PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(true);
                optimisticCurrentActionPetDbid = index;
                PetManager.CurrentActionPet = PetManager.CurrentSelectPetItem.CuPetData;
                RefreshCurrentPanel();
            }
            else if (PetManager.CurrentSelectPetItem != null
                     && PetManager.CurrentSelectPetItem.CuPetData != null
                     && PetManager.CurrentSelectPetItem.CuPetData.ClientPetData.DbID == tempPetItem.CuPetData.ClientPetData.DbID)
            {
                // The old selected item went away with the old slots, so the selection moves to
                // the new clone with the same DbID.
                PetManager.CurrentSelectPetItem = tempPetItem;
                PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(true);
                optimisticCurrentActionPetDbid = index;
            }
            // Each pet slot's click goes to refreshCurrentPanel with its own GameObject.
            petObj.GetComponent<Button>().onClick.AddListener(() => { refreshCurrentPanel(petObj); });
            petSetsPetList.Add(petObj);
            index++;
        }

        for (int i = 0; i < SwitchSets.Count; i++)
        {
            SwitchSets[i].transform.Find("Background/Checkmark").gameObject.SetActive(SwitchSets[i].isOn);
        }

        int index1 = PetManager.ClientRolePetList.Count;
        // Capacity is InitGridNum from the system params plus the slots bought. Example:
        // InitGridNum 6, 2 bought and 5 pets give capacity 8, so slots 5 to 7 are empty ones that
        // open the egg panel. int.Parse throws if the config value is not an integer.
        int maxGridNum = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["InitGridNum"].Value) + GameGlobal.Data.CurrentSession.roleData.BuyPetGridNum;
        if (index1 < maxGridNum)
        {
            for (int i = index1; i < maxGridNum; i++)
            {
                GameObject petObj = GameObject.Instantiate(_petItemPrefab);
                petObj.transform.SetParent(PetItemTransform);
                petObj.transform.localPosition = new Vector3(petObj.transform.localPosition.x, petObj.transform.localPosition.y, 0);
                petObj.transform.localScale = Vector3.one;
                petObj.GetComponent<Button>().onClick.AddListener(() => { showPetEggPanel(); });
                petSetsPetList.Add(petObj);
            }
        }

        int endMaxGrid = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["MaxAddGridNum"].Value);
        // The add button is created only while BuyPetGridNum is below MaxAddGridNum, and is then
        // the last child and last list entry.
        if (GameGlobal.Data.CurrentSession.roleData.BuyPetGridNum < endMaxGrid)
        {
            //最后一个增加按钮
            GameObject petObj = GameObject.Instantiate(_petItemPrefab);
            petObj.transform.SetParent(PetItemTransform);
            petObj.transform.localPosition = new Vector3(petObj.transform.localPosition.x, petObj.transform.localPosition.y, 0);
            petObj.transform.localScale = Vector3.one;
            petObj.GetComponent<PetItem>().SetCurrentPetPanelAddItem();
            petObj.GetComponent<Button>().onClick.AddListener(() => { addPetGirdNum(); });
            petSetsPetList.Add(petObj);
            petGridObj = petObj;
        }
        // Scrolls once the selected slot is past the fourth: index 6 moves the content up by (6 −
        // 3) × 96 = 288.
        if (optimisticCurrentActionPetDbid > 3)
        {
            petListContent.localPosition = new Vector3(petListContent.localPosition.x, petListContent.localPosition.y + (optimisticCurrentActionPetDbid - 3) * 96, petListContent.localPosition.z);
        }
        //如果是进入配置的话默认设置为进入宠物
        setPetFormPetList(setRolePetData);
    }

    /// <summary>
    /// setTheOptimisticPet: Sets optimisticPetIndex to the key-order position of the pet whose DbID
    /// equals the role's PetDbID; if PetDbID is -1 but ReadyBattlePetID is set, the loop stops on
    /// the first key; otherwise the index stays 0. Example: PetDbID 12 with the third pet having
    /// DbID 12 gives index 2.
    /// </summary>
    void setTheOptimisticPet()
    {
        int i = 0;
        optimisticPetIndex = 0;

        foreach (int a in PetManager.ClientRolePetList.Keys)
        {
            RolePetData tempRolePetData = PetManager.ClientRolePetList[a];
            if (GameGlobal.Data.CurrentSession.roleData.PetDbID != -1 && tempRolePetData.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.PetDbID)
            {
                optimisticPetIndex = i;
                break;
            }
            else if (GameGlobal.Data.CurrentSession.roleData.PetDbID == -1 && GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID != -1 && tempRolePetData.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.PetDbID)
            {
                optimisticPetIndex = i;
                break;
            }
            else if (GameGlobal.Data.CurrentSession.roleData.PetDbID == -1 && GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID != -1)
            {
                optimisticPetIndex = i;
                break;
            }
            else
            {
                i++;
            }
        }
    }

    /// <summary>
    /// DropCurrentPet: Handler for EVE_PetDropAction: drops the selection, hides the current panel
    /// and resets the view, which selects the default pet again.
    /// </summary>
    void DropCurrentPet()
    {
        PetManager.CurrentSelectPetItem = null;
        PetManager.CurrentActionPet = null;
        currenPanel.gameObject.SetActive(false);
        setPetViewInitialStation();
    }

    /// <summary>
    /// showSpingPetRelaxView: Handler for EVE_PetSpringRelaxShow: passes (0, -1) to PetManager,
    /// marks the selected slot with station 2, the rest value setPetStation also uses, clears the
    /// selection and then selects currentClickPet. A selected item and a clicked pet must both
    /// exist.
    /// </summary>
    void showSpingPetRelaxView()
    {
        PetManager.SetCurrentPetSatation(0, -1);
        PetManager.CurrentSelectPetItem.SetCurrnentPetFightStation(2);
        PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(false);
        PetManager.CurrentSelectPetItem = null;
        PetManager.CurrentActionPet = null;
        setCurrentPetBeSelectStation();
    }

    #region 宠物属性界面事件
    /// <summary>
    /// addPetGirdNum: Handler of the add button. At the cap it only shows a hint; otherwise it
    /// shows the unlock cost and, on the second (confirm) button, spends items if enough are owned
    /// or offers to pay the shortfall in Money4 at the mall's OrigPrice. The new slot is drawn by
    /// RefreshPetGrid on EVE_PetGridAdd.
    /// </summary>
    void addPetGirdNum()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        Singleton<PopupView>.Instance.HidePopup();
        int addMaxGrid = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["MaxAddGridNum"].Value);
        if (GameGlobal.Data.CurrentSession.roleData.BuyPetGridNum >= addMaxGrid)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已达到最大购买数量！！！"));
        }
        else
        {
            int itemId = PetManager.GetAddGridItemId();
            GoodsData itemGoodData = GameGlobal.GetDummyGoodsData(itemId);
            int needNum = PetManager.GetAddCurrentPetGridCostValue();
            // hasNum and needNum are read once here and captured by the dialog callback, so the
            // choice between items and diamonds uses the counts from when the dialog opened.
            int hasNum = GameGlobal.GetTotalGoodsCountByID(itemId);

            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(itemId);
            string[] btns = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };

            HintMsgView.ShowNeedItemMessageBox(itemGoodData, needNum, GameGlobal.GetLang("提示"), GameGlobal.GetLang("解锁需要消耗") + "[" + GameGlobal.GetLang(goodNode.Title) + "]", btns,
                (a) =>
                {
                    switch (a)
                    {
                        case 1:

                            break;
                        case 2:
                            //物品足够时消耗物品，否则消耗钻石。
                            if (hasNum >= needNum)
                            {
                                GameNetworkManager.PetGirdAddAction(itemId);
                            }
                            else
                            {
                                NodeMall mallNode = DataTableManager.Get<ConfigMall>().GetGoodByID(1, itemId);
                                if (mallNode == null)
                                {
                                    HintMsgView.Hint(GameGlobal.GetLang("error：商城中没有此商品"));
                                }
                                else
                                {
                                    // Only the missing items are priced: needing 3 with 1 owned at
                                    // an OrigPrice of 20 costs (3 − 1) × 20 = 40.
                                    int diamondNum = (needNum - hasNum) * mallNode.OrigPrice;
                                    HintMsgView.ShowNeedCoinMessageBox(PlayerInfo.Type.Money4, diamondNum, GameGlobal.GetLang("提示"), GameGlobal.GetLang("解锁需要消耗") + "[" + GameGlobal.GetLang("钻石") + "*" + diamondNum + "]", btns,
                                        (b) =>
                                        {
                                            switch (b)
                                            {
                                                case 1:
                                                    break;
                                                case 2:
                                                    // The balance is checked again on confirm before the
                                                    // request goes out; if short, the not-enough-money
                                                    // prompt for Money4 appears instead.
                                                    if (diamondNum <= PlayerInfo.GetDouble(PlayerInfo.Type.Money4))
                                                    {
                                                        GameNetworkManager.PetGirdAddAction(30007);
                                                    }
                                                    else
                                                    {
                                                        HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money4);
                                                    }
                                                    break;
                                            }
                                        });
                                }
                            }
                            break;
                    }
                });

        }
    }

    /// <summary>
    /// showPopPanel: Shows a two-button dialog whose confirm action depends on index: 1 sets
    /// currentClickPet to rest and selects it for breeding, 2 stops breeding and completes a
    /// deferred tab switch, 3 stops breeding and closes the view, and any other value buys a slot
    /// with a fixed item. Cancel acts only for index 2.
    /// </summary>
    void showPopPanel(string title, string content, string[] btn, int index = 0)
    {
        HintMsgView.ShowMessageBox(GameGlobal.GetLang(title), content, btn
            , (btnindex) =>
            {
                switch (btnindex)
                {
                    case 1:
                        GlobalMethod.PlayUISound("ui_8", "ui");
                        if (index == 2)
                        {
                            clearSpringPanel = true;
                            // lastToggle is the tab just switched on, so turning it off and
                            // turning on toggle 1, the breeding tab in toggleView, returns to
                            // breeding; clearSpringPanel true makes Btn_SY re-pick its pet.
                            lastToggle.isOn = false;
                            SwitchSets[1].isOn = true;
                        }
                        break;
                    case 2:
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        if (index == 1)
                        {
                            //设为休息状态
                            if (PetManager.CurrentSelectPetItem != null)
                            {
                                PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(false);
                            }
                            // The pet clicked in refreshCurrentPanel becomes the selection and
                            // action pet, the server is told to set it to station 1, and its
                            // breeding status is requested as for a resting pet.
                            PetManager.CurrentSelectPetItem = currentClickPet;
                            PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(true);
                            PetManager.CurrentActionPet = PetManager.CurrentSelectPetItem.CuPetData;
                            GameNetworkManager.SetCurrentPetStation(PetManager.CurrentActionPet.ClientPetData.DbID, 1);
                            GameNetworkManager.GetCurrentPetCanSpringStation(PetManager.CurrentActionPet.ClientPetData.DbID);
                        }
                        else if (index == 2)
                        {
                            springManager.clickInviteButton = false;
                            // clearSpringPanel false keeps the breeding panel state; the property,
                            // train and skill tabs set it back to true.
                            clearSpringPanel = false;
                            GameNetworkManager.StopCurrentSpringAction();
                            springManager.SetRightSpringInitialStation();
                            PetManager.SpringParternerData = null;
                            springManager.PetCaptainInviteStation = false;
                            springManager.ResetCurrentSpringPanel();
                            // clickInviteButton is already false and lastClickName reads Btn_SY,
                            // so the recursive SwitchPanel skips the confirmation and goes
                            // straight to the tab in templeName.
                            lastClickName = "Btn_SY";
                            SwitchPanel(true, templeName, null);
                        }
                        else if (index == 3)
                        {
                            //关闭窗口并清理繁育状态
                            PetManager.SpringParternerData = null;
                            springManager.PetCaptainInviteStation = false;
                            GameNetworkManager.StopCurrentSpringAction();
                            springManager.SetRightSpringInitialStation();
                            springManager.clickInviteButton = false;
                            CloseView();
                        }
                        else
                        {

                            int addMaxGrid = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["MaxAddGridNum"].Value);
                            if (GameGlobal.Data.CurrentSession.roleData.BuyPetGridNum < addMaxGrid)
                            {
                                int itemId = 44990031;
                                GameNetworkManager.PetGirdAddAction(itemId);
                            }
                            else
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("已达到最大购买数量！！！"));
                                // After a rebuild the last entry of petSetsPetList is the add
                                // button, hidden here once the cap is reached.
                                petSetsPetList[petSetsPetList.Count - 1].gameObject.SetActive(false);
                            }
                        }
                        break;
                    case 3:
                        break;
                }
            });
    }

    /// <summary>
    /// RefreshPetGrid: Handler for EVE_PetGridAdd: adds one empty slot that opens the egg panel as
    /// the second-to-last child, so the add button stays last; with eight entries including the
    /// button, the new slot takes sibling index 7 and the button moves to 8. It then closes the
    /// add-grid popup and hides the add button at the cap.
    /// </summary>
    void RefreshPetGrid()
    {
        GameObject petObj = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/PetItem");
        petObj.transform.SetParent(PetItemTransform);
        petObj.transform.localPosition = new Vector3(petObj.transform.localPosition.x, petObj.transform.localPosition.y, 0);
        petObj.transform.localScale = Vector3.one;
        petObj.transform.SetSiblingIndex(petSetsPetList.Count - 1);
        petObj.GetComponent<Button>().onClick.AddListener(() => { showPetEggPanel(); });
        petSetsPetList.Add(petObj);
        petAddGridPanel.gameObject.SetActive(false);
        int addMaxGrid = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["MaxAddGridNum"].Value);
        if (GameGlobal.Data.CurrentSession.roleData.BuyPetGridNum >= addMaxGrid)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已达到最大购买数量！！！"));
            petGridObj.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// resetCurrentPetView: Hides the popups and sub-panels, leaving toggleView to show the wanted
    /// one, and shows the right button group and adjust button unless
    /// PetManager.PetMythicalTypeFasheng is set.
    /// </summary>
    void resetCurrentPetView()
    {
        showApplyItemManager.gameObject.SetActive(false);
        petEggTrans.gameObject.SetActive(false);
        petAddGridPanel.gameObject.SetActive(false);
        if (!properyManager.gameObject.activeSelf && lastClickName != "null" && PetManager.ClientRolePetList.Count > 0)
        {
            properyManager.gameObject.SetActive(false);
        }
        if (trainManager.gameObject.activeSelf)
        {
            trainManager.gameObject.SetActive(false);
        }
        if (springManager.gameObject.activeSelf)
        {
            springManager.gameObject.SetActive(false);
        }
        petSkillMainManager.ShowPanel(false, SkillPanelType.None);
        if (PetManager.PetMythicalTypeFasheng)
        {
            setPetFashengTypeBtnStation(false);
        }
        else
        {
            setPetFashengTypeBtnStation(true);
        }
    }

    void setPetFashengTypeBtnStation(bool normal)
    {
        RightBtnGroup.gameObject.SetActive(normal);
        AdjustBTn.gameObject.SetActive(normal);
    }
    /// <summary>
    /// Toggle most recently switched on; null before the first switch and after the recursive
    /// SwitchPanel from showPopPanel, which passes no toggle.
    /// </summary>
    Toggle lastToggle;
    //临时储存当前点击的宠物
    PetItem currentClickPet;
    /// <summary>
    /// refreshCurrentPanel: Click handler of a pet slot, separate from RefreshCurrentPanel. Outside
    /// breeding it just selects the pet. In breeding it checks, in order: no pet already breeding,
    /// level at least BornNeedPetLev, no breeding pet while a partner or captain invite is active,
    /// and fighting or standby pets must first be set to rest; a resting pet's status is then
    /// requested.
    /// </summary>
    void refreshCurrentPanel(GameObject cupet)
    {
        PetItem tempPetItem = cupet.GetComponent<PetItem>();
        // In training with nothing in progress, switching to a different pet plays the training
        // sound; re-clicking the same pet, or any click on other tabs, plays the normal one.
        if (PetCuState == PetState.Train && trainManager != null && trainManager.TrainState == PetTrainState.None)
        {
            if (currentClickPet != null && currentClickPet.CuPetData.ClientPetData.DbID != tempPetItem.CuPetData.ClientPetData.DbID)
            {
                GlobalMethod.PlayUISound("chongwupeiyang", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("ui_6", "ui");
            }
        }
        else
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
        }
        currentClickPet = tempPetItem;

        if (PetCuState == PetState.Spring)
        {
            int minLev = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["BornNeedPetLev"].Value);
            // optimisticPetIndex other than -1 means a pet was already breeding when the tab
            // opened, so every pick is refused with a hint naming the action pet.
            if (PetManager.optimisticPetIndex == -1)
            {
                if (PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData.IsInFetation == 1)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("当前【{0}】正在繁育中，无法选择其他宠物"), GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName)));
                    return;
                }
                if (tempPetItem.CuPetData.ClientPetData.Level < minLev)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("宠物等级大于等于{0}级，才可进行繁育选择"), minLev));
                    return;
                }

                if (tempPetItem.CuPetData.ClientPetData.IsInFetation == 1)
                {
                    if (PetManager.SpringParternerData != null || springManager.PetCaptainInviteStation)
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("【{0}】当前正在繁育中，无法选择"), GameGlobal.GetLang(tempPetItem.CuPetData.ClientPetData.PetName)));
                        return;
                    }
                }

                // A pet whose DbID is the role's PetDbID or ReadyBattlePetID gets the rest prompt,
                // popup index 1.
                if (tempPetItem.CuPetData.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.PetDbID || tempPetItem.CuPetData.ClientPetData.DbID == GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID)
                {
                    string[] btns = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                    string content = GameGlobal.GetLang("只有休息状态的宠物才可进行繁育，是否立即将该宠物设为休息状态？");
                    showPopPanel(GameGlobal.GetLang("提示"), content, btns, 1);
                    return;
                }

                // A pet not breeding has its status requested, with the right side reset unless a
                // partner or captain invite exists, and setCurrentPetSpringStation completes the
                // selection; a pet already breeding is selected at once.
                if (tempPetItem.CuPetData.ClientPetData.IsInFetation == 0)
                {
                    if (PetManager.SpringParternerData == null && !springManager.PetCaptainInviteStation)
                    {
                        springManager.SetRightSpringInitialStation();
                    }
                    GameNetworkManager.GetCurrentPetCanSpringStation(tempPetItem.CuPetData.ClientPetData.DbID);
                }
                else
                {
                    setCurrentPetBeSelectStation();
                }

            }
            else
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("当前【{0}】正在繁育中，无法选择其他宠物"), GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName)));
                return;
            }
        }
        else
        {
            setCurrentPetBeSelectStation();
        }
    }

    /// <summary>
    /// OnDisable: Disposes the countdown timer, if any, when the view is disabled.
    /// </summary>
    private void OnDisable()
    {
        if (timer != null)
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// setCurrentPetSpringStation: Receives the pet's remaining breeding cooldown in seconds. Zero
    /// means ready: the countdown stops, the cooldown text clears and the clicked pet is selected.
    /// Otherwise the pet is still selected, the formatted time is shown and the timer ticks once
    /// per second canSpringValue times, with the start value kept in its args. Example: 125 shows
    /// "00:02:05" and schedules 125 ticks.
    /// </summary>
    void setCurrentPetSpringStation(int canSpringValue)
    {
        if (canSpringValue == 0)
        {
            if (timer != null)
            {
                timer.Dispose();
            }
            springManager.setCurrentPetCDTime(0, string.Empty);
            setCurrentPetBeSelectStation();
        }
        else
        {
            string temp = showCurrentPetNextSpringTime(canSpringValue);
            springManager.setCurrentPetCDTime(1, temp);
            setCurrentPetBeSelectStation();
            PetViewEventArgs evtArgs = new PetViewEventArgs();
            evtArgs.cdTime = canSpringValue;

            if (timer == null)
            {
                timer = new TeldeRia.Util.NKTimer("PetViewCDTime");
            }
            timer.Interval = System.TimeSpan.FromSeconds(1);
            timer.Tick = new TeldeRia.Util.DispatcherTimerEventHandler(RefreshCDTime);
            timer.Times = canSpringValue;
            timer.EndCallBack = new TeldeRia.Util.DispatcherTimerEventHandler(RefreshCDTimeEnd);
            timer.Args = evtArgs;
            timer.Start();
        }
    }

    /// <summary>
    /// RefreshCDTime: Each tick shows the start value minus ticks done: started at 90, after 30
    /// ticks 60 remain and "00:01:00" is shown.
    /// </summary>
    void RefreshCDTime(object sender, System.EventArgs args)
    {
        PetViewEventArgs evtArgs = (object)args as PetViewEventArgs;
        TeldeRia.Util.NKTimer dt = sender as TeldeRia.Util.NKTimer;
        string temp = showCurrentPetNextSpringTime(evtArgs.cdTime - dt.CurrentTimes);
        springManager.setCurrentPetCDTime(1, temp);
    }


    /// <summary>
    /// RefreshCDTimeEnd: Only when every tick ran does it request the action pet's status again,
    /// whose result lands in setCurrentPetSpringStation; the action pet must still be set.
    /// </summary>
    void RefreshCDTimeEnd(object sender, System.EventArgs args)
    {
        TeldeRia.Util.NKTimer dt = sender as TeldeRia.Util.NKTimer;
        if (dt.CurrentTimes >= dt.Times)
        {
            GameNetworkManager.GetCurrentPetCanSpringStation(PetManager.CurrentActionPet.ClientPetData.DbID);
        }
    }

    /// <summary>
    /// showCurrentPetNextSpringTime: Splits seconds into days, hours, minutes and seconds with
    /// two-digit padding; under one day the result is HH:MM:SS, otherwise the day count and
    /// localized day word come first. Example: 90061 is 1 day with 3661 left, that is 1 h 1 m 1 s,
    /// giving "1" + day word + " 01:01:01".
    /// </summary>
    string showCurrentPetNextSpringTime(int canSpringValue)
    {
        int day = canSpringValue / 86400;
        int hour = (canSpringValue % 86400) / 3600;
        int minute = ((canSpringValue % 86400) % 3600) / 60;
        int second = ((canSpringValue % 86400) % 3600) % 60;
        string hourStr = hour.ToString();
        if (hour < 10)
        {
            hourStr = "0" + hour.ToString();
        }
        string minuteStr = minute.ToString();
        if (minute < 10)
        {
            minuteStr = "0" + minute.ToString();
        }
        string secondStr = second.ToString();
        if (second < 10)
        {
            secondStr = "0" + second.ToString();
        }

        string tempStr = string.Empty;

        if (day >= 1)
        {
            tempStr = day.ToString();
        }
        if (day < 1)
        {
            tempStr = hourStr + ":" + minuteStr + ":" + secondStr;
        }
        else
        {
            tempStr = day + GameGlobal.GetLang("天") + " " + hourStr + ":" + minuteStr + ":" + secondStr;
        }
        return tempStr;
    }

    /// <summary>
    /// 设置当前宠物被选中状态
    /// </summary>
    void setCurrentPetBeSelectStation()
    {
        if (PetManager.CurrentSelectPetItem == currentClickPet)
        {
            return;
        }
        if (PetManager.CurrentSelectPetItem != null)
        {
            PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(false);
        }
        PetManager.CurrentSelectPetItem = currentClickPet;
        PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(true);
        PetManager.CurrentActionPet = PetManager.CurrentSelectPetItem.CuPetData;
        RefreshCurrentPanel();
    }


    #endregion
    /// <summary>
    /// setPetStation: Handler for EVE_PetChangeStation with args [pet DbID, station], acting only
    /// while PetMainView is open. Station 0 makes the pet the fighter (item station 0) and 2 the
    /// standby (item station 1), each first putting the previous holder back to rest (item station
    /// 2); station 1 puts whichever of fighter or standby has that DbID back to rest. The casts
    /// throw unless both args are boxed ints.
    /// </summary>
    void setPetStation(LogicEventType e, object[] t)
    {
        if (!UISystem.IsUIOpen(UIFramework.UIType.PetMainView))
        {
            return;
        }
        int petId = (int)t[0];
        int petStation = (int)t[1];
        switch (petStation)
        {
            case 0:
                //如果原来有出战宠物，状态复位为休息状态。
                if (PetManager.CurrentFightPetItem != null)
                {
                    PetManager.CurrentFightPetItem.SetCurrnentPetFightStation(2);
                }
                for (int i = 0; i < petItemList.Count; i++)
                {
                    if (petItemList[i].CuPetData.ClientPetData.DbID == petId)
                    {
                        petItemList[i].SetCurrnentPetFightStation(0);
                        PetManager.CurrentFightPetItem = petItemList[i];
                        break;
                    }
                }
                break;
            case 1:
                if (PetManager.CurrentFightPetItem != null && PetManager.CurrentFightPetItem.CuPetData != null
                    && PetManager.CurrentFightPetItem.CuPetData.ClientPetData != null
                    && PetManager.CurrentFightPetItem.CuPetData.ClientPetData.DbID == petId)
                {
                    PetManager.CurrentFightPetItem.SetCurrnentPetFightStation(2);
                    PetManager.CurrentFightPetItem = null;
                }
                else if (PetManager.CurrentStandByPetItem != null && PetManager.CurrentStandByPetItem.CuPetData != null
                    && PetManager.CurrentStandByPetItem.CuPetData.ClientPetData != null
                    && PetManager.CurrentStandByPetItem.CuPetData.ClientPetData.DbID == petId)
                {
                    PetManager.CurrentStandByPetItem.SetCurrnentPetFightStation(2);
                    PetManager.CurrentStandByPetItem = null;
                }
                break;
            case 2:
                //如果原来有备战宠物，状态复位为休息状态。
                if (PetManager.CurrentStandByPetItem != null)
                {
                    PetManager.CurrentStandByPetItem.SetCurrnentPetFightStation(2);
                }
                for (int i = 0; i < petItemList.Count; i++)
                {
                    if (petItemList[i].CuPetData.ClientPetData.DbID == petId)
                    {
                        petItemList[i].SetCurrnentPetFightStation(1);
                        PetManager.CurrentStandByPetItem = petItemList[i];
                        break;
                    }
                }
                break;
        }


    }

    void StartSpring(LogicEventType e, object[] t)
    {
    }

    /// <summary>
    /// showPetManualPanel: Pushes the manual screen in PetState.Manual on top of this view.
    /// </summary>
    void showPetManualPanel()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        UISystem.Push(new PetManualContext(PetState.Manual));
    }

    /// <summary>
    /// BtnCloseCallBack: Close path of the coin bar: with a breeding invite pending it first asks
    /// through popup index 3, which stops breeding before closing.
    /// </summary>
    void BtnCloseCallBack()
    {
        //繁育中离开需要确认
        if (PetCuState == PetState.Spring && springManager.clickInviteButton)
        {
            string[] btns = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            string content = GameGlobal.GetLang("离开繁育界面，将终止宠物繁育，是否继续？");
            showPopPanel(GameGlobal.GetLang("提示"), content, btns, 3);
            return;
        }
        CloseView();
    }

    void CloseView()
    {
        UISystem.Pop(UIFramework.UIType.PetMainView, true);
    }

    /// <summary>
    /// OnPreEnter: The context must be a PetContext, since the cast result is used without a null
    /// check. Without a target pet, an accepted breeding invite goes straight to the breeding
    /// panel, resetting first only when toggle 1 is off; otherwise the view resets to defaults.
    /// With a target pet, setRolePetData is stored before the reset so updatePetListPanel clicks
    /// that pet. toggleView then picks the tab.
    /// </summary>
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        PetContext petContext = context as PetContext;
        m_SubState = petContext.SubState;

        if (petContext.PetRolePetData == null)
        {
            clickAction = false;
            PetManager.PetSpringViewShow = false;
            PetManager.PetViewShow = true;
            //接受繁育邀请情况下的初始化
            if (PetManager.AcceptSpringInvite)
            {
                if (!SwitchSets[1].isOn)
                {
                    setPetViewInitialStation();
                    resetCurrentPetView();

                }
                ShowSpringPanel();
            }
            else
            {
                if (PetManager.CurrentSelectPetItem != null)
                {
                    PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(false);
                }
                setPetViewInitialStation();
                resetCurrentPetView();
            }
        }
        else
        {//如果进入的话需要默认点击宠物
            setRolePetData = petContext.PetRolePetData;
            setPetViewInitialStation();
            resetCurrentPetView();
        }
        toggleView(petContext.State);
    }

    /// <summary>
    /// OnEnable: Hides the apply-item, egg and add-grid popups each time the view is enabled.
    /// </summary>
    void OnEnable()
    {
        showApplyItemManager.gameObject.SetActive(false);
        petEggTrans.gameObject.SetActive(false);
        petAddGridPanel.gameObject.SetActive(false);
    }

    void activeCloseAction()
    {
        clickAction = false;
    }

    /// <summary>
    /// Pet requested by the entering context; updatePetListPanel clicks it at the end of each
    /// rebuild.
    /// </summary>
    RolePetData setRolePetData;
    /// <summary>
    /// setPetFormPetList: Finds the PetItem with the same DbID and invokes its BtnPetItem click, so
    /// the pet is selected through the normal click path; null does nothing.
    /// </summary>
    void setPetFormPetList(RolePetData rolePetData)
    {
        if (rolePetData == null)
        {
            return;
        }
        for (int i = 0; i < petItemList.Count; i++)
        {
            if (petItemList[i].CuPetData.ClientPetData.DbID == rolePetData.ClientPetData.DbID)
            {
                petItemList[i].BtnPetItem.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// toggleView: Maps states to tab indexes: Propety 0, Spring 1, Train 2, Skill 3; other states
    /// leave the tabs alone. Setting isOn on a toggle that is already on raises no onValueChanged
    /// in Unity, so SwitchPanel then does not run.
    /// </summary>
    void toggleView(PetState petState)
    {
        if (petState == PetState.Propety)
        {
            SwitchSets[0].isOn = true;
        }
        else if (petState == PetState.Spring)
        {
            SwitchSets[1].isOn = true;
        }
        else if (petState == PetState.Train)
        {
            SwitchSets[2].isOn = true;
        }
        else if (petState == PetState.Skill)
        {
            SwitchSets[3].isOn = true;
        }
    }

    /// <summary>
    /// OnEnter: Plays the tab animation once and lets the guide manager check the first-visit pet
    /// guide.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        PlaySpine();
        UISystem.guideManager.CheckFirstPetGuide();
    }

    /// <summary>
    /// OnResume: Only the skill panel is told about a resume, and only while it is the current tab.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        switch (PetCuState)
        {
            case PetState.Skill:
                {
                    petSkillMainManager.OnResume();
                    break;
                }
        }

    }

    /// <summary>
    /// ShowSpringPanel: Opens breeding for an accepted invite, from EVE_SetSpringPanelShow or
    /// OnPreEnter. It marks the invite as clicked so leaving asks for confirmation, resets the
    /// breeding panel, clears the pet selection and sets up this player's side before filling the
    /// right panel.
    /// </summary>
    void ShowSpringPanel()
    {
        //点击去繁育的处理
        if (PetManager.AcceptSpringInvite)
        {
            springManager.clickInviteButton = true;
        }
        springManager.ResetCurrentSpringPanel();

        if (PetManager.CurrentSelectPetItem != null)
        {
            PetManager.CurrentActionPet = PetManager.CurrentSelectPetItem.CuPetData;
            PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(false);
        }
        PetManager.CurrentActionPet = null;
        PetManager.CurrentSelectPetItem = null;

        // If the breeding tab is already on, setting isOn again would not fire SwitchPanel, so the
        // panel is set up directly; otherwise turning it on runs SwitchPanel first.
        if (SwitchSets[1].isOn)
        {
            if (PetManager.CurrentActionPet == null)
            {
                //如果出战宠物不存在的话就显示一个最优的
                springManager.SetMySpringInitialStation();
            }
            springManager.setRightPanelInfo();
        }
        else
        {
            SwitchSets[1].isOn = true;
            springManager.setRightPanelInfo();
        }

    }

    /// <summary>
    /// setPetViewInitialStation: Clears the selection and tab names, reloads the pet list and
    /// rebuilds the slots. currenPanel ends as the property panel in both branches, since SXPanel
    /// is where properyManager was found, and is hidden when there are no pets.
    /// </summary>
    private void setPetViewInitialStation()
    {
        PetManager.CurrentSelectPetItem = null;
        lastClickName = "empty";
        templeName = "empty";
        PetManager.RefreshClientRolePetList();
        //list为空默认界面
        if (PetManager.ClientRolePetList.Count == 0)
        {
            currenPanel = base.transform.Find("UIBody/SXPanel").gameObject;
            currenPanel.SetActive(false);
        }
        else
        {
            currenPanel = properyManager.gameObject;
        }

        updatePetListPanel();
    }

    /// <summary>
    /// ShowApplyItemList: Handler for EVE_ApplyPetPropertyItem: opens the item popup filtered by
    /// the given type.
    /// </summary>
    private void ShowApplyItemList(int itemType)
    {
        showApplyItemManager.gameObject.SetActive(true);
        showApplyItemManager.ShowCurrentItemList(itemType);
    }
}
