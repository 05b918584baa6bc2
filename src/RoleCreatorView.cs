/*
 * Drives the character-creation screen: it wires up the hero, sex, name, create and back controls,
 * loads the 3D model for the chosen occupation and sex from an asset bundle, and sends the
 * random-name and create-role requests to the server. Entry runs through OnEnter, which starts the
 * Spine intro, then SpineCom after 0.8 s and MapLoad after 1 s; MapLoad picks a starting
 * occupation and sex and calls heroBtnClicked. heroBtnClicked updates selection state and voice
 * audio and calls LoadRoleRes, whose bundle callback RoleLoaderComplete instantiates the model
 * under the RoleCreateManager art root and fills the description and sprites. Selection state is
 * shared through currentOccupation, the currentModeSex property, oldModeSex and btnIndex, while
 * oldRole and _the3DGameObject hold the displayed model. Update keeps the login connection alive,
 * toggles the model's spin control and counts down the idle timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using Spine.Unity;
using UIFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class RoleCreatorView : BaseView
{
    /// <summary>
    /// Taken from RoleCreatorContext in OnEnter; when true the back button returns to role
    /// selection, otherwise it resets the connection and goes back to login.
    /// </summary>
    private bool bHasRole = false;

    /// <summary>
    /// One camera keyframe: PlayCamAinmm and PlayAdmissionAnim tween the art camera to cameraPos
    /// and cameraRot over frameTime seconds, appending keyframes in array order, and GetDealTime
    /// sums frameTime to get a track's total length.
    /// </summary>
    [Serializable]
    public struct CameraAnimData
    {
        public float frameTime;
        public Vector3 cameraPos;
        public Vector3 cameraRot;
    }

    private GameObject obj_left;
    private GameObject obj_right;
    private CanvasGroup canvasG_left;
    private CanvasGroup canvasG_right;
    private MotionBlur BlurScript;
    private AudioSource MainAudio;
    private AudioSource SelfAudio;
    private AudioSource roleAudio;
    public AudioClip ChooseClip;
    public AudioClip FireClip;
    public AudioClip LockClip;
    public AudioClip BgClip;
    public AudioClip[] zsClip;
    public AudioClip[] fsClip;
    public AudioClip[] psClip;
    public AudioClip[] zlClip;

    private Text _Text_Des;
    private Text txt_occupation;
    private Image img_ability;
    private Button btn_back;
    private InputField ipf_name;
    private Button btn_randomName;
    private Button btn_create;
    //name空白时提示语
    private Transform tipNullName;

    private Image titleImage;

    private Image desImage;

    private Button btn_lock;
    private GameObject obj_lock_1;
    private GameObject obj_lock_2;

    /// <summary>
    /// Indexed by occupation 0 to 4, the same index used for currentOccupation, btnIndex and the
    /// bundle name arrays in LoadRoleRes.
    /// </summary>
    private Button[] btn_heros = new Button[5];
    private Image[] btn_herosIcon = new Image[5];
    /// <summary>
    /// Current occupation index, -1 until MapLoad picks the first one. Values 0 to 2 show the skill
    /// panel and run the idle countdown in Update, 3 has a model but no skill panel, and 4 shows
    /// the locked placeholder and is refused by btnEnterCallBack.
    /// </summary>
    private int currentOccupation = -1;

    private Image[] img_skillIcon = new Image[3];

    private GameObject _the3DGameObject = null;
    private GameObject obj_skill;
    private GameObject obj_comingSoon;

    public CameraAnimData[] ZSManAdmission;
    public CameraAnimData[] ZSFemanAdmission;
    public CameraAnimData[] FSManAdmission;
    public CameraAnimData[] FSFemanAdmission;
    public CameraAnimData[] CKManAdmission;
    public CameraAnimData[] CKFemanAdmission;
    public CameraAnimData[] ZSSkill1;
    public CameraAnimData[] ZSSkill2;
    public CameraAnimData[] ZSSkill3;
    public CameraAnimData[] FSSkill1;
    public CameraAnimData[] FSSkill2;
    public CameraAnimData[] FSSkill3;
    public CameraAnimData[] CKSkill1;
    public CameraAnimData[] CKSkill2;
    public CameraAnimData[] CKSkill3;

    public Transform MainCam;

    private bool isUseNewLoad = true;

    /// <summary>
    /// Keyed by the occupation index followed by the skill clip name, so PlaySkillAni for
    /// occupation 2 and "Skill3" looks up "2Skill3"; a key missing from the table simply plays no
    /// sound.
    /// </summary>
    private Dictionary<string, string> skillAudiodDic = new Dictionary<string, string>
    {
        {"0Skill1", "zhanshi_skill06"},
        {"0Skill2", "zhanshi_skill01"},
        {"0Skill3", "zhanshi_skill03"},
        {"1Skill1", "fashi_skill04"},
        {"1Skill2", "fashi_skill09"},
        {"1Skill3", "fashi_skill04"},
        {"2Skill1", "cike_skill06"},
        {"2Skill2", "cike_skill05"},
        {"2Skill3", "cike_skill02"}
    };

    string[,] RolespriteNames =
    {
        {"Dualist_Off", "Dualist_Off2"},
        {"Mage_Off2", "Mage_Off"},
        {"Elin_Off2", "Elin_Off"},
        {"weilaiqi", "weilaiqi"},
        {"weilaiqi", "weilaiqi"}
    };

    string[] maleRoleSpriteName = new string[] {"Dualist_On", "Mage_On2", "Elin_On2", "weilaiqi2", "weilaiqi2"};
    string[] femaleRoleSpriteName = new string[] {"Dualist_On2", "Mage_On", "Elin_On", "weilaiqi2", "weilaiqi2"};

    //播放煽情技能  10秒
    public float timeToPlay = 10F;

    public float nearPos = 4.91f;
    public float farPos = 5f;
    public float goTime = 0.1f;
    public float comeTime = 0.5f;

    public float ZSskill1FarPos = 6f;
    public float ZSskill2FarPos = 6f;
    public float ZSskill3FarPos = 6f;

    private Material zhanshiTex_;
    Material zhanshiTex { get { return zhanshiTex_; } set { zhanshiTex_ = value; } }
    private Material fashiTex_;
    Material fashiTex { get { return fashiTex_; } set { fashiTex_ = value; } }
    private Material luoliTex_;
    Material luoliTex { get { return luoliTex_; } set { luoliTex_ = value; } }
    private Material lieshouTex_;
    Material lieshouTex { get { return lieshouTex_; } set { lieshouTex_ = value; } }
    private Material shizheTex_;
    Material shizheTex { get { return shizheTex_; } set { shizheTex_ = value; } }

    /// <summary>
    /// Minimum gap in real seconds between accepted hero or sex changes, checked by isCanChange
    /// against tempRecordTime.
    /// </summary>
    private float CDtime = 0.75F;
    private float tempRecordTime;
    /// <summary>
    /// Index of the hero last handled by heroBtnClicked; OnEnter resets it to -1 so the first
    /// selection after entry never hits the early return.
    /// </summary>
    private int btnIndex = -1;

    private string skillnameTemp = string.Empty;

    /// <summary>
    /// Sex as 0 or 1. Every assignment records the previous value in lastSelectSex, and a real
    /// change while the name box holds text asks the server for a fresh random name matching the
    /// new sex.
    /// </summary>
    int currentModeSex
    {
        get { return currentSex; }
        set
        {
            lastSelectSex = currentSex;
            currentSex = value;
            if (ipf_name.text != string.Empty && lastSelectSex != currentSex)
            {
                Request_RandomName();
            }
        }
    }

    private int lastSelectSex;
    private int currentSex;

    private Button maleAction;
    private Button femaleAction;
    private Image maleBtnImage;

    private bool randomNamePressed;

    private SkeletonGraphic SpineAnimator;

    /// <summary>
    /// Cleared when the dice button sends a random-name request and set again by Res_RandomName, so
    /// only one dice request is outstanding at a time.
    /// </summary>
    bool iscanclick = true;

    private int[,] sexAndOccupation =
    {
        {0, 0},
        {1, 1},
        {2, 1}
    };

    private Coroutine coroutineInit3DMap;

    private GameObject mapLoadObj;

    // 提示不能为空
    private GameObject EmptyTipsPanel;

    //关闭空名弹框按钮
    private Button closeEmptyPanelBtn;

    //文本文字
    private Text tipText;

    //动画播放按钮
    private GameObject img_playAni;

    /// <summary>
    /// Last name the server supplied, empty when it ran out; btnEnterCallBack compares it with the
    /// submitted name to set isNeedRandomReality.
    /// </summary>
    private string isRandomName = null;

    /// <summary>
    /// Bundle file name of the most recent model request; RoleLoaderComplete drops any finished
    /// load whose path does not contain it.
    /// </summary>
    private string lastLoadRes = string.Empty;

    public GameObject moveUpTip;

    public GameObject moveDownTip;

    /// <summary>
    /// Selects the last argument passed to OnRegistCallBack in LoadRoleRes: false while this is
    /// true, true otherwise.
    /// </summary>
    private bool IsAndriodCache = true;

    public bool IsSceneLoadCompleted = false;

    /// <summary>
    /// Sex in force at the last completed selection. heroBtnClicked skips its work when both this
    /// and btnIndex match, so the sex handlers change currentModeSex before calling it and update
    /// this only afterwards.
    /// </summary>
    private int oldModeSex = 0;

    private Dictionary<string, NKAssetBundleLoadRequest> RolesAssList =
        new Dictionary<string, NKAssetBundleLoadRequest>();

    public float dealyTime = 10f;

    /// <summary>
    /// Pose for models placed without a RoleCreateManager; originalRot is also restored on the
    /// model before each skill clip in PlaySkillAni.
    /// </summary>
    private Vector3 originalRot = new Vector3(0f, -15f, 0f);
    private Vector3 originalScale = new Vector3(1.2f, 1.2f, 1.2f);

    /// <summary>
    /// Resolves every UI reference by hierarchy path, so renaming or moving a child in the prefab
    /// breaks the matching Find here. It also registers the button listeners, the random-name
    /// server reply handler and the ResetCreateBtn UI event, and leaves both sex buttons
    /// non-interactable until MapLoad's one-second timer enables them.
    /// </summary>
    private void Awake()
    {
        moveUpTip = transform.Find("left/MoveUpTip").gameObject;
        moveDownTip = transform.Find("left/MoveDownTip").gameObject;
        moveUpTip.SetActive(false);
        moveDownTip.SetActive(false);

        EmptyTipsPanel = transform.Find("EmptyTipsPanel").gameObject;
        tipText = transform.Find("EmptyTipsPanel/TipText").GetComponent<Text>();
        closeEmptyPanelBtn = transform.Find("EmptyTipsPanel/btnClose").GetComponent<Button>();
        _Text_Des = transform.Find("right/up/ScrollView/Viewport/Content/Text_Content").GetComponent<Text>();

        // The main audio source comes from the scene-level UIRoot object and the motion blur from
        // its UICamera, so both must exist when this view wakes.
        MainAudio = GameObject.Find("UIRoot").GetComponent<AudioSource>();
        SelfAudio = GetComponent<AudioSource>();
        roleAudio = transform.Find("ipf_name").GetComponent<AudioSource>();

        SpineAnimator = transform.Find("SpineAnimator").GetComponent<SkeletonGraphic>();
        BlurScript = GameObject.Find("UIRoot/UICamera").GetComponent<MotionBlur>();

        obj_left = transform.Find("left").gameObject;
        canvasG_left = obj_left.GetComponent<CanvasGroup>();
        obj_right = transform.Find("right").gameObject;
        canvasG_right = obj_right.GetComponent<CanvasGroup>();

        btn_heros[0] = transform.Find("left/Mask/MoveImage/btn_soldier").GetComponent<Button>();
        btn_heros[1] = transform.Find("left/Mask/MoveImage/btn_magician").GetComponent<Button>();
        btn_heros[2] = transform.Find("left/Mask/MoveImage/btn_lollita").GetComponent<Button>();
        btn_heros[3] = transform.Find("left/Mask/MoveImage/btn_off_1").GetComponent<Button>();
        btn_heros[4] = transform.Find("left/Mask/MoveImage/btn_off_2").GetComponent<Button>();

        btn_herosIcon[0] = transform.Find("left/Mask/MoveImage/btn_soldier").GetComponent<Image>();
        btn_herosIcon[1] = transform.Find("left/Mask/MoveImage/btn_magician").GetComponent<Image>();
        btn_herosIcon[2] = transform.Find("left/Mask/MoveImage/btn_lollita").GetComponent<Image>();
        btn_herosIcon[3] = transform.Find("left/Mask/MoveImage/btn_off_1").GetComponent<Image>();
        btn_herosIcon[4] = transform.Find("left/Mask/MoveImage/btn_off_2").GetComponent<Image>();

        ipf_name = transform.Find("ipf_name").GetComponent<InputField>();
        ipf_name.onEndEdit.AddListener(CheckInputLength);
        btn_randomName = transform.Find("ipf_name/bottom/btn_sezi").GetComponent<Button>();
        tipNullName = transform.Find("ipf_name/bottom/nullNameTip");
        btn_back = transform.Find("left/btn_back").GetComponent<Button>();

        btn_create = transform.Find("right/btn_create").GetComponent<Button>();
        titleImage = transform.Find("right/up/TitleImage").GetComponent<Image>();
        desImage = transform.Find("right/up/DesImage").GetComponent<Image>();
        img_playAni = transform.Find("btn_playani").gameObject;

        btn_randomName.onClick.AddListener(btnRandomNameCallback);
        btn_back.onClick.AddListener(btnBackCallBack);
        btn_create.onClick.AddListener(btnEnterCallBack);
        closeEmptyPanelBtn.onClick.AddListener(btnCloseEmptPanel);

        for (int i = 0; i < 5; i++)
        {
            // Copies the loop index so each click handler keeps its own hero index instead of
            // reading the shared loop variable; every click still has to pass the isCanChange
            // cooldown.
            int temp = i;
            btn_heros[i].onClick.AddListener(() =>
            {
                if (isCanChange() == true)
                {
                    heroBtnClicked(temp, true);
                }
            });
        }

        maleAction = transform.Find("left/Sex/Top/maleButton").GetComponent<Button>();
        maleBtnImage = transform.Find("left/Sex/Top/maleButton").GetComponent<Image>();
        femaleAction = transform.Find("left/Sex/Bottom/femaleButton").GetComponent<Button>();

        tweenRotateLeft = transform.Find("left/Sex/Top").GetComponent<TweenRotate>();
        tweenRotateRight = transform.Find("left/Sex/Bottom").GetComponent<TweenRotate>();
        tweenScl = transform.Find("right/up/img_ability").GetComponent<ScaleTween>();

        maleAction.onClick.AddListener(setMaleModle);
        femaleAction.onClick.AddListener(setFemaleModle);

        txt_occupation = transform.Find("right/up/txt_occupation").GetComponent<Text>();
        txt_occupation.gameObject.SetActive(false);
        img_ability = transform.Find("right/up/img_ability").GetComponent<Image>();
        btn_lock = transform.Find("xuanrenjiasuo").GetComponent<Button>();
        // The lambda only runs on click, by which time obj_lock_1 and obj_lock_2 have been
        // assigned below.
        btn_lock.onClick.AddListener(() =>
        {
            obj_lock_1.SetActive(true);
            obj_lock_2.SetActive(false);
        });
        obj_lock_1 = transform.Find("xuanrenjiasuo/xuanjuesuoding01").gameObject;
        obj_lock_2 = transform.Find("xuanrenjiasuo/xuanjuesuoding02").gameObject;

        obj_skill = transform.Find("right/down/obj_skill").gameObject;
        obj_comingSoon = transform.Find("right/down/obj_comingSoon").gameObject;
        img_skillIcon[0] = obj_skill.transform.Find("skill_1/Icon").GetComponent<Image>();
        img_skillIcon[1] = obj_skill.transform.Find("skill_2/Icon").GetComponent<Image>();
        img_skillIcon[2] = obj_skill.transform.Find("skill_3/Icon").GetComponent<Image>();

        EmptyTipsPanel.SetActive(false);

        // Res_RandomName receives the server's answer to Request_RandomName; the ResetCreateBtn
        // event re-enables creation and may carry an error text.
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_RANDOM_ROLENAME, Res_RandomName);
        MonoEventManager.Subscribe<string>(gameObject, "ResetCreateBtn", "UI", ResetCreateBtn);

        maleAction.transform.Find("Image").gameObject.SetActive(false);
        femaleAction.transform.Find("Image").gameObject.SetActive(false);

        maleAction.interactable = false;
        femaleAction.interactable = false;
    }

    /// <summary>
    /// Closing the tip panel brings back the play-animation button that every tip display hides.
    /// </summary>
    private void btnCloseEmptPanel()
    {
        EmptyTipsPanel.SetActive(false);
        img_playAni.gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-arms the create button that btnEnterCallBack disabled. MapLoad calls it with no argument,
    /// and the UI event may pass a string, which is then shown in the tip panel.
    /// </summary>
    private void ResetCreateBtn(string errorString = null)
    {
        btn_create.enabled = true;
        btn_create.GetComponent<ButtonScale>().enabled = true;

        if (errorString != null)
        {
            tipText.text = errorString;
            EmptyTipsPanel.SetActive(true);
            img_playAni.SetActive(false);
        }
    }

    /// <summary>
    /// Male toggle handler. The already-male check comes before isCanChange so repeated taps on the
    /// active button do not consume the cooldown; occupation 3 refuses male with a hint. Setting
    /// currentModeSex may request a new random name, and for occupations 0 to 2 heroBtnClicked
    /// reloads the model with isChangOcc false so the chosen sex is kept; the call is not skipped
    /// because oldModeSex still holds the previous sex.
    /// </summary>
    private void setMaleModle()
    {
        if (currentModeSex == 0)
        {
            return;
        }

        if (isCanChange() == false)
            return;

        if (currentOccupation == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("尚未开放男性选择"));
            return;
        }

        currentModeSex = 0;
        maleAction.transform.Find("Image").gameObject.SetActive(true);
        femaleAction.transform.Find("Image").gameObject.SetActive(false);
        if (currentOccupation != 3 && currentOccupation != 4)
            heroBtnClicked(currentOccupation, false);
        oldModeSex = 0;
    }

    /// <summary>
    /// Mirror of setMaleModle for female: occupation 0 refuses female. For occupation 4 only the
    /// sex and toggle images change and no model is reloaded.
    /// </summary>
    private void setFemaleModle()
    {
        if (currentModeSex == 1)
        {
            return;
        }

        if (isCanChange() == false)
            return;

        if (currentOccupation == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("尚未开放女性选择"));
            return;
        }

        currentModeSex = 1;
        maleAction.transform.Find("Image").gameObject.SetActive(false);
        femaleAction.transform.Find("Image").gameObject.SetActive(true);

        if (currentOccupation != 3 && currentOccupation != 4)
            heroBtnClicked(currentOccupation, false);
        oldModeSex = 1;
    }

    /// <summary>
    /// Reply to CMD_SPR_RANDOM_ROLENAME. fields[1] is the name; an empty value means the pool is
    /// exhausted, so a hint asks for manual input and the box keeps its text. The value is
    /// remembered in isRandomName either way.
    /// </summary>
    void Res_RandomName(NetworkEventArgs e)
    {
        iscanclick = true;
        int randomID = Convert.ToInt32(e.fields[0]);
        string checksum = e.fields[1];

        isRandomName = checksum;
        if (checksum == string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang("随机名字已用完，请您手动输入名字"));
        }
        else
        {
            ipf_name.text = checksum;
        }
    }

    /// <summary>
    /// Sends "occupation:sex:language" under CMD_SPR_RANDOM_ROLENAME. The five listed languages map
    /// to codes 1 to 5 and anything else falls back to 1; for example occupation 1, sex 0 with
    /// English sends "1:0:4".
    /// </summary>
    void Request_RandomName()
    {
        int _lang = 1;
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                _lang = 1;
                break;
            case "ChineseTraditional":
                _lang = 2;
                break;
            case "Thai":
                _lang = 3;
                break;
            case "English":
                _lang = 4;
                break;
            case "Korean":
                _lang = 5;
                break;
            default:
                _lang = 1;
                break;
        }

        randomNamePressed = true;
        string m_occupation_modesex_language = string.Format("{0}:{1}:{2}", currentOccupation, currentModeSex, _lang);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, m_occupation_modesex_language, (int)TCPServerCmds.CMD_SPR_RANDOM_ROLENAME));
    }

    /// <summary>
    /// Resets both panels to transparent so MapLoad's switch back to alpha 1 shows them on the next
    /// entry, shortens the idle countdown to 3 s, and hides the manager's born effect when a
    /// manager exists.
    /// </summary>
    private void OnDisable()
    {
        canvasG_left.alpha = 0f;
        canvasG_right.alpha = 0f;
        timeToPlay = 3f;
        BlurScript.enabled = false;
        if (null != RoleCreateManager.mInstance)
        {
            RoleCreateManager.mInstance.HideBornEffect();
        }
    }

    /// <summary>
    /// Weighted name length: characters in U+4E00..U+9FBB (the CJK Unified Ideographs range) count
    /// 2, every other UTF-16 code unit counts 1. For "ab中" the result is 1 + 1 + 2 = 4.
    /// </summary>
    public static int JudeNameLengthByBytes(string str)
    {
        int length = 0;
        char[] chars = str.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i] >= 19968 && chars[i] <= 40891)
            {
                length += 2;
            }
            else
            {
                length++;
            }
        }

        return length;
    }

    /// <summary>
    /// End-of-edit length check with two rules. English, Thai and Korean use the weighted length
    /// from JudeNameLengthByBytes and only show the tip above 14, keeping the text. Other languages
    /// trim from the end until the UTF-16 byte count is at most 14: "abcdefghi" (18 bytes) becomes
    /// "abcdefg", and the tip is shown because the text changed.
    /// </summary>
    private void CheckInputLength(string s)
    {
        string language = GameGlobal.currentLanguage;
        if (language == "English" || language == "Thai" || language == "Korean")
        {
            if (JudeNameLengthByBytes(s) > 14)
            {
                tipText.text = GameGlobal.GetLang("取名须为2～7个字符，请道友重新输入。\n可使用您最难忘的网名，重温那份感动。");
                EmptyTipsPanel.SetActive(true);
                img_playAni.SetActive(false);
                ipf_name.text = s;
            }

            return;
        }

        string original = s;
        // Encoding.Unicode counts 2 bytes per UTF-16 code unit, so each pass removes one code unit
        // until at most 7 remain.
        while (System.Text.Encoding.Unicode.GetByteCount(s) > 14)
        {
            s = s.Substring(0, s.Length - 1);
        }

        if (original != s)
        {
            tipText.text = GameGlobal.GetLang("取名须为2～7个字符，请道友重新输入。\n可使用您最难忘的网名，重温那份感动。");
            EmptyTipsPanel.SetActive(true);
            img_playAni.SetActive(false);
            ipf_name.text = s;
        }
    }

    /// <summary>
    /// View entry. Records creatCDtime so the back button stays blocked for the manager's CDTime
    /// after entering, turns on hard shadows (btnEnterCallBack turns them off), hides the main
    /// camera and starts the Spine intro. playAnimation schedules SpineCom at 0.8 s and SpineOver
    /// at 1 s, so the hero buttons are released from the Spine bones before MapLoad picks the first
    /// hero. Ends by reporting an EnterCreatRoleView hit point.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        RoleCreateManager.mInstance.creatCDtime = Time.realtimeSinceStartup;
        QualitySettings.shadows = ShadowQuality.HardOnly;
        base.OnEnter(context);

        if (GameGlobal.MainCamera != null)
        {
            GameGlobal.MainCamera.gameObject.SetActive(false);
        }

        HintMsgView.ResetNotice();

        // Drag callbacks are installed only when none exist, so repeated entries do not replace
        // them; they pause the model's spin control while the hero list is dragged and resume it
        // afterwards, reading oldRole at call time.
        if (null == transform.Find("left/Mask/MoveImage/").GetComponent<UICreateRoleMoveTool2>().beginDrag)
            transform.Find("left/Mask/MoveImage/").GetComponent<UICreateRoleMoveTool2>().beginDrag = () =>
            {
                if (null != oldRole)
                {
                    if (oldRole.GetComponent<SpinCtrl>() != null)
                        oldRole.GetComponent<SpinCtrl>().enabled = false;
                }
            };

        if (null == transform.Find("left/Mask/MoveImage/").GetComponent<UICreateRoleMoveTool2>().endDrag)
            transform.Find("left/Mask/MoveImage/").GetComponent<UICreateRoleMoveTool2>().endDrag = () =>
            {
                if (null != oldRole)
                {
                    if (oldRole.GetComponent<SpinCtrl>() != null)
                        oldRole.GetComponent<SpinCtrl>().enabled = true;
                }
            };

        // The context passed in is expected to be a RoleCreatorContext.
        bHasRole = (context as RoleCreatorContext).bHasRole;
        btn_create.enabled = true;
        btn_create.GetComponent<ButtonScale>().enabled = true;

        // Forces the first heroBtnClicked after entry past its same-selection early return.
        btnIndex = -1;

        if (SpineAnimator != null)
        {
            SpineAnimator.Play(true);
        }

        GlobalMethod.PlayUISound("chuangjuemianban", "ui");

        playAnimation();
        Invoke("SpineOver", 1f);

        List<NKBaseSDK.MessageContent> list_bifrostCharacterID = new List<NKBaseSDK.MessageContent>();
        NKBaseSDK.MessageContent mc_bifrostCharacterID = new NKBaseSDK.MessageContent("EnterCreatRoleView",
            "EnterCreatRoleView");
        list_bifrostCharacterID.Add(mc_bifrostCharacterID);
        NKBaseSDK.HitPoint("EnterCreatRoleView", list_bifrostCharacterID);
    }

    /// <summary>
    /// Runs once, one second after OnEnter; CancelInvoke clears any other pending SpineOver calls.
    /// </summary>
    private void SpineOver()
    {
        MapLoad();
        CancelInvoke("SpineOver");
    }

    /// <summary>
    /// Chooses the opening selection and reveals the UI. The occupation comes from
    /// RoleSelectorView.defaultOccups or, when that is -1, a random 0 to 3; sex is random 0 or 1.
    /// heroBtnClicked then runs with isChangOcc true, which forces male for occupations 0 and 2 and
    /// female for 1 and 3, so the toggle images below are set from the sex after that call. A
    /// one-shot NKTimer enables the sex buttons one second later.
    /// </summary>
    private void MapLoad()
    {
        IsSceneLoadCompleted = true;


        int defaultOccups = RoleSelectorView.defaultOccups;
        if (defaultOccups == -1)
        {
            defaultOccups = getFirstBeCreateOccupation();
        }

        // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1.
        int m_modeSexIndex = UnityEngine.Random.Range(0, 2);

        currentOccupation = defaultOccups;
        // Assigned before the name box is cleared, so if text remains from a previous visit and
        // the sex differs, the setter requests a random name.
        currentModeSex = m_modeSexIndex;
        oldModeSex = m_modeSexIndex;
        randomNamePressed = false;
        ipf_name.text = string.Empty;

        setSexButtonStation();

        // oldModeSex equals currentModeSex here, but btnIndex is -1 from OnEnter, so this call
        // goes on to load the model.
        heroBtnClicked(currentOccupation, true);

        if (currentModeSex == 0)
        {
            maleAction.transform.Find("Image").gameObject.SetActive(true);
            femaleAction.transform.Find("Image").gameObject.SetActive(false);
        }
        else
        {
            maleAction.transform.Find("Image").gameObject.SetActive(false);
            femaleAction.transform.Find("Image").gameObject.SetActive(true);
        }


        if (GlobalMethod.EnvCharacterTran != null)
        {
            GlobalMethod.SetEnvCharacterParam(new Vector3(4.5f, -158f, 2.75f));
        }

        ResetCreateBtn();
        canvasG_left.alpha = 1f;
        canvasG_right.alpha = 1f;

        // The timer disposes itself on its first tick, so the handler runs once; the null checks
        // cover the buttons being gone by then.
        var Timer = new NKTimer("OpenBtnEnableTime");
        Timer.Interval = TimeSpan.FromSeconds(1);
        Timer.Tick += delegate (object sender, EventArgs args)
        {
            Timer.Dispose();
            Timer = null;
            if (null != maleAction)
                maleAction.interactable = true;
            if (null != femaleAction)
                femaleAction.interactable = true;
        };
        Timer.Start();
    }

    /// <summary>
    /// Shows the scroll hints for the hero list: the up hint hides only while button 2 sits at x
    /// &gt; 50 and y &lt; 200, the down hint only while button 4 sits at x &gt; 50 and y &gt; -156,
    /// both in anchored coordinates.
    /// </summary>
    internal void HandleMoveTip()
    {
        if (btn_heros[2].GetComponent<RectTransform>().anchoredPosition3D.x > 50
            && btn_heros[2].GetComponent<RectTransform>().anchoredPosition3D.y < 200
            )
            moveUpTip.SetActive(false);
        else
            moveUpTip.SetActive(true);

        if (btn_heros[4].GetComponent<RectTransform>().anchoredPosition3D.x > 50
            && btn_heros[4].GetComponent<RectTransform>().anchoredPosition3D.y > -156)
            moveDownTip.SetActive(false);
        else
            moveDownTip.SetActive(true);
    }

    /// <summary>
    /// Asset-load callback that fills the environment light's cubemaps: the diffuse path sets
    /// DiffuseCube, the specular path sets SpecularCube, and any other path is ignored.
    /// GlobalMethod.EnvCharacterTran must carry a RenderEnvManager when a matching path arrives.
    /// </summary>
    public void LoadCubeMapDoneCallBack(MeltaZoLoadAysnReq req)
    {
        if (req.m_path == "Contents/Character/IBL/DayLight_General_DIFF")
        {
            var envLight =
                GlobalMethod.EnvCharacterTran.GetComponent<RenderEnvManager>();
            envLight.DiffuseCube = req.m_loadObj as Texture;
        }
        else if (req.m_path == "Contents/Character/IBL/DayLight_SPEC")
        {
            var envLight =
                GlobalMethod.EnvCharacterTran.GetComponent<RenderEnvManager>();
            envLight.SpecularCube = req.m_loadObj as Texture;
        }
    }


    /// <summary>
    /// Plays both sex-toggle rotation tweens backwards and schedules SpineCom 0.8 s later.
    /// </summary>
    private void playAnimation()
    {
        Invoke("SpineCom", 0.8f);

        tweenRotateLeft.PlayBack();
        tweenRotateRight.PlayBack();
    }

    /// <summary>
    /// Removes the Spine bone followers from the hero buttons so they stop tracking the intro
    /// skeleton, hands the list to UICreateRoleMoveTool2.Start2, and enables the ability image's
    /// scale tween.
    /// </summary>
    private void SpineCom()
    {
        for (int i = 0; i < btn_heros.Length; i++)
        {
            var btn_bone = btn_heros[i].GetComponent<Spine.Unity.BoneFollowerGraphic>();
            if (null != btn_bone)
                Destroy(btn_bone);
        }

        transform.Find("left/Mask/MoveImage/").GetComponent<UICreateRoleMoveTool2>().Start2();
        tweenScl.enabled = true;
        CancelInvoke("SpineCom");
    }

    private void initCameraDataAll()
    {
    }

    /// <summary>
    /// Overwrites position and rotation on every existing keyframe, keeping each frameTime.
    /// </summary>
    private void initCameraData(CameraAnimData[] cameraData, Vector3 cameraPos, Vector3 cameraRot)
    {
        for (int i = 0; i < cameraData.Length; i++)
        {
            cameraData[i].cameraPos = cameraPos;
            cameraData[i].cameraRot = cameraRot;
        }
    }

    /// <summary>
    /// Allocates a new track of the given length with every cameraPos set; frameTime and cameraRot
    /// stay at their zero defaults.
    /// </summary>
    private void initCameraData(out CameraAnimData[] cameraData, int length, Vector3 cameraPos)
    {
        cameraData = new CameraAnimData[length];
        for (int i = 0; i < length; i++)
        {
            cameraData[i].cameraPos = cameraPos;
        }
    }

    void setSexButtonStation()
    {
        if (currentModeSex == 0)
        {
        }
    }

    /// <summary>
    /// Hides the model while another view covers this one; OnResume shows it again.
    /// </summary>
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        if (oldRole != null)
        {
            oldRole.SetActive(false);
        }

        BlurScript.enabled = false;
    }

    /// <summary>
    /// Restores the model and environment parameters. With isUseNewLoad, when neither a loader
    /// object nor a RoleCreateManager exists, it creates a ChuanJueLoad whose completion callback
    /// marks the scene loaded and hands the loader to the manager, which must exist by the time
    /// that callback runs. An existing manager marks the scene loaded at once.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        if (oldRole != null)
        {
            oldRole.SetActive(true);
        }

        if (GlobalMethod.EnvCharacterTran != null)
        {
            GlobalMethod.SetEnvCharacterParam(new Vector3(4.5f, -158f, 2.75f));
        }

        if (isUseNewLoad)
        {
            if (null == mapLoadObj && null == RoleCreateManager.mInstance)
            {
                IsSceneLoadCompleted = false;
                mapLoadObj = new GameObject();
                var cj = mapLoadObj.AddComponent<ChuanJueLoad>();
                cj.CalbackCom = () =>
                {
                    IsSceneLoadCompleted = true;
                    RoleCreateManager.mInstance.cjLoad = cj;
                };
            }

            if (null != RoleCreateManager.mInstance)
            {
                IsSceneLoadCompleted = true;
            }
        }
    }

    /// <summary>
    /// Destroys the displayed model on exit; Unity's Destroy takes effect at the end of the frame.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        if (oldRole != null)
        {
            Destroy(oldRole);
        }

        BlurScript.enabled = false;
    }

    /// <summary>
    /// Applies a 60-degree field of view and skybox clearing to the main camera.
    /// </summary>
    public void setCameraAfterSceneLoaded()
    {
        GameGlobal.MainCamera.fieldOfView = 60;
        GameGlobal.MainCamera.clearFlags = CameraClearFlags.Skybox;
    }

    /// <summary>
    /// Destroys the model together with the view.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (oldRole != null)
        {
            Destroy(oldRole);
        }

        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
    }

    public float timer;
    private TweenRotate tweenRotateLeft;
    private TweenRotate tweenRotateRight;
    private ScaleTween tweenScl;

    public Vector3 oldCameraPos = Vector3.zero;
    public Vector3 oldCameraRotation = Vector3.zero;
    private float preY = 0;

    public GameObject oldRole;

    private void stopLock()
    {
        obj_lock_1.SetActive(true);
        obj_lock_2.SetActive(false);
    }

    /// <summary>
    /// On resume, -1 makes the next Update restamp the keep-alive tick with the current time, so
    /// time spent paused is not counted toward the 10-second logout check.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            RoleSelectorView.lastReceiveKeepAliveTick = -1;
        }
    }

    /// <summary>
    /// Per-frame work in three parts: login keep-alive, the model's spin control, and the idle
    /// countdown, which only runs for occupations 0 to 2.
    /// </summary>
    private void Update()
    {
        // The interval counter is static on RoleSelectorView, so it carries over between the
        // selection and creation screens.
        RoleSelectorView.keepAliveNow += Time.deltaTime;
        if (RoleSelectorView.keepAliveNow > RoleSelectorView.keepAliveInterval)
        {
            RoleSelectorView.keepAliveNow = 0;

            GameNetworkManager.LoginKeepAlive();
        }

        // Tick values are milliseconds, since DateTime ticks are 100 ns and are divided by 10000.
        // A value of 0 or less is restamped with now.
        if (RoleSelectorView.lastReceiveKeepAliveTick <= 0)
        {
            DateTime dt_before = DateTime.Now;
            RoleSelectorView.lastReceiveKeepAliveTick = dt_before.Ticks / 10000;
        }
        else if (RoleSelectorView.lastReceiveKeepAliveTick > 0)
        {
            // Goes back to login when the stored tick is more than 10000 ms, 10 seconds, older
            // than now; a stamp of 50000 ms triggers once now passes 60000 ms.
            if (RoleSelectorView.lastReceiveKeepAliveTick < DateTime.Now.Ticks / 10000 - 10000)
            {
                GameSceneNode.Instance.BackToLogin();
            }
        }

        // The model can be spun only while its Crelax clip is not playing.
        if (_the3DGameObject)
        {
            var anim = _the3DGameObject.GetComponent<Animation>();
            if (anim != null)
            {
                if (!anim.IsPlaying("Crelax"))
                {
                    _the3DGameObject.GetComponent<SpinCtrl>().enabled = true;
                }
                else
                {
                    _the3DGameObject.GetComponent<SpinCtrl>().enabled = false;
                }
            }
        }

        // Occupations 3 and 4 have no skill panel, so the idle countdown stops here.
        if (currentOccupation > 2)
        {
            return;
        }

        // Any touch or held left mouse button restarts the idle countdown at 3 seconds on every
        // frame it lasts.
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            timeToPlay = 3f;
        }

        // While time remains IsAutoPlay is cleared; PlayDisplay sets it again when it plays a
        // clip.
        timeToPlay -= Time.deltaTime;
        if (timeToPlay > 0)
        {
            IsAutoPlay = false;
        }
    }

    private int skillIndex = 0;
    public bool IsAutoPlay = false;
    private float animSpaceTimer = 0f;

    /// <summary>
    /// Plays the next skill in a fixed cycle: skillIndex 0, 1, 2, 3 give Skill1, Skill2, Skill3,
    /// Skill1. Spin is disabled, and when the model has an Animation the countdown becomes the clip
    /// length plus 3 seconds (a 2.5 s clip gives 5.5 s) before PlaySkillAni runs; a missing clip
    /// counts as length 0.
    /// </summary>
    private void PlayDisplay()
    {
        IsAutoPlay = true;
        string skillname = "Skill" + (skillIndex % 3 + 1);

        if (null != oldRole)
        {
            if (oldRole.GetComponent<SpinCtrl>() != null)
                oldRole.GetComponent<SpinCtrl>().enabled = false;
        }


        if (_the3DGameObject != null)
        {
            var anim = _the3DGameObject.GetComponent<Animation>();
            if (anim != null)
            {
                float skillAniTime = 0;
                if (anim[skillname] != null)
                {
                    skillAniTime = anim[skillname].length;
                }

                skillIndex += 1;
                timeToPlay = skillAniTime + 3;
                PlaySkillAni(skillname);
            }
        }
    }

    /// <summary>
    /// Shared cooldown for hero and sex changes. Only accepted calls restamp tempRecordTime, so
    /// rejected taps do not extend the wait: with CDtime 0.75, a change at 10.0 s blocks a tap at
    /// 10.5 s and accepts one at 10.8 s. The busy hint appears only once a model is loaded.
    /// </summary>
    private bool isCanChange()
    {
        float delta = Time.realtimeSinceStartup - tempRecordTime;
        if (delta < CDtime)
        {
            if (_the3DGameObject != null && oldRole != null)
            {
                HintMsgView.Hint(GameGlobal.GetLang("操作频繁，请稍后再试！"));
            }

            return false;
        }

        tempRecordTime = Time.realtimeSinceStartup;
        return true;
    }

    /// <summary>
    /// Applies a hero selection and starts loading its model. It returns early when both the hero
    /// index and the sex match the last completed selection. Otherwise it updates icons and raycast
    /// targets, stops the voice, and per hero sets sex, panels and a voice clip before calling
    /// LoadRoleRes. isChangOcc true means the hero itself changed; heroes 1 and 2 then take a fixed
    /// sex, while heroes 0 and 3 always do.
    /// </summary>
    private void heroBtnClicked(int i, bool isChangOcc = false)
    {
        if (currentModeSex == oldModeSex && btnIndex == i)
            return;
        btnIndex = i; //横向导航索引
        setPlayerIcon(i);
        btn_lock.gameObject.SetActive(false);
        if (null != roleAudio)
            roleAudio.Stop();

        //随机播放表现乐曲
        int ramdomClip = 0;
        if (maleBtnImage.color != Color.white)
            maleBtnImage.color = Color.white;

        string spineLoginPath = "SpineLogin";

        string prefabName;
        // Voice clips are picked at random: Range(0, 3) gives indices 0 to 2 for female and
        // Range(3, 6) gives 3 to 5 for male, so each voice array needs six entries.
        switch (i)
        {
            case 0:
                currentModeSex = 0;

                femaleAction.transform.Find("Image").gameObject.SetActive(false);
                maleAction.transform.Find("Image").gameObject.SetActive(true);

                oldModeSex = 0;
                if (currentModeSex == 1)
                {
                    ramdomClip = UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    ramdomClip = UnityEngine.Random.Range(3, 6);
                }

                obj_skill.SetActive(true);
                obj_comingSoon.SetActive(false);
                prefabName = DataTableManager.Get<ConfigRoleInfo>().GetNode(i).Occupation;
                EventPlay();
                if (null != roleAudio)
                    roleAudio.PlayOneShot(zsClip[ramdomClip]);
                break;
            case 1:
                // Only a real hero change forces female here; a reload from a sex toggle keeps the
                // chosen sex.
                if (isChangOcc)
                {
                    currentModeSex = 1;

                    maleAction.transform.Find("Image").gameObject.SetActive(false);
                    femaleAction.transform.Find("Image").gameObject.SetActive(true);
                    oldModeSex = 1;
                }

                if (currentModeSex == 1)
                {
                    ramdomClip = UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    ramdomClip = UnityEngine.Random.Range(3, 6);
                }

                obj_skill.SetActive(true);
                obj_comingSoon.SetActive(false);
                prefabName = DataTableManager.Get<ConfigRoleInfo>().GetNode(i).Occupation;
                EventPlay();
                if (null != roleAudio)
                    roleAudio.PlayOneShot(fsClip[ramdomClip]);
                break;
            case 2:
                if (isChangOcc)
                {
                    currentModeSex = 0;

                    femaleAction.transform.Find("Image").gameObject.SetActive(false);
                    maleAction.transform.Find("Image").gameObject.SetActive(true);
                    oldModeSex = 0;
                }

                if (currentModeSex == 1)
                {
                    ramdomClip = UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    ramdomClip = UnityEngine.Random.Range(3, 6);
                }

                obj_skill.SetActive(true);
                obj_comingSoon.SetActive(false);
                prefabName = DataTableManager.Get<ConfigRoleInfo>().GetNode(i).Occupation;
                EventPlay();
                if (null != roleAudio)
                    roleAudio.PlayOneShot(psClip[ramdomClip]);
                break;
            case 3:
                currentModeSex = 1;

                maleAction.transform.Find("Image").gameObject.SetActive(false);
                femaleAction.transform.Find("Image").gameObject.SetActive(true);
                oldModeSex = 1;
                if (currentModeSex == 1)
                {
                    ramdomClip = UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    ramdomClip = UnityEngine.Random.Range(3, 6);
                }

                obj_skill.SetActive(false);
                obj_comingSoon.SetActive(false);


                // Dims the male toggle image while hero 3 is shown; the next heroBtnClicked
                // restores white.
                maleBtnImage.color = new Color(.8f, .8f, .8f, .5f);
                prefabName = DataTableManager.Get<ConfigRoleInfo>().GetNode(i).Occupation;
                EventPlay();
                if (null != roleAudio)
                    roleAudio.PlayOneShot(zlClip[ramdomClip]);
                break;
            // The locked hero: the voice stops, the coming-soon panel and lock overlay appear, and
            // the placeholder sprites are loaded here as well as in RoleLoaderComplete.
            case 4:

                obj_skill.SetActive(false);
                obj_comingSoon.SetActive(true);

                btn_lock.gameObject.SetActive(true);
                obj_lock_1.SetActive(true);
                obj_lock_2.SetActive(false);
                prefabName = DataTableManager.Get<ConfigRoleInfo>().GetNode(i).Occupation;
                LanguagesManager.Instance.OnLoadSprite(img_ability, spineLoginPath, "weikaiqi_shux");
                LanguagesManager.Instance.OnLoadSprite(titleImage, spineLoginPath, "ctbt-zi-icon");
                LanguagesManager.Instance.OnLoadSprite(desImage, spineLoginPath, "ctbt-5");
                EventPlay();
                if (null != roleAudio)
                    roleAudio.Stop();
                break;
            // Indices outside 0 to 4 return before any model load.
            default:
                return;
        }

        LoadRoleRes(isChangOcc);
    }

    /// <summary>
    /// Makes only the selected hero icon opaque (alpha 1) and every other icon fully transparent
    /// (alpha 0).
    /// </summary>
    void sethight(int index)
    {
        for (int i = 0; i < btn_herosIcon.Length; i++)
        {
            if (i == index)
            {
                btn_herosIcon[i].color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                btn_herosIcon[i].color = new Color(1f, 1f, 1f, 0f);
            }
        }
    }

    /// <summary>
    /// Stores the index as currentOccupation, restarts the idle countdown at 3 s, and turns off
    /// raycasts on the selected button only, so tapping the current hero again does nothing while
    /// the others stay clickable.
    /// </summary>
    void setPlayerIcon(int index)
    {
        if (index == 3
            && currentOccupation != 3)
        {
            currentOccupation = 3;
        }
        else if (index == 4
                 && currentOccupation != 4)
        {
            currentOccupation = 4;
        }

        currentOccupation = index;
        timeToPlay = 3f;
        if (index < 5)
        {
            if (currentModeSex == 0)
            {
                //male
                btn_heros[index].image.raycastTarget = false;
            }
            else
            {
                //female
                btn_heros[index].image.raycastTarget = false;
            }

            for (int i = 0; i < 5; i++)
            {
                if (index != i)
                {
                    btn_heros[i].image.raycastTarget = true;
                }
            }
        }

        sethight(index);
    }

    void BtnRoleSkill(RoleActionPlayer roleaction)
    {
    }

    void PlaySkillAni2()
    {
        PlaySkillAni(skillnameTemp);
    }

    /// <summary>
    /// Plays a skill with its camera track for occupations 0 to 2: a move sequence and a rotate
    /// sequence are built from the same keyframe array so position and rotation advance in step,
    /// then the model cross-fades into the skill over 0.1 s with Cstand queued after it. For
    /// occupation 0, Skill1 uses the ZSManAdmission track. MainCam is first taken from the
    /// manager's art camera; other occupations do nothing.
    /// </summary>
    public void PlayCamAinmm(string skillid)
    {
        MainCam = RoleCreateManager.mInstance.artCamera.transform;

        switch (currentOccupation)
        {
            case 0:
                if (skillid == "Skill1")
                {
                    var sqe_move = DOTween.Sequence();

                    foreach (var item in ZSManAdmission)
                    {
                        sqe_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_rotate = DOTween.Sequence();

                    foreach (var item in ZSManAdmission)
                    {
                        sqe_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                    anim.CrossFade(skillid, .1f);
                    anim.CrossFadeQueued("Cstand");
                }
                else if (skillid == "Skill2")
                {
                    var sqe_move = DOTween.Sequence();
                    foreach (var item in ZSSkill2)
                    {
                        sqe_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_rotate = DOTween.Sequence();
                    foreach (var item in ZSSkill2)
                    {
                        sqe_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                    anim.CrossFade(skillid, .1f);
                    anim.CrossFadeQueued("Cstand");
                }
                else
                {
                    var sqe_move = DOTween.Sequence();
                    foreach (var item in ZSSkill3)
                    {
                        sqe_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_rotate = DOTween.Sequence();
                    foreach (var item in ZSSkill3)
                    {
                        sqe_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                    anim.CrossFade(skillid, .1f);
                    anim.CrossFadeQueued("Cstand");
                }

                break;

            case 1:
                if (skillid == "Skill1")
                {
                    var sqe_move = DOTween.Sequence();
                    foreach (var item in FSSkill1)
                    {
                        sqe_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_rotate = DOTween.Sequence();
                    foreach (var item in FSSkill1)
                    {
                        sqe_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                    anim.CrossFade(skillid, .1f);
                    anim.CrossFadeQueued("Cstand");
                }
                else if (skillid == "Skill2")
                {
                    var sqe_move = DOTween.Sequence();
                    foreach (var item in FSSkill2)
                    {
                        sqe_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_rotate = DOTween.Sequence();
                    foreach (var item in FSSkill2)
                    {
                        sqe_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                    anim.CrossFade(skillid, .1f);
                    anim.CrossFadeQueued("Cstand");
                }
                else
                {
                    var sqe_move = DOTween.Sequence();
                    foreach (var item in FSSkill3)
                    {
                        sqe_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_rotate = DOTween.Sequence();
                    foreach (var item in FSSkill3)
                    {
                        sqe_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                    anim.CrossFade(skillid, .1f);
                    anim.CrossFadeQueued("Cstand");
                }

                break;
            case 2:
                if (skillid == "Skill1")
                {
                    var sqe_move = DOTween.Sequence();

                    foreach (var item in CKSkill1)
                    {
                        sqe_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_rotate = DOTween.Sequence();

                    foreach (var item in CKSkill1)
                    {
                        sqe_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                    anim.CrossFade(skillid, .1f);
                    anim.CrossFadeQueued("Cstand");
                }
                else if (skillid == "Skill2")
                {
                    var sqe_move = DOTween.Sequence();
                    foreach (var item in CKSkill2)
                    {
                        sqe_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_rotate = DOTween.Sequence();
                    foreach (var item in CKSkill2)
                    {
                        sqe_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                    anim.CrossFade(skillid, .1f);
                    anim.CrossFadeQueued("Cstand");
                }
                else
                {
                    var sqe_move = DOTween.Sequence();
                    foreach (var item in CKSkill3)
                    {
                        sqe_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_rotate = DOTween.Sequence();
                    foreach (var item in CKSkill3)
                    {
                        sqe_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                    anim.CrossFade(skillid, .1f);
                    anim.CrossFadeQueued("Cstand");
                }

                break;
        }
    }

    /// <summary>
    /// Returns the camera track duration for a skill of the current occupation; any name other than
    /// Skill1 or Skill2 counts as Skill3, and any occupation other than 0 or 1 uses the CK tracks.
    /// </summary>
    public float PlayCamAinm(string name)
    {
        if (currentOccupation == 0)
        {
            if (name == "Skill1")
            {
                return GetDealTime(ZSSkill1);
            }
            else if (name == "Skill2")
            {
                return GetDealTime(ZSSkill2);
            }
            else
            {
                return GetDealTime(ZSSkill3);
            }
        }
        else if (currentOccupation == 1)
        {
            if (name == "Skill1")
            {
                return GetDealTime(FSSkill1);
            }
            else if (name == "Skill2")
            {
                return GetDealTime(FSSkill2);
            }
            else
            {
                return GetDealTime(FSSkill3);
            }
        }
        else
        {
            if (name == "Skill1")
            {
                return GetDealTime(CKSkill1);
            }
            else if (name == "Skill2")
            {
                return GetDealTime(CKSkill2);
            }
            else
            {
                return GetDealTime(CKSkill3);
            }
        }
    }

    /// <summary>
    /// Sum of frameTime over the track: keyframes of 0.5, 1.0 and 0.3 s give 1.8 s, and an empty
    /// array gives 0.
    /// </summary>
    public float GetDealTime(CameraAnimData[] cam)
    {
        float time = 0;
        foreach (var item in cam)
        {
            time += item.frameTime;
        }

        return time;
    }

    /// <summary>
    /// Plays the skill sound found by occupation index plus skill name, then, when a model is
    /// loaded, resets its rotation to originalRot, blocks the create button and disables spin; when
    /// the clip exists, ResetButton runs at its length plus 0.5 s.
    /// </summary>
    private void PlaySkillAni(string skillName)
    {
        string skillUrl = currentOccupation + skillName;

        if (skillAudiodDic.ContainsKey(skillUrl))
            GlobalMethod.PlayUISound(skillAudiodDic[skillUrl], "skill");

        if (null == _the3DGameObject)
        {
            return;
        }

        _the3DGameObject.transform.localEulerAngles = originalRot;

        btn_create.interactable = false;

        var anim = _the3DGameObject.GetComponent<Animation>();
        var cameraObj = RoleCreateManager.mInstance.artCamera;
        float skillAniTime = 0;

        if (null != oldRole.GetComponent<SpinCtrl>())
            oldRole.GetComponent<SpinCtrl>().enabled = false;

        if (anim[skillName] != null)
        {
            skillAniTime = anim[skillName].length;
        }
        else
        {
            return;
        }

        Invoke("ResetButton", skillAniTime + .5f);
    }

    /// <summary>
    /// Re-enables the hero, back, create and sex buttons, turns spin back on, and cancels any
    /// further queued ResetButton calls.
    /// </summary>
    public void ResetButton()
    {
        for (int i = 0; i < btn_heros.Length; i++)
        {
            btn_heros[i].interactable = true;
        }

        btn_back.interactable = true;
        btn_create.interactable = true;


        maleAction.interactable = true;
        femaleAction.interactable = true;

        if (null != oldRole && null != oldRole.GetComponent<SpinCtrl>())
            oldRole.GetComponent<SpinCtrl>().enabled = true;

        CancelInvoke("ResetButton");
    }


    private void EventPlay()
    {
        SelfAudio.PlayOneShot(FireClip);
    }


    /// <summary>
    /// Dice button: ignored while a request is pending; otherwise it resets the dice transform and
    /// sends the request.
    /// </summary>
    private void btnRandomNameCallback()
    {
        if (!iscanclick)
            return;
        GlobalMethod.PlayUISound("ui_6", "ui");
        iscanclick = false;
        // Clears any scale or rotation left by the NameChange jiggle before requesting.
        btn_randomName.transform.localScale = Vector3.one;
        btn_randomName.transform.localRotation = Quaternion.identity;
        Request_RandomName();
        btn_randomName.GetComponent<AudioSource>().Play();
    }

    void SetRandomPreName(string s)
    {
        ipf_name.text = s;
    }

    /// <summary>
    /// Dice jiggle of about 0.45 s built from LeanTweens: grow to 1.6x and tilt 10 degrees, tilt to
    /// -10 and shrink back, then level at 0; motion blur is on for the first 0.25 s and the dice
    /// sound stops at the end.
    /// </summary>
    private IEnumerator NameChange()
    {
        LeanTween
            .scale(btn_randomName.gameObject, Vector3.one * 1.6f, .1f)
            .setUseEstimatedTime(true);
        LeanTween
            .rotateZ(btn_randomName.gameObject, 10f, .1f)
            .setUseEstimatedTime(true);
        BlurScript.enabled = true;
        btn_randomName.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(.15f);

        LeanTween
            .rotateZ(btn_randomName.gameObject, -10f, .15f)
            .setUseEstimatedTime(true);
        LeanTween
            .scale(btn_randomName.gameObject, Vector3.one, .1f)
            .setUseEstimatedTime(true);
        yield return new WaitForSeconds(.1f);

        LeanTween
            .rotateZ(btn_randomName.gameObject, 0, .1f)
            .setUseEstimatedTime(true);
        BlurScript.enabled = false;
        yield return new WaitForSeconds(.2f);
        btn_randomName.GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Back button, rate-limited by the manager's creatCDtime and CDTime, which OnEnter also
    /// stamps. With an existing role it returns to the selector and destroys the model and the art
    /// model's children; otherwise it closes the CG, resets the connection, sets login verification
    /// state 1, closes both role views, pushes the login view and loads the empty scene.
    /// </summary>
    private void btnBackCallBack()
    {
        if (null != RoleCreateManager.mInstance)
        {
            if (Time.realtimeSinceStartup - RoleCreateManager.mInstance.creatCDtime <
                RoleCreateManager.mInstance.CDTime)
            {
                return;
            }

            RoleCreateManager.mInstance.creatCDtime = Time.realtimeSinceStartup;
        }

        if (bHasRole == true)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            UISystem.CloseView(UIType.RoleCreator);

            UISystem.Push(new RoleSelectorContext());

            if (null != oldRole)
            {
                DestroyImmediate(oldRole);
            }

            if (null != RoleCreateManager.mInstance)
            {
                for (int i = 0; i < RoleCreateManager.mInstance.artModel.transform.childCount; i++)
                {
                    DestroyImmediate(RoleCreateManager.mInstance.artModel.transform.GetChild(i)
                        .gameObject);
                }
            }
        }
        else
        {
            PlayCGManager.Instance.CloseCG();
            GlobalMethod.PlayUISound("ui_4", "ui");
            GameNetworkManager.bRoleInGame = false;
            GameGlobal.loginVerifyState = 1;
            GameNetworkManager.ResetConnection();

            UISystem.CloseView(UIType.RoleCreator);
            UISystem.CloseView(UIType.RoleSelector);

            UISystem.Push(new LoginContext());
            SceneManager.LoadSceneAsync("empty");
        }
    }

    public void btnPlayAniUp()
    {
    }

    void PlayEffect()
    {
        var lingerGo = _the3DGameObject.transform.Find("effect");
        if (lingerGo != null)
        {
            lingerGo.gameObject.SetActive(false);
            lingerGo.gameObject.SetActive(true);
        }
    }

    public void btnPlayAniDown()
    {
        if (null != oldRole)
            preY = oldRole.transform.localEulerAngles.y;
    }

    /// <summary>
    /// Create button. Checks run in order: locked occupation, empty name, replace filter (which
    /// also clears the box), then per-character rules. On success it sends CreateRole and disables
    /// the button until ResetCreateBtn re-enables it.
    /// </summary>
    private void btnEnterCallBack()
    {
        GlobalMethod.PlayUISound("wanchengchuangjian", "ui");
        PlayCGManager.Instance.CloseCG();
        // Occupation 4 cannot be created; occupations 0 to 3 pass this check.
        if (currentOccupation >= 4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("角色暂未开放,敬请期待"));
            return;
        }

        if (!IsNameValid())
        {
            return;
        }

        // Names caught by the replace filter are cleared so a new one has to be entered.
        uint isContainReplace = GlobalMethod.IncludeReplaceFilterFileds(ipf_name.text) ? 1u : 0u;

        if (isContainReplace > 0)
        {
            ipf_name.text = string.Empty;
            tipText.text = GameGlobal.GetLang("该名字含敏感内容，请道友重新输入。");
            EmptyTipsPanel.SetActive(true);
            img_playAni.SetActive(false);
            return;
        }

        List<char> lstIllegalCharactors = new List<char>
        {
            '，',
            '。',
            '！',
            '？',
            '“',
            '”',
            '‘',
            '’',
            '（',
            '）',
            '：',
            '【',
            '】',
            '{',
            '}',
            '《',
            '》',
            ' '
        };

        // Characters above 127 are allowed unless they are in the full-width punctuation list;
        // ASCII is limited to letters and digits. "Ab1" and "名字" pass, while "A_b" and "A b" fail
        // on the ASCII branch and "名，字" fails on the list.
        for (int i = 0; i < ipf_name.text.Length; i++)
        {
            int chart = ipf_name.text[i];

            bool isIllegal = lstIllegalCharactors.IndexOf(ipf_name.text[i]) >= 0;

            if (chart > 127)
            {
                if (isIllegal)
                {
                    tipText.text = GameGlobal.GetLang("该名字含非法字符，请道友重新输入。");
                    EmptyTipsPanel.SetActive(true);
                    img_playAni.SetActive(false);
                    return;
                }
            }
            else if ((chart >= 'a' && chart <= 'z') || (chart >= 'A' && chart <= 'Z') || (chart >= '0' && chart <= '9'))
            {
            }
            else
            {
                tipText.text = GameGlobal.GetLang("该名字含非法字符，请道友重新输入。");
                EmptyTipsPanel.SetActive(true);
                img_playAni.SetActive(false);
                return;
            }
        }

        // Server ID defaults to 1 when no game data exists.
        int serverId = 1;
        if (GameGlobal.Data != null)
        {
            serverId = GameGlobal.Data.GameServerID;
        }

        UserDataCapture.Instance.IsCreateRole = true;
            
        // True when the box differs from the last server-supplied name, for example after typing
        // or editing it.
        if (isRandomName != ipf_name.text)
        {
            MainGame.currentMainGame.isNeedRandomReality = true;
        }
        else
        {
            MainGame.currentMainGame.isNeedRandomReality = false;
        }
        // The name passed through StringTrim goes out with a "$NK" suffix, so "Hero" is sent as
        // "Hero$NK".
        GameNetworkManager.CreateRole(currentModeSex, currentOccupation,
            string.Format("{0}${1}", ipf_name.text.StringTrim(), "NK"), serverId, String.Empty, -1);

        // Disabled until ResetCreateBtn runs through the UI event or MapLoad; shadows turned on in
        // OnEnter are turned off here.
        btn_create.enabled = false;
        btn_create.GetComponent<ButtonScale>().enabled = false;
        QualitySettings.shadows = ShadowQuality.Disable;

        List<NKBaseSDK.MessageContent> list_bifrostCharacterID = new List<NKBaseSDK.MessageContent>();
        NKBaseSDK.MessageContent mc_bifrostCharacterID = new NKBaseSDK.MessageContent("CreatRole", "CreatRole");
        list_bifrostCharacterID.Add(mc_bifrostCharacterID);
        NKBaseSDK.HitPoint("CreatRole", list_bifrostCharacterID);

    }

    /// <summary>
    /// Same character rules as btnEnterCallBack, but the result is true when every character passes
    /// and false at the first failure; an empty string gives true.
    /// </summary>
    public bool IsContainIllegal(string content)
    {
        List<char> lstIllegalCharactors = new List<char>
        {
            '，',
            '。',
            '！',
            '？',
            '“',
            '”',
            '‘',
            '’',
            '（',
            '）',
            '：',
            '【',
            '】',
            '{',
            '}',
            '《',
            '》',
            ' '
        };

        for (int i = 0; i < content.Length; i++)
        {
            int chart = content[i];

            bool isIllegal = lstIllegalCharactors.IndexOf(content[i]) >= 0;

            if (chart > 127)
            {
                if (isIllegal)
                {
                    return false;
                }
            }
            else if ((chart >= 'a' && chart <= 'z') || (chart >= 'A' && chart <= 'Z') || (chart >= '0' && chart <= '9'))
            {
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Rejects only the empty name with the length tip; length itself is handled by
    /// CheckInputLength.
    /// </summary>
    bool IsNameValid()
    {
        string content = ipf_name.text;

        if (content == string.Empty)
        {
            tipText.text = GameGlobal.GetLang("取名须为2～7个字符，请道友重新输入。\n可使用您最难忘的网名，重温那份感动。");
            EmptyTipsPanel.SetActive(true);
            img_playAni.SetActive(false);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shows the model again and plays the manager's second effect for the current occupation, when
    /// a model exists.
    /// </summary>
    void CoolTimeEnd()
    {
        if (null != oldRole)
        {
            oldRole.SetActive(true);
            RoleCreateManager.mInstance.ShowEffect2(currentOccupation);
        }
    }

    /// <summary>
    /// Starts an asynchronous model load. The current model is destroyed and replaced by an empty
    /// GameObject named after the bundle, which the completion handler later destroys as oldRole.
    /// The bundle comes from the sex-specific array indexed by CalcOriginalOccupationID, and
    /// lastLoadRes remembers it so older completions are ignored. The occupation and isChangOcc
    /// travel with the request.
    /// </summary>
    void LoadRoleRes(bool isChangOcc)
    {
        if (null != oldRole)
        {
            Destroy(oldRole);
            oldRole = null;
        }

        var obj = new GameObject();
        string[] mang_res = new string[]
        {"zs_m.unity3d", "fs_m.unity3d", "gs_m.unity3d", "am.unity3d", "cw.unity3d"};

        string[] mang_w_res = new string[]
        {"zs_f.unity3d", "fs_f.unity3d", "gs_f.unity3d", "zl_f.unity3d", "cw.unity3d"};

        if (null != obj)
        {
            oldRole = obj;

            string _objName = string.Empty;
            if (currentModeSex == 0)
            {
                _objName = mang_res[GameGlobal.CalcOriginalOccupationID(currentOccupation)];
            }
            else
            {
                _objName = mang_w_res[GameGlobal.CalcOriginalOccupationID(currentOccupation)];
            }

            obj.gameObject.name = _objName;
            lastLoadRes = _objName;
            if (IsAndriodCache)
            {
                NKAssetBundleLoadMgr.Instance.OnRegistCallBack(
                    string.Format("gamemodels/npcparts/{0}", _objName),
                    RoleLoaderComplete,
                    currentOccupation,
                    isChangOcc,
                    null,
                    false);
            }
            else
            {
                NKAssetBundleLoadMgr.Instance.OnRegistCallBack(
                    string.Format("gamemodels/npcparts/{0}", _objName),
                    RoleLoaderComplete,
                    currentOccupation,
                    isChangOcc,
                    null,
                    true);
            }
        }
    }

    /// <summary>
    /// Builds the camera entrance only for occupation 0 male, from ZSManAdmission; other
    /// combinations do nothing.
    /// </summary>
    private void PlayAdmissionAnim()
    {
        MainCam = RoleCreateManager.mInstance.artCamera.transform;


        switch (currentOccupation)
        {
            case 0:
                if (currentModeSex == 0)
                {
                    var sqe_Man_move = DOTween.Sequence();
                    foreach (var item in ZSManAdmission)
                    {
                        sqe_Man_move.Append(MainCam.DOMove(item.cameraPos, item.frameTime));
                    }

                    var sqe_Man_rotate = DOTween.Sequence();
                    foreach (var item in ZSManAdmission)
                    {
                        sqe_Man_rotate.Append(MainCam.DORotate(item.cameraRot, item.frameTime));
                    }

                    var anim = _the3DGameObject.GetComponent<Animation>();
                }
                else if (currentModeSex == 1)
                {
                }

                break;
            case 1:
                if (currentModeSex == 0)
                {
                }
                else if (currentModeSex == 1)
                {
                }

                break;
            case 2:
                if (currentModeSex == 0)
                {
                }
                else if (currentModeSex == 1)
                {
                }

                break;
        }
    }

    /// <summary>
    /// Random.Range with ints excludes 4, so this returns 0 to 3.
    /// </summary>
    int getFirstBeCreateOccupation()
    {
        return UnityEngine.Random.Range(0, 4);
    }

    /// <summary>
    /// Bundle completion handler. Stale loads are dropped by checking the path for lastLoadRes, so
    /// a finished zs_m load is ignored after switching to fs_f. The model is instantiated, replaces
    /// the placeholder, and is placed under the manager's art root; then animation, layer,
    /// visibility, description text and sprites are set for the current occupation.
    /// </summary>
    void RoleLoaderComplete(NKAssetBundleLoadRequest req)
    {
        if (!string.IsNullOrEmpty(lastLoadRes))
        {
            if (!req.m_path.Contains(this.lastLoadRes))
                return;
        }

        var obj = UnityEngine.Object.Instantiate(req.m_loadObj as GameObject);

        if (RolesAssList.ContainsKey(req.m_path))
        {
            RolesAssList.Add(req.m_path, req);
        }

        if (obj == null)
        {
            return;
        }

        RoleCreateManager.mInstance.isloadedOver = true;
        obj.SetActive(true);
        ShaderManager.AssignNPC(obj, obj.layer);

        // Occupation 4 gets no SpinCtrl, so it cannot be rotated.
        if (currentOccupation < 4)
        {
            obj.AddComponent<SpinCtrl>();
        }

        // Destroys the placeholder from LoadRoleRes, or the previous model.
        if (null != oldRole)
        {
            Destroy(oldRole);
        }

        oldRole = obj;
        _the3DGameObject = obj;
        _the3DGameObject.AddComponent<RoleShaderReLoad>();

        // Placed at the art root's origin; without a manager it falls back to a fixed position,
        // originalRot and a 1.2 scale.
        var tarns = _the3DGameObject.transform;
        if (null != RoleCreateManager.mInstance)
        {
            tarns.parent = RoleCreateManager.mInstance.artModel.transform;
            tarns.localPosition = Vector3.zero;
            // Names containing "cw" get a 1.1 scale; Unity's Instantiate keeps the prefab name
            // plus a "(Clone)" suffix, so the bundle object's name decides this.
            if (tarns.name.Contains("cw"))
            {
                tarns.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }
            else
            {
                tarns.localScale = Vector3.one;
            }

            // Occupation 0 is turned 7 degrees about the vertical axis; the others face straight
            // ahead.
            tarns.localRotation = Quaternion.Euler(0, 0, 0);

            if (currentOccupation == 0)
                tarns.localRotation = Quaternion.Euler(0, -7, 0);
        }
        else
        {
            tarns.localPosition = new Vector3(2775.3f, -0.4f, 2.8f);
            tarns.localEulerAngles = originalRot;
            tarns.localScale = originalScale;
        }

        GameUtility.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0.1f), new Vector3(0.5f, 2f, 0.5f)); //增加盒型碰撞，使角色可拖拽。

        // The request's user data is read back as a sex value and a play-idle flag.
        int nSex = (int) req.m_sysUser;
        bool bPlayIdle = (bool) req.m_sysUser1;
        Animation anim = _the3DGameObject.GetComponent<Animation>();

        if (null != anim)
        {
            // AlwaysAnimate keeps the clips playing even when the renderer is culled.
            anim.cullingType = AnimationCullingType.AlwaysAnimate;
        }

        // When the flag is set, plays Crelax once and queues the stand clip, Sstand for female and
        // Cstand otherwise, then restarts the effect child by toggling it off and on.
        if (bPlayIdle && (!anim.IsPlaying("Crelax")))
        {
            anim.Play("Crelax");
            if (nSex == (int) MSex.Female)
            {
                anim.CrossFadeQueued("Sstand");
            }
            else
            {
                anim.CrossFadeQueued("Cstand");
            }

            PlayEffect();
        }


        // Moves the whole hierarchy to the Leader layer after ShaderManager.AssignNPC ran with the
        // prefab's own layer.
        GameUtility.ReplaceLayerInChildren(obj, LayerMask.NameToLayer("Leader"));

        _the3DGameObject.AddComponent<RoleCreatorWeapon>();

        // Stays hidden while the manager is in its effect state, and while another view is on top;
        // CoolTimeEnd and OnResume show it again.
        if (RoleCreateManager.mInstance.isInEffectState)
        {
            _the3DGameObject.SetActive(false);
        }

        var curView = UISystem.GetCurrentView();
        if (null != curView && UIType.RoleCreator != curView)
        {
            _the3DGameObject.SetActive(false);
        }

        // Description comes from the role config row for the occupation, localized and passed
        // through TakeOutLinBreak.
        _Text_Des.text =
            (GameGlobal.GetLang(DataTableManager.Get<ConfigRoleInfo>().GetNode(currentOccupation).Des))
            .TakeOutLinBreak();
        string spineLoginPath = "SpineLogin";

        // Ability, title and description sprites per occupation, all from the SpineLogin path; the
        // case 4 set matches the one heroBtnClicked loads for the locked hero.
        switch (currentOccupation)
        {
            case 0:
                LanguagesManager.Instance.OnLoadSprite(img_ability, spineLoginPath, "zhanshi_shux");
                LanguagesManager.Instance.OnLoadSprite(titleImage, spineLoginPath, "hgst-zi-icon");
                LanguagesManager.Instance.OnLoadSprite(desImage, spineLoginPath, "hgst-1");
                break;
            case 1:
                LanguagesManager.Instance.OnLoadSprite(img_ability, spineLoginPath, "fashi_shux");
                LanguagesManager.Instance.OnLoadSprite(titleImage, spineLoginPath, "xtdt-zi-icon");
                LanguagesManager.Instance.OnLoadSprite(desImage, spineLoginPath, "xtdt-2");
                break;
            case 2:
                LanguagesManager.Instance.OnLoadSprite(img_ability, spineLoginPath, "cike_shux");
                LanguagesManager.Instance.OnLoadSprite(titleImage, spineLoginPath, "ftzt-zi-icon");
                LanguagesManager.Instance.OnLoadSprite(desImage, spineLoginPath, "ftzt-3");
                break;
            case 3:
                LanguagesManager.Instance.OnLoadSprite(img_ability, spineLoginPath, "yisheng_shux");
                LanguagesManager.Instance.OnLoadSprite(titleImage, spineLoginPath, "tsxt-zi-icon");
                LanguagesManager.Instance.OnLoadSprite(desImage, spineLoginPath, "tsxt-4");
                break;
            case 4:
                LanguagesManager.Instance.OnLoadSprite(img_ability, spineLoginPath, "weikaiqi_shux");
                LanguagesManager.Instance.OnLoadSprite(titleImage, spineLoginPath, "ctbt-zi-icon");
                LanguagesManager.Instance.OnLoadSprite(desImage, spineLoginPath, "ctbt-5");
                break;
            default:
                return;
        }
    }
}
