/*
 * Edits a new shop name, reverting any input over 10 by LanguagesManager's byte measure and
 * refusing an empty name. On OK it stores the name in PlayerShopUI.NewShopName and switches the
 * sibling ShopSonPage to the confirmation page that sends it.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopChangeName : MonoBehaviour
{
    private InputField Input;
    private Button CanselButton;
    private Button OKButton;
    /// <summary>
    /// Last input that passed the length check; it is restored when a new value is too long.
    /// </summary>
    private string oldPutStr;
    [HideInInspector]
    public PlayerShopUI Pshop;
    private GameObject PlayerShopUIObj;
     [HideInInspector]
    public ShopSonPage PshopSon;
    private GameObject PshopSonObj;
    void Awake()
    {
        Input = transform.Find("InputField").GetComponent<InputField>();
        CanselButton = transform.Find("CanselBtn").GetComponent<Button>();
        OKButton = transform.Find("OKBtn").GetComponent<Button>();

        PshopSonObj = transform.parent.gameObject;
        PlayerShopUIObj = PshopSonObj.transform.parent.gameObject;

        Pshop = PlayerShopUIObj.GetComponent<PlayerShopUI>();
        PshopSon = PshopSonObj.GetComponent<ShopSonPage>();
        // The handler ignores its argument and reads Input.text instead.
        Input.onValueChanged.AddListener((string arg0)=>
        {
            OnChangeInPutValue(Input.text);
        });
        oldPutStr = string.Empty;
    }
    void Start()
    {

        CanselButton.onClick.AddListener(delegate ()
        {
            PshopSon.SetPageActive(PshopSon.pSate = ShopSonPage.PageState.Cash);
        });

        OKButton.onClick.AddListener(delegate ()
        {
            // An empty name shows a hint and stays on this page.
            if (!string.IsNullOrEmpty(Input.text))
            {
                
                // ShopChangeTip later sends this stored name in its request.
                Pshop.NewShopName = Input.text;
                PshopSon.SetPageActive(PshopSon.pSate = ShopSonPage.PageState.ShopChangeMoneyTip);
                
            }
            else
            {
                string InPutIsNullStr = TeldeRia.Common.Data.GameGlobal.GetLang("店名不能为空");
                HintMsgView.Hint(InPutIsNullStr);
            }
        });
    }

    void OnChangeInPutValue(string value)
    {
        int nIndex = LanguagesManager.JudeNameLengthByBytes(value);
        // Reverting Input.text raises onValueChanged again with the old value, which passes and is
        // saved once more.
        if(nIndex > 10)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("只能输入10个字符"));
            Input.text = oldPutStr;
        }
        else
        {
            oldPutStr = Input.text;
        }
    }
}
