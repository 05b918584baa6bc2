/*
 * Runs two unlock popups and a particle scaling helper. FunOpenView shows the icon of a newly
 * unlocked system, picked by the player's occupation. It waits three seconds, or for an early
 * click, then clones the icon and flies it to a target button using one-shot NKTimers. It then
 * closes, clearing the SystemOpenManager flags and releasing the popup queue. FunTrailerView shows
 * at which level a feature opens, coloured by whether it is already open, and can close itself
 * after a delay. It also cycles skill animations on a loaded character, shrinking their effects
 * with ScaleParticles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UIFramework; using Spine.Unity;
using UnityEngine.UI;
using UnityEngine;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Enum;
using TeldeRia.Util;
using Spine;
using UnityEngine.EventSystems;
public class FunOpenView : BaseView
{
    GameObject bg;
    Text desTxt;
    Image funIcon;
    Image funIconBg;
    Text funTxt;
    Button closeBtn;
    /// <summary>
    /// Copied from the shown item's ID when the popup opens.
    /// </summary>
    int curId;
    /// <summary>
    /// Holds the pending three-second timer while the icon is on show; PlayMove sets it back to
    /// null, so clicks during the flight find no timer and do nothing.
    /// </summary>
    NKTimer currentTimer;
    /// <summary>
    /// Time the icon was last shown; ClickClose ignores clicks within half a second of it.
    /// </summary>
    float waitTime;
    SkeletonGraphic spine;
    SystemUnlockDataItem curopen;
    private void Awake()
    {
        bg = transform.Find("bg").gameObject;
        funIcon = transform.Find("bg/skeleton/functionBg/functionIcon").GetComponent<Image>();
        funIconBg = transform.Find("bg/skeleton/functionBg").GetComponent<Image>();
        LanguagesManager.Instance.OnLoadSprite(funIconBg.transform.Find("Image").GetComponent<Image>(), "mainui", "systemopen");
        closeBtn = transform.Find("closeBtn").GetComponent<Button>();
        spine = transform.Find("bg/skeleton").GetComponent<SkeletonGraphic>();
        waitTime = Time.time;
        closeBtn.onClick.AddListener(ClickClose);
    }

    void ClickClose()
    {
        // Ignores clicks in the first half second after showing, so the tap that led here cannot
        // skip the reveal at once.
        if (Time.time - waitTime > 0.5f)
        {
            if (currentTimer != null)
            {
                // Hands PlayMove to the pending timer as its end callback before disposing it, so
                // a click leads into the same fly-out path as the three-second tick.
                currentTimer.EndCallBack = PlayMove;
                currentTimer.Dispose();
            }
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        FunOpenContext self = context as FunOpenContext;
        curopen = self.curopen;
        // curopen has to be set before JundgeFunOpen runs, because that method reads it both for
        // the icon and for the flight target.
        JundgeFunOpen();
    }
    /// <summary>
    /// Exact, case-sensitive match against a fixed list of sprite names; a hit means the icon is
    /// loaded through LanguagesManager instead of MeltaZoLoadAysnMgr.
    /// </summary>
    public bool ContainWord(string spriteName)
    {
        string[] WordArray = new string[] {
        "NZ_bb","NZ_zc","NZ_jn","NZ_cw","NZ_gh","NZ_sz","NZ_ph", "NZ_zq", "NZ_shitu","NZ_sc","NZ_hd","NZ_fl","NZ_jiaoyi","NZ_hsc", "NZ_zt", "NZ_sjlb","NZ_rchd","NZ_gerenqiri","NZ_kuafuqiri","NZ_qirihuoyue","NZ_ji"    
        };
        foreach (string str in WordArray)
        {
            if (spriteName==str)
            {
                return true;
            }
        }
        return false;
    }
    void JundgeFunOpen()
    {
        bg.SetActive(true);
        SpineExt.Play(spine, true);
        SystemUnlockDataItem item = curopen;
        curId = item.ID;
        // Icons is indexed by the player's Occupation, so each class can have its own icon for the
        // same system.
        if (ContainWord(item.Icons[GameGlobal.Data.roleData.Occupation]))
        {
            LanguagesManager.Instance.OnLoadSprite(funIcon, "mainui", item.Icons[GameGlobal.Data.roleData.Occupation]);
        }
        else if (item.Icons[GameGlobal.Data.roleData.Occupation] == "NZ_shizhuang")
        {
            // These two names are not in the ContainWord list, but they still come from the mainui
            // atlas rather than item.Atlas.
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(funIcon, "mainui", "NZ_shizhuang");
        }
        else if (item.Icons[GameGlobal.Data.roleData.Occupation] == "NZ_shjn")
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(funIcon, "mainui", "NZ_shjn");
        }
        else
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(funIcon, item.Atlas, item.Icons[GameGlobal.Data.roleData.Occupation]);
        }

        //期望终点位置
        Vector3 endVct = SystemOpenManager.Instance.allSystemBtn[curopen.FlyPlace].transform.position;
        // By default the icon flies to the button at curopen.FlyPlace. For type-1 items with ID up
        // to 110, other than the role pack and guild buttons, the target is instead resolved
        // through the ordinal of the item's place.
        if (item.types == 1&&item.ID <= 110 && item.btn != "btn_rolePack"&& item.btn != "Guild")
        {
            // Counts entries with a nonzero place up to and including the one matching item.place.
            // For example, with places [0,3,5,7] and item.place 5 the ordinal is 2. If nothing
            // matches, it becomes the count of all nonzero places.
            int place = 0;
            for (var i = 0; i < SystemOpenManager.Instance.unlcokSystemList.Count; i++)
            {
                if (SystemOpenManager.Instance.unlcokSystemList[i].place != 0)
                {
                    place++;
                    if (SystemOpenManager.Instance.unlcokSystemList[i].place == item.place)
                    {
                        break;
                    }
                }
            }
            // The ordinal is first looked up among not-yet-open systems and then among unlocked
            // ones. If neither has it, endVct keeps the FlyPlace default.
            bool isFind = false;
            for (var i = 0; i < SystemOpenManager.Instance.notOpenSystem.Count; i++)
            {
                if (SystemOpenManager.Instance.notOpenSystem[i].place == place)
                {
                    endVct = SystemOpenManager.Instance.allSystemBtn[SystemOpenManager.Instance.notOpenSystem[i].FlyPlace].transform.position;
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                for (var i = 0; i < SystemOpenManager.Instance.unlcokSystemList.Count; i++)
                {
                    if (SystemOpenManager.Instance.unlcokSystemList[i].place == place)
                    {
                        endVct = SystemOpenManager.Instance.allSystemBtn[SystemOpenManager.Instance.unlcokSystemList[i].FlyPlace].transform.position;
                        break;
                    }
                }
            }
        }
        // Only types 1 and 5 announce the start of the move; other types skip that event.
        if (item.types == 1 || item.types == 5)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_SystemOpen_StartMove, curopen);
        }
        // Resets the click guard here, so the half-second block is measured from this showing.
        waitTime = Time.time;
        FunOpenViewArgs args = new FunOpenViewArgs();
        args.endVct = endVct;
        // A single tick after three seconds calls PlayMove with the target position in its args.
        NKTimer timer = new NKTimer("FunOpenView");
        timer.Interval = TimeSpan.FromSeconds(3);
        timer.Args = args;
        timer.Times = 1;
        timer.Tick = PlayMove;
        timer.Start();
        currentTimer = timer;
    }

    /// <summary>
    /// Starts the flight. It clones the icon background at the icon's screen position, hides the
    /// reveal, and ticks PlayTransform until the clone reaches endVct.
    /// </summary>
    private void PlayMove(object sender, System.EventArgs args)
    {
        NKTimer timer = sender as NKTimer;
        FunOpenViewArgs targs = args as FunOpenViewArgs;
        // Fallback close after 3.5 seconds. It carries no Args, so when it reaches
        // PlayTransformEndCallBack, targs is null there and that call only closes the view.
        NKTimer timer2 = new NKTimer("FunOpenView3");
        timer2.Interval = TimeSpan.FromSeconds(3.5);
        timer2.Times = 1;
        timer2.Tick = PlayTransformEndCallBack;
        timer2.Start();
        currentTimer = null;

        // Unity reports a destroyed view as null. If the view has gone, the clone is not made, but
        // the fallback timer above has already started.
        if (this == null)
        {
            return;
        }
        funIconBg.enabled = true;
        var funObj = GameObject.Instantiate(funIconBg.gameObject, this.transform);

        var fun_icon = funObj.transform.Find("functionIcon");

        // Re-centres the icon inside the clone and turns off any bone follower, so the copied icon
        // stays put instead of tracking the spine skeleton.
        if (fun_icon != null) {
            fun_icon.localPosition = Vector3.zero;
            fun_icon.localScale = Vector3.one;
            var bonef = fun_icon.GetComponent<BoneFollowerGraphic>();
            if (bonef != null) {
                bonef.enabled = false;
            }
        }
        // The clone's position is copied from funIcon, which is still valid after bg is hidden.
        bg.SetActive(false);
        funObj.transform.position = funIcon.transform.position;

        funObj.transform.Find("functionIcon/ui_dots").gameObject.SetActive(true);

        float tiaosu = 15;
        float speedX = (targs.endVct.x - funObj.transform.position.x) / tiaosu;
        float speedY = (targs.endVct.y - funObj.transform.position.y) / tiaosu;

        FunOpenViewArgs2 args2 = new FunOpenViewArgs2();
        args2.speedX = speedX;
        args2.speedY = speedY;
        args2.funObj = funObj;
        args2.startPos = funObj.transform.position;
        args2.endPos = targs.endVct;

        NKTimer timer2a = new NKTimer("FunOpenView2");
        timer2a.Interval = TimeSpan.FromSeconds(Time.deltaTime);
        timer2a.Args = args2;
        // The tick count is five per unit of distance, truncated; a distance of 10 gives 50 ticks.
        timer2a.Times = (int)(Vector2.Distance(targs.endVct, funObj.transform.position) * 5);
        timer2a.Tick = PlayTransform;
        timer2a.EndCallBack = PlayTransformEndCallBack;
        timer2a.Start();
    }
    /// <summary>
    /// Called once per tick. On each tick the object moves part of the remaining way to endPos, by
    /// the fraction CurrentTimes/Times.
    /// </summary>
    private void PlayTransform(object sender, System.EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        NKTimer timer = sender as NKTimer;
        FunOpenViewArgs2 targs = args as FunOpenViewArgs2;

        // When CurrentTimes equals Times, frame is 1 and the object sits exactly on endPos.
        float frame = timer.CurrentTimes / (float)timer.Times;
        float beframe = 1 - frame;
        targs.funObj.transform.position = beframe * targs.funObj.transform.position + targs.endPos * (frame);
        // The size shrinks linearly from 100 toward 72. With Times 50 and CurrentTimes 25, it is
        // 100 - 14 = 86 on both axes.
        targs.funObj.GetComponent<RectTransform>().sizeDelta = new Vector2(100 - 28.0f / timer.Times * timer.CurrentTimes, 100 - 28.0f / timer.Times * timer.CurrentTimes);

    }

    private void PlayTransformEndCallBack(object sender, System.EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        // Announces the system button before the clone is removed and the view closes.
        LogicEvnetSystem.Publish(LogicEventType.EVE_SystemOpen_ShowSystemBtn, curopen);
        NKTimer timer = sender as NKTimer;
        // Only the flight timer passes FunOpenViewArgs2; the fallback timer leaves targs null, so
        // nothing is destroyed on that path.
        FunOpenViewArgs2 targs = args as FunOpenViewArgs2;
        if (targs != null && targs.funObj != null)
        {
            GameObject.Destroy(targs.funObj);
        }

        CloseView();
    }
    /// <summary>
    /// Clears both SystemOpenManager flags and closes the view. It reports the popup as finished to
    /// UIPopupQueueManager, and unpauses the guide only if a guide is playing.
    /// </summary>
    private void CloseView()
    {
        SystemOpenManager.Instance.isOpening = false;
        SystemOpenManager.Instance.isPopUping = false;
        UISystem.CloseView(UIType.FunOpenView);
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.FunOpenView);
        if (GuideManager.IsPlaying() && GuideManager.Pause)
        {
            GuideManager.Pause = false;
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }
}

public class FunTrailerContext : BaseContext
{
    public int Level;
    public Action viewClose;
    public bool IsOpen;

    /// <summary>
    /// No close callback is given here, so FunTrailerView will not auto-close or notify anyone on
    /// exit.
    /// </summary>
    public FunTrailerContext(int level,  bool isOpen = false) : base(UIType.FunTrailerView)
    {
        Level = level;
        IsOpen = isOpen;
    }

    /// <summary>
    /// With viewClose set, the view closes after Timer seconds and calls viewClose from OnExit.
    /// </summary>
    public FunTrailerContext(int level, Action viewClose, bool isOpen = false) : base(UIType.FunTrailerView)
    {
        Level = level;
        this.viewClose = viewClose;
        IsOpen = isOpen;
    }
}
public class FunTrailerView : BaseView
{

    private Image funIcon;
    private Text desTxt;
    private Text functionTxt;
    private Text titleTxt;
    private Button closeBtn;
    private Button closeBtn2;
    private int funTrailerId;
    /// <summary>
    /// Hex colour strings passed to ChangeStrColor; green means the feature is already open, red
    /// means it is not.
    /// </summary>
    private readonly string RedColor = "ed4343";
    private readonly string GreenColor = "77E050";

    private bool isfunOpen;
    private Image functionBg;

    private Transform rolePoint;

    /// <summary>
    /// Starts at 5. Timer reads the SystemOpenDelayTime parameter only when this field is 0.
    /// </summary>
    private int timer = 5;
    private Action viewClose;

    private MeshRenderer picRenders;
    private LevelBeginItem curLvItem;
    private bool isPlay = false;
    private bool playStart = false;
    private Animator effectAnimator;

    private Animation anim;

    List<Transform> childslist = new List<Transform>();
    /// <summary>
    /// int.Parse throws if the parameter is not a whole number; an empty or missing parameter
    /// leaves the value unchanged.
    /// </summary>
    int Timer
    {
        get
        {
            if (timer == 0)
            {
                string systemParamConvertToString = GameGlobal.GetSystemParamByName("SystemOpenDelayTime");
                if (!string.IsNullOrEmpty(systemParamConvertToString))
                {
                    timer = int.Parse(systemParamConvertToString);
                }
            }
            return timer;
        }
    }
    void Awake()
    {
        rolePoint = base.transform.Find("body/rolePoint2");

        funIcon = base.transform.Find("body/funIcon").GetComponent<Image>();
        desTxt = base.transform.Find("body/FunctionWord/FunctionDes").GetComponent<Text>();
        titleTxt = base.transform.Find("body/FunctionTitle").GetComponent<Text>();
        functionTxt = base.transform.Find("body/FunctionWord/FunctionTitle").GetComponent<Text>();
       
        closeBtn = base.transform.Find("BtnClose").GetComponent<Button>();
        closeBtn2 = base.transform.Find("BtnBg").GetComponent<Button>();

        functionBg = base.transform.Find("body/funIconBg").GetComponent<Image>();

        picRenders = base.transform.Find("body/funIcon/Camera/Quad").GetComponent<MeshRenderer>();

        closeBtn.onClick.AddListener(CloseView);
        closeBtn2.onClick.AddListener(CloseView);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        FunTrailerContext function = context as FunTrailerContext;

        SetFunction(function);

        this.AddFunctionEvent();

        this.StartShow();

        // The auto-close runs only for contexts built with a callback, and only if the field is
        // nonzero.
        if (viewClose != null && timer != 0)
        {
            SetDelayToClose();
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        DelFunctionEvent();
        // Runs after the exit events are removed, so the caller learns the view has closed no
        // matter which path closed it.
        if (viewClose != null)
        {
            viewClose();
        }
    }

    /// <summary>
    /// Copies the context into fields; Level is used as the LevelBeginItem id in StartShow.
    /// </summary>
    private void SetFunction(FunTrailerContext function)
    {
        funTrailerId = function.Level;
        isfunOpen = function.IsOpen;

        viewClose = function.viewClose;

    }

    private void AddFunctionEvent()
    {
    }

    private void DelFunctionEvent()
    {
    }

    private void StartShow()
    {
        LevelBeginItem curLvItem = DataTableManager.Get<ConfigLevelBegin>().GetLevelBeginById(funTrailerId);

        SetShowBase(curLvItem);

        LoadFunTrailerModel(curLvItem);

    }

    /// <summary>
    /// Runs every frame. It restarts the effect once its animator has run past one full cycle, and
    /// starts PlayDisplay once a model with an Animation is ready.
    /// </summary>
    void Update()
    {
        if (effectAnimator != null)
        {
            // Deactivating and re-activating rolePoint re-enables the Animator under it, so the
            // effect plays again from its start.
            if (effectAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
            {
                rolePoint.gameObject.SetActive(false);
                rolePoint.gameObject.SetActive(true);
            }
        }

        if (!isPlay)
        {
            return;
        }

        if (anim == null)
        {
            return;
        }
        if (playStart)
        {
            return;
        }

        // PlayDisplay sets playStart before it first yields, so only one coroutine is ever
        // started.
        StartCoroutine(PlayDisplay());
    }
    private void SetModelCamera()
    {

        Camera roleCamera = base.transform.Find("bg/funIcon/Camera").GetComponent<Camera>();
        // The orthographic size scales with the aspect ratio. At 16:9 it is 0.58427 × 1.7778 ×
        // 1.06 ≈ 1.101.
        float Weight_Height = (float)Screen.width / Screen.height;
        roleCamera.orthographicSize = 0.58426964f * Weight_Height * 1.06f;

    }
    private void SetDelayToClose()
    {
        StartCoroutine(DelayToClose());
    }

    /// <summary>
    /// Both closing paths turn fog back on after closing.
    /// </summary>
    private IEnumerator DelayToClose()
    {
        yield return new WaitForSeconds(Timer);

        UISystem.CloseView(UIType.FunTrailerView);

        RenderSettings.fog = true;
    }

    private void CloseView()
    {
        UISystem.CloseView(UIType.FunTrailerView);
        RenderSettings.fog = true;

        GlobalMethod.PlayUISound("ui_8", "ui");
    }
    /// <summary>
    /// Waits 0.2 seconds, then has the description's parent layout recompute its vertical input.
    /// </summary>
    private IEnumerator setdesLayout()
    {
        yield return new WaitForSeconds(0.2f);
        VerticalLayoutGroup layoutv = desTxt.transform.parent.GetComponent<VerticalLayoutGroup>();
        layoutv.CalculateLayoutInputVertical();

    }
    /// <summary>
    /// After a two-second wait it shrinks every skill effect, then loops Skill1 to Skill3 with
    /// Cstand queued after each, until isPlay turns false.
    /// </summary>
    private IEnumerator PlayDisplay()
    {
        playStart = true;
        yield return new WaitForSeconds(2f);
                  
        RoleActionPlayer playRoleActions = anim.gameObject.GetComponent<RoleActionPlayer>();
        // Adds ScaleParticles to each effect and its direct children. ScaleDize is set straight
        // after AddComponent, so Start, which runs later, applies 0.6 rather than the default.
        foreach (KeyValuePair<string,List<GameObject>> KV in playRoleActions.skillEffectDic) {
            for (int i = 0; i < KV.Value.Count; i++) {
                KV.Value[i].AddComponent<UIEffectOrder>();
                var sp = KV.Value[i].AddComponent<ScaleParticles>();
                sp.ScaleDize = 0.6f;
                if (KV.Value[i].transform.childCount > 0) {
                    for (int j = 0; j < KV.Value[i].transform.childCount; j++) {
                        var child = KV.Value[i].transform.GetChild(j).gameObject.AddComponent<ScaleParticles>();
                        child.ScaleDize = 0.6f;
                    }
                }
            }
        }

        // Waits one frame so the new components get their Awake before the first skill plays.
        yield return null;

        int skillIdx = 0;
        while (true)
        {
            if (isPlay == false) { break; }

            // The index wraps every three; for example, skillIdx 4 gives Skill2.
            string skillname = string.Format("Skill{0}", (skillIdx % 3) + 1);
            anim.CrossFade(skillname, 0.1f);
            anim.CrossFadeQueued("Cstand");
            
            
            // If a clip is missing, the wait is just one second.
            float cameraBackTime = 0f;
            if (anim[skillname] != null)
            {
                cameraBackTime = anim[skillname].length;
            }
            yield return new WaitForSeconds(cameraBackTime + 1);
            skillIdx++;

        }
    }

    private void SetShowBase(LevelBeginItem function)
    {
        desTxt.text = GameGlobal.GetLang(function.Title);
        titleTxt.text = GameGlobal.GetLang(function.Name);
        // Must run after titleTxt is set, because GetFunctionTxt puts titleTxt.text into its
        // message.
        functionTxt.text = GetFunctionTxt(function);
        functionBg.LoadSprite("funtrailer", function.bgPic, true, null, false);

        GlobalMethod.PlayNPCSound(function.Openmusic, false, "guide");
    }
    private string GetFunctionTxt(LevelBeginItem function)
    {
        string textStr = string.Format(GameGlobal.GetLang("{0}级开启({1}功能)"), function.NeedLevel, titleTxt.text);
        // isfunOpen comes from the context's IsOpen flag.
        string type = isfunOpen ? GreenColor : RedColor;
        return GlobalMethod.ChangeStrColor(textStr, type);
    }

    #region 加载模型
    private void LoadFunTrailerModel(LevelBeginItem modelInfo)
    {
    }
    /// <summary>
    /// Maps occupations 0 to 3 to a character bundle; any other value leaves resName unchanged.
    /// </summary>
    private void setmonsertNPCInfo1(ref int occpation, ref string resName)
    {
        occpation = GameGlobal.Data.CurrentSession.roleData.Occupation;
        switch (occpation)
        {
            case 0:
                resName = "zs.unity3d";
                break;
            case 1:
                resName = "fs.unity3d";
                break;
            case 2:
                resName = "gs.unity3d";
                break;
            case 3:
                resName = "am.unity3d";
                break;
        }
    }
    private void monsertNPCLoader1(int occpation, string resName)
    {
        GameObject go = new GameObject();
        // The callback captures the occupation and the holder object, so the completion step can
        // tag the role and set the holder's layer.
        MonsterNpcLoader loader = GameUtility.LoadNPC(go, resName, -1, (loader2, gobj) => { monsertNPCLoaderComplete1(occpation, loader2, gobj, go); });
        go.name = "MonsterNpcLoader";
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);

        go.transform.localScale = Vector3.one;

        // Records the occupation on the loader.
        loader.TagEx = occpation;
    }
    /// <summary>
    /// Places the loaded character under rolePoint, turned 180 degrees about Y and scaled by 50,
    /// and attaches a RoleActionPlayer with stand and attack clip names.
    /// </summary>
    void monsertNPCLoaderComplete1(int occupation, MonsterNpcLoader loader, GameObject gobj, GameObject gobjParent)
    {
        gobj.AddComponent<RoleShaderReLoad>();

        gobj.transform.SetParent(rolePoint);
        gobj.transform.localPosition = Vector3.zero;
        gobj.transform.localRotation = Quaternion.Euler(0, 180f, 0);

        gobj.transform.localScale = new Vector3(50, 50, 50);

        // Hides the last child of the loaded model.
        gobj.transform.GetChild(gobj.transform.childCount - 1).gameObject.SetActive(false);
        anim = gobj.GetComponent<Animation>();
        if (anim != null)
        {
            // AlwaysAnimate keeps the clips playing even when the model's renderers are culled.
            anim.cullingType = AnimationCullingType.AlwaysAnimate;
        }
        RoleActionPlayer roleplay = gobj.AddComponent<RoleActionPlayer>();
        roleplay.AttackName = "Crelax";
        roleplay.StandName = "Cstand";
        roleplay.Occupation = occupation;

        // Lets Update start PlayDisplay now that anim may be set.
        isPlay = true;

        GameUtility.ReplaceLayerInChildren(gobjParent, LayerMask.NameToLayer("UI"));
    }
    /// <summary>
    /// Creates a holder with a MonsterNpcLoader for model3d as an NPC sprite; placement happens on
    /// Complete.
    /// </summary>
    private void monsertNPCLoader2(LevelBeginItem modelInfo)
    {
        if (modelInfo.model3d != string.Empty)
        {
            GameObject loader2 = new GameObject();
            loader2.name = "MonsterNpcLoader";
            loader2.transform.localPosition = Vector3.zero;
            loader2.transform.localScale = Vector3.one;

            MonsterNpcLoader loader = loader2.AddComponent<MonsterNpcLoader>();
            loader.ResName = modelInfo.model3d;
            loader.SpriteType = GSpriteTypes.NPC;
            loader.Complete = ((loder, go) => { monsertNPCLoaderComplete2(modelInfo, loder, go, loader2); });
        }
    }
    void monsertNPCLoaderComplete2(LevelBeginItem modelInfo, MonsterNpcLoader loder, GameObject go, GameObject goParent)
    {
        if (rolePoint == null)
        {
            Destroy(go);
        }
        GameUtility.ReplaceLayerInChildren(go, LayerMask.NameToLayer("UI"));

        go.name = "Loader2";

        go.transform.SetParent(rolePoint);
        // The configured rotation is combined with the holder's own local rotation.
        go.transform.localRotation = Quaternion.Euler(modelInfo.VectModelRotate) * goParent.transform.localRotation;
        go.transform.localPosition = modelInfo.VectModelPos;
        go.transform.localScale = Vector3.one * modelInfo.modelScale;

        // Any IsRotate above zero adds SpinCtrl to the model.
        if (modelInfo.IsRotate > 0)
        {
            go.AddComponent<SpinCtrl>();
        }
    }

    /// <summary>
    /// Loads the configured effect bundle under rolePoint at scale 20, with the configured rotation
    /// and position.
    /// </summary>
    private void monsterNPCLoaderEffect(LevelBeginItem modelInfo)
    {
        if (modelInfo.Effect != string.Empty)
        {
            // Clearing the animator stops Update from restarting the old effect until the new one
            // has loaded.
            effectAnimator = null;
            // Builds the bundle path from the effect name and turns backslashes into forward
            // slashes.
            string name = string.Format("specialeffect/{0}.unity3d", modelInfo.Effect);
            name = name.Replace("\\", "/");

            GameObject effictObj = GameUtility.GetEmptyLoader(modelInfo.Effect, name, false, true, null, null, -1, monsterNPCLoaderEffectComplete, -1);
            effictObj.transform.Rotate(modelInfo.VectEffectRotate);
            effictObj.transform.localPosition = modelInfo.VectEffectPos;

            GameUtility.AddChild(rolePoint.gameObject, effictObj, true);

            effictObj.transform.localScale = new Vector3(20f, 20f, 20f);
        }
    }

    void monsterNPCLoaderEffectComplete(ABLoaderData ab, GameObject go)
    {
        if (rolePoint == null)
        {
            Destroy(go);
        }
        go.AddComponent<UIEffectOrder>();
        GameUtility.ReplaceLayerInChildren(rolePoint.gameObject, LayerMask.NameToLayer("UI"));
        ParticleSystem effect = go.GetComponent<ParticleSystem>();

        if (effect != null)
        {
            // Makes the root particle system loop.
            var main = effect.main;
            main.loop = true;
        }
        // Stores the effect's Animator so Update can restart it after each cycle.
        effectAnimator = go.GetComponent<Animator>();
        if (go.GetComponent<UIEffectOrder>() == null)
        {
            go.AddComponent<UIEffectOrder>();
        }
    }

    /// <summary>
    /// Loads model3d, with slashes normalised, into a holder under rolePoint scaled by modelScale;
    /// the completion step then sets its position and rotation.
    /// </summary>
    private void loadModel3d(LevelBeginItem modelInfo)
    {
        string modelname = modelInfo.model3d;

        modelname = modelname.Replace("\\", "/");
        GameObject model = GameUtility.GetEmptyLoader(modelInfo.Effect, modelname, false, true, null, null, -1, (ab, go) =>
        {
            loadModel3dComplete(ab, go, modelInfo);
        }, -1);
        model.name = "MonsterNpcLoader";
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = modelInfo.modelScale * Vector3.one;

        //添加到rolePoint下
        GameUtility.AddChild(rolePoint.gameObject, model, true);
    }

    /// <summary>
    /// Adds UIEffectOrder only if it is missing, then applies the configured position and rotation.
    /// </summary>
    void loadModel3dComplete(ABLoaderData ab, GameObject go, LevelBeginItem modelInfo)
    {
        if (rolePoint == null)
        {
            Destroy(go);
        }
        if (go.GetComponent<UIEffectOrder>() == null)
        {
            go.AddComponent<UIEffectOrder>();
        }
        go.transform.localPosition = modelInfo.VectModelPos;
        go.transform.localRotation = Quaternion.Euler(modelInfo.VectModelRotate);
    }
    #endregion
}
/// <summary>
/// Scales an effect's transform and its particle sizes together, so the particles shrink in step
/// with the object.
/// </summary>
public class ScaleParticles : MonoBehaviour
{
    /// <summary>
    /// Default scale, replaced by callers before Start runs.
    /// </summary>
    public float ScaleDize = 0.2f;
    /// <summary>
    /// Flat list: one startSizeMultiplier per particle system, followed by lengthScale and
    /// velocityScale when that system has a renderer.
    /// </summary>
    private List<float> initialSizes = new List<float>();

    /// <summary>
    /// Records the sizes in the order GetComponentsInChildren returns them; Start reads them back
    /// in the same order.
    /// </summary>
    void Awake()
    {
        var particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem par in particleSystems)
        {
            initialSizes.Add(par.main.startSizeMultiplier);
            var pr = par.GetComponent<ParticleSystemRenderer>();
            if (pr)
            {
                initialSizes.Add(pr.lengthScale);
                initialSizes.Add(pr.velocityScale);
            }
        }
    }
    void Start()
    {
        // Applies a uniform scale. Its vector magnitude, for example 0.6 × √3 ≈ 1.039, becomes the
        // size factor below.
        gameObject.transform.localScale = new Vector3(ScaleDize, ScaleDize, ScaleDize);
        int idx = 0;
        var particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem par in particleSystems)
        {
            var main = par.main;
            // idx has to advance exactly as it did in Awake, so the renderer values are read only
            // when a renderer exists. For example, a start size of 0.5 at scale 0.6 becomes about
            // 0.52.
            main.startSize = initialSizes[idx++] * gameObject.transform.localScale.magnitude;
            var pr = par.GetComponent<ParticleSystemRenderer>();
            if (pr)
            {
                pr.lengthScale = initialSizes[idx++] * gameObject.transform.localScale.magnitude;

                pr.velocityScale = initialSizes[idx++] * gameObject.transform.localScale.magnitude;
            }
        }
    }
}
