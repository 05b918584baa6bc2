/*
 * Shows a confirmation tip with the rename price, read from GoldShopParam each time it is enabled.
 * OK sends a PlayShopRequest with code 1 and the NewShopName that ShopChangeName stored, then
 * returns to the shop main page; Cancel goes back to the cash page.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
public class ShopChangeTip : MonoBehaviour
{
    [HideInInspector]
    public PlayerShopUI PShopUI;
    private GameObject PShopObj;

    [HideInInspector]
    public ShopSonPage SShopUI;
    private GameObject SShopObj;

    private Button OKButton;
    private Button CanselButton;
    private Text Tip;

    void Awake()
    {
        CanselButton = transform.Find("CanselBtn").GetComponent<Button>();
        OKButton = transform.Find("OKBtn").GetComponent<Button>();
        Tip = transform.Find("Text").GetComponent<Text>();
       

        SShopObj = transform.parent.gameObject;
        PShopObj = SShopObj.transform.parent.gameObject;

        PShopUI = PShopObj.GetComponent<PlayerShopUI>();
        SShopUI = SShopObj.GetComponent<ShopSonPage>();
    }

    void OnEnable()
    {
        var Num = 0;
        System.Xml.Linq.XElement GoldShopParam = GameGlobal.GetGameResXml("GoldShopParam");
        // Without the XML, the tip keeps whatever text it had before.
        if (null == GoldShopParam)
        {
            return;
        }
        System.Xml.Linq.XElement GoldMarketUpadteName = GameGlobal.GetXElement(GoldShopParam, "Param", "Name", "GoldMarketUpadteName");//公式
        Num = GameGlobal.GetXElementAttributeInt(GoldMarketUpadteName, "Value", -1);
        // The price is filled into the {0} placeholder of the localized sentence.
        string str = string.Format(GameGlobal.GetLang("您决定花费{0}金币修改店铺名吗？"),Num);
        Tip.text = str;
    }
    void Start( )
    {
        CanselButton.onClick.AddListener(delegate ()
        {
            SShopUI.SetPageActive(SShopUI.pSate = ShopSonPage.PageState.Cash);
        });

        OKButton.onClick.AddListener(delegate ()
        {
            // The request uses the name ShopChangeName stored before opening this page.
            PShopUI.PlayShopRequest(1, PShopUI.NewShopName);
            SShopUI.SetPageActive(SShopUI.pSate = ShopSonPage.PageState.ShopMain);
        });
    }

}
