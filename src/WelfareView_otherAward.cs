/*
 * Runs the exchange-code page. Awake caches the controls, stores the latest instance in a static
 * field, wires the buttons and loads a localized banner. The exchange button clears the input and
 * opens the exchange panel. Confirm sends the typed text to GameNetworkManager.GetCDKGoodSpack and
 * leaves the panel open; cancel and close both hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;

public class WelfareView_OtherAward : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so it refers to the most recently awakened page.
    /// </summary>
    public static WelfareView_OtherAward instance;
    const string otherAward = "OtherAward";

    Text txt_title;
    Text txt_content;

    Button btn_exchange;

    Transform tras_content;

    Transform trans_exchangePanel;

    InputField UiInPut;
    Button btn_sure;
    Button btn_cancle;

    Image img_bg;

    private void Awake()
    {
        instance = this;

        img_bg = transform.Find("BG").GetComponent<Image>();

        tras_content = transform.Find("Scroll View/Viewport/Content");
        txt_title = tras_content.Find("LeveUpItem/title").GetComponent<Text>();
        txt_content = tras_content.Find("LeveUpItem/content").GetComponent<Text>();
        btn_exchange = tras_content.Find("LeveUpItem/AwardButton/Get").GetComponent<Button>();

        trans_exchangePanel = transform.Find("ExchangePanel");
        UiInPut = trans_exchangePanel.Find("InputField").GetComponent<InputField>();
        btn_sure = trans_exchangePanel.Find("BuyBtn").GetComponent<Button>();
        btn_cancle = trans_exchangePanel.Find("CaselBtn").GetComponent<Button>();

        // The close button hides the panel without the cancel sound.
        transform.Find("ExchangePanel/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            trans_exchangePanel.gameObject.SetActive(false);
        });

        btn_exchange.onClick.AddListener(btn_exchangeCallBack);
        btn_sure.onClick.AddListener(btn_sureCallBack);
        btn_cancle.onClick.AddListener(() => {
            GlobalMethod.PlayUISound("ui_8", "ui");
            trans_exchangePanel.gameObject.SetActive(false);
        });

        LanguagesManager.Instance.OnLoadSprite(img_bg, "dailyActivities", "NFuli_banner_duihuan", false, false);
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
    }

  

    void btn_exchangeCallBack()
    {
        GlobalMethod.PlayUISound("ui_7", "ui");
        // Clears the field so a previously entered code is not shown again.
        UiInPut.text = string.Empty;
        trans_exchangePanel.gameObject.SetActive(true);
    }

    void btn_sureCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Whatever is typed, including an empty string, is sent as-is.
        GameNetworkManager.GetCDKGoodSpack(UiInPut.text);

    }

}
