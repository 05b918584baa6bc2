/*
 * Runs the tutorial overlay. A guide id is looked up in ConfigGuide: a step with GroupID 0 is
 * compulsory (COMPEL), dims the screen around a hole and blocks other input, while any other step
 * is WEAK and shows only the frame, text and role. Start requests arrive through event
 * subscriptions and direct calls and all go to StartAGuide, which may redirect, skip or end the id
 * based on open views, team state and progress before it lays out the overlay and runs
 * realStartEx. LateUpdate turns a press and release inside the hole into the next step, and any id
 * missing from the table ends the guide. Progress is stored per group (id / 100) in
 * roleData.newPlayerGuide and sent to the server, and static fields hold the running node so the
 * static helpers and the Pause property can reach it.
 */
using DG.Tweening;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DataStatistics;
using UIFramework.Core;

/// <summary>
/// The static helpers in this class reach the live instance through UISystem.guideManager, so the
/// static fields below act as shared state for that instance.
/// </summary>
public class GuideManager : MonoBehaviour
{
    /// <summary>
    /// Created in Awake. This class passes it the OnEnable, chuangjue scene load, click and
    /// LateUpdate calls, and hands it the finished step when a weak or compulsory chain reaches
    /// NextID 0.
    /// </summary>
    public GuideWeakManager weakGuideMgr;
    /// <summary>
    /// The four black panels are placed by setShowContent so that together they cover the screen
    /// except for the click hole. FourSideColor and FourSideRaycast always set all four at once.
    /// </summary>
    private Image img_blackL;
    private Image img_blackR;
    private Image img_blackU;
    private Image img_blackD;
    /// <summary>
    /// Marks the hole. StartAGuide turns its raycastTarget on and realStartEx turns it off; while
    /// it is on, isMousePostionInMaskRect returns false, so a tap made during the entry cannot
    /// advance the step.
    /// </summary>
    private Image img_mask;
    private Image img_frame_1;
    private Image img_frame_2;
    private Button btn_skip;
    private Transform tr_textPart;
    private Transform tr_imgArrow;
    private Text txt_word;
    private Transform pic;
    /// <summary>
    /// Static because the static hideOrShow must hide the role and the canvas group without an
    /// instance.
    /// </summary>
    private static Transform tr_role;
    private GameObject obj_sprite;
    private Transform tr_finger;
    private static CanvasGroup canvasG;
    public GameObject root;
    public Transform handle;
    public bool TestDebug = false;
    public Rect clickRect;
    public float arrowAngle;
    public int rolePos = 0;

    private RectTransform selfRect;
    private Vector2 m_TargetPos;
    /// <summary>
    /// Any value other than NONE hides the mask and makes isMousePostionInMaskRect false, so
    /// LateUpdate taps never advance such a step. It has to be moved on by an event such as
    /// tryEndCurGuide.
    /// </summary>
    private GuideOtherMode curOtherModer = GuideOtherMode.NONE;
    private ReceiveInput rinput;
    public float ct = 0;
    public float height = 0;
    /// <summary>
    /// While true, StartAGuide returns at once and ConditionChanged ignores conditions.
    /// </summary>
    public bool IsInLoading = false;

    /// <summary>
    /// Stays set after the guide ends, so the ending branch of StartAGuide can read NextID and
    /// sequence of the step that just finished.
    /// </summary>
    public GuideNode lastNode = null;//最近的引导节点
    public CurGuideType curGuideType = CurGuideType.NONE;

    /// <summary>
    /// Static so hideOrShow can kill the entry fade when it hides a weak guide.
    /// </summary>
    private static Sequence sqEnter;

    public Vector2 centerNormal = new Vector2(0.5f, 0.5f);
    public Vector2 textOffset = Vector2.zero;
    public Vector2 arrowOffset = Vector2.zero;
    public string word = string.Empty;
    /// <summary>
    /// Offset of the role from the text panel. setShowContent flips the x sign depending on
    /// rolePos.
    /// </summary>
    private Vector3 roleOffset = new Vector3(-195, 50, 0);
    private float picOffset = 0;
    public bool isAllOver;
    /// <summary>
    /// When set, LateUpdate waits for the view whose indexId equals needView and then raises the
    /// currentView condition. If that view does not appear before waiteViewTime runs out, it calls
    /// StartAGuide(0), which saves the current group and ends the guide.
    /// </summary>
    private bool isNeedWaite = false;
    //用于判断参数
    private int needView = 0;
    private float waiteViewTime = 5;
    public bool bTest = false;
    public int testGuideId = 0;

    private Spine.Unity.SkeletonGraphic SpineAnimator;
    private Spine.Unity.SkeletonGraphic spineDianji;
    private Color colorHalfTsp = new Color(1, 1, 1, 0.5f);
    private Color colorTsp = new Color(1, 1, 1, 0);

    private GameObject firstFinger;
    /// <summary>
    /// Ids in the pet egg group (first at 7001) that have already started as compulsory steps.
    /// CheckCanFirstGuide drops later requests for the same id until the chuangjue scene load
    /// clears the list.
    /// </summary>
    private List<int> compelGuideList = new List<int>();//强引导开始的ID

    /// <summary>
    /// 0 means no guide is running. The value 1 is handled in realStartEx by popping the current
    /// view and calling StartAGuide(0).
    /// </summary>
    public static int CurrentGuideId;
    private static GuideNode currentNode;
    /// <summary>
    /// Entry state. StartAGuide sets 0, realStartEx sets 1 once the target under the finger is
    /// recorded, and the next LateUpdate sets 2. Taps and target checks are only processed at 2.
    /// </summary>
    private static int stateEnterPlayed;
    private float timeRecord;
    private int recordId;
    private int tickForSpe1;
    private int Z;
    private bool isInPK;
    private int inPKGuideID;
    /// <summary>
    /// Ids waiting on a DelayStartGuide timer; StartAGuide drops them until the timer removes them.
    /// </summary>
    private List<int> isInCDTime = new List<int>();
    /// <summary>
    /// One entry per step started in this chain, holding the screen point and the object found
    /// there on entry. ClearCheckNodesFromHead empties it whenever a guide starts from a trigger or
    /// ends.
    /// </summary>
    private List<GuideCheckNode> lstCheckNodes = new List<GuideCheckNode>();
    /// <summary>
    /// Guide ids below are compared both exactly and by group, where the group is id / 100; for
    /// example 7102 and 7101 share group 71.
    /// </summary>
    private int taskSectionGuideID = 2001;
    private int firstTask = 1000;
    private int petMainPanelGuide = 7102;
    private int petTrainGuideID = 7202;
    private int petMainGuideID = 6102;
    private int bagGuideID = 3001;
    private int pickLVEquipeGuideID = 4003;
    private int huiXieGuideID2 = 13003;
    private int huiXieGuideID3 = 13004;

    /// <summary>
    /// Caches the overlay parts by fixed child paths. If any path is missing from the prefab, Find
    /// returns null and the GetComponent call throws, so renaming a child requires changing the
    /// matching string here.
    /// </summary>
    void Awake()
    {
        weakGuideMgr = new GuideWeakManager();
        NDKSporeMgr.Instance.ProfierBeginSample("GuideManager: Awake");
        canvasG = GetComponent<CanvasGroup>();
        root = transform.Find("root").gameObject;
        img_blackL = transform.Find("root/img_blackL").GetComponent<Image>();
        img_blackR = transform.Find("root/img_blackR").GetComponent<Image>();
        img_blackU = transform.Find("root/img_blackU").GetComponent<Image>();
        img_blackD = transform.Find("root/img_blackD").GetComponent<Image>();
        img_mask = transform.Find("root/img_mask").GetComponent<Image>();
        img_frame_1 = transform.Find("root/img_mask/img_frame_1").GetComponent<Image>();
        img_frame_2 = transform.Find("root/img_mask/img_frame_2").GetComponent<Image>();
        btn_skip = transform.Find("root/btn_skip").GetComponent<Button>();
        btn_skip.onClick.AddListener(btnSkipCallback);

        spineDianji = btn_skip.transform.Find("Spine").GetComponent<Spine.Unity.SkeletonGraphic>();
        LanguagesManager.Instance.OnLoadSpineTexture(spineDianji, "SpineTexture", "dianji");

        tr_textPart = transform.Find("root/tr_textPart");
        tr_imgArrow = transform.Find("root/tr_textPart/Arrow");
        txt_word = transform.Find("root/tr_textPart/txt_word").GetComponent<Text>();
        SpineAnimator = transform.Find("root/tr_textPart/pic/SpineAnimator").GetComponent<Spine.Unity.SkeletonGraphic>();
        pic = transform.Find("root/tr_textPart/pic");
        tr_role = transform.Find("root/tr_role");
        obj_sprite = transform.Find("root/tr_role/obj_sprite").gameObject;
        tr_finger = transform.Find("root/tr_finger");
        selfRect = GetComponent<RectTransform>();
        handle = transform.Find("root/shouzhiyindao");
        NDKSporeMgr.Instance.ProfierEndSample();

        transform.Find("root/img_mask/img_frame_2/ui_dots").gameObject.SetActive(false);

        firstFinger = transform.Find("root/img_mask/zhiyinFirstTask").gameObject;
        GameObject temp = GameObject.Find("UIRoot/UICamera/NormalRoot");
        _canvasNormal = temp.GetComponent<RectTransform>();

        LanguagesManager.Instance.SetTextsInChildren(this.transform);
        // Initialises the guide table here, because the triggers and StartAGuide look up
        // dicGuideNodes in it.
        DataTableManager.Get<ConfigGuide>().Init();
    }

    /// <summary>
    /// Has to be called before the delayed ids 7102 and 17002 are requested, because StartAGuide
    /// only delays an id that is already a key in delayEnterIDS.
    /// </summary>
    public void InitParams()
    {
        string labaGuide = GameGlobal.GetSystemParamByName("LaBaGuideID");
        if (!string.IsNullOrEmpty(labaGuide))
        {
            // int.Parse throws on a value that is not a number; only an empty or missing value
            // falls back to 4101.
            labaGuideID = int.Parse(labaGuide);
        }
        else
        {
            labaGuideID = 4101;
        }

        string waitePanel = DataTableManager.Get<ConfigSystemParams>().GetValueByName("GuideWaitePanel");
        if (waitePanel != string.Empty)
        {
            // Expected format is "id,seconds" pairs joined by '|', for example "7102,1.5|6001,2"
            // gives delays of 1.5 and 2 seconds. A pair with no comma throws at str[1].
            string[] datas = waitePanel.Split('|');
            for (int i = 0; i < datas.Length; i++)
            {
                string[] str = datas[i].Split(',');
                delayEnterIDS[int.Parse(str[0])] = float.Parse(str[1]);
            }
        }
        // Written after the parsed values, so these two ids always get a 0.5 second delay whatever
        // the parameter says.
        delayEnterIDS[7102] = 0.5f;
        delayEnterIDS[17002] = 0.5f;
    }
    /// <summary>
    /// When the object is re-enabled during a running guide whose root is visible, the coroutine is
    /// restarted by name so only one copy stops the player's movement.
    /// </summary>
    void OnEnable()
    {
        NDKSporeMgr.Instance.ProfierBeginSample("GuideManager: OnEnable");


        if (CurrentGuideId != 0)
        {
            StopCoroutine("DelayStopFindRoad");
            if (root.gameObject.activeInHierarchy)
            {
                StartCoroutine("DelayStopFindRoad");
            }
        }

        NDKSporeMgr.Instance.ProfierEndSample();

        weakGuideMgr.OnEnable();
    }

    /// <summary>
    /// The object is already inactive here, so StartAGuide returns at once: a running guide is
    /// kept, and OnEnable takes it up again.
    /// </summary>
    void OnDisable()
    {
        StartAGuide(-1);
    }

    /// <summary>
    /// Subscribes the guide events, then switches the root and the whole object off. The OnDisable
    /// caused by this has no effect, and the manager stays inactive until other code enables it.
    /// </summary>
    void Start()
    {
        NDKSporeMgr.Instance.ProfierBeginSample("GuideManager: Start");

        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_CONDITION_OK, LogicEventName.GROUP_GUIDE, triggerStartAGuide);
        MonoEventManager.Subscribe<int>(gameObject, "StartAGuide", "guidemanager", StartAGuide);
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_GUIDEOTHER_CHECK, LogicEventName.GROUP_GUIDE, tryEndCurGuide);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_SkipGuide, LogicEventName.GROUP_GUIDE, btnSkipCallback);
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_GUIDE_SKIP, LogicEventName.GROUP_GUIDE, GuideSkip);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_BREAKOFF, LogicEventName.GROUP_GUIDE, BreakOffGuide);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_TEAMCHANGE, LogicEventName.GROUP_GUIDE, TeamInfoChange);

        MonoEventManager.Subscribe<int>(gameObject, "EVE_COMPLETE_TASK", "EVE_GROUP_TASK", TaskComplete);

        NDKSporeMgr.Instance.ProfierEndSample();

        SceneManager.sceneLoaded += OnSceneLoaded;

        root.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Breaks off only a visible guide. Ids 14603, 14101 and 4200 keep running through this event.
    /// </summary>
    private void BreakOffGuide()
    {
        if (CurrentGuideId != 0)
        {
            if (CurrentGuideId != TaskYTLGuidID14603 && CurrentGuideId != ytlGuideID
                && CurrentGuideId != tianMingGuideID4200)
            {
                if (root.gameObject.activeInHierarchy)
                {
                    StartAGuide(-1);
                }
            }
        }
    }

    /// <summary>
    /// Loading a scene whose name contains "chuangjue" resets all per-role guide state, both here
    /// and in the weak manager, including played music, delay memory and the YTL progress markers.
    /// </summary>
    private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.name.Contains("chuangjue"))
        {
            IsInLoading = false;
            this.gameObject.SetActive(false);

            weakGuideMgr.OnSceneLoadedChuangjue();

            ClearCheckNodesFromHead();
            CurrentGuideId = 0;
            currentNode = null;
            tr_role.gameObject.SetActive(false);
            canvasG.interactable = false;
            canvasG.blocksRaycasts = false;
            curGuideType = CurGuideType.NONE;
            root.gameObject.SetActive(false);
            isNeedWaite = false;
            needView = 0;
            waiteViewTime = 5;
            // ResetAll2 on the table resets node state kept in ConfigGuide, so a new role starts
            // without the previous role's progress.
            DataTableManager.Get<ConfigGuide>().ResetAll2();

            NKDebugTool.Log("++++OnSceneLoaded++++chuangjue++");
            isAllOver = false;
            isTaskSection = false;
            compelGuideList.Clear();
            alreadyDelayIDS.Clear();
            alreadyPlay.Clear();
            haveDoneYTLActi = 0;//yeTianlai
            isDoneYTLTeamGuideID = 0;
            YTLmemeberS = -1;//夜天来
            tempGuidDone14512 = 0;
            isDoneYTLTeamGuideID14508 = 0;
            isDoneYTLGuide14802 = 0;
            checkGuidDone14512 = 0;
        }
    }



    /// <summary>
    /// Skip button: sends the skip analytics, marks the step's group as done, then ends the guide.
    /// The order matters, because StartAGuide(-1) clears currentNode.
    /// </summary>
    void btnSkipCallback()
    {
        if (currentNode != null)
        {
            GuideNode cache = currentNode;
            SkipGuideHitPoint(currentNode.ID);
            GuideSkip(currentNode.ID);
            StartAGuide(-1);
        }
    }

    /// <summary>
    /// Handler for the condition-met event. It filters out triggers that would interrupt a dialog,
    /// a running compulsory step or a running group before clearing the check nodes and starting
    /// the new id.
    /// </summary>
    void triggerStartAGuide(int gid)
    {
        if (bTest)
        {
            return;
        }
        NKDebugTool.LogError("++++triggerStartAGuide++2++" + gid);
        UIFramework.UIType curV = UISystem.GetCurrentView();
        if (curV != null && curV == UIFramework.UIType.NPCDialogView)
        {//对话时候，暂时不处理弱引导，防止打断对话
            return;
        }
        if (currentNode != null)
        {
            if (curGuideType != CurGuideType.WEAK)
            {//非弱引导，强引导不受影响
                // The pet panel group (71xx) only ignores a repeat of its own id. Any other
                // compulsory step ignores ids not greater than itself; for example, while 2001
                // runs, 2002 gets through and 1005 is dropped.
                if (CurrentGuideId / 100 == petMainPanelGuide / 100)
                {
                    if (gid == CurrentGuideId)
                    {//如果是宠物训练面板的强引导触发，并且触发的引导ID是宠物总面板的下一步就让其继续走
                        return;
                    }
                }
                else
                {
                    if (gid <= CurrentGuideId)
                    {
                        return;
                    }
                }
            }
            if (TestDebug)
            {
                NKDebugTool.Log("++++强引导触发++4++" + gid);
            }
        }
        recordId = gid;
        LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, "ShowAllMessageBox", false);
        GuideNode cn = null;
        // While a guide is running, an id missing from the table is dropped instead of ending the
        // guide, and a step of the same non-zero group is dropped so the group's own chain is not
        // restarted.
        if (currentNode != null)
        {//引导同组正在进行，就过滤掉
            if (DataTableManager.Get<ConfigGuide>().dicGuideNodes.TryGetValue(gid, out cn))
            {
                if (cn.GroupID == currentNode.GroupID && currentNode.GroupID != 0)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        GuideNode node;
        if (DataTableManager.Get<ConfigGuide>().dicGuideNodes.TryGetValue(gid, out node))
        {
            // notShowPanel names a view that blocks this step: if that view is currently on top,
            // the trigger is ignored.
            if (node != null && node.notShowPanel > 0)
            {
                UIFramework.UIType curV3 = UISystem.GetCurrentView();
                if (curV3 != null && curV3.indexId == node.notShowPanel)
                {
                    return;
                }
            }
        }

        NKDebugTool.Log("++++强引导触发++5++" + gid);
        ClearCheckNodesFromHead();
        StartAGuide(gid);
    }

    /// <summary>
    /// IsInLoading blocks new starts until cleared. It is set first, so the StartAGuide(-1) here
    /// returns at that check and a running guide goes on after loading.
    /// </summary>
    public void IsInLoad(bool load)
    {
        IsInLoading = load;
        if (load)
        {
            if (currentNode != null)
            {
                StartAGuide(-1);
            }
        }
    }

    public bool IsDoGuide = false;

    /// <summary>
    /// Marks the group of skipID as done, once, both locally and on the server. It does not end the
    /// running guide, so callers that want the overlay gone also call StartAGuide(-1).
    /// </summary>
    public void GuideSkip(int skipID)
    {
        IsDoGuide = false;
        if (GameGlobal.Data.roleData != null)
        {
            // For example skipID 4003 is stored as group 40.
            int groupGuideID = skipID / 100;
            if (GameGlobal.Data.roleData.newPlayerGuide == null)
            {
                GameGlobal.Data.roleData.newPlayerGuide = new List<int>();
            }
            if (!GameGlobal.Data.roleData.newPlayerGuide.Contains(groupGuideID))
            {
                GameGlobal.Data.roleData.newPlayerGuide.Add(groupGuideID);
                GameNetworkManager.SaveGuideStepToServer(groupGuideID);
            }

            // Finishing group 70 also marks the pet panel group 71 as done.
            SavePetMainGuide(groupGuideID);

            // Finishing either of the YTL groups 145 and 146 saves both through
            // CheckSaveYTLTeamguide and clears checkGuidDone14512, which IsPlaying2 reads.
            if (groupGuideID == 145 || groupGuideID == 146)
            {//夜天来
                CheckSaveYTLTeamguide(ytlLeaderGuidID14601 / 100);//夜天来
                checkGuidDone14512 = 0;
            }
        }
    }

    /// <summary>
    /// Stops the movement twice, 0.1 seconds apart, so that auto pathing started in the same frame
    /// is stopped as well.
    /// </summary>
    IEnumerator DelayStopFindRoad()
    {
        StopBehavior();
        yield return new WaitForSeconds(0.1f);
        StopBehavior();
    }
    /// <summary>
    /// A team member who is not following the leader has auto pathing stopped; a follower and the
    /// leader are left alone, and a player with no team has any map change stopped.
    /// </summary>
    void StopBehavior()
    {
        if (TeamManager.IsHasTeam() && !TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID))
        {
            if (TeamManager.IsFollowLeader())
            {
                return;
            }
            WorldSystem.Instance.StopAutoFindRoad(false);
        }
        else if (TeamManager.IsHasTeam() && TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID))
        {
            return;
        }
        else if (!TeamManager.IsHasTeam())
        {
            GlobalMethod.StopChangeMap(true);
        }
    }

    /// <summary>
    /// Static entry for game code reporting a guide condition. The condition is ignored while there
    /// is no role, while loading, while the manager object is inactive or after isAllOver is set;
    /// otherwise it is published for the condition listeners and passed to the weak manager.
    /// </summary>
    public static void ConditionChanged(GuideCondition guidecon, int v)
    {
        NKDebugTool.Log(guidecon + "++++开始监测++00++++" + v);
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        if (UISystem.guideManager.IsInLoading)
        {
            return;
        }

        NKDebugTool.Log(guidecon + "++++开始监测++1100++++" + v);

        if (!UISystem.guideManager.gameObject.activeSelf)
        {
            return;
        }

        NKDebugTool.Log(guidecon + "++++开始监测++11++++" + v);

        if (UISystem.guideManager.isAllOver)
        {
            return;
        }

        NKDebugTool.Log(guidecon + "++++开始监测++22++++" + v);

        // A non-zero missionGot value is kept as the weak manager's main task id before the weak
        // checks run.
        if (guidecon == GuideCondition.missionGot && v != 0)
        {
            UISystem.guideManager.weakGuideMgr.guideMainTaskIDInt = v;
        }

        NKDebugTool.Log(guidecon + "++++开始监测+++33+++" + v);

        GuideNode.Log("guideCon:" + guidecon + " val:" + v);

        LogicEvnetSystem.Publish(LogicEventName.EVE_CONDITION_SET, LogicEventName.GROUP_GUIDE, guidecon, v);
        UISystem.guideManager.weakGuideMgr.EnterCheck(guidecon, v);
    }


    /// <summary>
    /// The coroutine is started only while the object is active in the hierarchy; it is stopped by
    /// name first so two entries never run together.
    /// </summary>
    private void realStart()
    {
        if (gameObject.activeInHierarchy)
        {
            StopCoroutine("realStartEx");
            StartCoroutine("realStartEx");
        }
    }

    /// <summary>
    /// Second half of a start. It runs synchronously up to its first yield, so when nothing is
    /// hidden the target recording below happens inside the StartAGuide call.
    /// </summary>
    IEnumerator realStartEx()
    {
        // Waits while hideOrShow has the weak guide hidden, so the entry is only finished after
        // the pause ends.
        while (bHide)
        {
            yield return null;
        }
        // The hand object is only shown for id 1001 and is given to the joystick's ReceiveInput so
        // it can hide the finger itself.
        handle.gameObject.SetActive(CurrentGuideId == handId);
        if (CurrentGuideId == handId)
        {
            if (JoyStickInput.Instance.transform != null)
            {
                rinput = JoyStickInput.Instance.gameObject.GetComponent<ReceiveInput>();
                if (rinput != null)
                {
                    rinput._handle = handle.gameObject;
                }
            }
            else
            {
                yield return null;
            }
            if (rinput != null)
            {
                rinput.isNeedHideFinger = true;
            }
        }

        // Id 1 is not shown; it closes the top view and ends through StartAGuide(0), which saves
        // the group of id 1.
        if (CurrentGuideId == 1)
        {
            UISystem.Pop();
            StartAGuide(0);
        }
        else if (CurrentGuideId != 0)
        {
            canvasG.alpha = 1;
            img_mask.DOKill();
            img_mask.color = colorTsp;
            img_mask.raycastTarget = false;
            ScrollRect scl = null;
            Vector2 cc;
            // Raycasts at the finger marker's screen position to find the control the step points
            // at; cc receives that screen point.
            GameObject obj = getCurrentFingerPointObject(out cc);
            if (obj != null)
            {
                scl = obj.GetComponentInParent<ScrollRect>();
                // For a compulsory step the scroll view holding the target is frozen so the target
                // cannot scroll out from under the hole. ClearCheckNodesFromHead enables it again.
                if (scl != null && scl.enabled && currentNode.GroupID == 0)
                {
                    scl.enabled = false;
                }
                else
                {
                    scl = null;
                }
            }
            playFrameAnim();
            // A weak step lets touches pass through the four panels; a compulsory one blocks
            // everything outside the hole.
            if (currentNode.GroupID != 0)
            {
                FourSideRaycast = false;
            }
            else
            {
                FourSideRaycast = true;
            }
            

            stateEnterPlayed = 1;
            bool have = false;
            // Updates the existing entry for this id, so a re-entered step gets a fresh point and
            // target instead of a duplicate entry.
            for (int i = 0; i < lstCheckNodes.Count; i++)
            {
                if (lstCheckNodes[i].guideId == CurrentGuideId)
                {
                    lstCheckNodes[i].clickPoint = cc;
                    lstCheckNodes[i].targetObj = obj;
                    if (scl)
                    {
                        lstCheckNodes[i].parent_sclRect = scl;
                    }
                    have = true;
                    break;
                }
            }
            if (!have)
            {
                lstCheckNodes.Add(new GuideCheckNode(CurrentGuideId, cc, obj, scl));
            }

            // Each Guidemusic key is played once per role session; alreadyPlay is cleared only by
            // the chuangjue scene load.
            yield return new WaitForSeconds(0.3f);

            if (currentNode != null && !alreadyPlay.Contains(currentNode.Guidemusic))
            {
                GlobalMethod.PlayNPCSound(currentNode.Guidemusic, false, "guide");
                alreadyPlay.Add(currentNode.Guidemusic);
            }
        }
    }
    private List<string> alreadyPlay = new List<string>();
    private List<Tween> tw_frame = new List<Tween>();
    /// <summary>
    /// Kills the previous frame tweens before new ones are built, so rapid restarts never stack
    /// scale or fade tweens on the same images.
    /// </summary>
    private void playFrameAnim()
    {
        img_frame_1.gameObject.SetActive(true);
        img_frame_2.gameObject.SetActive(true);

        for (int i = 0; i < tw_frame.Count; i++)
        {
            if (tw_frame[i] != null)
            {
                tw_frame[i].Kill();
            }
        }
        tw_frame.Clear();

        Vector3 tempVc = new Vector3(10, 10, 10);

        img_frame_1.color = colorTsp;
        img_frame_1.transform.localScale = tempVc;
        // Frame 1 starts at scale 10 and transparent, fades in over 0.3 seconds after 0.3 seconds,
        // shrinks to 1.05 in 0.5 seconds, and then pulses between 1.05 and 1.15 every 0.436
        // seconds until it is killed.
        Tweener tw_fram1_0 = img_frame_1.DOFade(1, 0.3f).SetDelay(0.3f);
        tw_frame.Add(tw_fram1_0);
        Sequence sqFrame1 = DOTween.Sequence();
        sqFrame1.AppendInterval(0.3f);
        Tween tw_frame1_1 = img_frame_1.transform.DOScale(1.05f, 0.5f);
        sqFrame1.Append(tw_frame1_1);
        Tween tw_frame1_2 = img_frame_1.transform.DOScale(1.15f, 0.436f).SetLoops(int.MaxValue, LoopType.Yoyo);
        sqFrame1.Append(tw_frame1_2);
        tw_frame.Add(sqFrame1);

        img_frame_2.color = colorTsp;
        img_frame_2.transform.localScale = tempVc;
        // Frame 2 only fades in and shrinks from 10 to 1 over 0.5 seconds, with no loop.
        Tweener tw_frame2_0 = img_frame_2.DOFade(1, 0.5f);
        tw_frame.Add(tw_frame2_0);
        Tweener tw_frame2_1 = img_frame_2.transform.DOScale(1, 0.5f);
        tw_frame.Add(tw_frame2_1);
    }

    /// <summary>
    /// Single path for starting, moving on and ending a guide. An id found in dicGuideNodes is
    /// shown; any other id ends the guide. -1 ends it without saving, while 0 or any other missing
    /// id first saves the current group through saveCheckPoint. Many checks below call StartAGuide
    /// again with a different id and return, so recursion depth follows the redirect chains.
    /// </summary>
    public void StartAGuide(int gid)
    {
        if (!bTest)
        {
            firstFinger.SetActive(false);
            // The first request for 7102 or 17002 in a session is deferred by DelayStartGuide;
            // later requests start at once, because the id stays in alreadyDelayIDS.
            if (gid > 0)
            {
                if (gid == 7102 || gid == 17002)
                {
                    if (delayEnterIDS.ContainsKey(gid) && !alreadyDelayIDS.Contains(gid))
                    {//需要延时进入的延时进入
                        alreadyDelayIDS.Add(gid);
                        DelayStartGuide(gid);
                        return;
                    }
                }
            }
            if (isInCDTime.Contains(gid))
            {
                return;
            }
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            if (SystemOpenManager.Instance != null)
            {
            }
            if (IsInLoading)
            {
                return;
            }
            if (!gameObject.activeSelf)
            {
                return;
            }
            // Stops a compulsory step from restarting itself when the same id comes in again.
            if (curGuideType == CurGuideType.COMPEL && gid == CurrentGuideId && gid > 0)
            {//同步id强引导
                return;
            }
            // While the player is dead, every positive id ends the guide instead.
            if (null != WorldSystem.Instance && WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.IsDead() && gid > 0)
            {//复活药水时角色死亡，强制进入引导结束继续战斗
                StartAGuide(-1);
                return;
            }
            // Step 6103 needs the pet view; without it the chain goes back to 6102, the step that
            // opens it.
            if (gid == petMainGuideID + 1)
            {
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 == null || curV1 != UIFramework.UIType.PetMainView)
                {//宠物界面被定制系统关闭时，要接着继续引导
                    StartAGuide(petMainGuideID);
                    return;
                }
            }


            GuideNode node;
            if (DataTableManager.Get<ConfigGuide>().dicGuideNodes.ContainsKey(gid))
            {
                node = DataTableManager.Get<ConfigGuide>().dicGuideNodes[gid];
                // A compulsory step whose conditions include GetItem closes all open views first.
                if (node.GroupID == 0)
                {//只要强引导出现，
                    if (node.dicCondition.ContainsKey(GuideCondition.GetItem))
                    {
                        UISystem.PopAllView();
                    }
                }
            }
            GuideNode curNode;
            // A weak guide being replaced by a compulsory one has its id cached in the weak
            // manager before CurrentGuideId is overwritten below.
            if (curGuideType == CurGuideType.WEAK)
            {//当弱引导正常运行的时候,出现强引导时，就会把弱引导当前ID给缓存起来。然后新打开的界面。处理
                if (DataTableManager.Get<ConfigGuide>().dicGuideNodes.ContainsKey(gid))
                {
                    curNode = DataTableManager.Get<ConfigGuide>().dicGuideNodes[gid];
                    if (curNode.GroupID == 0)
                    {
                        weakGuideMgr.SetTempCacheID(CurrentGuideId);
                    }
                }
            }

            // Redirects 3002 back to 3001 unless the bag view is on top.
            if (gid == bagGuideID + 1)
            {
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 == null || curV1 != UIFramework.UIType.PackView)
                {//打开背包
                    StartAGuide(bagGuideID);
                    return;
                }
            }
            // Step 4003 ends the guide when Color_Lv is off. Without the settings view it goes
            // back to 4002, or to 4001 when mainIconExpandedState is not 1.
            if (gid == pickLVEquipeGuideID)
            {
                if (GameGlobal.Data.AutoFightData != null && !GameGlobal.Data.AutoFightData.Color_Lv)
                {//超过十级的白装自动扔掉强引导跳出
                    StartAGuide(-1);
                    return;
                }

                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 == null || curV1 != UIFramework.UIType.SystemSettingView)
                {//扔、拣装备界面
                    if (weakGuideMgr.mainIconExpandedState == 1)
                    {
                        StartAGuide(pickLVEquipeGuideID - 1);
                    }
                    else
                    {
                        StartAGuide(pickLVEquipeGuideID - 2);
                    }
                    return;
                }
            }
            // Step 4004 outside the settings view ends the guide and marks group 40 as done
            // instead of going back.
            if (gid == pickLVEquipeGuideID + 1)
            {
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 == null || curV1 != UIFramework.UIType.SystemSettingView)
                {//扔、拣装备界面
                    StartAGuide(-1);
                    GuideSkip(pickLVEquipeGuideID);
                    return;
                }
            }
            // 4002 with the main icons collapsed (state 0) is replaced by 4001.
            if (gid == pickLVEquipeGuideID - 1 && weakGuideMgr.mainIconExpandedState == 0)
            {//伸缩按钮是收起状态的时候,勾选的时候直接提示点击“打开设置”
                StartAGuide(pickLVEquipeGuideID - 2);
                return;
            }

            // Each of these blocks sends a step back to the step that opens its view: 13001 needs
            // RoleInfoView, 13003 and 13005 need AutoUserDrugsUIView, and 13004 and 13006 go back
            // one step when that view is open but its "Left" child is hidden.
            if (gid == huiXieGuideID + 1)
            {
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 == null || curV1 != UIFramework.UIType.RoleInfoView)
                {
                    StartAGuide(huiXieGuideID);
                    return;
                }
            }
            if (gid == huiXieGuideID2)
            {
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 == null || curV1 != UIFramework.UIType.AutoUserDrugsUIView)
                {//开启药物界面
                    StartAGuide(huiXieGuideID2 - 1);
                    return;
                }
            }
            if (gid == huiXieGuideID3)
            {//开启药物界面
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 != null)
                {
                    if (curV1 == UIFramework.UIType.AutoUserDrugsUIView)
                    {
                        GameObject auo_d = UISystem.GetUIObjectByUIType(UIFramework.UIType.AutoUserDrugsUIView);
                        if (null != auo_d)
                        {
                            Transform trLef = auo_d.transform.Find("Left");
                            if (null != trLef && !trLef.gameObject.activeInHierarchy)
                            {
                                StartAGuide(huiXieGuideID3 - 1);
                                return;
                            }
                        }
                    }
                }
            }
            if (gid == huiXieGuideID2 + 2)
            {
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 == null || curV1 != UIFramework.UIType.AutoUserDrugsUIView)
                {//开启药物界面
                    StartAGuide(huiXieGuideID2 + 1);
                    return;
                }
            }
            if (gid == huiXieGuideID3 + 2)
            {//开启药物界面
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 != null)
                {
                    if (curV1 == UIFramework.UIType.AutoUserDrugsUIView)
                    {
                        GameObject auo_d = UISystem.GetUIObjectByUIType(UIFramework.UIType.AutoUserDrugsUIView);
                        if (null != auo_d)
                        {
                            Transform trLef = auo_d.transform.Find("Left");
                            if (null != trLef && !trLef.gameObject.activeInHierarchy)
                            {
                                StartAGuide(huiXieGuideID3 + 1);
                                return;
                            }
                        }
                    }
                }
            }
            //夜天来
            if (gid == teamYTLGuidID14504)
            {
                // 14504 without TeamMatchView goes back to 14503, and 14512 without
                // ActivityScheduleView goes back to 14511.
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 != UIFramework.UIType.TeamMatchView)
                {
                    StartAGuide(teamYTLGuidID14503);
                    return;
                }
            }
            if (gid == 14512)
            {
                UIFramework.UIType curV1 = UISystem.GetCurrentView();
                if (curV1 != UIFramework.UIType.ActivityScheduleView)
                {
                    StartAGuide(14511);
                    return;
                }
            }
            // Above level 40 or TransTruns 5, step 14511 marks groups 145 and 146 as done and
            // ends; a team member who is not the leader just ends.
            if (gid == 14511)
            {  //夜天来
                if (GameGlobal.Data.roleData.Level > 40 || GameGlobal.Data.roleData.TransTruns > 5)
                {
                    GuideSkip(14511);
                    GuideSkip(ytlLeaderGuidID14601);//夜天来
                    StartAGuide(-1);//夜天来
                    return;
                }
                if (TeamManager.IsHasTeam() && !TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID))
                {
                    StartAGuide(-1);//夜天来
                    return;
                }
            }
            // 14507 while in a team is swapped for a step chosen from the team's match settings.
            // Without a team, it is noted for SetYTLMember and goes on.
            if (CheckYTLTeammember(gid))
            {
                return;
            }
            // BreakConnetYTLHandle returns 2 for a team member and 3 for a leader on id 14501.
            // Result 3 returns without ending, so any running step stays on screen.
            int isReturn = BreakConnetYTLHandle(gid);//夜天来
            if (isReturn == 2)
            {
                StartAGuide(-1);//夜天来
                return;
            }
            else if (isReturn == 3)
            {
                return;
            }

            // For group 146, CheckActivityGuid ends the guide itself when the player is not a team
            // leader, so this branch only returns.
            if (CheckActivityGuid(gid))
            {
                return;
            }
            if (CheckGetYTLTaskGuid(gid))
            {
                StartAGuide(-1);//夜天来
                return;
            }
            // A pet egg step that has already started once is dropped here.
            if (CheckCanFirstGuide(gid))
            {//夜天来
                return;
            }
            // 13000, 14001 and 15001 only start with no view open; otherwise the guide ends.
            if (!CanMainUITriggerGuide(gid))
            {
                StartAGuide(-1);//夜天来
                return;
            }
            // The text panel blocks clicks only for 2001, whose map click is handled through
            // PlayClickFirstGuide and PlayAgainAnim.
            if (gid == taskSectionGuideID)
            {
                tr_textPart.GetComponent<Image>().raycastTarget = true;
            }
            else
            {
                tr_textPart.GetComponent<Image>().raycastTarget = false;
            }
            HideLeft(gid);

            // Each of these checks may mark a group as done through GuideSkip and then end the
            // guide: pet panel already covered, horse owned, guild joined, laba step outside
            // LabaView, team follow already active.
            if (PKandGuideHandle(gid))
            {
                StartAGuide(-1);
                return;
            }
            if (ISskipPetMainPanelGuide(gid))
            {
                StartAGuide(-1);
                return;
            }
            if (IsHaveHourse(gid))
            {
                StartAGuide(-1);
                return;
            }
            if (IsHaveGuild(gid))
            {
                StartAGuide(-1);
                return;
            }

            if (IsNeedStopLabaGuide(gid))
            {
                StartAGuide(-1);
                return;
            }
            if (IsNeedSkipTeamGuide(gid))
            {
                StartAGuide(-1);
                return;
            }
            // Records YTL progress markers before the leader's task check, which may save groups
            // 145 and 146 and end the guide.
            TempSaveTeamYTLGuide(gid);//夜天来
            if (CheckYTLTask(gid))
            {
                StartAGuide(-1);
                return;
            }
        }
        // Removing 17002 from alreadyDelayIDS once it passes the checks lets its next request be
        // delayed again.
        if (alreadyDelayIDS.Contains(teamFollowGuide))
        {//已经触发后判断跟随状态
            alreadyDelayIDS.Remove(teamFollowGuide);
        }
        ClickGuideHitPoint(gid);

        NKDebugTool.Log("---StartAGuide------3-------------" + gid);
        // Reset to the entry state before the table lookup: the mask blocks input at half alpha,
        // the canvas is hidden and the frames are off, so nothing from the previous step stays
        // active if the new id ends the guide.
        handle.gameObject.SetActive(false);
        img_mask.DOKill();
        img_mask.color = colorHalfTsp;
        img_mask.raycastTarget = true;
        if (sqEnter != null)
        {
            sqEnter.Kill();
        }

        FourSideRaycast = true;

        stateEnterPlayed = 0;
        canvasG.alpha = 0;
        img_frame_1.gameObject.SetActive(false);
        img_frame_2.gameObject.SetActive(false);
        bClickedToNext = false;
        if (DataTableManager.Get<ConfigGuide>().dicGuideNodes.TryGetValue(gid, out currentNode))
        {
            SpineExt.Play(SpineAnimator, true);
            lastNode = currentNode;
            CurrentGuideId = gid;

            // GroupID 0 is the only thing that makes a step compulsory; only pet egg group steps
            // are remembered in compelGuideList.
            if (currentNode.GroupID == 0)
            {
                curGuideType = CurGuideType.COMPEL;
                if (gid / 100 == petEggGuideID / 100)
                {
                    compelGuideList.Add(gid);
                }
            }
            else
            {
                curGuideType = CurGuideType.WEAK;
            }

            if (currentNode.isOpenMapBl)
            {
                LogicEvnetSystem.Publish("setOpen", "radarMap", true);
            }


            if (gid > 0 && curGuideType == CurGuideType.COMPEL)
            {
                IsDoGuide = true;
            }

            btn_skip.gameObject.SetActive(currentNode.canSkipBl);
            if (btn_skip.gameObject.activeSelf)
            {
                SpineExt.Play(spineDianji, "animation", true, false);
            }
            curOtherModer = (GuideOtherMode)currentNode.UseOther;
            // The hole mask is only shown when no other mode is set and IsMask is 0 or less; the
            // arrow is hidden when its offset is exactly zero.
            bool showMask = curOtherModer == GuideOtherMode.NONE && currentNode.IsMask <= 0;
            img_mask.gameObject.SetActive(showMask);
            tr_imgArrow.gameObject.SetActive(currentNode.arrowOffsetVect != Vector2.zero);

            // Weak steps use fully transparent panels and mask, so only the frame, text and role
            // are visible.
            if (currentNode.GroupID != 0)
            {
                FourSideColor = colorTsp;
                img_mask.color = colorTsp;
            }
            else
            {
                FourSideColor = colorHalfTsp;
                img_mask.color = colorHalfTsp;
            }

            // A compulsory step closes the master popup and reports it finished to the popup queue
            // so the queue can move on.
            if (currentNode.GroupID == 0)
            {
                if (UISystem.IsUIOpen(UIFramework.UIType.MasterPopupUIView))
                {
                    UISystem.Pop(UIFramework.UIType.MasterPopupUIView);
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.MasterPopupUIView);
                }
            }

            centerNormal = currentNode.centerNormal;
            clickRect = currentNode.clickRect;

            textOffset = currentNode.textOffsetVect;
            arrowOffset = currentNode.arrowOffsetVect;

            // These ids replace the table's clickRect with the live position of a main UI button.
            // Ids 5002 and 9002 move the hole down 72 units while the Smithy icon is active.
            if (gid == petMainPanelGuide || gid == petTrainGuideID)
            {//宠物引导
                clickRect = GetPetGuidePos(clickRect);
            }
            else if (gid == teamFollowGuide)
            {//跟随队长按钮
                clickRect = GetTeamFollowGuidePos(clickRect);
            }
            else if (gid == guideID5002 || gid == guideID9002)
            {//是否含铸造跳过
                if (IsZhuZhaoOpen())
                {
                    clickRect.y -= 72;
                }
            }

            // picOffset pushes text and arrow further from the hole in the direction of their x
            // offset; at its value of 0 here they are unchanged.
            if (textOffset.x > 0)
            {
                textOffset = new Vector2(textOffset.x + picOffset, textOffset.y);
            }
            if (textOffset.x < 0)
            {
                textOffset = new Vector2(textOffset.x - picOffset, textOffset.y);
            }

            // A positive arrow x places the text to the right (63) and the picture to the left
            // (-110); a negative x mirrors both. A zero x leaves the previous layout in place.
            if (arrowOffset.x > 0)
            {
                arrowOffset = new Vector2(arrowOffset.x + picOffset, arrowOffset.y);
                txt_word.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(63, 0, 0);
                pic.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-110, 31, 0);
            }
            if (arrowOffset.x < 0)
            {
                arrowOffset = new Vector2(arrowOffset.x - picOffset, arrowOffset.y);
                txt_word.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-63, 0, 0);
                pic.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(110, 31, 0);
            }

            arrowAngle = currentNode.arrowAngle;
            rolePos = currentNode.RolePos;
            word = GameGlobal.GetLang(currentNode.Word);
            setShowContent();

            // A hidden (paused) weak step gets its layout but stays non-interactive; hideOrShow
            // republishes the id when the pause ends.
            if (bHide)
            {
                return;
            }

            canvasG.interactable = true;
            canvasG.blocksRaycasts = true;
            tr_role.gameObject.SetActive(true);

            // Step 2001 skips the fade sequence and enters at once.
            if (CurrentGuideId == speGuideId1)
            {
                realStart();
            }
            else
            {
                sqEnter = DOTween.Sequence();
                float tempF = 0;
                // Lower frame rates lengthen the delay: fps 20 gives (25 - 20) * 0.1 = 0.5 seconds
                // extra, fps 30 gives a negative value clamped to 0, and fps 10 gives 1.5 clamped
                // to 1.
                tempF = (25 - MainGame.fps) * 0.1f;
                tempF = tempF < 0 ? 0 : tempF;
                tempF = tempF > 1 ? 1 : tempF;
                sqEnter.Append(canvasG.DOFade(1, 0.8f).SetDelay(0.8f + tempF));
                img_mask.DOFade(0, 1.0f).SetDelay(0.5f + tempF);

                sqEnter.AppendCallback(() => { });
                realStart();
            }
            // A weak step shown while another view is on top also stops the player's movement.
            if (curGuideType == CurGuideType.WEAK)
            {
                UIFramework.UIType uiv = UISystem.GetCurrentView();
                if (uiv != null && uiv != UIFramework.UIType.MainUI)
                {
                    StartCoroutine("DelayStopFindRoad");
                }
            }
            if (CurrentGuideId == taskSectionGuideID)
            {
                isTaskSection = false;
            }
        }
        else
        {//结束引导流程
            // Ending path. GuideCom runs while CurrentGuideId still holds the finished step.
            GuideCom();
            NDKSporeMgr.Instance.ProfierBeginSample("StartAGuide : step2");

            // -1 clears CurrentGuideId before saveCheckPoint would see it, so an aborted guide is
            // not recorded; any other missing id saves the current group.
            if (gid == -1)
            {
                CurrentGuideId = 0;
            }
            else
            {
                saveCheckPoint();
            }

            // Reaching NextID 0 is reported to the weak manager according to the type the finished
            // step had, which is why curGuideType is only reset after this.
            if (lastNode != null)
            {
                if (curGuideType == CurGuideType.COMPEL && lastNode.NextID == 0)
                {
                    weakGuideMgr.CompelOver();
                }
                if (curGuideType == CurGuideType.WEAK && lastNode.NextID == 0)
                {
                    weakGuideMgr.WeakOver(lastNode.sequence);
                }
            }
            ClearCheckNodesFromHead();
            CurrentGuideId = 0;
            currentNode = null;
            tr_role.gameObject.SetActive(false);
            canvasG.interactable = false;
            canvasG.blocksRaycasts = false;
            curGuideType = CurGuideType.NONE;
            firstFinger.SetActive(false);
            root.gameObject.SetActive(false);
            LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, "ShowAllMessageBox", true);
            NDKSporeMgr.Instance.ProfierEndSample();
        }
    }

    /// <summary>
    /// Ending step 3005 closes the bag view if it is on top and publishes the guide animation
    /// event.
    /// </summary>
    void GuideCom()
    {
        if (CurrentGuideId == 3005)
        {
            UIFramework.UIType curV1 = UISystem.GetCurrentView();
            if (curV1 == null || curV1 == UIFramework.UIType.PackView)
            {//打开背包
                UISystem.CloseView(curV1);
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_GUIDE_ANIM, LogicEventName.GROUP_GUIDE);
        }
    }
    /// <summary>
    /// Marks the running step's group as done once and sends it to the server, then runs the pet
    /// panel and YTL follow-up saves for that group.
    /// </summary>
    public void saveCheckPoint()
    {
        IsDoGuide = false;
        if (CurrentGuideId > 0)
        {
            recordId = CurrentGuideId;

            if (GameGlobal.Data.roleData != null)
            {
                int groupGuideID = recordId / 100;
                if (GameGlobal.Data.roleData.newPlayerGuide == null)
                {
                    GameGlobal.Data.roleData.newPlayerGuide = new List<int>();
                }
                if (!GameGlobal.Data.roleData.newPlayerGuide.Contains(groupGuideID))
                {
                    GameGlobal.Data.roleData.newPlayerGuide.Add(groupGuideID);
                    GameNetworkManager.SaveGuideStepToServer(groupGuideID);
                }
                ISskipPetMainPanelGuide(CurrentGuideId);
                CheckSaveYTLTeamguide(groupGuideID);//夜天来
            }
            recordId = 0;
        }
    }

    /// <summary>
    /// Screen point and hit object recorded when a step entered, plus any scroll view that was
    /// frozen for it.
    /// </summary>
    class GuideCheckNode
    {
        public GuideCheckNode(int id, Vector2 cp, GameObject go, ScrollRect scl = null)
        {
            guideId = id;
            clickPoint = cp;
            targetObj = go;
            parent_sclRect = scl;
        }
        public int guideId;
        public Vector2 clickPoint;
        public GameObject targetObj;
        public ScrollRect parent_sclRect;
    }

    /// <summary>
    /// -1, or any count not below the list size, clears every entry, enables the frozen scroll
    /// views again and unpauses (except in test mode). A smaller count removes that many entries
    /// from the front; for example 2 of 5 leaves 3. A count of 0 removes nothing and does not
    /// unpause.
    /// </summary>
    public void ClearCheckNodesFromHead(int clearCount = -1)
    {
        if (clearCount >= lstCheckNodes.Count)
        {
            clearCount = -1;
        }
        if (clearCount == -1)
        {
            for (int i = 0; i < lstCheckNodes.Count; i++)
            {
                if (lstCheckNodes[i].parent_sclRect != null)
                {
                    lstCheckNodes[i].parent_sclRect.enabled = true;
                }
            }
            lstCheckNodes.Clear();
            if (!bTest)
            {
                Pause = false;
            }
        }
        else
        {
            for (int i = 0; i < clearCount; i++)
            {
                if (lstCheckNodes[i].parent_sclRect != null)
                {
                    lstCheckNodes[i].parent_sclRect.enabled = true;
                }
            }
            lstCheckNodes.RemoveRange(0, clearCount);
        }
    }

    /// <summary>
    /// bPaused is the requested pause; bHide is whether hideOrShow actually hid a weak guide. Both
    /// are static so hideOrShow can run from the static setter.
    /// </summary>
    static bool bPaused = false;
    static bool bHide = false;
    /// <summary>
    /// Setting the value always runs hideOrShow, even if the value does not change.
    /// </summary>
    public static bool Pause
    {
        set
        {
            bPaused = value;
            hideOrShow();
        }
        get
        {
            return bPaused;
        }
    }

    /// <summary>
    /// Pausing a compulsory step ends it through the StartAGuide event, except in the laba and pet
    /// egg groups, which keep running visibly. Pausing a weak step only hides it. Unpausing a
    /// hidden guide republishes its id so it is laid out again.
    /// </summary>
    static void hideOrShow()
    {
        if (Pause)
        {
            if (bHide)
            {
                return;
            }
            if (currentNode != null)
            {
                if (currentNode.GroupID == 0)
                {
                    if (CurrentGuideId / 100 != labaGuideID / 100 && CurrentGuideId / 100 != petEggGuideID / 100)
                    {
                        LogicEvnetSystem.Publish("StartAGuide", "guidemanager", -1);
                    }
                    return;
                }
                bHide = true;
                if (sqEnter != null)
                {
                    sqEnter.Kill();
                }
                canvasG.alpha = 0;
                tr_role.gameObject.SetActive(false);
                canvasG.interactable = false;
                canvasG.blocksRaycasts = false;
            }
        }
        else
        {
            if (!bHide)
            {
                return;
            }
            bHide = false;
            if (CurrentGuideId != 0)
            {
                LogicEvnetSystem.Publish("StartAGuide", "guidemanager", CurrentGuideId);
            }
        }
    }


    /// <summary>
    /// bClickedToNext is set by a press inside the hole and consumed on release; bClickedWeak stops
    /// a release outside the hole from notifying the weak manager twice in one frame.
    /// </summary>
    bool bClickedToNext = false;
    bool bClickedWeak = false;
    public bool FourSideRaycast
    {
        set
        {
            img_blackD.raycastTarget = value;
            img_blackL.raycastTarget = value;
            img_blackR.raycastTarget = value;
            img_blackU.raycastTarget = value;
        }
    }

    public Color FourSideColor
    {
        set
        {
            img_blackD.color = value;
            img_blackL.color = value;
            img_blackR.color = value;
            img_blackU.color = value;
        }
    }

    /// <summary>
    /// True only for a pointer inside the hole after the entry has released the mask, and never in
    /// test mode or in another mode.
    /// </summary>
    private bool isMousePostionInMaskRect()
    {
        if (bTest)
        {
            return false;
        }
        if (curOtherModer != GuideOtherMode.NONE)
        {
            return false;
        }
        if (img_mask.raycastTarget)
        {
            return false;
        }
        if (RectTransformUtility.RectangleContainsScreenPoint(img_mask.rectTransform, Input.mousePosition, GameGlobal.UICamera))
        {
            return true;
        }
        return false;
    }
    private bool isTaskSection = false;
    /// <summary>
    /// Handler for the check event; advances only when the reported id is the running step, so
    /// stale reports are ignored.
    /// </summary>
    private void tryEndCurGuide(int guideId)
    {
        if (currentNode == null || guideId != currentNode.ID)
        {
            return;
        }
        StartAGuide(currentNode.NextID);
    }
    float cdClickTime = 0;
    /// <summary>
    /// Once a frame, after other input handling: turns taps into steps, notices when recorded
    /// targets reappear, moves the entry state from 1 to 2 and drives the weak manager and the view
    /// wait.
    /// </summary>
    void LateUpdate()
    {
        if (bTest)
        {
            // Test mode starts the id entered in the inspector once and resets the field.
            if (testGuideId != 0)
            {
                StartAGuide(testGuideId);
                ClearCheckNodesFromHead();
                testGuideId = 0;
            }
        }
        /***********用于移动端轻弹******************/
        if (currentNode != null && stateEnterPlayed == 2)
        {
            // A single touch is read first and the mouse only when there is not exactly one touch.
            // A press counts only inside the hole and only while no hint message box is open.
            if (Input.touchCount == 1)
            {
                var touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    if (isMousePostionInMaskRect() && !IsHintMaskOpen())
                    {
                        bClickedToNext = true;
                    }
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                if (isMousePostionInMaskRect() && !IsHintMaskOpen())
                {
                    bClickedToNext = true;
                }
            }
            // A release outside the hole counts as a click elsewhere for the weak manager, whether
            // or not the press began inside.
            bool touchEnd = false;
            if (Input.touchCount == 1)
            {
                var touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Ended)
                {
                    touchEnd = true;
                    if (!isMousePostionInMaskRect())
                    {
                        bClickedWeak = true;
                        weakGuideMgr.OnClickOtherArea();
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                touchEnd = true;
                if (!isMousePostionInMaskRect())
                {
                    bClickedWeak = true;
                    weakGuideMgr.OnClickOtherArea();
                }
            }
            // Press inside and release anywhere advances. A checkpoint step is saved first; a
            // compulsory step moves to NextID, where 0 saves and ends, while a weak step lets the
            // weak manager choose.
            if (touchEnd && bClickedToNext)
            {
                DataStatisticsManager.GuideStatisticsDataSend(currentNode.ID);
                if (currentNode.isCheckPointBl)
                {
                    saveCheckPoint();
                }
                if (curGuideType == CurGuideType.COMPEL)//跳过和轻点操作
                {

                    StartAGuide(currentNode.NextID);
                }
                else if (curGuideType == CurGuideType.WEAK)
                {
                    weakGuideMgr.OnClickedUIAndCheckNextWeak(currentNode);
                }
            }
            if (touchEnd)
            {
                bClickedToNext = false;
            }
        }
        //服务器错过引导的时候，在客户端不移动的时候会把下个引导这没在指在UI上，所以都设置一个触发弱引导
        if ((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0))
        {
            // Every release not already handled above is also reported to the weak manager, even
            // when no guide is running.
            if (!bClickedToNext && !bClickedWeak)
            {
                weakGuideMgr.OnClickOtherArea();
            }
            bClickedWeak = false;
        }

        if (stateEnterPlayed == 2)
        {
            bool allMatch = true;
            // Sorted by descending id so the newest step is tried first. When the object at an
            // entry's point is still the recorded target, a paused guide is resumed and the
            // entries before it are dropped.
            lstCheckNodes.Sort((GuideCheckNode a, GuideCheckNode b) =>
            {
                return -a.guideId.CompareTo(b.guideId);
            });
            for (int i = 0; i < lstCheckNodes.Count; i++)
            {
                Vector2 cp;
                GameObject go = getCurrentFingerPointObject(out cp, lstCheckNodes[i].clickPoint.x, lstCheckNodes[i].clickPoint.y);
                if (lstCheckNodes[i].targetObj == go && null != go)
                {
                    if (!bTest)
                    {
                        Pause = false;
                    }
                    allMatch = false;
                    ClearCheckNodesFromHead(i);
                    break;
                }
            }

            if (CurrentGuideId == speGuideId1)
            {
                allMatch = false;
            }

            if (curGuideType == CurGuideType.WEAK)
            {
                allMatch = false;
            }
        }
        // Moving to 2 here means taps and target checks start one LateUpdate after the entry
        // finished.
        if (stateEnterPlayed == 1)
        {
            stateEnterPlayed = 2;
        }
        if (bTest)
        {
            setShowContent();
        }
        if (weakGuideMgr != null)
        {
            weakGuideMgr.LateUpdate();
        }
        // Checked on every fifth frame, and the time is only subtracted on those frames.
        if (Time.frameCount % 5 == 0 && isNeedWaite)
        {
            UIFramework.UIType uiv = UISystem.GetCurrentView();
            if (uiv != null && uiv.indexId == needView)
            {
                isNeedWaite = false;
                waiteViewTime = 5;
                ConditionChanged(GuideCondition.currentView, needView);
            }

            waiteViewTime -= Time.deltaTime;
            if (waiteViewTime < 0)
            {
                waiteViewTime = 5;
                isNeedWaite = false;
                StartAGuide(0);
            }
        }
    }
    /// <summary>
    /// Passing x = 0 and y = 0 (the usual case) raycasts at the finger marker; any other pair is
    /// used as a screen point. Returns the topmost UI object hit, or null.
    /// </summary>
    private GameObject getCurrentFingerPointObject(out Vector2 clickCenter, float x = 0f, float y = 0f)
    {
        GameObject go = null;
        PointerEventData pointerEvent = new PointerEventData(EventSystem.current);
        if (x == y && x == 0)//一般都会进入该分支。
        {
            pointerEvent.position = RectTransformUtility.WorldToScreenPoint(GameGlobal.UICamera, tr_finger.position);
        }
        else
        {
            pointerEvent.position = new Vector2(x, y);
        }

        clickCenter = pointerEvent.position;

        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerEvent, raycastResults);
        if (raycastResults.Count > 0)
        {
            go = raycastResults[0].gameObject;
        }
        return go;
    }

    /// <summary>
    /// Lays out the overlay for clickRect. The rect is given relative to the point centerNormal of
    /// this rect, and tempX/tempY turn that into coordinates from the centre. Panels reach outOff
    /// (200) past the screen edges so no gap shows.
    /// </summary>
    private void setShowContent()
    {
        float tempX = clickRect.x;
        float tempY = clickRect.y;
        float GX = selfRect.rect.width;
        float GY = selfRect.rect.height;
        // Example on a 1280x720 rect with centerNormal (0,0) and clickRect (100, 50, 200, 100):
        // tempX = 100 - 640 = -540 and tempY = 50 - 360 = -310, so the hole is centred at (-440,
        // -260).
        tempX -= GX * (0.5f - centerNormal.x);
        tempY -= GY * (0.5f - centerNormal.y);
        int outOff = 0;
        outOff = 200;
        if (curGuideType == CurGuideType.COMPEL)
        {
            // With that example, the left panel is 300 wide and centred at x -690, so it ends at
            // -540. The right panel starts at -340, the top panel begins at y -210 and the bottom
            // panel ends at -310, which leaves exactly the 200x100 hole uncovered.
            img_blackL.rectTransform.sizeDelta = new Vector2(GX / 2 + tempX + outOff, GY + outOff);
            img_blackL.rectTransform.anchoredPosition = new Vector2(tempX / 2 - GX / 4 - outOff / 2, 0);
            img_blackR.rectTransform.sizeDelta = new Vector2(GX / 2 - tempX - clickRect.width + outOff, GY + outOff);
            img_blackR.rectTransform.anchoredPosition = new Vector2((GX / 2 + tempX + clickRect.width) / 2 + outOff / 2, 0);
            img_blackU.rectTransform.sizeDelta = new Vector2(clickRect.width, GY / 2 - tempY - clickRect.height + outOff / 2);
            img_blackU.rectTransform.anchoredPosition = new Vector2(tempX + clickRect.width / 2, (GY / 2 + tempY + clickRect.height) / 2 + outOff / 4);
            img_blackD.rectTransform.sizeDelta = new Vector2(clickRect.width, GY / 2 + tempY + outOff / 2);
            img_blackD.rectTransform.anchoredPosition = new Vector2(tempX + clickRect.width / 2, (tempY - GY / 2) / 2 - outOff / 4);
        }
        else if (curGuideType == CurGuideType.WEAK)
        {
            // Weak steps collapse all four panels to zero size, so nothing is dimmed or blocked
            // outside the frame.
            img_blackL.rectTransform.sizeDelta = new Vector2(0, 0);
            img_blackL.rectTransform.anchoredPosition = new Vector2(tempX / 2 - GX / 4 - outOff / 2, 0);
            img_blackR.rectTransform.sizeDelta = new Vector2(0, 0);
            img_blackR.rectTransform.anchoredPosition = new Vector2((GX / 2 + tempX + clickRect.width) / 2 + outOff / 2, 0);
            img_blackU.rectTransform.sizeDelta = new Vector2(0, 0);
            img_blackU.rectTransform.anchoredPosition = new Vector2(tempX + clickRect.width / 2, (GY / 2 + tempY + clickRect.height) / 2 + outOff / 4);
            img_blackD.rectTransform.sizeDelta = new Vector2(0, 0);
            img_blackD.rectTransform.anchoredPosition = new Vector2(tempX + clickRect.width / 2, (tempY - GY / 2) / 2 - outOff / 4);
        }
        img_mask.rectTransform.sizeDelta = new Vector2(clickRect.width, clickRect.height);
        img_mask.rectTransform.anchoredPosition = new Vector2(tempX + clickRect.width / 2, tempY + clickRect.height / 2);

        // Frame 1 is 30 units bigger on each side than the hole and frame 2 is 2 units bigger.
        img_frame_1.rectTransform.sizeDelta = new Vector2(clickRect.width + 60, clickRect.height + 60);
        img_frame_2.rectTransform.sizeDelta = new Vector2(clickRect.width + 4, clickRect.height + 4);

        Vector2 center = new Vector2(tempX + clickRect.width / 2, tempY + clickRect.height / 2) + textOffset;
        tr_imgArrow.transform.localPosition = arrowOffset;
        tr_imgArrow.transform.localRotation = Quaternion.Euler(0, 0, arrowAngle);

        StartMoving(center);
        Vector3 curRolePos = tr_role.transform.localPosition;
        // rolePos 1 puts the role at x -195 from the text panel and any other value at +195,
        // always 50 units higher. A move shorter than 200 units also spins the sprite once around
        // Y so the change is visible.
        Vector3 targetRolePos = tr_textPart.localPosition + new Vector3(rolePos == 1 ? roleOffset.x : -roleOffset.x, roleOffset.y, 0);

        tr_role.DOLocalMove(targetRolePos, 1.5f);
        if (Vector3.Distance(curRolePos, targetRolePos) < 200.0f)
        {
            obj_sprite.transform.DOLocalRotate(new Vector3(0, 360, 0), 1.5f, RotateMode.LocalAxisAdd);
        }

        obj_sprite.gameObject.SetActive(rolePos == 0 ? false : true);
        txt_word.text = GameGlobal.GetLang(word);

    }
    /// <summary>
    /// 1001 is the step that shows the hand object; 2001 is both the task section step and the step
    /// that enters without a fade.
    /// </summary>
    private const int handId = 1001;
    private const int speGuideId1 = 2001;

    private Vector3 spdPos1 = new Vector3(59.41f, 53.66f, 92.45f);
    [Header("Move Factor")]
    public Vector2 m_StartPos = Vector2.zero;
    public float timelen = 1.0f;//从左下角移动到目的位置的过程
    /// <summary>
    /// A value of 999 or at least timelen stops the curve animation in Update.
    /// </summary>
    private float _passTime = 999;
    private Vector2 controlPoint = Vector2.zero;
    /// <summary>
    /// Without MoveInfo the text panel is placed at once. Otherwise MoveInfo is a comma list in
    /// which values 0 and 1 are the start point, value 3 is the curve shaping value and value 4 is
    /// the arc height; at least five values are needed.
    /// </summary>
    private void StartMoving(Vector2 targetPos)
    {
        if (currentNode == null || string.IsNullOrEmpty(currentNode.MoveInfo))
        {
            _passTime = 999;
            tr_textPart.localPosition = targetPos;
            return;
        }
        if (bTest)
        {
            tr_textPart.localPosition = targetPos;
        }
        string[] arr = currentNode.MoveInfo.Split(',');
        double[] arrValue = NKConvert.StringArray2DoubleArray(arr);
        _passTime = 0;
        height = (float)arrValue[4];
        ct = (float)arrValue[3];
        timelen = 0.5f;
        m_TargetPos = targetPos;
        m_StartPos = new Vector2((float)arrValue[0], (float)arrValue[1]);
        // For example, start (0, 0), target (200, 100) and height 50 give the control point (100,
        // 100).
        controlPoint = ((m_StartPos + m_TargetPos) * 0.5f) + (Vector2.up * height); // A little higher
    }
    /// <summary>
    /// Runs the periodic YTL check, the 14002 click rule, the hidden-guide timeout and the text
    /// panel's curve movement.
    /// </summary>
    void Update()
    {
        HandleException();
        if (CurrentGuideId > 0)
        {
            if (Input.touchCount == 1 || Input.GetMouseButtonDown(0))
            {
                // During 14002 a press inside the hole goes straight to the weak manager.
                if (CurrentGuideId == 14002 && isMousePostionInMaskRect())
                {//夜天来
                    weakGuideMgr.OnClickedUIAndCheckNextWeak(currentNode);
                }
            }
        }
        // A running guide whose root stays inactive for more than 10 seconds has its group marked
        // as done. The guide itself keeps running.
        if (CurrentGuideId > 0 && !root.activeInHierarchy)
        {
            tempGuideCDTime += Time.deltaTime;
            if (tempGuideCDTime > 10f)
            {
                tempGuideCDTime = 0;
                GuideSkip(CurrentGuideId);
            }
        }
        else
        {
            tempGuideCDTime = 0;
        }

        if (_passTime >= timelen) return;

        _passTime += Time.deltaTime;
        // Progress t = _passTime / timelen is shaped by ct and then used on the three-point curve
        // from the start to the target.
        float val = Bezier.Calculate01(ct, _passTime / timelen);
        Vector2 temp = Bezier.Calculate(m_StartPos, controlPoint, m_TargetPos, val);
        tr_textPart.localPosition = temp;
        // This is the only place in this class that turns root back on, so a step only becomes
        // visible once its movement runs.
        if (!root.activeInHierarchy)
        {
            root.gameObject.SetActive(true);
        }
    }

    private float tempGuideCDTime = 0;
    /// <summary>
    /// False during a client-side fight. Otherwise a running, unpaused guide is only safe once its
    /// entry reached state 2; with no guide running it is always safe.
    /// </summary>
    public static bool IsGuideUISafe()
    {
        if (NDKSporeMgr.Instance.m_bUseClientFight)
        {//单机战斗暂时过滤，正在引导情况下GuideCom跳到登陆界面，战斗异常
            return false;
        }
        if (IsPlaying() && !Pause)
        {
            if (stateEnterPlayed == 2) return true;
            else return false;
        }
        return true;
    }
    public bool IsPlaying4()
    {
        if (CurrentGuideId <= 0)
        {
            return false;
        }
        return true;
    }
    public bool IsPlaying5()
    {//是否是是强引导正在进行
        if (this.curGuideType == CurGuideType.COMPEL && CurrentGuideId > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Never true for 14002. A compulsory step counts while its id is positive. A weak step counts
    /// when the view on top is the one its currentView condition needs, or when IsCanSkipPKView
    /// applies.
    /// </summary>
    public static bool IsPlaying()
    {
        if (CurrentGuideId == 14002)
        {//开启药物背包界面，要强制引导，自动拾取其他界面控制
            return false;
        }
        if (UISystem.guideManager.curGuideType == CurGuideType.COMPEL)
        {
            return CurrentGuideId > 0;
        }
        else if (UISystem.guideManager.curGuideType == CurGuideType.WEAK)
        {
            if (currentNode != null)
            {
                UIFramework.UIType uiv = UISystem.GetCurrentView();
                if (uiv != null && uiv.indexId != 0)
                {
                    if (currentNode.dicCondition.ContainsKey(GuideCondition.currentView))
                    {
                        int needV = currentNode.dicCondition[GuideCondition.currentView].needValue;
                        if (uiv.indexId == needV)
                        {
                            return true;
                        }
                    }
                }
            }
            return IsCanSkipPKView();
        }
        return false;
    }

    /// <summary>
    /// Like IsPlaying, but 14602 and 14512 are also excluded, a team leader with a YTL task never
    /// counts, a compulsory step only counts while root is visible, and a weak step counts for any
    /// non-zero view.
    /// </summary>
    public static bool IsPlaying3()
    {
        if (CurrentGuideId == 14002)
        {
            return false;
        }
        if (CurrentGuideId == 14602)
        {
            return false;
        }
        if (CurrentGuideId == 14512)
        {
            return false;
        }

        // The task lookup runs even when the result is not needed, so it must be safe to call at
        // any time.
        TaskNode taskNode = TaskManager.GetTaskNode(TaskClasses.YTLTask, 0);
        if (TeamManager.IsHasTeam() && TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID) && taskNode != null)
        {
            return false;
        }

        if (UISystem.guideManager.curGuideType == CurGuideType.COMPEL)
        {
            return CurrentGuideId > 0 && UISystem.guideManager.root.activeInHierarchy;
        }
        else if (UISystem.guideManager.curGuideType == CurGuideType.WEAK)
        {
            if (currentNode != null)
            {
                UIFramework.UIType uiv = UISystem.GetCurrentView();
                if (uiv != null && uiv.indexId != 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    static float cacheTime = 0;
    /// <summary>
    /// Once guide 13000 has been seen, keeps returning true for 3 seconds of real time so a view
    /// switch that breaks the guide is still treated as guided.
    /// </summary>
    public static bool IsPlaying2()
    {//界面跳转会强制中断引导，所以要缓存三秒
        if (Time.realtimeSinceStartup - cacheTime < 3)
        {
            return true;
        }
        if (checkGuidDone14512 != 0)
        {//夜天来
            return true;
        }
        if (CurrentGuideId == huiXieGuideID)
        {
            cacheTime = Time.realtimeSinceStartup;
            return true;
        }
        if (CurrentGuideId > 0)
        {
            if (UISystem.guideManager.curGuideType == CurGuideType.COMPEL)
            {
                return true;
            }
            else if (UISystem.guideManager.curGuideType == CurGuideType.WEAK)
            {//辅助引导，还是认为玩家的其他界面行为为正常的
                UIType uiv = UISystem.GetCurrentView();
                if (uiv == null)
                {
                    return false;
                }
                if (currentNode != null)
                {
                    if (uiv != null && uiv.indexId != 0)
                    {
                        if (currentNode.dicCondition.ContainsKey(GuideCondition.currentView))
                        {
                            int needV = currentNode.dicCondition[GuideCondition.currentView].needValue;
                            if (uiv.indexId == needV)
                            {
                                return true;
                            }
                        }
                    }
                }
                return IsCanSkipPKView();
            }
        }
        return false;
    }

    /// <summary>
    /// Compares the group of guideId with the highest group stored. For example, with groups {20,
    /// 71} stored, 7102 gives (int)(0.01f * 7102) = 71 and 71 &gt;= 71 returns true, while 3001
    /// gives 30 and returns false.
    /// </summary>
    public static bool HasGuided(int guideId)
    {
        if (!GameGlobal.Data.PlayGame || GameGlobal.Data.roleData.newPlayerGuide == null || GameGlobal.Data.roleData.newPlayerGuide.Count == 0)
        {//要区分开判断
            return false;
        }
        guideId = (int)(0.01f * guideId);
        int maxGuide = GameGlobal.Data.roleData.newPlayerGuide.Max();
        return guideId >= maxGuide;
    }

    //夜天来
    public void YTLGuideHandle(int npcDialogID)
    {
        // After NPC dialog 125 continues the YTL chain: after 14602 it starts 14603, after 14512
        // it starts 14513. Each marker is cleared so the follow-up starts only once.
        if (npcDialogID == 125 && GameGlobal.Data.roleData.newPlayerGuide != null)
        {
            if (haveDoneYTLActi == TaskYTLGuidID14602)
            {
                UISystem.SwitchRoot(false);
                StartAGuide(TaskYTLGuidID14603);
                haveDoneYTLActi = 0;
            }
            else if (tempGuidDone14512 == ytlGuidID14512)
            {
                StartAGuide(ytlGuidID14513);
                UISystem.SwitchRoot(false);
                tempGuidDone14512 = 0;
            }
        }
    }

    //夜天来
    public bool IsInFirstGuide()
    {
        // True while 2001 runs, and also when there is no role or no guide list yet.
        if (CurrentGuideId != taskSectionGuideID)
        {
            if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.newPlayerGuide == null)
            {
                return true;
            }
        }
        return CurrentGuideId == taskSectionGuideID;
    }
    //夜天来
    public void GuideTaskSection()
    {
    }

    //点击引导地图后自动请求服务器SKIP
    internal void PlayClickFirstGuide()
    {
        // Tapping the map during 2001 marks it as done, ends it and starts auto pathing for task
        // 1000 if that task is in progress.
        if (CurrentGuideId == taskSectionGuideID)
        {
            GuideSkip(taskSectionGuideID);
            StartAGuide(-1);
            for (int i = 0; i < GameGlobal.Data.roleData.TaskDataList.Count; i++)
            {
                if (GameGlobal.Data.roleData.TaskDataList[i].DoingTaskID == firstTask)
                {
                    TaskManager.shared.StartTaskAutoFindRoad(TaskClasses.Main, firstTask);
                    break;
                }
            }
        }
    }

    internal void PlayAgainAnim()
    {
        // Replays the frame animation during 2001 at most once per second of real time.
        if (CurrentGuideId == taskSectionGuideID)
        {
            if (Time.realtimeSinceStartup - cdClickTime < 1)
            {
                return;
            }
            playFrameAnim();
            cdClickTime = Time.realtimeSinceStartup;
        }
    }
    //宠物相关第一次抓蛋引导或者宠物面板引导
    public void CheckFirstPetGuide()
    {
        // With group 70 not done, exactly one pet and no pet id, raises firstGetPet. If
        // GainPetTicks is negative, group 71 is not done and no view is open, it also raises
        // firstOpenPetPanel.
        if (GameGlobal.Data.roleData.newPlayerGuide != null && !GameGlobal.Data.roleData.newPlayerGuide.Contains(petEggGuideID / 100)
            && GameGlobal.Data.roleData.PetClientList != null && GameGlobal.Data.roleData.PetClientList.Count == 1
            && GameGlobal.Data.roleData.PetDbID <= 0)
        {//判断是否需要弹抓蛋引导
            ConditionChanged(GuideCondition.firstGetPet, 0);
            if (GameGlobal.Data.roleData.GainPetTicks < 0 && !GameGlobal.Data.roleData.newPlayerGuide.Contains(petMainPanelGuide / 100))
            {
                UIFramework.UIType curV = UISystem.GetCurrentView();
                if (curV == null)
                {
                    ConditionChanged(GuideCondition.firstOpenPetPanel, 1);
                }
            }
        }
    }

    /// <summary>
    /// True for pet egg ids already started as compulsory steps; see compelGuideList.
    /// </summary>
    public bool CheckCanFirstGuide(int gid)
    {
        if (compelGuideList.Contains(gid))
        {
            return true;
        }
        return false;
    }
    //强引导顶掉自动打怪/宠物自动训练
    internal bool GuideAndStopBarTask()
    {
        // True while a step of the pet egg group (70) runs.
        if (CurrentGuideId / 100 == petEggGuideID / 100)
        {
            return true;
        }
        return false;
    }


    private bool ISskipPetMainPanelGuide(int gid)
    {
        //判断是否跳过宠物面板引导
        if (gid == 7101 || gid == 7102)   //ID 7001的下一步
        {
            // 7101 and 7102 are redundant once group 70 is done; group 71 is then marked as done
            // and the start is ended.
            if (GameGlobal.Data.roleData.newPlayerGuide != null && GameGlobal.Data.roleData.newPlayerGuide.Contains(petEggGuideID / 100))
            {
                GuideSkip(petMainPanelGuide);
                return true;
            }
        }
        return false;
    }

    private void SavePetMainGuide(int groupID)
    {
        if (groupID == 70)
        {
            GuideSkip(petMainPanelGuide);
        }
    }
    /// <summary>
    /// Centres clickRect on the main UI pet icon. The position comes from GetPosByRectransform type
    /// 1, which is measured from the top-right corner, so it lines up when the node's centerNormal
    /// is (1,1). If the icon is missing, the table rect is kept.
    /// </summary>
    public Rect GetPetGuidePos(Rect rect)
    {

        GameObject content = UISystem.GetUIObjectByUIType(UIFramework.UIType.MainUI);
        if (null != content)
        {
            Transform trPet = content.transform.Find("RightIconBox/Box/Pet");
            if (null != trPet)
            {
                Vector2 pos = GetPosByRectransform(trPet, 1);
                rect.x = pos.x - rect.width / 2;
                rect.y = pos.y - rect.height / 2;
                return rect;
            }
        }
        return rect;
    }
    /// <summary>
    /// True only when the main UI Smithy icon exists and is active.
    /// </summary>
    public bool IsZhuZhaoOpen()
    {
        GameObject content = UISystem.GetUIObjectByUIType(UIFramework.UIType.MainUI);
        if (null != content)
        {
            Transform trPet = content.transform.Find("RightIconBox/Box/Smithy");
            if (null != trPet)
            {
                return trPet.gameObject.activeSelf;
            }
        }
        return false;
    }

    /// <summary>
    /// Laba group steps only run inside LabaView; anywhere else the step's group is marked as done
    /// and the start is ended.
    /// </summary>
    private bool IsNeedStopLabaGuide(int gid)
    {
        if (gid / 100 == labaGuideID / 100)
        {
            UIFramework.UIType curType = UISystem.GetCurrentView();
            if (curType != null && curType == UIFramework.UIType.LabaView)
            {
                return false;
            }
            GuideSkip(gid);
            return true;
        }
        return false;
    }

    /// <summary>
    /// During the 12006 step, asks the bag view to refresh.
    /// </summary>
    public void IsInShizhuangGuide()
    {
        if (CurrentGuideId == shizhaungGuideID)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_PackViewRefreshGROUP_UI);
        }
    }

    static int huiXieGuideID = 13000;
    static int shizhaungGuideID = 12006;
    /// <summary>
    /// 判断是否是pk界面或者惩罚界面
    /// </summary>
    /// <returns></returns>
    public static bool IsCanSkipPKView()
    {
        // True for group 120 ids above 12001 while any non-zero view is on top.
        if (CurrentGuideId / 100 == shizhaungGuideID / 100 && CurrentGuideId > 12001)
        {//判断所有从12001开始及以后
            UIType uiv = UISystem.GetCurrentView();
            if (uiv != null && uiv.indexId != 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Static because hideOrShow compares against these groups; labaGuideID can be replaced by
    /// InitParams.
    /// </summary>
    static int petEggGuideID = 7001;
    static int labaGuideID = 4101;//测试的腊八引导，以此id为准。



    //模拟进入引导延迟
    Dictionary<int, float> delayEnterIDS = new Dictionary<int, float>();
    /// <summary>
    /// Ids whose delayed start has already been used this session, cleared by the chuangjue scene
    /// load.
    /// </summary>
    List<int> alreadyDelayIDS = new List<int>();

    /// <summary>
    /// Hides the root and blocks the id through isInCDTime until the timer fires after
    /// delayEnterIDS[gid] seconds. The timer then starts the id again, which this time skips the
    /// delay because of alreadyDelayIDS, and disposes itself.
    /// </summary>
    private void DelayStartGuide(int gid)
    {
        isInCDTime.Add(gid);
        root.gameObject.SetActive(false);
        int tempGid = gid;
        NKTimer timer = new NKTimer("DelayEnterGuide");
        timer.Interval = TimeSpan.FromSeconds(delayEnterIDS[gid]);
        timer.Tick += new DispatcherTimerEventHandler((sender, args) =>
        {
            isInCDTime.Remove(tempGid);
            StartAGuide(tempGid);

            timer.Dispose();
            timer = null;
        });
        timer.Start();
    }
    /// <summary>
    /// 9001 with a horse already owned is marked as done and not shown.
    /// </summary>
    public bool IsHaveHourse(int gid)
    {
        if (gid == hourseGuidID && GameGlobal.Data.roleData.HorseDbID > 0)
        {
            GuideSkip(hourseGuidID);
            return true;
        }
        return false;

    }

    /// <summary>
    /// True for a team member who is not the leader while group 170 is not done.
    /// </summary>
    public bool IsCanTeamGuide()
    {
        if (TeamManager.IsHasTeam() && !TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID)
            && GameGlobal.Data.roleData.newPlayerGuide != null && !GameGlobal.Data.roleData.newPlayerGuide.Contains(teamGuide / 100))
        {//如果有队伍 并且不是队长   随从子队长
            return true;
        }
        return false;
    }
    private int hourseGuidID = 9001;
    private int teamGuide = 17001;
    private int teamFollowGuide = 17002;
    /// <summary>
    /// Steps that CanMainUITriggerGuide only allows with no view open.
    /// </summary>
    private List<int> MainUICompelGuideS = new List<int>() { 13000, 14001, 15001 };
    private int guildId = 10001;
    /// <summary>
    /// Any group 170 step while already following the leader is marked as done and not shown.
    /// </summary>
    private bool IsNeedSkipTeamGuide(int gid)
    {
        if (gid / 100 == teamFollowGuide / 100 && TeamManager.IsHasTeam() && TeamManager.IsFollowLeader())
        {
            GuideSkip(gid);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Centres clickRect on the follow-leader button. The type 2 position is measured from the
    /// middle of the left edge, so it lines up when the node's centerNormal is (0, 0.5).
    /// </summary>
    public Rect GetTeamFollowGuidePos(Rect rect)
    {

        GameObject content = UISystem.GetUIObjectByUIType(UIFramework.UIType.MainUI);
        if (null != content)
        {
            Transform followTG = content.transform.Find("SideBox/Component/Team/Members/Btns(Clone)/FollowLeaderBtn");
            if (null != followTG)
            {
                Vector2 pos = GetPosByRectransform(followTG, 2);
                rect.x = pos.x - rect.width / 2;
                rect.y = pos.y - rect.height / 2;
                return rect;
            }
        }
        return rect;
    }
    /// <summary>
    /// On a team change during 17002, a member not yet following gets the step laid out again so
    /// the hole tracks the button; anyone else ends it and marks it as done. The YTL leader check
    /// runs in every case.
    /// </summary>
    public void TeamInfoChange()
    {
        if (CurrentGuideId == teamFollowGuide)
        {
            if (TeamManager.IsHasTeam() && !TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID) && !TeamManager.IsFollowLeader())
            {
                StartAGuide(teamFollowGuide);
            }
            else
            {
                StartAGuide(-1);
                GuideSkip(teamFollowGuide);
            }
        }
        CheckYTLGuide();
    }



    private RectTransform _canvasNormal;
    /// <summary>
    /// 17001 uses a different frame sprite; every other id loads guide_frame_1 again, but only when
    /// another sprite is set, which avoids loading it each step.
    /// </summary>
    public void HideLeft(int gid)
    {
        if (gid == 17001)
        {//组队按钮高亮框特殊处理
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_frame_1, "common", "jujik02", false);
        }
        else
        {
            if (img_frame_1.sprite != null)
            {
                if (img_frame_1.sprite.name != "guide_frame_1")
                {
                    MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_frame_1, "common", "guide_frame_1", false);
                }
            }
        }
    }
    /// <summary>
    /// During group 170 raises the haveTeam condition so the team chain can go on.
    /// </summary>
    public void CheckTeamGuide()
    {
        if (CurrentGuideId / 100 == teamGuide / 100)
        {
            ConditionChanged(GuideCondition.haveTeam, 1);
        }
    }
    /// <summary>
    /// Ends 17002 and marks it as done unless the player is a team member who is following the
    /// leader.
    /// </summary>
    public void StopTeamGuide()
    {
        if (CurrentGuideId == teamFollowGuide)
        {
            if (TeamManager.IsHasTeam() && !TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID) && TeamManager.IsFollowLeader())
            {
            }
            else
            {
                StartAGuide(-1);
                GuideSkip(teamFollowGuide);
            }
        }
    }

    //判断一些状态下对应的界面打开不许触发强引导
    private bool CanMainUITriggerGuide(int guideID)
    {
        if (MainUICompelGuideS.Contains(guideID))
        {
            UIType curType = UISystem.GetCurrentView();
            if (curType != null)
            {//打开了界面不许触发强引导
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Group 100 with a faction already joined is marked as done and not shown.
    /// </summary>
    private bool IsHaveGuild(int gid)
    {
        if (gid / 100 == guildId / 100 && GameGlobal.Data.roleData.Faction > 0)
        {
            GuideSkip(gid);
            return true;
        }
        return false;
    }
    public void PKStart()
    {
    }
    public void PKEnd()
    {
    }

    private bool PKandGuideHandle(int gid)
    {
        return false;
    }

    /// <summary>
    /// Shifts a centre-based local point so that it is measured from the top-right corner of this
    /// rect; for example, on 1280x720 the centre (0, 0) becomes (-640, -360).
    /// </summary>
    public Vector2 ChangeAnchors(Vector2 pos)
    {
        return new Vector2()
        {
            x = (pos.x - selfRect.rect.width / 2),
            y = (pos.y - selfRect.rect.height / 2)
        };
    }
    /// <summary>
    /// Shifts only x by half the width, measuring from the left edge while keeping y centre-based.
    /// </summary>
    public Vector2 ChangeAnchors2(Vector2 pos)
    {
        return new Vector2()
        {
            x = (pos.x + selfRect.rect.width / 2),
            y = pos.y
        };
    }
    /// <summary>
    /// Converts the transform's world position to a screen point and then to a local point in root.
    /// anchorType 1 or 2 chooses the conversion; any other value returns (0, 0).
    /// </summary>
    public Vector2 GetPosByRectransform(Transform rt, int anchorType)
    {
        Vector2 temp = (Vector2)MainGame.currentMainGame.UICamera.WorldToScreenPoint(rt.position);
        Vector2 locaPos = new Vector2();
        RectTransformUtility.ScreenPointToLocalPointInRectangle(root.GetComponent<RectTransform>(), temp, MainGame.currentMainGame.UICamera, out locaPos);
        Vector2 pos = new Vector2();
        if (anchorType == 1)
        {
            pos = ChangeAnchors(locaPos);
        }
        else if (anchorType == 2)
        {
            pos = ChangeAnchors2(locaPos);
        }

        return pos;
    }

    private void SetAnchor()
    {

    }

    public void CheckHuiXieGuide()
    {
    }

    #region 骑乘引导
    /// <summary>
    /// Sets isCanRideGuide when the count of any ride fragment reaches its entry in rideLimit, and
    /// raises firstGetRides either way unless group 90 is already done.
    /// </summary>
    public void CheckRideGuide()
    {
        isCanRideGuide = false;
        //判断宠物引导是否进行了骑乘引导
        int groupGuideID = hourseGuidID / 100;
        if (GameGlobal.Data.roleData.newPlayerGuide == null)
        {
            GameGlobal.Data.roleData.newPlayerGuide = new List<int>();
        }
        if (GameGlobal.Data.roleData.newPlayerGuide.Contains(groupGuideID))
        {
            return;
        }
        //数据缓存，避免重复配表，提升效率
        if (rideLimit.Count == 0)
        {
            // Fills rideLimit once from horse data ids 1 to 8. In the first '|' part of Unlock,
            // field 1 after ':' is the key and field 2 is the value; a shorter entry throws.
            for (int tempRideable = 1; tempRideable < 9; tempRideable++)
            {//少于9级不可以骑乘
                HouseData houseData = GlobalMethod.GetHouseDataByID(tempRideable);
                int tempQulifty = int.Parse(houseData.Unlock.Split('|')[0].Split(':')[2]);
                int tempLevel = int.Parse(houseData.Unlock.Split('|')[0].Split(':')[1]);
                rideLimit[tempLevel] = tempQulifty;
            }
        }

        for (int i = 0; i < rideFragmentID.Length; i++)
        {
            int itemCode = rideFragmentID[i];
            int lightNum = GameGlobal.GetTotalGoodsCountByID(itemCode);
            if (lightNum > 0)
            {
                int targetNum = rideLimit[itemCode];
                if (lightNum >= targetNum)
                {
                    isCanRideGuide = true;
                    ConditionChanged(GuideCondition.firstGetRides, -1);
                    return;
                }
            }
        }
        ConditionChanged(GuideCondition.firstGetRides, -1);
    }
    private int[] rideFragmentID = new int[] { 30001001, 30001004, 30001111, 30001112, 30001113, 30001114 };
    private Dictionary<int, int> rideLimit = new Dictionary<int, int>();
    #endregion
    #region 战斗引导
    /// <summary>
    /// Stored in the guide list as -100 itself, not divided by 100 like the other ids.
    /// </summary>
    public int battleGuideID = -100;
    /// <summary>
    /// Shows the battle guide for the skill and monster unless -100 is already in the guide list.
    /// </summary>
    public void CheckBattleGuide(int skillID, int monsterID)
    {
        if (GameGlobal.Data.roleData.newPlayerGuide != null && GameGlobal.Data.roleData.newPlayerGuide.Contains(battleGuideID))
        {//多重保险，都检查下
            return;
        }
        if (null != UIManager.Instance.BattleGuide)
        {
            UIManager.Instance.BattleGuide.Show(skillID, monsterID);
        }
    }

    public void SetBattleGuideDone()
    {
        GameGlobal.Data.roleData.newPlayerGuide.Add(battleGuideID);
        GameNetworkManager.SaveGuideStepToServer(battleGuideID);
    }
    public bool isCanRideGuide = false;
    #endregion

    //夜天来 topk
    int teamYTLGuidID14501 = 14501;
    int teamYTLGuidID14503 = 14503;
    int teamYTLGuidID14504 = 14504;
    int teamYTLGuidID14505 = 14505;
    int teamYTLGuidID14507 = 14507;
    int teamYTLGuidID14508 = 14508;

    int ytlLeaderGuidID14601 = 14601;
    int TaskYTLGuidID14602 = 14602;
    int TaskYTLGuidID14603 = 14603;
    int TaskYTLGuidID14604 = 14604;

    int teamYTLGuidIDAutoMatch = 14701;
    int teamYTLGuidIDCancelAuto = 14702;

    /// <summary>
    /// Count of auto-matching teams found by SetYTLMember; -1 when not counted.
    /// </summary>
    int YTLmemeberS = -1;


    int ytlGuideID = 14101;
    int ytlGuideID3 = 14103;

    int ytlGuidID14511 = 14511;
    int ytlGuidID14512 = 14512;
    int ytlGuidID14513 = 14513;

    /// <summary>
    /// A team leader with more than two members who has not done group 146 raises the YTLTeam
    /// condition with 3.
    /// </summary>
    public void CheckYTLGuide()
    {
        if (GameGlobal.Data.roleData.newPlayerGuide == null)
        {
            return;
        }
        if (!GameGlobal.Data.roleData.newPlayerGuide.Contains(ytlLeaderGuidID14601 / 100)
            && TeamManager.IsHasTeam() && TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID)
            && GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.TeamRoles.Count > 2)
        {
            ConditionChanged(GuideCondition.YTLTeam, 3);
        }
    }

    private int haveDoneYTLActi = 0;
    private int isDoneYTLTeamGuideID = 0;

    private int isDoneYTLTeamGuideID14508 = 0;
    private int tempGuidDone14512 = 0;
    /// <summary>
    /// Static so IsPlaying2 can read it. Non-zero from the start of 14512 until a 145/146 save,
    /// step 14604, or a periodic check above level 35 clears it.
    /// </summary>
    public static int checkGuidDone14512 = 0;//断网的时候状态不变，引导无法进麻烦弹界面的时候再赋值

    /// <summary>
    /// Records markers for the YTL steps as they start. 14505 adds group 145 and 14602 and 14512
    /// add their groups only locally, without a server save; 14508 and 14802 are only noted for
    /// later calls.
    /// </summary>
    private void TempSaveTeamYTLGuide(int guideID)
    {
        if (teamYTLGuidID14505 == guideID)
        {
            GameGlobal.Data.roleData.newPlayerGuide.Add(teamYTLGuidID14505 / 100);
        }
        if (guideID == 14602)
        {
            haveDoneYTLActi = 14602;
            LocalSaveGuidID(14602);
        }
        if (guideID == ytlGuidID14512)
        {//必须得开启一刀副本的界面有监测需求
            checkGuidDone14512 = 14512;
            tempGuidDone14512 = ytlGuidID14512;
            LocalSaveGuidID(14512);
        }
        if (guideID == teamYTLGuidID14508)
        {
            isDoneYTLTeamGuideID14508 = teamYTLGuidID14508;
        }
        if (guideID == ytlGuideID14802)
        {
            isDoneYTLGuide14802 = ytlGuideID14802;
        }

    }

    /// <summary>
    /// A leader who already has the YTL task gets groups 145 and 146 saved, and the start is ended.
    /// </summary>
    private bool CheckYTLTask(int guideID)
    {
        if (guideID == ytlLeaderGuidID14601 || guideID == TaskYTLGuidID14603)
        {
            if (TeamManager.IsHasTeam() && TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID))
            {
                TaskNode taskNode = TaskManager.GetTaskNode(TaskClasses.YTLTask, 0);
                if (taskNode != null)
                {
                    SaveGuideID(teamYTLGuidID14501);
                    SaveGuideID(ytlLeaderGuidID14601);
                    return true;
                }
            }
        }
        return false;
    }
    // topk  14501 14503
    public void GetYTLTaskCheckGuide()
    {
        // Running the task check for 14601 saves both groups when the leader holds the task, then
        // ends the step in any case.
        if (CurrentGuideId == ytlLeaderGuidID14601)
        {
            CheckYTLTask(ytlLeaderGuidID14601);
            StartAGuide(-1);
        }
    }

    /// <summary>
    /// Return codes: 0 for any other id, 1 for 14501 without a team, 2 for a team member, 3 for a
    /// leader, who also gets group 145 recorded.
    /// </summary>
    private int BreakConnetYTLHandle(int guideID)
    {
        if (guideID == teamYTLGuidID14501)
        {
            if (TeamManager.IsHasTeam())
            {
                if (TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID))
                {
                    TempSaveTeamYTLGuide(teamYTLGuidID14505);
                    return 3;
                }
                else
                {
                    return 2;
                }
            }
            else
            {
                return 1;
            }
        }
        return 0;
    }
    //如果队里任务完成已经开头了。人还在的时候保存引导ID
    private void CheckSaveYTLTeamguide(int gid)
    {
        // Only group 146 matches. It saves groups 146 and 145 to the server and locally, then
        // clears every YTL progress marker except checkGuidDone14512.
        if (gid == ytlLeaderGuidID14601 / 100)
        {
            GameNetworkManager.SaveGuideStepToServer(gid);
            GameNetworkManager.SaveGuideStepToServer(teamYTLGuidID14501 / 100);
            LocalSaveGuidID(teamYTLGuidID14501);
            LocalSaveGuidID(ytlLeaderGuidID14601);
            haveDoneYTLActi = 0;
            isDoneYTLTeamGuideID = 0;
            YTLmemeberS = -1;
            tempGuidDone14512 = 0;
            isDoneYTLTeamGuideID14508 = 0;
        }
    }
    /// <summary>
    /// Match type 101 with auto match goes to 14505 and without it to 14701; any other type goes to
    /// 14702 with auto match and to 14503 without it.
    /// </summary>
    private void CheckYTLTarget()
    {
        if (GameGlobal.Data.CurrentTeamData.MatchType == 101)
        {
            if (GameGlobal.Data.CurrentTeamData.AutoMatch == 1)
            {
                StartAGuide(teamYTLGuidID14505);
            }
            else
            {
                StartAGuide(teamYTLGuidIDAutoMatch);
            }
        }
        else
        {
            if (GameGlobal.Data.CurrentTeamData.AutoMatch == 1)
            {
                StartAGuide(teamYTLGuidIDCancelAuto);
            }
            else
            {
                StartAGuide(teamYTLGuidID14503);
            }
        }
    }

    public bool GuideClickYTL()
    {
        if (CurrentGuideId / 100 == 145)
        {//是异天来引导
            return true;
        }
        return false;
    }

    /// <summary>
    /// Group 146 steps need a team leader; anyone else ends the guide here.
    /// </summary>
    private bool CheckActivityGuid(int gid)
    {
        if (gid / 100 == ytlLeaderGuidID14601 / 100)
        {
            if (!TeamManager.IsHasTeam() || !TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID))
            {
                StartAGuide(-1);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 14604 clears checkGuidDone14512 and is dropped unless the player leads a team of at least 3;
    /// otherwise all views are closed before it starts.
    /// </summary>
    private bool CheckGetYTLTaskGuid(int gid)
    {
        if (gid == 14604)
        {
            checkGuidDone14512 = 0;
            if (!TeamManager.IsHasTeam() || !TeamManager.IsLeader(GameGlobal.Data.roleData.RoleID) || GameGlobal.Data.CurrentTeamData.TeamRoles.Count < 3)
            {
                return true;
            }
            UISystem.PopAllView();
            CheckSaveYTLTeamguide(TaskYTLGuidID14604);
        }
        return false;
    }

    /// <summary>
    /// Once 14508 has been reached, marks groups 145 and 146 as done on the server and clears the
    /// markers.
    /// </summary>
    public void RecordGuideID145()
    {
        if (isDoneYTLTeamGuideID14508 == teamYTLGuidID14508)
        {
            GameGlobal.Data.roleData.newPlayerGuide.Add(145);
            GameNetworkManager.SaveGuideStepToServer(145);
            GameGlobal.Data.roleData.newPlayerGuide.Add(146);
            GameNetworkManager.SaveGuideStepToServer(146);
            isDoneYTLTeamGuideID14508 = 0;
            checkGuidDone14512 = 0;
        }
    }

    private bool CheckYTLTeammember(int gid)
    {
        if (teamYTLGuidID14507 == gid)
        {
            if (TeamManager.IsHasTeam())
            {
                CheckYTLTarget();
                return true;
            }
            else
            {
                isDoneYTLTeamGuideID = teamYTLGuidID14507;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs only after 14507 was requested without a team, and only for match type 101 results.
    /// Three or more auto-matching teams lead to 14508, fewer to 14507 again; the marker is cleared
    /// either way.
    /// </summary>
    public void SetYTLMember(SearchTeamData st)
    {
        YTLmemeberS = -1;
        if (isDoneYTLTeamGuideID == teamYTLGuidID14507)
        {
            if (st.MatchType == 101)
            {
                YTLmemeberS = 0;
                if (st != null && st.TeamDataList != null)
                {
                    for (int i = 0; i < st.TeamDataList.Count; i++)
                    {
                        if (st.TeamDataList[i].AutoMatch == 1)
                        {
                            YTLmemeberS += 1;
                        }
                    }
                }

                if (YTLmemeberS >= 3)
                {
                    StartAGuide(teamYTLGuidID14508);
                }
                else
                {
                    StartAGuide(teamYTLGuidID14507);
                }
            }
            isDoneYTLTeamGuideID = 0;
        }
    }

    private List<int> haveRecord = new List<int>();
    private int ytlGuideID14801 = 14801;
    private int ytlGuideID14802 = 14802;
    public int tianMingGuideID4200 = 4200;
    private int guideID5002 = 5002;
    private int guideID9002 = 9002;
    /// <summary>
    /// Adds the group to the local list only; the server is not told.
    /// </summary>
    private void LocalSaveGuidID(int gid)
    {
        int newGid = gid / 100;
        if (!GameGlobal.Data.roleData.newPlayerGuide.Contains(newGid))
        {
            GameGlobal.Data.roleData.newPlayerGuide.Add(newGid);
        }
    }


    float timeCheck = 60;
    float tempTime = 0;
    int isDoneYTLGuide14802 = 0;
    /// <summary>
    /// Runs the YTL check every 30th frame.
    /// </summary>
    private void HandleException()
    {
        if (Time.frameCount % 30 == 0)
        {
            CheckYTLWeakGuid();
        }
    }
    public int isYTLConditionOK = 0;
    /// <summary>
    /// Raises YTLWeakGuide once each time the state turns on: group 146 done, group 148 not done
    /// and a level between 31 and 39. Any blocking case resets isYTLConditionOK so a later match
    /// fires again.
    /// </summary>
    private void CheckYTLWeakGuid()
    {
        if (!GameGlobal.IsRoleExist())
            return;
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.Level > 35
            && checkGuidDone14512 != 0)
        {
            checkGuidDone14512 = 0;
        }
        // tempTime counts down by 1 per check, so the 60 set by CheckYtlTime blocks about 60
        // checks, which is 1800 frames.
        if (tempTime > 0)
        {
            tempTime--;
            if (isYTLConditionOK != 0)
            {
                isYTLConditionOK = 0;
            }
            return;//时间未到
        }
        // Above level 40 or TransTruns 5, group 148 is marked as done instead of being offered.
        if (GameGlobal.Data.roleData != null && (GameGlobal.Data.roleData.TransTruns > 5 || GameGlobal.Data.roleData.Level > 40))
        {
            if (GameGlobal.Data.roleData.newPlayerGuide != null
                && !GameGlobal.Data.roleData.newPlayerGuide.Contains(ytlGuideID14801 / 100))
            {
                GuideSkip(ytlGuideID14801);
            }
            if (isYTLConditionOK != 0)
            {
                isYTLConditionOK = 0;
            }
            return;
        }
        TaskData stTask = TaskManager.GetTaskData(TaskClasses.YTLTask, 0);
        if (stTask != null)
        {//队伍任务还在
            if (isYTLConditionOK != 0)
            {
                isYTLConditionOK = 0;
            }
            return;
        }
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.newPlayerGuide != null &&
            GameGlobal.Data.roleData.newPlayerGuide.Contains(ytlLeaderGuidID14601 / 100) //通用任务引导过了
            && !GameGlobal.Data.roleData.newPlayerGuide.Contains(ytlGuideID14801 / 100)
            && GameGlobal.Data.roleData.Level > 30
            && GameGlobal.Data.roleData.Level < 40)
        {
            if (isYTLConditionOK != 1)
            {
                isYTLConditionOK = 1;
                ConditionChanged(GuideCondition.YTLWeakGuide, 1);
            }
            return;
        }

        isYTLConditionOK = 0;
    }

    //夜天来 活动数据请求的时候判断的时间
    public void CheckYtlTime()
    {
        // After 14802 has run, starts the cooldown counted down in CheckYTLWeakGuid.
        if (isDoneYTLGuide14802 == ytlGuideID14802)
        {
            tempTime = timeCheck;
            isDoneYTLGuide14802 = 0;
            if (isYTLConditionOK != 0)
            {
                isYTLConditionOK = 0;
            }
        }
    }

    //夜天来
    public void CheckTianMingGuide(int ClickNpcID, TaskNode taskNode)
    {
        // Clicking NPC 1107 while it is the target of task 1071 or 1082 starts guide 4200.
        if (ClickNpcID == 1107 && taskNode.DestNPC == 1107)
        {
            if (taskNode.ID == 1071 || taskNode.ID == 1082)
            {
                StartAGuide(tianMingGuideID4200);
                UIManager.Instance.SetGuideTransformNormal();
            }
        }
    }

    /// <summary>
    /// Compares the group (id / 100) with the stored list; the list must not be null once a role
    /// exists.
    /// </summary>
    public bool IsDidGuide(int guideID)
    {
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.newPlayerGuide.Contains(guideID / 100))
        {
            return true;
        }
        return false;
    }
    //随身征途任务结束
    public int chengdiGuideID = -20000;
    /// <summary>
    /// Finishing a task of class 14 records the group of -20000, which is -200, once.
    /// </summary>
    private void TaskComplete(int TaskId)
    {
        TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(TaskId);
        if (taskNode != null && taskNode.TaskClass == 14 && !IsDidGuide(this.chengdiGuideID))
        {
            SaveGuideID(chengdiGuideID);
        }
    }

    /// <summary>
    /// Adds the group and tells the server, without checking whether it is already in the list.
    /// </summary>
    private void SaveGuideID(int gid)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        int groupGuideID = gid / 100;
        if (GameGlobal.Data.roleData.newPlayerGuide == null)
        {
            GameGlobal.Data.roleData.newPlayerGuide = new List<int>();
        }
        GameGlobal.Data.roleData.newPlayerGuide.Add(groupGuideID);
        GameNetworkManager.SaveGuideStepToServer(groupGuideID);
    }
    /// <summary>
    /// True while the hint view's message box is visible; LateUpdate ignores presses inside the
    /// hole during that time.
    /// </summary>
    public bool IsHintMaskOpen()
    {
        GameObject hintUI = UISystem.GetUIGameObject(UIFramework.UIType.HintMsg);
        if (null != hintUI)
        {
            GameObject msg = hintUI.transform.Find("prefab_msgBox").gameObject;
            if (null != msg && msg.activeInHierarchy)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Sends the start analytics event; -1 and 0 are always reported, so guide ends are logged too.
    /// </summary>
    public void ClickGuideHitPoint(int guideID)
    {
        if (!haveRecord.Contains(guideID) || guideID == -1 || guideID == 0)
        {
            NKBaseSDK.StartHitPoint("Guide", "StartGuide", "开始了引导ID：" + guideID);
        }
    }
    public void SkipGuideHitPoint(int guideID)
    {
        NKBaseSDK.StartHitPoint("Guide", "SkipGuide", "跳过了引导ID：" + guideID);
    }
}
