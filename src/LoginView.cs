/*
 * Runs the login screen. On entry it hides other preloaded UI, resets scene, audio and render
 * state, and preloads shared assets. It then shows the right login controls for the platform, for
 * whether the SDK path is in use, and for GameGlobal.loginVerifyState. Server-list events go to
 * SetDefaultServer, which copies the chosen server into GameNetworkManager and saves its sid and
 * name in PlayerPrefs so GetDefaultServer can restore it later. The login button is throttled by a
 * static flag that Update resets each second, and the LoginServerConnected event then sends SDK or
 * typed credentials. Update also polls the chosen server's status and fades the panel when idle.
 */
using TeldeRiaBaseLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Resource;
using TeldeRia.Platform;

using JalraNia;
using JalraNia.TeldeRiaEngine;

using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;



public class LoginView : BaseView
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no login view is alive.
    /// </summary>
    public static LoginView instance_;

    #region = # 各种UI组件 =##########################
    /// <summary>
    /// These controls are static so the static ShowBtns, HideBtns and ControlBgShow can reach them
    /// without an instance; Awake assigns them, so it must run before those helpers are used.
    /// </summary>
    static CanvasGroup canvasGroup;
    static Button btn_login;
    static Button btnNotice;
    static Button btnScan;
    static Button btnSwitch;
    static GameObject bg;

    GameObject obj_userPassword;
    InputField ipf_usr;
    InputField ipf_psw;

    Button serverBtn;
    Image serverState;
    Text serverName;

    static GameObject obj_sdk;
    #endregion

    string strTopDesc = string.Empty;
    string strDesc1 = string.Empty;
    string strDesc2 = string.Empty;

    #region = 淡出效果 控制 =##########################
    // 每次操作以后保持不透明度的时间
    float timeToFade = 0.5f;
    #endregion
    // 协程CG片头
    private Coroutine corCG = null;
    private Coroutine corCG_Play = null;

    GameObject _videoObj;
    GameObject _videoClone;
    int _maxClipCount = 2;
    List<GameObject> _lstVideoObjs = new List<GameObject>();

    public GUISkin loginStyle;

    public Text versionDesc1;
    public Text versionDesc2;
    public Text topDesc;
    public GameObject PBRObj;

    LoginContext thisContext;

    private RawImage _RawImage;
    private bool bDefaultSet = false;
    /// <summary>
    /// PlayerPrefs keys for the last chosen server. GetDefaultServer reads the sid and Awake reads
    /// the name.
    /// </summary>
    const string serverDefaultSid = "serverDefaultSid";
    const string serverDefaultName = "serverDefaultName";

    //更新维护中服务器数据timer
    private float UpdateMaintainServerTimer = 0;
    private ResourceRequest _resRequest;
    /// <summary>
    /// Update adds frame time here and, once it passes 1 second, sets BtnLoginEnableClick back to
    /// true and restarts from 0. The timer runs whether or not a click happened, so a blocked
    /// button reopens anywhere from 0 to about 1 second after the click.
    /// </summary>
    public float BtnLoginTimerCountDown = 0;
    public static bool BtnLoginEnableClick = true;

    private enum eVideoState
    {
        idle,
        play
    }

    private eVideoState _eVideoState;
    public static WWW sceneWWWCreator = null;
    public static WWW sceneWWWSelector = null;
    public static AssetBundle sceneLoaderCreator = null;
    public static AssetBundle sceneLoaderSelector = null;

    static bool is_play = true;

    private string s1 = "192.168.1.94";
    public string s2 = "4402";
    public string s3 = "4403";

    void LucencyCGRawImage()
    {

    }

    /// <summary>
    /// UI界面加载之前调用(初设定因为走扫码初始化不用loading而做的逻辑)
    /// </summary>
    /// <param name="context">上下文</param>
    public override void OnPreEnter(BaseContext context)
    {

        // Clears the background audio clip and stops NPC audio before the base view logic runs, so
        // no game sound carries into the login screen.
        NetAudioSrc audio43se = GameGlobal.BackgroundAudio43D;
        audio43se._AudioSource.clip = null;
        GameGlobal.NPCAudioSrc.StopPlay();
        base.OnPreEnter(context);

        //LoginView处于登陆界面
        GameSceneNode.IsLoginGameDir = false;
        // MainUI and TipsView may be preloaded asynchronously; whenever they finish loading, they
        // are hidden so they don't show over the login screen.
        UISystem.AsynGetSinglePreLoadUI(UIType.MainUI, delegate (GameObject go, UIType u, BaseContext n)
        {
            go.SetActive(false);
        });

        UISystem.AsynGetSinglePreLoadUI(UIType.TipsView, delegate (GameObject go, UIType u, BaseContext n)
        {
            go.SetActive(false);
        });

        PKTriggerManager.DestroyPKTriggerManager();
        // 加入当前场景的Id
        WorldSystem.Instance.SceneID = -1;
        GameGlobal.MainCamera.fieldOfView = 30;
        topDesc.text = GameGlobal.GetLang(strTopDesc);
        // Turns literal backslash-t sequences in the localized text into real tab characters. On
        // iPhone all three texts are then blanked.
        versionDesc1.text = GameGlobal.GetLang(strDesc1).Replace("\\t", "\t");
        versionDesc2.text = GameGlobal.GetLang(strDesc2).Replace("\\t", "\t");
        if (PelvoNex.Platform == NKRuntimePlatform.IPhonePlayer)
        {
            topDesc.text = string.Empty;
            versionDesc1.text = string.Empty;
            versionDesc2.text = string.Empty;
        }
        
        transform.Find("Content/obj_sdk/ipf_server/Text").GetComponent<Text>().text = GameGlobal.GetLang("点击选服");
        transform.Find("Content/obj_right/btn_Notice/Text").GetComponent<Text>().text = GameGlobal.GetLang("公告");

        //清理RenderSetting环境
        if (null == PBRObj)
        {
            PBRObj = GameObject.Find("DataObject/BG_PBR");
        }

        RenderEnvBG _RenderEnvBG = PBRObj.GetComponent<RenderEnvBG>();

        _RenderEnvBG.fog = false;
        RenderSettings.fog = false;

        // Clears Unity's cached asset bundle data before the assets below are preloaded.
        Caching.CleanCache();

        // Warms the permanent cache with the shadow projector, the boss bar sprites, the guild
        // pages and the CG audio source, so later screens don't load them on first use.
        NKForeverCachMgr.Instance.PreloadShadowProjector();
        NKForeverCachMgr.Instance.PreLoadAssetResource("Sprite/SpineMainUI-bossxuetiao1");
        NKForeverCachMgr.Instance.PreLoadAssetResource("Sprite/SpineMainUI-bossxuetiao2");
        NKForeverCachMgr.Instance.PreLoadAssetResource("Sprite/SpineMainUI-bossxuetiao3");
        NKForeverCachMgr.Instance.PreLoadAssetResource("Sprite/SpineMainUI-bossxuetiao4");
        NKForeverCachMgr.Instance.PreLoadAssetResource("Sprite/SpineMainUI-bossxuetiao5");

        NKForeverCachMgr.Instance.PreLoadAssetResource("View/GuildCreatePage");
        NKForeverCachMgr.Instance.PreLoadAssetResource("View/GuildListPage");
        NKForeverCachMgr.Instance.PreLoadAssetResource("CG/NKAudioSource");

        MeltaZoLoadAysnMgr.Instance.OnLoadDamageFont();

    }


    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        if (GameGlobal.MainCamera != null)
        {
            // Turns off the game camera while the login UI is shown. OnResume and Init3DMap change
            // its field of view again.
            GameGlobal.MainCamera.gameObject.SetActive(false);
        }

        HintMsgView.ResetNotice();

        LogicEvnetSystem.Publish(LogicEventType.EVE_HideProgressBar, null);
        // Windows player on the SDK path: the SDK server panel and login button are shown. When
        // verification is not done (state -1 or 0), it connects to the SDK server right away.
        if (PelvoNex.Platform == NKRuntimePlatform.WindowsPlayer && MainGame.IsUseSDK)
        {
            btnScan.gameObject.SetActive(false);
            obj_sdk.SetActive(true);
            obj_userPassword.SetActive(false);
            btn_login.gameObject.SetActive(true);
            btnNotice.gameObject.SetActive(true);

            if (GameGlobal.loginVerifyState == -1 || GameGlobal.loginVerifyState == 0)
            {
                GameNetworkManager.connectToSDKServer();
            }
        }
        else if (MainGame.IsUseSDK)
        {
            // On other SDK platforms, QR scan login is offered only on iPhone and Android. The
            // server list is requested before the SDK login begins.
            if (PelvoNex.Platform == NKRuntimePlatform.IPhonePlayer || PelvoNex.Platform == NKRuntimePlatform.Android)
            {
                btnScan.gameObject.SetActive(true);
            }
            else
            {
                btnScan.gameObject.SetActive(false);
            }

            ServerListDataManager.Instance.GetServerListData();

            // State 0 runs a fresh SDK login and shows the buttons from its callback. State -1, as
            // set by switching accounts, shows the buttons at once, marks the state 1 and re-logs
            // in. State 1 only shows the buttons.
            if (GameGlobal.loginVerifyState == 0)
            {
                is_play = true;
                SDKManager.Login(ShowBtns);
            }
            else if (GameGlobal.loginVerifyState == -1)
            {
                ShowBtns(); 
                // State 1 is set before ReLogin is called, so a later OnEnter takes the state-1
                // branch unless other code changes the state again.
                GameGlobal.loginVerifyState = 1;
                is_play = true;
                SDKManager.ReLogin(ShowBtns);
            }
            else if (GameGlobal.loginVerifyState == 1)
            {
                is_play = true;
                ShowBtns();
            }
        }
        else
        {
            obj_sdk.SetActive(false);
            btnScan.gameObject.SetActive(false);
            // Without the SDK, macOS players still use the server panel, with uid fixed to "0" in
            // RootParams. Other platforms show the username and password fields.
            if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                obj_sdk.SetActive(true);
                obj_userPassword.SetActive(false);
                GameGlobal.RootParams["uid"] = "0";

                ServerListDataManager.Instance.GetServerListData();
            }
            else
            {
                obj_sdk.SetActive(false);
                obj_userPassword.SetActive(true);
                btn_login.gameObject.SetActive(true);
            }
        }

        // This local shadows the PBRObj field and is looked up again on every entry.
        GameObject PBRObj = GameObject.Find("DataObject/BG_PBR");
        RenderEnvBG _RenderEnvBG = PBRObj.GetComponent<RenderEnvBG>();

        _RenderEnvBG.fog = false;
        GameNetworkManager.bRoleInGame = false;

        NKPaintedAvatarMgr.Instance.DestroyPoolForceByTypeName("Player_Other");
        NKSporeBloom.Instance.OnCloseBloom();


        // Resets the keep-alive tick to -1 for the new session.
        RoleSelectorView.lastReceiveKeepAliveTick = -1;

        AudioResManager.Instance.OnRegistCallBack("gamemusic/ui/wanchengchuangjian.mp3", null);


    }

    /// <summary>
    /// 原贴图CG框弃用
    /// </summary>
    private void PlayCG()
    {
    }

    void PushNoticeAuto()
    {
        // Calls through only when NoticeDataManager's instance exists, using Unity's object truth
        // test.
        if (NoticeDataManager.Instance)
        {
            NoticeDataManager.Instance.PushNoticeAuto();
        }
    }

    /// <summary>
    /// Handler for Eve_SetDefaultServer. It does nothing while bDefaultSet is true; otherwise it
    /// picks the saved or newest server and applies it through SetDefaultServer, passing the item
    /// as the first event argument.
    /// </summary>
    private void PushServerListAuto(LogicEventType e, params object[] t)
    {
        if (bDefaultSet)
        {
            return;
        }
        serverItem item = GetDefaultServer();
        if (item != null)
        {
            SetDefaultServer(LogicEventType.Eve_MakeSureLoginServer, item);
        }

    }

    private void SetDefaultServer(LogicEventType e, params object[] t)
    {
        // The event's first argument must be a serverItem. Any other value becomes null and the
        // call changes nothing.
        serverItem item = t[0] as serverItem;

        if (item != null)
        {
            // Copies the server's sid, name, address, game port and second port into the network
            // globals and analytics fields used by the next connection. It then saves the sid and
            // name so the choice survives a restart.
            ServerListDataManager.currentServerItem = item;
            serverName.text = GameGlobal.GetLang(item.name);
            UserDataCapture.Instance.ZoneName = item.name;
            serverState.LoadSprite("serverlist", ServerListView.SetServerState(item), true);
            GameNetworkManager.ServerId = item.sid;
            GameNetworkManager.ServerName = item.name;
            UserDataCapture.Instance.ZoneID = item.sid;
            GameNetworkManager.ip = item.ip;
            GameNetworkManager.port1 = item.port;
            GameNetworkManager.port2 = item.gport;

            PlayerPrefs.SetInt(serverDefaultSid, item.sid);
            PlayerPrefs.SetString(serverDefaultName, item.name);

            PlayerPrefs.Save();
        }

    }

    /// <summary>
    /// Returns null when there is no list or no zones. The value -999 means no saved sid and leads
    /// to GetNewServer. Every server in every zone is scanned, so if sids repeat, the last match
    /// wins. Example: saved sid 12 that no longer exists gives no match, so the newest server is
    /// returned.
    /// </summary>
    public static serverItem GetDefaultServer()
    {

        if (ServerListDataManager.serverListData == null || ServerListDataManager.serverListData.zone.Count == 0)
        {
            return null;
        }


        int sid = PlayerPrefs.GetInt(serverDefaultSid, -999);
        if (sid == -999)
        {
            return GetNewServer();
        }


        ServerListData serverlist = ServerListDataManager.serverListData;

        serverItem item = null;

        for (int i = 0; i < serverlist.zone.Count; i++)
        {
            for (int j = 0; j < serverlist.zone[i].server.Count; j++)
            {
                if (serverlist.zone[i].server[j].sid == sid)
                {
                    item = serverlist.zone[i].server[j];
                }
            }
        }

        item = item == null ? GetNewServer() : item;
        return item;
    }

    /// <summary>
    /// Starts from the first server of the first zone, so that zone must have at least one server.
    /// It then keeps the last server with up set, in zone then server order. Example: zones [[A
    /// off, B up], [C up]] give C; if none is up, A.
    /// </summary>
    public static serverItem GetNewServer()
    {

        if (ServerListDataManager.serverListData == null || ServerListDataManager.serverListData.zone.Count == 0)
        {
            return null;
        }

        ServerListData serverlist = ServerListDataManager.serverListData;

        serverItem item = null;
        item = serverlist.zone[0].server[0];
        for (int i = 0; i < serverlist.zone.Count; i++)
        {
            for (int j = 0; j < serverlist.zone[i].server.Count; j++)
            {
                if (serverlist.zone[i].server[j].up)
                {

                    item = serverlist.zone[i].server[j];
                }
            }
        }
        return item;
    }

    public void SetUpdateMaintainServerData(LogicEventType e, object[] t)
    {
        //维护服务器接收相关的通知数据
        int ServerStatus = (int)t[0];
        if (ServerListDataManager.currentServerItem == null)
        {
            return;
        }
        if (ServerListDataManager.currentServerItem.status == ServerStatus)
        {
            return;
        }

        if (ServerStatus == 1)
        {
            ServerListDataManager.currentServerItem.status = ServerStatus;

            serverState.LoadSprite("serverlist", "Fluent", true);
        }
        else if (ServerStatus == 3)
        {
            ServerListDataManager.currentServerItem.status = ServerStatus;

            serverState.LoadSprite("serverlist", "Maintain", true);
        }
    }

    public static void ControlBgShow(bool isShow)
    {
        // Null-safe, because the background object may never have been assigned.
        if (null != bg)
        {
            bg.SetActive(isShow);
        }
    }

    #region 显示和隐藏按钮

    /// <summary>
    /// Every reference is null-checked, so this is safe to call before Awake or after the view is
    /// gone. It also restores full panel opacity.
    /// </summary>
    public static void HideBtns()
    {

        if (null != obj_sdk)
        {
            obj_sdk.gameObject.SetActive(false);

        }

        if (null != btn_login)
        {
            btn_login.gameObject.SetActive(false);

        }

        if (null != btnNotice)
        {
            btnNotice.gameObject.SetActive(false);
        }

        if (null != btnScan)
        {
            btnScan.gameObject.SetActive(false);
        }

        if (null != canvasGroup)
        {
            canvasGroup.alpha = 1;
        }

    }

    public static void ShowBtns()
    {
        // btnNotice is used before any null check, so Awake must already have run. macOS always
        // shows the server panel and login button. Elsewhere the panel follows IsUseSDK, and the
        // scan button appears only on iPhone and Android.
        btnNotice.gameObject.SetActive(true);
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (null != obj_sdk)
            {
                obj_sdk.gameObject.SetActive(true);
            }
            if (null != btn_login)
            {
                btn_login.gameObject.SetActive(true);

            }
        }
        else
        {
            if (null != obj_sdk)
            {
                obj_sdk.gameObject.SetActive(MainGame.IsUseSDK);
            }
            if (null != btn_login)
            {
                btn_login.gameObject.SetActive(true);
            }
            if (null != btnNotice)
            {
                btnNotice.gameObject.SetActive(true);
            }
            if(PelvoNex.Platform == NKRuntimePlatform.IPhonePlayer || PelvoNex.Platform == NKRuntimePlatform.Android)
            {
                if (null != btnScan)
                {
                    btnScan.gameObject.SetActive(true);
                }
            }

        }
        if (null != canvasGroup)
        {
            // Half opacity stays only until the next Update sees recent input and resets it to 1.
            // If the idle timer has already run out, 0.5 stays, because the fade only starts from
            // exactly 1.
            canvasGroup.alpha = 0.5f;
        }

        List<NKBaseSDK.MessageContent> icList = new List<NKBaseSDK.MessageContent>();

        NKBaseSDK.MessageContent mcLoginServer = new NKBaseSDK.MessageContent("LoginSdkSuccess", "LoginSdkSuccess");

        icList.Add(mcLoginServer);

        // Each call records a "LoginSdkSuccess" hit point, including calls made directly from
        // OnEnter and not from an SDK callback.
        NKBaseSDK.HitPoint("LoginSdkSuccess", icList);

    }

    #endregion

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // Re-activates the view and resets the camera field of view to the login value, 30.
        this.gameObject.SetActive(true);
        GameGlobal.MainCamera.fieldOfView = 30;
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);

    }



    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Stops any CG playback and closes the notice view when leaving the login screen.
        PlayCGManager.Instance.StopCG();

        UISystem.Pop(UIType.NoticeView, true);

    }

    void OnEnable()
    {
    }

    #region = # UGUI 游戏主界面按钮方法CallBack  =#########################################

    /// <summary>
    /// Awake caches controls by hierarchy path. Each path must match the prefab, because a failed
    /// Find makes the following GetComponent throw. Event subscriptions are tied to this
    /// gameObject.
    /// </summary>
    void Awake()
    {
        instance_ = this;

        canvasGroup = transform.Find("Content").GetComponent<CanvasGroup>();

        btn_login = transform.Find("Content/btn_login").GetComponent<Button>();
        btnNotice = transform.Find("Content/obj_right/btn_Notice").GetComponent<Button>();
        btnNotice.gameObject.SetActive(true);
        btnScan = transform.Find("Content/obj_right/btn_Scan").GetComponent<Button>();
        btnSwitch = transform.Find("Content/obj_right/btn_Switch").GetComponent<Button>();
        btnSwitch.gameObject.SetActive(true);

        obj_userPassword = transform.Find("Content/obj_userPassword").gameObject;
        ipf_usr = transform.Find("Content/obj_userPassword/ipf_usr").GetComponent<InputField>();
        ipf_psw = transform.Find("Content/obj_userPassword/ipf_psw").GetComponent<InputField>();

        obj_sdk = transform.Find("Content/obj_sdk").gameObject;
        serverBtn = transform.Find("Content/obj_sdk/ipf_server").GetComponent<Button>();
        serverName = transform.Find("Content/obj_sdk/ipf_server/serverName").GetComponent<Text>();
        serverState = transform.Find("Content/obj_sdk/ipf_server/Image").GetComponent<Image>();
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Content/btn_login").GetComponent<Image>(), "login", "Buttn_jingruyouxi");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Content/logo").GetComponent<Image>(), "login", "N_logo", true);
        btn_login.onClick.AddListener(new UnityEngine.Events.UnityAction(btnLoginCallBack));
        btnNotice.onClick.AddListener(new UnityEngine.Events.UnityAction(btnNoticeCallBack));
        btnScan.onClick.AddListener(new UnityEngine.Events.UnityAction(btnScanCallBack));
        btnSwitch.onClick.AddListener(new UnityEngine.Events.UnityAction(btnSwitchAccountCallBack));
        serverBtn.onClick.AddListener(btnServerListCallBack);

        RegisterUISound();

        MonoEventManager.Subscribe(gameObject, "LoginServerConnected", "Login", LoginServerConnected);

        MonoEventManager.Subscribe(gameObject, LogicEventType.Eve_MakeSureLoginServer, SetDefaultServer);
        MonoEventManager.Subscribe(gameObject, LogicEventType.Eve_SetDefaultServer, PushServerListAuto);

        //维护服务器状态数据更新通知
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_UpdateMaintainServer, SetUpdateMaintainServerData);

        // Only the display name and analytics zone name are restored here. The sid, address and
        // ports are filled only when SetDefaultServer runs.
        string defaultServer = PlayerPrefs.GetString(serverDefaultName,
            string.Empty);

        //如果有默认选服则设置
        if (defaultServer != string.Empty)
        {
            serverName.text = GameGlobal.GetLang(defaultServer);
            UserDataCapture.Instance.ZoneName = defaultServer;
        }
        LoginSceneMgr _sceneMgrCreator = gameObject.AddComponent<LoginSceneMgr>();
    }

    void RegisterUISound()
    {
        // Plays the UI click sound on pointer-down for these four controls. The switch-account
        // button has no sound.
        EventTriggerListener.Get(btn_login.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_1", "ui"); };
        EventTriggerListener.Get(btnNotice.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_1", "ui"); };
        EventTriggerListener.Get(btnScan.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_1", "ui"); };
        EventTriggerListener.Get(serverBtn.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_1", "ui"); };

    }

    /// <summary>
    /// Fades the panel in ten 0.1-second steps. Alpha goes 0.93, 0.86 and so on down to 1 - 0.7 =
    /// 0.30 after about one second, then stays there.
    /// </summary>
    IEnumerator fadeSelf()
    {
        WaitForSeconds waitSec01 = new WaitForSeconds(0.1f);
        for (int i = 1; i <= 10; i++)
        {
            canvasGroup.alpha = 1 - 0.07f * i;
            yield return waitSec01;
        }
    }

    void Update()
    {
        BtnLoginTimerCountDown += Time.deltaTime;
        if (BtnLoginTimerCountDown > 1f)
        {
            BtnLoginEnableClick = true;    
            BtnLoginTimerCountDown = 0;
        }

        // The check runs before the increment, so the server status request is sent on the frame
        // after the timer first passes 20 seconds.
        if (UpdateMaintainServerTimer > 20f)
        {
            UpdateMaintainServerTimer = 0;
            UpMaintainServer();
        }

        UpdateMaintainServerTimer += Time.deltaTime;

        // Focus in either input field, a touch or a held mouse button keeps the panel opaque for 5
        // seconds after the last input. The first fade comes after the initial 0.5 seconds.
        if (ipf_usr.isFocused || ipf_psw.isFocused)
        {
            timeToFade = 5;
        }

        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            timeToFade = 5;
        }

        timeToFade -= Time.deltaTime;


        if (timeToFade > 0)
        {
            // Stopping by name works because fadeSelf is only started by name. Alpha is forced to
            // 1 every frame while the timer is positive.
            StopCoroutine("fadeSelf");
            canvasGroup.alpha = 1;
        }
        else
        {
            // The fade starts only when alpha is exactly 1. Once it lowers alpha, later frames
            // don't restart it, so it runs once per idle period.
            if (canvasGroup.alpha == 1)
            {
                StopCoroutine("fadeSelf");
                StartCoroutine("fadeSelf");
            }
        }
    }

    //请求更新当前玩家登录选择的服务器状态更新
    private void UpMaintainServer()
    {
        // Requests a fresh status for the chosen server only. The reply arrives through
        // EVE_UpdateMaintainServer.
        if (ServerListDataManager.currentServerItem != null)
        {
            ServerListDataManager.Instance.GetSingleServerlistData();
        }
    }


    protected override void OnDestroy()
    {
        instance_ = null;
        base.OnDestroy();
    }

    IEnumerator Init3DMap()
    {
        // Closes the loading view, turns off the MainCamera component on TeldeRiaRoot, and places
        // the camera at a fixed pose with a 60-degree field of view.
        UISystem.CloseView(UIType.LoadingGame);

        GameObject.Find("TeldeRiaRoot").GetComponent<MainCamera>().enabled = false;
        GameGlobal.MainCamera.transform.localPosition = new Vector3(0f, 1.09f, 0.3f);
        GameGlobal.MainCamera.transform.localEulerAngles = new Vector3(3.571f, 179.879f, 0.035f);
        GameGlobal.MainCamera.fieldOfView = 60;

        yield return null;
    }

    private void LoginServerConnected()
    {

        // Runs when the login server connection is ready. The SDK path and macOS send SDK
        // credentials; other platforms send the input field text as it is at that moment.
        if (MainGame.IsUseSDK)
        {
            GameNetworkManager.LoginToLoginServerUseSDK();
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            GameNetworkManager.LoginToLoginServerUseSDK();
        }
        else
        {
            GameNetworkManager.LoginToLoginServerWithUsrAndPwd(ipf_usr.text, ipf_psw.text);
        }
    }

    /// <summary>
    /// 登录服务器
    /// </summary>
    public static void ConnectToServer()
    {
        // A development build in the Windows editor, or a release Windows player, connects to the
        // SDK server. Every other case connects straight to the login server.
        if ((MainGame.S_IsDevelop && Application.platform == RuntimePlatform.WindowsEditor) || (Application.platform == RuntimePlatform.WindowsPlayer && !MainGame.S_IsDevelop))
        {
            GameNetworkManager.connectToSDKServer();
        }
        else
        {
            GameNetworkManager.ConnectToLoginServer();
        }

    }

    /// <summary>
    /// 用户点击进入游戏按钮
    /// </summary>
    public void btnLoginCallBack()
    {
        if(!BtnLoginEnableClick)
        {
            return;
        }

        // The flag is cleared before the status check, so a click refused for a status-3 server
        // still blocks clicks until Update re-enables them.
        BtnLoginEnableClick = false;

        if (ServerListDataManager.currentServerItem != null)
        {
            // Status 3 shows the stop announcement instead of connecting.
            if (ServerListDataManager.currentServerItem.status == 3)
            {
                ServerListDataManager.Instance.GetServerlistStopAnnounce();
                return;
            }
        }
        

        List<NKBaseSDK.MessageContent> icList = new List<NKBaseSDK.MessageContent>();

        NKBaseSDK.MessageContent mcLoginServer = new NKBaseSDK.MessageContent("LoginGameServer", "LoginGameServer");

        icList.Add(mcLoginServer);

        NKBaseSDK.HitPoint("LoginGameServer", icList);

        ConnectToServer();

        MapView.InitSpritesArr();

        // Skill and chat symbol preloading is skipped on iPhone, macOS players and the macOS
        // editor.
        if (Application.platform != RuntimePlatform.IPhonePlayer
            && Application.platform != RuntimePlatform.OSXPlayer
            && Application.platform != RuntimePlatform.OSXEditor)
        {
            NDKSporeSkill.Instance.PreLoadingSkillAll();

            TeldeRiaBaseLogic.GameChatLogic.PrepareChatSymbolData();
        }

        // The pack view prefab is requested only if it hasn't been loaded yet.
        if (NKSporeMgr.Instance.m_packViewObj == null)
        {
            MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/PackItem", NKSporeMgr.Instance.LoadPackViewCallBack);
        }
    }

    void btnNoticeCallBack()
    {
        NoticeDataManager.Instance.OpenNoticeView();

    }

    void btnServerListCallBack()
    {
        // On a release Windows player that isn't verified yet (state below 1), the click connects
        // first instead of opening the server list.
        if (Application.platform == RuntimePlatform.WindowsPlayer && !MainGame.S_IsDevelop)
        {
            if (GameGlobal.loginVerifyState < 1)
            {
                ConnectToServer();
            }
            else
            {
                ServerListDataManager.Instance.OpenServerlistView();
            }
        }
        else
        {
            ServerListDataManager.Instance.OpenServerlistView();
        }
    }

    void btnScanCallBack()
    {
        NKBaseSDK.scanQRCodeLogin();
    }

    void btnSwitchAccountCallBack()
    {
        // Setting state -1 and re-running OnEnter with the stored context sends non-Windows SDK
        // platforms through ReLogin, and the Windows SDK path back through connectToSDKServer.
        GameGlobal.loginVerifyState = -1;
        OnEnter(enterContext);
    }

    #endregion

    #region OnGUI Main
    public void OnGUI()
    {
        return;
    }

    #endregion
    // CG片头
    private IEnumerator ePlayCG()
    {
        // Reuses a PlayCG object already in the scene, or creates one from UI resources, then
        // restarts PlayVideoClip so only one clip routine runs at a time.
        RoleSelectorView.lastReceiveKeepAliveTick = -1;
        _videoObj = GameObject.Find("PlayCG");
        if (_videoObj == null)
        {
            _videoObj = GameObject.Instantiate(GameUtility.UIResources("PlayCG"));
        }

        if (corCG_Play != null)
        {
            StopCoroutine(corCG_Play);
        }
        corCG_Play = StartCoroutine(PlayVideoClip());

        yield return null;


    }

    IEnumerator PlayVideoClip()
    {

        // Clones the template and names the clone "PlayCG" so a later lookup finds it. The clone
        // survives scene loads. The template is then destroyed and the CGBgm audio is played; a
        // CGBgm object must exist in the scene.
        GameObject videoClone = GameObject.Instantiate(_videoObj);
        videoClone.name = "PlayCG";
        DontDestroyOnLoad(videoClone);
        VideoPlayer video = videoClone.GetComponent<VideoPlayer>();
        video.Play();

        if (_videoObj != null)
        {
            Destroy(_videoObj);
        }

        GameObject bgmObj = GameObject.Find("CGBgm");
        AudioSource src = bgmObj.GetComponent<AudioSource>();
        src.Play();
        yield return null;

    }
}
