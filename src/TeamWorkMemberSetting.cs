/*
 * Runs the pop-up panel of actions on one chosen team-work member. Each time it is enabled it
 * reads the role id stored by the member cell's click, looks that member up, shows the buttons the
 * local player may use, and places the panel near the pointer. Each button sends one request
 * through TeamWorkManager or opens another view, then closes this panel along with its parent.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

public class TeamWorkMemberSetting : MonoBehaviour {

    private Transform PanelParent;
    private RectTransform rectTransform;
    private Button BtnInfo;
    private Button BtnSend;
    private Button BtnTransfer;
    private Button BtnAdminister;
    private Text TextAdminister;
    private Button BtnKick;
    private Button BtnCaptain;

    /// <summary>
    /// Looked up again on every OnEnable; it can be null, and each button checks for that.
    /// </summary>
    private TeamMemberData currMemberInfo;

    /// <summary>
    /// True when the selected member, not the local player, is an administrator; it sets both the
    /// button label and whether the administer button appoints or revokes.
    /// </summary>
    private bool isAdmini;
    private void Awake()
    {
        PanelParent = transform.Find("PanelParent");
        rectTransform = PanelParent.GetComponent<RectTransform>();
        BtnInfo = PanelParent.Find("BtnInfo").GetComponent<Button>();
        BtnSend = PanelParent.Find("BtnSend").GetComponent<Button>();
        BtnTransfer = PanelParent.Find("BtnTransfer").GetComponent<Button>();
        BtnAdminister = PanelParent.Find("BtnAdminister").GetComponent<Button>();
        TextAdminister = BtnAdminister.transform.Find("Text").GetComponent<Text>();
        BtnKick = PanelParent.Find("BtnKick").GetComponent<Button>();
        BtnCaptain = PanelParent.Find("BtnCaptain").GetComponent<Button>();
    }

    private void OnEnable()
    {
        var currRoleId = TeamWorkManager.GetCurrChoiseRoleId();
        currMemberInfo = TeamWorkManager.GetMemberInfoByRoleId(currRoleId);
        // SetBtnActive must run first because it sets isAdmini, which the label choice below
        // reads.
        SetBtnActive();
        if (isAdmini)
        {
            TextAdminister.text = GameGlobal.GetLang("撤销管理员");
        }
        else
        {
            TextAdminister.text = GameGlobal.GetLang("任命管理员");
        }

        SetPanelPoint();
    }

    private void SetPanelPoint()
    {
        Vector3 pos = Input.mousePosition;
        float width = rectTransform.rect.width;
        float height = rectTransform.rect.height;
        float screenW = MainGame.screenW;
        float screenH = MainGame.screenH;
        // The panel is placed to the right of the pointer and flips to the left when it would pass
        // the right edge: with screenW 1280, width 200 and pointer x 1200, 760 exceeds 440, so x
        // becomes 360.
        float  anchoredPosX = pos.x - screenW / 2 + width;
        float anchoredPosY = pos.y - screenH / 2;


        if (anchoredPosX > screenW / 2- width)
        {
            anchoredPosX = pos.x - screenW / 2 - width;
        }

        // Y is clamped between the bottom edge and 50 below the top: with screenH 720, height 300
        // and pointer y 700, 340 is limited to 160, while the lower bound -210 is not reached.
        anchoredPosY = Mathf.Min(anchoredPosY, screenH/2-50- height/2);
        anchoredPosY = Mathf.Max(anchoredPosY, -(screenH/2 -  height/2));
        rectTransform.anchoredPosition = new Vector2(anchoredPosX, anchoredPosY);
    }
    private void Start()
    {
        // A click on the panel's own background closes it.
        EventTriggerListener.Get(gameObject).onClick =
       new EventTriggerListener.VoidDelegate(OnBtnSelfHandle);

        BtnInfo.onClick.AddListener(OnBtnInfoHandle);
        BtnSend.onClick.AddListener(OnBtnSendHandle);
        BtnTransfer.onClick.AddListener(OnBtnTransferHandle);
        BtnAdminister.onClick.AddListener(OnBtnAdministerHandle);
        BtnKick.onClick.AddListener(OnBtnKickHandle);
        BtnCaptain.onClick.AddListener(OnBtnCaptainHandle);
    }

    public void SetBtnActive()
    {
        bool isLeader = TeamWorkManager.IsTeamWorkLeader();
        isAdmini = currMemberInfo != null && TeamWorkManager.IsTeamWorkAdministerByRoleId(currMemberInfo.RoleID);
        // Info and send buttons are never toggled here, so they stay visible for every viewer.
        BtnTransfer.gameObject.SetActive(isLeader);
        BtnAdminister.gameObject.SetActive(isLeader);
        // Admins get kick and captain but not transfer or admin rights. Here selfAdmini is the
        // viewing player's admin status.
        bool selfAdmini = TeamWorkManager.IsTeamWorkAdministerByRoleId(GameGlobal.Data.roleData.RoleID);
        BtnKick.gameObject.SetActive(isLeader || selfAdmini);
        BtnCaptain.gameObject.SetActive(isLeader || selfAdmini);
    }

    private void OnBtnSelfHandle(GameObject obj)
    {
        CloseSelfPanel();
    }

    private void CloseSelfPanel()
    {
        // The panel and its parent are hidden together, so the parent is shown again whenever the
        // panel is reopened.
        transform.gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }

    #region 按钮
    private void OnBtnInfoHandle()
    {
        // Unlike the other buttons, info closes the panel even when no member was found.
        if (currMemberInfo != null)
        {
            GameNetworkManager.Request_OtherRoleInfoImport(currMemberInfo.RoleID);
        }
        CloseSelfPanel();
    }

    private void OnBtnSendHandle()
    {
        if (currMemberInfo == null)
        {
            return;
        }

        // A friend opens straight on the friend page; anyone else opens on the recent-contacts
        // page with ChatData built from this member's record.
        bool isFriend = TeamWorkManager.MemberIsFriendByRoleId(currMemberInfo.RoleID);

        if (isFriend)
        {
            FriendView.Par par = new FriendView.Par();
            par.tabType = FriendView.FriendTabEnum.FriendTab;
            par.friendPageEnum = FriendView.MainFriendPageEnum.Friend;
            par.friendRoleID = currMemberInfo.RoleID;
            UISystem.Push(new FriendContext(par));
        }
        else
        {
            FriendView.Par par = new FriendView.Par();
            par.tabType = FriendView.FriendTabEnum.FriendTab;
            par.friendPageEnum = FriendView.MainFriendPageEnum.Lately;
            par.friendRoleID = currMemberInfo.RoleID;
            par.ChatData = new FriendChatRoleData()
            {
                ID = currMemberInfo.RoleID,
                Name = currMemberInfo.RoleName,
                Level = currMemberInfo.Level,
                Occupation = currMemberInfo.Occupation,
                RoleSex = currMemberInfo.RoleSex
            };
            UISystem.Push(new FriendContext(par));
        }
        CloseSelfPanel();
    }

    private void OnBtnTransferHandle()
    {
        if (currMemberInfo == null)
        {
            return;
        }
        TeamWorkManager.SendTeamWorkAppoint(GameGlobal.Data.roleData.RoleID, currMemberInfo.RoleID);
        CloseSelfPanel();
    }

    private void OnBtnAdministerHandle()
    {
        if (currMemberInfo == null)
        {
            return;
        }
        int mgtPosPlayer = 0;
        string hintMsg = string.Empty;
        // Code 2 requests a revoke and 1 an appointment, matching the isAdmini status of the
        // selected member.
        if (isAdmini)// 如果身份是管理员
        {
            mgtPosPlayer = 2; // 撤销
            hintMsg = string.Format("确定撤销{0}的管理权限吗？", currMemberInfo.RoleName);
        }
        else
        {
            mgtPosPlayer = 1; //任命
            hintMsg = string.Format("确定任命{0}为管理员吗？", currMemberInfo.RoleName);
        }
        string[] arrSelect =
        {
          GameGlobal.GetLang("拒绝"),
          GameGlobal.GetLang("同意")
        };
        // The panel closes right after the box is shown, and the callback uses the captured member
        // and code; only a callback value of 2 sends the request.
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"),
            GameGlobal.GetLang(hintMsg), arrSelect,
            i =>
            {
                if (i == 1) // 点击拒绝
                {
                }
                else if (i == 2)
                {
                    TeamWorkManager.SendTeamWorkRevokeMgr(GameGlobal.Data.roleData.RoleID, currMemberInfo.RoleID, mgtPosPlayer);
                }
            }, "default");
        CloseSelfPanel();
    }

    private void OnBtnKickHandle()
    {
        if (currMemberInfo == null)
        {
            return;
        }
        // The local player is sent as the acting role and the selected member as the target; the
        // transfer, administer and captain requests use the same pair.
        TeamWorkManager.SendTeamWorkRemove(GameGlobal.Data.roleData.RoleID, currMemberInfo.RoleID);
        CloseSelfPanel();
    }

    private void OnBtnCaptainHandle()
    {
        if (currMemberInfo == null)
        {
            return;
        }
        TeamWorkManager.SendTeamWorkSetLeader(GameGlobal.Data.roleData.RoleID, currMemberInfo.RoleID);
        CloseSelfPanel();
    }
    #endregion


}
