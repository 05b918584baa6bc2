/*
 * Shows a PK comparison screen between the player and an opponent, driven by the shared
 * PKTriggerManager.PKData. Awake caches child widgets and starts a shared one-second timer that
 * closes the view when the PK data or the player's name is missing. OnEnter treats PKResult 0 as a
 * PK still in progress: it plays the intro Spine animation, then a lead or behind overlay. Any
 * other PKResult goes straight to the result animation, which closes the view itself. A separate
 * 3D path loads both role models, waits for both load flags, plays prefixed role animations and
 * can show a staged end world with the main and UI cameras disabled.
 */
using UnityEngine;
using UIFramework;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using TeldeRia.Common.EvnetSystem;

/**
 * PK界面
 */
public class PKView : UIFramework.BaseView
{
	private const string WIN_TITTLE = "领先奖励";
	private const string LOSE_TITLE = "落后奖励";
	private const string DRAW_TITTLE = "平手奖励";
	/// <summary>
	/// Stay -1 until SetUpPKState assigns them; GetPrize uses them as ConfigMailData keys.
	/// </summary>
	private int m_MyRewardID = -1;
	private int m_RobotRewardID = -1;
	private string m_MyRewardTittle = WIN_TITTLE;
	private string m_RobotRewardTittle = WIN_TITTLE;
	/// <summary>
	/// Set by SetUpPKState (true when PKResult is non-zero) and by EndPK. It decides MVP hiding,
	/// role rotation, delayed "die" playback and whether the end animation may start.
	/// </summary>
	private bool IsPkEnd = false;
	private Material originalMaterial;
	private RectTransform rectTransform;
	private Text txtTittle;
	private  Transform transRoleRootLeft;
	private  Transform transRoleRootRight;
	private GameObject m_RoleLeft;
	private GameObject m_RoleRight;
	private MeshRenderer meshEndPKBack;
	private GameObject m_RoleInEndWorld;
	private PKTriggerManager.EnumPKState m_MyResultState;
	private PKTriggerManager.EnumPKState m_RobotResultState;
	/// <summary>
	/// Both flags must be true before PlayMyRoleAnimation or PlayRobotRoleAnimation go past their
	/// wait loops. The code here only ever sets them to true.
	/// </summary>
	private bool m_IsRoleLeftLoadComplete = false;
	private bool m_IsRoleRightLoadComplete = false;
	private GameObject m_MyMVPObj;
	private GameObject m_RobotMVPObj;
	private Text m_PKCD;
	private GameObject m_CDTittleObj;
	private Text txtMyPkTittle;
	private Text txtRobotPkTittle;
	private Text txtMyReward;
	private Text txtTarget;
	private Image imgPrizeIcon;
	private Text txtRobotReward;
    private Button btnMyPrize;
    private Button btnRobotPrize;
    private Button btnPrize;
	private Image imgMyBtnIcon;
	private Image imgRobotBtnIcon;
	private GameObject goPkWinLeft;
	private GameObject goPKWinLightLeft;
	private GameObject goFrontRoot;
	private Button btnFrontClose;
    private NodePK m_NodePK;
    private Button btnOpenRedPack;
    private DG.Tweening.Tweener m_RedPacktweener;
    private DG.Tweening.Sequence m_RedPackSequence;
    /// <summary>
    /// Shake settings passed to DOShakePosition in ShakeView; the constructor gives their defaults.
    /// </summary>
    public bool snapping;
    public float duration;
    public float strength;
    public int vibrato;
    public float randomness;
    public bool fadeOut;
    public float shakeDely;
    public float endDelay;
    public Vector3 TargetPos;
	private GameObject goPkEndPrefab;
	/// <summary>
	/// Collect the delayed DOTween sequences and one-shot timers that PlayAnimation creates.
	/// </summary>
	private List<DG.Tweening.Sequence> _SeqHandle;
	private List<NKTimer> _Timers;
    private PKResultData m_PKData;
    private Button btnClose;
    private Spine.Unity.SkeletonGraphic spinegameobj2;
    private Spine.Unity.SkeletonGraphic spinegameobj2_2;
    private GameObject showWords;
    private Text titelWords;
    private GameObject titelWords_obj;
    private Text txtMyName;
    private Text txtRobotName;
    private Text lift_Lv;
    private Text right_Lv;
    private Text m_MyScore;
    private Text m_TheirScore;
    private GameObject pkEnd;
    private GameObject pkMask;
    private Image lift_Head;
    private Image right_Head;
    /// <summary>
    /// True when the view opened on a PK still in progress. OnExit uses it to choose between
    /// ShowPKBeginFly and ShowLaBaForPK.
    /// </summary>
    public static bool IsFirstOpen = false;

    private Spine.Unity.SkeletonGraphic pkEndSpine;

    /// <summary>
    /// Static, so only one timer exists across instances. CloseView stops it and sets it to null,
    /// so the next Awake creates a new one bound to that instance.
    /// </summary>
    public static NKTimer pkViewTimer;
    private void Awake()
    {
        // Every child is looked up by a fixed path; if a path is missing, Find returns null and
        // the GetComponent call throws.
        spinegameobj2 = transform.Find("spinegameobj").GetComponent<Spine.Unity.SkeletonGraphic>();
        spinegameobj2_2 = transform.Find("spinegameobj2").GetComponent<Spine.Unity.SkeletonGraphic>();
        LanguagesManager.Instance.OnLoadSpineTexture(spinegameobj2_2, "SpineTexture", "bipin(lingxianshou)");
        btnClose = transform.Find("close").GetComponent<UnityEngine.UI.Button>();
        btnClose.onClick.AddListener(CloseView);
        showWords = transform.Find("showWords").gameObject;
        titelWords = transform.Find("titelWords").GetComponent<UnityEngine.UI.Text>();
        titelWords_obj = titelWords.gameObject;
        txtMyName = transform.Find("spinegameobj/lift_Name").GetComponent<UnityEngine.UI.Text>();
        txtRobotName = transform.Find("spinegameobj/right_Name").GetComponent<UnityEngine.UI.Text>();
        lift_Lv = transform.Find("spinegameobj/lift_Lv").GetComponent<UnityEngine.UI.Text>();
        right_Lv = transform.Find("spinegameobj/right_Lv").GetComponent<UnityEngine.UI.Text>();
        pkEnd = transform.Find("pkEnd").gameObject;
        pkMask = transform.Find("mask").gameObject;
        pkEndSpine = pkEnd.transform.Find("spinegameobj").GetComponent<Spine.Unity.SkeletonGraphic>();
        LanguagesManager.Instance.OnLoadSpineTexture(pkEndSpine, "SpineTexture", "bipinjiesuan");

        lift_Head = transform.Find("spinegameobj/lift_Head").GetComponent<UnityEngine.UI.Image>();
        right_Head = transform.Find("spinegameobj/right_Head").GetComponent<UnityEngine.UI.Image>();

        MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_PK_END_VIEWOPEN, LogicEventName.GROUP_UI, PK_End_ViewOpen);

        if (pkViewTimer == null)
        {
            pkViewTimer = new NKTimer("PKViewTimer");
            pkViewTimer.Interval = TimeSpan.FromSeconds(1);
            pkViewTimer.Tick += PKViewTick;
            pkViewTimer.Times = 0;
            pkViewTimer.Start();
        }
    }

    /// <summary>
    /// Timer callback, run once per second. While this view's object is active it closes the view
    /// if there is no PK data, no player data or no player name.
    /// </summary>
    private void PKViewTick(object sender, EventArgs args) 
    { 
        if (this.transform.gameObject.activeSelf)
        {
            if (m_PKData == null || m_PKData.myData == null || m_PKData.myData.RoleName == null) 
            {
                CloseView();
            }
        }
    }
	

	void OnEnable()
	{
	}

	/// <summary>
	/// Creates an empty GameObject named after the path and loads the NPC into it; the loader
	/// callback goes through RoleLoaderComplete, which renames the object and hands it to
	/// completeAction.
	/// </summary>
	void CreateRoleModel(string path, Action<GameObject> completeAction)
	{
		GameObject go = new GameObject();
		string rName = path;
		go.gameObject.name = rName;
		MonsterNpcLoader npcLoader = GameUtility.LoadNPC(go, rName, -1, (MonsterNpcLoader loader, GameObject go1) =>
		{
			RoleLoaderComplete(loader, go1, completeAction);
		});
	}

	/// <summary>
	/// A null model returns early and leaves the left load flag false, so the role animation
	/// coroutines keep waiting. SetParent with worldPositionStays false makes the position, scale
	/// 180 and yaw 130 apply relative to the left root. Moving the object to the UI layer lets the
	/// UI camera render it.
	/// </summary>
	private void RoleLeftLoadComplete(GameObject go)
	{
		if (null == go) {
			return;
		}
		m_IsRoleLeftLoadComplete = true;
		m_RoleLeft = go;
		m_RoleLeft.SetActive(true);
		PKRobotInfo roleData = m_PKData.myData;
		Animator animator = go.GetComponent<Animator>();
		go.transform.SetParent(transRoleRootLeft, false);
		go.transform.localPosition = Vector3.zero;
		Animation animation = go.GetComponent<Animation>();
		go.transform.localScale = new Vector3(180f, 180f, 180f);
		go.transform.localRotation = Quaternion.Euler(0, 130f, 0);
		if (null != animation) {
			animation.cullingType = AnimationCullingType.AlwaysAnimate;
		}
		GameUtility.ReplaceLayerInChildren(go, LayerMask.NameToLayer("UI"));
	}

	private void AddEffectToPoint(GameObject go)
	{
	}

	/// <summary>
	/// For a "die" animation, playback is delayed 0.667 s through a DOTween sequence and no
	/// follow-up is scheduled. Otherwise the animation plays at once, and a one-shot timer
	/// crossfades to the queued state after the clip length plus 0.2 s.
	/// </summary>
	void PlayAnimation(Animator animator, string aniName, string queuedAniNameQueued = "Cstand", bool isDie = false)
	{
		if (isDie) {
			DG.Tweening.Sequence sequence = DG.Tweening.DOTween.Sequence();
			sequence.AppendInterval(0.667f);
			sequence.AppendCallback(() =>
			{
				animator.Play(aniName);
			});
			_SeqHandle.Add(sequence);
		} else {
			animator.Play(aniName);
		}
		if (!isDie) {
			// The clip name drops the first '_' segment, the occupation prefix: "ZS_Clear01_Loop"
			// splits into ZS, Clear01, Loop and is rebuilt as "Clear01_Loop".
			string[] names = aniName.Split('_');
			string reallyAniName = string.Empty;
			for (var i = 1; i < names.Length; i++) {
				if (i >= 2) {
					reallyAniName += "_";
				}
				reallyAniName += names[i];
			}
			NKTimer timer = new NKTimer("PKView");
			var clipTime = DramaUnit.GetClipLength(animator, reallyAniName);
			timer.Interval = TimeSpan.FromSeconds(clipTime + 0.2f);
			timer.Times = 1;
			PlayAnimationArgs playArgs = new PlayAnimationArgs();
			playArgs.m_AnimationName = queuedAniNameQueued;
			playArgs.m_Animator = animator;
			timer.Args = playArgs;
			timer.Tick += PlayAnimation;
			timer.Start();
			_Timers.Add(timer);
		}
	}

	/// <summary>
	/// Tick handler for the one-shot timer. It returns early for empty or foreign args, for a
	/// missing animator, or once this component is destroyed (Unity's overloaded null check). It
	/// crossfades over 0.3 s only while the animator is still under this view and active in the
	/// hierarchy.
	/// </summary>
	void PlayAnimation(object sender, EventArgs args)
	{
		if (args == null || args == EventArgs.Empty)
		{
			return;
		}
		PlayAnimationArgs playArgs = args as PlayAnimationArgs;
		if (playArgs == null)
		{
			return;
		}
		Animator animator = playArgs.m_Animator;
        if (animator == null || animator.transform == null || animator.gameObject == null)
		{
			return;
		}
		string aniName = playArgs.m_AnimationName;
		try
		{
			if (null == this)
			{
				return;
			}
            
			if (animator.transform.IsChildOf(base.gameObject.transform) && animator.gameObject.activeInHierarchy)
			{
				animator.CrossFadeInFixedTime(aniName, 0.3f);
			}
		}
		catch (Exception msg)
		{
			NKDebugTool.LogError("PKexception:" + msg);
		}
	}

	/// <summary>
	/// Carries the animator and the next state name from PlayAnimation to the timer tick.
	/// </summary>
	private class PlayAnimationArgs : EventArgs
	{
		public Animator m_Animator;
		public string m_AnimationName;
	}

	/// <summary>
	/// Main and queued animation names. Both must be non-empty, or the role animation coroutines
	/// exit at once.
	/// </summary>
	private struct AnimationConfig
	{
		public string AnimationName;
		public string AnimationQueueName;
	}

	/// <summary>
	/// The right load flag is set before the data checks. The robot model has its
	/// CharacterController removed and is placed like the left model but turned to yaw -167.
	/// </summary>
	private void RoleRightLoadComplete(GameObject go)
	{
		if (null == go) {
			NKDebugTool.LogError("go");
			return;
		}
		m_IsRoleRightLoadComplete = true;
		if (m_PKData == null) {
			NKDebugTool.LogError("m_PKData is null");
			return;
		}
		PKRobotInfo roleData = m_PKData.robotData;
		if (roleData == null) {
			NKDebugTool.LogError("theirRoleData is null!");
			return;
		}
		var cc = go.GetComponent<CharacterController>();
		if (cc != null){
			Destroy(cc);
		}
		m_RoleRight = go;
		m_RoleRight.SetActive(true);
		go.transform.SetParent(transRoleRootRight, false);
		go.transform.localPosition = Vector3.zero;
		Animation animation = go.GetComponent<Animation>();
		go.transform.localScale = new Vector3(180f, 180f, 180f);
		go.transform.localRotation = Quaternion.Euler(0, -167f, 0);
		GameUtility.ReplaceLayerInChildren(go, LayerMask.NameToLayer("UI"));
	}

	/// <summary>
	/// SetUpNodePk must run first: SetUpPKState reads the cached node's prize IDs, and
	/// UpdatePKContent reads its description.
	/// </summary>
	private void UpdatePKState(PKResultState pkState)
	{
		m_PKData.PKState = pkState;
		SetUpNodePk(pkState);
		SetUpPKState(pkState);
		SetUpMVP(IsPkEnd, pkState);

		m_MyScore.text = pkState.PKNumMine.ToString();
		m_TheirScore.text = pkState.PKNumTheir.ToString();

		UpdatePKContent(m_NodePK);
	}

	private void SetUpBtnPrizeIcon()
	{
	}

	/// <summary>
	/// Returns one icon ID for a losing state and another for every other state.
	/// </summary>
	private string GetPrizeIcon(PKTriggerManager.EnumPKState state)
	{
		string res = "63020" ;
		if (state == PKTriggerManager.EnumPKState.VPS_LOSE)
		{
			res = "63024";
		}
		return res;
	}

	/// <summary>
	/// Both MVP markers are hidden once the PK has ended or on a tie. Otherwise only the leader's
	/// is shown: 5 against 3 shows the player's marker.
	/// </summary>
	private void SetUpMVP(bool isEnd, PKResultState pkState)
	{
		if (isEnd || pkState.PKNumMine == pkState.PKNumTheir)
		{
			m_MyMVPObj.SetActive(false);
			m_RobotMVPObj.SetActive(false);
		}
		else
		{
			bool isWin = pkState.PKNumMine > pkState.PKNumTheir;
			m_MyMVPObj.SetActive(isWin);
			m_RobotMVPObj.SetActive(!isWin);
		}
	}

    /// <summary>
    /// Waits the given delay, then shakes this view's transform with the public shake settings.
    /// </summary>
    private IEnumerator ShakeView(float delay)
    {
    	yield return new WaitForSeconds(delay);
    	transform.DOShakePosition(duration, strength, vibrato, randomness, snapping, fadeOut);
    }

	/// <summary>
	/// Only acts while the left model is still parented under the left root. It snaps to the
	/// occupation-prefixed "_Dstand" state, e.g. occupation 1 gives "FS_Dstand".
	/// </summary>
	private void RecycleRoleModel()
	{
		if(null != m_RoleLeft && m_RoleLeft.transform.parent == transRoleRootLeft && null != m_RoleLeft)
		{
			Animator animator = m_RoleLeft.GetComponent<Animator>();
			if(null != animator)
			{
				string queuedAniName = GetRoleOccShort(m_PKData.myData.Occupation) + "_Dstand";
				animator.CrossFade(queuedAniName , 0);
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		RecycleRoleModel();
	}

	private void SetUpResult(bool isEnd)
	{
		if (isEnd)
		{
			string myStateIcon = GlobalMethod.GetPKStateIconName(m_MyResultState);
			string robotStateIcon = GlobalMethod.GetPKStateIconName(m_RobotResultState);
			return;
		}
	}

	/// <summary>
	/// Returns an empty string for a null node; otherwise looks up the in-progress animation by the
	/// state's integer value.
	/// </summary>
	private string GetIngAnimation(NodePK node, PKTriggerManager.EnumPKState pkstate)
	{
		if (node == null)
		{
			return string.Empty;
		}
		return node.NodeUIData.GetIngAnimation((int)pkstate);
	}

	/// <summary>
	/// Same as GetIngAnimation, but for the finished-PK animation.
	/// </summary>
	private string GetEndAnimation(NodePK node, PKTriggerManager.EnumPKState pkstate)
	{
		if (node == null)
		{
			return string.Empty;
		}
		return node.NodeUIData.GetEndAnimation((int)pkstate);
	}

	/// <summary>
	/// With no action, the loaded object is left as is and not renamed.
	/// </summary>
	void RoleLoaderComplete(MonsterNpcLoader loader, GameObject go, Action<GameObject> action = null)
	{
		if (null != action)
		{
			go.name = loader.ResName;
			action(go);
		}
	}

    	/// <summary>
    	/// Fills names, the title from ConfigPKData, both counters and both heads. It then plays
    	/// the intro "animation" once and loops "animation2".
    	/// </summary>
    	private void initPkView(bool isEnd)
    {
        pkMask.SetActive(false);
        spinegameobj2_2.gameObject.SetActive(false);
        spinegameobj2.gameObject.SetActive(true);
        PKRobotInfo lift_roleInfo = m_PKData.myData;
        PKRobotInfo right_roleInfo = m_PKData.robotData;
        SetUpName(lift_roleInfo.RoleName, right_roleInfo.RoleName);

        NodePK titelPk = DataTableManager.Get<ConfigPKData>().GetNode(m_PKData.PKState.PKID);
        titelWords.text = GameGlobal.GetLang(titelPk.Desc);
        int liftValue = m_PKData.PKState.PKNumMine;
        int rightValue = m_PKData.PKState.PKNumTheir;
        lift_Lv.text = string.Format(GameGlobal.GetLang("当前达成：{0}"), liftValue);
        right_Lv.text = string.Format(GameGlobal.GetLang("当前达成：{0}"), rightValue);

        SetHead(lift_Head, lift_roleInfo.Occupation, lift_roleInfo.RoleSex);
        SetHead(right_Head, right_roleInfo.Occupation, right_roleInfo.RoleSex);

        Spine.TrackEntry trackEntry = spinegameobj2.AnimationState.SetAnimation(0, "animation", false);
        // Runs when the intro ends. An ended PK keeps the close button disabled and plays the
        // result. An ongoing PK enables closing and shows the lead overlay (animation, then
        // looping animation1) or the behind overlay (animation2, then looping animation3). On a
        // tie the overlay stays hidden.
        trackEntry.Complete += delegate
        {
            spinegameobj2.AnimationState.SetAnimation(0, "animation2", true);
            if (isEnd)
            {
                showWords.SetActive(false);
                titelWords_obj.SetActive(true);
                btnClose.interactable = false;
                pkEnd.SetActive(false);
                int pkId = m_PKData.PKState.PKID;
                showWinOrLoseView(pkId);
            }
            else
            {
                showWords.SetActive(true);
                titelWords_obj.SetActive(true);
                btnClose.interactable = true;
                if (liftValue > rightValue)
                {
                    spinegameobj2_2.gameObject.SetActive(true);
                    Spine.TrackEntry trackEntry2 = spinegameobj2_2.AnimationState.SetAnimation(0, "animation", false);
                    trackEntry2.Complete += delegate
                    {
                        spinegameobj2_2.AnimationState.SetAnimation(0, "animation1", true);
                    };
                }
                else if (liftValue < rightValue)
                {
                    spinegameobj2_2.gameObject.SetActive(true);
                    Spine.TrackEntry trackEntry2 = spinegameobj2_2.AnimationState.SetAnimation(0, "animation2", false);
                    trackEntry2.Complete += delegate
                    {
                        spinegameobj2_2.AnimationState.SetAnimation(0, "animation3", true);
                    };
                }
            }
        };

    }
    /// <summary>
    /// Default shake and delay settings used by ShakeView, PlayLeftWinEffect and
    /// TryPlayEndAnimation.
    /// </summary>
    public PKView()
    {
        duration = 1f;
        strength = 1f;
        vibrato = 10;
        randomness = 90f;
        fadeOut = true;
        snapping = false;
        shakeDely = 0.2f;
        endDelay = 0.5f;
        TargetPos = Vector3.zero;
    }

    /// <summary>
    /// Event handler that skips the intro. It resets the widgets to hidden, rereads the shared PK
    /// data and shows the result, or closes the view if there is no data.
    /// </summary>
    void PK_End_ViewOpen()
    {
        showWords.SetActive(false);
        titelWords_obj.SetActive(false);
        btnClose.interactable = false;
        pkEnd.SetActive(false);
        spinegameobj2.gameObject.SetActive(false);

        IsFirstOpen = false;

        if (PKTriggerManager.PKData != null)
        {
            m_PKData = PKTriggerManager.PKData;
            showWinOrLoseView(m_PKData.PKState.PKID);
        }
        else {
            CloseView();
        }
    }

    //Thai、English这两个语言不显示动画美术字
    private void showWinOrLoseView(int pkId)
    {
        // Hides both result texts and both effect roots first, so each call starts from a clean
        // state whatever the previous result was.
        pkEnd.SetActive(true);
        pkMask.SetActive(true);

        Text endText1 = pkEnd.transform.Find("pkEndText1").GetComponent<Text>();
        Text endText2 = pkEnd.transform.Find("pkEndText2").GetComponent<Text>();
        endText1.gameObject.SetActive(false);
        endText2.gameObject.SetActive(false);


        string playAnimationName = string.Empty;
        GameObject win = pkEnd.transform.Find("uieffect_kaihua_shengli").gameObject;
        win.SetActive(false);
        GameObject lose = pkEnd.transform.Find("uieffect_kaihua_shibai").gameObject;
        lose.SetActive(false);

        ParticleSystem winParticle = win.transform.Find("hua01").GetComponent<ParticleSystem>();
        ParticleSystem loseParticle = lose.transform.Find("hua01").GetComponent<ParticleSystem>();


        // PKResult 3 picks "animation3" with no particle effect or sound.
        switch (m_PKData.PKState.PKResult) {
            //负
            case 1:
                playAnimationName = "animation2";
                lose.SetActive(true);
                loseParticle.Play();
                break;
                //赢得
            case 2:
                playAnimationName = "animation";
                win.SetActive(true);
                winParticle.Play();
                GlobalMethod.PlayUISound("bipinshengli", "ui");
                break;
            case 3:
                playAnimationName = "animation3";
                break;
        }
     

        // Result 2 reads the win words and every other result reads the other set. The text is
        // split on '|': "A|B|C" puts A in the first field and B in the second, and the rest is
        // ignored. With no config row, both fields keep their existing text.
        NodeBuffWords buffWord = DataTableManager.Get<ConfigPkConfigWords>().GetNodeByID(pkId);

        string unKonwW = string.Empty;

        if (buffWord != null)
        {
            if (m_PKData.PKState.PKResult == 2)
            {
                unKonwW = GameGlobal.GetLang(buffWord.WinWords);
            }
            else
            {
                unKonwW = GameGlobal.GetLang(buffWord.NoWinWords);
            }
        }
        if (unKonwW != string.Empty)
        {
            string[] texts = unKonwW.Split('|');
            if (texts != null && texts.Length > 0)
            {
                endText1.text = texts[0];
            }

            if (texts != null && texts.Length > 1)
            {
                endText2.text = texts[1];
            }
        }

        Spine.TrackEntry tEnd = pkEndSpine.AnimationState.SetAnimation(0, playAnimationName, false);

        // Invoke finds CloseViewForInvoke by its string name, so renaming that method stops the
        // automatic close two seconds after the end animation.
        tEnd.Complete += delegate
        {
            if (GameGlobal.currentLanguage != "Thai" && GameGlobal.currentLanguage != "English")
            {
                endText1.gameObject.SetActive(true);
                endText2.gameObject.SetActive(true);
            }
            this.Invoke("CloseViewForInvoke", 2f);//关闭界面
        };

    }

    /// <summary>
    /// Target of the name-based Invoke in showWinOrLoseView.
    /// </summary>
    private void CloseViewForInvoke()
    {
        CloseView();
    }

    private void SetHead(Image imageHead, int Occupation, int RoleSex)
    {
        GlobalMethod.GetRoleHead(imageHead.gameObject, Occupation, RoleSex);
    }

    /// <summary>
    /// Resets the same widgets as PK_End_ViewOpen before choosing a path. A missing PK data object
    /// closes the view immediately.
    /// </summary>
    public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
        showWords.SetActive(false);
        titelWords_obj.SetActive(false);
        btnClose.interactable = false;
        pkEnd.SetActive(false);
        spinegameobj2.gameObject.SetActive(false);

        GlobalMethod.PlayUISound("bipin", "ui");

        PKViewContext con = context as PKViewContext;
        m_PKData = PKTriggerManager.PKData;

        if (m_PKData != null)
        {
            if (m_PKData.PKState.PKResult == 0)
            {
                IsFirstOpen = true;
                initPkView(false);
            }
            else
            {
                IsFirstOpen = false;
                initPkView(true);
            }

        }
        else
        {
            CloseView();
        }
	}

	/// <summary>
	/// Stopping by name before starting keeps at most one ShowPKEnd running; the string
	/// StopCoroutine only stops coroutines that were started with the string overload.
	/// </summary>
	private void TryShowPkEnd()
	{
		StopCoroutine("ShowPKEnd");
		StartCoroutine("ShowPKEnd");
	}

	/// <summary>
	/// The end-world prefab is loaded and instantiated only once, then reused. Both cameras stay
	/// disabled until HidePKEnd runs.
	/// </summary>
	private IEnumerator ShowPKEnd()
	{
		if(null == goPkEndPrefab)
		{
			ResourceRequest req = Resources.LoadAsync("PkEndWorld/PkEndWorld");
			yield return req;
			GameObject res = req.asset as GameObject;
			goPkEndPrefab = GameObject.Instantiate(res);
			meshEndPKBack = goPkEndPrefab.transform.Find("Plane").GetComponent<MeshRenderer>();
		}

		if (null != goPkEndPrefab)
		{
			GameGlobal.MainCamera.enabled = false;
			GameGlobal.UICamera.enabled = false;
			goPkEndPrefab.SetActive(true);
		}
		TrySetUpPkWorldBgMesh();
		yield return new WaitForSeconds(1);
		yield return PreLoadRoleInPkEndWord();
	}

	/// <summary>
	/// Restarts the background material load for the player's occupation; meshEndPKBack must
	/// already be set by ShowPKEnd.
	/// </summary>
	private void TrySetUpPkWorldBgMesh()
	{
		StopCoroutine("SetUpPkWorldBgMesh");
		StartCoroutine("SetUpPkWorldBgMesh", m_PKData.myData.Occupation);
	}

	/// <summary>
	/// Occupations 0, 1 and 2 map to material folder names; any other value leaves the current
	/// material unchanged.
	/// </summary>
	private IEnumerator SetUpPkWorldBgMesh(int occupation)
	{
		string materialPath = string.Empty;
		if (occupation == 0)
		{
			materialPath = "zhanshi";
		}
		else if (occupation == 1)
		{
			materialPath = "fashi";
		}
		else if (occupation == 2)
		{
			materialPath = "luoli";
		}
		if (string.IsNullOrEmpty(materialPath))
		{
			yield break;
		}
		ResourceRequest rq = Resources.LoadAsync("Materials/PKMaterial/" + materialPath);
		yield return rq;
		Material targetMaterial = rq.asset as Material;
		meshEndPKBack.material = targetMaterial;
	}

	/// <summary>
	/// Clones the left model, resets its transform and plays Clear01 followed by Clear01_Loop.
	/// After four seconds it tears the end world down through CloseEndPk. With no left model it
	/// returns immediately.
	/// </summary>
	private IEnumerator PreLoadRoleInPkEndWord()
	{
		if (null == m_RoleLeft)
		{
			yield break;
		}
		m_RoleInEndWorld = GameObject.Instantiate(m_RoleLeft);
		m_RoleInEndWorld.SetActive(true);
		m_RoleInEndWorld.transform.localPosition = new Vector3(0, 0, 0);
		m_RoleInEndWorld.transform.localRotation = Quaternion.Euler(0, 0, 0);
		m_RoleInEndWorld.transform.localScale = new Vector3(1, 1, 1);
		AnimationConfig config = new AnimationConfig();
		config.AnimationQueueName = "Clear01_Loop";
		config.AnimationName = "Clear01";
		Animator animation = m_RoleInEndWorld.GetComponent<Animator>();
		PlayAnimation(animation, config.AnimationName, config.AnimationQueueName);
		yield return new WaitForSeconds(4f);
		CloseEndPk();
	}

	/// <summary>
	/// Re-enables both cameras and destroys the clone; the prefab is only deactivated, so ShowPKEnd
	/// can reuse it.
	/// </summary>
	private void HidePKEnd()
	{
		GameGlobal.MainCamera.enabled = true;
		GameGlobal.UICamera.enabled = true;
		GameObject.Destroy(m_RoleInEndWorld);
		if (null != goPkEndPrefab)
		{
			goPkEndPrefab.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing until the PK has ended; otherwise restarts the end sequence after endDelay
	/// seconds.
	/// </summary>
	private void TryPlayEndAnimation()
	{
		if (!IsPkEnd)
		{
			return;
		}
		StopCoroutine("PlayEndAniamtion");
		StartCoroutine("PlayEndAniamtion", endDelay);
	}

	/// <summary>
	/// Order matters: the end world is hidden and the role reset before the front root is hidden
	/// and the win effect starts one second later.
	/// </summary>
	private void CloseEndPk()
	{
		StopCoroutine("PlayEndAniamtion");
		Animation animation = m_RoleLeft.GetComponent<Animation>();
		if (null != animation)
		{
			animation.CrossFadeQueued("Sstand");
		}
		HidePKEnd();
		ResetMyRolePos();
		goFrontRoot.SetActive(false);
		StopCoroutine("PlayLeftWinEffect");
		StartCoroutine("PlayLeftWinEffect", 1f);
	}

	private void ResetMyRolePos()
	{
		if (null != m_RoleLeft)
		{
			m_RoleLeft.transform.localPosition = Vector3.zero;
		}	
		SetRoleRotation();
	}

	/// <summary>
	/// The name strings passed to StartCoroutine and StopCoroutine must match this method's name
	/// exactly.
	/// </summary>
	private IEnumerator PlayEndAniamtion(float delay)
	{
		yield return new WaitForSeconds(delay);
		btnFrontClose.interactable = false;
		TryShowPkEnd();
	}

	/// <summary>
	/// Ended PKs turn the models to face each other (90 and -90). Otherwise they go back to the
	/// load-time yaws of 130 and -167. The bool casts use Unity's destroyed-object check.
	/// </summary>
	private void SetRoleRotation()
	{
                if (IsPkEnd)
		{
			if ((bool)m_RoleLeft)
			{
				m_RoleLeft.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
			}
			if ((bool)m_RoleRight)
			{
				m_RoleRight.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
			}
		}
		else
		{
			if ((bool)m_RoleLeft)
			{
				m_RoleLeft.transform.localRotation = Quaternion.Euler(0f, 130f, 0f);
			}
			if ((bool)m_RoleRight)
			{
				m_RoleRight.transform.localRotation = Quaternion.Euler(0f, -167f, 0f);
			}
		}
	}

	/// <summary>
	/// A non-zero PKResult picks the end animation, and zero picks the in-progress one; node must
	/// not be null. The queued state is always "Sstand".
	/// </summary>
	private void PlayMyAnimation(PKResultState state, NodePK node, PKTriggerManager.EnumPKState pkState)
	{
		AnimationConfig animaitonConfig = new AnimationConfig();
		animaitonConfig.AnimationQueueName = "Sstand";
		if (state.PKResult != 0)
		{
			animaitonConfig.AnimationName = node.NodeUIData.GetEndAnimation((int)pkState);
		}
		else
		{
			animaitonConfig.AnimationName = node.NodeUIData.GetIngAnimation((int)pkState);
		}
		TryPlayMyRoleAnimation(animaitonConfig);
	}

	private void PlayRobotAniamtion(PKResultState state, NodePK node, PKTriggerManager.EnumPKState pkState)
	{
		AnimationConfig animaitonConfig = new AnimationConfig();
		animaitonConfig.AnimationQueueName = "Sstand";
		if (state.PKResult != 0)
		{
			animaitonConfig.AnimationName = node.NodeUIData.GetEndAnimation((int)pkState);
		}
		else
		{
			animaitonConfig.AnimationName = node.NodeUIData.GetIngAnimation((int)pkState);
		}
		TryPlayRobotAnimation(animaitonConfig);
	}

	/// <summary>
	/// Restart by name so a newer config replaces a coroutine that is still waiting for the models.
	/// </summary>
	private void TryPlayRobotAnimation(AnimationConfig config)
	{
		StopCoroutine("PlayRobotRoleAnimation");
		StartCoroutine("PlayRobotRoleAnimation", config);
	}

	private void TryPlayMyRoleAnimation(AnimationConfig animaitonConfig)
	{
		StopCoroutine("PlayMyRoleAnimation");
		StartCoroutine("PlayMyRoleAnimation", animaitonConfig);
	}

	/// <summary>
	/// Concatenates the node description with each counter, e.g. description "Kills " and 4 gives
	/// "Kills 4".
	/// </summary>
	private void UpdatePKContent(NodePK node)
	{
		txtMyPkTittle.text = node.NodeUIData.Des + m_PKData.PKState.PKNumMine;
		txtRobotPkTittle.text = node.NodeUIData.Des + m_PKData.PKState.PKNumTheir;
	}

	private void SetUpName(string myName, string robotName)
	{
		txtRobotName.text = robotName;
		txtMyName.text = myName;
	}

	/// <summary>
	/// Raises IsEffectRuning and clears it after the node's DelayClose seconds. If the node is
	/// missing, only an error is logged and the flag stays raised.
	/// </summary>
	public static void StartCDClose()
	{
		if (PKTriggerManager.PKData != null )
		{
			PKTriggerManager.IsEffectRuning = true;
			NodePK node = DataTableManager.Get<ConfigPKData>().GetNode(PKTriggerManager.PKData.PKState.PKID);
			if (node != null)
			{
				DG.Tweening.Sequence seuquece = DG.Tweening.DOTween.Sequence();
				seuquece.AppendInterval(node.DelayClose);
				seuquece.AppendCallback(() => PKTriggerManager.IsEffectRuning = false);
			}
			else
			{
				NKDebugTool.LogError("没有找到pk的设计数据 ID:" + PKTriggerManager.PKData.PKState.PKID);
			}
		}
	}

	/// <summary>
	/// Each second the count drops by one. On reaching 1 or less it detaches the callback, destroys
	/// the helper and clamps the value to 1. Starting at 3, the display goes 3, 2, 1 and then
	/// stops. A count of 0 hides the label but still attaches a helper.
	/// </summary>
	private void SetPkBtnCDNum(int cdNum)
	{
		if (null == m_PKCD)
		{
			return;
		}
		m_PKCD.gameObject.SetActive(cdNum > 0);
        m_CDTittleObj.SetActive(cdNum > 0);
		m_PKCD.text = TimeUtility.GetHourToSeconds(cdNum);
		CountDownHelper helper = transform.GetComponent<CountDownHelper>();
		if (null == helper)
		{
			helper = gameObject.AddComponent<CountDownHelper>();
		}
		helper.CallBackPerSec = () =>
		{
			cdNum--;
			if (cdNum <= 1)
			{
				helper.CallBackPerSec = null;
				Destroy(helper);
				cdNum = 1;
			}
			m_PKCD.text = TimeUtility.GetHourToSeconds(cdNum);
		};
	}

	/// <summary>
	/// Waits until both models have loaded. When ended, a loss plays as a delayed "die" animation,
	/// and a win first closes the end world. Names get the occupation prefix, e.g. occupation 0
	/// plays "ZS_" plus the name.
	/// </summary>
	private IEnumerator PlayMyRoleAnimation(AnimationConfig animaitonConfig)
	{
		if ((string.IsNullOrEmpty(animaitonConfig.AnimationName) || string.IsNullOrEmpty(animaitonConfig.AnimationQueueName)))
		{
			yield break;
		}
		while (!m_IsRoleLeftLoadComplete || !m_IsRoleRightLoadComplete)
		{
			yield return null;
		}
		Animator animation = m_RoleLeft.GetComponent<Animator>();
		bool isDie = false;
		if (IsPkEnd)
		{
			isDie = m_MyResultState == PKTriggerManager.EnumPKState.VPS_LOSE;
		}
		if (m_MyResultState == PKTriggerManager.EnumPKState.VPS_WIN)
		{
			if (IsPkEnd)
			{
				CloseEndPk();
			}
		}
		string shortName = GetRoleOccShort(m_PKData.myData.Occupation) + "_";
		PlayAnimation(animation, shortName + animaitonConfig.AnimationName, shortName + animaitonConfig.AnimationQueueName, isDie);
	}

	/// <summary>
	/// The effect point depends on the model name, checked in the order fs_, gs_, zs_. The effect
	/// plays only when the point and its EffectController both exist.
	/// </summary>
	private void PlayEffect(GameObject roleGo)
	{
		string pointName = string.Empty;
		if (roleGo.name.Contains("fs_"))
		{
			pointName = "FS/fs_skill4_BP";
		}
		else if (roleGo.name.Contains("gs_"))
		{
			pointName = "ll_skill2_BP";
		}
		else if (roleGo.name.Contains("zs_"))
		{
			pointName = "zs_skill5_BP";
		}
		GameObject effect = null;
		Transform id = roleGo.transform.Find(pointName);
		if (null != id)
		{
			effect = id.gameObject;
		}
		if (null != effect)
		{
			EffectController con = effect.GetComponent<EffectController>();
			if (null != con)
			{
				con.Play();
			}
		}
	}

	/// <summary>
	/// Same flow as PlayMyRoleAnimation for the right model, without the end-world handling.
	/// </summary>
	private IEnumerator PlayRobotRoleAnimation(AnimationConfig config)
	{
		if ((string.IsNullOrEmpty(config.AnimationName) || string.IsNullOrEmpty(config.AnimationQueueName)))
		{
			yield break;
		}
		while (!m_IsRoleRightLoadComplete || !m_IsRoleLeftLoadComplete)
		{
			yield return null;
		}
		Animator animation = m_RoleRight.GetComponent<Animator>();
		bool isDie = false;
		if (IsPkEnd)
		{
			isDie = m_RobotResultState == PKTriggerManager.EnumPKState.VPS_LOSE;
		}
		string shortName = GetRoleOccShort(m_PKData.robotData.Occupation) + "_";
		PlayAnimation(animation, shortName + config.AnimationName, shortName + config.AnimationQueueName, isDie);
	}

	/// <summary>
	/// Creation is synchronous here; a null result leaves the left load flag false.
	/// </summary>
	private void LoadMyRole()
	{
		transRoleRootLeft.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		GameObject leaderGo = NKRolesSpore.Instance.OnCreate3DLeaderPlayer(transRoleRootLeft, 180, 180);
		if (null != leaderGo)
		{
			RoleLeftLoadComplete(leaderGo);
		}
	}

	/// <summary>
	/// Clears the right root, then builds the opponent with the robot's occupation and sex but the
	/// local player's dress, goods and wing data. Equipment is remapped to the robot's occupation
	/// by TransforGoods.
	/// </summary>
	private void LoadRobot()
	{
		List<ClothesNode> clothesHide = GameGlobal.GetOpenClothesByGoodsData(GameGlobal.Data.roleData.DressList, GameGlobal.Data.roleData.DressShowList);
        UIUtility.DestroyAllChild(transRoleRootRight);
		List<GoodsData> listGoods = TransforGoods(GameGlobal.Data.roleData.GoodsDataList, m_PKData.robotData.Occupation);
        GlobalMethod.CreatePlayer3dModel(m_PKData.robotData.Occupation, m_PKData.robotData.RoleSex, "PKRight", transRoleRootRight, listGoods, GameGlobal.Data.roleData.MyWingData, clothesHide, 180, RoleRightLoadComplete, -1, NDKRoleSpore.AniControllerName.Skill);
	}

	/// <summary>
	/// Returns null for a null or empty list. Goods missing from config are logged and dropped, and
	/// non-equipment goods are copied as is. Head, body and weapon IDs get the occupation digit
	/// written at index 4: 10021500 with occupation 2 becomes 10022500, so these IDs need at least
	/// five digits.
	/// </summary>
	private List<GoodsData> TransforGoods(List<GoodsData> list, int occID)
	{
		if (null == list || list.Count <= 0)
		{
			return null;
		}
		List<GoodsData> res = new List<GoodsData>();
		foreach (TeldeRia.Common.Data.GoodsData goods in list)
		{
			GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goods.GoodsID);
			if (node == null)
			{
				NKDebugTool.LogError("Not found in goods.xml ID:" + goods.GoodsID);
				continue;
			}
			if (DataTableManager.Get<ConfigGoods>().EQUIP_HEAD_CATEGORY == node.Categoriy 
				|| DataTableManager.Get<ConfigGoods>().EQUIP_BODY_CATEGORY == node.Categoriy 
				|| DataTableManager.Get<ConfigGoods>().EQUIP_WEAPON_CATEGORY == node.Categoriy
			 	)
			{
				string strID = goods.GoodsID.ToString();
				string strOccID = occID.ToString();
				strID = strID.Remove(4, strOccID.Length);
				strID = strID.Insert(4, occID.ToString());
				int nNewID = int.Parse(strID);
				GoodNode newNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(nNewID);
				if (newNode == null)
				{
					NKDebugTool.LogError("没有发现新的组装ID：请李明检查goodsID:" + goods.GoodsID + " nGoodsID:" + strID);
					continue;
				}
				TeldeRia.Common.Data.GoodsData newGoodsData = goods.Clone();
				newGoodsData.GoodsID = nNewID;
				res.Add(newGoodsData);
				continue;
			}
			res.Add(goods);
		}
		return res;
	}

	/// <summary>
	/// Occupations 0, 1 and 2 give ZS, FS and GS; any other value gives an empty prefix.
	/// </summary>
	private string GetRoleOccShort(int occID)
	{
		string shortName = string.Empty;
		if (occID == 0)
		{
			shortName = "ZS";
		}
		else if (occID == 1)
		{
			shortName = "FS";
		}
		else if (occID == 2)
		{
			shortName = "GS";
		}
		return shortName;
	}

	/// <summary>
	/// Loads the player's model first, then the opponent's.
	/// </summary>
	private void LoadRole(string leftRolePath, string rightRolePath)
	{	
		LoadMyRole();
		LoadRobot();
	}

	/// <summary>
	/// A null state is ignored; the node is reloaded only when the PK ID changes.
	/// </summary>
	private void SetUpNodePk(PKResultState state)
	{
		if (state == null)
		{
			return;
		}
		if (m_NodePK == null || m_NodePK.ID != state.PKID)
		{
			m_NodePK = DataTableManager.Get<ConfigPKData>().GetNode(state.PKID);
		}
	}

	/// <summary>
	/// While in progress the result comes from the counters. Leading gives the win prize and state,
	/// trailing swaps them. A tie such as 4 to 4 gives both sides PrizeDraw and the draw state but
	/// keeps the lead and behind titles. After the end, PKResult is cast to the player's state and
	/// the opponent gets the mirrored one.
	/// </summary>
	private void SetUpPKState(PKResultState pkState)
	{
		IsPkEnd = (pkState.PKResult != 0);
		if (!IsPkEnd)
		{
			if (pkState.PKNumMine > pkState.PKNumTheir)
			{
				m_MyRewardTittle = GameGlobal.GetLang(WIN_TITTLE);
				m_RobotRewardTittle = GameGlobal.GetLang(LOSE_TITLE) ;
				m_MyRewardID = m_NodePK.PrizeWin;
				m_RobotRewardID = m_NodePK.PrizeLose;
				m_MyResultState = PKTriggerManager.EnumPKState.VPS_WIN;
				m_RobotResultState = PKTriggerManager.EnumPKState.VPS_LOSE;
			}
			else if (pkState.PKNumMine == pkState.PKNumTheir)
			{
				m_MyRewardTittle = GameGlobal.GetLang(WIN_TITTLE);
				m_RobotRewardTittle = GameGlobal.GetLang(LOSE_TITLE) ;
				m_MyRewardID = m_NodePK.PrizeDraw;
				m_RobotRewardID = m_NodePK.PrizeDraw;
				m_MyResultState = PKTriggerManager.EnumPKState.VPS_DRAW;
				m_RobotResultState = PKTriggerManager.EnumPKState.VPS_DRAW;
			}
			else
			{
				m_MyRewardTittle = GameGlobal.GetLang(LOSE_TITLE);
				m_RobotRewardTittle = GameGlobal.GetLang(WIN_TITTLE);
				m_MyRewardID = m_NodePK.PrizeLose;
				m_RobotRewardID = m_NodePK.PrizeWin;
				m_MyResultState = PKTriggerManager.EnumPKState.VPS_LOSE;
				m_RobotResultState = PKTriggerManager.EnumPKState.VPS_WIN;
			}
		}
		else
		{
			m_MyResultState = (PKTriggerManager.EnumPKState)pkState.PKResult;
			if (m_MyResultState == PKTriggerManager.EnumPKState.VPS_WIN)
			{
				m_RobotResultState = PKTriggerManager.EnumPKState.VPS_LOSE;
			}
			else if (m_MyResultState == PKTriggerManager.EnumPKState.VPS_LOSE)
			{
				m_RobotResultState = PKTriggerManager.EnumPKState.VPS_WIN;
			}
			else
			{
				m_RobotResultState = PKTriggerManager.EnumPKState.VPS_DRAW;
			}
		}
	}

	public override void OnPreEnter (UIFramework.BaseContext context)
	{
		base.OnPreEnter (context);
	}

	/// <summary>
	/// Clears the in-progress flag and hides the top-bar PK state image if it exists.
	/// </summary>
	public static void AccidentLoad()
	{
		PKTriggerManager.m_IsPkUnderWay = false;
		if (null != MainUI_TopIconBox.imgPKState) {
			MainUI_TopIconBox.imgPKState.gameObject.SetActive(false);
		}
	}

	private void OpenPrize(List<BaseItemData> itemDatas, string tittle = "")
	{
		UISystem.Push(new ShowRwardViewContext(itemDatas, tittle));
	}

	/// <summary>
	/// Returns the reward list of the mail config entry, or null when the ID is not found.
	/// </summary>
	private List<BaseItemData> GetPrize(int rewardID)
	{
		
		NodeMailData tips = DataTableManager.Get<ConfigMailData>().GetNode(rewardID);
		if (tips != null)
		{
			return tips.Rewards;
		}
		return null;
	}

	/// <summary>
	/// Shows the tip for the first reward item of the cached node's win prize, and logs instead
	/// when the mail entry is missing.
	/// </summary>
	private void OpenWinPrize()
	{
		GlobalMethod.PlayUISound("ui_6", "ui");

		int prize = m_NodePK.PrizeWin;
		NodeMailData mailData = DataTableManager.Get<ConfigMailData>().GetNode(prize);
		if (mailData == null)
		{
			NKDebugTool.LogError("配置错误没有找到 ConfigMailData" + prize);
			return;
		}
		ShowRwardView.OpenBaseItemTips(DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(mailData.Reward.ID));
	}

	private void OpenMyPrize()
	{
		List<BaseItemData> myPrizes = GetPrize(m_MyRewardID);
	}

	/// <summary>
	/// Uses the opponent reward ID and title chosen by SetUpPKState.
	/// </summary>
	private void OpenRobotPrize()
	{
		List<BaseItemData> myPrizes = GetPrize(m_RobotRewardID);
		OpenPrize(myPrizes, m_RobotRewardTittle);
	}

	/// <summary>
	/// Marks the PK as ended and hides the countdown.
	/// </summary>
	private void EndPK()
	{
		IsPkEnd = true;
		SetPkBtnCDNum(0);
	}

	public override void StartEx()
	{
		base.StartEx();
	}

	private void OnClickOpenRedPackBtn()
	{
		UISystem.Push(new RedPacketContext(1));
	}

	/// <summary>
	/// Old tweens are killed first so repeated calls do not stack. Showing resets the button to y 0
	/// and no rotation. It then loops a 5 s, 8 degree punch rotation after a 1 s delay, and starts
	/// the jump tween when that rotation begins.
	/// </summary>
	private void ShowRedPackBtn(bool isShow)
	{
		if (m_RedPacktweener != null)
		{
			m_RedPacktweener.Kill();
		}
		if (m_RedPackSequence != null)
		{
			m_RedPackSequence.Kill();
		}
		btnOpenRedPack.gameObject.SetActive(isShow);
		if (isShow == false)
		{
			return;
		}
		btnOpenRedPack.transform.localPosition = new Vector3(btnOpenRedPack.transform.localPosition.x, 0, 0);
		btnOpenRedPack.transform.localRotation = Quaternion.identity;
		m_RedPacktweener = btnOpenRedPack.transform.DOPunchRotation(new Vector3(0, 0, 8f), 5f, 5, 1f).SetLoops(100).SetEase(Ease.Linear).SetDelay(1);
		m_RedPacktweener.OnStart(() =>
		{
			m_RedPackSequence = btnOpenRedPack.transform.DOLocalJump(new Vector3(btnOpenRedPack.transform.localPosition.x, btnOpenRedPack.transform.localPosition.y + 10, 0),10f, 1, 0.3f).SetLoops(100).SetEase(Ease.Linear).SetDelay(1);
		});
	}

	/// <summary>
	/// Hides the win effect, waits, shows it, starts the shake after shakeDely, then shows the
	/// light 0.1 s later.
	/// </summary>
	private IEnumerator PlayLeftWinEffect(float delay)
	{
		HideLeftWin();
		yield return new WaitForSeconds(delay);
		goPkWinLeft.SetActive(true);
		StopCoroutine("ShakeView");
		StartCoroutine("ShakeView", shakeDely);
		yield return new WaitForSeconds(0.1f);
		goPKWinLightLeft.SetActive(true);
	}

	private void HideWinEffect()
	{
		HideLeftWin();
	}

	private void HideLeftWin()
	{
		goPkWinLeft.SetActive(false);
		goPKWinLightLeft.SetActive(false);
	}

	/// <summary>
	/// Static, so it can run from the shared timer and from static paths. It disposes the timer
	/// before popping the view.
	/// </summary>
	static void CloseView()
	{
		if (pkViewTimer != null)
		{
			pkViewTimer.Stop();
			pkViewTimer.Dispose();
			pkViewTimer = null;
		}
		GlobalMethod.PlayUISound("ui_8", "ui");
		UISystem.Pop(UIType.PKView);
	}


	public override void PreExit()
	{
		
	}

	/// <summary>
	/// The begin-fly animation needs both the top icon box instance and a first open on a PK still
	/// in progress; every other case shows the other PK notice.
	/// </summary>
	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);

        UISystem.guideManager.PKEnd();
		if (null != MainUI_TopIconBox.Instance && IsFirstOpen)
		{
			MainUI_TopIconBox.Instance.ShowPKBeginFly();
		}
		else
		{
			LaBaStateManager.Instance.ShowLaBaForPK();
		}
	}

	/// <summary>
	/// Toggles whichever role models exist.
	/// </summary>
	private void ShowRole(bool isShow)
	{
		if (null != m_RoleLeft)
		{
			m_RoleLeft.SetActive(isShow);
		}
		if (null != m_RoleRight )
		{
			m_RoleRight.SetActive(isShow);
		}
	}


	public override void OnPause(BaseContext context)
	{
		base.OnPause(context);
	}

	public override void OnResume(BaseContext context)
	{
		base.OnResume(context);
	}
}
