/*
 * Lists the pending applications to join the guild. Each application becomes a clickable row
 * cloned from a template item, and clicking a row asks for that applicant's role details.
 * RefreshAduitPage rebuilds the rows from scratch each time, and a dictionary keeps the link
 * between each row's Button and its application data. Two subscribed events act on the page: a
 * member update that removes the player's own approval right closes it, and the clear-list result
 * empties it.
 */
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia;

using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRiaServer.Tools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuildMemberAduitPage : MonoBehaviour
{
    public delegate void CloseGuildMemberAduit();
    private Button btn_closeGuildMemberAduit;
    private GameObject _guildMemberAduitItem;
    private GameObject _guildMemberAduitItemGrid;
    private Button btn_clearList;

    /// <summary>
    /// Maps each spawned row's Button to its application. Only cloned rows are added, so the hidden
    /// template item is never destroyed on refresh.
    /// </summary>
    private readonly Dictionary<Button, BangHuiMemberApplyData> _guildMemberAduitDic =
        new Dictionary<Button, BangHuiMemberApplyData>();

    private BangHuiMemberApplyData _nowMemberApplyData;
    public CloseGuildMemberAduit closeGuildMemberAduit;


    private void Awake()
    {
        GetGuildMemberAduitPageComponents();
        LanguagesManager.Instance.SetTextsInChildren(transform);

        MonoEventManager.Subscribe<TeldeRia.Common.Data.BangHuiMemberUpdateData>(gameObject,
            TeldeRia.Common.EvnetSystem.LogicEventName.EVE_MemberUpdate, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, MemberUpdate);
    }

    /// <summary>
    /// Only updates about the player's own role matter. If that role's post no longer allows
    /// approving entries, the page closes through the owner's callback.
    /// </summary>
    void MemberUpdate(TeldeRia.Common.Data.BangHuiMemberUpdateData data)
    {
        if (data.Member.RoleID == GameGlobal.Data.roleData.RoleID)
        {
            var permissionInfo = DataTableManager.Get<ConfigGuild>().permissionDic[GameGlobal.Data.roleData.BHZhiWu];
            if (permissionInfo.approveEnter != 1)
            {
                closeGuildMemberAduit();
            }
        }
    }

    private void GetGuildMemberAduitPageComponents()
    {
        btn_closeGuildMemberAduit = transform.Find("btn_closeMemberAduit").GetComponent<Button>();
        _guildMemberAduitItem = transform.Find("MemberAduitListScroll/Viewport/Content/Item").gameObject;
        _guildMemberAduitItemGrid = transform.Find("MemberAduitListScroll/Viewport/Content").gameObject;
        btn_clearList = transform.Find("ClearList").GetComponent<Button>();

        btn_closeGuildMemberAduit.onClick.AddListener(delegate()
        {
            closeGuildMemberAduit();
        });

        btn_clearList.onClick.AddListener(ClearList);
        EventTriggerListener.Get(btn_closeGuildMemberAduit.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_8","ui"); };
        MonoEventManager.Subscribe(gameObject, TeldeRia.Common.EvnetSystem.LogicEventName.CLEARREQUESTLIST_Result, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI,
            ClearPage);
    }

    /// <summary>
    /// True after a refresh with a null or empty list. It lets ClearList skip the confirmation and
    /// show a "no applications" hint instead.
    /// </summary>
    private bool listIsNull;
    private void ClearList()
    {
        GlobalMethod.PlayUISound("ui_5","ui");
        if (listIsNull)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有申请记录"));
            return;
        }

        // The buttons are listed cancel then confirm. Choice 2 sends the clear request and choice
        // 1 does nothing.
        string[] title = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
        string msg = string.Empty;
        msg = GameGlobal.GetLang("您确定清空申请列表吗？");

        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg, title, delegate(int i)
        {
            switch (i)
            {
                case 1:

                    break;
                case 2:
                    GameNetworkManager.CLEARREQUESTLIST();
                    break;

            }
        });
    }

    /// <summary>
    /// Runs when the clear-list result arrives and empties the page by refreshing with null.
    /// </summary>
    private void ClearPage()
    {
        RefreshAduitPage(null);
    }

    /// <summary>
    /// Hides the network-waiting indicator and shows the page first, so even an empty result closes
    /// the wait. Old rows are destroyed and the map cleared before new rows are built.
    /// </summary>
    public void RefreshAduitPage(List<BangHuiMemberApplyData> dataList)
    {
        HintMsgView.HideNetWaiting();
        transform.gameObject.SetActive(true);
        //清空数据
        foreach (var key in _guildMemberAduitDic.Keys) Destroy(key.gameObject);

        _guildMemberAduitDic.Clear();
        listIsNull = false;
        if (dataList == null || dataList.Count <= 0)
        {
            listIsNull = true;
            return;
        }

        for (var i = 0; i < dataList.Count; i++)
        {
            var newItem = UIUtility.AddCell(_guildMemberAduitItem, _guildMemberAduitItemGrid.transform);
            var item = newItem.GetComponent<Button>();
            _guildMemberAduitDic[item] = dataList[i];
            newItem.SetActive(true);
            // The applicant's profession indexes PlayerInfo.OccupationNames, and the name found
            // there is then localized.
            newItem.transform.Find("Occupation").GetComponent<Text>().text =
                GameGlobal.GetLang(PlayerInfo.OccupationNames[dataList[i].profession]);
            newItem.transform.Find("RoleName").GetComponent<Text>().text = dataList[i].Name;
            newItem.transform.Find("Level").GetComponent<Text>().text = dataList[i].Level.ToString();
            newItem.transform.Find("FScore").GetComponent<Text>().text = dataList[i].CombatForce.ToString();
            // The Grid child marks the selected row, so each new row starts unmarked.
            newItem.transform.Find("Grid").gameObject.SetActive(false);
            item.onClick.AddListener(delegate { GuildMemberAuditClick(item); });
        }
    }

    private Button curSelect;

    /// <summary>
    /// Looks up the clicked row's application and requests that role's info with the value 2. It
    /// then moves the Grid selection mark from the previous row to this one.
    /// </summary>
    private void GuildMemberAuditClick(Button sender)
    {
        _guildMemberAduitDic.TryGetValue(sender, out _nowMemberApplyData);
        GameNetworkManager.Request_OtherRoleInfo(_nowMemberApplyData.RoleId, 2);
        if (curSelect != null)
        {
            curSelect.transform.Find("Grid").gameObject.SetActive(false);
        }
        curSelect = sender;
        curSelect.transform.Find("Grid").gameObject.SetActive(true);
    }
}
