/*
 * One fund tab in the growth fund row. Awake caches its two labels, its background image and the
 * Toggle on the same object. Pointer down and up play the shared press and release effects on the
 * tab, and GrowthFundView fills the labels and listens to TogSelect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GrowFundToggle : MonoBehaviour , IPointerDownHandler,IPointerUpHandler
{
    public Text txtDes;
    public Text txtDetail;
    public Image img_bg;
    public void OnPointerDown(PointerEventData eventData)
    {
        GlobalMethod.PlayButtonDown(this.transform);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        GlobalMethod.PlayButtonUp(this.transform);
    }
    Toggle togSelect;
    public Toggle TogSelect { get { return togSelect; } }
    void Awake()
    {
        txtDes = this.transform.Find("txtDes").GetComponent<Text>();
        txtDetail = this.transform.Find("txtDetail").GetComponent<Text>();
        togSelect = this.transform.GetComponent<Toggle>();
        img_bg = this.transform.Find("img_bg").GetComponent<Image>();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

}
