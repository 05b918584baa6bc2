/*
 * Runs the client side of the sworn-brother feature. Request methods check team and level rules
 * locally, then send a request through GameNetworkManager. The server's replies come back through
 * handlers that AddServerMsgListener attaches: result-code handlers turn codes into localized
 * hints, and data handlers store records in GameGlobal.Data and on the player's RoleInfoDisplay.
 * Res_SwornInfoNotify moves the SwornView through its states and plays the closing CG. The static
 * isOpenView flag is shared between OpenUI, the close notify and the all-confirmed path.
 * AddServerMsgListener must run before any reply arrives, or these handlers receive nothing.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using UnityEngine;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;

public class SwornManager
{
    /// <summary>
    /// Records whether this class has already pushed the SwornView. OpenUI reads it to choose
    /// between pushing a new context and publishing a state change. It is cleared when the close
    /// notify arrives and when every member has confirmed, so the next info notify pushes a fresh
    /// view.
    /// </summary>
    public static bool isOpenView = false;

    /// <summary>
    /// Each handler field holds one delegate instance. It is created the first time
    /// AddServerMsgListener runs and reused afterwards, so repeated registrations hand
    /// NetworkEventSystem the same object instead of a new method-group conversion each time.
    /// </summary>
    private static Action<NetworkEventArgs> _Res_SwornStart;
    private static Action<NetworkEventArgs> _Res_InputBirthday;
    private static Action<NetworkEventArgs> _Res_SwornCommonName;
    private static Action<NetworkEventArgs> _Res_SwornConfirm;
    private static Action<NetworkEventArgs> _Res_SwornQuit;
    private static Action<NetworkEventArgs> _Res_SwornChangeName;
    private static Action<NetworkEventArgs> _Res_SwornMemberChangeName;
    private static Action<NetworkEventArgs> _Res_SwornInfoNotify;
    private static Action<NetworkEventArgs> _Res_SwornCloseNotify;
    private static Action<NetworkEventArgs> _Res_SwornRoleChangeName;
    private static Action<NetworkEventArgs> _Res_SwornJoin;
    private static Action<NetworkEventArgs> _Res_OnlineDta;
    private static Action<NetworkEventArgs> _Res_UpdateNameColor;
    /// <summary>
    /// Callback for the quit confirmation box, created lazily in SwornQuit.
    /// </summary>
    private static Action<int> _Res_QuitMasterFun;

    /// <summary>
    /// Registers the message types first and attaches the handlers second; each handler block
    /// follows the same create-once-then-add pattern.
    /// </summary>
    public static void AddServerMsgListener()
    {
        // These ten codes are registered without a payload type, so their handlers can only read
        // e.fields and not e.protoObj.
        foreach (int textCode in new int[] { 1151, 1152, 1153, 1154, 1155, 1156, 1157, 1159, 1162, 1410 })
        {
            NetworkEventSystem.RegisterServerMsgType(textCode);
        }
        // Each of these three commands is registered with the type that its handler casts
        // e.protoObj to. If a type here and the cast in its handler disagree, the `as` cast yields
        // null and the handler bails out.
        NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SWRON_BROTHER_INFO_NOTIFY, typeof(SwornBrotherData));
        NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_ONLINE_DATA, typeof(SwornBrotherOnlineData));
        NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_NAME_CHANGE_NOTIFY, typeof(SwornBrotherMemberNameData));
        int opCode1 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_BEGIN;
        if (_Res_SwornStart == null)
        {
            _Res_SwornStart = Res_SwornStart;
        }
        NetworkEventSystem.AddServerMsgListener(opCode1, _Res_SwornStart);

        int opCode2 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_BIRTHDAY;
        if (_Res_InputBirthday == null)
        {
            _Res_InputBirthday = Res_InputBirthday;
        }
        NetworkEventSystem.AddServerMsgListener(opCode2, _Res_InputBirthday);

        int opCode3 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_NAME;
        if (_Res_SwornCommonName == null)
        {
            _Res_SwornCommonName = Res_SwornCommonName;
        }
        NetworkEventSystem.AddServerMsgListener(opCode3, _Res_SwornCommonName);

        int opCode4 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_CONFIRM;
        if (_Res_SwornConfirm == null)
        {
            _Res_SwornConfirm = Res_SwornConfirm;
        }
        NetworkEventSystem.AddServerMsgListener(opCode4, _Res_SwornConfirm);

        int opCode5 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_QUIT;
        if (_Res_SwornQuit == null)
        {
            _Res_SwornQuit = Res_SwornQuit;
        }
        NetworkEventSystem.AddServerMsgListener(opCode5, _Res_SwornQuit);

        int opCode6 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_CHANGE_NAME;
        if (_Res_SwornChangeName == null)
        {
            _Res_SwornChangeName = Res_SwornChangeName;
        }
        NetworkEventSystem.AddServerMsgListener(opCode6, _Res_SwornChangeName);

        int opCode7 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_MEMBER_CHANGE_NAME;
        if (_Res_SwornMemberChangeName == null)
        {
            _Res_SwornMemberChangeName = Res_SwornMemberChangeName;
        }
        NetworkEventSystem.AddServerMsgListener(opCode7, _Res_SwornMemberChangeName);

        // The info notify drives the whole SwornView flow in Res_SwornInfoNotify.
        int opCode8 = (int)TCPServerCmds.CMD_SPR_SWRON_BROTHER_INFO_NOTIFY;
        if (_Res_SwornInfoNotify == null)
        {
            _Res_SwornInfoNotify = Res_SwornInfoNotify;
        }
        NetworkEventSystem.AddServerMsgListener(opCode8, _Res_SwornInfoNotify);

        int opCode9 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_CLOSE_NOTIFY;
        if (_Res_SwornCloseNotify == null)
        {
            _Res_SwornCloseNotify = Res_SwornCloseNotify;
        }
        NetworkEventSystem.AddServerMsgListener(opCode9, _Res_SwornCloseNotify);

        // The name-change notify goes to Res_SwornRoleChangeName, which reads the
        // SwornBrotherMemberNameData registered above.
        int opCode11 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_NAME_CHANGE_NOTIFY;
        if (_Res_SwornRoleChangeName == null)
        {
            _Res_SwornRoleChangeName = Res_SwornRoleChangeName;
        }
        NetworkEventSystem.AddServerMsgListener(opCode11, _Res_SwornRoleChangeName);


        int opCode12 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_JOIN;
        if (_Res_SwornJoin == null)
        {
            _Res_SwornJoin = Res_SwornJoin;
        }
        NetworkEventSystem.AddServerMsgListener(opCode12, _Res_SwornJoin);

        int opCode13 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_ONLINE_DATA;
        if (_Res_OnlineDta == null)
        {
            _Res_OnlineDta = Res_OnlineDta;
        }
        NetworkEventSystem.AddServerMsgListener(opCode13, _Res_OnlineDta);

        int opCode14 = (int)TCPServerCmds.CMD_SPR_SWORN_BROTHER_UPDATE_NAME_COLOR;
        if (_Res_UpdateNameColor == null)
        {
            _Res_UpdateNameColor = Res_UpdateNameColor;
        }
        NetworkEventSystem.AddServerMsgListener(opCode14, _Res_UpdateNameColor);
    }


    /// <summary>
    /// Reply to SwornTitleLevelUp. The first field is a result code: -1 to -7 show failure hints, 0
    /// shows success, and any other value shows nothing. A null first field converts to 0 through
    /// Convert.ToInt32 and so lands in the success branch.
    /// </summary>
    public static void Res_UpdateNameColor(NetworkEventArgs e)
    {
        int res = Convert.ToInt32(e.fields[0]);
        if (res == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
        }
        else if (res == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("不是队长"));
        }
        else if (res == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有结拜关系"));
        }
        else if (res == -4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("友好度不足，赶紧建立感情！"));
        }
        else if (res == -5)
        {
            HintMsgView.Hint(GameGlobal.GetLang("队伍中有非结拜成员，无法领取"));
        }
        else if (res == -6)
        {
            HintMsgView.Hint(GameGlobal.GetLang("结拜成员不齐全"));
        }
        else if (res == -7)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您们的友谊已经牢不可破"));
        }
        else if (res == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("称号升级成功"));
        }
    }

    /// <summary>
    /// Stores the pushed online record as the player's current sworn state. Every place that shows
    /// the player's own title reads it from here.
    /// </summary>
    public static void Res_OnlineDta(NetworkEventArgs e)
    {
        SwornBrotherOnlineData data = e.protoObj as SwornBrotherOnlineData;
        if (data == null)
        {
            return;
        }
        // CurrentSwornData is the null check that ChangeCommonTitle, ChangePersonalTitle and
        // SwornQuit use to decide whether the player is sworn at all.
        GameGlobal.Data.CurrentSwornData = data;
        // The session copy uses the long name that includes the personal suffix (see
        // GetSwornBrotherName), not the shorter GetSwornName form.
        GameGlobal.Data.CurrentSession.roleData.SwornBrotherName = GetSwornBrotherName(data);
        GameGlobal.Data.CurrentSession.roleData.swornData = data;
        GameGlobal.Data.CurrentSession.roleData.SwornBrotherNameColor = data.NameColor;
        // Only the local player's display is refreshed here. Other roles' titles are updated
        // through Res_SwornRoleChangeName.
        RoleInfo selfRole = GameSystem.Instance.GetRoleInfo(GameGlobal.Data.RoleID);
        GameObject gameObj = (selfRole != null) ? selfRole.GameObj : null;
        if (gameObj != null)
        {
            RoleInfoDisplay roleInfoDisplay = gameObj.GetComponent<RoleInfoDisplay>();
            if (roleInfoDisplay != null)
            {
                roleInfoDisplay.SwornNameColorInt = (uint)data.NameColor;
                roleInfoDisplay.SwornTitle = GetSwornBrotherName(data);
                roleInfoDisplay.swornData = data;
            }
        }
    }

    /// <summary>
    /// Reply to Request_SwornStart from startSworn. It only reports failures as hints and opens no
    /// UI; the view is opened later by the info notify. Code -6 and every non-negative code produce
    /// no hint.
    /// </summary>
    public static void Res_SwornStart(NetworkEventArgs e)
    {
        int res = Convert.ToInt32(e.fields[0]);
        if (res == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("队伍中已有结拜了"));
        }
        else if (res == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
        }
        else if (res == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("不是队长"));
        }
        else if (res == -4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("组队人数不够"));
        }
        else if (res == -5)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已经有结拜正在进行中"));
        }
        else if (res == -6)
        {
            
        }
        else if (res == -7)
        {
            HintMsgView.Hint(GameGlobal.GetLang("有队员不在旁边"));
        }
        else if (res == -8)
        {
            HintMsgView.Hint(GameGlobal.GetLang("有队员在结拜中了"));
        }
        else if (res == -9)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有道具"));
        }
        else if (res == -10)
        {
            HintMsgView.Hint(GameGlobal.GetLang("队员的等级不足"));
        }
        else if (res == -11)
        {
            HintMsgView.Hint(GameGlobal.GetLang("有队员不是好友关系"));
        }
        else if (res == -12)
        {
            HintMsgView.Hint(GameGlobal.GetLang("队员有其他关系"));
        }
    }

    /// <summary>
    /// Reply to the birthday step. Codes -1 to -3 show hints; any other value is silent.
    /// </summary>
    public static void Res_InputBirthday(NetworkEventArgs e)
    {
        int res = Convert.ToInt32(e.fields[0]);
        if (res == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
        }
        else if (res == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有进行中的结拜"));
        }
        else if (res == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("生日格式不对,请重新输入"));
        }
    }

    /// <summary>
    /// Reply to the common-name step. The codes cover no team, no ceremony in progress, not the
    /// leader, missing birthdays, and a name already entered.
    /// </summary>
    public static void Res_SwornCommonName(NetworkEventArgs e)
    {
        int res = Convert.ToInt32(e.fields[0]);
        if (res == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
        }
        else if (res == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有进行中的结拜"));
        }
        else if (res == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您不是队长"));
        }
        else if (res == -4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("还有队员没有输入生日"));
        }
        else if (res == -5)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已经输入过通用名字了"));
        }
    }

    /// <summary>
    /// Reply to the confirm step. Only -1 to -3 show a hint.
    /// </summary>
    public static void Res_SwornConfirm(NetworkEventArgs e)
    {
        int res = Convert.ToInt32(e.fields[0]);
        if (res == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
        }
        else if (res == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有进行中的结拜"));
        }
        else if (res == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("队长没有道具"));
        }
    }

    /// <summary>
    /// CurrentSwornData is cleared before the code is read, so every outcome, -1 included, leaves
    /// the client treating the player as not sworn. Later SwornQuit or title calls then stop at
    /// their null check. A code of 2 shows the dissolved hint, -1 the no-relation hint, and every
    /// other value the quit hint.
    /// </summary>
    public static void Res_SwornQuit(NetworkEventArgs e)
    {
        int res = Convert.ToInt32(e.fields[0]);
        GameGlobal.Data.CurrentSwornData = null;
        if (res == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有结拜关系"));
        }
        else if (res == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您们的结拜解散了"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("退出结拜"));
        }
    }

    /// <summary>
    /// Reply to the common-title change. Any code outside -1 to -6, including 0, counts as success:
    /// it shows a hint and pops the SwornTitleView that ChangeCommonTitle pushed. Code -5 shows
    /// nothing and leaves the view open.
    /// </summary>
    public static void Res_SwornChangeName(NetworkEventArgs e)
    {
        int res = Convert.ToInt32(e.fields[0]);
        if (res == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
        }
        else if (res == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("不是队长"));
        }
        else if (res == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有结拜关系"));
        }
        else if (res == -4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
        }
        else if (res == -5)
        {
            
        }
        else if (res == -6)
        {
            HintMsgView.Hint(GameGlobal.GetLang("必须结拜成员全部到场"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("修改成功"));
            UISystem.Pop(UIFramework.UIType.SwornTitleView);
        }
    }

    /// <summary>
    /// Same pattern for the personal title pushed by ChangePersonalTitle: any code other than -1 or
    /// -2 is success and closes SwornTitleView.
    /// </summary>
    public static void Res_SwornMemberChangeName(NetworkEventArgs e)
    {
        int res = Convert.ToInt32(e.fields[0]);
        if (res == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有结拜关系"));
        }
        else if (res == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("修改成功"));
            UISystem.Pop(UIFramework.UIType.SwornTitleView);
        }
    }

    /// <summary>
    /// Picks the SwornView state from data.State and this player's entry. State 0 is the birthday
    /// step, 1 the common-title step, and 2 the confirmation and CG. Any other State value does
    /// nothing beyond storing the data.
    /// </summary>
    public static void Res_SwornInfoNotify(NetworkEventArgs e)
    {
        SwornBrotherData data = e.protoObj as SwornBrotherData;
        // Stored before validation, so a null or empty record still overwrites
        // CurrentSwornBrotherData.
        GameGlobal.Data.CurrentSwornBrotherData = data;
        if ((data == null) || (data.SwornBrotherMemberList == null) || (data.SwornBrotherMemberList.Count <= 0))
        {
            HintMsgView.Hint(GameGlobal.GetLang("结拜Error01"));
            return;
        }
        SwornBrotherMemberData self = null;
        if (GameGlobal.Data.CurrentSession == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("结拜Error02"));
            return;
        }
        // The loop does not break, so if a RoleID appears twice the last matching entry becomes
        // self.
        foreach (SwornBrotherMemberData temp in data.SwornBrotherMemberList)
        {
            if (temp.RoleID == GameGlobal.Data.CurrentSession.RoleID)
            {
                self = temp;
            }
        }
        if (self == null)
        {
            NKDebugTool.LogError("SwornBrotherMemberData swornSlef error...");
            HintMsgView.Hint(GameGlobal.GetLang("结拜Error03"));
            return;
        }
        // During a map change the client asks for the ceremony to close instead of opening UI.
        // Otherwise a BirthDayRank of 0 opens InputBirthDay and any other value opens Msg1.
        if (data.State == 0)
        {
            if (ChangeMapMgr.Share.IsChanging)
            {
                GameNetworkManager.Request_SwornClose();
                return;
            }
            if (self.BirthDayRank == 0)
            {
                OpenUI(SwornView.SwornState.InputBirthDay, data);
            }
            else
            {
                OpenUI(SwornView.SwornState.Msg1, data);
            }
        }
        else if (data.State == 1)
        {
            // The team leader is the one who enters the common title. Every other member is shown
            // Msg2 while waiting.
            TeamData team = GameGlobal.Data.CurrentTeamData;
            if ((team == null) || (team.TeamRoles.Count <= 0))
            {
                HintMsgView.Hint(GameGlobal.GetLang("结拜Error04"));
                return;
            }
            if (self.RoleID == team.LeaderRoleID)
            {
                OpenUI(SwornView.SwornState.InputCommonTittle, data);
            }
            else
            {
                OpenUI(SwornView.SwornState.Msg2, data);
            }
        }
        else if (data.State == 2)
        {
            // bConfirm becomes true as soon as any member has Confirm equal to 0. For example,
            // Confirm values [1, 0, 1] give true and the view stays open, while [1, 1] give false
            // and the ceremony plays.
            bool bConfirm = false;
            foreach (SwornBrotherMemberData temp in data.SwornBrotherMemberList)
            {
                if (temp.Confirm == 0)
                {
                    bConfirm = true;
                    break;
                }
            }
            if (!bConfirm)
            {
                // Closing the view and clearing the flag here means a later info notify pushes a
                // new SwornContext instead of publishing to a closed view.
                UISystem.Pop(UIFramework.UIType.SwornView);
                isOpenView = false;
                TeamData team = GameGlobal.Data.CurrentTeamData;
                if ((team == null) || (team.TeamRoles.Count <= 0))
                {
                    HintMsgView.Hint(GameGlobal.GetLang("结拜Error05"));
                    return;
                }
                foreach (TeamMemberData temp in team.TeamRoles)
                {
                    RoleInfo role = GameSystem.Instance.GetRoleInfo(temp.RoleID);
                    if (role == null)
                    {
                        continue;
                    }
                    if (null != role.GameObj)
                    {
                        GameObject go = role.GameObj;
                        // Each team member present in GameSystem is turned to a fixed yaw before
                        // the CG. Members without a RoleInfo or a GameObj are skipped.
                        go.transform.localRotation = Quaternion.Euler(0f, -45f, 0f);
                    }
                }
                HouseView.DownHorse(false);
                // InPlayCG is set before the prefab loads, so if the prefab or its SwornCG
                // component is missing, the flag stays set after this method returns.
                SwornPlayManager.Instance.InPlayCG = true;
                // Resources.Load returns null when no asset exists at that path under a Resources
                // folder; in that case nothing more happens here.
                GameObject cg = Resources.Load("CG/SwornCG") as GameObject;
                if (cg != null)
                {
                    GameObject clone = GameObject.Instantiate(cg);
                    if (clone != null)
                    {
                        SwornCG cgTemp = clone.GetComponent<SwornCG>();
                        // A clone without a SwornCG component cannot play, so it is destroyed and
                        // an error hint is shown.
                        if (cgTemp == null)
                        {
                            GameObject.Destroy(clone);
                            HintMsgView.Hint(GameGlobal.GetLang("结拜Error06"));
                            return;
                        }
                        clone.transform.localPosition = new Vector3(-18.41f, -2.56f, 79.94f);
                        clone.transform.localRotation = Quaternion.Euler(new Vector3(0, 45, 0));
                        // finishAction is assigned after PlayCG() is called, so it only takes
                        // effect if SwornCG invokes it later than that call.
                        cgTemp.PlayCG();
                        cgTemp.finishAction = delegate ()
                        {
                            // The success hints wait until SwornPlayManager.Play runs its callback
                            // after the CG finishes.
                            SwornPlayManager.Instance.Play(() => 
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("结拜成功"));
                                // The title uses the SwornBrotherData overload of GetSwornName,
                                // which counts members from the list, and is wrapped in a
                                // rich-text colour tag.
                                HintMsgView.Hint(GameGlobal.GetLang("恭喜！您获得了称号") + string.Format("<color=#f4c552>{0}</color>", GetSwornName(data)));
                            });
                        };
                    }
                }
            }
            else
            {
                // bConfirm is always true inside this else branch. A member who has not confirmed
                // gets the Sworn state, and every member who has confirmed gets the Confirm state.
                if (self.Confirm == 0)
                {
                    OpenUI(SwornView.SwornState.Sworn, data);
                }
                else if (bConfirm)
                {
                    OpenUI(SwornView.SwornState.Confirm, data);
                }
            }
        }
    }

    /// <summary>
    /// On the first call it pushes a SwornContext built from data, and the state argument is not
    /// passed on. Later calls publish a ChangeState event with the state only, for the open view to
    /// switch to it.
    /// </summary>
    private static void OpenUI(SwornView.SwornState state,SwornBrotherData data)
    {
        if (!isOpenView)
        {
            isOpenView = true;
            UISystem.Push(new SwornContext(data));
        }
        else
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_Sworn, "ChangeState", state);
        }
    }

    /// <summary>
    /// Clearing isOpenView before popping lets the next info notify open a fresh view.
    /// </summary>
    public static void Res_SwornCloseNotify(NetworkEventArgs e)
    {
        HintMsgView.Hint(GameGlobal.GetLang("有人中断了结拜"));
        isOpenView = false;
        UISystem.Pop(UIFramework.UIType.SwornView);
    }

    /// <summary>
    /// Applies a title change pushed for any role. For the local player it updates the session copy
    /// and the world role. For others it updates only the world role. Roles not found in
    /// WorldSystem are skipped without a hint. Each missing piece along the way shows its own error
    /// hint.
    /// </summary>
    public static void Res_SwornRoleChangeName(NetworkEventArgs e)
    {
        SwornBrotherMemberNameData data = e.protoObj as SwornBrotherMemberNameData;
        if (data == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("结拜Error101"));
            return;
        }
        if (GameGlobal.Data.CurrentSession == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("结拜Error201"));
            return;
        }
        if (GameGlobal.Data.CurrentSession.roleData == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("结拜Error202"));
            return;
        }
        // The session null check was already made above, so only the RoleID comparison decides
        // which branch runs.
        if (GameGlobal.Data.CurrentSession != null && data.RoleID == GameGlobal.Data.CurrentSession.RoleID)
        {
            GameGlobal.Data.CurrentSession.roleData.SwornBrotherName = data.SwornBrotherName;
            GameGlobal.Data.CurrentSession.roleData.SwornBrotherNameColor = data.SwornBrotherNameColor;
            // WorldSystem is used here, while Res_OnlineDta looks up the local player through
            // GameSystem.
            RoleInfo ri3 = WorldSystem.Instance.GetRoleInfo(data.RoleID);
            if (ri3 != null)
            {
                if (ri3.RoleData != null)
                {
                    ri3.RoleData.SwornBrotherName = data.SwornBrotherName;
                    ri3.RoleData.SwornBrotherNameColor = data.SwornBrotherNameColor;
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("结拜Error102"));
                }
                if (null != ri3.GameObj)
                {
                    // Name colour is cast to uint for RoleInfoDisplay, the same as in
                    // Res_OnlineDta.
                    ri3.GameObj.GetComponent<RoleInfoDisplay>().SwornNameColorInt = (uint)data.SwornBrotherNameColor;
                    ri3.GameObj.GetComponent<RoleInfoDisplay>().SwornTitle = data.SwornBrotherName;
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("结拜Error103"));
                }
            }
        }
        else
        {
            RoleInfo ri2 = WorldSystem.Instance.GetRoleInfo(data.RoleID);
            if (ri2 != null)
            {
                if (ri2.RoleData != null)
                {
                    ri2.RoleData.SwornBrotherName = data.SwornBrotherName;
                    ri2.RoleData.SwornBrotherNameColor = data.SwornBrotherNameColor;
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("结拜Error104"));
                }
                if (null != ri2.GameObj)
                {
                    ri2.GameObj.GetComponent<RoleInfoDisplay>().SwornNameColorInt = (uint)data.SwornBrotherNameColor;
                    ri2.GameObj.GetComponent<RoleInfoDisplay>().SwornTitle = data.SwornBrotherName;
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("结拜Error105"));
                }
            }
        }
    }

    /// <summary>
    /// Reply to Request_SwornJoin from SwornJoin. Codes -2 and -8 and every non-negative value show
    /// no hint.
    /// </summary>
    public static void Res_SwornJoin(NetworkEventArgs e)
    {
        int res = Convert.ToInt32(e.fields[0]);
        if (res == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
        }
        else if (res == -2)
        {
            
        }
        else if (res == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("队伍中没有结拜"));
        }
        else if (res == -4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("所有队员都在结拜中了"));
        }
        else if (res == -5)
        {
            HintMsgView.Hint(GameGlobal.GetLang("有结拜成员不在队伍中"));
        }
        else if (res == -6)
        {
            HintMsgView.Hint(GameGlobal.GetLang("有结拜成员不在线"));
        }
        else if (res == -7)
        {
            HintMsgView.Hint(GameGlobal.GetLang("有队员不在身边"));
        }
        else if (res == -8)
        {
            
        }
        else if (res == -9)
        {
            HintMsgView.Hint(GameGlobal.GetLang("队长没有道具"));
        }
        else if (res == -10)
        {
            HintMsgView.Hint(GameGlobal.GetLang("队员的等级不足"));
        }
        else if (res == -11)
        {
            HintMsgView.Hint(GameGlobal.GetLang("有队员不是好友关系"));
        }
        else if (res == -12)
        {
            HintMsgView.Hint(GameGlobal.GetLang("队员有其他关系"));
        }
        
    }

    /// <summary>
    /// Runs the checks in a fixed order, and the first one that fails shows its hint and returns
    /// without a request. The checks are: own level against ConfigSworn.Needlevel(), team size
    /// against MinTeamMember(), leadership, and then each member's level. For example, if
    /// Needlevel() is 30 and one member is level 28, that member's name and 30 are shown and no
    /// request is sent.
    /// </summary>
    public static void startSworn()
    {
        if (GameGlobal.Data.roleData.Level < DataTableManager.Get<ConfigSworn>().Needlevel())
        {
            HintMsgView.Hint(GameGlobal.GetLang("等级不足30级"));
            return;
        }

        TeamData team = GameGlobal.Data.CurrentTeamData;
        if ((team == null) || (team.TeamRoles.Count < DataTableManager.Get<ConfigSworn>().MinTeamMember()))
        {
            HintMsgView.Hint(GameGlobal.GetLang("至少需要两人组队才能缔结结拜"));
            return;
        }

        // CurrentSession is dereferenced without a null check, so this method assumes a session
        // exists.
        if (team.LeaderRoleID != GameGlobal.Data.CurrentSession.RoleID)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您不是队长"));
            return;
        }

        foreach (TeamMemberData member in team.TeamRoles)
        {
            if (member.Level < DataTableManager.Get<ConfigSworn>().Needlevel())
            {
                HintMsgView.Hint(member.RoleName + GameGlobal.GetLang("玩家等级不足") + DataTableManager.Get<ConfigSworn>().Needlevel().ToString() + GameGlobal.GetLang("级"));
                return;
            }
        }
        GameNetworkManager.Request_SwornStart();
    }

    /// <summary>
    /// Uses the same check sequence as startSworn but ends with a join request. Its team-size
    /// failure uses a different hint text.
    /// </summary>
    public static void SwornJoin()
    {
        if (GameGlobal.Data.roleData.Level < DataTableManager.Get<ConfigSworn>().Needlevel())
        {
            HintMsgView.Hint(GameGlobal.GetLang("等级不足30级"));
            return;
        }

        TeamData team = GameGlobal.Data.CurrentTeamData;
        if ((team == null) || (team.TeamRoles.Count < DataTableManager.Get<ConfigSworn>().MinTeamMember()))
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有新成员可以加入结拜中"));
            return;
        }

        if (team.LeaderRoleID != GameGlobal.Data.CurrentSession.RoleID)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您不是队长"));
            return;
        }

        foreach (TeamMemberData member in team.TeamRoles)
        {
            if (member.Level < DataTableManager.Get<ConfigSworn>().Needlevel())
            {
                HintMsgView.Hint(member.RoleName + GameGlobal.GetLang("玩家等级不足") + DataTableManager.Get<ConfigSworn>().Needlevel().ToString() + GameGlobal.GetLang("级"));
                return;
            }
        }
        GameNetworkManager.Request_SwornJoin();
    }

    /// <summary>
    /// Only a sworn player who leads a team of at least MinTeamMember() can open the common-title
    /// editor. The server separately rejects the change with -6 if any sworn member is absent.
    /// </summary>
    public static void ChangeCommonTitle()
    {
        SwornBrotherOnlineData data = GameGlobal.Data.CurrentSwornData;
        if (data == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您还没有结拜"));
            return;
        }
        TeamData team = GameGlobal.Data.CurrentTeamData;
        if ((team == null) || (team.TeamRoles.Count < DataTableManager.Get<ConfigSworn>().MinTeamMember()))
        {
            HintMsgView.Hint(GameGlobal.GetLang("必须结拜成员全部到场"));
            return;
        }

        if (team.LeaderRoleID != GameGlobal.Data.CurrentSession.RoleID)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您不是队长"));
            return;
        }

        // Mode 0 marks the common-title form; Res_SwornChangeName pops this view on success.
        UISystem.Push(new SwornTitleContext(0));
    }

    /// <summary>
    /// The personal title needs only an existing sworn record and no team. It opens mode 1, which
    /// Res_SwornMemberChangeName closes on success.
    /// </summary>
    public static void ChangePersonalTitle()
    {
        SwornBrotherOnlineData data = GameGlobal.Data.CurrentSwornData;
        if (data == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您还没有结拜"));
            return;
        }
        UISystem.Push(new SwornTitleContext(1));
    }

    /// <summary>
    /// Shows a confirmation box built from the short sworn name; the quit request is sent only from
    /// the callback.
    /// </summary>
    public static void SwornQuit()
    {
        SwornBrotherOnlineData data = GameGlobal.Data.CurrentSwornData;
        if (data == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("您还没有结拜"));
            return;
        }
        string[] but = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        // GetSwornName omits the personal suffix, so the prompt shows the shared title only.
        string name = string.Format(GameGlobal.GetLang("您确定退出 {0} 吗？退出后将删除称号。") + "  ", GetSwornName(data));
        string sysInfo = GameGlobal.GetLang("提示");
        string text = name;
        string[] buts = but;
        if (_Res_QuitMasterFun == null)
        {
            // The lambda captures no local state, so one cached instance serves every call. A
            // button value of 2 sends the quit request, and 1 and 3 do nothing.
            _Res_QuitMasterFun = (int button) =>
            {
                switch (button)
                {
                    case 1:
                        break;
                    case 2:
                        GameNetworkManager.Request_SwornQuit();
                        break;
                    case 3:
                        break;
                }
            };
        }
        HintMsgView.ShowMessageBox(sysInfo, text, buts, _Res_QuitMasterFun);
    }

    /// <summary>
    /// Sends the request with no local checks. All failures are reported by Res_UpdateNameColor.
    /// </summary>
    public static void SwornTitleLevelUp()
    {
        GameNetworkManager.Request_SwornUpdateNameColor();
    }

    /// <summary>
    /// Returns true when the current team has two or more roles. The threshold is fixed at 2 here,
    /// while startSworn reads MinTeamMember().
    /// </summary>
    public static bool CheckTeamCount()
    {
        TeamData team = GameGlobal.Data.CurrentTeamData;
        if ((team == null) || (team.TeamRoles.Count <= 0))
        {
            return false;
        }
        if (team.TeamRoles.Count >= 2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only if a team exists with at least one role and every member is level 30 or
    /// higher. The level is fixed here, while startSworn reads Needlevel().
    /// </summary>
    public static bool CheckTeamRolesLevel()
    {
        TeamData team = GameGlobal.Data.CurrentTeamData;
        if ((team == null) || (team.TeamRoles.Count <= 0))
        {
            return false;
        }
        foreach (TeamMemberData member in team.TeamRoles)
        {
            if (member.Level < 30)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true if the role's goods list holds an entry with the given GoodsID, Site 0 and
    /// Using at or below 0. A null list returns false, but a null session would throw.
    /// </summary>
    public static bool CheckPackDataByID(int id)
    {
        List<GoodsData> packData = (GameGlobal.Data.CurrentSession.roleData).GoodsDataList;
        if (packData == null)
        {
            return false;
        }
        foreach (GoodsData goodData in packData)
        {
            if (goodData.Site == 0 && goodData.Using <= 0 && goodData.GoodsID == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sends the relationship request and returns false at once; the answer arrives through
    /// whatever handler processes that request.
    /// </summary>
    public static bool CheckRelation()
    {
        GameNetworkManager.Request_MasterAndPrenticInfo();
        return false;
    }

    /// <summary>
    /// Maps counts 1 to 5 to a numeral character and then localizes it. Any other count sends
    /// string.Empty through GetLang.
    /// </summary>
    public static string GetCountStr(int count)
    {
        string str = string.Empty;
        if (count == 1)
        {
            str = "一";
        }
        else if (count == 2)
        {
            str = "二";
        }
        else if (count == 3)
        {
            str = "三";
        }
        else if (count == 4)
        {
            str = "四";
        }
        else if (count == 5)
        {
            str = "五";
        }
        str = GameGlobal.GetLang(str);
        return str;
    }

    /// <summary>
    /// Builds prefix + count numeral + suffix, and adds 之 and the personal name when one is set.
    /// For example, prefix "A", MemberCount 3, suffix "B" and personal name "C" give "A三B之C",
    /// before localization of the numeral. A null record returns null.
    /// </summary>
    public static string GetSwornBrotherName(SwornBrotherOnlineData data)
    {
        if (data == null)
        {
            return null;
        }
        string temp = data.PerfixName + GetCountStr(data.MemberCount) + data.SuffixName;
        if (!string.IsNullOrEmpty(data.PersonalName))
        {
            return temp + "之" + data.PersonalName;
        }
        return temp;
    }

    /// <summary>
    /// Same as GetSwornBrotherName without the personal part, so it gives the shared title that
    /// every member holds.
    /// </summary>
    public static string GetSwornName(SwornBrotherOnlineData data)
    {
        if (data == null)
        {
            return null;
        }
        return data.PerfixName + GetCountStr(data.MemberCount) + data.SuffixName;
    }

    /// <summary>
    /// Counts members from SwornBrotherMemberList instead of a count field. It returns null when
    /// either the record or its list is null.
    /// </summary>
    public static string GetSwornName(SwornBrotherData data)
    {
        if (data == null || data.SwornBrotherMemberList == null)
        {
            return null;
        }
        return data.PrefixName + GetCountStr(data.SwornBrotherMemberList.Count) + data.SuffixName;
    }
}
