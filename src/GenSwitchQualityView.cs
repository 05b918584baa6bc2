/*
 * Keeps the confirm button and the three quality toggles as fields for a subclass to read, while
 * the close button is only hooked and not stored.
 */
using UnityEngine.UI;

/// <summary>
/// Generated base of SwitchQualityView: binds the prefab's children named like the fields (without
/// the leading underscore) and routes clicks and toggle changes to the OnClick...CallBack methods.
/// </summary>
public class GenSwitchQualityView : UIFramework.BaseView
{
    protected Button _Button_Sure;
    protected Toggle _Toggle_Low;
    protected Toggle _Toggle_Middle;
    protected Toggle _Toggle_High;

    /// <summary>
    /// Listeners are added only after every field is assigned; a subclass overriding Awake must
    /// call base.Awake. Each toggle callback gets the new isOn value and runs both when its toggle
    /// turns on and when it turns off, so handlers need to check isOn.
    /// </summary>
    protected virtual void Awake()
    {
        _Button_Sure = transform.Find("Button_Sure").GetComponent<Button>();
        _Toggle_Low = transform.Find("Toggle_Low").GetComponent<Toggle>();
        _Toggle_Middle = transform.Find("Toggle_Middle").GetComponent<Toggle>();
        _Toggle_High = transform.Find("Toggle_High").GetComponent<Toggle>();
        transform.Find("Button_Close").GetComponent<Button>().onClick.AddListener(OnClickButton_CloseCallBack);
        _Button_Sure.onClick.AddListener(OnClickButton_SureCallBack);
        _Toggle_Low.onValueChanged.AddListener(OnClickToggle_LowCallBack);
        _Toggle_Middle.onValueChanged.AddListener(OnClickToggle_MiddleCallBack);
        _Toggle_High.onValueChanged.AddListener(OnClickToggle_HighCallBack);
    }

    protected virtual void OnClickButton_CloseCallBack()
    {
    }

    protected virtual void OnClickButton_SureCallBack()
    {
    }

    protected virtual void OnClickToggle_LowCallBack(bool isOn)
    {
    }

    protected virtual void OnClickToggle_MiddleCallBack(bool isOn)
    {
    }

    protected virtual void OnClickToggle_HighCallBack(bool isOn)
    {
    }
}
