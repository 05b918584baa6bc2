/*
 * Builds the client's server-message table at start-up. GameNetworkManager.Init first hands this
 * singleton to the kernel's GameSystem. It then tells NetworkEventSystem, code by code, which
 * payload type each incoming message is registered with (null where none is declared), and
 * afterwards attaches a static handler to most of those codes. Codes come from GS2CPackType,
 * TCPServerCmds and ProtoIndex, and all are reduced to plain int keys, so the event system only
 * sees the number and never which enum it came from. Several feature managers register or listen
 * for their own codes from calls placed inside this sequence, and a few handlers run on
 * LogicEvnetSystem events instead of server messages.
 */
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using UnityEngine;

public partial class GameNetworkManager : Singleton<GameNetworkManager>,  TeldeRia.Client.Kernel.IGameNetworkManager
{
    /// <summary>
    /// Static entry point that fills the table in one pass: first the payload types, with a few
    /// type-and-listener pairs and manager calls mixed in, then the listeners. Because the method
    /// is static, each bare handler name below must be a static method reachable from
    /// GameNetworkManager. The only listeners named through another type are GameChatLogic's two
    /// chat handlers. Every code that gets a listener in this method has its payload type
    /// registered earlier in the same method.
    /// </summary>
    public static void Init()
    {

		// Assigned before any registration, so anything reaching the kernel's network manager
		// during the rest of start-up already finds this instance.
		TeldeRia.Client.Kernel.GameSystem.Instance.NetworkManager = GameNetworkManager.Instance;
		// NetTimeInit runs on the logic event EVE_GOT_NET_TIME and not on a server message, so
		// network time setup is driven by the logic event system.
		LogicEvnetSystem.AddSubScribe(LogicEventType.EVE_GOT_NET_TIME, NetTimeInit);

		//登录认证
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_LOGIN_VERIFY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RELOGIN_VERIFY, null);
        //进入游戏认证
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GAMEVERIFY, null);
		// This newer multi-language reply is registered with no payload type, while
		// RESPONSE_MULTILANGUAGEDATA just below is registered with SetMultiLanguageDataResult.
		// Init adds no listener for either of them, nor for the role-list, random-name and
		// role-parameter codes in this block.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MULTILANGUAGEDATA_NEW, null);
        //请求敏感词库相应
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MULTILANGUAGEDATA, typeof(SetMultiLanguageDataResult));

		//玩家数据修改通知
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.ROLEPARAMSCHANGE, null);
		//角色创建成功
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.ROLECREATED, null);
		// The random name for the role creator ("id:name", RoleCreatorView.Res_RandomName).
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_RANDOM_ROLENAME, null);
		//角色列表
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ROLELIST, typeof(List<RoleDataSelect>));

		// The payload type decides how the message body is read. A handler for this code must
		// expect RoleData.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.ROLECHANGENAME, typeof(RoleData));
		//响应获取好友列表
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GETFRIENDS,
			typeof(List<FriendData>));
		// The nearby-players reply is read as ListRolesData and handled by GetPeopleNearby.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_LISTROLE,
			typeof(ListRolesData));

		// Public chat is registered with ChatResData and, in the listener section, goes to
		// GameChatLogic.GetAChat, one of only two listeners named through another type instead of
		// as a static member of this class.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_CHAT,
	typeof(ChatResData));//收到聊天消息
		// Friend chat has its own payload type, FriendChatData, and its own handler,
		// GameChatLogic.GetFriendAChat, so changing one chat body does not touch the other.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_FRIENDCHAT,
			typeof(FriendChatData));//收到聊天消息

		// Registered with RoleData4Selector, and its listener is GetRoleInfo, added just after the
		// arena block of the listener section. This is a different payload from RoleData
		// (ROLECHANGENAME) and from RoleDataSelect (the role list and
		// RESPONSE_OTHERROLEINFOIMPORT).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ROLEINFO,
			typeof(RoleData4Selector));//初始化角色信息回复


		// Each diamond market line below pairs a reply code with its payload type. This save query
		// uses DiamondMarketSaveClientData and gets no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYSAVE,
			typeof(DiamondMarketSaveClientData));  //钻石交易所



		// List<ShopGoods> here is the same payload type used later by the box mall push, the fabao
		// market shop and both TCPServerCmds gold-market goods-number codes, so a change to
		// ShopGoods reaches all of them. This code itself gets no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYBASE,
			typeof(List<ShopGoods>));  //钻石交易所商铺



		// Goods pages arrive as List<MarketGoodsData> and go to GetGoldMarketGoodsDataCallBack.
		// The same element type is registered for the box mall open reply, the fabao market goods
		// and query replies and several TCPServerCmds gold-market codes.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYGOODSDATA,
			typeof(List<MarketGoodsData>));  //钻石交易所物品

		// The six-slot display reply is registered with a list of the lower-case goodsColour type.
		// No listener for it is added in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYSIXGOODSCOLOUR,
			typeof(List<goodsColour>));  //钻石交易所六格展示

		// The publish reply is registered with ClientGoldMarket. The listener section routes it to
		// GetGoldMarketQueryShopInfoCallBack, not to the handler of the shop-info code a few lines
		// below.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETPUBLISHCALLBACK,
			typeof(ClientGoldMarket));  //钻石交易所物品上架
		// A single updated listing arrives as ShopSaleGoodsData and is handled by
		// GetGoldMarketAllShelvesCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETUPDATEONEGOODS,
			typeof(ShopSaleGoodsData));  //钻石交易所物品数据更新
		// The shop-info reply is registered with ShopGoldData and handled by
		// GetShopGoldDataCallBack, so the publish and shop-info replies reach different handlers
		// with different payloads.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYSHOPINFO,
			typeof(ShopGoldData));  //钻石交易所物品数据更新


		// The stall log arrives as List<BaiTanLogItemData>, and GetBaiTanLogCallBack is its
		// listener.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_REQUESTBAITANLIST, typeof(List<BaiTanLogItemData>));

		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETDOWN,
			null);  //钻石交易所下架
		// The take-down reply above goes to OnCheck, but this one-key gold collection reply has
		// neither a payload type nor a listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MARKET_GET_GOLD,
			null);  //钻石交易所一键领取金币
		// Stall listings here are full GoodsData entries in a list, the same shape as
		// RESPONSE_RESETBAG, NOTIFY_EQUIP_CHANGE and the recycle-add reply.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYGOODSBASE,
			typeof(List<GoodsData>));  //钻石交易所物品摆摊信息


		// The market goods-source reply is registered with FocasGoods and gets no listener in
		// Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SHOP_GOODS_FROM,
			typeof(FocasGoods));//集市获取商品返回
		// The selection, buy and clear-up replies in this run carry no payload type, and only the
		// buy reply receives a listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SHOP_SELECTED,
			null);//元宝市场 == 集市选择要出售的的物品位置返回
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SHOP_GOLDBUY,
			null);//集市 == 金市 购买物品
		// Copy entry is registered here among the market codes without a payload type, and it is
		// handled by EnterCopyReceive.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ENTER_COPY,
			null);
		// Clearing a gold-market listing is registered without a payload type and has no listener
		// in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SHOP_GOLDCLEARUP,
			null);//集市 == 金市清除上架

		//邮件系统
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_GETMAILLIST,
			typeof(List<MailData>));
		// Opening a mail's attachment returns one MailData, while the list reply above returns
		// List<MailData>. None of the four GS2CPackType mail codes gets a listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_GETATTACH,
			typeof(MailData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SENDMAIL,
			null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DELMAIL,
			null);
		// A second set of mail codes comes from TCPServerCmds and mirrors the first: a
		// List<MailData> for the list and one MailData for a single mail.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GETUSERMAILLIST, typeof(List<MailData>));
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GETUSERMAILDATA, typeof(MailData));
		// Fetching attachments and deleting mail in the TCPServerCmds set carry no payload type,
		// like the send and delete replies of the GS2CPackType set.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_FETCHMAILGOODS, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_DELETEUSERMAIL, null);
		// The PK setting reply is registered with no payload type and gets no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SETSPRITEPK,
			null);
		// Moving goods returns no declared payload, and MoveGoodsCallBack is attached to it in the
		// listener section.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MOVEGOODS,
			null);
		// Registered with no payload type, and no listener is attached to this code here.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.S2CCMD_SPR_KKARMYBULLETNF,
			null);
		// The experience-change notice is wired to ExpChange in the listener section.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_EXPCHANGE,
			null);
		// This reply goes to EXTBAGNUMBYYUANBAO_Result, whose name differs from the code, so trace
		// it by the code and not by the handler name.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_TIMEBAG,
			null);

		//角色回复生命
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_RELIFE,
			typeof(SpriteRelifeData));

		// The show-info reply is registered with MonsterData and handled by WorldSetMonster.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SHOWINFO,
			typeof(MonsterData));

		// Equipment queries arrive as EquipPropsData and are handled by Response_GetAttribute.
		// RESPONSE_EQUIPINFORMATION further down uses the separate EquipPropsDataProvisional type
		// and has no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_QUERYEQUIP,
			typeof(EquipPropsData));

		// This code has no listener here. NOTIFY_CHANGEMAP is the map-change code that OnChangeMap
		// listens to.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.ORERCHANGEMAP,
			null);//切换地图

		// The challenge reply is registered without a payload type and without a listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CHALLENGE,
			null);

		// General notices go to Response_NotifyMSG. The sprite-position notice that follows has no
		// listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFYMSG,
			null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_SPRITE_POSITION,
			null);
		// Following into a dungeon (FollowToFuBen) and going to a dungeon map
		// (Response_GotToMap_Fuben) are two separate codes, and both are registered without a
		// payload type.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FOLLOW_TO_FUBEN,
			null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.GOTOMAP_FUBEN,
			null);

		//角色生命值发生变化
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_LIFECHANGE,
			typeof(SpriteLifeChangeData));

		// Buffer add and buffer delete both use BufferData, but the listener section sends them to
		// different handlers, Response_BufferDataRefresh and Response_BufferDataRemove.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.AXNOTIFY_BUFFERDATA,
			typeof(BufferData));

		//删除
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.AXNOTIFY_DELBUFFER,
			typeof(BufferData));

		// Daily tasks arrive as List<DailyTaskData> and are handled by R_DailyTaskData.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.AXN_GET_DAILYTASK,
			typeof(List<DailyTaskData>));

		// The difficult-dungeon code is registered with FuBenData and the achievement code a few
		// lines below with ChengJiuData. Neither gets a listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int) GS2CPackType.CMD_SPR_DIFFICULT_FUBEN, typeof(FuBenData));
        //体力消耗，经验增加，元宝消耗，武功升级
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.ROLEPARAMSCHANGEEX,
			null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.DAILY_TASK_CHENGJIU, typeof(ChengJiuData));
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.ROLEPARAMSCHANGETRIGGER, null);
        //角色发生异动，提示升级，战力发生变化
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.ROLECHANGETRIGGER,
			null);
		//玩家日常活跃推送
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_DAILYACTIVE_DATA,
			typeof(DailyActiveData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_JC_FETCHRANKLEADER,
			null);
		// Gathering start and end are separate codes with separate handlers, R_CaijiStart and
		// R_CaijiEnd, and neither has a payload type.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CAIJI_START,
		null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CAIJI_END, null);
		// The kick notice goes to KickReason. The task-fatigue update on the next line has no
		// listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_KICK_REASON, null);
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.SPRITE_UPDATETASKFATIGUE, null);
		// Digging replies go to R_Wabao.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_WABAO,
			null);

        //马匹数据
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GETMOUNTDATA,
            typeof(MountToClient));
        //获取骑马信息
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MOUNTLIST,
			typeof(MountListToClient));
        //坐上坐骑
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_MOUNTRIDE,
			null);
        //坐骑消失通知
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_MOUNTEXPIRE_NOTIFY,
        null);

        // This goods-pack notice is handled by ResponseCMD_SPR_NOTIFYGETGOODSPACK and has no
        // payload type. NOTIFY_SPR_GETGOODSPACK uses List<AddGoodsData> and goes to
        // AddGoodsCallBack, and NOTIFY_NEWGOODSPACK uses List<NewGoodsPackData> and goes to
        // DiaoLuo. The three names are close, so match them by code.
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYGETGOODSPACK,
null);

		// Rank data is registered with RankDataMinInfor and handled by PaiHangBang.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_RANK_DATA  , typeof(RankDataMinInfor));

		// The quick-answer reply and its map-change variant go to S2CJDCard and S2CJDCardRemain.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_QUICK_ANSWER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_QUICK_ANSWER_CHANGE_MAP, null);
		// Activity icon state is registered with ActivityIconStateData and handled by
		// Repose_RedDotNotify.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.ICON_BUFFER_DATA  , typeof(ActivityIconStateData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_TASK_FBLIMIT, null);
		// The dress and goods operations in this run have no payload type. Their listeners are
		// GetOneKeyAddDressTiemCallBack, OperateOpenPartCallBack and GoodsOperationCallback,
		// attached near the top of the listener section.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ONEKEY_ADD_DRESSTIME, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_OPERATE_OPENPART, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GOODS_OPERATION, null);

		//召回法宝成功
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RECALL_FABAO_SUCCESS, typeof(ReplaceEquipRetData));
		//装备法宝成功
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_OPEN_EQUIP,typeof(ReplaceFaBaoRetData));

		// Dress update, dress time and closet item replies are registered without payload types
		// and go to UpdateDressCallBack, AddDRessTimeCallBack and AddClosetItemCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_UPDATE_DRESS, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ADD_DRESS_TIME,  null);
		// The three solo leader codes have no payload types. In code order they are handled by
		// SendSoloLeaderGiftBackCallBack, LeaderOpenSoloAwardPackCallBack and
		// SendSoloLeaderGiftCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SOLO_LEADER_GIFT_BACK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SOLO_AWARD_PACK_OPEN, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SOLO_LEADER_GIFT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ADD_CLOSET_ITEM, null);
		//通知法宝替换属性改变
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CHANGE_SKILL, null);
		
		// Gained goods arrive as List<AddGoodsData> and go to AddGoodsCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, typeof(List<AddGoodsData>));
		// Using goods goes to UseGoodsResult, and the quick-exam update goes to
		// Response_QuickExamAnswer.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_USEGOODS, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_QUICKEXAM_BACK_UPDATE, null);
		// Disintegrating and mending equipment go to PROPERTY_EQUIP_DISINTEGRATE_CallBack and
		// MENDEQUIPMENT_CallBack. Querying another player's equipment, registered between them,
		// has no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PROPERTY_EQUIP_DISINTEGRATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_QUERYOTHEREQUIP, null);
		NetworkEventSystem.RegisterServerMsgType( (int)GS2CPackType.RESPONSE_MENDEQUIPMENT, null);
		// This reuses List<MarketGoodsData>, the same payload type as the diamond market goods
		// query and the fabao market replies.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_BOX_MALL_OPEN, typeof(List<MarketGoodsData>));
		// This reuses List<ShopGoods>, like the diamond market shop query.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_BOX_MALL_PUSH, typeof(List<ShopGoods>));
		// The box mall refresh has no listener in Init. The box mall buy reply on the next line
		// goes to ResponseCMD_SPR_BOX_MALL_BUYCallBack, which is attached late in the listener
		// section.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BOX_MALL_LIST_REFRESH, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_BOX_MALL_BUY, null);
		// Only the lollipop change reply gets a listener (ResponseLollipopChange). The info reply
		// is registered without one.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_LOLLIPOP_INFO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_LOLLIPOP_CHANGE, null);
		// The VIP reply is handled by GetRoleChargeData, which is attached inside the life skill
		// region of the listener section.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_VIP, null);
		// The three PK codes each have their own payload type (PKResultData, PKResultState,
		// ValuePkData) and their own handler (PKResultCallBck, GetPKStatePush, IsCanPKPush).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PKRESULT, typeof(PKResultData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONS_PKMODE, typeof(PKResultState));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.AXPN_PUSHCANPKORNOT, typeof(ValuePkData));
		// Submitting goods is handled by R_SubmitGoods in the task block of the listener section.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SUBMITGOODS, null);
		// Goods by occupation is registered with GoodsByOccData and gets no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GOODS_BY_OCC, typeof(GoodsByOccData));
		// The licence notice is registered with WaitingClientData and handled by
		// GetWaitingClientInfoPush.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_LICENCE_NOTIFY, typeof(WaitingClientData));
		// The grow auto-setting reply gets its type here, but its listener,
		// Response_AttriAutoSetting, is added near the very end of Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GROW_AUTOSETTING, typeof(List<UpSetingParmData>));
		// New goods packs arrive as List<NewGoodsPackData> and go to DiaoLuo.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_NEWGOODSPACK, typeof(List<NewGoodsPackData>));
		// Deleting a pack carries no payload type, while clicking a pack returns
		// GoodsPackListData. Both handlers carry the names of their codes, CMD_SPR_DELGOODSPACK
		// and CMD_SPR_CLICKONGOODSPACK.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_DELGOODSPACK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_CLICKONGOODSPACK, typeof(GoodsPackListData));
		// Choosing a mode goes to ResponseChooseMode.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CHOOSE_MODE, null);
		// Monster revival is registered with MonsterRealiveData and handled by CMD_SPR_REALIVE. It
		// is a different code from CMD_SPR_RELIFE (SpriteRelifeData, R_Relife) and from
		// RESPONSECMD_SPR_RELIVE, which has neither a type nor a listener.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_REALIVE, typeof(MonsterRealiveData));

		//宠物
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SELECT, typeof(PetClientData));
		// PetClientData is shared by the selected-pet, pet-list, other-pet-info and pet-info
		// replies, and each goes to its own handler, so a change to PetClientData affects all
		// four.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_LIST, typeof(PetClientData));
		// Fight and relax replies carry no payload type and go to PetFightCallBack and
		// PetRelaxCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_FIGHT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_RELAX, null);
		// Level-up results arrive as PetLevelUpResponse and go to UpdateRolePetCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_LEVELUP, typeof(PetLevelUpResponse));
		// There are two rename codes. RESPONSE_PET_NEWNAME goes to PetNewNameCallBack and
		// RESPONSE_PET_CHANGENAME goes to PetChangeNameCallBack, and neither has a payload type.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_NEWNAME, null);
		// Attribute changes go to PetExpHuoliLifeTiliCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_ATTR_CHANGE, null);
		// The standby reply and the standby push are separate codes with separate handlers,
		// PetStandbyCallBack and PetStandbyPushCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_STANDBY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_STANDBY_PUSH, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_CAN_SPRING, null);
		// The breeding codes use three payload types: FetationInitData for the spring data,
		// FetationInviteRespData for accepting an invite and FetationPetProbData for choosing a
		// pet. The other breeding codes carry no type.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_DATA, typeof(FetationInitData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_INVITE, null);
		// Interruption goes to PetSpringInterrupted, and the egg time push goes to
		// PetEggSpringTimePush.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_INTERRUPT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_EGG_SPRING_TIME, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_PUSH, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_ACCEPT_INVITE, typeof(FetationInviteRespData));
		// The refuse reply is the only breeding code here without a listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_REFUSE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_CONFIRM, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_CHOOSE, typeof(FetationPetProbData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_CANCEL_CHOOSE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_START, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SPRING_AWARD, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_OTHER_PET_INFO, typeof(PetClientData));
		// Pet death goes to OnPetDie and pet actions go to OnPetActionCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_DIE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_ACTION, null);
		// Adding a grid and dropping a pet go to AddPetGridCallBack and PetDropCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_ADD_GRID, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_DROP, null);
		// Aptitude reset and set, cultivation and comprehension each have their own response type
		// and a matching callback in the pet listener block.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_RESET_APT, typeof(PetResetAptGrowthResponse));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SET_APT, typeof(PetSetAptGrowthResponse));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_ADD_CULTIVATION, typeof(PetAddCultivationResponse));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_ADD_COMPREHEN, typeof(PetAddCompreResponse));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_INFO, typeof(PetClientData));
		// The skill learn, level-up and transfer replies have typed payloads and go to
		// PetSkillStudy, PetSkillUpLevel and PetSkillTransfer. The look reply has no type and goes
		// to PetSkillLook.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SKILL_LEARN, typeof(PetSkillLearnResponse));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SKILL_UPLEVEL, typeof(PetSkillUpLevResponse));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SKILL_TRANSFER, typeof(PetSkillTransferResponse));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SKILL_LOOK, null);
		// Forgetting a skill is registered without a listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_SKILL_FORGET, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_CHANGENAME, null);
		// Choose, gain and the two all-grid replies carry no payload type. Their listeners are
		// PetChooseCallBack, GainPetCallBack, PetLevelUpAllGrid and PetQualityAllGrid.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_CHOOSE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_GAIN, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_LEVELUP_ALLGRID, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_QUALITY_ALLGRID, null);
		// The quick item setting is registered in the pet block and goes to SetQuickItem.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SET_QUICKITEM, null);
		// Pet bubbles arrive as PetBubbleData and go to PetBubbleCreateCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PET_BUBBLE, typeof(PetBubbleData));

		//仓库批量操作
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_QUERY_WAREHOUSE, null);
		// Storing and fetching both use InPutWareHouseOrOutPut, but they go to
		// WAREHOUSEINPUTResult and WAREHOUSEOUTPUTResult.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SAVEITEM2WAREHOUSE, typeof(InPutWareHouseOrOutPut));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FETCHITEMFROMWAREHOUSE, typeof(InPutWareHouseOrOutPut));
		// Unlocking a box (WareHouseDeblock), one box's contents (WareHouseDetail), tidying one
		// box (WareHouseTidy) and tidying all boxes (WareHouseTidyAll) each have their own type
		// and handler in the warehouse listener block.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PURCHASEBOX, typeof(WareHouseDeblock));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_QUERYABOXITEM, typeof(WareHouseDetail));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ARRANGE_ABOX, typeof(WareHouseTidy));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ARRANGE_WHOLE_BOX, typeof(WareHouseTidyAll));
		//帮会信息查询返回
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_QUERYBANGHUI,typeof(BangHuiDetailData));
		// Building open or level-up, building update and guild money update have no payload types.
		// Their handlers are BHBUILDING_OPENORLEVELUP_Result, BHBUILDING_UPDATE_Result and
		// BH_Money_Update_Result.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BHBUILDING_OPENORLEVELUP, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BHBUILDING_UPDATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BH_MONEY_UPDATE, null);

		// Guild events arrive here as a List<GameGuildEventProtoData> for
		// ZHANMENGSHIJIAN_DETAIL_Result. RESPONSE_EVENTPUSH below carries a single
		// GameGuildEventProtoData for SOCIETY_EVENTPUSH.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_GUILDEVENTCALL, typeof(List<GameGuildEventProtoData>));
		//帮会成员列表查询
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BHMEMBERDATALIST, typeof(List<BangHuiMemberData>));
		//帮会成员更新信息
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_GUILDMEMBERCALL, typeof(BangHuiMemberUpdateData));
		// Contribution change, guild creation and quitting carry no payload types, and each has
		// its own handler.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BANGGONGCHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CREATEBANGHUI, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_QUITFROM, null);
		
		//获取帮会列表
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BANGHUILIST,typeof(BangHuiListData));

		// One-key guild applications return RefOneKeyAppBhData and go to GuildOneKeyApplyResult.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_ONEKEY_APPLY_BANGHUI, typeof(RefOneKeyAppBhData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_APPLYTOBANGHUI, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CHGBANGHUIINFO, null);
		// The application list is a List<BangHuiMemberApplyData> handled by BHAPPLY_LIST_Result.
		// Handling one application and clearing all applications, on the next two lines, get no
		// listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BHAPPLY_LIST, typeof(List<BangHuiMemberApplyData>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BHAPPLY_HANDLE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BHAPPLY_CLEARALL, null);
		// The answer-problem reply is registered here with the guild codes, but its listener is
		// attached in the real-name part near the end of Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ANSWERPROBLEM, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_UPDATEBHVERIFY, null);
		// Donating, reward claims, goods purchase and the two cultivation replies each go to their
		// own _Result handler in the guild listener block.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DONATEBGMONEY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GET_BHREWORD, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BUY_BHGOODS, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BANGHUIXIULIAN, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_YIJIANXIULIAN, null);

		// Destroying the guild, removing a member and changing a member's post go to
		// DESTROYBANGHUI_Result, REMOVEBHMEMBER_Result and CHGBHMEMBERZHIWU_Result.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DESTROYBANGHUI, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REMOVEBHMEMBER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CHGBHMEMBERZHIWU, null);
		// The three invite codes (request, response, notify) are distinct and go to
		// INVITEADDMEMBER_Result, RESPONDADDMEMBER_Result and INVITEADDMEMBERNOTIFY.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_INVITETOBH  , null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_INVITETOBH_RESP  , null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_INVITETOBH_NOTIFY  , null);
		// President change and limiter clear go to TRANSFERPRESIDENT_Result and
		// CLEARREQUESTLIST_Result.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PRESIDENTCHANGE  , null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BGLIMITERCLEAR  , null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EVENTPUSH  , typeof(GameGuildEventProtoData));
		// Leave-word updates go to UPDATEBANGHUIBULLETIN. The skill list, a
		// List<RoleBangHuiSkillItemData>, goes to SOCIETYSKILLCLOSEOROPEN.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BHLEAVEWORD_UPDATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_BHSKILLLIST, typeof(List<RoleBangHuiSkillItemData>));


		#region 师徒任务

		// The master init reply is registered with InitMasterAndPrenticData and handled by
		// Response_GetMasterAndPrenticData.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, typeof(InitMasterAndPrenticData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PMODIFYWORD , null);
		// The list reply uses ReturnMathcInforData and is handled by
		// Response_SubmitWantedAsStudent. The modify-word reply above goes to
		// Response_SubmitWantedAsMaster.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PLIST, typeof(ReturnMathcInforData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PSEARCH, null);
		// Of the request, accept and cancel-request replies, only the request reply gets a
		// listener here (Response_AutoPushMaster).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PREQUEST, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PACCEPT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PCANCELREQUEST, null);
		//师傅推送收徒申请
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PACCEPTPUSH, null);
		// A listener is added inside the registration block because the push and its handler are
		// kept together.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PACCEPTPUSH, Response_AcceptDisciple);
		// The handler names in this run do not follow their codes. Cancel goes to
		// Response_AcceptDiscipleView, dismiss to Response_FromMasterInvite and gift to
		// Response_FirstAcceptDisciplePush, so trace them by code.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PCANCELMESTE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PDISMISS, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PGIFT, null);
		// The gift push goes to Response_SendGiftType and evaluate goes to
		// Response_MasterEvaluate. The evaluate push has no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PGIFTPUSH, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PEVALUATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PEVALUATEPUSH, null);
		// Master tasks arrive as MasterTaskData (Response_GetTeacherTask). The task notice has no
		// type (Response_UpdateTeacherTask). The taken task is a plain TaskData
		// (Response_NewTeacherTask), the same type as NOTIFY_NEWTASK.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PITASK, typeof(MasterTaskData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PNOTIFYTASK, null);
		// The relation list is a List<MasterPrenticNewsDataEx> and gets no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PRELATIONLIST, typeof(List<MasterPrenticNewsDataEx>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PDISCIPLEMSG, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PNOTIFYTAKE, typeof(TaskData));
		// The abandon reply goes to R_RefreshMasterReliveTime. The spirit consumption reply that
		// follows has no listener here.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PABANDON, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CONSUME_SPIRIT, null);
		// This payload is a Dictionary<int, int>, the same shape as NOTIFY_DAILY_TIMES.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DISCIPLE_TASK, typeof(Dictionary<int, int>));
		// The question and select replies go to Response_MASTER_PRENTICE_QUESTION and
		// Response_MASTER_PRENTICE_SELECT. The task-state reply after them has no listener here.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PQUESTION, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PSELECT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_M_PTASKSTATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_M_PSEARCH, null);
		// The master view's shop purchase and release answers (text fields) and the shop's bought counts by goods.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_MA_SHOP_BUY, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_MASTERSYS_RELIEVENOTICE, null);
		// These limit-buy counts use the same Dictionary<int, int> shape as NOTIFY_DAILY_TIMES and
		// RESPONSE_DISCIPLE_TASK.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GET_MASTERMALLLIMITBUY, typeof(Dictionary<int, int>));

		
		#endregion

		#region 竞技场
		// The arena group and rank queries are registered without payload types and get no
		// listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_JC_QUERYJCGROUP, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_JC_FETCHRANK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_JC_FETCHRANKLEADER, null);

		//队伍
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_TEAM_TARGET, typeof(TeamTargetData));
		// Team target is typed TeamTargetData, while the generic team reply has no payload type.
		// Neither gets a listener from an AddServerMsgListener call in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_TEAM, null);
		// Team data, the member list, the follow notice and the copy team data each have their own
		// type: TeamData, List<TeamMemberData>, ReqNotifyTeamFollow and CopyTeamData.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_TEAMDATA, typeof(TeamData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_TEAM_MEMBERLIST, typeof(List<TeamMemberData>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_NOTIFY_TEAM_FOLLOW, typeof(ReqNotifyTeamFollow));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_REMOVETEAM, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_COPYTEAM, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_COPYTEAM_DATA, typeof(CopyTeamData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_COPYTEAM_ENTER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_COPYTEAM_LEAVE, null);
		// Copy team damage arrives as List<RoleDamage>.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_COPYTEAM_DAMAGE, typeof(List<RoleDamage>));
		// The story copy map info is the only code in this team block that gets a listener
		// directly in Init (Response_StoryCopyMpaInfo).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_STORYCOPY_MAPINFO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_TEAM_APPLY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_TEAM_INVITE, null);
		// Search results use SearchTeamData, one member's info uses TeamMemberData (also the
		// element type of the member list), refreshes use List<TeamDataRefresh> and request
		// refreshes use RefreshRequestTeam.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SEARCH_TEAM, typeof(SearchTeamData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_NOTIFY_TEAMROLEINFO, typeof(TeamMemberData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_TEAM_REFRESH, typeof(List<TeamDataRefresh>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REFRESH_REQUEST_TEAM, typeof(RefreshRequestTeam));
		// TeamManager's text replies, and those whose handlers read nothing.
		NetworkEventSystem.RegisterServerMsgType(ProtoIndex.TEAM_ROLE_STATE, null);
		// ProtoIndex values are passed without a cast, so they convert to int on their own, unlike
		// the enum codes around them.
		NetworkEventSystem.RegisterServerMsgType(ProtoIndex.ROLEINFORESPONSE, null);
		NetworkEventSystem.RegisterServerMsgType(ProtoIndex.NC_CopyTeamMemberChange, null);
		NetworkEventSystem.RegisterServerMsgType(ProtoIndex.NC_TeamListSynchInfo, null);
		// The TCPServerCmds follow and role-position codes become plain ints like the GS2CPackType
		// codes, so two codes with the same number would be the same key to the event system.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_TEAM_FALLOW, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GET_ROLE_POS, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_TEAM_FALLOW_STATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_TEAM_FOLLOWSTATESINGLE, null);
		// The team work manager registers its own message types at this point, after the team
		// types above. Its listeners are added separately further down.
		TeamWorkManager.RegisterServerMsg();

		//竞技场挑战详情
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_JINGJIDETAIL, typeof(JingJiDetailData));
		//竞技场请求挑战
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_JINGJISETREQUESTCHALLENGE, typeof(int));
		// This buy-number reply is a different code from RESPONSECMD_SPR_ARENA_BUYNYMBER below. It
		// has no payload type and goes to ARENA_BUYNYMBER_Result.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_JC_BUYNYMBER, null);
		//竞技场清除CD
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_JINGJISETREMOVE, typeof(int));
		// The return-to-arena notice goes to S2CCMD_SPR_JINGJICHANG_LEAVE.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_RESPONSECMD_SPR_RETURNJINGJICHANG_NOTIFY, null);
		//竞技场开始挑战
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_JINGJISTART_NOTIFY, null);
		//假的角色
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_LOADING_NOTIFY, typeof(FakeRoleData));
		//竞技场结束返回
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_JINGJIEND_NOTIFY , null);
		// Challenge info is a List<JingJiChallengeInfoData> handled by
		// JINGJI_CHALLENGEINFO_Result. The integral notice on the next line goes to
		// NOTIFY_ARENAINTEGRALNUM_Result.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_JINGJICHANGINFO, typeof(List<JingJiChallengeInfoData>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_ARENAINTEGRALNUM_NOTIFY, null);
        //竞技场池购买购买数量
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_ARENA_BUYNYMBER , typeof(ArenaRequestItem));

		// Skill replacement in the arena returns ArenaConfigurateSkill and goes to
		// ARENA_REPLACESKILL_Result.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_ARENA_REPLACESKILL,
			typeof(ArenaConfigurateSkill));
		// The after-mark PK reply has no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_CLIENTAFTERMARKPK, null);

		//家族的竞技场合作伙伴
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GET_OTHER_JINGJICHANG_INFOR, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_ARENA_PLAYSELF, null);
		#endregion

		// Each of the four money-change notices has its own handler: Respose_Money1Change to
		// Respose_Money3Change and Respose_UserMoneyChange. None of them declares a payload type.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_MONEY1CHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_MONEY2CHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_MONEY3CHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_USERMONEYCHANGE, null);
		// Daily counts arrive as a Dictionary<int, int>.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_DAILY_TIMES, typeof(Dictionary<int, int>));
		// Resetting the bag returns the whole bag as List<GoodsData>, handled by ResetBagCallBack.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RESETBAG, typeof(List<GoodsData>));
		// The diamond shop purchase goes to Response_ShopDiamondBuy. The sale-out reply below has
		// no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SHOP_DIAMOND_BUY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SALEOUTGOODS, null);
		// Mall limit counts use MallLimitBuyNumListData. None of the mall codes in this run gets a
		// listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MALL_LIMIT_BUYNUM, typeof(MallLimitBuyNumListData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MALL_BUY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MALL_QUERY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MALL_REFRESH, null);
		// The VIP level and its top, which the recharge tab shows.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GETVIPINFO, null);
		// The shop's purchase, gift count and gift answers and the VIP level-up (text fields), which the shop view listens for.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_MALLZHENQIBUY, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GIVENUMBER, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_ROLEGIVE, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_VIPLEVELUP, null);
		// The player shop's opening answer (its result code), which the trade house's shop page listens for.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_CREATEROLESTORE, null);
		// The diamond market's answer to a purchase (its result code).
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_PURCHASE_DIAMONDMARKET, null);
		// The diamond exchange's answer (its result code), which the exchange views listen for.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_EXCHANGE_DIAMONDSOR_ACER, null);
		// A team member's yes or no to entering the dungeon (role, yes, result, name), which the team's entry view listens for.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_STORY_REFUSE_ACCEPT, null);
		// The equip-strengthen notice goes to NOTIFYEQUIPSTRONG.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_EQUIPSTRONG, null);
		// Today's doable list uses List<TodayCandoData>, the same element type as the
		// online-activity notify registered at the end of Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_TODAY_CANDO, typeof(List<TodayCandoData>));
		// Active value goes to Res_activeValue, and the NPC recovery reply goes to
		// NPCRecoverHPOrMP.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ACTIVE_VALUE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_NPC_RECOVER, null);
		// Map change goes to OnChangeMap and role death goes to OnDie.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_CHANGEMAP, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_ROLE_DIE, null);
		// The bubble reply goes to QiPao and the treasure-map task reply goes to Repose_BaotuTask.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_QIPAO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BAOTU_TASK, null);
		// Bulletins come either as a batch (List<BulletinMsgData>, OnBatchListBulletinMsg) or one
		// at a time (BulletinMsgData, OnBatchBulletinMsg). The clear reply has no listener in
		// Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_BATCH_BULLETINMSG, typeof(List<BulletinMsgData>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_BULLETINMSG, typeof(BulletinMsgData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BULLETIN_CLEAR, null);
		// Action change returns ActionClientData (RespondChangeAction), and the battle camp state
		// returns ChangCampSate (RefreshBATTLECAMPSTATE).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CHANGE_ACTION, typeof(ActionClientData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_QUERY_BATTLECAMPSTATE, typeof(ChangCampSate));
		// Wing up-star and upgrade carry no payload types. Wing on-off returns WingToClientData
		// and wing info returns WingData. All four go to their own Repose_ handler.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_WING_UPSTAR, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_WING_UPGRADE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_WING_OFFON, typeof(WingToClientData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_WING_INFO, typeof(WingData));
		// New tasks arrive as TaskData (Response_NewTask). Updates, kill-monster limits,
		// completion and abandonment have no payload types and go to R_TaskUpdate,
		// R_TaskLimitKillMonsterUpdate, R_CompleteTask and R_AbandonTask.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_NEWTASK, typeof(TaskData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_TASKUPDATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_TASK_LIMIT_KILLMONSTER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_COMPLETETASK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ABANDONTASK, null);
		// Freight tasks use two types: FreightTaskSaveClientData for receiving and updating, and
		// FirmOrderClientData for getting the task and for ordering.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RECEIVE_FREIGHTTASK, typeof(FreightTaskSaveClientData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GET_FREIGHTTASK, typeof(FirmOrderClientData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FREIGHT_ORDER, typeof(FirmOrderClientData));
		// The submit and help replies have no listener in Init. Finishing goes to
		// Response_FreightTaskFinish.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FREIGHT_SUBMIT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FREIGHTTASK_FINISH, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FREIGHT_HELP, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_UPDATE_FREIGHTDATA, typeof(FreightTaskSaveClientData));
		// Freight abandon comes from TCPServerCmds and has no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_FREIGHTTASK_ABANDON, null);
		// The YTL task codes are get, info (TransTaskData), enter copy and update, and each has
		// its own R_ handler.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GET_YTLTASK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_YTLTASK_INFO, typeof(TransTaskData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_YTL_ENTERCOPY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_YTLTASK_UPDATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_BOSS_REFRESH, null);
		// Boss state has no listener, while the three boss refresh notices around it share
		// RefreshMonsterInfo.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_BOSS_STATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_WORLDBOSS_REFRESH, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_FIELDBOSS_REFRESH, null);
		// Cutting stone returns CutStoneClientData (Respone_CutStone). Boss teleport goes to
		// OnBossTelesport.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CUTSTONE, typeof(CutStoneClientData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BOSS_TELEPORT, null);

		//科举答题
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PROVINCIAL, typeof(ExamProvincialData));
		// The provincial answer reply has no listener in Init. The exam start (ExamProvincialData)
		// and end replies go to Response_OnProvincial and OnProvincialEnd.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PROVINCIAL_ANSWER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PROVINCIAL_END, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PLACE_CHANCE, null);
		// Palace exam questions use ExamNationalData (Response_OnPalacel). The palace answer and
		// its typed result (ExamNationalAnswerData) have no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PALACE, typeof(ExamNationalData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PALACE_ANSWER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PALACE_ANSWER_RESULT, typeof(ExamNationalAnswerData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PALACE_END, null);
		// The team-leader and team-member notices have listeners (OnTeamLeaderNotify,
		// OnTeamMemberNotify), but their answer codes do not.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_TEAMLEADER_NOTIFY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_TEAMLEADER_ANSWER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_TEAMMEMBER_NOTIFY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_TEAMMEMBER_ANSWER, null);
		// The prepare notice, place type, place question, item result, get-answer and reward codes
		// each go to their own exam handler.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PREPARE_NOTIFY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PLACE_TYPE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_PLACE_QUESTION, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_ITEM_ANSWER_RESULT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_GET_ANSWER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXAM_GET_REWARD, null);

		// Renascence uses EquipProAgileRenascence and substitution uses UpdataGoodsData. The fabao
		// refine replies further down use the same two types, so a change to either type reaches
		// both the equipment and the fabao handlers.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PROPERTY_EQUIP_RENASCENCE, typeof(EquipProAgileRenascence));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PROPERTY_EQUIP_SUBSTITUTE, typeof(UpdataGoodsData));
		// Replace returns EquipProAgileReplace (OnPropertyEquipReplaceVocabulary). Clear has no
		// listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PROPERTY_EQUIP_REPLACE, typeof(EquipProAgileReplace));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PROPERTY_EQUIP_CLEAR, null);
		// Equipment changes arrive as List<GoodsData> and go to OnEquipChange.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_EQUIP_CHANGE, typeof(List<GoodsData>));
		// The forge's strengthen swap answer (text fields), which its swap page listens for.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_EQUIPMENT_TRANSFROM, null);
		// Forge, price, zhuijia and merge replies have no payload types, and base property sync
		// uses EquipBaseInfoSync. Each has its own handler in the equipment listener block.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EQUIP_FORGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EQUIP_PRICE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EQUIP_ZHUIJIA, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EQUIP_BASEPROPERTY, typeof(EquipBaseInfoSync));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MERGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_YUEKA_DATA, typeof(YueKaData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_YUEKA_AWARD, typeof(YueKaData));
		// The month-card date reply is a separate code with no payload type and its own handler,
		// GetYueKaDate.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_YUEKA_DATE, null);
		// Daily sign data uses DailySignData (SignInEachDayData). The sign award and re-sign
		// replies have no types and go to GetAwardSignInEach and GetReSignInEachAward.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DAILYSIGN_DATA, typeof(DailySignData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DAILYSIGN_AWARD, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DAILYSIGN_RESIGN, null);
		// The level-up award goes to GetReLeveUpAward and time sync goes to GetSYNCTime.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_LEVELUP_AWARD, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SYNCTIME, null);
		// Online awards use OnlineTimeRetData (GetOnLineAward). The week award and its day index
		// have no types and have separate handlers.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ONLINE_AWARD, typeof(OnlineTimeRetData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_WEEK_AWARD, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_WEEK_AWARD_DAYINDEX, null);
		// Double experience data uses DoubleExpData (GetDoubleExpData). The return and switch-time
		// replies go to GetDoubleExpReturn and GetSwitchTime.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DOUBLEEXP_DATA, typeof(DoubleExpData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DOUBLEEXP_RETURN, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DOUBLEEXP_SWITCHTIME, null);
		// NPC state has no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_NPC_STATE, null);
		// Wealth boss data is a List<NPCRole> (RefreshCaiFuBossData), while a new NPC notice is a
		// single NPCRole (SetNewNpc). NPC deletion goes to SetDelNpc.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CAIFUBOSS_DATA, typeof(List<NPCRole>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CAIFUBOSS_BACK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_NEWNPC, typeof(NPCRole));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_DELNPC, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CAIFUBOSS_UPDATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CAIFUBOSS_TEAMNAME, null);
		// The PK mode, role name, attack-back and role break notices go to their GetBack handlers,
		// and PK value change goes to CallPkValueChange.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_PKMODE_CHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_ROLENAME_CHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_ATTACKBACK_CHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_ROLE_BREAK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_PKVALUECHANGE, null);
		// The CDK award goes to GetCDKAward. Goods limits use GoodsLimitData and go to
		// ModLimitValue.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CDK_AWARD, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_GOODS_LIMIT, typeof(GoodsLimitData));
		// The recharge award query, claim and feedback replies go to Response_RechargeAwardQuery,
		// Response_RechargeAwardLingqu and Response_RechargeAwardFeedback.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RECHARGEAWARD_QUERY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RECHARGEAWARD_LINGQU, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RECHARGEAWARD_FEEDBACK, null);

		//刷新红包数据
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REDPACKETCELL, typeof(RedPacketOnlineInfoSimple));
		// Online red packets use RedPacketOnce, exchange results use RedPacketSendResult and
		// history uses RedPacketHistory. The exchange-pack reply carries no type and goes to
		// OnGetRedPacketAward.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REDONLINE, typeof(RedPacketOnce));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REDEXCHANGEPACK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REDEXCHANGERESULT, typeof(RedPacketSendResult));
		//更新红包
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REDUPDATE, typeof(RedPacket));
		// The add and update replies both carry RedPacket but go to different handlers.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REDADD, typeof(RedPacket));

		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REDHISTROY, typeof(RedPacketHistory));
		// The payload registered for this code is RedPacket, and its listener is
		// RefreshRedPacketOver.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_SETSERVERTASKVARIBLE, typeof(RedPacket));
		// Adding a skill goes to OnAddSkillRespond. RESPONSECMD_SPR_RELIVE on the next line has no
		// listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ADD_SKILL, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_RELIVE, null);

		// Skill bar replacement returns ReplaceSkillEquipToClient (OnSkillEquipmentRespond).
		// Unlocking has no type (OnSkillUnlockRespond).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_REPLACE_SKILLBAR, typeof(ReplaceSkillEquipToClient));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SKILL_UNLOCK, null);

		// The sealed-book handlers do not mirror the code names. The list reply goes to
		// OnSkillUnderstandRespond, list-done to OnUseSealedBookRespond, one pushed book to
		// OnBuyAndUseSealedBOOK and the book-name push (List<GoodsData>) to
		// OnResetBookCaseRespond.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_OPENSEALEDBOOKLIST, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.GET_SEALED_BOOK_LIST_DONE, typeof(OpenSealedBookData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PUSH_ONE_BOOK, typeof(OpenSealedBookData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PUSH_ONE_BOOK_KU_NAME, typeof(List<GoodsData>));
		// Bookcase reset and single reset have their own types and go to OnOperationCaseRespond
		// and OnOperationCaseSingleRespond. Sub-book goods arrive as List<ChangeBookPackGoods>
		// (ResponseSubBookPackGoods).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BOOKCASE_RESET, typeof(RespBookCaseOpearData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BOOKCASE_SINGLERESET, typeof(RespBookCaseSingOpearData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.AXRESPENSE_SUB_BOOK_GOODS, typeof(List<ChangeBookPackGoods>));

		// Friend modification goes to ModifyFriend_Result. Friend groups arrive as
		// List<FriendGroupingData> (R_GetFriendsGroups).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MODIFYFRIEND, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_UPDATE_CRLD, typeof(List<FriendGroupingData>));

		// Search results are a List<RecommendFriendData> (SEARCH_FRIEND_Result), and
		// recommendations are a RecommendFriendList (RECOMMEND_FRIEND_Result).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_LISTRECOMMON, typeof(List<RecommendFriendData>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_RECOMMONFRIEND, typeof(RecommendFriendList));
		
		// The list-info reply carries no type and goes to HANDLE_APPLY_FRIEND_Result. The
		// add-or-delete notice uses ApplyFriendDataAddOrDel (NotifyAPPLY_FRIENDLIST).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_LIST_INFO, null);
		//添加 名单
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_APPLYFRIENDADDDEL, typeof(ApplyFriendDataAddOrDel));

		
		// A state update carries one FriendData (FriendStateUpdate), the same element type as the
		// full friend list reply near the top.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.FRIEND_STATEUPDATE, typeof(FriendData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.FRIENDVALUE_NOTICE   , typeof(NoticeFriendValue));


		// Other role info uses StreamRoleDataToClient (Response_OtherRoleInfo). The import variant
		// uses RoleDataSelect (Response_OtherRoleInfoImport), the element type of the role list.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_OTHERROLEINFO, typeof(StreamRoleDataToClient));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_OTHERROLEINFOIMPORT, typeof(RoleDataSelect));

		//工会问答
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_NotifyGuildAnswerStart, null);
		// All the guild and world answer codes carry no payload type, and each has its own handler
		// in the question block of the listener section.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GetGuildAnswerProblem, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SetGuildAnswer, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_AnswerGuildProblem, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GetWorldAnswerProblem, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SetWorldAnswer, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_AnswerWorldProblem, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_NotifyAnswerSubject, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ToBeAnswerSubject, null);

		//单线程地图更换线路
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_REQUESTMAPLINE, typeof(List<ClientLineData>));
		// Map lines arrive as List<ClientLineData> (Response_GetMapLineData). Channel change and
		// channel-not-enough go to Response_ChangeLine and Response_LineNotify.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CHANGECHANNEL, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CHANNELNOTENOUGH, null);
		// Seal id change uses BreakThroughLevelResData and goes to ResponseSealIDChange.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.AXRESPONS_SEAL_ID_CHANGE, typeof(BreakThroughLevelResData));

		//每日登陆活动
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DAILY_LOGIN_BUY, typeof(FundData));
		// Buying and claiming both use FundData and are handled by Response_BuyFund and
		// Response_GetFundPriz.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DAILY_LOGIN_GETPRIZE, typeof(FundData));
		// Among the red-answer codes, state, member count and replay have no type. The question
		// uses AnswerQuestInfo, the result uses SettleRedAnswer and the settlement uses
		// FinishRedAnswer, and each code has its own Response_ handler.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_RB_STATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_RB_NUM, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_RB_QUESTION, typeof(AnswerQuestInfo));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_RB_REQUESTION, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_RB_RESULT, typeof(SettleRedAnswer));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_RB_SETTLE, typeof(FinishRedAnswer));
		// Blank and the two exchange replies go to Response_RedPacketChange,
		// Response_ExchangeQuestionRMB and Response_ExchangeQuestionDiamond.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_RB_BLANK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_RB_EXCHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SPRITE_RB_EXCHANGE_DIAMOND, null);
		// Level and combat power changes go to R_LevelChange and R_ZhanliChange. The role
		// attribute change notice has no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_LEVELCHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_ZHANLICHANGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_ROLE_ATTR_CHANGE, null);
		// Map info and monster info replies go to RefreshMapInfo and RefreshMonsterInfo.
		// Abandoning the trans task goes to R_AbandonTransTask.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MAPINFO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_MONSTERINFO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ABANDON_TRANSTASK, null);

		// The daily task condition uses DailyTaskClientData (CallBackDailyTaskMeet) and channel
		// fight uses FightMessage (CHANNELFIGHT_NOTIFY). The team star notice, a
		// List<NotifyTeamRoleData>, has no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CMD_SPR_DAILYTASK_MEET_CONDITION, typeof(DailyTaskClientData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_CHANNELFIGHT_NOTIFY, typeof(FightMessage));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYTEAMFBSTAR, typeof(List<NotifyTeamRoleData>));

		//结婚（第二关系系统的婚恋系统） 
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SECONDEVELATION_MARRY, null);
		// Cancel marry goes to R_CanelEngaged and friend value goes to R_FriendValue, alongside
		// the marry reply above, which goes to R_Engaged.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SECONDEVELATION_CANCELMARRY, null);
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FRIENDVALUE   , null);

		// Only three space codes get listeners in Init: recent visitors (Res_SpaceData), index
		// info (Res_SpaceOpen) and date status (Res_FlowerEffect). Recent visitors and index info
		// share SpaceDataToClient.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_RECENTVISITORS, typeof(SpaceDataToClient));//最近访客
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_SPACESTREAM, typeof(SpaceStreamToClientData));//好友状态更新推送
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_GETCOMMLIST, typeof(SpaceCommentListToClient));//空间留言列表
		// SpaceMoodListToClient is shared by this mood list, RESPONECMD_SPR_MY_SPACEMESSAGE_OUT
		// and the TCPServerCmds hot-spot code.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_GETMOODLIST, typeof(SpaceMoodListToClient));//空间心情列表
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_PUSHMOOD, typeof(SpaceMoodToClient));//空间心情推送
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_FLOWERCOUNT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_PUSHCOMM, typeof(SpaceCommentToClient));//空间留言消息
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_REPLYCOMM, null);//空间离言回复
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_INDEXINFO, typeof(SpaceDataToClient));//下载空间数据
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_BUZZVISIT, null);//推送留言等未读消息
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_REQUESTCOMMENT, typeof(RecentVisitData));//线下最近访客
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_MODIFYCOMM, null);//已经查看过留言
		// Flower records use FlowerRecordData. The you-record and someone-record replies carry no
		// type.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_FLOWER_RECORD, typeof(FlowerRecordData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_FLOWER_RECORD_YOU, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_SOMEONE_RECORD, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_CHANE_DOVE, null);//设置信件限制
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_SPACEMESSAGE, typeof(SpaceLeavMessClientData));//接收空间留言板上线的信息
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_SPACEMESSAGE_OUT, typeof(PubSpaceLeavMessClientData));//接收空间留言板线下
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_MY_SPACEMESSAGE, null);//接收空间留言板请求
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_MY_SPACEMESSAGE_OUT, typeof(SpaceMoodListToClient));//接收空间留言板请求线下
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_REQUESTCHUXING, typeof(ShowSolicitudeClientData));//接收空间留言板请求出行状态
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_MODIFYACTSTATUS_PUSH, null);//接收别人修改出行状态
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_SPACENEWS, typeof(SpaceNewsClientData));//推送资讯
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONECMD_SPR_DATESTATUSREQUEST, null);
		// The space's other answers, which the space view listens for: result codes and ids as text fields, the hot spots a mood list.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SPACE_REMOVEMOOD, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SPACE_REMOVECOMMENT, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SPACE_PLACEMENTGIFT, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SPACE_REMOVELEAVINGMESSAGE, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SPACE_FABULOUS, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SPACE_REMOVEFABULOUS, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GETSPACE_HOTSPOT, typeof(SpaceMoodListToClient));
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SPACE_REMOVESHOWSOLICITUDE, null);
		
		// Relationship notices use RelationshipRetData and go to Response_Relation. The
		// engagement, divorce and intimacy codes after it get no AddServerMsgListener call in
		// Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_RELATIONSHIP, typeof(RelationshipRetData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_APPLY_ENGAGED, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FORCE_DIVORCE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_APPLY_CANCEL_ENGAGED, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DEAL_ENGGED, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SINGEL_INTIMACY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SWORNBROTHER_BUILD, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTY_SWORNBROTHER_BUILD, null);
		// Sworn data uses SwornBrotherData, member names use SwornBrotherMemberNameData and online
		// state uses SwornBrotherOnlineData. None of the sworn codes in this run gets an
		// AddServerMsgListener call in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_SWORNBROTHER_DATA, typeof(SwornBrotherData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SWORNBROTHER_LEAVEWORD, null);
		//查询结拜兄弟名字
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_QUERYSWORNBROTHER, typeof(SwornBrotherMemberNameData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SWORNBROTHER_REMOVE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYSWORNBROTHERVALUE, typeof(SwornBrotherOnlineData));

		// The spirit info reply has no type and no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SPIRITINFO  , null);
		
		//生活技能
		LifeSkillManager.RegisterServerMsgType();

		// The LaBa state manager adds its messages here. RESPONSE_PACK_PUSH_EXP is registered just
		// after it, with LaPaExpData as the payload.
		LaBaStateManager.AddServerMsg();
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PACK_PUSH_EXP,typeof(LaPaExpData));

		// The two shanhetu codes go to Res_NOTICE_USESHANHETU and Res_USESHANHETU. Matching tasks
		// use MatchOpenData and MatchUpdateData.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_USESHANHETU, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_USESHANHETU_SINGLE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_OPENMATCHINGTASK, typeof(MatchOpenData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_NOTIFY_MATCHINGTASK, typeof(MatchUpdateData));
		// The function trailer and the two lucky exchange codes go to R_FunctionTrailer,
		// R_ExchangeLucky and R_ExchangeLuckyInfo. The dijing codes go to CallBackAliveDijing and
		// CallBackAliveDijingLeader.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FUNCTION_TRAILER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXCHANGE_LUCKY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXCHANGE_LUCKY_INFO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ALIVE_DIJING, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ALIVE_DIJING_LEADER, null);

		//宝石 (打孔，镶嵌，卸载，升级，合成)
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_OPENHOLE, null);
		// The hole and jewel codes carry no type, except RESPONSECMD_MODIFYHOLE
		// (HolesDataToClient) and the jewel update (JewelDataToClient). Hole control is the only
		// one of them without a listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_INLAYHOLE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_UNLOADHOLE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_MODIFYHOLE, typeof(HolesDataToClient));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_LEVELUPJEWEL, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_HOLECONTROL, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SYNTHESIS, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_UPDATEJEWEL, typeof(JewelDataToClient));
		

		// The stone box notice and equipment information (EquipPropsDataProvisional) get no
		// listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYSTONEBOX, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EQUIPINFORMATION, typeof(EquipPropsDataProvisional));

		// Copy failure goes to copyFail.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_COPY_FAIL, null);

		//CRLD帮派战 卡魔池
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SIGNKAMOTRAP, null);
		// The kamotrap codes have no payload types, and all eight in this block get listeners in
		// Init. Most of those listeners are named for a world boss; for example, the exit reply
		// goes to response_EnRollWorldBoss.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CREATEORDELKAMOTRAP, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXITKAMOTRAP, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ENTERKAMOTRAP, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BROADWORLDBOSS, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ENDWORLDBOSS, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_UPDATECGKAY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PROGRESS_NOTIFY, null);

		//古战场
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BLACK_DRAGON_CANAPPLY, null);
		// The ancient battle field uses several types: List<PalaeoidApplyNotify> for applications,
		// PalaeoidBattleFieldAllot for sides, PalaeoidAddPoint for the start proto,
		// PalaeoidOccupyState for occupation and PalaeoidBattleFieldInfor for both info and end.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BLACK_DRAGON_APPLY, typeof(List<PalaeoidApplyNotify>));
		// Apply, cancel-apply, occupy, info and leave have no listener in Init. Every other code
		// in this block goes to an ancient-named handler.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BLACK_DRAGON_CANCELAPPLY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BLACK_DRAGON_BROADCAST, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BLACK_DRAGON_NOTIFYSIDE, typeof(PalaeoidBattleFieldAllot));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_START_BLACK_DRAGON, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_START_BLACK_DRAGON_POINT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_START_BLACK_DRAGON_PROTO, typeof(PalaeoidAddPoint));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BLACK_DRAGON_OCCUPY, typeof(PalaeoidOccupyState));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BLACK_DRAGON_FLIPCARD, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BLACK_DRAGON_INFO, typeof(PalaeoidBattleFieldInfor));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_END_BLACK_DRAGON, typeof(PalaeoidBattleFieldInfor));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BLACK_DRAGON_LEAVE, null);
		// The ancient battle's sign-up and double reward answers (text fields), which its views listen for.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_PALAEOID_APPLY_GOPALAEOID, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_PALAEOID_DOUBLEGIFT, null);

		// Share show and share done go to notifyShare and Response_ShareDone. Trans time back and
		// transform-to go to notifyTransBack and notifyTransTo.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYSHOW, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SHARED, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_TRANSTIMEBACK, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_TRANSFORMTO, typeof(TransfigurationClientData));
		// Monster switching uses MonsterTransfigurationData (MonsternotifyTransTo), and skill
		// change uses SkillEquipClientData (notifyReplaceSkill).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SWITCHMONSTERS, typeof(MonsterTransfigurationData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SKILLCHANGEPB, typeof(SkillEquipClientData));
		// Invite PvP and wuzuan xilian go to invitePVP and WuZuanXiLian.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_INVITEPVP, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_WUZUANXILIAN, null);
		// The gather, spy response, offline-exp and leave-fight codes each have a CallBack
		// handler. The plain spy code on the next line has none in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_TP_GATHER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SPY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SPY_RESPONSE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_B2R_ANSYOFFLINEEXP, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_LEAVEFIGHT_NOTIFY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.CONNECTION, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYAWARDID, null);
		// Recycle add, delete and buy go to CallBackRecycleAdd, CallBackRecycleDel and
		// CallBackRecycleBuy.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RECYCLE_ADD, typeof(List<GoodsData>));
		// Recycle deletions arrive as a list of long values, while additions arrive as full
		// GoodsData entries.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RECYCLE_DEL, typeof(List<long>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RECYCLE_BUY, null);
		// Seven-day info uses SevenDayInfo and the reward uses SevenDayTaskRewardReturn. The other
		// seven-day, icon and limit-rank codes carry no type and each has its own handler.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_7_DAY_INFO, typeof(SevenDayInfo));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_7_DAY_GET_REWARD, typeof(SevenDayTaskRewardReturn));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_7_DAY_GET_ACTIVITE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_7_DAY_SEND_NEW_INFO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_LIMIT_RANK_INFO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SET_7_DAY_INFO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SET_ICONMODEL_INFO, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_ICON_USE_MODEL, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_AUTO_RUN_NEXTDAY, null);
		// Guide step and finish both carry a single int.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GUIDE_STEP, typeof(int));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GUIDE_FINISH, typeof(int));
		// Pack binding goes to CallBackPackBinding, which is attached early in the listener
		// section next to the goods handlers.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PACK_BINDING, null);
		// Server activity uses GlobalActivityData and own activity data uses SelfActivityData. The
		// reward and point-info replies have no type.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SVR_GAME_ACTIVITY_RET, typeof(GlobalActivityData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_GET_MY_GAME_DATA_RET, typeof(SelfActivityData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_SEND_GAME_ACTIVITY_REWARD_RET, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_SET_POINTINFO, null);
		// The fabao market reuses the diamond market's list types, and only the query code gets a
		// listener (GetMarketGoodsFaBaoCallBack).
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FABAO_MARKET_GOODS, typeof(List<MarketGoodsData>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FABAO_MARKET_SHOP, typeof(List<ShopGoods>));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FABAO_MARKET_QUERY, typeof(List<MarketGoodsData>));
		// The gold market's other answers, which its trade, notice and sell pages listen for: result codes and pages as text fields, goods lists.
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_SELL_DIAMONDMARKET, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_MARKETCONCERNSGOODS, typeof(List<GoodsData>));
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GOLDMARKETGOODSNUM, typeof(List<ShopGoods>));
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GOLDMARKETGOODSDATA, typeof(List<MarketGoodsData>));
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GOLDMARKETBUY, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GOLDMARKET_INDEX, null);
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GET_PUBLICCITY_GOODSDATA, typeof(List<MarketGoodsData>));
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GOLDMARKETGOODSNUM_NEW, typeof(List<ShopGoods>));
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_GET_MARKET_GOODS_CITIAO, typeof(List<MarketGoodsData>));

		//法宝
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_MARTIAL_PROP_I, typeof(EquipProAgileRenascence));
		// Among the fabao refine replies, MARTIAL_PROP_B uses FabaoRefineDataRet, CHANGE uses
		// FabaoSetReplacePropResultData and CLEAR uses FabaoSetClearReplacePropData. The plain,
		// decompose and CJJN replies carry no type.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_MARTIAL_PROP_G, typeof(UpdataGoodsData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_MARTIAL_PROP_B, typeof(FabaoRefineDataRet));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_CHANGE, typeof(FabaoSetReplacePropResultData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_DECOMPOSE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_CJJN, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_CLEAR, typeof(FabaoSetClearReplacePropData));
		// Soul update goes to UpdatenCallSoulCountInRoleData. The refusion codes go to
		// Response_Induction, Response_Absorb, Response_RefiningSoul, Response_PutInSoul,
		// Response_LostSoulRepair and Response_HUOYULEIJIE.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_UPDATE_SOUL, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_UNSEALINSPECT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_INDUCTION, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_ABSORB, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_REFINING, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_CIRCULATION, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_LOSE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_HUOYULEIJIE, null);

		//结拜兄弟
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GRANT_SWORNBROTHER, null);
		// The sworn exchange carries one GoodsData (Response_RefreshDealItem). Grant, receive,
		// confirm and finish have no type.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_RECEIVE_SWORNBROTHER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_EXCHANGE_SWORNBROTHER, typeof(GoodsData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CONFIRM_SERWORNBROTHER, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_FINISH_SWORNBROTHER, null);
		// The night fight update goes to Response_SetSenceSlowDown and the history face change
		// goes to Response_SetCharacterFaceDir. The night fight state and change-face state codes
		// have no listener in Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.NOTIFY_SPR_UPDATENIGHTFIGHT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_NIGHTFIGHT_STATE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_UPDATEHISTORYCHANGEFACE, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CHANGEFACE_STATE, null);
		// For real-name verification, the prompt has no type and the result uses
		// RealNameVerifyResultData. Both handlers are attached after the logic-event
		// subscriptions.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.VERIFY_REAL_NAME, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_VERIFY_REAL_NAME, typeof(RealNameVerifyResultData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.ANSWER_RELETION_END, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_STARTSAHUA, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ACTIVATESAHUA, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_STOPSAHUA, null);

		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DIAMOND_PRIZE_INFO, typeof(DiamondPrizeInfoResData));
		// The diamond prize info and obtain replies are each registered with their payload type
		// directly before their listener.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DIAMOND_PRIZE_INFO, Response_DiamondResData);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_DIAMOND_PRIZE_OBTAIN, typeof(DiamondPrizeObtainResData));
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DIAMOND_PRIZE_OBTAIN, Response_DiamondObtainData);

		//钻石充值系统
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_OFFLINEEXPNOTIFY, null);
		// Most of the diamond consumption and daily recharge replies have their own ResData type,
		// and each goes to a CallBackSpr handler attached near the end of Init.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDLIST, typeof(DiamondConsumeListResData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDCONSUME, typeof(DiamondConsumeGetRewardResData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDCONSUMEMAININFO, typeof(DiamondConsumeMainInfoResData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDCONSUMEREDPOINT, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDRECHARGE_MAININFO, typeof(DailyRechargeMainInfoResData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDRECHARGE, typeof(DailyRechargeListResData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDRECHARGEGETREWARD, typeof(DailyRechargeGetRewardResData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_HEADONEEXPNOTIFY, null);
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDREDPOINT, null);
		// The welfare package list, buy and buy-notify codes use their own types and go to
		// GetWelfarePackageList, GetWelfarePackageBuy and GetWelfarePackageBuyNotify.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_WELFAREPACKAGELIST, typeof(WelfarePackgeDataListResData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_WELFAREPACKAGEBUY, typeof(WelfarePackgeDataBuyResData));
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_WELFAREPACKAGEBUYNOTIFY, typeof(WelfarePackgeDataBuyNotifyData));
		//品论推送
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_COMMENT_PUSH, typeof(UserCommentData));

		// The ROLECHANGENAME message is registered with RoleData as its payload, and its listener
		// is InitGame. The listener name comes from the handler and does not describe the message.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.ROLECHANGENAME, InitGame);
		// The listener for ROLEPARAMSCHANGETRIGGER is ROLEPARAMSCHANGE, named after a different
		// message code. The plain ROLEPARAMSCHANGE code has no listener wired in this method.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.ROLEPARAMSCHANGETRIGGER, ROLEPARAMSCHANGE);
		// Login and re-login replies share one handler. Both codes are registered with a null
		// payload type above, so the handler must accept either message in the same shape.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_LOGIN_VERIFY, LoginServerVerifyHandler);
		// This is the same handler as the line above. Changing the re-login payload type would
		// mean changing LoginServerVerifyHandler for both messages.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RELOGIN_VERIFY, LoginServerVerifyHandler);
		// In the listener section, most lines attach a static handler to a code whose payload type
		// was registered above. Game-server verify and role creation both carry no payload type.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GAMEVERIFY, GameServerVerifyHandler);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.ROLECREATED, RoleCreatedHandler);
		// These early handlers cover role, equipment and map replies. Names such as R_Relife and
		// WorldSetMonster do not match their codes, so rely on the code on each line.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_EXPCHANGE, ExpChange);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_RELIFE, R_Relife);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_SHOWINFO, WorldSetMonster);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_QUERYEQUIP, Response_GetAttribute);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFYMSG, Response_NotifyMSG);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.GOTOMAP_FUBEN, Response_GotToMap_Fuben);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYGETGOODSPACK, ResponseCMD_SPR_NOTIFYGETGOODSPACK);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_STORYCOPY_MAPINFO, Response_StoryCopyMpaInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_FOLLOW_TO_FUBEN, FollowToFuBen);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SHOP_DIAMOND_BUY, Response_ShopDiamondBuy);
		// The life-change notice, typed SpriteLifeChangeData, goes to onUpdateRoleData.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_LIFECHANGE, onUpdateRoleData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_CHAT, GameChatLogic.GetAChat);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_FRIENDCHAT, GameChatLogic.GetFriendAChat);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ONEKEY_ADD_DRESSTIME, GetOneKeyAddDressTiemCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GOODS_OPERATION, GoodsOperationCallback);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PACK_BINDING, CallBackPackBinding);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_OPERATE_OPENPART, OperateOpenPartCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RECALL_FABAO_SUCCESS, Response_ReplaceEquip);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_OPEN_EQUIP, Response_ReplaceFaBao);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ADD_DRESS_TIME, AddDRessTimeCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ADD_CLOSET_ITEM, AddClosetItemCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_UPDATE_DRESS, UpdateDressCallBack);
		// The nearby-players list goes to GetPeopleNearby, and equipment disintegration and
		// mending follow.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_LISTROLE, GetPeopleNearby);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PROPERTY_EQUIP_DISINTEGRATE, PROPERTY_EQUIP_DISINTEGRATE_CallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_MENDEQUIPMENT, MENDEQUIPMENT_CallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RESETBAG, ResetBagCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_EQUIPSTRONG, NOTIFYEQUIPSTRONG);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, AddGoodsCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_MOVEGOODS, MoveGoodsCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_TIMEBAG, EXTBAGNUMBYYUANBAO_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_NEWGOODSPACK, DiaoLuo);
		// Each money notice has its own handler, and none of these handlers is shared with another
		// code.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_MONEY1CHANGE, Respose_Money1Change);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_MONEY2CHANGE, Respose_Money2Change);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_MONEY3CHANGE, Respose_Money3Change);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_USERMONEYCHANGE, Respose_UserMoneyChange);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_LOLLIPOP_CHANGE, ResponseLollipopChange);

		//仓库
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_QUERY_WAREHOUSE, OPENWAREHOUSEResult);
		// The warehouse listeners follow the order of the warehouse registrations above.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SAVEITEM2WAREHOUSE, WAREHOUSEINPUTResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_FETCHITEMFROMWAREHOUSE, WAREHOUSEOUTPUTResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PURCHASEBOX, WAREHOUSEDEBLOCKINGResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_QUERYABOXITEM, WAREHOUSEFRESHINFORResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ARRANGE_ABOX, WAREHOUSETIDYResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ARRANGE_WHOLE_BOX, WAREHOUSEINFORMATION);

		//帮会
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_QUERYBANGHUI, QueryBanghuiResult);
		// All the guild codes registered above get a listener here except RESPONSE_BHAPPLY_HANDLE,
		// RESPONSE_BHAPPLY_CLEARALL and RESPONSE_ANSWERPROBLEM, and the last of these is wired
		// later.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BHBUILDING_OPENORLEVELUP, BHBUILDING_OPENORLEVELUP_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BHBUILDING_UPDATE, BHBUILDING_UPDATE_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BH_MONEY_UPDATE, BH_Money_Update_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_GUILDEVENTCALL, ZHANMENGSHIJIAN_DETAIL_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BHMEMBERDATALIST, GETBHMEMBERDATALIST_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_GUILDMEMBERCALL, UpdateMEMBERDATALIST_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BANGGONGCHANGE, BANGGONGCHANGE);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CREATEBANGHUI, CREATEBANGHUI_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_QUITFROM, QUITFROMBANGHUI_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BANGHUILIST, GETBANGHUILIST_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_ONEKEY_APPLY_BANGHUI, GuildOneKeyApplyResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_APPLYTOBANGHUI, APPLYTOBHMEMBER_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CHGBANGHUIINFO, CHGBANGHUIINFO_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BHAPPLY_LIST, BHAPPLY_LIST_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_UPDATEBHVERIFY, UPDATEBHVERIFY_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DONATEBGMONEY, DONATEBGMONEY_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GET_BHREWORD, GET_BHREWORD_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BUY_BHGOODS, BUY_BHGOODS_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BANGHUIXIULIAN, SpriteBangHuiXiuLian_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_YIJIANXIULIAN, SpriteBanghuiYiJianXiuLian_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DESTROYBANGHUI, DESTROYBANGHUI_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_REMOVEBHMEMBER, REMOVEBHMEMBER_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CHGBHMEMBERZHIWU, CHGBHMEMBERZHIWU_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_INVITETOBH, INVITEADDMEMBER_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_INVITETOBH_RESP, RESPONDADDMEMBER_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_INVITETOBH_NOTIFY, INVITEADDMEMBERNOTIFY);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PRESIDENTCHANGE, TRANSFERPRESIDENT_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BGLIMITERCLEAR, CLEARREQUESTLIST_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EVENTPUSH, SOCIETY_EVENTPUSH);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BHLEAVEWORD_UPDATE, UPDATEBANGHUIBULLETIN);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_BHSKILLLIST, SOCIETYSKILLCLOSEOROPEN);

		// These are the digging, gathering, kick and rank listeners. The quick-answer pair follows
		// with its S2CJDCard handlers.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_WABAO, R_Wabao);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CAIJI_START, R_CaijiStart);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CAIJI_END, R_CaijiEnd);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_KICK_REASON, KickReason);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_RANK_DATA, PaiHangBang);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_QUICK_ANSWER, S2CJDCard);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_QUICK_ANSWER_CHANGE_MAP, S2CJDCardRemain);
		// CMD_SPR_REALIVE is both the code and the name of its handler.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_REALIVE, CMD_SPR_REALIVE);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_USEGOODS, UseGoodsResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_QUICKEXAM_BACK_UPDATE, Response_QuickExamAnswer);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_CHANGEMAP, OnChangeMap);
		// Entering a copy and failing a copy go to EnterCopyReceive and copyFail, which are
		// attached on lines apart.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ENTER_COPY, EnterCopyReceive);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_ROLE_DIE, OnDie);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_COPY_FAIL, copyFail);
		// The diamond market take-down reply goes to OnCheck.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETDOWN, OnCheck);

		//任务
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_NEWTASK, Response_NewTask);
		// The task listeners cover the general task codes, freight and YTL.
		// RESPONSE_FREIGHT_ORDER, RESPONSE_FREIGHT_SUBMIT and RESPONSE_FREIGHT_HELP are registered
		// above but get no listener here.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_TASKUPDATE, R_TaskUpdate);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_TASK_LIMIT_KILLMONSTER, R_TaskLimitKillMonsterUpdate);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_COMPLETETASK, R_CompleteTask);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SUBMITGOODS, R_SubmitGoods);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.AXN_GET_DAILYTASK, R_DailyTaskData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ABANDONTASK, R_AbandonTask);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RECEIVE_FREIGHTTASK, Response_ReceiveFreightTask);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_UPDATE_FREIGHTDATA, Response_UpdateFreightData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GET_FREIGHTTASK, Response_GetFreightTaskData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_FREIGHTTASK_FINISH, Response_FreightTaskFinish);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GET_YTLTASK, R_GetYTLTask);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_YTLTASK_INFO, R_GetYTLTaskInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_YTL_ENTERCOPY, R_YTLEnterCopy);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_YTLTASK_UPDATE, R_YTLTaskUpdate);
		// Map info and monster info start the RefreshMonsterInfo group, which the boss notices
		// join.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_MAPINFO, RefreshMapInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_MONSTERINFO, RefreshMonsterInfo);
		// Three boss refresh notices and the monster info reply all go to RefreshMonsterInfo. All
		// four codes are registered with a null payload, so the handler receives them in the same
		// form.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_BOSS_REFRESH, RefreshMonsterInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_WORLDBOSS_REFRESH, RefreshMonsterInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_FIELDBOSS_REFRESH, RefreshMonsterInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CUTSTONE, Respone_CutStone);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BOSS_TELEPORT, OnBossTelesport);

		//师徒
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PSEARCH, Response_BaiShi);
		// The master listeners are wired after RESPONSECMD_SPR_M_PACCEPTPUSH, which got its
		// listener inside the registration block.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, Response_GetMasterAndPrenticData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PMODIFYWORD, Response_SubmitWantedAsMaster);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PLIST, Response_SubmitWantedAsStudent);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PEVALUATE, Response_MasterEvaluate);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PGIFTPUSH, Response_SendGiftType);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PCANCELMESTE, Response_AcceptDiscipleView);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PREQUEST, Response_AutoPushMaster);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PDISMISS, Response_FromMasterInvite);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PITASK, Response_GetTeacherTask);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PDISCIPLEMSG, Response_GetMasterTaskInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PNOTIFYTASK, Response_UpdateTeacherTask);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PNOTIFYTAKE, Response_NewTeacherTask);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PABANDON, R_RefreshMasterReliveTime);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PGIFT, Response_FirstAcceptDisciplePush);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PQUESTION, Response_MASTER_PRENTICE_QUESTION);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PSELECT, Response_MASTER_PRENTICE_SELECT);

		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_QUERY_BATTLECAMPSTATE, RefreshBATTLECAMPSTATE);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CHANGE_ACTION, RespondChangeAction);
		// This type is registered right next to its listener, so the pair is kept together here
		// instead of in the registration block above.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_CLICKNPC, typeof(NPCData));
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CLICKNPC, Response_OnClickNPC);
		// This is registered with a null payload and wired directly to R_PlayGame.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_PLAYGAME, null);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PLAYGAME, R_PlayGame);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_QIPAO, QiPao);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BAOTU_TASK, Repose_BaotuTask);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_BATCH_BULLETINMSG, OnBatchListBulletinMsg);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_BULLETINMSG, OnBatchBulletinMsg);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_WING_UPSTAR, Repose_WingUpStar);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_WING_UPGRADE, Repose_WingUpGrade);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_WING_OFFON, Repose_WingOffOn);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_WING_INFO, Repose_GetWingInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.ICON_BUFFER_DATA, Repose_RedDotNotify);

		//科举答题
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_PREPARE_NOTIFY, OnAnswerPrepareNotify);
		// The exam listeners begin with the prepare notice, ahead of the provincial and palace
		// codes.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_PROVINCIAL, Response_OnProvincial);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_PROVINCIAL_END, OnProvincialEnd);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_PALACE, Response_OnPalacel);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_PALACE_END, OnPalacelEndNotify);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_TEAMLEADER_NOTIFY, OnTeamLeaderNotify);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_TEAMMEMBER_NOTIFY, OnTeamMemberNotify);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_PLACE_CHANCE, OnGetPlaceChance);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_PLACE_TYPE, OnGetPlaceType);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_PLACE_QUESTION, OnGetPlaceTypequestion);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_ITEM_ANSWER_RESULT, OnGetItemAnswerResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_GET_ANSWER, R_GetAnswer);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXAM_GET_REWARD, R_ProvincialGetReward);

		//装备
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PROPERTY_EQUIP_RENASCENCE, OnPropertyEquipRenascece);
		// In this equipment block, renascence and substitution share their payload types with the
		// fabao refine codes.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PROPERTY_EQUIP_SUBSTITUTE, OnPropertyEquipSubstitute);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PROPERTY_EQUIP_REPLACE, OnPropertyEquipReplaceVocabulary);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_EQUIP_CHANGE, OnEquipChange);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EQUIP_FORGE, OnEquipForge);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EQUIP_PRICE, OnPriceGot);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EQUIP_ZHUIJIA, OnZhuijiaResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EQUIP_BASEPROPERTY, OnBasePropertyResult);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_MERGE, OnMergeResult);

		//月卡 签到 在线奖励
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_YUEKA_DATA, MonthCardData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_YUEKA_DATE, GetYueKaDate);
		// The month-card data and award replies share MonthCardData. Both are registered with
		// YueKaData, so they must keep the same payload type.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_YUEKA_AWARD, MonthCardData);
		// The sign-in, level-up, time sync, online, weekly and double-experience listeners each
		// take one code.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DAILYSIGN_DATA, SignInEachDayData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DAILYSIGN_AWARD, GetAwardSignInEach);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DAILYSIGN_RESIGN, GetReSignInEachAward);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_LEVELUP_AWARD, GetReLeveUpAward);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SYNCTIME, GetSYNCTime);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ONLINE_AWARD, GetOnLineAward);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_WEEK_AWARD, GetOnWeekAward);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_WEEK_AWARD_DAYINDEX, GetOnWeekAwardDayIndex);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DOUBLEEXP_DATA, GetDoubleExpData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DOUBLEEXP_RETURN, GetDoubleExpReturn);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DOUBLEEXP_SWITCHTIME, GetSwitchTime);

		// These are the wealth boss data and NPC add and delete listeners. The back handler is
		// shared with the update reply.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CAIFUBOSS_DATA, RefreshCaiFuBossData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CAIFUBOSS_BACK, GetBackCaiFuBoss);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_NEWNPC, SetNewNpc);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_DELNPC, SetDelNpc);
		// The update reply reuses the handler for RESPONSE_CAIFUBOSS_BACK. Both are registered
		// with a null payload.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CAIFUBOSS_UPDATE, GetBackCaiFuBoss);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_PKMODE_CHANGE, GetBackPkModeChange);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_ROLENAME_CHANGE, GetBackRoleNameChange);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_ATTACKBACK_CHANGE, GetBackAttackBackChange);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CAIFUBOSS_TEAMNAME, GetBackCaiFuBossTeamName);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_ROLE_BREAK, GetBackRoleBreak);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_PKVALUECHANGE, CallPkValueChange);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CDK_AWARD, GetCDKAward);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_GOODS_LIMIT, ModLimitValue);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_PKVALUECHANGE, CallPkValueChange);
		// The box mall open reply, typed List<MarketGoodsData>, goes to GetAllNOticeItemsBack.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_BOX_MALL_OPEN, GetAllNOticeItemsBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SOLO_LEADER_GIFT, SendSoloLeaderGiftCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SOLO_LEADER_GIFT_BACK, SendSoloLeaderGiftBackCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SOLO_AWARD_PACK_OPEN, LeaderOpenSoloAwardPackCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RECHARGEAWARD_QUERY, Response_RechargeAwardQuery);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RECHARGEAWARD_LINGQU, Response_RechargeAwardLingqu);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RECHARGEAWARD_FEEDBACK, Response_RechargeAwardFeedback);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.AXNOTIFY_BUFFERDATA, Response_BufferDataRefresh);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.AXNOTIFY_DELBUFFER, Response_BufferDataRemove);

		//竞技场
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_JINGJIDETAIL, JINGJI_DETAIL_Result);
		// In the arena listeners, the two codes registered with typeof(int), request-challenge and
		// remove-CD, go to JINGJI_REQUEST_CHALLENGE_Result and JINGJICHANG_REMOVE_CD_Result.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_JINGJISETREQUESTCHALLENGE, JINGJI_REQUEST_CHALLENGE_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_JC_BUYNYMBER, ARENA_BUYNYMBER_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_JINGJISETREMOVE, JINGJICHANG_REMOVE_CD_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_JINGJISTART_NOTIFY, JINGJI_NOTIFY_START_Result);
		// The loading notice, typed FakeRoleData, goes to NEWFAKEROLE_Result.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_LOADING_NOTIFY, NEWFAKEROLE_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_RESPONSECMD_SPR_RETURNJINGJICHANG_NOTIFY, S2CCMD_SPR_JINGJICHANG_LEAVE);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_JINGJIEND_NOTIFY, JINGJI_CHALLENGE_END_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_JINGJICHANGINFO, JINGJI_CHALLENGEINFO_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_ARENAINTEGRALNUM_NOTIFY, NOTIFY_ARENAINTEGRALNUM_Result);
		// The arena buy-number reply is handled by REQUEST_ARENARANKLIST_Result, and its payload
		// is ArenaRequestItem.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_ARENA_BUYNYMBER, REQUEST_ARENARANKLIST_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_ARENA_REPLACESKILL, ARENA_REPLACESKILL_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GET_OTHER_JINGJICHANG_INFOR, GetJingJiChangInfo);
		// The handler name does not describe the arena play-self message.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_ARENA_PLAYSELF, EnterOtherBangHui);

		// The level and combat-power listeners come first, then the goods-pack handlers that carry
		// the names of their codes.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_LEVELCHANGE, R_LevelChange);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_ZHANLICHANGE, R_ZhanliChange);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_DELGOODSPACK, CMD_SPR_DELGOODSPACK);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_CLICKONGOODSPACK, CMD_SPR_CLICKONGOODSPACK);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CHOOSE_MODE, ResponseChooseMode);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_NPC_RECOVER, NPCRecoverHPOrMP);
		// GetRoleInfo receives RESPONSE_ROLEINFO, which is registered with RoleData4Selector.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ROLEINFO, GetRoleInfo);

		//技能 天书
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ADD_SKILL, OnAddSkillRespond);
		// The skill and sealed book listeners follow the same order as their registrations.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_REPLACE_SKILLBAR, OnSkillEquipmentRespond);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SKILL_UNLOCK, OnSkillUnlockRespond);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_OPENSEALEDBOOKLIST, OnSkillUnderstandRespond);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.GET_SEALED_BOOK_LIST_DONE, OnUseSealedBookRespond);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PUSH_ONE_BOOK, OnBuyAndUseSealedBOOK);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PUSH_ONE_BOOK_KU_NAME, OnResetBookCaseRespond);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BOOKCASE_RESET, OnOperationCaseRespond);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BOOKCASE_SINGLERESET, OnOperationCaseSingleRespond);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.AXRESPENSE_SUB_BOOK_GOODS, ResponseSubBookPackGoods);

		// The mount ride and expire handlers carry the names of their codes. The mount data and
		// mount list codes have typed payloads but no listener in Init.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_MOUNTRIDE, CMD_SPR_MOUNTRIDE);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_MOUNTEXPIRE_NOTIFY, CMD_SPR_MOUNTEXPIRE_NOTIFY);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ABANDON_TRANSTASK, R_AbandonTransTask);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_DAILYTASK_MEET_CONDITION, CallBackDailyTaskMeet);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_CHANNELFIGHT_NOTIFY, CHANNELFIGHT_NOTIFY);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ALIVE_DIJING, CallBackAliveDijing);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ALIVE_DIJING_LEADER, CallBackAliveDijingLeader);

		//宝石
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_OPENHOLE, StoneBack_OpenHole);
		// These are the stone listeners, and the hole-control code gets none.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_INLAYHOLE, StoneBack_InlayStone);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_UNLOADHOLE, StoneBack_UnLoadStone);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_MODIFYHOLE, StoneBack_ModStone);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_LEVELUPJEWEL, StoneBack_StoneLevelUp);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_SYNTHESIS, StoneBack_StoneSynthesis);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_UPDATEJEWEL, StoneBack_UpdateStone);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ACTIVE_VALUE, Res_activeValue);

		//钻石交易所
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETPUBLISHCALLBACK, GetGoldMarketQueryShopInfoCallBack);
		// These are the diamond market listeners, and the fabao market query is wired in the same
		// block.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYGOODSDATA, GetGoldMarketGoodsDataCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_FABAO_MARKET_QUERY, GetMarketGoodsFaBaoCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETUPDATEONEGOODS, GetGoldMarketAllShelvesCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYSHOPINFO, GetShopGoldDataCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_REQUESTBAITANLIST, GetBaiTanLogCallBack);
		// The gold market buy reply, registered with a null payload, goes to
		// GetGoldMarkeToperateCallBack.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_SHOP_GOLDBUY, GetGoldMarkeToperateCallBack);

		//好友
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_MODIFYFRIEND, ModifyFriend_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_OTHERROLEINFO, Response_OtherRoleInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_OTHERROLEINFOIMPORT, Response_OtherRoleInfoImport);

		//红包
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_REDPACKETCELL, GetAllRedPacketData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_REDONLINE, OnGetRedPacketSystemInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_REDEXCHANGEPACK, OnGetRedPacketAward);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_REDEXCHANGERESULT, OnSendRedPacketCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_REDUPDATE, GetRefreshRedPacketData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_REDADD, GetLocalRefreshRedPacket);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_REDHISTROY, GetRedPacketHistory);
		// This is the handler for CMD_SPR_SETSERVERTASKVARIBLE, which is registered above with the
		// RedPacket payload.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CMD_SPR_SETSERVERTASKVARIBLE, RefreshRedPacketOver);

		// The friend listeners come first, followed by the marriage and friend-value replies.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GETFRIENDS, R_GetFriends);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_UPDATE_CRLD, R_GetFriendsGroups);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_LISTRECOMMON, SEARCH_FRIEND_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_RECOMMONFRIEND, RECOMMEND_FRIEND_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_LIST_INFO, HANDLE_APPLY_FRIEND_Result);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_APPLYFRIENDADDDEL, NotifyAPPLY_FRIENDLIST);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.FRIEND_STATEUPDATE, FriendStateUpdate);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.FRIENDVALUE_NOTICE, FRIENDVALUE_NOTICE);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SECONDEVELATION_MARRY, R_Engaged);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SECONDEVELATION_CANCELMARRY, R_CanelEngaged);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_FRIENDVALUE, R_FriendValue);

		//空间
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONECMD_SPR_RECENTVISITORS, Res_SpaceData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONECMD_SPR_INDEXINFO, Res_SpaceOpen);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONECMD_SPR_DATESTATUSREQUEST, Res_FlowerEffect);

		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_FUNCTION_TRAILER, R_FunctionTrailer);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXCHANGE_LUCKY, R_ExchangeLucky);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXCHANGE_LUCKY_INFO, R_ExchangeLuckyInfo);
		// The type is registered here among listeners, before OnEntertaskfuben is attached in the
		// pet block below.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_ENTER_TASKFUBEN, null);

		//宠物
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SELECT, UpdateCurrentSelectPetData);
		// These are the pet listeners, with the task-fuben listener placed among them.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_LIST, UpdateRolePetListCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_LEVELUP, UpdateRolePetCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_FIGHT, PetFightCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_RELAX, PetRelaxCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_STANDBY, PetStandbyCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_STANDBY_PUSH, PetStandbyPushCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_NEWNAME, PetNewNameCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_CHANGENAME, PetChangeNameCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_ATTR_CHANGE, PetExpHuoliLifeTiliCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_CAN_SPRING, PetCanSpringCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_DATA, PetSpringDataCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_PUSH, PetSpringPushCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_ACCEPT_INVITE, AcceptInviteSpringCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_INVITE, InviteSpringCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_INTERRUPT, PetSpringInterrupted);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ENTER_TASKFUBEN, OnEntertaskfuben);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_EGG_SPRING_TIME, PetEggSpringTimePush);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_CHOOSE, ChooseSpringPetCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_CANCEL_CHOOSE, CancleChooseCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_START, SpringStartCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_CONFIRM, MakeSurePetSpringCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SPRING_AWARD, AcceptSpringAwardCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_OTHER_PET_INFO, Response_OtherPetInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_DIE, OnPetDie);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_ACTION, OnPetActionCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_ADD_GRID, AddPetGridCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_DROP, PetDropCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_RESET_APT, PetResetAptCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SET_APT, PetSetAptCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_ADD_COMPREHEN, PetAddComprehenCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_ADD_CULTIVATION, PetAddCultivationCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_INFO, PetInfoCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SKILL_LEARN, PetSkillStudy);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SKILL_UPLEVEL, PetSkillUpLevel);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SKILL_TRANSFER, PetSkillTransfer);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_SKILL_LOOK, PetSkillLook);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_BUBBLE, PetBubbleCreateCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_CHOOSE, PetChooseCallBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_LEVELUP_ALLGRID, PetLevelUpAllGrid);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_QUALITY_ALLGRID, PetQualityAllGrid);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SET_QUICKITEM, SetQuickItem);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PET_GAIN, GainPetCallBack);

		//回收
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RECYCLE_ADD, CallBackRecycleAdd);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RECYCLE_DEL, CallBackRecycleDel);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RECYCLE_BUY, CallBackRecycleBuy);

		// Team, team-work and sworn-brother listeners are wired by their managers, not listed in
		// this method.
		TeamManager.RigisterServerMsg();
		// This pairs with TeamWorkManager.RegisterServerMsg in the team registration block, so
		// that manager's types are registered before this call.
		TeamWorkManager.AddServerMsg();
		// This manager listener call has no registration counterpart among the manager calls in
		// Init. The sworn codes are registered directly above.
		SwornManager.AddServerMsgListener();

		//CRLD帮派战 卡魔池 创建/删除
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CREATEORDELKAMOTRAP, notifyOpenWorldBoss);
        //CRLD帮派战 卡魔池 进入
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ENTERKAMOTRAP, response_EnterWorldBoss);
        //CRLD帮派战 卡魔池 离开
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXITKAMOTRAP, response_EnRollWorldBoss);
        //CRLD帮派战 卡魔池 开始
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BROADWORLDBOSS, notifyStartWorldBoss);
        //CRLD帮派战 卡魔池 结束
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ENDWORLDBOSS, notifyEndTimeWorldBoss);
        //CRLD帮派战 卡魔池 签到
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SIGNKAMOTRAP, response_SignWorldBoss);
        //更新卡门池钥匙数量
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_UPDATECGKAY, response_updateWorldBossKey);
		//CRLD卡摩池 进程操作消息
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PROGRESS_NOTIFY, notifyHurtAndExp);
		//古战场开始的报名 
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BLACK_DRAGON_CANAPPLY, ancientBattleStartApply);
		//古战场的进入 
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BLACK_DRAGON_BROADCAST, ancientBattleStart);
		//古战场的翻牌 
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BLACK_DRAGON_FLIPCARD, ancientTurnoverFlagResault);
		//古战场的分阵营 
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BLACK_DRAGON_NOTIFYSIDE, ancientBattleAllocCamp);
		//古战场的积分更新 
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_START_BLACK_DRAGON_POINT, ancientIntegralChanged);
		//古战场的开始时间广播 
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_START_BLACK_DRAGON, ancientBattleTimeSet);
		//古战场开始
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_START_BLACK_DRAGON_PROTO, ancientBattleBroadcast);
		//古战场的结束 
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_END_BLACK_DRAGON, ancientBattleEnd);

		//通知分享显示
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYSHOW, notifyShare);
		// These are the transform listeners. The monster switch and skill change follow them.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_TRANSTIMEBACK, notifyTransBack);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_TRANSFORMTO, notifyTransTo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SWITCHMONSTERS, MonsternotifyTransTo);

        NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_SKILLCHANGEPB, notifyReplaceSkill);

		//工会问答提醒 刷新界面
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_NotifyGuildAnswerStart, Response_NotifyGuildAnswerStart);
		//获取工会问答问题
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GetGuildAnswerProblem, Response_GetGuildAnswerProblem);
		//答题广播
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SetGuildAnswer, Response_SetGuildAnswer);
		//回答问题
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_AnswerGuildProblem, Response_AnswerGuildProblem);
		//获取世界问题
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GetWorldAnswerProblem, Response_GetWorldAnswerProblem);
		//召唤世界
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SetWorldAnswer, Response_SetWorldAnswer);
		//世界回答问题
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_AnswerWorldProblem, Response_AnswerWorldProblem);
		//待回答题目
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ToBeAnswerSubject, Response_TobeAnswerSubject);
		//问答通知
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_NotifyAnswerSubject, Response_NotifyAnswerSubject);


		//单线程地图更换线路
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_REQUESTMAPLINE,
			Response_GetMapLineData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CHANGECHANNEL,
			Response_ChangeLine);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CHANNELNOTENOUGH,
			Response_LineNotify);

		//通知使用闪烁图
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_USESHANHETU,
			Res_NOTICE_USESHANHETU);
		//使用闪烁图
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_USESHANHETU_SINGLE,
			Res_USESHANHETU);

		// Matching task open and update are typed MatchOpenData and MatchUpdateData.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_OPENMATCHINGTASK,
			Res_MATCH_TASK_TEAM_OPEN);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_NOTIFY_MATCHINGTASK,
			Res_MATCH_TASK_TEAM_UPDATE);

		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_INVITEPVP, invitePVP);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_WUZUANXILIAN, WuZuanXiLian);

		// These four guild-fight callbacks come from the CallBack family registered together
		// above.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_TP_GATHER,
			CallBackChangeGuildMap);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_SPY_RESPONSE,
			CallBack_SpyOtherGuild);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_LEAVEFIGHT_NOTIFY,
			CallBack_ExitFightDragonCopy);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_B2R_ANSYOFFLINEEXP,
			CallBack_CheckFightTheDragon);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.AXRESPONS_SEAL_ID_CHANGE, ResponseSealIDChange);

		//每日登陆活动
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DAILY_LOGIN_BUY, Response_BuyFund);
		//领取奖励
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_DAILY_LOGIN_GETPRIZE, Response_GetFundPriz);
		// The red-answer listeners follow code order.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_RB_STATE, Response_Notify_RedAnswerState);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_RB_NUM, Response_Refresh_RedAnswerMemNum);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_RB_QUESTION, Response_Push_RedAnswerQuestion);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_RB_REQUESTION, Response_Replay_RedAnswerQuestion);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_RB_RESULT, Response_Settle_RedAnswerInfo);
        NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_RB_SETTLE, Response_Finish_RedAnswerInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_RB_BLANK, Response_RedPacketChange);

		//兑换正确问题方法
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_RB_EXCHANGE, Response_ExchangeQuestionRMB);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_RB_EXCHANGE_DIAMOND, Response_ExchangeQuestionDiamond);

		//亲密度
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_RELATIONSHIP, Response_Relation);
		#region 生活技能

		// These are the listeners matching the LifeSkillManager.RegisterServerMsgType call made
		// earlier.
		LifeSkillManager.AddServerMsgListener();

		//VIP
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SPRITE_VIP, GetRoleChargeData);


		// The PK and licence listeners are placed inside the life skill region, though their codes
		// are the PK and licence codes registered near the top.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PKRESULT, PKResultCallBck);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONS_PKMODE, GetPKStatePush);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.AXPN_PUSHCANPKORNOT, IsCanPKPush);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_LICENCE_NOTIFY, GetWaitingClientInfoPush);
		#endregion

		//商城购买回复
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_BOX_MALL_BUY,
			ResponseCMD_SPR_BOX_MALL_BUYCallBack);
		// The connection message is registered with a null payload and handled by loginConnection.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.CONNECTION, loginConnection);//获取连接消息	
		// The award-id notice goes to Response_GetScanCode.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYAWARDID, Response_GetScanCode);//用扫描码兑换

		//法宝
		//法宝的炼化
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_MARTIAL_PROP_I, FabaoRenascenceCallBack);
		//法宝的替换
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_MARTIAL_PROP_G, FabaoSubstituteCallBack);
		//法宝的升级
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_MARTIAL_PROP_B, FabaoUpgradeCallBack);
		//法宝的切换状态
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL, FabaoLanSwitchCallBack);
		//法宝的分解（分解法宝）
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_DECOMPOSE, DecompressFabaoCallBack);
		//法宝的转换 能量的转换
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_CJJN, CompressFabaoCallBack);
		//法宝清除 
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_CLEAR, ClearReplaceFabaoSetCallBack);
		//法宝的替换属性
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_CHANGE, ReplaceFabaoSetProperty);
		//角色身上的魂力更新
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_UPDATE_SOUL, UpdatenCallSoulCountInRoleData);
		//解封接览结果返回
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_UNSEALINSPECT, null);
		//经验值的诱导
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_INDUCTION, Response_Induction);
		//经验值的吸收
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_ABSORB, Response_Absorb);
		//吸收火玉流萤
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_HUOYULEIJIE, Response_HUOYULEIJIE);
		//经验值提炼
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_REFINING, Response_RefiningSoul);
		//经验值的放入
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_CIRCULATION, Response_PutInSoul);
		//遗失之魂的恢复
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REFUSION_LOSE, Response_LostSoulRepair);

		//结拜兄弟
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GRANT_SWORNBROTHER, Response_Give);
		// The sworn exchange listeners handle grant, receive, the GoodsData exchange, confirm and
		// finish.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_RECEIVE_SWORNBROTHER, Response_Accept);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_EXCHANGE_SWORNBROTHER, Response_RefreshDealItem);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_CONFIRM_SERWORNBROTHER, Response_LockConfirm);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_FINISH_SWORNBROTHER, Response_FinishDeal);


		//分享提示
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SHARED, Response_ShareDone);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.NOTIFY_SPR_UPDATENIGHTFIGHT, Response_SetSenceSlowDown);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_UPDATEHISTORYCHANGEFACE, Response_SetCharacterFaceDir);

		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.ANSWER_RELETION_END, Response_ClearTeamAnswer);


		// These are the seven-day listeners, and the limit-rank code goes to GetDiamondGift.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_7_DAY_INFO, GetSevenTargetInfo);

		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_7_DAY_GET_REWARD, GetSevenTargetReward);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_7_DAY_GET_ACTIVITE, GetSevenTargetActivite);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_7_DAY_SEND_NEW_INFO, WriteSevenInfo);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_LIMIT_RANK_INFO, GetDiamondGift);
        NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_SET_7_DAY_INFO, GetSetSevenIcon);


		// The icon model and icon use codes go to GetSetOpenAllActivity and GetSetOpenActivity.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_SET_ICONMODEL_INFO, GetSetOpenAllActivity);

		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_ICON_USE_MODEL, GetSetOpenActivity);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_AUTO_RUN_NEXTDAY, AutoRunNextDay);

		//根据打服活动推送
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_SVR_GAME_ACTIVITY_RET, GetServerActivityData);
		// These are the server activity listeners, and the point-info reply goes to
		// CompleteOpenServerActivity.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_GET_MY_GAME_DATA_RET, GetMyActivityData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_SEND_GAME_ACTIVITY_REWARD_RET, GetMyRewardData);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_SET_POINTINFO, CompleteOpenServerActivity);

		

		// This string and the one below are keys into the logic event system. They must match the
		// strings the publisher uses, or GetInitPlayGameMsg never runs.
		string register = "InitGame";
		string eventType = "OnPlayGame";

        // The subscriber is found by the register and event strings, not by an enum, so a typo
        // here fails silently.
        LogicEvnetSystem.Subscribe(register, eventType, GetInitPlayGameMsg);
		// NotifyOpentrans is triggered by the logic event NotifyOPEN_TRANS, not by a server
		// message.
		LogicEvnetSystem.AddSubScribe(LogicEventType.NotifyOPEN_TRANS, NotifyOpentrans);


		// These are the real-name prompt and result listeners.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.VERIFY_REAL_NAME, HandleVerifyRealNameRegister);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_VERIFY_REAL_NAME, HandleVerifyRealNameRegisterResult);

		// The answer-problem reply is handled by HandleAgreeToGuildMsg.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ANSWERPROBLEM, HandleAgreeToGuildMsg);

		// The three sahua codes go to OnBeforeSahua, OnStartSahua and OnEndSahua. Each handler
		// name sits one step off its code name.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_STARTSAHUA, OnBeforeSahua);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_ACTIVATESAHUA, OnStartSahua);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_STOPSAHUA, OnEndSahua);

		//经验恢复
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_PACK_PUSH_EXP, Notify_lapa_exp);
		// The register and listen calls for this code sit together.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_ALLCOVERY, null);
		// The all-covery reply carries no type and goes to CMD_SPR_RESURRE_SKILL.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_ALLCOVERY, CMD_SPR_RESURRE_SKILL);
		//每日礼包
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_CRLD_SERIAL, typeof(UpDayGiftPackResponse));
		// Daily gift packs arrive as UpDayGiftPackResponse and go to GetDayGiftPackData.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_CRLD_SERIAL, GetDayGiftPackData);

		//钻石充值系统
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_OFFLINEEXPNOTIFY, OfflineExpnotifyCallBackSpr);

		// The diamond recharge listeners are attached here, well after their registrations next to
		// the prize codes.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDLIST, DiamondListCallBackSpr);

		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDCONSUME, GetDiamondConsumeCallBackSpr);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDCONSUMEMAININFO, GetDiamondConsumeMainInfoCallBackSpr);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDCONSUMEREDPOINT, GetDiamondConsumeRedPointCallBackSpr);

		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDRECHARGE_MAININFO, GetDiamondRechargeMainInfoCallBackSpr);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDRECHARGE, GetDiamondRechargeCallBackSpr);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDRECHARGEGETREWARD, GetDiamondRechargeGetRewardCallBackSpr);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_HEADONEEXPNOTIFY, HeadonexpChangeNotifyCallBackSpr);

		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_WELFAREPACKAGELIST, GetWelfarePackageList);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_WELFAREPACKAGEBUY, GetWelfarePackageBuy);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_WELFAREPACKAGEBUYNOTIFY, GetWelfarePackageBuyNotify);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDREDPOINT, GetDiamondRechargeRedPointCallBackSpr);

        //16进制抽奖
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_LUCKPACKDATA, typeof(LuckPackDataResponse));
		// Luck packs use LuckPackDataResponse and go to GetLuckPackData.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_LUCKPACKDATA, GetLuckPackData);

		//神器使用
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_useTool, null);
		// The tool-use reply is handled by RUNNING_SPEEDUP_CHANGE.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_useTool, RUNNING_SPEEDUP_CHANGE);

		//战火之路战况状态
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_BATTLE_STATE, typeof(BattleStateData));
		//战火之路战况状态
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_BATTLE_STATE, ReFreshBattkeState);

        // The metamorphosis reply is read as RefMonsterTransData.
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_METAMORPHOSIS           , typeof(RefMonsterTransData));
		// RequestMonsterTrans is the metamorphosis listener.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_METAMORPHOSIS, RequestMonsterTrans);
		//成长属性自动配置
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_GROW_AUTOSETTING, Response_AttriAutoSetting);
		//成长属性自动配置
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_GROW_MANULSET, typeof(ReqStartMonSkill));

		//罗兰基金
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_ZL_QUERY, null);
		// The two ZL codes are each registered without a payload type and given their handler at
		// once: RefreshWBGiftState for the query and WBGiftGetState for the claim.
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_ZL_QUERY, RefreshWBGiftState);

		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSECMD_SPR_ZL_GET, null);
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_ZL_GET, WBGiftGetState);

		//师徒任务
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_M_DONETASK, typeof(ReqFinishChannelCom));
		// Only the type is registered here. No listener for this code is added in this method.
		NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_M_PUSHTASK, typeof(ReqTigChannelCom));

		//活动日程: the day's activities, which the open schedule view listens for
		NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_ROLEONLINEACTIVELY_NOTIFY, typeof(List<TodayCandoData>));

		//品论推送
		NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_COMMENT_PUSH, RefreshUserComment);
	}
}
