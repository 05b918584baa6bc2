/*
 * Shows one pending friend application as a list row and turns its three buttons into network
 * requests about the applicant. Awake wires the buttons once, and each handler reads the data
 * field only when clicked, so SetFriendApplyItem must run before any click or the handlers hit a
 * null data.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

public class FriendApplyItem : NKMonoBehaviour {
    public ApplyFriendData data;
    void Awake()
    {
        transform.Find("btn_ignore").GetComponent<Button>().onClick.AddListener(() =>
        {
            GameNetworkManager.HANDLE_APPLY_FRIEND(ApplyFriendType.Ignore, data.OtherRoleID);
        });
        transform.Find("btn_agree").GetComponent<Button>().onClick.AddListener(() =>
        {
                GameNetworkManager.HANDLE_APPLY_FRIEND(ApplyFriendType.Accept, data.OtherRoleID);
        });
        transform.Find("IconBG").GetComponent<Button>().onClick.AddListener(() => {
            GameNetworkManager.Request_OtherRoleInfo(data.OtherRoleID, 4);
        });
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public void SetFriendApplyItem(ApplyFriendData info)
    {
        data = info;
        transform.Find("Text").GetComponent<Text>().text = info.OtherRoleName;
        GlobalMethod.GetRoleHead(transform.Find("IconBG/Icon").GetComponent<Image>().gameObject, info.OtherOccupation, info.RoleSex);
        // OtherChangeLifeLev counts as hundreds on top of OtherLevel, so values 2 and 35 display
        // as Lv235.
        transform.Find("IconBG/Text").GetComponent<Text>().text = "Lv"+(info.OtherChangeLifeLev*100+ info.OtherLevel);
    }
}
