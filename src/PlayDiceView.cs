/*
 * Runs a scripted three-round dice duel between an NPC and the player for the task carried in the
 * view context. OnPreEnter stores the TaskNode, and Reset rebuilds the per-round dice animator
 * lists and hooks the intro Spine animation that OnEnter starts. Each press of the start button
 * advances stage and bubbleStage together; AnimatorPlay shows and plays that round's dice pair,
 * and Update polls PopUpBubble until the NPC die finishes, then updates scores, tip and speech and
 * re-enables the button. After round three it calls GameNetworkManager.SendPlayDice with the task
 * ID and starts a two-second NKTimer whose EndCallBack pops the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using System;
using TeldeRia.Util;
using Spine.Unity;
using Spine;
using TeldeRia.Common;
using TeldeRia.Common.Manager;

public class PlayDiceViewContext : BaseContext {
    public PlayDiceViewContext(TaskNode task) : base(UIFramework.UIType.PlayDiceView) {
        ViewType.Data = task;
    }

    /// <summary>
    /// Without a task, falls back to whatever ConfigTasks returns for a fixed ID.
    /// </summary>
    public PlayDiceViewContext() : base(UIFramework.UIType.PlayDiceView) {
        ViewType.Data = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(1025);
    }
}

public class PlayDiceView : BaseView {
    TaskNode task;
    Transform npc;
    Transform player;
    List<Animator> npcDiceList;
    List<Animator> playerDiceList;
    Button btnStart;
    /// <summary>
    /// stage tracks which round's dice were thrown, bubbleStage which round's result is awaited;
    /// both move one step per press, and their integer value is the round number used as a 1-based
    /// dice index.
    /// </summary>
    _diceStage_ stage;
    _diceStage_ bubbleStage;

    SkeletonGraphic _skeleShow;
    SkeletonGraphic _skeleShow_vs;

    Image npcBubble;
    Image playerBubble;
    Text npcWords;
    Text playerWords;
    Text tip;
    Text npcScrore;
    Text playerScrore;
    Text btnTittle;
    Text npcName;
    Text playerName;
    Text taskTittle;

    NKTimer timer;

    Spine.AnimationState.TrackEntryDelegate nDelegate;

    enum _diceStage_ {
        e_stage_init,
        e_stage1,
        e_stage2,
        e_stage3,
        e_end,
    }

    /// <summary>
    /// Animator state names played per round; PopUpBubble matches the NPC names under Base Layer,
    /// so a renamed state must change in both places.
    /// </summary>
    string[] NPC_DICE_RES = new string[] { "shanzi_666", "shanzi_666", "shanzi_666" };
    string[] PLAYER_DICE_RES = new string[] { "shanzi_224", "shanzi_446", "shanzi_999" };
    string[] WORDS = new string[] { "哦？前辈好手气呀！", "又来……？好吧，看我的！", "什……什么？小娃儿竟然……？" };
    int up = 30;
    int down = -30;

    public PlayDiceView() {
    }

    void Awake() {
        npc = transform.Find("Npc").transform;
        player = transform.Find("Player").transform;
        btnStart = transform.Find("BtnStart").GetComponent<Button>();
        npcBubble = transform.Find("BubbleNpc").GetComponent<Image>();
        npcWords = transform.Find("BubbleNpc").Find("Text").GetComponent<Text>();
        playerBubble = transform.Find("BubblePlayer").GetComponent<Image>();
        playerWords = transform.Find("BubblePlayer").Find("Text").GetComponent<Text>();
        tip = transform.Find("Tip").GetComponent<Text>();
        npcScrore = transform.Find("NpcScore").GetComponent<Text>();
        playerScrore = transform.Find("PlayerScore").GetComponent<Text>();
        btnTittle = transform.Find("BtnStart/Text").GetComponent<Text>();
        btnTittle.text = GameGlobal.GetLang("投掷");
        npcName = transform.Find("NpcName").GetComponent<Text>();
        playerName = transform.Find("PlayerName").GetComponent<Text>();
        taskTittle = transform.Find("Tittle").GetComponent<Text>();
        taskTittle.text = GameGlobal.GetLang("掷骰子");
        _skeleShow = transform.Find("SkelGr").GetComponent<SkeletonGraphic>();
        _skeleShow_vs = transform.Find("SkelGrvs").GetComponent<SkeletonGraphic>();
    }

    void Update() {
        PopUpBubble();
    }

    public override void StartEx() {
        base.StartEx();
        btnStart.onClick.AddListener(StartBtnCallBack);
    }

    public override void OnPreEnter(BaseContext context) {
        base.OnPreEnter(context);
        // Expects ViewType.Data to hold a TaskNode, as PlayDiceViewContext sets it; any other type
        // makes this cast throw.
        task = (TaskNode)context.ViewType.Data;
        Reset();
    }

    void Reset() {
        npcScrore.text = "0";
        playerScrore.text = "0";
        tip.text = GameGlobal.GetLang("本轮可投掷次数：") + (3);
        npcName.text = DataTableManager.Get<ConfigNPCs>().GetNPCNameByID(task.TargetNPC1);
        playerName.text = GameGlobal.Data.RoleName;

        stage = _diceStage_.e_stage_init;
        bubbleStage = _diceStage_.e_stage_init;
        npc.gameObject.SetActive(false);
        player.gameObject.SetActive(false);
        playerBubble.gameObject.SetActive(false);
        npcBubble.gameObject.SetActive(false);
        // Rebuilt on each entry because OnExit clears them; index i holds the Animator of child
        // dice(i+1) under Npc or Player.
        npcDiceList = new List<Animator>();
        playerDiceList = new List<Animator>();
        for (int p_i = 0; p_i < 3; p_i++) {
            string diceIndex = "dice" + (p_i + 1);
            Transform npcDice = npc.Find(diceIndex).transform;
            Animator npcDice_anim = npcDice.GetComponent<Animator>();
            npcDiceList.Add(npcDice_anim);
            Transform playerDice = player.Find(diceIndex).transform;
            Animator playerDice_anim = playerDice.GetComponent<Animator>();
            playerDiceList.Add(playerDice_anim);

            npcDice.gameObject.SetActive(false);
            playerDice_anim.gameObject.SetActive(false);
        }
        btnStart.interactable = true;
        // Runs when the intro animation completes: loops animation2, shows both dice groups, plays
        // the vs animation, then removes itself so later completions of the looping track do not
        // repeat this.
        nDelegate = delegate (TrackEntry t_entry) {
            _skeleShow.AnimationState.SetAnimation(0, "animation2", true);
            npc.gameObject.SetActive(true);
            player.gameObject.SetActive(true);
            _skeleShow_vs.AnimationState.SetAnimation(0, "animation", false);
            // 注销事件
            _skeleShow.AnimationState.Complete -= nDelegate;
        };
        _skeleShow.AnimationState.Complete += nDelegate;
    }

    public override void OnEnter(BaseContext context) {
        base.OnEnter(context);
        _skeleShow.AnimationState.SetAnimation(0, "animation", false);
    }

    public override void OnExit(BaseContext context) {
        base.OnExit(context);
        npcDiceList.Clear();
        playerDiceList.Clear();
    }

    private void CloseViewCallback(object sender, EventArgs arg) {
        UISystem.Pop(UIType.PlayDiceView, false);
    }

    private void StartBtnCallBack() {
        // Ignores presses while a round's dice are still rolling; PopUpBubble re-enables the
        // button only after the first two rounds.
        if (!btnStart.interactable) return;
        StartPlay();
    }

    void PopUpBubble() {
        // Runs every frame, so rounds 1 and 2 reapply the same texts each frame until the next
        // press; round 3 moves bubbleStage to e_end so its server call and timer happen once.
        if (bubbleStage == _diceStage_.e_stage_init || bubbleStage == _diceStage_.e_end)
            return;
        Animator[] npcList = npcDiceList.ToArray();
        AnimatorStateInfo info;
        // Stages e_stage1 to e_stage3 map to NPC dice 0 to 2; the early return above keeps the
        // index in range.
        Animator target = npcList[(int)bubbleStage - 1];
        info = target.GetCurrentAnimatorStateInfo(0);
        switch (bubbleStage) {
            case _diceStage_.e_stage1:
                if (info.normalizedTime > 1.0f && info.IsName("Base Layer." + NPC_DICE_RES[0])) {
                    npcScrore.text = "1";
                    // Remaining throws are 3 minus the round: 2 after round 1, 1 after round 2, 0
                    // after round 3.
                    tip.text = GameGlobal.GetLang("本轮可投掷次数：") + (3 - (int)bubbleStage);
                    playerWords.text = GameGlobal.GetLang(WORDS[0]);
                    playerBubble.gameObject.SetActive(true);
                    btnStart.interactable = true;
                }
                break;
            case _diceStage_.e_stage2:
                if (info.normalizedTime > 1.0f && info.IsName("Base Layer." + NPC_DICE_RES[1])) {
                    npcScrore.text = "2";
                    tip.text = GameGlobal.GetLang("本轮可投掷次数：") + (3 - (int)bubbleStage);
                    playerWords.text = GameGlobal.GetLang(WORDS[1]);
                    playerBubble.gameObject.SetActive(true);
                    btnStart.interactable = true;
                }
                break;
            case _diceStage_.e_stage3:
                if (info.normalizedTime > 1.0f && info.IsName("Base Layer." + NPC_DICE_RES[2])) {
                    playerScrore.text = "1";
                    tip.text = GameGlobal.GetLang("本轮可投掷次数：") + (3 - (int)bubbleStage);
                    playerWords.text = GameGlobal.GetLang(WORDS[2]);
                    playerBubble.gameObject.SetActive(true);
                    timer = new NKTimer("DiceCloseTime");
                    timer.Interval = TimeSpan.FromSeconds(2);
                    timer.Times = -1;
                    timer.EndCallBack = CloseViewCallback;
                    timer.Start();
                    GameNetworkManager.SendPlayDice(task.ID.ToString());
                    bubbleStage++;
                }
                break;
        }
    }

    void AnimatorPlay() {
        int currIndex = (int)stage;
        Animator[] npcList = npcDiceList.ToArray();
        Animator[] playerList = playerDiceList.ToArray();
        // Rounds 2 and 3 hide the previous round's dice before showing the current pair, while
        // round 1 only shows the first pair; for currIndex 3, dice 1 are hidden and dice 2 shown
        // and played.
        if (currIndex > 1)
        {
            npcList[currIndex - 2].transform.gameObject.SetActive(false);
            npcList[currIndex - 1].transform.gameObject.SetActive(true);
            playerList[currIndex - 2].transform.gameObject.SetActive(false);
            playerList[currIndex - 1].transform.gameObject.SetActive(true);
        }
        else if (currIndex == 1)
        {
            npcList[currIndex - 1].transform.gameObject.SetActive(true);
            playerList[currIndex - 1].transform.gameObject.SetActive(true);
        }
        Animator n = npcList[currIndex - 1];
        n.SetInteger("stage", currIndex);
        n.Play(NPC_DICE_RES[currIndex - 1]);
        Animator p = playerList[currIndex - 1];
        p.SetInteger("stage", currIndex);
        p.Play(PLAYER_DICE_RES[currIndex-1]);
    }

    /// <summary>
    /// Advances stage first, so the first press moves from e_stage_init to e_stage1; each throwing
    /// round disables the button until PopUpBubble sees the NPC die finish.
    /// </summary>
    void StartPlay() {
        stage++;
        switch (stage) {
            case _diceStage_.e_stage1:
                AnimatorPlay();
                btnStart.interactable = false;
                bubbleStage++; break;
            case _diceStage_.e_stage2:
                playerBubble.gameObject.SetActive(false);
                AnimatorPlay();
                btnStart.interactable = false;
                bubbleStage++;
                break;
            case _diceStage_.e_stage3:
                playerBubble.gameObject.SetActive(false);
                AnimatorPlay();
                btnStart.interactable = false;
                bubbleStage++;
                break;
            case _diceStage_.e_end:
                break;
        }
    }

    /// <summary>
    /// Turns a screen position into a point in this view's local space by passing through the UI
    /// camera's world space.
    /// </summary>
    Vector3 ConvertSceneToUI(Vector3 posi) {
        Vector3 t_World = GameGlobal.UICamera.ScreenToWorldPoint(posi);
        Vector3 t_vector = transform.InverseTransformPoint(t_World);
        return t_vector;
    }
}
