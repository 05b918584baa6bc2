/// <summary>
/// Chat channel filter settings. ChatSettingContext opens the ChatSetting view, and ChatSettingView
/// binds seven toggles to flags in the shared MainUI_ChatBox.chatcfg. Each toggle plays a sound and
/// writes its flag when changed. Note the mappings: tgl_leagon writes Guild, tgl_map writes Current
/// and tgl_voice writes VoiceText.
/// </summary>
public class ChatSettingContext : UIFramework.BaseContext {
    public ChatSettingContext() : base(UIFramework.UIType.ChatSetting) {
    }
}

public class ChatSettingView : UIFramework.BaseView {
    private UnityEngine.UI.Button btn_close;

    private UnityEngine.UI.Toggle tgl_world;

    private UnityEngine.UI.Toggle tgl_leagon;

    private UnityEngine.UI.Toggle tgl_team;

    private UnityEngine.UI.Toggle tgl_map;

    private UnityEngine.UI.Toggle tgl_system;

    private UnityEngine.UI.Toggle tgl_private;

    private UnityEngine.UI.Toggle tgl_voice;

    /// <summary>
    /// Each listener is attached before isOn is loaded from chatcfg. If the prefab's initial state
    /// differs from the config, that assignment fires the listener: it plays the toggle sound and
    /// writes the same value back.
    /// </summary>
    private void Awake() {
        btn_close = transform.Find("bg/btn_close").GetComponent<UnityEngine.UI.Button>();
        btn_close.onClick.AddListener(btnCloseCallBack);

        tgl_world = transform.Find("bg/tgl_world").GetComponent<UnityEngine.UI.Toggle>();
        tgl_world.onValueChanged.AddListener((bool b) => {
            GlobalMethod.PlayUISound("ui_10", "ui");
            MainUI_ChatBox.chatcfg.World = b;
        });
        tgl_world.isOn = MainUI_ChatBox.chatcfg.World;

        tgl_leagon = transform.Find("bg/tgl_leagon").GetComponent<UnityEngine.UI.Toggle>();
        tgl_leagon.onValueChanged.AddListener((bool b) => {
            GlobalMethod.PlayUISound("ui_10", "ui");
            MainUI_ChatBox.chatcfg.Guild = b;
        });
        tgl_leagon.isOn = MainUI_ChatBox.chatcfg.Guild;

        tgl_team = transform.Find("bg/tgl_team").GetComponent<UnityEngine.UI.Toggle>();
        tgl_team.onValueChanged.AddListener((bool b) => {
            GlobalMethod.PlayUISound("ui_10", "ui");
            MainUI_ChatBox.chatcfg.Team = b;
        });
        tgl_team.isOn = MainUI_ChatBox.chatcfg.Team;

        tgl_map = transform.Find("bg/tgl_map").GetComponent<UnityEngine.UI.Toggle>();
        tgl_map.onValueChanged.AddListener((bool b) => {
            GlobalMethod.PlayUISound("ui_10", "ui");
            MainUI_ChatBox.chatcfg.Current = b;
        });
        tgl_map.isOn = MainUI_ChatBox.chatcfg.Current;

        tgl_system = transform.Find("bg/tgl_system").GetComponent<UnityEngine.UI.Toggle>();
        tgl_system.onValueChanged.AddListener((bool b) => {
            GlobalMethod.PlayUISound("ui_10", "ui");
            MainUI_ChatBox.chatcfg.System = b;
        });
        tgl_system.isOn = MainUI_ChatBox.chatcfg.System;

        tgl_private = transform.Find("bg/tgl_private").GetComponent<UnityEngine.UI.Toggle>();
        tgl_private.onValueChanged.AddListener((bool b) => {
            GlobalMethod.PlayUISound("ui_10", "ui");
            MainUI_ChatBox.chatcfg.Private = b;
        });
        tgl_private.isOn = MainUI_ChatBox.chatcfg.Private;

        tgl_voice = transform.Find("bg/tgl_voice").GetComponent<UnityEngine.UI.Toggle>();
        tgl_voice.onValueChanged.AddListener((bool b) => {
            GlobalMethod.PlayUISound("ui_10", "ui");
            MainUI_ChatBox.chatcfg.VoiceText = b;
        });
        tgl_voice.isOn = MainUI_ChatBox.chatcfg.VoiceText;
    }

    /// <summary>
    /// Plays the close sound, then pops this view from the UI stack.
    /// </summary>
    private void btnCloseCallBack() {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIFramework.UIType.ChatSetting, true);
    }
}
