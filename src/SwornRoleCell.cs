/*
 * Drives one sworn-brother member cell, switching it between empty, waiting and filled role views.
 * Init must run first to cache the child objects. Each Show method calls HideAll before enabling
 * at most one root, so no two states show at once.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

public class SwornRoleCell
{
    GameObject m_RoleRoot;
    GameObject m_WaitRoot;
    Text m_TittleTxt;
    Text m_NameTxt;
    Image m_RoleHead;
    Image m_hand;

    public SwornRoleCell() { }
    public void Init(Transform root)
    {
        // Init expects RoleRoot and WaitRoot as direct children of root; the title, name, icon and
        // hand lookups all sit under RoleRoot.
        m_RoleRoot = root.Find("RoleRoot").gameObject;
        m_WaitRoot = root.Find("WaitRoot").gameObject;
        m_TittleTxt = m_RoleRoot.transform.Find("TextTittle").GetComponent<Text>();
        m_NameTxt = m_RoleRoot.transform.Find("TextName").GetComponent<Text>();
        m_RoleHead = m_RoleRoot.transform.Find("ImageRoleIcon").GetComponent<Image>();
        m_hand = m_RoleRoot.transform.Find("Hand").GetComponent<Image>();
    }

    public void ShowNull()
    {
        HideAll();
    }

    public void ShowWait()
    {
        HideAll();
        m_WaitRoot.SetActive(true);
    }

    public void ShowRole()
    {
        HideAll();
        m_RoleRoot.SetActive(true);
    }

    public void ShowRoleAndRefreshData(SwornBrotherMemberData data, string title)
    {
        ShowRole();
        m_TittleTxt.text = title;
        // The current session's own role gets a green name, and every other member gets a white
        // one.
        if (data.RoleID == GameGlobal.Data.CurrentSession.RoleID)
        {
            m_NameTxt.text = string.Format("<color=#71d3aa>{0}</color>", data.RoleName);
        }
        else
        {
            m_NameTxt.text = string.Format("<color=#FFFFFF>{0}</color>", data.RoleName);
        }
        // Only Confirm equal to 1 shows the hand; any other value hides it.
        if(data.Confirm == 1)
        {
            m_hand.gameObject.SetActive(true);
        }
        else
        {
            m_hand.gameObject.SetActive(false);
        }
        GlobalMethod.GetRoleHead(m_RoleHead.gameObject, data.Occupation, data.RoleSex);
    }

    public void HideAll()
    {
        m_RoleRoot.SetActive(false);
        m_WaitRoot.SetActive(false);
    }
}
