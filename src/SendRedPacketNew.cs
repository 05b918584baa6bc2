/*
 * Runs the "NewRed" child panel of the red-packet dialog, with its own normal/password toggles,
 * text inputs, preset-password buttons and diamond/gold buttons. SendRedPacket calls StartInit
 * once, fills NewRedPackObjs with old-layout objects, and calls ShowOld to show or hide them; the
 * panel's own "Button" flips them. The handlers write redPackMode and redPackModeMoneyType into
 * the shared ConfigRedPacket table that SendRedPacket reads when sending. InitSendPanelData pushes
 * a refresh to the diamond and gold child objects by SendMessage. Colours are parsed from hex
 * strings in Init, and selections get a short DOTween scale pulse.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;

/// <summary>
/// Init looks up most public fields by path, but img_bg, send_red_bg and every Sprite field are
/// never looked up here and must be assigned on the component.
/// </summary>
public class SendRedPacketNew : MonoBehaviour
{
    /// <summary>
    /// Filled by SendRedPacket after StartInit; entry 0 decides which way OnClickShow toggles.
    /// </summary>
    public List<GameObject> NewRedPackObjs = new List<GameObject>();
    /// <summary>
    /// Call once: each call adds another click listener and another change listener to the same
    /// controls.
    /// </summary>
    public void StartInit()
    {
        transform.Find("Button").GetComponent<Button>().onClick.AddListener(OnClickShow);
        Init();
    }

    /// <summary>
    /// Flips the list to the opposite of entry 0's active state; an empty list throws here.
    /// </summary>
    void OnClickShow()
    {
        ShowOld(!NewRedPackObjs[0].activeSelf);
        GlobalMethod.PlayUISound("ui_3", "ui");
    }

    bool isPlaying = false;
    /// <summary>
    /// Fires "ShowAni" when isOpen is false and "CloseAni" otherwise, on this object's Animator.
    /// </summary>
    void AnimatorControl(bool isOpen)
    {
        if (isPlaying) return;
        GlobalMethod.PlayUISound("ui_6", "ui");
        GetComponent<Animator>().SetTrigger(isOpen == false ? "ShowAni" : "CloseAni");
    }

    /// <summary>
    /// The background's aspect ratio is set to 888/780 (about 1.14) on every call, whichever way
    /// the objects are toggled.
    /// </summary>
    public void ShowOld(bool isShowNew = true)
    {
        transform.parent.Find("bg/bg_a").gameObject.SetActive(isShowNew);
        transform.parent.Find("bg").gameObject.GetComponent<AspectRatioFitter>().aspectRatio = 888f / 780 ;//宽高比
        for (int i = 0; i < NewRedPackObjs.Count; i++)
        {
            NewRedPackObjs[i].SetActive(isShowNew);
        }
    }

    public Toggle toggle_normalRedpack;
    public Toggle toggle_passwordRedpack;

    public Text text_toggle_normalRedpack;
    public Text text_toggle_passwordRedpack;

    public Text text_diamonds;
    public Text text_glod;

    public InputField normalInput;
    public InputField passwordInput;

    public Button btn_change;
    public GameObject btn_password1;
    public GameObject btn_password2;
    /// <summary>
    /// A separate cursor from the one in SendRedPacket, so the two panels cycle ReadyPasswords
    /// independently.
    /// </summary>
    public int passwordIndex = 0;

    public Image img_bg;
    public Sprite sp_bg_normal;
    public Sprite sp_bg_password;

    public Sprite sp_wordbg_01;
    public Sprite sp_wordbg_02;
    public Sprite sp_wordbg_03;
    public Sprite sp_wordbg_04;

    public Image send_red_bg;
    public Sprite normal_send_red;
    public Sprite password_send_red;
    /// <summary>
    /// These colours stay default until Init parses them from hex strings.
    /// </summary>
    Color selectToggleColor = new Color();
    Color normalToggleColor = new Color();
    Color selectBlockColor = new Color();
    Color normalBlockColor = new Color();

    Color selectBlockColor2 = new Color();
    Color normalBlockColor2 = new Color();

    public Button toggle_diamonds;
    public Button toggle_glod;
    public GameObject obj_diamonds;
    public GameObject obj_glod;

    /// <summary>
    /// Called from StartInit; it finishes with OnClickChange so the preset buttons show text from
    /// the start.
    /// </summary>
    void Init()
    {
        ColorUtility.TryParseHtmlString("#8F4E00FF", out normalToggleColor);
        ColorUtility.TryParseHtmlString("#FFD5ADFF", out selectToggleColor);
        ColorUtility.TryParseHtmlString("#FFC496FF", out normalBlockColor);
        ColorUtility.TryParseHtmlString("#F08F3CFF", out selectBlockColor);

        ColorUtility.TryParseHtmlString("#BE8D60FF", out normalBlockColor2);
        ColorUtility.TryParseHtmlString("#F08F3CFF", out selectBlockColor2);

        toggle_normalRedpack = transform.Find("NormalRedpack").GetComponent<Toggle>();
        toggle_passwordRedpack = transform.Find("PasswordRedpack").GetComponent<Toggle>();
        toggle_normalRedpack.onValueChanged.AddListener(OnValueChangeNormal);
        toggle_passwordRedpack.onValueChanged.AddListener(OnValueChangePassword);
        text_toggle_normalRedpack = toggle_normalRedpack.transform.Find("Text").GetComponent<Text>();
        text_toggle_passwordRedpack = toggle_passwordRedpack.transform.Find("Text").GetComponent<Text>();
        normalInput = transform.Find("input_content").GetComponent<InputField>();
        passwordInput = transform.Find("input_contentPassword").GetComponent<InputField>();
        btn_change = transform.Find("input_contentPassword/change").GetComponent<Button>();
        if (GameGlobal.currentLanguage == "English")
        {
            btn_change.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = true;
        }
        btn_password1 = transform.Find("input_contentPassword/password1").gameObject;
        btn_password2 = transform.Find("input_contentPassword/password2").gameObject;
        if (GameGlobal.currentLanguage == "Korean")
        {
            btn_password1.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
            btn_password2.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
        }

        UIEventListener.Get(btn_password1).OnClick = OnclickPassword;
        UIEventListener.Get(btn_password2).OnClick = OnclickPassword;

        btn_change.onClick.AddListener(OnClickChange);

        text_diamonds = transform.Find("group_vertical/group_1/img_text_bg/lab_red_value").GetComponent<Text>();
        text_glod = transform.Find("group_vertical/group_1/img_text_bg/lab_red_value2").GetComponent<Text>();
        toggle_diamonds = transform.Find("group_vertical/group_1/img_text_bg2").GetComponent<Button>();
        toggle_glod = transform.Find("group_vertical/group_1/img_text_bg3").GetComponent<Button>();
        toggle_diamonds.onClick.AddListener(OnvalueDiamonds);
        toggle_glod.onClick.AddListener(OnvalueGold);
        obj_diamonds = transform.Find("group_vertical/group_1/img_text_bg/Image").gameObject;
        obj_glod = transform.Find("group_vertical/group_1/img_text_bg/Image2").gameObject;

        OnClickChange();
    }

    /// <summary>
    /// Same two-step wrapping walk over ReadyPasswords as in SendRedPacket, using this panel's own
    /// cursor.
    /// </summary>
    void OnClickChange()
    {
        if (passwordIndex < DataTableManager.Get<ConfigRedPacket>().ReadyPasswords.Count)
        {
            btn_password1.GetComponentInChildren<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().ReadyPasswords[passwordIndex]);
            passwordIndex++;
        }
        else
        {
            passwordIndex = 0;
            btn_password1.GetComponentInChildren<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().ReadyPasswords[passwordIndex]);
            passwordIndex++;
        }

        if (passwordIndex < DataTableManager.Get<ConfigRedPacket>().ReadyPasswords.Count)
        {
            btn_password2.GetComponentInChildren<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().ReadyPasswords[passwordIndex]);
            passwordIndex++;
        }
        else
        {
            passwordIndex = 0;
            btn_password2.GetComponentInChildren<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().ReadyPasswords[passwordIndex]);
            passwordIndex++;
        }
    }

    /// <summary>
    /// These limits (23 and 46) apply only to this panel's password input; SendRedPacket uses its
    /// own values.
    /// </summary>
    const int maxValue = 300;
    const int chineseValue = 23;
    const int englishValue = 46;
    /// <summary>
    /// Raises the limit before setting the text so the preset is not shortened as it is assigned,
    /// then applies the language limit.
    /// </summary>
    void OnclickPassword(GameObject obj)
    {
        passwordInput.characterLimit = maxValue;
        passwordInput.text = obj.GetComponentInChildren<Text>().text;
        OnSetInputCharacterLimit();
    }
    void OnSetInputCharacterLimit()//口令字数
    {
        int value = 16;
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
            case "ChineseTraditional":
                value = chineseValue;
                break;
            case "Thai":
            case "English":
            case "Korean":
                value = englishValue;
                break;
        }
        passwordInput.characterLimit = value;
    }

    /// <summary>
    /// On selection it swaps the background, send-button and input sprites, stores normal mode in
    /// the shared config, reinitialises, fires the show animation, pulses the toggle and recolours
    /// the blocks. Turning it off only resets the label colour.
    /// </summary>
    void OnValueChangeNormal(bool ison)
    {
        if (ison) //是普通红包
        {
            text_toggle_normalRedpack.color = selectToggleColor;
            DataTableManager.Get<ConfigRedPacket>().redPackMode = ConfigRedPacket.RedPackMode.normal;

            img_bg.sprite = sp_bg_normal;
            send_red_bg.sprite = normal_send_red;
            normalInput.image.sprite = sp_wordbg_01;
            normalInput.transform.Find("Text").GetComponent<Text>().color = normalToggleColor;
            InitSendPanelData();

            AnimatorControl(false);

            AnimationToggle(toggle_normalRedpack.transform as RectTransform);
            RefreshToggle(toggle_normalRedpack);
        }
        else
        {
            text_toggle_normalRedpack.color = normalToggleColor;
        }
        normalInput.gameObject.SetActive(ison);
    }

    /// <summary>
    /// Mirrors OnValueChangeNormal for password mode, with the password sprites and input.
    /// </summary>
    void OnValueChangePassword(bool ison)
    {
        if (ison) //是口令红包
        {
            text_toggle_passwordRedpack.color = selectToggleColor;
            DataTableManager.Get<ConfigRedPacket>().redPackMode = ConfigRedPacket.RedPackMode.password;

            img_bg.sprite = sp_bg_password;
            send_red_bg.sprite = password_send_red;
            passwordInput.image.sprite = sp_wordbg_02;
            passwordInput.transform.Find("Text").GetComponent<Text>().color = normalToggleColor;
            InitSendPanelData();

            AnimatorControl(false);

            AnimationToggle(toggle_passwordRedpack.transform as RectTransform);
            RefreshToggle(toggle_passwordRedpack);
        }
        else
        {
            text_toggle_passwordRedpack.color = normalToggleColor;
        }

        passwordInput.gameObject.SetActive(ison);
    }

    /// <summary>
    /// Shows the marker for the current currency and refreshes the placeholders and limits. It then
    /// sends the diamond and gold objects RefreshRedOperationsNum (1 for diamonds, 2 for gold),
    /// RefreshRed and OnEnable by name. Unity's SendMessage reports an error when no component on
    /// the target has a method with that name.
    /// </summary>
    public void InitSendPanelData()
    {
        //钻石 金币初始化
        if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
        {
            obj_diamonds.SetActive(true);
            obj_glod.SetActive(false);
        }
        else if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.gold)
        {
            obj_diamonds.SetActive(false);
            obj_glod.SetActive(true);
        }


        if (string.IsNullOrEmpty(normalInput.text))
        {
            normalInput.placeholder.GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().FirstShow);
        }
        normalInput.characterLimit = 40;


        if (string.IsNullOrEmpty(passwordInput.text))
        {
            passwordInput.placeholder.GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().FirstShow_w);
        }
        OnSetInputCharacterLimit();

        obj_diamonds.SendMessage("RefreshRedOperationsNum", 1);
        obj_glod.SendMessage("RefreshRedOperationsNum", 2);
        obj_diamonds.SendMessage("RefreshRed");
        obj_glod.SendMessage("RefreshRed");
        obj_diamonds.SendMessage("OnEnable");
        obj_glod.SendMessage("OnEnable");
    }

    /// <summary>
    /// Plain buttons, not toggles: clicking sets the markers and colours directly and stores the
    /// diamond currency in the shared config before reinitialising.
    /// </summary>
    void OnvalueDiamonds()
    {
        obj_diamonds.SetActive(true);
        obj_glod.SetActive(false);
        text_diamonds.color = selectToggleColor;
        text_glod.color = normalToggleColor;
        DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType = ConfigRedPacket.RedPackModeMoneyType.diamone;
        InitSendPanelData();

        AnimationToggle(toggle_diamonds.transform as RectTransform);
    }

    void OnvalueGold()
    {
        obj_diamonds.SetActive(false);
        obj_glod.SetActive(true);
        text_diamonds.color = normalToggleColor;
        text_glod.color = selectToggleColor;
        DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType = ConfigRedPacket.RedPackModeMoneyType.gold;
        InitSendPanelData();

        AnimationToggle(toggle_glod.transform as RectTransform);
    }

    /// <summary>
    /// Tweens the scale to 1.07 over 0.1 s and back with a two-loop yoyo. From a scale of 1 it goes
    /// 1 → 1.07 → 1 over 0.2 s.
    /// </summary>
    void AnimationToggle(RectTransform rectTransform)
    {
        DOTween.To(() => rectTransform.transform.localScale, x => rectTransform.localScale = x, new Vector3(1.07f, 1.07f, 1.07f), 0.1f)
           .SetEase(Ease.Linear)
           .SetLoops(2, LoopType.Yoyo);
    }

    /// <summary>
    /// For the mode toggles, both toggle images get the same block colour, depending on whether the
    /// passed toggle is on. The text of the other mode's input gets the opposite block colour.
    /// </summary>
    void RefreshToggle(Toggle toggle1)
    {
        Color selectColor;
        Color normalColor;
        if (toggle1 == toggle_normalRedpack || toggle1 == toggle_passwordRedpack)
        {
            if (toggle1.isOn)
            {
                selectColor = selectBlockColor;
                toggle_normalRedpack.image.color = selectColor;
                toggle_passwordRedpack.image.color = selectColor;
                normalColor = normalBlockColor;
                if (toggle1 == toggle_normalRedpack)
                {
                    passwordInput.transform.Find("Text").GetComponent<Text>().color = normalColor;
                }
                else if (toggle1 == toggle_passwordRedpack)
                {
                    normalInput.transform.Find("Text").GetComponent<Text>().color = normalColor;
                }

            }
            else
            {
                normalColor = normalBlockColor;
                toggle_normalRedpack.image.color = normalColor;
                toggle_passwordRedpack.image.color = normalColor;
                selectColor = selectBlockColor;
                if (toggle1 == toggle_normalRedpack)
                {
                    passwordInput.transform.Find("Text").GetComponent<Text>().color = selectColor;
                }
                else if (toggle1 == toggle_passwordRedpack)
                {
                    normalInput.transform.Find("Text").GetComponent<Text>().color = selectColor;
                }
            }
        }
        else if (toggle1 == toggle_diamonds || toggle1 == toggle_glod)
        {
            selectColor = selectBlockColor2;
            // raycastTarget doubles as the selection flag here: the selected button stops
            // receiving clicks and gets the highlight, and the other is made clickable again.
            if (toggle_diamonds.image.raycastTarget)
            {
                //这是选择了钻石
                toggle_diamonds.image.raycastTarget = false;
                toggle_diamonds.image.color = selectColor;

                toggle_glod.image.raycastTarget = true;
                toggle_glod.image.color = normalBlockColor2;
            }
            else
            {
                //这是选择了金币
                toggle_glod.image.raycastTarget = false;
                toggle_glod.image.color = selectColor;

                toggle_diamonds.image.raycastTarget = true;
                toggle_diamonds.image.color = normalBlockColor2;
            }
        }
    }
}
