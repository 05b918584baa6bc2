/*
 * Keeps references to the queue panel's four labels and its state image, but only hooks the close,
 * choice and exit-login buttons without storing them, so a subclass reaches those buttons only
 * through their callbacks.
 */
using UnityEngine.UI;

/// <summary>
/// Generated base of QueueLoginView: binds the prefab's children named like the fields (without
/// the leading underscore) and routes each button's click to its OnClick...CallBack.
/// </summary>
public class GenQueueLoginView : UIFramework.BaseView
{
    protected Text _Text_WaitingCurNumDes;
    protected Text _Text_WaitingAllNum;
    protected Text _Text_WaitingTime;
    protected Text _Text_ServerList;
    protected Image _Image_State;

    /// <summary>
    /// Each named child must exist directly under this transform, since a missing one makes Find
    /// return null and GetComponent throw; a subclass that overrides Awake must call base.Awake, or
    /// every field stays null and no button responds.
    /// </summary>
    protected virtual void Awake()
    {
        _Text_WaitingCurNumDes = transform.Find("Text_WaitingCurNumDes").GetComponent<Text>();
        _Text_WaitingAllNum = transform.Find("Text_WaitingAllNum").GetComponent<Text>();
        _Text_WaitingTime = transform.Find("Text_WaitingTime").GetComponent<Text>();
        _Text_ServerList = transform.Find("Text_ServerList").GetComponent<Text>();
        _Image_State = transform.Find("Image_State").GetComponent<Image>();
        transform.Find("Button_Close").GetComponent<Button>().onClick.AddListener(OnClickButton_CloseCallBack);
        transform.Find("Button_Choice").GetComponent<Button>().onClick.AddListener(OnClickButton_ChoiceCallBack);
        transform.Find("Button_ExitLogin").GetComponent<Button>().onClick.AddListener(OnClickButton_ExitLoginCallBack);
    }

    protected virtual void OnClickButton_CloseCallBack()
    {
    }

    protected virtual void OnClickButton_ChoiceCallBack()
    {
    }

    protected virtual void OnClickButton_ExitLoginCallBack()
    {
    }
}
