// The program's start: plays the Unity engine's part for the game's code (the first scene with HotUpdateManager, MainScene, the frame loop).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    // The game's servers (login, platform sign-in, payment, update files): this machine unless the command line names another.
    public static string ServerIp = "127.0.0.1";
    // The notice service's port on that machine (the server stand-in's default).
    public static int NoticePort = 5002;

    static Text updateText;
    static Slider updateSlider;
    static Transform[] hintLayers = new Transform[0];
    static string shownLoading, shownView;
    static Dictionary<Text, string> shownHints = new Dictionary<Text, string>();

    // start [frames] [server-ip] [login-port game-port] [notice-port]: runs the given number of frames (or until the game quits), then
    // the commands typed on standard input, one a line, until the end of input or quit.
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : -1;
        if (args.Length > 1)
        {
            ServerIp = args[1];
        }
        if (args.Length > 4)
        {
            NoticePort = int.Parse(args[4]);
        }
        Setup(Path.Combine(Directory.GetCurrentDirectory(), "persistent"));
        if (args.Length > 3)
        {
            GameNetworkManager.port1 = int.Parse(args[2]);
            GameNetworkManager.port2 = int.Parse(args[3]);
        }
        Run(frames, Console.WriteLine);
        string line;
        while (!StandInPlayer.QuitRequested && (line = Console.ReadLine()) != null && Command(line, Console.WriteLine))
        {
        }
        return 0;
    }

    // The stand-in over the repo's data/, the server settings, MainScene registered and the first scene opened.
    public static void Setup(string persistentDataPath)
    {
        StandInPlayer.Setup(null, persistentDataPath);
        GameNetworkManager.ip = GameNetworkManager.sdkServerIP = GameNetworkManager.sdkPayServerIP = ServerIp;
        GameNetworkManager.m_NoticeIP = "http://" + ServerIp + ":" + NoticePort;
        // A development player: the login view logs in with the typed user name and password, not through the PC SDK.
        MainGame.S_IsDevelop = true;
        GameModule.UpdateGame.BuildPath._Instance.WebResourcesFolder = "http://" + ServerIp + "/update/";
        StandInPlayer.RegisterScene("MainScene", BuildMainScene);
        StandInPlayer.RegisterScene("chuangjue", BuildRoleScene);
        RegisterPrefabs();
        BuildFirstScene();
    }

    // Runs frames (all when frames < 0) until the game quits, printing each change of the loading screen and of the
    // current view, and each hint as it shows. A frame starts no sooner than the stand-in's frame time (1/30 s) after
    // the last one, as the game's timers read the wall clock.
    public static void Run(int frames, Action<string> print)
    {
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
            if (now != shownLoading && now != null)
            {
                print("[frame " + Time.frameCount + "] " + now);
            }
            shownLoading = now;
            string view = hintLayers.Length == 0 || hintLayers[0] == null ? null : UISystem.GetCurrentView()?.Name;
            if (view != shownView && view != null)
            {
                print("[frame " + Time.frameCount + "] view " + view);
            }
            shownView = view;
            HashSet<Text> texts = new HashSet<Text>();
            foreach (KeyValuePair<string, Transform> hint in Hints())
            {
                foreach (Text text in hint.Value.GetComponentsInChildren<Text>())
                {
                    if (text.text.Trim().Length > 0 && texts.Add(text) && !(shownHints.TryGetValue(text, out string was) && was == text.text))
                    {
                        print("[frame " + Time.frameCount + "] hint " + text.text);
                    }
                }
            }
            shownHints = new Dictionary<Text, string>();
            foreach (Text text in texts)
            {
                shownHints[text] = text.text;
            }
        }
    }

    // One typed command (show, click PATH, set PATH VALUE, key NAME FRAMES, frames N, quit; a path to click may hold
    // spaces, and so may a path to set); false on quit.
    public static bool Command(string line, Action<string> print)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "show":
                    print(Show());
                    break;
                case "click":
                    Click(Find(string.Join(" ", words, 1, words.Length - 1)), print);
                    break;
                case "set":
                    // The path is the longest start of the rest that is shown (it may hold spaces); the value follows it.
                    string set = string.Join(" ", words, 1, words.Length - 1) + " ";
                    int split = set.LastIndexOf(' ');
                    while (split > set.IndexOf(' ') && Find(set.Substring(0, split), false) == null)
                    {
                        split = set.LastIndexOf(' ', split - 1);
                    }
                    GameObject field = Find(set.Substring(0, split));
                    if (field.GetComponents<ScrollRect>().Length > 0)
                    {
                        Scroll(field.GetComponent<ScrollRect>(), float.Parse(set.Substring(split + 1).TrimEnd()), print);
                        break;
                    }
                    Raise(() => Set(field, set.Substring(split + 1).TrimEnd()));
                    break;
                case "key":
                    int held = int.Parse(words[2]);
                    Input.Hold(Enum.Parse<KeyCode>(words[1], true), held);
                    Run(held + 1, print);
                    break;
                case "frames":
                    Run(int.Parse(words[1]), print);
                    break;
                case "quit":
                    return false;
                default:
                    print("unknown command: " + line + " (show, click PATH, set PATH VALUE, key NAME FRAMES, frames N, quit)");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            print("can't " + line + ": " + e.Message);
        }
        return true;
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

    // Each open view (its name as UISystem knows it) with its widgets, then the hints and message boxes that are showing.
    public static string Show()
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, Transform> view in OpenViews())
        {
            lines.Add("view " + view.Key + (view.Key == UISystem.GetCurrentView()?.Name ? " (current)" : ""));
            Describe(view.Value, view.Key + "/", lines);
        }
        foreach (KeyValuePair<string, Transform> hint in Hints())
        {
            lines.Add("hint " + hint.Key);
            Describe(hint.Value, hint.Key + "/", lines);
        }
        return lines.Count == 0 ? "no view open" : string.Join(Environment.NewLine, lines);
    }

    // The views that are loaded and shown, by name.
    static IEnumerable<KeyValuePair<string, Transform>> OpenViews()
    {
        foreach (KeyValuePair<UIFramework.UIType, GameObject> view in Views())
        {
            if (view.Value.activeInHierarchy)
            {
                yield return new KeyValuePair<string, Transform>(view.Key.Name, view.Value.transform);
            }
        }
    }

    static IEnumerable<KeyValuePair<UIFramework.UIType, GameObject>> Views()
    {
        foreach (Dictionary<UIFramework.UIType, GameObject> views in new[] { UIFramework.Core.UIManager._UIDict, UIFramework.Core.UIManager.m_DontDestroyUIDic })
        {
            foreach (KeyValuePair<UIFramework.UIType, GameObject> view in views)
            {
                if (view.Value != null)
                {
                    yield return view;
                }
            }
        }
    }

    // The hints and message boxes that are showing: the copies that HintMsgView makes of its templates, in itself and on
    // the cover, mask and top layers, by the path that finds them.
    static IEnumerable<KeyValuePair<string, Transform>> Hints()
    {
        HashSet<GameObject> views = new HashSet<GameObject>();
        foreach (KeyValuePair<UIFramework.UIType, GameObject> view in Views())
        {
            views.Add(view.Value);
        }
        List<Transform> layers = new List<Transform>();
        if (HintMsgView.m_HintMsgCor != null)
        {
            layers.Add(HintMsgView.m_HintMsgCor.transform);
        }
        layers.AddRange(hintLayers);
        foreach (Transform layer in layers)
        {
            if (layer == null || !layer.gameObject.activeInHierarchy)
            {
                continue;
            }
            foreach (Transform t in layer)
            {
                if (t.gameObject.activeSelf && t.name.EndsWith("(Clone)") && !views.Contains(t.gameObject))
                {
                    yield return new KeyValuePair<string, Transform>(layer.name + "/" + t.name, t);
                }
            }
        }
        // The guide's step, over the views while one plays and shows.
        GuideManager guide = UnityEngine.Object.FindObjectOfType<GuideManager>();
        if (guide != null && GuideManager.CurrentGuideId > 0 && guide.root.activeInHierarchy)
        {
            yield return new KeyValuePair<string, Transform>("GuideManager", guide.transform);
        }
        // The walking badge, over the role's head (out of the main view) while the role walks to a target.
        Showxunlu badge = UnityEngine.Object.FindObjectOfType<Showxunlu>();
        if (badge != null && badge.gameObject.activeInHierarchy && !new List<GameObject>(views).Exists(view => badge.transform.IsChildOf(view.transform)))
        {
            yield return new KeyValuePair<string, Transform>("Showxunlu", badge.transform);
        }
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
            foreach (Toggle toggle in t.GetComponents<Toggle>()) lines.Add("  " + name + ": toggle " + (toggle.isOn ? "on" : "off"));
            foreach (Slider slider in t.GetComponents<Slider>()) lines.Add("  " + name + ": slider " + slider.value);
            foreach (Dropdown dropdown in t.GetComponents<Dropdown>()) lines.Add("  " + name + ": dropdown " + dropdown.value + " of " + string.Join("|", dropdown.options.ConvertAll(o => o.text)));
            if (t.GetComponents<Selectable>().Length == 0 && t.GetComponents<IPointerClickHandler>().Length + t.GetComponents<IPointerDownHandler>().Length > 0)
            {
                lines.Add("  " + name + ": tap");
            }
            Describe(t, name + "/", lines);
        }
    }

    // The object at a path as show prints it: a view's or a hint's, then the path in it (none there: null if not required).
    static GameObject Find(string path, bool required = true)
    {
        List<KeyValuePair<string, Transform>> shown = new List<KeyValuePair<string, Transform>>(OpenViews());
        shown.AddRange(Hints());
        foreach (KeyValuePair<string, Transform> start in shown)
        {
            Transform found = path == start.Key ? start.Value : path.StartsWith(start.Key + "/") ? Child(start.Value, path.Substring(start.Key.Length + 1)) : null;
            if (found != null && found.gameObject.activeInHierarchy)
            {
                return found.gameObject;
            }
        }
        if (!required)
        {
            return null;
        }
        throw new ArgumentException("nothing shown at " + path);
    }

    // The shown child at a/b/c, looked up without making blank children in a placeholder tree; of children with one
    // name, the last that holds the rest of the path, or with NAME#N the N-th shown, in show's order.
    static Transform Child(Transform parent, string path)
    {
        int slash = path.IndexOf('/');
        string part = slash < 0 ? path : path.Substring(0, slash);
        int hash = part.LastIndexOf('#'), nth;
        if (hash > 0 && int.TryParse(part.Substring(hash + 1), out nth))
        {
            List<Transform> named = new List<Transform>();
            foreach (Transform t in parent)
            {
                if (t.name == part.Substring(0, hash) && t.gameObject.activeSelf) named.Add(t);
            }
            return nth < 1 || nth > named.Count ? null : slash < 0 ? named[nth - 1] : Child(named[nth - 1], path.Substring(slash + 1));
        }
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform t = parent.GetChild(i);
            Transform found = t.name != part || !t.gameObject.activeSelf ? null : slash < 0 ? t : Child(t, path.Substring(slash + 1));
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    // A tap, as the event system raises it: pointer down on the first object up the parent chain that takes it (the
    // selection goes to the control pressed, else to none), the frame with the mouse button down, pointer up on that one,
    // then the click on the first that takes a click.
    static void Click(GameObject target, Action<string> print)
    {
        PointerEventData tap = new PointerEventData(EventSystem.current) { position = target.transform.position };
        GameObject pressed = Handler<IPointerDownHandler>(target);
        EventSystem.current?.SetSelectedGameObject(null);
        foreach (IPointerDownHandler handler in Handlers<IPointerDownHandler>(pressed)) Raise(() => handler.OnPointerDown(tap));
        Input.Hold(KeyCode.Mouse0, 1);
        Run(1, print);
        foreach (IPointerUpHandler handler in Handlers<IPointerUpHandler>(pressed ?? Handler<IPointerUpHandler>(target))) Raise(() => handler.OnPointerUp(tap));
        foreach (IPointerClickHandler handler in Handlers<IPointerClickHandler>(Handler<IPointerClickHandler>(target))) Raise(() => handler.OnPointerClick(tap));
    }

    // An exception in a handler is logged and the event goes on, as the event system does.
    static void Raise(Action handler)
    {
        try
        {
            handler();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }

    static GameObject Handler<T>(GameObject target)
    {
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            if (Handlers<T>(t.gameObject).Length > 0)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    // The enabled handlers of a kind on the object.
    static T[] Handlers<T>(GameObject go)
    {
        return go == null ? new T[0] : Array.FindAll(go.GetComponents<T>(), h => !(h is Behaviour b) || b.enabled);
    }

    // Types into an input field (each character through its validator, then the end of the edit), or sets a toggle,
    // slider or dropdown, raising the change events that the engine raises.
    static void Set(GameObject target, string value)
    {
        InputField input = target.GetComponents<InputField>().Length > 0 ? target.GetComponent<InputField>() : null;
        if (input != null)
        {
            string typed = "";
            foreach (char c in value)
            {
                char added = input.onValidateInput == null ? c : input.onValidateInput(typed, typed.Length, c);
                if (added != '\0')
                {
                    typed += added;
                }
            }
            input.text = typed;
            input.onEndEdit.Invoke(input.text);
        }
        else if (target.GetComponents<Toggle>().Length > 0)
        {
            target.GetComponent<Toggle>().isOn = bool.Parse(value);
        }
        else if (target.GetComponents<Slider>().Length > 0)
        {
            target.GetComponent<Slider>().value = float.Parse(value);
        }
        else if (target.GetComponents<Dropdown>().Length > 0)
        {
            target.GetComponent<Dropdown>().value = int.Parse(value);
        }
        else
        {
            throw new ArgumentException(target.name + " takes no value");
        }
    }

    // A user's drag of a scroll list to the position given (how far its content is moved from the start: up for a vertical
    // list, left for a horizontal one), as the event system raises it on the list: the drag's start, its move there, a
    // frame with the list moving, then the drag's end.
    static void Scroll(ScrollRect list, float to, Action<string> print)
    {
        Vector3 at = list.content.localPosition;
        PointerEventData drag = new PointerEventData(EventSystem.current) { position = list.transform.position, delta = list.vertical ? new Vector2(0f, to - at.y) : new Vector2(-to - at.x, 0f) };
        foreach (IBeginDragHandler handler in Handlers<IBeginDragHandler>(list.gameObject)) Raise(() => handler.OnBeginDrag(drag));
        foreach (IDragHandler handler in Handlers<IDragHandler>(list.gameObject)) Raise(() => handler.OnDrag(drag));
        Run(1, print);
        foreach (IEndDragHandler handler in Handlers<IEndDragHandler>(list.gameObject)) Raise(() => handler.OnEndDrag(drag));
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
        Node(ui.transform, "EventSystem", typeof(EventSystem));
        Transform uiCamera = Node(ui.transform, "UICamera", typeof(Camera), typeof(UnityStandardAssets.ImageEffects.MotionBlur)).transform;
        Node(uiCamera, "NormalRoot", typeof(UIRootLayerManager));
        foreach (string layer in new[] { "CoverRoot", "StoryRoot", "CGRoot", "MaskRoot" })
        {
            Node(uiCamera, layer);
        }
        // The hint view stands in the scene on the cover layer (the UI framework keeps it there and never loads it); its
        // rising hint starts where WindWordItem waits.
        GameObject hint = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(UIFramework.UIType.HintMsg.Path));
        hint.name = UIFramework.UIType.HintMsg.Name;
        hint.transform.SetParent(uiCamera.Find("CoverRoot"), false);
        hint.transform.Find("prefab_flyMsg").localPosition = new Vector3(0f, -210f, 0f);
        hint.AddComponent<HintMsgView>();
        Transform hud = Node(uiCamera, "HUD", typeof(CanvasGroup)).transform;
        foreach (string parent in new[] { "RoleInfoParent", "NpcInfoParent", "MonsterInfoParent", "BubbleParent" })
        {
            Node(hud, parent);
        }
        // The head texts' manager with its templates (a blank tree: the scene's art isn't here).
        GameObject bubbles = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SpeechBubbleManager"));
        bubbles.name = "SpeechBubbleManager";
        bubbles.transform.SetParent(uiCamera, false);
        bubbles.AddComponent<SpeechBubbleManager>();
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
        hintLayers = new[] { uiCamera.Find("CoverRoot"), uiCamera.Find("MaskRoot"), top };

        GameObject data = Root("DataObject", false, typeof(NotUnloadObject));
        Node(data.transform, "BG_PBR", typeof(RenderEnvBG));

        GameObject game = Root("TeldeRiaRoot", false, typeof(MainCamera), typeof(ServerListDataManager), typeof(NoticeDataManager), typeof(PlayCGManager), typeof(NpcCameraManage), typeof(TaskManager), typeof(MainGame));
        // The main camera with the script that takes the messages the game sends it (OnPlayGame, OnDeepClearScene, ...).
        GameObject mainCamera = Node(game.transform, "MainCamera", typeof(Camera), typeof(NKSporeGC));
        mainCamera.tag = "MainCamera";
        MainGame main = game.GetComponent<MainGame>();
        main.m_MainCamera = mainCamera.GetComponent<Camera>();
        main.UICamera = uiCamera.GetComponent<Camera>();
        main.ProgressBar = progressBar.GetComponent<TeldeRia.Client.Main.UISystem.MainUI_ProgressBar>();
        main.SectionBg = sectionBg.GetComponent<Image>();
        // The main camera's post-processing profiles, by the maps' bloom settings (blank art).
        main.MainCamPro = main.MainCamPro_IOS = new[] { ScriptableObject.CreateInstance<UnityEngine.PostProcessing.PostProcessingProfile>(), ScriptableObject.CreateInstance<UnityEngine.PostProcessing.PostProcessingProfile>() };

        // As a scene loads: every object and field is in place before the first Awake.
        foreach (GameObject r in new[] { ui, data, game })
        {
            r.SetActive(true);
        }
    }

    // The scripts that the views' prefabs hold on their parts (the prefabs themselves aren't here: blank trees).
    static void RegisterPrefabs()
    {
        StandInPlayer.RegisterPrefab("MainUIView", view =>
        {
            view.transform.Find("ChatBox").gameObject.AddComponent<MainUI_ChatBox>();
            view.transform.Find("SideBox").gameObject.AddComponent<MainUI_SideBox>();
            view.transform.Find("SideBox").gameObject.AddComponent<TaskSectionManager>();
            view.transform.Find("RadarMap").gameObject.AddComponent<MainUI_RadarMap>();
            view.transform.Find("ExpBar").gameObject.AddComponent<MainUI_ExpBar>();
            // The joystick (its touches taken by ReceiveInput) over its ETCJoystick.
            GameObject joyStick = view.transform.Find("JoyStick").gameObject;
            joyStick.AddComponent<ReceiveInput>();
            joyStick.AddComponent<JoyStickInput>();
            joyStick.transform.Find("JoyStickInput").gameObject.AddComponent<ETCJoystick>();
            // The skill box's seven cells, seats 1 to 7.
            for (int i = 0; i <= 6; i++)
            {
                view.transform.Find("SkillBox/root/Skill" + i + "/obj_skill_" + i).gameObject.AddComponent<SkillIconCell>().seat = i + 1;
            }
            // The extra menu (chat, key settings, ...), a box of the main view as the others.
            view.transform.Find("ExtraMenu").gameObject.AddComponent<MainUI_ExtraMenu>();
            // The chat box's voice buttons (record, and the channels it offers).
            view.transform.Find("ChatBox/chatBg/mainVoice").gameObject.AddComponent<MainUIChatRecord2>();
            // The walking badge (its text bg/Des and its animation Donghua), shown while the role walks to a target.
            view.transform.Find("Showxunlu").gameObject.AddComponent<Showxunlu>();
            // The top bar's first-pet eggs (FirstPet0 the look of pet 11500, FirstPet1 the others'), each counting down to its tap.
            foreach (string egg in new[] { "FirstPet0", "FirstPet1" })
            {
                view.transform.Find("TopIconBox/Box2/FirstPetParent/" + egg).gameObject.AddComponent<FirstPetEgg>();
            }
        });
        // The goods tips, on the UI layer as the prefab is.
        StandInPlayer.RegisterPrefab("TipsView", view =>
        {
            view.layer = LayerMask.NameToLayer("UI");
            view.AddComponent<TipsManager>();
        });
        // The bag's goods grids: rows of five cells, each list scrolling its content.
        StandInPlayer.RegisterPrefab("PackView", view =>
        {
            foreach (string list in new[] { "UIBody/SpineInPackRoot/RightPack", "UIBody/Warehouse/WarehouseRight", "UIBody/RecyclePage/RecycleRight" })
            {
                ScrollRect scroll = ScrollList(view.transform.Find(list));
                PackItemContentCom grid = scroll.content.gameObject.AddComponent<PackItemContentCom>();
                UnityEngine.Object.DestroyImmediate(scroll.content.Find("m_ScrollView").gameObject);
                grid.m_ScrollView = scroll;
                grid.m_ConstraintCount = 5;
                grid.m_fCellY = 80f;
                grid.m_fSpacingY = 8f;
            }
            // The unlock page, hidden until a locked cell's tap shows it (ShowUnlockPackWin), and its three choices (one cell,
            // the row, all), one toggle group.
            view.transform.Find("UIBody/PackUnlockPage").gameObject.SetActive(false);
            ToggleGroup(view.transform.Find("UIBody/PackUnlockPage/Group"), "Toggle_1", "Toggle_2", "Toggle_3");
        });
        // The role selector's four slots, hidden until the role list shows them.
        StandInPlayer.RegisterPrefab("RoleSelectorView", view =>
        {
            for (int i = 0; i < 4; i++)
            {
                view.transform.Find("RoleList/RoleItem" + i).gameObject.SetActive(false);
            }
        });
        // The role creator: its hero buttons are the circles that MoveImage's move tool turns, and each hero has six voice
        // clips (blank art).
        StandInPlayer.RegisterPrefab("RoleCreatorView", view =>
        {
            Transform heroes = view.transform.Find("left/Mask/MoveImage");
            UICreateRoleMoveTool2 tool = heroes.gameObject.AddComponent<UICreateRoleMoveTool2>();
            foreach (string blank in new[] { "rcv", "malTog", "femalTog" })
            {
                UnityEngine.Object.DestroyImmediate(heroes.Find(blank).gameObject);
            }
            tool.rcv = null;
            tool.circles = Array.ConvertAll(new[] { "btn_soldier", "btn_magician", "btn_lollita", "btn_off_1", "btn_off_2" }, hero => heroes.Find(hero).gameObject.AddComponent<UICreateRoleCircle2>());
            RoleCreatorView creator = view.AddComponent<RoleCreatorView>();
            creator.zsClip = creator.fsClip = creator.psClip = creator.zlClip = Array.ConvertAll(new int[6], i => new AudioClip());
        });
        // The shop's goods panel and the recharge panel that the shop view loads into its tabs.
        StandInPlayer.RegisterPrefab("ShopPanel", panel => panel.AddComponent<ShopPanel>());
        StandInPlayer.RegisterPrefab("RechargePanel", panel => panel.AddComponent<RechargePanel>());
        // The welfare view's page buttons, one on at a time, in the order of the child indexes that its two halves show (two
        // that no code finds stand at 12 and 13).
        StandInPlayer.RegisterPrefab("WelfareView", view =>
        {
            Transform buttons = view.transform.Find("innerBg/LeftPage/Scroll View/Viewport/Content");
            ToggleGroup(buttons, "Btn_MouthCard", "Btn_RegisterRealName", "Btn_SignInEachDay", "Btn_LeveUpAward", "Btn_Fund1", "Btn_Fund2", "Btn_Fund3",
                "Btn_OtherAward", "Btn_OnlineAward", "Btn_Consume", "Btn_Recharge", "Btn_BigGift");
            buttons.Find("Btn_12");
            buttons.Find("Btn_13");
            ToggleGroup(buttons, "Btn_OnWeekAward", "Btn_DiscountPack", "Btn_DoubleExp", "Btn_AllActive");
        });
        // The online rewards' row: its four goods slots (Icon, Count, WelfareIconClick), copied with the row.
        StandInPlayer.RegisterPrefab("WelfareView_OnlineAward", page =>
        {
            for (int i = 0; i < 4; i++)
            {
                page.transform.Find("Scroll View/Viewport/Content/LeveUpItem/Goods/Goods" + i);
            }
        });
        // The red packet's message and passphrase fields show their hint text on a placeholder label.
        StandInPlayer.RegisterPrefab("SendRedPacket", view =>
        {
            foreach (string field in new[] { "input_content", "input_contentPassword" })
            {
                view.transform.Find(field).gameObject.AddComponent<InputField>().placeholder = view.transform.Find(field + "/Placeholder").gameObject.AddComponent<Text>();
            }
            // Its world and guild tabs, its diamond and gold tabs, and its normal and passphrase tabs (their group on the first).
            ToggleGroup(view.transform, "toggle_world", "toggle_club");
            ToggleGroup(view.transform.Find("group_vertical/group_1"), "toggle_1", "toggle_2");
            Toggle normal = view.transform.Find("NormalRedpack").gameObject.AddComponent<Toggle>();
            normal.group = normal.gameObject.AddComponent<ToggleGroup>();
            view.transform.Find("PasswordRedpack").gameObject.AddComponent<Toggle>().group = normal.group;
        });
        // The coin bar that views put in their title, its script on its root (awake before a view parents it).
        StandInPlayer.RegisterPrefab("coinspine", coins => coins.AddComponent<CoinSpine>());
        // The activity week: the header's seven day toggles (biaoti/btZhou1..7) and a column for each day.
        StandInPlayer.RegisterPrefab("ActivityScheduleWeek", week =>
        {
            ActivityScheduleWeek script = week.AddComponent<ActivityScheduleWeek>();
            script.m_biaoti = week.transform.Find("biaoti");
            script.scrollList = new List<Transform>();
            for (int i = 1; i <= 7; i++)
            {
                script.m_biaoti.Find("btZhou" + i).gameObject.AddComponent<Toggle>();
                script.scrollList.Add(week.transform.Find("Days/Day" + i));
            }
        });
        // The pets' view (PetView on NPetMainView) with its tabs: properties, breeding, training, skills.
        StandInPlayer.RegisterPrefab("NPetMainView", view =>
        {
            PetView pets = view.AddComponent<PetView>();
            pets.SwitchSets = ToggleGroup(view.transform.Find("UIBody/TabSet"), "Btn_SX", "Btn_SY", "Btn_PY", "Btn_JN");
            pets.RolePetTrans = new List<Transform>();
            // The training page's tabs (one toggle group) and its insight and cultivation part, whose own widgets are wired.
            PetIntelligentManager insight = view.transform.Find("UIBody/PYPanel/PetWuxingManager").gameObject.AddComponent<PetIntelligentManager>();
            string[] aptitudes = { "LLZZ", "ZLZZ", "MJZZ", "TLZZ" };
            insight.ZZStar = Each<Transform>(insight.transform, "ui/currentpetinfo/ZZstar/star{0}", 1, 2, 3, 4, 5).ConvertAll(star => star.gameObject);
            insight.ZZValue = Each<Text>(insight.transform, "ui/currentpetinfo/{0}/Value", aptitudes);
            insight.ZZChangeValue = Each<Text>(insight.transform, "ui/currentpetinfo/{0}/Change", aptitudes);
            PetTrainManager train = view.transform.Find("UIBody/PYPanel").gameObject.AddComponent<PetTrainManager>();
            train.SwitchSets = ToggleGroup(view.transform.Find("UIBody/PYPanel/TabSet"), "xilian_btn", "xiuwei_btn", "wuxing_btn");
            // Its refine page, the part that its Awake finds by its path (PetXiLianUI).
            train.PetXilianUI = train.transform.Find("PetXiLianUI");
            // The study page's book template, whose copies (PetSkillStudy.initSkillItem) are one toggle group too.
            ToggleGroup(view.transform.Find("UIBody/SKMainView/Stady/SkillBookPanel/bookview"), "Item");
            // The skills page, woken after the view has made the skill popup, with a slot for each slot function (PetFunc 7 to
            // 14) on its main page (toggles, one on at a time) and its study page.
            view.transform.Find("UIBody/SKMainView").gameObject.AddComponent<PetSkillMainManager>();
            string[] slots = { "Skill0", "Skill1", "Skill2", "Skill3", "Skill4", "Skill5", "Skill6", "Skill7" };
            ToggleGroup(view.transform.Find("UIBody/SKMainView/showpanel/updatepanel/SkillPanel"), slots);
            Array.ForEach(slots, slot => view.transform.Find("UIBody/SKMainView/Stady/SkillLockPanel/PecialSkill/" + slot));
            // The training's insight part and the skills' study page, hidden until their tab or button shows them.
            insight.gameObject.SetActive(false);
            view.transform.Find("UIBody/SKMainView/Stady").gameObject.SetActive(false);
            // The breeding page's lists: an entry for each side (the role's pet left, the partner's right), and its two eggs.
            Transform breeding = view.transform.Find("UIBody/SYPanel");
            PetSpringManager spring = breeding.gameObject.AddComponent<PetSpringManager>();
            string side = "{0}petpanel/";
            spring.ShenshouIcon = Each<Image>(breeding, side + "shenshou", "left", "right");
            spring.Name = Each<Text>(breeding, side + "lvframe/name", "left", "right");
            spring.Level = Each<Text>(breeding, side + "lvframe/level", "left", "right");
            spring.ConfirmIcon = Each<Image>(breeding, side + "confirmIcon", "left", "right");
            spring.PinjieIcon = Each<Image>(breeding, side + "pinjie/icon", "left", "right");
            spring.PinjiValue = Each<Text>(breeding, side + "pinjie/value", "left", "right");
            spring.SexIcon = Each<Image>(breeding, side + "sex", "left", "right");
            spring.FightValue = Each<Text>(breeding, side + "growth", "left", "right");
            spring.ZizhiStar0 = Each<Transform>(breeding, "leftpetpanel/ZZstar/star{0}", 1, 2, 3, 4, 5).ConvertAll(star => star.gameObject);
            spring.ZizhiStar1 = Each<Transform>(breeding, "rightpetpanel/ZZstar/star{0}", 1, 2, 3, 4, 5).ConvertAll(star => star.gameObject);
            spring.LLZZValue = Each<Text>(breeding, side + "LLZZ/Value", "left", "right");
            spring.ZLZZValue = Each<Text>(breeding, side + "ZLZZ/Value", "left", "right");
            spring.TLZZValue = Each<Text>(breeding, side + "TLZZ/Value", "left", "right");
            spring.MJZZValue = Each<Text>(breeding, side + "MJZZ/Value", "left", "right");
            spring.PetEgg = Each<Button>(breeding, "SYFinishPanel/egg{0}", 0, 1);
            // The properties page's basic and detailed tabs (PetPropertyManager's Basic and Detail), one toggle group, and the
            // pages they switch (its PropertyPanel: the basic one, then the detail, hidden until its tab shows it).
            ToggleGroup(view.transform.Find("UIBody/SXPanel"), "Basic", "Detail");
            PetPropertyManager properties = view.transform.Find("UIBody/SXPanel").gameObject.AddComponent<PetPropertyManager>();
            properties.PropertyPanel = Each<Transform>(properties.transform, "propertypanel/{0}", "basic", "Detail").ConvertAll(panel => panel.gameObject);
            properties.PropertyPanel[1].SetActive(false);
            // The pet's aptitude stars on each page (ZizhiStar, detailStar).
            properties.ZizhiStar = Each<Transform>(properties.transform, "propertypanel/basic/ZZstar/star{0}", 1, 2, 3, 4, 5).ConvertAll(star => star.gameObject);
            properties.detailStar = Each<Transform>(properties.transform, "propertypanel/Detail/ZZstar/star{0}", 1, 2, 3, 4, 5).ConvertAll(star => star.gameObject);
        });
        // The pet handbook (PetManualManager on PetManualView, which the view's name does not attach) with its four stage
        // toggles, one on at a time, each named by its stage.
        StandInPlayer.RegisterPrefab("PetManualView", view =>
        {
            view.AddComponent<PetManualManager>().PetPJScreen = ToggleGroup(view.transform.Find("rightpanel/PetDetail/Stages"), "1", "2", "3", "4");
        });
        // The soul task view's eight souls (its serialized array), each with a light that the draw flashes.
        StandInPlayer.RegisterPrefab("SoulTaskView", view =>
        {
            GameObject[] souls = new GameObject[8];
            for (int i = 0; i < souls.Length; i++)
            {
                souls[i] = view.transform.Find("BG/InnerBg/Bg/SoulArray/Soul" + i).gameObject;
            }
            typeof(SoulTaskView).GetField("SoulObjArrau", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(view.AddComponent<SoulTaskView>(), souls);
        });
        // The system settings' quality toggles, one of the three on (their ToggleGroup).
        StandInPlayer.RegisterPrefab("SystemSettingView", view =>
        {
            ToggleGroup(view.transform.Find("LeftContent/content (5)/ToggleGroup"), "Toggle (2)", "Toggle (3)", "Toggle (4)");
            // The right side's three sections, folded until their buttons open one.
            foreach (string cell in new[] { "Cell", "Cell(1)", "Cell(2)" })
            {
                view.transform.Find("RightContent/Scroll View/Viewport/Content/" + cell + "/GameObject").gameObject.SetActive(false);
            }
        });
        // The master view's apprentice row, its script on the template that the view copies five times.
        StandInPlayer.RegisterPrefab("MasterView", view =>
        {
            view.transform.Find("MasterSystem/R/Cell").gameObject.AddComponent<MasterViewSystemCell>();
            // Its four pages' tabs (system, shop, titles, messages), one toggle group.
            ToggleGroup(view.transform.Find("Toggles"), "Toggle (1)", "Toggle (2)", "Toggle (3)", "Toggle (4)");
        });
        // The provincial exam's four answers: each a toggle with its text and its right or wrong mark.
        StandInPlayer.RegisterPrefab("AnswerProvincialView", view =>
        {
            AnswerProvincialView exam = view.AddComponent<AnswerProvincialView>();
            Answers(view, out exam.toggleGroup, out exam.imgResult);
            exam.textGroup = Array.ConvertAll(exam.toggleGroup, answer => answer.transform.Find("Text").gameObject.AddComponent<Text>());
        });
        // The daily dungeon's tabs and its detail's two tiers, each pair one toggle group. The tabs may be all off: the view
        // turns both off as it closes, so that turning the common tab on as it opens refreshes it.
        StandInPlayer.RegisterPrefab("DailyFuBenView", view =>
        {
            ToggleGroup(view.transform.Find("BtnContiner/group_toggle"), "toggle_common", "toggle_hero")[0].group.allowSwitchOff = true;
            ToggleGroup(view.transform.Find("SmallFubenItem/group_toggle"), "toggle_common", "toggle_hero");
        });
        // The task view's two tabs, the tasks held and the tasks to take, one on at a time.
        StandInPlayer.RegisterPrefab("TaskView", view => ToggleGroup(view.transform.Find("Tabs"), "Tab (1)", "Tab (2)"));
        // The trade house and its parts: the parts are loaded and joined by the code, their lists scroll their content
        // (LANVAREX_ScrollRect), and the gold market's cash box is hidden until the shop's data opens it.
        StandInPlayer.RegisterPrefab("JiaoYiSuoView", view => view.AddComponent<JiaoYiSuoView>());
        StandInPlayer.RegisterPrefab("DiamondTradeUI", part =>
        {
            TradeList(part.transform.Find("BuyPage/ItemPanel/Scroll View"));
            part.AddComponent<DiamondTradeUI>();
        });
        StandInPlayer.RegisterPrefab("PlayerGoldTradeUI", part =>
        {
            TradeList(part.transform.Find("BuyPage/BtnPanel/Scroll View"));
            part.transform.Find("ShopPage/Shop/TakeCash").gameObject.SetActive(false);
            // The buy page's catalogue, awake with the part (a category's tap sets its tips before showing it).
            part.transform.Find("BuyPage/ShowCataloguePage").gameObject.AddComponent<ShowCataloguePage>();
            part.AddComponent<PlayerGoldTradeUI>();
        });
        // The magic weapon view's four page tabs, one toggle group, and the wear page's three goods tabs, another.
        StandInPlayer.RegisterPrefab("MagicWeaponView", view =>
        {
            ToggleGroup(view.transform.Find("UIBody/TabSet"), "Btn_PD", "Btn_DZ", "Btn_SJ", "Btn_TL");
            ToggleGroup(view.transform.Find("UIBody/PDPanel/RightPanel/TabSet"), "BtnCommon", "BtnAdvanced", "BtnSecret");
        });
        // The chat view's seven channel tabs, one toggle group.
        StandInPlayer.RegisterPrefab("ChatView", view =>
        {
            ToggleGroup(view.transform.Find("bg/toggleGroup"), Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6, 7 }, i => "tgl_channel_" + i));
            // The emoji box's emoji and goods tabs, another.
            ToggleGroup(view.transform.Find("other/obj_emoji/bg"), "tgl_emoji", "tgl_goods");
            // The emoji box, the history and the voice input, hidden until their buttons show them.
            foreach (string part in new[] { "other/obj_emoji", "other/obj_history", "bg/obj_bottom/obj_voice" })
            {
                view.transform.Find(part).gameObject.SetActive(false);
            }
            // A row's texts laid out from their top left, where a tap falls on their first word (a link).
            foreach (string text in new[] { "systemPart/txt_content", "normalPart/contentPart/bg_text/txt_content" })
            {
                Transform row = view.transform.Find("other/prefabChatItem/" + text);
                row.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
                row.gameObject.AddComponent<LocalizationInfo>().fontSize = 14;
            }
        });
        // The palace, teacher, team and item exams' four answers: each a toggle with its right or wrong mark.
        StandInPlayer.RegisterPrefab("AnswerPalacelView", view =>
        {
            AnswerPalacelView exam = view.AddComponent<AnswerPalacelView>();
            Answers(view, out exam.toggleGroup, out exam.imgGroup);
        });
        StandInPlayer.RegisterPrefab("AnswerTeacherView", view =>
        {
            AnswerTeacherView exam = view.AddComponent<AnswerTeacherView>();
            Answers(view, out exam.toggleGroup, out exam.imgResult);
        });
        StandInPlayer.RegisterPrefab("AnswerTeamView", view =>
        {
            AnswerTeamView exam = view.AddComponent<AnswerTeamView>();
            Answers(view, out exam.toggleGroup, out exam.imgResult);
        });
        StandInPlayer.RegisterPrefab("AnswerItemView", view =>
        {
            AnswerItemView exam = view.AddComponent<AnswerItemView>();
            Answers(view, out exam.toggleGroup, out exam.imgResult);
        });
        // The roles' models (role/player<occupation>_<f|m>): each holds the key bindings, which act on the player's own role only,
        // and its body, a CharacterController, that walks into the map's triggers.
        for (int occupation = 1; occupation <= 5; occupation++)
        {
            foreach (string sex in new[] { "f", "m" })
            {
                StandInPlayer.RegisterPrefab("player" + occupation + "_" + sex, role =>
                {
                    role.AddComponent<KeyboardInput>();
                    role.AddComponent<CharacterController>();
                });
            }
        }
        // The pet refine view (PetXilianManager on PetXiLianView) with its lists: the current values (0) and the refined ones (1).
        StandInPlayer.RegisterPrefab("PetXiLianView", view =>
        {
            PetXilianManager refine = view.AddComponent<PetXilianManager>();
            string side = "panel/{0}petvalue/";
            refine.petParents = Each<Transform>(view.transform, side + "DZ", "current", "target");
            refine.PetGrowth = Each<Text>(view.transform, side + "growth/Value", "current", "target");
            refine.PetType = Each<Image>(view.transform, side + "shenshou", "current", "target");
            refine.PetSex = Each<Image>(view.transform, side + "sex", "current", "target");
            refine.PetPJ = Each<Image>(view.transform, side + "pinjie/icon", "current", "target");
            refine.PetPJValue = Each<Text>(view.transform, side + "pinjie/value", "current", "target");
            refine.ZizhiStar0 = Each<Transform>(view.transform, "panel/currentpetvalue/ZZstar0/star{0}", 1, 2, 3, 4, 5).ConvertAll(star => star.gameObject);
            refine.ZizhiStar1 = Each<Transform>(view.transform, "panel/targetpetvalue/ZZstar1/star{0}", 1, 2, 3, 4, 5).ConvertAll(star => star.gameObject);
            refine.LLZZValue = Each<Text>(view.transform, side + "LLZZ/Value", "current", "target");
            refine.ZLZZValue = Each<Text>(view.transform, side + "ZLZZ/Value", "current", "target");
            refine.TLZZValue = Each<Text>(view.transform, side + "TLZZ/Value", "current", "target");
            refine.MJZZValue = Each<Text>(view.transform, side + "MJZZ/Value", "current", "target");
            // The refined side's arrows: growth, fight, then the four aptitudes.
            string[] values = { "growth", "fight", "LLZZ", "ZLZZ", "MJZZ", "TLZZ" };
            refine.ArrowListUp = Each<Transform>(view.transform, "panel/targetpetvalue/{0}/up", values).ConvertAll(arrow => arrow.gameObject);
            refine.ArrowListDown = Each<Transform>(view.transform, "panel/targetpetvalue/{0}/down", values).ConvertAll(arrow => arrow.gameObject);
            refine._dragArea = Each<UiItemControl>(view.transform, side + "DragArea", "current", "target");
        });
        // The quick potions' list scrolls its content, whose first row is the template that the view copies.
        StandInPlayer.RegisterPrefab("QuickLiquidView", view => ScrollList(view.transform.Find("Body/Scroll View")));
        // The relationship view's heads of classmates, sworn brothers and apprentices (its serialized arrays).
        StandInPlayer.RegisterPrefab("RelationshipView", view =>
        {
            RelationshipView relations = view.AddComponent<RelationshipView>();
            relations.classMateAry = Each<Transform>(view.transform, "BG/InnerBg/ClassMate/Head{0}", 0, 1, 2, 3).ConvertAll(head => head.gameObject).ToArray();
            relations.swornBrotherAry = Each<Transform>(view.transform, "BG/InnerBg/SwornBrother/Head{0}", 0, 1, 2, 3).ConvertAll(head => head.gameObject).ToArray();
            relations.apprenticeAry = Each<Transform>(view.transform, "BG/InnerBg/Apprentice/Head{0}", 0, 1, 2, 3, 4).ConvertAll(head => head.gameObject).ToArray();
        });
        // The QR code view's icon drawn over the code's middle (blank art).
        StandInPlayer.RegisterPrefab("QRCodeLoginView", view => view.AddComponent<QRCodeLoginView>().Icon = new Texture2D(50, 50));
        // The share view's QR code and its icon (blank art).
        StandInPlayer.RegisterPrefab("ShareView", view => view.AddComponent<ShareView>().Icon = new Texture2D(50, 50));
        // The puzzle's five pieces, each dragged by its ptBlock, whose view the puzzle hands it as it opens.
        StandInPlayer.RegisterPrefab("PintuView", view =>
        {
            for (int i = 0; i < 5; i++)
            {
                Transform piece = view.transform.Find("UIBody/block0" + i);
                piece.gameObject.AddComponent<ptBlock>();
                UnityEngine.Object.DestroyImmediate(piece.Find("parentView").gameObject);
            }
        });
        // The two-level lists' main entries (DoubleToggle copies its MainToggle), one on at a time: the team list's targets
        // and the ranking boards; and the red packets' world and guild tabs.
        StandInPlayer.RegisterPrefab("TeamUIView", view =>
        {
            ToggleGroup(view.transform.Find("TeamList/Scroll View (1)/Viewport/Content/DoubleToggles"), "MainToggle");
            // The applicants' cell that the view copies.
            view.transform.Find("Cell").gameObject.AddComponent<TeamUIViewCell>();
        });
        StandInPlayer.RegisterPrefab("PaiHangBangView", view =>
        {
            ToggleGroup(view.transform.Find("Left/Scroll View/Viewport/DoubleToggle"), "MainToggle");
            // A row's guild, hidden until the row shows it (isShowGuild).
            view.transform.Find("GuildPanel").gameObject.SetActive(false);
        });
        StandInPlayer.RegisterPrefab("RedPacketView", view => ToggleGroup(view.transform.Find("bg/group_1"), "toggle_world", "toggle_club"));
        // Another role's skills: the skill box's five slots, each a toggle over its checkmark.
        StandInPlayer.RegisterPrefab("SkillSelectView", view =>
        {
            for (int i = 1; i <= 5; i++)
            {
                Transform slot = view.transform.Find("Bg/Panel3/horizontal_group/group_2/SkillBox/obj_skill_" + i);
                slot.gameObject.AddComponent<Toggle>().graphic = slot.Find("Checkmark").gameObject.AddComponent<Image>();
            }
        });
        // One on at a time: the shop's tabs (ShopRechargeView) and the local map's targets (MapView: MiDoubleToggle copies
        // its ViceCell for each NPC, monster and teleport).
        StandInPlayer.RegisterPrefab("ShopRechargeView", view => ToggleGroup(view.transform.Find("UIBody/ShopRechargeTab"), "Btn_lingyu", "Btn_yuanbao", "Btn_chongzhi"));
        StandInPlayer.RegisterPrefab("MapView", view => ToggleGroup(view.transform.Find("Panel2/MapIndexToggles"), "ViceCell"));
        // Tabs and lists whose code acts on the toggle turned on and leaves turning the others off to their group: the forge
        // (SmithyView) and its parts' tabs, the seven days' and the server's opening days (OpenActivity, OpenAllActivity:
        // copies of innerBg/Btn_Day), the common shop's tabs (CommonShopView: copies of GuildShopTabItem), the role's info
        // (RoleInfoView), the settings (SettingView), the recharge instructions (RechargeInstructView), the space
        // (SpaceView), the pet skill transfer's two sides (PetSkillTranferView), the guild practice's tabs and skills
        // (GuildPracticePage: copies of TabItem and PracticeItem) and the first entry's quality (SwitchQualityView). The
        // merge's categories and the recharge instructions' tabs may be all off: their code turns all off, then one on.
        StandInPlayer.RegisterPrefab("SmithyView", view =>
        {
            ToggleGroup(view.transform.Find("bg/tgl_group"), "tgl_reproduce", "tgl_strengthen", "tgl_merge", "tgl_InlayGem");
            ToggleGroup(view.transform.Find("bg/left/tgl_group_equip"), "tgl_equiped", "tgl_unequiped");
            ToggleGroup(view.transform.Find("bg/right/SmithyView_Reproduce/tgl_group"), "tgl_ctxl", "tgl_jcxl", "tgl_ctzh")[0].isOn = true;
            ToggleGroup(view.transform.Find("bg/right/SmithyView_Reproduce/reproduce_ctzh/ShowMode"), "Show_Ctzh", "Show_Wzzh");
            ToggleGroup(view.transform.Find("bg/right/SmithyView_Strengthen/tgl_group"), "tgl_zbqh", "tgl_zbfm", "tgl_qhzy");
            ToggleGroup(view.transform.Find("bg/right/SmithyView_Merge/tgl_group"), "tgl_hc_1", "tgl_hc_2")[0].group.allowSwitchOff = true;
            // Its parts, hidden until their tab shows them (mainMenuChosed), the recasting part's first page alone shown (its tab
            // on, which SetPage takes as chosen), the help hidden until asked for (SetSmithyComonTips), and the worn side of the
            // worn/unworn filter on.
            foreach (string part in new[] { "right/SmithyView_Reproduce", "right/SmithyView_Reproduce/reproduce_jcxl", "right/SmithyView_Reproduce/reproduce_ctzh",
                "right/SmithyView_Strengthen", "right/SmithyView_Merge", "right/SmithyView_InlayGem", "btn_helpAndClose" })
            {
                view.transform.Find("bg/" + part).gameObject.SetActive(false);
            }
            view.transform.Find("bg/left/tgl_group_equip/tgl_equiped").GetComponent<Toggle>().isOn = true;
            // The strengthen swap's balance: the role's crystals (Money3), which its cost is checked against.
            CurrencyInfo crystals = view.transform.Find("bg/right/SmithyView_Strengthen/strengthen_qhzy/cryif_have").gameObject.AddComponent<CurrencyInfo>();
            crystals.infoType = CurrencyInfo.currencyInfoType.have;
            crystals.currencytype = PlayerInfo.Type.Money3;
            // The base property recast's balance: the role's gold (Money2), which its cost is checked against.
            CurrencyInfo gold = view.transform.Find("bg/right/SmithyView_Reproduce/reproduce_jcxl/cryif_have").gameObject.AddComponent<CurrencyInfo>();
            gold.infoType = CurrencyInfo.currencyInfoType.have;
            gold.currencytype = PlayerInfo.Type.Money2;
        });
        // The new affix's balance: the role's money in its cost's currency (SetTypeAndIfCost), which its cost is checked against.
        StandInPlayer.RegisterPrefab("SmithyRepSpeView", view =>
            view.transform.Find("bg/bg_full/right/cryif_MoneyHave").gameObject.AddComponent<CurrencyInfo>().infoType = CurrencyInfo.currencyInfoType.have);
        StandInPlayer.RegisterPrefab("OpenActivity", view => ToggleGroup(view.transform.Find("innerBg"), "Btn_Day"));
        StandInPlayer.RegisterPrefab("OpenAllActivity", view =>
        {
            ToggleGroup(view.transform.Find("innerBg"), "Btn_Day");
            // The slots of the day's rewards (its serialized imgList).
            view.AddComponent<OpenAllActivity>().imgList = Each<Transform>(view.transform, "innerBg/center/Reward{0}", 0, 1, 2);
        });
        StandInPlayer.RegisterPrefab("CommonShopView", view => ToggleGroup(view.transform, "GuildShopTabItem"));
        StandInPlayer.RegisterPrefab("RoleInfoView", view =>
        {
            ToggleGroup(view.transform.Find("Main/Tabs"), "Tab (1)", "Tab (2)", "Tab (4)");
            ToggleGroup(view.transform.Find("Attribute/Right/Tabs"), "Tab (1)", "Tab (2)", "Tab (3)");
        });
        StandInPlayer.RegisterPrefab("SettingView", view => ToggleGroup(view.transform.Find("bg/toggleGroup"), "tgl_exit", "tgl_game", "tgl_music", "tgl_quality"));
        StandInPlayer.RegisterPrefab("RechargeInstructView", view => ToggleGroup(view.transform.Find("TopObj/Toggles"), "Toggle (1)", "Toggle (2)")[0].group.allowSwitchOff = true);
        StandInPlayer.RegisterPrefab("SpaceView", view => ToggleGroup(view.transform.Find("UIBody/Main/group_tabs"), "tog_space", "tog_leave_message", "tog_hot"));
        StandInPlayer.RegisterPrefab("PetSkillTranferView", view =>
        {
            ToggleGroup(view.transform, "Toggle_Left", "Toggle_Right");
            // A skill's description, hidden until its slot shows it (ShowPopDec).
            view.transform.Find("PopupDec").gameObject.SetActive(false);
        });
        StandInPlayer.RegisterPrefab("GuildPracticePage", view =>
        {
            ToggleGroup(view.transform.Find("BtnTopGrid"), "TabItem");
            ToggleGroup(view.transform.Find("LeftPart/PracticeScroll/Viewport/Content"), "PracticeItem");
        });
        StandInPlayer.RegisterPrefab("SwitchQualityView", view => ToggleGroup(view.transform, "Toggle_Low", "Toggle_Middle", "Toggle_High"));
        // EraseView: its cover image's material, the scratch mask's shader (the view sets its _RendTex).
        StandInPlayer.RegisterPrefab("EraseView", view => view.transform.Find("frt/Image").gameObject.AddComponent<Image>().material = new Material(Shader.Find("UI/Erase")));
        // The market's category buttons: a big button's small buttons folded until its tap unfolds them (BtnOnClick).
        StandInPlayer.RegisterPrefab("BigButton", button => button.transform.Find("Content").gameObject.SetActive(false));
        // The market notice page: its buy page holds no market page (TradeGoldUI) of its own, so its searches (EquipSearchPage,
        // FabaoSearchPage) find none there and go through the notice page (TradeNotice); its big button's template is folded too.
        StandInPlayer.RegisterPrefab("TradeNoticeUI", view =>
        {
            StandInPlayer.HoldsNone(view.transform.Find("BuyPage").gameObject, typeof(TradeGoldUI));
            view.transform.Find("BigButton/Content").gameObject.SetActive(false);
        });
    }

    // The component T of each part that the path (a format) names, in order: a script's serialized list.
    static List<T> Each<T>(Transform parent, string path, params object[] parts) where T : Component
    {
        return new List<T>(Array.ConvertAll(parts, part => parent.Find(string.Format(path, part)).GetComponent<T>()));
    }

    // An exam view's four answers under Panel/bg/answerGroup: their toggles and their marks.
    static void Answers(GameObject view, out Toggle[] toggles, out Image[] marks)
    {
        Transform[] answers = Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => view.transform.Find("Panel/bg/answerGroup/toggle_" + i));
        toggles = Array.ConvertAll(answers, answer => answer.gameObject.AddComponent<Toggle>());
        marks = Array.ConvertAll(answers, answer => answer.Find("imgResult").gameObject.AddComponent<Image>());
    }

    // Toggles of a prefab that its group turns one on at a time, in the order named.
    static List<Toggle> ToggleGroup(Transform group, params string[] toggles)
    {
        ToggleGroup toggleGroup = group.GetComponent<ToggleGroup>() ?? group.gameObject.AddComponent<ToggleGroup>();
        return new List<Toggle>(Array.ConvertAll(toggles, toggle =>
        {
            Toggle added = group.Find(toggle).gameObject.AddComponent<Toggle>();
            added.group = toggleGroup;
            return added;
        }));
    }

    // A scrolled list of a prefab: its ScrollRect over Viewport/Content, as the prefab wires it.
    static ScrollRect ScrollList(Transform list)
    {
        ScrollRect scroll = list.gameObject.AddComponent<ScrollRect>();
        scroll.viewport = (RectTransform)list.Find("Viewport");
        scroll.content = (RectTransform)list.Find("Viewport/Content");
        return scroll;
    }

    // A trade house list: its LANVAREX_ScrollRect over Viewport/Content.
    static void TradeList(Transform list)
    {
        list.gameObject.AddComponent<LANVAREX_ScrollRect>().content = (RectTransform)list.Find("Viewport/Content");
    }

    // The role scene, loaded over MainScene by ChuanJueLoad: RoleCreateManager with its camera, model and effect roots.
    static void BuildRoleScene()
    {
        GameObject scene = Root("RoleCreate", false, typeof(RoleCreateManager));
        RoleCreateManager manager = scene.GetComponent<RoleCreateManager>();
        manager.artCamera = Node(scene.transform, "artCamera", typeof(Camera));
        manager.artModel = Node(scene.transform, "artModel");
        manager.effectParent = Node(scene.transform, "effectParent");
        scene.SetActive(true);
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
