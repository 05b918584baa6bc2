/*
 * Builds and sends client requests to the game server, and handles the replies to two shop
 * purchases. The requests cover gathering, tasks, dungeon entry, the dice board game, master and
 * apprentice features, shops, VIP, freight, recharge activities and exam answers. Most senders
 * join fields with colons, usually starting with the player's role id, and pass the string and a
 * command id cast to UInt16 to TCPSendPacket.MakeTCPOutPacket with tcpClient.OutPacketPool, then
 * call tcpClient.SendData. A few senders serialize a data object with
 * DataHelper.ObjectToTCPOutPacket instead. Many return early when GameGlobal.Data.PlayGame is
 * false and others send regardless; the diamond purchase reply, on success, asks again for the
 * daily purchase counts and publishes a refresh event.
 */
using System;
using TeldeRia.Common.Data;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using TeldeRia.Util;
using UnityEngine;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network;
using TeldeRiaServer.Tools;
public partial class GameNetworkManager : Singleton<GameNetworkManager>,IGameNetworkManager
{
	// 2015年11月16日 新增向服务器请求采集
	public static void S_CaijiStart(Int32 monsterDBID)
	{
		// The PlayGame check runs first, so no gathering request leaves the client unless play is
		// active; in that case the call silently does nothing and shows no hint.
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outStr = string.Empty;
		// The body is the role id, then the monster's database id: role 1001 and monster 55 give
		// "1001:55". The empty string assigned just above is overwritten at once.
		outStr = string.Format("{0}:{1}",GameGlobal.Data.CurrentSession.RoleID, monsterDBID);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_CJ_844_START));
	}

	// 2015年11月16日 新增向服务器请求采集结束发奖品
	public static void S_CaijiEnd(Int32 monsterDBID)
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outStr = string.Empty;
		outStr = string.Format("{0}:{1}",GameGlobal.Data.CurrentSession.RoleID, monsterDBID);
		// The body has the same layout as the start request and only the command id differs, so
		// the server tells start from finish by command, not by content.
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_CJ_845_FINISH));
	}
	
	#region 精灵传承
	public static void S_SpriteTransferSomething(long goodsDbid, int count, int taskID, int goodId)
	{
		//向服务器发送请求 物品转移
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outStr = string.Empty;
		// Five fields go out in this order: role id, goods database id, count, task id and goods
		// id; the goods database id is a long and is written in full in the text body.
		outStr = StringUtil.substitute("{0}:{1}:{2}:{3}:{4}", GameGlobal.Data.CurrentSession.RoleID, goodsDbid, count, taskID, goodId);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_TASK_SENDGOODS));
	}

	#endregion

	#region 阵营物资捐献

	public static void S_SpriteDonateBGGoods(int goods1Num,int goods2Num, int goods3Num, int goods4Num, int goods5Num ,
												int subType = -1,long subDbID = -1,int subGoodNum = -1, int goodId = 0)
	{
		//向服务器发送请求 物资捐献
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outStr = string.Empty;
		// Eleven fields go out: role id, the faction read from the session's role data, the five
		// goods counts, the three sub-item values and the goods id. With every optional argument
		// left at its default, the body ends in ":-1:-1:-1:0".
		outStr = StringUtil.substitute("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", GameGlobal.Data.CurrentSession.RoleID, GameGlobal.Data.CurrentSession.roleData.Faction,
										goods1Num, goods2Num, goods3Num, goods4Num, goods5Num, subType, subDbID, subGoodNum,goodId);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_DEMAND_DONATE));
	}

	#endregion
	//收正确答案
	public static void S_GetAnswer(Int32 taskDBID)
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outStr = string.Empty;
		// Only the role id and the task database id are sent; the answer itself comes back from
		// the server.
		outStr = string.Format("{0}:{1}",GameGlobal.Data.CurrentSession.RoleID, taskDBID);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_3682_QUESTION_ANSWER));
	}

	// 2015年08月14日 新增放弃任务
	public static void S_AbandonTask(int dbID, int taskID)
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outStr = string.Empty;
		// The fourth field is always the constant 0, so callers can't vary it; dbID and taskID
		// follow the role id in that order.
		outStr = StringUtil.substitute("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, dbID,taskID, 0);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_AETask));
	}

	// 接收一条龙任务
	public static void S_GetYTLTask(int npcId)
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}

		// A role whose nIsLoseSoul flag equals 1 gets a localized hint and no request, so the
		// server never sees the attempt; any other flag value lets the request through.
		if(GameGlobal.Data.roleData.nIsLoseSoul == 1)
		{
			HintMsgView.Hint(GameGlobal.GetLang("魂飞魄散下不能接取一条龙任任务"));
			return;
		}

		string outStr = string.Empty;
		outStr = StringUtil.substitute("{0}:{1}",GameGlobal.Data.CurrentSession.RoleID, npcId);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_TASK_ENNOBLE_TASK)); 
	}

	// 放弃一条龙任务
	public static void S_AbandonTransTask()
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}

		// The team id is read from the current team data rather than passed in, so the request
		// names whichever team the client holds at the moment of the call.
		int teamID = GameGlobal.Data.CurrentTeamData.TeamID;

		string outStr = string.Empty;
		outStr = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, teamID);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_TASK_GIVE_10_TASK));
	}
    #region 副本
    public static void S_YTLEnterCopy(int copyId)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string outStr = string.Empty;
        outStr = StringUtil.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, copyId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_ENTER_COPY));
        // The log line is written only after the send, and only when play is active, because the
        // guard above returns first.
        LogSystem.Info("S_YTLEnterCopy "+copyId);
    }
 
    #endregion
   
    #region 大富翁
    /**向服务器发送掷骰子请求***/
    public static void SendPlayDice(string id)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // The id arrives as text and is parsed to int before formatting, so "007" for role 1001
        // goes out as "1001:7". Text that isn't an integer makes int.Parse throw before anything
        // is sent. This method takes the role id from roleData, not from the session.
        string outStr = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, int.Parse(id));
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_DFW_PLAY));
    }
    #endregion
    #region 桃花岛吃技能任务星数
    /** 开启桃花岛吃技能任务 */
    public static void EIGHTDIAGRAMS_TASK(int taskid)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // The body is the role id from roleData followed by the task id.
        string outStr = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, taskid);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_EIGHTDIAGRAMS_TASK));
    }
    /**桃花岛削石技能任务 */
    public static void CUTSTONE_TASK(int taskid,int position)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // Three fields in this order: role id, task id, then position.
        string outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.roleData.RoleID, taskid, position);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_CUTSTONE_TASK));
    }

    #endregion
    #region 迷雾商队
    /**向服务器发送迷雾商队请求***/
    public  static  void SendErase(string id)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // As in the dice request, int.Parse drops leading zeros, and non-numeric text throws
        // before any send.
        string outStr = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, int.Parse(id));
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_MFSD_PLAY));
    }
    #endregion
    #region 师徒任务
    /// <summary>
    /// This method and the rest of this region have no PlayGame guard, so they send even when play
    /// isn't active; here the body is only the session role id.
    /// </summary>
    public static void Request_GetAttribute()
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_GETATTRIBUTE));
    }

    /// <summary>
    /// 请求师徒信息
    /// </summary>
    public static void Request_GetInitMasterAndPrentic()
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_INITMASTER));
		LogSystem.Info("发送消息-> 获取师徒信息");
    }

    /// <summary>
    /// 发布收徒信息
    /// </summary>
    public static void S_SubmitWantedAsMaster(MatchInfoMasterData matchinfo)
    { 
        // This request is an object, not a text body: the role id and the given match info are
        // wrapped together and serialized by DataHelper.ObjectToTCPOutPacket.
        MasterInforData masterinfor = new MasterInforData();
        masterinfor.roleId = GameGlobal.Data.CurrentSession.RoleID;
        masterinfor.info = matchinfo;
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket(masterinfor, tcpClient.OutPacketPool, (UInt16)PacketDefine.SPR_SUBMIT_WANTED_AS_MASTER));
	    LogSystem.Info("CMD->S_SubmitWantedAsMaster");
    }

    /// <summary>
    /// 请求拜师列表 
    /// </summary>
    public static void Request_SubmitWantedAsStudent(MatchInfoMasterData matchinfo)
    {
        // Like the master posting above, this wraps the role id and match info in an object for
        // serialization, but uses a different data type and command id.
        FiltrateMasterInforData allinfor = new FiltrateMasterInforData();
        allinfor.roleId = GameGlobal.Data.CurrentSession.RoleID;
        allinfor.info = matchinfo; 
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket(allinfor, tcpClient.OutPacketPool, (UInt16)PacketDefine.SPR_SUBMIT_WANTED_AS_STUDENT));
		    LogSystem.Info("发送消息-> 请求拜师列表");
    }

    /// <summary>
    /// 拜师
    /// </summary>
    public static void Request_BaiShi(int  roleId)
    {
        string outStr = string.Empty;
        // Only the target role id is sent; the caller's own role id is not part of the body.
        outStr = string.Format("{0}", roleId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_APPLY_AS_DISCIPLE));
		LogSystem.Info("发送消息-> 拜师");
    }



    //升级师尊称谓
    public static void Request_UpgradeMasterTitle()
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_CHANGETITLE));
    }

    //请求从师徒商店购买物品
    public static void Request_MasterShopBuy(int goodsID,int num )
    {
        string outStr = string.Empty;
        // Three fields: role id, goods id and quantity. The quantity is not checked here, unlike
        // in the diamond shop request further down.
        outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, goodsID, num);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.MSG_MASTER_SHOP_BUY));
		LogSystem.Info("向服务器 获取师徒商店界面数据");
    }

    //接受徒弟
    public static void S_AcceptDisciple()
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_ACCEPT_DISCIPLE));
		LogSystem.Info("CMD->S_AcceptDisciple");
    }

    //发送收徒/出师邀请
    public static void Request_FromMasterInvite(int masterID, int type)
    {
        string outStr = string.Empty;
        // Field order is role id, the other role's id, then the type; the evaluation request below
        // uses the same layout under another command.
        outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, masterID, type);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_MASTER_INVITE));
    }

    //赠送礼包
    public static void Request_SendGiftType(int type, int giftID)
    {
        string outStr = string.Empty;
        // The type comes before the gift id, both after the role id.
        outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID,  type, giftID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.MSG_MASTER_SEND_GIFT));
		LogSystem.Info("赠送礼包请求");
    }

    //评价师徒
    public static void Request_MasterEvaluate(int masterID, int type)
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, masterID, type);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.MSG_MASTEREVAL));
    }

    //发送请求 解除师徒关系
    public static void Request_MasterFire(int type,int otherroleID)
    {
        string outStr = string.Empty;
        // Here the type comes before the other role's id, the reverse of the invite and evaluation
        // requests, so callers must follow this method's argument order.
        outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, type,otherroleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_SPRWORD));
		LogSystem.Info("向服务器发送解除师徒关系");
    }
    //领取师尊任务
    public static void R_GetMasterTask()
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_MASTER_TASK));
        LogSystem.Info("CMD->S_AcceptDisciple");
    }

    /// <summary>
    /// Sends only the session role id under the master-and-student info command.
    /// </summary>
    public static void Request_MasterAndPrenticInfo()
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_MASTER_AND_STUDY_INFO));
    }
   
    #endregion
    #region 师尊问答任务
    /// <summary>
    /// 发送功能检查。
    /// 暂时只用检查，分成4个功能
    /// </summary>
    public static void SendGetTeacherTaskNum()
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_STUDY_NUMBER));
    }

    /// <summary>
    /// The enum value is cast to int, so the body carries its number after the role id.
    /// </summary>
    public static void SendCGAminationEnd(GCAnimation type)
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, (int)type);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_FIRST_CG_END));
    }

    /// <summary>
    /// The body is an empty string, so the command id alone identifies this request.
    /// </summary>
    public static void GetMasterPrenticeQuestion()
    {
        string outStr = string.Empty;
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_MASTER_PRENTICE_QA));
    }

    /// <summary>
    /// Only the chosen answer index is sent, with no role id.
    /// </summary>
    public static void SendPrenticeSelect(int ChoiceAnswerIndex)
    {
        string outStr = string.Empty;
        outStr = string.Format("{0}", ChoiceAnswerIndex);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_MASTER_PRENTICE_QA_END));
    }
    
    #endregion

    /// <summary>
    /// Unlike the master requests above, this one is guarded by PlayGame; the body is the session
    /// role id alone.
    /// </summary>
    public static void Request_MasterShopLimitBuyNum()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

		string outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
		bool ret = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_GET_MASTER_MALL_NUM));
    }
	
	#region 钻石商城
	//shoptype 1 代表钻石商城，2代表水晶商城，3代表棒棒糖商城
	public static void Request_ShopDiamondBuy(int mallID, int goodsNum, bool autoUseGold,int shoptype = 1)
	{
		// The quantity check runs before the PlayGame check, so a zero or negative count shows a
		// hint even when play isn't active, and nothing is logged or sent.
		if (goodsNum <= 0)
		{
			HintMsgView.Hint(GameGlobal.GetLang("购买数量不能为0"));
			return;
		}

		LogSystem.Info("发送请求: CMD_SPR_MALL_BUY");
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		// The boolean goes out as 1 or 0. For example, role 1001 buying 2 of mall item 5 with auto
		// gold on in shop type 3 sends "1001:5:2:1:3".
		string outStr = string.Format("{0}:{1}:{2}:{3}:{4}", GameGlobal.Data.CurrentSession.RoleID, mallID, goodsNum,
		                              (autoUseGold) ? 1 : 0, shoptype);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_MALL_BUY));
	}

	public static void Request_ShopYuanbaoBuy(int mallID, int goodsNum)
	{
		// The log entry is written before the PlayGame check, so it appears even when nothing is
		// sent. The body is role id, mall id and quantity, and the quantity is not validated.
		LogSystem.Info("发送请求: CMD_SPR_MALLZHENQIBUY");
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, mallID, goodsNum);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_MALLZHENQIBUY));
	}
    
		#region 锦瑟无端请求购买物品
	public static void ReqSPR_BOX_MALL_BUY(int treasureShopId, int num)
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}

		// The body is role id, shop entry id and quantity, with no quantity check.
		string outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, treasureShopId, num);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_BOX_MALL_BUY));
	}
	#endregion
	#region 对白任务完成
	public static void SpriteTalkTaskComplete(int npcid,int extensionID,int taskId)
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		// Four fields in this order: role id, npc id, extension id, task id.
		string outStr = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, npcid, extensionID, taskId);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_TASK_TALK_COMPLETE));
	}
	#endregion
	/// <summary>
	/// Handles the box mall purchase reply, whose first field is a result code with 1 meaning
	/// success. Only code 1 plays the success sound, and every other code plays the error sound.
	/// Codes -1 and -4 set their own hint text; any other failing code apart from -3 keeps the
	/// default text set at the start.
	/// </summary>
	static void ResponseCMD_SPR_BOX_MALL_BUYCallBack(NetworkEventArgs e)
	{
		int ret = Convert.ToInt32(e.fields[0]);
		string hint = "未定义错误号";
		if (ret == 1)
		{
			GlobalMethod.PlayUISound("ui_9");
		}
		else 
		{  
			GlobalMethod.PlayUISound("error");
		}
		if (1 == ret)
		{
			hint = string.Empty;    // 成功
		}
		else if (-1 == ret)  // 没找到这个物品的配置
		{
			hint = "没找到这个物品的配置";
		}
		else if (-3 == ret)  // 水晶不足
		{
            string[] title = {GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定")};
            // For code -3 a two-button dialog appears instead of a hint. In its callback index 2
            // pushes the exchange screen and index 1 does nothing, and the return below stops the
            // plain hint from also showing.
            HintMsgView.ShowMessageBox( GameGlobal.GetLang("提示"), GameGlobal.GetLang("您的水晶不足，是否前往兑换"), title, delegate( int i)
			{   
				switch (i)
				{
					case 1:
					{
                             break;
						}
					case 2:
                    {
                        UISystem.Push(new ShopUIExchangeContent());
						break;
					}
				}
			});
			return;
		}
		else if (-4 == ret)  // 背包空间不足 
		{
			hint = "背包剩余格子不足";
		}
		// The chosen text is localized and then shown as a hint.
		hint = GameGlobal.GetLang(hint);
		HintMsgView.Hint(hint);
	}
	
	/// <summary>
	/// Handles the diamond purchase reply. Unlike the box mall reply, success here is code 0, and
	/// only that code plays the success sound.
	/// </summary>
	public static void Response_ShopDiamondBuy(NetworkEventArgs e)
	{
		LogSystem.Info("收到消息: CMD_SPR_MALL_BUY");
		int ret = Convert.ToInt32(e.fields[0]);
		if (0 == ret)
		{
			GlobalMethod.PlayUISound("ui_9");
		}
		else 
		{  
			GlobalMethod.PlayUISound("error");
		}

		string hint = string.Empty;
		switch (ret)
		{
			case 0:  // 成功
				hint = string.Empty;
				// After a successful purchase the daily purchase counts are requested again and
				// the quick purchase view is told to refresh, so the limits it shows stay current.
				Request_ShopLimitBuyNum();
				LogicEvnetSystem.Publish("QuickPurchaseView", "RefreshQuato");
				break;
			case -1: // 没找到这个物品的配置
				hint = "购买的物品已经从商城中下架了";
				break;
			case -2: // 钻石不足
				string[] title = {GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定")};
				// Code -2 opens a dialog instead of a hint: index 2 publishes the recharge event,
				// index 1 only logs, and the return below skips the hint step.
				HintMsgView.ShowMessageBox( GameGlobal.GetLang("提示"), GameGlobal.GetLang("您的钻石不足，是否前往充值界面"), title, delegate( int i)
				                          {   
					switch (i)
					{
						case 1:
						{
							LogSystem.Info("取消");
							break;
						}
						case 2:
						{
							LogicEvnetSystem.Publish("ShopRecharge", "chongzhi");
							break;
						}
					}
				});
				return;
			case -3: // 背包空间不足 
			{
				hint = "背包空间不足，请清理背包";
			}
				break;
			case -100: // 价格小于零
				{
					hint = "价格小于零";
				}
				break;
			case -102: // 角色死亡
				{
					hint = "角色死亡时，无法购买物品";
				}
				break;
			case -200: // 挑战积分
				{
					hint = "职业挑战积分不足";
				}
				break;
			case -300: // 仙域战场
				{
					hint = "仙域战场积分不足";
				}
				break;
			case -400:// 棒棒糖
				{
					hint = "棒棒糖积分不足";
				}
				break;
			case -1001:// 限购数量
				{
					hint = "选择的数量超出限购上限";
				}
				break;
			case -1002:// 钻石购买
				{
					hint = "不能用钻石购买";
				}
				break;
			case -1000:// 限购
				{
					hint = "购买已达上限";
				}
				break;
			default:
				// An unknown code is logged as an error and leaves the hint empty, so no hint
				// appears.
				Debug.LogErrorFormat("未知错误: {0}", ret);
				break;
		}
        // A hint is localized and shown only when it is not empty, so success shows nothing.
        if (hint != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(hint));
        }
	}
	#region 每日限购数量
	/// <summary>
	/// This is called right after each successful diamond purchase. It sends only the role id and
	/// has no PlayGame guard, so the refresh goes out regardless.
	/// </summary>
	public static void Request_ShopLimitBuyNum()
	{
        string outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        bool ret = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.COMMEND_GET_GIVE_BUY_NUMBER));
	}
	#endregion
	#region 赠送剩余次数
	public static void Request_ShopRemainPresentNum()
	{
		// The log entry comes before the guard; the body is the role id alone.
		LogSystem.Info("发送请求: CMD_SPR_GIVENUMBER");
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outStr = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
		bool ret = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_GIVENUMBER));
	}
	#endregion
    #region 赠送礼物
    public static void Request_ShopPresentGift(Int32 targetRoleID, Int32 mallID, Int32 count)
    {
        LogSystem.Info("发送请求: CMD_SPR_ROLEGIVE");
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        // Four fields: the sender's role id, the receiver's role id, the mall id and the count.
        string outStr = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, targetRoleID, mallID, count);
        bool ret = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.COMMEND_ROLE_GIVE));
    }
    #endregion
	#region 水晶和钻石兑换
	public static void Request_ShopExchangeDiamondYuanbao(int count)
	{
		LogSystem.Info("发送请求: CMD_SPR_EXCHANGE_DIAMONDSOR_ACER");
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		// The body is the role id and the count to exchange; the count is not checked on the
		// client.
		string outStr = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, count);
		bool ret = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_EXCHANGE_DIAMONDSOR_ACER));
	}
	#endregion
	#endregion
 
    #region Vip
    public static void SpriteGetVipInfo()
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string outStr = string.Empty;
        // The only field is roleData.RoleID.
        outStr = string.Format("{0}", GameGlobal.Data.roleData.RoleID);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_PLAY_VIP_INFO));
    }

    public static void SpriteGetVipLeveLaward(int nIndex)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string outStr = string.Empty;
        // The body is the role id, then the index of the level reward to claim.
        outStr = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, nIndex);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_PLAY_VIP_LEVEL));
    }
    #endregion

    #region 货运
    /// <summary>
    /// 一键领取任务
    /// </summary>
    public static void SendReceiveFrightTaskCmd()
    {
        string outStr = string.Empty;
        // The two fixed numbers after the role id are always sent unchanged, so callers can't
        // choose any part of this request.
        outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, 800001, 4001);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_FRIGHT_TASK));

    }
    /// <summary>
    /// 外派任务界面信息
    /// </summary>
    /// <param name="aimRoleID">0词条通告</param>
    public static void FreightTaskUIInfoCmd(int aimRoleID, int goodsid)
    {
        string outStr = string.Empty;
        // Three fields: session role id, target role id and goods id, with no guard.
        outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, aimRoleID, goodsid);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_GETFREIGHTINFO));
		LogSystem.Info("请求获取货运界面信息");
    }

    /// <summary>
    /// 货运填充事件
    /// </summary>
    public static void FreightFillEventCmd(RequestFillInfo requestFillInfo)
    {
        // The role id from roleData and the given fill info are wrapped in an object and
        // serialized, as in the master posting request.
        RequestFillDataClient requestFillDataClient = new RequestFillDataClient();
        requestFillDataClient.roleID = GameGlobal.Data.roleData.RoleID;
        requestFillDataClient.info = requestFillInfo;
        tcpClient.SendData(DataHelper.ObjectToTCPOutPacket(requestFillDataClient, tcpClient.OutPacketPool, (UInt16)PacketDefine.CMD_SPR_COMMERCEGET));
		LogSystem.Info("货运填充事件");
    }
    /// <summary>
    /// 发布货运求助
    /// </summary>
    /// <param name="freightid"></param>
    /// <param name="goodid"></param>
    public static void FreightGoodsHelpCmd(int freightid, int goodid)
    {
        string outStr = string.Empty;
        // The body is the role id, then the freight id and goods id in that order.
        outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, freightid, goodid);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_FREIGHT_SEEK_HELP));
		LogSystem.Info("发布货运求助");
    }
    /// <summary>
    /// 货运完成任务点物品
    /// </summary>
    public static void FinishFreightTaskCmd(int dbid,int taskid,int freightID,int npcid)
    {
        string outStr = string.Empty;
        // Five fields in this order: role id, database id, task id, freight id, npc id.
        outStr = string.Format("{0}:{1}:{2}:{3}:{4}", GameGlobal.Data.CurrentSession.RoleID,dbid,taskid,freightID, npcid);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.MSG_TASK_COMPLETE));
		LogSystem.Info("完成货运任务事件");
    }

    #endregion

    // 2015年8月21日
    //放弃外派
    public static void AbandonFreightTaskCmd(int dbID, int taskID,int freightId)
    {
        string outStr = string.Empty;
        // Four fields: role id, database id, task id and freight id; there is no PlayGame guard.
        outStr = string.Format("{0}:{1}:{2}:{3}",GameGlobal.Data.CurrentSession.RoleID,dbID,taskID,freightId);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_WYPS));
    }

    /// <summary>
    /// 请求剩余数量
    /// </summary>
    /// <param name="strIDs"></param>
    public static void SpriteReferPictureJudgeCmd(Int32 strIDs)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string outStr = string.Empty;
        // Only the single integer passed in follows the role id.
        outStr = string.Format("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, strIDs);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPRITE_REFER_PICTUREJUDGE));
    }
    #region  累计充值
    /// <summary>
    /// 查询累计充值活动信息
    /// </summary>
    /// <param name="nRoleID">角色ID</param>
    /// <param name="nActiveID">活动ID</param>
    public static void QueryPayActiveInfo(Int32 nRoleID, Int32 nActiveID,Int32 nOpenLeijichongzhi = 0)
    {
        string outStr = string.Empty;
        // The role id comes from the caller, not from the session. The third field defaults to 0,
        // and this query has no PlayGame guard.
        outStr = string.Format("{0}:{1}:{2}", nRoleID, nActiveID, nOpenLeijichongzhi);
        bool ret = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_FIRSTRECHARGE));
    }
    /// <summary>
    ///领取累计充值
    /// </summary>
    /// <param name="nRoleID">角色ID</param>
    /// <param name="nActiveID">活动ID</param>
    /// <param name="nIndex">索引</param>
    public static void GetChongZhiJiangLi(Int32 nRoleID, Int32 nActiveID, int nIndex)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string outStr = string.Empty;
        // The role id, activity id and index all come from the caller; only the PlayGame guard
        // reads global state.
        outStr = string.Format("{0}:{1}:{2}", nRoleID, nActiveID, nIndex);
        bool ret = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr,
                                                                     (UInt16) PacketDefine.CMD_SPR_RECHARE_LEJI));
    }
    #endregion

    #region 新增
    public static void GetAllRepayActivityInfo(Int32 nRoleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string outStr = string.Empty;
        // Only the role id passed in is sent, under the PlayGame guard.
        outStr = string.Format("{0}",nRoleID);
        bool ret = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_GET_ALL_REPAY_ACTIVITY_INFO));
    }
    #endregion

    #region

    public static void IntoRecharge(Int32 nRoleID)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }

        string outStr = string.Empty;
        // This has the same shape as the repay query above: one caller-supplied role id under a
        // different command.
        outStr = string.Format("{0}", nRoleID);
        bool ret = tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.SPR_QIQIU_INTORECHAGE));
    }
    #endregion
    #region 乡试
    /// <summary>
    /// 玩家回答的问题
    /// </summary>
    /// <param name="qID"></param>
    /// <param name="index"></param>
    public static void OnExamProvincialAnswer(int qID ,int index)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return;
        }
        string outStr = string.Empty;
        // Three fields: role id, question id and the chosen answer index.
        outStr = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, qID, index);
        tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outStr, (UInt16)PacketDefine.CMD_SPR_NEIGE_QUESTION_ANSWER));
    }
	#endregion
}
