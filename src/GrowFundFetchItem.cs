/*
 * One reward row of the growth fund list. On Awake it looks up its text, icon, fetch button and
 * claimed-marker children by fixed paths, and GrowthFundView fills these in after it clones the
 * row.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrowFundFetchItem : MonoBehaviour
{
    public Text TxtDes;
    public Text txtPrice;
    public Text txtBtnGet;

    public Image Icon;
    public Transform TransformHasGot;
    public Button btnFetch;
    public FundMoneyType fundMoneyType;
    void Awake()
    {
        TxtDes = transform.Find("txtDesc").GetComponent<Text>();
        txtPrice = transform.Find("txtPrice").GetComponent<Text>();
        btnFetch = transform.Find("ButtonFetch").GetComponent<Button>();
        txtBtnGet = transform.Find("ButtonFetch/Text").GetComponent<Text>();
        Icon = transform.Find("Money/Icon").GetComponent<Image>();
        TransformHasGot = transform.Find("ImageHasGot");

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
}
