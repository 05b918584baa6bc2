/*
 * Popup that checks mutual friendship before a give request is sent to another role. OnEnter
 * stores the target ID and asks the server for the friend list; pressing Give scans
 * PlayerInfo._myFriendList as it stands at click time, sends Request_Give only for a mutual
 * friend, otherwise shows a hint, and closes the popup either way.
 */
using UnityEngine;
using UnityEngine.UI;

public class DealSelectionView : UIFramework.BaseView
{
    Button Btn_Give;
    Button Button_Close;
    int otherRoleID;

    void Awake()
    {
        initObj();
    }

    private void initObj()
    {
        Btn_Give = transform.Find("BG/InnerBg/Give/Btn_Give").gameObject.GetComponent<Button>();
        Btn_Give.onClick.AddListener(GiveCallBack);
        Button_Close = transform.Find("BG/Button_Close").GetComponent<Button>();
        Button_Close.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIFramework.UIType.DealSelectionView);
        });
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        // The context must be a DealSelectionContext; any other type makes the as-cast return null
        // and the next line throw.
        DealSelectionContext dealSelectionContext = context as DealSelectionContext;
        otherRoleID = dealSelectionContext.OtherRoleID;
        GameNetworkManager.S_GetFriends();
    }

    void GiveCallBack()
    {
        bool IsFriend = false;
        GlobalMethod.PlayUISound("ui_8", "ui");
        // A null friend list counts as not friends, so no request is sent.
        if (PlayerInfo._myFriendList != null)
        {
            for (int i = 0; i < PlayerInfo._myFriendList.Count; i++)
            {
                if (otherRoleID == PlayerInfo._myFriendList[i].OtherRoleID && PlayerInfo._myFriendList[i].MutualFriend == 1)
                {
                    IsFriend = true;
                }
            }
        }
        if (IsFriend)
        {
            GameNetworkManager.Request_Give(otherRoleID);
        }
        else
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("双方不互为好友不可交易！"));
        }
        UISystem.Pop(UIFramework.UIType.DealSelectionView);
    }
}
