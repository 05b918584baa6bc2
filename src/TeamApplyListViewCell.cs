/*
 * Fills one invite row from ApplyListData and wires its button to send a team invite or a guild
 * invite for that role, depending on applyType.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

public class TeamApplyListViewCell : NKMonoBehaviour
{
    private TeamApplyListView.ApplyListData mData;

    public TeamApplyListView.ApplyListData Data
    {
        get { return mData; }
        set { mData = value; Refresh(); }
    }

    private void Refresh()
    {
        transform.Find("Name").GetComponent<Text>().text = Data.RoleName;
        // Shows Level + Zhuansheng * 100; for example, Level 45 with Zhuansheng 2 reads Lv.245.
        transform.Find("Level").GetComponent<Text>().text = string.Format("Lv.{0}", Data.Level + Data.Zhuansheng * 100);
        GlobalMethod.GetRoleHead(transform.Find("Icon").gameObject, Data.Occupation, Data.RoleSex);

        transform.Find("BtnApply/Text").GetComponent<Text>().text = GameGlobal.GetLang("邀请");
        // Listeners are replaced on every Data assignment, so reassigning a cell keeps one click to
        // one invite.
        transform.Find("BtnApply").GetComponent<Button>().onClick.RemoveAllListeners();
        // The handler reads Data at click time, so it uses the latest assignment. After sending,
        // it turns the button off.
        transform.Find("BtnApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (Data.applyType == TeamApplyListView.ApplyType.Team)
            {
                TeamManager.SendCMD(TeamCmds.Invite, Data.RoleID, 0);
            }
            else if (Data.applyType == TeamApplyListView.ApplyType.Guild)
            {
                GameNetworkManager.INVITEADDMEMBER(Data.RoleID);
            }

            transform.Find("BtnApply").GetComponent<Button>().interactable = false;
        });
    }
}
