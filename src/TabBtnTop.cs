/*
 * Top tab button that localizes its child texts on Awake. OnSel toggles the highlight and switches
 * the label between a dark selected color and a light unselected color, while OnSelActivity
 * toggles only the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabBtnTop : MonoBehaviour
{
    public Button m_Btn;
    public GameObject m_SelObj;
    public Text m_txt;
    public int m_index;
    public int m_ActivityViceType = -1;
    void Awake()
    {
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }
    public void OnSel(bool bSel)
    {
        m_SelObj.SetActive(bSel);
        m_txt.color = bSel ? new Color(16 / 255.0f, 52 / 255.0f, 93 / 255.0f) : new Color(187 / 255.0f, 219 / 255.0f, 243 / 255.0f);
    }

    /// <summary>
    /// 用于日常
    /// </summary>
    /// <param name="bSel"></param>
    public void OnSelActivity(bool bSel)
    {
        m_SelObj.SetActive(bSel);
    }
}
