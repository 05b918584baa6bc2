// The program's start: plays the Unity engine's part for the game's code (the first scene with HotUpdateManager, MainScene, the frame loop).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    // The game's servers (login, platform sign-in, payment, update files): this machine unless the command line names another.
    public static string ServerIp = "127.0.0.1";

    static Text updateText;
    static Slider updateSlider;

    // start [frames] [server-ip]: runs the given number of frames (or until the game quits), then prints the login view.
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : -1;
        if (args.Length > 1)
        {
            ServerIp = args[1];
        }
        Setup(Path.Combine(Directory.GetCurrentDirectory(), "persistent"));
        Run(frames, Console.WriteLine);
        Console.WriteLine(LoginState() ?? "no login view open");
        return 0;
    }

    // The stand-in over the repo's data/, the server settings, MainScene registered and the first scene opened.
    public static void Setup(string persistentDataPath)
    {
        StandInPlayer.Setup(null, persistentDataPath);
        GameNetworkManager.ip = GameNetworkManager.sdkServerIP = GameNetworkManager.sdkPayServerIP = ServerIp;
        GameModule.UpdateGame.BuildPath._Instance.WebResourcesFolder = "http://" + ServerIp + "/update/";
        StandInPlayer.RegisterScene("MainScene", BuildMainScene);
        BuildFirstScene();
    }

    // Runs frames (all when frames < 0) until the game quits, printing each change of the loading screen. A frame
    // starts no sooner than the stand-in's frame time (1/30 s) after the last one, as the game's timers read the wall clock.
    public static void Run(int frames, Action<string> print)
    {
        string shown = null;
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; (frames < 0 || i < frames) && !StandInPlayer.QuitRequested; i++)
        {
            int wait = (int)(1000 / 30 - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
            clock.Restart();
            StandInPlayer.Frame();
            string now = Loading();
            if (now != shown && now != null)
            {
                print("[frame " + Time.frameCount + "] " + now);
            }
            shown = now;
        }
    }

    // What the open loading screen shows: the update screen of the first scene, else the game's LoadingGameView.
    static string Loading()
    {
        if (updateText != null && updateText.gameObject.activeInHierarchy)
        {
            return "update " + Percent(updateSlider) + "% " + updateText.text;
        }
        LoadingGameView view = LoadingGameView.instance;
        if (view != null && view.gameObject.activeInHierarchy)
        {
            return "loading " + Percent(view.transform.Find("Slider").GetComponent<Slider>()) + "% " + view.transform.Find("Text").GetComponent<Text>().text;
        }
        return null;
    }

    // How full the bar is drawn.
    static string Percent(Slider bar)
    {
        return ((bar.value - bar.minValue) / (bar.maxValue - bar.minValue) * 100f).ToString("0");
    }

    // The open login view's widgets: texts, buttons, input fields and hidden panels (null when no login view is open).
    public static string LoginState()
    {
        LoginView view = LoginView.instance_;
        if (view == null || !view.gameObject.activeInHierarchy)
        {
            return null;
        }
        List<string> lines = new List<string> { "login view open (current view: " + UISystem.GetCurrentView()?.Name + ")" };
        Describe(view.transform, "", lines);
        return string.Join(Environment.NewLine, lines);
    }

    static void Describe(Transform parent, string path, List<string> lines)
    {
        foreach (Transform t in parent)
        {
            string name = path + t.name;
            if (!t.gameObject.activeSelf)
            {
                lines.Add("  " + name + ": hidden");
                continue;
            }
            foreach (Text text in t.GetComponents<Text>()) lines.Add("  " + name + ": \"" + text.text + "\"");
            foreach (InputField input in t.GetComponents<InputField>()) lines.Add("  " + name + ": input \"" + input.text + "\"");
            foreach (Button button in t.GetComponents<Button>()) lines.Add("  " + name + ": button");
            Describe(t, name + "/", lines);
        }
    }

    // The first scene: its root carries HotUpdateManager over the update loading screen.
    static void BuildFirstScene()
    {
        GameObject root = Root("HotUpdate", true);
        ((RectTransform)root.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        Transform camera = Node(root.transform, "Camera", typeof(Camera)).transform;
        Transform view = Node(camera, "UpdateLoading", typeof(AudioSource)).transform;
        updateSlider = Node(view, "Slider", typeof(Slider)).GetComponent<Slider>();
        updateSlider.maxValue = 100f;
        Node(view, "Text", typeof(Text));
        Node(view, "Slider2", typeof(Slider)).GetComponent<Slider>().maxValue = 100f;
        Node(view, "Text2", typeof(Text));
        Node(view, "Image", typeof(Image), typeof(ColorFade));
        Node(view, "Image2", typeof(Image), typeof(ColorFade));
        updateText = Node(view, "CostTimeTxt", typeof(Text)).GetComponent<Text>();
        view.gameObject.AddComponent<UpdateLoadingGameView>();
        Node(camera, "HintMsgView");
        root.AddComponent<HotUpdateManager>();
        root.SetActive(true);
    }

    // MainScene: the game root with its cameras, the UI root and layers, and the login screen's background object.
    static void BuildMainScene()
    {
        GameObject ui = Root("UIRoot", true, typeof(Canvas), typeof(CanvasScaler), typeof(AudioSource), typeof(NotUnloadObject));
        ui.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1136f, 640f);
        Transform uiCamera = Node(ui.transform, "UICamera", typeof(Camera)).transform;
        Node(uiCamera, "NormalRoot", typeof(UIRootLayerManager));
        foreach (string layer in new[] { "CoverRoot", "StoryRoot", "CGRoot", "MaskRoot" })
        {
            Node(uiCamera, layer);
        }
        Node(uiCamera, "HUD", typeof(CanvasGroup));
        Node(uiCamera, "ScreenFade", typeof(Image), typeof(ScreenFade));
        Transform top = Node(uiCamera, "TopRoot").transform;
        Node(top, "____devideLine");
        Transform progressBar = Node(top, "ProgressBar").transform;
        Transform bar = Node(progressBar, "Bar").transform;
        Node(bar, "Text", typeof(Text));
        Node(bar, "Fill", typeof(Image));
        Node(bar, "Icon", typeof(Image));
        Node(Node(progressBar, "Bar2", typeof(Slider)).transform, "Text", typeof(Text));
        progressBar.gameObject.AddComponent<TeldeRia.Client.Main.UISystem.MainUI_ProgressBar>();
        GameObject sectionBg = Node(top, "SectionBg", typeof(Image));

        GameObject data = Root("DataObject", false, typeof(NotUnloadObject));
        Node(data.transform, "BG_PBR", typeof(RenderEnvBG));

        GameObject game = Root("TeldeRiaRoot", false, typeof(MainCamera), typeof(ServerListDataManager), typeof(MainGame));
        GameObject mainCamera = Node(game.transform, "MainCamera", typeof(Camera));
        mainCamera.tag = "MainCamera";
        MainGame main = game.GetComponent<MainGame>();
        main.m_MainCamera = mainCamera.GetComponent<Camera>();
        main.UICamera = uiCamera.GetComponent<Camera>();
        main.ProgressBar = progressBar.GetComponent<TeldeRia.Client.Main.UISystem.MainUI_ProgressBar>();
        main.SectionBg = sectionBg.GetComponent<Image>();

        // As a scene loads: every object and field is in place before the first Awake.
        foreach (GameObject r in new[] { ui, data, game })
        {
            r.SetActive(true);
        }
    }

    // A root built inactive, so its components wake only once the whole tree stands.
    static GameObject Root(string name, bool ui, params Type[] components)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    // A child (a UI rectangle under a UI parent) with its components.
    static GameObject Node(Transform parent, string name, params Type[] components)
    {
        GameObject go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }
}
