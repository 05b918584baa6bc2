/*
 * Keeps a stack of open UI view contexts and drives how views are shown, paused, resumed, hidden
 * and closed as views are pushed and popped. Push and the pop methods change the stack at once,
 * then ask UIManager for each view's GameObject and finish the lifecycle calls (OnPause,
 * OnPreEnter, OnExit, OnResume) in callbacks. A per-type mutex config decides whether a push
 * closes everything, pops the current view or only hides it. A counter of stacked normal and
 * half-transparent windows decides whether MainUIView is shown. Each push or pop then reports the
 * new top view id to the guide system.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldeRia.Util;
using System.Threading;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;

namespace UIFramework.Core
{
    public class ContextManager
    {
        private TeldeRia.Util.DispatcherTimerEventHandler DelayCallBack;

        #region Member

        /// <summary>
        /// Open contexts, with Peek returning the top. The same view type can sit in the stack more
        /// than once, so the pop methods and the single-push path remove every entry of a matching
        /// type, not just one.
        /// </summary>
        private UIStack<BaseContext> _contextStack = new UIStack<BaseContext>();

        /// <summary>
        /// Created on first read of Instance and dropped by Destroy.
        /// </summary>
        private static ContextManager _Instance;

        #endregion

        #region Method

        /// <summary>
        /// The field initializer has already built an empty stack, so ClearUIStack only makes sure
        /// the HintMsg view is open and resets the window counter.
        /// </summary>
        private ContextManager()
        {
            ClearUIStack();
            if (!UISystem.IsUIOpen(UIType.HintMsg, false))
            {
                UISystem.GetSingleUI(UIType.HintMsg);
            }
            mainUIShowValue = 0;
        }

        /// <summary>
        /// Scans from the last index down and returns on the first entry whose ViewType matches. An
        /// empty or null list gives false.
        /// </summary>
        public bool ContaintUIType(UIType t)
        {
            List<BaseContext> lst = _contextStack.GetList();
            if (lst != null)
            {
                if (lst.Count > 0)
                {
                    for (int i = lst.Count - 1; i >= 0; i--)
                    {
                        BaseContext curContext = lst[i];
                        if (curContext.ViewType == t)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        #region Property

        /// <summary>
        /// Builds the manager on first access. After Destroy, the next access builds a new one with
        /// an empty stack and requests HintMsg again.
        /// </summary>
        public static ContextManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ContextManager();
                }

                return _Instance;
            }
        }

        /// <summary>
        /// Only drops the reference. Views still on the old stack are not closed or notified here.
        /// </summary>
        public static void Destroy()
        {
            _Instance = null;
        }

        /// <summary>
        /// Keeps only contexts whose type is IsDontDestroy. The counter is reset to 0 even when
        /// such windows remain on the stack.
        /// </summary>
        public void ClearUIStack()
        {
            if (_contextStack != null)
            {
                List<BaseContext> lst = _contextStack.GetList();
                if (lst != null)
                {
                    if (lst.Count > 0)
                    {
                        // Walks backwards so that RemoveAt does not shift entries that are still
                        // to be checked.
                        for (int i = lst.Count - 1; i >= 0; i--)
                        {
                            BaseContext curContext = lst[i];
                            if (!curContext.ViewType.IsDontDestroy)
                            {
                                lst.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            if (!UISystem.IsUIOpen(UIType.HintMsg, false))
            {
                UISystem.GetSingleUI(UIType.HintMsg);
            }
            mainUIShowValue = 0;
        }

        /// <summary>
        /// Decides what happens to the view on display when nextContext is pushed. Push calls it
        /// directly, with no current view, when the stack is empty. Otherwise CurAsynGetSingle
        /// calls it with the old top's context and GameObject.
        /// </summary>
        private void PushLogic(BaseContext nextContext, BaseContext curContext = null, GameObject curObj = null)
        {
            #region 新增-特殊处理
            // Types without a config node skip the mutex table. Half-transparent windows leave the
            // current view alone. Normal windows hide it. Any other window type does nothing.
            if (nextContext.ViewType.configNode == null)
            {
                if (nextContext.ViewType.wintype == windowType.mod_halfTspBak) //半开窗口
                {
                    return;
                }
                else if (nextContext.ViewType.wintype == windowType.mod_normal)//普通窗口
                {
                    if (curObj != null)
                    {
                        bool isHide = false;

                        if (curContext != null)
                        {
                            // A LifeSkillSmallPopView under a normal window stays visible.
                            // OnPopAsynGetSingleLastUI relies on the same pairing when it resumes
                            // the view below it.
                            if (curContext.ViewType == UIType.LifeSkillSmallPopView)
                            {
                                isHide = true;
                            }
                        }
                        if (!isHide)
                        {
                            SwitchLayerToHide(curObj);
                        }
                    }
                }
                return;
            }
            #endregion

            // Each mutex entry is handled in turn. -1 pops every stacked view except the incoming
            // type, without close logic. -2 changes nothing. Any other value is matched against
            // stacked indexId values.
            for (int k_Loop = 0; k_Loop < nextContext.ViewType.configNode.Mutex.Count; k_Loop++)
            {
                if (nextContext.ViewType.configNode.Mutex[k_Loop] == -1)
                {//全部关闭
                    PopAll(nextContext.ViewType, false, true);
                }
                else if (nextContext.ViewType.configNode.Mutex[k_Loop] == -2)
                {
                    //不变
                }
                else
                {
                    for (int i_Loop = 0; i_Loop < _contextStack.Count; i_Loop++)
                    {
                        if (nextContext.ViewType.configNode.Mutex[k_Loop]
                            == _contextStack[i_Loop].ViewType.indexId)
                        {
                            // The matched entry's config only chooses the action, and the action
                            // falls on the current view. For example, with Mutex [5] and a stacked
                            // view with indexId 5: if that view has IsClose 1 or no config, the
                            // current view is popped; if it has IsClose 0, curObj is hidden.
                            if (_contextStack[i_Loop].ViewType.configNode != null)
                            {
                                if (_contextStack[i_Loop].ViewType.configNode.IsClose == 1)
                                {
                                    if (curContext != null)
                                    {
                                        Pop(curContext.ViewType, false);
                                    }
                                }
                                else
                                {
                                    if (curObj != null)
                                    {
                                        SwitchLayerToHide(curObj);
                                    }
                                }
                            }
                            else
                            {
                                if (curContext != null)
                                {
                                    Pop(curContext.ViewType, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deactivates the object. When GameGlobal.ISLowMemory is set it also destroys the object
        /// at once, so the next request for that view has to build it again.
        /// </summary>
        private void SwitchLayerToHide(UnityEngine.GameObject go)
        {
            NDKSporeMgr.Instance.ProfierBeginSample("SwitchLayerToHide");
            go.SetActive(false);
            if (GameGlobal.ISLowMemory)
            {
                // While PackView is open, an object named "TipsView" is only deactivated and kept.
                if (UISystem.IsUIOpen(UIType.PackView, true)
                   && go.name == "TipsView")
                {

                }
                else
                {
                    UnityEngine.Object.DestroyImmediate(go);
                }
            }
            NDKSporeMgr.Instance.ProfierEndSample("SwitchLayerToHide");
        }

        /// <summary>
        /// Counterpart of SwitchLayerToHide, used when a view is entered or resumed. It only
        /// activates the object.
        /// </summary>
        private void SwitchLayerToUI(UnityEngine.GameObject go)
        {
            NDKSporeMgr.Instance.ProfierBeginSample("SwitchLayerToUI");
            go.SetActive(true);
            NDKSporeMgr.Instance.ProfierEndSample("SwitchLayerToUI");
        }

        /// <summary>
        /// 界面入栈
        /// </summary>
        /// <param name="nextContext"></param>
        /// <param name="bSingle">栈内唯一,唯一的界面top</param>
        public void Push(BaseContext nextContext, bool bSingle = false)
        {
            // Joystick input stays off while this view is up. Every Pop and CloseViewPop turns it
            // back on.
            if (nextContext.ViewType == UIType.SubmitItemView)
            {
                JoyStickInput.JoyStickEnable = false;
            }

            int currentViewID = UIType.DicAllTypes[nextContext.ViewType];
            // Shows a touch-blocking overlay while an uncached view loads. NextAsynGetSingle
            // clears it once the object arrives, and OnPopAsynGetSingleUI also clears it.
            if (!UIManager.Instance.IsCachedUI(nextContext.ViewType) && nextContext.ViewType != UIType.NPCDialogView)
            {
                HintMsgView.ShowStopTouchView(true, 1f);
            }
            // Movement is disabled for NPC dialog. Pop and CloseViewPop call UISystem.SwitchRoot
            // when this type closes.
            if (nextContext.ViewType == UIType.NPCDialogView)
            {
                MainGame.currentMainGame.EnableMoveControl = false;
            }
            #region    加载UI,并出栈
            // Normal push. The old top is fetched so that CurAsynGetSingle can pause it and run
            // PushLogic. The new context is then stacked, even if its type is already there, and
            // the counter grows for normal and half-transparent windows.
            if (!bSingle)
            {
                if (_contextStack.Count != 0)
                {
                    BaseContext curContext = _contextStack.Peek();
                    UIManager.Instance.AsynGetSingleUI(curContext.ViewType, CurAsynGetSingle, nextContext);
                }
                else
                {
                    PushLogic(nextContext);
                }

                _contextStack.Push(nextContext);

                if (nextContext.ViewType.wintype == windowType.mod_halfTspBak
                    || nextContext.ViewType.wintype == windowType.mod_normal)
                {
                    mainUIShowValue++;
                }

                UIManager.Instance.AsynGetSingleUI(nextContext.ViewType, NextAsynGetSingle, nextContext);
            }
            else
            {
                // Single push first removes every existing entry of the same type. Stepping i back
                // rechecks the slot after each removal. For example, [A,B,A] pushed with A gives
                // [B] before A is stacked again.
                for (int i = 0; i < _contextStack.Count; i++)
                {
                    BaseContext curContext = _contextStack[i];
                    if (curContext.ViewType == nextContext.ViewType)
                    {
                        _contextStack.Remove(curContext);
                        --i;
                    }
                }
                // Story-layer views are neither stacked nor allowed to pause the current view in
                // single mode. They are only loaded and entered through NextAsynGetSingle.
                if (nextContext.ViewType.layerType != UIType.ViewLayerType.story)
                {
                    if (_contextStack.Count != 0)
                    {
                        BaseContext curContext = _contextStack.Peek();
                        UIManager.Instance.AsynGetSingleUI(curContext.ViewType, CurAsynGetSingle, nextContext);
                    }
                    else
                    {
                        PushLogic(nextContext);
                    }

                    _contextStack.Push(nextContext);

                    if (nextContext.ViewType.wintype == windowType.mod_halfTspBak
                        || nextContext.ViewType.wintype == windowType.mod_normal)
                    {
                        mainUIShowValue++;
                    }
                }

                UIManager.Instance.AsynGetSingleUI(nextContext.ViewType, NextAsynGetSingle, nextContext);
            }
            #endregion

            // The guide's current view becomes the id of the stack top. When the stack is empty
            // the id is 0 and the counter is reset.
            int curViewID = 0;
            if (_contextStack.Count != 0)
            {
                curViewID = UIType.DicAllTypes[_contextStack.Peek().ViewType];
            }
            else
            {
                mainUIShowValue = 0;
            }

            // Story views report the NPCDialogView id even though they may not be on the stack.
            if (nextContext.ViewType.layerType == UIType.ViewLayerType.story)
            {
                curViewID = UIType.DicAllTypes[UIType.NPCDialogView];
            }
            UISystem.guideManager.weakGuideMgr.guideCurrentViewInt = curViewID;

            // A counter of 0 means no normal or half-transparent window is stacked, so MainUIView
            // is told to show. If UISystem then reports no current view, the guide id falls back
            // to 0.
            if (mainUIShowValue == 0)
            {
                LogicEvnetSystem.Publish("setShow", "MainUIView", true, nextContext.ViewType);
                UIType viewType = UISystem.GetCurrentView();
                if (viewType == null)
                {
                    UISystem.guideManager.weakGuideMgr.guideCurrentViewInt = 0;
                }
            }
            else
            {
                LogicEvnetSystem.Publish("setShow", "MainUIView", false, nextContext.ViewType);
            }

            GuideManager.ConditionChanged(GuideCondition.currentView, curViewID);
        }

        #region Push辅助函数
        /// <summary>
        /// Runs with the old top's object. It pauses that view with its own context, then applies
        /// the incoming view's mutex rules to it. It expects the object to carry a BaseView.
        /// </summary>
        private void CurAsynGetSingle(UnityEngine.GameObject o, UIType u, BaseContext nextContext)
        {
            BaseView curView = o.GetComponent<BaseView>();
            curView.OnPause(u.context);
            PushLogic(nextContext, u.context, o);
        }

        /// <summary>
        /// Finishes entering the new view: clears the overlay, calls OnPreEnter, activates the
        /// object and marks it RUNING. It then decides whether the frozen-screen blur stays on.
        /// </summary>
        private void NextAsynGetSingle(UnityEngine.GameObject o, UIType u, BaseContext nextContext)
        {
            if (null != o)
            {
                BaseView nextView = o.GetComponent<BaseView>();
                HintMsgView.ShowStopTouchView(false, 1f);
                nextView.OnPreEnter(nextContext);
                SwitchLayerToUI(o);
                UIManager.ChangeUIState(nextContext.ViewType, UIManager.UIState.RUNING);
                #region 变灰与否
                bool ISFXGray = false;
                // The blur is on if the new view's config has IsFrozenScreen 1.
                if (nextContext.ViewType.configNode == null)
                {
                    ISFXGray = false;
                }
                else
                {
                    if (nextContext.ViewType.configNode.IsFrozenScreen == 1)
                    {
                        ISFXGray = true;
                    }
                    else
                    {
                        ISFXGray = false;
                    }
                }

                if (!ISFXGray)
                {
                    //判断, 如果前一个界面需要变灰,  那么当前这个界面也要处于变灰状态
                    int lastIndex = _contextStack.GetList().Count - 2;
                    if (lastIndex > -1)
                    {
                        BaseContext lastContext = _contextStack.GetList()[lastIndex];
                        if (lastContext.ViewType.configNode != null)
                        {
                            if (lastContext.ViewType.configNode.IsFrozenScreen == 1)
                            {
                                GameObject lastGo = UIManager.Instance.GetUIGameObject(lastContext.ViewType);
                                if (lastGo != null && lastGo.activeInHierarchy)
                                {
                                    ISFXGray = true;
                                }
                            }
                        }
                    }
                }
                UIManager.Instance.RefreshFxProDof(ISFXGray);
                #endregion
            }
            else
            {
                // With no object the view never enters, and the touch overlay shown by Push is not
                // cleared here.
                Debug.LogError("++Error++NextAsynGetSingle++ o==null ++");
            }
        }
        #endregion

        /// <summary>
        /// 出栈界面
        /// </summary>
        /// <param name="uit"></param>
        /// <param name="useCloseLogic"></param>
        public void Pop(UIType uit = null,
           bool useCloseLogic = true)
        {
            // Any pop turns joystick input back on, including the SubmitItemView case from Push.
            JoyStickInput.JoyStickEnable = true;
            //--获取要关闭的界面--//
            BaseContext curContext = null;
            // With no type given the top is closed. With a type, the loop keeps the highest-index
            // matching context.
            if (uit == null)
            {
                if (_contextStack.Count != 0)
                {
                    curContext = _contextStack.Peek();
                    uit = curContext.ViewType;
                }
            }
            else
            {
                for (int i = 0; i < _contextStack.Count; i++)
                {
                    BaseContext c = _contextStack[i];
                    if (c.ViewType == uit)
                    {
                        curContext = c;
                    }
                }
            }

            //--关闭界面--//
            if (uit == null)
            {
                // An empty stack with no type given leaves nothing to close.
                return;
            }

            if (uit == UIType.NPCDialogView)
            {
                UISystem.SwitchRoot(true, true);
            }

            // PreExit runs only for a type found on the stack. An unstacked type still goes
            // through PopWithoutDelay, which marks it CLOSED and republishes the view events.
            if (curContext != null)
            {
                UIManager.Instance.AsynGetSingleUI(curContext.ViewType, Pop_AsynGetSingleUI);
            }

            // Delayed close uses a one-shot timer whose args carry the type and flag to
            // Pop_DelayCloseSecs_Tick. The context stays on the stack until the tick. For example,
            // DelayCloseSecs 0.5 fires after 500 ms.
            if (uit.DelayCloseSecs > 0)
            {
                // 延时关闭界面的
                TeldeRia.Util.NKTimer delayTimer = new TeldeRia.Util.NKTimer("ContextManager");
                Pop_DelayCloseSecsArgs delayArgs = new Pop_DelayCloseSecsArgs();
                delayArgs.uit = uit;
                delayArgs.useCloseLogic = useCloseLogic;
                delayTimer.Args = delayArgs;
                delayTimer.Times = 1;
                delayTimer.Interval = TimeSpan.FromSeconds(uit.DelayCloseSecs);
                delayTimer.Tick = Pop_DelayCloseSecs_Tick;
                delayTimer.Start();
            }
            else
            {
                // 马上关闭
                PopWithoutDelay(uit, useCloseLogic);
            }
        }

        /// <summary>
        /// PreExit is skipped when the object has no BaseView.
        /// </summary>
        private void Pop_AsynGetSingleUI(UnityEngine.GameObject o, UIType u, BaseContext n)
        {
            BaseView curView = o.GetComponent<BaseView>();
            if (null != curView)
            {
                curView.PreExit();
            }
        }

        /// <summary>
        /// Expects the Args set in Pop, a Pop_DelayCloseSecsArgs.
        /// </summary>
        private void Pop_DelayCloseSecs_Tick(object sender, EventArgs args)
        {
            Pop_DelayCloseSecsArgs delayArgs = args as Pop_DelayCloseSecsArgs;
            PopWithoutDelay(delayArgs.uit, delayArgs.useCloseLogic);
        }

        /// <summary>
        /// Carries the pop arguments through NKTimer.Args to the delayed tick.
        /// </summary>
        public class Pop_DelayCloseSecsArgs : EventArgs
        {
            public bool useCloseLogic;
            public UIType uit;
        }

        /// <summary>
        /// 出栈界面(只关闭视图不关闭相关逻辑)
        /// </summary>
        /// <param name="uit"></param>
        /// <param name="useCloseLogic"></param>
        public void CloseViewPop(UIType uit = null,
           bool useCloseLogic = true)
        {
            // Same target lookup as Pop, but without the PreExit request. The delayed branch
            // disposes its timer inside the tick before closing.
            JoyStickInput.JoyStickEnable = true;
            //--获取要关闭的界面--//
            BaseContext curContext = null;
            if (uit == null)
            {
                if (_contextStack.Count != 0)
                {
                    curContext = _contextStack.Peek();
                    uit = curContext.ViewType;
                }
            }
            else
            {
                for (int i = 0; i < _contextStack.Count; i++)
                {
                    BaseContext c = _contextStack[i];
                    if (c.ViewType == uit)
                    {
                        curContext = c;
                    }
                }
            }

            //--关闭界面--//
            if (uit == null)
            {
                return;
            }

            if (uit == UIType.NPCDialogView)
            {
                UISystem.SwitchRoot(true, true);
            }

            if (uit.DelayCloseSecs > 0)
            {
                // 延时关闭界面的
                TeldeRia.Util.NKTimer timer = new TeldeRia.Util.NKTimer("ContextManager");
                timer.Interval = TimeSpan.FromSeconds(uit.DelayCloseSecs);
                timer.Tick = (System.Object sender, EventArgs args) =>
                {
                    timer.Dispose();
                    CloseViewPopWithoutDelay(uit, useCloseLogic);
                    timer = null;
                };
                timer.Start();
            }
            else
            {
                // 马上关闭
                CloseViewPopWithoutDelay(uit, useCloseLogic);
            }
        }

        /// <summary>
        /// 关闭界面视图
        /// </summary>
        /// <param name="uit">要关闭的界面</param>
        /// <param name="useCloseLogic">是否执行关闭逻辑</param>
        public void CloseViewPopWithoutDelay(UIType uit = null, bool useCloseLogic = true)
        {
            #region 获取要关闭的界面
            // Follows PopWithoutDelay except that it never fetches the closed view's object.
            // OnExit is not called and the object is not hidden here; only the new top is resumed.
            if (uit == null)
            {
                if (_contextStack.Count != 0)
                {
                    //--将栈顶当前界面取出--//
                    BaseContext curContext = _contextStack.Peek();
                    uit = curContext.ViewType;
                }
            }
            #endregion

            #region 关闭界面
            // Marks the view CLOSED and clears the blur if it was a frozen-screen view. The new
            // top may turn it back on in OnPopAsynGetSingleLastUI.
            if (uit != null)
            {
                UIManager.ChangeUIState(uit, UIManager.UIState.CLOSED);
                if (uit.configNode == null)
                {

                }
                else
                {
                    if (uit.configNode.IsFrozenScreen == 1)
                    {
                        UIManager.Instance.RefreshFxProDof(false);
                    }
                }
                BaseContext curContext = null;
                // Removes every entry of the type, decrementing the counter once per removed
                // normal or half-transparent entry. This keeps the counter matched to repeated
                // pushes of one type.
                for (int i = 0; i < _contextStack.Count; i++)
                {
                    BaseContext c = _contextStack[i];
                    if (c.ViewType == uit)
                    {
                        curContext = c;
                        _contextStack.Remove(c);
                        //--重要:入栈错误出栈也出错,不然一个界面多次push进栈,却只pop一次,造成CountList为负数-----///
                        // UIType对应的界面从栈中移除后, 不再return, 依然执行剩余所有栈内界面,并修改mainUIShowValue的值
                        --i;
                        if (c.ViewType.wintype == windowType.mod_halfTspBak
                            || c.ViewType.wintype == windowType.mod_normal)
                        {
                            mainUIShowValue--;
                        }
                    }
                }
                if (curContext != null)
                {
                    if (_contextStack.Count != 0)
                    {
                        BaseContext lastContext = _contextStack.Peek();
                        UIManager.Instance.AsynGetSingleUI(lastContext.ViewType, OnPopAsynGetSingleLastUI);
                    }
                }
            }
            #endregion

            int curViewID = 0;
            if (_contextStack.Count != 0)
            {
                curViewID = UIType.DicAllTypes[_contextStack.Peek().ViewType];
            }
            else
            {
                mainUIShowValue = 0;
            }
            UISystem.guideManager.weakGuideMgr.guideCurrentViewInt = curViewID;

            if (mainUIShowValue == 0)
            {
                LogicEvnetSystem.Publish("setShow", "MainUIView", true, uit);
                UIType viewType = UISystem.GetCurrentView();
                if (viewType == null)
                {
                    UISystem.guideManager.weakGuideMgr.guideCurrentViewInt = 0;
                }
            }
            else
            {
                LogicEvnetSystem.Publish("setShow", "MainUIView", false, uit);
            }

            // May cascade into PopAll when the view's config asks to return.
            PopLogic(uit, useCloseLogic);

            GuideManager.ConditionChanged(GuideCondition.currentView, curViewID);
        }

        #region WeakGuidePreExit
        /// <summary>
        /// Empty hook. Nothing calls it here.
        /// </summary>
        private void PreExit(UIType uit)
        {
        }

        #endregion

        /// <summary>
        /// 出栈所有界面
        /// </summary>
        /// <param name="dontCloseUI">不想关闭的界面</param>
        /// <param name="useCloseLogic"></param>
        public void PopAll(UIType dontCloseUI = null, bool useCloseLogic = true, bool hideQuickEquip = true)
        {
            // Optionally asks for the quick-equip panel to be hidden before the views close.
            if (hideQuickEquip)
            {
                LogicEvnetSystem.Publish("HideQuickEquip", "LoadGaming");
            }

            // The types are copied first because Pop removes entries from the stack while this
            // loop runs.
            List<UIType> curUIList = new List<UIType>();

            int count = _contextStack.Count;
            for (int i = 0; i < count; i++)
            {
                curUIList.Add(_contextStack[i].ViewType);
            }
            // Clears pending message boxes before the views close.
            LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, "ClearMessageBox");
            for (int i = 0; i < curUIList.Count; ++i)
            {
                UIType ein = curUIList[i];
                // Views in this list stay open. Because PKView and CommonCountDownUIView are in
                // the list, the later blocks for those two types are not reached.
                if (ein == UIType.LabaBigGiftView || ein == UIType.OneArmBanditView
                    || ein == UIType.LabaPopView || ein == UIType.ArenaView
                    || ein == UIType.AncientBattleScore || ein == UIType.JiaoYiSuoView
                    || ein == UIType.DieView || ein == UIType.WorldBossStartView
                    || ein == UIType.WorldBossNotifyView
                    || ein == UIType.PKView || ein == UIType.ShowPKViewConfirmView || ein == UIType.TaskGoShopPopView || ein == UIType.CommonCountDownUIView)
                {
                    continue;
                }
                // dontCloseUI lets a pushing view (PushLogic's -1 rule) survive its own close-all.
                if (dontCloseUI != null)
                {
                    if (ein == dontCloseUI)
                    {
                        continue;
                    }
                }
                //!完成PopupUIManager中的出栈
                if (ein == UIType.AncientBattlePopupUIView)
                {
                    // Tells the popup queue that each of these popups is finished, so it can move
                    // on. The view itself is still closed by Pop below.
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.AncientBattlePopupUIView);
                }
                if (ein == UIType.PKView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.ShowPKMessageBox);
                }
                if (ein == UIType.LabaPopView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.LabaPopView);
                }
                if (ein == UIType.TaskSectionView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.TaskSectionView);
                }
                if (ein == UIType.MasterPopupUIView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.MasterPopupUIView);
                }
                if (ein == UIType.SwitchQualityView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.SwitchQualityView);
                }
                if (ein == UIType.AncientBattleStartPopupUIView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.AncientBattleStartPopupUIView);
                }
                if (ein == UIType.FunOpenView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.FunOpenView);
                }
                if (ein == UIType.PetChooseView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.PetChooseView);
                }
                if (ein == UIType.StoneChooseView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.StoneChooseView);
                }
                if (ein == UIType.DealListView)
                {
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.DealListView);
                }
                if (ein == UIType.CommonCountDownUIView)
                {
                    UISystem.CloseView(UIType.CommonCountDownUIView, false);
                    UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.CommonCountDownUIView);
                }
                // These views close through UISystem.CloseView, not Pop, so their stack entries
                // are not removed here.
                if (ein == UIType.ActivityScheduleView)
                {
                    UISystem.CloseView(UIType.ActivityScheduleView, false);
                    continue;
                }
                if (ein == UIType.NPCDialogView)
                {
                    UISystem.CloseView(UIType.NPCDialogView, false);
                    UISystem.SwitchRoot(true, true);
                    continue;
                }

                // Duplicate types in the snapshot call Pop again. By then the first call has
                // removed every entry of that type, so the later call finds no context but still
                // republishes the view events.
                Pop(curUIList[i], useCloseLogic);
            }
        }

        // 直接关闭界面，无延时
        public void PopWithoutDelay(UIType uit = null,
           bool useCloseLogic = true)
        {
            #region 获取要关闭的界面
            // Resolves the target like Pop, then removes it from the stack synchronously.
            if (uit == null)
            {
                if (_contextStack.Count != 0)
                {
                    //--将栈顶当前界面取出--//
                    BaseContext curContext = _contextStack.Peek();
                    uit = curContext.ViewType;
                }
            }
            #endregion

            #region 关闭界面
            if (uit != null)
            {
                UIManager.ChangeUIState(uit, UIManager.UIState.CLOSED);
                if (uit.configNode == null)
                {

                }
                else
                {
                    if (uit.configNode.IsFrozenScreen == 1)
                    {
                        UIManager.Instance.RefreshFxProDof(false);
                    }
                }
                // Example: stack [A(normal), B, A(normal)] with counter 2. Popping A removes both
                // A entries, leaves [B] and brings the counter to 0.
                BaseContext curContext = null;
                for (int i = 0; i < _contextStack.Count; i++)
                {
                    BaseContext c = _contextStack[i];
                    if (c.ViewType == uit)
                    {
                        curContext = c;
                        _contextStack.Remove(c);
                        //--重要:入栈错误出栈也出错,不然一个界面多次push进栈,却只pop一次,造成CountList为负数-----///
                        // UIType对应的界面从栈中移除后, 不再return, 依然执行剩余所有栈内界面,并修改mainUIShowValue的值
                        --i;
                        if (c.ViewType.wintype == windowType.mod_halfTspBak
                            || c.ViewType.wintype == windowType.mod_normal)
                        {
                            mainUIShowValue--;
                        }
                    }
                }
                // Only when an entry was actually removed: the closed view exits and is hidden,
                // and the new top is resumed.
                if (curContext != null)
                {
                    UIManager.Instance.AsynGetSingleUI(curContext.ViewType, OnPopAsynGetSingleUI);

                    if (_contextStack.Count != 0)
                    {
                        BaseContext lastContext = _contextStack.Peek();
                        UIManager.Instance.AsynGetSingleUI(lastContext.ViewType, OnPopAsynGetSingleLastUI);
                    }
                }
            }
            #endregion

            int curViewID = 0;
            if (_contextStack.Count != 0)
            {
                curViewID = UIType.DicAllTypes[_contextStack.Peek().ViewType];
            }
            else
            {
                mainUIShowValue = 0;
            }
            UISystem.guideManager.weakGuideMgr.guideCurrentViewInt = curViewID;

            // A counter of 0 means MainUIView is shown again. The closed type is passed along with
            // the event.
            if (mainUIShowValue == 0)
            {
                LogicEvnetSystem.Publish("setShow", "MainUIView", true, uit);
                UIType viewType = UISystem.GetCurrentView();
                if (viewType == null)
                {
                    UISystem.guideManager.weakGuideMgr.guideCurrentViewInt = 0;
                }
            }
            else
            {
                LogicEvnetSystem.Publish("setShow", "MainUIView", false, uit);
            }

            // Runs after the events, so a Return config closes the remaining views last. Nested
            // pops pass useCloseLogic false and cannot cascade further.
            PopLogic(uit, useCloseLogic);
            //! 全局前置条件改变
            GuideManager.ConditionChanged(GuideCondition.currentView, curViewID);
        }

        /// <summary>
        /// Exit path for the closed view: OnExit with its own context, clear the overlay, then
        /// deactivate or, in low memory mode, destroy the object.
        /// </summary>
        private void OnPopAsynGetSingleUI(UnityEngine.GameObject o, UIType u, BaseContext nextContext)
        {
            BaseView curView = o.GetComponent<BaseView>();
            curView.OnExit(u.context);
            HintMsgView.ShowStopTouchView(false, 1f);
            SwitchLayerToHide(o);
        }

        /// <summary>
        /// Resume path for the new top. The blur is set only from this view's own config: on for
        /// IsFrozenScreen 1, off otherwise.
        /// </summary>
        private void OnPopAsynGetSingleLastUI(UnityEngine.GameObject o, UIType u, BaseContext nextContext)
        {
            BaseView thisView = o.GetComponent<BaseView>();
            thisView.OnResume(u.context);
            SwitchLayerToUI(o);
            if (u.configNode == null)
            {
                UIManager.Instance.RefreshFxProDof(false);
            }
            else
            {
                if (u.configNode.IsFrozenScreen == 1)
                {
                    UIManager.Instance.RefreshFxProDof(true);
                }
                else
                {
                    UIManager.Instance.RefreshFxProDof(false);
                }
            }
            if (_contextStack != null)
            {
                // When LifeSkillSmallPopView is resumed with exactly one other entry, that entry
                // was left visible under it by PushLogic. It is resumed too, and since its type
                // differs, the recursive call stops there.
                if (_contextStack.Count == 2)
                {
                    if (u == UIType.LifeSkillSmallPopView)
                    {
                        BaseContext otherContext = _contextStack[0];
                        if (otherContext != null)
                        {
                            if (otherContext.ViewType != UIType.LifeSkillSmallPopView)
                            {
                                UIManager.Instance.AsynGetSingleUI(otherContext.ViewType, OnPopAsynGetSingleLastUI);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only types with config Return 1 trigger a close-all, and only when useCloseLogic is
        /// true. PopAll passes false to every inner pop.
        /// </summary>
        private void PopLogic(UIType uit, bool useCloseLogic)
        {
            //--判断该界面类型需不需要返回--//
            if (uit != null && uit.configNode != null
                && uit.configNode.Return == 1)
            {
                //--判断界面的关闭是否需要执行额外的逻辑--//
                if (useCloseLogic)
                {
                    PopAll(null, false, true);
                }
            }
        }

        /// <summary>
        /// Null instead of an exception on an empty stack.
        /// </summary>
        public BaseContext PeekOrNull()
        {
            if (_contextStack.Count != 0)
            {
                return _contextStack.Peek();
            }
            return null;
        }

        /// <summary>
        /// Number of stacked normal and half-transparent windows. Push raises it, and each removed
        /// entry of those kinds lowers it. It is reset to 0 whenever the stack empties or
        /// ClearUIStack runs, and 0 means MainUIView is shown.
        /// </summary>
        private int mainUIShowValue
        {
            get; set;
        }

        #endregion
    }
}
