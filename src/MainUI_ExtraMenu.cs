/*
 * Wires six menu buttons to actions, each of which plays the same UI click sound: toggling an
 * extra chat view, opening external pages, pushing the key-setting screen and shaking the main
 * camera. Awake looks up the buttons by child path, so children BtnGroups/Button1 to Button6 must
 * exist. If an EventTrigger is present, it is enabled only on desktop players and in the macOS
 * editor. The menu hides itself through HideExtraMenu and becomes active again half a second after
 * ShowMenu is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TeldeRia.Common.Data;
using DG.Tweening;

public class MainUI_ExtraMenu : MonoBehaviour
{
    private Button btnChat;                     // 聊天        
    private Button btnZX;                       // 传火
    private Button btnKeySetting;               // 键位设置
    private Button btnYaoYiYao;                 // 大摇一摇
    private Button btnWDDownLoad;               // 下载网盘
    private Button btnReChargeComment;          // 充值评价
    
    private EventTrigger eventTrigger;

    private void Awake()
    {
        btnChat = transform.Find("BtnGroups/Button1").GetComponent<Button>();
        // Each listener forwards to a private callback. Listeners are added once here, so each
        // click calls its callback once.
        btnChat.onClick.AddListener(delegate () { callbackBtnChat(); });
        btnZX = transform.Find("BtnGroups/Button2").GetComponent<Button>();
        btnZX.onClick.AddListener(delegate () { callbackBtnZX(); });
        btnKeySetting = transform.Find("BtnGroups/Button3").GetComponent<Button>();
        btnKeySetting.onClick.AddListener(delegate () { callbackBtnKeySetting(); });
        btnYaoYiYao = transform.Find("BtnGroups/Button4").GetComponent<Button>();
        btnYaoYiYao.onClick.AddListener(delegate () { callbackBtnYaoYiYao(); });
        btnWDDownLoad = transform.Find("BtnGroups/Button5").GetComponent<Button>();
        btnWDDownLoad.onClick.AddListener(delegate () { callbackBtnWDDownLoad(); });
        btnReChargeComment = transform.Find("BtnGroups/Button6").GetComponent<Button>();
        btnReChargeComment.onClick.AddListener(delegate () { callbackBtnReChargeComment(); });

        eventTrigger = transform.GetComponent<EventTrigger>();
        if(eventTrigger != null)
        {
            // Enabled for Windows or macOS players and for the macOS editor; every other platform,
            // including the Windows editor, gets it disabled.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || (Application.platform == RuntimePlatform.OSXEditor && MainGame.S_IsDevelop) || Application.platform == RuntimePlatform.OSXEditor)
            {
                eventTrigger.enabled = true;
            }
            else
            {
                eventTrigger.enabled = false;
            }
        }

    }

    public void HideExtraMenu()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks the argument from the saved "extraChatTag" value. If the key is missing or holds
    /// anything but 1, it passes true; if it holds 1, it passes false. This method only reads the
    /// key and never writes it.
    /// </summary>
    void callbackBtnChat()
    {
        if (!PlayerPrefs.HasKey("extraChatTag"))
        {
            MainUIView.ShowExtraChatView(true);
            GlobalMethod.PlayUISound("ui_1", "ui");
        }
        else if (PlayerPrefs.HasKey("extraChatTag"))
        {
            if (PlayerPrefs.GetInt("extraChatTag") == 1)
            {
                MainUIView.ShowExtraChatView(false);
                GlobalMethod.PlayUISound("ui_1", "ui");
            }
            else
            {
                MainUIView.ShowExtraChatView(true);
                GlobalMethod.PlayUISound("ui_1", "ui");
            }
        }
    }

    void callbackBtnZX()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        Application.OpenURL("http://www.gamestudio.example");
    }

    void callbackBtnKeySetting()
    {
        UISystem.Push(new KeySettingContext(), false);
        GlobalMethod.PlayUISound("ui_1", "ui");
    }

    void callbackBtnYaoYiYao()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        // DOTween shake lasting 2 seconds with strength 1 and 10 vibrations, applied to the main
        // camera's position.
        GameGlobal.MainCamera.transform.DOShakePosition(2f, 1f, 10);
    }

    void callbackBtnWDDownLoad()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        Application.OpenURL("http://www.gamestudio.example");
    }

    void callbackBtnReChargeComment()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        Application.OpenURL("http://www.gamestudio.example");
    }

    public void ShowMenu()
    {
        // Invoke looks the method up by its string name, so renaming startShowMenu without
        // updating this string silently stops the menu from reappearing.
        Invoke("startShowMenu", 0.5f);
    }

    void startShowMenu()
    {
        gameObject.SetActive(true);
    }
}
