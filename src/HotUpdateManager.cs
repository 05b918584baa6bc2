/*
 * Runs game startup until the main scene loads. Awake routes the DyResDownloader hit-point
 * delegates into NKBaseSDK and starts AwakeCO. After one frame, AwakeCO settles the language, sets
 * up crash reporting and the loading view, and clears exported resources when NKUpdateGame asks.
 * It then creates the downloader, waits for it to initialise and calls OnStart. OnStart runs
 * either a network check and UpdateGame.StartUpdateGame, or DyFileProcess.Check; both end in
 * UpdateGameCompleted, which starts loading MainScene for Update to poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TeldeRia;
using TeldeRia.Util;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using GameModule.UpdateGame;
using MessageContent = NKBaseSDK.MessageContent;

public class HotUpdateManager : MonoBehaviour
{
    /// <summary>
    /// Update finishes the scene load only while this is true.
    /// </summary>
    bool Ios;

    /// <summary>
    /// Startup phase; Update acts only in LoadMainScene.
    /// </summary>
    private enum LoadState
    {
        Idle,
        UpdateResource,
        LoadMainScene,
        Done
    }

    /// <summary>
    /// Set in AwakeCO after its first yield and cleared in HotUpdateDone, so it is not yet set
    /// during the first frame; DownMgr reads it to reach the update view and dialogs.
    /// </summary>
    public static HotUpdateManager Instance;

    /// <summary>
    /// False while UpdateGame runs, true once UpdateGameCompleted has run.
    /// </summary>
    public static bool S_IsGameUpdateCompleted = false;

    public UpdateLoadingGameView _UpdateLoadView;
    AsyncOperation _LoadMainSceneOperate;
    LoadState _UpdateState;
    Transform _HintMsgRoot;

    IEnumerator AwakeCO()
    {
        yield return null;
        DyFile.DyResDownloader.externalCDN = true;//true 直接下载别人的cdn的，false 默认下载cdn.js 相对主包 解压一次再去下载
        // Detection runs before setCurrentLanguage, so a language picked on first launch is stored
        // and then applied, and both run before any GetLanguage call below.
        AutoDistinguishSystemLanguages();
        setCurrentLanguage();
        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.EnableExceptionHandler();
        HideSplash();
        if (NKUpdateGame.GetIsMiniPack())
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                List<MessageContent> lmc = new List<MessageContent>();
                MessageContent mc = new MessageContent("NetType", "net4G");
                lmc.Add(mc);
                NKBaseSDK.HitPoint("startgame", lmc);
            }
            else
            {
                List<MessageContent> lmc = new List<MessageContent>();
                MessageContent mc = new MessageContent("NetType", "netwifi");
                lmc.Add(mc);
                NKBaseSDK.HitPoint("startgame", lmc);
            }
        }

        // Assigned only here, after the hit points and HideSplash above.
        Instance = this;
        _UpdateLoadView = transform.Find("Camera/UpdateLoading").GetComponent<UpdateLoadingGameView>();
        _UpdateLoadView.SetContent(LanguagesManager.Instance.GetLanguage("等待检查热更新..."));
        _UpdateLoadView.SetPercent(3);
        NKBaseSDK.ShowProgressBar();
        RectTransform rect = transform.GetComponent<RectTransform>();

        // The view is sized from this object's RectTransform before its content fitter runs.
        _UpdateLoadView.m_ScreenH = rect.rect.height;
        _UpdateLoadView.m_ScreenW = rect.rect.width;
        _UpdateLoadView.ScreenContentSizeFitter();
        _HintMsgRoot = transform.Find("Camera/HintMsgView");
        // Must run before OnStart: deleting ResourceFolder removes the exported file list, so
        // OnStart exports it again.
        CompearVerSign();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // When GetIsMiniPack is true, 'startgame' is reported twice, the second time with
        // DeviceModel.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            List<MessageContent> lmc = new List<MessageContent>();
            MessageContent mc = new MessageContent("NetType", "net4G");
            lmc.Add(mc);
            MessageContent mc2 = new MessageContent("DeviceModel", SystemInfo.deviceModel);
            lmc.Add(mc2);
            NKBaseSDK.HitPoint("startgame", lmc);
        }
        else
        {
            List<MessageContent> lmc = new List<MessageContent>();
            MessageContent mc = new MessageContent("NetType", "netwifi");
            lmc.Add(mc);
            MessageContent mc2 = new MessageContent("DeviceModel", SystemInfo.deviceModel);
            lmc.Add(mc2);
            NKBaseSDK.HitPoint("startgame", lmc);
        }

        List<MessageContent> lmc1 = new List<MessageContent>();
        MessageContent mc1 = new MessageContent("LanguageType", Application.systemLanguage.ToString());
        lmc1.Add(mc1);
        NKBaseSDK.HitPoint("LanguageType", lmc1);

        // Only if the downloader reports active does the coroutine wait for inited, one frame at a
        // time and with no timeout.
        DyFile.DyResDownloader.Create<DyFileProcess.Downloader>();
        DyFile.DyResDownloader.downloadBar = DyFileProcess.instance.DownloadingBar;
        if (DyFile.DyResDownloader.active)
        {
            while (!DyFile.DyResDownloader.instance.inited)
                yield return null;
        }

        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            List<MessageContent> lmc = new List<MessageContent>();
            MessageContent mc = new MessageContent("NetType", "net4G");
            lmc.Add(mc);
            NKBaseSDK.HitPoint("dyfileLoadDown", lmc);
        }
        else
        {
            List<MessageContent> lmc = new List<MessageContent>();
            MessageContent mc = new MessageContent("NetType", "netwifi");
            lmc.Add(mc);
            NKBaseSDK.HitPoint("dyfileLoadDown", lmc);
        }
        OnStart();
    }

    /// <summary>
    /// When NKUpdateGame reports that asset bundles must be exported again and ResourceFolder
    /// exists, it removes the firstZip preference and deletes the folder recursively.
    /// </summary>
    void CompearVerSign()
    {
        if(NKUpdateGame.Instance.IsNeedExportAssetBundle())
        {
            if(Directory.Exists(BuildPath._Instance.ResourceFolder))
            {
                if(PlayerPrefs.HasKey("firstZip"))
                {
                    PlayerPrefs.DeleteKey("firstZip");
                    PlayerPrefs.Save();
                }
                Directory.Delete(BuildPath._Instance.ResourceFolder,true);
            }
        }
    }

    /// <summary>
    /// The hit-point delegates are set synchronously, so they are in place before AwakeCO creates
    /// the downloader; each converts its key/value arguments into MessageContent items for
    /// NKBaseSDK.HitPoint.
    /// </summary>
    void Awake()
    {
        DyFile.DyResDownloader.hitpoint = delegate (string s1,string s2,string s3) { List<MessageContent> lmc = new List<MessageContent>(); lmc.Add(new MessageContent(s2, s3));  NKBaseSDK.HitPoint(s1, lmc); };
        DyFile.DyResDownloader.hitpoint2 = delegate (string s1, Dictionary<string,string> dic) { List<MessageContent> lmc = new List<MessageContent>(); foreach(var pair in dic) { lmc.Add(new MessageContent(pair.Key, pair.Value));  } NKBaseSDK.HitPoint(s1, lmc); };

        StartCoroutine(AwakeCO());
    }

    /// <summary>
    /// An inactive downloader leads to the exported file list and the network check; an active one
    /// hands over to DyFileProcess.Check. Both paths set the UI manifest from ABManifest before
    /// continuing.
    /// </summary>
    void OnStart()
    {
        if(!DyFile.DyResDownloader.active)
        {
            string filePath = BuildPath._Instance.ResourceFolder + BuildPath._Instance.filelist;
            //导出的json文件不存在，先导出一次
            if(!File.Exists(filePath))
            {
                NKUpdateGame.Instance.ExportResource(BuildPath._Instance.filelist);
            }

            UIABMgr.Instance.manifest = TeldeRia.Common.Resource.ABManifest.instance.manifest;
            StartCoroutine("CheckNetworkAndStartGame");
        }
        else
        {
            // The callback joins the same completion path that UpdateGame uses.
            DyFileProcess.instance.Check(delegate () {
                UIABMgr.Instance.manifest = TeldeRia.Common.Resource.ABManifest.instance.manifest;
                UpdateGameCompleted();
            });
        }
    }

    public UpdateLoadingGameView GetUpdateView()
    {
        return _UpdateLoadView;
    }

    /// <summary>
    /// Fills and activates the box under _HintMsgRoot and returns it, so callers can hide it later,
    /// as DownMgr does on reconnect; DownMgr passes false for isShowClose.
    /// </summary>
    public LightMsgBox ShowLightMsgBox(string title, string content, string[] btnNames, Action<int, GameObject> callBack, bool isShowClose = true)
    {
        LightMsgBox lmb = _HintMsgRoot.TryGetComponent<LightMsgBox>(true);
        lmb.ShowContent(title, content, btnNames, callBack, isShowClose);
        lmb.gameObject.SetActive(true);

        return lmb;
    }

    void HideSplash()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            NKBaseSDKForAndroid.HideSplash();
        }
    }

    /// <summary>
    /// Waits a frame, resets the loading view, then runs the real check after 1 second through
    /// Invoke.
    /// </summary>
    IEnumerator CheckNetworkAndStartGame()
    {
        yield return null;
        _UpdateLoadView.SetPercent(3);
        _UpdateLoadView.SetContent(LanguagesManager.Instance.GetLanguage("检查网络"));
        _UpdateLoadView.SetPic("blankBak");

        Invoke("CheckHotUpdateNetworkAndStartGameEx", 1f);

    }

    /// <summary>
    /// Offline, the dialog callback quits for index 1, checks again after 2 seconds for index 2,
    /// and only hides the box for any other index. Carrier data or LAN goes on to CheckVersion.
    /// </summary>
    void CheckHotUpdateNetworkAndStartGameEx()
    {
        NetworkReachability oldNetType = Application.internetReachability;

        switch (oldNetType)
        {
            case NetworkReachability.NotReachable://- 0, 没有网络。

                HintMsgView.bMsgShowToTop = true;
                string[] btnNames1 = { LanguagesManager.Instance.GetLanguage("取消"), LanguagesManager.Instance.GetLanguage("确定") };
                ShowLightMsgBox(LanguagesManager.Instance.GetLanguage("提示"), LanguagesManager.Instance.GetLanguage("当前设备网络环境异常，请检查！"), btnNames1, delegate (int i, GameObject go) {
                    go.SetActive(false);
                    switch (i)
                    {
                        case 1:
                            Application.Quit();
                            break;
                        case 2:
                            Invoke("CheckHotUpdateNetworkAndStartGameEx", 2f);
                            break;
                    }
                }, true);
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork://- 1, 通过移动数据网络连接的网络 (3G, GPRS, etc.)。
            case NetworkReachability.ReachableViaLocalAreaNetwork://- 2, 通过LAN/WiFi进行访问。 也包括一些3G、4G私网
                StartCoroutine("CheckVersion");
                break;
        }
    }

    /// <summary>
    /// One more frame before StartUpdateGame.
    /// </summary>
    IEnumerator CheckVersion()
    {
        yield return null;
        StartUpdateGame();
    }

    //显示提示更新框
    void StartUpdateGame()
    {
        // UpdateGameCompleted is passed as the callback; the UpdateResource state is ignored by
        // Update.
        S_IsGameUpdateCompleted = false;
        UpdateGame.Instance.StartUpdateGame(UpdateGameCompleted);
        _UpdateState = LoadState.UpdateResource;
    }

    void GoToUpdate()
    {
        string[] btnNames1 = { LanguagesManager.Instance.GetLanguage("更新") };
        ShowLightMsgBox(LanguagesManager.Instance.GetLanguage("系统提示"), LanguagesManager.Instance.GetLanguage("当前客户端版本过低，请下载最新客户端版本"), btnNames1, delegate(int i, GameObject go) {
            go.SetActive(false);
            Application.Quit();
            SDKManager.GotoUpdate();
        }, true);
    }

    /// <summary>
    /// Both startup paths end here: data tables are initialised and unused assets unloaded before
    /// the flag is set and MainScene starts loading.
    /// </summary>
    void UpdateGameCompleted()
    {
        DataTableManager.Init();
        Resources.UnloadUnusedAssets();
        S_IsGameUpdateCompleted = true;

        StartLoadMainScene();
    }

    void StartLoadMainScene()
    {
        NKBaseSDK.ShowProgressBar();

        // Loaded asynchronously; Update checks the operation each frame.
        _LoadMainSceneOperate = SceneManager.LoadSceneAsync("MainScene");
        _UpdateLoadView.SetContent(LanguagesManager.Instance.GetLanguage("正在加载主场景..."));
        _UpdateState = LoadState.LoadMainScene;

        List<MessageContent> lmc = new List<MessageContent>();
        MessageContent mc = new MessageContent("StartLoadMainScene", "StartLoadMainScene");
        lmc.Add(mc);
        NKBaseSDK.HitPoint("StartLoadMainScene", lmc);
    }

    /// <summary>
    /// Timers run every frame in every state; the scene load is checked only in LoadMainScene, and
    /// then only when Ios is true.
    /// </summary>
    void Update()
    {
        TimeManager.ExecuteTimers();
        if (_UpdateState != LoadState.LoadMainScene)
        {
            return;
        }

        if (this.Ios)
        {
            if (_LoadMainSceneOperate != null && _LoadMainSceneOperate.isDone)
            {
                HotUpdateDone();
                // Moving to Done keeps HotUpdateDone from being called again on later frames.
                _UpdateState = LoadState.Done;
            }
        }
    }

    public void HotUpdateDone()
    {
        List<MessageContent> lmc = new List<MessageContent>();
        MessageContent mc = new MessageContent("LoadMainSceneDone", "LoadMainSceneDone");
        lmc.Add(mc);
        NKBaseSDK.HitPoint("LoadMainSceneDone", lmc);
        // Destroy takes effect later in the frame, so the lines below still run.
        Destroy(gameObject);
        if (Instance != null)
        {
            Instance = null;
        }

        // Downloader errors are retried only after the main scene has loaded.
        if (DyFile.DyResDownloader.instance.IsAnyError())
        {
            DyFile.DyResDownloader.instance.Retry();
        }
    }

    void AutoDistinguishSystemLanguages()
    {
        if (GameGlobal.AutoDistinguishSystemLanguage)
        {
            SetSystemLanguages();
        }
    }

    /// <summary>
    /// Runs on the first launch only, while FirstLoadGame is not 1. The flag is set even for
    /// unmatched languages, so such a device keeps GameGlobal's default and is never detected
    /// again. A Traditional Chinese device stores ChineseTraditional in both GameGlobal and
    /// PlayerPrefs.
    /// </summary>
    void SetSystemLanguages()
    {
        int firstLoadGame = PlayerPrefs.GetInt("FirstLoadGame");
        if (firstLoadGame != 1)
        {
            PlayerPrefs.SetInt("FirstLoadGame", 1);
            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.Chinese:
                    GameGlobal.currentLanguage = "ChineseSimplified";
                    PlayerPrefs.SetString("currentLanguage", "ChineseSimplified");
                    break;
                case SystemLanguage.ChineseTraditional:
                    GameGlobal.currentLanguage = "ChineseTraditional";
                    PlayerPrefs.SetString("currentLanguage", "ChineseTraditional");
                    break;
                case SystemLanguage.English:
                    GameGlobal.currentLanguage = "English";
                    PlayerPrefs.SetString("currentLanguage", "English");
                    break;

                case SystemLanguage.Thai:
                    GameGlobal.currentLanguage = "Thai";
                    PlayerPrefs.SetString("currentLanguage", "Thai");
                    break;

                case SystemLanguage.Korean:
                    GameGlobal.currentLanguage = "Korean";
                    PlayerPrefs.SetString("currentLanguage", "Korean");
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// GetString returns an empty string when the key is missing, so the length check leaves
    /// GameGlobal.currentLanguage unchanged when nothing was stored.
    /// </summary>
    private void setCurrentLanguage()
    {
        string currentLanguage = PlayerPrefs.GetString("currentLanguage");
        if (currentLanguage != null && currentLanguage.Length > 0)
        {
            GameGlobal.currentLanguage = currentLanguage;
        }
    }
}
