/*
 * Runs scripted cutscenes as behaviac behaviour trees on a persistent singleton created by
 * InitShare. Awake points the behaviac workspace at the exported bson trees, and Start builds the
 * drama camera with its skip button and hides every child. StartPlay loads a tree into the
 * DramaAgent, binds a CameraAgent, marks the status running and swaps the main camera for the
 * drama camera. Update then ticks the tree each frame while GameGlobal.Data.m_PlayDramaNow is set.
 * When the tree returns anything other than running or invalid, or the player skips, StopPlay
 * tears the scene down and drains the queued finish callbacks and the one-shot reload action.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UIFramework.Core;
using UnityEngine.UI;
using Spine.Unity;

public class DramaManager : MonoBehaviour
{
    /// <summary>
    /// Set only by InitShare; Share returns null until InitShare has run.
    /// </summary>
    private static DramaManager share;
    public string dramaName;
    public Camera dramaCamera;
    private DramaAgent mDramaAgent;

    public string curPlayName;

    /// <summary>
    /// A one-shot action that runs at the end of the next StopPlay and is then cleared.
    /// </summary>
    private System.Action _actionOnReload;
    public UIMovieRoot2 m_UnitBubble;
    /// <summary>
    /// StartPlay resets both flags and destroyDrama reads them, so teardown undoes only what this
    /// play turned on.
    /// </summary>
    private bool isNeedShowWave;
    private bool isNeedCloseColor;
    private Button _btnSkip;
    private Transform _rootBtnSkip;
    /// <summary>
    /// Finish callbacks queued by AddFinishCallBack and drained by InvokeCallBack.
    /// </summary>
    private List<CallBackHandle> callBackHandleList = new List<CallBackHandle>();
    public static DramaManager Share
    {
        get
        {
            return share;
        }
    }

    /// <summary>
    /// Does nothing after the first call. AddComponent runs Awake at once, but Start runs later, so
    /// the drama camera does not exist yet when this returns.
    /// </summary>
    public static void InitShare()
    {
        if (share == null)
        {
            GameObject go = new GameObject("DramaRoot");
            UnityEngine.Object.DontDestroyOnLoad(go);
            share = go.AddComponent<DramaManager>();
        }
    }

    /// <summary>
    /// Write-only; each assignment replaces the previous action rather than adding to it.
    /// </summary>
    public System.Action ActionOnReload
    {
        set
        {
            NKDebugTool.LogError("DramaManager:reg reload for OnApplicationPause or PingTimeOut");
            _actionOnReload = value;
        }
    }


    private behaviac.EBTStatus _status;
    /// <summary>
    /// True from StartPlay until StopPlay sets the status to BT_INVALID or a tick returns some
    /// other status.
    /// </summary>
    public bool IsPlaying {
        get { return _status == behaviac.EBTStatus.BT_RUNNING; }
    }

    void Awake()
    {
        behaviac.Debug.LogWarning("InitBehavic");
        mDramaAgent = transform.TryGetComponent<DramaAgent>(true);
        // The path and format must be set here, before LoadDrama loads any tree.
        behaviac.Workspace.Instance.FilePath = getExportedFilePath();
        behaviac.Workspace.Instance.FileFormat = behaviac.Workspace.EFileFormat.EFF_bson;
    }

    void Start()
    {
        UnityEngine.Object asset = Resources.Load("DramaRes/dramaCamera");
        GameObject goc = UnityEngine.Object.Instantiate(asset) as GameObject;
        goc.name = "dramaCamera";
        goc.transform.SetParent(transform, false);
        dramaCamera = goc.GetComponent<Camera>();

        _rootBtnSkip           = goc.transform.Find("UIMovieSkip");
        _btnSkip               = _rootBtnSkip.Find("btn_skip").GetComponent<Button>();
        _btnSkip.onClick.AddListener(SkipDrama);
        dramaCamera.enabled = false;
        dramaCamera.allowHDR = false;
        dramaCamera.allowMSAA = false;
        dramaCamera.useOcclusionCulling = false;// 剧情不开遮挡
        // Clears the bit of each named layer so the drama camera does not render objects on those
        // layers.
        int cullingMask = dramaCamera.cullingMask;
        cullingMask &= ~(1 << LayerMask.NameToLayer("Leader"));
        cullingMask &= ~(1 << LayerMask.NameToLayer("Monster"));
        cullingMask &= ~(1 << LayerMask.NameToLayer("Player"));
        cullingMask &= ~(1 << LayerMask.NameToLayer("Npc"));
        cullingMask &= ~(1 << LayerMask.NameToLayer("Movie"));
        cullingMask &= ~(1 << LayerMask.NameToLayer("NoRender"));
        dramaCamera.cullingMask = cullingMask;
        // With depth 1 this camera draws after cameras of lower depth.
        dramaCamera.depth = 1;
        dramaCamera.transform.localPosition = new Vector3(22, 70, 120);


        // UIMovieRoot2 loads asynchronously, so m_UnitBubble stays null until LoadDoneCallBack
        // runs; destroyDrama checks for that null.
        MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/UIMovieRoot2", LoadDoneCallBack);

        // Hides the camera and the skip button until a drama starts.
        SetAliveState(false);

        MainGame.currentMainGame.camColorCon.InitCamera();

        SkeletonGraphic bgSkeletonGraphic = transform.Find("dramaCamera/UIMovieSkip/btn_skip/Spine")
            .GetComponent<SkeletonGraphic>();
        LanguagesManager.Instance.OnLoadSpineTexture(bgSkeletonGraphic, "SpineTexture", "dianji");
    }

    private void LoadDoneCallBack(MeltaZoLoadAysnReq req)
    {
        // When loaded from asset bundles, the object is parented as it is; otherwise a copy is
        // instantiated and parented. Either way it starts hidden.
        if (UIManager.Instance.useAB) {
            GameObject prtf =
                req.m_loadObj as GameObject;
            prtf.transform.SetParent(transform, false);
            m_UnitBubble = prtf.GetComponent<UIMovieRoot2>();
            prtf.gameObject.SetActive(false);
        } else {
            GameObject go0 =
                req.m_loadObj as GameObject;
            GameObject go = GameObject.Instantiate(go0);
            go.transform.SetParent(transform, false);
            m_UnitBubble = go.GetComponent<UIMovieRoot2>();
            go.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// On low memory the drama is skipped, and every queued callback, this one included, runs at
    /// once.
    /// </summary>
    public void StartPlay(DramaEnvironment env, bool stopFindRoad, Camera cam, string dname, EventArgs extraArgs = null, FinishCallback finishCallBackExtra = null)
    {
        if (GameGlobal.ISLowMemory)
        {
            AddFinishCallBack(finishCallBackExtra, extraArgs);
            InvokeCallBack();
            return;
        }
        if (stopFindRoad)
        {
            GlobalMethod.StopChangeMap(true);
        }
        isNeedCloseColor = false;
        isNeedShowWave = false;
        this._rootBtnSkip.gameObject.SetActive(true);
        if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) == SceneUIClasses.DramaCopy)
        {
            isNeedShowWave = true;
        }
        LogicEvnetSystem.Publish("NpcShow", "Show");
        // A call made while a drama is running returns here without queueing finishCallBackExtra.
        if (_status == behaviac.EBTStatus.BT_RUNNING)
        {
            NKDebugTool.LogError("DramaManager is playing!");
            return;
        }

        // curPlayName keeps the name as passed, before the fallback to dramaName below.
        curPlayName = dname;
        cam = (cam == null) ? this.dramaCamera : cam;
        if (string.IsNullOrEmpty(dname))
        {
            dname = dramaName;
        }
        mDramaAgent.Init(env);
        mDramaAgent.SetActive(true);

        LoadDrama(dname);
        // An agent already bound as "CurrentCamera" is reused as it is, so env and cam reach it
        // only on the play that first creates it.
        CameraAgent camAgent = behaviac.Agent.GetInstance<CameraAgent>("CurrentCamera");
        if (camAgent == null)
        {
            camAgent = gameObject.AddComponent<CameraAgent>();
            camAgent.Init(env, cam);
            behaviac.Agent.BindInstance(camAgent, "CurrentCamera");
        }
        AddFinishCallBack(finishCallBackExtra, extraArgs);
        // Update ticks the tree only while m_PlayDramaNow is true, so both values must be set for
        // the drama to advance.
        this._status = behaviac.EBTStatus.BT_RUNNING;
        GameGlobal.Data.m_PlayDramaNow = true;
        // destroyDrama turns the main camera back on.
        MainGame.currentMainGame.m_MainCamera.enabled = false;
        cam.enabled = true;
        SetAliveState(true);
        // Paired with HintMsgView.UnBlock in destroyDrama.
        HintMsgView.Block(string.Empty);

        //开始相关剧情屏幕色彩调整
        if (MainGame.currentMainGame.camColorCon.StartCameraColor(dname))
        {
            isNeedCloseColor = true;
        }

        // 特定剧情播放背景音乐
        if (dname == "jingtou214")
        {
            GameGlobal.BackgroundAudio43D.PlayAudio("gamemusic/npc/anime01_henrendadi_01.mp3");
        }
    }

    /// <summary>
    /// Marks the status invalid first, so IsPlaying turns false and Update does not call StopPlay
    /// again on the next frame.
    /// </summary>
    void StopPlay()
    {
        this._status = behaviac.EBTStatus.BT_INVALID;
        destroyDrama();
        try
        {
            // When PlayGame is false, the callbacks stay queued until the next InvokeCallBack.
            if (GameGlobal.Data.PlayGame)
            {
                InvokeCallBack();
            }

            if (_actionOnReload != null)
            {
                _actionOnReload();
                _actionOnReload = null;
            }
        }
        catch (System.Exception e)
        {
            // Exceptions from callbacks or from the reload action are logged here instead of
            // leaving Update or the skip button handler.
            Debug.LogError("DramaManager Exception  e== " + e.Message);
        }
    }
    public void AddFinishCallBack(FinishCallback callback, EventArgs args)
    {
        var t = new CallBackHandle();
        t.callBack = callback;
        t.args = args;
        callBackHandleList.Add(t);
    }
    /// <summary>
    /// BT_INVALID means idle, and any other non-running status ends the drama. While m_PlayDramaNow
    /// is false, the last status is kept and not refreshed.
    /// </summary>
    void Update()
    {
        if (GameGlobal.Data.m_PlayDramaNow)
        {
            _status = mDramaAgent.btexec();
        }
        if (this._status != behaviac.EBTStatus.BT_RUNNING && this._status != behaviac.EBTStatus.BT_INVALID)
        {
            this.StopPlay();
        }
    }
    /// <summary>
    /// Every queued callback runs once in insertion order; the list is emptied before they run, so
    /// callbacks queued meanwhile wait for the next call. Null callbacks are skipped.
    /// </summary>
    public void InvokeCallBack()
    {
        if (callBackHandleList.Count == 0)
        {
            return;
        }
        List<CallBackHandle> handles = new List<CallBackHandle>(callBackHandleList);
        callBackHandleList.Clear();
        for (int i = 0; i < handles.Count; i++)
        {
            if (handles[i].callBack != null)
            {
                handles[i].callBack(handles[i].args);
            }
        }
    }
    /// <summary>
    /// Undoes StartPlay: it hides the drama objects, turns the main camera back on, lifts the block
    /// and closes the bubble view.
    /// </summary>
    void destroyDrama()
    {
        dramaCamera.enabled = false;
        SetAliveState(false);
        ClientDramaMgr.Mgr.ClearDramaObj();
        if (GameGlobal.Data != null)
        {
            GameGlobal.Data.m_PlayDramaNow = false;
        }

        if (m_UnitBubble != null)
        {
            m_UnitBubble.CloseView();
        }

        if (mDramaAgent != null)
        {
            mDramaAgent.SetActive(false);
        }

        MainGame.currentMainGame.m_MainCamera.enabled = true;
        HintMsgView.UnBlock();
        // isNeedShowWave means the drama began on a DramaCopy map; the wave starts only if the
        // player is now on a map of another class.
        if (isNeedShowWave)
        {
            if (GameGlobal.Data != null && GameGlobal.Data.roleData != null &&
                GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) != SceneUIClasses.DramaCopy)
            {
                NKSporeWave.Instance.StartDramaWave(false);
            }
        }
        //关闭剧情色彩修改
        if (isNeedCloseColor)
            MainGame.currentMainGame.camColorCon.CloseCameraColor();
    }

    /// <summary>
    /// Turning on activates only the camera object, which carries the skip button. Turning off
    /// deactivates every direct child, the bubble view included.
    /// </summary>
    void SetAliveState(bool alive)
    {
        if (alive)
        {
            dramaCamera.gameObject.SetActive(alive);
        }
        else
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                Transform go = this.transform.GetChild(i);
                go.gameObject.SetActive(alive);
            }
        }
    }

    public void SkipDrama()
    { 
        // Does nothing when no drama is running. A skip ends the drama the same way a natural
        // finish does, callbacks included.
        if (this.IsPlaying)
        {
            // These names are reported under a different event from other skips.
            if (curPlayName == "jingtou000"
                || curPlayName == "jingtou001"
                || curPlayName == "jingtou100"
                || curPlayName == "jingtou102"
                || curPlayName == "jingtou020"
                || curPlayName == "jingtou021"
                || curPlayName == "jingtou110"
                || curPlayName == "jingtou111"
                || curPlayName == "jingtou210"
                || curPlayName == "jingtou211"
                || curPlayName == "jingtou310"
                || curPlayName == "jingtou311" )
            {
                NKBaseSDK.StartHitPoint("DramaAnim", "SkipDramaFly", "跳过了(轻功)剧情动画:" + curPlayName);
            }
            else
            {
                NKBaseSDK.StartHitPoint("DramaAnim", "SkipDrama", "跳过了剧情动画:" + curPlayName);
            }
            _rootBtnSkip.gameObject.SetActive(false);
            StopPlay();
        }
    }

    string getExportedFilePath()
    {
        string exportedDir = @"/Resources/DramaRes/behaviac/exported";
        // The Windows editor and player build the path from Application.dataPath; every other
        // platform uses the relative Assets path.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return Application.dataPath + exportedDir;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return Application.dataPath + exportedDir;
        }
        else
        {
            return "Assets" + exportedDir;
        }
    }

    bool LoadDrama(string dramaName)
    {
        // Returns false without loading when the agent's name already equals dramaName.
        if (mDramaAgent.name == dramaName)
            return false;

        bool bRet = mDramaAgent.btload(dramaName);
        if (bRet)
        {
            // Selects the loaded tree and resets it, so ticking starts from its root.
            mDramaAgent.btsetcurrent(dramaName);
            mDramaAgent.btresetcurrrent();
        }

        return bRet;
    }
    
    /// <summary>
    /// Pairs a finish callback with the arguments it will receive.
    /// </summary>
    public class CallBackHandle
    {
        public FinishCallback callBack;
        public EventArgs args;
    }
    public delegate void FinishCallback(EventArgs args);
}
