/*
 * Left-hand tab button: on Awake it looks up its ActivityTipIcon child and localizes child texts,
 * and OnSel shows or hides the selection highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabBtnLeft : MonoBehaviour
{
    public Button m_Btn;
    public GameObject m_SelObj;
    public Text m_txt;
    [HideInInspector]
    public Transform ActivityTipIcon;
    public int m_index;
    public int m_ActivityMainType = -1;
    void Awake()
    {
        ActivityTipIcon = transform.Find("ActivityTipIcon");
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }
    public void OnSel(bool bSel)
    {
        m_SelObj.SetActive(bSel);
    }
}
