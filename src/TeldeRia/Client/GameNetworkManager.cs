    /*
     * Handles server messages for a game client as static methods of a partial singleton. The
     * messages cover red packets being grabbed, sent and loaded at login, item drops, deaths and
     * revives, role parameter and camp changes, ranking, treasure-map results, and socket events
     * from the SDK and login servers. Each handler takes a NetworkEventArgs and reads either its
     * string fields array by position or its protoObj cast to a message type. It then updates
     * shared state in GameGlobal.Data, pushes UI contexts through UISystem, shows hints through
     * HintMsgView, or publishes named events on LogicEvnetSystem for other views. Where a red
     * packet handler picks GameGlobal.Data.RedWorld or RedSociety by a type value, 1 selects the
     * world list and any other value the society list. The two socket callbacks do their work
     * inside NetworkEventSystem.QueueOnMainThread rather than in the calling context.
     */
    using GameModule;
    using GameModule.Skill;
    using TeldeRia.Client.Kernel;
    using TeldeRia;
    using TeldeRia.Client;
    using TeldeRia.Client.GameObjects;
    using TeldeRia.Client.Scene;
    using TeldeRia.Common;
    using TeldeRia.Common.Data;
    using TeldeRia.Common.EvnetSystem;
    using TeldeRia.Common.Manager;
    using TeldeRia.Network;
    using TeldeRia.Network.Core;
    using TeldeRia.Network.EventSystem;
    using TeldeRia.Util;
    using JalraNia.TeldeRiaEngine;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using UIFramework;
    using UnityEngine;

    public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
    {
        /// <summary>
        /// Handles the reply to grabbing a red packet. Fields are read by position: fields[1] is
        /// the packet type, fields[2] the result code and fields[3] the packet id. fields[4] is
        /// parsed only on success, so replies for the other codes can be shorter. Each result code
        /// picks its own hint and the new local state for the packet; for example, code 3 marks it
        /// state 2 and code 4 marks it state 3 and opens its detail view.
        /// </summary>
        private static void OnGetRedPacketAward(NetworkEventArgs obj)
        {
            string[] fields = obj.fields;
            int result = int.Parse(fields[2]);
            int red_type = int.Parse(fields[1]);
            int redId = int.Parse(fields[3]);
            switch (result)
            {
                // Success marks the packet state 2, lets the list view refresh, and shows the tips
                // view with the amount from fields[4]. cost_value is set before the push so the
                // tips view can read it.
                case 1:
                    GameGlobal.ChgRedPacketState(red_type, redId, 2);
                    LogicEvnetSystem.Publish("RefreshRedPacketList", "redpack", new object[0]);
                    RedPacketTips.cost_value = int.Parse(fields[4]);
                    UISystem.Push(new RedPacketTipsContext(), false);
                    break;

                // The server no longer knows this packet, so it is removed from the local list
                // rather than given a new state.
                case 2:
                    HintMsgView.Hint(GameGlobal.GetLang("未找到此红包"));
                    GameGlobal.RemoveRedPacket(red_type, redId);
                    break;

                case 3:
                    HintMsgView.Hint(GameGlobal.GetLang("抢过此红包不能再抢"));
                    GameGlobal.ChgRedPacketState(red_type, redId, 2);
                    break;

                // All taken: the packet is marked state 3 and its details are shown. Red_id must
                // be set before the context is pushed.
                case 4:
                    HintMsgView.Hint(GameGlobal.GetLang("红包已抢光"));
                    GameGlobal.ChgRedPacketState(red_type, redId, 3);
                    RedPacketDetail.Red_id = redId;
                    UISystem.Push(new RedPacketDetailContext(), false);
                    break;

                case 5:
                    HintMsgView.Hint(GameGlobal.GetLang("未加入公会不能抢公会红包"));
                    break;

                case 6:
                    HintMsgView.Hint(GameGlobal.GetLang("加入公会时间太短不能抢红包"));
                    break;

                // The packet's state is read before ChgRedPacketState sets it to 4, so the detail
                // view opens only when the packet was already in state 4. For example, a packet in
                // state 2 gets the hint and becomes 4 with no detail view; a second code 9 for it
                // then finds 4 and opens the details. A packet not found in the list keeps state 0
                // here and opens nothing.
                case 9:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("红包已抢光"));
                    int state = 0;
                    List<RedPacketBase> list = (red_type != 1) ? GameGlobal.Data.RedSociety : GameGlobal.Data.RedWorld;
                    int index = list.FindIndex(s => s.dbID == redId);
                    if (index != -1)
                    {
                        state = list[index].state;
                    }
                    GameGlobal.ChgRedPacketState(red_type, redId, 4);
                    if (state == 4)
                    {
                        RedPacketDetail.Red_id = redId;
                        UISystem.Push(new RedPacketDetailContext(), false);
                    }
                    break;
                }
                case 10:
                    HintMsgView.Hint(GameGlobal.GetLang("您今天已经抢了太多红包了，请给别的勇士留一点吧！"));
                    break;

                // Codes 7, 8 and any other value not listed above get a generic error hint.
                default:
                    HintMsgView.Hint(GameGlobal.GetLang("未知错误！"));
                    break;
            }
        }

        /// <summary>
        /// Handles the reply to sending a red packet. On result 1, the packet content is localized
        /// and the packet is added to the world list (mainTypes 1) or the society list. The red
        /// packet view for that type then opens, a chat announcement is sent, and the packet is
        /// handed to the floating red packet display. Any other result is shown as a hint taken
        /// from SendRedPacket.status indexed by the result code.
        /// </summary>
        private static void OnSendRedPacketCallBack(NetworkEventArgs e)
        {
            RedPacketSendResult protoObj = e.protoObj as RedPacketSendResult;
            if (protoObj.result == 1)
            {
                protoObj.red.content = GameGlobal.GetLang(protoObj.red.content);
                // The list fields in GameGlobal.Data are reassigned after AddRedPacket so they
                // hold the list just updated. If target is null, nothing is added or announced,
                // but the success hint below still shows.
                List<RedPacketBase> target = (protoObj.mainTypes != 1) ? GameGlobal.Data.RedSociety : GameGlobal.Data.RedWorld;
                if (target != null)
                {
                    GameGlobal.AddRedPacket(target, protoObj.red, protoObj.mainTypes);
                    if (protoObj.mainTypes == 1)
                    {
                        GameGlobal.Data.RedWorld = target;
                    }
                    else
                    {
                        GameGlobal.Data.RedSociety = target;
                    }
                    UISystem.Push(new RedPacketContext(protoObj.mainTypes), false);
                    // World packets are announced on chat channel 2 only when the sender's level
                    // is 30 or more. Society packets (mainTypes 2) go to channel 3 with no level
                    // check. A secondType of 2 uses the RobRedCommandPackets chat type and any
                    // other value the RedPackets chat type. A mainTypes value other than 1 or 2
                    // sends no chat.
                    if (protoObj.mainTypes == 1)
                    {
                        string msg = protoObj.red.content;
                        if (GameGlobal.Data.roleData.Level >= 30)
                        {
                            if (protoObj.red.secondType == 2)
                            {
                                SendChat(2, GameGlobal.FormatRoleName(GameGlobal.Data.roleData), string.Empty, msg, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.RobRedCommandPackets, 0, 0);
                            }
                            else
                            {
                                SendChat(2, GameGlobal.FormatRoleName(GameGlobal.Data.roleData), string.Empty, msg, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.RedPackets, 0, 0);
                            }
                        }
                    }
                    else if (protoObj.mainTypes == 2)
                    {
                        string content = protoObj.red.content;
                        if (protoObj.red.secondType == 2)
                        {
                            SendChat(3, GameGlobal.FormatRoleName(GameGlobal.Data.roleData), string.Empty, content, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.RobRedCommandPackets, 0, 0);
                        }
                        else
                        {
                            SendChat(3, GameGlobal.FormatRoleName(GameGlobal.Data.roleData), string.Empty, content, JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.RedPackets, 0, 0);
                        }
                    }
                    RedPacketOnce red = new RedPacketOnce {
                        mainTypes = protoObj.mainTypes,
                        red = protoObj.red,
                        roleID = protoObj.roleID
                    };
                    // When the content holds filtered words, the sender's own client sees it with
                    // those words replaced, while other players see a single space instead.
                    if (GlobalMethod.IncludeReplaceFilterFileds(red.red.content))
                    {
                        if (red.roleID == GameGlobal.Data.RoleID)
                        {
                            string newContent = string.Empty;
                            GlobalMethod.ReplaceDirtyWord(red.red.content, ref newContent, false);
                            red.red.content = newContent;
                        }
                        else
                        {
                            red.red.content = " ";
                        }
                    }
                    HintMsgView.AddRedPacket(red);
                    // The InstanceItem event receives the packet, true and the main type, in that
                    // order.
                    LogicEvnetSystem.Publish("InstanceItem", "redpack", new object[] { red.red, true, red.mainTypes });
                }
                HintMsgView.Hint(GameGlobal.GetLang("红包发送成功"));
            }
            else
            {
                // result is used directly as an index into SendRedPacket.status, so each failure
                // code the server sends needs an entry there.
                HintMsgView.Hint(GameGlobal.GetLang(SendRedPacket.status[protoObj.result]));
            }
        }

        /// <summary>
        /// Rebuilds both red packet lists from the online snapshot sent at login. Each list is
        /// cleared before the copy, so afterwards it holds only what this message carries, wrapped
        /// in new RedPacketBase objects. No refresh event is published here.
        /// </summary>
        private static void GetAllRedPacketData(NetworkEventArgs obj)
        {
            RedPacketOnlineInfoSimple protoObj = obj.protoObj as RedPacketOnlineInfoSimple;
            GameGlobal.Data.RedWorld.Clear();
            for (int i = 0; i < protoObj.redWorld.Count; i++)
            {
                GameGlobal.Data.RedWorld.Add(new RedPacketBase(protoObj.redWorld[i]));
            }
            GameGlobal.Data.RedSociety.Clear();
            for (int j = 0; j < protoObj.redSociety.Count; j++)
            {
                GameGlobal.Data.RedSociety.Add(new RedPacketBase(protoObj.redSociety[j]));
            }
            LogSystem.Info("上线红包数据推送", new object[0]);
        }

        /// <summary>
        /// Handles an item drop message whose protoObj is a list of drop packs. Nothing happens for
        /// a null or empty list, when no role exists, or when the first entry is null. Drops are
        /// also skipped when the first pack's map differs from the player's map and that map is a
        /// DramaCopy scene, and whenever GameGlobal.ISLowMemory is set. Otherwise the packs are
        /// spawned one by one by dropItemEffect, run as a coroutine on WorldSystem.
        /// </summary>
        private static void DiaoLuo(NetworkEventArgs e)
        {
            List<NewGoodsPackData> newGoodsPackDataL = e.protoObj as List<NewGoodsPackData>;
            if ((newGoodsPackDataL != null) && (newGoodsPackDataL.Count > 0))
            {
                if (!GameGlobal.IsRoleExist() || (newGoodsPackDataL[0] == null))
                {
                    return;
                }
                if ((newGoodsPackDataL[0].mapCode != GameGlobal.Data.roleData.MapCode) && (GameGlobal.GetMapSceneUIClass(newGoodsPackDataL[0].mapCode) == TeldeRia.Common.Enum.SceneUIClasses.DramaCopy))
                {
                    return;
                }
                if (!GameGlobal.ISLowMemory)
                {
                    WorldSystem.Instance.StartCoroutine(dropItemEffect(newGoodsPackDataL, false));
                }
            }
        }

        /// <summary>
        /// Coroutine that spawns each drop pack in list order through
        /// GlobalMethod.ServerNewGoodsPack, waiting 0.08 seconds after each one; five packs
        /// therefore take about 0.4 seconds. The drop sound cache is cleared once before the first
        /// pack. The loop stops at the first pack whose map is not the player's current map, or
        /// once no role exists, and packs after that point are never spawned.
        /// </summary>
        private static IEnumerator dropItemEffect(List<NewGoodsPackData> newGoodsPackDataL, bool isBoss)
        {
            AudioResManager.Instance._DiaoLuoSoundCache.Clear();
            for (int i = 0; i < newGoodsPackDataL.Count; i++)
            {
                NewGoodsPackData newGoodsPackData = newGoodsPackDataL[i];
                if (!GameGlobal.IsRoleExist() || (newGoodsPackData.mapCode != GameGlobal.Data.roleData.MapCode))
                {
                    break;
                }
                GlobalMethod.ServerNewGoodsPack(newGoodsPackData);
                yield return new WaitForSeconds(0.08f);
            }
        }

        /// <summary>
        /// Handles a death message. Fields by position are: object id, revive type, revive time in
        /// seconds, killer monster id, killer object id, killer name, pk type and, only when
        /// present, a flag that hides the revive choice. For the local player it stops attacks,
        /// clears buffs and sets HP to 0, then picks a revive path by revive type and map and
        /// writes a battle chat line naming the killer. For any other object it only clears that
        /// object's hurt-bar info and its buffs.
        /// </summary>
        public static void OnDie(NetworkEventArgs e)
        {
            // Until GlobalMethod.isStart is set, the event is only stored in GlobalMethod.DieEvent
            // and nothing else is done.
            if (!GlobalMethod.isStart)
            {
                GlobalMethod.DieEvent = e;
                return;
            }
            int objID = Convert.ToInt32(e.fields[0]);
            int relifeType = Convert.ToInt32(e.fields[1]);
            int relifeTime = Convert.ToInt32(e.fields[2]);
            int killMonsterID = Convert.ToInt32(e.fields[3]);
            int killerObjID = Convert.ToInt32(e.fields[4]);
            string killerName = e.fields[5];
            int pkType = Convert.ToInt32(e.fields[6]);
            int cannotselectRelive = 0;
            if (e.fields.Length > 7)
            {
                cannotselectRelive = Convert.ToInt32(e.fields[7]);
            }
            // reliveInfo is the string given to the death view. With revive time 10, monster 3,
            // killer object 77 and revive type 0 it reads "10|3|77|0".
            string reliveInfo = string.Concat(new object[] { relifeTime, "|", killMonsterID, "|", killerObjID, "|", relifeType });
            if ((GameGlobal.Data.roleData != null) && (objID == GameGlobal.Data.roleData.RoleID))
            {
                RoleInfo playerSelf = WorldSystem.Instance.PlayerSelf;
                if (playerSelf != null)
                {
                    GameSkillSystem.Instance.StopAttack(true, true);
                    if (playerSelf.GameObj != null)
                    {
                        playerSelf.RemoveAllBuff();
                    }
                    // HP is zeroed on both the RoleInfo and its RoleData before SelfHpChanged is
                    // published, so listeners read the dead value.
                    playerSelf.Hp = 0;
                    if (playerSelf.RoleData != null)
                    {
                        playerSelf.RoleData.LifeV = 0;
                    }
                    LogicEvnetSystem.Publish("SelfHpChanged", "RoleData", new object[0]);
                }
                PetManager.PetRelifeAfterRoleDead = false;
                string msg = string.Format(GameGlobal.GetLang("激活复活窗口类型{0},倒计时{1}秒,地图编号{2}"), relifeType, relifeTime, GameGlobal.Data.roleData.MapCode);
                NKDebugTool.Log(msg);
                // The branches are checked in order and only the first match runs. A flash player
                // only logs, and revive type 5 or map 0x2328 only logs. Type 0 shows the death
                // view, and types 2 and 3 with no time left revive at once on the spot. Every
                // other case shows the death view. The death view is skipped whenever pkType is 1
                // or the flag from fields[7] is 1.
                if (GameGlobal.Data.roleData.IsFlashPlayer != 0)
                {
                    NKDebugTool.Log("IsFlashPlayer = " + GameGlobal.Data.roleData.IsFlashPlayer);
                }
                else if ((relifeType == 5) || (GameGlobal.Data.roleData.MapCode == 0x2328))
                {
                    NKDebugTool.Log("@@@@@@@@@@@@@@@@@@@@@@@@@职业挑战复活");
                }
                else if (relifeType == 0)
                {
                    // A revive time of 1 or less is replaced by 15 seconds.
                    if (relifeTime <= 1)
                    {
                        NKDebugTool.Log(" RelifeTime = " + relifeTime);
                        relifeTime = 15;
                    }
                    if (pkType != 1)
                    {
                        LogicEvnetSystem.Publish("NpcShow", "Show", new object[0]);
                        WorldSystem.Instance.ClearHurtMonsterInfoBlood(null, true);
                        WorldSystem.Instance.ClearHurtOtherPlayerInfoBlood(-1, true);
                        if (cannotselectRelive != 1)
                        {
                            UISystem.Push(new DieViewContext(reliveInfo), false);
                        }
                    }
                }
                else if (((relifeType == 2) || (relifeType == 3)) && (relifeTime <= 0))
                {
                    GlobalMethod.RelifeOnOriginalPoint();
                }
                else if (pkType != 1)
                {
                    LogicEvnetSystem.Publish("NpcShow", "Show", new object[0]);
                    WorldSystem.Instance.ClearHurtMonsterInfoBlood(null, true);
                    WorldSystem.Instance.ClearHurtOtherPlayerInfoBlood(-1, true);
                    if (cannotselectRelive != 1)
                    {
                        UISystem.Push(new DieViewContext(reliveInfo), false);
                    }
                }
                if (!string.IsNullOrEmpty(killerName))
                {
                    // The same test on type 5 or map 0x2328 as above picks the challenge-defeat
                    // wording. Otherwise the map name is looked up in the map settings and stays
                    // empty when the map code is not listed.
                    if ((relifeType == 5) || (GameGlobal.Data.roleData.MapCode == 0x2328))
                    {
                        JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.AddBattleChatMessage(string.Format(GameGlobal.GetLang("您在职业挑战中被{0}击败了"), GameGlobal.GetLang(killerName)));
                    }
                    else
                    {
                        string mapName = string.Empty;
                        SettingNode node = null;
                        if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(GameGlobal.Data.roleData.MapCode, out node))
                        {
                            mapName = node.Name;
                        }
                        JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.AddBattleChatMessage(string.Format(GameGlobal.GetLang("您被{0}杀死在{1}"), GameGlobal.GetLang(killerName), GameGlobal.GetLang(mapName)));
                    }
                }
            }
            else
            {
                // For other roles buffs are removed only when the RoleInfo is present locally.
                RoleInfo roleInfo = WorldSystem.Instance.GetRoleInfo(objID);
                WorldSystem.Instance.ClearHurtOtherPlayerInfoBlood(objID, false);
                if (roleInfo != null)
                {
                    roleInfo.RemoveAllBuff();
                }
            }
        }
        /// <summary>
        /// Callback for the copy-fail message box, created on first use and reused for every later
        /// box.
        /// </summary>
        private static Action<int> copyFailReviveCallBack;

        /// <summary>
        /// Shows a one-button box saying the story instance challenge failed. Pressing the button,
        /// whatever its index, revives the player at the original point.
        /// </summary>
        private static void copyFail(NetworkEventArgs e)
        {
            string[] buttons = new string[] { GameGlobal.GetLang("确定") };
            string title = GameGlobal.GetLang("提示");
            string text = GameGlobal.GetLang("剧情副本挑战失败, 请变强后再来挑战");
            if (copyFailReviveCallBack == null)
            {
                copyFailReviveCallBack = new Action<int>(i =>
                {
                    GlobalMethod.RelifeOnOriginalPoint();
                });
            }
            HintMsgView.ShowMessageBox(title, text, buttons, copyFailReviveCallBack, "copyfail", false, 3, 0, true, true, null, false);
        }
        /// <summary>
        /// Cached delegate for SPR_RESURRE_SKILL_Tip, created on the first resurrect prompt.
        /// </summary>
        private static Action<int> resurrectSkillTipCallBack;

        /// <summary>
        /// Asks whether to accept a resurrect skill. fields[0] is the object tied to the request,
        /// fields[1] that role's name and fields[2] how long the box stays up. When fields[0] is
        /// the local role id, the text asks about reviving oneself; otherwise it names the other
        /// role. The returned box id is recorded under the SPR_RESURRE_SKILL key in
        /// HintMsgView.RecordHintMessageUIPopup.
        /// </summary>
        private static void CMD_SPR_RESURRE_SKILL(NetworkEventArgs e)
        {
            int releatedObj = Convert.ToInt32(e.fields[0]);
            string releatedRoleName = e.fields[1];
            int displayTime = Convert.ToInt32(e.fields[2]);
            string[] buttonTexts = new string[] { GameGlobal.GetLang("不要"), GameGlobal.GetLang("复活") };
            string content = string.Empty;
            if (releatedObj == GameGlobal.Data.RoleID)
            {
                content = GameGlobal.GetLang("是否使用通灵技能复活自己？");
            }
            else
            {
                content = string.Format(GameGlobal.GetLang("{0}想要复活你，现在复活吗？"), releatedRoleName);
            }
            if (resurrectSkillTipCallBack == null)
            {
                resurrectSkillTipCallBack = new Action<int>(GameNetworkManager.SPR_RESURRE_SKILL_Tip);
            }
            int messageBoxId = HintMsgView.ShowMessageBox(GameGlobal.GetLang("复活确认"), content, buttonTexts, resurrectSkillTipCallBack, "default", false, displayTime, 0, true, false, null, false);
            HintMsgView.RecordHintMessageUIPopup.Add(HintMsgView.HintMessageUIPopupEnum.SPR_RESURRE_SKILL, messageBoxId);
        }

        /// <summary>
        /// Maps the button index from the resurrect box to RealiveSkill: index 1 sends 0 and index
        /// 2 sends 1. Any other index sends nothing.
        /// </summary>
        private static void SPR_RESURRE_SKILL_Tip(int index)
        {
            switch (index)
            {
                case 1:
                    RealiveSkill(0);
                    break;

                case 2:
                    RealiveSkill(1);
                    break;
            }
        }

        /// <summary>
        /// Revives an object at the position and direction given in MonsterRealiveData, then calls
        /// NotifyLeaderRoleFace(-1, true). A missing protoObj, or one of another type, is ignored.
        /// </summary>
        private static void CMD_SPR_REALIVE(NetworkEventArgs e)
        {
            if (e.protoObj != null)
            {
                MonsterRealiveData protoObj = e.protoObj as MonsterRealiveData;
                if (protoObj != null)
                {
                    int objectId = protoObj.RoleID;
                    int mX = protoObj.PosX;
                    int mY = protoObj.PosY;
                    int mDirection = protoObj.Direction;
                    GlobalMethod.ServerRealive(objectId, mX, mY, mDirection);
                    NotifyLeaderRoleFace(-1, true);
                }
            }
        }

        /// <summary>
        /// Sets one entry of a role's common int parameter list. Fields are role id, parameter
        /// index and value; any other field count fails the assert and the message is dropped. For
        /// the local role, index 30 also refreshes the coin display and index 0x2a is also copied
        /// into practiceValue. For other roles the change applies only when the role is in
        /// OtherRoles. An index outside 0 to Count-1 is ignored; for example, index 5 on a list of
        /// 5 entries changes nothing.
        /// </summary>
        private static void ROLEPARAMSCHANGE(NetworkEventArgs e)
        {
            if (!GameGlobal.AssertException(e.fields.Length == 3, StringUtils.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), new object[] { e.fields.Length, (TCPServerCmds) e.CmdID })))
            {
                return;
            }
            int index = Convert.ToInt32(e.fields[0]);
            if (((GameGlobal.Data != null) && (GameGlobal.Data.roleData != null)) && (index == GameGlobal.Data.roleData.RoleID))
            {
                int paramIndex = Convert.ToInt32(e.fields[1]);
                int paramValue = Convert.ToInt32(e.fields[2]);
                if ((paramIndex >= 0) && (paramIndex < GameGlobal.Data.roleData.RoleCommonUseIntPamams.Count))
                {
                    GameGlobal.Data.roleData.RoleCommonUseIntPamams[paramIndex] = paramValue;
                    if (paramIndex == 30)
                    {
                        PlayerInfo.RefreshCoin(paramIndex);
                    }
                    if (paramIndex == 0x2a)
                    {
                        GameGlobal.Data.roleData.practiceValue = paramValue;
                    }
                }
            }
            else
            {
                int otherParamIndex = Convert.ToInt32(e.fields[1]);
                int otherParamValue = Convert.ToInt32(e.fields[2]);
                if (GameGlobal.Data.OtherRoles.ContainsKey(index))
                {
                    RoleData roleData = GameGlobal.Data.OtherRoles[index];
                    if (((roleData != null) && (otherParamIndex >= 0)) && (otherParamIndex < roleData.RoleCommonUseIntPamams.Count))
                    {
                        roleData.RoleCommonUseIntPamams[otherParamIndex] = otherParamValue;
                    }
                }
            }
        }

        /// <summary>
        /// Publishes the same ranking data to both the list listeners and the self-rank listeners.
        /// A protoObj of another type becomes null through the as cast and is passed on as is.
        /// </summary>
        public static void PaiHangBang(NetworkEventArgs e)
        {
            RankDataMinInfor protoObj = e.protoObj as RankDataMinInfor;
            LogicEvnetSystem.Publish("PaiHangBangListData", "PaiHangBang", new object[] { protoObj });
            LogicEvnetSystem.Publish("PaiHangBangSelf", "PaiHangBang", new object[] { protoObj });
        }

        /// <summary>
        /// Reads an id from fields[0] and always publishes ClearBaoTuNpc with it. Auto fight is
        /// started first when the id is 0, the current scene is a BaoTuCopy, a BaoTu task exists
        /// and auto fight is off. A null or empty field array does nothing.
        /// </summary>
        public static void QiPao(NetworkEventArgs e)
        {
            if (e.fields != null)
            {
                if (e.fields.Length > 0)
                {
                    int obj = int.Parse(e.fields[0]);
                    if (((obj == 0) && (GameGlobal.GetMapSceneUIClass(-1) == TeldeRia.Common.Enum.SceneUIClasses.BaoTuCopy)) && ((TaskManager.GetTaskData(TaskClasses.BaoTuTask, 0) != null) && !GameGlobal.IsAutoFighting()))
                    {
                        GlobalMethod.StartAutoFight(true);
                    }
                    LogicEvnetSystem.Publish("MapView", "ClearBaoTuNpc", new object[] { obj });
                }
            }
        }

        /// <summary>
        /// Shows the result of entering a treasure map instance: 0 means entered, and -1 and -2
        /// each have their own hint. Any other code shows nothing.
        /// </summary>
        public static void Repose_BaotuTask(NetworkEventArgs e)
        {
            int result = Convert.ToInt32(e.fields[0]);
            if (result != 0)
            {
                if (result == -1)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("副本不存在-1"));
                }
                else if (result == -2)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("不能进入该副本"));
                }
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("进入宝图副本"));
            }
        }

        /// <summary>
        /// Updates which battle side the local role is on and refreshes the attack icon. Messages
        /// for any other role id are ignored.
        /// </summary>
        public static void RefreshBATTLECAMPSTATE(NetworkEventArgs e)
        {
            if (GameGlobal.Data.roleData != null)
            {
                ChangCampSate protoObj = e.protoObj as ChangCampSate;
                if (GameGlobal.Data.roleData.RoleID == protoObj.roleID)
                {
                    GameGlobal.Data.roleData.BattleWhichSide = protoObj.nowbattle;
                    GlobalMethod.RefreshAttackIcon();
                }
            }
        }

        /// <summary>
        /// Copies a new action onto a known role's data and publishes EVE_Synchronization with its
        /// RoleInfo. Roles not known to WorldSystem, and the local player's own role, are skipped.
        /// </summary>
        public static void RespondChangeAction(NetworkEventArgs e)
        {
            if ((e.protoObj as ActionClientData) != null)
            {
                ActionClientData protoObj = e.protoObj as ActionClientData;
                if (WorldSystem.Instance.GetRoleInfo(protoObj.RoleID) != null)
                {
                    RoleInfo info = WorldSystem.Instance.GetRoleInfo(protoObj.RoleID);
                    if (info.RoleData.RoleID != GameGlobal.Data.RoleID)
                    {
                        if (info != null)
                        {
                            info.RoleData.RoleAction = protoObj.Action;
                            LogicEvnetSystem.Publish(LogicEventName.EVE_Synchronization, LogicEventName.GROUP_UI, new object[] { info });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the result of digging with a treasure map. Fields are result code, map error
        /// type and goods database id. Code 2 does nothing. A code of 0 or more looks up the used
        /// item by database id, stores its Id in AutoUserBaotuID when found, and passes mapErrType
        /// to TreasureMapView.AutoUserNextTreasureMap. Negative codes show a hint.
        /// </summary>
        public static void R_Wabao(NetworkEventArgs e)
        {
            LogSystem.Info("CMD->R_Wabao", new object[0]);
            int result = Convert.ToInt32(e.fields[0]);
            int mapErrType = Convert.ToInt32(e.fields[1]);
            long ID = long.Parse(e.fields[2]);
            if (result != 2)
            {
                if (result >= 0)
                {
                    GoodsData goodsDataByDbID = GameGlobal.GetGoodsDataByDbID(ID, null, -1);
                    if (goodsDataByDbID != null)
                    {
                        GameGlobal.Data.AutoUserBaotuID = goodsDataByDbID.Id;
                    }
                    TreasureMapView.AutoUserNextTreasureMap(mapErrType);
                }
                else
                {
                    // Codes -101 to -108 each map to a message key. Any other negative code is
                    // logged as an error and leaves message as it was.
                    string message = string.Empty;
                    switch (result)
                    {
                        case -101:
                            message = "没有找到物品数据";
                            break;

                        case -102:
                            message = "跟随状态不可挖宝";
                            break;

                        case -103:
                            message = "挂机状态不可挖宝";
                            break;

                        case -104:
                            message = "进入副本失败";
                            break;

                        case -105:
                            message = "已经到今日使用上限";
                            break;

                        case -106:
                            message = "未到达指定地点";
                            break;

                        case -107:
                            message = "挖出的物品数据错误";
                            break;

                        case -108:
                            message = "没有此藏宝图";
                            break;

                        default:
                            Debug.LogErrorFormat("ERR: {0}", new object[] { result });
                            break;
                    }
                    HintMsgView.Hint(GameGlobal.GetLang(message));
                }
            }
        }

        /// <summary>
        /// Socket callback for the SDK server; every event type first hides the network waiting
        /// indicator. NetSocketType 0 with Error "Success" builds and sends the scan-login request.
        /// Types 1 and 2 with Error "Failed", while connectionState is 1, show a disconnect hint
        /// and close the queue login view.
        /// </summary>
        private static void SocketConnectSDKServer(object sender, NetworkEventArgs e)
        {
            NetworkEventSystem.QueueOnMainThread(delegate {
                HintMsgView.HideNetWaiting();
                switch (e.NetSocketType)
                {
                    case 0:
                        if (e.Error == "Success")
                        {
                            reqLoginScanData data = new reqLoginScanData {
                                type = "login_pc"
                            };
                            // The first IPv4 address of the local host is used. If there is none,
                            // ip is left unset.
                            IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());
                            for (int i = 0; i < hostEntry.AddressList.Length; i++)
                            {
                                if (hostEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                                {
                                    data.ip = hostEntry.AddressList[i].ToString();
                                    break;
                                }
                            }
                            data.extra = "YOUR_SCAN_LOGIN_EXTRA_KEY";
                            // time is whole seconds since midnight on January 1 of year 0x7b2,
                            // taken as UTC and shifted to local time; ToLocalTime treats the
                            // unspecified kind as UTC. The cast drops the fraction, so 100.9
                            // seconds becomes 100.
                            TimeSpan span = DateTime.Now - new DateTime(0x7b2, 1, 1, 0, 0, 0, 0).ToLocalTime();
                            data.time = (int) span.TotalSeconds;
                            // The JSON text is kept in strReqScanJson and then RSA-encrypted with
                            // publicKey. The cipher text is sent as command 0x2710 using the
                            // client's out-packet pool.
                            GameNetworkManager.strReqScanJson = JsonUtility.ToJson(data);
                            string s = RSACryption.RSAEncrypt(GameNetworkManager.publicKey, GameNetworkManager.strReqScanJson);
                            GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, s, 0x2710));
                        }
                        break;

                    case 1:
                        if ((e.Error == "Failed") && (GameNetworkManager.connectionState == 1))
                        {
                            NKDebugTool.Log("与游戏服务器通讯失败");
                            HintMsgView.Hint(GameGlobal.GetLang("您与SDK服务器的连接已经断开"));
                            UISystem.CloseView(UIType.QueueLoginView, false);
                        }
                        break;

                    case 2:
                        if ((e.Error == "Failed") && (GameNetworkManager.connectionState == 1))
                        {
                            NKDebugTool.Log("与游戏服务器通讯失败");
                            HintMsgView.Hint(GameGlobal.GetLang("您与SDK服务器的连接已经断开"));
                            UISystem.CloseView(UIType.QueueLoginView, false);
                        }
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Socket callback for the login server, queued to the main thread like the SDK callback.
        /// It hides the waiting indicator and logs the event type, error and command id, plus the
        /// byte count when bytesData is set.
        /// </summary>
        private static void SocketConnectLoginServer(object sender, NetworkEventArgs e)
        {
            NetworkEventSystem.QueueOnMainThread(delegate {
                HintMsgView.HideNetWaiting();
                int netSocketType = e.NetSocketType;
                NKDebugTool.Log("unity-------->SocketConnectLoginServer  登陆回调,NetSocketType:" + e.NetSocketType + "err:" + e.Error + "CMD=" + e.CmdID);
                if (e.bytesData != null)
                {
                    NKDebugTool.Log("SocketConnectLoginServer 登陆回调 bytesdata,NetSocketType:" + e.NetSocketType + "bytesdata=" + e.bytesData.Length);
                }
                switch (netSocketType)
                {
                    // Type 0 publishes LoginServerConnected on success and shows a connect-failure
                    // hint for any other error. Types 1 and 2 close the queue login view on
                    // "Failed" while connectionState is 1, and only type 1 also shows a hint. Type
                    // 3 always sets loginVerifyState to 1 and shows a hint only when
                    // connectionState is 1. Other types do nothing.
                    case 0:
                        if (e.Error == "Success")
                        {
                            LogicEvnetSystem.Publish("LoginServerConnected", "Login", new object[0]);
                        }
                        else
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("连接游戏用户服务器失败"));
                        }
                        break;

                    case 1:
                        if ((e.Error == "Failed") && (GameNetworkManager.connectionState == 1))
                        {
                            NKDebugTool.Log("与游戏服务器通讯失败");
                            HintMsgView.Hint(GameGlobal.GetLang("您与登陆服务器的连接已经断开"));
                            UISystem.CloseView(UIType.QueueLoginView, false);
                        }
                        break;

                    case 2:
                        if ((e.Error == "Failed") && (GameNetworkManager.connectionState == 1))
                        {
                            NKDebugTool.Log("与游戏服务器通讯失败");
                            UISystem.CloseView(UIType.QueueLoginView, false);
                        }
                        break;

                    case 3:
                        GameGlobal.loginVerifyState = 1;
                        if (GameNetworkManager.connectionState == 1)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("与游戏用户服务器的连接被断开"));
                        }
                        break;
                }
            });
        }
        /// <summary>
        /// Cached callback for the update prompt, created on the first call to GotoUpdate.
        /// </summary>
        private static Action<int> gotoUpdateCallBack;

        /// <summary>
        /// Shows a one-button box telling the player the client version is too old, with
        /// bMsgShowToTop set before the box is shown. Pressing the button calls Application.Quit
        /// and then SDKManager.GotoUpdate.
        /// </summary>
        public static void GotoUpdate()
        {
            HintMsgView.bMsgShowToTop = true;
            string[] buttons = new string[] { GameGlobal.GetLang("更新") };
            string title = GameGlobal.GetLang("系统提示");
            string text = GameGlobal.GetLang("当前客户端版本过低，请下载最新客户端版本");
            if (gotoUpdateCallBack == null)
            {
                gotoUpdateCallBack = new Action<int>(i =>
                {
                    Application.Quit();
                    SDKManager.GotoUpdate();
                });
            }
            HintMsgView.ShowMessageBox(title, text, buttons, gotoUpdateCallBack, "default", false, 0, 0, true, true, null, false);
        }
    }
