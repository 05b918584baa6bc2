/*
 * Shows a horizontally scrolling list of VIP privilege cards. StartEx reads the tiers from
 * Config/VIPExplain.xml when none are loaded, resets the scroll helper's item list and rebuilds
 * one card per tier. It then centers the list on the player's VIP level or sets the arrows for it.
 * The arrow buttons hand paging to ScrollRectHelper, and the close button pops the view.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using UIFramework.Core;
using TeldeRia;

public class VIPPrivilegeView : BaseView
{
    private Button CloseBtn;
    private Button ArrowRight;
    private Button ArrowLeft;
    private Transform listBox;
    private ScrollRectHelper scrollRectHelper;

    private List<VIPPrivilegeItemData> vipExplainList;
   
	void Awake ()
	{
        CloseBtn = transform.Find("Btn_Close").GetComponent<Button>();
        scrollRectHelper = transform.Find("Scroll View").GetComponent<ScrollRectHelper>();
        ArrowRight = transform.Find("ArrowRight").GetComponent<Button>();
        ArrowLeft = transform.Find("ArrowLeft").GetComponent<Button>();

        listBox = transform.Find("Scroll View/Viewport/Content");
       
        CloseBtn.onClick.AddListener(closeBtnCallBack);
        ArrowRight.onClick.AddListener(ArrowRightCallBack);
        ArrowLeft.onClick.AddListener(ArrowLeftCallBack);
    }

    public override void StartEx()
    {
        base.StartEx();
        // The XML is read only while the cached list is missing or empty, so a missing file is
        // retried on every StartEx.
        if (vipExplainList == null || vipExplainList.Count == 0)
        {
            ReadVIPExplainXML();
        }
        // The list is allocated with capacity for all tiers and then filled by
        // SetVIPPrivilegeItem.
        scrollRectHelper.listItem = new List<GameObject>(vipExplainList.Count);
        SetVIPPrivilegeItem();
    }

    void ArrowLeftCallBack()
    {
        scrollRectHelper.BtnLeftGo();
    }
    void ArrowRightCallBack()
    {
        scrollRectHelper.BtnRightGo();
    }
    
    void closeBtnCallBack()
    {
        UISystem.Pop(UIType.VIPPrivilegeView, true);
    }
    /// <summary>
    /// 读取VIP特权XML
    /// </summary>
    public void ReadVIPExplainXML()
    {
        vipExplainList = new List<VIPPrivilegeItemData>();

        XElement requerDoc = GameGlobal.GetGameResXml("Config/VIPExplain.xml");
        if (requerDoc == null)
        {
            return;
        }

        List<XElement> seccessorNodeList = GameGlobal.GetXElementList(requerDoc, "Explain");
        foreach (XElement tmpsucessNode in seccessorNodeList)
        {
            VIPPrivilegeItemData vipItemData = new VIPPrivilegeItemData();
            // Missing VipLevel or NeedMoney attributes default to -1.
            vipItemData.VipLevel = GameGlobal.GetXElementAttributeInt(tmpsucessNode, "VipLevel", -1);
            vipItemData.Money = GameGlobal.GetXElementAttributeInt(tmpsucessNode, "NeedMoney", -1);
            vipItemData.WrittenWords = GameGlobal.GetXElementAttributeStr(tmpsucessNode, "WrittenWords");
            vipExplainList.Add(vipItemData);

        }
    }
    /// <summary>
    /// 实例化VIPPrivilegeItem组件,并赋值,设置子物体的位置
    /// </summary>
    public void SetVIPPrivilegeItem()
    {
        // Old cards are destroyed and the helper's list is cleared before rebuilding, so repeated
        // StartEx calls don't duplicate cards.
        UIUtility.DestroyAllChild(listBox);
        scrollRectHelper.listItem.Clear();
        foreach (VIPPrivilegeItemData vipItemData in vipExplainList)
        {

            GameObject vipPrivilegeItemPerfab = UIManager.Instance.LoadUiGameObject("View/VIPPrivilegeItem", null);
            vipPrivilegeItemPerfab.transform.SetParent(listBox);
            vipPrivilegeItemPerfab.transform.localScale = Vector3.one;
            vipPrivilegeItemPerfab.transform.localPosition = Vector3.one;
            VIPPrivilegeItem item = vipPrivilegeItemPerfab.GetComponent<VIPPrivilegeItem>();
            // WrittenWords is a language key, localized here before SetItemInfo expands its escape
            // sequences.
            item.SetItemInfo(vipItemData.VipLevel, vipItemData.Money, GameGlobal.GetLang(vipItemData.WrittenWords));
            scrollRectHelper.listItem.Add(vipPrivilegeItemPerfab);
        }
        SetMiddleContent(GameGlobal.Data.roleData.VIPLevel);
    }

    public void SetMiddleContent(int vip)
    {
        // Levels 2 to 17 center the card at index VIPLevel - 1, so level 5 centers index 4. At
        // level 1 or below only the right arrow shows; at 18 or above only the left arrow shows.
        if (GameGlobal.Data.roleData.VIPLevel > 1 && GameGlobal.Data.roleData.VIPLevel < 18)
        {
            scrollRectHelper.setMiddleContent(GameGlobal.Data.roleData.VIPLevel - 1);
        }
        else if (GameGlobal.Data.roleData.VIPLevel <= 1)
        {
            ArrowLeft.gameObject.SetActive(false);
            ArrowRight.gameObject.SetActive(true);
        }
        else if (GameGlobal.Data.roleData.VIPLevel >= 18)
        {
            ArrowLeft.gameObject.SetActive(true);
            ArrowRight.gameObject.SetActive(false);
        }
    }
}
