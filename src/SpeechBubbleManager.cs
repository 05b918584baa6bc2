/*
 * Runs the head-up overlay for the scene. Awake caches the HUD and child transforms, loads
 * localized sprites for an animated auto-combat banner, and subscribes event handlers that mostly
 * forward to GlobalMethod for damage numbers, name plates, drop names, bubbles and effects. Speech
 * bubbles are paced from Update, which asks one PlotBubble from Speechlist per frame to
 * CheckNextBubble, while playOneBubbles reuses or grows a pooled list of SpeechBubbleUI cells that
 * BubblesSort keeps ordered by start time. The damage UI prefab is loaded asynchronously and
 * handed to DemageManager, and OpenRt/CloseRt switch the main camera between the screen and a
 * RenderTexture shown through a RawImage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SpeechBubbleManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the lazy font getters read single.gameObject, so they only work once some
    /// instance has woken.
    /// </summary>
    public static SpeechBubbleManager single;
    /// <summary>
    /// Static template shared by every instance, created on the first AddBubble call and kept
    /// inactive; each bubble cell is cloned from it.
    /// </summary>
    private static GameObject SpeechBubbleUICell;
    public Material rtTest;

    /// <summary>
    /// Cached player transform, refreshed by judgeNpcIsInDistance on every call and by
    /// CheckLeaderTranfrom only while it is null.
    /// </summary>
    private Transform Leader;
    [HideInInspector]
    public Transform parentTrans;
    [HideInInspector]
    public Transform roleInfoParentTrans;
    [HideInInspector]
    public Transform npcInfoParentTrans;
    [HideInInspector]
    public Transform monsterInfoParentTrans;
    [HideInInspector]
    public Transform bubbleParentTrans;
    [HideInInspector]
    public Transform BaojiTrans;
    [HideInInspector]
    public Transform ShanbiTrans;
    [HideInInspector]
    public Transform Weimingzhong;
    [HideInInspector]
    public Transform DiaoxueTrans;
    [HideInInspector]
    public Transform ShanghaiTrans;
    [HideInInspector]
    public Transform JiaXueTrans;
    [HideInInspector]
    public Transform DikangTrans;
    [HideInInspector]
    public Transform MianyiTrans;
    [HideInInspector]
    public Transform Experience;

    /// <summary>
    /// Set only by DoneSpeechBubbleUICallBack and destroyed in UnLoadUIAsset.
    /// </summary>
    private GameObject LoadRes;
    public Camera mainCam;
    public Camera uiCam;

    /// <summary>
    /// Update skips all bubble work until InitBubbleManage sets this.
    /// </summary>
    public bool isinit = false;
    public bool isShow;
    /// <summary>
    /// Looked up by bubbleTalk.TalkID in playOneBubbles to find the speaker's transform;
    /// DeleteNpcFromlist offsets its argument by 3 &lt;&lt; 29 before looking it up.
    /// </summary>
    public Dictionary<int, NpcBubbleData> NpcList = new Dictionary<int, NpcBubbleData>();
    private GameObject damageui;
    private GameObject storyboard;
    private Dictionary<int, GameObject> effectObj = new Dictionary<int, GameObject>();
	
	private Font _hui;
	/// <summary>
	/// 灰
	/// </summary>
	[HideInInspector]
	public Font hui
	{
		// Loads the font on first access and caches it; the other colour getters below follow the
		// same pattern with their own paths.
		get
		{
			if (_hui == null)
			{
				_hui = UIManager.Instance.LoadUiFont("Font/Dot", single.gameObject);
			}
			return _hui;
		}
	}
	private Font _hong;
	/// <summary>
	/// 红
	/// </summary>
	[HideInInspector]
	public Font hong
	{
		get
		{
			if (_hong == null)
			{
				_hong = UIManager.Instance.LoadUiFont("Font/Hong", single.gameObject);
			}
			return _hong;
		}
	}
	private Font _huang;
	/// <summary>
	/// 黄
	/// </summary>
	[HideInInspector]
	public Font huang
	{
		get
		{
			if (_huang == null)
			{
				_huang = UIManager.Instance.LoadUiFont("Font/Huang", single.gameObject);
			}
			return _huang;
		}
	}
	private Font _lv;
	/// <summary>
	/// 绿
	/// </summary>
	[HideInInspector]
	public Font lv
	{
		get
		{
			if (_lv == null)
			{
				_lv = UIManager.Instance.LoadUiFont("Font/Lv", single.gameObject);
			}
			return _lv;
		}
	}
	private Font _cheng;
	/// <summary>
	/// 橙
	/// </summary>
	[HideInInspector]
	public Font cheng
	{
		get
		{
			if (_cheng == null)
			{
				_cheng = UIManager.Instance.LoadUiFont("Font/Cheng", single.gameObject);
			}
			return _cheng;
		}
	}


    private void Awake()
    {

        // Set first so anything reached during the rest of Awake can already use the static
        // instance.
        single = this;
        isShow = true;
        // Requires an active object named HUD in the scene, otherwise .transform throws and the
        // rest of Awake never runs.
        parentTrans = GameObject.Find("HUD").transform;
        roleInfoParentTrans = parentTrans.Find("RoleInfoParent");
        npcInfoParentTrans = parentTrans.Find("NpcInfoParent");
        monsterInfoParentTrans = parentTrans.Find("MonsterInfoParent");
        bubbleParentTrans = parentTrans.Find("BubbleParent");
        // These lookups are children of this object, and each name must exist or the call throws.
        BaojiTrans = transform.Find("Baoji").transform;
        ShanbiTrans = transform.Find("Shanbi").transform;
        Weimingzhong = transform.Find("Weimingzhong").transform;

        DiaoxueTrans = transform.Find("Diaoxue").transform;

        ShanghaiTrans = transform.Find("Shanghai").transform;

        JiaXueTrans = transform.Find("Jiaxue").transform;

        DikangTrans = transform.Find("Dikang").transform;

        MianyiTrans = transform.Find("Mianyi").transform;

        Experience = transform.Find("Experience").transform;

        Transform tra = transform.Find("AutoCombat/content");

        autotrans = transform.Find("AutoCombat");

        // Stored once as a baseline so setAutoFightPosY offsets from the original position instead
        // of accumulating.
        autotransPos = autotrans.localPosition;

        LanguagesManager.Instance.OnLoadSprite(tra.Find("Image").GetComponent<Image>(), "common", "WZ_zi");

        LanguagesManager.Instance.OnLoadSprite(tra.Find("Image (1)").GetComponent<Image>(), "common", "WZ_dong");
        LanguagesManager.Instance.OnLoadSprite(tra.Find("Image (2)").GetComponent<Image>(), "common", "WZ_zhan");
        LanguagesManager.Instance.OnLoadSprite(tra.Find("Image (3)").GetComponent<Image>(), "common", "WZ_dou");
        LanguagesManager.Instance.OnLoadSprite(tra.Find("Image (4)").GetComponent<Image>(), "common", "WZ_zhong");

        // Collects every child of content in hierarchy order; AnimAnto staggers the bounce by this
        // index, and Awake filling the list before Start calls AnimAnto is what makes that work.
        for (int i = 0; i < tra.childCount; i++)
        { 
            images.Add(tra.GetChild(i).GetComponent<Image>());
        }

        // Each subscription is tied to this gameObject and forwards its payload to a GlobalMethod
        // handler.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_DamageUI, LogicEventName.GROUP_UI,
            delegate(GameObject o, int damage, string headTextType, bool isSelf) { GlobalMethod.AddDemageText(o, damage, headTextType, isSelf); });

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_EffectFly, LogicEventName.GROUP_UI,
            delegate(GameEffect e, Vector3 pos, float r) { GlobalMethod.AddEffectFly(e, pos, r); });

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_GameDropPack, LogicEventName.GROUP_UI,
            delegate(GameObject dropOj, string name, Color color, float pos) { GlobalMethod.AddDropName(dropOj, name, color, pos); });

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RoleName, LogicEventName.GROUP_UI,
            delegate(GameObject roleObj, string title, RoleInfo roleData) { GlobalMethod.AddRoleDisplay(roleObj, title, roleData); });

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_LoadEffect, LogicEventName.GROUP_UI,
            delegate(SpriteSkillDamageData damageData) { GlobalMethod.AddEffectForGem(damageData); });

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_PetName, LogicEventName.GROUP_UI,
            delegate(GameObject petObj, string title, PetsInfo petInfo) { GlobalMethod.AddPetDisplay(petObj, title, petInfo); });

        // This one subscribes by event type and passes the handler directly rather than wrapping
        // it in a lambda.
        MonoEventManager.Subscribe(gameObject, LogicEventType.MonsterAddDisplay,
            new LogicEvnetSystem.LogicEventAction(GlobalMethod.AddMonsterDisplay));

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_CreateHorse, LogicEventName.GROUP_UI,
            delegate(GameObject roleObj, RoleInfo roleData) { GlobalMethod.AddHorse(roleObj, roleData); });

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_REFRESHATTACKBACK, LogicEventName.GROUP_UI,
            delegate(RoleInfo roleData, int damage) { GlobalMethod.SetAttackBackToRole(roleData, damage); });

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_NpcName, LogicEventName.GROUP_UI,
            delegate(GameObject roleObj, string title, NpcInfo roleData) { GlobalMethod.AddNpcDisplay(roleObj, title, roleData); });
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_WorldBossCaiJiWuName, LogicEventName.GROUP_UI,
            delegate (GameObject roleObj, string title, NpcInfo roleData) { GlobalMethod.AddWorldBossCaiJiWuDisplay(roleObj, title, roleData); });

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_BubbleUI, LogicEventName.GROUP_UI,
            delegate (GameObject roleObj, NpcInfo roleData) { GlobalMethod.AddRoleBubble(roleObj, roleData); });

        // The only subscription handled inside this class.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_AddFxProEffect, LogicEventName.GROUP_UI, delegate (NKCharacterInfo roleData) { AddFxProEffect(roleData); });
    }

    void Start()
    {
        // Creating the RawImage here means OpenRt and CloseRt find it later; AnimAnto relies on
        // images filled in Awake.
        initRtRoot();
        AnimAnto();
    }
    public void InitPartOfUIAsset()
    {
        CloseRt();//关闭模糊
        preLoadUIAsset();
    }

    private void preLoadUIAsset()
    {
        if (GameGlobal.Data.PlayGame)
        {
            // The DamageUI prefab is requested only when PlayGame is set; DoneDamageUICallBack
            // receives the result.
            MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/DamageUI", DoneDamageUICallBack, null, null, null, false);
        }
    }

    /// <summary>
    /// Parents the loaded object under DataObjRoot, then chains the same DamageUI request that
    /// preLoadUIAsset issues.
    /// </summary>
    public void DoneSpeechBubbleUICallBack(MeltaZoLoadAysnReq req)
    {
        LoadRes = req.m_loadObj as GameObject;
        LoadRes.transform.SetParent(WorldSystem.Instance.DataObjRoot.transform);
        MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/DamageUI", DoneDamageUICallBack, null, null, null, false);
    }
    /// <summary>
    /// Hands the loaded prefab to DemageManager; the preload coroutine starts only while this
    /// object is active, because Unity refuses to start coroutines on inactive objects.
    /// </summary>
    public void DoneDamageUICallBack(MeltaZoLoadAysnReq req)
    {
        if (UIManager.Instance.useAB)
        {
            damageui = req.m_loadObj as GameObject;
            DemageManager.Instance.DemageUIPrefab = damageui;
            if (gameObject.activeSelf)
            {
                StartCoroutine(loadUIs());
            }
        }
        else
        {
            damageui = req.m_loadObj as GameObject;
            DemageManager.Instance.DemageUIPrefab = damageui;
            if (gameObject.activeSelf)
            {
                StartCoroutine(loadUIs());
            }
        }

        // Runs after either branch, so the prefab always ends up under DataObjRoot.
        damageui.transform.SetParent(WorldSystem.Instance.DataObjRoot.transform);
    }
    public void UnLoadUIAsset()
    {
        Destroy(LoadRes);
        Destroy(damageui);
    }
    IEnumerator loadUIs()
    {
        // Waits on DemageManager's preload, passing the Experience transform.
        yield return DemageManager.Instance.PreLoadDemageUI(Experience);
    }


    public void ResetSpeechBubbleState()
    {
        // Reapplies the speech state for every registered NPC.
        foreach (var npcData in NpcList.Values)
        {
            GlobalMethod.SetSingelSpeechState(npcData);
        }
    }

    public void setAutoFightPosY(int offPosy)
    {
        // With a baseline y of 100 and offPosy -20, y becomes 80, and calling again with -20 still
        // gives 80.
        autotrans.localPosition = new Vector3(autotransPos.x, autotransPos.y + offPosy, autotransPos.z);
    }

    public void ShowAutoFight()
    {
        // Moving to the last sibling draws the banner above its siblings.
        autotrans.SetAsLastSibling();
        autotrans.gameObject.SetActive(true);

        for (int i = 0; i < sqelst.Count; i++)
        {
            // Restart(true) includes each sequence's initial delay, so the staggered wave begins
            // again from the first image.
            sqelst[i].Restart(true);
        }

    }

    public void HideAutoFight()
    {	    
        autotrans.gameObject.SetActive(false);
    }

    public Transform autotrans;

    public Vector3 autotransPos;

    public float FocalLengthMultiplier = 0.7f;

    public float height = 20f;
    public float animtimer = 0.2f;

    List<DG.Tweening.Sequence> sqelst = new List<Sequence>();

    /// <summary>
    /// The first five images rest at y 0 and the rest at y -8. Each sequence waits i * animtimer,
    /// rises by height, falls back, then waits 4 + (n - 1 - i) * animtimer, so every loop lasts 4 +
    /// (n + 1) * animtimer: with five images and 0.2 that is 5.2 seconds for all of them, which
    /// keeps the wave in step.
    /// </summary>
    public void AnimAnto()
    {
        for (int i = 0; i < images.Count; i++)
        {
            if (i <= 4)
            {
                images[i].transform.localPosition = new Vector3(images[i].transform.localPosition.x, 0, images[i].transform.localPosition.y);
            }
            else
            {
                images[i].transform.localPosition = new Vector3(images[i].transform.localPosition.x, -8, images[i].transform.localPosition.y);
            }
        }

        for (int i = 0; i < images.Count; i++)
        {
            DG.Tweening.Sequence s = DOTween.Sequence();
            s.AppendInterval(i * animtimer);
            // The targets are read when the sequence is built, so they follow the resting heights
            // set just above.
            s.Append(images[i].transform.DOLocalMoveY(images[i].transform.localPosition.y + height, animtimer));
            s.Append(images[i].transform.DOLocalMoveY(images[i].transform.localPosition.y, animtimer));
            s.AppendInterval(4 + (images.Count - 1 - i) * animtimer);
            // A loop count of -1 repeats the sequence indefinitely.
            s.SetLoops(-1);

            sqelst.Add(s);
        }
    }

    public List<UnityEngine.UI.Image> images = new List<Image>();

    #region 气泡处理
    /// <summary>
    /// 当前所有正在播放的气泡ID
    /// </summary>
    public Dictionary<int, PlotBubble> Speechlist = new Dictionary<int, PlotBubble>();

    /// <summary>
    /// Returns the distinct TalkIDs of a plot in first-seen order; a SpeechID missing from
    /// PlotsDict throws KeyNotFoundException.
    /// </summary>
    public List<int> RetureOneSpeechAllNpcId(int SpeechID)
    {
        List<int> mNpcIDList = new List<int>();
        for (int i = 0; i < DataTableManager.Get<ConfigSpeechBubbleTalk>().PlotsDict[SpeechID].Count; i++)
        { 
            if(!mNpcIDList.Contains(DataTableManager.Get<ConfigSpeechBubbleTalk>().PlotsDict[SpeechID][i].TalkID))
            { 
                mNpcIDList.Add(DataTableManager.Get<ConfigSpeechBubbleTalk>().PlotsDict[SpeechID][i].TalkID);
            }
        }
        return mNpcIDList;
    }

    /// <summary>
    /// Does nothing unless the speech is playing; for each speaker it hides only the first bubble
    /// carrying that RoleId, then drops the speech.
    /// </summary>
    public void DeleteSpeechByID(int id)
    {
        if (Speechlist.ContainsKey(id))
        {
            List<int> mNpcIDList = RetureOneSpeechAllNpcId(id);
            for(int j = 0;j< mNpcIDList.Count;j++)
            {
                for (int i = 0; i < bubbles.Count; i++)
                {
                    if (bubbles[i].RoleId == mNpcIDList[j])                
                    {
                        bubbles[i].HideOrShow(false);
                        break;
                    }
                }
                
            }
            Speechlist.Remove(id);
        }
    }

    /// <summary>
    /// 是否为宝图对话ID
    /// </summary>
    /// <returns></returns>
    public bool JudgeSpeechIDisBaoTu(int SpeechID)
    {
        // True only when the team entry exists and its TreasureMap is above zero.
        if (DataTableManager.Get<ConfigSpeechBubbleTeam>().TalkTeamsDict.ContainsKey(SpeechID))
        {
            if (DataTableManager.Get<ConfigSpeechBubbleTeam>().TalkTeamsDict[SpeechID].TreasureMap > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 气泡清理,当人物切换地图时调用
    /// </summary>
    public void DistroySpeechBubble(bool dontDelAll = false)
    {
        // Passing true keeps NPC registrations, while speeches and bubble cells are always
        // removed.
        if (!dontDelAll)
        {
            NpcList.Clear();
        }
        Speechlist.Clear();
        for (int i = 0; i < Speechlist.Count; i++)
        {
            Destroy(bubbles[i].gameObject);
        }
        // Destroys every cell, including the four that InitBubbleManage keeps.
        for (int i = 0; i < bubbles.Count; i++)
        {
            Destroy(bubbles[i].gameObject);
        }
        bubbles.Clear();

        // Leaving a map also restores the main camera to normal rendering.
        CloseRt();//关闭模糊
    }

    /// <summary>
    /// 主要用于战斗进度进行中
    /// </summary>
    public void ClearBubbles()
    {
        if (this.bubbles == null || this.bubbles.Count == 0) return;

        for (int i = 0; i < this.bubbles.Count; i++)
        {
            Destroy(this.bubbles[i].gameObject);
        }
        this.bubbles.Clear();
    }


    /// <summary>
    /// A speech starts only if it is not already playing and has both a plot list and a team entry;
    /// a repeated ID is ignored.
    /// </summary>
    private void AddSpeechBubble(int SpeechID)
    {
        if (Speechlist.ContainsKey(SpeechID))
        {
            return;
        }
        if (!DataTableManager.Get<ConfigSpeechBubbleTalk>().PlotsDict.ContainsKey(SpeechID))
        {
            return;
        }
        if (DataTableManager.Get<ConfigSpeechBubbleTeam>().TalkTeamsDict.ContainsKey(SpeechID))
        {
            TalkTeam tempData = DataTableManager.Get<ConfigSpeechBubbleTeam>().TalkTeamsDict[SpeechID];
            PlotBubble plotList = new PlotBubble(DataTableManager.Get<ConfigSpeechBubbleTalk>().PlotsDict[SpeechID], tempData);

            Speechlist.Add(SpeechID, plotList);
        }
    }

    /// <summary>
    /// NPC map coordinates are divided by 1000 and given the leader's height, so the distance is
    /// horizontal. A point of (25000, 40000) becomes (25, y, 40); with the leader at (22, y, 36)
    /// the distance is 5, so a limit of 6 returns true and 5 returns false, since the test is
    /// strict.
    /// </summary>
    public bool judgeNpcIsInDistance(int npcid, int distance)
    {
        GameObject leaderObj = GameSystem.Instance.PlayerSelf;
        Leader = leaderObj != null ? leaderObj.transform : null;

        if (Leader == null)
        {
            return false;
        }
        Vector2 p;
        NKPoint pTemp = GlobalMethod.GetNPCPointByID(GameGlobal.Data.roleData.MapCode, npcid);
        p = new Vector2(pTemp.X, GlobalMethod.GetNPCPointByID(GameGlobal.Data.roleData.MapCode, npcid).Y);
        // (-1, -1) is treated as an NPC that was not found.
        if (p.x == -1 && p.y == -1)
        {
            return false;
        }
        Vector3 npcpos = new Vector3(p.x / 1000, Leader.position.y, p.y / 1000);
        float datcanc = Vector3.Distance(npcpos, Leader.position);
        if (datcanc < distance)
        {
            return true;
        }
        return false;
    }

    public void DeleteNpcFromlist(int npcId)
    {
        // 3 << 29 is 1610612736, so NPC 1001 is looked up as 1610613737.
        npcId += 3 << 29;
        if (NpcList.ContainsKey(npcId))
        {
            NpcList.Remove(npcId);
            for (int i = 0; i < bubbles.Count; i++)
            {
                // Hides the matching bubble and also calls HideOrShow(false) on cells that are
                // already inactive.
                if (bubbles[i].RoleId == npcId || bubbles[i].gameObject.activeSelf == false)
                {
                    bubbles[i].HideOrShow(false);
                }
            }
        }
    }

    /// <summary>
    /// Trims the pool back to the first four cells, walking from the end so indices stay valid;
    /// with seven cells it destroys indices 6, 5 and 4.
    /// </summary>
    public void InitBubbleManage()
    {
        for (int i = bubbles.Count - 1; i >= 4; i--)
        {
            Destroy(bubbles[i].gameObject);
            bubbles.RemoveAt(i);
        }
        NpcList.Clear();
        Speechlist.Clear();
        isinit = true;
    }

    #endregion

    public void CheckLeaderTranfrom()
    {
        // Only looks the player up while no transform is cached.
        if (Leader != null)
        {
            return;
        }
        GameObject leaderObj = GameSystem.Instance.PlayerSelf;
        if (leaderObj == null)
        {
            return;
        }
        Leader = GameSystem.Instance.PlayerSelf.transform;
    }
    private float timer;
    /// <summary>
    /// Accumulates seconds between re-rolls of the damage text offsets.
    /// </summary>
    float damageChangeDt = 0;
    /// <summary>
    /// True while a snapshot of Speechlist is being worked through one plot per frame.
    /// </summary>
    bool isOverSpeech = false;
    /// <summary>
    /// Working snapshot of the playing plots, consumed from the front in Update.
    /// </summary>
    public List<PlotBubble> speechList = new List<PlotBubble>();
    protected void Update()
    {
        ExpDisplayHelper.Instance.Update();
        damageChangeDt += Time.deltaTime;
        if (damageChangeDt > 1f)
        {
            // The integer overload of Random.Range excludes the maximum, so DX falls in -40..39,
            // DY in 140..199 and R in 20..39.
            DamageUI.DamageDX = Random.Range(-40, 40);
            DamageUI.DamageDY = Random.Range(140, 200);
            DamageUI.DamageR = Random.Range(20, 40);

            damageChangeDt = 0;
        }
        // These early returns come after the damage re-roll, so that keeps running even while
        // bubbles are hidden.
        if (GameGlobal.Data.SysSetting.HideChatPopupWin)
        {
            return;
        }
        if (!isShow)
        {
            return;
        }
        if (!isinit)
        {
            return;
        }

        timer += Time.deltaTime;
        // Every 0.8 seconds the leader is refreshed; the empty-NpcList return only applies on the
        // frame this timer fires.
        if (timer >= 0.8f)
        {
            timer = 0f;
            CheckLeaderTranfrom();
            if (NpcList == null || NpcList.Count <= 0)
            {
                return;
            }

        }
        // With three plots, frames one to three each advance one plot, frame four finds the
        // snapshot empty, resets the flag and refreshes the bubbles, and frame five takes a new
        // snapshot.
        if (!isOverSpeech)
        {
            speechList.Clear();
            Speechlist.GetValues(speechList);
        }
        isOverSpeech = true;
        if (speechList.Count <= 0)
        {
            isOverSpeech = false;
            RefeshBubbleUI();
            return;
        }
        speechList[0].CheckNextBubble();
        speechList.RemoveAt(0);
    }

    /// <summary>
    /// 增加气泡
    /// </summary>
    /// <param name="i"></param>
    void AddBubble(int i)
    {
        // Zero is a no-op.
        if (i == 0)
        {
            return;
        }
        if (null == SpeechBubbleUICell)
        {
            // Loaded once and disabled so the template itself never shows; clones are made from
            // it.
            SpeechBubbleUICell = UIManager.Instance.LoadUiGameObject("View/SpeechBubbleUI", this.transform);
            SpeechBubbleUICell.SetActive(false);
        }
        for (int t = 0; t < i; t++)
        {
            // Each new cell sits under bubbleParentTrans at z -30, starts hidden, takes the fixed
            // line length and joins the end of the pool.
            GameObject iconObj = UIUtility.AddCell(SpeechBubbleUICell, bubbleParentTrans, new Vector3(0, 0, -30));
            SpeechBubbleUI item = iconObj.GetComponent<SpeechBubbleUI>();
            item.HideOrShow(false);
            item.LineNum = BubbleLineNum;
            bubbles.Add(item);
        }
    }

    /// <summary>
    /// Pool of bubble cells; after BubblesSort, index 0 holds the latest StartTime.
    /// </summary>
    private List<SpeechBubbleUI> bubbles = new List<SpeechBubbleUI>();

    /// <summary>
    /// Same as DistroySpeechBubble(false) but leaves the camera state alone.
    /// </summary>
    public void Clear()
    {
        NpcList.Clear();
        Speechlist.Clear();
        for (int i = 0; i < bubbles.Count; i++)
        {
            Destroy(bubbles[i].gameObject);
        }
        bubbles.Clear();
    }

    private void OnDestroy()
    {
        DistroySpeechBubble(false);
    }
    /// <summary>
    /// Four is the pool size that InitBubbleManage and ClearMoreBubble trim back to.
    /// </summary>
    public const int numofBubble = 4;
    public const int BubbleLineNum = 18;
    /// <summary>
    /// Needs the speaker registered in NpcList with a live transform. The first cell that either
    /// already belongs to this speaker or is hidden gets reused; only when none qualifies does the
    /// pool grow by one.
    /// </summary>
    public void playOneBubbles(BubbleTalk bubbleTalk, bool isEnd)
    {
        if (!isShow)
        {
            return;
        }
        Transform trans = null;
        if (NpcList.ContainsKey(bubbleTalk.TalkID))
        {
            trans = NpcList[bubbleTalk.TalkID].tranNpc;
        }
        if (trans == null)
        {
            NKDebugTool.Log("trans == null");
            return;
        }
        for (int i = 0; i < bubbles.Count; i++)
        {
            if (bubbles[i].RoleId == bubbleTalk.TalkID || bubbles[i].gameObject.activeSelf == false)
            {
                bubbles[i].InitShow(trans, bubbleTalk, isEnd);
                BubblesSort();
                return;
            }
        }
        // The count before growing is the index the new cell will take.
        int tempnum = bubbles.Count;
        AddBubble(1);
        bubbles[tempnum].InitShow(trans, bubbleTalk, isEnd);
        BubblesSort();
    }

    /// <summary>
    /// For each visible cell whose Jugdelifetime returns true and whose speech is still listed, the
    /// pool is trimmed.
    /// </summary>
    public void RefeshBubbleUI()
    {
        for (int i = 0; i < bubbles.Count; i++)
        {
            if (bubbles[i].gameObject.activeInHierarchy && bubbles[i].Jugdelifetime())
            {
                if (Speechlist.ContainsKey(bubbles[i].SpeechID))
                {
                    ClearMoreBubble();
                }
            }

        }
    }

    /// <summary>
    /// Destroys hidden cells until the pool is back to four, never going below.
    /// </summary>
    public void ClearMoreBubble()
    {
        for (int i = 0; i < bubbles.Count; i++)
        {
            if (bubbles.Count <= 4)
            {
                return;
            }
            if (!bubbles[i].gameObject.activeSelf)
            {
                Destroy(bubbles[i].gameObject);
                bubbles.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Bubble sort in descending StartTime. Afterwards z is -30 + i * 0.5, so with three cells the
    /// newest sits at -30 and the oldest at -29.
    /// </summary>
    public void BubblesSort()
    {
        if (bubbles.Count <= 1)
        {
            return;
        }
        for (int i = 0; i < bubbles.Count; i++)
        {
            for (int j = 1; j < bubbles.Count - i; j++)
            {
                if (bubbles[j - 1].StartTime < bubbles[j].StartTime)
                {
                    SpeechBubbleUI temp = bubbles[j - 1];
                    bubbles[j - 1] = bubbles[j];
                    bubbles[j] = temp;
                }
            }

        }
        for (int i = bubbles.Count - 1; i >= 0; i--)
        {
            Vector3 posTemp;
            Vector3 pos = bubbles[i].transform.localPosition;
            posTemp = new Vector3(pos.x, bubbles[i].transform.localPosition.y, -30 + i * 0.5f);
            bubbles[i].transform.localPosition = posTemp;
        }
    }

    #region 特效
    /// <summary>
    /// Adds NKFxProEffect at most once per character object; missing info or object is ignored.
    /// </summary>
    void AddFxProEffect(NKCharacterInfo info)
    {
        if (info == null || info.GameObj == null) return;
      
        NKFxProEffect npe = info.GameObj.GetComponent<NKFxProEffect>();
        if (npe != null) return;

        info.GameObj.AddComponent<NKFxProEffect>();
    }
    #endregion

    #region 内部实现对场景输出的模糊总控

    /// <summary>
    /// State for rendering the scene into a texture shown on this object.
    /// </summary>
    private RawImage _rawImage;
	private RenderTexture _rtMainCamera;
    private Material _rtMat;

    private const string MAINCAMERARTPATH = "Texture/RenderTexture/MainCameraRt";
    private const string MATPATH = "Materials/CameraMateral";
	
	void initRtRoot()
    {
        if (_rawImage == null)
        {
            // Added disabled so nothing is drawn until OpenRt.
            _rawImage = this.gameObject.AddComponent<RawImage>();
            _rawImage.enabled = false;
        }
    }
	
	/// <summary>
	/// Loads the RenderTexture and material once; the texture is sized to MainGame's screen width
	/// and height.
	/// </summary>
	private void tryLoadRt()
    {
        if (_rtMainCamera == null)
        {
            _rtMainCamera = Resources.Load<RenderTexture>(MAINCAMERARTPATH);
            _rtMainCamera.width = (int) MainGame.screenW;
            _rtMainCamera.height = (int) MainGame.screenH;
        }

        if (_rtMat == null)
        {
            _rtMat = Resources.Load<Material>(MATPATH);
        }
    }

    private void tryUnLoadRt()
    {
        if (_rtMainCamera != null)
        {
            // Releases the loaded RenderTexture asset through Resources.UnloadAsset.
            Resources.UnloadAsset(_rtMainCamera);
        }
    }

    /// <summary>
    /// 打开渲染
    /// </summary>
    public void OpenRt()
    {
		// An inactive object cannot run the coroutine, so the call returns without changing state.
		if (!this.gameObject.activeInHierarchy)
        {
            return;
        }

        // Set before the coroutine starts so a CloseRt during its two-frame delay clears it and
        // the coroutine closes again at the end.
        _bRtState = true;

        tryLoadRt();

		StartCoroutine(delayOpenRt());
    }
	
	/// <summary>
	/// Frame one turns depth of field on with FocalLengthMultiplier; the next routes the camera
	/// into the texture and shows it through _rtMat; the next disables the camera, so the texture
	/// keeps the last image rendered into it while depth of field is reset with 0.99.
	/// </summary>
	IEnumerator delayOpenRt()
    {
        NKSporeBloom.Instance.SetDOFEnable(true, FocalLengthMultiplier);
        yield return null;
		_rawImage.enabled = true;
        _rawImage.material = _rtMat;
		mainCam.targetTexture = _rtMainCamera;
		yield return null;
		mainCam.enabled = false;
		
		NKSporeBloom.Instance.SetDOFEnable(false, 0.99f);
		
		if (!_bRtState)
		{
			CloseRt();
		}
    }
    /// <summary>
    /// 关闭渲染
    /// </summary>
    public void CloseRt()
    {
        // The null checks let this run before Start or after the camera is gone, and it can be
        // called repeatedly.
        _bRtState = false;

		if (mainCam != null)
		{
			mainCam.enabled = true;
			mainCam.targetTexture = null;	
		}
      
		if (_rawImage != null)
		{
			_rawImage.material = null;
			_rawImage.enabled = false;
		}
    }

    /// <summary>
    /// True from OpenRt until CloseRt, read by delayOpenRt to undo an open that was cancelled
    /// mid-way.
    /// </summary>
    private bool _bRtState = false;
    #endregion
}
