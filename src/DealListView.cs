/*
 * Shows incoming trade requests as a list of toggle rows keyed by the other role's ID.
 * DealListContext brings the first requester into OnEnter, and later requests arrive through the
 * Give_Refresh event; both go through Refresh, which adds or updates a row and then selects one.
 * The toggles set CurSelectId, which Refuse and Accept send to the server with 0 or 1. Accepting,
 * clearing or closing empties the list, pops the view and tells the popup queue it is finished.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// Carries the requester's ID, name, level and occupation code, all as strings, into the view's
/// OnEnter.
/// </summary>
public class DealListContext : BaseContext
{
    public string OtherRoleID;
    public string otherRoleName;
    public string otherRoleLv;
    public string otherRoleOcc;
    public DealListContext(string OtherRoleID, string Name, string Level, string Occ):base(UIType.DealListView)
    {
        this.OtherRoleID = OtherRoleID;
        this.otherRoleName = Name;
        this.otherRoleLv = Level;
        this.otherRoleOcc = Occ;
    }
}
public class DealListView : BaseView
{
    private string otherRoleID;
    private string otherRoleName;
    private string otherRoleLv;
    private string otherRoleOcc;
    Button Btn_Clear;
    Button Btn_Refuse;
    Button Btn_Accept;
    Button Button_Close;
    GameObject ReqItem;
    Transform Content;
    int CurSelectId;
    /// <summary>
    /// One row per role ID, so a repeated request from the same role updates its existing row.
    /// </summary>
    Dictionary<int, GameObject> ItemList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Maps occupation codes to display keys passed through GameGlobal.GetLang; only "0" to "3"
    /// exist.
    /// </summary>
    Dictionary<string, string> OccDes = new Dictionary<string, string>()
    {
        {"0", "荒古圣体" },
        {"1", "先天道体" },
        {"2", "梵天战体" },
        {"3", "太上仙体" },
    };

    void Awake()
    {
        initObj();
    }
    void initObj()
    {
        // Event pushes from Give_UI run Refresh with the same four strings as the context.
        MonoEventManager.Subscribe<string, string, string, string>(gameObject, "Give_Refresh", "Give_UI", Refresh);
        // Template row that Refresh clones once per requester.
        ReqItem = transform.Find("Bg/InnerBg/ReqItem").gameObject;
        Content = transform.Find("Bg/InnerBg/Scroll View/Viewport/Content").GetComponent<Transform>();

        Button_Close = transform.Find("Bg/Button_Close").GetComponent<Button>();
        // Close plays a sound and pops the view, then ClearAlllItem also discards all rows.
        Button_Close.onClick.AddListener(delegate
        {
            GlobalMethod.PlayUISound("ui_8");
            UISystem.Pop(UIType.DealListView);
            ClearAlllItem();
        });

        Btn_Clear = transform.Find("Bg/Btn_Clear").GetComponent<Button>();
        Btn_Clear.onClick.AddListener(ClearAlllItem);

        Btn_Refuse = transform.Find("Bg/Btn_Refuse").GetComponent<Button>();
        Btn_Refuse.onClick.AddListener(RemoveItem);

        Btn_Accept = transform.Find("Bg/Btn_Accept").GetComponent<Button>();
        Btn_Accept.onClick.AddListener(AcceptCallBack);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        DealListContext dealListContext = context as DealListContext;
        this.otherRoleID = dealListContext.OtherRoleID;
        this.otherRoleName = dealListContext.otherRoleName;
        this.otherRoleLv = dealListContext.otherRoleLv;
        this.otherRoleOcc = dealListContext.otherRoleOcc;
        Refresh(this.otherRoleID, this.otherRoleName, this.otherRoleLv, this.otherRoleOcc);
    }
    void Refresh(string OtherRoleID, string Name, string Level, string Occ)
    {
        // The ID string must be numeric or Convert.ToInt32 throws.
        int RoleId = System.Convert.ToInt32(OtherRoleID);
        GameObject obj = null;
        if (ItemList.ContainsKey(RoleId))
        {
            obj = ItemList[RoleId];
        }
        else
        {
            obj = GameObject.Instantiate(ReqItem);
            // The listener ignores ison, so turning a toggle off also makes its role the
            // selection.
            obj.transform.GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
            {
                CurSelectId = RoleId;
            });
            ItemList[RoleId] = obj;
        }
        obj.transform.SetParent(Content, false);
        obj.gameObject.SetActive(true);
        obj.transform.Find("Background/RoleName").GetComponent<Text>().text = Name;
        obj.transform.Find("Background/LV").GetComponent<Text>().text = Level;
        // An occupation code missing from OccDes throws KeyNotFoundException.
        obj.transform.Find("Background/Occ").GetComponent<Text>().text = GameGlobal.GetLang(OccDes[Occ]);
        // After each refresh the selection moves to the first key the dictionary enumerates, not
        // necessarily the row just added.
        CurSelectId = ItemList.Keys.First();
        ItemList[CurSelectId].transform.GetComponent<Toggle>().isOn = true;
        NKDebugTool.Log("Refresh:" + CurSelectId);
    }

    void ClearAlllItem()
    {
        Content.DestroyChildren();
        ItemList.Clear();
        UISystem.Pop(UIType.DealListView);
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.DealListView);
    }
    void RemoveItem()
    {
        NKDebugTool.Log("RemoveItem:" + CurSelectId);
        if (ItemList.ContainsKey(CurSelectId))
        {
            GameObject obj = ItemList[CurSelectId];
            if (null != obj)
            {
                Destroy(obj);
            }
            ItemList.Remove(CurSelectId);
        }
        // The refusal is sent for CurSelectId whether or not a row existed for it.
        GameNetworkManager.Request_Accept(CurSelectId, 0);
    }

    void AcceptCallBack()
    {
        NKDebugTool.Log("AcceptCallBack:" + CurSelectId);
        // Covers both no selection and a selected row already removed by Refuse.
        if (!ItemList.ContainsKey(CurSelectId))
        {
            HintMsgView.Hint(GameGlobal.GetLang("请选择想要交易的目标"));
            return;
        }
        GameNetworkManager.Request_Accept(CurSelectId, 1);
        UISystem.Pop(UIType.DealListView);
        // Keys are copied first because entries are removed inside the loop, and a dictionary
        // cannot be modified while it is being enumerated.
        List<int> itemList = new List<int>(ItemList.Keys);
        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject obj = ItemList[itemList[i]];
            if (null != obj)
            {
                Destroy(obj);
            }
            ItemList.Remove(itemList[i]);
        }
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.DealListView);
    }
}
