/*
 * Shop tab toggle that localizes its child texts in Awake, shows the translated ToggleName in its
 * Label and plays a UI sound when pressed.
 */
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopToggleNew : NKMonoBehaviour,IPointerDownHandler
{
    private int toggleID;

    public int ToggleID
    {
        get { return toggleID; }
        set { toggleID = value; }
    }

    private string toggleName;

    public string ToggleName
    {
        get { return toggleName; }
        set
        {
            text.text = GameGlobal.GetLang(value);
            // Stores the translated text, so the getter returns that, not the key that was passed
            // in.
            toggleName = GameGlobal.GetLang(value);
        }
    }

    private Text text;
    void Awake()
    {
        text = transform.Find("Label").GetComponent<Text>();
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Fires on press, not on release.
        GlobalMethod.PlayUISound("ui_4_1", "ui");
    }
}
