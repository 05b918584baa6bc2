/*
 * One row in the gift list. Awake finds the name, level, icon and send button by child path and
 * hooks up the button. SetShopPresentItem stores a friend record and fills the labels. A click
 * passes that friend's role ID to the owning ShopPresentView's SendGift, so shopPresentView must
 * be set before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia;

public class ShopPresentItem : NKMonoBehaviour
{
    private Image friendIcon;
    private Text friendName;
    private Text friendLV;
    private Button presentBtn;
    private TeldeRia.Common.Data.FriendData friend;

    [HideInInspector]
    public ShopPresentView shopPresentView;
    string RoleName
    {
        set
        {
            friendName.text = value;
        }
    }

    string FriendLV
    {
        set
        {
            friendLV.text = value;
        }
    }

    void Awake()
    {
        friendIcon = transform.Find("friendBg/friendIcon").GetComponent<Image>();
        friendName = transform.Find("FriendName").GetComponent<Text>();
        friendLV = transform.Find("FriendLV").GetComponent<Text>();
        presentBtn = transform.Find("presentBtn").GetComponent<Button>();
        presentBtn.onClick.AddListener(PresentBtnCallBack);
    }

    void PresentBtnCallBack()
    {
        shopPresentView.SendGift(friend.OtherRoleID);
    }

    /// <summary>
    /// 设置好友条目信息
    /// </summary>
    public void SetShopPresentItem(TeldeRia.Common.Data.FriendData _friend)
    {
        friend = _friend;
        // A null record shows a localized placeholder name and leaves the level text unchanged.
        if (_friend == null)
        {
            TestRefresh();
            return;
        }
        Refresh();
    }

    void Refresh()
    {        
        RoleName = friend.OtherRoleName;
        FriendLV = friend.OtherLevel.ToString();
    }
    void TestRefresh()
    {
        RoleName = TeldeRia.Common.Data.GameGlobal.GetLang("不知道这是谁");
    }

}
