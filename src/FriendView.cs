using System.Collections.Generic;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The friend window: a friend tab (the friend list and the lately-contacted list) and a mail tab.
/// It opens on the tab and page its Par names, adding Par.ChatData to the lately contacts and
/// selecting Par.friendRoleID.
/// </summary>
public class FriendView : BaseView
{
    public enum FriendTabEnum
    {
        FriendTab,
        MailTab
    }

    public enum MainFriendPageEnum
    {
        Friend,
        Lately
    }

    public class Par
    {
        public FriendTabEnum tabType;
        public MainFriendPageEnum friendPageEnum;
        public int friendRoleID;
        public FriendChatRoleData ChatData;
        /// <summary>Put into the chat input for the selected role.</summary>
        public string msg;
        /// <summary>Select friendRoleID even when the friend and lately lists do not hold it yet.</summary>
        public bool ignoreReality;
    }

    /// <summary>The open friend window, null while it is closed.</summary>
    public static FriendView shared;

    /// <summary>The chat input row, shown while a contact is selected.</summary>
    public GameObject inputPart;

    /// <summary>Sworn titles by rank (1 eldest), elder-or-younger flag and sex, as in RelationshipView.</summary>
    private static readonly Dictionary<string, string> swornTitles = new Dictionary<string, string>()
    {
        { "110", "大哥" }, { "210", "二哥" }, { "310", "三哥" }, { "410", "四哥" },
        { "111", "大姐" }, { "211", "二姐" }, { "311", "三姐" }, { "411", "四姐" },
        { "200", "二弟" }, { "300", "三弟" }, { "400", "四弟" }, { "500", "五弟" },
        { "201", "二妹" }, { "301", "三妹" }, { "401", "四妹" }, { "501", "五妹" },
    };

    private MainFriendPageEnum currentPage;
    private Toggle tgl_friend, tgl_mail, tgl_friendPage, tgl_latelyPage;
    private GameObject friendTabObj, mailTabObj;
    private MyDoubleToggle friendList;
    private ScrollRect friendScroll;
    private AddFriendPage addFriendPage;
    private InputField inputField;

    private void Awake()
    {
        shared = this;
        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.FriendView);
        });
        tgl_friend = transform.Find("Tabs/tgl_friend").GetComponent<Toggle>();
        tgl_mail = transform.Find("Tabs/tgl_mail").GetComponent<Toggle>();
        friendTabObj = transform.Find("FriendTab").gameObject;
        mailTabObj = transform.Find("MailTab").gameObject;
        tgl_friendPage = transform.Find("FriendTab/Pages/tgl_friend").GetComponent<Toggle>();
        tgl_latelyPage = transform.Find("FriendTab/Pages/tgl_lately").GetComponent<Toggle>();
        friendScroll = transform.Find("FriendTab/FriendList").GetComponent<ScrollRect>();
        friendList = transform.Find("FriendTab/FriendList/Viewport/Content").GetComponent<MyDoubleToggle>();
        addFriendPage = transform.Find("FriendTab/AddFriendPage").GetComponent<AddFriendPage>();
        transform.Find("FriendTab/btn_addFriend").GetComponent<Button>().onClick.AddListener(() =>
        {
            addFriendPage.gameObject.SetActive(true);
            addFriendPage.Init();
        });
        addFriendPage.gameObject.SetActive(false);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_GetFriendGroupList, LogicEventName.GROUP_UI, RefreshFriendList);
        inputPart = transform.Find("FriendTab/inputPart").gameObject;
        inputField = transform.Find("FriendTab/inputPart/InputField").GetComponent<InputField>();
        tgl_friend.onValueChanged.AddListener(b => { if (b) ShowTab(FriendTabEnum.FriendTab); });
        tgl_mail.onValueChanged.AddListener(b => { if (b) ShowTab(FriendTabEnum.MailTab); });
        tgl_friendPage.onValueChanged.AddListener(b => { if (b) ShowPage(MainFriendPageEnum.Friend); });
        tgl_latelyPage.onValueChanged.AddListener(b => { if (b) ShowPage(MainFriendPageEnum.Lately); });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Par par = UItype.Data as Par ?? new Par();
        if (par.ChatData != null && !GameChatLogic.tempChatTurn.Exists(c => c.ID == par.ChatData.ID))
        {
            GameChatLogic.tempChatTurn.Insert(0, par.ChatData);
        }
        GameNetworkManager.S_GetFriendsGroups();
        ShowTab(par.tabType);
        if (par.tabType != FriendTabEnum.FriendTab)
        {
            return;
        }
        if (par.friendRoleID <= 0 || !par.ignoreReality && !PlayerInfo.friendValueDic.ContainsKey(par.friendRoleID) && !GameChatLogic.tempChatTurn.Exists(c => c.ID == par.friendRoleID))
        {
            ShowPage(par.friendPageEnum);
        }
        else if (par.friendPageEnum == MainFriendPageEnum.Lately)
        {
            SelecteLatelyListItem(par.friendRoleID);
        }
        else
        {
            SelectedFriendListItem(par.friendRoleID);
        }
        if (!string.IsNullOrEmpty(par.msg))
        {
            inputField.text = par.msg;
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        shared = null;
    }

    protected override void OnDestroy()
    {
        if (shared == this)
        {
            shared = null;
        }
    }

    /// <summary>Shows the lately-contacted page with the given role selected.</summary>
    public void SelecteLatelyListItem(int roleID)
    {
        ShowTab(FriendTabEnum.FriendTab);
        ShowPage(MainFriendPageEnum.Lately);
        Select(roleID);
    }

    /// <summary>Shows the friend list (friends, blacklist and enemies) with the given role selected.</summary>
    public void SelectedFriendListItem(int roleID)
    {
        ShowTab(FriendTabEnum.FriendTab);
        ShowPage(MainFriendPageEnum.Friend);
        if (PlayerInfo.MyFriendGroupList != null)
        {
            friendList.SelectListItem(roleID, PlayerInfo.MyFriendGroupList);
        }
        Select(roleID);
    }

    /// <summary>
    /// The sworn title this player gives the role ("二哥", "三妹", ...), or an empty string when the
    /// role is not a sworn sibling. RoleBirthdayRank holds the sworn role ids, eldest first.
    /// </summary>
    public static string GetSwornTitle(int roleID, int sex)
    {
        SwornBrotherOnlineData data = GameGlobal.Data.CurrentSwornData;
        if (data == null || data.RoleBirthdayRank == null)
        {
            return string.Empty;
        }
        int other = data.RoleBirthdayRank.IndexOf(roleID);
        int self = data.RoleBirthdayRank.IndexOf(GameGlobal.Data.RoleID);
        if (other < 0 || self < 0 || other == self)
        {
            return string.Empty;
        }
        string title;
        return swornTitles.TryGetValue(string.Empty + (other + 1) + (other < self ? 1 : 0) + sex, out title) ? GameGlobal.GetLang(title) : string.Empty;
    }

    /// <summary>Fills the friend list with the friend groups the server sent.</summary>
    private void RefreshFriendList()
    {
        friendList.Clear();
        friendList.Init(friendList.GetComponent<RectTransform>(), friendScroll, PlayerInfo.MyFriendGroupList, data => Select(data == null ? 0 : data.OtherRoleID));
    }

    private void ShowTab(FriendTabEnum tab)
    {
        tgl_friend.isOn = tab == FriendTabEnum.FriendTab;
        tgl_mail.isOn = tab == FriendTabEnum.MailTab;
        friendTabObj.SetActive(tab == FriendTabEnum.FriendTab);
        mailTabObj.SetActive(tab == FriendTabEnum.MailTab);
    }

    private void ShowPage(MainFriendPageEnum page)
    {
        if (currentPage != page)
        {
            Select(0);
        }
        currentPage = page;
        tgl_friendPage.isOn = page == MainFriendPageEnum.Friend;
        tgl_latelyPage.isOn = page == MainFriendPageEnum.Lately;
    }

    private void Select(int roleID)
    {
        inputPart.SetActive(roleID > 0);
    }
}
