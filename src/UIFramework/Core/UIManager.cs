/*
 * Loads view prefabs, attaches their view components, parents them under scene layer roots and
 * caches them per UIType in two static dictionaries: one for dont-destroy types and one for all
 * others. Asynchronous loads go through UIABMgr via OnRegistCallBack. While a load is pending,
 * callbacks for the same type are combined in _CompleteDict, and UILoadDoneCallBack invokes them
 * once, after decoAndCacheUI has recorded the object. The singleton is built lazily; its
 * constructor destroys cached normal views and calls ResetUIConfig, which finds the root
 * transforms by hierarchy path and empties them, so that hierarchy and HUD must already exist on
 * first use. A static table holds per-type open state, and SwitchRoot moves the roots out of view
 * or back and toggles the HUD and story root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UnityEngine;
using UnityEngine.UI;

namespace UIFramework.Core
{
    /// <summary>
    /// UIView管理器
    /// </summary>
    public class UIManager
    {
        #region variables
        /// <summary>
        /// Completion callback shape: the cached object, its type, and the context passed with the
        /// request. The coroutine loader always passes null as the context.
        /// </summary>
        public delegate void LoadUIComplete(GameObject obj, UIType viewType, BaseContext nextContext);

        /// <summary>
        /// Static, so it outlives Destroy(); the next instance's constructor destroys every object
        /// still held here. A value can be a destroyed object, which compares equal to null under
        /// Unity's overloaded equality, so readers test values as well as keys.
        /// </summary>
        public static Dictionary<UIType, GameObject> _UIDict = new Dictionary<UIType, GameObject>();
        /// <summary>
        /// Holds types whose IsDontDestroy is true. Neither clearing method nor DestroySingleUIDir
        /// removes entries from it; only DestroyCompleteDict does.
        /// </summary>
        public static Dictionary<UIType, GameObject> m_DontDestroyUIDic = new Dictionary<UIType, GameObject>();

        public bool UIInitDone = false;
        /// <summary>
        /// Read only by UILoadDoneCallBack: when true and the type is not IsUseRes, the loaded
        /// object is used as delivered; otherwise a copy of it is instantiated.
        /// </summary>
        public bool useAB = true;

        /// <summary>
        /// FIFO used by AsynGetSingleUIExt so coroutines whose Resources loads finish out of order
        /// still cache their views in the order they were started.
        /// </summary>
        public Queue<UIType> _loadQueue = new Queue<UIType>();

        /// <summary>
        /// A key here means a load for that type is pending. The value can be null when a request
        /// came without a callback, and the key still counts as pending.
        /// </summary>
        public Dictionary<UIType, LoadUIComplete> _CompleteDict = new Dictionary<UIType, LoadUIComplete>();

        private static UIManager _Instance;

        /// <summary>
        /// Root transforms bound in ResetUIConfig; decoAndCacheUI picks one by UIType.layerType.
        /// </summary>
        private Transform _canvasNormal;
        private Transform _MaskCover;
        private Transform _canvasCover;
        private Transform _canvasTop;
        /// <summary>
        /// Marker child of TopRoot. A "top" view takes its sibling index, which puts the view just
        /// before the marker, while "toptop" views are appended after it.
        /// </summary>
        private Transform topDevideLine;
        private Transform _CanvasCGRoot;
        private Transform _canvasStory;
        private Transform _HUD;
        public bool isInDramer = false;

        /// <summary>
        /// UIRootLayerManager component on NormalRoot, fetched in ResetUIConfig.
        /// </summary>
        public UIRootLayerManager rootManager;
        
        /// <summary>
        /// SwitchRoot moves roots to farfar to hide them and restores origin, originCover or
        /// originGuide to show them; each root has its own z.
        /// </summary>
        private Vector3 farfar = new Vector3(10000f, 10000f, 110000f);
        private Vector3 origin = new Vector3(0f, 0f, 110000f);
        private Vector3 originGuide = new Vector3(0f, 0f, 28000f);
        private Vector3 originCover = new Vector3(0f, 0f, 30000f);

        //记录每个UI的显示状态
        private static Dictionary<UIType, UIState> s_UIStateDic = new Dictionary<UIType, UIState>();

        /// <summary>
        /// GetUIState reports NONE for a type never passed to ChangeUIState. ClearUIState sets
        /// recorded types to CLOSED rather than removing them.
        /// </summary>
        public enum UIState
        {
            NONE,      //不存在
            WILL_OPEN,  //即将打开
            RUNING,     //正在显示
            CLOSED,     //即将关闭
        };

        #endregion

        #region Methods

        /// <summary>
        /// Private, so the only instance comes from Instance. Clearing runs before ResetUIConfig so
        /// views left by a previous instance in the static cache are destroyed. If any root path is
        /// missing, GameObject.Find returns null and reading .transform throws.
        /// </summary>
        private UIManager()
        {
            ClearNormalUI();
            ResetUIConfig();
        }

        /// <summary>
        /// Built on first read, which runs the constructor's clearing and root lookups.
        /// </summary>
        public static UIManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new UIManager();
                }

                return _Instance;
            }
        }

        /// <summary>
        /// careful!!! 除非退出程序！！， 否则不要调用
        /// </summary>
        public static void Destroy()
        {
            // Only drops the reference; the static caches and state table stay until the next
            // Instance read builds a manager that clears them.
            _Instance = null;
        }

        /// <summary>
        /// Destroys each non-null normal view, then empties the cache and every pending callback. A
        /// load still in flight will then still be cached in UILoadDoneCallBack, but no callback is
        /// found to notify. Dont-destroy views are untouched.
        /// </summary>
        public void ClearNormalUI()
        {
            if (null != _UIDict)
            {
                foreach (var uiGameItem in _UIDict)
                {
                    if (null != uiGameItem.Value)
                    {
                        UnityEngine.Object.Destroy(uiGameItem.Value);
                    }
                }
                _UIDict.Clear();
            }

            if (null != _CompleteDict)
            {
                _CompleteDict.Clear();
            }
        }

        /// <summary>
        /// Same as ClearNormalUI, but MainUI, SystemSettingView and HintMsg keep both their views
        /// and their pending callbacks. The first loop only destroys and does not remove entries,
        /// because a Dictionary can't be modified while it is enumerated.
        /// </summary>
        public void LocalizationClearNormalUI()
        {
            if (null != _UIDict)
            {
                foreach (var uiGameItem in _UIDict)
                {
                    if (uiGameItem.Key == UIType.MainUI || uiGameItem.Key == UIType.SystemSettingView || uiGameItem.Key == UIType.HintMsg) continue;
                    if (null != uiGameItem.Value)
                    {
                        UnityEngine.Object.Destroy(uiGameItem.Value);
                    }
                }

                // Keys are copied to a list first, so removal doesn't invalidate the dictionary's
                // enumerator; the same applies to the callback keys below.
                var valueList = _UIDict.Keys.ToDynList();
                for (var i = valueList.Count - 1; i >=  0; i--)
                {
                    var item = valueList[i];
                    if (item == UIType.MainUI || item == UIType.SystemSettingView || item == UIType.HintMsg) continue;
                    _UIDict.Remove(item);
                }
                
                var completeList = _CompleteDict.Keys.ToDynList();
                for (var i = completeList.Count - 1; i >=  0; i--)
                {
                    var item = completeList[i];
                    if (item == UIType.MainUI || item == UIType.SystemSettingView || item == UIType.HintMsg) continue;
                    _CompleteDict.Remove(item);
                }
            }
        }

        /// <summary>
        /// Picks the dictionary by IsDontDestroy; returns null when absent, or a destroyed object
        /// that compares equal to null.
        /// </summary>
        public GameObject GetUIGameObject(UIType type, Transform mParent = null)
        {
            GameObject go = null;
            if (type.IsDontDestroy)
            {
                m_DontDestroyUIDic.TryGetValue(type, out go);
            }
            else
            {
                _UIDict.TryGetValue(type, out go);
            }
            return go;
        }

        /// <summary>
        /// Binds each layer root by its full path and empties it, sparing the named children listed
        /// below. UnityEngine.Object.Destroy is deferred to the end of the frame, so destroyed
        /// children remain in the hierarchy until then.
        /// </summary>
        public void ResetUIConfig()
        {
            _canvasNormal = GameObject.Find("UIRoot/UICamera/NormalRoot").transform;
            // Resizes NormalRoot through SetSizeWithCurrentAnchors and recenters it by zeroing
            // anchoredPosition.
            if (MainGame.IsIphoneX)
            {
                RectTransform normalRec = _canvasNormal.GetComponent<RectTransform>();
                normalRec.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1274);
                normalRec.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 640);
                normalRec.anchoredPosition = Vector2.zero;
                origin = new Vector3(0f, 0f, 110000f);
            }
            
            foreach (Transform item in _canvasNormal)
            {
                GameObject.Destroy(item.gameObject);
            }

            _canvasCover = GameObject.Find("UIRoot/UICamera/CoverRoot").transform;

            foreach (Transform item in _canvasCover)
            {
                // HintMsgView and ShowEffect survive the cover-root clear.
                if (item.name == "HintMsgView" || item.name == "ShowEffect")
                {
                    continue;
                }
                GameObject.Destroy(item.gameObject);
            }

            _canvasTop = GameObject.Find("UIRoot/UICamera/TopRoot").transform;
            // The divider is skipped in the loop below so decoAndCacheUI can still use it as the
            // insertion point for "top" views.
            topDevideLine = GameObject.Find("UIRoot/UICamera/TopRoot/____devideLine").transform;
            foreach (Transform item in _canvasTop)
            {
                if (item.name == "____devideLine"
                    || item.name == "ProgressBar"
                    || item.name == "SectionBg")
                {
                    continue;
                }
                GameObject.Destroy(item.gameObject);
            }

            _canvasStory = GameObject.Find("UIRoot/UICamera/StoryRoot").transform;
            foreach (Transform item in _canvasStory)
            {
                GameObject.Destroy(item.gameObject);
            }

            // CGRoot is bound but, unlike the other roots, not emptied.
            _CanvasCGRoot = GameObject.Find("UIRoot/UICamera/CGRoot").transform;
            
            rootManager = _canvasNormal.GetComponent<UIRootLayerManager>();
            // Found by name, not by path under UIRoot; CanvasG_hud and SwitchRoot use it.
            _HUD = GameObject.Find("HUD").transform;
            _MaskCover = GameObject.Find("UIRoot/UICamera/MaskRoot").transform;
            foreach (Transform item in _MaskCover)
            {
                GameObject.Destroy(item.gameObject);
            }
        }

        public Transform CanvasNormal { get { return _canvasNormal; } }

        public Transform MaskRoot { get { return _MaskCover; } }

        public Transform CoverRoot { get { return _canvasCover; } }

        public Transform CanvasTop { get { return _canvasTop; } }

        /// <summary>
        /// Calls GetComponent on every read; returns null if HUD has no CanvasGroup.
        /// </summary>
        public CanvasGroup CanvasG_hud
        {
            get
            {
                return _HUD.GetComponent<CanvasGroup>();
            }
        }

        /// <summary>
        /// A null type is ignored; otherwise the state for that type is recorded in the static
        /// table.
        /// </summary>
        public static void ChangeUIState(UIType type, UIState state)
        {
            if (type == null)
            {
                return;
            }

            s_UIStateDic.AddOrReplace(type, state);
        }

        /// <summary>
        /// TryGetValue sets the out value to default(UIState), which is NONE, when the type is
        /// absent. A null type throws ArgumentNullException from the dictionary, unlike in
        /// ChangeUIState.
        /// </summary>
        public static UIState GetUIState(UIType type)
        {
            UIState state = UIState.NONE;
            s_UIStateDic.TryGetValue(type, out state);
            return state;
        }

        /// <summary>
        /// Keys are copied first so the dictionary isn't written while its key collection is being
        /// enumerated.
        /// </summary>
        public static void ClearUIState()
        {
            var keyList = s_UIStateDic.Keys.ToDynList();
            foreach (var k in keyList)
            {
                s_UIStateDic[k] = UIState.CLOSED;
            }
        }

        private GuideManager guideManager_;

        /// <summary>
        /// On first read, loads "View/GuideManager" under the UICamera through the bundle path and
        /// caches its GuideManager component. The null check uses Unity equality, so a destroyed
        /// component also triggers a reload. Assigning null forces the next read to load it again.
        /// </summary>
        public GuideManager guideManager
        {
            get
            {
                if (guideManager_ == null)
                    guideManager_ = LoadUiGameObject("View/GuideManager", MainGame.currentMainGame.UICamera.transform).GetComponent<GuideManager>();
                return guideManager_;
            }
            set
            {
                guideManager_ = value;
            }
        }

        /// <summary>
        /// Reading guideManager here can load the guide prefab as a side effect.
        /// </summary>
        public bool IsGuide()
        {
            return null != guideManager && guideManager.IsPlaying4();
        }


        /// <summary>
        /// Static twin of GetUIGameObject, usable without the instance.
        /// </summary>
        public static GameObject GetUIGameObjectByType(UIType uiType)
        {
            GameObject go = null;
            if (uiType.IsDontDestroy)
            {
                m_DontDestroyUIDic.TryGetValue(uiType, out go);
            }
            else
            {
                _UIDict.TryGetValue(uiType, out go);
            }

            return go;
        }

        /// <summary>
        /// 异步获得UIView,可能有不是UIView的游戏对象
        /// 处理方法是自己在回调里进行验证
        /// </summary>
        public void AsynGetSingleUI(UIType uiType, LoadUIComplete luc = null, BaseContext nextContext = null)
        {
            // Example: two calls for the same uncached type, A then B, before the load ends. A
            // creates the entry and registers the load; B finds the key, appends its callback and
            // returns. The combined delegate then runs once with A's nextContext, and B's
            // nextContext is not used.
            if (_CompleteDict.ContainsKey(uiType))
            {
                _CompleteDict[uiType] += luc;
                return;
            }
            else
            {
                _CompleteDict[uiType] = luc;
            }
            // Cached case: the entry just added is removed and invoked synchronously, so the
            // callback runs before this method returns.
            bool isCachedUI = IsCachedUI(uiType);
            if (!isCachedUI)
            {
                // The type and context travel as the request's user and user2 objects, which
                // UILoadDoneCallBack reads back from m_sysUser and m_sysUser2.
                OnRegistCallBack(uiType.Path, UILoadDoneCallBack, uiType, nextContext, null, uiType.IsUseRes);
            }
            else
            {
                LoadUIComplete com;
                if (_CompleteDict.TryGetValue(uiType, out com))
                {
                    _CompleteDict.Remove(uiType);
                    if (com != null)
                    {
                        com(GetUIGameObject(uiType), uiType, nextContext);
                    }
                }
            }
        }

        /// <summary>
        /// Completion handler for loads started by AsynGetSingleUI; it relies on m_sysUser being
        /// the UIType.
        /// </summary>
        public void UILoadDoneCallBack(MeltaZoLoadAysnReq req)
        {
            UIType uiType = req.m_sysUser as UIType;
            BaseContext nextContext = null;
            if (req.m_sysUser2 != null)
            {
                nextContext = req.m_sysUser2 as BaseContext;
            }

            // When nothing was loaded, the error is logged and the _CompleteDict entry stays, so
            // later AsynGetSingleUI calls for this type only append callbacks and start no new
            // load.
            if (req.m_loadObj != null)
            {
                GameObject go = null;
                if (useAB && !uiType.IsUseRes)
                {
                    go = req.m_loadObj as GameObject;
                }
                else
                {
                    go = UnityEngine.Object.Instantiate(req.m_loadObj) as GameObject;
                }

                // These types get their view component here, before decoAndCacheUI.
                // AttachViewClass then finds the component present and adds nothing. The middle
                // four are added only when absent.
                if (uiType == UIType.AncientBattleShop)
                {
                    go.AddComponent<AncientBattleShopView>();
                }
                else if (uiType == UIType.TreasureShopView)
                {
                    go.AddComponent<TreasureShopView>();
                }
                else if (uiType == UIType.LollipopShopView)
                {
                    go.AddComponent<LollipopShopView>();
                }
                else if (uiType == UIType.NPCSaleView)
                {
                    go.AddComponent<NPCSaleView>();
                }
                else if (uiType == UIType.MasterPopupUIView)
                {
                    var comp = go.GetComponent<MasterPopupUIView>();
					if (comp == null)
                    	go.AddComponent<MasterPopupUIView>();
                }
                else if (uiType == UIType.AncientBattlePopupUIView)
                {
                    var comp = go.GetComponent<AncientBattlePopupUIView>();
					if (comp == null)
                    	go.AddComponent<AncientBattlePopupUIView>();
                }
                else if (uiType == UIType.AncientBattleStartPopupUIView)
                {
                    var comp = go.GetComponent<AncientBattleStartPopupUIView>();
					if (comp == null)
                    	go.AddComponent<AncientBattleStartPopupUIView>();
                }
                else if (uiType == UIType.LabaPopView)
                {
                    var comp = go.GetComponent<LabaPopView>();
					if (comp == null)
                    	go.AddComponent<LabaPopView>();
                }
                else if (uiType == UIType.TaskGoShopPopView)
                {
                    go.transform.TryGetComponent<TaskGoShopPopView>(true);
                }
                else if (uiType == UIType.WorldBossStartView)
                {
                    go.transform.TryGetComponent<WorldBossStartView>(true);
                }

                // Decorating, parenting and recording happen before the callbacks, so a callback
                // that calls GetUIGameObject sees the new object.
                decoAndCacheUI(go, uiType);

                LoadUIComplete com;
                // The entry is removed before invoking, so a callback that requests the same type
                // again is served from the cache instead of being appended to the delegate already
                // running.
                if (_CompleteDict.TryGetValue(uiType, out com))
                {
                    _CompleteDict.Remove(uiType);
                    if (com != null)
                    {
                        com(go, uiType, nextContext);
                    }
                }
            }
            else
            {
                NKDebugTool.LogError("找不到 UItype = " + uiType.Name);
            }
        }

        /// <summary>
        /// 异步获得UIView,可能有不是UIView的游戏对象
        /// 处理方法是自己在回调里进行验证
        /// </summary>
        public IEnumerator AsynGetSingleUIExt(UIType uiType)
        {
            // Coroutine loader using Resources.LoadAsync. It never adds to _CompleteDict; it only
            // consumes callbacks registered elsewhere, always with a null context.
            bool isCachedUI = IsCachedUI(uiType);
            if (!isCachedUI)
            {
                // Example: A, then B, are started; B's asset arrives first and waits while A is
                // the queue head. A finishes and dequeues, and on the next frame B is the head and
                // proceeds. The queue can't be empty at Peek because this call's own entry is in
                // it.
                _loadQueue.Enqueue(uiType);
                ResourceRequest asyncL = Resources.LoadAsync(uiType.Path);

                yield return asyncL;
                while (_loadQueue.Peek() != uiType)
                {
                    yield return null;
                }
                _loadQueue.Dequeue();

                GameObject go = UnityEngine.Object.Instantiate(asyncL.asset) as GameObject;
                decoAndCacheUI(go, uiType);
              
                LoadUIComplete com;
                if (_CompleteDict.TryGetValue(uiType, out com))
                {
                    _CompleteDict.Remove(uiType);
                    if (com != null)
                    {
                        com(go, uiType, null);
                    }
                }
            }
            else
            {
                LoadUIComplete com;
                if (_CompleteDict.TryGetValue(uiType, out com))
                {
                    _CompleteDict.Remove(uiType);
                    if (com != null)
                    {
                        com( GetUIGameObject(uiType) , uiType, null);
                    }
                }
            }
        }

        /// <summary>
        /// 判断某种类型的UI是否开启,true 开启 false 未开启或不存在
        /// </summary>
        /// <param name="uitype"></param>
        /// <returns></returns>
        public bool IsUIOpen(UIType uitype, bool bActive)
        {
            // With bActive false, having a live cached object is enough. With bActive true, the
            // object's own activeSelf flag decides, ignoring whether its parents are active. For a
            // missing normal type, the key is pruned but its pending callbacks are left.
            GameObject go = GetUIGameObject(uitype);

            if (null != go)
            {
                if (!bActive)
                {
                    return true;
                }
                else
                {
                    if (go.activeSelf)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            else
            {
                if (!uitype.IsDontDestroy)
                {
                    _UIDict.Remove(uitype);
                }
            }
            return false;
        }

        /// <summary>
        /// True only for a key whose value is not null and not destroyed.
        /// </summary>
        public bool IsCachedUI(UIType uiType)
        {
            bool isCachedUI = false;
            if (uiType.IsDontDestroy)
            {
                isCachedUI = (m_DontDestroyUIDic.ContainsKey(uiType) && (m_DontDestroyUIDic[uiType] != null));
            }
            else
            {
                isCachedUI = (_UIDict.ContainsKey(uiType) && (_UIDict[uiType] != null));
            }
            return isCachedUI;
        }

        public GameObject GetSingleUI(UIType uiType)
        {
            // Synchronous load. It always uses the bundle path, whatever uiType.IsUseRes says, and
            // loads with no parent, which decoAndCacheUI then sets.
            bool isCachedUI = IsCachedUI(uiType);

            if (!isCachedUI)
            {
                NDKSporeMgr.Instance.ProfierBeginSample("GetSingleUI");

                // HintMsg is never loaded here; when not cached, the caller gets null.
                if (uiType == UIType.HintMsg)
                {
                    return null;
                }

                GameObject go = LoadUiGameObject(uiType.Path, null, false);
                decoAndCacheUI(go, uiType);
                NKDebugTool.LogWarning("GetSingleUI: ui type == " + uiType.Name);
                NDKSporeMgr.Instance.ProfierEndSample(null);

                return go;
            }
            else
            {
                return GetUIGameObject(uiType);
            }
        }

        /// <summary>
        /// Ignores req.m_loadObj and loads the prefab synchronously from Resources by the type's
        /// path before caching it.
        /// </summary>
        public void GetSingleUICallBack(MeltaZoLoadAysnReq req)
        {
            UIType uiType = req.m_sysUser as UIType;

            GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(uiType.Path));
            decoAndCacheUI(go, uiType);
            GetUIGameObject(uiType);
        }

        /// <summary>
        /// Adds an optional backing child, attaches the view class, sets BaseView fields, parents
        /// by layer, renames and records. Callers rely on the object being cached when this
        /// returns.
        /// </summary>
        public void decoAndCacheUI(GameObject go, UIType uiType)
        {
			// Stays null for window types other than the two backed ones; it is stored in
			// BaseView.blackBak either way.
			GameObject blackGo = null;
            switch (uiType.wintype)
            {
                // Half-transparent backing: a white-tinted Image at alpha 0.59 with the common
                // bg_black sprite, made the first sibling so it draws behind the view's other
                // children. Adding an Image also adds a RectTransform, which the next lines rely
                // on.
                case windowType.mod_halfTspBak:
                    blackGo = new GameObject("tspbak");
                    Image im = blackGo.AddComponent<Image>();
                    im.color = new Color(1, 1, 1, 0.59f);
                    im.LoadSprite("common","bg_black");
                    // 1136x640 matches the fallback size in GetReferenceResolution; UIKeepScale is
                    // given a scale of 10 on both axes.
                    blackGo.GetComponent<RectTransform>().sizeDelta = new Vector2(1136, 640);
                    UIKeepScale kp = blackGo.AddComponent<UIKeepScale>();
                    kp.Scale = new Vector2(10, 10);
                    blackGo.transform.SetParent(go.transform, false);
                    blackGo.transform.SetAsFirstSibling();
                    blackGo.transform.localPosition = Vector3.zero;
                    blackGo.layer = LayerMask.NameToLayer("UI");

                    break;

                // Fully transparent backing. An added Image keeps raycastTarget at its default of
                // true, so it still receives UI pointer raycasts over its area.
                case windowType.mod_tspBak:
                    blackGo = new GameObject("nonobak");
                    Image imBlack = blackGo.AddComponent<Image>();
                    imBlack.color = new Color(0, 0, 0, 0);
                    blackGo.GetComponent<RectTransform>().sizeDelta = new Vector2(1136, 640);
                    UIKeepScale kpBack = blackGo.AddComponent<UIKeepScale>();
                    kpBack.Scale = new Vector2(10, 10);
                    blackGo.transform.SetParent(go.transform, false);
                    blackGo.transform.SetAsFirstSibling();
                    blackGo.transform.localPosition = Vector3.zero;
                    blackGo.layer = LayerMask.NameToLayer("UI");

                    break;
            }

            // Runs before the BaseView lookup so a view found by AttachViewClass gets its fields
            // set. With no BaseView, GetComponent returns null and the assignment throws; the
            // exception is logged, and the object is still parented and recorded.
            AttachViewClass(go, uiType);
            try
            {
                go.GetComponent<BaseView>().UItype = uiType;
                go.GetComponent<BaseView>().blackBak = blackGo;
            }
            catch (Exception)
            {
                NKDebugTool.LogError("decoAndCacheUI except:" + uiType.Path + " index:" + uiType);
            }

            // A layer type not listed here leaves the object wherever it already was.
            switch (uiType.layerType)
            {
                case UIType.ViewLayerType.normal:
                    go.transform.SetParent(_canvasNormal, false);
                    break;
                case UIType.ViewLayerType.cover:
                    go.transform.SetParent(_canvasCover, false);
                    break;
                case UIType.ViewLayerType.toptop:
                    go.transform.SetParent(_canvasTop, false);
                    break;
                case UIType.ViewLayerType.top:
                    go.transform.SetParent(_canvasTop, false);
                    go.transform.SetSiblingIndex(topDevideLine.GetSiblingIndex());
                    // LoadingGame with extraChatTag set to 1 clears TopRoot's offsets;
                    // DestroySingleUIDir later applies the chat-width inset again.
                    if (uiType == UIType.LoadingGame && PlayerPrefs.GetInt("extraChatTag") == 1)
                    {
                        _canvasTop.rectTransform().offsetMin = new Vector2(0,0);
                        _canvasTop.rectTransform().offsetMax = new Vector2(0,0);
                    }
                    break;
                case UIType.ViewLayerType.story:
                    go.transform.SetParent(_canvasStory, false);
                    break;
                case UIType.ViewLayerType.cgRoot:
                    go.transform.SetParent(_CanvasCGRoot, false);
                    break;

            }

            // Replaces Unity's "(Clone)" suffix with the type's name.
            go.name = uiType.Name;

            RecordUIGameObject(uiType, go);
        }

        /// <summary>
        /// A prefab that carries no view yet (the blank stand-in for a missing prefab) gets the view
        /// class named like the prefab, else like the UIType field ("View/DressPreview" opens
        /// FashionDressPreview).
        /// </summary>
        private static void AttachViewClass(GameObject go, UIType uiType)
        {
            // This rescans UIType's public static fields and every type in BaseView's assembly on
            // each call. f.GetValue returns object, so == is reference equality against uiType. A
            // class named like uiType.Name wins over one named like the field; among several
            // matches, the first in GetTypes order is taken.
            FieldInfo field = Array.Find(typeof(UIType).GetFields(BindingFlags.Public | BindingFlags.Static), f => f.GetValue(null) == uiType);
            Type[] views = Array.FindAll(typeof(BaseView).Assembly.GetTypes(), t => typeof(BaseView).IsAssignableFrom(t) && !t.IsAbstract);
            Type view = Array.Find(views, t => t.Name == uiType.Name) ?? Array.Find(views, t => field != null && t.Name == field.Name);
            if (view != null && go.GetComponent(view) == null)
            {
                go.AddComponent(view);
            }
        }

        /// <summary>
        /// A null type is logged and not recorded; otherwise the object goes into the dictionary
        /// chosen by IsDontDestroy.
        /// </summary>
        private void RecordUIGameObject(UIType type, GameObject go)
        {
            if(type == null)
            {
                NKDebugTool.LogError("Can never use null!");
                return;
            }

            if (type.IsDontDestroy)
            {
                m_DontDestroyUIDic.AddOrReplace( type, go );
            }
            else
            {
                _UIDict.AddOrReplace( type, go );
            }
        }

        public void DestroySingleUI(UIType uiType, bool bImmediatly = false)
        {
            // With DelayCloseSecs > 0, an NKTimer runs DestroySingleUIDir once on its first tick
            // and then disposes itself. Until then the object stays cached, so IsUIOpen and the
            // getters still return it.
            if (uiType.DelayCloseSecs > 0)
            {
                NKTimer timer = new NKTimer("ContextManager");
                timer.Interval = TimeSpan.FromSeconds(uiType.DelayCloseSecs);
                timer.Tick = delegate(object sender, EventArgs args)
                {
                    DestroySingleUIDir(uiType, bImmediatly);
                    timer.Dispose();
                    timer = null;
                };
                timer.Start();
            }
            else
            {
                DestroySingleUIDir(uiType, bImmediatly);
            }
        }

        /// <summary>
        /// A type with no cached object but a pending load gets its callbacks replaced by
        /// DestroyCompleteDict, so the view is destroyed as soon as it arrives and the original
        /// requesters are never called. Only _UIDict is checked, so a loaded dont-destroy type is
        /// never removed here.
        /// </summary>
        public void DestroySingleUIDir(UIType uiType, bool bImmediatly = false)
        {
            // Only normal types are handled; the return below skips the TopRoot offset update.
            if (!_UIDict.ContainsKey(uiType))
            {
                if (_CompleteDict.ContainsKey(uiType))
                {
                    _CompleteDict[uiType] = DestroyCompleteDict;
                }

                return;
            }
            else
            {
                // A stale entry whose object was already destroyed is dropped, and the method
                // returns without touching offsets.
                if (_UIDict[uiType] == null)
                {
                    _UIDict.Remove(uiType);
                    return;
                }
                _CompleteDict.Remove(uiType);
                // Removed from the cache before destruction, so a request during the 0.5 s delay
                // loads a fresh copy instead of receiving the dying one.
                GameObject obj = _UIDict[uiType];
                _UIDict.Remove(uiType);
                
                // When GlobalMethod.IsPlayUIAnim() returns true and bImmediatly is false,
                // destruction waits 0.5 s through GlobalMethod.DelayAct.
                if (bImmediatly || !GlobalMethod.IsPlayUIAnim())
                {
                    UnityEngine.Object.Destroy(obj);
                }
                else
                {
                    GlobalMethod.DelayAct(0.5f, delegate()
                    {
                        UnityEngine.Object.Destroy(obj);
                    });
                }
            }
            // After an actual removal, TopRoot's right edge is inset by GlobalMethod.chatViewWidth
            // when extraChatTag is 1, and reset to zero otherwise.
            if (PlayerPrefs.GetInt("extraChatTag") == 1)
            {
                _canvasTop.rectTransform().offsetMin = new Vector2(0,0);
                _canvasTop.rectTransform().offsetMax = new Vector2(-GlobalMethod.chatViewWidth,0);
            }
            else
            {
                _canvasTop.rectTransform().offsetMin = new Vector2(0,0);
                _canvasTop.rectTransform().offsetMax = new Vector2(0,0);
            }

        }

        private void DestroyCompleteDict(GameObject o, UIType u, BaseContext nextContext)
        {
            // Runs as the load callback, after decoAndCacheUI has recorded the object in the
            // dictionary of its kind, so the entry exists there.
            UnityEngine.Object.Destroy(o);
            if (u.IsDontDestroy)
            {
                m_DontDestroyUIDic.Remove(u);
            }
            else
            {
                _UIDict.Remove(u);
            }
        }

        public void SwitchRoot(bool bNormal, bool hideGuide)
        {
            // With extraChatTag set to 1, hiding moves the normal and cover roots (and the guide
            // if hideGuide) to farfar. Showing only sets offsets that inset the right edge by
            // chatViewWidth and never restores those positions.
            if (PlayerPrefs.GetInt("extraChatTag") == 1)
            {
                if (!bNormal)
                {
                    _canvasNormal.transform.localPosition = farfar;
                    _canvasCover.transform.localPosition = farfar;   
                    if(hideGuide)
                        guideManager.transform.localPosition = farfar; 
                }
                else
                {
                    var finalNormal = _canvasNormal.rectTransform();
                    finalNormal.offsetMin = new Vector2(0,0);
                    finalNormal.offsetMax = new Vector2(-GlobalMethod.chatViewWidth,0);
                    var finalCover = _canvasCover.rectTransform();
                    finalCover.offsetMin = new Vector2(0,0);
                    finalCover.offsetMax = new Vector2(-GlobalMethod.chatViewWidth,0);
                    if (hideGuide)
                    {
                        var guideFinal = guideManager.rectTransform();
                        guideFinal.offsetMin = new Vector2(0,0);
                        guideFinal.offsetMax = new Vector2(-GlobalMethod.chatViewWidth,0);
                    }

                }
            }
            else
            {
                // Without the chat tag, the guide moves with the roots only when hideGuide is true
                // and GuideManager.checkGuidDone14512 is 0; otherwise it is put at originGuide
                // whatever bNormal is.
                _canvasNormal.transform.localPosition = bNormal ? origin : farfar;
                _canvasCover.transform.localPosition = bNormal ? originCover : farfar;            
                if (hideGuide && GuideManager.checkGuidDone14512 == 0)
                    guideManager.transform.localPosition = bNormal ? originGuide : farfar;
                else
                    guideManager.transform.localPosition = originGuide;
            }

            // HUD particles stop on hide and restart on show only if they are stopped. A HUD
            // Canvas is disabled rather than deactivating the object, and SetActive is used only
            // when no Canvas exists. The story root is active exactly when bNormal is false.
            Canvas can = _HUD.gameObject.GetComponent<Canvas>();
            ParticleSystem[] tips = _HUD.gameObject.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < tips.Length; ++i )
            {
                if (!bNormal) tips[i].Stop();
                else if (tips[i].isStopped) tips[i].Play();
            }
            if (null != can)
            {
                can.enabled = bNormal;
            }
            else
            {
                _HUD.gameObject.SetActive(bNormal);
            }

            _canvasStory.gameObject.SetActive(!bNormal);
            //修改刘海屏适配
            if (MainGame.IsIphoneX)
            {
                // Reading guideManager here can load it; the guide's horizontal offsets are
                // reapplied on every call.
                guideManager.GetComponent<RectTransform>().offsetMax = new Vector2(-58, 0);
                guideManager.GetComponent<RectTransform>().offsetMin = new Vector2(58, 0);
            }
        }

        public void SetGuideTransformNormal()
        {
            // Same guide placement as the non-chat show path, without touching the other roots or
            // the HUD.
            guideManager.transform.localPosition = originGuide;
            //修改刘海屏适配
            if (MainGame.IsIphoneX)
            {
                guideManager.GetComponent<RectTransform>().offsetMax = new Vector2(-58, 0);
                guideManager.GetComponent<RectTransform>().offsetMin = new Vector2(58, 0);
            }
        }

        public void RefreshFxProDof(bool state)
        {
            // During play (GameGlobal.Data.PlayGame), true disables the main camera after
            // OnCheckOpenGUI and false re-enables it after OnCheckCloseGUI. Outside play, only
            // true acts, and it enables the camera; false does nothing.
            if (GameGlobal.Data.PlayGame)
            {
                if (state)
                {
                    NKSporePhysical.Instance.OnCheckOpenGUI();
                    MainGame.currentMainGame.m_MainCamera.enabled = false;
                }
                else
                {
                    NKSporePhysical.Instance.OnCheckCloseGUI();
                    MainGame.currentMainGame.m_MainCamera.enabled = true;
                }
            }
            else
            {
                if (state)
                { 
                    NKSporePhysical.Instance.OnCheckCloseGUI();
                    MainGame.currentMainGame.m_MainCamera.enabled = true;
                }
            }
        }

        /// <summary>
        /// Looks only at types in RUNING or WILL_OPEN. It returns false as soon as any such type
        /// lacks HasDof, whatever the iteration order. Otherwise it returns true only if at least
        /// one is mod_halfTspBak. Example: A (HasDof, half backing) and B (HasDof, transparent
        /// backing) give count 1, so true; with nothing open, false.
        /// </summary>
        private bool getDofAlive()
        {
            int count = 0;
            foreach(var pair in s_UIStateDic)
            {
                if(pair.Value == UIState.RUNING || pair.Value == UIState.WILL_OPEN)
                { 
                    if (!pair.Key.HasDof)
                        return false;

                    if (pair.Key.wintype == windowType.mod_halfTspBak)
                        ++count;
                }
            }
            return count > 0;
        }

        public Vector2 GetReferenceResolution()
        {
            // Looks up UIRoot on every call and reads its CanvasScaler, falling back to 1136x640
            // when there is none.
            Transform scaler_parent = GameObject.Find("UIRoot").transform;
            CanvasScaler canscaler = scaler_parent.GetComponent<CanvasScaler>();
            if (null == canscaler)
            {
                return new Vector2(1136, 640);
            }

            return canscaler.referenceResolution;
        }

        public void OnRegistCallBack(string path, MeltaZoLoadAysnReq.loadDoneFunc func, object user = null, object user2 = null, object user3 = null, bool useResource = false)
        {
            // Forwards to UIABMgr; the user objects come back on the request in the completion
            // callback.
            UIABMgr.Instance.OnRegistCallBack(path, func, user, user2, user3, useResource);
        }

        public GameObject LoadUiGameObject(string mPath, Transform mParent = null, bool isUseRes = false)
        {
            // The Resources path instantiates without a parent and ignores mParent; only the
            // bundle path passes it on.
            if (isUseRes)
            {
                return UnityEngine.Object.Instantiate(Resources.Load(mPath)) as GameObject;
            }
            else
            {
                return UIABMgr.Instance.LoadUiGameObject(mPath, mParent);
            }
        }

        /// <summary>
        /// 加载常用的sprite，通过SpriteLoderExt加载处理，不要对返回值进行非SpriteLoderExt的处理
        /// </summary>
        /// <param name="image"></param>
        /// <param name="atalasName"></param>
        /// <param name="spriteName"></param>
        /// <returns></returns>
        public Sprite LoadSprite(Image image, string atalasName, string spriteName, bool bSetNativeSize = false, bool bAloneLoad = false)
        {
            // Only empty strings short-circuit: null names fail both == "" checks and go on to
            // UIABMgr. On the early return, image.sprite is left unchanged.
            if ("" == atalasName || "" == spriteName)
            {
                return null;
            }
            // The image's GameObject is passed as the owner of the loaded sprite; the result is
            // assigned even when it is null.
            Sprite loadSp = UIABMgr.Instance.LoadSprite(image.gameObject, atalasName, spriteName, bAloneLoad);
            image.sprite = loadSp;
            if (bSetNativeSize)
            {
                image.SetNativeSize();
            }

            return loadSp;
        }

        /// <summary>
        /// 加载特效常用的Sprite不属于任何UI的Texture2D， 通过spriteLoaderext 加载处理，不要对返回值进行其他处理
        /// </summary>
        /// <param name="belongObj">特效所属UI的GameObject<param>
        public Sprite LoadSprite(GameObject belongObj, string atalasName, string spriteName, bool bSetNativeSize = false)
        {
            // Passes belongObj as owner with alone-loading always false.
            Sprite loadSp = UIABMgr.Instance.LoadSprite(belongObj, atalasName, spriteName , false);
            return loadSp;
        }

        public Texture2D LoadSpineTexture2D(GameObject belongObj, string atalasName, string spriteName, bool bSetNativeSize = false, bool bAloneLoad = false)
        {
            Texture2D loadSp = UIABMgr.Instance.LoadSpineTexture2D(belongObj, atalasName, spriteName, bAloneLoad);
            return loadSp;
        }

        public Font LoadUiFont(string mPath, GameObject belong)
        {
            return UIABMgr.Instance.LoadUiFont(mPath, belong);
        }

        /// <summary>
        /// 加载属于某个UI的Texture2D，使用结束之后自动销毁
        /// </summary>
        /// <param name="belongObj">资源所在的UI</param>
        public Texture2D LoadTexture2D(GameObject belongObj, string spritePath)
        {
            // UIABMgr takes the path first and the owner second, the reverse of this method's
            // parameters.
            Texture2D loadSp = UIABMgr.Instance.LoadTexture2D(spritePath, belongObj);
            return loadSp;
        }

        public void LoadGameObjectAsync(string mPath, Action<GameObject> abDone)
        {
        }

        GuideBattleView _battleGuide;
        public GuideBattleView BattleGuide
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed component as missing, so
                // the next read loads "View/GuideBattleView" under the UICamera again. With no
                // setter, the field changes only through this getter.
                if (null == _battleGuide)
                    _battleGuide = LoadUiGameObject("View/GuideBattleView", MainGame.currentMainGame.UICamera.transform).GetComponent<GuideBattleView>();
                return _battleGuide;
            }
        }




        #endregion
    }
}
