using System;
using System.Collections.Generic;
using System.Linq;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Main.UISystem;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The main scene's root (GameRoot): it holds the cameras and the scene-wide tools, creates the
/// shared audio sources, and runs the game timers, the world's tick and the managers' (loaders') updates every frame.
/// </summary>
public class MainGame : MonoBehaviour
{
    public static MainGame currentMainGame;
    public static bool IsUseSDK;
    public static bool S_IsDevelop;
    public static bool S_IsNewCreateRole;
    public static bool S_IsFirstCreateRole;
    public static bool S_IsCGPlaying;
    public static bool m_IsVerifiedRealName;
    public static string VerSign = "1";
    public static int fps;
    public static float PingTiemOutDelay;
    public static float screenW = 1280f;
    public static float screenH = 720f;
    public static float scaleFactor = 1f;
    // A screen taller than 2:1 has the notched layout.
    public static bool IsIphoneX { get { return (float)Screen.width / Math.Max(1, Screen.height) > 2f; } }

    public Camera m_MainCamera;
    public Camera UICamera;
    public MainCamera CameraControll;
    public CameraControll m_cameraControll;
    public MainUI_ProgressBar ProgressBar;
    public Image SectionBg;
    public PostProcessingProfile[] MainCamPro;
    public PostProcessingProfile[] MainCamPro_IOS;
    public PostProcessingProfile npcCamPro;
    public PostProcessingProfile npcCamPro_IOS;
    public CameraColorControl camColorCon = new CameraColorControl();
    public UISettingTool settingTool = new UISettingTool();
    public bool EnableAllControl = true;
    public bool EnableMoveControl = true;
    public bool canSingleFinger = true;
    public bool canPinchFinger = true;
    public bool isNeedRandomReality;
    public bool noShowBaishiPop;
    public bool isPlayWenzi;
    public List<string> pelrovoEnterID = new List<string>();
    public List<string> pelrovoExitID = new List<string>();
    public List<int> delayEnterDaramCopy = new List<int>();

    private int frames;
    private float frameTime;
    private float pingTime;

    private void Awake()
    {
        currentMainGame = this;
        DontDestroyOnLoad(gameObject);
        NKDateTime.Init();
        GameSystem.init();
        if (m_MainCamera == null)
        {
            m_MainCamera = Camera.main;
        }
        if (CameraControll == null)
        {
            CameraControll = GetComponent<MainCamera>() ?? gameObject.AddComponent<MainCamera>();
        }
        if (m_cameraControll == null)
        {
            m_cameraControll = CameraControll;
        }
        GameGlobal.MainCamera = m_MainCamera;
        GameGlobal.UICamera = UICamera;
        GameGlobal.BackgroundAudio43D = gameObject.AddComponent<NetAudioSrc>();
        GameGlobal.NPCAudioSrc = AudioChild("NPCAudio");
        GameGlobal.UIAudioSrc = AudioChild("UIAudio");
        GameGlobal.AnnouncerSrc = AudioChild("AnnouncerAudio");
        GameObject voice = new GameObject("VoiceAudio");
        voice.transform.SetParent(transform, false);
        GameGlobal.audioSouce = voice.AddComponent<AudioSource>();
        scaleFactor = Screen.width / screenW;
    }

    // Once the scene stands: the server messages (the game's and the world's) and the world's events (a teleport's
    // entry) are registered, the drama root (with the camera whose colour the scenes set) stands, the views get their
    // table settings, and the login view opens (as GameSceneNode does when the player goes back to login).
    private void Start()
    {
        GameNetworkManager.Init();
        DramaManager.InitShare();
        TeldeRia.Client.Network.TCPGameManager.Instance.Init();
        SystemOpenManager.Instance.Init();
        TeldeRia.Client.Scene.WorldSystem.Instance.Init();
        UISystem.SetUIConfig();
        UIInit();
        UISystem.Push(new LoginContext());
    }

    // Each shared audio source sits on its own child, so they play at once.
    private NetAudioSrc AudioChild(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform, false);
        return go.AddComponent<NetAudioSrc>();
    }

    private void Update()
    {
        TimeManager.ExecuteTimers();
        GameSystem.Tick();
        NKSporeMgr.Instance.Update();
        UIPopupQueueManager.Instance.Update();
        frames++;
        frameTime += Time.deltaTime;
        if (frameTime >= 1f)
        {
            fps = Mathf.RoundToInt(frames / frameTime);
            frames = 0;
            frameTime = 0f;
        }
        if (PingTiemOutDelay > 0f)
        {
            PingTiemOutDelay -= Time.deltaTime;
        }
        // In the world the game server is pinged (SpriteCheck) as often as the role screens send their keep-alive.
        pingTime += Time.deltaTime;
        if (GameGlobal.Data != null && GameGlobal.Data.PlayGame && pingTime > RoleSelectorView.keepAliveInterval)
        {
            pingTime = 0f;
            GameNetworkManager.SpriteCheck();
        }
    }

    // The views start again from an empty stack.
    public static void UIInit()
    {
        UISystem.Destroy();
        UISystem.Create();
    }

    public static void TryOpenPKConfirmView(string title, string content, string[] btnNames, Action<int> callback)
    {
        currentMainGame.StartCoroutine(ShowPKViewConfirmView.TryOpenView(title, content, btnNames, callback));
    }

    // The task ids that start and end the recollection (pelrovo) scenes and the drama copies
    // entered after a delay, from the system parameters PelrovoEnterID, PelrovoExitID and
    // DelayEnterDramaCopy (comma lists).
    public void InitParamInfo()
    {
        pelrovoEnterID = Split(GameGlobal.GetSystemParamByName("PelrovoEnterID"));
        pelrovoExitID = Split(GameGlobal.GetSystemParamByName("PelrovoExitID"));
        delayEnterDaramCopy = GameGlobal.GetSystemParamIntArrayByName("DelayEnterDramaCopy").ToList();
    }

    private static List<string> Split(string value)
    {
        return string.IsNullOrEmpty(value) ? new List<string>() : value.Split(',').Select(s => s.Trim()).ToList();
    }

    // The activity icon marks the team event for a leader of more than two who has not seen its guide.
    public bool IsNeedShowYTLTips()
    {
        RoleData role = GameGlobal.Data.roleData;
        TeamData team = GameGlobal.Data.CurrentTeamData;
        return role != null && team != null && team.TeamRoles != null && team.TeamRoles.Count > 2 && TeamManager.IsLeader(role.RoleID)
            && (role.newPlayerGuide == null || !role.newPlayerGuide.Contains(146));
    }

    // Role creation is left for role selection: the creation camera effects go.
    public void OnChangeToXuanJue()
    {
        camColorCon.CloseCameraColor(EventArgs.Empty);
        if (m_MainCamera != null)
        {
            m_MainCamera.gameObject.SetActive(true);
        }
    }
}
