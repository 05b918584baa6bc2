/*
 * Runs the main-screen chat box. Awake finds every child control by path, wires click handlers and
 * press sounds, subscribes to game events and starts a two-second timer. Start and Init then catch
 * up on state that arrived earlier through the static fields. Incoming chat lines go through
 * AddTextChat, which checks channel settings, reuses or creates a row and formats the text. Voice
 * messages are queued for Update to play one at a time. The quick-cure button's setter, count
 * refresh, cooldown coroutine and use-result handler share quickCureGoodsId, isUsing, remainCd and
 * maxCd, while the team and world answer buttons run DOTween countdowns that hide them when they
 * expire.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using ChatType = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Scene;
using UnityEngine.EventSystems;
using UIFramework;
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UIFramework.Core;
using YunvaIM;
using Spine.Unity;
using TeldeRia;
using TeldeRia.Util;
using System;
using DG.Tweening;
using TeldeRia.Common;

/// <summary>
/// Awake stores each new box in the static instance field, so other code reaches the most recently
/// awakened one. The static answer and notice fields outlive the object, so a new box can replay
/// them in Start.
/// </summary>
public class MainUI_ChatBox : MonoBehaviour {

	public static MainUI_ChatBox instance;

	private Image img_bg;
	private Button btn_chat;
	private Button btn_auto;
	private Button btn_setting;
	private Transform transAuto;
	private Transform transManual;
	private Text _TxtFightState;

	//坐骑
	private Button btn_zuoqi;
	/// <summary>
	/// Although public, both images are reassigned in Awake from btn_zuoqi's children img_shang and
	/// img_xia. Exactly one is shown, chosen by whether the role's HorseDbID is above zero.
	/// </summary>
	public Image shangma;
	public Image xiama;

	private Button btn_expand;
	private Button btn_email;
	private Button btn_friend;
	private Transform friendBG;
	private SkeletonGraphic SpineEmail;
	private RectTransform horizontalRect;

	// 答题按钮
	private Button btn_TeamAnswer;
	private Button btn_WorldAnswer;
	/// <summary>
	/// This copy of the answer row's local position is taken in Awake before any offset.
	/// setAnswerBtnPosY always adds to this copy rather than to the current position, so repeated
	/// expand toggles never accumulate.
	/// </summary>
	private Vector3 btn_AnswerPos;

	private Transform friendTipIcon;
	private Transform answerBtns;

	/// <summary>
	/// This is the row's original y, passed to MainUIView.addObjPosyList whenever an answer button
	/// appears.
	/// </summary>
	private float answerBtns_y;
	private Transform quickCureTipIcon;

	private ScrollRect scl_chat;
	private GameObject prefabChatItem;

	private Button btn_quickCure;
	private Image img_quickCure;
	private Image img_addCure;

	private Text txt_quickCureCount;
    /// <summary>
    /// The field holds -1 until Init or the SetQuickCure event assigns an id. Writing the field
    /// directly, as the empty-stock branch of btnQuickCureCallback does with 0, skips the
    /// property's persistence and icon refresh.
    /// </summary>
    private int quickCureGoodsId = -1;
    public int QuickCureGoodsID
    {
        // The setter saves the id to PlayerPrefs under QuickCureGoodsID, loads the goods icon when
        // ConfigGoods has a node for it (otherwise the label reads 0), clears isUsing and recounts
        // stock. UseGoodsResult assigns the current value back only to rerun this chain.
        set
        {
            quickCureGoodsId = value;
            PlayerPrefs.SetInt("QuickCureGoodsID", quickCureGoodsId);
            PlayerPrefs.Save();
            var node = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(quickCureGoodsId);
            if (node != null)
            {
                spriteLoaderExt.LoadSprite(img_quickCure, "goods", node.IconCode);
            }
            else
            {
                txt_quickCureCount.text = "0";
            }
            isUsing = false;
            setQuickCureCount();
        }
        get
        {
            return quickCureGoodsId;
        }
    }
	private Image img_cd;
	private Text txt_cd;
	private bool isUsing = false;//点击使用药摸后，道具数据变化之前，为了避免操作影响后续处理，用该变量实现完全异步。

	private GameObject friendRedPoint;

	private Transform GuildAnswerNotice;
	private float GuildAnswerNotice_y;
	private LinkImageText txt_content;
	private Button btn_gotoGuildSence;

	private GameObject goHangOverEffect;
	private Vector3 InitGoHangOverEffectPos;

	/// <summary>
	/// These channel visibility flags are read by AddTextChat. Because the field is static, the
	/// settings survive recreation of the box.
	/// </summary>
	public static ChatConfig chatcfg = new ChatConfig();
    /// <summary>
    /// The value is copied from GameGlobal.Data.bExpanded at construction and read again on every
    /// toggle, so the global flag holds the real state.
    /// </summary>
    bool _bExpanded = GameGlobal.Data.bExpanded;
	/// <summary>
	/// The answer and notice statics let data that arrives while no box exists be replayed in the
	/// next box's Start. ShowTeamAnswer sets answerTeamData and CloseTeamAnswerIcon clears it.
	/// </summary>
	public static AnswerTeamData answerTeamData = null;          // TeamAnswerData(组队答题1（自动弹出）；GuildAnswerData（工会问答)
	public static GuildAnswerData guildAnswerData = null;
	public static GuildAnswerNoticeType guildAnswerNoticeType = GuildAnswerNoticeType.None;

	/// <summary>
	/// Each queued auto-play voice holds the seconds parsed from the message's #length# segment and
	/// the URL text before that marker.
	/// </summary>
	private class AutoPlayVoice
	{
		public int duration;
		public string url;
	}
	/// <summary>
	/// The list works first in, first out: StartAdd appends entries, and Update plays index 0 and
	/// removes it once its timer runs out.
	/// </summary>
	private List<AutoPlayVoice> voiceList = new List<AutoPlayVoice>();

	/// <summary>
	/// This caps the chat rows. Once childCount exceeds 50, the last child is moved to the top
	/// instead of a new row being created, so the content holds at most 51 rows.
	/// </summary>
	private int maxIndex = 50;

	/// <summary>
	/// Every event handler below uses fields found here, so this must run before any subscribed
	/// event fires. The Find paths follow the prefab hierarchy, and a renamed child leaves a null
	/// Transform whose GetComponent call stops Awake.
	/// </summary>
	private void Awake()
	{
		instance = this;

		img_bg = transform.Find("chatBg").GetComponent<Image>();
		btn_chat = transform.Find("chatBg/btn_chat").GetComponent<Button>();
		btn_auto = transform.Find("chatBg/btn_auto").GetComponent<Button>();
		btn_setting = transform.Find("chatBg/btn_setting").GetComponent<Button>();
		btn_expand = transform.Find("chatBg/btn_expand").GetComponent<Button>();
		btn_email = transform.Find("chatBg/btn_email").GetComponent<Button>();
		btn_friend = transform.Find("chatBg/btn_friend").GetComponent<Button>();
		friendTipIcon = transform.Find("chatBg/btn_friend/friendBG/ActivityTipIcon");
		friendBG = transform.Find("chatBg/btn_friend/friendBG");
		SpineEmail = transform.Find("chatBg/btn_friend/SpineEmail").GetComponent<SkeletonGraphic>();
		LanguagesManager.Instance.OnLoadSpineTexture(SpineEmail, "SpineTexture", "xinfeng");
		scl_chat = transform.Find("chatBg/scl_chat").GetComponent<ScrollRect>();

		//答题按钮
		btn_TeamAnswer = transform.Find("chatBg/Answer/btn_teamAnswer").GetComponent<Button>();
		btn_WorldAnswer = transform.Find("chatBg/Answer/btn_WorldAnswer").GetComponent<Button>();
		answerBtns = transform.Find("chatBg/Answer");
		horizontalRect = transform.Find("chatBg/Answer").GetComponent<RectTransform>();
		// The row's y and full position are captured before any offset, so later moves stay
		// relative to the prefab layout.
		answerBtns_y = answerBtns.localPosition.y;
		btn_AnswerPos = new Vector3(answerBtns.transform.localPosition.x, answerBtns.transform.localPosition.y, answerBtns.transform.localPosition.z);

		// Press sounds play on pointer down through EventTriggerListener, separately from the
		// click handlers, which run on release.
		EventTriggerListener.Get(btn_auto.gameObject).onDown = delegate{GlobalMethod.PlayUISound("ui_1","ui");};
		btn_auto.onClick.AddListener(btnAutoCallback);

		transAuto = btn_auto.transform.Find("imgAuto");
		transManual = btn_auto.transform.Find("imgManual");

		_TxtFightState = transform.Find("chatBg/TextFightState").GetComponent<Text>();

		btn_zuoqi = transform.Find("chatBg/btn_zuoqi").GetComponent<Button>();
		shangma = btn_zuoqi.transform.Find("img_shang").GetComponent<Image>();
		xiama = btn_zuoqi.transform.Find("img_xia").GetComponent<Image>();

		goHangOverEffect = transform.Find("chatBg/tuowei_ui").gameObject;
		InitGoHangOverEffectPos = goHangOverEffect.transform.localPosition;
		goHangOverEffect.SetActive(false);

		// Tapping the message area opens the chat view unless PlayerPrefs extraChatTag is 1, in
		// which case only the sound plays. EndPK checks the same flag.
		transform.Find("chatBg/scl_chat/Viewport").GetComponent<Button>().onClick.AddListener(()=>
		{
			GlobalMethod.PlayUISound("ui_1","ui");
			if(PlayerPrefs.GetInt("extraChatTag") == 1)
			{
				return;
			}
			UISystem.Push(new ChatContext(true));
		}
		);

		prefabChatItem = transform.Find("prefabChatItem").gameObject;

		//快速使用药品
		btn_quickCure = transform.Find("chatBg/btn_quickCure").GetComponent<Button>();
		quickCureTipIcon = transform.Find("chatBg/btn_quickCure/ActivityTipIcon");
		img_quickCure = transform.Find("chatBg/btn_quickCure/img_quickCure").GetComponent<Image>();
		img_addCure = transform.Find("chatBg/btn_quickCure/img_AddquickCure").GetComponent<Image>();
		txt_quickCureCount = transform.Find("chatBg/btn_quickCure/txt_quickCureCount").GetComponent<Text>();
		img_cd = transform.Find("chatBg/btn_quickCure/img_cd").GetComponent<Image>();
		txt_cd = transform.Find("chatBg/btn_quickCure/img_cd/txt_cd").GetComponent<Text>();
		// The cooldown overlay starts hidden. btnQuickCureCallback treats its active state as
		// meaning the medicine is on cooldown.
		img_cd.gameObject.SetActive(false);
		btn_quickCure.onClick.AddListener(btnQuickCureCallback);

		//公会
		GuildAnswerNotice = transform.Find("chatBg/scl_chat/GuildAnswerNotice");
		GuildAnswerNotice_y = GuildAnswerNotice.localPosition.y;


		btn_gotoGuildSence = GuildAnswerNotice.Find("img_text_bg/btn_moreMsg").GetComponent<Button>();
		txt_content = GuildAnswerNotice.Find("img_text_bg/Text").GetComponent<LinkImageText>();
		btn_gotoGuildSence.onClick.AddListener(BtnGotoGuildSence);

		EventTriggerListener.Get(btn_chat.gameObject).onDown = delegate{GlobalMethod.PlayUISound("ui_1","ui");};
		EventTriggerListener.Get(btn_setting.gameObject).onDown = delegate{GlobalMethod.PlayUISound("ui_1","ui");};

		//左右两边按钮声音不同
		EventTriggerListener.Get(btn_expand.gameObject).onDown = delegate{GlobalMethod.PlayUISound("ui_2","ui");};

		EventTriggerListener.Get(btn_email.gameObject).onDown = delegate{GlobalMethod.PlayUISound("ui_1","ui");};
		EventTriggerListener.Get(btn_friend.gameObject).onDown = delegate{GlobalMethod.PlayUISound("ui_1","ui");};

		EventTriggerListener.Get(btn_TeamAnswer.gameObject).onDown = delegate{GlobalMethod.PlayUISound("ui_1","ui");};
		EventTriggerListener.Get(btn_WorldAnswer.gameObject).onDown = delegate{GlobalMethod.PlayUISound("ui_1","ui");};

		btn_chat.onClick.AddListener(btnChatCallback);
		btn_setting.onClick.AddListener(btnSettingCallback);
		btn_expand.onClick.AddListener(btnExpandCallback);
		btn_email.onClick.AddListener(btnEmailCallback);
		// The mail tab opens only when the email flag is red, the friend flag is not, and the
		// IsPlaying4 guide check is false. Every other case opens the friend tab, so the tab
		// matches the icon refreshRedSpine shows.
		btn_friend.onClick.AddListener(()=>{
			FriendView.Par par = new FriendView.Par ();
			if(!friendIconRed && emailIconRed)
			{
				if (!UISystem.guideManager.IsPlaying4())
				{
					par.tabType = FriendView.FriendTabEnum.MailTab;
				}
				else
				{
					par.tabType = FriendView.FriendTabEnum.FriendTab;
				}
			}
			else
			{
				par.tabType = FriendView.FriendTabEnum.FriendTab;
			}

			UISystem.Push (new FriendContext (par));
			}
		);

		btn_TeamAnswer.onClick.AddListener(btnTeamAnswerCallBack);
		btn_WorldAnswer.onClick.AddListener(btnWorldAnswerCallBack);

		// These subscriptions are tied to this gameObject. AutoFightEvent below is a plain C#
		// event, so OnDestroy removes it explicitly.
		MonoEventManager.Subscribe<WorldAnswerData>(this.gameObject, "WorldAnswerState", "ChatChannel", SetWorldAnswerState);
		MonoEventManager.Subscribe<int>(this.gameObject, "GuildAnswerNotice", "ChatChannel", SetGuildAnswerNotice);

		MonoEventManager.Subscribe<AnswerTeamData>(this.gameObject, "AnswerTeamView", "TeamAnswerData", ShowTeamAnswer);
		MonoEventManager.Subscribe(this.gameObject, "AnswerTeamView", "TeamAnswer", CloseTeamAnswerIcon);

		MonoEventManager.Subscribe<ChatTextItem>(this.gameObject, "AddTextChat", "MainUI_ChatBox", AddTextChat);
		MonoEventManager.Subscribe<int>(this.gameObject, "SetQuickCure", "MainUI_ChatBox", setQuickCureGoodsID);
		MonoEventManager.Subscribe<int>(this.gameObject, "GoodsDataChanged", "GoodsData", QuickCureCountChanged);

		MonoEventManager.Subscribe<int>(this.gameObject, LogicEventName.EVE_FriecdChatRedPointPush, LogicEventName.GROUP_UI, FriendRedPointCheckForChat);
		MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_FriecdSysRedPoint, LogicEventName.GROUP_UI, FriecdSysRedPoint);
		MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_UpdateFriendApplyPoint, LogicEventName.GROUP_UI, FriecdSysRedPoint);

		MonoEventManager.Subscribe(this.gameObject, LogicEventName.EVE_PK_END, LogicEventName.GROUP_UI, EndPK);

		// These two use the LogicEventType form, whose handlers take the event value and a params
		// object array.
		MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_USEGOODSRESULT,UseGoodsResult);
		MonoEventManager.Subscribe(this.gameObject, LogicEventType.resetQuickCureCD,resetQuickCureCD);
		MonoEventManager.Subscribe(this.gameObject, "EVE_ResetChatBoxExpand","MainUI_ChatBox",resetBtnExpand);
		MonoEventManager.Subscribe(this.gameObject, "SelfLevelChanged","RoleData",levelChanged);

		WorldSystem.Instance.AutoFightEvent += RefreshAutoBtnState;

		MonoEventManager.Subscribe<bool>(this.gameObject, "shangma", "chatbox", updateHorseBtn);

		MonoEventManager.Subscribe<string>(this.gameObject, "Chat", "AddBattle", AddToBattle);

		LanguagesManager.Instance.OnLoadSprite(transform.Find("chatBg/mainVoice/btns/btn_team/iconImg").GetComponent<Image>(), "mainui", "NZ_yuyin_dui");
		LanguagesManager.Instance.OnLoadSprite(transform.Find("chatBg/mainVoice/btns/btn_faction/iconImg").GetComponent<Image>(), "mainui", "NZ_yuyin_gong");
		LanguagesManager.Instance.OnLoadSprite(transform.Find("chatBg/mainVoice/btns/btn_world/iconImg").GetComponent<Image>(), "mainui", "NZ_yuyin_shi");
		LanguagesManager.Instance.OnLoadSprite(transform.Find("chatBg/mainVoice/tr_record/icon").GetComponent<Image>(), "mainui", "NZ_yuyin_shi");

		LanguagesManager.Instance.OnLoadSprite (transform.Find ("chatBg/Answer/btn_teamAnswer/btn_teamAnswer/Image").GetComponent<Image> (), "mainui", "NZ_zdwd");
		LanguagesManager.Instance.OnLoadSprite (transform.Find ("chatBg/Answer/btn_WorldAnswer/btn_WorldAnswer/Image").GetComponent<Image> (), "mainui", "NZ_sjwd");

		LanguagesManager.Instance.OnLoadSprite (transform.Find ("chatBg/btn_friend/friendBG/friendImg").GetComponent<Image> (), "mainui", "NZ_hy");
		// The timer is created once per box, and its two-second Interval matches the step of 2 in
		// AutoBattltTimerHandle. OnDestroy disposes it.
		if (AutoBattleTimer == null) {
			AutoBattleTimer = new NKTimer("AutoBattleTimer");

			AutoBattleTimer.Times = 0;
			AutoBattleTimer.Interval = TimeSpan.FromSeconds(2);
			AutoBattleTimer.Tick = new DispatcherTimerEventHandler(AutoBattltTimerHandle);
			AutoBattleTimer.Start ();
		}
	}
	private NKTimer AutoBattleTimer;
	/// <summary>
	/// This counts idle seconds in steps of 2 and is reset whenever a precondition fails.
	/// </summary>
	private int timer;
	/// <summary>
	/// In the YiTiaoLong scene, this switches auto-fight back on after the player idles. Each tick
	/// where config and UI are ready and auto-fight is off adds 2. When the count reaches 6 (three
	/// ticks in a row), it resets and calls btnAutoCallback, provided kills are below totals and
	/// the player is not following a leader. For example, 8 normals and 0 bosses killed of 10 and 1
	/// gives 8 &lt; 11, so auto-fight is toggled on.
	/// </summary>
	private void AutoBattltTimerHandle(object sender, System.EventArgs a)
	{
		if (WorldSystem.Instance.bGameConfigCompleted 
			&& UIManager.Instance.UIInitDone 
			&& !GameGlobal.IsAutoFighting () 
			&& GameGlobal.GetMapSceneUIClass () == SceneUIClasses.YiTiaoLong) {
			
			timer += 2;
			if (timer >= 6) {
				timer = 0;

				if (FubenSystemUIView.killedNormalNum + FubenSystemUIView.killedBossNum 
					< FubenSystemUIView.totalNormalNum + FubenSystemUIView.totalBossNum 
					&& !TeamManager.IsFollowLeader()) {
					btnAutoCallback ();
				}
			}
		} else {
			timer = 0;
		}
	}

	private void AddToBattle(string roleName)
	{
		// Each kill name is formatted into the localized kill message and added to the battle chat
		// log.
		GameChatLogic.AddBattleChatMessage (string.Format (GameGlobal.GetLang ("您杀死了{0}"), roleName));
	}

	/// <summary>
	/// This destroys every chat row and hides the guild notice. voiceList and the static answer
	/// data are left as they are.
	/// </summary>
	public void ClearChatBox()
	{
		if (null != scl_chat.content)
			UIUtility.DestroyAllChild(scl_chat.content);
		if(null != GuildAnswerNotice)
			GuildAnswerNotice.gameObject.SetActive(false);
	}

	/// <summary>
	/// QuickLiquidView's page goods are rebuilt first, because later count lookups read them. The
	/// server's QuickUseDrug is adopted only when it differs, since the setter writes PlayerPrefs
	/// and reloads the icon. After that, the mount images, auto-fight state and friend indicators
	/// are resynced.
	/// </summary>
	public void Init()
	{
		QuickLiquidView.initPageGoods();
        if (QuickCureGoodsID != GameGlobal.Data.roleData.QuickUseDrug)
        {
            QuickCureGoodsID = GameGlobal.Data.roleData.QuickUseDrug;
        }

		if (GameGlobal.Data.roleData.HorseDbID > 0) {
			xiama.gameObject.SetActive (true);
			shangma.gameObject.SetActive (false);
		} else {
			xiama.gameObject.SetActive (false);
			shangma.gameObject.SetActive (true);
		}

		RefreshAutoBtnState (GameGlobal.IsAutoFighting ());
		RefreshFriendRed ();
	}

	private void EndPK()
	{
		if(PlayerPrefs.GetInt("extraChatTag") != 1)
		{
			PlayHangOverEffect();
		}
	}

	/// <summary>
	/// The two images are complementary: riding shows xiama and hides shangma, and not riding does
	/// the reverse.
	/// </summary>
	private void updateHorseBtn(bool bRiding)
	{
		shangma.gameObject.SetActive (!bRiding);
		xiama.gameObject.SetActive (bRiding);
	}

	/// <summary>
	/// Start replays state saved while no box was listening: a pending team answer, the current
	/// guild notice stage, and a waiting guild answer view. It also registers tip 2000 so that its
	/// active state drives the quick-cure red icon.
	/// </summary>
	void Start()
	{
		if(answerTeamData != null)
		{
			ShowTeamAnswer (answerTeamData);
		}

		if (guildAnswerNoticeType != GuildAnswerNoticeType.None) {
			SetGuildAnswerNotice ((int)guildAnswerNoticeType);
		}

		if (guildAnswerData != null) {
			UISystem.Push (new GuildAnswerContent (guildAnswerData));
		}

		RefreshFriendRed ();

        GameActivityTipsManager.RegActivityTipItem(2000, (int s, ActivityTipItem e) =>
        {
            if (quickCureTipIcon != null)
            {
                quickCureTipIcon.gameObject.SetActive(e.IsActive);
            }
        });
		if (GameGlobal.Data.roleData.HorseDbID > 0) {
			updateHorseBtn(true);
		}else{
			updateHorseBtn(false);
		}

		// Pressing the mount button plays ui_5 only when no horse is ridden, and the click always
		// goes to RideHorse.
		EventTriggerListener.Get(btn_zuoqi.gameObject).onDown = delegate{
			if (GameGlobal.Data.roleData.HorseDbID <= 0) {
				GlobalMethod.PlayUISound ("ui_5", "ui");
			}
		};
		btn_zuoqi.onClick.AddListener(()=>{
			RideHorse();
		});
	}

	/// <summary>
	/// This shows a hint and stops when HouseView reports no default mount (id 0 or less).
	/// Otherwise it dismounts if the role is riding and rides the default id if not. The button
	/// images are not changed here; updateHorseBtn does that when the shangma event arrives.
	/// </summary>
	private static void RideHorse()
	{
		int dbid = HouseView.getDefaultDbib();
		if (dbid <= 0) {
			HintMsgView.Hint (GameGlobal.GetLang ("当前没有可骑乘的坐骑"));
			return;
		}
		if(GameGlobal.Data.roleData.HorseDbID > 0)
		{
			HouseView.DownHorse();
		}else{
			GlobalMethod.RideHorse(dbid);
		}
	}

	/// <summary>
	/// Both red flags are cleared and the Spine envelope animation is restarted in a loop. Tips
	/// 4200 and 4000 are then registered with false as the third argument. The 4200 callback sets
	/// emailIconRed, and the 4000 callback runs the friend check with the tip's state; both end in
	/// refreshRedSpine.
	/// </summary>
	private void RefreshFriendRed()
	{
		friendIconRed = false;
		emailIconRed = false;

		if (SpineEmail.gameObject != null && SpineEmail != null && SpineEmail.AnimationState != null) {
			SpineEmail.AnimationState.SetAnimation (0, "animation", true);
		}

		GameActivityTipsManager.RegActivityTipItem(4200, (int s, ActivityTipItem e) =>
		{
			emailIconRed = e.IsActive;
			refreshRedSpine();
		}, false);

		GameActivityTipsManager.RegActivityTipItem(4000, (int s, ActivityTipItem e) =>
		{
			if (friendTipIcon != null)
			{
				FriecdSysRedPoint(e.IsActive);
			}
		}, false);
	}

	/// <summary>
	/// The animated envelope replaces the friend background only when mail is red and friends are
	/// not, so a red friend state takes priority.
	/// </summary>
	private void refreshRedSpine()
	{
		if (!friendIconRed && emailIconRed) {
			SpineEmail.gameObject.SetActive (true);
			friendBG.gameObject.SetActive (false);
		} else {
			SpineEmail.gameObject.SetActive (false);
			friendBG.gameObject.SetActive (true);
		}
	}

	void OnEnable()
	{
	}

	private void levelChanged()
	{
		QuickLiquidView.initPageGoods();
		setRedPoint();
	}

	/// <summary>
	/// This lights tips 2000 and 2001 when the equipped medicine has no stock but another candidate
	/// does. There is no light when goodid is the equipped id or the equipped id still has stock.
	/// Otherwise it scans pageGoods: every entry for goodid 0, or only the matching id, and lights
	/// both tips on the first entry with stock. For example, equipped stock 0, goodid 0 and one
	/// page item with 3 in stock sets both to 1; reaching the end clears both.
	/// </summary>
	private void setRedPoint(int goodid = 0)
	{
		bool show = true;
		if (quickCureGoodsId == goodid && goodid > 0) {
			show = false;
		} else {
			int total = QuickLiquidView.GetTotalGoodsCountByID(quickCureGoodsId);
			if (total > 0) {
				show = false;
			}
		}
		if(show){
			for (int i = 0; i < QuickLiquidView.pageGoods.Count; i++) {
				if (goodid == 0 || QuickLiquidView.pageGoods[i].ID == goodid) {
					if (QuickLiquidView.GetTotalGoodsCountByID (QuickLiquidView.pageGoods [i].ID) > 0) {
						GameActivityTipsManager.OnChangeItemCountValue (2000, 1);
						GameActivityTipsManager.OnChangeItemCountValue (2001, 1);
						return;
					}
				}
			}
		}
		GameActivityTipsManager.OnChangeItemCountValue(2000, 0);
		GameActivityTipsManager.OnChangeItemCountValue(2001, 0);
	}

	private bool friendIconRed;
	private bool emailIconRed;
	private void FriecdSysRedPoint()
	{
		FriecdSysRedPoint (false);
	}
	/// <summary>
	/// The tip shows when the passed flag, the global friend check, a changed non-empty apply list
	/// or an active FriendEmailIcon tip holds. friendIconRed is then recomputed from unread friend
	/// or recent chats and the apply condition alone, overriding the earlier assignments, so
	/// FriendRedPointShow by itself affects only the tip icon.
	/// </summary>
	private void FriecdSysRedPoint(bool isActive)
	{
		bool showTip = isActive;
		if (GlobalMethod.FriendRedPointShow())
		{
			showTip = true;
			friendIconRed = true;
		}
		Dictionary<int, ApplyFriendData> _applyList = GameGlobal.Data.roleData.ApplyFriendDict;
		if (_applyList != null && _applyList.Count > 0 && PlayerInfo.friendApplyChange)
		{
			showTip = true;
			friendIconRed = true;
		}
		friendIconRed = PlayerInfo.newfriendChat.Count > 0 || PlayerInfo.newlatelyChat.Count > 0 || (_applyList != null && _applyList.Count > 0 && PlayerInfo.friendApplyChange);
		
		ActivityTipItem tip;
		if (GameActivityTipsManager.ActivityTipItemDict.TryGetValue((int)ActivityTipTypes.FriendEmailIcon, out tip))
		{
			if (tip.IsActive)
			{
				showTip = true;
			}
		}
        friendTipIcon.gameObject.SetActive(showTip);
		refreshRedSpine();
	}

	/// <summary>
	/// The tip is forced on, then recomputed (which can turn it off again), and finally the
	/// sender's role id is published as read.
	/// </summary>
	private void FriendRedPointCheckForChat(int roleid)
	{
		friendTipIcon.gameObject.SetActive(true);
		FriecdSysRedPoint ();
		LogicEvnetSystem.Publish(LogicEventName.EVE_FriecdChatReaded, LogicEventName.GROUP_UI, roleid);
	}

	/// <summary>
	/// Goods outside the limityaopinid list are ignored. The shown count refreshes only for the
	/// equipped id, but red tips are re-evaluated for any listed medicine.
	/// </summary>
	private void QuickCureCountChanged(int gdid)
	{
		if(!GetQuickLiquidGoodsIDList().Contains(gdid))
		{
			return;
		}

		if (quickCureGoodsId == gdid) {
			setQuickCureCount ();
		}
		setRedPoint (gdid);
	}

    /// <summary>
    /// The property setter persists the id and refreshes the button. For a known goods node, this
    /// also stores the id as the role's QuickUseDrug, hints the equipped name and clears tips 2000
    /// and 2001.
    /// </summary>
    private void setQuickCureGoodsID(int gdid)
    {
        QuickCureGoodsID = gdid;
        GoodNode node = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(quickCureGoodsId);
        if (node != null)
        {
			GameGlobal.Data.roleData.QuickUseDrug = QuickCureGoodsID;
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("您成功装备了药品:{0}"), GameGlobal.GetLang(node.Title)));
			GameActivityTipsManager.OnChangeItemCountValue (2000, 0);
			GameActivityTipsManager.OnChangeItemCountValue (2001, 0);
        }
    }

    private List<int> listQuickLiquidGoodsID = null;
    /// <summary>
    /// The list is built once from the comma-separated system parameter limityaopinid and then
    /// cached, so "101,102" gives [101, 102]. int.Parse throws on any entry that is not a number.
    /// </summary>
    private List<int> GetQuickLiquidGoodsIDList()
    {
        if (listQuickLiquidGoodsID == null)
        {
            listQuickLiquidGoodsID = new List<int>();
            string param = GameGlobal.GetSystemParamByName("limityaopinid");
            string[] paramArr = param.Split(',');
            foreach (string a in paramArr)
            {
                int id = int.Parse(a);
                listQuickLiquidGoodsID.Add(id);
            }
        }

        return listQuickLiquidGoodsID;
    }

	private void btnTeamAnswerCallBack()
	{
		if(answerTeamData != null)
		{
			UISystem.Push(new AnswerTeamContext (answerTeamData));
		}
	}

	/// <summary>
	/// This acts on the last stored worldAnswer. Type 1 opens the world answer view unless it is
	/// already open. Type 2 opens the chat view if needed and, through SetChatViewPanel, publishes
	/// channel 0 to it. Any other type shows an error hint, and nothing happens while worldAnswer
	/// is null.
	/// </summary>
	private void btnWorldAnswerCallBack()
	{
		if (worldAnswer != null) {
			switch (worldAnswer.answerType) {
			case 1:
				//打开世界问答界面
				if (!UISystem.IsUIOpen (UIType.WorldAnswerView))
				{
					UISystem.Push (new WorldAnswerContent (worldAnswer));
				}
				break;
			case 2:
				//跳到聊天界面上
				if (UISystem.IsUIOpen (UIType.ChatView)) {
					StopCoroutine ("SetChatViewPanel");
					StartCoroutine (SetChatViewPanel ());
				} else {
					UISystem.Push (new ChatContext (true));
					StopCoroutine ("SetChatViewPanel");
					StartCoroutine (SetChatViewPanel ());
				}
				break;
			default:
				HintMsgView.Hint ("服务器返回码错误！！！");
				break;
			}
		}
	}
	/// <summary>
	/// Waiting until the end of the frame gives a ChatView pushed earlier in the frame time to
	/// exist before SetChannelFromOutside is published.
	/// </summary>
	IEnumerator SetChatViewPanel(){
		yield return new WaitForEndOfFrame ();
		LogicEvnetSystem.Publish ("SetChannelFromOutside", "ChatView", 0);
	}

	private void btnChatCallback()
	{
		UISystem.Push(new ChatContext(true));
	}

	/// <summary>
	/// This toggles auto-fight. A member who is not the leader and has follow state 1 only gets
	/// bAutoFightOperationFlag set and a hint. AncientBattle, JingJiChang and jail refuse with a
	/// hint. When starting, both auto path-finding flags are cleared before StartAutoFight(true).
	/// The idle timer also calls this.
	/// </summary>
	public void btnAutoCallback()
	{
		if(!TeamManager.MyIsLeader() && TeamManager.GetMyFollowState() == 1)
		{

			GameGlobalData.bAutoFightOperationFlag = true;
			HintMsgView.Hint(GameGlobal.GetLang("停止组队跟随后,开始自动战斗"));
			return;

		}
        SceneUIClasses sceneType = GameGlobal.GetMapSceneUIClass();
        if (sceneType == SceneUIClasses.AncientBattle || sceneType == SceneUIClasses.JingJiChang || sceneType == SceneUIClasses.jail)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该场景禁止自动战斗，请手动操作"));
            return;
        }
		if(!GameGlobal.IsAutoFighting())
		{
			GameGlobalData.AutoFindRoadSetting.IsAutoFinding = false;
			GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
		}
		GlobalMethod.StartAutoFight (!GameGlobal.IsAutoFighting ());

    }
	private void btnSettingCallback()
	{
		UISystem.Push(new ChatSettingContext());
	}

	/// <summary>
	/// The global flag is flipped and the layout is derived from the new value. Expanded gives a
	/// 390×156 background (26×6), a 0° arrow and an offset of 78. Collapsed gives 390×78 (26×3),
	/// 180° and an offset of 0. The offset moves both the auto-fight bubble and the answer row.
	/// </summary>
	private void btnExpandCallback()
	{
		_bExpanded = GameGlobal.Data.bExpanded;
        GameGlobal.Data.bExpanded = !_bExpanded;
		btn_expand.transform.localEulerAngles = new Vector3 (0, 0, GameGlobal.Data.bExpanded ? 0 : 180);
		img_bg.GetComponent<RectTransform>().sizeDelta = new Vector2 (390, 26 * (GameGlobal.Data.bExpanded ? 6 : 3));
		int offsetY = 26 * (GameGlobal.Data.bExpanded ? 3 : 0);
		SpeechBubbleManager.single.setAutoFightPosY (offsetY);
		setAnswerBtnPosY (offsetY);
	}

    public void resetBtnExpand()
    {
        //btn_expand只执行一次extraopen逻辑.缺少extraclose.所以用这个函数
        GameGlobal.Data.bExpanded = false;
        btn_expand.transform.localEulerAngles = new Vector3(0, 0, 180);
        img_bg.GetComponent<RectTransform>().sizeDelta = new Vector2(390, 26 * 3);
        // The flag was cleared just above, so this offset is always 0 and the answer row returns
        // to its Awake position.
        int offsetY = 26 * (GameGlobal.Data.bExpanded ? 3 : 0);
        setAnswerBtnPosY(offsetY);
    }
    
	private void btnEmailCallback()
	{
		UISystem.Push(new FriendandEmailContext());
	}

	private void btnQuickCureCallback()
	{
		// Taps are ignored while isUsing is set or the cooldown overlay is active, and refused
		// with a hint in JingJiChang or while stunned.
		if(isUsing || img_cd.gameObject.activeInHierarchy)
		{
			return;
		}
		if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.JingJiChang)
		{
            HintMsgView.Hint(GameGlobal.GetLang("职业挑战中不能使用道具"));
			return;
		}
		if(JuageBufferHaveVertigo())
        {
            HintMsgView.Hint(GameGlobal.GetLang("眩晕状态下无法使用道具"));
            return;
        }
		// The count is read back from the label, which setQuickCureCount keeps in step with stock,
		// and is treated as 0 when the label is hidden at zero stock.
		int cureCount = int.Parse(txt_quickCureCount.text);
		if(!txt_quickCureCount.gameObject.activeInHierarchy)
		{
			cureCount = 0;
		}
		if(cureCount >= 1)
		{
            // This takes the first stack of the equipped id, but switches to the first later stack
            // with Binding 1 and stops there. For example, unbound, unbound, bound gives the third
            // stack, while a bound first stack is kept.
            List<GoodsData> goodsOfID = GlobalMethod.GetGoodsDatasByID(quickCureGoodsId);
            GoodsData gd = null;
            for (int i = 0; i < goodsOfID.Count; i++)
            {
                if (gd == null)
                {
                    gd = goodsOfID[i];
                }
                else
                {
                    if (goodsOfID[i].Binding == 1)
                    {
                        //绑定优先级高
                        gd = goodsOfID[i];
                        break;
                    }
                }
            }
            // The sound follows only the HP/MP check. CanUseGoods may still reject the goods
            // afterwards without a sound.
            bool canUse = Is2UseAndHint(gd.GoodsID);
            if (canUse)
            {
                GlobalMethod.PlayUISound("effect_yaoshui", "effect");
            }else{
                GlobalMethod.PlayUISound("error", "ui");
            }
			if(gd != null)
			{
                if (canUse)
                {
                    bool b = GlobalMethod.CanUseGoods(gd, true, true);
                    if (b == false)
                    {
                        return;
                    }
                    GlobalMethod.ToUseGoods(gd, true, false);
                }
			}
		}else{
			// With no stock, quickCureGoodsId is set to 0 without going through the setter. The
			// medicine picker opens, along with a tip at (-37, -197) saying a long press replaces
			// the medicine, and tip 2000 is cleared.
			GlobalMethod.PlayUISound("error", "ui");
			isUsing = false;
			quickCureGoodsId = 0;
			UISystem.Push(new QuickLiquidContext());
			RoleInfoAttributeTipsView.Par par = new RoleInfoAttributeTipsView.Par();
			par.index = -1;
			par.pos = new Vector2(-37, -197);
			par.m_ExtraContent = GameGlobal.GetLang("长按可替换药品");
			UISystem.Push(new RoleInfoAttributeTipsViewContext(par));

            GameActivityTipsManager.OnChangeItemCountValue(2000, 0);
		}
	}

    /// <summary>
    /// t[0] is read as the result and t[1] is compared with the equipped id. When the result is 0
    /// or more, the id is assigned to itself to rerun the setter's refresh, which clears isUsing
    /// and can start the cooldown ring.
    /// </summary>
    private void UseGoodsResult(LogicEventType e, params object[] t)
    {
        if (t != null && t.Length >= 2)
        {
            int result = (int)t[0];
            int goodDbid = (int)t[1];

            if (goodDbid == QuickCureGoodsID)
            {
                if (result >= 0)
                {
                    QuickCureGoodsID = quickCureGoodsId;//重置为原来值
                }
            }
        }
    }

    /// <summary>
    /// The ring starts only when more than one item of the equipped id remains and the cooldown
    /// manager reports the goods cooling. tmp is scaled by 0.001, so 4500 starts the ring at 4.5.
    /// maxCd comes from the node's CDTime, or 0 when the node is missing.
    /// </summary>
    private void _checkShowCdImage(int goodid)
    {
        long tmp;
        int total = QuickLiquidView.GetTotalGoodsCountByID(quickCureGoodsId);
        if (total > 1 && RoleGoodCoolDownMgr.Mgr.GoodsCoolDown(goodid, out tmp))
        {
            var node = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodid);
            if (node != null)
            {
                maxCd = node.CDTime;
            }
            else
            {
                maxCd = 0f;
            }
            float startV = tmp * 0.001f;
            StartCoroutine("showQuickCureCD", startV);
        }
    }

    /// <summary>
    /// Goods are classified by ExecMagic markers. Any pair of one life marker (INSTANT_ADDLIFE1 or
    /// DB_TIME_LIFE_NOSHOW) and one magic marker (INSTANT_ADDMAGIC1 or DB_TIME_MAGIC_NOSHOW) is
    /// refused only when life and magic are both full. A life marker alone is refused at full life,
    /// and a magic marker alone at full magic. Goods with none of these markers always pass, and
    /// each refusal shows its own hint.
    /// </summary>
    private bool Is2UseAndHint(int goodId)
    {
        GoodNode node = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodId);
        if (node.ExecMagic.Contains("DB_TIME_LIFE_NOSHOW") && node.ExecMagic.Contains("DB_TIME_MAGIC_NOSHOW")
            || (node.ExecMagic.Contains("DB_TIME_LIFE_NOSHOW") && node.ExecMagic.Contains("INSTANT_ADDMAGIC1")
            || ((node.ExecMagic.Contains("INSTANT_ADDLIFE1") && node.ExecMagic.Contains("INSTANT_ADDMAGIC1")
            || ((node.ExecMagic.Contains("INSTANT_ADDLIFE1") && node.ExecMagic.Contains("DB_TIME_MAGIC_NOSHOW")))))))
        {
            if (GameGlobal.Data.roleData.LifeV >= GameGlobal.Data.roleData.MaxLifeV && GameGlobal.Data.roleData.MagicV >= GameGlobal.Data.roleData.MaxMagicV)
            {
                HintMsgView.Hint(GameGlobal.GetLang("当前满血满蓝状态，无需使用药品"));
                return false;
            }
        }
        else if (node.ExecMagic.Contains("INSTANT_ADDLIFE1") || (node.ExecMagic.Contains("DB_TIME_LIFE_NOSHOW")))
        {
            if (GameGlobal.Data.roleData.LifeV >= GameGlobal.Data.roleData.MaxLifeV)
            {
                HintMsgView.Hint(GameGlobal.GetLang("当前满血状态，无需使用药品"));
                return false;
            }
        }
        else if (node.ExecMagic.Contains("DB_TIME_MAGIC_NOSHOW") || node.ExecMagic.Contains("INSTANT_ADDMAGIC1"))
        {
            if (GameGlobal.Data.roleData.MagicV >= GameGlobal.Data.roleData.MaxMagicV)
            {
                HintMsgView.Hint(GameGlobal.GetLang("当前满蓝状态，无需使用药品"));
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// This returns true at the first buff whose ConfigBuff node has effectType 19. Null role data,
    /// a null buff list or buff ids missing from config all count as false.
    /// </summary>
    private bool JuageBufferHaveVertigo()
    {
        bool blnVertigo = false;
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.BufferDataList != null)
        {
            List<BufferData> listTmp = GameGlobal.Data.roleData.BufferDataList;
            for (int i = 0; i < listTmp.Count; i++)
            {
                NodeBuff node = TeldeRia.Common.Manager.DataTableManager.Get<ConfigBuff>().GetNodeByID(listTmp[i].BufferID);
                if (node != null)
                {
                    if (node.effectType == 19)
                    {
                        //晕眩
                        blnVertigo = true;
                        break;
                    }
                }
            }
        }
        
        return blnVertigo;
    }

    /// <summary>
    /// This counts ncd down by frame time each frame. The label shows (int)ncd + 1, so 4.5 reads 5
    /// and 0.2 reads 1. The fill is ncd divided by maxCd, so 3 of 6 gives 0.5. remainCd mirrors the
    /// remainder so that resetQuickCureCD knows whether the coroutine is still running, and
    /// finishing calls that reset directly.
    /// </summary>
    IEnumerator showQuickCureCD(float ncd)
    {
        img_cd.gameObject.SetActive(true);
        float total = maxCd;
        while (ncd > 0)
        {
            txt_cd.text = ((int)ncd + 1).ToString();
            img_cd.fillAmount = ncd / total;
            yield return null;
            ncd -= Time.deltaTime;
            remainCd = ncd;
        }
        resetQuickCureCD(LogicEventType.resetQuickCureCD, null);
    }

    /// <summary>
    /// This also runs on the resetQuickCureCD event. It clears both cooldown values and isUsing and
    /// hides the overlay, then setQuickCureCount may start the ring again if the goods is still
    /// cooling.
    /// </summary>
    private void resetQuickCureCD(LogicEventType e, params object[] t)
    {
        //防止特效协程停止后仍未结束
        if (remainCd > 0f)
        {
            StopCoroutine("showQuickCureCD");
        }
        remainCd = 0f;
        maxCd = 0f;
        isUsing = false;
        img_cd.gameObject.SetActive(false);
        setQuickCureCount();
    }

    private float remainCd = 0f;
    public float maxCd;
    /// <summary>
    /// Nothing happens while the box is inactive in the hierarchy, so counts refresh only on a
    /// later call. With stock, the icon and count show and tips 2000 and 2001 are cleared. At zero,
    /// the add icon shows, the overlay hides, the cooldown coroutine stops, isUsing clears and
    /// setRedPoint(0) looks for other stocked medicine. The cooldown check runs last.
    /// </summary>
    public void setQuickCureCount()
    {
		if(!base.gameObject.activeInHierarchy)
		{
			return;
		}
        int totalGoodsCountOfId = QuickLiquidView.GetTotalGoodsCountByID(quickCureGoodsId);
        txt_quickCureCount.text = totalGoodsCountOfId.ToString();
        if (totalGoodsCountOfId > 0)
        {
            img_quickCure.gameObject.SetActive(true);
            txt_quickCureCount.gameObject.SetActive(true);
            img_addCure.gameObject.SetActive(false);
        }
        else
        {
            isUsing = false;
            img_quickCure.gameObject.SetActive(false);
            txt_quickCureCount.gameObject.SetActive(false);
            img_addCure.gameObject.SetActive(true);
            img_cd.gameObject.SetActive(false);
            StopCoroutine("showQuickCureCD");
        }
		if (totalGoodsCountOfId < 1) {
			setRedPoint (0);
		} else {
            GameActivityTipsManager.OnChangeItemCountValue(2000, 0);
            GameActivityTipsManager.OnChangeItemCountValue(2001, 0);
		}
        _checkShowCdImage(quickCureGoodsId);
    }

    /// <summary>
    /// playingV holds the seconds left before the head of voiceList is dropped, and 0 means idle.
    /// It is set to duration + 0.6 while ChatView.curPlayVoice gets duration + 0.3.
    /// </summary>
    private float playingV = 0f;
    private int currentIndex;
    private Tweener tween;
	private Tweener tw;

	private Sprite redICon;
	private Sprite greenIcon;
    /// <summary>
    /// Dropping an expired head and starting the next entry happen in the same frame, so a 5-second
    /// clip holds the queue for 5.6 seconds before the next starts. An entry is consumed on this
    /// timer even when StartPlayVoice returns early.
    /// </summary>
    void Update()
    {
        if (playingV > 0f)
        {
            playingV -= Time.deltaTime;
            if (playingV <= 0f)
            {
                voiceList.RemoveAt(0);
                playingV = 0f;
            }
        }

        if (playingV == 0f && voiceList.Count > 0)
        {
            AutoPlayVoice node = voiceList[0];
            playingV = node.duration + 0.6f;
            ChatView.curPlayVoice = node.duration + 0.3f;
            StartPlayVoice(node.url);
        }

        if (ChatView.curPlayVoice > 0f)
        {
            ChatView.curPlayVoice -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Playback needs the RECORD_AUDIO permission on Android, at least one microphone device and
    /// Unity's microphone authorization. It then stops current playback, tells ChatView to stop all
    /// audio, adjusts music and requests the URL. The callback restores audio with
    /// ResetMusicAndAudio whatever the result.
    /// </summary>
    private void StartPlayVoice(string voiceUrl)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            bool hasPermission = AndroidPermissionMgr.CheckPermissionAndAsk("android.permission.RECORD_AUDIO");
            if (!hasPermission)
            {
                return;
            }
        }
        string[] devices = Microphone.devices;
        if (devices == null || devices.Length == 0)
        {
            return;
        }

        if (!Application.HasUserAuthorization(UserAuthorization.Microphone))
        {
            return;
        }

        MonoSingleton<YunVaImSDK>.instance.RecordStopPlayRequest();
        LogicEvnetSystem.Publish("stopAllPlay", "ChatView");
        ChatView.SetMusicAndAudio();
        HintMsgView.Hint(GameGlobal.GetLang("开始下载语音"));
        MonoSingleton<YunVaImSDK>.instance.RecordStartPlayRequest(string.Empty, voiceUrl, string.Empty, data2 =>
		{
			if (data2.result == 0)
			{
				HintMsgView.Hint(GameGlobal.GetLang("语音播放完成"));
			}
			else
			{
				HintMsgView.Hint(GameGlobal.GetLang("语音播放失败"));
			}
			ChatView.ResetMusicAndAudio();
		});
    }

    /// <summary>
    /// Only voice messages from other roles on channels the setting tool enables are queued: on
    /// mobile data only while CloseWifiVoice is false, and on WiFi always. The text has the form
    /// url#length#seconds#translation#text, with full-width colons changed to ':'. For example,
    /// "U#length#5#translation#hi" gives the url "U" and 5, since s1 + 8 skips the 8-character
    /// marker.
    /// </summary>
    private void StartAdd(ChatTextItem cti)
    {
        if (cti.ChatType == ChatType.Voice)
        {
            if (MainGame.currentMainGame.settingTool.IsOpenType(cti.ChatIndex))
            {
                if (cti.FromRoleID != GameGlobal.Data.roleData.RoleID)
                {
                    if (MainGame.currentMainGame.settingTool.GetNetConnectType() == NetConnectType.MOBILE)
                    {
                        if (GameGlobal.Data.SysSetting.CloseWifiVoice == false)
                        {
                            string url = cti.TextMsg;
                            url = url.Replace("：", ":");
                            int s1 = url.IndexOf("#length#");
                            int s2 = url.IndexOf("#translation#");

                            string voiceUrl = url.Substring(0, s1);
                            int length = int.Parse(url.Substring(s1 + 8, s2 - s1 - 8));

                            AutoPlayVoice node = new AutoPlayVoice();
                            node.duration = length;
                            node.url = voiceUrl;
                            HintMsgView.Hint(GameGlobal.GetLang("开始语音播放"));
                            voiceList.Add(node);
                        }
                    }

                    if (MainGame.currentMainGame.settingTool.GetNetConnectType() == NetConnectType.WIFI)
                    {
                        string url = cti.TextMsg;
                        url = url.Replace("：", ":");
                        int s1 = url.IndexOf("#length#");
                        int s2 = url.IndexOf("#translation#");

                        string voiceUrl = url.Substring(0, s1);
                        int length = int.Parse(url.Substring(s1 + 8, s2 - s1 - 8));

                        AutoPlayVoice node = new AutoPlayVoice();
                        node.duration = length;
                        node.url = voiceUrl;
                        HintMsgView.Hint(GameGlobal.GetLang("开始语音播放"));
                        voiceList.Add(node);
                    }
                }
            }
        }
    }

    public void AddTextChat(ChatTextItem cti)
    {
        //关键词 过滤 替换
        if (GlobalMethod.IncludeReplaceFilterFileds(cti.TextMsg))
        {
            // When the text contains replace-filter words and comes from another real role
            // (FromRoleID not -1 and not the player), default-type messages are dropped and others
            // keep only the text before the first full-width colon.
            if (cti.FromRoleID != -1)
            {
                if (cti.FromRoleID != GameGlobal.Data.RoleID)
                {
                    if (cti.ChatType == default(ChatType))
                    {
                        return;
                    }
                    else
                    {
                        string[] arr = cti.TextMsg.Split('：');
                        if (arr.Length > 0)
                        {
                            cti.TextMsg = arr[0];
                        }
                        else
                        {
                            Debug.LogError("++AddTextChat++1++" + cti.TextMsg);
                        }
                    }
                }
            }
        }
		#region 开始播报
		// Voice is queued before the channel check below, so whether it auto-plays depends only on
		// the setting tool's channel test.
		StartAdd(cti);
		#endregion
		
		#region 频道区分
		//频道区分
		string str = string.Empty;
		// Each listed channel returns early when its chatcfg flag is off, and unlisted channels
		// always pass. Only private messages sent by the player get the "me to X" prefix in str.
		switch(cti.ChatIndex)
		{
		case ChatTypeIndexes.Map:
			if(!chatcfg.Current) return;
			break;
		case ChatTypeIndexes.World:
			if(!chatcfg.World) return;
			break;
		case ChatTypeIndexes.Faction:
			if(!chatcfg.Guild) return;
			break;
		case ChatTypeIndexes.Team:
			if(!chatcfg.Team) return;
			break;
		case ChatTypeIndexes.System:
			if(!chatcfg.System) return;
			break;
		case ChatTypeIndexes.Private:
			if(!chatcfg.Private) return;
			if(cti.FromRoleID == GameGlobal.Data.RoleID)str = string.Format("我 对 {0}:",cti.ToRoleName);
			break;
		}
		#endregion
		
		#region 游戏中聊天框的聊天模板实例化
		GameObject item;

		// Once the cap is exceeded, the last child is reused. Because new rows are moved to the
		// front, that last child is always the oldest.
		int childCount = scl_chat.content.childCount;
		Transform deletePrefabChatItem = null;
		if(childCount > maxIndex)
		{
			deletePrefabChatItem = scl_chat.content.GetChild (childCount - 1);
		}
		if(deletePrefabChatItem != null)
		{
			item = deletePrefabChatItem.gameObject;
		}else{
			item = GameObject.Instantiate(prefabChatItem,scl_chat.content);
		}
        item.SetActive(true);
        item.transform.SetAsFirstSibling();
        

		item.transform.localScale = new Vector3(1f, 1f, 1f);
		#endregion
			
			#region 消息的来源区分
		string from = string.Empty;
		// A private prefix takes priority; otherwise the sender name is shown in brackets in a
		// fixed colour, and system lines with no name get no prefix.
		if(!string.IsNullOrEmpty(str))
		{
			from = str;
		}
		else if(!string.IsNullOrEmpty(cti.FromRoleName))
		{
			//副频道消息属性
			str = string.Format("[{0}]",cti.FromRoleName);
			from = string.Format("<color=#B47bf4>{0}</color>",str);
		}
		
		string fromMsg = from;
		#endregion
			
			#region 消息类型
		string m = string.Empty;
		if(cti.ChatType == ChatType.Voice)
		{
			m += "<quad name=other-yuyin1_1 size=20/>";

			// The text after #translation# is shown when there is any, so
			// "U#length#5#translation#hi" gives "hi". If nothing follows the marker, the whole
			// message stays. ReplaceDirtyWord writes the cleaned copy into s0.
			int i1 = cti.TextMsg.IndexOf ("#translation#");
			string display = cti.TextMsg;
			if (cti.TextMsg.Length > (i1 + "#translation#".Length)) {
				display = cti.TextMsg.Substring (i1 + "#translation#".Length);
			}

			string s0 = display;
			GlobalMethod.ReplaceDirtyWord (display, ref s0);
			m += s0;
		}else if (cti.ChatType == ChatType.FreightHelp)
		{
			// The freight help text has the fields goods id|help count|role name|task id, and the
			// goods name comes from ConfigGoods.
			string[] _arr = cti.TextMsg.Split('|');
			int goodid = int.Parse(_arr[0]);
			int helpCount = int.Parse(_arr[1]);
			string roleName = _arr[2];
			if (_arr.Length < 3) {
				Debug.LogError ("++Error++AddTextChat++2++" + cti.TextMsg);
			}
			int taskid = int.Parse(_arr[3]);

			GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID (goodid);
			string name = node.Title;

			// The link keys are OpenFreight_ plus the sender's role id and a bare GoodsInfo_. Both
			// are wrapped in orange anchor tags.
			string taskKey = "OpenFreight_" + cti.FromRoleID;
			string goodKey = "GoodsInfo_";
			string sing = string.Format("<a href={0}><color=#fba709>{1}</color></a>", taskKey, GameGlobal.GetLang("[货运任务]"));
			string goodsName = string.Format("<a href={0}><color=#fba709>[{1}]</color></a>", goodKey, GameGlobal.GetLang (name));

			m += string.Format (GameGlobal.GetLang ("出门靠朋友！{0}在{1}中求助{2}*{3}，急需大家伸出援助之手，帮其一臂之力!"), roleName, sing, goodsName, helpCount);
		}else if (cti.ChatType == ChatType.PositionInfo)
		{
			// The position text has the fields name|map id|x|y. A map id missing from
			// ConfigSetting leaves the map name empty.
			string[] param = cti.TextMsg.Split ('|');
			if (param.Length != 4) {
				Debug.LogError ("++Error++AddTextChat++3++" + cti.TextMsg);
			}else{
				int mapid = int.Parse (param [1]);
				string mapname = string.Empty;
				SettingNode sceneConfig;
				if (DataTableManager.Get<ConfigSetting> ().mapNodeDic.TryGetValue (mapid, out sceneConfig)) {
					mapname = GameGlobal.GetLang (sceneConfig.Name);
				}
				m += string.Format(GameGlobal.GetLang("<color=#F77676FF>{0}</color> 当前位置:{1}<color=#fba709>[{2},{3}]</color>"), param[0], mapname, param[2], param[3]);
			}
		}
		else
		{
			// All other types go through the emoji formatter.
			m += GameChatLogic.GetEmojiFormatText(cti.TextMsg, false);
		}

		if(m.StartsWith("PositionShow_"))
		{
			string[] arr = m.Split('_');
			// "PositionShow_".Split('_') has 2 parts, so exactly 7 fields are required. Index 1
			// gives the line shown outside copies, 2 the map id, and 4 and 5 the coordinates.
			if(arr.Length == "PositionShow_".Split('_').Length + 5)
			{
				// The division is done in integers before the conversion to float, so 123456
				// becomes 123.
				float x = Convert.ToInt32(arr[4]) / 1000;
				float y = Convert.ToInt32(arr[5]) / 1000;
				string key = "PositionInfo_" + arr[2] + "_" + x.ToString() + "_" + y.ToString();
				int mapid = int.Parse(arr[2]); 
				string mapname = string.Empty;
				SettingNode sceneConfig;
				if (DataTableManager.Get<ConfigSetting> ().mapNodeDic.TryGetValue (mapid, out sceneConfig)) {
					mapname = GameGlobal.GetLang (sceneConfig.Name);
				}
                //判断是否PVE副本
                SceneUIClasses st = GameGlobal.GetMapSceneUIClass(mapid);
                // Copy maps get a three-part label. Other maps also show the localized line label
                // followed by arr[1].
                if (ChangeMapMgr.Share.mapIsCopy(st))
                {
                    m = string.Format("<a href={0}><color=#00A51B>[({1},{2},{3})]</color></a>", key, mapname, x.ToString(), y.ToString());
                    
                }
                else
                {
                    m = string.Format("<a href={0}><color=#00A51B>[({1},{2},{3},{4})]</color></a>", key, mapname, x.ToString(), y.ToString(), GameGlobal.GetLang("分线") + arr[1]);
                }
				

			}
		}
		
		
		// For GoodsShow_ links, the text inside the first ASCII brackets is taken, or inside
		// full-width brackets if that split gives fewer than two parts. Any "+suffix" is cut off,
		// and every occurrence is replaced by its translation. For example, "x
		// GoodsShow_1[Sword+3]" localizes "Sword".
		if(m.IndexOf("GoodsShow_", System.StringComparison.OrdinalIgnoreCase) > 0)
		{
			string[] arr=m.Split(new string[]{"[", "]"}, System.StringSplitOptions.RemoveEmptyEntries);
			if(arr.Length < 2)
			{
				arr=m.Split(new string[]{"【", "】"}, System.StringSplitOptions.RemoveEmptyEntries);
			}
			if(arr.Length >= 2)
			{
				string f = arr[1];
				if(f.IndexOf("+", System.StringComparison.OrdinalIgnoreCase) > 0)
				{
					arr=f.Split('+');
					f=arr[0];
				}
				string t = GameGlobal.GetLang(f);
				m=m.Replace(f, t);
			}
		}else if (m.IndexOf ("PetsShow_", StringComparison.OrdinalIgnoreCase) > 0) {
			string[] arr=m.Split(new string[]{"[", "]"}, System.StringSplitOptions.RemoveEmptyEntries);
			if(arr.Length < 2)
			{
				arr=m.Split(new string[]{"【", "】"}, System.StringSplitOptions.RemoveEmptyEntries);
			}
			if(arr.Length >= 2)
			{
				string f = arr[1];
				string t = GameGlobal.GetLang(f);
				m=m.Replace(f, t);
			}
		}
		
		#endregion
		
		#region 输出聊天文本
		// The name text and image of the reused prefab are hidden, and the channel label is always
		// shown.
		item.transform.Find("txt_name").gameObject.SetActive (false);
		Text textContent = item.transform.Find ("Text").GetComponent<Text> ();
		Text textChannel = item.transform.Find ("Text_Channel").GetComponent<Text>();
		textChannel.text = GlobalMethod.GetChannelName(cti.ChatIndex);
		textChannel.gameObject.SetActive (true);
		
		Image img1 = item.transform.Find("Image").GetComponent<Image>();
		img1.gameObject.SetActive(false);

        // The sender prefix and body share one Text, while the channel name is a separate Text
        // whose width is taken from the body's.
        textContent.text = fromMsg + m;

		CalculateContentTextWidth (textChannel, textContent);
        #endregion
    }

	/// <summary>
	/// The content text gets 320 minus the channel label's preferred width when that label is
	/// active, so a 40-wide channel name leaves 280. Height is kept.
	/// </summary>
	private void CalculateContentTextWidth(Text txtChannel, Text textContent)
	{
		float standardWidth = 320f;
		float size = standardWidth;
		if(null != txtChannel && txtChannel.gameObject.activeSelf)
		{
			float channelWidth = txtChannel.preferredWidth;
			size -= channelWidth;
		}

		Vector2 sizeDelta = textContent.GetComponent<RectTransform> ().sizeDelta;
		textContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (size, sizeDelta.y);
	}

    /// <summary>
    /// This waits one frame for layout, then scrolls to normalized position 1, the top, where new
    /// rows are placed.
    /// </summary>
    System.Collections.IEnumerator scrollToNewest()
    {
        yield return null;
        scl_chat.verticalNormalizedPosition = 1;
    }

	/// <summary>
	/// The effect object is shown, moved to (-225, 40) over one second, then hidden and returned to
	/// its Awake position so that the next PK end replays it from the start.
	/// </summary>
	private void PlayHangOverEffect()
	{
		Sequence seq = DOTween.Sequence ();
		goHangOverEffect.SetActive (true);
		seq.Append(goHangOverEffect.transform.DOLocalMove(new Vector3 (-225, 40, 0), 1f));
		seq.AppendCallback (()=>{goHangOverEffect.SetActive (false);goHangOverEffect.transform.localPosition = InitGoHangOverEffectPos;});
	}

	private void SetAutoFightBtnShow(bool isAutoFight)
	{
		_TxtFightState.text = !isAutoFight ? GameGlobal.GetLang("手动") : GameGlobal.GetLang("自动");
		transAuto.gameObject.SetActive(isAutoFight);
		transManual.gameObject.SetActive(!isAutoFight);
	}

	/// <summary>
	/// Removing the handler stops WorldSystem from calling into a destroyed box, and disposing the
	/// timer ends its ticks.
	/// </summary>
	void OnDestroy()
	{
		WorldSystem.Instance.AutoFightEvent -= RefreshAutoBtnState;
		AutoBattleTimer.Dispose ();
		AutoBattleTimer = null;
	}

	/// <summary>
	/// The bubble and the button label follow the same state, so Init and AutoFightEvent both go
	/// through here.
	/// </summary>
	public void RefreshAutoBtnState(bool state)
	{
		if (state) {
			SpeechBubbleManager.single.ShowAutoFight ();
		} else {
			SpeechBubbleManager.single.HideAutoFight ();
		}
		SetAutoFightBtnShow (state);
	}

	private void setAnswerBtnPosY(int offPosy)
	{
		// The row is placed at its Awake position plus the offset (0 or 78), and horizontalRect's
		// layout is rebuilt at once so the children update in the same frame.
		answerBtns.localPosition = new Vector3 (btn_AnswerPos.x, btn_AnswerPos.y + offPosy, btn_AnswerPos.z);
		LayoutRebuilder.ForceRebuildLayoutImmediate(horizontalRect);
	}

	private void ShowTeamAnswer(AnswerTeamData teamData)
	{
		// The data is stored statically, and the button flies in from (200, 200) after 0.6
		// seconds. It lands at (58, -22) when the world button is visible, or (-14, -22)
		// otherwise, and stays outside layout until it lands.
		if (teamData != null && btn_TeamAnswer != null) {
			answerTeamData = teamData;
			LayoutElement layoutElement = btn_TeamAnswer.GetComponent<LayoutElement> ();
			if (layoutElement != null) {
				layoutElement.ignoreLayout = true;
			}
			btn_TeamAnswer.gameObject.SetActive (true);
			btn_TeamAnswer.transform.localPosition = new Vector3 (200, 200, 0);
			Sequence seq = DOTween.Sequence ();
			seq.AppendInterval (0.6f);
			MainUIView.addObjPosyList (answerBtns, 2, answerBtns_y);
			if (layoutElement != null) {
				bool active = btn_WorldAnswer.gameObject.activeSelf;
				Vector3 newPos = new Vector3 (active ? 58 : -14, -22, 0);
				var moveTween = btn_TeamAnswer.transform.DOLocalMove (newPos, 0.4f);
				seq.Append (moveTween);
				seq.AppendCallback (()=> {
					layoutElement.ignoreLayout = false;
				});
			}

			// Any earlier countdown is killed first, so only one OnComplete can close the icon.
			if (tween != null) {
				tween.Pause ();
				tween.Kill ();
			}

			float allTime = teamData.allTime;
			float cd = teamData.leftTime;
			float last_time = teamData.leftTime;
			// The tween runs cd down to 0 over leftTime seconds. It closes the button and pops an
			// open AnswerTeamView on completion, or earlier once its own last_time drops below 0.
			tween = DOTween.To (() => { return cd; }, (x) => {
                cd = x;
            }, 0f, cd);
			tween.OnComplete (() => {
				CloseTeamAnswerIcon();
				if(UISystem.IsUIOpen(UIType.AnswerTeamView))
				{
					UISystem.Pop(UIType.AnswerTeamView);
				}
			});
			tween.OnUpdate (()=>{
				if (last_time < 0) {
					CloseTeamAnswerIcon ();
					if (UISystem.IsUIOpen (UIType.AnswerTeamView)) {
						UISystem.Pop (UIType.AnswerTeamView);
					}
				} else {
					Transform tip = btn_TeamAnswer.transform.Find ("btn_teamAnswer/Image_quan");
					if (tip != null) {
						Image Img_quan = tip.GetComponent<Image> ();
						// The ring is green while last_time + 1 exceeds 10 and red after that. The
						// fill is the remaining share, so 15 of 30 gives 0.5.
						bool isGreen = last_time + 1f > 10;
						Img_quan.sprite = GetWorldSprite (isGreen);
						Img_quan.fillAmount = last_time / allTime;
					}
				}
				last_time -= Time.deltaTime;
			});
		}
	}

	/// <summary>
	/// Hiding the button, clearing the static data and unregistering the row together keep Start
	/// from replaying an expired answer.
	/// </summary>
	private void CloseTeamAnswerIcon()
	{
		btn_TeamAnswer.gameObject.SetActive(false);
		answerTeamData = null;
		MainUIView.removeObjPosyList (answerBtns);
	}


 	private void HandleHref(string data)
	{
		if (data.StartsWith("GuildNotice_"))
		{
			HintMsgView.Hint (GameGlobal.GetLang ("公会问答公告"));
			int index = int.Parse(data.Substring(7));
			string[] dataArr = data.Split('_');
			if(dataArr.Length!=3)
			{
				HintMsgView.Hint(GameGlobal.GetLang("物品信息错误"));
				return;
			}
			if(GameGlobal.Data.CurrentSession.roleData.Faction != 0)
			{
				HintMsgView.Hint (GameGlobal.GetLang ("弹出公会列表界面"));
				UISystem.Push (new GuildContext ());
			}                        
		}
	}

	private void BtnGotoGuildSence()
	{
		// The stored notice stage decides the action, and the None and End stages do nothing.
		switch (guildAnswerNoticeType) {
		case GuildAnswerNoticeType.None:
			break;

		// 公会问答提前公告
		case GuildAnswerNoticeType.AdvanceNoticeStage:
			// A player without a faction is sent to GuildContext. Otherwise, outside GuildSence
			// and not mid map change, the progress bar is stopped. From YiTiaoLong or NormalCopy a
			// confirmation box comes first; elsewhere leader-follow is dropped and the guild scene
			// change is requested at once.
			if (GameGlobal.Data.roleData.Faction <= 0) {
				HintMsgView.Hint (GameGlobal.GetLang ("您还没有公会，赶紧加个公会吧"));
				UISystem.Push (new GuildContext ());
			} else {
				if (GameGlobal.GetMapSceneUIClass() != SceneUIClasses.GuildSence) {
					if (GameGlobal.Data.WaitingForMapChange){
						return;
                    }
                    LogicEvnetSystem.Publish(LogicEventType.StopBarImmediate);
                    if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.YiTiaoLong || GameGlobal.GetMapSceneUIClass() == SceneUIClasses.NormalCopy)
                    {
                        string[] arr = new string[2] {
                            GameGlobal.GetLang ("取消"),
                            GameGlobal.GetLang ("确定")
                        };
                        string cont = GameGlobal.GetLang ("即将离开副本，是否继续");
                        HintMsgView.ShowMessageBox (GameGlobal.GetLang ("提示"), cont, arr,
                            (i)=>{
							// Only choice 2 acts, dropping leader-follow before requesting the
							// guild scene, and choice 1 does nothing.
							switch(i)
							{
							case 1:
								break;
							case 2:
								if(TeamManager.IsFollowLeader())
								{
									TeamManager.NotifyServerFollowState(0, 0);
								}
								GameNetworkManager.S_GuildSenceChange(GameGlobal.Data.roleData.Faction, 1);
								break;
							}
						},
						"fuben", false, 30, 0, true, true, null, false
						);
					}else{
						if(TeamManager.IsFollowLeader())
						{
							TeamManager.NotifyServerFollowState(0, 0);
						}
						GameNetworkManager.S_GuildSenceChange(GameGlobal.Data.roleData.Faction, 1);
					}
				} else {
					HintMsgView.Hint (GameGlobal.GetLang ("已在目标场景中"));
				}
			}
			break;

		// 公会开始答题
		case GuildAnswerNoticeType.StartNoticeStage:
			if (GameGlobal.Data.roleData.Faction <= 0) {
				HintMsgView.Hint (GameGlobal.GetLang ("您还没有公会，赶紧加个公会吧"));
				UISystem.Push (new GuildContext ());
			} else { 
				// The start stage also refuses to leave jail when the PK value is 300 or more, and
				// then follows the same scene-change path as the advance stage.
				if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.jail
						&& GameGlobal.Data.roleData.PKValue >= 300) {
					HintMsgView.Hint (GameGlobal.GetLang ("PK值大于300不能离开！"));
				} else {
					if (GameGlobal.GetMapSceneUIClass() != SceneUIClasses.GuildSence) {
						if (GameGlobal.Data.WaitingForMapChange){
							return;
                        }
                        LogicEvnetSystem.Publish(LogicEventType.StopBarImmediate);
                        if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.YiTiaoLong || GameGlobal.GetMapSceneUIClass() == SceneUIClasses.NormalCopy)
                        {
                            string[] arr = new string[2]{
                                GameGlobal.GetLang ("取消"),
                                GameGlobal.GetLang ("确定")
                            };
                            string cont = GameGlobal.GetLang ("即将离开副本，是否继续");
                            HintMsgView.ShowMessageBox (GameGlobal.GetLang ("提示"), cont, arr,
                                (i)=>{
                                    switch(i)
								{
                                    case 1:
                                        break;
                                    case 2:
                                        if(TeamManager.IsFollowLeader())
                                        {
                                            TeamManager.NotifyServerFollowState(0, 0);
                                        }
                                        GameNetworkManager.S_GuildSenceChange (GameGlobal.Data.roleData.Faction, 1);
                                        break;
                                    }
						},
						"fuben", false, 30, 0, true, true, null, false
						);
                        }else{
							if(TeamManager.IsFollowLeader())
							{
								TeamManager.NotifyServerFollowState(0, 0);
							}
							GameNetworkManager.S_GuildSenceChange(GameGlobal.Data.roleData.Faction, 1);
						}
					} else {
						HintMsgView.Hint (GameGlobal.GetLang ("已在目标场景中"));
					}
				}
			}
			break;
		case GuildAnswerNoticeType.EndNoticeStage:
			break;	
		}

	}

	/// <summary>
	/// SetGuildAnswer
	/// </summary>
	/// <param name="noticeType"> 0：不显示；1只有公告预备时间开始显示  2：开始答题后接着显示 </param>

	private void SetGuildAnswerNotice(int noticeType)
	{
		// Below the ZhanMengcomeinNeed level this returns without any change. When system 104 is
		// closed it hides the notice. Both checks come before the stage is stored.
		if(GameGlobal.Data.roleData.Level < int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["ZhanMengcomeinNeed"].Value))
		{
			return;
		}
		if(!SystemOpenManager.Instance.IsOpen(104))
		{
			GuildAnswerNotice.gameObject.SetActive(false);
			return;
		}
		// The stage is kept statically so that the next box's Start can replay it. Stages Advance
		// and Start show and register the notice, and the Start text depends on faction
		// membership. The End stage hides, unregisters and resets to None.
		guildAnswerNoticeType = (GuildAnswerNoticeType)noticeType;
		switch ((GuildAnswerNoticeType)noticeType) {
		// 提前公告阶段
		case GuildAnswerNoticeType.AdvanceNoticeStage:
			GuildAnswerNotice.gameObject.SetActive (true);
			MainUIView.addObjPosyList (GuildAnswerNotice, 1, GuildAnswerNotice_y);
			txt_content.text = GameGlobal.GetLang ("公会问答的巨额奖励即将开启");
			break;
		case GuildAnswerNoticeType.StartNoticeStage:
			GuildAnswerNotice.gameObject.SetActive (true);
			MainUIView.addObjPosyList (GuildAnswerNotice, 1, GuildAnswerNotice_y);
			if(GameGlobal.Data.roleData.Faction <= 0)
			{
				txt_content.text = GameGlobal.GetLang ("公会问答的巨额奖励已经开启");
			}else{
				txt_content.text = GameGlobal.GetLang ("速度领取公会问答的巨额奖励");
			}
			break;
		case GuildAnswerNoticeType.EndNoticeStage:
			GuildAnswerNotice.gameObject.SetActive (false);
			MainUIView.removeObjPosyList (GuildAnswerNotice);
			guildAnswerNoticeType = GuildAnswerNoticeType.None;
			break;
		}
	}

	private WorldAnswerData worldAnswer;
	/// <summary>
	/// This is ignored unless data is present and a role exists. The button flies in like the team
	/// button but always lands at (-14, -22). The local tw here holds only the move, while the
	/// field this.tw holds the countdown.
	/// </summary>
	private void SetWorldAnswerState(WorldAnswerData data){
		if (data != null && GameGlobal.IsRoleExist()) {
			if (btn_WorldAnswer != null) {
				worldAnswer = data;
				LayoutElement layoutElement = btn_WorldAnswer.GetComponent<LayoutElement> ();
				if (layoutElement != null) {
					layoutElement.ignoreLayout = true;
				}
				btn_WorldAnswer.gameObject.SetActive (true);
				MainUIView.addObjPosyList (answerBtns, 2, answerBtns_y);
				btn_WorldAnswer.transform.localPosition = new Vector3(200,200,0);
	            Sequence seq = DOTween.Sequence();
				seq.AppendInterval(0.6f);
				Vector3 newPos = new Vector3 (-14, -22, 0);
				var tw = btn_WorldAnswer.transform.DOLocalMove(newPos, 0.4f);
				seq.Append (tw);
				seq.AppendCallback (()=> {
					layoutElement.ignoreLayout = false;
				});

				Image Img_quan = btn_WorldAnswer.transform.Find ("btn_WorldAnswer/Image_quan").GetComponent<Image> ();

				// A previous world countdown is killed first so that its callbacks cannot hide the
				// new button.
				if (this.tw != null) {
					this.tw.Pause ();
					this.tw.Kill ();
					this.tw = null;
				}

				float allTime = data.allTime;
				float cd = data.leftTime;
				float last_time = data.leftTime;
				this.tw = DOTween.To(()=> { return cd; }, delegate(float x) {
					cd = x;
				}, 0f, cd);
				this.tw.OnComplete (() => {
					if (this.tw != null) {
						this.tw.Pause ();
						this.tw.Kill ();
						this.tw = null;
					}
					btn_WorldAnswer.gameObject.SetActive (false);
					MainUIView.removeObjPosyList (answerBtns);
				});
				this.tw.OnUpdate (() => {
					if (last_time < 0) {
						btn_WorldAnswer.gameObject.SetActive (false);
						MainUIView.removeObjPosyList (answerBtns);
					} else {
						// The colour and fill rules match the team ring, green while more than 9
						// seconds remain.
						bool isGreen = last_time + 1f > 10f;
                        if (Img_quan != null)
                        {
							Img_quan.sprite = GetWorldSprite(isGreen);
                        	Img_quan.fillAmount = last_time / allTime;
                        }
                    }
					last_time -= Time.deltaTime;
				});

				// When the data's roleId is not the player's and rightAnswer is between 1 and 4,
				// the button is reset straight after being shown.
				if (data.roleId != GameGlobal.Data.roleData.RoleID && data.rightAnswer > 0 && data.rightAnswer < 5) {
					ResetWorldAnwser ();
				}
			}
		}
	}

	/// <summary>
	/// This kills the world countdown tween and hides the button, while worldAnswer keeps its last
	/// value.
	/// </summary>
	public void ResetWorldAnwser()
	{
		if (btn_WorldAnswer != null) {
			if (this.tw != null) {
				this.tw.Pause ();
				this.tw.Kill ();
				this.tw = null;
			}
			btn_WorldAnswer.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The red and green ring sprites are loaded on first use and cached in their fields.
	/// </summary>
	private Sprite GetWorldSprite(bool isGreen)
	{
		if (redICon == null) {
			redICon = UIManager.Instance.LoadSprite (this.gameObject, "mainui", "hongsejindu");
		}
		if (greenIcon == null) {
			greenIcon = UIManager.Instance.LoadSprite (this.gameObject, "mainui", "lsejindu");
		}
		return isGreen ? greenIcon : redICon;
	}

	/// <summary>
	/// This loads a prefab from Resources and returns its SpriteRenderer's sprite, or null when the
	/// prefab has no SpriteRenderer.
	/// </summary>
	private Sprite GetSprite(string path)
	{
		GameObject startGameObj = Resources.Load(path) as GameObject;
		SpriteRenderer spriteImg = startGameObj.GetComponent<SpriteRenderer>();
		if (spriteImg == null) {
			return null;
		}
		return spriteImg.sprite;
	}

}
