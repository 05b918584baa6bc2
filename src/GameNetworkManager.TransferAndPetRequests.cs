/*
 * Runs the client side of transfiguration (shape change) for the local player, for other players
 * and for monsters. Each notice from the server sets up animation, effect, sound and model-rebuild
 * steps on GlobalMethod.DelayAct timers. The code also turns several server result packets into
 * hints or logic events. The rest of the class sends requests: each one builds a string command
 * (or one serialized object) and sends it through the shared static tcpClient with a
 * TCPOutPacketType code. Most requests return early unless GameGlobal.Data.PlayGame is set. State
 * comes from singletons such as WorldSystem.Instance and GameGlobal.Data, and several delayed
 * callbacks read it again when they fire.
 */
using System;
using System.Collections.Generic;
using MimeRio.Utility;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using TeldeRia.Util;
using TeldeRiaServer.Tools;
using UnityEngine;

    public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
    {
        /// <summary>
        /// Plays the local player's transfiguration on a timeline. At once it flags the animation
        /// info as transfiguring with a 2.2 cap. At 1.65 s it adds effect effid to roleObj for 3 s
        /// and rebuilds the player. At 3.4 s it sets the flag again with a 0.8 cap, may restore
        /// delayed path-finding, refreshes skill state, clears isTransformation and, outside
        /// low-memory mode, turns leader-only blur off.
        /// </summary>
        private static void TransNanNan(bool delaySetAutoFind, GameObject roleObj, int effid)
        {
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure = true;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_fMaxTransFigureDua = 2.2f;
            GlobalMethod.DelayAct(1.65f, () =>
            {
                GameGlobal.AddEffectToRole(roleObj, effid, 3f, true, true, true, "EffectSingle", true);
                // The 3.4 s callbacks reach PlayerSelf.View through WorldSystem.Instance each time
                // instead of capturing it here, so they act on the player as it exists after this
                // rebuild.
                WorldSystem.Instance.ReCreateSelf();
                
            });
            GlobalMethod.DelayAct(3.4f, () =>
            {
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure = true;
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_fMaxTransFigureDua = 0.8f;
                // delaySetAutoFind is set by the caller. In notifyTransBack the same flag marks
                // that auto path-finding was stopped before the change.
                if (delaySetAutoFind)
                {
                    WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_isTraning = TaskManager.SetTraningDealyAutoFindRoad;
                }
                
                // Passes -1 for this event, where notifyTransBack passes 1 for the same event and
                // group.
                LogicEvnetSystem.Publish("TransReplaceSkill", "SkillIconCell", -1);
                LogicEvnetSystem.Publish(LogicEventType.EVE_SKILL_CheckUnActive, null);
            });
            GlobalMethod.DelayAct(3.4f, () =>
            {
                // Blur is cleared only outside low-memory mode. This matches MonsternotifyTransTo,
                // which turns leader-only blur on only outside that mode.
                WorldSystem.Instance.isTransformation = false;
                if (!GameGlobal.ISLowMemory)
                {
                    GlobalMethod.SetOnlyLeaderBlur(false);
                }
            });
        }

        /// <summary>
        /// Event handler polled by a timer. It waits until the local player's object is active in
        /// the hierarchy and base layer 0 is in the "Stand" state and has started to advance. Then
        /// it cross-fades to "Attack01" over 0.2 and disposes the timer that raised it. On every
        /// earlier call it changes nothing.
        /// </summary>
        private static void CheckTransHenRen(object sender, EventArgs args)
        {
            GameObject theObj = WorldSystem.Instance.PlayerSelf.GameObj;
            if (theObj != null && theObj.activeInHierarchy)
            {
                Animator animator = theObj.GetComponent<Animator>();
                // A missing Animator, or a controller with no clip array, makes this call return
                // without action, so a later tick tries again.
                if (animator != null && animator.runtimeAnimatorController.animationClips != null)
                {
                    AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                    if (info.IsName("Stand"))
                    {
                        // normalizedTime must be above zero, so the switch happens only after
                        // Stand has begun playing, not on the frame the state was entered.
                        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.0f)
                        {
                            animator.CrossFade("Attack01", 0.2f);
                            // Precondition: sender must be an NKTimer, because the cast result is
                            // disposed without a null check.
                            NKTimer timer = sender as NKTimer;
                            timer.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps occupation index 0–3 to a burst clip name. For example, occ 2 returns "GS_Burst".
        /// Any other value, negative ones included, returns string.Empty, so a caller gets no
        /// usable clip name for those.
        /// </summary>
        static string getTransAnimName(int occ)
        {
            string animName = string.Empty;
            if (occ == 0)
                animName = "ZS_Burst";
            else if (occ == 1)
                animName = "FS_Burst";
            else if (occ == 2)
                animName = "GS_Burst";
            else if (occ == 3)
                animName = "ZL_Burst";
            return animName;
        }

        /// <summary>
        /// Rebuilds another player's model after it transfigures. It returns when the role or its
        /// object is unknown, and it acts only when GameGlobal.Data.OtherRoles holds the id. If the
        /// node's IsBeShake is set, the rebuild waits 2.5 s; otherwise it happens at once from the
        /// current OtherRoles entry.
        /// </summary>
        static void otherRoleTransTo(int roleId, TransfigueNode tn)
        {
            RoleInfo other = WorldSystem.Instance.GetRoleInfo(roleId);
            if (other == null || other.GameObj == null)
                return;

            if (GameGlobal.Data.OtherRoles.ContainsKey(roleId))
            {
                if (tn.IsBeShake)
                {
                    GlobalMethod.DelayAct(2.5f, () =>
                    {
                        // This is checked again after the 2.5s delay because the session may have
                        // left play in the meantime, and the role may have left OtherRoles.
                        if (GameGlobal.Data.PlayGame && GameGlobal.Data.OtherRoles.ContainsKey(roleId))
                        {
                            WorldSystem.Instance.ReCreateOther(GameGlobal.Data.OtherRoles[roleId]);
                        }
                    });
                }
                else
                {
                    WorldSystem.Instance.ReCreateOther(GameGlobal.Data.OtherRoles[roleId]);
                }
            }
        }

        /// <summary>
        /// Handles the server notice that a role leaves its transfiguration. The role id is in
        /// fields[1]. For the local player it plays the return effect and sound, then fades to
        /// "end" and rebuilds the model, while pausing auto path-finding or auto-fight and later
        /// restoring it. For another known player it clears that role's data and fades and rebuilds
        /// its model.
        /// </summary>
        static void notifyTransBack(NetworkEventArgs e)
        {
            // Without a local role the notice is dropped as a whole, even when it concerns another
            // player.
            if (!GameGlobal.IsRoleExist())
                return;

            int transID = Convert.ToInt32(e.fields[0]);

            int roleId = Convert.ToInt32(e.fields[1]);
            int EffectID = Convert.ToInt32(e.fields[2]);
            if (roleId == GameGlobal.Data.RoleID)
            {
                string audioBack = string.Empty;
                int effBack = 0;
                // The back audio and back effect are read from the config node while the
                // transfiguration data still exists, because that data's ID is the lookup key.
                if (GameGlobal.Data.roleData.Transfiguration != null)
                {
                    TransfigueNode tNode = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(GameGlobal.Data.roleData.Transfiguration.ID);
                    if (tNode != null)
                    {
                        audioBack = tNode.AudioBack;
                        effBack = tNode.EffectBack;
                    }
                }

                // Cleared now, so every delayed step below runs after the role has lost its
                // transfiguration data.
                GameGlobal.Data.roleData.Transfiguration = null;

                bool delaySetAutoFind = false;
                bool delaySetAutoFight = false;
                if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
                {
                    // Auto path-finding is stopped only when it is active and the popup queue has
                    // not paused it. Auto-fight is checked only when path-finding was not stopped,
                    // so at most one of the two is suspended and later resumed.
                    if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding && !UIPopupQueueManager.Instance.autoFindRoadPause)
                    {
                        delaySetAutoFind = true;
                        WorldSystem.Instance.StopAutoFindRoad(true);
                    }
                    else if (GameGlobal.IsAutoFighting())
                    {
                        delaySetAutoFight = true;
                        GlobalMethod.StartAutoFight(false);
                    }

                    // An effBack of 0 or an empty audioBack skips the effect or the sound. This
                    // includes the case where no config node was found.
                    if (effBack > 0)
                        GameGlobal.AddEffectToRole(WorldSystem.Instance.PlayerSelf.GameObj, effBack, 1f, true, true, true, "EffectSingle", false);
                    if (!string.IsNullOrEmpty(audioBack))
                        GlobalMethod.PlayUISound(audioBack, "effect");

                    // Timeline for a notice at t = 0: at 0.1 s fade to "end" over 0.5 and mark the
                    // animation info as transfiguring; at 0.8 s rebuild the player and restore
                    // whichever automation was suspended.
                    GlobalMethod.DelayAct(0.1f,
                        () =>
                        {
                            // The player's object is read again when the callback fires, because
                            // it can change during the 0.1 s wait.
                            GameObject theObj = WorldSystem.Instance.PlayerSelf.GameObj;
                            if (theObj != null)
                            {
                                Animator animator = theObj.GetComponent<Animator>();
                                if (animator != null)
                                {
                                    animator.CrossFade("end", 0.5f);
                                }
                            }
                            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure = true;
                        });

                    GlobalMethod.DelayAct(0.8f,
                        () =>
                        {
                            WorldSystem.Instance.ReCreateSelf();
                            if (delaySetAutoFind)
                            {
                                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_isTraning = TaskManager.SetTraningDealyAutoFindRoad;
                            }

                            // The lambda captured delaySetAutoFight, so the restart uses the
                            // decision made before the delay. The flag is then cleared.
                            if (delaySetAutoFight)
                            {
                                GlobalMethod.StartAutoFight(true);
                                delaySetAutoFight = false;
                            }
                        });
                }

                // These run for the local player whether or not it had a game object, unlike the
                // animation steps above.
                LogicEvnetSystem.Publish("TransReplaceSkill", "SkillIconCell", 1);
                SystemOpenManager.Instance.CheckOpenSystem(-1, -1);
                LogicEvnetSystem.Publish(LogicEventType.EVE_SKILL_CheckUnActive, null);
            }
            else if (GameGlobal.Data.OtherRoles.ContainsKey(roleId))
            {
                // For another player only the transfiguration data is cleared at once. The visual
                // steps also need the object that GameSystem returns for that role.
                GameGlobal.Data.OtherRoles[roleId].Transfiguration = null;

                GameObject theObj = GameSystem.Instance.GetGameObject(roleId);
                if (theObj != null)
                {
                    GlobalMethod.DelayAct(0.1f,
                        () =>
                        {
                            // theObj was captured before the delay. The Unity null check here also
                            // catches an object destroyed during the 0.1 s wait.
                            if (theObj != null)
                            {
                                Animator animator = theObj.GetComponent<Animator>();
                                if (animator != null)
                                {
                                    animator.CrossFade("end", 0.5f);
                                }
                            }
                        });

                    GlobalMethod.DelayAct(0.8f,
                        () =>
                        {
                            // OtherRoles is checked again after 0.8 s because the role may have
                            // been removed from it in the meantime.
                            if (GameGlobal.Data.OtherRoles.ContainsKey(roleId))
                            {
                                WorldSystem.Instance.ReCreateOther(GameGlobal.Data.OtherRoles[roleId]);
                            }
                        });
                }

            }
        }

        /// <summary>
        /// Handles a monster transfiguration sent as a proto object. The camera follows the monster
        /// at once. The data is stored on the matching SystemMonsters entry. After the configured
        /// WaitTime the effect, sound and animation play and the monster is rebuilt. On some maps
        /// the background music also changes. The two camera branches differ only in the blur call.
        /// </summary>
        public static void MonsternotifyTransTo(NetworkEventArgs e)
        {
            // Precondition: e.protoObj must be a MonsterTransfigurationData, because the result of
            // the cast is used without a check.
            MonsterTransfigurationData transData = e.protoObj as MonsterTransfigurationData;
            if (GameGlobal.ISLowMemory)
            {
                MainGame.currentMainGame.CameraControll.CameraFollowImmediately(transData.RoleID);
                MainGame.currentMainGame.CameraControll.SetCameraToForward(18f, 12f, 30, 0, true);
            }
            else
            {
                MainGame.currentMainGame.CameraControll.CameraFollowImmediately(transData.RoleID);
                MainGame.currentMainGame.CameraControll.SetCameraToForward(18f, 12f, 30, 0, true);
                GlobalMethod.SetOnlyLeaderBlur(true);
            }

            MonsterData data = null;
            
            // A monster missing from SystemMonsters gets the camera move but no stored data,
            // effect or rebuild.
            if (GameGlobal.Data.SystemMonsters.TryGetValue(transData.RoleID, out data))
            {
                data.MonsterTransfiguration = transData;
                NpcInfo monsterInfo = WorldSystem.Instance.GetNpcInfo(transData.RoleID);
                // When the NPC has no object, this returns before any delayed step, but the data
                // stored on the monster above stays.
                if (monsterInfo == null || monsterInfo.GameObj == null)
                    return;

                // Precondition: a node must exist for transData.ID, because its WaitTime and
                // fields are read without a check.
                MonsterTransfigurationNode node = DataTableManager.Get<ConfigMonsterTransfiguration>().GetNodeById(transData.ID);
                
                // Both callbacks use the same node.WaitTime. This one reuses the captured
                // monsterInfo and checks its object again after the wait.
                GlobalMethod.DelayAct(node.WaitTime, () =>
                {
                    if (monsterInfo.GameObj != null)
                        GameGlobal.AddEffectToMonstePos(monsterInfo.GameObj, node.EffectTo, node.EffectLifeTime);
                    if (!string.IsNullOrEmpty(node.AudioTo)) GlobalMethod.PlayUISound(node.AudioTo, "effect");
                    // The object may be gone or lack an Animator after the wait.
                    if (monsterInfo.GameObj == null)
                        return;
                    Animator animator = monsterInfo.GameObj.GetComponent<Animator>();
                    if (animator != null)
                        animator.CrossFade(node.AnimName, 0.1f);
                });

                // This callback looks the NPC up again by id and skips a dead one. It passes the
                // captured MonsterData, whose MonsterTransfiguration was set above.
                GlobalMethod.DelayAct(node.WaitTime, () =>
                {
                    NpcInfo theNpcInfo = WorldSystem.Instance.GetNpcInfo(transData.RoleID);
                    if (theNpcInfo != null && !theNpcInfo.IsDead())
                    {
                        WorldSystem.Instance.ReCreateMonster(theNpcInfo, data);
                    }
                });

                // The music changes only when a local role exists and its current map code is 201,
                // 202 or 203.
                if (GameGlobal.IsRoleExist())
                {
                    int curMapCode = GameGlobal.Data.roleData.MapCode;
                    if (curMapCode == 201
                   || curMapCode == 202
                   || curMapCode == 203)
                    {
                        GameGlobal.BackgroundAudio43D.PlayAudio("gamemusic/map/inwarboss01.mp3", true, false, 0, 0.8f);
                    }
                }
            }
        }

        /// <summary>
        /// Stores one page of the local role's skill equip. Notices for other roles are ignored,
        /// and so is any notice before roleData exists. The per-page dictionary is created on first
        /// use, and a repeated page replaces the old entry; for example, two notices for Page 2
        /// leave only the second.
        /// </summary>
        private static void notifyReplaceSkill(NetworkEventArgs e)
        {
            SkillEquipClientData data = e.protoObj as SkillEquipClientData;
            if (GameGlobal.Data.roleData != null)
            {
                if (data.RoleID == GameGlobal.Data.RoleID)
                {
                    if (GameGlobal.Data.roleData.skillEquipData == null)
                    {
                        GameGlobal.Data.roleData.skillEquipData = new Dictionary<int, SkillEquipData>();
                    }
                    GameGlobal.Data.roleData.skillEquipData[data.Page] = data.SkillEquip;
                }
            }
        }

        /// <summary>
        /// The result code is in fields[1]. Codes 2, 3 and 4 each show a localized hint. Any other
        /// code shows nothing.
        /// </summary>
        private static void CallBack_SpyOtherGuild(NetworkEventArgs e)
        {
            int intResult = Convert.ToInt32(e.fields[1]);
            switch (intResult)
            {
                case 2:
                    HintMsgView.Hint(GameGlobal.GetLang("没有此任务"));
                    break;
                case 3:
                    HintMsgView.Hint(GameGlobal.GetLang("此任务不是公会 刺探任务"));
                    break;
                case 4:
                    HintMsgView.Hint(GameGlobal.GetLang("没有公会"));
                    break;
            }
        }

        private static void CallBack_ExitFightDragonCopy(NetworkEventArgs e)
        {
            // 倒计时
            int intResult = Convert.ToInt32(e.fields[0]);
            // Forwards the countdown value from fields[0] to the UI group as EVE_FuBenCountDown.
            LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenCountDown, LogicEventName.GROUP_UI, intResult);
        }

        /// <summary>
        /// Reads two counts from fields[1] and fields[2], colors each with the same hex color, and
        /// formats them into a localized message shown as a hint.
        /// </summary>
        private static void CallBack_CheckFightTheDragon(NetworkEventArgs e)
        {
            // 检查抢财宝副本刺探信息
            int intResult = Convert.ToInt32(e.fields[1]);
            int intResult2 = Convert.ToInt32(e.fields[2]);

            string content = string.Format(GameGlobal.GetLang("今日您已经执行了{0}次任务，窃取敌方公会资金共计{1}。")
          , GlobalMethod.ChangeStrColor(intResult, "1df26d")
          , GlobalMethod.ChangeStrColor(intResult2, "1df26d"));

            HintMsgView.Hint(GameGlobal.GetLang(content));
        }

        /// <summary>
        /// Shows a two-button box for a challenge from role fields[0] named fields[1], then replies
        /// "rid:accept" with CMD_SPR_INVITE_RESULT. Index 1 gives accept 0 and index 2 gives 1. Any
        /// other index leaves accept at 0, and a reply is still sent. For example, role 1001
        /// choosing index 2 sends "1001:1".
        /// </summary>
        private static void invitePVP(NetworkEventArgs e)
        {
            int rid = Convert.ToInt32(e.fields[0]);
            string sname = e.fields[1];
            int accept = 0;
            var btnnames = new[] {
                GameGlobal.GetLang("取消"),
                GameGlobal.GetLang("迎战")
            };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), string.Format(GameGlobal.GetLang("{0}在职业挑战中向您发起了挑战，是否应战？"), sname), btnnames, (i) =>
            {
                switch (i)
                {
                    case 1:
                        accept = 0;
                        break;
                    case 2:
                        accept = 1;
                        break;
                }
                string strcmd = string.Empty;
                // The reply is built and sent inside the callback, so it goes out only after the
                // player picks a button.
                strcmd = StringUtil.substitute("{0}:{1}", rid, accept);
                tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPOutPacketType.CMD_SPR_INVITE_RESULT));
            }, "invitePVP", false);
        }

        /// <summary>
        /// The result code is in fields[1]. Code 1 shows a success hint and publishes SetLeftShow
        /// to Smithy with the reproduce type and NoDrillChange. Codes 2 to 5 each show a hint.
        /// Other codes show nothing.
        /// </summary>
        private static void WuZuanXiLian(NetworkEventArgs e)
        {
            var err = Convert.ToInt32(e.fields[0]);
            switch (Convert.ToInt32(e.fields[1]))
            {
                case 2:
                    HintMsgView.Hint(GameGlobal.GetLang("没有找到物品"));
                    break;
                case 3:
                    HintMsgView.Hint(GameGlobal.GetLang("没有无钻词条"));
                    break;
                case 4:
                    HintMsgView.Hint(GameGlobal.GetLang("材料不足"));
                    break;
                case 5:
                    HintMsgView.Hint(GameGlobal.GetLang("没有找到等级配置"));
                    break;
                case 1:
                    HintMsgView.Hint(GameGlobal.GetLang("成功"));
                    //重刷棄有無鑽物品數量
                    LogicEvnetSystem.Publish("SetLeftShow", "Smithy", (int)smithyType.reproduce, (int)smithyReproduceType.NoDrillChange);
                    break;
            }
        }

        /// <summary>
        /// Codes -1 to -5 from fields[0] each map to a hint. Zero, positive codes and any other
        /// value show nothing.
        /// </summary>
        private static void CallBackChangeGuildMap(NetworkEventArgs e)
        {
            switch (Convert.ToInt32(e.fields[0]))
            {
                case -1:
                    HintMsgView.Hint(GameGlobal.GetLang("当前没有队伍"));
                    break;
                case -2:
                    HintMsgView.Hint(GameGlobal.GetLang("队长不在线"));
                    break;
                case -3:
                    HintMsgView.Hint(GameGlobal.GetLang("队长已不在公会地图"));
                    break;
                case -4:
                    HintMsgView.Hint(GameGlobal.GetLang("已经在同一公会了"));
                    break;
                case -5:
                    HintMsgView.Hint(GameGlobal.GetLang("您当前在特殊副本不能进行跟随"));
                    break;
            }
        }

        #region !!!饰品宝/通用容器

        /// <summary>
        /// Sends "roleId:itemUid" with the item's 64-bit uid. Unlike most requests in this class it
        /// has no PlayGame check, so CurrentSession must already be set.
        /// </summary>
        public static void SendPackBinding(long itemUid)
        {
            string strcmd = string.Empty;
            strcmd = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, itemUid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_BINKEPACKGOODS));
        }

        #endregion

        #region !!!【多平台arppu优化】，实名认证（成年人防沉迷）
        /// <summary>
        /// Builds a RealNameVerifyData from the session role id, the given name and id card,
        /// ServerName and a fixed game name. It sends the object serialized through
        /// DataHelper.ObjectToTCPOutPacket rather than as a string command. The call returns early
        /// outside play.
        /// </summary>
        public static void SendRealNameVerify(string realName, string idCard)
        {
            if (!GameGlobal.Data.PlayGame)
                return;

            RealNameVerifyData theRealNameVerifyData = new RealNameVerifyData();
            theRealNameVerifyData.roleId = GameGlobal.Data.CurrentSession.RoleID;
            theRealNameVerifyData.id_card = idCard;
            theRealNameVerifyData.real_name = realName;
            theRealNameVerifyData.serverName = ServerName;
            theRealNameVerifyData.gameName = "新遮天";
            // The token is "win" on every platform except Android, where it is read from
            // GameGlobal.RootParams["token"].
            string token = "win";
            if (Application.platform == RuntimePlatform.Android)
                token = GameGlobal.RootParams["token"];
            theRealNameVerifyData.token = token;

            // The local log records the role id, name, server, game name and a millisecond
            // timestamp. It does not include the id card.
            MiDebug.MiLogLocal("SendRealNameVerify roleID:" + theRealNameVerifyData.roleId + " realName:" + theRealNameVerifyData.real_name + " serverName:" + theRealNameVerifyData.serverName + " gameName:" + theRealNameVerifyData.gameName + " time:" + FileUtility.GetCurTime("yyyy-MM-dd HH:mm:ss.fff"));

            if (theRealNameVerifyData != null)
                tcpClient.SendData(
                    DataHelper.ObjectToTCPOutPacket<RealNameVerifyData>(theRealNameVerifyData,
                                                                        tcpClient.OutPacketPool,
                                                                        (int)TCPOutPacketType.
                                                                            CMD_SPR_REAL_NAME_VERIFY));
        }
        #endregion

        #region !!!灵獸֮Њ
        /// <summary>
        /// The pet id alone is the whole command for CMD_SPR_DROPPET.
        /// </summary>
        public static void PetDropAction(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = StringUtil.substitute("{0}", petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_DROPPET));
        }

        /// <summary>
        /// The item id alone is the whole command for CMD_SPR_PET_GRIDADD.
        /// </summary>
        public static void PetGirdAddAction(int itemid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = StringUtil.substitute("{0}", itemid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_PET_GRIDADD));
        }

        /// <summary>
        /// Sends three colon-separated fields in this fixed order; for example, type 3, pet 12 and
        /// item 0 give "3:12:0".
        /// </summary>
        public static void petActionRequest(int type, int petid, int itemid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = StringUtil.substitute("{0}:{1}:{2}", type, petid, itemid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_PET_ACTION));
        }

        /// <summary>
        /// The pet id's text is the packet body for CMD_SPR_PET_REALIVE. SetCurrentPetStation sends
        /// the same packet for type 0.
        /// </summary>
        public static void PetRealive(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = StringUtil.substitute("{0}", petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, petid.ToString(),
                                                              (int)TCPOutPacketType.CMD_SPR_PET_REALIVE));
        }

        #region 帝輪賜

        /// <summary>
        /// Asks about a pet that belongs to another role, as "roleid:petid".
        /// </summary>
        public static void Request_OtherPetInfo(int roleid, int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = StringUtil.substitute("{0}:{1}", roleid, petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)
                                                              TCPOutPacketType.CMD_SPR_PET_CHECK_PARTNER_TIMESPRING_INFO));
        }

        /// <summary>
        /// Sends the pet id as a one-field command.
        /// </summary>
        public static void AcceptSpringEgg(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_PET_CHOOSED_PARTNER));
        }

        /// <summary>
        /// Sends the pet id as a one-field command with CMD_SPR_PET_START_TIMESPRING.
        /// </summary>
        public static void SendMySpringInviteData(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)
                                                              TCPOutPacketType.CMD_SPR_PET_START_TIMESPRING));
        }

        /// <summary>
        /// The command string is empty, so the packet type alone carries the request.
        /// </summary>
        public static void StopCurrentSpringAction()
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Empty;

            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_PET_BREAK_TIMESPRING));
        }

        /// <summary>
        /// goodid is a 64-bit id sent as its decimal text.
        /// </summary>
        public static void GetCurrentPetEggSpringTime(long goodid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = goodid.ToString();
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)
                                                              TCPOutPacketType.
                                                                  CMD_SPR_PET_GET_CURRENT_TIMESPRING_TIME));
        }

        /// <summary>
        /// Sends the pet id as a one-field command with CMD_SPR_PET_GET_SPRING_PARTNER_INFO.
        /// </summary>
        public static void GetCurrentSpringPetParternerData(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)
                                                              TCPOutPacketType.
                                                                  CMD_SPR_PET_GET_SPRING_PARTNER_INFO));
        }

        /// <summary>
        /// Sends the pet id as a one-field command with CMD_SPR_PET_GET_SPRING_AVAILABLE_INFO.
        /// </summary>
        public static void GetCurrentPetCanSpringStation(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)
                                                              TCPOutPacketType.
                                                                  CMD_SPR_PET_GET_SPRING_AVAILABLE_INFO));
        }

        /// <summary>
        /// Sends the pet id as a one-field command with CMD_SPR_PET_CONFIRM_PARTNER_STATE.
        /// </summary>
        public static void SetCurrentPetSpringSelectDone(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)
                                                              TCPOutPacketType.CMD_SPR_PET_CONFIRM_PARTNER_STATE));
        }

        /// <summary>
        /// Sends the pet id with CMD_SPR_PET_NOTIFY_I_CONFIRMED_MY_SELECT. CancleMyChooseConfirm
        /// sends the same body with the cancel code.
        /// </summary>
        public static void SetMyChooseConfirm(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)
                                                              TCPOutPacketType.
                                                                  CMD_SPR_PET_NOTIFY_I_CONFIRMED_MY_SELECT));
        }

        public static void CancleMyChooseConfirm(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", petid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)
                                                              TCPOutPacketType.CMD_SPR_PET_NOTIFY_I_CANCEL_MY_CHOOSE));
        }

        /// <summary>
        /// Sends the pet id as text with CMD_SPR_PET_GET_REQUEST_ELITE_INFO_PET_INFO.
        /// </summary>
        public static void GetCurrentPetHuoliValue(int petid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;

            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, petid.ToString(),
                                                              (int)
                                                              TCPOutPacketType.
                                                                  CMD_SPR_PET_GET_REQUEST_ELITE_INFO_PET_INFO));
        }

        /// <summary>
        /// The id is sent as text with the CMD_SPR_RIDINGELF_MERGE_STRENGTHEN code.
        /// </summary>
        public static void UpgradeCurrentPet(int id)
        {
            if (!GameGlobal.Data.PlayGame)
                return;

            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, id.ToString(),
                                                              (int)
                                                              TCPOutPacketType.
                                                                  CMD_SPR_RIDINGELF_MERGE_STRENGTHEN));
        }

        /// <summary>
        /// Sends "id:newname" with the id first and the name inserted as given, for example "7:Ash"
        /// for id 7.
        /// </summary>
        public static void FixCurrentPetName(string newname, int id)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}:{1}", id, newname);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_RENAME_PET));
        }

        /// <summary>
        /// type selects the packet for the same pet id: 0 sends CMD_SPR_PET_REALIVE, 1 sends
        /// CMD_SPR_CALLINELF and 2 sends CMD_SPR_RIDDING_PET_SET_DIE_MANUALLY. Any other type sends
        /// nothing.
        /// </summary>
        public static void SetCurrentPetStation(int petid, int type)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            if (type == 0)
            {
                tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, petid.ToString(),
                                                              (int)TCPOutPacketType.CMD_SPR_PET_REALIVE));
            }
            else if(type == 1)
            {
                tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, petid.ToString(),
                                                              (int)TCPOutPacketType.CMD_SPR_CALLINELF));
            }
            else if(type == 2)
            {
                tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, petid.ToString(),
                                                              (int)TCPOutPacketType.CMD_SPR_RIDDING_PET_SET_DIE_MANUALLY));
            }
            
        }
        #endregion

        #endregion

        /// <summary>
        /// Sends "roleId:toMapCode:callTrans" with callTrans defaulting to 0. For example, session
        /// role 5 going to map 201 sends "5:201:0". The command is logged before and after sending.
        /// </summary>
        public static void Request_GotToMap(int toMapCode, int callTrans = 0)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, toMapCode, callTrans);
            NKDebugTool.LogError("------>发CMD_SPR_GOTOMAP ==strcmd=" + strcmd);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_GOTOMAP));
            LogSystem.Info("S->CMD_SPR_GOTOMAP  " + strcmd);
        }
        /// <summary>
        /// Sends the session role id followed by the given roleid, for example "5:9".
        /// </summary>
        public static void CMD_SPR_LOADALREADY(int roleid)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, roleid);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_LOADALREADY));
            LogSystem.Info("S->CMD_SPR_GOTOMAP  " + strcmd);
        }

        /// <summary>
        /// Sends four fields. taskClasses is sent as its integer value, and None is the default.
        /// </summary>
        public static void Request_NewTask(int npcID, int taskID, TaskClasses taskClasses = TaskClasses.None)
        {
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = string.Format("{0}:{1}:{2}:{3}",
                                   GameGlobal.Data.CurrentSession.RoleID,
                                   npcID,
                                   taskID,
                                   (int)taskClasses);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_TASK_ACCEPT_TASK));
        }

        /// <summary>
        /// 请求完成任务
        /// </summary>
        /// <param name="taskID"></param>
        public static void S_CompleteTask(int npcID, int taskID, int dbID, int useYuanBao, int acceptTask = 0)
        {
            // Sends six fields in a fixed order: session role, npc, task, db id, useYuanBao, then
            // acceptTask, which defaults to 0.
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}", GameGlobal.Data.CurrentSession.RoleID
                                       , npcID
                                       , taskID
                                       , dbID
                                       , useYuanBao, acceptTask);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_TASK_COMPLETE_TASK));
        }

        //殺怪數量拿取
        public static void BEGIN_KILLMONSTERCALNUM_TASK(int taskID)
        {
            // Sends "roleId:taskID" with CMD_SPR_KILLMONSTER_CALNUMTASK.
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, taskID);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_KILLMONSTER_CALNUMTASK));
        }
        //【任務優化】向服務器通知开始任务
        public static void StoryTalkStartTask()
        {
            // The session role id alone is the command.
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = GameGlobal.Data.CurrentSession.RoleID.ToString();
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_TASK_BEGINTASK));
        }

        //【任務優化】向服務器通知任务结束
        public static void StoryTalkEndTask()
        {
            // Same body as StoryTalkStartTask; only the packet code differs.
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = GameGlobal.Data.CurrentSession.RoleID.ToString();
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_TASK_ENDTASK));
        }

        //【任務優化】通知服務器拼图以完成
        public static void S_NotifycServerCompletePintuTask(int taskID)
        {
            // Sends "roleId:taskID" with CMD_SPR_BOARDGAMER_COMPLETED.
            if (!GameGlobal.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, taskID);
            tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd,
                                                              (int)TCPOutPacketType.CMD_SPR_BOARDGAMER_COMPLETED));
        }
    }
