/*
 * Static handlers in this part of GameNetworkManager react to server replies about NPCs, NPC shop
 * purchases, double experience, level-up and redeem-code rewards, goods purchase limits and fabao
 * (magic weapon) operations. Two request senders are included as well. Each handler reads either
 * the string array e.fields or the deserialized e.protoObj. It then updates shared client state
 * held in GameGlobal.Data, TaskManager, MagicWeaponManager or WorldSystem, and tells the UI
 * through LogicEvnetSystem events or HintMsgView hints. NPC ids in these messages are config ids,
 * and adding the constant 1610612736 turns them into the ids WorldSystem and GameSystem use.
 */
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.ResManager;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using UIFramework.Core;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
	/// <summary>
	/// 删除NPC（不管是屏显示还是屏外都删）,精灵被传送屏外，调用此删除
	/// </summary>
	/// <param name="e"></param>
	public static void SetDelNpc(NetworkEventArgs e)
	{
		// fields[0] is the NPC config id. While a follow task is running, a delete for the NPC
		// being followed is ignored, so that NPC stays in the scene.
		int npcconfigid = Convert.ToInt32(e.fields[0]);
		if (TaskManager.shared.isDoingFollowTaskId && TaskManager.shared.npcFollowTaskNpcId == npcconfigid)
		{
			return;
		}
		NKDebugTool.Log("++++服务器通知删除NPC++SetDelNpc+++0++" + (npcconfigid + 1610612736));
		// Example: config id 5 becomes scene id 1610612741. If no NpcInfo exists under that id,
		// nothing is removed, including the speech bubbles and the boss entry below.
		NpcInfo npcInfo = GameSystem.Instance.GetNPCInfo(npcconfigid + 1610612736);
		if (npcInfo == null)
		{
			return;
		}
		// NPCs of type 1 that are registered with SpeechBubbleManager also lose their talk-team
		// bubble entry and their NpcList entry, so no bubbles stay queued for a removed NPC.
		if (npcInfo.NpcType == 1 && SpeechBubbleManager.single.NpcList.ContainsKey(npcconfigid))
		{
			if (SpeechBubbleManager.single.Speechlist.ContainsKey(npcInfo.m_NPCInfoNode.TalkTeam))
			{
				SpeechBubbleManager.single.Speechlist.Remove(npcInfo.m_NPCInfoNode.TalkTeam);
			}
			SpeechBubbleManager.single.NpcList.Remove(npcconfigid);
		}
		// fields[2] goes to SpecialBossManager. It is parsed with int.Parse, so a non-numeric
		// value throws here, after the bubble cleanup has already run.
		SpecialBossManager.SetDelCaiFuBoss(int.Parse(e.fields[2]));
		int id = npcconfigid + 1610612736;
		// Either way the NPC leaves NpcMgr. Only when RecycleWillHideNpc returns false is its
		// GameObject also destroyed here.
		if (!NPCResManager.Instance.RecycleWillHideNpc(id))
		{
			NKDebugTool.Log("++++服务器通知删除NPC++SetDelNpc++1+1++" + id);
			WorldSystem.Instance.NpcMgr.RemoveNpc(id);
			GameSystem.DestroyGameObject(id);
		}
		else
		{
			NKDebugTool.Log("++++服务器通知删除NPC++SetDelNpc++1+2++" + id);
			WorldSystem.Instance.NpcMgr.RemoveNpc(id);
		}
	}

	/// <summary>
	/// 刷新屏外财富BOSS的位置
	/// </summary>
	/// <param name="e"></param>
	public static void GetBackCaiFuBoss(NetworkEventArgs e)
	{
		// Only fields[0] (boss id) and fields[3] (current count) are read. The fields between them
		// are not used by this handler.
		int caifubossId = Convert.ToInt32(e.fields[0]);
		int currentCount = Convert.ToInt32(e.fields[3]);
		SpecialBossManager.GetBackCaiFuBoss(caifubossId, currentCount);
	}

	public static void Response_OnClickNPC(NetworkEventArgs e)
	{
		// The auto-path click flag and the network-wait overlay are cleared first, so they are
		// reset even when the handler returns early below.
		GameGlobalData.needAutoFindRoadClickNpc = false;
		HintMsgView.HideNetWaiting();
		if (!GuideManager.IsGuideUISafe())
		{
			return;
		}
		// The summon role id of the currently targeted NPC, or -1 when there is none, is passed to
		// GetAutoFindNPCInfo.
		int summonRoleId = -1;
		if (WorldSystem.Instance.TragetCharInfo != null)
		{
			NpcInfo tNpcInfo = null;
			tNpcInfo = WorldSystem.Instance.TragetCharInfo.CastNpcInfo();
			if (tNpcInfo != null && tNpcInfo.npcRole != null)
			{
				summonRoleId = tNpcInfo.npcRole.SummonRoleID;
			}
		}
		NPCData npc = (e.protoObj as NPCData);
		// The reply is stored as the selected NPC even when it is null. The SecretSociety loop
		// below reads its ExtensionID.
		GameGlobal.Data.selectTargetNpcData = npc;
		if (npc == null)
		{
			return;
		}
		// A click on the NPC of the running follow task is ignored once that task is already
		// Complete.
		if (TaskManager.shared != null && TaskManager.shared.isDoingFollowTaskId && TaskManager.shared.npcFollowTaskNpcId == npc.NPCID - 1610612736)
		{
			TaskNode tn = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(TaskManager.shared.npcFollowTaskId);
			if (tn != null && TaskManager.GetTaskState(tn) == TaskState.Complete)
			{
				return;
			}
		}
		TaskManager.TaskInfo taskNpcVector = TaskManager.GetAutoFindNPCInfo(npc.NPCID - 1610612736, ExtActionTypes.EXTACTION_NPCDLG, 0, summonRoleId);
		// A zero point means the task lookup found no position, so the special-boss lookup for the
		// same target id replaces it.
		if (taskNpcVector.point == Vector3.zero)
		{
			TaskManager.TaskInfo taskInfoSpecialBoss = TaskManager.GetInfoSpecialBoss(taskNpcVector.targetID);
			taskNpcVector = taskInfoSpecialBoss;
		}
		// Within range, the NPC turns toward the player and the dialog or task logic runs. Out of
		// range, the player auto-paths to the point with the argument 2000.
		if (GlobalMethod.GetTargetDistance(taskNpcVector.point))
		{
			NpcInfo npcInfo = WorldSystem.Instance.NpcMgr.GetNpcInfo(npc.NPCID);
			if (npcInfo != null && npcInfo.GameObj != null)
			{
				// The vector runs from the NPC to the player, so LookRotation turns the NPC to
				// face the player.
				Vector3 vec = WorldSystem.Instance.PlayerSelf.GameObj.transform.position - npcInfo.GameObj.transform.position;
				Quaternion rotation = Quaternion.LookRotation(vec);
				Vector3 angles = rotation.eulerAngles;
				npcInfo.GameObj.transform.rotation = Quaternion.Euler(angles);
			}
			
			TaskNode currentTask = null;
			currentTask = GameGlobal.Data.selectTargetTask;
			if (currentTask != null)
			{
				// A SecretSociety task that can be accepted right away at this NPC is requested
				// directly instead of opening the dialog.
				if (currentTask.AcceptSoon > 0 && currentTask.TaskClass == (int)TaskClasses.SecretSociety && TaskManager.GetTaskState(currentTask) == TaskState.FeasibleTaskGiver && currentTask.DestNPC == taskNpcVector.targetID)
				{
					if (TaskManager.shared.MeetTaskData != null)
					{
						DailyTaskViewData tTaskData = TaskManager.shared.MeetTaskData.Find((DailyTaskViewData q) =>
						{
							return q.TaskType == 14;
						});
						if (tTaskData != null && tTaskData.TaskType == 14)
						{
							// The task is refused when the next round would pass the round cap or
							// the finish count has hit its cap. Example: HuanID 9 with MaxHuanNum
							// 10 gives 10 > 10, which is false, so the request goes on. HuanID 10
							// gives 11 > 10 and stops, and the selected task is cleared.
							if (tTaskData.HuanID + 1 > tTaskData.MaxHuanNum || tTaskData.FinishNum >= tTaskData.MaxNum)
							{
								GameGlobal.Data.selectTargetTask = null;
								return;
							}
						}
					}
					// A successful request returns without opening NPCDialogView.
					Request_NewTask(taskNpcVector.targetID, GameGlobal.Data.selectTargetTask.ID, (TaskClasses)GameGlobal.Data.selectTargetTask.TaskClass);
					return;
				}
			}
			if (taskNpcVector != null)
			{
				GameGlobal.ClickNPCPos = taskNpcVector.point;
			}
			// No dialog opens while the PintuView is running or about to open.
			UIManager.UIState state = UIManager.GetUIState(UIType.PintuView);
			if (state == UIManager.UIState.RUNING || state == UIManager.UIState.WILL_OPEN)
			{
				return;
			}
			bool autoFlag = false;
			if (GameGlobal.Data.roleData.TaskDataList != null)
			{
				foreach (TaskData td in GameGlobal.Data.roleData.TaskDataList)
				{
					TaskNode tn = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(td.DoingTaskID);
					// GetTaskXmlNodeByID may return null, and such tasks are skipped
					// before reading TaskClass.
					if (tn == null || tn.TaskClass == (int)TaskClasses.CallSoul)
					{
						continue;
					}
					// The first SecretSociety task whose conditions match ends the loop. When it
					// is in Doing state and the pack holds at least TargetNum1 of the required
					// item, auto-pathing for that task starts and replaces the dialog. Otherwise
					// the dialog still opens.
					int tempNPCID = 150;
					if (tn.TargetNPC1 != 999 && tempNPCID == GameGlobal.Data.selectTargetNpcData.ExtensionID && tn.TargetType1 == 15 && tn.TaskClass == (int)TaskClasses.SecretSociety)
					{
						TaskState state1 = TaskManager.GetTaskState(tn);
						if (state1 == TaskState.Doing)
						{
							int amount = TaskManager.GetGoodCountInPack(tn.FallPercent1[0], 1);
							if (amount >= tn.TargetNum1)
							{
								TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)tn.TaskClass, tn.ID);
								autoFlag = true;
							}
						}
						break;
					}
				}
			}
			if (!autoFlag)
			{
				// An IsCanClick value of -1 on the NPC config suppresses the dialog.
				if (npcInfo != null && npcInfo.m_NPCInfoNode != null && npcInfo.m_NPCInfoNode.IsCanClick == -1)
				{
					return;
				}
				// Before the dialog is pushed, the UI root is switched and the player dismounts.
				// The dialog is pushed only if it isn't already open, so repeated clicks don't
				// stack it.
				UISystem.SwitchRoot(false);
				HouseView.DownHorse(false);
				if (!UISystem.IsUIOpen(UIType.NPCDialogView))
				{
					UISystem.Push(new NPCDialogViewContext(taskNpcVector.targetID));
				}
			}
		}
		else 
		{
			TaskManager.AutoFindRoad(taskNpcVector, 2000);
		}
	}

	public static void GetSwitchTime(NetworkEventArgs e)
	{
		// The handler needs role data, the LoginReward array and at least one online-time entry.
		// Without any of these it changes nothing.
		if (GameGlobal.Data.roleData == null)
		{
			return;
		}
		if (GameGlobal.Data.roleData.LoginReward == null)
		{
			return;
		}
		if (PlayerInfo.onLineTime.Count < 1)
		{
			return;
		}
		// The day's online seconds are reset, and both online timestamps are set to the current
		// local time.
		GameGlobal.Data.roleData.DayOnlineSecond = 0;
		DateTime dTime = System.DateTime.Now;
		PlayerInfo.onLineTime[0] = dTime;
		PlayerInfo.onLineTime[1] = dTime;
		List<int> list = new List<int>();
		list.AddRange(GameGlobal.Data.roleData.LoginReward);
		// One reward entry is appended, with the value (count + 1) * 10. Example: [10, 20] has
		// count 2, so 30 is appended and the array becomes [10, 20, 30].
		int index = (list.Count + 1) * 10;
		list.Add(index);
		GameGlobal.Data.roleData.LoginReward = list.ToArray();
	}

	public static void GetBackNPCBuyGood(NetworkEventArgs e)
	{
		int ret = Convert.ToInt32(e.fields[0]);
		// The listed negative codes all show the same "insufficient currency" hint. The codes
		// -5000 to -5005 are checked first and have their own messages.
		bool notMoney = (ret == -1 || ret == -8 || ret == -13 || ret == -14 || ret == -15 || ret == -20 || ret == -30 || ret == -40 || ret == -50 || ret == -90 || ret == -95 || ret == -100 || ret == -101 || ret == -120);
		if (ret == -5000)
		{
			HintMsgView.Hint(GameGlobal.GetLang("交易不合法"));
		}
		else if (ret == -5001)
		{
			HintMsgView.Hint(GameGlobal.GetLang("死亡状态不可购买"));
		}
		else if (ret == -5003)
		{
			HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
		}
		else if (ret == -5002)
		{
			HintMsgView.Hint(GameGlobal.GetLang("交易类型不存在"));
		}
		else if (ret == -5004)
		{
			HintMsgView.Hint(GameGlobal.GetLang("金币扣除失败"));
		}
		else if (ret == -5005)
		{
			HintMsgView.Hint(GameGlobal.GetLang("添加物品失败"));
		}
		else
		{
			if (notMoney)
			{
				HintMsgView.Hint(GameGlobal.GetLang("货币不足"));
			}
			else if (ret > 0)
			{
				int buyGoodsID = Convert.ToInt32(e.fields[1]);
				GoodNode tDestGood = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(buyGoodsID);
				LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshNPCShop, LogicEventName.GROUP_UI, tDestGood);
			}
		}
	}

	public static void GetDoubleExpData(NetworkEventArgs e)
	{
		DoubleExpData doubleExpData = (e.protoObj as DoubleExpData);
		// The data is stored and sent to the welfare view only when it belongs to the current
		// role. The top-icon event after it is published in every case.
		if (doubleExpData.roleId == GameGlobal.Data.RoleID)
		{
			GameGlobal.Data.roleData.DoubleExpData = doubleExpData;
			LogicEvnetSystem.Publish("DoubleExpData", "WelfareView", doubleExpData);
		}
		LogicEvnetSystem.Publish("MainUI_topIconBox", "WelfardView", new object[0]);
	}
	/// <summary>
	/// 双倍经验操作返回
	/// </summary>
	/// <param name="e"></param>
	public static void GetDoubleExpReturn(NetworkEventArgs e)
	{
		// fields[0] is the result code, and on success (1) fields[1] picks which success hint to
		// show. The first checks are independent ifs, and the else-if chain starting at -12
		// handles the remaining error codes.
		if (Convert.ToInt32(e.fields[0]) == -1)
		{
			HintMsgView.Hint(GameGlobal.GetLang("未找到双倍经验数据"));
		}
		if (Convert.ToInt32(e.fields[0]) == -10)
		{
			HintMsgView.Hint(GameGlobal.GetLang("已经是冻结状态"));
		}
		if (Convert.ToInt32(e.fields[0]) == -11)
		{
			HintMsgView.Hint(GameGlobal.GetLang("没有时间不需要冻结"));
		}
		if (Convert.ToInt32(e.fields[0]) == 1)
		{
			if (Convert.ToInt32(e.fields[1]) == 1)
			{
				HintMsgView.Hint(GameGlobal.GetLang("成功冻结"));
			}
			if (Convert.ToInt32(e.fields[1]) == 2)
			{
				HintMsgView.Hint(GameGlobal.GetLang("成功开始"));
			}
			if (Convert.ToInt32(e.fields[1]) == 3)
			{
				HintMsgView.Hint(GameGlobal.GetLang("成功购买"));
			}
			if (Convert.ToInt32(e.fields[1]) == 4)
			{
				HintMsgView.Hint(GameGlobal.GetLang("成功领取"));
			}
		}
		if (Convert.ToInt32(e.fields[0]) == -12)
		{
			HintMsgView.Hint(GameGlobal.GetLang("时间没到"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -20)
		{
			HintMsgView.Hint(GameGlobal.GetLang("没到双倍经验时间不能开启"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -21)
		{
			HintMsgView.Hint(GameGlobal.GetLang("已经是开启状态"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -22)
		{
			HintMsgView.Hint(GameGlobal.GetLang("时间没到"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -23)
		{
			HintMsgView.Hint(GameGlobal.GetLang("配置错误"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -30)
		{
			HintMsgView.Hint(GameGlobal.GetLang("达到领取上限"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -40)
		{
			HintMsgView.Hint(GameGlobal.GetLang("购买次数达到上限"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -41)
		{
			HintMsgView.Hint(GameGlobal.GetLang("钻石不足"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -42)
		{
			HintMsgView.Hint(GameGlobal.GetLang("扣除钻石失败"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -43)
		{
			HintMsgView.Hint(GameGlobal.GetLang("扣除水晶失败"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -44)
		{
			HintMsgView.Hint(GameGlobal.GetLang("水晶不足"));
			string[] btn = new string[]
			{
				TeldeRia.Common.Data.GameGlobal.GetLang("取消"),
				TeldeRia.Common.Data.GameGlobal.GetLang("确定")
			};
			// The callback does nothing for index 1. Index 2 opens the exchange shop.
			HintMsgView.ShowMessageBox("提示", "您的水晶不足，是否前往兑换", btn, delegate(int i)
			{
				switch (i)
				{
				case 1:
					break;
				case 2:
					UISystem.Push(new ShopUIExchangeContent());
					break;
				}
			});
		}
		else if (Convert.ToInt32(e.fields[0]) == -45)
		{
			HintMsgView.Hint(GameGlobal.GetLang("背包不足"));
		}
		// SpriteGetSYNCTime is called after every result code, including the ones with no hint.
		SpriteGetSYNCTime();
	}

	public static void SpriteRefreshDoubleData()
	{
		// Nothing is sent unless a game session is active. The payload is only the role id.
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string _sendData = string.Empty;
		_sendData = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, _sendData, (int)TCPServerCmds.CMD_SPR_DOUBLE_EXP_DATA));
	}

	public static void GetReLeveUpAward(NetworkEventArgs e)
	{
		// 0 is success and publishes the level from fields[1] to the welfare view. Any code not
		// listed shows the generic error hint.
		if (Convert.ToInt32(e.fields[0]) == -1)
		{
			HintMsgView.Hint(GameGlobal.GetLang("已经领取过了"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -2)
		{
			HintMsgView.Hint(GameGlobal.GetLang("等级过低不能领取"));
		}
		else if (Convert.ToInt32(e.fields[0]) == -3)
		{
			HintMsgView.Hint(GameGlobal.GetLang("这个等级没有奖励"));
		}
		else if (Convert.ToInt32(e.fields[0]) == 0)
		{
			LogicEvnetSystem.Publish("LeveUpAward", "WelfareView", Convert.ToInt32(e.fields[1]));
		}
		else if (Convert.ToInt32(e.fields[0]) == -5)
		{
			HintMsgView.Hint(GameGlobal.GetLang("背包不足"));
		}
		else
		{
			HintMsgView.Hint(GameGlobal.GetLang("其他错误"));
		}
	}

	public static void GetCDKAward(NetworkEventArgs e)
	{
		// Result codes outside 1–6 show no hint.
		switch (Convert.ToInt32(e.fields[0]))
		{
		case 1:
			HintMsgView.Hint(GameGlobal.GetLang("礼包领取成功"));
			break;
		case 2:
			HintMsgView.Hint(GameGlobal.GetLang("您的兑换码已经被使用"));
			break;
		case 3:
			HintMsgView.Hint(GameGlobal.GetLang("您的兑换码不正确请重新输入"));
			break;
		case 4:
			HintMsgView.Hint(GameGlobal.GetLang("您使用的兑换码与您所在平台不一致"));
			break;
		case 5:
			HintMsgView.Hint(GameGlobal.GetLang("您的兑换码已过期"));
			break;
		case 6:
			HintMsgView.Hint(GameGlobal.GetLang("您的兑换码无法在本区服使用"));
			break;
		}
	}

	public static void ModLimitValue(NetworkEventArgs e)
	{
		GoodsLimitData data = e.protoObj as GoodsLimitData;
		if (data != null)
		{
			// Entries are keyed by (Categoriy, DayID) when Categoriy is positive, and by (GoodsID,
			// DayID) otherwise. A new key is appended. An existing key has its entry removed and
			// the new data appended, so the updated entry moves to the end of the list.
			if (data.Categoriy > 0)
			{
				if (GameGlobal.Data.roleData.GoodsLimitDataList == null || !GameGlobal.Data.roleData.GoodsLimitDataList.Exists((GoodsLimitData q) => q.Categoriy == data.Categoriy && q.DayID == data.DayID))
				{
					if (GameGlobal.Data.roleData.GoodsLimitDataList == null)
					{
						GameGlobal.Data.roleData.GoodsLimitDataList = new List<GoodsLimitData>();
					}
					GameGlobal.Data.roleData.GoodsLimitDataList.Add(data);
				}
				else
				{
					GoodsLimitData tempData = GameGlobal.Data.roleData.GoodsLimitDataList.Find((GoodsLimitData q) => q.Categoriy == data.Categoriy && q.DayID == data.DayID);
					if (tempData != null)
					{
						GameGlobal.Data.roleData.GoodsLimitDataList.Remove(tempData);
						GameGlobal.Data.roleData.GoodsLimitDataList.Add(data);
					}
				}
			}
			else if (GameGlobal.Data.roleData.GoodsLimitDataList == null || !GameGlobal.Data.roleData.GoodsLimitDataList.Exists((GoodsLimitData q) => q.GoodsID == data.GoodsID && q.DayID == data.DayID))
			{
				if (GameGlobal.Data.roleData.GoodsLimitDataList == null)
				{
					GameGlobal.Data.roleData.GoodsLimitDataList = new List<GoodsLimitData>();
				}
				GameGlobal.Data.roleData.GoodsLimitDataList.Add(data);
			}
			else
			{
				GoodsLimitData tempData2 = GameGlobal.Data.roleData.GoodsLimitDataList.Find((GoodsLimitData q) => q.GoodsID == data.GoodsID && q.DayID == data.DayID);
				if (tempData2 != null)
				{
					GameGlobal.Data.roleData.GoodsLimitDataList.Remove(tempData2);
					GameGlobal.Data.roleData.GoodsLimitDataList.Add(data);
				}
			}
			// Open tips are refreshed so that they show the new limit.
			if (UISystem.IsUIOpen(UIType.TipsView))
			{
				LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshTips, LogicEventName.GROUP_UI, new object[0]);
			}
		}
	}

	/// <summary>
	/// 购回物品
	/// </summary>
	/// <param name="dbid"></param>
	public static void SpriteBuyRecycleGoods(long dbid)
	{
		string _sendData = string.Empty;
		// The payload is "roleId:dbid", with the two values separated by a colon.
		_sendData = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, dbid);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, _sendData, (int)TCPServerCmds.CMD_SPR_BUY_RECYCLEBIN_GOODS));
	}

	private static void FabaoRenascenceCallBack(NetworkEventArgs e)
	{
		HintMsgView.HideNetWaiting();
		EquipProAgileRenascence _infoData = e.protoObj as EquipProAgileRenascence;
		LogicEvnetSystem.Publish(LogicEventName.EVE_FabaoPropertyRenascence, LogicEventName.GROUP_UI, _infoData);
	}

	private static void FabaoSubstituteCallBack(NetworkEventArgs e)
	{
		HintMsgView.HideNetWaiting();
		UpdataGoodsData _goodsData = e.protoObj as UpdataGoodsData;
		LogicEvnetSystem.Publish(LogicEventName.EVE_FabaoPropertySubstitute, LogicEventName.GROUP_UI, _goodsData);
	}

	private static void FabaoUpgradeCallBack(NetworkEventArgs e)
	{
		
		// Null data stops the handler before any event is published.
		FabaoRefineDataRet refineData = e.protoObj as FabaoRefineDataRet;
		if (refineData == null)
		{
			return;
		}
		// The result code is always published, before the success check. Nonzero results stop
		// here, and goods are left unchanged.
		LogicEvnetSystem.Publish(LogicEventType.EVE_FabaoUpgrade, new object[]
		{
			refineData.Result
		});
		if (refineData.Result != 0)
		{
			return;
		}
		// Only goods with a positive Using value are added to the pack and announced with a
		// colored "obtained" hint. The three notifications that follow are sent for every
		// successful result.
		if (refineData.goodsData.Using > 0)
		{
			GlobalMethod.AddGoodsData(refineData.goodsData, true);
			GoodNode tempGoodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(refineData.goodsData.GoodsID);
			if (tempGoodsNode != null)
			{
				string colorTitle = string.Format("<color=#" + tempGoodsNode.GoodsColor + ">" + GameGlobal.GetLang(tempGoodsNode.Title) + "</color>");
				string result = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("您获得{0}x{1}"), colorTitle, refineData.goodsData.GCount);
				HintMsgView.Hint(result);
			}
		}
		LogicEvnetSystem.Publish("GoodsDataChanged", "GoodsData", refineData.goodsData.GoodsID);
		LogicEvnetSystem.Publish(LogicEventType.EVE_AddGoodsGROUP_UI, refineData.goodsData);
		GuideManager.ConditionChanged(GuideCondition.GetItem, refineData.goodsData.GoodsID);
	}

	private static void FabaoLanSwitchCallBack(NetworkEventArgs e)
	{
		HintMsgView.HideNetWaiting();
		int result = int.Parse(e.fields[0]);
		// On success the fabao slot index flips between 1 and 2. Any value other than 1 becomes 1.
		// The manager and the session's role data are kept equal.
		if(result == 0)
		{
			if (MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex == 1)
			{
				MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex = 2;
				TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.FabaoIndex = 2;
			}
			else
			{
				MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex = 1;
				TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.FabaoIndex = 1;
			}
			LogicEvnetSystem.Publish(LogicEventType.EVE_FabaoLanSwitch, null);
		}
	}

	private static void DecompressFabaoCallBack(NetworkEventArgs e)
	{
		int result = int.Parse(e.fields[0]);
		// Only result 0 shows a hint, and other codes are silent.
		if (result == 0)
		{
			HintMsgView.Hint(GameGlobal.GetLang("法宝拆解成功"));
		}
	}

	private static void CompressFabaoCallBack(NetworkEventArgs e)
	{
		int result = int.Parse(e.fields[0]);
		// The raw result code is published whatever its value, leaving its handling to the UI.
		LogicEvnetSystem.Publish(LogicEventName.EVE_FabaoCompose, LogicEventName.GROUP_UI, result);
	}

	private static void ClearReplaceFabaoSetCallBack(NetworkEventArgs e)
	{
		FabaoSetClearReplacePropData data = e.protoObj as FabaoSetClearReplacePropData;
		if(data != null)
		{
			MagicWeaponManager.Instance.ResetReplaceData(data.fabaoEquipIndex);
		}
	}

	private static void ReplaceFabaoSetProperty(NetworkEventArgs e)
	{
		FabaoSetReplacePropResultData data = e.protoObj as FabaoSetReplacePropResultData;
		if(data.result == 0)
		{
			LogicEvnetSystem.Publish(LogicEventName.EVE_FabaoReplaceSetProperty, LogicEventName.GROUP_UI, data);
		}
		else
		{
			// Nonzero results are turned into a message by MagicWeaponManager.ShowErrorMsg.
			MagicWeaponManager.Instance.ShowErrorMsg(data.result);
		}
	}

	private static void PetBubbleCreateCallBack(NetworkEventArgs e)
	{
		PetBubbleData data = e.protoObj as PetBubbleData;
		LogicEvnetSystem.Publish(LogicEventName.EVE_PetBubbleCreate, LogicEventName.GROUP_UI, data);
	}

	public static void OnPropertyEquipRenascece(NetworkEventArgs e)
	{
		HintMsgView.HideNetWaiting();
		EquipProAgileRenascence _infoData = e.protoObj as EquipProAgileRenascence;
		if (_infoData == null)
		{
			HintMsgView.Hint("OnPropertyEquipRenascece:data == null");
			return;
		}
		string result = string.Empty;
		// Codes 2–5 map to specific messages, and other codes except 1 map to "unknown error
		// code". The chosen text is shown through GetLang for every code.
		switch (_infoData.ret)
		{
		case 1:
			break;
		case 2:
			result = "没有找到洗练道具配置";
			break;
		case 3:
			result = "在背包里没有要洗练的道具";
			break;
		case 4:
			result = "消耗物品不正确";
			break;
		case 5:
			result = "消耗不足";
			break;
		default:
			result = "未知的错误码";
			break;
		}
		HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang(result));
		// On success the matching pack item receives the new integrals and the substitute
		// property. The event then goes to the fabao view or the general equipment view, depending
		// on whether the item is a magic weapon.
		if (_infoData.ret == 1)
		{
			GoodsData tempGoodsData = GameGlobal.GetGoodsDataByDbID(_infoData.dbID, null, -1);
			if (tempGoodsData != null)
			{
				tempGoodsData.integrals = _infoData.integrals;
				tempGoodsData.EpicPro.substitute = _infoData.pro;
				if (MagicWeaponManager.Instance.IsMagicWeapon(tempGoodsData.GoodsID))
				{
					LogicEvnetSystem.Publish(LogicEventName.EVE_FabaoPropertyEquipRenascene, LogicEventName.GROUP_UI, _infoData);
				}
				else
				{
					LogicEvnetSystem.Publish(LogicEventName.EVE_PropertyEquipRenascene, LogicEventName.GROUP_UI, _infoData);
				}
			}
		}
	}
}
