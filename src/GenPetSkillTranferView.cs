using UnityEngine.UI;

/// <summary>
/// Generated base of PetSkillTranferView: binds the prefab's children named like the fields
/// (without the leading underscore) and routes clicks and toggle changes to the
/// OnClick...CallBack methods.
/// </summary>
public class GenPetSkillTranferView : UIFramework.BaseView
{
    protected Toggle _Toggle_Left;
    protected Toggle _Toggle_Right;

    protected virtual void Awake()
    {
        _Toggle_Left = transform.Find("Toggle_Left").GetComponent<Toggle>();
        _Toggle_Right = transform.Find("Toggle_Right").GetComponent<Toggle>();
        _Toggle_Left.onValueChanged.AddListener(OnClickToggle_LeftCallBack);
        _Toggle_Right.onValueChanged.AddListener(OnClickToggle_RightCallBack);
        transform.Find("Button_Tranfer").GetComponent<Button>().onClick.AddListener(OnClickButton_TranferCallBack);
        transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(OnClickBtn_CloseCallBack);
    }

    protected virtual void OnClickToggle_LeftCallBack(bool isOn)
    {
    }

    protected virtual void OnClickToggle_RightCallBack(bool isOn)
    {
    }

    protected virtual void OnClickButton_TranferCallBack()
    {
    }

    protected virtual void OnClickBtn_CloseCallBack()
    {
    }
}
