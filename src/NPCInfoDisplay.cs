/*
 * Attaches an NPC's floating name, function label, quest-state icon and chat bubble to
 * screen-space UI that follows the NPC's transform. ShowDisplayInfo takes a pooled display object
 * when the NPC becomes visible or starts, and HideDisplayInfo returns it to the pool when the NPC
 * becomes invisible or is destroyed; all cached child references belong to that pooled object and
 * are cleared with it. Chat bubbles arrive through the EVE_RoleBubble event, load their prefab
 * asynchronously on first use, and are hidden by a ten-tick timer once the requested duration has
 * passed.
 */
using TeldeRiaBaseLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common.Enum;
using UIFramework;
using UIFramework.Core;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using System.Runtime.CompilerServices;
using TeldeRia.Common.Resource;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using ProtoBuf.Serializers;

public class NPCInfoDisplay : MonoBehaviour
{
	public NpcInfo npcinfo;

	public Transform Target;

	private Transform headEffect;

	public string bubblePath = "View/BubbleUI";

	private Text BubbleNameText;

	private GameObject BubbleNameObj;

	private LayoutElement bubbleNameLayoutElement;

	public string NpcFunctionStr = string.Empty;

	public string NPCNameStr = string.Empty;

	private Text NPCName;

	private UIFollowTarget followTarget;

	private TaskHeadAnimation taskHeadAnim;

	private int taskState;

	/// <summary>
	/// Stores the name so a later ShowDisplayInfo uses it, and also updates the label at once if
	/// the display is already shown.
	/// </summary>
	public string NPCNameText
	{
		set
		{
			if (NGUIChildObject != null)
			{
				if (NPCName == null)
				{
					NPCName = NGUIChildObject.transform.Find("Label_NPCName").gameObject.GetComponent<Text>();
				}
				if (NPCName != null)
				{
					NPCName.text = value;
					LanguagesManager.Instance.SetText(NPCName, value);
				}
			}
			NPCNameStr = value;
		}
	}

	/// <summary>
	/// Setting the state before the display exists is not lost: SetTaksImageState returns early,
	/// and delayShow applies the stored value once the display appears.
	/// </summary>
	public int TaskState
	{
		get
		{
			return taskState;
		}
		set
		{
			taskState = value;
			SetTaksImageState(value);
		}
	}

	public float ModelHeight;

	private GameObject NGUIChildObject;

	private float showTalkBubbleTime;

	private void Awake()
	{
		// The event fires for every NPC; ShowBubble filters by npcinfo.Id.
		MonoEventManager.Subscribe<int, string, float, int>(base.gameObject, LogicEventName.EVE_RoleBubble, LogicEventName.GROUP_UI, ShowBubble);
	}

	public void OnStart()
	{
		ShowDisplayInfo();
	}

	private void Start()
	{
		ShowDisplayInfo();
	}

	private void Update()
	{
	}

	private void OnBecameVisible()
	{
		ShowDisplayInfo();
	}

	private void OnBecameInvisible()
	{
		HideDisplayInfo();
	}

	private void OnDestroy()
	{
		if (BubbleNameObj != null)
		{
			UnityEngine.Object.Destroy(BubbleNameObj);
		}
		LogicEvnetSystem.DeSubscribe<int, string, float, int>(LogicEventName.EVE_RoleBubble, LogicEventName.GROUP_UI, ShowBubble);
		HideDisplayInfo();
	}

	private void OnEnable()
	{
		if (gameObject.name.Contains("NPC"))
		{
			NKDebugTool.Log(NPCNameStr + "+++NPCInfoDisplay++OnEnable++++" + gameObject.name);
		}
	}

	private void OnDisable()
	{
		if (gameObject.name.Contains("NPC"))
		{
			NKDebugTool.Log(NPCNameStr + "+++NPCInfoDisplay++OnDisable++++" + gameObject.name);
		}
	}

	/// <summary>
	/// Applies the quest-state icon: 0 hides the animation by scaling it to zero, and 2, 3 or 4
	/// show it and play that state; any other value leaves the animation unchanged. The head effect
	/// under Target is visible only for state 0. Target is set by ShowDisplayInfo, which also sets
	/// NGUIChildObject, so the early return guards the Find on Target.
	/// </summary>
	private void SetTaksImageState(int state)
	{
		if (NGUIChildObject == null)
		{
			return;
		}
		if (followTarget == null)
		{
			followTarget = NGUIChildObject.GetComponent<UIFollowTarget>();
		}
		if (taskHeadAnim == null)
		{
			taskHeadAnim = NGUIChildObject.transform.Find("Task_Anim").GetComponent<TaskHeadAnimation>();
		}
		if (state == 0)
		{
			taskHeadAnim.transform.localScale = Vector3.zero;
			followTarget.pixelOffetPercentage = 0f;
		}
		else if (state == 3 || state == 2 || state == 4)
		{
			taskHeadAnim.transform.localScale = Vector3.one;
			followTarget.pixelOffetPercentage = 0f;
			taskHeadAnim.SetTaskAnim(state);
		}
		if (headEffect == null)
		{
			headEffect = Target.Find("effect");
		}
		if (headEffect != null)
		{
			headEffect.gameObject.SetActive(state == 0);
		}
	}

	/// <summary>
	/// Returning early when a display is already held makes repeated calls from Start, OnStart and
	/// OnBecameVisible harmless.
	/// </summary>
	public void ShowDisplayInfo()
	{
		if (null != NGUIChildObject)
		{
			return;
		}
		if (null == SpeechBubbleManager.single.parentTrans)
		{
			return;
		}
		if (GameGlobal.Data.roleData == null)
		{
			return;
		}
		SceneUIClasses mapSceneUIClass = GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode);
		// In a guild scene belonging to another guild, no NPC labels are shown.
		if (mapSceneUIClass == SceneUIClasses.GuildSence && FubenSystemUIView.guildId > 0 && FubenSystemUIView.guildId != GameGlobal.Data.roleData.Faction)
		{
			return;
		}
		NGUIChildObject = DisplayPool.Instance.GetNPCDisplay(SpeechBubbleManager.single.npcInfoParentTrans);
		Text functionNameText = NGUIChildObject.transform.Find("Label_FunctionName").GetComponent<Text>();
		LanguagesManager.Instance.SetText(functionNameText, NpcFunctionStr);
		UIFollowTarget uIFollowTarget = NGUIChildObject.GetComponent<UIFollowTarget>();
		if (uIFollowTarget == null)
		{
			uIFollowTarget = NGUIChildObject.AddComponent<UIFollowTarget>();
		}
		if (Target == null)
		{
			Target = transform;
		}
		// Height offset scales with the model, e.g. ModelHeight 2 on a Target scaled 1.5 on y
		// gives 3.
		uIFollowTarget.modelHei = ModelHeight * Target.localScale.y;
		uIFollowTarget.Target = Target;
		uIFollowTarget.isNpc = true;
		NPCName = NGUIChildObject.transform.Find("Label_NPCName").gameObject.GetComponent<Text>();
		LanguagesManager.Instance.SetText(NPCName, NPCNameStr);
		functionNameText.gameObject.SetActive(NpcFunctionStr != string.Empty);
		NPCName.gameObject.SetActive(NPCNameStr != string.Empty);
		if (NpcFunctionStr != string.Empty)
		{
			// IsCanClick of -1 disables the Text component while leaving its GameObject active, so
			// the label stays hidden.
			if (npcinfo != null && npcinfo.m_NPCInfoNode != null && npcinfo.m_NPCInfoNode.IsCanClick == -1)
			{
				functionNameText.enabled = false;
			}
			else
			{
				functionNameText.enabled = true;
			}
		}
		if (NPCNameStr != string.Empty)
		{
			if (npcinfo != null && npcinfo.m_NPCInfoNode != null && npcinfo.m_NPCInfoNode.IsCanClick == -1)
			{
				NPCName.enabled = false;
			}
			else
			{
				NPCName.enabled = true;
			}
		}
		StartCoroutine(delayShow(functionNameText.gameObject, NpcFunctionStr != string.Empty));
	}

	/// <summary>
	/// Hides both labels for 0.1 seconds, then restores the function label according to the flag,
	/// activates the name label and applies the stored task state.
	/// </summary>
	private IEnumerator delayShow(GameObject cc, bool boo)
	{
		cc.SetActive(value: false);
		NPCName.gameObject.SetActive(value: false);
		yield return new WaitForSeconds(0.1f);
		cc.SetActive(boo);
		NPCName.gameObject.SetActive(value: true);
		NDKSporeMgr.Instance.ProfierBeginSample("SetTaksImageState");
		SetTaksImageState(TaskState);
		NDKSporeMgr.Instance.ProfierEndSample();
	}

	private void HideDisplayInfo()
	{
		if (null == NGUIChildObject)
		{
			return;
		}
		if ((bool)taskHeadAnim)
		{
			taskHeadAnim.transform.localScale = Vector3.zero;
		}
		// Stopping coroutines keeps delayShow from touching the display after it goes back to the
		// pool.
		StopAllCoroutines();
		DisplayPool.Instance.RecycleNPCDisplay(NGUIChildObject);
		// The cached references point into the pooled object, which may next be used by another
		// NPC, so they are cleared and looked up again on the next show.
		NGUIChildObject = null;
		NPCName = null;
		taskHeadAnim = null;
		followTarget = null;
	}

	public void ForceDestroy()
	{
		HideDisplayInfo();
	}

	public void ShowBubble(int npcid, string content, float lastTime, int chattypeindex)
	{
		if (npcinfo != null && npcid == npcinfo.Id)
		{
			if (BubbleNameObj == null)
			{
				// The first bubble is finished in LoadDoneCallBack; the translated text, duration
				// and chat type travel through the load request.
				MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2(bubblePath, LoadDoneCallBack, GameGlobal.GetLang(content), lastTime, chattypeindex);
				return;
			}
			UIFollowTarget uIFollowTarget = BubbleNameObj.GetComponent<UIFollowTarget>();
			if (uIFollowTarget == null)
			{
				uIFollowTarget = BubbleNameObj.AddComponent<UIFollowTarget>();
			}
			uIFollowTarget.Target = Target;
			uIFollowTarget.pixelOffetPercentage = 0.07f;
			BubbleNameObj.transform.SetAsLastSibling();
			// The tick counter restarts for each bubble; BubbleShowEnd compares it with the
			// timer's CurrentTimes before hiding.
			showTalkBubbleTime = 0f;
			// Text containing a goods link has 70 subtracted from its length before the over-50
			// check that enables the layout element; otherwise anything up to and including the
			// "#translation#" marker is dropped.
			int hiddenLength = 0;
			if (content.IndexOf("href=GoodsShow") > -1)
			{
				hiddenLength = 70;
			}
			else
			{
				int markerIndex = content.IndexOf("#translation#");
				if (markerIndex > -1)
				{
					content = content.Substring(markerIndex + 13);
				}
			}
			if (content.Length - hiddenLength > 50)
			{
				bubbleNameLayoutElement.enabled = true;
			}
			else
			{
				bubbleNameLayoutElement.enabled = false;
			}
			content = GameGlobal.GetLang(content);
			content = TeldeRiaBaseLogic.GameChatLogic.GetEmojiFormatText(content);
			content = content.TrimEnd(',');
			content = content.TrimEnd('，');
			BubbleNameText.text = content;
			SetBubbleState();
			NKTimer nKTimer = new NKTimer("npcdisplayrolebubble" + npcinfo.Id.ToString());
			nKTimer.Times = 10;
			// The duration is split into 10 ticks, e.g. lastTime 5 gives a tick every 0.5 seconds.
			nKTimer.Interval = TimeSpan.FromSeconds(lastTime / 10f);
			nKTimer.Tick = TalkBubbleShowTick;
			nKTimer.EndCallBack = BubbleShowEnd;
			nKTimer.Start();
		}
	}

	/// <summary>
	/// With asset bundles the loaded object is used directly; otherwise the prefab is registered
	/// with ResourceSystem and a copy is instantiated. The text was already passed through GetLang
	/// in ShowBubble.
	/// </summary>
	private void LoadDoneCallBack(MeltaZoLoadAysnReq req)
	{
		string bubbleStr = (string)req.m_sysUser;
		float lastTime = (float)req.m_sysUser2;
		int chattypeindex = (int)req.m_sysUser3;
		GameObject bubbleObj = null;
		if (UIManager.Instance.useAB)
		{
			bubbleObj = (req.m_loadObj as GameObject);
		}
		else
		{
			GameObject original = req.m_loadObj as GameObject;
			ResourceSystem.AddLoadedPrefabs(req.m_path, req.m_loadObj);
			bubbleObj = UnityEngine.Object.Instantiate(original);
		}
		BubbleNameObj = bubbleObj;
		BubbleNameText = bubbleObj.transform.Find("BubbleName/Text").gameObject.GetComponent<Text>();
		bubbleNameLayoutElement = bubbleObj.transform.Find("BubbleName/Text").gameObject.GetComponent<LayoutElement>();
		BubbleNameObj.transform.parent = SpeechBubbleManager.single.bubbleParentTrans;
		UIFollowTarget uIFollowTarget = BubbleNameObj.GetComponent<UIFollowTarget>();
		if (uIFollowTarget == null)
		{
			uIFollowTarget = BubbleNameObj.AddComponent<UIFollowTarget>();
		}
		uIFollowTarget.Target = Target;
		uIFollowTarget.pixelOffetPercentage = 0.07f;
		BubbleNameObj.transform.SetAsLastSibling();
		showTalkBubbleTime = 0f;
		int hiddenLength = 0;
		if (bubbleStr.Length - hiddenLength > 50)
		{
			bubbleNameLayoutElement.enabled = true;
		}
		else
		{
			bubbleNameLayoutElement.enabled = false;
		}
		bubbleStr = TeldeRiaBaseLogic.GameChatLogic.GetEmojiFormatText(bubbleStr);
		bubbleStr = bubbleStr.TrimEnd(',');
		bubbleStr = bubbleStr.TrimEnd('，');
		BubbleNameText.text = bubbleStr;
		SetBubbleState();
		NKTimer nKTimer = new NKTimer("npcdisplayrolebubble" + npcinfo.Id.ToString());
		nKTimer.Times = 10;
		nKTimer.Interval = TimeSpan.FromSeconds(lastTime / 10f);
		nKTimer.Tick = TalkBubbleShowTick;
		nKTimer.EndCallBack = BubbleShowEnd;
		nKTimer.Start();
	}

	private void SetBubbleState()
	{
		// The bubble is shown only when the player has not turned off chat popups.
		BubbleNameObj.SetActive(!GameGlobal.Data.SysSetting.HideChatPopupWin);
	}

	private void TalkBubbleShowTick(object sender, EventArgs a)
	{
		NKTimer nKTimer = sender as NKTimer;
		// Unity's overloaded == reports a destroyed component as null, so the timer is disposed
		// once this display is gone.
		if (this == null)
		{
			nKTimer.Dispose();
		}
		else if (showTalkBubbleTime < nKTimer.CurrentTimes)
		{
			showTalkBubbleTime += 1f;
		}
	}

	private void BubbleShowEnd(object sender, EventArgs a)
	{
		NKTimer nKTimer = sender as NKTimer;
		// Hides the bubble only if the component still exists and the counter has reached the
		// final tick.
		if (!(this == null) && showTalkBubbleTime > nKTimer.CurrentTimes - 1)
		{
			BubbleNameObj.SetActive(value: false);
			bubbleNameLayoutElement.enabled = false;
		}
	}
}
