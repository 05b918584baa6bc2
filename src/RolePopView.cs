/*
 * Shows a popup of actions on another player's role. OnEnter takes a RolePopContext and keeps its
 * streamRoleData in OtherRoleInfo. It then hides the guild- and list-specific buttons, fills the
 * head, level, name, team and cultivation texts, and turns buttons on according to the data's Type
 * code. Awake finds every child by a fixed path and binds one click handler per button, so the
 * prefab hierarchy must match those paths. Each handler reads OtherRoleInfo and sends a request,
 * opens another UI or shows a hint or confirm box, and most also pop this popup. A coroutine then
 * resizes the background to fit the visible buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.Enum;
using TeldeRia.Network.Core;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRiaServer.Tools;
using TeldeRia.Common.Manager;

public class RolePopView: BaseView
    {
        /// <summary>
        /// Background panel. ShowRoleInfoByType moves it by Type, and SetSize sets its height from
        /// btnsParent.
        /// </summary>
        RectTransform bg;
        Button btn_addBlock;//加入屏蔽
        Button btn_addEnemy;//加入仇人
        Button btn_privateChat;//私聊
        Button btn_detail;//查看详情
        Button btn_InviteJointeam;//邀请入队        
        Button btn_ApplyJointeam;//申请入队
        Button btn_addMember;//招募
        Button btn_Aduit;//审核
        Button btn_BlackList;//删除黑名单
        Text txt_BlackList;//删除黑名单
        Button btn_fireMember;//逐出公会
        Button btn_addFriend;//添加好友
        Text txt_addFriend;//添加好友Text
        Button btn_PermissionChange;//职位变更
        Button btn_RemoveLatelyList;//最近联系人排除
        Button btn_RemoveEnemy;//仇人排除        
        Button btn_space;//空间      
        Button btn_relation;//关系            
        Button btn_ReqTrans;//交易
        /// <summary>
        /// Container of all action buttons. SetSize reads its height after buttons are toggled.
        /// </summary>
        RectTransform btnsParent;
        
        Image img_head;
        /// <summary>
        /// Context from the last OnEnter. btnRemoveLatelyListCallback still reads the role ID from
        /// it rather than from OtherRoleInfo.
        /// </summary>
        RolePopContext selfContext;
        /// <summary>
        /// Panel position used for every Type except 7.
        /// </summary>
        Vector3 normolPosition = new Vector3(0,160,0);
        /// <summary>
        /// Panel position for Type 7, set in Awake from the screen size.
        /// </summary>
        Vector3 specialPosition;
        
        Text txt_level;
        Text txt_name;
        Text txt_team;
        Text txt_magic;
        /// <summary>
        /// Team size cap. This default is always overwritten in Awake from the Teamlimit config,
        /// and it is used both for display and for the full-team checks.
        /// </summary>
        int teamMaxCount=2;
        /// <summary>
        /// The role being acted on. Every button handler reads it. Because it is a field, it keeps
        /// its value after the popup is popped, which the handlers that call closeSelf first rely
        /// on.
        /// </summary>
        StreamRoleDataToClient OtherRoleInfo;
        
        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {

            // Offset from the screen centre. For example, with screenW 1280 and screenH 720 this
            // gives (0, 250, 0).
            specialPosition = new Vector3(MainGame.screenW/2f-640,MainGame.screenH/2f-110,0);
            img_head = transform.Find("bg/bg_head/img_head").GetComponent<Image>();
            txt_level = transform.Find("bg/bg_head/bg_level/txt_level").GetComponent<Text>();
            txt_name = transform.Find("bg/txt_name").GetComponent<Text>();
            txt_team = transform.Find("bg/txt_team").GetComponent<Text>();
            txt_magic = transform.Find("bg/txt_magic").GetComponent<Text>();
            bg = transform.Find("bg").GetComponent<RectTransform>();
            btnsParent = this.transform.Find("bg/btns").GetComponent<RectTransform>();
            btn_privateChat = transform.Find("bg/btns/btn_srlt").GetComponent<Button>();
            btn_detail = transform.Find("bg/btns/btn_ck").GetComponent<Button>();           
            btn_InviteJointeam = transform.Find("bg/btns/btn_yqrd").GetComponent<Button>();            
            btn_ApplyJointeam = transform.Find("bg/btns/btn_sqrd").GetComponent<Button>();            
            btn_addFriend = transform.Find("bg/btns/btn_Friend").GetComponent<Button>();            
            txt_addFriend = transform.Find("bg/btns/btn_Friend/Text").GetComponent<Text>();
            btn_addBlock = transform.Find("bg/btns/btn_jrpb").GetComponent<Button>();            
            btn_addEnemy = transform.Find("bg/btns/btn_jrcr").GetComponent<Button>();            
            btn_addMember = transform.Find("bg/btns/btn_addMember").GetComponent<Button>();            
            btn_fireMember = transform.Find("bg/btns/btn_fireMember").GetComponent<Button>();            
            btn_PermissionChange = transform.Find("bg/btns/btn_PermissionChange").GetComponent<Button>();            
            btn_Aduit = transform.Find("bg/btns/btn_Aduit").GetComponent<Button>();
            btn_BlackList = transform.Find("bg/btns/btn_BlackList").GetComponent<Button>();
            txt_BlackList = transform.Find("bg/btns/btn_BlackList/Text").GetComponent<Text>();
            btn_RemoveLatelyList = transform.Find("bg/btns/btn_RemoveLatelyList").GetComponent<Button>();
            btn_RemoveEnemy = transform.Find("bg/btns/btn_RemoveEnemy").GetComponent<Button>();            
            btn_space = transform.Find("bg/btns/btn_space").GetComponent<Button>();            
            btn_relation = transform.Find("bg/btns/btn_relation").GetComponent<Button>();            
            btn_ReqTrans = transform.Find("bg/btns/btn_ReqTrans").GetComponent<Button>();            

            // Each button gets exactly one listener here. Since Awake runs once per instance,
            // re-entering the view does not stack handlers.
            btn_privateChat.onClick.AddListener(btnPrivateChatCallback);
            btn_detail.onClick.AddListener(btnDetailCallback);
            btn_InviteJointeam.onClick.AddListener(btnInviteTeamCallback);
            btn_ApplyJointeam.onClick.AddListener(btnApplyTeamCallback);
            btn_addEnemy.onClick.AddListener(btnAddEnemyCallback);
            btn_addBlock.onClick.AddListener(btnAddBlockCallback);
            btn_fireMember.onClick.AddListener(btnFireMemberCallback);
            btn_addMember.onClick.AddListener(btnAddMemberCallback);
            btn_PermissionChange.onClick.AddListener(btnPermissionChange);
            btn_Aduit.onClick.AddListener(btnAduitCallback);
            btn_addFriend.onClick.AddListener(btnAddFriendCallback);
            btn_BlackList.onClick.AddListener(btnBlackListCallback);
            btn_RemoveEnemy.onClick.AddListener(btnRemoveEnemyCallback);
            btn_RemoveLatelyList.onClick.AddListener(btnRemoveLatelyListCallback);
            btn_space.onClick.AddListener(btnOpenSpace);
            btn_relation.onClick.AddListener(btnOpenRelation);
            btn_ReqTrans.onClick.AddListener(btnOpenTrans);
            // int.Parse throws a FormatException if the config value is not an integer, which
            // would stop Awake right here after all listeners are bound.
            teamMaxCount = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["Teamlimit"].Value);
        }

        public override void OnPreEnter(BaseContext context)
        {
            base.OnPreEnter(context);
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // The cast gives null for any other context type, and the next line would then throw.
            selfContext = context as RolePopContext;
            OtherRoleInfo = selfContext.streamRoleData;
            // Hides the guild and list buttons first, so that only the Type switch below can turn
            // them on again for this role.
            CloseSpecialBtn();
           
            ShowRoleInfoByType();

            // A click on the backdrop closes the popup. The handler is replaced, not added, on
            // each entry.
            EventTriggerListener.Get(transform.Find("nonobak").gameObject).onClick = o =>
            {
                closeSelf();
            };
            // The coroutine is started by its string name, so renaming SetSize breaks the resize
            // without any compile error.
            StartCoroutine("SetSize");
        }
        void ShowRoleInfoByType()
        {
            // With no role data, nothing is refreshed, and the panel and buttons keep whatever
            // state they last had.
            if (OtherRoleInfo == null)
            {
                return;
            }
            bg.gameObject.SetActive(true);
            GlobalMethod.GetRoleHead(img_head.gameObject, OtherRoleInfo.olineData.Occupation, OtherRoleInfo.olineData.RoleSex);
            txt_level.text = OtherRoleInfo.olineData.Level.ToString();
            txt_name.text = OtherRoleInfo.olineData.Name;
            // Shows "-/-" when the role has no team. Otherwise it shows the count over the
            // configured cap, for example 3 members with a cap of 4 gives "3/4".
            string teamcountstr = OtherRoleInfo.olineData.TeamRidCount==0?string.Format("-/-"):string.Format("{0}/{1}", OtherRoleInfo.olineData.TeamRidCount, teamMaxCount);
            txt_team.text = string.Format(GameGlobal.GetLang("队伍: {0}"),teamcountstr);
            // Shows MagicKa in units of 10000, truncated (not rounded) to one decimal. For
            // example, 123456 becomes 12.3456, then 123.456 after times 10, truncates to 123, and
            // divides to 12.3.
            txt_magic.text = string.Format(GameGlobal.GetLang("修为: {0}"),System.Math.Truncate((double)(OtherRoleInfo.olineData.MagicKa/10000F*10))/10d);

            btn_privateChat.gameObject.SetActive(true);
            btn_detail.gameObject.SetActive(true);
            btn_InviteJointeam.gameObject.SetActive(true);
            btn_ApplyJointeam.gameObject.SetActive(true);
            btn_BlackList.gameObject.SetActive(true);
            // Trading is off by default, and only Type 7 turns it back on below.
            btn_ReqTrans.gameObject.SetActive(false);
            // The relation button depends on the local player's level (30 or more), not on the
            // other role's level.
            btn_relation.gameObject.SetActive(GameGlobal.Data.roleData.Level >= 30);
            // When IsFrend is 0 the button reads "删除好友", and btnAddFriendCallback then asks for
            // confirmation and removes. Any other value reads "添加好友" and sends an add request.
            txt_addFriend.text = OtherRoleInfo.olineData.IsFrend != 0 ?GameGlobal.GetLang( "添加好友") :GameGlobal.GetLang( "删除好友");
            // The label follows IsBlack the same way that btnBlackListCallback branches on it.
            txt_BlackList.text = OtherRoleInfo.olineData.IsBlack != 0 ?GameGlobal.GetLang( "添加黑名单") :GameGlobal.GetLang( "移除黑名单");
            // Type selects the panel position and the extra buttons. A Type with no case here
            // leaves the position and btn_addFriend as they were before.
            switch (OtherRoleInfo.Type)
            {
                case 3:       //最近联系人
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    btn_RemoveLatelyList.gameObject.SetActive(true);
                    break;
                case 4:       //好友
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    break;
                case 5:       //黑名单
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(false);
                    break;
                case 6:       //仇人
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    break;
                case 7:       //随机联系人
                    bg.anchoredPosition = specialPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    btn_ReqTrans.gameObject.SetActive(true);
                    break;
                case 8:       //最接近
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    break;
                case 9:       //世界聊天
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    break;
                case 10:      //附近聊天
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    break;
                case 1:       //公会
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    btn_ReqTrans.gameObject.SetActive(false);
                    RoleData self = GameGlobal.Data.roleData;
                    // Fire needs three things: the local player's post must have FireMember set to
                    // 1 in the guild permission table, the target must be someone else, and the
                    // target's post must be one the local player may operate on.
                    btn_fireMember.gameObject.SetActive(DataTableManager.Get<ConfigGuild>().permissionDic[self.BHZhiWu].FireMember == 1 && self.RoleID != OtherRoleInfo.olineData.RoleID && CanOperation(OtherRoleInfo.olineData.SocietyPost));
                    // Position change needs the same self and post checks as fire, but no
                    // permission-table flag.
                    btn_PermissionChange.gameObject.SetActive(self.RoleID != OtherRoleInfo.olineData.RoleID && CanOperation(OtherRoleInfo.olineData.SocietyPost));
                    break;
                case 2:       //公会审核
                    bg.anchoredPosition = normolPosition;
                    btn_Aduit.gameObject.SetActive(true);
                    break;
                case 11:      //切磋
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    break;
                case 12:      //打败你的仇人
                    bg.anchoredPosition = normolPosition;
                    btn_addFriend.gameObject.SetActive(true);
                    break;
            }
        }

        void CallFromFriendSys()
        {
        }

        /// <summary>
        /// Fills the same texts as ShowRoleInfoByType, but it shows MagicKa unscaled and joins the
        /// label and value with a full-width colon.
        /// </summary>
        void CallFromLately()
        {
            OtherRoleInfo = selfContext.streamRoleData;

            GlobalMethod.GetRoleHead(img_head.gameObject, OtherRoleInfo.olineData.Occupation, OtherRoleInfo.olineData.RoleSex);
            txt_level.text = OtherRoleInfo.olineData.Level.ToString();
            txt_name.text = OtherRoleInfo.olineData.Name;
            string teamcountstr = OtherRoleInfo.olineData.TeamRidCount == 0 ? string.Format("-/-") : string.Format("{0}/{1}", OtherRoleInfo.olineData.TeamRidCount, teamMaxCount);
            txt_team.text = GameGlobal.GetLang("队伍") + string.Format("：{0}", teamcountstr);
            txt_magic.text = GameGlobal.GetLang("修为") + string.Format("：{0}", OtherRoleInfo.olineData.MagicKa);

            btn_addFriend.gameObject.SetActive(true);
            btn_BlackList.gameObject.SetActive(true);
            btn_RemoveLatelyList.gameObject.SetActive(true);
        }

        void CallFromGuildAduit()
        {
            btn_addMember.gameObject.SetActive(false);
            btn_Aduit.gameObject.SetActive(true);
        }


        /// <summary>
        /// Repeats the guild button rules of ShowRoleInfoByType case 1. OtherRoleInfo must already
        /// be set before it is called.
        /// </summary>
        void CallFromGuild()
        {
            RoleData self = GameGlobal.Data.roleData;
            btn_fireMember.gameObject.SetActive(DataTableManager.Get<ConfigGuild>().permissionDic[self.BHZhiWu].FireMember == 1 && self.RoleID != OtherRoleInfo.olineData.RoleID && CanOperation(OtherRoleInfo.olineData.SocietyPost));
            btn_PermissionChange.gameObject.SetActive(self.RoleID != OtherRoleInfo.olineData.RoleID && CanOperation(OtherRoleInfo.olineData.SocietyPost));
        }

        /// <summary>
        /// Waits 0.1 s before reading btnsParent's height, giving the buttons toggled in OnEnter
        /// time to change it. The panel then becomes 108 plus that height, for example 108 + 300 =
        /// 408.
        /// </summary>
        IEnumerator SetSize()
        {
            yield return new WaitForSeconds(0.1f);
            bg.sizeDelta = new Vector2(bg.sizeDelta.x, 108 + btnsParent.sizeDelta.y);
        }

        /// <summary>
        /// Hides the buttons that only certain Type cases enable. The basic buttons are switched on
        /// directly in ShowRoleInfoByType instead.
        /// </summary>
        void CloseSpecialBtn()
        {
            btn_addMember.gameObject.SetActive(false);
            btn_fireMember.gameObject.SetActive(false);
            btn_PermissionChange.gameObject.SetActive(false);
            btn_Aduit.gameObject.SetActive(false);
            btn_RemoveEnemy.gameObject.SetActive(false);
            btn_RemoveLatelyList.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shared close path: plays the close sound and pops this popup.
        /// </summary>
        void closeSelf()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.RolePop);
        }

        /// <summary>
        /// The checks run in a fixed order. First, roles with an ID below 10000000 are refused.
        /// Then the local player's level is checked against SendMsgLevel, then the target's level.
        /// Only after that is a chat target chosen by Type.
        /// </summary>
        void btnPrivateChatCallback()
        {
            // Parsed before any check, so a non-integer config value throws before the popup is
            // even closed.
            int openLevel = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SendMsgLevel"));
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Closes before the checks, so every failing check leaves only its hint on screen.
            closeSelf();
            if (OtherRoleInfo.olineData.RoleID<10000000)
            {
                HintMsgView.Hint(GameGlobal.GetLang("对方拒绝接受陌生人信息！"));
                return;
            }
            if (GameGlobal.Data.roleData.Level < openLevel)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("达到{0}级才可以发送信息喔！"), openLevel));
                return;
            }
            if (OtherRoleInfo.olineData.Level < openLevel)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("只能向{0}级以上的玩家发送信息！"), openLevel));
                return;
            }
            switch (OtherRoleInfo.Type)
            {
                // Type 3 selects the entry in the open friend view's recent-contacts list, and
                // Types 4 to 6 select the entry in its friend list. Both go through the shared
                // FriendView instance, not a new push.
                case 3:       //最近联系人
                    FriendView.shared.SelecteLatelyListItem(OtherRoleInfo.olineData.RoleID);
                    break;
                case 4:       //好友
                    FriendView.shared.SelectedFriendListItem(OtherRoleInfo.olineData.RoleID);
                    break;
                case 5:       //黑名单
                    FriendView.shared.SelectedFriendListItem(OtherRoleInfo.olineData.RoleID);
                    break;
                case 6:       //仇人
                    FriendView.shared.SelectedFriendListItem(OtherRoleInfo.olineData.RoleID);
                    break;
                default:
                    // Any other Type first closes the space view if it is open, then pushes the
                    // friend view.
                    if (UISystem.IsUIOpen(UIType.SpaceView))
                    {
                        UISystem.Pop(UIType.SpaceView);
                    }
                    //如果不是好友,就先打开好友界面再发送消息   否则... 把发送对象加入【最近联系人】，然后打开【好友界面】跳转 最近联系人 
                    if (OtherRoleInfo.olineData.IsFrend == 0)
                    {
                        FriendView.Par par = new FriendView.Par();
                        par.tabType = FriendView.FriendTabEnum.FriendTab;
                        par.friendPageEnum = FriendView.MainFriendPageEnum.Friend;
                        par.friendRoleID = OtherRoleInfo.olineData.RoleID;
                        UISystem.Push(new FriendContext(par));
                    }
                    else
                    {
                        FriendView.Par par = new FriendView.Par();
                        par.tabType = FriendView.FriendTabEnum.FriendTab;
                        par.friendPageEnum = FriendView.MainFriendPageEnum.Lately;
                        par.friendRoleID = OtherRoleInfo.olineData.RoleID;

                        var newChatData = new FriendChatRoleData();
                        newChatData.ID = OtherRoleInfo.olineData.RoleID;
                        newChatData.Name = OtherRoleInfo.olineData.Name;
                        newChatData.Level = OtherRoleInfo.olineData.Level;
                        newChatData.Occupation = OtherRoleInfo.olineData.Occupation;
                        newChatData.RoleSex = OtherRoleInfo.olineData.RoleSex;
                        par.ChatData = newChatData;
                        UISystem.Push(new FriendContext(par));
                    }
                    break;
            }
        }

        /// <summary>
        /// Only shows a hint and closes. No request is sent.
        /// </summary>
        void btnAddBlockCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("加入屏蔽"));
            closeSelf();
        }

        /// <summary>
        /// If the local player has a team, the invite is checked for a full team and for a target
        /// who already has a team, and is then sent. If the local player has no team, a team is
        /// created first.
        /// </summary>
        void btnInviteTeamCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            closeSelf();
            if (GameGlobal.Data.roleData.TeamID > 0)//自己有队伍
            {
                // The full-team check is skipped when CurrentTeamData is null, and the invite can
                // then still go out.
                if (GameGlobal.Data.CurrentTeamData!=null&&GameGlobal.Data.CurrentTeamData.TeamRoles.Count >= teamMaxCount)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("队伍已满员"));
                    return;
                }
                if (OtherRoleInfo.olineData.TeamRidCount > 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("对方已有队伍"));
                }
                else//邀请入队
                {
                    TeamManager.SendCMD(TeamCmds.Invite, OtherRoleInfo.olineData.RoleID, 1);//邀请入队
                }
            }
            else//自己没有队伍
            {
                if (OtherRoleInfo.olineData.TeamRidCount > 0)
                {
                    string message = string.Format(GameGlobal.GetLang("{0}已在其他队伍"), OtherRoleInfo.olineData.Name);
                    HintMsgView.Hint(message);
                }
                else//创建队伍，然后邀请入队
                {
                    // The target is stored on TeamManager's static fields before the Create
                    // command is sent, so the fields are already set by the time any reply to
                    // Create is handled.
                    TeamManager.OpenIsByRolePopView = true;
                    TeamManager.OtherRoleID = OtherRoleInfo.olineData.RoleID;
                    TeamManager.SendCMD(TeamCmds.Create, GameGlobal.Data.roleData.RoleID, 0);
                }
            }
        }
        #region 组队
        /// <summary>
        /// Uses the target's team count against the cap. For example, with a cap of 4, a count of 0
        /// gives "no team", 1 to 3 sends Apply, and 4 or more gives "full".
        /// </summary>
        void btnApplyTeamCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            closeSelf();
            if (GameGlobal.Data.roleData.TeamID > 0)//如果玩家已有队伍
            {
                HintMsgView.Hint(GameGlobal.GetLang("您已有队伍"));
            }
            else
            {
                if (OtherRoleInfo.olineData.TeamRidCount == 0)//如果对方没有队伍
                {
                    HintMsgView.Hint(GameGlobal.GetLang("对方没有队伍"));
                }
                else if (OtherRoleInfo.olineData.TeamRidCount < teamMaxCount)//如果仅对方队伍没有满员
                {
                    TeamManager.SendCMD(TeamCmds.Apply, OtherRoleInfo.olineData.RoleID, 0);
                }
                else if (OtherRoleInfo.olineData.TeamRidCount >= teamMaxCount)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("队伍已满员"));
                }
            }
        }
        #endregion
        /// <summary>
        /// Like btnAddBlockCallback, this only shows a hint and closes without any request.
        /// </summary>
        void btnAddEnemyCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("加入仇人"));
            closeSelf();
        }

        void btnDetailCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Requests the role's full info with 0 as the second argument, then closes. Any detail
            // UI depends on the reply.
            GameNetworkManager.Request_OtherRoleInfoImport(OtherRoleInfo.olineData.RoleID, 0);
            closeSelf();
        }

        /// <summary>
        /// The confirm box is shown and then the popup is closed at once. The box's callback still
        /// reads OtherRoleInfo from this instance when it is clicked.
        /// </summary>
        void btnFireMemberCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            string[] down = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
            // Here "确认" is second in the array, and the removal runs under case 2. If the array is
            // reordered, the case that acts must move with it.
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), StringUtil.substitute(GameGlobal.GetLang("您确定要将{0}玩家逐出公会？"), OtherRoleInfo.olineData.Name), down, (i =>
            {
                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        // The faction comes from CurrentSession.roleData, while the other handlers
                        // read GameGlobal.Data.roleData.
                        GameNetworkManager.SpriteRemoveBHMember(GameGlobal.Data.CurrentSession.roleData.Faction, OtherRoleInfo.olineData.RoleID, OtherRoleInfo.olineData.Name);
                        break;
                }
            }));
            closeSelf();
        }

        /// <summary>
        /// Sends the recruit request but does not close the popup.
        /// </summary>
        void btnAddMemberCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            GameNetworkManager.INVITEADDMEMBER(OtherRoleInfo.olineData.RoleID);
        }

        void btnPermissionChange()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            UISystem.Pop(UIType.RolePop);
            // Passes a fresh RoleData carrying only the ID, name, occupation and level to the
            // position-change view.
            RoleData changeRoleData = new RoleData();
            changeRoleData.RoleID = OtherRoleInfo.olineData.RoleID;
            changeRoleData.RoleName = OtherRoleInfo.olineData.Name;
            changeRoleData.Occupation = OtherRoleInfo.olineData.Occupation;
            changeRoleData.Level = OtherRoleInfo.olineData.Level;
            UISystem.Push(new ChangePositionContext(changeRoleData));
        }

        /// <summary>
        /// Only the approve path exists here: it sends agreement with 1 as the last argument, then
        /// closes.
        /// </summary>
        void btnAduitCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            //同意入会
            GameNetworkManager.SpriteAgreeToBHMember(OtherRoleInfo.olineData.RoleID, GameGlobal.Data.roleData.Faction, GameGlobal.Data.roleData.BHName, 1);
            UISystem.Pop(UIType.RolePop);
        }

        void btnAddFriendCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            UISystem.Pop(UIType.RolePop);
            // Mirrors the label set in ShowRoleInfoByType. The IsFrend 0 branch removes the friend
            // after confirmation, passing the friend DB ID. Any other value adds the friend with
            // -1 as the DB ID and no confirmation.
            if (OtherRoleInfo.olineData.IsFrend == 0)
            {
                string[] down = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), StringUtil.substitute(GameGlobal.GetLang("您确定要删除好友{0}？"), OtherRoleInfo.olineData.Name), down, (i =>
                {
                    switch (i)
                    {
                        case 1:
                            break;
                        case 2:
                            GameNetworkManager.ModifyFriend(OtherRoleInfo.olineData.RoleID, OtherRoleInfo.olineData.Name, FriendType.Remove, OtherRoleInfo.olineData.FrtiendDbID);
                            break;
                    }
                }));
            }
            else
            {
                GameNetworkManager.ModifyFriend(OtherRoleInfo.olineData.RoleID, OtherRoleInfo.olineData.Name, FriendType.Friend,-1);
            }
        }

        void btnBlackListCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            UISystem.Pop(UIType.RolePop);
            // When IsBlack is 0, the role is removed at once, using the same Remove call as
            // deleting a friend. Any other value asks for confirmation and then blacklists the
            // role with an empty name and -1.
            if (OtherRoleInfo.olineData.IsBlack == 0)
            {
                GameNetworkManager.ModifyFriend(OtherRoleInfo.olineData.RoleID, OtherRoleInfo.olineData.Name, FriendType.Remove, OtherRoleInfo.olineData.FrtiendDbID);

            }
            else
            {
                // Unlike the other confirm boxes, "确认" is first here, and the action runs under
                // case 1. Swapping the array order requires swapping the cases too.
                string[] down = new string[2] { GameGlobal.GetLang("确认"), GameGlobal.GetLang("取消") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(GameGlobal.GetLang("确认要将该玩家拉入黑名单？")), down, (i =>
                {
                    switch (i)
                    {
                        case 1:
                            GameNetworkManager.ModifyFriend(OtherRoleInfo.olineData.RoleID, string.Empty, FriendType.Blacklist, -1);
                            break;
                        case 2:
                            break;
                    }
                }));

            }
        }
        /// <summary>
        /// Sends the same Remove request as friend deletion, using the role's friend DB ID, then
        /// closes.
        /// </summary>
        void btnRemoveEnemyCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("删除仇人"));
            GameNetworkManager.ModifyFriend(OtherRoleInfo.olineData.RoleID, OtherRoleInfo.olineData.Name, FriendType.Remove, OtherRoleInfo.olineData.FrtiendDbID);
            UISystem.Pop(UIType.RolePop);
        }

        /// <summary>
        /// Removes the role from the local recent-contact data only. No server request is sent from
        /// here.
        /// </summary>
        void btnRemoveLatelyListCallback()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            RemoveTempChatInfo(selfContext.streamRoleData.olineData.RoleID);
            UISystem.Pop(UIType.RolePop);
        }

        void btnOpenSpace()
        {
            // A role with IsRemove set to 1 only gets a hint. No sound is played and the popup
            // stays open.
            if (OtherRoleInfo.olineData.IsRemove == 1)
            {
                HintMsgView.Hint(GameGlobal.GetLang("此人已遁入虚空，不存于世"));
                return;
            }
            else
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
                // Requests the space data with 3 as the second argument. It also closes this popup
                // and the relationship view, if that view is open.
                GameNetworkManager.GetSpaceData(OtherRoleInfo.olineData.RoleID, 3);
                UISystem.Pop(UIType.RolePop);
                if (UISystem.IsUIOpen(UIType.RelationshipView))
                {
                    UISystem.Pop(UIType.RelationshipView);
                }
            }
        }
        void btnOpenRelation()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // The payload is just the role ID as a decimal string, for example 10000123 becomes
            // "10000123". The popup is not closed.
            string sendString = string.Format("{0}", OtherRoleInfo.olineData.RoleID);
            GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendString, (int)TCPServerCmds.CMD_SPR_GET_RELATIONSHIP));
        }
        void btnOpenTrans()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // Pushes the trade selection view before popping this popup.
            UISystem.Push(new DealSelectionContext(OtherRoleInfo.olineData.RoleID));
            UISystem.Pop(UIType.RolePop);
        }
        #region  事件回调

        /// <summary>
        /// Removes the first recent-contact entry with this ID and shows a hint only if such an
        /// entry was found. It also drops the role's chat record, if present. The removal event is
        /// published in every case, even when nothing was removed.
        /// </summary>
        void RemoveTempChatInfo(int roleId)
        {
            foreach (var info in GameChatLogic.tempChatTurn)
            {
                if (info.ID == roleId)
                {
                    // The break right after Remove ends the loop before the foreach enumerator
                    // advances over the changed collection.
                    GameChatLogic.tempChatTurn.Remove(info);
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("已将{0}从最近联系人移除"), info.Name));
                    break;
                }
            }
            // The key check keeps the removal to roles that actually have a chat record.
            if (GameChatLogic.TempChatDic.ContainsKey(roleId))
            {
                GameChatLogic.TempChatDic.Remove(roleId);
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_RemoveLately, LogicEventName.GROUP_UI, roleId);
        }

        #endregion
        /// <summary>
        /// True only when the other role's post is in the list returned by
        /// GlobalMethod.CanOperationGuildMember.
        /// </summary>
        private bool CanOperation(int otherPos)
        {
            if (GlobalMethod.CanOperationGuildMember().Contains(otherPos))
                return true;
            else
                return false;
        }

    }
