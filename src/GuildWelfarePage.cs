/*
 * Wires the two Go buttons in the welfare scroll list to caller-assigned delegates for opening the
 * guild shop and practice, then localizes child texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildWelfarePage : MonoBehaviour
{
    public delegate void OpenGuildShop();
    public delegate void OpenGuildPractice();

    public Button _goGuildShop;
    public Button _goGuildPractice;

    public OpenGuildShop openGuildShop;
    public OpenGuildPractice openGuildPractice;

    private void Awake()
    {
        this.GetWelfarePageComponents();

        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    void Start()
    {

    }


    private void GetWelfarePageComponents()
    {
        _goGuildShop = transform.Find("WelfareScroll/Viewport/Content/WelfareItem_1/Btn_Go").GetComponent<Button>();
        _goGuildPractice = transform.Find("WelfareScroll/Viewport/Content/WelfareItem_2/Btn_Go").GetComponent<Button>();

        // The lambda reads the field when clicked, so the delegate may be assigned after Awake,
        // before any click.
        _goGuildShop.onClick.AddListener( delegate{ openGuildShop();} );
        _goGuildPractice.onClick.AddListener( delegate{ openGuildPractice();} );

    }

}
