/*
 * Shows the player's experience as a slider and a percentage label, and refreshes both whenever
 * role data raises its experience-changed event. The exact "current/max" value label is visible
 * only while a pointer is held down on the bar.
 */
using System;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUI_ExpBar : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Slider sld_exp;                                 // 经验滑动条

    private Text txt_expPer;                                // 经验比例
    private Text txt_expValue;                              // 经验值

    private EventTrigger eventTrigger;

    /// <summary>
    /// Points at whichever instance ran Awake most recently.
    /// </summary>
    public static MainUI_ExpBar instance;

    private void Awake()
    {
        instance = this;
        sld_exp = transform.Find("sld_exp").GetComponent<Slider>();

        txt_expPer = transform.Find("bg_left/txt_expPer").GetComponent<Text>();
        txt_expValue = transform.Find("txt_expValue").GetComponent<Text>();

        eventTrigger = transform.GetComponent<EventTrigger>();
        // The EventTrigger is switched off, so press and release reach this component only through
        // the pointer interfaces below.
        eventTrigger.enabled = false;

        if (MainGame.IsIphoneX)
        {
            RectTransform rtf = GetComponent<RectTransform>();
            Vector2 startPos = rtf.anchoredPosition;
            rtf.anchoredPosition = new Vector2(startPos.x, startPos.y);
        }

        // SetSelfExp runs on each "SelfExpChanged" event from "RoleData", not once at startup.
        MonoEventManager.Subscribe(gameObject, "SelfExpChanged", "RoleData", SetSelfExp);
    }
    public void SetSelfExp()
    {
        // Returns without touching the UI if role data is not loaded yet, so the labels keep their
        // previous text.
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null) return;
        double maxExp = PlayerInfo.GetLong(PlayerInfo.Type.MaxExp);
        // Experience 250 with max 1000 gives a fraction of 0.25, which shows as "25%" and a slider
        // value of 0.25. The int cast truncates, so 0.999 shows as 99%.
        double per = GameGlobal.Data.roleData.Experience / maxExp;

        txt_expPer.text = GameGlobal.GetLang("经验") + ((int)(per * 100)).ToString() + "%";
        sld_exp.value = (float)per;

        txt_expValue.text = GameGlobal.Data.roleData.Experience.ToString() + "/" + maxExp;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        txt_expValue.gameObject.SetActive(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        txt_expValue.gameObject.SetActive(false);
    }
}
