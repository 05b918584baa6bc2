/*
 * Runs a game-wide overlay of short-lived UI: floating text hints, modal message boxes, a
 * scrolling notice bar for bulletins and red packets, reward fly-in animations, a network-waiting
 * overlay, touch blocking, a numeric countdown, a low-health red flash and quick-use panels for
 * new gear, items and skills. Awake caches child templates into static fields and subscribes to
 * events, so the static entry points below can only work once one instance has woken. Update and
 * FixedUpdate then pump the shared queues and timers each frame. Message boxes live in two
 * registries: pooled boxes by instance ID with their arguments keyed by GameObject, and directly
 * instantiated boxes in a plain list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIFramework;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

public class HintMsgView : BaseView
{
    /// <summary>
    /// Set to this instance in Awake, so callers holding only the static class can reach the live
    /// MonoBehaviour.
    /// </summary>
    public static UnityEngine.MonoBehaviour         m_HintMsgCor = null;
    static GameObject                               obj_flyMsg = null;
    /// <summary>
    /// Pending floating texts in arrival order. An entry ending with "#top#" is drawn above other
    /// cover effects, and UpdateGoFly launches at most one entry per 380 ms.
    /// </summary>
    static Queue<string>                            que_flyMsgs = new Queue<string>();
    static GameObject                               obj_msgBox = null;
    static GameObject                               obj_linkMsgBox = null;
    static GameObject                               obj_NeedItemBox = null;
    static GameObject                               obj_NeedCoinBox = null;
    static GameObject                               obj_ShowItemInfoCountDown = null;
    static GameObject                               obj_costBox = null;
    static GameObject                               prefab_PkMsg = null;
    static GameObject                               pastImg = null;
    static Transform                                transNeedItemCellsRoot = null;
    static GameObject                               objNeedItemCell = null;
    public static Transform                         selfTran = null;                         // 自己

    static GameObject                               obj_netWaiting = null;      // 网络等待
    static Transform                                img_netWaiting = null;      // 网络等待图片
    private int                                     prefabCount = 3;            // 提示框的数量
    static GameObject                               obj_countDown = null;       // 倒计时
    /// <summary>
    /// Countdown state shared by Countdown and FixedUpdate: start in fixed time, total seconds (0
    /// means idle), whole seconds already shown, and whether reaching 0 hides the counter at once.
    /// </summary>
    static float                                    CountDownStartTime = 0;
    static int                                      CountDownSecond = 0;
    static int                                      CountDownElapse = 0;
    static bool                                     CountDownShowGo = true;
    private Text                                    couuntDownText;
    /// <summary>
    /// Invoked once by FixedUpdate, a little more than one second after the count reaches zero;
    /// Countdown replaces it each time a new length starts.
    /// </summary>
    private static EventHandler                     CountDownHandler;
    public static int                               GetCountDownSecond
    {
        get { return CountDownSecond; }
    }
    static GameObject                               _StopTouchView = null;
    static GameObject                               _StopTouchViewForNotice = null;
    static GameObject                               RedPacketNotice = null;
    static Text                                     lab_content = null;
    static Button                                   btn_open = null;
    static Transform                                quickSkillTip = null;
    static Button                                   btn_auickSkillTips = null;
    public static QuickEquipView                    quickEquip;
    static GameObject                               goodItem;
    static Transform                                goodPatent;
    static Image                                    img_dying;

    /// <summary>
    /// Reward batches waiting to fly. Index 0 is the batch now playing, so a non-empty list means
    /// an animation is running and new batches are only appended.
    /// </summary>
    static List<List<GoodNode>>                     awardBuffer = new List<List<GoodNode>>();
    /// <summary>
    /// Goods database IDs for the quick-use panel; QuickDrugPagePopup always shows the last entry.
    /// </summary>
    public static List<long>                        PropBufferList = new List<long>();      // 道具buffer
    /// <summary>
    /// Skill ids for the new-skill tip. The last entry is shown and popped on close, and an id is
    /// kept only while id / 1000 matches a SkillID the role owns.
    /// </summary>
    public static List<int>                         skillBufferList = new List<int>();      // 技能buffer
    static QuickPropsPanle                          obj_Drug;
    private NKTimer                                 quickSkillTimer;
    private int                                     maxQuickDragLayer;
    private long test;
    public enum HintMessageUIPopupEnum
    {
        None,
        SPR_RESURRE_SKILL,//跨服战复活技能书
    }


    private class AddNewSkillEventArgs : EventArgs
    {
        public AddNewSkillEventArgs() { }
    }
    public      class                               ShowMessageBoxArgs : EventArgs
      {
        public      string title;
        public      string content;
        public      string[] btnNames;
        public      Action<int> callback;
        public      string singleTypeStr;
        public      bool bChekcBox;
        public      int countDown1;
        public      int countDown2;
        public      bool isCommonCallBack;
        public      bool isShowClose;
        public      Button btn1;
        public      Button btn2;
        public      GameObject go;
        public      Toggle checkBox;
        public      bool forTeam;
      }
    struct MsgTypeData {
          public BulletinMsgData bmd;
          public RedPacketOnce rpo;

          public MsgTypeData(BulletinMsgData b, RedPacketOnce r) {
              bmd = b;
              rpo = r;
          }
      }
    /// <summary>
    /// Pooled boxes keyed by GetInstanceID, the value ShowMessageBox returns. RecordMessageBox adds
    /// entries and CloseMessageBox removes them.
    /// </summary>
    static Dictionary<int, GameObject>              _MessageBoxDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Boxes made with Instantiate instead of the pool; DestroyMessageBox removes and destroys
    /// them, and ClearMessageBox destroys them all.
    /// </summary>
    static List<GameObject>                         MessageBoxList = new List<GameObject>();

    static GameObject                               BulletinMsgNotice = null;
    static LinkImageText                            bulletinMsgTxt = null;
    static LinkImageText                            linkMsgTxt = null;
    static List<int>                                m_goodsList = null;
    static List<int>                                m_goodsNumList = null;
    static int                                      showItenIndex = 0;
    static GameObject                               m_awardsPanel = null;
    /// <summary>
    /// Guard that lets ShowMessageBox2 and ShowExitMessageBox keep only one box open; cleared by
    /// setIsOpenFalse, CloseMessageBoxByID and OnExit.
    /// </summary>
    static bool                                     isOpen = false;           //跨服战提示确认已经弹出
    /// <summary>
    /// Index MessageBoxAction2_CountDown passes to the callback when a timer runs out. It is
    /// static, so the latest ShowMessageBox2 or ShowExitMessageBox call decides it for every open
    /// box.
    /// </summary>
    static int                                      _countDownCallBack = 2;    //下个框的初始化配置
    static float                                    flySpeed_ = 1;
    /// <summary>
    /// Pool of finished floating-text objects, refilled by the end callbacks of FlyTo and GoFly and
    /// drained by HintAMsg and GoHintMsg before they instantiate.
    /// </summary>
    static Queue<GameObject>                        flyObjs = new Queue<GameObject>();
    static float                                    tick = 0;
    static Button                                   btn1ForCor = null;
    static Button                                   btn2ForCor = null;
    /// <summary>
    /// Per-box arguments read by the button handlers. Each handler removes the entry before acting,
    /// so a second click on the same box finds nothing and returns.
    /// </summary>
    static Dictionary<GameObject, EventArgs>        MessageBoxArgsDic = new Dictionary<GameObject, EventArgs>();
    /// <summary>
    /// Maps a popup kind to the ID of the box showing it; CloseMessageBoxByID removes the matching
    /// entry.
    /// </summary>
    public static Dictionary<HintMessageUIPopupEnum, int>                    RecordHintMessageUIPopup = new Dictionary<HintMessageUIPopupEnum, int>();//记录
    /// <summary>
    /// Timing for UpdateGoFly and GoFly: rise speed (1.0 or goFlyMaxSpeed), rise distance, fade
    /// length, time of the last launch and the minimum gap between launches in milliseconds.
    /// </summary>
    static float                                    goFlySpeed = 1.5f;      //文字飘飘提示框初始的时候 速度变成1.5  （个数大于3个变成2）
    static float                                    goFlyMaxSpeed = 2.0f;   //文字的最大速度
    static float                                    goFlyHight = 75f;//下向上飞的时候距离下方的距离
    static float                                    goFadeTime = 0.01f; //淡化的时间
    static long                                     proGoFlyTime = 0;   //最后一次刷新的时间
    static long                                     goFlyInterval = 380;//刷新时间间隔  380ms
    /// <summary>
    /// Queue length seen at the last RefreshGoFlySpeed; the speed changes only when the queue has
    /// grown since then.
    /// </summary>
    static int                                      proFlyMsgCount = 0;
    /// <summary>
    /// Divides every FlyTo duration through the flySpeed getter, and doubles as the shrink duration
    /// in SetAwardInfo.
    /// </summary>
    const float                                     speedRate = 0.8f;
    /// <summary>
    /// Vector3.zero means not yet computed; GetAwardAnimation2 fills it once from the canvas
    /// reference resolution.
    /// </summary>
    static Vector3                                  endPos = Vector3.zero;
    /// <summary>
    /// Count of icons still moving in startAwardPlayer; each AwardMove decrements it when its icon
    /// is destroyed.
    /// </summary>
    static int                                      awardCount = 0;
    /// <summary>
    /// One-shot flag: the next ShowMessageBox2, ShowExitMessageBox or ShowLinkMessageBox parents
    /// its box under the top root and resets it to false.
    /// </summary>
    public static bool                              bMsgShowToTop = false;
    /// <summary>
    /// Auto-close timer of the stop-touch view; each ShowStopTouchView call disposes the old one
    /// first.
    /// </summary>
    static NKTimer                                  _Timer = null;
    /// <summary>
    /// Keyed by singleTypeStr. A key means a box of that type is open or suppressed; the value true
    /// means the "do not show again" box was ticked, so later calls of that type return -1 and
    /// report 3.
    /// </summary>
    static Dictionary<string, bool>                 typeList = new Dictionary<string, bool>();
    Tweener                                         tweener;
    Tweener                                         tweener2;
    Sequence                                        sequence;
    private static int msgBoxCount = 0;
    private static          bool                    bBackToLogin = false;        // 等待时是否可以返回登录，超时默认是返回登录的提示
    /// <summary>
    /// Set to 0 while waiting and 999 when hidden; nothing in this class reads it.
    /// </summary>
    private static          float                   netDelay = 999;           // 网络延迟时间
    private                 float                   isPauseTime;              //暂停时间
    /// <summary>
    /// Seconds left before netWaitUpdate ends the wait; -1 means no wait is running.
    /// </summary>
    static float                                    netWaitingTimeout = -1;     // 网络等待超时
    /// <summary>
    /// Seconds left before the spinner image appears; the overlay itself shows at once.
    /// </summary>
    static float                                    delayShowNetWaiting = 0;        // 显示网络等待的时间

    const string        clickSoundName = "ui_3";
    const string        openSoundName = "ui_5";
    const string        closeSoundName = "ui_8";

    #region 狂庆活动红包

    /// <summary>
    /// 红包队列
    /// </summary>
    static Queue<RedPacketOnce>                     notice_data = new Queue<RedPacketOnce>();
    /// <summary>
    /// True while the red-packet bar scrolls; set in RefreshRedPacketNotice and cleared when the
    /// scroll completes.
    /// </summary>
    public static bool                              IsShow = false;

    /// <summary>
    /// 添加红包数据
    /// </summary>
    /// <param name="data"></param>
    public static void AddRedPacket(RedPacketOnce data) {
        // Red packets share queueList with bulletins, so both play in one order; Update starts the
        // next entry only when neither bar is visible.
        queueList.Enqueue(new MsgTypeData(null, data));
    }

    /// <summary>
    /// 开始显示滚动
    /// </summary>
    private void RefreshRedPacketNotice() {
        // Called from RefreshNotice after curMsgTypeData is set. Old tweens are killed first so
        // two loops never drive the button at once, then the button is reset to y -73 and upright.
        RedPacketNotice.gameObject.SetActive(true);
        IsShow = true;
        if (tweener != null) DG.Tweening.TweenExtensions.Kill(tweener);
        if (tweener2 != null) DG.Tweening.TweenExtensions.Kill(tweener2);
        btn_open.transform.localPosition = new Vector3(btn_open.transform.localPosition.x, -73, 0);
        btn_open.transform.localRotation = Quaternion.identity;
        // Punch-rotates the button 8 degrees on z, looped 100 times after a 1 s delay; DOTween
        // fires OnStart once that delay has passed.
        tweener = DG.Tweening.TweenSettingsExtensions.SetDelay<DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetLoops<DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DOPunchRotation(btn_open.transform, new Vector3(0, 0, 8), 5, 5, 1), DG.Tweening.Ease.Linear), 100), 1f);
        tweener.OnStart(delegate
            {
                // The jump sequence is rebuilt from y -73, so each start jumps 10 units up to -63
                // in 0.3 s, looped 100 times.
                if (sequence != null) DG.Tweening.TweenExtensions.Kill(sequence);
                btn_open.transform.localPosition = new Vector3(btn_open.transform.localPosition.x, -73, 0);
                sequence = DG.Tweening.TweenSettingsExtensions.SetDelay<DG.Tweening.Sequence>(DG.Tweening.TweenSettingsExtensions.SetLoops<DG.Tweening.Sequence>(DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Sequence>(DG.Tweening.ShortcutExtensions.DOLocalJump(btn_open.transform, new Vector3(btn_open.transform.localPosition.x, btn_open.transform.localPosition.y + 10, 0), 10, 1, .3f), DG.Tweening.Ease.Linear), 100), 1f);
            });
        var data = curMsgTypeData.rpo;
        // Shows the sender's role name in brackets and colour, followed by the packet text.
        string str = GlobalMethod.ChangeStrColor("[" + data.red.roleName + "]", "b74cef") +
            data.red.content;
        lab_content.text = str;
        // The text scrolls from x 282 to -282 minus its width in a fixed 7 s, so longer text moves
        // faster: a 300-wide text covers 864 units at about 123 per second.
        lab_content.transform.localPosition = new Vector3(282, 0, 0);
        tweener2 = DG.Tweening.ShortcutExtensions.DOLocalMoveX(lab_content.transform, -282 - lab_content.preferredWidth, 7);
        DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(tweener2, DG.Tweening.Ease.Linear);
        tweener2.OnComplete(delegate {
            RedPacketNotice.gameObject.SetActive(false);
            IsShow = false;
            if (notice_data.Count > 0) {
                RefreshNotice();
            }
        });
        // Listeners are cleared before adding because the same button serves every notice; without
        // this one click would push the red packet view once per past notice.
        btn_open.onClick.RemoveAllListeners();
        btn_open.onClick.AddListener(delegate
        {
            // Clicks are ignored while a guide is playing. Otherwise the red packet view opens on
            // this packet's main types and the bar hides at once, before the scroll finishes.
            if (GuideManager.IsPlaying()) return;
            GlobalMethod.PlayUISound("ui_6", "ui");
            LogicEvnetSystem.Publish("setType", "redpack", data.mainTypes);
            UISystem.Push(new RedPacketContext(data.mainTypes));
            RedPacketNotice.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// One queue for bulletins and red packets; each entry carries exactly one non-null payload,
    /// which RefreshNotice uses to pick the bar.
    /// </summary>
    private static Queue<MsgTypeData> queueList = new Queue<MsgTypeData>();
    private static Queue<BulletinMsgData> paomadengList = new Queue<BulletinMsgData>();
    //公告数据
    public static bool                              IsBulletinShow = false;
    private void RefreshNotice() {
        // Dequeue throws on an empty queue; Update calls this only when Count is above 0.
        curMsgTypeData = queueList.Dequeue();
        // The bulletin payload is checked first; an entry with neither payload only replaces
        // curMsgTypeData.
        if (curMsgTypeData.bmd != null) Refresh_BulletinMsg();
        else if (curMsgTypeData.rpo != null) RefreshRedPacketNotice();
    }

    /// <summary>
    /// 重置走马灯
    /// </summary>
    public static void ResetNotice() {
        // Hides both bars without touching the queue, so Update resumes with the next entry on the
        // following frame.
        if (BulletinMsgNotice != null)
            BulletinMsgNotice.SetActive(false);
        if (RedPacketNotice != null)
            RedPacketNotice.SetActive(false);
    }

    #endregion


    #region 狂庆公告相关
    public static void AddBulletinMsgData(BulletinMsgData data)
    {
        // Wrapped with a null red packet so RefreshNotice routes it to Refresh_BulletinMsg.
        queueList.Enqueue(new MsgTypeData(data, null));
    }

    public static void ClearBulletinMsgData()
    {
        // Clears every queued notice, red packets included, because both share queueList; a bar
        // already scrolling is not stopped.
        queueList.Clear();
    }

    Tweener bulletinTw;
    private MsgTypeData curMsgTypeData;
    private void Refresh_BulletinMsg()
    {
        // The bulletin bar is the copy made in Awake under the top root, not the child of this
        // view.
        BulletinMsgNotice.gameObject.SetActive(true);
        IsBulletinShow = true;
        if (bulletinTw != null) DG.Tweening.TweenExtensions.Kill(bulletinTw);
        var data = curMsgTypeData.bmd;
        bulletinMsgTxt.text = GameGlobal.GetLang(data.BulletinText);
        bulletinMsgTxt.transform.localPosition = new Vector3(282,0,0);
        // Duration grows with text width in integer steps. Width 400: targetX is -682,
        // (int)(-68.2) is -68, negated 68, integer-divided by 10 gives 6 s.
        float targetX = -282 - bulletinMsgTxt.preferredWidth;
        float time = -(int)(targetX / 10f)/10;
        bulletinTw = DG.Tweening.ShortcutExtensions.DOLocalMoveX(bulletinMsgTxt.transform, targetX, time, false);
        DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(bulletinTw, DG.Tweening.Ease.Linear);
        // Hiding the bar on completion lets Update start the next queued notice.
        bulletinTw.OnComplete(delegate {
            BulletinMsgNotice.gameObject.SetActive(false);
            IsBulletinShow = false;
            if (paomadengList.Count > 0)
            {
                RefreshNotice();
            }
        });
    }
    #endregion

    #region 死亡闪红
    //死亡闪红
    public static void SetDying(bool isDying)
    {
        // No flash and no sound while NewBeeFightMgr.Mgr.PreEnter is set.
        if ((NewBeeFightMgr.Mgr.PreEnter))
            return;

        if (img_dying != null)
            img_dying.gameObject.SetActive(isDying);

        // The loop sound runs as long as the dying state lasts; leaving it stops the shared dying
        // audio source.
        if (isDying)
            PlayDyingSound("effect_19", true, foldName: "effect");
        else
        {
            if (GameGlobal.DyingAudioSrc != null)
                GameGlobal.DyingAudioSrc.StopPlay();
        }
    }

    public static void PlayDyingSound(string name, bool loop,string foldName = "effect")
    {
        // Nothing plays before Awake has added the audio source, and an empty name stops the
        // current sound instead of playing.
        if (GameGlobal.DyingAudioSrc == null)
            return;
        if (string.IsNullOrEmpty(name))
        {
            GameGlobal.DyingAudioSrc.StopPlay();
            return;
        }
        // Plays only while game audio is enabled; "effect_19" in fold "effect" builds
        // gamemusic/effect/effect_19.mp3, looped when loop is true.
        if (GameGlobal.Data.SysSetting.CloseGameAudio == false)
        {
            GameGlobal.DyingAudioSrc.SetCurrentSoundScale(1f);
            GameGlobal.DyingAudioSrc.PlayAudio("gamemusic/" + foldName + "/" + name + ".mp3", loop, true, 0, 1);
        }
    }
    #endregion
    /// <summary>
    /// Every static method below uses fields set here, so calls made before this instance wakes
    /// meet null templates. Each path must exist under this object: Find returns null for a missing
    /// child and .gameObject then throws.
    /// </summary>
    private void Awake()
    {
        // 变量赋值
        selfTran = transform;

        obj_flyMsg = transform.Find("prefab_flyMsg").gameObject;
        obj_msgBox = transform.Find("prefab_msgBox").gameObject;
        obj_linkMsgBox = transform.Find("prefab_linkMsgBox").gameObject;
        obj_costBox = transform.Find("prefab_CostBox").gameObject;
        prefab_PkMsg = transform.Find("prefab_PkMsg").gameObject;
        pastImg = transform.Find("pastImg").gameObject;
        obj_NeedItemBox = transform.Find("obj_NeedItemBox").gameObject;
        obj_NeedCoinBox = transform.Find("obj_NeedCoinBox").gameObject;
        transNeedItemCellsRoot = transform.Find("obj_NeedItemBox/ItemsRoot");
        objNeedItemCell = transform.Find("obj_NeedItemBox/ItemCell").gameObject;
        obj_ShowItemInfoCountDown = transform.Find("obj_ShowItemInfoCount").gameObject;
        obj_countDown = transform.Find("prefab_CountDown").gameObject;
        couuntDownText = obj_countDown.transform.Find("txt_msg").GetComponent<Text>();

        // The quick-equip panel is a child of this view and is shared through the static
        // quickEquip field.
        quickEquip = transform.Find("QuickEquipView").GetComponent<QuickEquipView>();

        obj_netWaiting = transform.Find("obj_netWaiting").gameObject;
        img_netWaiting = obj_netWaiting.transform.Find("Image");
        _StopTouchView = transform.Find("prefab_StopTouchView").gameObject;
        // Both stop-touch overlays start hidden; ShowStopTouchView and ShowStopTouchForNotice
        // toggle them later.
        _StopTouchView.SetActive(false);
        _StopTouchViewForNotice = transform.Find("prefab_StopTouchViewForNotice").gameObject;
        _StopTouchViewForNotice.SetActive(false);
        RedPacketNotice = transform.Find("RedPacketNotice").gameObject;
        lab_content = RedPacketNotice.transform.Find("img_text_bg/lab_content").GetComponent<Text>();
        btn_open = RedPacketNotice.transform.Find("btn_open").GetComponent<Button>();
        LanguagesManager.Instance.OnLoadSprite(transform.Find("RedPacketNotice/btn_open").GetComponent<Image>(), "redpacket", "hongbao_da");
        goodItem = transform.Find("GetAnimation/GoodItem").gameObject;
        goodPatent = transform.Find("GetAnimation");
        var bulletin = transform.Find("BulletinMsgNotice").gameObject;
        // The bulletin bar is copied under the top root at y 180, so it draws above the other UI
        // roots rather than inside this view.
        BulletinMsgNotice = GameObject.Instantiate(bulletin);
        BulletinMsgNotice.transform.SetParent(UISystem.GetTopRoot());
        BulletinMsgNotice.transform.localScale = Vector3.one;
        BulletinMsgNotice.transform.localPosition = new Vector3(0, 180, 0);
        bulletinMsgTxt = BulletinMsgNotice.transform.Find("img_text_bg/lab_content").GetComponent<LinkImageText>();

        obj_Drug = transform.Find("QuickPropsPanle").GetComponent<QuickPropsPanle>();

        img_dying = transform.Find("img_dying").GetComponent<Image>();
        (img_dying).color     = new Color  (1, 0, 0, 1);
        // The dying sound gets its own source on this object, stored globally for SetDying and
        // PlayDyingSound.
        GameGlobal.DyingAudioSrc = gameObject.AddComponent<NetAudioSrc>();

        var sq = DOTween.Sequence();
        // Fades the red overlay to clear and back over 0.5 s each; the callback restarts the
        // sequence, so the flash loops for as long as img_dying is active.
        var tw1 = DG.Tweening.ShortcutExtensions46.DOColor(img_dying, new Color(1, 0, 0, 0), 0.5f); // 渐变效果
        var tw2 = DG.Tweening.ShortcutExtensions46.DOColor(img_dying, new Color(1, 0, 0, 1), 0.5f);

        sq.Append(tw1);
        sq.Append(tw2);
        sq.AppendCallback(() => { sq.Restart(true); });

        btn_block = transform.Find("btn_block").GetComponent<Button>();
        // btn_block is assigned here, so Block and UnBlock only log an error if called before
        // Awake.
        btn_block.onClick.AddListener(btnBlockCallback);

        m_HintMsgCor = this;

        quickSkillTip = transform.Find("QuickSkillView");
        btn_auickSkillTips = transform.Find("QuickSkillView/Btn_Close").GetComponent<Button>();
        btn_auickSkillTips.onClick.AddListener(CloseNewSkillPage);

        #region 事件注册
        // Subscriptions are bound to this gameObject, so other code reaches this view by event
        // name instead of by reference.
        MonoEventManager.Subscribe<string>(gameObject, LogicEventName.EVE_HINT_MSG,
            LogicEventName.GROUP_UI, Hint);
        MonoEventManager.Subscribe<MsgBoxInfo>(gameObject, "showMsgBox", "HintMsgView", ShowMessageBoxWithInfo);
        MonoEventManager.Subscribe<bool>(gameObject, "SetNetWaiting", "HintMsgView", SetNetWaiting);
        MonoEventManager.Subscribe(gameObject, "MoveUPss", LogicEventName.GROUP_LOBBY, ReceiveGoodData);
        MonoEventManager.Subscribe(gameObject, LogicEventName.Quick_Skill_Tips, LogicEventName.GROUP_UI, AddNewSkillTips);

        //更换装备事件
        MonoEventManager.Subscribe(gameObject, "Sufferding", "QuickEquip", GoodsDataSuffering);
        MonoEventManager.Subscribe(gameObject, "HideQuickEquip", "LoadGaming", SetHideQuickEquip);
        MonoEventManager.Subscribe(gameObject, "sufferding", "QuickDrug", QuickDrugPage);

        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_HINT_MSG, "ClearMessageBox", ClearMessageBox);
        MonoEventManager.Subscribe<bool>(gameObject, LogicEventName.EVE_HINT_MSG, "ShowAllMessageBox", ShowAllMessageBox);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ShowQuickEquip, SetShowQuickEquip);


        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_UIMaxLayer_Change, UIMaxLayer_Change);
        #endregion

        // The wind-word manager clones this template for the texts sent through Hint.
        WindWord.WindWordMgr.Instance.m_GobjWord = obj_flyMsg;

        // Localises every Text under this view, templates included, before any clone is made.
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    private void UIMaxLayer_Change(LogicEventType e, object[] t)
    {
        if (e == LogicEventType.EVE_UIMaxLayer_Change)
        {
            // Hidden panels get a sorting order just above the top layer so they show above it
            // when opened; PackView adds one more. With maxlayer 100 and PackView open, items and
            // equip get 103 and the skill tip 104.
            int maxlayer = (int)t[0];
            if (!obj_Drug.gameObject.activeSelf)
            {
                Canvas c = obj_Drug.GetComponent<Canvas>();
                if (c != null)
                {
                    if (UISystem.IsUIOpen(UIType.PackView)) c.sortingOrder = maxlayer + 3;
                    else c.sortingOrder = maxlayer + 2;
                    // Remembered for the quick-items panel, whose order a visible panel keeps
                    // because only hidden panels are updated.
                    maxQuickDragLayer = c.sortingOrder;
                }

            }

            if (!quickEquip.gameObject.activeSelf)
            {
                Canvas c = quickEquip.GetComponent<Canvas>();
                if (c != null)
                {
                    if (UISystem.IsUIOpen(UIType.PackView)) c.sortingOrder = maxlayer + 3;
                    else c.sortingOrder = maxlayer + 2;
                }
            }
            if (!quickSkillTip.gameObject.activeSelf)
            {
                Canvas c = quickSkillTip.GetComponent<Canvas>();
                if (c != null)
                {
                    if (UISystem.IsUIOpen(UIType.PackView)) c.sortingOrder = maxlayer + 4;
                    else c.sortingOrder = maxlayer + 3;
                }
            }
        }
    }

    #region 信息窗口
    public static void LogErrorFloat(string message)
    {
    }

    private void SetNetWaiting(bool bShow)
    {
        // Passing exactly 30 s makes ShowNetWaiting treat a timeout as a lost connection.
        if (bShow)
            ShowNetWaiting(30f);
        else
            HideNetWaiting();
    }



    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Closing the quick panels also reports their popups finished, so the popup queue is not
        // left waiting on a destroyed view.
        SetHideQuickEquip();
        if (GameGlobal.DyingAudioSrc != null)
            GameGlobal.DyingAudioSrc.StopPlay();
    }

    void UpdateFlySpeed()
    {
        // Above 3 queued texts the speed grows by 0.08 per text: 5 texts give 1.4, which the
        // flySpeed getter turns into 1.12.
        if (que_flyMsgs.Count > 3)
        {
            flySpeed = 1 + (que_flyMsgs.Count) * 0.08f;
        }
        else
            flySpeed = 1;
    }

    void Update()
    {
        // Each frame the wind words advance, the network wait counts down, one floating text may
        // launch and a queued notice may start.
        WindWord.WindWordMgr.Instance.Update();
        netWaitUpdate();
        UpdateGoFly();

        // A new notice starts only when neither bar is visible, so bulletins and red packets never
        // scroll at the same time.
        if (queueList.Count > 0 && !RedPacketNotice.activeInHierarchy && !BulletinMsgNotice.activeInHierarchy)
            RefreshNotice();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Marks when the app paused, in the tick units of TimeManager.
            test = TimeManager.GetCorrectLocalTimeTick();
        }
        else
        {
            if (test != 0)
            {
                // Stores the pause length divided by 1000, a whole number never below 0;
                // FixedUpdate subtracts it from the shown countdown.
                isPauseTime = (TimeManager.GetCorrectLocalTimeTick() - test) / 1000 <= 0 ? 0 : (TimeManager.GetCorrectLocalTimeTick() - test) / 1000;
            }

        }
    }

    void FixedUpdate()
    {
        if (CountDownSecond > 0)
        {
            // Runs the body at most once per whole second; CountDownElapse counts the seconds
            // already shown.
            if (Time.fixedTime - CountDownStartTime < CountDownElapse)
                return;

            // The extra 0.6 s lets the last step, which shows 0, run before the finish branch.
            // With 3 seconds the counter shows 3, 2, 1 and 0 at elapsed 0, 1, 2 and 3.
            if (Time.fixedTime - CountDownStartTime < CountDownSecond + 0.6f)//0.6的延迟，保证正数增加
            {
                
                // The first step clears any pause length left from an earlier countdown.
                if (CountDownElapse == 0)
                    isPauseTime = 0;
                CountDownElapse++;
                // Remaining whole seconds minus the paused time, rounded, so time spent with the
                // app paused counts as elapsed.
                int decodeCountDownTime = Mathf.RoundToInt(CountDownStartTime + CountDownSecond - Time.fixedTime - isPauseTime);//倒计时逻辑
                if (decodeCountDownTime >= 0)
                {
                    couuntDownText.text = decodeCountDownTime.ToString();
                    // At 0 the counter hides at once only when CountDownShowGo is set; otherwise
                    // it keeps showing 0 until the finish branch.
                    if (decodeCountDownTime == 0 && CountDownShowGo)
                    {
                        obj_countDown.SetActive(false);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    obj_countDown.SetActive(false);
                }
            }
            else if (Time.fixedTime - CountDownStartTime > CountDownSecond + 1)
            {
                obj_countDown.SetActive(false);
                CountDownSecond = 0;
                if (CountDownHandler != null)
                    CountDownHandler.Invoke(this, EventArgs.Empty);
            } 

        }
    }

    public static void ShowPastImg(bool isShow = true)
    {
        // Throws when called before Awake has set pastImg.
        pastImg.SetActive(isShow);
    }



    public static void ShowNotEnoughMoney(PlayerInfo.Type moneyType)
    {


        string[] btn = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };

        string content = string.Empty;

        // Only the four money types get text; any other type opens a box with empty content.
        switch (moneyType)
        {
            case PlayerInfo.Type.Money1:
                content = GameGlobal.GetLang("您的绑金不足，是否前往购买");
                break;
            case PlayerInfo.Type.Money2:
                content = GameGlobal.GetLang("您的金币不足，是否前往购买");
                break;
            case PlayerInfo.Type.Money3:
                content = GameGlobal.GetLang("您的水晶不足，是否前往兑换");
                break;
            case PlayerInfo.Type.Money4:
                content = GameGlobal.GetLang("您的钻石不足，是否前往充值");
                break;
        }

        ShowMessageBox(GameGlobal.GetLang("提示"), content, btn, delegate(int i)
        {
            // Index 1 is the first button (cancel); 2 is the second and opens the matching shop
            // through AddCoinClick.
            switch (i)
            {
                case 1:
                    break;
                case 2:
                    AddCoinClick(moneyType);
                    break;
            }
        });
    }

    //开始倒计时
    public static void Countdown(int second, EventHandler handler, bool showGo = true)
    {
        // A length of 0 cancels: the counter hides and FixedUpdate goes idle without calling the
        // handler.
        if (second == 0)
        {
            if (obj_countDown != null)
            {
                obj_countDown.gameObject.SetActive(false);
            }
            CountDownSecond = 0;
            return;
        }
        // Asking again for the length already running is ignored, so repeated calls with the same
        // value do not restart the count.
        if (CountDownSecond != second)
        {
            if (obj_countDown != null)
            {
                obj_countDown.gameObject.SetActive(true);
            }
            CountDownShowGo = showGo;
            CountDownSecond = second;
            CountDownElapse = 0;
            CountDownStartTime = Time.fixedTime;
            CountDownHandler = handler;

        }
    }
    #endregion

    #region 飘字提示 文字上飘的速度调整
    private static float flySpeed
    {
        // The stored speed is scaled by 0.8, so the default speed 1 yields 0.8.
        get { return flySpeed_ * speedRate; }
        set
        {
            flySpeed_ = value;
        }
    }

    public static void FlyTo(CanvasGroup go)
    {
        // Used by HintAMsg. At the default 0.8 the text waits 0.625 s, rises 25 over 0.625 s,
        // waits again, then rises 25 more over 0.625 s while fading out in 0.5 s.
        go.alpha = 1;
        RectTransform rectTrans = go.GetComponent<RectTransform>();

        Sequence s = DOTween.Sequence();
        Tweener t1 = ShortcutExtensions46.DOFade(go, 0, 0.5f);
        Tweener t2 = ShortcutExtensions.DOLocalMoveY(rectTrans, rectTrans.localPosition.y + 25, 0.5f / flySpeed);
        // Both targets are fixed from the start height, so the text always ends 50 above where it
        // began.
        Tweener t3 = ShortcutExtensions.DOLocalMoveY(rectTrans, rectTrans.localPosition.y + 50, 0.5f / flySpeed);
        
        s.AppendInterval(0.5f / flySpeed);
        s.Append(t2);
        s.AppendInterval(0.5f / flySpeed);
        s.Append(t3);
        s.Join(t1);
        s.AppendCallback(delegate
        {
            // Returning the object to flyObjs lets the next hint reuse it instead of
            // instantiating.
            flyObjs.Enqueue(go.gameObject);
        });
    }

    public static void HintTop(string msg)
    {
        // Peek reads the oldest entry, so a repeated top message is dropped only when it matches
        // the head of the queue, not the newest entry.
        msg += "#top#";
        if (que_flyMsgs.Count <= 0 || msg != que_flyMsgs.Peek())
            que_flyMsgs.Enqueue(msg);
    }

    public static void Hint(string msg)
    {
        // Goes to the wind-word manager, not to que_flyMsgs; use GoHint or HintTop for the queued
        // floating text.
        WindWord.WindWordMgr.Instance.AddWindWord(msg);
    }

    public static void GoHint(string msg)
    {
        // No duplicate check; every call adds one text.
        que_flyMsgs.Enqueue(msg);
    }
    static void HintAMsg()
    {

        // tick is written here but not read in this class.
        tick = 1.0f / flySpeed;
        GameObject go = null;
        if (flyObjs.Count > 0)
        {
            go = flyObjs.Dequeue();
        }
        if (go == null)
        {
            go = GameObject.Instantiate(obj_flyMsg);
            go.transform.SetParent(UISystem.GetCoverRoot());
            go.transform.SetAsFirstSibling();
            // The hide subscription is added only when an object is first created; pooled objects
            // keep theirs, so the event can blank every floating text at once.
            MonoEventManager.Subscribe(go, "hideFlyMsg", "HintMsgView", delegate
            {
                CanvasGroup cg = go.GetComponent<CanvasGroup>();
                if (cg)
                {
                    cg.alpha = 0;
                }
            });
        }

        go.transform.localScale = Vector3.one;
        go.transform.localPosition = obj_flyMsg.transform.localPosition;

        Text txt = go.transform.Find("bg/txt_msg").GetComponent<Text>();

        string t = que_flyMsgs.Dequeue();
        // The marker is stripped from the text and the object is raised above its siblings, with
        // UICoverEffectOrder enabled to lift it over cover effects.
        if (t.EndsWith("#top#"))
        {
            t = t.Replace("#top#", string.Empty);
            go.transform.SetAsLastSibling();
            UICoverEffectOrder orderUI = go.GetComponent<UICoverEffectOrder>();
            if (!orderUI)
            {
                orderUI = go.AddComponent<UICoverEffectOrder>();
            }
            orderUI.enabled = true;

            Vector3 v = go.transform.localPosition;
            // z -10 for top messages; GoHintMsg uses z 1 for the same case.
            go.transform.localPosition = new Vector3(v.x, v.y, -10);
        }
        else
        {
            // Plain messages turn the order override off again, since the object may come from the
            // pool after showing a top message.
            UICoverEffectOrder orderUI = go.GetComponent<UICoverEffectOrder>();
            if (orderUI)
            {
                orderUI.enabled = false;
            }
            Canvas cas = go.GetComponent<Canvas>();
            if (cas) { cas.overrideSorting = false; }
        }
        txt.text = t;

        Image bg = go.transform.Find("bg").GetComponent<Image>();
        // The background is sized to the text plus 10; with a 200-wide text it becomes 210.
        bg.GetComponent<RectTransform>().sizeDelta = new Vector2(txt.preferredWidth + 10, bg.GetComponent<RectTransform>().sizeDelta.y);
        FlyTo(go.GetComponent<CanvasGroup>());
    }

    /// <summary>
    /// The path UpdateGoFly uses; each step is null-checked, and the method returns without
    /// launching when the template or a child is missing.
    /// </summary>
    static void GoHintMsg()
    {
        GameObject go = null;
        if (flyObjs != null && flyObjs.Count > 0)
        {
            go = flyObjs.Dequeue();
        }

        // A pooled object is preferred; a new one goes to the first sibling of the cover root so
        // newer texts draw beneath older ones unless marked top.
        if (go == null && obj_flyMsg != null)
        {
            go = GameObject.Instantiate(obj_flyMsg);
            if (go != null)
            {
                go.transform.SetParent(UISystem.GetCoverRoot());
                go.transform.SetAsFirstSibling();
                MonoEventManager.Subscribe(go, "hideFlyMsg", "HintMsgView", delegate
                {
                    var cg = go.GetComponent<CanvasGroup>();
                    if (cg != null)
                    {
                        cg.alpha = 0;
                    }
                });
            }
        }
        if (go == null)
            return;

        go.transform.localScale = Vector3.one;
        go.transform.localPosition = obj_flyMsg.transform.localPosition;

        Transform t = go.transform.Find("bg/txt_msg");
        if(t!= null)
        {
            Text txt =t.GetComponent<Text>();
            if(txt != null && que_flyMsgs != null && que_flyMsgs.Count > 0)
            {
                string str =que_flyMsgs.Dequeue();
                // An empty entry is still removed from the queue, so the next frame moves on.
                if (string.IsNullOrEmpty(str))
                    return;

                if (str.EndsWith("#top#"))
                {
                    str = str.Replace("#top#", string.Empty);
                    go.transform.SetAsLastSibling();
                    UICoverEffectOrder orderUI = go.GetComponent<UICoverEffectOrder>();
                    if (orderUI == null)
                        orderUI = go.AddComponent<UICoverEffectOrder>();

                    // Disabling and re-enabling makes Unity run the component's OnDisable and
                    // OnEnable again, so the new override order of 1000 is applied even when it
                    // was already enabled.
                    orderUI.m_OverrideOrder = 1000;
                    orderUI.enabled = false;
                    orderUI.enabled = true;

                    Vector3 v = go.transform.localPosition;
                    // Top messages keep x and y and take z 1.
                    go.transform.localPosition = new Vector3(v.x, v.y, 1);
                }
                else
                {
                    UICoverEffectOrder orderUI = go.GetComponent<UICoverEffectOrder>();
                    if (orderUI != null)
                        orderUI.enabled = false;
                    Canvas cas = go.GetComponent<Canvas>();
                    if (cas != null)
                        cas.overrideSorting = false;
                }
                txt.text = str;
                Transform  bgTrans =go.transform.Find("bg");
                if(bgTrans != null)
                {
                    Image bg = bgTrans.GetComponent<Image>();
                    if(bg != null)
                    {
                        Vector2 size = bg.GetComponent<RectTransform>().sizeDelta;
                        // The background is sized to the text plus 10, so the text sits in a
                        // slightly wider box.
                        size = new Vector2(txt.preferredWidth + 10, size.y);
                        bg.GetComponent<RectTransform>().sizeDelta = size;
                        GoFly(go.GetComponent<CanvasGroup>());
                    }

                }
            }
        }
    }
    private void UpdateGoFly()
    {

        // Speed is rechecked while texts are queued, and once more after the queue empties while
        // it is still above 1.0.
        if ((goFlySpeed > 1.0f && que_flyMsgs.Count == 0)  || que_flyMsgs.Count > 0)
        {
            RefreshGoFlySpeed();
        }


        // One text per call, and only after the gap; the launch time is stamped so CanTakeNext
        // holds the next text back.
        if (que_flyMsgs.Count > 0 && CanTakeNext())
        {
            GoHintMsg();
            proGoFlyTime = TimeManager.GetCorrectLocalTime();
            return;
        }
    }
    private void RefreshGoFlySpeed()
    {

        // The speed is set only when the queue has grown since the last check: 3 to 4 gives 2.0
        // and 0 to 1 gives 1.0, while shrinking keeps the current speed.
        if (proFlyMsgCount < que_flyMsgs.Count)
            goFlySpeed = que_flyMsgs.Count >= 4 ? goFlyMaxSpeed : 1.0f;

        proFlyMsgCount = que_flyMsgs.Count;
    }
    private bool CanTakeNext()
    {
        // Allows a launch once more than 380 ms have passed: after a launch at 10000 ms, the next
        // goes at 10381 ms or later.
        return (proGoFlyTime + goFlyInterval < TimeManager.GetCorrectLocalTime());
    }
    private static void GoFly(CanvasGroup go)
    {
        if (go == null)
            return;

        go.alpha = 1;
        RectTransform rectTrans = go.GetComponent<RectTransform>();
        if (rectTrans != null)
        {
            Sequence sFlyUP = DOTween.Sequence();
            Sequence sFadeOut = DOTween.Sequence();

            // The text rises 75 units in 1 / goFlySpeed seconds: 1 s at speed 1.0 and 0.5 s at
            // 2.0.
            DG.Tweening.Tweener tweenerFlyUP = DG.Tweening.ShortcutExtensions.DOLocalMoveY(rectTrans, rectTrans.localPosition.y + goFlyHight, 1.0f / goFlySpeed);//飘字

            sFlyUP.Append(tweenerFlyUP);
            // The fade waits until 0.01 s before the rise ends, then drops alpha to 0 in 0.01 s;
            // at speed 2.0 it starts at 0.49 s.
            sFadeOut.AppendInterval(1.0f / goFlySpeed - goFadeTime);
            DG.Tweening.Tweener tweenerFadeOut = DG.Tweening.ShortcutExtensions46.DOFade(go, 0, goFadeTime);//飘字
            sFadeOut.Append(tweenerFadeOut);
            sFlyUP.SetEase(Ease.Linear);
            // The pool is refilled when the rise ends, so a text reused at once starts from full
            // alpha set in GoFly.
            sFlyUP.AppendCallback(delegate
            {
                flyObjs.Enqueue(go.gameObject);
            });
        }
    }
    #endregion


    #region 快速装备提醒

    void SetHideQuickEquip()
    {
        // Each visible panel is hidden; the items and skill panels also report their popup
        // finished so the popup queue can move on.
        if (quickEquip.gameObject.activeSelf)
        {
            quickEquip.gameObject.SetActive(false);
        }
        if (obj_Drug.gameObject.activeSelf)
        {
            obj_Drug.gameObject.SetActive(false);
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickUseGoods);
        }
        if (quickSkillTip.gameObject.activeSelf)
        {
            quickSkillTip.gameObject.SetActive(false);
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
        }
    }
    void GoodsDataSuffering()
    {
        // With no current view the quick-items and quick-equip panels are refreshed and may open;
        // a tips view leaves everything untouched.
        var currentView = UISystem.GetCurrentView();
        if(currentView==null)
        {
            QuickDrugPagePopup(null);
            OpenQuickEquip();
            return;
        }
        if (currentView == UIType.TipsView)
        {
            return;
        }
        else if (currentView == UIType.TeamUIView || currentView == UIType.OtherRoleInfoView)
        {
            // In the team and other-role views a visible quick-items panel drops to sorting order
            // 0, beneath those views.
            if (obj_Drug.gameObject.activeSelf)
            {
                Canvas c = obj_Drug.GetComponent<Canvas>();
                if (c != null)
                    c.sortingOrder = 0;
            }
        }
        // In every case with a current view other than tips, the quick-equip panel is hidden.
        if (quickEquip)
        {
            quickEquip.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 打开的时候刷新装备的数据
    /// </summary>
    void OpenQuickEquip()
    {

        // Nothing happens without a role. After the buffer refresh an empty equip list keeps the
        // panel hidden; otherwise the view opens itself.
        if (GameGlobal.IsRoleExist())
        {
            quickEquip.RefreshBufferCount();
            if (QuickEquipView.QuickEquipList == null || QuickEquipView.QuickEquipList.Count == 0)
            {
                quickEquip.gameObject.SetActive(false);

                return;
            }

            GoodsData goodData = QuickEquipView.GetFirstGood();
            quickEquip.OpenQuickEquip();
        }
    }

    public static void CloseQuickEquip()
    {
        // Safe to call before Awake; nothing happens while quickEquip is unset.
        if (quickEquip != null && quickEquip.gameObject != null)
        {
            quickEquip.gameObject.SetActive(false);
        }
    }
    void SetShowQuickEquip(LogicEventType e, object[] t)
    {
    }
    #endregion

    private void ReceiveGoodData()
    {

    }


    void CloseNewSkillPage()
    {
        // Does nothing unless the tip is on screen, so a late timer tick after a manual close is
        // harmless.
        if (!quickSkillTip.gameObject.activeInHierarchy)
            return;
        if (skillBufferList != null && skillBufferList.Count > 0)
        {
            // The tip showed the last buffered skill, so that entry is the one removed.
            int index = skillBufferList.Count - 1;
            skillBufferList.RemoveAt(index);
        }
        if (quickSkillTimer != null)
        {
            quickSkillTimer.Dispose();
            quickSkillTimer = null;
        }
        // The popup is finished either way; the panel stays visible only when more skills wait, so
        // the queue can show the next one in it.
        if (skillBufferList.Count > 0)
        {
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
        }
        else
        {
            quickSkillTip.gameObject.SetActive(false);
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
        }
    }

    void AddNewSkillTips()
    {
        AddNewSkillEventArgs newSkillArgs = new AddNewSkillEventArgs();
        // Queues a skill popup; the popup manager later calls AddNewSkillTipsPopup when its turn
        // comes.
        UIPopupQueueManager.UIPopupQueue skillPopupQueue = new UIPopupQueueManager.UIPopupQueue(PopupUIType.QuickSkill, UIPopupQueueManager.UIPopupStateEnum.None, newSkillArgs, AddNewSkillTipsPopup);
        UIPopupQueueManager.Instance.AddPopup(skillPopupQueue, true);
    }

    void AddNewSkillTipsPopup(EventArgs args)
    {
        try
        {
            // Every early exit reports the popup finished, so a failed skill tip never blocks
            // later popups in the queue.
            if (quickSkillTip == null)
            {
                NKDebugTool.LogError("AddNewSkillTipsPopup: quickSkillTip == null!");
                UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
                return;
            }
            if (skillBufferList == null || skillBufferList.Count == 0)
            {
                NKDebugTool.LogError("AddNewSkillTipsPopup: skillBufferList == null!");
                UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
                return;
            }
            if (GameGlobal.Data.roleData == null)
            {
                NKDebugTool.LogError("AddNewSkillTipsPopup: GameGlobal.Data.roleData == null!");
                UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
                return;
            }
            if (GameGlobal.Data.roleData.SkillDataList == null)
            {
                NKDebugTool.LogError("AddNewSkillTipsPopup: GameGlobal.Data.roleData.SkillDataList == null!");
                UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
                return;
            }
            Canvas c = quickSkillTip.GetComponent<Canvas>();
            if (c == null)
            {
                UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
                return;
            }
            // Places the tip three orders above the current top layer so it covers open views.
            c.sortingOrder = UIRootLayerManager.Instance.GetCurrentMaxSortingOrder() + 3;

            #region 剔除玩家没有的技能
            List<int> removeSkill = new List<int>();
            if (skillBufferList != null &&
                skillBufferList.Count > 0 &&
                GameGlobal.Data.roleData.SkillDataList != null)
            {
                for (int i = 0; i < skillBufferList.Count; i++)
                {
                    // Ids are compared after division by 1000: buffered 12003 matches the role's
                    // skill 12, and ids with no owned skill are removed before display.
                    if (!GameGlobal.Data.roleData.SkillDataList.Exists(q => q.SkillID == skillBufferList[i] / 1000))
                    {
                        removeSkill.Add(skillBufferList[i]);
                    }
                }
                for (int i = 0; i < removeSkill.Count; i++)
                {
                    skillBufferList.Remove(removeSkill[i]);
                }
            }
            #endregion

            SkillLogicData skillLogicData = null;
            if (skillBufferList != null && skillBufferList.Count >= 1)
            {
                // The newest buffered skill is shown; an id missing from the skill table ends the
                // popup without showing anything.
                int skillid = skillBufferList[skillBufferList.Count - 1];
               

                if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillid, out skillLogicData))
                {
                    string txt = GlobalMethod.ChangeStrColor(GameGlobal.GetLang(skillLogicData.ShowName), "ff3d3d");
                    txt = GameGlobal.GetLang("您领悟了新技能") + "\n" + txt;
                    quickSkillTip.Find("EquipName").GetComponent<Text>().text = txt;

                    spriteLoaderExt.LoadSprite(quickSkillTip.Find("Image").GetComponent<Image>(), "skillicon", skillLogicData.ShowIconName);

                    quickSkillTip.gameObject.SetActive(true);
                    // The timer object is reused: an old one is disposed and reconfigured,
                    // otherwise a new one is made.
                    if (quickSkillTimer != null)
                    {
                        quickSkillTimer.Dispose();
                    }
                    else
                    {
                        quickSkillTimer = new NKTimer("QuickSkillTip");
                    }
                    // One tick after 20 s closes the tip through QuickSkillTipTick if the player
                    // has not closed it.
                    quickSkillTimer.Interval = System.TimeSpan.FromSeconds(20);
                    quickSkillTimer.Tick = QuickSkillTipTick;
                    quickSkillTimer.Times = 1;
                    quickSkillTimer.Start();
                }
                else
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
                }
            }
            else
            {
                UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
            }
        }
        catch (Exception ex)
        {
            // Any exception while building the tip still finishes the popup so the queue keeps
            // moving.
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickSkill);
            NKDebugTool.LogError("[AddNewSkillTipsPopup]:" + ex.Message);
        }


    }

    void QuickSkillTipTick(object sender, EventArgs args)
    {
        // Clearing the local sender variable has no effect on the timer; CloseNewSkillPage has
        // already disposed it.
        CloseNewSkillPage();
        var s = sender as NKTimer;
        s = null;
    }


    void QuickDrugPage()
    {
        // Refreshes the panel at once, then also queues the same method as a popup so it runs
        // again when its turn comes.
        QuickDrugPagePopup(null);
        UIPopupQueueManager.UIPopupQueue quickDrugPopupQueue = new UIPopupQueueManager.UIPopupQueue(PopupUIType.QuickUseGoods, UIPopupQueueManager.UIPopupStateEnum.None, null, QuickDrugPagePopup);
        UIPopupQueueManager.Instance.AddPopup(quickDrugPopupQueue);
    }

    void QuickDrugPagePopup(EventArgs a)
    {
        // With no buffered items the panel hides; this path does not report the popup finished.
        if (PropBufferList == null || PropBufferList.Count <= 0) {

            obj_Drug.gameObject.SetActive(false);
            return;
        }

        try
        {
            obj_Drug.RefreshQuickUseBuffer();
            // The newest buffered database ID is shown; an ID with no goods data finishes the
            // popup instead.
            long data = PropBufferList[PropBufferList.Count - 1];
            GoodsData goodData = GameGlobal.GetGoodsDataByDbID(data);

            if (goodData != null)
            {
                Canvas c = obj_Drug.GetComponent<Canvas>();
                if (c == null)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickUseGoods);
                    return;
                }

                // Batch use open puts the panel one order under that window; PackView open puts it
                // three above the top layer; otherwise two above.
                if (UISystem.IsUIOpen(UIType.BatchUseView))
                {
                    GameObject go = UISystem.GetUIObjectByUIType(UIType.BatchUseView);
                    if (go != null)
                    {
                        Canvas canvas = go.GetComponent<Canvas>();
                        if (canvas != null)
                        {
                            c.sortingOrder = canvas.sortingOrder - 1;
                        }
                    }
                }
                else if (UISystem.IsUIOpen(UIType.PackView))
                {
                    c.sortingOrder = UIRootLayerManager.Instance.GetCurrentMaxSortingOrder() + 3;
                }
                else
                {
                    c.sortingOrder = UIRootLayerManager.Instance.GetCurrentMaxSortingOrder() + 2;
                }
                obj_Drug.SetPropsData(goodData);

            }
            else
            {
                UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickUseGoods);
            }

        }
        catch (Exception ex)
        {
            // Exceptions are logged and the popup is still finished so later popups can show.
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickUseGoods);
            NKDebugTool.LogError("[QuickDrugPagePopup]:" + ex.Message);
        }


    }

    #region 提示MessageBox
    /// <summary>
    /// 清除MessageBox
    /// </summary>
    void ClearMessageBox()
    {
        // Returns pooled boxes to the pool, destroys instantiated ones and forgets every
        // suppression, so types ticked "do not show again" can show again.
        CloseAllMessageBox();
        foreach (GameObject go in MessageBoxList)
            GameObject.Destroy(go);
        typeList.Clear();
    }

    void ShowAllMessageBox(bool isActive = true)
    {
        // Toggles visibility only; the boxes and their registrations stay, so showing them again
        // restores them as they were.
        foreach (var go in _MessageBoxDic)
        {
            if (null != go.Value)
            {
                go.Value.SetActive(isActive);
            }
        }

        //每次增加的时候，都是通过直接new 出来的 没走对象池，关闭的时候没有clear掉又放到队列里
        foreach (var go in MessageBoxList)
        {
            if (null != go)
            {
                go.SetActive(isActive);
            }
        }
    }


    public static void GetAwardAnimation(string[] goodInfo)
    {
        List<GoodNode> awardInfos = new List<GoodNode>();
        for (int i = 0; i < goodInfo.Length; i++)
        {
            // Each entry is comma-separated with the goods ID first; "1001,5" uses only 1001. A
            // non-numeric ID makes int.Parse throw.
            var infos = goodInfo[i].Split(new char[] { ',' });
            int goodsID = int.Parse(infos[0]);
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsID);
            awardInfos.Add(goodNode);
        }

        // Only the first batch starts at once; later batches wait in awardBuffer until
        // RefreshAwardBuffer reaches them.
        if (awardBuffer.Count == 0)
        {
            awardBuffer.Add(awardInfos);
            SetGetAwardAnimation(awardInfos);
        }
        else
            awardBuffer.Add(awardInfos);

    }
    /// <summary>
    /// 获得物品飞飞显示
    /// </summary>
    /// <param name="goodInfo"></param>
    public static void GetAwardAnimation(List<GoodNode> goodInfo)
    {
        if (awardBuffer.Count == 0)
        {
            // The list is replaced only when empty, so no queued batch is lost.
            awardBuffer = new List<List<GoodNode>>();
            awardBuffer.Add(goodInfo);
            SetGetAwardAnimation(goodInfo);
        }
        else
            awardBuffer.Add(goodInfo);
    }
    /// <summary>
    /// 奖励动画显示
    /// </summary>
    /// <param name="goodInfo"></param>
    public static void GetAwardAnimation(GoodNode goodInfo)
    {
        List<GoodNode> goodInfos = new List<GoodNode>();
        goodInfos.Add(goodInfo);
        if (awardBuffer.Count == 0)
        {
            awardBuffer = new List<List<GoodNode>>();
            awardBuffer.Add(goodInfos);
            SetGetAwardAnimation(goodInfos);
        }
        else
            awardBuffer.Add(goodInfos);

    }
    /// <summary>
    /// 刷新奖励数据
    /// </summary>
    static void RefreshAwardBuffer(Transform child, List<GoodNode> AwardInfos)
    {
        // Runs when one icon finishes shrinking. It returns while any sibling is still active, so
        // only the last icon of a batch moves the queue on.
        child.gameObject.SetActive(false);
        foreach (Transform item in goodPatent)
        {
            if (item.gameObject.activeInHierarchy)
                return;
        }




        if (awardBuffer != null)
        {
            // The finished batch is removed by reference; the next batch plays, or the parent
            // hides when none are left.
            awardBuffer.Remove(AwardInfos);
            if (awardBuffer != null && awardBuffer.Count != 0)
                SetGetAwardAnimation(awardBuffer[0]);
            else if (awardBuffer.Count == 0)
                goodPatent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 动画飞动的显示列表
    /// </summary>
    /// <param name="AwardInfos"></param>
    static void SetGetAwardAnimation(List<GoodNode> AwardInfos)
    {
        // Clears tweens and resets every node first so nodes left from the last batch start at
        // scale 1 and position zero.
        InitChildState();//属性初始化
        InitGoodAnimationCount(AwardInfos.Count);//数量激活

        goodPatent.gameObject.SetActive(true);
        SetAwardInfo(AwardInfos);
    }
    /// <summary>
    /// 初始化动画节点的属性
    /// </summary>
    static void InitChildState()
    {
        foreach (Transform child in goodPatent)
        {
            // Running LeanTween animations are cancelled so an older batch cannot move or finish
            // nodes that the new batch reuses.
            LeanTween.cancel(child.gameObject);
            child.localScale = Vector3.one;
            child.localPosition = Vector3.zero;
            child.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 根据数量补足动画节点
    /// </summary>
    /// <param name="count"></param>
    static void InitGoodAnimationCount(int count)
    {
        // Only missing nodes are created, and the GoodItem template is itself a child of
        // goodPatent, so 5 rewards with 3 children create 2 more.
        int leftCount = count - goodPatent.childCount;
        if (leftCount > 0)
        {
            for (int i = 0; i < leftCount; i++)
            {
                GameObject item = GameObject.Instantiate(goodItem);
                item.transform.SetParent(goodPatent);
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
            }
        }
    }
    /// <summary>
    /// 设置奖励物品的信息
    /// </summary>
    static void SetAwardInfo(List<GoodNode> AwardInfos)
    {
        // Rewards fill children from the last one backwards: reward 0 goes to the last child and
        // extra children stay hidden.
        int shownAwardCount = AwardInfos.Count;
        for (int i = 0; i < goodPatent.childCount; i++)
        {
            int indx = goodPatent.childCount - 1 - i;
            Transform child = goodPatent.GetChild(indx);
            if (i < shownAwardCount)
            {
                child.gameObject.SetActive(true);
                Image goodIcon = child.Find("GoodIcon").GetComponent<Image>();
                GlobalMethod.AsynLoadSprite(goodIcon, "goods", AwardInfos[i].IconCode);

                //品质背景
                Image iconBark = child.transform.Find("iconBark").GetComponent<Image>();
                int qualityID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(AwardInfos[i].ID).QualityID;
                GlobalMethod.GetQualityLine(qualityID, iconBark);

                // Icons start 0.1 s apart: each grows to 1.5 over 0.2 s, shrinks to 0.3 over 0.8 s
                // from 0.2 s later and slides to x 400 over 1 s from 0.3 s later. With 3 rewards
                // the shrinks end at 1.0, 1.1 and 1.2 s.
                LeanTween.moveLocalX(child.gameObject, 400f, 1.0f).setDelay(i * 0.1f + 0.3f);
                LeanTween.scale(child.gameObject, Vector3.one * 1.5f, 0.2f).setEaseOutQuart().setDelay(i * 0.1f);
                // The shrink completion hides the node and may start the next batch through
                // RefreshAwardBuffer.
                LeanTween.scale(child.gameObject, Vector3.one * 0.3f, speedRate).setEaseInOutQuart().setDelay(i * 0.1f + 0.2f).setOnComplete(() => { RefreshAwardBuffer(child, AwardInfos); });

            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }

    }



    public static void GetAwardAnimation2(Dictionary<GoodsData, Vector3> dict)
    {
        if (endPos == Vector3.zero)
        {
            // The target is fixed once from the CanvasScaler four parents above GetAnimation; with
            // a 1280x720 reference it becomes (532, 141).
            Transform rootTrans = goodPatent.parent.parent.parent.parent;
            Vector2 size = rootTrans.GetComponent<CanvasScaler>().referenceResolution;
            endPos = new Vector3(size.x / 2 - 108, size.y / 2 - 255 + 36, 0);
        }
        // Runs on the main game's coroutine host, so it continues while this view is inactive.
        MainGame.currentMainGame.StartCoroutine(startAwardPlayer(dict));
    }
    public static System.Collections.IEnumerator startAwardPlayer(Dictionary<GoodsData, Vector3> dict)
    {
        // Added rather than set, so overlapping calls share the count and the parent hides only
        // after every icon has arrived.
        awardCount += dict.Count;
        goodPatent.gameObject.SetActive(true);
        // The template is hidden, so only the clones spawned below show.
        goodItem.SetActive(false);
        foreach (var item in dict)
        {
            GameObject child = GameObject.Instantiate(goodItem);
            child.transform.SetParent(goodPatent);
            child.transform.localScale = Vector3.one;
            // Each clone starts at the world x and y given for its goods; z keeps the clone's own
            // value.
            Vector3 vct = child.transform.position;

            vct.x = item.Value.x;
            vct.y = item.Value.y;
            child.transform.position = vct;
            child.gameObject.SetActive(true);
            Image img_Icon = child.transform.Find("GoodIcon").GetComponent<Image>();
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(item.Key.GoodsID);
            GlobalMethod.AsynLoadSprite(img_Icon, "goods", goodNode.IconCode);
            MainGame.currentMainGame.StartCoroutine(AwardMove(child));
            // One icon spawns per frame.
            yield return null;
        }
        // Waits for every moving icon to finish before hiding the parent and template.
        while (awardCount > 0)
        {
            yield return null;
        }
        awardCount = 0;
        goodPatent.gameObject.SetActive(false);
        goodItem.gameObject.SetActive(false);
    }
    public static System.Collections.IEnumerator AwardMove(GameObject award)
    {
        RectTransform rectTans = award.GetComponent<RectTransform>();
        // The path is split into 20 equal per-frame steps: from (0, 0) to (532, 141) each frame
        // adds (26.6, 7.05), after which the icon is destroyed.
        float speedx = (endPos.x - rectTans.anchoredPosition3D.x) / 20;
        float speedy = (endPos.y - rectTans.anchoredPosition3D.y) / 20;
        for (int i = 0; i < 20; i++)
        {
            Vector3 vct = rectTans.anchoredPosition3D;
            vct.x += speedx;
            vct.y += speedy;
            rectTans.anchoredPosition3D = vct;
            yield return null;
        }
        GameObject.Destroy(award);
        awardCount--;
    }

    #endregion


    /// <summary>
    /// Btn1 确认Btn2 取消
    /// </summary>
    /// <param name="mbi"></param>
    public static void ShowMessageBoxWithInfo(MsgBoxInfo mbi)
    {
        // Forwards the event payload; close-button and color options keep their defaults.
        ShowMessageBox(mbi.title, mbi.content, mbi.btnNames, mbi.callback, mbi.singleTypeStr,
            mbi.bChekcBox, mbi.countDown1, mbi.countDown2, mbi.isCommonCallBack);
    }

    public static void ShowStopTouchForNotice(bool isShow)
    {
        // Unlike ShowStopTouchView there is no timer: the overlay stays until hidden by another
        // call.
        if(null != _StopTouchViewForNotice)
        {
            _StopTouchViewForNotice.SetActive(isShow);
        }
    }

    public static void ShowStopTouchView(bool bShow, float autoCloseDely = 1f)
    {
        // Any running auto-close timer is dropped first, so each call restarts or cancels the
        // countdown.
        if (_Timer != null)
        {
            _Timer.Dispose();
            _Timer = null;
        }

        if (_StopTouchView == null)
            return;

        // The blocker is not shown while the network-waiting overlay is up; ShowNetWaiting in turn
        // skips while this blocker is up.
        if (bShow && obj_netWaiting != null && obj_netWaiting.activeInHierarchy)
            return;

        _StopTouchView.SetActive(bShow);
        if (bShow && autoCloseDely > 0)
        {
            _Timer = new NKTimer("StopTouchView");
            _Timer.Interval = TimeSpan.FromSeconds(0.1f);
            // The timer ticks every 0.1 s and fires EndCallBack after its last tick; the default 1
            // s gives 10 ticks. A delay of 0 or less keeps the blocker until it is hidden.
            _Timer.Times = (int)autoCloseDely * 10;
            _Timer.Tick = (obj, arg) =>
                {
                };
            _Timer.EndCallBack = (obj, arg) =>
                {
                    if (_StopTouchView != null)
                    {
                        _StopTouchView.SetActive(false);
                    }
                };
            _Timer.Start();
        }
    }

    public static int ShowMessageBox(string title, string content, string[] btnNames, Action<int> callback = null,
        string singleTypeStr = "default", bool bChekcBox = false, int countDown1 = 0, int countDown2 = 0, bool isCommonCallBack = true,
        bool isShowClose = true, int[] btnColors = null, bool _isAutoClose = false)
    {
        // Returns -1 without a box while a guide plays or before Awake; callers must treat -1 as
        // no box.
        if (GuideManager.IsPlaying())
        {
            return -1;
        }

        if (obj_msgBox == null)
            return -1;

        // Only named types are tracked. The first box of a type registers it; later calls return
        // -1, and when the type was ticked "do not show again" the callback gets 3 at once.
        if (singleTypeStr != "default")
        {
            if (typeList.ContainsKey(singleTypeStr))
            {
                if (typeList[singleTypeStr])
                    if (callback != null)
                        callback(3);
                return -1;
            }
            else
            {
                typeList.Add(singleTypeStr, false);
            }
        }
        GameObject go = null;
        // The pool is tried first; only when it has no object is the template cloned.
        if (!MessageBoxObjectPoolManager.Instance.Spwaner(out go))
        {
            go = GameObject.Instantiate(obj_msgBox);
        }
        // Pooled boxes sit under the mask root as its last child, in front of earlier boxes.
        go.transform.SetParent(UISystem.GetMaskRoot());
        go.transform.SetAsLastSibling();
        // Boxes titled "Error" open without the pop-up sound.
        if (title != "Error")
            GlobalMethod.PlayUISound("tankuang", "ui");

        go.transform.localScale = Vector3.one;
        go.transform.localPosition = obj_msgBox.transform.localPosition;

        go.SetActive(true);

        Text txt_title = go.transform.Find("txt_title").GetComponent<Text>();
        Text txt_content = go.transform.Find("txt_content").GetComponent<Text>();

        txt_title.text = GameGlobal.GetLang(title);
        txt_content.text = GameGlobal.GetLang(content);

        Button btn_close = go.transform.Find("btn_close").GetComponent<Button>();
        btn_close.gameObject.SetActive(isShowClose);
        // MessageBoxClose finds the box through the clicked button's parent, so the button must
        // remain a direct child of the box.
        btn_close.onClick.AddListener(MessageBoxClose);

        GlobalMethod.PlayWindowPop(go.transform);

        Button btn1 = go.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = go.transform.Find("btn_2").GetComponent<Button>();

        // The newest box's buttons are remembered so ShowMessageBoxBtnColor can restyle them
        // later.
        btn1ForCor = btn1;
        btn2ForCor = btn2;

        ShowMessageBoxBtnColor();

        // One name centres a single button and two names label both; any other count shows both
        // buttons with their old labels.
        int len = btnNames.Length;

        switch (len)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.localPosition = new Vector3(0, btn1.transform.localPosition.y);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                // With two buttons the first is moved to x -97; the second keeps its position from
                // the template.
                btn1.transform.localPosition = new Vector3(-97, btn1.transform.localPosition.y);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn1.transform.localPosition = new Vector3(-97, btn1.transform.localPosition.y);
                btn2.gameObject.SetActive(true);
                break;
        }
        setButtonColorName(btn1, btn2, btnColors);

        var checkBox = go.transform.Find("Toggle").GetComponent<Toggle>();
        var checkBoxText = checkBox.transform.Find("Label").GetComponent<Text>();
        checkBoxText.text = GameGlobal.GetLang("本次登录不再显示");

        // The tickbox always starts unticked; its tick is read when a button is pressed.
        if (bChekcBox)
        {
            checkBox.gameObject.SetActive(true);
            checkBox.isOn = false;
        }
        else
        {
            checkBox.gameObject.SetActive(false);
        }

        UnityEngine.Events.UnityAction action1 = new UnityEngine.Events.UnityAction(MessageBoxAction1);
        UnityEngine.Events.UnityAction action2 = new UnityEngine.Events.UnityAction(MessageBoxAction2);
        // Listeners are cleared because pooled buttons keep handlers from their last use.
        btn1.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        btn1.onClick.AddListener(action1);
        btn2.onClick.AddListener(action2);

        // A countdown left from an earlier use of this pooled box is removed before a new one is
        // added.
        btn1.TryRemoveComponent<MsgBoxCountDown>();
        btn2.TryRemoveComponent<MsgBoxCountDown>();

        // With _isAutoClose the button is disabled and only the countdown can close the box. When
        // btn1's timer ends it reports 1 if isCommonCallBack is set, else the shared
        // _countDownCallBack.
        if (countDown1 > 0)
        {
            if(_isAutoClose)
            {
                Button btn = btn1.transform.GetComponent<Button>();
                btn.enabled = false;
            }

            MsgBoxCountDown box = btn1.gameObject.AddComponent<MsgBoxCountDown>();
            if (isCommonCallBack)
                box.SetContent2(btn1.gameObject, countDown1, MessageBoxAction1_CountDown, go, _isAutoClose);
            else
                box.SetContent2(btn1.gameObject, countDown1, MessageBoxAction2_CountDown, go, _isAutoClose);
        }
        if (countDown2 > 0)
        {
            if (_isAutoClose)
            {
                Button btn = btn2.transform.GetComponent<Button>();
                btn.enabled = false;
            }

            MsgBoxCountDown box = btn2.gameObject.AddComponent<MsgBoxCountDown>();
            box.SetContent2(btn2.gameObject, countDown2, MessageBoxAction2_CountDown, go, _isAutoClose);
        }

        // The box's instance ID becomes its handle, used by CloseMessageBoxByID,
        // ShowMessageBox(int) and RefreshShowMessageBox.
        RecordMessageBox(go);
        int iID = go.GetInstanceID();

        ShowMessageBoxArgs args = new ShowMessageBoxArgs();
        args.checkBox = checkBox;
        args.bChekcBox = bChekcBox;
        args.btnNames = btnNames;
        args.callback = callback;
        args.content = content;
        args.countDown1 = countDown1;
        args.countDown2 = countDown2;
        args.isCommonCallBack = isCommonCallBack;
        args.isShowClose = isShowClose;
        args.singleTypeStr = singleTypeStr;
        args.title = title;
        args.btn1 = btn1;
        args.btn2 = btn2;
        args.go = go;
        args.forTeam = false;
        // Indexing replaces arguments left from an earlier use of this pooled object.
        if (MessageBoxArgsDic.ContainsKey(go))
            MessageBoxArgsDic[go] = args;
        else
            MessageBoxArgsDic.Add(go, args);

        if (title != "Error")
            GlobalMethod.PlayUISound("tankuang", "ui");

        return iID;
    }

    public static void RefreshShowMessageBox(int instanceId, int time, string content)
    {


        // Only a box whose second button has a countdown is updated; the method returns at the
        // first match without one.
        foreach (var go in MessageBoxArgsDic.Keys)
        {
            if (go.GetInstanceID() == instanceId)
            {
                Button btn = go.transform.Find("btn_2").GetComponent<Button>();
                if (btn == null)
                    return;

               MsgBoxCountDown countDown = btn.gameObject.GetComponent<MsgBoxCountDown>();
                if (countDown == null)
                    return;

                // Restarts the second button's countdown and swaps the content text, so one box
                // can be reused for a running wait.
                countDown.RefreshTime(time);
                Text txt_content = go.transform.Find("txt_content").GetComponent<Text>();
                txt_content.text = GameGlobal.GetLang(content);
                

            }
        }

    }
    /// <summary>
    /// 改变msgBox 按钮的颜色
    /// </summary>
    public static void ShowMessageBoxBtnColor(bool is_bool = false)
    {
        // Acts on the buttons of the most recent ShowMessageBox call, not on a chosen box.
        if (btn1ForCor == null || btn2ForCor == null)
            return;

        Image img1 = btn1ForCor.GetComponent<Image>();
        Image img2 = btn2ForCor.GetComponent<Image>();

        Text txt = btn2ForCor.transform.Find("Text").GetComponent<Text>();
        if (txt == null)
            return;
        // true gives both buttons the blue sprite; false gives the second the yellow sprite, with
        // a matching text color.
        if (is_bool)
        {
            spriteLoaderExt.LoadSprite(img1, "spineCommon", "Nbuttn_blue");
            spriteLoaderExt.LoadSprite(img2, "spineCommon", "Nbuttn_blue");
            txt.color = new Color(0.06f, 0.20f, 0.36f, 1f);
           
        }
        else
        {
            spriteLoaderExt.LoadSprite(img1, "spineCommon", "Nbuttn_blue");
            spriteLoaderExt.LoadSprite(img2, "spineCommon", "Nbuttn_yellow");
            txt.color = new Color(0.36f, 0.06f, 0.06f, 1f);

        }

    }


    public static void setIsOpenFalse()
    {
        
        // Releases the one-box guard; the button handlers call it before each callback so the
        // callback may open the next box.
        isOpen = false;
        
    }
    /// <summary>
    /// 底部的提示框，具体实现是，点击button就行通信
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="btnNames"></param>
    /// <param name="callback"></param>
    /// <param name="countDown2"></param>
    /// <param name="_forTeam">判断是不是队伍过来的</param>
    /// <param name="countIndex">1 带cd的是第一个btn  不带第二个button</param>
    /// <param name="countDownCallBack">计时结束后 返回的东西</param>
    /// <returns></returns>
    public static int ShowMessageBox2(string title, string content, string[] btnNames, Action<int> callback, int countDown2 = 0, bool _forTeam = true, int countIndex = 1, int countDownCallBack = 2)
    {

        // While a box from this method or ShowExitMessageBox is open, further calls return -1.
        if (isOpen)
        {
            return -1;
        }

        if (GuideManager.IsPlaying())
        {
            return -1;
        }

        if (obj_msgBox == null)
            return -1;

        // The countdown result is stored before the guard is set, and applies to every box that
        // times out later.
        _countDownCallBack = countDownCallBack;
        isOpen = true;





        GameObject go = null;
        if (!MessageBoxObjectPoolManager.Instance.Spwaner(out go))
        {
            go = GameObject.Instantiate(obj_msgBox);
        }
        // bMsgShowToTop moves just this box under the top root and is then reset.
        if (bMsgShowToTop)
        {
            go.transform.SetParent(UISystem.GetTopRoot());
            go.transform.SetAsLastSibling();
            bMsgShowToTop = false;
        }
        else
        {
            go.transform.SetParent(selfTran);
            // Otherwise the box goes under this view, just before its last three children, so
            // those three stay in front of it.
            go.transform.SetSiblingIndex(selfTran.childCount - 3);
        }


        go.transform.localScale = Vector3.one;
        go.transform.localPosition = obj_msgBox.transform.localPosition;

        go.SetActive(true);

        Text txt_title = go.transform.Find("txt_title").GetComponent<Text>();
        Text txt_content = go.transform.Find("txt_content").GetComponent<Text>();

        txt_title.text = GameGlobal.GetLang(title);
        txt_content.text = GameGlobal.GetLang(content);

        Button btn_close = go.transform.Find("btn_close").GetComponent<Button>();
        btn_close.gameObject.SetActive(false);
        // The close button is hidden, so only the two buttons or the countdown end this box.
        btn_close.onClick.AddListener(MessageBoxClose);

        GlobalMethod.PlayWindowPop(go.transform);

        Button btn1 = go.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = go.transform.Find("btn_2").GetComponent<Button>();


        int len = btnNames.Length;

        switch (len)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.localPosition = new Vector3(0, btn1.transform.localPosition.y);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                btn1.transform.localPosition = new Vector3(-97, btn1.transform.localPosition.y);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn1.transform.localPosition = new Vector3(-97, btn1.transform.localPosition.y);
                btn2.gameObject.SetActive(true);
                break;
        }
        setButtonColorName(btn1, btn2, null);

        var checkBox = go.transform.Find("Toggle").GetComponent<Toggle>();
        var checkBoxText = checkBox.transform.Find("Label").GetComponent<Text>();
        checkBoxText.text = GameGlobal.GetLang("开启组队自动跟随");
        // The team-follow tickbox is visible only when the countdown result is 2, and starts
        // ticked.
        checkBox.gameObject.SetActive(countDownCallBack == 2);
        checkBox.isOn = true;

        UnityEngine.Events.UnityAction action1 = new UnityEngine.Events.UnityAction(MessageBoxAction1);
        UnityEngine.Events.UnityAction action2 = new UnityEngine.Events.UnityAction(MessageBoxAction2);
        btn1.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        btn1.onClick.AddListener(action1);
        btn2.onClick.AddListener(action2);

        btn1.TryRemoveComponent<MsgBoxCountDown>();
        btn2.TryRemoveComponent<MsgBoxCountDown>();
        // countIndex 1 puts the timer on the second button and any other value on the first; both
        // report _countDownCallBack when time runs out.
        if (countDown2 > 0)
        {
            GameObject btn = null;
            if (countIndex == 1)
                btn = btn2.gameObject;
            else
                btn = btn1.gameObject;

            MsgBoxCountDown box = btn.AddComponent<MsgBoxCountDown>();
            box.SetContent2(btn, countDown2, MessageBoxAction2_CountDown, go, false);
        }

        RecordMessageBox(go);
        int iID = go.GetInstanceID();

        ShowMessageBoxArgs args = new ShowMessageBoxArgs();
        args.checkBox = checkBox;
        // Marked as having a tickbox even when it is hidden, so a forTeam box also reports 3 or 5
        // after the button result.
        args.bChekcBox = true;
        args.btnNames = btnNames;
        args.callback = callback;
        args.content = content;
        args.countDown2 = countDown2;
        args.title = title;
        args.btn1 = btn1;
        args.btn2 = btn2;
        args.go = go;
        args.forTeam = _forTeam;
        if (MessageBoxArgsDic.ContainsKey(go))
            MessageBoxArgsDic[go] = args;
        else
            MessageBoxArgsDic.Add(go, args);
        return iID;
    }

    /// <summary>
    /// Same flow as ShowMessageBox2 except the team-follow tickbox is always hidden.
    /// </summary>
    public static int ShowExitMessageBox(string title, string content, string[] btnNames, Action<int> callback, int countDown2 = 0, bool _forTeam = true, int countIndex = 1, int countDownCallBack = 2)
    {

        if (isOpen)
        {
            return -1;
        }

        if (GuideManager.IsPlaying())
        {
            return -1;
        }

        if (obj_msgBox == null)
            return -1;

        _countDownCallBack = countDownCallBack;
        isOpen = true;





        GameObject go = null;
        if (!MessageBoxObjectPoolManager.Instance.Spwaner(out go))
        {
            go = GameObject.Instantiate(obj_msgBox);
        }
        if (bMsgShowToTop)
        {
            go.transform.SetParent(UISystem.GetTopRoot());
            go.transform.SetAsLastSibling();
            bMsgShowToTop = false;
        }
        else
        {
            go.transform.SetParent(selfTran);
            go.transform.SetSiblingIndex(selfTran.childCount - 3);
        }


        go.transform.localScale = Vector3.one;
        go.transform.localPosition = obj_msgBox.transform.localPosition;

        go.SetActive(true);

        Text txt_title = go.transform.Find("txt_title").GetComponent<Text>();
        Text txt_content = go.transform.Find("txt_content").GetComponent<Text>();

        txt_title.text = GameGlobal.GetLang(title);
        txt_content.text = GameGlobal.GetLang(content);

        Button btn_close = go.transform.Find("btn_close").GetComponent<Button>();
        btn_close.gameObject.SetActive(false);
        btn_close.onClick.AddListener(MessageBoxClose);

        GlobalMethod.PlayWindowPop(go.transform);

        Button btn1 = go.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = go.transform.Find("btn_2").GetComponent<Button>();


        int len = btnNames.Length;

        switch (len)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.localPosition = new Vector3(0, btn1.transform.localPosition.y);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                btn1.transform.localPosition = new Vector3(-97, btn1.transform.localPosition.y);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn1.transform.localPosition = new Vector3(-97, btn1.transform.localPosition.y);
                btn2.gameObject.SetActive(true);
                break;
        }
        setButtonColorName(btn1, btn2, null);

        var checkBox = go.transform.Find("Toggle").GetComponent<Toggle>();
        var checkBoxText = checkBox.transform.Find("Label").GetComponent<Text>();
        checkBoxText.text = GameGlobal.GetLang("开启组队自动跟随");
        // Hidden but still ticked, so with forTeam set the second button reports 2 and then 3.
        checkBox.gameObject.SetActive(false);
        checkBox.isOn = true;

        UnityEngine.Events.UnityAction action1 = new UnityEngine.Events.UnityAction(MessageBoxAction1);
        UnityEngine.Events.UnityAction action2 = new UnityEngine.Events.UnityAction(MessageBoxAction2);
        btn1.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        btn1.onClick.AddListener(action1);
        btn2.onClick.AddListener(action2);

        btn1.TryRemoveComponent<MsgBoxCountDown>();
        btn2.TryRemoveComponent<MsgBoxCountDown>();
        if (countDown2 > 0)
        {
            GameObject btn = null;
            if (countIndex == 1)
                btn = btn2.gameObject;
            else
                btn = btn1.gameObject;

            MsgBoxCountDown box = btn.AddComponent<MsgBoxCountDown>();
            box.SetContent2(btn, countDown2, MessageBoxAction2_CountDown, go, false);
        }

        RecordMessageBox(go);
        int iID = go.GetInstanceID();

        ShowMessageBoxArgs args = new ShowMessageBoxArgs();
        args.checkBox = checkBox;
        args.bChekcBox = true;
        args.btnNames = btnNames;
        args.callback = callback;
        args.content = content;
        args.countDown2 = countDown2;
        args.title = title;
        args.btn1 = btn1;
        args.btn2 = btn2;
        args.go = go;
        args.forTeam = _forTeam;
        if (MessageBoxArgsDic.ContainsKey(go))
            MessageBoxArgsDic[go] = args;
        else
            MessageBoxArgsDic.Add(go, args);
        return iID;
    }

    /// <summary>
    /// 从组队、跨服战等各功能引导过来的弹框，按钮样式稍用修改
    /// </summary>
    /// <param name="btn1"></param>
    /// <param name="btn2"></param>
    /// <param name="colors"></param>
    private static void setButtonColorName(Button btn1, Button btn2, int[] colors)
    {
        // With no colors the buttons keep their current look; with three or more colors both get
        // style 0.
        if (colors != null)
        {
            switch (colors.Length)
            {
                case 1:
                    changeImageSprite(btn1, colors[0]);
                    changeTextColor(btn1, colors[0]);
                    break;
                case 2:
                    changeImageSprite(btn1, colors[0]);
                    changeTextColor(btn1, colors[0]);
                    changeImageSprite(btn2, colors[1]);
                    changeTextColor(btn2, colors[1]);
                    break;
                default:
                    changeImageSprite(btn1, 0);
                    changeTextColor(btn1, 0);
                    changeImageSprite(btn2, 0);
                    changeTextColor(btn2, 0);
                    break;
            }
        }
    }
    /// <summary>
    /// Indexed by the color value, so only 0 and 1 are valid in changeImageSprite.
    /// </summary>
    private static readonly string[] _buttonSpriteNames = { "Nbuttn_blue", "Nbuttn_yellow" };
    private static void changeTextColor(Button btn,int colorValue)
    { 
        // 0 picks the first hex color and any other value the second; the string is read as a
        // base-16 UInt32 for NKColor.Uint2Color.
        string colorHex=colorValue == 0 ? "10345DFF" : "5D1010FF";
        UInt32 rgba = System.Convert.ToUInt32(colorHex, 16);
        btn.transform.GetComponentInChildren<Text>().color = NKColor.Uint2Color(rgba);
    }

    private static void changeImageSprite(Button btn,int colorValue)
    {
        string s_name = _buttonSpriteNames[colorValue];
        spriteLoaderExt.LoadSprite(btn.GetComponent<Image>(), "spineCommon", s_name);
    }

    private static void MessageBoxClose()
    {

        // The box is the parent of the selected button; a close on a box without stored arguments
        // does nothing.
        GameObject go = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
        ShowMessageBoxArgs args = null;
        if (MessageBoxArgsDic.ContainsKey(go))
        {
            args = MessageBoxArgsDic[go] as ShowMessageBoxArgs;
            MessageBoxArgsDic.Remove(go);
        }
        else
            return;

        // Close reports 4 and the box is destroyed rather than returned to the pool, and its type
        // is forgotten so it may show again.
        if (args.callback != null)
        {
            setIsOpenFalse();
            args.callback(4);
        }


        GlobalMethod.PlayUISound(closeSoundName, "ui");
        typeList.Remove(args.singleTypeStr);
        GameObject.Destroy(args.go);
    }
    
    private static void MessageBoxAction1()
    {
        // Without a selected object the click cannot be matched to a box and is ignored.
        if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject == null)
            return;
        GameObject go = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
        ShowMessageBoxArgs args = null;
        if (MessageBoxArgsDic.ContainsKey(go))
        {
            args = MessageBoxArgsDic[go] as ShowMessageBoxArgs;
            MessageBoxArgsDic.Remove(go);
        }
        else
            return;

        // Stops both timers so a countdown cannot fire a second result after the click.
        args.btn1.TryRemoveComponent<MsgBoxCountDown>();
        args.btn2.TryRemoveComponent<MsgBoxCountDown>();


        GlobalMethod.PlayUISound(closeSoundName, "ui");

        // The click always reports 1 first; the tickbox then adds a second report.
        if (args.callback != null)
        {
            setIsOpenFalse();
            args.callback(1);
        }

        // A ticked box suppresses its type for later calls, or for team boxes reports 3; unticked
        // removes the type, or for team boxes reports 5.
        if (args.bChekcBox && args.checkBox.isOn)
        {
            if (args.forTeam)
            {
                setIsOpenFalse();
                args.callback(3);
            }

            else
            {
                typeList[args.singleTypeStr] = true;
            }


        }
        else
        {
            if (args.forTeam)
            {
                setIsOpenFalse();
                args.callback(5);
            }
            else
            {
                typeList.Remove(args.singleTypeStr);
            }

        }
        // Pooled boxes are closed through CloseMessageBox, which returns them to the pool.
        CloseMessageBox(args.go);

        if (args.singleTypeStr != "default")
        { }
    }
    private static void MessageBoxAction1_CountDown(GameObject go)
    {
        // The countdown passes the box itself, so no selected object is needed.
        GameObject g2 = go;
        ShowMessageBoxArgs args = null;
        if (MessageBoxArgsDic.ContainsKey(g2))
        {
            args = MessageBoxArgsDic[g2] as ShowMessageBoxArgs;
            MessageBoxArgsDic.Remove(g2);
        }
        else
            return;

        args.btn1.TryRemoveComponent<MsgBoxCountDown>();
        args.btn2.TryRemoveComponent<MsgBoxCountDown>();


        GlobalMethod.PlayUISound(closeSoundName, "ui");

        if (args.callback != null)
        {
            setIsOpenFalse();
            args.callback(1);
        }

        // Unlike the click handlers, this path has no team branch: a ticked box only suppresses
        // its type.
        if (args.bChekcBox && args.checkBox.isOn)
            typeList[args.singleTypeStr] = true;
        else
            typeList.Remove(args.singleTypeStr);
        CloseMessageBox(args.go);

        if (args.singleTypeStr != "default")
        { }
    }
    private static void MessageBoxAction2()
    {
        if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject == null)
            return;

        GameObject go = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
        ShowMessageBoxArgs args = null;
        if (MessageBoxArgsDic.ContainsKey(go))
        {
            args = MessageBoxArgsDic[go] as ShowMessageBoxArgs;
            MessageBoxArgsDic.Remove(go);
        }
        else
            return;

        GlobalMethod.PlayUISound(openSoundName, "ui");
        // args cannot be null here for a ShowMessageBoxArgs entry; the check guards entries of
        // another EventArgs type.
        if (args == null)
            return;
        args.btn1.TryRemoveComponent<MsgBoxCountDown>();
        args.btn2.TryRemoveComponent<MsgBoxCountDown>();

        // The second button reports 2, then the same tickbox rules as the first button apply.
        if (args.callback != null)
        {
            setIsOpenFalse();
            args.callback(2);
        }

        if (args.bChekcBox && args.checkBox.isOn)
        {

            if (args.forTeam)
            {
                setIsOpenFalse();
                args.callback(3);
            }

            else
            {
                typeList[args.singleTypeStr] = true;
            }


        }
        else
        {
            if (args.forTeam)
            {
                setIsOpenFalse();
                args.callback(5);
            }
            else
            {
                typeList.Remove(args.singleTypeStr);
            }
        }
        CloseMessageBox(args.go);

        if (args.singleTypeStr != "default")
        { }
    }
    private static void MessageBoxAction2_CountDown(GameObject go)
    {
        GameObject g2 = go;
        ShowMessageBoxArgs args = null;
        if (MessageBoxArgsDic.ContainsKey(g2))
        {
            args = MessageBoxArgsDic[g2] as ShowMessageBoxArgs;
            MessageBoxArgsDic.Remove(g2);
        }
        else
            return;

        GlobalMethod.PlayUISound(openSoundName, "ui");
      

        args.btn1.TryRemoveComponent<MsgBoxCountDown>();
        args.btn2.TryRemoveComponent<MsgBoxCountDown>();

        if (args.callback != null)
        {
            setIsOpenFalse();
            // Reports the shared _countDownCallBack, 2 unless a ShowMessageBox2 or
            // ShowExitMessageBox call set another value.
            args.callback(_countDownCallBack);
        }



        if (args.bChekcBox && args.checkBox.isOn)
        {

            if (args.forTeam)
            {
                setIsOpenFalse();
                args.callback(3);
            }

            else
            {
                typeList[args.singleTypeStr] = true;
            }


        }
        else
        {
            if (args.forTeam)
            {
                setIsOpenFalse();
                args.callback(5);
            }
            else
            {
                typeList.Remove(args.singleTypeStr);
            }
        }
        CloseMessageBox(args.go);

        if (args.singleTypeStr != "default")
        { }
    }


    public static void ShowLinkMessageBox(string title, string content, string[] btnNames, Action<int> callback, UnityEngine.Events.UnityAction<string> linkCallBack,
       string singleTypeStr = "default", bool bChekcBox = false, int countDown1 = 0, int countDown2 = 0, bool isCommonCallBack = true)
    {

        // No pool and no ID: the box is instantiated, tracked in MessageBoxList and destroyed on
        // close.
        if (GuideManager.IsPlaying()) { return; }


        if (singleTypeStr != "default")
        {
            if (typeList.ContainsKey(singleTypeStr))
            {
                // A suppressed type calls the callback with 3 without a null check, so a callback
                // is required when a type is given.
                if (typeList[singleTypeStr])
                    callback(3);
                return;
            }
            else
            {
                typeList.Add(singleTypeStr, false);
            }
        }
        GameObject go = GameObject.Instantiate(obj_linkMsgBox);
        if (bMsgShowToTop)
        {
            go.transform.SetParent(UISystem.GetTopRoot());
            go.transform.SetAsLastSibling();
            bMsgShowToTop = false;
        }
        else
        {
            go.transform.SetParent(selfTran);
            go.transform.SetSiblingIndex(selfTran.childCount - 3);
        }

        go.transform.localScale = Vector3.one;
        // The position comes from the plain box template, so both kinds of box open at the same
        // spot.
        go.transform.localPosition = obj_msgBox.transform.localPosition;

        go.SetActive(true);

        Text txt_title = go.transform.Find("txt_title").GetComponent<Text>();
        linkMsgTxt = go.transform.Find("txt_content").GetComponent<LinkImageText>();

        txt_title.text = GameGlobal.GetLang(title);
        linkMsgTxt.text = GameGlobal.GetLang(content);
        
        // A link click closes the box and passes the link's string to linkCallBack without calling
        // the button callback.
        linkMsgTxt.onHrefClick.AddListener(delegate(string str) {
            DestroyMessageBox(go);
            linkCallBack(str);
        });
        go.transform.Find("btn_close").gameObject.SetActive(false);

        GlobalMethod.PlayWindowPop(go.transform);

        Button btn1 = go.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = go.transform.Find("btn_2").GetComponent<Button>();

        int len = btnNames.Length;

        switch (len)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.localPosition = new Vector3(0, btn1.transform.localPosition.y);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                break;
        }

        Toggle checkBox = go.transform.Find("Toggle").GetComponent<Toggle>();

        if (bChekcBox)
        {
            checkBox.gameObject.SetActive(true);
            checkBox.isOn = false;
        }
        else
        {
            checkBox.gameObject.SetActive(false);
        }
        // Both buttons close the box with the same tickbox rule: ticked suppresses the type,
        // unticked forgets it.
        UnityEngine.Events.UnityAction action1 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(closeSoundName, "ui");
            if (callback != null)
                callback(1);

            if (bChekcBox && checkBox.isOn)
                typeList[singleTypeStr] = true;
            else
                typeList.Remove(singleTypeStr);
            DestroyMessageBox(go);

            if (singleTypeStr != "default")
            { }
        });
        UnityEngine.Events.UnityAction action2 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(openSoundName, "ui");
            if (callback != null)
                callback(2);

            if (bChekcBox && checkBox.isOn)
                typeList[singleTypeStr] = true;
            else
                typeList.Remove(singleTypeStr);
            DestroyMessageBox(go);

            if (singleTypeStr != "default")
            { }
        });
        btn1.onClick.AddListener(action1);
        btn2.onClick.AddListener(action2);

        // A timer on the first button runs action1 when isCommonCallBack is set, else action2; the
        // second button's timer always runs action2.
        if (countDown1 > 0)
        {
            MsgBoxCountDown box = btn1.gameObject.AddComponent<MsgBoxCountDown>();
            box.SetContent(btn1.gameObject, countDown1, isCommonCallBack ? action1 : action2);
        }
        if (countDown2 > 0)
        {
            MsgBoxCountDown box = btn2.gameObject.AddComponent<MsgBoxCountDown>();
            box.SetContent(btn2.gameObject, countDown2, action2);
        }

        MessageBoxList.Add(go);
    }


    public static void ShowPKMessageBox(string title, string content, string[] btnNames, Action<int> callback = null)
    {

        if (content.Contains("|||"))
        {
            // Each "|||" in the content is replaced by one random place name before the confirm
            // view opens.
            content = content.Replace("|||", GameGlobal.GetLang(DataTableManager.Get<ConfigRandomPlaceNameData>().GetRandomPlaceName()));
        }
        MainGame.TryOpenPKConfirmView(title, content, btnNames, callback);
    }

    static void ClosePKHint(GameObject go, Action action = null)
    {

        Sequence s = DOTween.Sequence();
        // Shrinks the object to 0.1 over 0.5 s, then runs the action; the object itself is not
        // hidden or destroyed.
        s.Append(ShortcutExtensions.DOScale(go.transform, 0.1f, 0.5f));
        s.AppendCallback(delegate {
            if (action != null)
                action.Invoke();
        });
    }

    static void PlayePKAnimation(GameObject go, Action action = null)
    {
        // Runs the action at once when the object exists; no animation plays.
        if (null == go) { return; }
        if (action != null)
            action.Invoke();
    }

    #region 道具查看
    public static void ShowNeedItemMessageBox(List<ItemNeedData> dataList, string title, string content, string[] btnNames, Action<int> callback, bool isUseExtenal = false)
    {

        if (GuideManager.IsPlaying()) { return; }


        GameObject go = GameObject.Instantiate(obj_NeedItemBox);
        go.transform.SetParent(selfTran);
        // Placed under this view before its last three children, like the other instantiated
        // boxes.
        go.transform.SetSiblingIndex(selfTran.childCount - 3);
        GlobalMethod.PlayUISound("tankuang", "ui");
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = obj_msgBox.transform.localPosition;

        go.SetActive(true);

        Text txt_title = go.transform.Find("txt_title").GetComponent<Text>();


        txt_title.text = GameGlobal.GetLang(title);

        // The item cells are always built; their text summary is added to the content only when
        // isUseExtenal is set.
        string items = AddItemCell(dataList, go.transform.Find("ItemsRoot"));

        Text txt_content = go.transform.Find("txt_content").GetComponent<Text>();
        if (isUseExtenal)
        {
            txt_content.text = GameGlobal.GetLang(content) + items;
        }
        else
        {
            txt_content.text = GameGlobal.GetLang(content);
        }


        go.transform.Find("btn_close").gameObject.SetActive(false);

        GlobalMethod.PlayWindowPop(go.transform);

        Button btn1 = go.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = go.transform.Find("btn_2").GetComponent<Button>();


        int len = btnNames.Length;

        switch (len)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.localPosition = new Vector3(0, btn1.transform.localPosition.y);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                break;
        }

        UnityEngine.Events.UnityAction action1 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(closeSoundName, "ui");
            // The callback is called without a null check, so one must be supplied.
            callback(1);


            DestroyMessageBox(go);

        });
        UnityEngine.Events.UnityAction action2 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(openSoundName, "ui");
            callback(2);
            DestroyMessageBox(go);

        });


        btn1.onClick.AddListener(action1);
        btn2.onClick.AddListener(action2);
        MessageBoxList.Add(go);
    }

    public static void ShowItemInfoWithCount(List<ItemNeedData> dataList, string title, string content, string[] btnNames,
        Action<int> callback, long endTime = 0, string contentCountDown = "剩余{0}领取有效", bool isUpdate = false)
    {

        if (GuideManager.IsPlaying()) { return; }

        GlobalMethod.PlayUISound("tankuang", "ui");

        GameObject go = GameObject.Instantiate(obj_ShowItemInfoCountDown);
        go.transform.SetParent(selfTran);
        go.transform.SetSiblingIndex(selfTran.childCount - 3);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = obj_msgBox.transform.localPosition;

        go.SetActive(true);

        Text txt_title = go.transform.Find("txt_title").GetComponent<Text>();
        Transform rootTrans = go.transform.Find("ItemsRoot");
        // The cell root comes from the template copy, so it is cleared before cells are added.
        UIUtility.DestroyAllChild(rootTrans);
        if (dataList != null && dataList.Count > 0)
        {
            foreach (var item in dataList)
            {
                var cell = UIUtility.AddCell<NeedAndHasCell>(objNeedItemCell, rootTrans);
                cell.ShowName = false;
                cell.IsShowCount = false;
                cell.ShowItemData = item;
            }
        }

        txt_title.text = GameGlobal.GetLang(title);

        Text txt_content = go.transform.Find("txt_content").GetComponent<Text>();
        txt_content.text = GameGlobal.GetLang(content);


        Text textCount = go.transform.Find("txt_contentCountDown").GetComponent<Text>();
        Button btn_close = go.transform.Find("btn_close").GetComponent<Button>();
        btn_close.onClick.AddListener(delegate() { DestroyMessageBox(go); });
        GlobalMethod.PlayWindowPop(go.transform);
        if (isUpdate)
        {
            // With updating requested but no end time the box is destroyed before its buttons are
            // wired.
            if (endTime <= 0)
            {
                GameObject.Destroy(go);
                return;
            }
            CountDownComponent comp = go.AddComponent<CountDownComponent>();
            // Remaining seconds are recomputed each second by CountDownComponent: an end 90061000
            // ticks ahead shows 1 day, 1 hour, 1 minute, 1 second.
            var sec = ((endTime - GameGlobal.GetCorrectLocalTimeTick()) / 1000);
            textCount.text = string.Format(GameGlobal.GetLang(contentCountDown), FromSecondTo(sec));
            comp.CallBackPerSec = delegate()
            {
                var sec2 = ((endTime - GameGlobal.GetCorrectLocalTimeTick()) / 1000);
                textCount.text = string.Format(GameGlobal.GetLang(contentCountDown), FromSecondTo(sec2));
            };
        }
        Button btn1 = go.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = go.transform.Find("btn_2").GetComponent<Button>();


        int len = btnNames.Length;
        switch (len)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.localPosition = new Vector3(0, btn1.transform.localPosition.y);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                break;
        }

        UnityEngine.Events.UnityAction action1 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(closeSoundName, "ui");
            if (dataList != null && dataList.Count > 1)
            {
                callback(1);
            }
            else
            {
                callback(1);
            }
            DestroyMessageBox(go);

        });
        UnityEngine.Events.UnityAction action2 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(openSoundName, "ui");
            callback(2);
            DestroyMessageBox(go);

        });


        btn1.onClick.AddListener(action1);
        btn2.onClick.AddListener(action2);
        MessageBoxList.Add(go);
    }
    #endregion
    public static void ShowMakeFriendConfirm(int targetIID, string targetName, string content, string tittle = "提示", Action<int> callBack = null)
    {

        string[] btnstr = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
        // The first button reports 1 and the second 2; callBack sees the index before a friend
        // request is sent.
        ShowMessageBox(GameGlobal.GetLang(tittle), content, btnstr, delegate(int _i)
        {
            if (callBack != null)
            {
                callBack.Invoke(_i);
            }
            // Only the second button sends the friend request.
            switch (_i)
            {
                case 1:
                    break;
                //任性加好友的确认按钮
                case 2:
                    GlobalMethod.PlayUISound(openSoundName, "ui");
                    GameNetworkManager.MakeFriend(targetIID, targetName);
                    break;
            }
        });
    }





    //读取时间

    public static string FromSecondTo(long seconds)
    {
        string dateString = string.Empty;
        // 90061 seconds gives 1 day and 3661 left, then 1 hour, 1 minute, 1 second. Negative input
        // gives negative parts because C# division and remainder keep the dividend's sign.
        long day = seconds / 3600 / 24;
        seconds = seconds % (3600 * 24);
        long h = seconds / 3600;
        seconds = seconds % 3600;

        long m = seconds / 60;
        seconds = seconds % 60;

        long s = seconds;
        // The day part is left out when zero, while hours, minutes and seconds always show, even
        // as 0.
        if (day > 0)
        {
            dateString = dateString + day + GameGlobal.GetLang("天");
        }

        dateString = dateString + h + GameGlobal.GetLang("小时") + m + GameGlobal.GetLang("分钟") + s + GameGlobal.GetLang("秒");
        return dateString;
    }

    //消耗确认框

    public static void ShowNeedItemMessageBox(GoodsData goodData, int needCount, string title, string content, string[] btnNames, Action<int> callback, bool showGetWindow = true, bool closeTopSide = false)
    {

        if (GuideManager.IsPlaying()) { return; }
        // This overload opens a separate view with the goods, count and callback instead of
        // building a box here.
        UISystem.Push(new NeedGoodContext(new NeedGoodData(goodData, needCount, title, content, btnNames, callback, showGetWindow, closeTopSide)));
    }
    /// <summary>
    /// 花费确认框
    /// </summary>
    /// <param name="costType"></param>
    /// <param name="costCount"></param>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="btnNames"></param>
    /// <param name="callback"></param>
    public static void ShowCostBox(PlayerInfo.Type costType, int costCount, string title, string content, string[] btnNames, Action<int> callback)
    {

        // The box reports 1 for the first button and 2 for the second, then destroys itself.
        if (GuideManager.IsPlaying()) { return; }

        GameObject go = GameObject.Instantiate(obj_costBox);
        go.transform.SetParent(selfTran);
        go.transform.SetSiblingIndex(selfTran.childCount - 3);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = obj_msgBox.transform.localPosition;

        go.SetActive(true);

        Text txt_title = go.transform.Find("txt_title").GetComponent<Text>();
        Text txt_content = go.transform.Find("txt_content").GetComponent<Text>();

        txt_title.text = GameGlobal.GetLang(title);
        txt_content.text = GameGlobal.GetLang(content);

        go.transform.Find("btn_close").gameObject.SetActive(false);

        GlobalMethod.PlayWindowPop(go.transform);

        Button btn1 = go.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = go.transform.Find("btn_2").GetComponent<Button>();

        // The need panel shows costCount; the have panel gets only the currency and type, so its
        // amount comes from CurrencyInfo.
        CurrencyInfo needCurrencyInfo = go.transform.Find("cryif_need").GetComponent<CurrencyInfo>();
        needCurrencyInfo.SetCount(costCount);
        needCurrencyInfo.SetCurrencyType(costType);
        needCurrencyInfo.SetIntoType(CurrencyInfo.currencyInfoType.need);

        CurrencyInfo haveCurrencyInfo = go.transform.Find("cryif_have").GetComponent<CurrencyInfo>();
        haveCurrencyInfo.SetCurrencyType(costType);
        haveCurrencyInfo.SetIntoType(CurrencyInfo.currencyInfoType.have);

        int len = btnNames.Length;
        switch (len)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.localPosition = new Vector3(0, btn1.transform.localPosition.y);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                break;
        }

        UnityEngine.Events.UnityAction action1 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(closeSoundName, "ui");
            callback(1);
            DestroyMessageBox(go);
        });
        UnityEngine.Events.UnityAction action2 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(openSoundName, "ui");
            // When crystals are short, the exchange shop opens before the callback gets 2.
            if (costType == PlayerInfo.Type.Money3 && costCount > PlayerInfo.GetInt(PlayerInfo.Type.Money3))
            {
                UISystem.Push(new ShopUIExchangeContent());
            }
            callback(2);
            DestroyMessageBox(go);

        });


        btn1.onClick.AddListener(action1);
        btn2.onClick.AddListener(action2);
        MessageBoxList.Add(go);
    }

    public static void ShowNeedCoinMessageBox(PlayerInfo.Type coinType, int needCoinNums, string title, string content, string[] btnNames, Action<int> callback)
    {

        if (GuideManager.IsPlaying()) { return; }


        GlobalMethod.PlayUISound("tankuang", "ui");
        GameObject go = GameObject.Instantiate(obj_NeedCoinBox);

        go.transform.SetParent(selfTran);
        go.transform.SetSiblingIndex(selfTran.childCount - 3);

        go.transform.localScale = Vector3.one;
        go.transform.localPosition = obj_msgBox.transform.localPosition;

        go.SetActive(true);

        Text txt_title = go.transform.Find("txt_title").GetComponent<Text>();
        Text txt_content = go.transform.Find("txt_content").GetComponent<Text>();
        Text txt_costMoney = go.transform.Find("cost/money").GetComponent<Text>();
        Image img_cost = go.transform.Find("cost/coin").GetComponent<Image>();
        Text txt_ownMoney = go.transform.Find("own/money").GetComponent<Text>();
        Image img_own = go.transform.Find("own/coin").GetComponent<Image>();
        Transform trans = go.transform;

        txt_title.text = GameGlobal.GetLang(title);
        txt_content.text = GameGlobal.GetLang(content);
        txt_costMoney.text = needCoinNums.ToString();
        PlayerInfo.GetCoinIconSprite(img_cost, coinType);
        // The owned amount comes from PlayerInfo.GetDouble, so the shown number follows double
        // formatting.
        double l = PlayerInfo.GetDouble(coinType);
        txt_ownMoney.text = l.ToString();

        PlayerInfo.GetCoinIconSprite(img_own, coinType);
        Button btn_close = trans.Find("btn_close").GetComponent<Button>();
        btn_close.gameObject.SetActive(false);

        GlobalMethod.PlayWindowPop(go.transform);

        Button btn1 = trans.Find("btn_1").GetComponent<Button>();
        Button btn2 = trans.Find("btn_2").GetComponent<Button>();
        Button btn_plus = trans.Find("own/btnPlus").GetComponent<Button>();

        int len = btnNames.Length;

        switch (len)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.localPosition = new Vector3(0, btn1.transform.localPosition.y);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                break;
        }

        UnityEngine.Events.UnityAction action1 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(closeSoundName, "ui");
            callback(1);
            DestroyMessageBox(go);
        }
        );
        UnityEngine.Events.UnityAction action2 = new UnityEngine.Events.UnityAction(delegate()
        {
            GlobalMethod.PlayUISound(openSoundName, "ui");
            callback(2);
            DestroyMessageBox(go);

        }
        );
        UnityEngine.Events.UnityAction action3 = new UnityEngine.Events.UnityAction(delegate()
        {
            // The plus button opens the top-up for this coin and closes the box without calling
            // the callback.
            AddCoinClick(coinType);
            DestroyMessageBox(go);

        }
        );

        btn1.onClick.AddListener(action1);
        btn2.onClick.AddListener(action2);
        btn_plus.onClick.AddListener(action3);
        MessageBoxList.Add(go);
    }

    public static void AddCoinClick(PlayerInfo.Type moneyType)
    {
        // An open shop switches to the matching tab, otherwise a new shop view is pushed; crystals
        // always push the exchange view.
        switch (moneyType)
        {

            case PlayerInfo.Type.Money1:
                if (UISystem.IsUIOpen(UIType.ShopRechargeView))
                    UISystem.GetSingleUI(UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.crystal, 10026);
                else
                    UISystem.Push(new ShopRechargeContext(ShopTabType.crystal, 10026));
                break;
            case PlayerInfo.Type.Money2:
                if (UISystem.IsUIOpen(UIType.ShopRechargeView))
                    UISystem.GetSingleUI(UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.diamond, 10002);
                else
                    UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 10002));
                break;
            case PlayerInfo.Type.Money3:
                UISystem.Push(new ShopUIExchangeContent());
                break;
            case PlayerInfo.Type.Money4:
                if (UISystem.IsUIOpen(UIType.ShopRechargeView))
                    UISystem.GetSingleUI(UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.chongzhi);
                else
                    UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi));
                break;
        }
        // The click sound plays for every type, even types that open nothing.
        GlobalMethod.PlayUISound(clickSoundName, "ui");
    }

    /// <summary>
    /// 消耗钻石时，弹出提示框
    /// </summary>
    /// <param name="needDiamondNums">消耗的钻石数量</param>
    /// <param name="callback">int=0是取消，1是确定。bool=true是拥有钻石</param>
    public static void ShowWillSpendDiamondMessageBox(int needDiamondNums, Action<int, bool> callback)
    {
        string title = GameGlobal.GetLang("消耗钻石");
        string content = GameGlobal.GetLang("确定消耗{0}钻石吗？");
        content = string.Format(content, needDiamondNums);
        string[] btnNames = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        ShowMessageBox(title, content, btnNames, (index =>
        {
            // Diamonds are counted when the button is pressed, not when the box opens, so the
            // callback sees the balance at that moment.
            bool diamondEnough = false;
            int myDiamondNum = PlayerInfo.GetInt(PlayerInfo.Type.Money4);
            if (myDiamondNum >= needDiamondNums)
                diamondEnough = true;
            if (callback != null)
                callback(index, diamondEnough);
            // Confirming without enough diamonds opens the not-enough-money box after the callback
            // has already run.
            switch (index)
            {
                case 1: //取消
                    break;
                case 2: //确定
                    if (!diamondEnough)
                    {
                        ShowNotEnoughMoney(PlayerInfo.Type.Money4);
                        return;
                    }

                    break;
            }
        }));
    }

    /// <summary>
    /// 消耗钻石面板
    /// </summary>
    /// <param name="needDiamondNums"></param>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="btnNames"></param>
    /// <param name="callback"></param>
    public static void ShowNeedItemToDiamondMessageBox(int needDiamondNums, string title, string content, string[] btnNames, Action<int> callback)
    {
        // Shows the amount as one item line with a fixed goods ID and HasNum -1, without the
        // summary in the content.
        List<ItemNeedData> dataList = new List<ItemNeedData>();
        ItemNeedData data = new ItemNeedData();
        data.GoodsID = 8013;
        data.NeedNum = needDiamondNums;
        data.HasNum = -1;
        dataList.Add(data);
        ShowNeedItemMessageBox(dataList, title, content, btnNames, callback, false);
    }
    private static string AddItemCell(List<ItemNeedData> dataList, Transform root)
    {
        // Clears the template's cell root; the new cells go under root, the copy passed in.
        UIUtility.DestroyAllChild(transNeedItemCellsRoot);
        string items = string.Empty;
        if (dataList == null)
        {
            return items;
        }
        foreach (var item in dataList)
        {
            var cell = UIUtility.AddCell<NeedAndHasCell>(objNeedItemCell, root);
            cell.ShowName = false;
            cell.ItemNeedData = item;

            // Each item adds "Name(need/has)、", where GetItemNeedAndHasInfo builds the need/has
            // part with a white and a red color tag.
            items += item.Name + "(" + GameGlobal.GetItemNeedAndHasInfo(item.NeedNum, item.HasNum, "<color=white>", "<color=red>") + ")、";
        }
        // The trailing separator is cut, so two items give "A(...)、B(...)".
        if (items.Length > 1)
            items = items.Substring(0, items.Length - 1);
        return items;
    }
    private static void DestroyMessageBox(GameObject go)
    {
        // Only boxes in MessageBoxList are destroyed; pooled boxes must close through
        // CloseMessageBoxByID.
        if (MessageBoxList.Contains(go))
        {
            MessageBoxList.Remove(go);
            GameObject.Destroy(go);
        }

    }
    #region controlMessageBox
    /// <summary>
    /// 关闭messageBox
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="isRemove"></param>
    /// <param name="popupEnum"></param>
    public static void CloseMessageBoxByID(int ID, bool isRemove = false, HintMessageUIPopupEnum popupEnum = HintMessageUIPopupEnum.None)
    {
        GameObject go = null;
        // The dictionary entry stays unless isRemove is set; CloseAllMessageBox relies on that
        // while it enumerates.
        if (_MessageBoxDic.TryGetValue(ID, out go))
        {
            if (isRemove)
            {
                _MessageBoxDic.Remove(ID);
            }
        }

        if (null != go)
        {
            // The box returns to the pool rather than being destroyed, so its listeners and
            // countdowns are reset when it is shown again.
            MessageBoxObjectPoolManager.Instance.Recycle(go);
        }
        // Closing any pooled box releases the one-box guard of ShowMessageBox2.
        isOpen = false;

        // With no kind given, the first kind recorded for this ID is removed; with a kind, that
        // kind is removed whatever ID it held.
        if ( popupEnum == HintMessageUIPopupEnum.None )
        {
            HintMessageUIPopupEnum removeKey = HintMessageUIPopupEnum.None;
            foreach ( var item in RecordHintMessageUIPopup )
            {
                if ( item.Value == ID )
                {
                    removeKey = item.Key;
                    break;
                }
            }
            if ( removeKey != HintMessageUIPopupEnum.None )
            {
                RecordHintMessageUIPopup.Remove( removeKey );
            }
        }
        else
        {
            if ( RecordHintMessageUIPopup.ContainsKey( popupEnum ) )
            {
                RecordHintMessageUIPopup.Remove( popupEnum );
            }
        }
    }

    private static void CloseMessageBox(GameObject go)
    {
        if (null != go)
        {
            int iID = go.GetInstanceID();

            // Removes the ID from the registry so the pooled object can be recorded again on its
            // next use.
            CloseMessageBoxByID( iID, true, HintMessageUIPopupEnum.None );
        }
    }

    private static void CloseAllMessageBox()
    {
        // isRemove stays false because removing from a Dictionary during foreach makes the
        // enumerator throw; the dictionary is cleared afterwards.
        foreach (var go in _MessageBoxDic)
        {
            CloseMessageBoxByID(go.Key);
        }

        _MessageBoxDic.Clear();
    }

    private static void RecordMessageBox(GameObject go)
    {
        if (null != go)
        {
            int iID = go.GetInstanceID();
            // Dictionary.Add throws when the ID is already present, so a pooled object must be
            // closed before it is shown again.
            _MessageBoxDic.Add(iID, go);
        }
    }


    /// <summary>
    /// 是否显示消息框
    /// </summary>
    /// <param name="instanceID"></param>
    /// <param name="isShow"></param>
    public static void ShowMessageBox(int instanceID, bool isShow = true)
    {
        GameObject go = null;

        // An unknown ID leaves go null and nothing changes.
        _MessageBoxDic.TryGetValue(instanceID, out go);

        if (null != go)
        {
            go.SetActive(isShow);
        }
    }

    /// <summary>
    /// 是否显示全部消息框
    /// </summary>
    /// <param name="isShow"></param>
    public static void ShowMessageBoxs(bool isShow)
    {
        // Passes each ID to ShowMessageBox(int), which only toggles active state.
        foreach (var go in _MessageBoxDic)
        {
            ShowMessageBox(go.Key,isShow);
        }
    }
    #endregion

    #region netWaiting

    /// <summary>
    /// 直接出现网络等待
    /// </summary>
    /// <param name="dt"></param>
    public static void ShowNetWaiting(float dt = 30.0f, float delay = 1.0f)
    {
        // Does nothing while the stop-touch blocker is up. The overlay shows at once; the spinner
        // only when delay is 0 or less, otherwise netWaitUpdate shows it later.
        if (_StopTouchView != null && _StopTouchView.activeInHierarchy)
            return;
        if (obj_netWaiting != null)
            obj_netWaiting.SetActive(true);
       
        if (null == img_netWaiting)
        {
            return;
        }
        img_netWaiting.gameObject.SetActive(delay <= 0f);

        netDelay = 0;
        netWaitingTimeout = dt;
        delayShowNetWaiting = delay;

        // Exactly 30 s marks the wait as connection-critical: the default and SetNetWaiting(true)
        // end in a lost connection on timeout, other lengths just hide.
        if (dt == 30.0f)
        {
            bBackToLogin = true;
        }
        else
        {
            bBackToLogin = false;
        }
    }
    public static void HideNetWaiting()
    {
        // Resets the timeout and back-to-login flag so a pending timeout cannot fire after the
        // overlay closes.
        netWaitingTimeout = -1;
        bBackToLogin = false;
        netDelay = 999;
        if (obj_netWaiting != null)
            obj_netWaiting.SetActive(false);
    }

    void netWaitUpdate()
    {
        // Counts the spinner delay down with frame time; with delay 1 the spinner appears after
        // about one second of waiting.
        if (delayShowNetWaiting > 0)
        {
            delayShowNetWaiting -= Time.deltaTime;
            if (delayShowNetWaiting <= 0)
            {
                img_netWaiting.gameObject.SetActive(true);
            }
        }
        if (netWaitingTimeout > 0)
        {
            // When time runs out, a 30 s wait reports a lost connection before the overlay hides.
            netWaitingTimeout -= Time.deltaTime;
            if (netWaitingTimeout <= 0)
            {
                netWaitingTimeout = -1;
                if (bBackToLogin)
                {
                    GameNetworkManager.LoseConnection();
                }
                HideNetWaiting();

            }
        }

    }
    #endregion  

    #region Blocking

    /// <summary>
    /// 禁止操作
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="hasClick"></param> 显示 不显示禁止点击图
    public static void Block(string msg, bool hasClick = true)
    {
        // Before Awake the button is null, so the call only logs an error.
        if (btn_block == null)
        {
            NKDebugTool.LogError("----------------->时机错误：HintMsgView: Block == null");
            return;
        }
        btn_block.gameObject.SetActive(true);
        // With hasClick false the button still covers the screen area but ignores clicks, so no
        // hint is shown.
        btn_block.interactable = hasClick;
        blockMsg = msg;
    }

    public static void UnBlock()
    {
        if (btn_block == null)
        {
            NKDebugTool.LogError("----------------->时机错误：HintMsgView: Block == null");
            return;
        }

        btn_block.gameObject.SetActive(false);
    }

    /// <summary>
    /// Assigned in Awake; its click shows the last Block message as a floating hint.
    /// </summary>
    private static Button btn_block;
    private static string blockMsg;
    private static void btnBlockCallback()
    {
        // Shows the message given to the last Block call.
        Hint(blockMsg);
    }

    #endregion

    public override void OnEnter(UIFramework.BaseContext context)
    {
        /* 进入大厅或游戏场景时先初始化一次，否则快速装备面板不会出现
         */
        GoodsDataSuffering();
        if(GameGlobal.IsRoleExist())
        {
            // The flash turns on below 20% of max life and above 0: with max 1000, life 150 turns
            // it on and life 0 turns it off.
            SetDying(GameGlobal.Data.roleData.LifeV < GameGlobal.Data.roleData.MaxLifeV * 0.2f && GameGlobal.Data.roleData.LifeV > 0);
        } 
        
    }

    public override void OnExit(UIFramework.BaseContext context)
    {
        // Leaving the view releases the one-box guard so ShowMessageBox2 can open again later.
        setIsOpenFalse();
    }

    public override void OnPause(UIFramework.BaseContext context)
    {
        
    }

    public override void OnResume(UIFramework.BaseContext context)
    {
       
    }
}
