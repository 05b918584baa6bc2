/*
 * Static handlers and senders for seven-day targets, timed open-server activities, mounts, PK
 * mode, dropped goods packs and red packets. Each handler reads its reply either as string fields
 * in e.fields, turned into numbers with Convert.ToInt32, or as a typed packet cast from e.protoObj
 * with `as`. It then writes shared client state: the ConfigSevenTarget and ConfigOpenActivity
 * tables from DataTableManager, and GameGlobal.Data. Last, it notifies views by publishing
 * LogicEvnetSystem events or pushing UI contexts. Senders build a text payload, usually
 * "roleID:id", and send it over the shared tcpClient with a TCPServerCmds command id. Several
 * reward and progress handlers patch data that GetSevenTargetInfo or GetMyActivityData stored
 * earlier, so those snapshots must arrive first.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using TeldeRia.Network.Core;
using TeldeRiaServer.Tools;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client;
using UIFramework;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, TeldeRia.Client.Kernel.IGameNetworkManager
{
    /// <summary>
    /// Switches first on Ret and then on Type. Types 1 to 12 all open the same role popup, and
    /// types 13 to 16 hand the whole packet to different listeners. A Type outside 1 to 16 does
    /// nothing. Ret -2 only writes a log line and shows nothing to the player. Nothing happens at
    /// all if protoObj is not a StreamRoleDataToClient.
    /// </summary>
    public static void Response_OtherRoleInfo(NetworkEventArgs e)
    {
        StreamRoleDataToClient cmd = e.protoObj as StreamRoleDataToClient;
        if (cmd != null)
        {
            int ret = cmd.Ret;
            switch (ret)
            {
                case 0:
                    {
                        int type = cmd.Type;
                        switch (type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                            case 10:
                            case 11:
                            case 12:
                                UISystem.Push(new RolePopContext(cmd, CallRolePopSys.None), false);
                                break;
                            case 13:
                                LogicEvnetSystem.Publish("OnClickBtn", "ctlBtn", new object[]
                                {
                                    cmd
                                });
                                break;
                            case 14:
                                LogicEvnetSystem.Publish("OnSetBackAddCellBtns", "ctlBtn", new object[]
                                {
                                    cmd
                                });
                                break;
                            case 15:
                                // The event name is passed exactly as written, trailing space
                                // included, so a subscriber has to use the identical string.
                                LogicEvnetSystem.Publish("RelationViewCellBtns ", "ctlBtn", new object[]
                                {
                                    cmd
                                });
                                break;
                            case 16:
                                LogicEvnetSystem.Publish(LogicEventType.EVE_ReturnRoleDataFriendLately, new object[]
                                {
                                    cmd
                                });
                                break;
                        }
                        break;
                    }
                case -1:
                    HintMsgView.Hint(GameGlobal.GetLang("没有找到数据"));
                    break;
                case -2:
                    Debug.Log("职业挑战中查看机器人数据返回处理");
                    break;
            }
        }
    }

    #region 7日活动
    /// <summary>
    /// Keeps the flag in GameGlobal.Data so it can be read later, and also publishes it at once so
    /// the main UI can show or hide the seven-day button now.
    /// </summary>
    public static void GetSetSevenIcon(NetworkEventArgs e)
    {
        int param = Convert.ToInt32(e.fields[0]);
        GameGlobal.Data.SetSevenIconActive = param;
        LogicEvnetSystem.Publish("ShowSevenBtn", "mainui", new object[]{param});
    }

    public static void GetSetOpenAllActivity(NetworkEventArgs e)
    {
        int param = Convert.ToInt32(e.fields[0]);
        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowAllActivity,new object[]{param});
    }
    public static void GetSetOpenActivity(NetworkEventArgs e)
    {
        int param = Convert.ToInt32(e.fields[0]);
        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowActivity,new object[]{param});
    }

    /// <summary>
    /// Copies the whole seven-day snapshot into the ConfigSevenTarget table before pushing
    /// SevenTargetContext. Anything the context reads while it is built therefore sees this
    /// snapshot. Nothing is stored or opened if the packet cast fails.
    /// </summary>
    public static void GetSevenTargetInfo(NetworkEventArgs e)
    {
        SevenDayInfo info = e.protoObj as SevenDayInfo;
        if (info != null)
        {
            DataTableManager.Get<ConfigSevenTarget>().taskInfoDic = info.taskInfo;
            DataTableManager.Get<ConfigSevenTarget>().livenessInfoDic = info.livenessInfo;
            DataTableManager.Get<ConfigSevenTarget>().currLiveness = info.currentLiveness;
            DataTableManager.Get<ConfigSevenTarget>().startData = info.startDate;
            DataTableManager.Get<ConfigSevenTarget>().endData = info.endDate;
            DataTableManager.Get<ConfigSevenTarget>().currDay = info.dayId;
            // If cash is an integer type, the division drops the remainder: 1250 becomes 12. The
            // same divide by 100 is used in WriteSevenInfo and GetDiamondGift.
            DataTableManager.Get<ConfigSevenTarget>().myMoney = info.cash/100;
            DataTableManager.Get<ConfigSevenTarget>().openState = info.state;
            UISystem.Push(new SevenTargetContext(false), false);
        }
    }

    /// <summary>
    /// The payload carries only the task id, with no role id, unlike the reward requests below.
    /// </summary>
    public static void GetProcessTaskData(int taskid)
    {
        string str = string.Empty;
        str = StringUtil.substitute("{0}", taskid);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, str, (int)TCPServerCmds.CMD_SPR_SEVENDAY_PROCESS_TASK_FROM_CLIENT));
    }

    /// <summary>
    /// Same single-id payload as GetProcessTaskData, but sent with the reality command.
    /// </summary>
    public static void GetProcessRealityData(int realityid)
    {
        string str = string.Empty;
        str = StringUtil.substitute("{0}", realityid);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, str, (int)TCPServerCmds.CMD_SPR_REALITY_PROCESS_REALITY_FROM_CLIENT));
    }

    /// <summary>
    /// The payload is the role id by itself, with no separator.
    /// </summary>
    public static void GetSevenData()
    {
        string val = GameGlobal.Data.roleData.RoleID.ToString();
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, val, (int)TCPServerCmds.CMD_SPR_SEVENDAY_GETINFO));
    }

    /// <summary>
    /// The payload is "roleID:id"; role 10001 claiming entry 3 sends "10001:3". GetSevenBoxReward
    /// and GetSevenDiamonds build the same shape.
    /// </summary>
    public static void GetSevenReward(int db_id)
    {
        string val = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, db_id);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, val, (int)TCPServerCmds.CMD_SPR_SEVENDAY_GET_TASK_REWARD));
    }

    public static void GetSevenBoxReward(int db_id)
    {
        string val = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, db_id);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, val, (int)TCPServerCmds.CMD_SPR_SEVENDAY_GET_LIVENESS_REWARD));
    }
    /// <summary>
    /// Serializes the whole SevenDayPersonInfo object with DataHelper instead of building a text
    /// payload.
    /// </summary>
    public static void GetSevenMoney(SevenDayPersonInfo info)
    {
        GameNetworkManager.tcpClient.SendData(DataHelper.ObjectToTCPOutPacket(info, GameNetworkManager.tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_SEVENDAY_SEND_PROFILE));
    }
    public static void GetSevenDiamonds(int id)
    {
        string val = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, id);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, val, (int)TCPServerCmds.CMD_SPR_SEVENDAY_GET_DIAMOND));
    }
    /// <summary>
    /// Always replaces the liveness total and the liveness table. The progress of a single task is
    /// written only when taskId is above 0, and only then is the reward refresh published. This
    /// relies on taskInfoDic having been filled by GetSevenTargetInfo first.
    /// </summary>
    public static void GetSevenTargetReward(NetworkEventArgs e)
    {
        SevenDayTaskRewardReturn cmd = e.protoObj as SevenDayTaskRewardReturn;
        if (cmd == null)
        {
            return;
        }
        int taskId = Convert.ToInt32(cmd.taskId);
        DataTableManager.Get<ConfigSevenTarget>().currLiveness = Convert.ToInt32(cmd.currentLiveness);
        DataTableManager.Get<ConfigSevenTarget>().livenessInfoDic = cmd.livenessInfo;
        if (taskId > 0)
        {
            DataTableManager.Get<ConfigSevenTarget>().taskInfoDic[taskId] = cmd.progress;
            LogicEvnetSystem.Publish("SevenTarget", SevenMethod.RefshRewardState);
        }
    }
    /// <summary>
    /// An activity id of 0 or below is ignored. Otherwise the box data is updated before the event
    /// is published, so listeners read the new state.
    /// </summary>
    public static void GetSevenTargetActivite(NetworkEventArgs e)
    {
        int aid = Convert.ToInt32(e.fields[0]);
        if (aid > 0)
        {
            DataTableManager.Get<ConfigSevenTarget>().RefshBoxData(aid);
            LogicEvnetSystem.Publish("SevenTarget", SevenMethod.RefshSevenBox,aid);
        }
    }

    /// <summary>
    /// Field 0 is the result and field 1 is the money amount, scaled down by 100. The exchange view
    /// is closed and the balance updated whatever the result, but the success hint appears only
    /// when the result is 1.
    /// </summary>
    public static void WriteSevenInfo(NetworkEventArgs e)
    {
        int resutl = Convert.ToInt32(e.fields[0]);
        DataTableManager.Get<ConfigSevenTarget>().myMoney = Convert.ToInt32(e.fields[1])/100;
        LogicEvnetSystem.Publish("SevenTarget", SevenMethod.CloseExchange4);
        if (resutl == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("兑换成功"));
        }
    }

    /// <summary>
    /// Same balance update and close as WriteSevenInfo, with no result code and no hint.
    /// </summary>
    public static void GetDiamondGift(NetworkEventArgs e)
    {
        DataTableManager.Get<ConfigSevenTarget>().myMoney = Convert.ToInt32(e.fields[0])/100;
        LogicEvnetSystem.Publish("SevenTarget", SevenMethod.CloseExchange4);
    }

    /// <summary>
    /// Publishes with null arguments, so listeners must not index into the argument array.
    /// </summary>
    public static void AutoRunNextDay(NetworkEventArgs e)
    {
        LogicEvnetSystem.Publish(LogicEventType.EVE_AutoRunNextDay, null);
    }

    /// <summary>
    /// Only result 0 notifies the team answer view; every other value is ignored without feedback.
    /// </summary>
    public static void Response_ClearTeamAnswer(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[0]);
        if (result == 0)
        {
            LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswer");
        }
    }
    #endregion

    #region 限时活动
    /// <summary>
    /// Stores the activity window and data list, then compares the server's current day (CurrDayID)
    /// with the day this data is for (dayID). With CurrDayID 3 and dayID 2, the day has been
    /// reached: dayType is set to 0, selfCurrDay becomes 2, and the day-init event also fires. With
    /// dayID 5, dayType is set to 1, selfCurrDay keeps its old value, and only GetActivityInfo is
    /// published.
    /// </summary>
    public static void GetMyActivityData(NetworkEventArgs e)
    {
        SelfActivityData info = e.protoObj as SelfActivityData;
        if (info == null)
        {
            return;
        }
        DataTableManager.Get<ConfigOpenActivity>().startTime = info.StartTime;
        DataTableManager.Get<ConfigOpenActivity>().endTime = info.EndTime;
        DataTableManager.Get<ConfigOpenActivity>().surplusTime = info.SurplusTime;
        DataTableManager.Get<ConfigOpenActivity>().dataList = info.activityDataList;
        DataTableManager.Get<ConfigOpenActivity>().curDayID = info.CurrDayID;
        if (info.CurrDayID >= info.dayID)
        {
            DataTableManager.Get<ConfigOpenActivity>().selfCurrDay = info.dayID;
            DataTableManager.Get<ConfigOpenActivity>().dayType = 0;
            LogicEvnetSystem.Publish(LogicEventType.EVE_GetActivityInfo, new object[] { info.dayID});
            LogicEvnetSystem.Publish(LogicEventType.EVE_GetActivityInfo_InitDay,new object[]{});
        }
        else
        {
            DataTableManager.Get<ConfigOpenActivity>().dayType = 1;
            LogicEvnetSystem.Publish(LogicEventType.EVE_GetActivityInfo, new object[] { info.dayID});
        }
    }
    /// <summary>
    /// Takes the completed task id from field 0 and finds its activity node. It then asks the
    /// server again for that node's open day, so the day's data is refreshed. Nothing is sent if
    /// the table is null or empty or the id is unknown.
    /// </summary>
    private static void CompleteOpenServerActivity(NetworkEventArgs e)
    {
        int nTaskID = Convert.ToInt32(e.fields[0]);
        NodeOpenActivity node = null;
        if (DataTableManager.Get<ConfigOpenActivity>().m_AllOpenActivity != null && DataTableManager.Get<ConfigOpenActivity>().m_AllOpenActivity.Count > 0)
        {
             // When the key is missing, TryGetValue leaves node null, and the check below skips
             // the request.
             DataTableManager.Get<ConfigOpenActivity>().m_AllOpenActivity.TryGetValue(nTaskID, out  node);
             if (node!=null)
             {
                  GetMyServerData(node.openDay);
             }
        }
    }

    /// <summary>
    /// Field 1 is read before the switch, so the reply must carry two fields even when it reports a
    /// failure. Only result 1 refreshes the open-activity view, passing the claimed day id. Unknown
    /// codes are ignored.
    /// </summary>
    public static void GetMyRewardData(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[0]);
        int hasGetDayId = Convert.ToInt32(e.fields[1]);
        switch (result)
        {
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("没有找到配置"));
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("没有完成活动"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
                break;
            case 1:
                SevenEventManager.fireOut(SevenMethod.RefshOpenActive, new object[] { hasGetDayId });
                break;
        }
    }


    /// <summary>
    /// Same "roleID:dayId" shape as GetMyServerData but sent with a different command, and without
    /// the roleData null guard.
    /// </summary>
    public static void GetOpenServerData(int dayId)
    {
        string message = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, dayId);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, message, (int)TCPServerCmds.CMD_SPR_GET_OS_PH_INFO));
    }

    /// <summary>
    /// Returns without sending while roleData is null, for example before a role is loaded.
    /// CompleteOpenServerActivity also calls this.
    /// </summary>
    public static void GetMyServerData(int dayId)
    {
        
        if (null == GameGlobal.Data.roleData)
        {
            return;
        }
        string message = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, dayId);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, message, (int)TCPServerCmds.CMD_SPR_GET_ACTIVELY_INFO));
    }

    /// <summary>
    /// Plays the click sound before sending, so it plays whatever the server later replies.
    /// </summary>
    public static void GetMyReward(int cfgId)
    {
        GlobalMethod.PlayUISound("ui_7", "ui");
        string message = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, cfgId);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, message, (int)TCPServerCmds.CMD_SPR_GET_ACTIVELY_REWARD));
    }

    #endregion

    public static void Response_OtherRoleInfoImport(NetworkEventArgs e)
    {
        RoleDataSelect roleData = e.protoObj as RoleDataSelect;
        if (roleData != null)
        {
            UISystem.Push(new OtherRoleInfoContent(roleData), false);
        }
    }
    /// <summary>
    /// Updates the db id and unlock type of every mount in the list whose MountID matches field 2.
    /// If no mount matches, or the list is null, nothing changes.
    /// </summary>
    private static void CMD_SPR_MOUNTEXPIRE_NOTIFY(NetworkEventArgs e)
    {
        int roleID = Convert.ToInt32(e.fields[0]);
        int dbID = Convert.ToInt32(e.fields[1]);
        int mountID = Convert.ToInt32(e.fields[2]);
        int type = Convert.ToInt32(e.fields[3]);
        if (GameGlobal.Data.roleData.MountDataList != null)
        {
            foreach (var m in GameGlobal.Data.roleData.MountDataList)
            {
                if (m.MountID == mountID)
                {
                    m.DbID = dbID;
                    m.unlockType = type;
                }
            }
        }
    }
    /// <summary>
    /// -4 and -7 show their hints and stop. Any other result except 0 and 2 is dropped silently.
    /// After that the two results behave the same except for the flag passed below.
    /// </summary>
    private static void CMD_SPR_MOUNTRIDE(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[0]);
        switch (result)
        {
            case -4:
                {
                    string strTip;
                    int nLeftSec;
                    strTip = GameGlobal.GetLang("您的操作过于频繁，请{0}秒后再试");
                    nLeftSec = Convert.ToInt32(e.fields[6]);
                    // With 5 seconds left, the {0} placeholder becomes "5". Field 6 must be
                    // present for this code.
                    strTip = string.Format(strTip, nLeftSec.ToString());
                    HintMsgView.Hint(GameGlobal.GetLang(strTip));
                    return;
                }
            case -7:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("变身状态不能骑乘坐骑"));
                    return;
                }
        }

        if (result != 0 && result != 2)
        {
            return;
        }

        int roleID = Convert.ToInt32(e.fields[1]);
        int op = Convert.ToInt32(e.fields[2]);
        int horseDBID = Convert.ToInt32(e.fields[3]);
        int modelID = Convert.ToInt32(e.fields[4]);
        int roleID2 = Convert.ToInt32(e.fields[5]);

        MountOff mountOffReason;
        // The dismount reason in field 7 is optional and is read only when at least 8 fields
        // arrived. When a dismount (op 2) was caused by an attack from a monster or a role, the
        // current game time is recorded.
        if (e.fields.Length >= 8)
        {
            mountOffReason = (MountOff)Convert.ToInt32(e.fields[7]);
            if (op == 2)
            {
                if (mountOffReason == MountOff.UnderAttackMonst || mountOffReason == MountOff.UnderAttackRole)
                {
                    GameGlobal.Data.LastMountOffByAttackTime = Time.time;
                }
            }
            
        }

        bool isSelf = false;
        if (GameGlobal.Data.RoleID == roleID)
        {
            isSelf = true;
        }

        int mountId = 0;

		// Takes the mount number from the model name: the part after the first '_', cut at the
		// first '.'. For "mount_12.prefab" this gives 12. A name without '_', or with a
		// non-numeric part, makes the Split index or int.Parse throw.
		HouseData data = GlobalMethod.GetHouseDataByID(modelID);
		if(data != null)
		{
			mountId = int.Parse(GlobalMethod.GetHouseDataByID(modelID).MountModel.Split('_')[1].Split('.')[0]);

			// Keeps one entry per role, overwriting any earlier mount id, so the map always holds
			// the latest mount the server reported.
			if(GameGlobal.DicRoleIdMountId.ContainsKey(roleID))
			{
				GameGlobal.DicRoleIdMountId[roleID] = mountId;
			}
			else
			{
				GameGlobal.DicRoleIdMountId.Add(roleID, mountId);
			}
		}

        // op 1 means mounting. Every other op value falls through to the dismount branch.
        if (op == 1)
        {
            // 准备上马
            // 变身时不能上马
            if (GameGlobal.GetTransfigrationId(roleID) > 0)
            {
                return;
            }
            
            if (isSelf)
            {
                GameGlobal.Data.roleData.HorseDbID = horseDBID;
                GameGlobal.Data.roleData.LastHorseID = roleID2;
                // Clears any current mount before starting the mount coroutine. result 0 passes
                // true and result 2 passes false as the last argument.
                GlobalMethod.LeaderXiama(GameGlobal.Data.roleData.RoleID, (result != 2));
                WorldSystem.Instance.StartCoroutine(GlobalMethod.LeaderShangMa(GameGlobal.Data.roleData.RoleID, GlobalMethod.GetHouseDataByID(modelID), false,null, (result != 2)));
                LogicEvnetSystem.Publish("shangma", "chatbox", true);
                // realShangMa makes the sound and hint play once. It is cleared right after, so
                // later mount packets stay silent until it is set again.
                if (GameGlobal.Data.realShangMa)
                {
                    GlobalMethod.PlayUISound("up_mount", "ui");
                    HintMsgView.Hint(GameGlobal.GetLang("您已乘上坐骑"));
                    GameGlobal.Data.realShangMa = false;
                }

                // 设置主角的移动速度
                if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
                {
                    Agent agent = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>();
                    // The base speed is scaled by the role's speed multiplier: 5 × 1.2 gives 6.
                    agent.agent.speed = agent.fNormalSpeed * GameGlobal.Data.roleData.roleProp.MoverSpeed; //坐骑增益
                }
            }
            else
            {
                // Other players are updated only if they are loaded with a scene object; otherwise
                // the packet only changes the mount map.
                RoleInfo role = WorldSystem.Instance.GetRoleInfo(roleID);
                if (role != null && role.GameObj != null)
                {
                    role.RoleData.HorseDbID = horseDBID;
                    role.RoleData.LastHorseID = roleID2;
                    GlobalMethod.LeaderXiama(roleID);
                    WorldSystem.Instance.StartCoroutine(GlobalMethod.LeaderShangMa(roleID, GlobalMethod.GetHouseDataByID(modelID)));
                    // When the team leader mounts and the local player is following without a
                    // mount (HorseDbID 0 or below), the local player mounts its default horse too.
                    if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.LeaderRoleID == roleID)
                    {
                        if (GameGlobalData.IsToFollowLeader && GameGlobal.Data.roleData.HorseDbID <= 0)
                        {
                            int houseID = HouseView.getDefaultDbib();
                            SpriteQiCheng(houseID, 1);
                        }
                    }
                }
            }
        }
        else
        {
            // 准备下马
            RoleInfo role = WorldSystem.Instance.GetRoleInfo(roleID);
            if (role == null || role.GameObj == null)
            {
                return;
            }

            // A role still playing its mount state is not dismounted at once. XiaMa is queued as
            // its next state instead, unless a teleport (ChuanSong) is already queued.
            if (role.CurrentState == RoleInfo.RoleState.ShangMa)
            {
                if (role.NextState != RoleInfo.RoleState.ChuanSong)
                    role.NextState = RoleInfo.RoleState.XiaMa;
            }
            else
            {
                GlobalMethod.StartXiaMa(role);
            }  
        }
        // Reached on every path that did not return early, including dismounts and other players'
        // mounts.
        LogicEvnetSystem.Publish(LogicEventName.EVE_Zuoqi,LogicEventName.GROUP_UI,e);
    }

    /// <summary>
    /// 1 fills HP and shows the hint, 2 fills MP without a hint, and 3 fills both. Any other value
    /// changes nothing.
    /// </summary>
    static void NPCRecoverHPOrMP(NetworkEventArgs obj)
    {
        int npcID = Convert.ToInt32(obj.fields[0]);
        int bHPAndMP = Convert.ToInt32(obj.fields[1]);
        if (bHPAndMP == 1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("生命值和魔法值已恢复满"));
            GameGlobal.Data.roleData.LifeV = GameGlobal.Data.roleData.MaxLifeV;
            LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");
        }
        else if (bHPAndMP == 2)
        {
            GameGlobal.Data.roleData.MagicV = GameGlobal.Data.roleData.MaxMagicV;
            LogicEvnetSystem.Publish("SelfMpChanged", "RoleData");
        }
        else if (bHPAndMP == 3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("生命值和魔法值已恢复满"));
            GameGlobal.Data.roleData.LifeV = GameGlobal.Data.roleData.MaxLifeV;
            GameGlobal.Data.roleData.MagicV = GameGlobal.Data.roleData.MaxMagicV;
            LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");
            LogicEvnetSystem.Publish("SelfMpChanged", "RoleData");
        }
    }

    private static void CMD_SPR_DELGOODSPACK(NetworkEventArgs e)
    {
        // The pack is removed only when exactly three fields arrive and AssertException returns
        // true.
        if (!GameGlobal.AssertException(e.fields.Length == 3, StringUtil.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;

        int nAutoID = Convert.ToInt32(e.fields[0]);
        int nOwnerID = Convert.ToInt32(e.fields[1]);
        int nType = Convert.ToInt32(e.fields[2]);
        GlobalMethod.ServerDelGoodsPack(nAutoID, nOwnerID, nType);
    }

    /// <summary>
    /// Does nothing until roleData exists. For the local player it stores the mode, updates the
    /// faceplate and clears the stored damage info for other players. For any other role it only
    /// updates that role if it is loaded.
    /// </summary>
    private static void ResponseChooseMode(NetworkEventArgs e)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        int nRoleID = Convert.ToInt32(e.fields[0]);
        int nMode = Convert.ToInt32(e.fields[1]);
        if (nRoleID == GameGlobal.Data.roleData.RoleID)
        {
            GameGlobal.Data.roleData.PKMode = nMode;
            LogicEvnetSystem.Publish("chooseMode", "mainui_faceplate", nMode);
            WorldSystem.Instance.ClearHurtOtherPlayerInfoBlood();
        }
        else
        {
            RoleInfo role = GameSystem.Instance.GetRoleInfo(nRoleID);
            if (role != null)
            {
                role.RoleData.PKMode = nMode;
            }
        }
        // Runs in both branches, because any role's PK mode change can change which attack icons
        // apply.
        GlobalMethod.RefreshAttackIcon();
    }

    /// <summary>
    /// Only acts when OpenState is above 0. RetError 0 picks up the pack; -1 removes it locally
    /// because someone else took it; -2 shows a wait hint when PackTicks is -1 or -2; -3 reports
    /// that another player is opening it.
    /// </summary>
    private static void CMD_SPR_CLICKONGOODSPACK(NetworkEventArgs e)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        GoodsPackListData data = e.protoObj as GoodsPackListData;
        if (data != null && data.OpenState > 0)
        {
            if (data.RetError == 0)
            {
                GlobalMethod.ServerPickUpGoodsPack(data.AutoID, GameGlobal.Data.roleData.RoleID);
                if (data.MapCode == GameGlobal.Data.roleData.MapCode)
                {
                    // Server positions are scaled by 1000. When they are integers, PosX 12500
                    // becomes 12. The height is sampled from the terrain at that point, and the
                    // animation plays only when the pack is on the player's current map.
                    Vector3 vPos = new Vector3(data.PosX / 1000, GameSystem.Instance.SampleTerrainHeight(data.PosX / 1000, data.PosY / 1000), data.PosY / 1000);
                    MainUI_RightIconBox.shared.PlayPickUpAnim(vPos);
                }
            }
            else if (data.RetError == -1)
            {
                GlobalMethod.ServerDelGoodsPack(data.AutoID);
                HintMsgView.Hint(GameGlobal.GetLang("掉落的包裹已经被其他人拾取了"));
            }
            else if (data.RetError == -2)
            {
                long nLeftSec = data.LeftTicks / 1000;
                if (data.PackTicks == -1)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("该物品还需等待一段时间后才可拾取"));
                }
                else if (data.PackTicks == -2)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("该物品还需等待一段时间后才可拾取"));
                }
            }
            else if (data.RetError == -3)
            {
                HintMsgView.Hint(GameGlobal.GetLang("掉落的包裹正在被他人打开中, 请稍后再试..."));
            }
        }
    }
    
    /// <summary>
    /// Stores the packet and re-sorts its list. The detail view opens only when sign is 0.
    /// </summary>
    private static void GetLocalRefreshRedPacket(NetworkEventArgs obj)
    {
        RedPacket packet = obj.protoObj as RedPacket;
        GameGlobal.AddRedPacket(packet);
        GameGlobal.SortPacket(packet.mainTypes);
        if (packet.sign == 0)
            UISystem.Push(new RedPacketDetailContext());
    }
    /// <summary>
    /// Same store and sort as GetLocalRefreshRedPacket, but no UI is opened.
    /// </summary>
    private static void GetRefreshRedPacketData(NetworkEventArgs obj)
    {
        RedPacket packet = obj.protoObj as RedPacket;
        GameGlobal.AddRedPacket(packet);
        GameGlobal.SortPacket(packet.mainTypes);
    }
    /// <summary>
    /// Passes the history to the record view through the static RedPacketRecord.data, which is set
    /// before the view is pushed.
    /// </summary>
    private static void GetRedPacketHistory(NetworkEventArgs obj)
    {
        RedPacketHistory data = obj.protoObj as RedPacketHistory;
        RedPacketRecord.data = data;
        UISystem.Push(new RedPacketRecordContext());
    }

    /// <summary>
    /// Stores and sorts, then asks an open red packet list to redraw.
    /// </summary>
    private static void RefreshRedPacketOver(NetworkEventArgs obj)
    {
        RedPacket packet = obj.protoObj as RedPacket;
        GameGlobal.AddRedPacket(packet);
        GameGlobal.SortPacket(packet.mainTypes);
        LogicEvnetSystem.Publish("RefreshRedPacketList", "redpack");
    }
    /// <summary>
    /// Ignored while the loading, role select, role create or login screens are open.
    /// </summary>
    private static void OnGetRedPacketSystemInfo(NetworkEventArgs obj)
    {
        if (UISystem.IsUIOpen(UIFramework.UIType.LoadingGame, true) || UISystem.IsUIOpen(UIFramework.UIType.RoleSelector, true) || UISystem.IsUIOpen(UIFramework.UIType.RoleCreator,true) || UISystem.IsUIOpen(UIFramework.UIType.Login,true))
        {
            return;
        }
        RedPacketOnce redOnce = obj.protoObj as RedPacketOnce;
        List<RedPacketBase> now;
        // mainTypes 1 selects the world list; every other value selects the society list.
        if (redOnce.mainTypes == 1)
            now = GameGlobal.Data.RedWorld;
        else
            now = GameGlobal.Data.RedSociety;

        // When the chosen list is null, the packet is not stored and only the double-exclamation
        // hint appears.
        if(now != null)
        {
            GameGlobal.AddRedPacket(now, redOnce.red, redOnce.mainTypes);
            GameGlobal.SortPacket(redOnce.mainTypes);
            // If the text contains filtered words, the sender's own packet gets the cleaned text,
            // while packets from others have their text replaced with a single space.
            if (GlobalMethod.IncludeReplaceFilterFileds(redOnce.red.content))
            {
                if (redOnce.roleID == GameGlobal.Data.RoleID)
                {
                    string content = string.Empty;
                    GlobalMethod.ReplaceDirtyWord(redOnce.red.content, ref content);
                    redOnce.red.content = content;
                }
                else
                {
                    redOnce.red.content = " ";
                }
            }
            HintMsgView.AddRedPacket(redOnce);
            HintMsgView.Hint(GameGlobal.GetLang("红包来了！"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("红包来了！！"));
        }
        
    }
}
