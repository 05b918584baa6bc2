/*
 * Runs the game's main HUD screen. A single MainUIView instance is published through the static
 * Instance field in Awake. It looks up its child widgets, hands a name-to-button map to the
 * system-unlock manager, and subscribes to logic events that switch panels, target faces, skills
 * and tips. The static Show method makes the preloaded MainUI visible and initialises its
 * sub-panels. It then runs the one-time setup guarded by created and UIInitDone, and sets scene
 * effects, frame rate, guide conditions and pending popups. Update polls timers that other members
 * start: the lose-light expiry from SetLoseLight, the delayed role-display switch whose delay Show
 * picks per map, and the egg-icon flight started by InitFirstPetIcon.
 */
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using Spine.Unity;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Client.Main.UISystem;

/// <summary>
/// Many fields are static (Instance, the face and box widgets, loseLight, ytlTips, _detailViewBtn),
/// so static methods such as Show and SetLoseLight work through whichever view last ran Awake and
/// getComponents.
/// </summary>
public class MainUIView : BaseView
{
    /// <summary>
    /// Set true by Show once its first-time setup has run; Show reruns that setup while this is
    /// false or while UIManager.UIInitDone is false.
    /// </summary>
    public static bool created = false;
    /// <summary>
    /// Assigned in Awake; InitMainPanel dereferences it without a check, so Show must not run
    /// before the view has woken.
    /// </summary>
    public static MainUIView Instance = null;
    /// <summary>
    /// Returns true if either flag is set, whether a CG is playing or the role was newly created.
    /// </summary>
    public static bool IsPlayCG()
    {
        return MainGame.S_IsCGPlaying || MainGame.S_IsNewCreateRole;
    }

    //记录页面上存在的显示
    private static Dictionary<int, Transform> posYList = new Dictionary<int, Transform>();
    //记录 js位置记录
    private static Dictionary<int, float> posY_data = new Dictionary<int, float>();

    /// <summary>
    /// Registers obj under slot i with base height y, then lays out every registered transform
    /// again. If slot i is already taken, the method returns with nothing changed, so the first
    /// registration for a slot wins. This guard also keeps Dictionary.Add from throwing and keeps
    /// both dictionaries holding the same keys.
    /// </summary>
    public static void addObjPosyList(Transform obj, int i, float y)
    {
        foreach (var pair in posYList)
        {
            int k = pair.Key;
            if (k == i)
            {
                return;
            }
        }
        posY_data.Add(i, y);
        posYList.Add(i, obj);
        setObjPosY();
    }
    /// <summary>
    /// Removes the first entry whose transform is obj from both dictionaries, then relays out. The
    /// loop breaks right after Remove, because going on with a dictionary that changed during
    /// foreach would throw. If obj isn't registered, only the relayout happens.
    /// </summary>
    public static void removeObjPosyList(Transform obj)
    {
        foreach (var pair in posYList)
        {
            Transform value = pair.Value;
            if (value == obj)
            {
                posYList.Remove(pair.Key);
                posY_data.Remove(pair.Key);
                break;
            }
        }
        setObjPosY();
    }
    /// <summary>
    /// Sorts in place by slot key, ascending, so layout order follows the slot number and not
    /// insertion order.
    /// </summary>
    public static void makeSort(List<KeyValuePair<int, Transform>> lst)
    {
        lst.Sort(delegate (KeyValuePair<int, Transform> s1, KeyValuePair<int, Transform> s2)
        {
            return s1.Key.CompareTo(s2.Key);
        });
    }
    /// <summary>
    /// Places each registered transform at y = its base y + its step × its rank + an offset, where
    /// rank is its index after sorting by slot key. Example with bExpanded true (offset 78) and
    /// slots 1 and 3, both at base 100: slot 1 has rank 0, giving 100 + 0 + 78 = 178. Slot 3 has
    /// rank 1 and step 55, giving 100 + 55 + 78 = 233. The two-argument Vector3 keeps x and sets z
    /// to 0.
    /// </summary>
    public static void setObjPosY()
    {
        // 26 × 3 = 78 when the expanded flag is set, otherwise 0; the offset is the same for every
        // entry.
        int changeValue = 26 * (GameGlobal.Data.bExpanded?3:0);
        int indes = 0;
        // A dictionary's enumeration order is not defined, so the pairs are copied into a list and
        // sorted before ranks are assigned.
        List<KeyValuePair<int, Transform>> list = new List<KeyValuePair<int, Transform>>(posYList);
        makeSort(list);
        int value = 0;
        foreach (KeyValuePair<int, Transform> pair in list)
        {
            // Only slot 3 uses a step of 55; all other slots use 50. The step is multiplied by the
            // entry's own rank, so it moves only that entry.
            if (pair.Key == 3)
            {
                value = 55;
            }
            else
            {
                value = 50;
            }
            Transform objTran = pair.Value;
            objTran.localPosition = new Vector3(objTran.localPosition.x, posY_data[pair.Key] + value * indes + changeValue);
            indes++;
        }
    }

    //最底层界面初始化
    static float _fSporeOtherRolesDelay = 2.5f;
    /// <summary>
    /// Cleared and its timer zeroed by every Show, then set by Update once the delay has passed, so
    /// each Show triggers exactly one role-display state change.
    /// </summary>
    static bool _bSporeOtherRoles = false;
    static float _fSporeOtherRolesStartTime = 0f;
    /// <summary>
    /// Called only from Show, right after ShowMainUI. It dereferences BossFace, _detailViewBtn and
    /// Instance without null checks, so getComponents and InitAllSystemBtn must already have run in
    /// Awake. Each sub-panel singleton is checked for null and skipped when absent. IsInit becomes
    /// true only if every step before the end returns normally.
    /// </summary>
    private static void InitMainPanel()
    {
        SystemOpenManager.Instance.CheckOpenSystem(-1, -1);

        BossFace.gameObject.SetActive(false);
        if (null != JoyStickInput.Instance)
        {
            JoyStickInput.Instance.Init();
        }
        if (null != MainUI_ChatBox.instance)
        {
            MainUI_ChatBox.instance.Init();
        }
        if (null != MainUI_TopIconBox.Instance)
        {
            MainUI_TopIconBox.Instance.Init();
        }
        if (null != SoulTaskSkill.instance)
        {
            SoulTaskSkill.instance.Init();
        }
        if (null != MainUI_FacePlate.Instance)
        {
            MainUI_FacePlate.Instance.Init();
        }
        if (null != MainUI_SideBox.shared)
        {
            MainUI_SideBox.shared.ShowBtns(null, false);
        }

        if (null != MainUI_RightIconBox.shared)
        {
            // Every ProfierBeginSample here is closed by a matching ProfierEndSample; keep the
            // pairs balanced when moving calls between them.
            NDKSporeMgr.Instance.ProfierBeginSample("InitMainPanel: MainUI_RightIconBox.shared.Init");
            MainUI_RightIconBox.shared.Init();
            NDKSporeMgr.Instance.ProfierEndSample();
        }
        if (null != MainUI_ExpBar.instance)
        {
            NDKSporeMgr.Instance.ProfierBeginSample("InitMainPanel: MainUI_ExpBar.instance.SetSelfExp");
            MainUI_ExpBar.instance.SetSelfExp();
            NDKSporeMgr.Instance.ProfierEndSample();
        }

        NDKSporeMgr.Instance.ProfierBeginSample("InitMainPanel: TransReplaceSkill");
        NDKSporeMgr.Instance.ProfierEndSample();

        NDKSporeMgr.Instance.ProfierBeginSample("InitMainPanel: JuageCaiFuBossAlive");
        JuageCaiFuBossAlive();
        NDKSporeMgr.Instance.ProfierEndSample();

        // Starts the screen with the detail button and both tip images hidden; ShowDetailViewBtn,
        // ShowPastImg and ShowImageTips turn them on later.
        _detailViewBtn.gameObject.SetActive(false);
        Instance.ShowPastImg(false);
        Instance.ShowImageTips(false);

        IsInit = true;
    }


    public static bool IsInit = false;
    /// <summary>
    /// These widget references are filled by getComponents during Awake and stay null until then.
    /// </summary>
    public static MainUI_FacePlate FacePlate = null;
    public static MonsterFaceUI MonsterFace = null;
    public static BossFaceUI BossFace = null;
    public static MainUI_TopIconBox TopIconBox = null;
    public static MainUI_SkillBox skillBox = null;

    /// <summary>
    /// Works on the preloaded MainUI object passed to the callback, not on Instance. Hiding also
    /// turns off its monster-face child and calls resetBtnExpand on its chat box, so both start
    /// collapsed when the screen next appears.
    /// </summary>
    public static void ShowMainUI(bool isShow)
    {
        UISystem.AsynGetSinglePreLoadUI(UIType.MainUI, delegate
        (GameObject go, UIType uIType, BaseContext context)
        {
            go.SetActive(isShow);
            if (!isShow)
            {
                GameObject monsterFaceUI = go.transform.Find("MonsterFaceUI").gameObject;
                if (monsterFaceUI.activeSelf)
                {
                    monsterFaceUI.SetActive(false);
                }

                MainUI_ChatBox chatBox = go.transform.Find("ChatBox").GetComponent<MainUI_ChatBox>();
                if (chatBox != null && chatBox.gameObject.activeSelf)
                {
                    chatBox.resetBtnExpand();
                }
            }
        });
    }

    /// <summary>
    /// Order matters. The UI is made visible first, then the panels are initialised, and only then
    /// is the loading view closed and the main camera enabled. The first-time block follows, and
    /// after it the scene effects, frame rate and guide checks, which need the role data and scene
    /// ID to be ready.
    /// </summary>
    public static void Show()
    {
        NKSporePhysical.Instance.OnStart();
        NDKSporeMgr.Instance.ProfierBeginSample("Show: BigShow");
        NDKSporeMgr.Instance.ProfierBeginSample("Show: BigShow - ShowMainUI");
        ShowMainUI(true);
        NDKSporeMgr.Instance.ProfierEndSample("Show: BigShow - ShowMainUI");
        NDKSporeMgr.Instance.ProfierBeginSample("Show: BigShow - InitMainPanel");
        InitMainPanel();
        NDKSporeMgr.Instance.ProfierEndSample("Show: BigShow - InitMainPanel");
        // The loading screen is closed only after InitMainPanel has returned, so a throw there
        // leaves it open.
        UISystem.CloseView(UIType.LoadingGame, true);
        if (MainGame.currentMainGame != null && MainGame.currentMainGame.m_MainCamera != null)
        {
            MainGame.currentMainGame.m_MainCamera.enabled = true;
        }

        // This block runs on the first Show and again after the way back to the login or role
        // selector has cleared UIInitDone to initialise the UI anew; created is set partway
        // through, so a throw before that line lets the block run again next time.
        if (!created || !UIManager.Instance.UIInitDone)
        {
            // Publishes the event that setShow is subscribed to in Start, marking the main screen
            // as shown.
            LogicEvnetSystem.Publish("setShow", "MainUIView", true, UIType.MainUI);
            LogicEvnetSystem.Publish("TransReplaceSkill", "SkillIconCell", 1);
            NDKSporeMgr.Instance.ProfierBeginSample("Show: UIInit");
            MainGame.UIInit();
            NDKSporeMgr.Instance.ProfierEndSample();
            NDKSporeMgr.Instance.ProfierBeginSample("Show: GetSingleUI");
            UISystem.GetSingleUI(UIType.MainUI);
            NDKSporeMgr.Instance.ProfierEndSample();
            NDKSporeMgr.Instance.ProfierBeginSample("Show: PreLoadUI");
            UISystem.PreLoadUI();
            NDKSporeMgr.Instance.ProfierEndSample();
            created = true;
            NDKSporeMgr.Instance.ProfierBeginSample("Show: ConditionChanged");
            NDKSporeMgr.Instance.ProfierEndSample();
            // Once this is true, later calls to Show skip the whole block until something clears
            // UIInitDone again.
            UIManager.Instance.UIInitDone = true;
            if (null != MainUI_ChatBox.instance)
            {
                MainUI_ChatBox.instance.setQuickCureCount();
            }
            if (MainUI_SideBox.shared != null && MainUI_SideBox.shared.HidComponent)
            {
                MainUI_SideBox.shared.HidComponent = false;
            }
            MainUI_TopIconBox.Instance.ShowCOKBtn();
            // A non-empty daily gift pack list opens the CokContext popup; a null or empty list
            // opens nothing.
            List<DayGiftPackData> giftList = GameGlobal.Data.roleData.DayGiftPackDataList;
            if (giftList != null && giftList.Count > 0)
            {
                UISystem.Push(new CokContext(0), false);
            }
        }
        NDKSporeMgr.Instance.ProfierEndSample("Show: BigShow");

        // Publishes the shortcut-key event only in the macOS player or the macOS editor.
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            LogicEvnetSystem.Publish("addShortCutKey", "addToLeader");
        }

        NDKSporeMgr.Instance.ProfierBeginSample("Show: Other");
        NDKSporeMgr.Instance.ProfierBeginSample("jamie");
        NKRolesSpore.Instance.ChangeState(NKRolesSpore.RoleNpcSporeState.show);
        NDKSporeMgr.Instance.AddAudio();
        NDKSporeMgr.Instance.ProfierEndSample("jamie");
        NDKRoleLoaderCachPool.Instance.OnClear();
        NKSporeBloom.Instance.SetDOFEnable(false, 0.99f);

        // The map picks both the bloom mode and how long Update waits before changing the
        // role-display state. On "langkeduodiguo.unity3d" the delay is 2.5 s. On every other map
        // it is 0, so the first Update with a positive deltaTime performs the change.
        string mapName = GameGlobal.GetMap3DResNameByCode(WorldSystem.Instance.SceneID);
        _fSporeOtherRolesDelay = 0f;
        if (mapName == "langkeduodiguo.unity3d")
        {
            NKSporeBloom.Instance.OnStartCity();
            NDKRoleSpore.Instance.OnChangeState(NDKRoleSpore.NDKRoleSporeState.take);
            _fSporeOtherRolesDelay = 2.5f;
        }
        else if (mapName == "hunli.unity3d")
        {
            NKSporeBloom.Instance.OnStartWedding();
        }
        else
        {
            NKSporeBloom.Instance.OnstartECType();
        }
        // Reset on every Show so Update makes its delayed state change again for the new scene.
        _bSporeOtherRoles = false;
        _fSporeOtherRolesStartTime = 0f;

        NDKSporeMgr.Instance.ProfierBeginSample("Show: Other--step3");
        GlobalMethod.isStart = true;
        // A death event stored before the screen was ready is replayed once through OnDie and then
        // cleared, so a later Show won't replay it.
        if (GlobalMethod.DieEvent != null)
        {
            GameNetworkManager.OnDie(GlobalMethod.DieEvent);
            GlobalMethod.DieEvent = null;
        }
        NDKSporeMgr.Instance.ProfierBeginSample("Show: Other--step3:  UISystem.guideManager.gameObject.SetActive = true");
        UISystem.guideManager.gameObject.SetActive(true);
        NDKSporeMgr.Instance.ProfierEndSample();
        // 45 fps in high-frame mode, otherwise 30.
        if (GameGlobal.Data.SysSetting.HighFrameMode)
        {
            Application.targetFrameRate = 45;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
        NDKSporeMgr.Instance.ProfierEndSample();
        NDKSporeMgr.Instance.ProfierEndSample("Show: Other");

        // Skipped entirely when NewBeeFightMgr.Mgr.PreEnter is set, so the quality prompt and
        // these guide conditions are not fired in that state.
        if (!NewBeeFightMgr.Mgr.PreEnter)
        {
            // The key includes the role ID, so the quality-switch view opens once per role. Only
            // the key's presence is checked; the stored value is never read here.
            string qualityKey = "SwitchQualityDataSave_" + GameGlobal.Data.RoleID.ToString();
            if (!PlayerPrefs.HasKey(qualityKey))
            {
                UISystem.Push(new SwichQualityViewContext(), false);
                PlayerPrefs.SetString(qualityKey, "true");
            }
            // Combines level and rebirth count into one number, for example level 45 with 2
            // change-lifes gives 45 + 200 = 245.
            int level = GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100;
            // The currentView condition is reported only when no view is open.
            if (UISystem.GetCurrentView() == null)
            {
                GuideManager.ConditionChanged(GuideCondition.currentView, 0);
            }
            GuideManager.ConditionChanged(GuideCondition.levelBeyond, level);
            TaskData mainTask = TaskManager.GetTaskData(TaskClasses.Main, 0);
            GuideManager.ConditionChanged(GuideCondition.mainIconExpanded, 0);
            if (mainTask != null)
            {
                GuideManager.ConditionChanged(GuideCondition.missionGot, mainTask.DoingTaskID);
            }
            TaskData sideTask = TaskManager.GetSideTaskMaxID();
            if (sideTask != null)
            {
                GuideManager.ConditionChanged(GuideCondition.missionGot, sideTask.DoingTaskID);
            }
        }

        UISystem.guideManager.CheckFirstPetGuide();
        // Scans the role's goods and opens the pet-choice view for the first item with the
        // matching ID, then stops, so at most one view is pushed.
        if (GameGlobal.IsRoleExist() && GameGlobal.Data.CurrentSession.roleData.GoodsDataList != null)
        {
            foreach (GoodsData goods in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
            {
                if (goods.GoodsID == 99020001)
                {
                    UISystem.Push(new PetChooseContext(goods.GoodsID, false), false);
                    break;
                }
            }
        }
        if (TaskManager.shared.isDoingFollowTaskId)
        {
            TaskManager.shared.FollowNpc();
        }
        LogicEvnetSystem.Publish(LogicEventType.EVE_SKILL_CheckUnActive);
        // ytlTips is the static effect object found in InitAllSystemBtn, so this line needs a view
        // to have woken.
        ytlTips.SetActive(MainGame.currentMainGame.IsNeedShowYTLTips());
        MainUI_SideBox.shared.showTeamRedPoint(TeamManager.newApplyList.Count > 0 && TeamManager.MyIsLeader());
        LogicEvnetSystem.Publish("viewUpdateLaBaBuff", "Team");
        // The role selector may still be open when entering the game; it is closed here.
        if (UISystem.IsUIOpen(UIType.RoleSelector, true))
        {
            UISystem.CloseView(UIType.RoleSelector, false);
        }
        UISystem.guideManager.CheckYTLGuide();
        UIManager.Instance.guideManager.CheckRideGuide();
    }

    /// <summary>
    /// Loads the grayscale material when isGray is true and passes null otherwise, applying it to
    /// every child of the live view. The refresh event is published even when no view exists.
    /// </summary>
    public static void SetGray(bool isGray)
    {
        if (null != Instance)
        {
            Material grayMaterial = null;
            if (isGray)
            {
                grayMaterial = GraphicMaterialUtilities.LoadMaterial("Materials/GrayScaleMaterial");
            }
            GraphicMaterialUtilities.SetChildMaterial(Instance.transform, grayMaterial, true);
        }
        LogicEvnetSystem.Publish(LogicEventName.EVE_MP_FORCE_REFRESH, LogicEventName.GROUP_UI);
    }

    /// <summary>
    /// _detailViewBtn, pastImg and imageTips are set during Awake (getComponents and
    /// InitAllSystemBtn), so these three setters need that to have run.
    /// </summary>
    public void ShowDetailViewBtn(bool isShow)
    {
        _detailViewBtn.gameObject.SetActive(isShow);
    }
    public void ShowPastImg(bool isShow = true)
    {
        pastImg.SetActive(isShow);
    }
    GameObject pastImg;

    public void ShowImageTips(bool isShow = true)
    {
        imageTips.SetActive(isShow);
    }
    GameObject imageTips;

    public static void ShowCGView()
    {
        MainGame.S_IsNewCreateRole = false;
        if (MainGame.S_IsNewCreateRole)
        {
            PlayCGView.Open(!MainGame.S_IsFirstCreateRole);
            MainGame.S_IsNewCreateRole = false;
        }
    }

    Single timer = 0.0f;

    /// <summary>
    /// Publishes itself as Instance, subscribes to events, caches widgets and builds the
    /// system-button map. The face panels are hidden after getComponents because MonsterFace and
    /// BossFace are only assigned there.
    /// </summary>
    void Awake()
    {
        MainUIView.Instance = this;

        this.ViewSetAsFirstSibling();

        subscribes();

        getComponents();
        if (null != MonsterFace)
        {
            MonsterFace.gameObject.SetActive(false);
        }
        if (null != BossFace)
        {
            BossFace.gameObject.SetActive(false);
        }

        InitAllSystemBtn();

        GuideManager.ConditionChanged(GuideCondition.mainIconExpanded, 0);

        NKMvEpisodeMsg.Instance.Init();

        // Localises texts before the two tip images get their language-specific sprites and before
        // changeLanguage adjusts the team text.
        LanguagesManager.Instance.SetTextsInChildren(this.transform);

        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("pastImg").GetComponent<Image>(), "common", "Z_huiyizhong");
        LanguagesManager.Instance.OnLoadSprite(this.transform.Find("ImageImg").GetComponent<Image>(), "common", "Z_huangjingzhong");

        changeLanguage();


        // The level target button is hidden only when that child exists.
        Transform BtnLevelTarget = this.transform.Find("RightIconBox/btn_LevelTarget");
        if (BtnLevelTarget != null)
        {
            BtnLevelTarget.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called from Start, after Awake, so the main game object and guide manager can load their
    /// configured parameters.
    /// </summary>
    private void InitNeedXmlParamInfo()
    {
        if (null != MainGame.currentMainGame)
        {
            MainGame.currentMainGame.InitParamInfo();
        }
        UISystem.guideManager.InitParams();
    }

    /// <summary>
    /// Each Find assumes its child exists; a missing child makes the following GetComponent or
    /// gameObject access throw. Both buttons set up here play the same click sound on press-down
    /// and run their action on click.
    /// </summary>
    private void getComponents()
    {
        loseLight = this.transform.Find("LoseLight").gameObject;
        FacePlate = this.transform.Find("FacePlate").GetComponent<MainUI_FacePlate>();
        TopIconBox = this.transform.Find("TopIconBox").GetComponent<MainUI_TopIconBox>();
        MonsterFace = this.transform.Find("MonsterFaceUI").GetComponent<MonsterFaceUI>();
        BossFace = this.transform.Find("BossFaceUI").GetComponent<BossFaceUI>();

        loseLight = this.transform.Find("LoseLight").gameObject;
        skillBox = this.transform.Find("SkillBox").GetComponent<MainUI_SkillBox>();

        _changeTarget = this.transform.Find("btn_changeTarget").GetComponent<Button>();
        EventTriggerListener.Get(_changeTarget.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        _changeTarget.onClick.AddListener(btnChangeTargetCallBack);

        topSpine = this.transform.Find("TopIconBox/Box").GetComponent<SkeletonGraphic>();
        skillSpine = this.transform.Find("SkillBox/root").GetComponent<SkeletonGraphic>();

        mainui_rightIconBox = this.transform.Find("RightIconBox").GetComponent<MainUI_RightIconBox>();
        _detailViewBtn = transform.Find("RightIconBox/DetailView").GetComponent<Button>();
        _detailViewBtn.onClick.AddListener(ShowDetailView);
        EventTriggerListener.Get(_detailViewBtn.gameObject).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };

        _petEggIcon0 = transform.Find("PetEggIcon0");
        _petEggIcon1 = transform.Find("PetEggIcon1");

        btn_swap = this.transform.Find("RightIconBox/btn_swap").gameObject;
    }

    public GameObject objItem;
    Button _changeTarget;
    private SkeletonGraphic topSpine;
    private SkeletonGraphic skillSpine;
    private MainUI_RightIconBox mainui_rightIconBox;
    bool bShowing = true;
    private GameObject btn_swap = null;
    public bool IsEnjoying;
    private static GameObject ytlTips;

    /// <summary>
    /// Maps button names to objects. SystemOpen_Event looks up an unlocked item's btn name in this
    /// map and SystemOpenManager receives it. Add throws on a repeated key, so each name is unique
    /// and InitAllSystemBtn must run once per instance.
    /// </summary>
    private Dictionary<string, GameObject> allSystemBtn = new Dictionary<string, GameObject>();

    /// <summary>
    /// Builds the name-to-object map from fixed child paths, stores pastImg and imageTips, hands
    /// the map to SystemOpenManager, and subscribes to unlock, guide, NPC-creation and language
    /// events.
    /// </summary>
    void InitAllSystemBtn()
    {
        GameObject welfareIcon = this.transform.Find("TopIconBox/Box/WelfareRoot").gameObject;
        allSystemBtn.Add("WelfareRoot", welfareIcon);

        GameObject contractIcon = this.transform.Find("TopIconBox/Box/TradeBank").gameObject;
        allSystemBtn.Add("TradeBank", contractIcon);

        GameObject activityScheduleIcon = this.transform.Find("TopIconBox/Box/ActivitySchedule/ActivitySchedule").gameObject;
        allSystemBtn.Add("ActivitySchedule", activityScheduleIcon);

        GameObject shopRechargeIcon = this.transform.Find("TopIconBox/Box/ShopRecharge/ShopRecharge").gameObject;
        allSystemBtn.Add("ShopRecharge", shopRechargeIcon);

        GameObject ShouChongIcon = this.transform.Find("TopIconBox/Box2/ShouChong").gameObject;
        allSystemBtn.Add("ShouChong", ShouChongIcon);

        allSystemBtn.Add("WealthBoss", transform.Find("TopIconBox/Box2/WealthBoss").gameObject);

        allSystemBtn.Add("ExpBoss", transform.Find("TopIconBox/Box2/ExpBoss").gameObject);
        allSystemBtn.Add("GoldBoss", transform.Find("TopIconBox/Box2/GoldBoss").gameObject);

        allSystemBtn.Add("btn_friend", transform.Find("ChatBox/chatBg/btn_friend").gameObject);
        allSystemBtn.Add("btn_team", transform.Find("SideBox/btn_team").gameObject);
        allSystemBtn.Add("Skill0", transform.Find("SkillBox/root/Skill0").gameObject);
        GameObject jumpSkillIcon = this.transform.Find("SkillBox/root/Skill1/obj_skill_1").gameObject;
        allSystemBtn.Add("Skill1", jumpSkillIcon);
        GameObject dashSkillIcon = this.transform.Find("SkillBox/root/Skill2/obj_skill_2").gameObject;
        allSystemBtn.Add("Skill2", dashSkillIcon);
        GameObject baoshouSkillIcon = this.transform.Find("SkillBox/root/Skill3/obj_skill_3").gameObject;
        allSystemBtn.Add("Skill3", baoshouSkillIcon);
        GameObject replaceSkillIcon = this.transform.Find("SkillBox/root/Skill4/obj_skill_4").gameObject;
        allSystemBtn.Add("Skill4", replaceSkillIcon);
        allSystemBtn.Add("Skill5", this.transform.Find("SkillBox/root/Skill5").gameObject);
        allSystemBtn.Add("Skill6", this.transform.Find("SkillBox/root/Skill6").gameObject);
        allSystemBtn.Add("SoulTaskSkill", this.transform.Find("SkillBox/root/SoulTaskSkill").gameObject);
        allSystemBtn.Add("BtnFund", this.transform.Find("TopIconBox/Box/WelfareRoot/WelfareBtns/Body/BtnFund").gameObject);
        allSystemBtn.Add("Welfare", this.transform.Find("TopIconBox/Box/WelfareRoot/WelfareBtns/Body/Welfare").gameObject);
        allSystemBtn.Add("SevenTarget", this.transform.Find("TopIconBox/Box/WelfareRoot/WelfareBtns/Body/SevenTarget").gameObject);
        allSystemBtn.Add("btn_quickCure", this.transform.Find("ChatBox/chatBg/btn_quickCure").gameObject);
        allSystemBtn.Add("btn_zuoqi", this.transform.Find("ChatBox/chatBg/btn_zuoqi").gameObject);
        allSystemBtn.Add("btn_auto", this.transform.Find("ChatBox/chatBg/btn_auto").gameObject);

        pastImg = this.transform.Find("pastImg").gameObject;
        imageTips = this.transform.Find("ImageImg").gameObject;

        SystemOpenManager.Instance.InitSystemUIWidget(allSystemBtn);

        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_SystemOpen_ShowSystemBtn, SystemOpen_Event);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_SystemOpen_StartMove, SystemOpen_Event);
        MonoEventManager.Subscribe<Transform, NpcInfo>(this.gameObject, LogicEventName.EVE_NEWBEE_GUIDE, LogicEventName.GROUP_UI, AddNewBeeGuide);
        MonoEventManager.Subscribe<GameObject, int>(this.gameObject, LogicEventName.EVE_NPCCreate, LogicEventName.GROUP_UI, AddNpcDebug);
        // ytlTips is static, so each newly woken view replaces the previous view's effect object.
        ytlTips = activityScheduleIcon.transform.Find("Image/Effect").gameObject;
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_ChangeLang, refreshNameLang);
    }
    void refreshNameLang(LogicEventType e, object[] t)
    {
        changeLanguage();
    }
    /// <summary>
    /// English turns best-fit off; Korean turns it off and fixes the font size at 14; every other
    /// language turns best-fit on.
    /// </summary>
    void changeLanguage()
    {
        if (GameGlobal.currentLanguage == "English")
        {
            this.transform.Find("StaticLeft/teamText").GetComponent<Text>().resizeTextForBestFit = false;
            
        }
        else if (GameGlobal.currentLanguage == "Korean")
        {
            this.transform.Find("StaticLeft/teamText").GetComponent<Text>().resizeTextForBestFit = false;
            this.transform.Find("StaticLeft/teamText").GetComponent<Text>().fontSize = 14;
        }
        else
        {
            this.transform.Find("StaticLeft/teamText").GetComponent<Text>().resizeTextForBestFit = true;

        }
       
    }

    /// <summary>
    /// Reuses an existing NpcDebugInfo component, so repeated create events for the same object
    /// don't stack components.
    /// </summary>
    void AddNpcDebug(GameObject obj, int npcID)
    {
        NpcDebugInfo npcDebug = obj.GetComponent<NpcDebugInfo>();
        if (null == npcDebug)
        {
            npcDebug = obj.AddComponent<NpcDebugInfo>();
        }
        npcDebug.SetID(npcID);
    }

    /// <summary>
    /// Only EVE_SystemOpen_ShowSystemBtn is acted on; EVE_SystemOpen_StartMove reaches this handler
    /// too but changes nothing. t[0] must be a SystemUnlockDataItem.
    /// </summary>
    void SystemOpen_Event(LogicEventType e, object[] t)
    {
        if (e == LogicEventType.EVE_SystemOpen_ShowSystemBtn)
        {
            SystemUnlockDataItem item = (SystemUnlockDataItem)t[0];

            // Button names missing from allSystemBtn are ignored. A matching button is shown,
            // except for item 216, whose visibility follows SetSevenIconActive == 1.
            if (allSystemBtn.ContainsKey(item.btn))
            {
                //设置皇冠的开关 
                if (item.ID == 216)
                {
                    allSystemBtn[item.btn].gameObject.SetActive(GameGlobal.Data.SetSevenIconActive == 1);
                }
                else
                {
                    allSystemBtn[item.btn].gameObject.SetActive(true);
                }
            }
        }
    }

#region 任务箭头指示
    /// <summary>
    /// Gives each NpcInfo at most one guide object that follows _target. It returns early when a
    /// guide object already exists, when the speech-bubble parent is null, or when loading fails.
    /// Availability is checked on parentTrans, while the object is parented under
    /// npcInfoParentTrans.
    /// </summary>
    void AddNewBeeGuide(Transform _target, NpcInfo _monsterDisplay)
    {
        if (null != _monsterDisplay.GuideObj) { return; }
        if (null == SpeechBubbleManager.single.parentTrans) { return; }
        _monsterDisplay.GuideObj = UIManager.Instance.LoadUiGameObject("View/NewBeeInfo");
        if (_monsterDisplay.GuideObj == null) { return; }
        _monsterDisplay.GuideObj.transform.SetParent(SpeechBubbleManager.single.npcInfoParentTrans);
        _monsterDisplay.GuideObj.transform.localScale = Vector3.one;
        _monsterDisplay.GuideObj.transform.localPosition = Vector3.zero;
        _monsterDisplay.GuideObj.SetActive(true);

        UIFollowTarget follow = _monsterDisplay.GuideObj.GetComponent<UIFollowTarget>();
        if (follow == null)
        {
            follow = _monsterDisplay.GuideObj.AddComponent<UIFollowTarget>();
        }
        // An existing UIFollowTarget is reused; only its target is set.
        follow.Target = _target;
    }
#endregion

    /// <summary>
    /// Shows the offline-experience hint and a single-button message box only when offline time and
    /// experience are both positive and a role exists. Both values are zeroed afterwards, so
    /// enabling the view again does not repeat the notice.
    /// </summary>
    void OnEnable()
    {
        if (GameGlobal.Data.OffLineTime > 0 && GameGlobal.Data.OffLineExp > 0 && GameGlobal.IsRoleExist())
        {
            string preTipMsg = string.Format(GameGlobal.GetLang("你获得了{0}经验"), GameGlobal.Data.OffLineExp);

            HintMsgView.Hint(preTipMsg);

            string msg = string.Format(GameGlobal.GetLang("咦，你回来啦！ 距离上次离线，累计{0}分钟，获得离线经验：<color=#71d3aa>{1}</color>点"), GameGlobal.Data.OffLineTime, GameGlobal.Data.OffLineExp);

            //规定按钮的顺序和数量
            string[] buttonStr = new string[1];
            buttonStr[0] = GameGlobal.GetLang("确定");
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg, buttonStr, new Action<int>((i) =>
            {

            }), "default", false, 0, 0, true, true, null, false);
            GameGlobal.Data.OffLineTime = 0;
            GameGlobal.Data.OffLineExp = 0;
        }
    }

    /// <summary>
    /// The setShow subscription is made here rather than in Awake, so setShow events published
    /// before Start are not handled by this view.
    /// </summary>
    void Start()
    {
        topSpine.gameObject.SetActive(true);
        btn_swap.SetActive(true);
        MonoEventManager.Subscribe<bool, UIType>(this.gameObject, "setShow", "MainUIView", setShow);
        NKMvEpisodeMsg.Instance.TryPlay();
        NKMvEpisodeMsg.Instance.CheckMainMapCG();
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_MIANTASKCOMPLETED, (e, t) => NKMvEpisodeMsg.Instance.PlayMainMapCG());

        InitNeedXmlParamInfo();
        LogicEvnetSystem.Publish(LogicEventType.EVE_SKILL_CheckUnActive);
    }



    /// <summary>
    /// The main screen's switch animation: it fades out (and stops taking clicks) when a window
    /// covers it, and fades back in when it is shown again.
    /// </summary>
    void PlayRoundIn(bool roundIn)
    {
        // blocksRaycasts changes at once while the alpha tweens over 0.2 s. With roundIn true,
        // clicks pass through right away as the screen fades to 0. DOKill stops a running fade
        // first, so quick toggles don't leave two tweens fighting.
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = gameObject.AddComponent<CanvasGroup>();
        }
        group.blocksRaycasts = !roundIn;
        group.DOKill();
        group.DOFade(roundIn ? 0f : 1f, 0.2f);
    }

    /// <summary>
    /// Acts only when b differs from the current state, so repeated calls with the same value do
    /// nothing but the final publish. Showing refreshes red dots and replays the top and skill
    /// spine animations. If the main camera is disabled when the screen is shown, speech bubbles
    /// are closed and the UI stack and UI state are cleared. The fade runs on every real change.
    /// </summary>
    void setShow(bool b, UIType type)
    {
        if (bShowing != b)
        {
            bShowing = b;

            if (bShowing)
            {
                //插入红点
                if (MainUI_TopIconBox.Instance != null)
                {
                    MainUI_TopIconBox.Instance.RefreshRed();
                }

                // 插入动画
                if (topSpine.gameObject.activeSelf)
                {
                    topSpine.Play(true);
                }

                LogicEvnetSystem.Publish("SetMainIconShow", "mainui", false, false);

                if (skillSpine.gameObject.activeInHierarchy)
                {
                    SpineExt.Play(skillSpine, "animation", false, true);
                }
            }

            //播放动画界面上的镜头不开启
            if (!GameGlobal.MainCamera.enabled && bShowing)
            {
                //关闭所有底下界面
                SpeechBubbleManager.single.CloseRt();
                ContextManager.Instance.ClearUIStack();
                UIManager.ClearUIState();
            }
            //播放各种和主界面切换的动画

            PlayRoundIn(!bShowing);
        }

        // Runs on every call, even when the state didn't change.
        LogicEvnetSystem.Publish("Sufferding", "QuickEquip");
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Clears static data that would otherwise outlive this view: the quick-equip list, the skill
    /// buffer hint list and the LaBa first-opened flag.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        LogicEvnetSystem.Publish("HideQuickEquip", "LoadGaming");
        QuickEquipView.QuickEquipList.Clear();

        if (HintMsgView.skillBufferList.Count != 0)
        {
            HintMsgView.skillBufferList.Clear();
        }

        LaBaStateManager.firstOpened = false;
    }

    /// <summary>
    /// Shows or hides the main panels, skill box, change-target button and face-plate children
    /// together; the target faces, joystick and tip images are not touched.
    /// </summary>
    void setUIChildsState(bool isAlive)
    {
        this.transform.Find("RadarMap").gameObject.SetActive(isAlive);
        this.transform.Find("TopIconBox").gameObject.SetActive(isAlive);
        this.transform.Find("SideBox").gameObject.SetActive(isAlive);
        this.transform.Find("ChatBox").gameObject.SetActive(isAlive);
        this.transform.Find("RightIconBox").gameObject.SetActive(isAlive);
        this.transform.Find("StaticLeft").gameObject.SetActive(isAlive);
        this.transform.Find("StaticRight").gameObject.SetActive(isAlive);
        skillBox.gameObject.SetActive(isAlive);
        _changeTarget.gameObject.SetActive(isAlive);
        FacePlate.setUIChildsState(isAlive);
    }

    /// <summary>
    /// Recomputes the YTL tip visibility after a level-up event.
    /// </summary>
    void showLevelUp()
    {
        ytlTips.SetActive(MainGame.currentMainGame.IsNeedShowYTLTips());
    }


    /// <summary>
    /// Called from Awake before getComponents. Every subscription is tied to this view's GameObject
    /// through MonoEventManager.
    /// </summary>
    void subscribes()
    {
        MonoEventManager.Subscribe(this.gameObject, "HintMsgView", "Hint", HintMSGView);

        MonoEventManager.Subscribe(this.gameObject, "showLevelUp", "mainui", showLevelUp);

        MonoEventManager.Subscribe(this.gameObject, "recoverJoyStick", "mainui", recoverJoyStick);
        MonoEventManager.Subscribe(this.gameObject, "hideAllButJoyStick", "mainui", hideAllButJoyStick);
        MonoEventManager.Subscribe<int>(this.gameObject, "WorldBossCaiJi", "WorldBoss", startWorldBossCaiJi);
        MonoEventManager.Subscribe(this.gameObject, LogicEventName.PUSHCaiFuBoss, LogicEventName.GROUP_UI, JuageCaiFuBossAlive);

        MonoEventManager.Subscribe(this.gameObject, LogicEventName.Eve_PetDeadAction, LogicEventName.GROUP_UI, PetDeadDisAction);
        MonoEventManager.Subscribe<NKCharacterInfo>(this.gameObject, LogicEventName.Eve_ClickPet, LogicEventName.GROUP_UI, ClickPet);
        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_RoleRelifeCallPetFight, LogicEventName.GROUP_UI, callPetFight);
        MonoEventManager.Subscribe<NKCharacterInfo>(this.gameObject, LogicEventName.EvE_ClickBoss, LogicEventName.GROUP_UI, ClickBoss);
        MonoEventManager.Subscribe<NKCharacterInfo>(this.gameObject, LogicEventName.EvE_ClickMonster, LogicEventName.GROUP_UI, ClickMonster);
        MonoEventManager.Subscribe<bool>(this.gameObject, LogicEventName.EvE_MainUIViewChildState, LogicEventName.GROUP_UI, setUIChildsState);
        MonoEventManager.Subscribe<NKCharacterInfo>(this.gameObject, LogicEventName.EvE_DiatanceJudage, LogicEventName.GROUP_UI, RemoveBloodSpecial);

        MonoEventManager.Subscribe<string, bool>(this.gameObject, LogicEventName.EVE_NewBeeFightSetSkill, LogicEventName.GROUP_UI, newBeeFightSetSkill);

        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_InitFirstPet, InitFirstPetIcon);


        MonoEventManager.Subscribe<MainUI_ProgressBar.Par>(this.gameObject, LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, OnShowProgressBar);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_CaJiLiBao, StartMianCityLibaoCaiJi);

        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_YTLStart, OnRefreshYTLtips);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_IOSGameConfigCompleted, IOSGameConfigCompleted);
    }



    void OnClickForceTest()
    {
        NKSporeMgr.Instance.OnForcePlayCG();
    }

    static Button _detailViewBtn = null;

    //情况UI按钮栈
    private List<GameObject> lstChildrenToRecover = new List<GameObject>();
    //隐藏UI按钮
    void hideAllButJoyStick()
    {
        foreach (Transform item in this.transform)
        {
            if (item.name != "Input")
            {
                if (item.gameObject.activeSelf == true)
                {
                    item.gameObject.SetActive(false);
                    lstChildrenToRecover.Add(item.gameObject);
                }
            }
        }
    }
    //恢复UI按钮
    void recoverJoyStick()
    {
        for (int i = 0; i < lstChildrenToRecover.Count; i++)
        {
            lstChildrenToRecover[i].SetActive(true);
        }
        lstChildrenToRecover.Clear();
    }

    void btnChangeTargetCallBack()
    {
        WorldSystem.Instance.ChangeTargetCharInfo(GameSystem.Instance.PlayerSelf);
    }

    /// <summary>
    /// Monster and pet clicks hide the boss face and show the monster face; ClickBoss does the
    /// reverse. At most one of the two faces is left showing.
    /// </summary>
    void ClickMonster(NKCharacterInfo monster)
    {
        BossFace.DisShow();
        MonsterFace.SetShow();
        MonsterFace.TargetMonster = monster;
    }

    void ClickPet(NKCharacterInfo monster)
    {
        BossFace.DisShow();
        MonsterFace.SetShow();
        MonsterFace.TargetMonster = monster;
    }

    void PetDeadDisAction()
    {
    }

    void ClickBoss(NKCharacterInfo boss)
    {
        MonsterFace.DisShow();
        BossFace.SetShow();
        BossFace.TargetMonster = boss;
    }

    /// <summary>
    /// skills is a comma-separated list whose first element must parse as an integer. With reset
    /// set, the change-target button is always shown. Otherwise an empty or null list hides it, and
    /// a list shows it only when its first value is positive: "3,5" shows it, "0" hides it.
    /// </summary>
    void newBeeFightSetSkill(string skills, bool reset)
    {
        if (skillBox != null)
        {
            skillBox.gameObject.SetActive(true);
            skillBox.newBeeFightSetSkill(skills, reset);
        }
        if (reset == true)
        {
            _changeTarget.gameObject.SetActive(true);
        }
        else
        {
            if (string.IsNullOrEmpty(skills))
            {
                _changeTarget.gameObject.SetActive(false);
            }
            else
            {
                var arr = skills.Split(',');
                var skillType = Int32.Parse(arr[0]);
                _changeTarget.gameObject.SetActive(skillType > 0);
            }
        }
    }

    /// <summary>
    /// Removes the character from both faces, since either one may be tracking it.
    /// </summary>
    void RemoveBloodSpecial(NKCharacterInfo monster)
    {
        MonsterFace.RemoveObject(monster);
        BossFace.RemoveObject(monster);
    }

    private static void JuageCaiFuBossAlive()
    {
        MainUI_TopIconBox.JuageCaiFuBossAlive();
    }

    private static void HintMSGView()
    {
        HintMsgView.Hint(GameGlobal.GetLang("金币不足无法自动购买药品"));
    }

    /// <summary>
    /// The lose-light timer: startTick 0 means idle. SetLoseLight stores the duration multiplied by
    /// 1000 and the start tick, and Update hides loseLight once the tick difference exceeds it. So
    /// TimeManager ticks must be in the unit that multiplication assumes.
    /// </summary>
    static GameObject loseLight = null;
    static long startTick = 0;
    static int lose_Timer = 0;

    /// <summary>
    /// Each frame it checks the lose-light expiry, makes the delayed role-display change once,
    /// moves the first-pet egg icon, and opens the exit prompt when Escape is pressed.
    /// </summary>
    void Update()
    {
        // Example: SetLoseLight(3) stores 3000, so the light is hidden on the first frame where
        // the tick difference is more than 3000.
        if (startTick != 0 && TimeManager.GetCorrectLocalTimeTick() - startTick > lose_Timer)
        {
            startTick = 0;
            lose_Timer = 0;
            loseLight.SetActive(false);
        }

        // Adds up elapsed time until it passes the delay chosen in Show, then picks a role-display
        // state by map and sets the flag so this runs only once per Show.
        if (!_bSporeOtherRoles)
        {
            _fSporeOtherRolesStartTime += Time.deltaTime;
            if (_fSporeOtherRolesStartTime > _fSporeOtherRolesDelay)
            {
                string lstrMapName = GameGlobal.GetMap3DResNameByCode(WorldSystem.Instance.SceneID);
                if (lstrMapName == "shangguzhanchang.unity3d" || lstrMapName == "shijieshouling01.unity3d" || lstrMapName == "shijieshouling02.unity3d" || lstrMapName == "shijieshouling03.unity3d")
                {
                    NDKRoleSpore.Instance.OnChangeState(NDKRoleSpore.NDKRoleSporeState.NoSave);
                }
                else if (lstrMapName == "langkeduodiguo.unity3d")
                {
                    NDKRoleSpore.Instance.OnChangeState(NDKRoleSpore.NDKRoleSporeState.takeCity);
                }
                else
                {
                    NDKRoleSpore.Instance.OnChangeState(NDKRoleSpore.NDKRoleSporeState.show);
                }
                _bSporeOtherRoles = true;
            }
        }

        // Moves the icon along the velocity set in InitFirstPetIcon, then limits each axis to no
        // less than the target value. This stops overshoot when the icon travels toward smaller x
        // and y. After 0.8 s the icon is hidden and the top box refreshes its pet button.
        if (_isFirstPetIconMoving)
        {
            _firstPetIconCurTime += Time.deltaTime;
            if (_firstPetIconCurTime >= _firstPetIconMoveTime)
            {
                _isFirstPetIconMoving = false;
                _firstPetIcon.gameObject.SetActive(false);
                MainUI_TopIconBox.Instance.RefreshFirstPetBtn();
            }
            Vector3 nextPos;
            nextPos = new Vector3(_firstPetIcon.transform.position.x + _firstPetIconMoveDis.x * Time.deltaTime, _firstPetIcon.transform.position.y + _firstPetIconMoveDis.y * Time.deltaTime, _firstPetIcon.transform.position.z);
            nextPos.x = nextPos.x > _firstPetIconTargetPos.x ? nextPos.x : _firstPetIconTargetPos.x;
            nextPos.y = nextPos.y > _firstPetIconTargetPos.y ? nextPos.y : _firstPetIconTargetPos.y;
            _firstPetIcon.transform.position = nextPos;
        }

        // Two buttons, cancel then confirm; the callback quits only when it receives index 2.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            string[] buttonStr = new string[2];
            buttonStr[0] = GameGlobal.GetLang("取消");
            buttonStr[1] = GameGlobal.GetLang("确认");
            HintMsgView.ShowExitMessageBox(GameGlobal.GetLang("提示"), "是否确认退出游戏", buttonStr, new Action<int>((i) =>
            {
                if (i == 2)
                {
                    SDKManager.QuitGame();
                }
            }
                ), 0, true, 1, 2 );
            HintMsgView.ShowMessageBoxBtnColor(true);
        }
    }



    /// <summary>
    /// Occupations 0, 1 and 2 each map to a burst animation name; any other value returns an empty
    /// string.
    /// </summary>
    static string getTransAnimName(int occ)
    {
        string animName = string.Empty;
        if (occ == 0)
            animName = "ZS_Burst";
        else if (occ == 1)
            animName = "FS_Burst";
        else if (occ == 2)
            animName = "GS_Burst";

        return animName;
    }

    /// <summary>
    /// Both gathering handlers dismount the player before sending the start request; the event
    /// version takes the ID from t[0].
    /// </summary>
    void startWorldBossCaiJi(int id)
    {
        HouseView.DownHorse(false);
        GameNetworkManager.S_CaijiStart(id);
    }

    void StartMianCityLibaoCaiJi(LogicEventType e, object[] t)
    {
        HouseView.DownHorse(false);
        GameNetworkManager.S_CaijiStart((int)t[0]);
    }

    /// <summary>
    /// Uses the static loseLight, so a view must have woken. A new call restarts the timer from now
    /// with the new duration.
    /// </summary>
    public static void SetLoseLight(int timer)
    {
        lose_Timer = timer * 1000;
        loseLight.SetActive(true);
        startTick = TimeManager.GetCorrectLocalTimeTick();
    }

    /// <summary>
    /// 倒计时协成启动
    /// </summary>
    void callPetFight()
    {
        // The PetDeathReturnTime parameter is parsed as seconds and must be a valid float.
        // petShowInBattle is scheduled by its string name, so renaming that method breaks the call
        // silently.
        float time = float.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["PetDeathReturnTime"].Value);
        Invoke("petShowInBattle", time);
        LogicEvnetSystem.Publish(LogicEventType.EVE_PetCountDown, GameGlobal.Data.roleData.PetDbID);
    }
    /// <summary>
    /// 播放伙伴死亡后被动出战方法
    /// </summary>
    void petShowInBattle()
    {
        // CancelInvoke in both branches cancels every pending Invoke on this behaviour. The pet
        // station request is sent only when the revive flag is set and the role's life is above 0.
        if (PetManager.PetRelifeAfterRoleDead)
        {
            CancelInvoke();
            if (GameGlobal.Data.CurrentSession.roleData.LifeV > 0)
            {
                GameNetworkManager.SetCurrentPetStation(GameGlobal.Data.CurrentSession.roleData.PetDbID, 0);
            }
        }
        else
        {
            CancelInvoke();
            return;
        }
    }

    /// <summary>
    /// Runs only in a develop build inside the Windows editor. Turning it on widens the canvas
    /// reference width by the chat width, shrinks the main camera viewport to the default share,
    /// insets every UI root on the right by the chat width, and docks the chat view in the freed
    /// strip. Turning it off restores a full viewport and zero insets and closes the chat view. The
    /// choice is saved under "extraChatTag".
    /// </summary>
    public static void ShowExtraChatView(bool state)
    {
        if (MainGame.S_IsDevelop && Application.platform == RuntimePlatform.WindowsEditor)
        {
            GameObject mainCameraObj = GameObject.Find("MainCamera");
            GameObject uiCameraObj = GameObject.Find("UIRoot/UICamera");
            GameObject chatView = GameObject.Find("UIRoot/UICamera/NormalRoot/ChatView");
            CanvasScaler uicanvasScaler = GameObject.Find("UIRoot").GetComponent<CanvasScaler>();
            RectTransform normalTransform = GameObject.Find("UIRoot/UICamera/NormalRoot").GetComponent<RectTransform>();
            RectTransform coverTransform = GameObject.Find("UIRoot/UICamera/CoverRoot").GetComponent<RectTransform>();
            RectTransform storyTransform = GameObject.Find("UIRoot/UICamera/StoryRoot").GetComponent<RectTransform>();
            RectTransform guideManagerTransform = GameObject.Find("UIRoot/UICamera/GuideManager").GetComponent<RectTransform>();
            RectTransform topRootTransform = GameObject.Find("UIRoot/UICamera/TopRoot").GetComponent<RectTransform>();
            RectTransform hudRootTransform = GameObject.Find("UIRoot/UICamera/HUD").GetComponent<RectTransform>();

            Camera mainCameraComp = mainCameraObj.GetComponent<Camera>();
            GameObject tagHead = null;
            if (state == true)
            {
                PlayerPrefs.SetInt("extraChatTag", 1);
                uicanvasScaler.matchWidthOrHeight = 0;
                uicanvasScaler.referenceResolution = new Vector2(uicanvasScaler.referenceResolution.x + GlobalMethod.chatViewWidth, uicanvasScaler.referenceResolution.y);
                mainCameraComp.rect = new Rect(0, 0, GlobalMethod.defaultResolutionWidth / (GlobalMethod.defaultResolutionWidth + GlobalMethod.chatViewWidth), 1);
                normalTransform.offsetMin = new Vector2(0, 0);
                normalTransform.offsetMax = new Vector2(-GlobalMethod.chatViewWidth, 0);
                coverTransform.offsetMin = new Vector2(0, 0);
                coverTransform.offsetMax = new Vector2(-GlobalMethod.chatViewWidth, 0);
                storyTransform.offsetMin = new Vector2(0, 0);
                storyTransform.offsetMax = new Vector2(-GlobalMethod.chatViewWidth, 0);
                guideManagerTransform.offsetMin = new Vector2(0, 0);
                guideManagerTransform.offsetMax = new Vector2(-GlobalMethod.chatViewWidth, 0);
                topRootTransform.offsetMin = new Vector2(0, 0);
                topRootTransform.offsetMax = new Vector2(-GlobalMethod.chatViewWidth, 0);
                hudRootTransform.offsetMin = new Vector2(0, 0);
                hudRootTransform.offsetMax = new Vector2(-GlobalMethod.chatViewWidth, 0);

                if (chatView == null)
                {
                    chatView = UISystem.GetSingleUI(UIType.ChatView);
                }
                chatView.SetActive(true);
                chatView.transform.SetParent(uiCameraObj.transform);
                RectTransform chatTransform = chatView.transform.rectTransform();
                // The chat view's left edge starts 2 units past the default width and stretches to
                // the right edge.
                chatTransform.offsetMin = new Vector2(GlobalMethod.defaultResolutionWidth + 2, 0);
                chatTransform.offsetMax = new Vector2(0, 0);
                tagHead = chatView.transform.Find("nonobak").gameObject;
                if (tagHead != null)
                {
                    Image image = tagHead.GetComponent<Image>();
                    image.enabled = false;
                }
            }
            else
            {
                PlayerPrefs.SetInt("extraChatTag", 0);
                uicanvasScaler.matchWidthOrHeight = 1;
                Resolution[] resolutions = Screen.resolutions;
                Resolution maxResolution = Screen.currentResolution;
                for (int i = 0; i < resolutions.Length; i++)
                {
                    if (maxResolution.width * maxResolution.height < resolutions[i].width * resolutions[i].height)
                    {
                        maxResolution = resolutions[i];
                    }
                }
                UISystem.CloseView(UIType.ChatView);
                uicanvasScaler.referenceResolution = new Vector2(GlobalMethod.defaultResolutionWidth, uicanvasScaler.referenceResolution.y);
                mainCameraComp.rect = new Rect(0, 0, 1, 1);
                normalTransform.offsetMin = new Vector2(0, 0);
                normalTransform.offsetMax = new Vector2(0, 0);
                coverTransform.offsetMin = new Vector2(0, 0);
                coverTransform.offsetMax = new Vector2(0, 0);
                storyTransform.offsetMin = new Vector2(0, 0);
                storyTransform.offsetMax = new Vector2(0, 0);
                guideManagerTransform.offsetMin = new Vector2(0, 0);
                guideManagerTransform.offsetMax = new Vector2(0, 0);
                topRootTransform.offsetMin = new Vector2(0, 0);
                topRootTransform.offsetMax = new Vector2(0, 0);
                hudRootTransform.offsetMin = new Vector2(0, 0);
                hudRootTransform.offsetMax = new Vector2(0, 0);

            }
            PlayerPrefs.Save();
        }
    }


    #region 进度条消失时,快捷使用界面不能显示

    /// <summary>
    /// For the Null and ChangeLine bar types, the quick-equip view is closed, and the detail view
    /// is also told to hide when IsEnjoying is set.
    /// </summary>
    void OnShowProgressBar(MainUI_ProgressBar.Par par)
    {
        if (par.type == MainUI_ProgressBar.BarType.Null || par.type == MainUI_ProgressBar.BarType.ChangeLine)
        {
            if (IsEnjoying)
            {
                LogicEvnetSystem.Publish(LogicEventType.EVE_ShowDetailView, false);
            }
            HintMsgView.CloseQuickEquip();
        }
    }
    #endregion

    /// <summary>
    /// Ignored while a map change is running or pending; otherwise auto pathing stops before the
    /// detail view opens.
    /// </summary>
    void ShowDetailView()
    {
        if(ChangeMapMgr.Share.IsChanging || GameGlobal.Data.WaitingForMapChange)
        {
            return;
        }

        WorldSystem.Instance.StopAutoFindRoad(true);
        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowDetailView, true);
    }

    #region 新手引导选择宠物
    Transform _petEggIcon0;
    Transform _petEggIcon1;
    Transform _firstPetIcon;
    float _firstPetIconMoveTime = 0.8f;
    bool _isFirstPetIconMoving = false;
    float _firstPetIconCurTime = 0;
    Vector2 _firstPetIconMoveDis;
    Vector3 _firstPetIconTargetPos;
    List<Image> _petEggList = new List<Image>();
    /// <summary>
    /// eggType 0 shows the first egg icon and any other value shows the second. The velocity is
    /// distance divided by 0.8 s, so the icon arrives as the timer runs out. Example: from (100,
    /// 200) to (20, 40) gives (-100, -200) per second.
    /// </summary>
    void InitFirstPetIcon(LogicEventType e, object[] t)
    {
        int eggType = (int)t[0];
        if (eggType == 0)
        {
            _petEggIcon0.transform.gameObject.SetActive(true);
            _firstPetIcon = _petEggIcon0.transform;
        }
        else
        {
            _petEggIcon1.transform.gameObject.SetActive(true);
            _firstPetIcon = _petEggIcon1.transform;
        }
        _isFirstPetIconMoving = true;
        _firstPetIconTargetPos = MainUI_TopIconBox.Instance.GetFirstPetBtnPos();
        _firstPetIconMoveDis = new Vector2((_firstPetIconTargetPos.x - _firstPetIcon.transform.position.x) / _firstPetIconMoveTime, (_firstPetIconTargetPos.y - _firstPetIcon.transform.position.y) / _firstPetIconMoveTime);
    }
    #endregion

    /// <summary>
    /// Same visibility check as showLevelUp, triggered by the YTL start event.
    /// </summary>
    public void OnRefreshYTLtips(LogicEventType e, object[] t)
    {
        ytlTips.SetActive(MainGame.currentMainGame.IsNeedShowYTLTips());
    }

    public void IOSGameConfigCompleted(LogicEventType e, object[] t)
    {
    }
}
