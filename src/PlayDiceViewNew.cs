/*
 * Runs the same scripted three-round dice duel as a Spine-driven view: each side's dice box, the
 * throw button, the NPC and player V graphics, the vs graphic and both speech bubbles are
 * SkeletonGraphic animations. OnPreEnter stores the context's TaskNode and Reset returns scores,
 * texts, bubbles and animations to their opening state. A button press advances _DiceState and
 * _BubbleState together and plays that round's dice animations; completion of the player's dice
 * track calls PopUpBubble, which shows the round's outcome and re-enables the button. After round
 * three it calls SendPlayDice with the task ID and uses Invoke to show ImageBV after one second
 * and pop the view after four.
 */
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using Spine.Unity;
using Spine;
using TeldeRia.Common;
using TeldeRia.Common.Manager;

public class PlayDiceViewNewContext : BaseContext {
    /// <summary>
    /// Both constructors target UIType.PlayDiceView, the same type PlayDiceViewContext uses; the
    /// parameterless one looks up a fixed task ID from ConfigTasks.
    /// </summary>
    public PlayDiceViewNewContext(TaskNode task) : base(UIFramework.UIType.PlayDiceView) {
        ViewType.Data = task;
    }

    public PlayDiceViewNewContext() : base(UIFramework.UIType.PlayDiceView) {
        ViewType.Data = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(1025);
    }
}

public class PlayDiceViewNew : BaseView {

    TaskNode task;
    Button btnStart;
    /// <summary>
    /// Both start at Init and advance one step per press; their integer value is the round number
    /// PopUpBubble uses for the remaining-throws count.
    /// </summary>
    PlayState _DiceState;
    PlayState _BubbleState;
    GameObject _BVObj;
    GameObject npcBubble;
    GameObject playerBubble;
    Text npcWords;
    Text playerWords;
    Text tip;
    Text npcScrore;
    Text playerScrore;   
    Text npcName;
    Text playerName;

    SkeletonGraphic _PlayerDiceGrapic;
    SkeletonGraphic _NpcDiceGrapic;
    SkeletonGraphic _BtnGrapic;
    SkeletonGraphic _PlayVGrapic;
    SkeletonGraphic _NpcVGrapic;
    SkeletonGraphic _VsGrapic;
    SkeletonGraphic _NpcPopGrapic;
    SkeletonGraphic _PlayPopGrapic;

    private readonly string[] NPC_DICE_RES = new string[] { "shanzi_666", "shanzi_666", "shanzi_666" };
    private readonly string[] PLAYER_DICE_RES = new string[] { "shanzi_224", "shanzi_446", "shanzi_999" };
    private readonly string[] WORDS = new string[] { "哦？前辈好手气呀！", "又来……？好吧，看我的！", "什……什么？小娃儿竟然……？" };
    private List<int> _NpcDiceNum = new List<int> { 6, 6, 6 };
    private static readonly List<int> v1;
    private static readonly List<int> v2;
    private static readonly List<int> v3;
    private readonly List<int>[] _PlayerDiceNum = new List<int>[] { v1, v2, v3 };

    public PlayDiceViewNew() {
    }
    void Awake() {
        btnStart = transform.Find("BtnStart").GetComponent<Button>();
        npcBubble = transform.Find("BubbleNpc").gameObject;
        npcWords = transform.Find("BubbleNpc/GameObject").Find("Text").GetComponent<Text>();
        playerBubble = transform.Find("BubblePlayer").gameObject;
        playerWords = transform.Find("BubblePlayer/GameObject").Find("Text").GetComponent<Text>();
        tip = transform.Find("Tip").GetComponent<Text>();
        npcScrore = transform.Find("NpcScore").GetComponent<Text>();
        playerScrore = transform.Find("PlayerScore").GetComponent<Text>();
        npcName = transform.Find("NpcName").GetComponent<Text>();
        playerName = transform.Find("PlayerName").GetComponent<Text>();
        _BVObj = transform.Find("ImageBV").gameObject;
        _NpcDiceGrapic = transform.Find("DiceBoxNpc").GetComponent<SkeletonGraphic>();
        _PlayerDiceGrapic = transform.Find("DiceBoxPlayer").GetComponent<SkeletonGraphic>();
        _BtnGrapic = transform.Find("BtnSpine").GetComponent<SkeletonGraphic>();
        _PlayVGrapic = transform.Find("SpinePlayerV").GetComponent<SkeletonGraphic>();
        _NpcVGrapic = transform.Find("SpineNpcV").GetComponent<SkeletonGraphic>();
        _VsGrapic = transform.Find("SpineVs").GetComponent<SkeletonGraphic>();
        _NpcPopGrapic = transform.Find("BubbleNpc").GetComponent<SkeletonGraphic>();
        _PlayPopGrapic = transform.Find("BubblePlayer").GetComponent<SkeletonGraphic>();
    }

    public override void StartEx() {
        base.StartEx();
        btnStart.onClick.AddListener(StartPlay);
    }

    public override void OnPreEnter(BaseContext context) {
        base.OnPreEnter(context);
        task = (TaskNode)context.ViewType.Data;
        Reset();
    }

    /// <summary>
    /// Called from OnPreEnter on every entry, so a reopened view starts again at round zero with
    /// both dice boxes back on animation5.
    /// </summary>
    void Reset() {
        _DiceState = PlayState.Init;
        _BubbleState = PlayState.Init;
        _BVObj.gameObject.SetActive(false);
        SpineExt.Play(_VsGrapic, true, 1.0f);
        _BtnGrapic.gameObject.SetActive(true);
        _NpcVGrapic.gameObject.SetActive(false);
        _PlayVGrapic.gameObject.SetActive(false);
        npcScrore.text = "0";
        playerScrore.text = "0";
        SpineExt.Play(_PlayerDiceGrapic, "animation5", false, false);
        SpineExt.Play(_NpcDiceGrapic, "animation5", false, false);
        tip.text = GameGlobal.GetLang("本轮可投掷次数：") + (3);
        npcName.text = DataTableManager.Get<ConfigNPCs>().GetNPCNameByID(task.TargetNPC1);
        playerName.text = GameGlobal.Data.RoleName;
        playerBubble.SetActive(false);
        npcBubble.gameObject.SetActive(false);
        UpdateBtnState(true);
    }

    /// <summary>
    /// Keeps the button's Spine animation in step with its state: animation2 while it can be
    /// pressed, animation while it cannot.
    /// </summary>
    private void UpdateBtnState(bool interactable)
    {
        btnStart.interactable = interactable;
        string animation = "animation";
        if (interactable)
        {
            animation = "animation2";
        }
        SpineExt.Play(_BtnGrapic, animation, true, false);
    }

    public override void OnEnter(BaseContext context) {
        base.OnEnter(context);
       
    }

    public override void OnExit(BaseContext context) {
        base.OnExit(context);
    }

    private void DelayShowBV()
    {
        _BVObj.SetActive(true);
    }

   
    /// <summary>
    /// Invoked by name from PopUpBubble, as is DelayShowBV, so renaming either breaks the delayed
    /// calls without a compile error.
    /// </summary>
    private void CloseViewCallback() {
        UISystem.Pop(UIType.PlayDiceView, false);
    }
    
   
    void PopUpBubble() {
        // Only rounds 1 to 3 get past here; once round 3 moves _BubbleState to End, later
        // completions do nothing.
        if (_BubbleState == PlayState.Init || _BubbleState == PlayState.End)
            return;
        // Both V graphics are hidden first so only the current round's can show; rounds 1 and 2
        // show the NPC one and the player's bubble, while round 3 raises the player's score and
        // shows the NPC's bubble instead.
        _NpcVGrapic.gameObject.SetActive(false);
        _PlayVGrapic.gameObject.SetActive(false);
        switch (_BubbleState) {
            case PlayState.State1:
                _NpcVGrapic.gameObject.SetActive(true);
                SpineExt.Play(_NpcVGrapic, "animation", false, false);
                npcScrore.text = "1";
                // 3 minus the round gives 2, then 1, then 0 throws left.
                tip.text = GameGlobal.GetLang("本轮可投掷次数：") + (3 - (int)_BubbleState);
                playerWords.text = GameGlobal.GetLang(WORDS[0]);                
                playerBubble.SetActive(true);
                SpineExt.Play(_PlayPopGrapic, true, 1.0f);
                UpdateBtnState(true);
                break;
            case PlayState.State2:
                _NpcVGrapic.gameObject.SetActive(true);
                SpineExt.Play(_NpcVGrapic, "animation", false, false);
                npcScrore.text = "2";
                tip.text = GameGlobal.GetLang("本轮可投掷次数：") + (3 - (int)_BubbleState);
                playerWords.text = GameGlobal.GetLang(WORDS[1]);                
                playerBubble.SetActive(true);
                SpineExt.Play(_PlayPopGrapic, true, 1.0f);
                UpdateBtnState(true);
                break;
            case PlayState.State3:
                playerScrore.text = "1";
                tip.text = GameGlobal.GetLang("本轮可投掷次数：") + (3 - (int)_BubbleState);
                npcWords.text = GameGlobal.GetLang(WORDS[2]);
                npcBubble.gameObject.SetActive(true);
                SpineExt.Play(_NpcPopGrapic, true, 1.0f);
                // Cancelling first keeps at most one pending call of each method if this case runs
                // again.
                CancelInvoke("DelayShowBV");
                Invoke("DelayShowBV", 1.0f);
                CancelInvoke("CloseViewCallback");
                Invoke("CloseViewCallback", 4.0f);
                GameNetworkManager.SendPlayDice(task.ID.ToString());
                _BubbleState++;
                break;
        }
    }

    void AnimatorPlay() {
        string animation = "animation";
        // Outside rounds 1 to 3 nothing plays; the player's box plays animation4, animation and
        // animation2 in rounds 1 to 3, while the NPC box plays animation3 every round.
        if (_DiceState == PlayState.Init || _DiceState == PlayState.End) return;
        if (_DiceState == PlayState.State1)
        {
            animation = "animation4";
        }
        else if (_DiceState == PlayState.State2)
        {
            animation = "animation";
        }
        else if (_DiceState == PlayState.State3)
        {
            animation = "animation2";
        }
        TrackEntry t =  SpineExt.Play(_PlayerDiceGrapic, animation, false, false);
        SpineExt.Play(_NpcDiceGrapic, "animation3", false, false);
        // Only the player's track drives PopUpBubble, so its animation length sets when each
        // round's result appears.
        t.Complete -= (entry) => { PopUpBubble(); };
        t.Complete += (entry) => { PopUpBubble(); };
    }

    void StartPlay() {
        _PlayVGrapic.gameObject.SetActive(false);
        _NpcVGrapic.gameObject.SetActive(false);
        
        // Advances before switching, so the first press reaches State1; the button is disabled for
        // each throw and re-enabled by PopUpBubble after rounds 1 and 2 only.
        _DiceState++;
        switch (_DiceState) {
            case PlayState.State1:
                GlobalMethod.PlayUISound("yaosezi01", "ui");
                AnimatorPlay();
                UpdateBtnState(false);
                _BubbleState++; break;
            case PlayState.State2:
                GlobalMethod.PlayUISound("yaosezi01", "ui");
                playerBubble.gameObject.SetActive(false);
                AnimatorPlay();
                UpdateBtnState(false);
                _BubbleState++;
                break;
            case PlayState.State3:
                GlobalMethod.PlayUISound("yaosezi01", "ui");
                playerBubble.gameObject.SetActive(false);
                AnimatorPlay();
                UpdateBtnState(false);
                // After the last throw the button animation is hidden too, since no further round
                // follows.
                _BtnGrapic.gameObject.SetActive(false);
                _BubbleState++;
                break;
            case PlayState.End:
                break;
        }
    }   
    
    /// <summary>
    /// The static constructor runs before the first instance is created, so the instance
    /// initializer of _PlayerDiceNum receives these filled lists rather than nulls.
    /// </summary>
    static PlayDiceViewNew()
    {
        v1 = new List<int>()
        {
            2,
            2,
            4,
        };

       v2 = new List<int>()
        {
            4,
            4,
            6,
        };

      v3 = new List<int>()
        {
            7,
            7,
            7,
        };
    }

    /// <summary>
    /// Declaration order matters: ++ steps from Init through State1 to State3 and End, and State1
    /// to State3 equal 1 to 3 for the round arithmetic.
    /// </summary>
    private enum PlayState
    {
        Init,
        State1,
        State2,
        State3,
        End
    }
}
