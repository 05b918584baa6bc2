/*
 * Drives a skill tooltip popup. CreatePopupView binds a scene transform and looks up its child
 * texts and background. ShowPopup then fills the title, the description and the optional
 * next-level text from a skill item and moves the background next to the item, while HidePopup
 * deactivates the popup. Each setter writes the UI element and a mirror field.
 */
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

public class PopupView : Singleton<PopupView>
{
    private Transform transform;
    private GameObject gameObject;
    private Button Popup;
    private Text PopupContent;
    private Text _Title;
    private Text _NextPopupContent;
    private Transform PopupBG;
    private GameObject _NextTitle;

    private bool _isShowPopup;
    private string title;
    private string nextPopupContent;

    private bool _isShowNextTitle;
    private bool _isShowNextPopupContent;
    private string _popupContent;

    public PopupView()
    {
    }

    bool isShowPopup
    {
        set
        {
            gameObject.SetActive(value);

            _isShowPopup = value;
        }
    }

    string Title
    {

        set
        {
            _Title.text = value;

            title = value;
        }
    }

    string NextPopupContent
    {
        set
        {
            _NextPopupContent.text = value;

            nextPopupContent = value;
        }
    }

    bool isShowNextTitle
    {
        set
        {
            _NextTitle.gameObject.SetActive(value);

            _isShowNextTitle = value;
        }
    }

    bool isShowNextPopupContent
    {
        set
        {
            _NextPopupContent.gameObject.SetActive(value);

            _isShowNextPopupContent = value;
        }
    }

    /// <summary>
    /// Must run before any other member is used, because every setter and ShowPopup dereference the
    /// components looked up here. A missing child path makes Find return null, and the following
    /// GetComponent or gameObject access then throws.
    /// </summary>
    public void CreatePopupView(Transform transform)
    {
        this.transform = transform;

        gameObject = transform.gameObject;

        // The popup starts hidden until ShowPopup activates it.
        gameObject.SetActive(false);

        _isShowPopup = gameObject.activeSelf;

        _Title = transform.Find("PopupBG/Title").GetComponent<Text>();

        _NextPopupContent = transform.Find("PopupBG/NextPopupContent").GetComponent<Text>();

        _NextTitle = transform.Find("PopupBG/Title1").gameObject;

        _isShowNextTitle = _NextTitle.gameObject.activeSelf;

        PopupContent = transform.Find("PopupBG/PopupContent").GetComponent<Text>();

        PopupBG = transform.Find("PopupBG");
    }

    string popupContent
    {
        set
        {
            PopupContent.text = value;

            _popupContent = value;
        }
    }

    public void HidePopup()
    {
        isShowPopup = false;
    }

    public void ShowPopup(IskillItem iSkillItem)
    {
        isShowPopup = true;

        // The description is a format string whose {0} gets a damage-type label: a current pet
        // with PetType 4 gets the first key, and one with PetType 3 gets the second.
        popupContent = string.Format(GameGlobal.GetLang(iSkillItem.SkillDescription), PetManager.CurrentActionPet.ClientPetData.PetType > 3 ? GameGlobal.GetLang("魔法伤害") : GameGlobal.GetLang("物理伤害"));

        // For level 2, the localized level format fills {0} with 2 and is appended after a space.
        Title = GameGlobal.GetLang(iSkillItem.SkillName) + " " + string.Format(GameGlobal.GetLang("{0}级"), iSkillItem.SkillLevel);

        // With no next-level description both next-level elements are hidden, and the next-level
        // text keeps its previous value.
        if (string.IsNullOrEmpty(iSkillItem.NextSkillDescription))
        {
            isShowNextPopupContent = false;
            isShowNextTitle = false;
        }
        else
        {
            isShowNextPopupContent = true;
            isShowNextTitle = true;
            NextPopupContent = string.Format(GameGlobal.GetLang(iSkillItem.NextSkillDescription), PetManager.CurrentActionPet.ClientPetData.PetType > 3 ? GameGlobal.GetLang("魔法伤害") : GameGlobal.GetLang("物理伤害"));
        }

        //对话框围绕技能认定位置偏移
        PopupBG.transform.position = (Vector3)((Vector2)iSkillItem.transform.position - Vector2.up);
    }
}
