/*
 * Runs the right-hand icon panel of the main UI. A swap button toggles between a collapsed state
 * and an expanded "Box" of system shortcut buttons; the panel also has a backpack button, an
 * auto-fight button and fly-to-backpack pick-up effects. Awake finds every child by path, wires
 * the press sounds and click actions, and loads localized sprites and Spine textures. Start
 * subscribes to two mainui events. Every change of expanded state goes through the IsShow setter,
 * which animates the swap button, shows or hides the Box, updates guide state and publishes
 * "SkillAndIconSwap". AwakeFunTrauker hands the buttons to SystemOpenManager, whose events can
 * reveal a button or force the panel open.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using DG;
using DG.Tweening;
using TeldeRia.Common.Data;
using Spine.Unity;

public class MainUI_RightIconBox : MonoBehaviour
{


    /// <summary>
    /// Pool of three fly-in effects; PlayPickUpAnim uses slot effectCount-1, so no more than three
    /// run at once.
    /// </summary>
    public Transform[] PickUpEffects = new Transform[3] ;
    /// <summary>
    /// Moved onto the backpack button when a flight starts and shown when a flight completes.
    /// </summary>
    public Transform PickEffectEnd;

    /// <summary>
    /// Static access point, overwritten by each instance's Awake.
    /// </summary>
    public static MainUI_RightIconBox shared;

	/// <summary>
	/// Spine graphic on btn_swap/root; PlaySwapSkele plays "animation" on expand and "animation2"
	/// on collapse.
	/// </summary>
	private SkeletonGraphic _swapBtnSkele;


    void Awake()
    {
        MainUI_RightIconBox.shared = this;

        HorseTipIcon = transform.Find("Box/Horse/ActivityTipIcon");
        rootBox = transform.Find("Box").gameObject;

        #region btn_swap
        btn_swap = transform.Find("btn_swap").GetComponent<Button>();
        swapTipIcon = transform.Find("btn_swap/ActivityTipIcon");
        btn_swap.onClick.AddListener(btnSwapCallback);

		
        #endregion

        #region btn_rolePack
        btn_rolePack = transform.Find("btn_rolePack").GetComponent<Button>();
        _packHeartSkele = transform.Find("btn_rolePack/Effect").GetComponent<SkeletonGraphic>();
        // Loads the Spine texture for the backpack effect, which refreshRoleBackState later plays
        // or stops.
        LanguagesManager.Instance.OnLoadSpineTexture(_packHeartSkele, "SpineTexture", "NZ_bb");;
        // The press sound is hooked to pointer-down through EventTriggerListener, separate from
        // the onClick action, so it plays on press rather than on release; the other buttons
        // follow the same pattern.
        EventTriggerListener.Get(btn_rolePack.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("beibao", "ui");
        };
        btn_rolePack.onClick.AddListener(btnRolePackCallback);
        #endregion

        #region btn_swap
        _swapBtnSkele= transform.Find("btn_swap/root").GetComponent<SkeletonGraphic>();
        LanguagesManager.Instance.OnLoadSpineTexture(_swapBtnSkele, "SpineTexture", "skillcion");
        #endregion

        #region Tips
        #region Pet
        Pet = transform.Find("Box/Pet").GetComponent<Button>();
        EventTriggerListener.Get(Pet.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        Pet.onClick.AddListener(() =>
        {
            UISystem.Push(new PetContext(PetState.Propety), false);
        });
        #endregion

        #region AutoFighting
        btn_auto = transform.Find("btn_auto").GetComponent<Button>();
        EventTriggerListener.Get(btn_auto.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        btn_auto.onClick.AddListener(btnAutoCallback);
        img_auto = transform.Find("btn_auto/img_auto").GetComponent<Image>();
        // Spins the auto-fight icon a full turn every 0.7 s at constant speed, looping
        // int.MaxValue times, starting at Awake whatever the auto-fight state.
        img_auto.transform.DORotate(new Vector3(0, 0, -360), 0.7f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(int.MaxValue);
        txt_auto = transform.Find("btn_auto/txt_auto").GetComponent<Text>();
        #endregion

        #region Guild
        Guild = transform.Find("Box/Guild").GetComponent<Button>();
        GuildTipIcon = transform.Find("Box/Guild/ActivityTipIcon");
        EventTriggerListener.Get(Guild.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        Guild.onClick.AddListener(() =>
        {
            UISystem.Push(new GuildContext(), false);
        });
        #endregion

        #region Smithy
        Smithy = transform.Find("Box/Smithy").GetComponent<Button>();
        EventTriggerListener.Get(Smithy.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        Smithy.onClick.AddListener(() =>{
            UISystem.Push(new SmithyContext(smithyType.strengthen, 1), false);
        });
        #endregion

        #region PaiHangBang
        PaiHangBang = transform.Find("Box/PaiHangBang").GetComponent<Button>();
        EventTriggerListener.Get(PaiHangBang.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        PaiHangBang.onClick.AddListener(() => {
            UISystem.Push(new PaiHangBangContext());
        });
        #endregion

        #region Arena
        Arena = transform.Find("Box/Arena").GetComponent<Button>();
        EventTriggerListener.Get(Arena.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        Arena.onClick.AddListener(() => {
            // Opens the arena view with ArenaPageEnum.None and an index of -1.
            UISystem.Push(new ArenaContext(new ArenaCallInfo(ArenaPageEnum.None,-1)), false);
        });
        #endregion

        #region SystemSetting
        SystemSetting = transform.Find("Box/SystemSetting").GetComponent<Button>();
        EventTriggerListener.Get(SystemSetting.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("tankuang", "ui");
        };
        SystemSetting.onClick.AddListener(() => {
            UISystem.Push(new SystemSettingContent(), false);
        });
        #endregion

        #region Skill
        Skill = transform.Find("Box/Skill").GetComponent<Button>();
        EventTriggerListener.Get(Skill.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        Skill.onClick.AddListener(() => {
            UISystem.Push(new SkillContext(), false);
        });
        #endregion

        #region Wing
        Wing = transform.Find("Box/Wing").GetComponent<Button>();
        WingTipIcon = transform.Find("Box/Wing/ActivityTipIcon");
        EventTriggerListener.Get(Wing.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        Wing.onClick.AddListener(() => {
             UISystem.Push(new WingViewContent(), false);
        });
        #endregion

        #region Master
        Master = transform.Find("Box/Master").GetComponent<Button>();
        EventTriggerListener.Get(Master.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        Master.onClick.AddListener(() => {
            MasterView.Par para = new MasterView.Par();
            para.Type = MasterView.OpenType.System;
            UISystem.Push(new MasterViewContext(para), false); 
        });
        #endregion

        #region Horse
        Horse = transform.Find("Box/Horse").GetComponent<Button>();
        EventTriggerListener.Get(Horse.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        };
        Horse.onClick.AddListener(() =>
        {
            UISystem.Push(new HouseContext(0), false);
        });
        #endregion
        #endregion

        // Must run after every button above has been found, because it dereferences them.
        AwakeFunTrauker();
        // Each button's Image gets its sprite from the "mainui" set through LanguagesManager.
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Box/Smithy/Image").GetComponent<Image>(),"mainui","NZ_zc");

        LanguagesManager.Instance.OnLoadSprite(transform.Find("Box/Horse/Image").GetComponent<Image>(), "mainui", "NZ_zq");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Box/Skill/Image").GetComponent<Image>(), "mainui", "NZ_jn");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Box/PaiHangBang/Image").GetComponent<Image>(), "mainui", "NZ_ph");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Box/SystemSetting/Image").GetComponent<Image>(), "mainui", "NZ_sz");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Box/Pet/Image").GetComponent<Image>(), "mainui", "NZ_cw");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Box/Guild/Image").GetComponent<Image>(), "mainui", "NZ_gh");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Box/Master/Image").GetComponent<Image>(), "mainui", "NZ_shitu");
    }

    private Button Guild;
    private Button Smithy;
    private Button PaiHangBang;
    private Button Arena;
    private Button SystemSetting;
    private Button btn_swap;
    private Button btn_rolePack;
    private Button btn_auto;
    private Image img_auto;
    private Text txt_auto;

    private GameObject rootBox;
     private Button Skill;
     private Button Wing;
     private Button Horse;
     private Button Master;
     private Button Pet;

     //canTips活动提示图标
     private Transform swapTipIcon;
     private Transform WingTipIcon;
     private Transform GuildTipIcon;
     private Transform HorseTipIcon;

    private SkeletonGraphic _packHeartSkele;
    public static List<SystemBeginItem> funopenlist = new List<SystemBeginItem>();
    public static List<SystemBeginItem> curopenlist = new List<SystemBeginItem>();
    public static Vector3 PackPos;

    /// <summary>
    /// Set once by Init; after that, OnEnable rebuilds the system-open registration each time the
    /// panel is enabled again.
    /// </summary>
    private bool _IsInit = false;
    /// <summary>
    /// The IsShow setter ignores every assignment while this is false; it starts true, and Inited
    /// sets it to true after 0.6 s.
    /// </summary>
    private bool bInited = true;
	// Use this for initialization
	void Start ()
    {
        Pet.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        // Other code can drive expansion through the "SetMainIconShow" event, passing the target
        // state and a flag for the collapse sound.
        MonoEventManager.Subscribe<bool,bool>(
        this.gameObject, "SetMainIconShow", "mainui", SetMainIconShow);
        MonoEventManager.Subscribe(
        this.gameObject, "refreshRoleBackState", "mainui", refreshRoleBackState);
	}

    void OnEnable()
    {
        // Re-checks the backpack state on every enable, so the heart effect matches the inventory
        // even if it changed while the panel was hidden.
        refreshRoleBackState();
        if (_IsInit)
        {
            AwakeFunTrauker();
        }
    }
    #region 首次初始化防误点
    /// <summary>
    /// Current expanded state; it is written only by the IsShow setter and read to decide toggles
    /// and early returns.
    /// </summary>
    private bool bShow = false;
    IEnumerator Inited()
    {
        yield return new WaitForSeconds(0.6f);
        bInited = true;

    }
    #endregion
    void OnDestroy()
    {
    }
	// Update is called once per frame
	void Update () {
	
    }

    /// <summary>
    /// Returns early when the panel is already in the requested state, so repeated events neither
    /// replay the animation nor publish again. Only a collapse can play a sound, and only when
    /// playSound is set and the object is active in the hierarchy.
    /// </summary>
    private void SetMainIconShow(bool bs,bool playSound)
    {
        if (bShow == bs)
        {
            return;
        }
        IsShow = bs;

        if (!bs)
        {
            if (playSound && gameObject.activeInHierarchy)
            {
                GlobalMethod.PlayUISound("jinengmianban2", "ui");
            }
        }
    }
		

    /// <summary>
    /// Both tip registrations come before the _IsInit guard, so they repeat on every call. Id 5000
    /// drives the swap button's tip icon and 5500 the guild tip icon; each handler null-checks its
    /// icon first.
    /// </summary>
    public void Init()
    {
        GameActivityTipsManager.RegActivityTipItem(5000, new ActivityTipEventHandler((int s,ActivityTipItem e) =>
        {
            if (swapTipIcon != null)
            {
                swapTipIcon.gameObject.SetActive(e.IsActive);
            }
        }), true, false);
        GameActivityTipsManager.RegActivityTipItem(5500, new ActivityTipEventHandler((int s, ActivityTipItem e) =>
         {
             if (GuildTipIcon != null)
             {
                 GuildTipIcon.gameObject.SetActive(e.IsActive);
             }
         }), true, false);

        if (_IsInit) return;
        _IsInit = true;
        // The coroutine runs on MainGame.currentMainGame, so its lifetime is tied to that object
        // rather than to this panel.
        MainGame.currentMainGame.StartCoroutine(Inited());
        AwakeFunTrauker();
    }

    /// <summary>
    /// Write-only. The order is swap animation, then bShow, then Box visibility, guide state,
    /// hiding btn_auto, and finally the published event.
    /// </summary>
    public bool IsShow
    {
        set
        {
            if (!bInited) return;
            PlaySwapSkele(value);
            bShow = value;
            if (bShow)
            {
                // Expanding shows the Box only after a 0.4 s DOTween delay. The callback reads
                // bShow when it fires. Example: expand, then collapse 0.3 s later. The collapse
                // hides the Box at once, and at 0.4 s the callback calls SetActive(false), so the
                // Box stays hidden.
                Sequence seq = DOTween.Sequence();
                seq.AppendInterval(0.4f);
                seq.AppendCallback(() => {
                    rootBox.SetActive(bShow);
                    int id = 1;
                    if (PlayerPrefs.GetInt("extraChatTag") != 1)
                    {
                        foreach (Transform item in this.rootBox.transform)
                        {
                            id++;
                        }
                    }
                });
            }
            else
            {
                rootBox.SetActive(bShow);
            }

            // Guide systems receive 1 for expanded and 0 for collapsed.
            UISystem.guideManager.weakGuideMgr.mainIconExpandedState = bShow ? 1 : 0;
            GuideManager.ConditionChanged(GuideCondition.mainIconExpanded, bShow ? 1 : 0);
            if (bShow)
            {
                // Expanding hides the auto-fight button; collapsing does not re-show it here.
                btn_auto.gameObject.SetActive(false);
            }

            LogicEvnetSystem.Publish("SkillAndIconSwap", "MainUI", bShow);
        }
    }

    #region 技能栏和图标栏的转换
    /// <summary>
    /// Starts at -3 so the first press during a guide passes the 2 s check: any
    /// realtimeSinceStartup minus -3 is at least 3.
    /// </summary>
    private float guideCD = -3f;

    /// <summary>
    /// While a guide runs, a press within 2 s of the last accepted press is ignored. Example:
    /// accepted at 10.0 s, a press at 11.5 s is dropped and one at 12.1 s is accepted. Outside
    /// guides guideCD is not updated.
    /// </summary>
    void btnSwapCallback()
    {
        if( UISystem.guideManager.IsDoGuide )
        {
            if (Time.realtimeSinceStartup - guideCD < 2f)
            {
                return;
            }
            guideCD = Time.realtimeSinceStartup;
        }
        // After the toggle, bShow holds the new state, so the expand sound or the collapse sound
        // is chosen to match it.
        IsShow = !bShow;
        if (bShow)
        {
            if (gameObject.activeInHierarchy)
            {
                GlobalMethod.PlayUISound("jinengmianban", "ui");
            }
        }
        else
        {
            if (gameObject.activeInHierarchy)
            {
                GlobalMethod.PlayUISound("jinengmianban2", "ui");
            }
        }
    }


    void PlaySwapSkele(bool isExpanded)
    {
        string animationPath = "animation2";
        if (isExpanded)
        {
            animationPath = "animation";
        }
        // Plays once on track 0 without looping, replacing whatever that track was playing.
        _swapBtnSkele.AnimationState.SetAnimation(0, animationPath, false);
    }
    #endregion

    public void refreshRoleBackState()
    {
        // Returns without touching the effect until role data and its goods list exist.
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.GoodsDataList == null)
        {
            return;
        }
        // The heart effect plays when GetBackRemainPack returns zero or less and stops otherwise.
        bool flags = GlobalMethod.GetBackRemainPack() <= 0;
        if (flags)
        {
            _packHeartSkele.Play("animation");
     

        }
        else
        {
            _packHeartSkele.Stop();
        }


    }

    #region 背包
    void btnRolePackCallback()
    {
        UISystem.Push(new PackContext(PackState.Pack));
    }

    int effectCount;
    /// <summary>
    /// Converts the world position to the main camera's screen space, then to UI camera world
    /// space, then to this panel's local space, and drops z. The effect then flies to the backpack
    /// button.
    /// </summary>
    public void PlayPickUpAnim(Vector3 fromWorldPos)
    {
        // With three flights already running, further pickups are dropped rather than queued.
        if (effectCount >= 3) return;

        Vector3 temp;
        
        PickEffectEnd.gameObject.SetActive(false);
        PickEffectEnd.position = btn_rolePack.transform.position;
        // The count is raised before the slot is chosen, so the first flight uses slot 0 and the
        // third uses slot 2.
        effectCount++;

        temp = GameGlobal.MainCamera.WorldToScreenPoint(fromWorldPos);
        temp = GameGlobal.UICamera.ScreenToWorldPoint(temp);
        temp = transform.InverseTransformPoint(temp);
        PickUpEffects[effectCount-1].gameObject.SetActive(true);
        PickUpEffects[effectCount - 1].gameObject.transform.localPosition = new Vector3(temp.x, temp.y, 0);
        // Moves in world space to the button position captured at start, over 1 s with InOutQuart.
        // On completion an effect is hidden, the end effect is shown and the count goes down.
        PickUpEffects[effectCount - 1].gameObject.transform.DOMove(btn_rolePack.transform.position, 1f, false)
            .SetEase(Ease.InOutQuart)
            .OnComplete(() =>
            {
                PickUpEffects[effectCount - 1].gameObject.SetActive(false);
                PickEffectEnd.gameObject.SetActive(true);
                effectCount--;
            });
    }
    #endregion

    // 自动战斗

    public void btnAutoCallback()
    {
        
        // A team member who is not the leader and has follow state 1 only gets a hint and has the
        // operation flag set; auto-fight is not toggled.
        if (!TeamManager.MyIsLeader() && TeamManager.GetMyFollowState() == 1 )
        {
            GameGlobalData.bAutoFightOperationFlag = true;
            HintMsgView.Hint(GameGlobal.GetLang("停止组队跟随后,开始自动战斗"));
            return;
        }
        // Auto-fight is refused in the AncientBattle and JingJiChang scene classes.
        if (GameGlobal.GetMapSceneUIClass() == TeldeRia.Common.Enum.SceneUIClasses.AncientBattle || GameGlobal.GetMapSceneUIClass() == TeldeRia.Common.Enum.SceneUIClasses.JingJiChang)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该场景禁止自动战斗，请手动操作"));
            return;
        }

        // When auto-fight is on, this press turns it off, so the stop is marked as
        // player-controlled and the operation flag is cleared. When it is off, the press turns it
        // on and clears the player-controlled mark.
        if (GameGlobal.IsAutoFighting())
        {
            GameGlobal.Data.isSelfControlAutoFight = true;
            GameGlobalData.bAutoFightOperationFlag = false;
        }
        else
        {
            GameGlobal.Data.isSelfControlAutoFight = false;
        }
        // Passes the inverse of the current state, making the button a toggle.
        GlobalMethod.StartAutoFight(!GameGlobal.IsAutoFighting());

    }

    #region 系统开启功能进度条管理
    /// <summary>
    /// Rebuilds the name-to-button map from scratch; the keys must match SystemUnlockDataItem.btn.
    /// Arena, Wing, btn_swap and btn_auto are not registered, so system-open events never show
    /// them. It also subscribes both system-open events to SystemOpen_Event.
    /// </summary>
    private void AwakeFunTrauker()
    {
        allSystemBtn.Clear();

        allSystemBtn.Add("btn_rolePack", btn_rolePack.gameObject);
        allSystemBtn.Add("Smithy", Smithy.gameObject);
        allSystemBtn.Add("Guild", Guild.gameObject);
        allSystemBtn.Add("SystemSetting", SystemSetting.gameObject);
        allSystemBtn.Add("Skill", Skill.gameObject);
        allSystemBtn.Add("Master", Master.gameObject);
        allSystemBtn.Add("Horse", Horse.gameObject);
        allSystemBtn.Add("PaiHangBang", PaiHangBang.gameObject);
        allSystemBtn.Add("Pet", Pet.gameObject);
        SystemOpenManager.Instance.InitSystemUIWidget(allSystemBtn);

        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_SystemOpen_ShowSystemBtn, SystemOpen_Event);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_SystemOpen_StartMove, SystemOpen_Event);
    }

    private Dictionary<string, GameObject> allSystemBtn = new Dictionary<string, GameObject>();

    /// <summary>
    /// Activates the Box first, because the expand path of IsShow only activates it after 0.4 s.
    /// </summary>
    void btnMove()
    {
        rootBox.SetActive(true);
        IsShow = true;
    }

    /// <summary>
    /// Both events carry a SystemUnlockDataItem as t[0], whose btn is looked up in allSystemBtn;
    /// items whose btn is not registered are ignored.
    /// </summary>
    void SystemOpen_Event(LogicEventType e, object[] t)
    {
        if (e == LogicEventType.EVE_SystemOpen_ShowSystemBtn)
        {
            SystemUnlockDataItem tItem = t[0] as SystemUnlockDataItem;
            if (allSystemBtn.ContainsKey(tItem.btn))
            {
                // Item 216 is shown only when SetSevenIconActive is 1 and is hidden otherwise;
                // every other registered item is shown unconditionally.
                if (tItem.ID == 216)
                {
                    if (TeldeRia.Common.Data.GameGlobal.Data.SetSevenIconActive == 1)
                    {
                        allSystemBtn[tItem.btn].gameObject.SetActive(true);
                    }
                    else
                    {
                        allSystemBtn[tItem.btn].gameObject.SetActive(false);
                    }
                }
                else
                {
                    allSystemBtn[tItem.btn].gameObject.SetActive(true);
                }
            }
        }
        // A start-move event for any registered button forces the panel open through btnMove.
        if (e == LogicEventType.EVE_SystemOpen_StartMove)
        {
            SystemUnlockDataItem tItem = t[0] as SystemUnlockDataItem;
            if (allSystemBtn.ContainsKey(tItem.btn))
            {
                btnMove();
            }
        }
    }

    #endregion
}
