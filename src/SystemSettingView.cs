/*
 * Runs the in-game system settings panel. Awake binds prefab widgets by fixed child paths, StartEx
 * attaches their change listeners, and each OnEnter loads the stored system and auto-fight
 * settings into the widgets with UI sounds muted. Most switch callbacks write straight into
 * GameGlobal.Data.SysSetting and apply their effect at once. The loot-pickup toggles are only read
 * when SaveSettings runs on close, account switch or role reselection; SaveSettings stores both
 * setting groups locally and sends the pickup flags to the server. Language buttons send a change
 * request, and the new language takes effect only when the server's CMD_SET_MULTI_LANGUAGE reply
 * reports success.
 */
using System;
using System.Text;
using TeldeRia;
using TeldeRia.Client.ResManager;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The view finds its widgets by fixed child paths. If objects are renamed or moved in the prefab,
/// transform.Find returns null and the GetComponent or gameObject access on that result throws.
/// </summary>
public class SystemSettingView : BaseView
{
    /// <summary>
    /// Gates the open/off and panel click sounds in every callback. OnEnter holds it false while
    /// InitData pushes stored values into the widgets, so those changes stay silent, and sets it
    /// true again afterwards for user input.
    /// </summary>
    private bool SystemSetSound;
    /// <summary>
    /// HighShader value taken in OnEnter. SaveSettings compares the current value against it and
    /// refreshes NPC shaders only when the two differ.
    /// </summary>
    private bool LastHighShader;
    /// <summary>
    /// Working auto-fight data. StartEx takes it from GameAutoFightData in global data, the revive
    /// toggle writes to it directly, and UpdateData(true) fills it from the pickup toggles before
    /// SaveSettings assigns it back.
    /// </summary>
    private GameAutoFightData CopyAutoFightData;
    private Toggle tgl_shake;
    /// <summary>
    /// Background music volume is kept under the PlayerPrefs key BGMVolume, not in SysSetting. Its
    /// label shows the value times 100.
    /// </summary>
    private Slider sld_musicVolume;
    private Text txt_musicVolumeTxt;

    //挂机设置开始
    private GameObject m_toggleMusicOn,
        m_toggleMusicOff,
        m_toggleEffectOn,
        m_toggleEffectOff,
        m_toggleShakeOn,
        m_toggleShakeOff;
    //挂机设置结束
    private Slider Slider3;

    /// <summary>
    /// sliderText3 and sliderText_3 both echo the visible-role count from Slider3. textCopy is the
    /// copy button's label, and changeText sets its best-fit sizing per language.
    /// </summary>
    private Text sliderText3, sliderText_3, textCopy;
    /// <summary>
    /// Voice toggles. Guild and Team are stored inverted (Close...Voice = !isOn), while Notwifi,
    /// World and Current are stored as shown.
    /// </summary>
    private Toggle tgl_Notwifi, tgl_Guild, tgl_World, tgl_Team, tgl_Current;
    private Button btn_close;
    private Toggle toggle2_relive;

    //右侧按钮开始
    private Button btn_pickup, btn_music_quality, btn_game;
    /// <summary>
    /// The three collapsible panel bodies on the right side. Exactly one is shown after any of the
    /// header callbacks runs.
    /// </summary>
    private GameObject obj_pickup, obj_music_quality, obj_game;
    /// <summary>
    /// Arrow images of the three headers. The open panel's arrow is turned to -90 degrees and the
    /// closed ones to 90.
    /// </summary>
    private Image img_pickup, img_music_quality, img_game;
    //右侧按钮结束

    private Toggle _Color_Bai,
        _Color_Lan,
        _Color_Lv,
        _Color_Zi,
        _Color_Red,
        _YaoPin,
        _BaoShi,
        _QiTaDaoJu;

    /// <summary>
    /// FightRadiu2 doubles as the ceiling that initAutoFightData clamps the life and magic
    /// percentages to. It is also the value UpdateData(false) resets the copy's radius to.
    /// </summary>
    public const int FightRadiu0 = 2; //0-8之间的那个值;
    public const int FightRadiu1 = 8;
    public const int FightRadiu2 = 100;

    /// <summary>
    /// Several switches read opposite to their stored flag. closeBgMusic and closeSkillSound are on
    /// while music or sound plays, and autoFollow and autoFight are on when AutoTeamNotFollow and
    /// AutoNotFight are false.
    /// </summary>
    private Toggle tgl_closeBgMusic,
        tgl_closeSkillSound,
        tgl_quality_low,
        tgl_quality_middle,
        tgl_quality_high,
        tgl_shiledNpc,
        tgl_shiledPet,
        tgl_shiledSkillSpecial,
        tgl_autoFollow,
        tgl_autoFight,
        tgl_acceptZuduiApplay,
        tgl_shileldOtherSpecial,
        tgl_shileldBubble,
        tgl_hightFrameModel;
    /// <summary>
    /// Radius carried between load and save. It starts at FightRadiu2, is overwritten from
    /// AutoFightData in initAutoFightData and is copied back in UpdateData(true); no widget on this
    /// view edits it.
    /// </summary>
    private int FightRadius = FightRadiu2;

    private Image img_icon;
    private Text txt_rolename;

    private Text txt_severname;
    private Button btn_switchAccount, btn_backtoRoleSelect, btn_powerSave;
    /// <summary>
    /// Assigned in the inspector. Awake reads their Background/Checkmark and Text children, so all
    /// five must be set before the object wakes.
    /// </summary>
    public Button btn_CHS, btn_CHT, btn_TAI, btn_En, btn_Korean;
    private Button btn_copy;
    private Text text_officialSite;

    private Image img_CHS,
        img_CHT,
        img_TAI,
        img_En,
        img_Koren;

    private Text text_CHS,
        text_CHT,
        text_TAI,
        text_En,
        text_Koren;

    /// <summary>
    /// Parent that initLanguagesBtn moves each configured language button under.
    /// </summary>
    public Transform btnsTransform;

    /// <summary>
    /// Integer forms of NKPerformanceControl.PerformanceType compared with Usage. In
    /// initAutoFightData any value other than 0 or 1 selects the high toggle.
    /// </summary>
    public const int LowUsage = 0;
    public const int MiddleUsage = 1;
    public const int HightUsage = 2;

    /// <summary>
    /// Quality level read once in initAutoFightData. The low and middle callbacks compare against
    /// it to detect a switch away from the level the panel opened with; no callback updates it.
    /// </summary>
    private int Usage = MiddleUsage;

    private GameObject spineObject;

    /// <summary>
    /// Fills the static labels by passing localization keys to GameGlobal.GetLang, then hands the
    /// remaining texts under this view to LanguagesManager. Every path must exist in the prefab or
    /// the chained GetComponent call throws.
    /// </summary>
    private void InitLocalText()
    {
        transform.Find("TopObj/Text").GetComponent<Text>().text = GameGlobal.GetLang("系统设置");
        transform.Find("LeftContent/Text").GetComponent<Text>().text = GameGlobal.GetLang("挂机设置");
        transform.Find("LeftContent/content (2)/Toggle/Text").GetComponent<Text>().text =
            GameGlobal.GetLang("角色死后自动使用原地复活");
        transform.Find("LeftContent/content (2)/Toggle (1)/Text").GetComponent<Text>().text =
            GameGlobal.GetLang("挂机时自动避开精英和Boss");
        transform.Find("LeftContent/content (2)/Toggle (3)/Text").GetComponent<Text>().text =
            GameGlobal.GetLang("药品不足时自动购买");

        transform.Find("RightContent/Scroll View/Viewport/Content/Cell/button/Text").GetComponent<Text>().text =
            GameGlobal.GetLang("拾取设置");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle/Text").GetComponent<Text>()
            .text = GameGlobal.GetLang("白色装备");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (1)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("绿色装备");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (2)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("蓝色装备");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (3)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("紫色装备");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (4)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("药品");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (5)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("金币");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (6)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("宝石");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (7)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("其他道具");

        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/button/Text").GetComponent<Text>().text =
            GameGlobal.GetLang("音乐画质设置");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/Image/Text").GetComponent<Text>()
            .text = GameGlobal.GetLang("音效");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/Toggle/Text").GetComponent<Text>()
            .text = GameGlobal.GetLang("关闭背景音乐");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/Toggle (1)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("关闭技能音效");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/Image (1)/Text").GetComponent<Text>()
            .text = GameGlobal.GetLang("画质调整");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/ToggleGroup/Toggle (2)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("低");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/ToggleGroup/Toggle (3)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("中");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/ToggleGroup/Toggle (4)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("高");

        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/button/Text").GetComponent<Text>().text =
            GameGlobal.GetLang("游戏设置");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle/Text").GetComponent<Text>()
            .text = GameGlobal.GetLang("拒绝组队邀请");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (1)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("拒绝交易申请");
        transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (3)/Text")
            .GetComponent<Text>().text = GameGlobal.GetLang("屏蔽他人特效");

        transform.Find("BottomContent/Button (2)/Text").GetComponent<Text>().text = GameGlobal.GetLang("选择角色");
        transform.Find("BottomContent/Button (1)/Text").GetComponent<Text>().text = GameGlobal.GetLang("省电模式");
        transform.Find("BottomContent/Button/Text").GetComponent<Text>().text = GameGlobal.GetLang("切换帐号");
        transform.Find("BottomContent/Image/Text (1)").GetComponent<Text>().text = GameGlobal.GetLang("服务器");

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    /// <summary>
    /// The language buttons get fixed native names, not GetLang keys, so their labels stay the same
    /// whatever the current language is. All of them use the shared chFont at size 20. This runs at
    /// the end of Awake, on each OnEnter and after a successful language switch.
    /// </summary>
    private void initLanguagesText()
    {
        text_CHS.text = "简体中文";
        text_CHT.text = "繁體中文";
        text_TAI.text = "ไทย";
        text_En.text = "English";
        text_Koren.text = "한국어";

        text_CHS.font = LanguagesManager.Instance.chFont;
        text_CHT.font = LanguagesManager.Instance.chFont;
        text_TAI.font = LanguagesManager.Instance.chFont;
        text_En.font = LanguagesManager.Instance.chFont;
        text_Koren.font = LanguagesManager.Instance.chFont;

        text_CHS.fontSize = 20;
        text_CHT.fontSize = 20;
        text_TAI.fontSize = 20;
        text_En.fontSize = 20;
        text_Koren.fontSize = 20;

        // Writing the server name here keeps it current even when InitData returns early because
        // role data is missing.
        txt_severname.text = GameNetworkManager.ServerName;
    }

    /// <summary>
    /// Binding order matters: the text_* fields and txt_severname must be found before
    /// initLanguagesText runs at the end. The language buttons' children are resolved from the
    /// inspector fields, not by path.
    /// </summary>
    private void Awake()
    {
        textCopy = transform.Find("LeftContent/buttonCopy/TextCopy").GetComponent<Text>();
        btn_copy = transform.Find("LeftContent/buttonCopy").GetComponent<Button>();
        text_officialSite = transform.Find("TopText/TextURL").GetComponent<Text>();
        // These checkmark images are what SetDefaultLanguage shows and hides to mark the current
        // language.
        img_CHS = btn_CHS.transform.Find("Background/Checkmark").GetComponent<Image>();
        img_CHT = btn_CHT.transform.Find("Background/Checkmark").GetComponent<Image>();
        img_TAI = btn_TAI.transform.Find("Background/Checkmark").GetComponent<Image>();
        img_En = btn_En.transform.Find("Background/Checkmark").GetComponent<Image>();
        // GetComponentInChildren also accepts an Image on Checkmark itself before looking in its
        // children.
        img_Koren = btn_Korean.transform.Find("Background/Checkmark").GetComponentInChildren<Image>();

        text_CHS = btn_CHS.transform.Find("Text").GetComponent<Text>();
        text_CHT = btn_CHT.transform.Find("Text").GetComponent<Text>();
        text_TAI = btn_TAI.transform.Find("Text").GetComponent<Text>();
        text_En = btn_En.transform.Find("Text").GetComponent<Text>();
        text_Koren = btn_Korean.transform.Find("Text").GetComponentInChildren<Text>();

        // ON and OFF sprites under each audio/shake switch. They are set by hand in
        // initAutoFightData and in the callbacks to mirror isOn, because an assignment that does
        // not change isOn raises no callback.
        m_toggleMusicOn = transform.Find("LeftContent/content (4)/Toggle/Background/ON").gameObject;
        m_toggleMusicOff = transform.Find("LeftContent/content (4)/Toggle/Background/OFF").gameObject;
        m_toggleEffectOn = transform.Find("LeftContent/content (4)/Toggle (1)/Background/ON").gameObject;
        m_toggleEffectOff = transform.Find("LeftContent/content (4)/Toggle (1)/Background/OFF").gameObject;
        m_toggleShakeOn = transform.Find("LeftContent/content (4)/Toggle (2)/Background/ON").gameObject;
        m_toggleShakeOff = transform.Find("LeftContent/content (4)/Toggle (2)/Background/OFF").gameObject;
        tgl_shake = transform.Find("LeftContent/content (4)/Toggle (2)").GetComponent<Toggle>();
        sld_musicVolume = transform.Find("LeftContent/content (4)/Slider").GetComponent<Slider>();
        txt_musicVolumeTxt = transform.Find("LeftContent/content (4)/Slider/Handle Slide Area/Handle/Text")
            .GetComponent<Text>();

        // Slider3 edits SysSetting.ShowRoleCount. Its value is echoed both on the handle and in
        // the top text.
        Slider3 = transform.Find("LeftContent/content (3)/Slider").GetComponent<Slider>();
        sliderText3 = transform.Find("TopText/Text18").GetComponent<Text>();
        sliderText_3 = transform.Find("LeftContent/content (3)/Slider/Handle Slide Area/Handle/Text")
            .GetComponent<Text>();

        // The voice toggles are fetched from the Cell(1) panel body of the scroll view.
        tgl_Notwifi = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/Toggle")
            .GetComponent<Toggle>();
        tgl_Guild = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/Toggle (1)")
            .GetComponent<Toggle>();
        tgl_World = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/Toggle (2)")
            .GetComponent<Toggle>();
        tgl_Team = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/Toggle (3)")
            .GetComponent<Toggle>();
        tgl_Current = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject/Toggle (4)")
            .GetComponent<Toggle>();
        btn_close = transform.Find("TopObj/Btn_Close").GetComponent<Button>();
        // The view is closed first and SaveSettings then runs in the same click. SaveSettings
        // reads the widget state still held by this instance.
        btn_close.onClick.AddListener(() =>
        {
            UISystem.CloseView(UIType.SystemSettingView, false);
            SaveSettings();
        });
        // Plays the click sound on pointer-down through a separate listener on the same button.
        // Closing and saving still happen on the click.
        EventTriggerListener.Get(transform.Find("TopObj/Btn_Close").gameObject).onDown = o =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        // The revive toggle field is bound to Toggle (1) in content (2). Its callback writes
        // DontAttackBigBoss.
        toggle2_relive = transform.Find("LeftContent/content (2)/Toggle (1)").GetComponent<Toggle>();

        //右侧点击事件开始
        btn_pickup = transform.Find("RightContent/Scroll View/Viewport/Content/Cell/button").GetComponent<Button>();
        btn_music_quality = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/button")
            .GetComponent<Button>();
        btn_game = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/button").GetComponent<Button>();

        obj_pickup = transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject").gameObject;
        obj_music_quality = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/GameObject").gameObject;
        obj_game = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject").gameObject;

        img_pickup = transform.Find("RightContent/Scroll View/Viewport/Content/Cell/button/Image").GetComponent<Image>();
        img_music_quality = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(1)/button/Image")
            .GetComponent<Image>();
        img_game = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/button/Image")
            .GetComponent<Image>();
        //右侧点击事件结束

        _Color_Bai = transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle").GetComponent<Toggle>();
        _Color_Lv = transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (1)").GetComponent<Toggle>();
        _Color_Lan = transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (2)").GetComponent<Toggle>();
        _Color_Zi = transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (3)").GetComponent<Toggle>();
        _Color_Red = transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (4)").GetComponent<Toggle>();
        _YaoPin =  transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (5)").GetComponent<Toggle>();
        _BaoShi =  transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (6)").GetComponent<Toggle>();
        _QiTaDaoJu = transform.Find("RightContent/Scroll View/Viewport/Content/Cell/GameObject/Toggle (7)").GetComponent<Toggle>();
        tgl_closeBgMusic = transform.Find("LeftContent/content (4)/Toggle").GetComponent<Toggle>();
        tgl_closeSkillSound = transform.Find("LeftContent/content (4)/Toggle (1)").GetComponent<Toggle>();
        tgl_quality_low = transform.Find("LeftContent/content (5)/ToggleGroup/Toggle (2)").GetComponent<Toggle>();
        tgl_quality_middle = transform.Find("LeftContent/content (5)/ToggleGroup/Toggle (3)").GetComponent<Toggle>();
        tgl_quality_high = transform.Find("LeftContent/content (5)/ToggleGroup/Toggle (4)").GetComponent<Toggle>();
        tgl_shiledNpc = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (1)")
            .GetComponent<Toggle>();
        tgl_shiledPet = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (2)")
            .GetComponent<Toggle>();
        tgl_shiledSkillSpecial = transform
            .Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (6)").GetComponent<Toggle>();
        tgl_autoFollow = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (7)")
            .GetComponent<Toggle>();
        tgl_autoFight = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (8)")
            .GetComponent<Toggle>();

        tgl_acceptZuduiApplay = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle")
            .GetComponent<Toggle>();
        
        tgl_shileldOtherSpecial =
            transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (3)")
                .GetComponent<Toggle>();
        tgl_shileldBubble = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (4)")
            .GetComponent<Toggle>();
        tgl_hightFrameModel = transform.Find("RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (5)")
            .GetComponent<Toggle>();

        img_icon = transform.Find("BottomContent/Image").GetComponent<Image>();
        txt_rolename = transform.Find("TopText/Text8").GetComponent<Text>();
        txt_severname = transform.Find("TopText/Text10").GetComponent<Text>();
        btn_switchAccount = transform.Find("BottomContent/Button").GetComponent<Button>();
        btn_powerSave = transform.Find("BottomContent/Button (1)").GetComponent<Button>();
        btn_backtoRoleSelect = transform.Find("BottomContent/Button (2)").GetComponent<Button>();

        // All three quality toggles start off. initAutoFightData then turns on only the one that
        // matches the stored performance type.
        tgl_quality_low.isOn = false;
        tgl_quality_middle.isOn = false;
        tgl_quality_high.isOn = false;

        // Pre-setting the toggle means that, while it stays on, the matching assignment in
        // InitData is not a change. Unity's Toggle then raises no onValueChanged, so the
        // confirmation box in tgl_tgl_hightFrameModel does not appear when the panel opens.
        if (GameGlobal.Data.SysSetting.HighFrameMode)
        {
            tgl_hightFrameModel.isOn = true;
        }
        // On iPhone and Windows players the power-save button and the TopText/Text5 label are
        // hidden. On every other platform both are shown.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            transform.Find("TopText/Text5").gameObject.SetActive(false);
            transform.Find("BottomContent/Button (1)").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("TopText/Text5").gameObject.SetActive(true);
            transform.Find("BottomContent/Button (1)").gameObject.SetActive(true);
        }
        // Both listeners are tied to this gameObject. The server's reply to RequireChangeLanguage
        // arrives in MultiLanguageCallBack, and EVE_ChangeLang, which MultiLanguageCallBack also
        // publishes, reruns changeText.
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SET_MULTI_LANGUAGE, MultiLanguageCallBack);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ChangeLang, refreshNameLang);

        // These calls use the fields bound above, so they stay at the end of Awake.
        changeText();
        initLanguagesBtn();
        initLanguagesText();
    }

    /// <summary>
    /// Hides all five language buttons, then shows only those named in the pipe-separated
    /// LanguagesBtns config value. For example, "English|Korean" reparents and shows btn_En and
    /// btn_Korean. Unknown names are skipped, and an empty or missing value leaves all five hidden.
    /// </summary>
    private void initLanguagesBtn()
    {
        btn_CHS.gameObject.SetActive(false);
        btn_CHT.gameObject.SetActive(false);
        btn_TAI.gameObject.SetActive(false);
        btn_En.gameObject.SetActive(false);
        btn_Korean.gameObject.SetActive(false);
        string valueByName = DataTableManager.Get<ConfigSystemParams>().GetValueByName("LanguagesBtns");
        if (string.IsNullOrEmpty(valueByName))
            return;
        var strs = valueByName.Split('|');
        foreach (string key in strs)
        {
            switch (key)
            {
                case "ChineseSimplified":
                    GameUtility.AddChild(btnsTransform.gameObject, btn_CHS.gameObject);
                    btn_CHS.gameObject.SetActive(true);
                    break;
                case "ChineseTraditional":
                    GameUtility.AddChild(btnsTransform.gameObject, btn_CHT.gameObject);
                    btn_CHT.gameObject.SetActive(true);
                    break;
                case "Thai":
                    GameUtility.AddChild(btnsTransform.gameObject, btn_TAI.gameObject);
                    btn_TAI.gameObject.SetActive(true);
                    break;
                case "English":
                    GameUtility.AddChild(btnsTransform.gameObject, btn_En.gameObject);
                    btn_En.gameObject.SetActive(true);
                    break;
                case "Korean":
                    GameUtility.AddChild(btnsTransform.gameObject, btn_Korean.gameObject);
                    btn_Korean.gameObject.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Handler for EVE_ChangeLang. The event type and arguments are ignored; it only reapplies
    /// changeText.
    /// </summary>
    private void refreshNameLang(LogicEventType e, object[] t)
    {
        changeText();
    }

    /// <summary>
    /// Best-fit sizing of the copy label is on for the four listed languages and off for Korean.
    /// Any other language value leaves the current setting untouched.
    /// </summary>
    private void changeText()
    {
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                textCopy.resizeTextForBestFit = true;
                break;
            case "ChineseTraditional":
                textCopy.resizeTextForBestFit = true;
                break;
            case "Thai":
                textCopy.resizeTextForBestFit = true;
                break;
            case "English":
                textCopy.resizeTextForBestFit = true;
                break;
            case "Korean":
                textCopy.resizeTextForBestFit = false;
                break;
        }
    }

    /// <summary>
    /// Takes the working auto-fight object from global data and attaches every change listener.
    /// From then on, any isOn or value assignment that changes a widget, including those in
    /// InitData, runs its callback.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        CopyAutoFightData = GameGlobal.Data.AutoFightData;
        tgl_shake.onValueChanged.AddListener(tgl_shakeCallBack);
        sld_musicVolume.onValueChanged.AddListener(sld_musicVolumeCallBack);
        tgl_Notwifi.onValueChanged.AddListener(tgl_NotwifiCallBack);
        tgl_Guild.onValueChanged.AddListener(tgl_GuildCallBack);
        tgl_World.onValueChanged.AddListener(tgl_WorldCallBack);
        tgl_Team.onValueChanged.AddListener(tgl_TeamCallBack);
        tgl_Current.onValueChanged.AddListener(tgl_CurrentCallBack);
        Slider3.onValueChanged.AddListener(slider3Callback);
        toggle2_relive.onValueChanged.AddListener(toggle2_reliveCallback);
        btn_CHS.onClick.AddListener(btn_CHSOnClick);
        btn_CHT.onClick.AddListener(btn_CHTOnClick);
        btn_TAI.onClick.AddListener(btn_TaiOnClick);
        btn_En.onClick.AddListener(btn_EnOnClick);
        btn_Korean.onClick.AddListener(btn_KoreanOnClick);

        //右侧点击事件开始
        btn_pickup.onClick.AddListener(btn_pickupCallBcak);
        btn_music_quality.onClick.AddListener(btn_music_qualityCallBack);
        btn_game.onClick.AddListener(btn_gameCallBack);
        //右侧点击事件结束

        _Color_Bai.onValueChanged.AddListener(_Color_BaiCallBack);
        _Color_Lv.onValueChanged.AddListener(_Color_LvCallBack);
        _Color_Lan.onValueChanged.AddListener(_Color_LanCallBack);
        _Color_Zi.onValueChanged.AddListener(_Color_ZiCallBack);
        _Color_Red.onValueChanged.AddListener(_Color_RedCallBack);
        _YaoPin.onValueChanged.AddListener(_YaoPinCallBack);
        _BaoShi.onValueChanged.AddListener(_BaoShiCallBack);
        _QiTaDaoJu.onValueChanged.AddListener(_QiTaDaoJuCallBack);
        tgl_closeBgMusic.onValueChanged.AddListener(tgl_closeBgMusicCallBack);
        tgl_closeSkillSound.onValueChanged.AddListener(tgl_closeSkillSoundCallBack);
        tgl_quality_low.onValueChanged.AddListener(tgl_quality_lowCallBack);
        tgl_quality_middle.onValueChanged.AddListener(tgl_quality_middleCallBack);
        tgl_quality_high.onValueChanged.AddListener(tgl_quality_highCallBack);
        tgl_shiledNpc.onValueChanged.AddListener(tgl_shiledNpcCallBack);
        tgl_shiledPet.onValueChanged.AddListener(tgl_shiledPetCallBack);
        tgl_shiledSkillSpecial.onValueChanged.AddListener(tgl_shiledSkillSpecialCallBack);
        tgl_autoFollow.onValueChanged.AddListener(tgl_autoFollowCallBack);
        tgl_autoFight.onValueChanged.AddListener(tgl_autoFightCallBack);
        tgl_acceptZuduiApplay.onValueChanged.AddListener(tgl_autoAccepTeamApplyCallBack);
        tgl_shileldOtherSpecial.onValueChanged.AddListener(tgl_shileldOtherSpecialCallBack);
        tgl_shileldBubble.onValueChanged.AddListener(tgl_shileldBubbleCallBack);
        tgl_hightFrameModel.onValueChanged.AddListener(tgl_tgl_hightFrameModel);

        btn_switchAccount.onClick.AddListener(btn_switchAccountCallBack);
        btn_powerSave.onClick.AddListener(btn_powerSaveCallBack);
        btn_backtoRoleSelect.onClick.AddListener(btnBackToRoleSelectorCallback);
        
        btn_copy.onClick.AddListener(OnClickCopy);
    }

    /// <summary>
    /// Panel to open on entry, read from the context: 1 is pickup, 2 is music and quality, 3 is
    /// game. Any other value keeps the current panel layout.
    /// </summary>
    private int startIndex;

    /// <summary>
    /// The context must be a SystemSettingContent. The as-cast gives null for any other type, and
    /// reading rightIndex then throws.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        LastHighShader = GameGlobal.Data.SysSetting.HighShader;
        // Sounds are muted only around InitData. The volume slider and the panel selection below
        // run with sounds on, so opening a panel here plays ui_4.
        SystemSetSound = false;
        InitData();
        SystemSetSound = true;
        // A missing "BGMVolume" key reads as 1, the audio source's default volume. Setting the
        // value here also fires the callback, which writes the same value back.
        startIndex = (context as SystemSettingContent).rightIndex;
        sld_musicVolume.value = PlayerPrefs.GetFloat("BGMVolume", 1f);
        if (startIndex == 1)
        {
            btn_pickupCallBcak();
        }
        else if (startIndex == 2)
        {
            btn_music_qualityCallBack();
        }
        else if (startIndex == 3)
        {
            btn_gameCallBack();
        }
        // Rerun so the server label and the language button labels are reset each time the panel
        // opens.
        initLanguagesText();
    }

    /// <summary>
    /// Nothing is touched when global data or roleData is missing; the widgets then keep whatever
    /// they showed last. Otherwise it fills the header (role name, server, head icon) and then all
    /// setting widgets.
    /// </summary>
    public void InitData()
    {
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
        {
            return;
        }

        txt_rolename.text = GameGlobal.Data.RoleName;
        txt_severname.text = GameNetworkManager.ServerName;
        // The head icon is chosen from the role's occupation and sex.
        GlobalMethod.GetRoleHead(img_icon.gameObject, GameGlobal.Data.roleData.Occupation,
            GameGlobal.Data.roleData.RoleSex);
        initAutoFightData();
        // The label shows the same URL that OnClickCopy puts on the clipboard.
        text_officialSite.text = GameGlobal.OfficialWebsiteURL;
    }

    /// <summary>
    /// Copies the stored settings into the widgets. Each isOn or value that actually changes also
    /// runs its callback, which mostly writes the same value back into the settings.
    /// </summary>
    private void initAutoFightData()
    {
        // Clamping example: a LifeLessThanX of 130 is cut to 100 and written back into global
        // data, while 100 or less passes through unchanged. MagicLessThanX is treated the same way
        // below.
        if (GameGlobal.Data.AutoFightData.LifeLessThanX > FightRadiu2)
        {
            GameGlobal.Data.AutoFightData.LifeLessThanX = FightRadiu2;
        }

        if (GameGlobal.Data.AutoFightData.MagicLessThanX > FightRadiu2)
        {
            GameGlobal.Data.AutoFightData.MagicLessThanX = FightRadiu2;
        }

        // Both labels are set directly, because the slider callback would not run if the value is
        // already the same.
        Slider3.value = GameGlobal.Data.SysSetting.ShowRoleCount;
        sliderText3.text = GameGlobal.Data.SysSetting.ShowRoleCount + string.Empty;
        sliderText_3.text = GameGlobal.Data.SysSetting.ShowRoleCount + string.Empty;
        // Bound to DontAttackBigBoss; its callback writes to CopyAutoFightData.
        toggle2_relive.isOn = GameGlobal.Data.AutoFightData.DontAttackBigBoss;
        FightRadius = GameGlobal.Data.AutoFightData.FightRadius;
        _Color_Bai.isOn = GameGlobal.Data.AutoFightData.Color_Bai;
        _Color_Lv.isOn = GameGlobal.Data.AutoFightData.Color_Lv;
        _Color_Lan.isOn = GameGlobal.Data.AutoFightData.Color_Lan;
        _Color_Zi.isOn = GameGlobal.Data.AutoFightData.Color_Zi;
        _Color_Red.isOn = GameGlobal.Data.AutoFightData.Color_Red;

        _YaoPin.isOn = GameGlobal.Data.AutoFightData.YaoPin;
        _BaoShi.isOn = GameGlobal.Data.AutoFightData.BaoShi;
        _QiTaDaoJu.isOn = GameGlobal.Data.AutoFightData.QiTaDaoJu;
        // Inverted: the switch is on when music is not closed. The ON/OFF sprites are set
        // explicitly because an unchanged isOn raises no callback.
        tgl_closeBgMusic.isOn = !GameGlobal.Data.SysSetting.CloseGameMusic;
        m_toggleMusicOn.SetActive(tgl_closeBgMusic.isOn);
        m_toggleMusicOff.SetActive(!tgl_closeBgMusic.isOn);
        tgl_closeSkillSound.isOn = !GameGlobal.Data.SysSetting.CloseGameAudio;
        m_toggleEffectOn.SetActive(tgl_closeSkillSound.isOn);
        m_toggleEffectOff.SetActive(!tgl_closeSkillSound.isOn);

        // The shake toggle mirrors the stored flag, so tgl_shakeCallBack's vibrate branch cannot
        // fire from this assignment. For example, CloseGameShake false gives isOn true, and the
        // callback then sees the flag already false.
        tgl_shake.isOn = !GameGlobal.Data.SysSetting.CloseGameShake;
        m_toggleShakeOn.SetActive(tgl_shake.isOn);
        m_toggleShakeOff.SetActive(!tgl_shake.isOn);

        // Usage is set before any quality toggle changes, so when the matching toggle turns on,
        // its callback finds Usage equal and leaves HideGameEffect alone. For example,
        // PerformanceType 1 selects middle, 0 selects low, and 2 or any other value selects high.
        Usage = (int) NKPerformanceControl.PerformanceType;

        if (Usage == LowUsage)
            tgl_quality_low.isOn = true;
        else if (Usage == MiddleUsage)
            tgl_quality_middle.isOn = true;
        else
        {
            tgl_quality_high.isOn = true;
        }

        // The effect toggle is set after the quality toggle, so it shows HideGameEffect as it
        // stands after any quality callback has run.
        tgl_acceptZuduiApplay.isOn = GameGlobal.Data.SysSetting.AutoAcceptTeamApply;
        tgl_shileldOtherSpecial.isOn = GameGlobal.Data.SysSetting.HideGameEffect;
        tgl_shileldBubble.isOn = GameGlobal.Data.SysSetting.HideChatPopupWin;
        tgl_hightFrameModel.isOn = GameGlobal.Data.SysSetting.HighFrameMode;
        // Wifi, world and current voice are stored as shown; guild and team are stored as Close
        // flags and shown inverted.
        tgl_Notwifi.isOn = GameGlobal.Data.SysSetting.CloseWifiVoice;
        tgl_Guild.isOn = !GameGlobal.Data.SysSetting.CloseGuildVoice;
        tgl_Team.isOn = !GameGlobal.Data.SysSetting.CloseTeamVoice;
        tgl_World.isOn = GameGlobal.Data.SysSetting.OpenWorldVoice;
        tgl_Current.isOn = GameGlobal.Data.SysSetting.OpenCurVoice;
        tgl_shiledNpc.isOn = GameGlobal.Data.SysSetting.HideNPC;
        tgl_shiledPet.isOn = GameGlobal.Data.SysSetting.HidePet;
        tgl_shiledSkillSpecial.isOn = GameGlobal.Data.SysSetting.HideOtherEffect;
        // Both are stored as negatives: AutoTeamNotFollow false shows the follow toggle on, and
        // AutoNotFight false shows auto-fight on.
        tgl_autoFollow.isOn = !GameGlobal.Data.SysSetting.AutoTeamNotFollow;
        tgl_autoFight.isOn = !GameGlobal.Data.SysSetting.AutoNotFight;
    }

    /// <summary>
    /// With save true, the pickup toggles and FightRadius are copied into CopyAutoFightData. With
    /// save false the data flows the other way: GameGlobal.setAutoFightCollectFlag gets the copy
    /// and its AutoPickThingFlags, the toggles are read back from the copy, and FightRadius is
    /// taken from it. The copy's radius is then reset to FightRadiu2 (100).
    /// </summary>
    public void UpdateData(bool save = false)
    {
        if (save)
        {
            // Fighting has no widget on this view, so it is taken from the global data.
            CopyAutoFightData.Fighting = GameGlobal.Data.AutoFightData.Fighting;
            CopyAutoFightData.Color_Bai = _Color_Bai.isOn;
            CopyAutoFightData.Color_Lv = _Color_Lv.isOn;
            CopyAutoFightData.Color_Lan = _Color_Lan.isOn;
            CopyAutoFightData.Color_Zi = _Color_Zi.isOn;
            CopyAutoFightData.Color_Red = _Color_Red.isOn;
            CopyAutoFightData.BaoShi = _BaoShi.isOn;
            CopyAutoFightData.YaoPin = _YaoPin.isOn;
            CopyAutoFightData.QiTaDaoJu = _QiTaDaoJu.isOn;
            CopyAutoFightData.FightRadius = FightRadius;
        }
        else
        {
            GameGlobal.setAutoFightCollectFlag(CopyAutoFightData, CopyAutoFightData.AutoPickThingFlags);
            _Color_Bai.isOn = CopyAutoFightData.Color_Bai;
            _Color_Lv.isOn = CopyAutoFightData.Color_Lv;
            _Color_Lan.isOn = CopyAutoFightData.Color_Lan;
            _Color_Zi.isOn = CopyAutoFightData.Color_Zi;
            _BaoShi.isOn = CopyAutoFightData.BaoShi;
            _YaoPin.isOn = CopyAutoFightData.YaoPin;
            _Color_Red.isOn = CopyAutoFightData.Color_Red;
            _QiTaDaoJu.isOn = CopyAutoFightData.QiTaDaoJu;
            FightRadius = CopyAutoFightData.FightRadius;
            CopyAutoFightData.FightRadius = FightRadiu2;
        }
    }

    /// <summary>
    /// Called on close, account switch and role reselection. The order is: widget values into the
    /// copy, the copy into global data, local saves of both setting groups, an NPC shader refresh
    /// if HighShader changed since OnEnter, then the pickup request to the server.
    /// </summary>
    public void SaveSettings()
    {
        // The toggle values are copied into CopyAutoFightData first, which is the global
        // auto-fight data itself (StartEx), so its other fields keep their values when saved.
        UpdateData(true);
        GameGlobal.Data.AutoFightData = CopyAutoFightData;
        GameAutoFightData tempGameAutoFightData = new GameAutoFightData();
        tempGameAutoFightData = GameGlobal.Data.AutoFightData;

        GameGlobal.SaveAutoFightSettings();
        GlobalMethod.SaveSystemSettings();

        // LastHighShader is only taken in OnEnter, so this compares against the value the panel
        // opened with.
        if (LastHighShader != GameGlobal.Data.SysSetting.HighShader)
        {
            NPCResManager.Instance.UpdateNpcShader();
        }

        // Builds seven 0/1 flags joined by '|' in the order Lv, Lan, Red, Zi, YaoPin, BaoShi,
        // QiTaDaoJu; Color_Bai is not included. For example, Lv and BaoShi on with the rest off
        // gives "1|0|0|0|0|1|0".
        StringBuilder tempStr_inner = new StringBuilder();
        tempStr_inner.Append(StringUtils.substitute("{0}", (GameGlobal.Data.AutoFightData.Color_Lv ? 1 : 0)));
        tempStr_inner.Append(StringUtils.substitute("|{0}", (GameGlobal.Data.AutoFightData.Color_Lan ? 1 : 0)));
        tempStr_inner.Append(StringUtils.substitute("|{0}", (GameGlobal.Data.AutoFightData.Color_Red ? 1 : 0)));
        tempStr_inner.Append(StringUtils.substitute("|{0}", (GameGlobal.Data.AutoFightData.Color_Zi ? 1 : 0)));
        tempStr_inner.Append(StringUtils.substitute("|{0}", (GameGlobal.Data.AutoFightData.YaoPin ? 1 : 0)));
        tempStr_inner.Append(StringUtils.substitute("|{0}", (GameGlobal.Data.AutoFightData.BaoShi ? 1 : 0)));
        tempStr_inner.Append(StringUtils.substitute("|{0}", (GameGlobal.Data.AutoFightData.QiTaDaoJu ? 1 : 0)));

        // The request goes out on every save, even when no pickup toggle changed.
        GameNetworkManager.Request_SetAutoPickUp(tempStr_inner.ToString());
    }

    /// <summary>
    /// Turning shake on while CloseGameShake is still true clears the flag early and starts one
    /// vibration. The final assignment then stores !ison in every case, so turning it off sets
    /// CloseGameShake true.
    /// </summary>
    private void tgl_shakeCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        m_toggleShakeOn.SetActive(ison);
        m_toggleShakeOff.SetActive(!ison);
        if (ison && GameGlobal.Data.SysSetting.CloseGameShake == ison)
        {
            GameGlobal.Data.SysSetting.CloseGameShake = !ison;
            MainGame.currentMainGame.settingTool.StartVibrate();
        }

        GameGlobal.Data.SysSetting.CloseGameShake = !ison;
    }

    /// <summary>
    /// Example: 0.456 shows "46", the RoundToInt of 45.6. The volume is applied to the background
    /// audio and saved to PlayerPrefs on every change, including each step of a drag.
    /// </summary>
    private void sld_musicVolumeCallBack(float value)
    {
        txt_musicVolumeTxt.text = Mathf.RoundToInt(value * 100).ToString();
        GameGlobal.BackgroundAudio43D.SetCurrentSoundScale(value);
        PlayerPrefs.SetFloat("BGMVolume", value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stored as shown: on sets CloseWifiVoice true.
    /// </summary>
    private void tgl_NotwifiCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.CloseWifiVoice = ison;
    }

    /// <summary>
    /// Inverted: on means guild voice is not closed.
    /// </summary>
    private void tgl_GuildCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.CloseGuildVoice = !ison;
    }

    /// <summary>
    /// Inverted like the guild toggle: on clears CloseTeamVoice.
    /// </summary>
    private void tgl_TeamCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.CloseTeamVoice = !ison;
    }

    /// <summary>
    /// Stored as shown: on sets OpenWorldVoice true.
    /// </summary>
    private void tgl_WorldCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.OpenWorldVoice = ison;
    }

    /// <summary>
    /// Stored as shown: on sets OpenCurVoice true.
    /// </summary>
    private void tgl_CurrentCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.OpenCurVoice = ison;
    }

    /// <summary>
    /// Turns the slider value into a whole percentage on the working copy; for example, 0.456
    /// becomes 46.
    /// </summary>
    private void slider1Callback(float value)
    {
        CopyAutoFightData.LifeLessThanX = Mathf.RoundToInt(value * 100);
    }

    /// <summary>
    /// Same conversion as slider1Callback, applied to MagicLessThanX.
    /// </summary>
    private void slider2Callback(float value)
    {
        CopyAutoFightData.MagicLessThanX = Mathf.RoundToInt(value * 100);
    }

    /// <summary>
    /// The (int) cast truncates, so 7.9 becomes 7. The count goes straight into SysSetting, and
    /// both labels follow it.
    /// </summary>
    private void slider3Callback(float value)
    {
        GameGlobal.Data.SysSetting.ShowRoleCount = (int) value;
        sliderText3.text = (int) value + string.Empty;
        sliderText_3.text = (int) value + string.Empty;
    }

    /// <summary>
    /// Writes DontAttackBigBoss on CopyAutoFightData. The value reaches the saved settings only
    /// through SaveSettings.
    /// </summary>
    private void toggle2_reliveCallback(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        CopyAutoFightData.DontAttackBigBoss = ison;
    }

    /// <summary>
    /// Opens the pickup body, closes the other two, and points only its arrow to -90 degrees.
    /// </summary>
    private void btn_pickupCallBcak()
    {
        if (SystemSetSound)
            GlobalMethod.PlayUISound("ui_4", "ui");
        obj_pickup.gameObject.SetActive(true);
        obj_music_quality.gameObject.SetActive(false);
        obj_game.gameObject.SetActive(false);
        img_pickup.transform.localEulerAngles = new Vector3(0, 0, -90);
        img_music_quality.transform.localEulerAngles = new Vector3(0, 0, 90);
        img_game.transform.localEulerAngles = new Vector3(0, 0, 90);
    }

    /// <summary>
    /// Opens the music and quality body and closes the others.
    /// </summary>
    private void btn_music_qualityCallBack()
    {
        if (SystemSetSound)
            GlobalMethod.PlayUISound("ui_4", "ui");
        obj_pickup.gameObject.SetActive(false);
        obj_music_quality.gameObject.SetActive(true);
        obj_game.gameObject.SetActive(false);
        img_pickup.transform.localEulerAngles = new Vector3(0, 0, 90);
        img_music_quality.transform.localEulerAngles = new Vector3(0, 0, -90);
        img_game.transform.localEulerAngles = new Vector3(0, 0, 90);
    }

    /// <summary>
    /// Opens the game body and closes the others.
    /// </summary>
    private void btn_gameCallBack()
    {
        if (SystemSetSound)
            GlobalMethod.PlayUISound("ui_4", "ui");
        obj_pickup.gameObject.SetActive(false);
        obj_music_quality.gameObject.SetActive(false);
        obj_game.gameObject.SetActive(true);
        img_pickup.transform.localEulerAngles = new Vector3(0, 0, 90);
        img_music_quality.transform.localEulerAngles = new Vector3(0, 0, 90);
        img_game.transform.localEulerAngles = new Vector3(0, 0, -90);
    }

    /// <summary>
    /// The pickup toggles only play a sound here. Their values are read from the widgets in
    /// UpdateData(true) when the settings are saved.
    /// </summary>
    private void _Color_BaiCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    private void _Color_LvCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    private void _Color_LanCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    private void _Color_ZiCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    private void _Color_RedCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    private void _YaoPinCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    private void _BaoShiCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    private void _QiTaDaoJuCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    /// <summary>
    /// Here isOn true means music plays: the current map's track is started from roleData.MapCode
    /// and CloseGameMusic is cleared, so roleData must exist. Turning it off stores the flag and
    /// stops playback. ChatView's copy of the flag is updated last.
    /// </summary>
    private void tgl_closeBgMusicCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
        
        m_toggleMusicOn.SetActive(ison);
        m_toggleMusicOff.SetActive(!ison);

        if (ison)
        {
			GameGlobal.BackgroundAudio43D.PlayAudio(GameGlobal.GetMapMusicFileByCode(GameGlobal.Data.roleData.MapCode,false), true, false,0,1);
			GameGlobal.Data.SysSetting.CloseGameMusic = false;
        }
        else
        {
            GameGlobal.Data.SysSetting.CloseGameMusic = true;
            GameGlobal.BackgroundAudio43D.StopPlay();
        }

        ChatView.CloseGameMusic = GameGlobal.Data.SysSetting.CloseGameMusic;
    }

    /// <summary>
    /// Here isOn true means skill and environment audio are on. Turning it off pauses all
    /// environment sounds; turning it on resumes them, and also the rain sound when a rain renderer
    /// exists.
    /// </summary>
    private void tgl_closeSkillSoundCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        m_toggleEffectOn.SetActive(ison);
        m_toggleEffectOff.SetActive(!ison);

        GameGlobal.Data.SysSetting.CloseGameAudio = !ison;
        ChatView.CloseGameAudio = GameGlobal.Data.SysSetting.CloseGameAudio;

        if (GameGlobal.Data.SysSetting.CloseGameAudio)
        {
            AudioSourceLoader.Instance.PuaseAllEnvMusic(true);
        }
        else
        {
            AudioSourceLoader.Instance.PlayAllEnvMusic();

            if (RenderNKRain.Instance != null)
            {
                RenderNKRain.Instance.PlayAudio();
            }
        }
    }

    /// <summary>
    /// Acts only when switched on; the call for the toggle that turns off in the group does nothing
    /// beyond the sound. If the panel opened at another level, HideGameEffect is forced true, and
    /// setting the effect toggle to match runs that toggle's own callback. For example, opened at
    /// middle (Usage 1), picking low sets HideGameEffect true.
    /// </summary>
    private void tgl_quality_lowCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        if (ison)
        {
            if (Usage != LowUsage)
            {
                GameGlobal.Data.SysSetting.HideGameEffect = true;
            }

            NKPerformanceControl.PerformanceType = PerformanceTypes.LowUsage;
            tgl_shileldOtherSpecial.isOn = GameGlobal.Data.SysSetting.HideGameEffect;
        }
    }

    /// <summary>
    /// Works like the low callback for the middle level. Here the effect toggle is updated before
    /// the performance type is set.
    /// </summary>
    private void tgl_quality_middleCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        if (ison)
        {
            if (Usage != MiddleUsage)
            {
                GameGlobal.Data.SysSetting.HideGameEffect = true;
            }

            tgl_shileldOtherSpecial.isOn = GameGlobal.Data.SysSetting.HideGameEffect;
            NKPerformanceControl.PerformanceType = PerformanceTypes.ZhongUsage;
        }
    }

    /// <summary>
    /// Only sets the performance type; HideGameEffect is left as it is.
    /// </summary>
    private void tgl_quality_highCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        if (ison)
        {
            NKPerformanceControl.PerformanceType = PerformanceTypes.HiUsage;
        }
    }

    /// <summary>
    /// The flag is stored before settingTool.SetNpcState is called, and the sound plays afterwards.
    /// </summary>
    private void tgl_shiledNpcCallBack(bool ison)
    {
        GameGlobal.Data.SysSetting.HideNPC = ison;
        MainGame.currentMainGame.settingTool.SetNpcState();

        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    /// <summary>
    /// Stores HidePet, then asks settingTool to update other players' pets.
    /// </summary>
    private void tgl_shiledPetCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.HidePet = ison;
        MainGame.currentMainGame.settingTool.SetOtherPetState();
    }

    /// <summary>
    /// Stores HideOtherEffect and passes the same value to settingTool.SetOtherEffectShow.
    /// </summary>
    private void tgl_shiledSkillSpecialCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.HideOtherEffect = ison;
        MainGame.currentMainGame.settingTool.SetOtherEffectShow(ison);
    }

    /// <summary>
    /// Inverted: on clears AutoTeamNotFollow.
    /// </summary>
    private void tgl_autoFollowCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.AutoTeamNotFollow = !ison;
    }

    /// <summary>
    /// Inverted: on clears AutoNotFight.
    /// </summary>
    private void tgl_autoFightCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.AutoNotFight = !ison;
    }

    /// <summary>
    /// Stored as shown: on sets AutoAcceptTeamApply true.
    /// </summary>
    private void tgl_autoAccepTeamApplyCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.AutoAcceptTeamApply = ison;
    }

    /// <summary>
    /// Stored as shown: on sets RefuseExchangeRequest true.
    /// </summary>
    private void tgl_refuseExchangeApplyCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.RefuseExchangeRequest = ison;
    }

    private void tgl_refuseFriendApplyCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
    }

    /// <summary>
    /// On hides chat bubbles by destroying the existing ones through SpeechBubbleManager; off
    /// resets the bubble state. Both calls are skipped when no manager exists, but the flag is
    /// still stored.
    /// </summary>
    private void tgl_shileldBubbleCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }
        GameGlobal.Data.SysSetting.HideChatPopupWin = ison;
        if (SpeechBubbleManager.single != null)
        {
            if (ison)
            {
                SpeechBubbleManager.single.DistroySpeechBubble(true);
            }
            else
            {
                SpeechBubbleManager.single.ResetSpeechBubbleState();
            }
        }

    }

    /// <summary>
    /// Stored as shown: on sets RefusePrivateChat true.
    /// </summary>
    private void tgl_refuseSiliaoCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.RefusePrivateChat = ison;
    }

    /// <summary>
    /// Stored as shown: on sets HideOtherRoles true.
    /// </summary>
    private void tgl_shileldOtherCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        GameGlobal.Data.SysSetting.HideOtherRoles = ison;
    }

    /// <summary>
    /// On low-memory devices HideGameEffect is set true and the toggle value is ignored; elsewhere
    /// the flag follows isOn. This also runs when the quality callbacks set this toggle.
    /// </summary>
    private void tgl_shileldOtherSpecialCallBack(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        if (GameGlobal.ISLowMemory)
        {
            GameGlobal.Data.SysSetting.HideGameEffect = true;
            return;
        }

        GameGlobal.Data.SysSetting.HideGameEffect = ison;
    }

    /// <summary>
    /// Turning it on does not apply anything at once; a two-button message box asks first. Result 2
    /// sets 45 fps and stores HighFrameMode. Results 1 and 4 switch the toggle back off, which
    /// reruns this callback with false and so sets 30 fps and clears the flag. Any other result
    /// leaves the toggle on with nothing applied.
    /// </summary>
    private void tgl_tgl_hightFrameModel(bool ison)
    {
        if (SystemSetSound)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("open", "ui");
            }
            else
            {
                GlobalMethod.PlayUISound("off", "ui");
            }
        }

        if (ison)
        {
            string[] tempstringarray = new string[]
            {
                GameGlobal.GetLang("取消"),
                GameGlobal.GetLang("确定")
            };

            string content = GameGlobal.GetLang("开启高帧模式会加快手机电量消耗，确定开启吗");

            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), content, tempstringarray, (int i) =>
            {
                switch (i)
                {
                    case 1:
                        tgl_hightFrameModel.isOn = false;
                        break;
                    case 2:
                        Application.targetFrameRate = 45;
                        GameGlobal.Data.SysSetting.HighFrameMode = true;
                        break;
                    case 4:
                        tgl_hightFrameModel.isOn = false;
                        break;
                }
            }, "default");
        }
        else
        {
            Application.targetFrameRate = 30;
            GameGlobal.Data.SysSetting.HighFrameMode = false;
        }
    }

    /// <summary>
    /// Records exit data, leaves the tutorial fight, drops the LeaderSkill pool and resets the main
    /// UI. Settings are saved before BackToLogin, and loginVerifyState is set to -1 after
    /// BackToLogin returns.
    /// </summary>
    private void btn_switchAccountCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        UserDataCapture.Instance.ParseAllData(UserDataCapture.CaptureAction.ExitServer);
        NewBeeFightMgr.Mgr.TryLeave();
        TeldeRiaObjectPoolMgr.Instance.DestroyPoolForce("LeaderSkill");
        MainUIView.ShowExtraChatView(false);
        MainUIView.IsInit = false;
        SaveSettings();
        GameSceneNode.Instance.BackToLogin();
        GameGlobal.loginVerifyState = -1;
    }

    /// <summary>
    /// Time of the last accepted role-reselect click, in real seconds since startup; it is not
    /// affected by the game's time scale.
    /// </summary>
    private float clickCDTime;

    /// <summary>
    /// Clicks within 2 s of the last accepted one are ignored. For example, after a click accepted
    /// at 100.0, a click at 101.5 is dropped and one at 102.0 goes through. Since the field starts
    /// at 0, clicks in the first 2 s after startup are dropped too.
    /// </summary>
    private void btnBackToRoleSelectorCallback()
    {
        if (Time.realtimeSinceStartup - clickCDTime < 2f)
        {
            return;
        }

        clickCDTime = Time.realtimeSinceStartup;
        GlobalMethod.PlayUISound("wanchengchuangjian", "ui");
        UserDataCapture.Instance.ParseAllData(UserDataCapture.CaptureAction.ExitServer);
        NewBeeFightMgr.Mgr.TryLeave();
        TeldeRiaObjectPoolMgr.Instance.DestroyPoolForce("LeaderSkill");
        MainUIView.ShowExtraChatView(false);
        MainUIView.IsInit = false;
        SaveSettings();
        
        GameSceneNode.Instance.BackToRoleSelector();
    }

    /// <summary>
    /// Records exit data, then quits the game through the SDK.
    /// </summary>
    private void btn_powerSaveCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        UserDataCapture.Instance.ParseAllData(UserDataCapture.CaptureAction.ExitServer);
        SDKManager.QuitGame();
    }

    /// <summary>
    /// Language codes sent to the server: 1 simplified Chinese, 2 traditional Chinese, 3 Thai, 4
    /// English, 5 Korean. Clicking the language already in use sends nothing.
    /// </summary>
    private void btn_CHSOnClick()
    {
        if (GameGlobal.currentLanguage != "ChineseSimplified")
        {
            lang = 1;
            changeLanguage("ChineseSimplified");
        }
    }

    private void btn_CHTOnClick()
    {
        if (GameGlobal.currentLanguage != "ChineseTraditional")
        {
            lang = 2;
            changeLanguage("ChineseTraditional");
        }
    }

    private void btn_TaiOnClick()
    {
        if (GameGlobal.currentLanguage != "Thai")
        {
            lang = 3;
            changeLanguage("Thai");
        }
    }

    private void btn_EnOnClick()
    {
        if (GameGlobal.currentLanguage != "English")
        {
            lang = 4;
            changeLanguage("English");
        }
    }

    private void btn_KoreanOnClick()
    {
        if (GameGlobal.currentLanguage != "Korean")
        {
            lang = 5;
            changeLanguage("Korean");
        }
    }

    /// <summary>
    /// Numeric code of the requested language that RequireChangeLanguage sends.
    /// </summary>
    private int lang;
    /// <summary>
    /// Requested language name. It is copied to GameGlobal.currentLanguage only on a successful
    /// reply, so until then the global value keeps the old language.
    /// </summary>
    private string currentLanguage;

    /// <summary>
    /// Records the requested language and sends the request; nothing changes locally until
    /// MultiLanguageCallBack runs.
    /// </summary>
    private void changeLanguage(string languageCode)
    {
        currentLanguage = languageCode;
        GameNetworkManager.RequireChangeLanguage(lang);
    }

    /// <summary>
    /// A reply that is missing, of another type, or with a result other than 1 only shows a failure
    /// hint and leaves the language unchanged. On success the global language is set first, because
    /// SetDefaultLanguage, SetLanguagesType and unLoadLanguagesTable below read it.
    /// </summary>
    public void MultiLanguageCallBack(NetworkEventArgs e)
    {
        SetMultiLanguageDataResult protoData = e.protoObj as SetMultiLanguageDataResult;
        if (protoData != null && protoData.result == 1)
        {
            GameGlobal.currentLanguage = currentLanguage;
            SetDefaultLanguage();
            // The choice is also kept in PlayerPrefs under currentLanguage.
            PlayerPrefs.SetString("currentLanguage", currentLanguage);
            UIManager.Instance.LocalizationClearNormalUI();
            // Refreshes buff texts, all texts, sprites and spine textures under the root of this
            // view's hierarchy.
            LanguagesManager.Instance.refreshLaba_buff(transform.root);
            LanguagesManager.Instance.refreshAllTextsInChildren(transform.root);
            LanguagesManager.Instance.setSpritesInChildren(transform.root);
            LanguagesManager.Instance.setSpineTexturesInChildren(transform.root);
            TaskManager.RefreshSideBoxTaskAndSort();
            SetLanguagesType();
            // Publishing EVE_ChangeLang also reaches this view's refreshNameLang through the
            // subscription made in Awake.
            LogicEvnetSystem.Publish(LogicEventType.EVE_ChangeLang);
            // Rerun after the refresh so the language buttons are reset to their fixed native
            // labels and font.
            initLanguagesText();
            unLoadLanguagesTable();
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("切换语言失败，请稍后再试！"));
        }
    }

    /// <summary>
    /// The traditional table is kept for either Chinese variant, the English table for English, and
    /// the Korean table for Korean. For example, switching to Thai unloads all three, and switching
    /// to English unloads the traditional and Korean tables.
    /// </summary>
    private void unLoadLanguagesTable()
    {
        if (GameGlobal.currentLanguage != "ChineseSimplified" && GameGlobal.currentLanguage != "ChineseTraditional")
        {
            DataTableManager.UnloadConfig<ConfigTraditionData>();
        }

        if (GameGlobal.currentLanguage != "English")
        {
            DataTableManager.UnloadConfig<ConfigEnglishData>();
        }

        if (GameGlobal.currentLanguage != "Korean")
        {
            DataTableManager.UnloadConfig<ConfigKoreanLang>();
        }
    }

    /// <summary>
    /// Maps the language to a two-letter code for the SDK; an unrecognised language falls back to
    /// CN.
    /// </summary>
    private void SetLanguagesType()
    {
        string languages = "CN";
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                languages = "CN";
                break;
            case "ChineseTraditional":
                languages = "TW";
                break;
            case "Thai":
                languages = "TH";
                break;
            case "English":
                languages = "EN";
                break;
            case "Korean":
                languages = "KR";
                break;
        }

        SDKManager.SetLanguageType(languages);
    }

    /// <summary>
    /// Sends the request with the current lang code and records dCB as the requested language.
    /// MultiLanguageCallBack applies it if the reply succeeds.
    /// </summary>
    private void DownDoneCB(string dCB)
    {
        GameNetworkManager.RequireChangeLanguage(lang);
        currentLanguage = dCB;
    }

    /// <summary>
    /// Unity runs Awake before the first OnEnable, so the checkmark images are already bound here.
    /// The checkmarks are refreshed each time the panel becomes active.
    /// </summary>
    private void OnEnable()
    {
        SetDefaultLanguage();
    }

    /// <summary>
    /// Shows the checkmark of the current language and hides the other four. An unrecognised
    /// language leaves all five as they were.
    /// </summary>
    private void SetDefaultLanguage()
    {
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                img_CHS.gameObject.SetActive(true);
                img_CHT.gameObject.SetActive(false);
                img_TAI.gameObject.SetActive(false);
                img_En.gameObject.SetActive(false);
                img_Koren.gameObject.SetActive(false);
                break;
            case "ChineseTraditional":
                img_CHS.gameObject.SetActive(false);
                img_CHT.gameObject.SetActive(true);
                img_TAI.gameObject.SetActive(false);
                img_En.gameObject.SetActive(false);
                img_Koren.gameObject.SetActive(false);
                break;
            case "Thai":
                img_CHS.gameObject.SetActive(false);
                img_CHT.gameObject.SetActive(false);
                img_TAI.gameObject.SetActive(true);
                img_En.gameObject.SetActive(false);
                img_Koren.gameObject.SetActive(false);
                break;
            case "English":
                img_CHS.gameObject.SetActive(false);
                img_CHT.gameObject.SetActive(false);
                img_TAI.gameObject.SetActive(false);
                img_En.gameObject.SetActive(true);
                img_Koren.gameObject.SetActive(false);
                break;
            case "Korean":
                img_CHS.gameObject.SetActive(false);
                img_CHT.gameObject.SetActive(false);
                img_TAI.gameObject.SetActive(false);
                img_En.gameObject.SetActive(false);
                img_Koren.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Copies the URL held in GameGlobal, not the label text, and confirms with a hint.
    /// </summary>
    private void OnClickCopy()
    {
        NKBaseSDK.CopyTextToClipboard(GameGlobal.OfficialWebsiteURL);
        HintMsgView.Hint(GameGlobal.GetLang("已复制到剪贴板"));
    }
}
