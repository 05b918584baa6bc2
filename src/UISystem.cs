/*
 * Static facade over the UIFramework UIManager and ContextManager singletons for opening, closing
 * and finding views. Push first offers each context to RegistPopup. Listed view types are queued
 * in UIPopupQueueManager and pushed only when the queue later calls PopupQueueCallBack; all other
 * types are marked WILL_OPEN and pushed at once. Pop and CloseView call UnRegistPopup before
 * changing the context stack, so the queue learns that the popup finished. The only state held
 * here is m_IsNormalRoot, which SwitchRoot writes.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Data;

public static class UISystem
{
    /// <summary>
    /// 设置配置表
    /// </summary>
    public static void SetUIConfig()
    {
        // Each entry pairs a UIType key with the id of its row in the UI type config table. A key
        // with no matching row keeps whatever configNode it already had.
        foreach (var item in UIFramework.UIType.DicAllTypes)
        {
            // The config table is fetched again through DataTableManager for every entry.
            UiTypeConfigDataItem uiTypeConfig = TeldeRia.Common.Manager.DataTableManager.Get<ConfigUiTypeConfigData>().GetUITypeConfigDataItemById(item.Value);

            if (uiTypeConfig != null)
            {
                item.Key.configNode = uiTypeConfig;
            }
        }
    }
    
    public static void CloseView(UIFramework.UIType uit, bool bImmediatly = false)
    {
        // The order is fixed: first finish this type's popup queue entry, then remove its context,
        // then destroy the view object. bImmediatly only reaches DestroySingleUI.
        UnRegistPopup(uit);

        UIFramework.Core.ContextManager.Instance.CloseViewPop(uit, true);

        UIFramework.Core.UIManager.Instance.DestroySingleUI(uit, bImmediatly);
    }

    public static void CloseDontDestroyView(UIFramework.UIType uit)
    {
        // Destroys the view's GameObject directly. Unlike CloseView, it neither finishes a popup
        // queue entry nor removes a context from the stack. It does nothing when UIManager returns
        // no object.
        var uiGameObject = GetUIGameObject(uit);

        if (null != uiGameObject)
        {
            GameObject.Destroy(uiGameObject);
        }
    }

    public static void UICameraEnable(bool isShow)
    {
        // A missing camera is only logged, not thrown, so callers carry on without any camera
        // change.
        if (null != GameGlobal.UICamera)
        {
            GameGlobal.UICamera.enabled = isShow;
        }
        else
        {
            NKDebugTool.LogError("UICamera is null please check");
        }
    }
    
    /// <summary>
    /// 是否是默认层
    /// </summary>
    private static bool m_IsNormalRoot = true;
    /// <summary>
    /// Holds the last value passed to SwitchRoot and starts as true. It is not read back from
    /// UIManager, so a call to UIManager.SwitchRoot made directly leaves it unchanged.
    /// </summary>
    public static bool IsNormalRoot { get { return m_IsNormalRoot;} }

    public static void SwitchRoot(bool bNormal, bool hideGuide = true)
    {
        // The flag is written before UIManager switches roots and before the guide system is told.
        // The guide receives 1 for the normal layer and 0 otherwise, and IsNormalRoot already
        // holds the new value during both calls.
        m_IsNormalRoot = bNormal;

        UIFramework.Core.UIManager.Instance.SwitchRoot(bNormal, hideGuide);

        GuideManager.ConditionChanged(GuideCondition.normalLayer, bNormal ? 1 : 0);
    }

    public static Transform GetNormalRoot()
    {
        return UIFramework.Core.UIManager.Instance.CanvasNormal;
    }

    public static Transform GetTopRoot()
    {
        return UIFramework.Core.UIManager.Instance.CanvasTop;
    }

    public static Transform GetCoverRoot()
    {
        return UIFramework.Core.UIManager.Instance.CoverRoot;
    }

    public static Transform GetMaskRoot()
    {
        return UIFramework.Core.UIManager.Instance.MaskRoot;
    }

    public static CanvasGroup GetHUDCanvasG()
    {
        return UIFramework.Core.UIManager.Instance.CanvasG_hud;
    }

    public static GameObject GetUIObjectByUIType(UIFramework.UIType uitype)
    {
        // Goes through a static lookup on UIManager, while GetUIGameObject below goes through
        // UIManager.Instance; both take the same UIType.
        return UIFramework.Core.UIManager.GetUIGameObjectByType(uitype);       
    }

    //获取UI
    public static GameObject GetSingleUI(UIFramework.UIType uiType)
    {
        return UIFramework.Core.UIManager.Instance.GetSingleUI(uiType);
    }
    public static void AsyGetSingleUI(UIFramework.UIType uiType, UIFramework.Core.UIManager.LoadUIComplete luc = null)
    {
        UIFramework.Core.UIManager.Instance.AsynGetSingleUI(uiType, luc);
    }
    public static GameObject GetUIGameObject(UIFramework.UIType type)
    {
        return UIFramework.Core.UIManager.Instance.GetUIGameObject(type);
    }

    public static bool IsUIOpen(UIFramework.UIType uitype, bool bActive = true)
    {
        // bActive is passed through unchanged; this wrapper makes no decision of its own.
        return UIFramework.Core.UIManager.Instance.IsUIOpen(uitype, bActive);
    }

    public static UIFramework.UIType GetCurrentView()
    {
        // Returns the ViewType of the context on top of the stack, or null when the stack is
        // empty.
        UIFramework.BaseContext bc = UIFramework.Core.ContextManager.Instance.PeekOrNull();
        if (bc != null)
            return bc.ViewType;
        return null;
    }

    public static void Push(UIFramework.BaseContext nextContext, bool bSingle = false)
    {
        // true from RegistPopup means the context was queued. Its push then happens later in
        // PopupQueueCallBack, so the view is not open yet when Push returns. Otherwise this path
        // runs the same two steps that the callback performs, in the same order.
        if (RegistPopup(nextContext, bSingle) == false)
        {
            UIFramework.Core.UIManager.ChangeUIState(nextContext.ViewType, UIFramework.Core.UIManager.UIState.WILL_OPEN);
            UIFramework.Core.ContextManager.Instance.Push(nextContext, bSingle);
        }
    }
    public static void Pop(UIFramework.UIType uit = null, bool bPlaySound = true)
    {
        // With uit null, UnRegistPopup returns at once, and null is still passed on to
        // ContextManager.Pop.
        UnRegistPopup(uit);

        UIFramework.Core.ContextManager.Instance.Pop(uit);
    }

    //弱提示队列

    public static bool RegistPopup(UIFramework.BaseContext context, bool bSingle = false)
    {
        // A null context gives false, the same result as a view type that is not listed below.
        if (context == null) return false;

        // args carries both the context and bSingle, so PopupQueueCallBack can later push exactly
        // as Push would have.
        PushPopupEventArgs args = new PushPopupEventArgs();
        args.baseContext = context;
        args.bSingle = bSingle;

        //解锁提示
        if (context.ViewType == UIFramework.UIType.UnLockTips)
        {
            // Every branch below follows one pattern. It builds a queue entry with the PopupUIType
            // of the same name, the BEFORE_MAINPAGE state, these args and PopupQueueCallBack, adds
            // it, and returns true. Fifteen view types are queued here. When adding one, also add
            // it to UnRegistPopup, because closing through Pop or CloseView finishes a queue entry
            // only for the types listed there.
            UIPopupQueueManager.UIPopupQueue popQueue1 = new UIPopupQueueManager.UIPopupQueue(
                PopupUIType.UnLockTips,
                UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
                args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue1, true, true);

            // 排队成功
            return true;
        }
        //bossview
        else if (context.ViewType == UIFramework.UIType.WorldBossNotifyView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue2 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.WorldBossNotifyView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue2, true, true);

            // 排队成功
            return true;
        }
        //世界boss出征强制阵容提示
        else if (context.ViewType == UIFramework.UIType.WorldBossStartView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue3 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.WorldBossStartView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue3, true, true);

            // 排队成功
            return true;
        }
        //首充界面
        else if (context.ViewType == UIFramework.UIType.ShouChongFirstView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.ShouChongFirstView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //每日特惠界面
        else if (context.ViewType == UIFramework.UIType.ShouChongDailyView)
        {
            // Several branches reuse the local name popQueue4. Each is scoped to its own block, so
            // the names do not clash.
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.ShouChongDailyView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //NPC任务的提示界面
        else if (context.ViewType == UIFramework.UIType.TaskGoShopPopView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.TaskGoShopPopView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //八卦解锁界面
        else if (context.ViewType == UIFramework.UIType.EightDiagramsView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.EightDiagramsView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //骰子奖励界面
        else if (context.ViewType == UIFramework.UIType.PlayDiceView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.PlayDiceView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //pk界面
        else if (context.ViewType == UIFramework.UIType.PKView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.PKView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //拉霸提示界面
        else if (context.ViewType == UIFramework.UIType.LabaTipsView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.LabaTipsView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //拉霸显示赠送体力界面
        else if (context.ViewType == UIFramework.UIType.LabaShowExpView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.LabaShowExpView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //天命界面
        else if (context.ViewType == UIFramework.UIType.StoneChooseView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.StoneChooseView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //使用礼包界面
        else if (context.ViewType == UIFramework.UIType.UseSpecialItemView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.UseSpecialItemView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        //宿命师界面
        else if (context.ViewType == UIFramework.UIType.MasterPopupUIView)
        {
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.MasterPopupUIView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }
        else if (context.ViewType == UIFramework.UIType.CokView)
        {
            // CokView is queued the same way as the branches above, also in the BEFORE_MAINPAGE
            // state.
            UIPopupQueueManager.UIPopupQueue popQueue4 = new UIPopupQueueManager.UIPopupQueue(
               PopupUIType.CokView,
               UIPopupQueueManager.UIPopupStateEnum.BEFORE_MAINPAGE,
               args, PopupQueueCallBack);

            UIPopupQueueManager.Instance.AddPopup(popQueue4, true, true);

            // 排队成功
            return true;
        }

        // 排队失败
        return false;
    }

    public static void UnRegistPopup(UIFramework.UIType uit)
    {
        // Null is ignored, so a parameterless Pop() finishes no queue entry.
        if (null == uit) return;

        // Each check maps a UIFramework.UIType to the PopupUIType of the same name, and types not
        // listed are ignored. GuildAnswerView, WorldAnswerView and NPCDialogView are finished here
        // even though RegistPopup never queues them.
        if (uit == UIFramework.UIType.GuildAnswerView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.GuildAnswerView);
        if (uit == UIFramework.UIType.WorldAnswerView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.WorldAnswerView);
        if (uit == UIFramework.UIType.UnLockTips)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.UnLockTips);
        if (uit == UIFramework.UIType.WorldBossNotifyView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.WorldBossNotifyView);
        if (uit == UIFramework.UIType.WorldBossStartView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.WorldBossStartView);
        if (uit == UIFramework.UIType.NPCDialogView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.NPCDialogView);
        if (uit == UIFramework.UIType.TaskGoShopPopView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.TaskGoShopPopView);
        if (uit == UIFramework.UIType.EightDiagramsView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.EightDiagramsView);
        if (uit == UIFramework.UIType.ShouChongFirstView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.ShouChongFirstView);
        if (uit == UIFramework.UIType.ShouChongDailyView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.ShouChongDailyView);
        if (uit == UIFramework.UIType.PlayDiceView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.PlayDiceView);
        if (uit == UIFramework.UIType.PKView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.PKView);
        if (uit == UIFramework.UIType.LabaTipsView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.LabaTipsView);
        if (uit == UIFramework.UIType.LabaShowExpView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.LabaShowExpView);
        if (uit == UIFramework.UIType.StoneChooseView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.StoneChooseView);
        if (uit == UIFramework.UIType.UseSpecialItemView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.UseSpecialItemView);
        if (uit == UIFramework.UIType.MasterPopupUIView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.MasterPopupUIView);
        if (uit == UIFramework.UIType.CokView)
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.CokView);
    }

    private static void PopupQueueCallBack(System.EventArgs a)
    {
        // Any EventArgs that is not a PushPopupEventArgs, or that carries no context, is ignored
        // without a log.
        PushPopupEventArgs args = a as PushPopupEventArgs;
        if (args != null && args.baseContext != null)
        {
            // Same order as the direct path in Push: mark the view WILL_OPEN, then push with the
            // bSingle value saved at queue time.
            UIFramework.Core.UIManager.ChangeUIState(args.baseContext.ViewType, UIFramework.Core.UIManager.UIState.WILL_OPEN);
            UIFramework.Core.ContextManager.Instance.Push(args.baseContext, args.bSingle);
        }
    }

    public static void PopAllView(bool hideQuickEquip = true)
    {
        UIFramework.Core.ContextManager.Instance.PopAll(null, true, true);
    }

    public static void Destroy()
    {
        // Clears the loaded normal-layer views, the context stack and UIManager's static UI state
        // table. m_IsNormalRoot is not reset, so IsNormalRoot keeps its last value.
        UIFramework.Core.UIManager.Instance.ClearNormalUI();
        UIFramework.Core.ContextManager.Instance.ClearUIStack();
        UIFramework.Core.UIManager.ClearUIState();
    }

    public static void Create()
    {
        // Only reads the two Instance properties, so whatever those getters do on first access
        // happens here. The locals are not used further.
        UIFramework.Core.UIManager uim = UIFramework.Core.UIManager.Instance;
        UIFramework.Core.ContextManager conm = UIFramework.Core.ContextManager.Instance;
    }

    /// <summary>
    /// 预加载界面 
    /// </summary>
    /// <param name="type"></param>
    public static GameObject PreLoadUI(UIFramework.UIType type)
    {
        // Loads the view synchronously through GetSingleUI and then deactivates it. The object
        // exists but stays hidden until something activates it.
        GameObject uiView = UISystem.GetSingleUI(type);
        uiView.SetActive(false);
        return uiView;
    }

    public static void AsynGetSinglePreLoadUI(UIFramework.UIType uiType, UIFramework.Core.UIManager.LoadUIComplete luc = null)
    {
        // Unlike the synchronous PreLoadUI, this only forwards to AsyGetSingleUI. The loaded
        // object is not deactivated here, so luc receives it in whatever state UIManager leaves
        // it.
        UISystem.AsyGetSingleUI(uiType, luc);
    }

    // 预加载
    public static void PreLoadUI()
    {

    }

    public static void UpdateRootOrders()
    {
        UIFramework.Core.UIManager.Instance.rootManager.UpdateOrders();
    }

    #region GuideManager

    public static GuideManager guideManager
    {
        get
        {
            // Read through UIManager.Instance on every access; nothing is cached in this class.
            return UIFramework.Core.UIManager.Instance.guideManager;
        }
    }

    #endregion
}
