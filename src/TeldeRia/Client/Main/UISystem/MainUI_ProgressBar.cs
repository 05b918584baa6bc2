/*
 * Runs one on-screen progress bar for timed player actions such as ChangeMap, Ride, Fishing or
 * Caiji, which are started and stopped through the logic events subscribed in Start. A play
 * request goes through ShowProgressBarAndPlay in a fixed order: stopBar ends any running bar,
 * ShowProgressBar stores the request in par and shows the matching widget, StartBarTask launches a
 * DOTween fill tween and a timing sequence, and SetText fills in the label. When the sequence
 * finishes, OnComplete performs the action's result, either server requests or Actions carried in
 * Par, and OverBarTask resets the state. Interruptions from Update and from the stop events run
 * through stopBar, which clears animation flags and effects before calling OverBarTask. The static
 * IsPlaying and currentBarType, together with the field par, are the shared state every path
 * reads, and checkCantStop lets a ChangeMap bar that has passed freezeTime refuse the stop paths
 * that consult it.
 */
namespace TeldeRia.Client.Main.UISystem
{
    using DG.Tweening;
    using TeldeRia;
    using TeldeRia.Common;
    using TeldeRia.Common.Data;
    using TeldeRia.Common.Enum;
    using TeldeRia.Common.EvnetSystem;
    using TeldeRia.Common.Manager;
    using TeldeRia.Common.Resource;
    using TeldeRia.Util;
    using TeldeRia.Client.GameObjects;
    using TeldeRia.Client.Kernel;
    using TeldeRia.Client.Main;
    using TeldeRia.Client.Scene;

    using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Expects child objects at "Bar" (with Text, Fill and Icon children) and "Bar2" (a Slider with
    /// a Text child). Awake finds them by these exact paths, so if a child is renamed or missing,
    /// Awake throws a NullReferenceException and the component is left without its widgets.
    /// </summary>
    public class MainUI_ProgressBar : MonoBehaviour
    {
        /// <summary>
        /// Static, so every instance and outside code see one flag. It is set to true only in
        /// StartBarTask, once a request passes its guard, and set to false only in OverBarTask. A
        /// bar shown through EVE_ShowProgressBar alone never sets it, so the Update checks leave
        /// such a bar alone.
        /// </summary>
        public static bool IsPlaying;
        private Text txtInfo1;
        private Text txtInfo2;
        private Transform objBar;
        /// <summary>
        /// This is the local y that the Bar had in Awake, before anything moved it. ShowBar passes
        /// it to MainUIView.addObjPosyList as the home position for that widget.
        /// </summary>
        private float objBar_y;
        private Button btnIcon;
        private Image bar;
        private Image icon;
        private Transform posMoveObj;
        private float posMoveObj_y;
        private Slider bar2;
        private float bar2_y;
        /// <summary>
        /// chutou, effect_wabao and fishingGan cache the objects built by ShowChutou and
        /// ShowFishing. These methods reuse the cached objects while they still have content and
        /// rebuild them when they are empty.
        /// </summary>
        private GameObject chutou;
        private GameObject effect_wabao;
        /// <summary>
        /// Holds the placeholder made by AddChuansongEffect. stopBar and OverBarTask destroy it,
        /// and loadDone parents the loaded effect under it.
        /// </summary>
        private GameObject effect;
        private GameObject obj_weapon;
        private GameObject fishingGan;
        /// <summary>
        /// Set from par.type in ShowProgressBar. OverBarTask resets it to None, except after a Ride
        /// bar that completed without a break: there it stays Ride for another 0.2 s, until
        /// DelayRideStateTick clears it.
        /// </summary>
        public static BarType currentBarType = BarType.None;
        /// <summary>
        /// The same number is used in two units. checkCantStop compares it with bar2.value, a
        /// fraction from 0 to 1. StartBarTask subtracts it, as seconds, from a ChangeMap bar's
        /// duration.
        /// </summary>
        private float freezeTime = 0.8f;
        /// <summary>
        /// GetNewObj falls back to this path under the player's root when it cannot use the "Bip001
        /// Prop1" transform.
        /// </summary>
        private readonly string mountEquipPointPath = "zuoqi/Dummy001/Bip01/Bip01 Pelvis/Bip01 Spine/MountPoint/Dummy001/Bip001/Bip001 Prop1";
        /// <summary>
        /// Captured from WorldSystem.Instance.PlayerSelf in ShowProgressBar and set to null in
        /// OverBarTask. stopBar runs its animation-flag cleanup only while this field and its View
        /// are non-null.
        /// </summary>
        private NKCharacterInfo nKCharacterInfo;
        /// <summary>
        /// mySequence decides when OnComplete runs, and move drives the fill value. OverBarTask
        /// kills both on a break. Kill(false) does not fire OnComplete, so an interrupted bar never
        /// delivers its result.
        /// </summary>
        private Sequence mySequence;
        private Tweener move;

        /// <summary>
        /// The request being shown, or null when idle. Nearly every method returns early or skips
        /// its type switch when this is null. OverBarTask sets it to null as one of its last steps.
        /// </summary>
        private Par par;
        private readonly string roleEquipPointPath = "Dummy001/Bip001/Bip001 Prop1";


        /// <summary>
        /// A countdown in seconds. OnComplete sets it to 0.6 for ChangeMap, Update subtracts
        /// Time.deltaTime each frame, and resetChangeMapState runs on the frame it reaches 0 or
        /// below, provided the player exists. If the player is missing on that frame, the reset is
        /// skipped and not retried.
        /// </summary>
        private float checkChangeTime = 0;
        /// <summary>
        /// Resolved lazily. The getter scans the direct children of GameSystem.Instance.PlayerSelf
        /// and keeps the last child whose name matches, because the loop does not break. For
        /// example, with children "WA01" and "body_weapon", it picks "body_weapon". The result is
        /// cached until Unity reports the object as destroyed.
        /// </summary>
        private GameObject Obj_Weapon
        {
            get
            {
                if (obj_weapon == null)
                {
                    GameObject playerSelf = GameSystem.Instance.PlayerSelf;
                    int count = playerSelf.transform.childCount;
                    string objName;
                    for (int i = 0; i < count; i++)
                    {
                        objName = playerSelf.transform.GetChild(i).name;
                        if (objName.StartsWith("WA") || objName.StartsWith("EL") || objName.StartsWith("SO") || objName.Contains("weapon"))
                            obj_weapon = playerSelf.transform.GetChild(i).gameObject;                        
                    }
                }
                return obj_weapon;
            }
        }

        
        /// <summary>
        /// 初始化
        /// </summary>
        private void Awake()
        {

            // Looks up every widget once. objBar_y and bar2_y are read here, before ShowBar or
            // MainUIView moves anything, so they record the layout positions.
            this.txtInfo1 = base.transform.Find("Bar/Text").GetComponent<Text>();
            this.objBar = base.transform.Find("Bar");
            this.objBar_y = this.objBar.localPosition.y;
            this.bar = base.transform.Find("Bar/Fill").GetComponent<Image>();
            this.icon = base.transform.Find("Bar/Icon").GetComponent<Image>();

            this.bar2 = base.transform.Find("Bar2").GetComponent<Slider>();
            this.bar2_y = this.bar2.transform.localPosition.y;
            this.txtInfo2 = base.transform.Find("Bar2/Text").GetComponent<Text>();

            // Starts with both widgets hidden and both labels empty. ShowBar makes one of them
            // visible only when a request arrives.
            this.txtInfo1.text = string.Empty;
            this.txtInfo2.text = string.Empty;
            this.objBar.gameObject.SetActive(false);
            this.bar2.gameObject.SetActive(false);
        }

        /// <summary>
        /// 启动
        /// </summary>
        private void Start()
        {
            // The handlers are registered against this gameObject through MonoEventManager.
            // EVE_ShowProgressBar only shows a bar, EVE_ShowProgressBarAndPlay shows and runs one,
            // and EVE_StopProgressBar goes through the guarded StopBarTask.
            MonoEventManager.Subscribe<MainUI_ProgressBar.Par>(base.gameObject, LogicEventName.EVE_ShowProgressBar, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<MainUI_ProgressBar.Par>(this.ShowProgressBar));
            MonoEventManager.Subscribe<MainUI_ProgressBar.Par>(base.gameObject, LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<MainUI_ProgressBar.Par>(this.ShowProgressBarAndPlay));
            MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_StopProgressBar, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(this.StopBarTask));
            MonoEventManager.Subscribe<RoleInfo>(base.gameObject, LogicEventName.EVE_Synchronization, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<RoleInfo>(this.SetOtherAction));

            // Uses a plain string event name and group, not a LogicEventName constant, so
            // publishers must use exactly "stopSpecifiedBarTask" in group "MainUI_ProgressBar".
            MonoEventManager.Subscribe<BarType>(base.gameObject, "stopSpecifiedBarTask", "MainUI_ProgressBar", new LogicEvnetSystem.MyAction<BarType>(this.stopSpecifiedBarTask));
            MonoEventManager.Subscribe(base.gameObject,LogicEventType.EVE_HideProgressBar, new LogicEvnetSystem.LogicEventAction(this.HideBar));
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            // The countdown armed by a completed ChangeMap. For example, at 0.6 with frames of
            // 0.016 s, it crosses zero after about 38 frames, and resetChangeMapState runs then.
            if (checkChangeTime > 0)
            {
                checkChangeTime -= Time.deltaTime;
                if (checkChangeTime <= 0 && TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf != null)
                {
                    resetChangeMapState();
                }
            }
            // Automatically interrupts a running bar when the player starts moving by other means:
            // an Agent with noPathFindMove, being hit, a skill animation, auto road-finding
            // control, or LifeV at 0 or below.
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.View != null)
            {

                SharedGameObjectInfo m_ObjectInfo = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.View.ObjectInfo;
                bool b = false;
                if (WorldSystem.Instance.PlayerSelf.GameObj != null)
                {
                    Agent ag = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>();
                    if (ag != null)
                        b = ag.noPathFindMove;
                }

                if (b || WorldSystem.Instance.PlayerSelf.IsBeHitState() || m_ObjectInfo.IsSkillGameAnimation || m_ObjectInfo.IsAutoFindRoadControl || (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.LifeV<=0))
                {
                    if (IsPlaying)
                    {
                        // m_IsChangingMap is cleared and EVE_ShowQuickEquip is published before
                        // the stop. StopCurBarAction itself still refuses a ChangeMap bar that is
                        // past freezeTime, but these two lines run either way.
                        GameGlobal.m_IsChangingMap = false;
                        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowQuickEquip,null);
                        this.StopCurBarAction();                        
                    }
                }
            }

            // For ChangeMap, param1 holds a map code as a boxed int. Once the role's MapCode
            // equals it, the running bar is stopped. For example, if param1 is 1001 and MapCode
            // becomes 1001, StopCurBarAction runs. A bar shown without play has IsPlaying false
            // and is not stopped here.
            if (par != null )
            {
                if (par.type == BarType.ChangeMap)
                {
                    if (GameGlobal.Data.roleData != null)
                    {
                        if ((int)par.param1 == GameGlobal.Data.roleData.MapCode)
                        {
                            if (IsPlaying)
                                StopCurBarAction();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Runs once, 0.6 s after a ChangeMap bar completes. It stops the player's action with a
        /// false second argument, clears every animation flag that StartBarTask can set, reverses
        /// the dissolve, lighting and camera zoom effects, and clears IsChangeMap.
        /// </summary>
        private void resetChangeMapState()
        {
            TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, false);
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsCaiJi = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsWabao = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsInductiveSoul = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTrans = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsFishing_1 = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsFishing_2 = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTaskAnim = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsUseGood = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsMount = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.AnimName = string.Empty;

            NKFxproMgr.Instance.OnSetTransferDissolve(WorldSystem.Instance.PlayerSelf.Id, WorldSystem.Instance.PlayerSelf.GameObj, -1, false, true);
            NKFxproMgr.Instance.OnSetTransparentLightting(WorldSystem.Instance.PlayerSelf.Id, WorldSystem.Instance.PlayerSelf.GameObj, -1, false, true);
            NKFxproMgr.Instance.OnSetZoomTransfer(GameGlobal.MainCamera.gameObject, -1, false, false, false);
            GameGlobal.Data.IsChangeMap = false;
        }



        /// <summary>
        /// Passing false hides both widgets, whatever par holds. Passing true picks the widget by
        /// type: Slider bar2 for the first group, and the filled Image objBar with an icon for the
        /// second. The chosen transform and its home y are then passed to MainUIView.addObjPosyList
        /// along with the value 3. The default case only logs, and posMoveObj keeps whatever value
        /// it had before.
        /// </summary>
        private void ShowBar(bool v)
        {
            if (v == false)
            {
                this.bar2.gameObject.SetActive(false);
                this.objBar.gameObject.SetActive(false);
                return;
            }

            if (par == null)
                return;

            switch (par.type)
            {
                case BarType.ChangeMap:
                case BarType.UserGoods:
                case BarType.JoinCopy:
                case BarType.Ride:              
                case BarType.Shanhetu:                
                case BarType.CompleteBar2:
                case BarType.SoulTaskSkill:
                case BarType.ChangeLine:
                case BarType.CallPet:
                    
                    posMoveObj = bar2.transform;
                    posMoveObj_y = this.bar2_y;

                    this.bar2.gameObject.SetActive(v);
                    break;
                case BarType.Caiji:
                case BarType.Caiji_1:
                
                case BarType.Wabao:
                case BarType.Fishing:
                case BarType.TaskPlayAnim:
                    // Only the objBar group shows an icon. SetIcon can overwrite par.iconName, so
                    // it runs before the widget is made visible.
                    this.SetIcon();

                    posMoveObj = objBar;
                    posMoveObj_y = this.objBar_y;

                    this.objBar.gameObject.SetActive(v);
                    break;
                default:
                    NKDebugTool.LogErrorFormat("未知类型: {0}", par.type);
                    break;
            }
            MainUIView.addObjPosyList(posMoveObj, 3, posMoveObj_y);
        }

        /// <summary>
        /// Receives the fill fraction, from 0 to 1, from the move tween on every update, and
        /// receives 0 from ShowProgressBar and OverBarTask. After writing to the widget for the
        /// type, it re-evaluates checkCantStop on every call.
        /// </summary>
        private void SetBarValue(float v)
        {
            if (this.par == null)
            {
                return;
            }
            switch (this.par.type)
            {
                case BarType.ChangeMap:
                case BarType.UserGoods:
                case BarType.JoinCopy:
                case BarType.Ride:
                case BarType.Shanhetu:

                case BarType.CompleteBar2:
                case BarType.SoulTaskSkill:
                case BarType.ChangeLine:
                case BarType.CallPet:
                    this.bar2.value = v;
                    break;
                case BarType.Caiji:
                case BarType.Caiji_1:
                case BarType.Wabao:
                case BarType.Fishing:
                case BarType.TaskPlayAnim:
                    this.bar.fillAmount = v;
                    break;
                default:
                    NKDebugTool.LogErrorFormat("未知类型: {0}", par.type);
                    break;
            }

            // When a ChangeMap bar first passes freezeTime (for example, bar2.value reaches 0.81),
            // param2 runs once and is then set to null, so later frames skip it. The freeze flags
            // then stay set on each update until a call writes 0 and switches NkSporeGCAnyc back
            // to OPEN.
            if (checkCantStop())
            {
                if(this.par.param2!=null)
                {
                    Action a = (Action)this.par.param2;
                    a();
                    this.par.param2 = null;
                }
                GameGlobal.Data.m_ChangeMapFreeze = true;
                NkSporeGCAnyc.Instance.ChangeState(NkSporeGCAnyc.CleanType.FREEZE);
            }
            else
            {
                GameGlobal.Data.m_ChangeMapFreeze = false;
                NkSporeGCAnyc.Instance.ChangeState(NkSporeGCAnyc.CleanType.OPEN);
            }
        }

        /// <summary>
        /// Writes the same localized string to both labels, so the text is right whichever widget
        /// ShowBar showed. For CompleteBar2, param1 must be a string language key. For
        /// SoulTaskSkill, param1 must hold a TaskSkillType, and values not listed leave both labels
        /// empty, as ShowProgressBar cleared them.
        /// </summary>
        private void SetText()
        {
            if (this.par == null)
            {
                return;
            }
            switch (this.par.type)
            {
                case BarType.CompleteBar2:
                    this.txtInfo1.text = GameGlobal.GetLang((String)this.par.param1);
                    this.txtInfo2.text = GameGlobal.GetLang((String)this.par.param1);
                    break;
                case BarType.Ride:
                    this.txtInfo1.text = GameGlobal.GetLang("上坐骑...");
                    this.txtInfo2.text = GameGlobal.GetLang("上坐骑...");
                    break;
                case BarType.ChangeLine:
                    this.txtInfo1.text = GameGlobal.GetLang("切分线...");
                    this.txtInfo2.text = GameGlobal.GetLang("切分线...");
                    break;
                case BarType.ChangeMap:
                case BarType.JoinCopy:
                    this.txtInfo1.text = GameGlobal.GetLang("传送中...");
                    this.txtInfo2.text = GameGlobal.GetLang("传送中...");
                    break;
                case BarType.Caiji:
                case BarType.Caiji_1:
                    this.txtInfo1.text = GameGlobal.GetLang("收集");
                    this.txtInfo2.text = GameGlobal.GetLang("收集");
                    break;
                case BarType.Fishing:
                    this.txtInfo1.text = GameGlobal.GetLang("钓鱼中...");
                    this.txtInfo2.text = GameGlobal.GetLang("钓鱼中...");
                    break;
                case BarType.SoulTaskSkill:
                    switch ((TaskSkillType)this.par.param1)
                    {
                        case TaskSkillType.InductionSoul:
                            this.txtInfo1.text = GameGlobal.GetLang("感应残魂...");
                            this.txtInfo2.text = GameGlobal.GetLang("感应残魂...");
                            break;
                        case TaskSkillType.AbsorbNimbus:
                            this.txtInfo1.text = GameGlobal.GetLang("摄取灵气...");
                            this.txtInfo2.text = GameGlobal.GetLang("摄取灵气...");
                            break;
                        case TaskSkillType.RefiningSoul:
                            this.txtInfo1.text = GameGlobal.GetLang("炼化魂魄...");
                            this.txtInfo2.text = GameGlobal.GetLang("炼化魂魄...");
                            break;
                    }                 
                    break;
                case BarType.Wabao:
                    this.txtInfo1.text = GameGlobal.GetLang("挖宝中...");
                    this.txtInfo2.text = GameGlobal.GetLang("挖宝中...");
                    break;
                case BarType.UserGoods:
                    this.txtInfo1.text = GameGlobal.GetLang("使用道具...");
                    this.txtInfo2.text = GameGlobal.GetLang("使用道具...");
                    break;
                case BarType.TaskPlayAnim:
                    this.txtInfo1.text = GameGlobal.GetLang("使用动作...");
                    this.txtInfo2.text = GameGlobal.GetLang("使用动作...");
                    break;
                case BarType.Shanhetu:
                    this.txtInfo1.text = GameGlobal.GetLang("仔细搜索...");
                    this.txtInfo2.text = GameGlobal.GetLang("仔细搜索...");
                    break;
                case BarType.CallPet:
                    this.txtInfo1.text = GameGlobal.GetLang("召唤宠物...");
                    this.txtInfo2.text = GameGlobal.GetLang("召唤宠物...");
                    break;
                default:
                    NKDebugTool.LogErrorFormat("未知类型: {0}", this.par.type);
                    break;
            }
        }

        /// <summary>
        /// Also reached directly from EVE_ShowProgressBar, where it shows a static bar with no
        /// tween and with IsPlaying left false. The chat box reset is published even when par is
        /// null.
        /// </summary>
        private void ShowProgressBar(Par par)
        {
            LogicEvnetSystem.Publish("EVE_ResetChatBoxExpand", "MainUI_ChatBox");

            if (par == null)
            {
                return;
            }

            // Refuses to replace a ChangeMap bar that has passed freezeTime, which leaves the
            // current par and widget untouched.
            if (checkCantStop())
                return;

            this.txtInfo1.text = string.Empty;
            this.txtInfo2.text = string.Empty;
            this.objBar.gameObject.SetActive(false);
            this.bar2.gameObject.SetActive(false);
            // From here par, nKCharacterInfo and the static currentBarType describe the new
            // request. StartBarTask relies on par and nKCharacterInfo having been set here.
            this.par = par;
            this.nKCharacterInfo = WorldSystem.Instance.PlayerSelf;
            currentBarType = par.type;

            // Writes 0 before showing the widget, so no fill from an earlier bar appears. Because
            // bar2.value is now 0, checkCantStop also returns false and NkSporeGCAnyc is set to
            // OPEN.
            SetBarValue(0); 
            ShowBar(true);

            // ChangeMapMgr is told about the transfer only for ChangeMap requests.
            if (par.type ==  BarType.ChangeMap)
            {
                ChangeMapMgr.Share.SetChangMapState(true);
            }
        }

        /// <summary>
        /// The entry point for a bar that actually runs. It reads par.type before any null check,
        /// so publishers must pass a Par.
        /// </summary>
        private void ShowProgressBarAndPlay(Par par)
        {
            // A ChangeMap request that arrives while m_IsChangingMap is false does not start a
            // bar. It tears down any current bar and reverses the transfer dissolve, lighting and
            // zoom effects, then returns.
            if (par.type == BarType.ChangeMap && !GameGlobal.m_IsChangingMap)
            {
                this.stopBar();

                if (WorldSystem.Instance.PlayerSelf != null)
                {
                    this.nKCharacterInfo = WorldSystem.Instance.PlayerSelf;
                    NKFxproMgr.Instance.OnSetTransferDissolve(this.nKCharacterInfo.Id, this.nKCharacterInfo.GameObj, -1, false, true);
                    NKFxproMgr.Instance.OnSetTransparentLightting(this.nKCharacterInfo.Id, this.nKCharacterInfo.GameObj, -1, false, true);
                }
                NKFxproMgr.Instance.OnSetZoomTransfer(GameGlobal.MainCamera.gameObject, -1, false, false, false);
                GameGlobal.Data.IsChangeMap = false;

                return;
            }

            // A ChangeMap bar past freezeTime blocks any new request here, before anything is
            // stopped.
            if (checkCantStop())
                return;



            Par p = par;

            // While a Ride, ChangeMap or ChangeLine bar is stored, a second request of the same
            // type is ignored rather than restarting the bar. For example, Ride arriving during
            // Ride returns here, while Ride arriving during Fishing goes on and replaces the
            // Fishing bar.
            if ((p.type == BarType.Ride && this.par != null && this.par.type == BarType.Ride) || (p.type == BarType.ChangeMap && this.par != null && this.par.type == BarType.ChangeMap) || (p.type == BarType.ChangeLine && this.par != null && this.par.type == BarType.ChangeLine))
            {
                return;
            }

            //关掉挂机
            WorldSystem.Instance.StopAutoFindRoad(false);

            // A running Cooking or Medicine life skill is ended through the "lifeSkillOver" event
            // before the new bar takes over.
            if (LifeSkillManager.curState == LifeSkillCategory.Cooking || LifeSkillManager.curState == LifeSkillCategory.Medicine)
            {
                LogicEvnetSystem.Publish("lifeSkillOver", "UI");
            }


            // The order matters. stopBar clears par and sets IsPlaying to false, ShowProgressBar
            // then stores the new par and character, StartBarTask needs both and a false
            // IsPlaying, and SetText runs last. If StartBarTask aborts, par is null again and
            // SetText writes nothing.
            this.stopBar();
            this.ShowProgressBar(par);
            this.StartBarTask();
            this.SetText();

            
        }

        /// <summary>
        /// Acts only when the running bar's type equals bt, so a stop aimed at Ride leaves a
        /// Fishing bar alone. Ride stores LastMountOffByAttackTime and keeps task road-finding
        /// running. Every other type stops road-finding as well.
        /// </summary>
        private void stopSpecifiedBarTask(BarType bt)
        {
            if (par != null && (bt == par.type))
            {
                if (bt == BarType.Ride)
                {
                    GameGlobal.Data.LastMountOffByAttackTime = Time.time;
                    StopCurBarAction(false,false);
                }
                else
                {
                    StopCurBarAction(false, true);
                }
            }
        }

        /// <summary>
        /// Tears the bar down through stopBar without calling checkCantStop, so this event also
        /// ends a ChangeMap bar that is past freezeTime.
        /// </summary>
        private void HideBar(LogicEventType e, object[] t)
        {
            if (e == LogicEventType.EVE_HideProgressBar)
                this.stopBar();
        }

        /// <summary>
        /// 强制清理进度条内容(不判断任务清理条件)
        /// </summary>
        public void ClearBarTask()
        {
            if (!IsPlaying)
            {
                return;
            }
            // Leaving a non-ChangeMap bar while a model change is pending clears IsWaitChangeModel
            // and republishes the goods-group event. ChangeMap bars skip this.
            if (par != null && par.type != BarType.ChangeMap && GameGlobal.Data.IsWaitChangeModel)
            {
                GameGlobal.Data.IsWaitChangeModel = false;
                LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY, null);
            }
            GameGlobal.Data.IsUsingMainUIProgress = false;
            this.stopBar(false);
            ChangeMapMgr.Share.PushAllDelay();
        }

        /// <summary>
        /// Handler for EVE_StopProgressBar. Either the guide manager or checkCantStop can veto the
        /// stop, and in that case nothing changes. It does not check IsPlaying, so calling it while
        /// idle still runs stopBar and PushAllDelay.
        /// </summary>
        private void StopBarTask()
        {
            if (global::UISystem.guideManager.GuideAndStopBarTask())
            {
                return;
            }

            if (checkCantStop())
            {
                return;
            }

            if (par!=null && par.type != BarType.ChangeMap && GameGlobal.Data.IsWaitChangeModel)
            {
                GameGlobal.Data.IsWaitChangeModel = false;
                LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY, null);
            }
            GameGlobal.Data.IsUsingMainUIProgress = false;
            this.stopBar();
            ChangeMapMgr.Share.PushAllDelay();
        }

        /// <summary>
        /// 检查是否可以打断, 打断则立刻停止
        /// </summary>
        /// <returns></returns>
        public bool TryStopBarTask()
        {
            if(IsPlaying == false)
            {
                return true;
            }
            if (checkCantStop())
            {
                return false;
            }
            StopCurBarAction(true);
            return true;
        }

        /// <summary>
        /// The common teardown. Interruption cleanup runs through OverBarTask(true) on every call,
        /// even when idle, so each call sends SpriteChangeAction(-1, 0) and resets
        /// LifeSkillManager.curState and NkSporeGCAnyc.
        /// </summary>
        private void stopBar(bool stopImmediate = false)
        {
            NKDebugTool.Log("--------------------停止进度条");

            if ((this.nKCharacterInfo != null) && (this.nKCharacterInfo.View != null))
            {
                ReceiveOtherActionMgr.Instance.DelRoleEffect(GameGlobal.Data.RoleID);
                // The second argument is true when any of the animation flags was still set,
                // meaning an action was in progress. The flags are read here, before the lines
                // below clear them.
                TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, ((((((this.nKCharacterInfo.View.CharacterAnimationInfo.IsCaiJi || this.nKCharacterInfo.View.CharacterAnimationInfo.IsWabao) || this.nKCharacterInfo.View.CharacterAnimationInfo.IsInductiveSoul) || this.nKCharacterInfo.View.CharacterAnimationInfo.IsTrans) || (this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_1 || this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_2)) || (this.nKCharacterInfo.View.CharacterAnimationInfo.IsTaskAnim || this.nKCharacterInfo.View.CharacterAnimationInfo.IsUseGood)) || this.nKCharacterInfo.View.CharacterAnimationInfo.IsMount));
                this.nKCharacterInfo.View.CharacterAnimationInfo.IsCaiJi = false;
                this.nKCharacterInfo.View.CharacterAnimationInfo.IsWabao = false;
                this.nKCharacterInfo.View.CharacterAnimationInfo.IsInductiveSoul = false;
                this.nKCharacterInfo.View.CharacterAnimationInfo.IsTrans = false;
                this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_1 = false;
                this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_2 = false;
                this.nKCharacterInfo.View.CharacterAnimationInfo.IsTaskAnim = false;
                this.nKCharacterInfo.View.CharacterAnimationInfo.IsUseGood = false;
                this.nKCharacterInfo.View.CharacterAnimationInfo.IsMount = false;
                this.nKCharacterInfo.View.CharacterAnimationInfo.AnimName = string.Empty;
                // Only a ChangeMap bar reverses the transfer effects. stopImmediate reaches only
                // the camera zoom call.
                if ((this.par != null) && (this.par.type == BarType.ChangeMap))
                {


                    NKFxproMgr.Instance.OnSetTransferDissolve(this.nKCharacterInfo.Id, this.nKCharacterInfo.GameObj, -1, false, true);
                    NKFxproMgr.Instance.OnSetTransparentLightting(this.nKCharacterInfo.Id, this.nKCharacterInfo.GameObj, -1, false, true);
                    NKFxproMgr.Instance.OnSetZoomTransfer(GameGlobal.MainCamera.gameObject, -1, false, false, stopImmediate);
                    GameGlobal.Data.IsChangeMap = false;
                }
               
                // Only coroutines started by this string name can be stopped this way. The Invoke
                // of AddChuansongEffect made in StartBarTask is not affected by this call.
                base.StopCoroutine("delayEffect");
            }


            


            // Audio is stopped only when a request was stored, so stopping an idle bar leaves UI
            // audio playing.
            if (this.par != null)
            {                
                GameGlobal.UIAudioSrc.StopPlay();
            }
            this.OverBarTask(true);
            LifeSkillManager.curState = LifeSkillCategory.None;
            NkSporeGCAnyc.Instance.Reset();
            if (null != effect)
            {
                UnityEngine.Object.Destroy(effect);
            }
        }


        /// <summary>
        /// 停止当前进度条类型动作
        /// </summary>
        private void StopCurBarAction(bool stopImmediate = false, bool stopAutoFindRoad = true)
        {
            if (checkCantStop())
                return;

            if (this.par != null)
            {
                // Non-ChangeMap bars release a pending model change, while ChangeMap bars switch
                // off SyncRoadAutoFinding instead.
                if (this.par.type != BarType.ChangeMap)
                {
                    if (GameGlobal.Data.IsWaitChangeModel)
                    {
                        GameGlobal.Data.IsWaitChangeModel = false;
                        LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY, null);
                    }
                }
                else
                {
                    GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
                }
            }
            GameGlobal.Data.IsUsingMainUIProgress = false;
            this.stopBar(stopImmediate);
            // When stopAutoFindRoad is false (the Ride case of stopSpecifiedBarTask), task
            // road-finding and ChangeMapMgr's delayed queue are left alone.
            if (stopAutoFindRoad)
            {
                //关掉挂机
                TaskManager.shared.StopTaskAutoFindRoad(true);
                ChangeMapMgr.Share.PushAllDelay();
            }
        }

        /// <summary>
        /// bBreak selects an interruption (true, from stopBar) or a normal end (false, from
        /// OnComplete and the StartBarTask guard). Only the interruption path kills the tweens,
        /// runs the per-type undo, shows the name display again and destroys effect. Both paths
        /// reset the widgets and the state.
        /// </summary>
        private void OverBarTask(bool bBreak = false)
        {
            GameNetworkManager.SpriteChangeAction(-1, 0);
            if (bBreak)
            {
                if (this.mySequence != null)
                {
                    this.mySequence.Kill(false);
                }
                if (this.move != null)
                {
                    this.move.Kill(false);
                }

                // Undoes what StartBarTask set up for the type. For example, Fishing hides the rod
                // and shows the weapon again, and Wabao or Shanhetu also turns off the
                // ConfigShanHeTu auto-find flag.
                if (this.par != null)
                {
                    switch (this.par.type)
                    {
                        case BarType.Wabao:
                        case BarType.Shanhetu:
                            this.ShowChutou(false);

                            if (GameSystem.Instance.PlayerSelf != null)
                            {
                                GlobalMethod.ShowWuqi(GameSystem.Instance.PlayerSelf);
                            }

                            if (DataTableManager.Get<ConfigShanHeTu>().getShanhetuIsAutoFind())
                            {
                                DataTableManager.Get<ConfigShanHeTu>().setShanhetuIsAutoFind(false);
                            }
                            break;
                        case BarType.Caiji:
                            if (GameSystem.Instance.PlayerSelf != null)
                            {
                                GlobalMethod.ShowWuqi(GameSystem.Instance.PlayerSelf);
                            }
                            break;
                        case BarType.Caiji_1:
                            if (GameSystem.Instance.PlayerSelf != null)
                            {
                                GlobalMethod.ShowWuqi(GameSystem.Instance.PlayerSelf);
                            }
                            break;
                        case BarType.Fishing:
                            this.ShowFishing(false);

                            if (GameSystem.Instance.PlayerSelf != null)
                            {
                                GlobalMethod.ShowWuqi(GameSystem.Instance.PlayerSelf);
                            }
                            break;
                        case BarType.ChangeMap:
                            base.StopCoroutine("delayEffect");
                            LogicEvnetSystem.Publish("Sufferding", "QuickEquip");
                            break;
                        case BarType.CallPet:
                            HintMsgView.Hint(GameGlobal.GetLang("召唤宠物已被打断"));
                            break;
                        case BarType.Ride:
                            HintMsgView.Hint(GameGlobal.GetLang("召唤坐骑已被打断"));
                            if (GameSystem.Instance.PlayerSelf != null)
                            {
                                ActorAnimatorController sc = ActorAnimatorController.Get(GameSystem.Instance.PlayerSelf);
                                if (sc != null)
                                {
                                    sc.SetBool(sc.ridingAnimationType, false);
                                }
                            }
                            // For Ride, param1 holds an Action. It runs here on interruption and
                            // also in OnComplete on success, so the caller's Action runs whichever
                            // way the bar ends.
                            if (par != null && par.param1 != null)
                            {
                                Action action = (Action)par.param1;
                                action();
                            }
                            break;
                    }
                }

                // Shows the RoleInfoDisplay child again, which StartBarTask hid for ChangeMap.
                // This runs for every interrupted type.
                if (GameSystem.Instance.PlayerSelf != null)
                {
                    RoleInfoDisplay roleInfoDisplay = GameSystem.Instance.PlayerSelf.GetComponent<RoleInfoDisplay>();
                    if (roleInfoDisplay != null && null != roleInfoDisplay.NGUIChildObject && null != roleInfoDisplay.NGUIChildObject.gameObject)
                    {
                        roleInfoDisplay.NGUIChildObject.gameObject.SetActive(true);
                    }
                }

                if (this.effect != null)
				{
					UnityEngine.Object.Destroy(this.effect);
				}
            }            
            
            // This must run while par is still set. SetBarValue returns early when par is null, so
            // running it later would leave a high bar2.value and leave the ChangeMap freeze on.
            this.SetBarValue(0);
            this.ShowBar(false);
            
            // Resets the shared state on both paths. After this line, par and nKCharacterInfo are
            // null, and later calls take their idle branches.
            IsPlaying = false;
            this.nKCharacterInfo = null;
            this.txtInfo1.text = string.Empty;
            this.txtInfo2.text = string.Empty;
            this.par = null;

            // par is already null at this point, so the static currentBarType stands in for the
            // finished type. A completed Ride keeps it set for 0.2 s through a one-shot NKTimer.
            if (!bBreak && currentBarType == BarType.Ride)
            {
                var delayRide = new TeldeRia.Util.NKTimer("DelayRideState");
                delayRide.Times = 1;
                delayRide.Interval = TimeSpan.FromSeconds(0.2);
                delayRide.Tick = DelayRideStateTick;
                delayRide.Start();
            }
            else
            {
                currentBarType = BarType.None;
            }
        }

        /// <summary>
        /// Tick handler for the one-shot "DelayRideState" timer. It sets currentBarType to None
        /// unconditionally.
        /// </summary>
        void DelayRideStateTick(object sender, EventArgs a) { currentBarType = BarType.None; }

        //检查当前进度条能否被冻结打断 true->不能打断 false->能打断
        private bool checkCantStop()
        {
            return base.gameObject.activeSelf && this.par != null && this.par.type == BarType.ChangeMap && this.bar2.value > freezeTime;
        }

        /// <summary>
        /// Runs the tweens and the per-type setup for the par stored by ShowProgressBar. A missing
        /// player or character, or an IsPlaying already set, ends the request through
        /// OverBarTask(false), so no break cleanup runs and par is cleared.
        /// </summary>
        private void StartBarTask()
        {
            if (GameSystem.Instance.PlayerSelf == null || this.nKCharacterInfo == null || IsPlaying)
            {
                this.OverBarTask(false);
                return;
            }

            // Sends the type's ordinal and the duration cast to int, which truncates the fraction.
            // For example, a timer of 2.5 s is sent as 2 and Fishing is sent as 7. OverBarTask and
            // OnComplete send -1, 0 to clear it.
            GameNetworkManager.SpriteChangeAction((int)this.par.type, (int)this.par.timer);
            IsPlaying = true;
            // Drives SetBarValue from 0 to 1 over par.timer seconds. The visible fill, and the
            // ChangeMap freeze check, advance only through this tween.
            this.move = DOTween.To((float v) =>
            {
                this.SetBarValue(v);
            }, 0f, 1f, this.par.timer);


            // The sequence is only an interval followed by OnComplete. It, not the fill tween,
            // decides when the action's result is delivered.
            this.mySequence = DOTween.Sequence();


            // The sequence that fires OnComplete is shortened by freezeTime for ChangeMap, while
            // the fill tween is set for the full timer (OnComplete kills it). For example, with
            // timer 5 the sequence completes at 4.2 s, when the bar reads 4.2 / 5 = 0.84. The uninterruptible window
            // (value > 0.8) then opens at 4.0 s. With timer 3 the sequence completes at 2.2 s,
            // when the bar reads about 0.73.
            float delayT = this.par.timer;
            if (this.par.type == BarType.ChangeMap)
                delayT -= this.freezeTime;
            this.mySequence.AppendInterval(delayT);
            this.mySequence.OnComplete(this.OnComplete);

            // A running skill is stopped and its current cast is force-interrupted, so the skill
            // animation condition in Update does not end the new bar on the next frame.
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.View != null)
            {
                SharedGameObjectInfo m_ObjectInfo = WorldSystem.Instance.PlayerSelf.View.ObjectInfo;

                if (m_ObjectInfo.IsSkillGameAnimation)
                {
                    GameModule.Skill.GameSkillSystem.Instance.StopSkill(m_ObjectInfo.RoleID, true);
                    WorldSystem.Instance.PlayerSelf.SkillController.ForceInterruptCurSkill();
                }
            }

            // These eight types mark the main UI progress as in use. OnComplete, StopCurBarAction,
            // StopBarTask and ClearBarTask clear the mark again.
            if (this.par.type == BarType.Caiji 
                || this.par.type == BarType.Caiji_1 
                || this.par.type == BarType.SoulTaskSkill 
                || this.par.type == BarType.Fishing 
                || this.par.type == BarType.Wabao 
                || this.par.type == BarType.UserGoods 
                || this.par.type == BarType.TaskPlayAnim 
                || this.par.type == BarType.Shanhetu)
            {
                TeldeRia.Common.Data.GameGlobal.Data.IsUsingMainUIProgress = true;
            }


            switch (this.par.type)
            {
                // Hides the weapon and attaches chutou and the wabao effect. On completion or
                // interruption they are hidden and the weapon is shown again.
                case BarType.Wabao:
                case BarType.Shanhetu:
                    //搜索动画音效 
                    GlobalMethod.PlayUISound("effect_08", "effect");

                    GlobalMethod.HideWuqi(GameSystem.Instance.PlayerSelf);
                    this.ShowChutou(true);
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsWabao = true;
                    LifeSkillManager.curState = LifeSkillCategory.None;
                    break;
                case BarType.SoulTaskSkill:
                   
                 //技能吟唱
                    GlobalMethod.PlayUISound("fashi_skill06", "skill");
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsInductiveSoul = true;
                    RoleInfo roleInfo = GameSystem.Instance.GetRoleInfo(WorldSystem.Instance.PlayerSelfId);
                    Transform effectroot = roleInfo.GameObj.transform.Find("Effectroot");
                    // param1 must unbox to int here; SetText casts the same value to
                    // TaskSkillType. Only value 1 attaches the "caiji_body" effect, and
                    // registering it with ReceiveOtherActionMgr lets stopBar and OnComplete remove
                    // it by role ID.
                    switch ((int)this.par.param1)
                    {
                        case 1://感应残魂
                            GameObject temp = GlobalMethod.AddEffect(effectroot.gameObject,"caiji_body");
                            ReceiveOtherActionMgr.Instance.AddRoleEffect(roleInfo.RoleData.RoleID,temp);
                            break;
                        case 2://摄取灵气                            
                            break;
                        case 3://炼化魂魄
                            break;                       
                    }
                    break;
                case BarType.Caiji:
                
                    GlobalMethod.PlayUISound("effect_07", "effect");
                    GlobalMethod.HideWuqi(GameSystem.Instance.PlayerSelf);
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsCaiJi = true;
                    LifeSkillManager.curState = LifeSkillCategory.None;
                    break;
                case BarType.Caiji_1:
                    
                    GlobalMethod.PlayUISound("effect_07", "effect");
                    GlobalMethod.HideWuqi(GameSystem.Instance.PlayerSelf);
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsCaiJi = true;
                    LifeSkillManager.curState = LifeSkillCategory.Gather;
                    break;
                case BarType.Fishing:
                    GlobalMethod.PlayUISound("effect_07", "effect");
                    GlobalMethod.HideWuqi(GameSystem.Instance.PlayerSelf);
                    this.ShowFishing(true);
                    if (LifeSkillManager.curState != LifeSkillCategory.None)
                    {
                        this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_1 = false;
                        this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_2 = true;
                    }
                    else
                    {
                        this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_2 = false;
                        this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_1 = true;
                    }
            
                    LifeSkillManager.curState = LifeSkillCategory.Fishing;
                    break;
                // Prepares the transfer. It plays the sound, hides the road-finding UI and the
                // name display, dismounts, sets IsTrans and IsChangeMap, and starts the dissolve
                // and lighting effects, which stopBar, resetChangeMapState and OnComplete reverse.
                case BarType.ChangeMap:
         
                    // 添加传送音效
                    GlobalMethod.PlayUISound("effect_02", "effect");
                    LogicEvnetSystem.Publish("HideXunlu", "Showxunlu");

                    if (GameSystem.Instance.PlayerSelf != null)
                    {
                        RoleInfoDisplay roleInfoDisplay1 = GameSystem.Instance.PlayerSelf.GetComponent<RoleInfoDisplay>();
                        if (roleInfoDisplay1 != null && null != roleInfoDisplay1.NGUIChildObject)
                        {
                            roleInfoDisplay1.NGUIChildObject.gameObject.SetActive(false);
                        }
                    }

                    // The transfer effect is attached 0.2 s later through Invoke. If the bar ends
                    // before the load finishes, loadDone sees that par is no longer ChangeMap and
                    // destroys the placeholder.
                    Invoke("AddChuansongEffect", 0.2f);

                    HouseView.DownHorse(false);

                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsTrans = true;
                    LifeSkillManager.curState = LifeSkillCategory.None;
                    NKFxproMgr.Instance.OnSetTransferDissolve(this.nKCharacterInfo.Id, this.nKCharacterInfo.GameObj, 1, true, true);
                    NKFxproMgr.Instance.OnSetTransparentLightting(this.nKCharacterInfo.Id, this.nKCharacterInfo.GameObj, 1, true, true);
                    GameGlobal.Data.IsChangeMap = true;
                    break;
                case BarType.Ride:
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsMount = true;
                    break;
                case BarType.UserGoods:
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsUseGood = true;
                    LifeSkillManager.curState = LifeSkillCategory.None;
                    break;


                case BarType.TaskPlayAnim:
                    // par.iconName is used twice: as the animation suffix here, and as the "goods"
                    // sprite name in SetIcon, which ran earlier from ShowBar.
                    this.nKCharacterInfo.View.CharacterAnimationInfo.AnimName = this.GetRoleAnimName(this.par.iconName);
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsTaskAnim = true;
                    break;

                case BarType.JoinCopy:
                case BarType.CompleteBar2:
                case BarType.ChangeLine:
                case BarType.CallPet:
                    break;
                default:
                    NKDebugTool.LogErrorFormat("未知类型: {0}", this.par.type);
                    break;
            }
        }

        /// <summary>
        /// Waits 2 s, then attaches the transfer effect. stopBar, OverBarTask and OnComplete stop
        /// it by name, which cancels it only if it was started with the string form of
        /// StartCoroutine.
        /// </summary>
        private IEnumerator delayEffect()
        {

            yield return new WaitForSeconds(2f);

            AddChuansongEffect();
        }


        /// <summary>
        /// The sequence's completion callback. It delivers the result for par.type, then closes the
        /// bar through OverBarTask(false), so the break-only undo and the Ride interruption hint do
        /// not run.
        /// </summary>
        private void OnComplete()
        {
            GameGlobal.UIAudioSrc.StopPlay();
            GameNetworkManager.SpriteChangeAction(-1, 0);
            // Read before OverBarTask sets par to null. The "as" cast yields null for
            // non-LifeSKData values, such as the boxed int Caiji uses, so the life-skill request
            // below is sent only for LifeSKData payloads.
            LifeSKData lifeData = par.param1 as LifeSKData;

            if (this.par != null && this.par.type != BarType.ChangeMap && GameGlobal.Data.IsWaitChangeModel)
            {
                GameGlobal.Data.IsWaitChangeModel = false;
                LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY, null);
            }
            GameGlobal.Data.IsUsingMainUIProgress = false;
         
            switch (this.par.type)
            {
                case BarType.Wabao:
                case BarType.Shanhetu:
                    // A running DelaySpriteBack is stopped first so two use requests do not
                    // overlap. The Par reference is copied into the coroutine because this.par is
                    // null long before the 0.5 s wait ends.
                    base.StopCoroutine("DelaySpriteBack");
                    Par tempPar = this.par;
                    base.StartCoroutine("DelaySpriteBack", tempPar);
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsWabao = false;
                    this.ShowChutou(false);
                    GlobalMethod.ShowWuqi(GameSystem.Instance.PlayerSelf);
                    TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, true);
                    break;
                case BarType.SoulTaskSkill:
                    //此处发送技能协议
                    switch ((int)this.par.param1)
                    {
                        case 1://感应残魂
                            TaskManager.InductionSoulTask((TaskManager.TaskAllInfo)this.par.param2);                                                                           
                            break;
                        case 2://摄取灵气
                            TaskManager.AbsorbNimbusTask((TaskManager.TaskAllInfo)this.par.param2);                            
                            break;
                        case 3://炼化魂魄
                            TaskManager.RefiningSoulTask((TaskManager.TaskAllInfo)this.par.param2);                            
                            break;
                    }

                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsInductiveSoul = false;
                    ReceiveOtherActionMgr.Instance.DelRoleEffect(GameGlobal.Data.RoleID);
                    TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, true);
                    break;
                case BarType.Caiji:
                    // param1 must be a boxed int; it is forwarded to S_CaijiEnd. Caiji_1 completes
                    // without any network call.
                    GameNetworkManager.S_CaijiEnd((int)this.par.param1);
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsCaiJi = false;
                    GlobalMethod.ShowWuqi(GameSystem.Instance.PlayerSelf);
                    TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, true);
                    break;
                case BarType.Caiji_1:
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsCaiJi = false;
                    GlobalMethod.ShowWuqi(GameSystem.Instance.PlayerSelf);
                    TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, true);
                    break;
                case BarType.Fishing:

                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_1 = false;
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsFishing_2 = false;
                    this.ShowFishing(false);
                    GlobalMethod.ShowWuqi(GameSystem.Instance.PlayerSelf);
                    TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, true);
                    break;
                case BarType.ChangeMap:

                    NKDebugTool.Log ("--------------------停止进度条");
                    // Arms the countdown in Update, so resetChangeMapState clears the transfer
                    // state about 0.6 s after this point.
                    checkChangeTime = 0.6f;


                    SpeechBubbleManager.single.DistroySpeechBubble(false);
                    // param3 is the Action that continues the transfer. It is replaced by a hint
                    // when the role is no longer on startMap and ChangeMapMgr reports a copy map.
                    // For example, startMap 1001 with MapCode 2005 on a copy map shows the hint
                    // and clears WaitingForMapChange.
                    if (this.par.param3 != null)
                    {
                        if (this.par.startMap != GameGlobal.Data.roleData.MapCode && ChangeMapMgr.Share.mapIsCopy())
                        {
                            // The hint text comes from the "HintCancelLastChangeMap" system
                            // parameter. The localized default is used only when that value equals
                            // string.Empty.
                            string Hintstr = DataTableManager.Get<ConfigSystemParams>().GetValueByName("HintCancelLastChangeMap");
                            if (Hintstr == String.Empty)
                                Hintstr = GameGlobal.GetLang("原传送被取消");
                            HintMsgView.Hint(Hintstr);
                            GameGlobal.Data.WaitingForMapChange = false;
                        }
                        else
                        {
                            Action action = (Action)this.par.param3;
                            action();
                        }
                    }
                    base.StopCoroutine("delayEffect");
                    NKFxproMgr.Instance.OnSetZoomTransfer(GameGlobal.MainCamera.gameObject, -1, false, false, false);
                    GameGlobal.Data.IsChangeMap = false;
                    GlobalMethod.ShowWuqi(GameSystem.Instance.PlayerSelf);
                    break;
                case BarType.JoinCopy:                    
                    GameNetworkManager.RequireToEnterCopy((int)this.par.param1);
                    
                    break;
                case BarType.Ride:
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsMount = false;
                    GameGlobal.Data.realShangMa = true;
                    // param2 must be a boxed int and goes to SpriteQiCheng with 1 and 0.
                    // realShangMa is set before the optional param1 Action runs, so the Action can
                    // read it.
                    GameNetworkManager.SpriteQiCheng((int)this.par.param2, 1, 0);

                    if (this.par.param1 != null)
                    {
                        Action action = (Action)this.par.param1;
                        action();
                    }
                    break;
                case BarType.ChangeLine:
                    if (this.par.param3 != null)
                    {
                        Action action = (Action)par.param3;
                        action();
                    }
                    break;
                case BarType.TaskPlayAnim:
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsTaskAnim = false;
                    this.nKCharacterInfo.View.CharacterAnimationInfo.AnimName = string.Empty;
                    GameNetworkManager.SpriteUseActionTask();
                    TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, true);
                    break;
                case BarType.UserGoods:
                    this.nKCharacterInfo.View.CharacterAnimationInfo.IsUseGood = false;
                    if (this.par.param2 != null)
                    {
                        Action action = (Action)this.par.param2;
                        action();
                    }
                    TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, true);
                    break;
                case BarType.CompleteBar2:
                    if (this.par.param2 != null)
                    {
                        Action action = (Action)this.par.param2;
                        action();
                    }
                    TeldeRia.Client.Kernel.GameSystem.StopAction(GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId, true);
                    break;
                case BarType.CallPet:                    
                    // Both param1 and param2 must be boxed ints, and both go to
                    // SetCurrentPetStation.
                    GameNetworkManager.SetCurrentPetStation((int)par.param1, (int)par.param2);    
                    break;
                default:
                    NKDebugTool.LogErrorFormat("未知类型: {0}", this.par.type);
                    break;
            }
            // OverBarTask is called with bBreak false, so the interruption hints and Actions in its
            // break branch do not run. The fill tween can outlast the sequence, so it is killed here.
            if (this.move != null)
            {
                this.move.Kill(false);
            }
            this.OverBarTask(false);
            // Runs after OverBarTask, so the life-skill request is sent with the bar already idle
            // and par cleared.
            if (lifeData != null)
                LifeSkillManager.Request_LifeSkillUse(lifeData);

            // Resets NkSporeGCAnyc last, after the bar has been cleared.
            NkSporeGCAnyc.Instance.Reset();
        }

        /// <summary>
        /// Sends the item use 0.5 s after a Wabao or Shanhetu bar completes. tempPar.param2 must be
        /// a boxed int and param1 a boxed long, because unboxing to another type throws
        /// InvalidCastException.
        /// </summary>
        private IEnumerator DelaySpriteBack(Par tempPar)
        {
            yield return new WaitForSeconds(0.5f);
            int goodsID = (int)tempPar.param2;
            int shanhetuid=DataTableManager.Get<ConfigShanHeTu>().GetShanHetuIDs();
            // A positive param2 equal to the configured ShanHeTu ID sends Request_UseShanHeTu for
            // TaskManager.waBaoGood. Any other value, including 0, falls back to SpriteUseGoods
            // with a count of 1.
            if (goodsID > 0 && shanhetuid == goodsID)
            {
                GameNetworkManager.Request_UseShanHeTu(TaskManager.waBaoGood.Id);
            }
            else
            {
                GameNetworkManager.SpriteUseGoods((long)tempPar.param1, goodsID, 1, 0, string.Empty);
            }

        }

        /// <summary>
        /// Called only from ShowBar for the objBar group. SetIconID may replace iconName first, and
        /// the atlas is chosen by type: "task" for Caiji, Caiji_1 and Fishing, "mainui" for Wabao,
        /// and an async "goods" load otherwise (TaskPlayAnim here).
        /// </summary>
        private void SetIcon()
        {
            if (this.icon == null)
            {
                return;
            }
            this.SetIconID();
            switch (this.par.type)
            {
                case BarType.Caiji:
                case BarType.Fishing: 
                    spriteLoaderExt.LoadSprite(this.icon, "task", this.par.iconName);
                    break;
                case BarType.Wabao:
                    spriteLoaderExt.LoadSprite(this.icon, "mainui", this.par.iconName);
                    break;
                case BarType.Caiji_1:
                    spriteLoaderExt.LoadSprite(this.icon, "task", this.par.iconName);
                    break;
                default:
                    GlobalMethod.AsynLoadSprite(this.icon, "goods", this.par.iconName);
                    break;
            }
        }


        /// <summary>
        /// Overwrites any iconName the caller supplied with a fixed sprite name for the listed
        /// types. Types not listed keep the caller's value.
        /// </summary>
        private void SetIconID()
        {
            switch (this.par.type)
            {
                case BarType.ChangeMap:
                    par.iconName = "5003";
                    break;
                case BarType.Fishing:
                    par.iconName = "diaoyu";
                    break;
                case BarType.Caiji:
                case BarType.Caiji_1:
                    par.iconName = "caiji";
                    break;
                case BarType.Wabao:
                    par.iconName = "wabao666";
                    break;               
                case BarType.JoinCopy:
                    par.iconName = "5003";
                    break;
            }
        }

        /// <summary>
        /// Prefixes the name by Occupation. For example, Occupation 1 and "wave" give "FS_wave".
        /// Any occupation other than 0 to 2 returns an empty string, which leaves AnimName empty.
        /// </summary>
        private string GetRoleAnimName(string animName)
        {
            string str = string.Empty;
            switch (GameGlobal.Data.roleData.Occupation)
            {
                case 0:
                    str = string.Format("ZS_{0}", animName);
                    break;
                case 1:
                    str = string.Format("FS_{0}", animName);
                    break;
                case 2:
                    str = string.Format("GS_{0}", animName);
                    break;
            }
            return str;
        }

        /// <summary>
        /// false only deactivates the cached objects. true needs the player's "Bip001 Prop1"
        /// transform and returns without changes if it is missing.
        /// </summary>
        private void ShowChutou(bool b)
        {
            if (!b)
            {
                if (chutou != null)
                    chutou.SetActive(false);
                if (effect_wabao != null)
                    effect_wabao.SetActive(false);
                return;
            }

            GameObject myobj = GameSystem.Instance.PlayerSelf;
            if (myobj == null)
                return;

            Transform obj_t = null;
            GameObject tempObj = GameUtility.FindGameObjectByName(myobj, "Bip001 Prop1");
            if (tempObj != null)
                obj_t = tempObj.transform;
            if (obj_t == null)
                return;

            // A "chutou" child that is missing or has no children is rebuilt through GetNewObj.
            // Otherwise the cached chutou field from an earlier call is reused.
            Transform t_chutou = obj_t.Find("chutou");
            if (t_chutou == null)
            {
                chutou = GetNewObj(GameSystem.Instance.PlayerSelf, "chutou");
            }
            else
            {
                if (t_chutou.childCount == 0)
                {
                    chutou = GetNewObj(GameSystem.Instance.PlayerSelf, "chutou");                    
                }

            }
            // The wabao effect under Effectroot is created when it is missing. When one exists but
            // has no children, it is destroyed and recreated. A populated one is kept in
            // effect_wabao as it is.
            Transform t_wabaoeffect = GameSystem.Instance.PlayerSelf.transform.Find("Effectroot/wabao");
            if (t_wabaoeffect == null)
            {
                effect_wabao = GlobalMethod.AddEffect(GameSystem.Instance.PlayerSelf.transform.Find("Effectroot").gameObject, "wabao");                
            }
            else if (t_wabaoeffect != null)
            {
                if (t_wabaoeffect.childCount == 0)
                {                    
                    UnityEngine.Object.Destroy(t_wabaoeffect.gameObject);                    
                    effect_wabao = GlobalMethod.AddEffect(GameSystem.Instance.PlayerSelf.transform.Find("Effectroot").gameObject, "wabao");
                }
            }
            
            chutou.SetActive(b);
            effect_wabao.SetActive(b);
        }

        //显示钓鱼相关
        private void ShowFishing(bool isState)
        {
            if (!isState)
            {
                if (fishingGan != null)
                    fishingGan.gameObject.SetActive(false);
                return;
            }

            GameObject myobj = GameSystem.Instance.PlayerSelf;
            if (myobj == null)
                return;

            Transform obj_t = null;
            GameObject tempObj = GameUtility.FindGameObjectByName(myobj, "Bip001 Prop1");
            if (tempObj != null)
                obj_t = tempObj.transform;
            if (obj_t == null)
                return;

            Transform t_yugan = obj_t.Find("yugan");
            if (t_yugan == null)
                fishingGan = GetNewObj(GameSystem.Instance.PlayerSelf, "yugan");
            else
            {
                if (t_yugan.childCount == 0)
                {
                    UnityEngine.Object.Destroy(t_yugan.gameObject);
                    fishingGan = GetNewObj(GameSystem.Instance.PlayerSelf, "yugan");
                }
            }
            if (fishingGan == null)
                return;
            fishingGan.gameObject.SetActive(true);
        }

        /// <summary>
        /// 得到挖宝时的铲子数据
        /// </summary>
        /// <param name="theParent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private GameObject GetNewObj(GameObject theParent, string name)
        {
            GameObject sonobj;
            GameObject tempGameObject = GameUtility.FindGameObjectByName(theParent, "Bip001 Prop1");
            Transform equipgame = tempGameObject.transform;
            if (equipgame == null)
            {
                equipgame = theParent.transform.Find(mountEquipPointPath);
            }
            // Reuses an existing child with this name if there is one. Otherwise it creates a new
            // GameObject, which SetParent with worldPositionStays false places at the bone's local
            // origin.
            Transform temp_sonobj = equipgame.Find(name);
            if (temp_sonobj == null)
            {
                sonobj = new GameObject(name);
            }
            else
            {
                sonobj = temp_sonobj.gameObject;
            }
            if (equipgame)
            {
                sonobj.transform.SetParent(equipgame, false);
            }
            // The load callback adopts the loaded object into the holder only if it has no parent
            // yet. It always zeroes the local position and rotation, sets unit scale and activates
            // the object.
            GlobalMethod.AddEquip(equipgame, name, delegate(ABLoaderData a, GameObject g)
            {
                if (g.transform.parent == null)
                {
                    g.transform.SetParent(sonobj.transform);
                    g.transform.localPosition = Vector3.zero;
                }
                g.transform.localRotation = Quaternion.identity;
                g.transform.localPosition = Vector3.zero;
                g.transform.localScale = Vector3.one;
                g.SetActive(true);
            });
            
            return sonobj;
        }

        /// <summary>
        /// 添加传送特效 
        /// </summary>
        private  void AddChuansongEffect()
        {
            if (GameSystem.Instance.PlayerSelf != null)
            {
                Transform effectroot = GameSystem.Instance.PlayerSelf.transform.Find("Effectroot");
                if (effectroot)
                {
                    effect = new GameObject("chuansong");
                    effect.transform.SetParent(effectroot, false);
                    if (NKPerformanceControl.PerformanceType != PerformanceTypes.LowUsage)
                    {
                        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/new_chuansong.unity3d", loadDone, true, effect);
                    }
                }
            }
        }

        /// <summary>
        /// Load callback for the transfer effect. m_loadObj is the loaded prefab and m_sysUser is
        /// the placeholder that was passed at registration.
        /// </summary>
        private void loadDone(NKAssetBundleLoadRequest req)
        {
            GameObject parObj = req.m_loadObj as GameObject;
            GameObject path = req.m_sysUser as GameObject;


            // When the load fails, or when the bar is no longer ChangeMap by the time the load
            // finishes, the placeholder is destroyed and no effect is shown.
            if (null == parObj)
            {
                if (path)
                {
                    Destroy(path);
                }
                return;
            }

            if (par == null || par.type != BarType.ChangeMap)
            {
                if (path)
                {
                    Destroy(path);
                }
                return;
            }

            // Takes an instance from "CommonObjPool" keyed by the asset path and parents it under
            // the placeholder, so destroying the placeholder removes the effect as well.
            NKPoolObject poolObj = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", req.m_path, parObj, -1f);
            GameObject effect = poolObj.m_object;
            if (effect == null)
            {
                return;
            }
            effect.transform.SetParent(path.transform, false);
            // Looks for a SkinnedMeshRenderer on the player root first, then in its children. Each
            // "moxingfashe" particle system found gets it as its shape module's mesh source.
            SkinnedMeshRenderer smr = GameSystem.Instance.PlayerSelf.GetComponent<SkinnedMeshRenderer>();
            if (smr == null)
            {
                smr = GameSystem.Instance.PlayerSelf.GetComponentInChildren<SkinnedMeshRenderer>();
            }
            if (smr != null)
            {
                Transform trans = effect.transform.Find("moxingfashe/moxingfashe02");
                if (trans != null)
                {
                    ParticleSystem particleSystem = effect.transform.Find("moxingfashe/moxingfashe02").GetComponent<ParticleSystem>();
                    if (particleSystem)
                    {
                        ParticleSystem.ShapeModule shape = particleSystem.shape;
                        shape.skinnedMeshRenderer = smr;
                    }
                }

                Transform trans2 = effect.transform.Find("moxingfashe/moxingfashe01");
                if (trans2 != null)
                {
                    ParticleSystem particleSystem2 = effect.transform.Find("moxingfashe/moxingfashe01").GetComponent<ParticleSystem>();

                    if (particleSystem2)
                    {
                        ParticleSystem.ShapeModule shape2 = particleSystem2.shape;
                        shape2.skinnedMeshRenderer = smr;
                    }
                }

            }

        }
        
       
        
        /// <summary>
        /// Handler for EVE_Synchronization. It forwards the RoleInfo unchanged to
        /// ReceiveOtherActionMgr.
        /// </summary>
        private void SetOtherAction(RoleInfo roleInfo)
        {
            ReceiveOtherActionMgr.Instance.SetOtherAction(roleInfo);
        }



        #region Nest type: BarType
        /// <summary>
        /// The request payload. The param fields are untyped, and their meaning depends on type:
        /// each reader casts them to the type it expects, so a payload built for one BarType cannot
        /// be reused for another.
        /// </summary>
        public class Par
        {
            /// <summary>
            /// Selects the widget, text, setup and result. Its integer value is also sent to the
            /// server in StartBarTask.
            /// </summary>
            public BarType type;

            /// <summary>
            /// 持续时间
            /// </summary>
            public float timer; 

            /// <summary>
            /// A sprite name for the icon. For TaskPlayAnim it is also the animation suffix, and
            /// SetIconID overwrites it for ChangeMap, JoinCopy, Fishing, Caiji, Caiji_1 and Wabao.
            /// </summary>
            public string iconName;

            /// <summary>
            /// As read here: ChangeMap uses it as the target map code (int), Ride as an Action,
            /// Caiji, JoinCopy and CallPet as an int, CompleteBar2 as a language key, SoulTaskSkill
            /// as a kind from 1 to 3, Wabao and Shanhetu as a long, and a LifeSKData triggers a
            /// life-skill request.
            /// </summary>
            public object param1;
            /// <summary>
            /// As read here: ChangeMap runs it as an Action once the bar passes freezeTime.
            /// UserGoods and CompleteBar2 run it on completion. Ride, CallPet, Wabao and Shanhetu
            /// read an int, and SoulTaskSkill reads a TaskAllInfo.
            /// </summary>
            public object param2;

            /// <summary>
            /// The Action run when ChangeMap or ChangeLine completes. For ChangeMap, OnComplete
            /// skips it when the map changed into a copy map.
            /// </summary>
            public object param3;


            /// <summary>
            /// The map code at request time. OnComplete compares it with the current MapCode before
            /// running a ChangeMap param3.
            /// </summary>
            public int startMap;
        }

        /// <summary>
        /// 进度条类型
        /// </summary>
        public enum BarType
        {
            // 无效类型
            None = -1,
            /// <summary>
            /// Null is an alias for None (-1), so ChangeMap gets 0 and the following members count
            /// up to CallPet at 13. StartBarTask sends these integers to the server, so reordering
            /// members changes the values that are sent.
            /// </summary>
            Null = None,

            /// <summary>
            /// 传送中  goodsid
            /// </summary>
            ChangeMap,

            /// <summary>
            /// 采集 驿所id
            /// </summary>
            Caiji,

            /// <summary>
            /// 跳蚤市场采集传送
            /// </summary>
            Caiji_1,

            /// <summary>
            /// 挖宝
            /// </summary>
            Wabao,

            /// <summary>
            /// 使用道具
            /// </summary>
            UserGoods,

            /// <summary>
            /// 进入副本  副本驿所
            /// </summary>
            JoinCopy,

            /// <summary>
            /// 上马 
            /// 坐骑id
            /// </summary>
            Ride,

            /// <summary>
            /// 鱼竿上钩
            /// </summary>
            Fishing,

            /// <summary>
            ///  任务动作
            /// </summary>
            TaskPlayAnim,


            /// <summary>
            ///  山河图
            /// </summary>
            Shanhetu,


            /// <summary>
            /// Uses the bar2 slider. Its label is the language key in param1, and param2 is an
            /// optional Action run on completion.
            /// </summary>
            CompleteBar2,

            /// <summary>
            /// Uses the bar2 slider. param1 picks the task call from 1 to 3 and the label, and
            /// param2 carries the TaskAllInfo sent on completion.
            /// </summary>
            SoulTaskSkill,
            /// <summary>
            /// 切换分线
            /// </summary>
            ChangeLine,

            /// <summary>
            /// 召唤宠物
            /// </summary>
            CallPet
                       
        }

        #endregion
    }
}
