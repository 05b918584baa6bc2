/// <summary>
/// Each member's value is the command number written into every message between client and server,
/// so both sides must use the same number for the same meaning. Renaming a member is harmless, but
/// changing, reusing or removing a value changes how messages are read. The members are not in
/// numeric order; find a free number by searching for the value, not by looking at nearby lines. No
/// two members share a value here, so a switch over this type can have one case per member. The
/// underlying type is the default int, so every value shown, up to 10350, fits.
/// </summary>
public enum TCPServerCmds
{
    /// <summary>
    /// Zero is what an unset TCPServerCmds field or default(TCPServerCmds) holds, so this member is
    /// also what a command reads as before it is assigned. Giving zero to a real command would make
    /// "not set" and that command look the same.
    /// </summary>
    CMD_UNKNOWN = 0,	       //未知的cmd

    /**
    / 以下是功能[登录游戏]
    */

    CMD_LOGIN_ON1 = 50,	//登录服务器1
    /// <summary>
    /// Values within the same feature are not always in sequence. The two login steps here are 50
    /// and 60, and the login that follows uses 110.
    /// </summary>
    CMD_LOGIN_ON2 = 60,	//登录服务器2

    /// <summary>
    /// This login (110) starts the block of 110 to 114 that the next lines continue: role list,
    /// create, remove and game init.
    /// </summary>
    CMD_LOGIN_ON = 110,     //登录(聚魂版)

    CMD_ROLE_LIST = 111,      //玩家登录(聚魂版)
    CMD_CREATE_ROLE = 112,    //玩家创建角色
    CMD_REMOVE_ROLE = 113,    //玩家删除角色
    CMD_INIT_GAME = 114,   //客户端初始化数据
    /// <summary>
    /// These four members have no comment, so their meaning comes only from the name and from the
    /// code that sends or handles them.
    /// </summary>
    CMD_SPR_INJURE = 128,
    CMD_SPR_REALIVE = 129,
    CMD_SPR_RELIFE = 130,
    CMD_SYSTEM_MONSTER = 132,
    CMD_SPR_NEWTASK = 135,	       //新建一个任务
    CMD_SPR_GETATTRIB2 = 136,      //获得2级属性
    CMD_SPR_NPC_BUY = 138,   //玩家购买商品
    CMD_SPR_ADD_GOODS = 140,	       //添加背包物品 属性加成
    CMD_SPR_MOD_GOODS = 141,	       //修改背包物品
    CMD_SPR_SPLIT_GOODS = 143,    //拆分物品
    /// <summary>
    /// The two replace commands use 2597 and 2598, well above their neighbours near 140. Grouping
    /// by feature in this file does not mean nearby numbers.
    /// </summary>
    CMD_SPR_REPLACE_EQUIP = 2597,    //替换装备
    CMD_SPR_REPLACE_FABAO = 2598, //替换法宝
    CMD_SPR_MONEYCHANGE = 148,	//金钱变化
    /// <summary>
    /// 2560 and 2561 sit between 148 and 149 here. An enum member's position has no effect on its
    /// value, so reordering lines changes nothing on the wire.
    /// </summary>
    CMD_SPR_BEGIN_KILLMONSTERCALNUM_TASK = 2560, //刷怪任务客户端进度通知
    CMD_SPR_TEAM_REFUSE_FALLOW = 2561,  //拒绝组队
    CMD_SPR_MODTASK = 149,	       //修改任务信息
    CMD_SPR_COMPTASK = 150,	       //完成任务
    CMD_SPR_EXPCHANGE = 151,	       //经验变化
    CMD_SPR_GETFRIENDS = 152,	//读取好友列表
    CMD_SPR_DELGOODSPACK = 156,   //删除物品
    CMD_SPR_CLICKONGOODSPACK = 157,    //挪动背包物品
    CMD_SPR_CHGPKMODE = 159,	//改变游戏的PK模式  

    CMD_SPR_LISTROLES = 243,   //操作角色列表  
    CMD_SPR_PROPERTY_EQUIP_DISINTEGRATE = 1007,  //装备还原
    CMD_SPR_MENDEQUIPMENT = 435,   //修理装备
    CMD_SPR_EQUIPFENJIE = 438,   //装备分解
    CMD_SPR_EXTBAGNUMBYYUANBAO = 420,   //扩展背包数量
    CMD_SPR_NEWGOODSPACK = 155,   //增加包裹中的物品  
    CMD_SPR_UPDATENPCSTATE = 161,  //根据任务列表刷新NPC状态
    CMD_SPR_ABANDONTASK = 164,	  // 放弃任务

    CMD_SPR_CHAT = 167,	       //聊天
    CMD_SPR_FRIEND_CHAT = 1101,	//好友聊天

    CMD_SPR_USEGOODS = 168,	       //使用道具物品

    // //////QA//////
    CMD_SPR_QUICK_EXAM_ANSWER = 2505, //向客户端推送智者问答快速作答界面
    // //////QA//////

    CMD_SPR_NOTIFYCHGMAP = 170,	//通知即将改变地图

    CMD_SPR_UPDATE_ROLEDATA = 174, //广播更新玩家基本数据(练功状态相关)

    CMD_SPR_MALL_BUY = 176,  //玩家商城购买

    CMD_SPR_USERMONEYCHANGE = 178, //用户元宝变化
    CMD_SPR_USERYINLIANGCHANGE = 179, //用户银两变化

    //////刺探情报/////
    CMD_SPR_MOVEGOODSDATA = 182,   //整理背包    
    //////刺探情报/////

    CMD_SPR_TEAM = 186,	       //发起组队邀请
    CMD_SPR_TEAMDATA = 187,	       //队伍信息
    CMD_SPR_TEAMID = 188,	       //队伍id
    CMD_SPR_TEAM_LEADER_CHANGE = 1231,  //队长变更通知消息
    CMD_SPR_REFRESHTEAMREQUEST = 1174, //同步队伍召唤请求

    CMD_SPR_NPCSCRIPT = 190,	       //NPC操作
    CMD_SPR_DEAD = 191,			//死亡通知
    CMD_SPR_GOTOMAP = 203,	       //玩家寻路地图
    CMD_SPR_NOTIFYMSG = 204,   //通知消息
    CMD_SPR_LOADALREADY = 219,	       //加载完毕
    CMD_SPR_BULLETINMSG = 220,	       //滚屏消息

    //////刺探情报/////
    CMD_SPR_BUFFERDATA = 240,  //所有喷气buffer列表
    //////刺探情报/////

    //////礼包码系统/////
    CMD_SPR_RESETBAG = 245,
    //////礼包码系统/////

    CMD_SPR_DAILYTASKDATA = 246, //刷新日常任务中心

    CMD_SPR_FUBENDATA = 262,   //副本数据
    CMD_SPR_GETFUBENBEGININFO = 270,   //获取副本开始信息
    CMD_SPR_COPYMAPMONSTERSNUM = 271,  //副本中通知客户端怪物数量
    CMD_SPR_NOTIFYTEAMCHGLEVEL = 298,  //队伍中角色等级变化


    //////应用宝体验分享/////
    CMD_UPDATEALLTHINGINDEXS = 302,  //应用宝分享获得物品数量通知给所有用户
    //////应用宝体验分享/////
    

    CMD_SPR_DONATEBGGOODS = 325,   //捐献物品

    CMD_SPR_GETGOODSBYDBID = 365,  // 获取临时背包物品数据

    CMD_SPR_GETUSERMAILLIST = 373, //获取临时背包邮件列表
    CMD_SPR_GETUSERMAILDATA = 374, //获取临时背包邮件内容
    CMD_SPR_FETCHMAILGOODS = 375,  //提取临时背包邮件物品
    CMD_SPR_DELETEUSERMAIL = 376,  //删除临时背包邮件

    CMD_SPR_MALLZHENQIBUY = 397,  //充值购买珍奇
    CMD_SPR_USERGOLDCHANGE = 407,  //绑定元宝变化  

    CMD_SPR_NOTIFYEQUIPSTRONG = 422,  //通知装备强化等级变化
    CMD_SPR_CHENGJIUDATA = 430,    //成就
    CMD_SPR_ROLEPARAMSCHANGE = 437, //玩家参数发生变化
    CMD_SPR_TRANSFERSOMETHING = 448,    //请求传送 
    CMD_SPR_NOTIFYGETGOODSPACK = 458,  // 获得物品
    CMD_SPR_ONEKEYQUICKSALEOUT = 504,  //一键快速出售物品
    CMD_SPR_GETROLEUSINGGOODSDATALIST = 522,   //获取玩家装备列表(用于别人查看玩家信息或者客户端显示模型)
    CMD_SPR_GETMEDITATETIMEINFO = 560, // 获取练功信息
    CMD_SPR_DAILYACTIVEDATA = 568,  // 活动列表数据
    CMD_SPR_GETVIPINFO = 603,  //vip信息
    CMD_SPR_GETVIPLEVELAWARD = 604,    //获取VIP奖励
    CMD_SPR_VIPLEVELUP = 605,  //VIP等级提升功能开放
    CMD_SPR_GETBAITANLOG = 613,    //获取防沉迷信息
    CMD_SPR_GETWINGINFO = 688,	// 获取翅膀数据
    /// <summary>
    /// The wing commands are 688 for info, then 618 to 620 for star, grade and switch, so the info
    /// command is not next to the other three.
    /// </summary>
    CMD_SPR_WINGUPSTAR = 618,  // 翅膀升星
    CMD_SPR_WINGUPGRADE = 619,         // 翅膀升级
    CMD_SPR_WINGOFFON = 620,   // 翅膀幻化
    /// <summary>
    /// Check (621) and the picture upload after it (622) form a pair of consecutive numbers.
    /// </summary>
    CMD_SPR_CHECK = 621,	 //请求消息验证
    CMD_SPR_REFERPICTUREJUDGE = 622,  //图片判断后上传
    CMD_SPR_REFRESH_ICON_STATE = 624,  //通知相关活动

    //////组队副本/////
    CMD_SPR_COPYTEAM = 631,    //组队发起
    CMD_SPR_COPYTEAMDATA = 632,    //队伍数据
    CMD_SPR_COPYTEAMSTATE = 633,   //组队状态
    CMD_SPR_REGEVENTNOTIFY = 634,  //同步事件
    CMD_SPR_LISTCOPYTEAMDATA = 635,//副本队伍列表
    CMD_SPR_COPYTEAMDAMAGEINFO = 636, //副本队伍伤害统计
    //////组队副本/////

    CMD_SPR_STORYCOPYMAPINFO = 658,    //通知客户端剧情副本流程信息

    CMD_SPR_NOTIFYTEAMCHGZHANLI = 684,    //队伍中角色战力变化

    CMD_SPR_CAIJI_START = 690,    //开始采集
    CMD_SPR_CAIJI_FINISH = 691,   //采集完成

    CMD_SPR_KICK_REASON = 866, //服务器踢下线原因等

    //////副本至尊寻宝/////
    CMD_SPR_TRANS_RECEIVETASK = 910,    //领取副本至尊寻宝任务
    CMD_SPR_TRANS_RECEIVETASKDATA = 911,  //副本至尊寻宝任务数据
    CMD_SPR_TRANS_ENTERFUBEN = 912, //进入至尊寻宝副本
    CMD_SPR_TRANS_UPDATETASK = 913, //至尊寻宝更新任务进度
    //////副本至尊寻宝/////

    //////天降横财( 天降奇遇)/////
    CMD_SPR_THROWDICE_TASK = 2413,    //天降横财任务
    CMD_SPR_BRUSHMAP_TASK = 2422,//天降横财任务
    //////天降横财/////

    CMD_SPR_PETDRAMA_TASK = 2523,//宠物戏精任务

    CMD_SPR_EIGHTDIAGRAMS_TASK = 2524,//八卦连环阵(八卦局任务)

    //////组队副本匹配里离开选择/////
    CMD_SPR_TEAM_FALLOW = 914,   //组队跟随
    CMD_SPR_GET_ROLE_POS = 915,    //请求玩家位置
    CMD_SPR_LISTTEAMS_NEW = 916,   //请求队伍列表
    //////组队副本匹配里离开选择/////    

    //////天机阵/////
    CMD_SPR_PUZZLE_TASK = 919,    //天机阵任务
    //////天机阵/////

    //////神瞳预言 补丁/////
    CMD_SPR_WEATHER_NOTIFY = 920,//神瞳预言
    //////神瞳预言 /////

    CMD_SPR_ACTIVEVALUE_NOTIFY = 1290,//订阅号活跃值


    CMD_SPR_ROLEONLINEACTIVELY_NOTIFY = 921,//角色在线通知

    CMD_SPR_STORYCHALLENGESTART_NOTIFY = 922,//剧情试练开始通知

    //////军令问答/////
    CMD_SPR_STORY_REFUSE_ACCEPT = 923, //接受或拒绝军令问答
    //////军令问答/////

    CMD_SPR_PURCHASE_DIAMONDMARKET = 925, //钻石市场购买
    CMD_SPR_SELL_DIAMONDMARKET = 926,   //钻石市场寄售
    CMD_SPR_MARKETCONCERNSGOODS = 927, //执行关注物品操作(带出关注的商品 不带ID带出最新的商品)
    CMD_SPR_GOLDMARKETSEARCHHISTORY = 928,//金币市场搜索记录
    CMD_SPR_GOLDMARKETGOODSNUM =929,//获取金币市场商品信息列表
    CMD_SPR_GOLDMARKETGOODSDATA = 930,//获取金币市场商品信息列表
    

    CMD_SPR_CREATEROLESTORE = 931,//创建玩家商铺创建玩家商铺
    CMD_SPR_GOLDMARKETQUERYSHOPINFO=932,//创建玩家商铺查询商铺信息
    CMD_SPR_GOLDMARKETOPERATE=933,//创建玩家商铺操作商铺
    CMD_SPR_GOLDMARKETIALLSHELVES=934,//一键下架商铺
    CMD_SPR_GOLDMARKETBUY=935,//金币市场购买
    CMD_SPRCONCERNGOODS=936,//同步关注商品的信
    
    //////多开跟队/////

    CMD_SPR_TEAM_FALLOW_STATE = 937,   //跟队状态通知



    //////钻石市场重构/////
    CMD_SPR_REQUEST_GET_DIAMONDMARKET_DATA = 939, //请求获取钻石市场数据


    CMD_SPR_GETSHOPGOLDDATA = 971, //商铺详情

    //////自动喝药/////
    CMD_SPR_MASTER_FRESHTIMERELIVE = 981,    //同步复活时间


    CMD_SPR_CLIENTSTORY_END = 1002,    //客户端剧情通知 服务器结束剧情对话


    CMD_SPR_TREASURE_PICTURE_ENTERFUBEN = 1003,//副本进入菜谱图副本


    CMD_SPR_BATCHLISTBULLETINMSG = 1011,   //通知客户端列表滚屏统一清理


    CMD_SPR_SKILL_DAMAGE = 1016,   //技能伤害数据


    //////排行榜/////
    CMD_SPR_PULLRANKLIST = 1041,   //拉取排行榜最上层数据


    //////仓库/////
    CMD_SPR_OPENWAREHOUSE = 1034,  //开启仓库
    CMD_SPR_CLOSEWAREHOUSE = 1035, //关闭仓库
    CMD_SPR_WAREHOUSEINPUT = 1036, //仓库取入物品
    CMD_SPR_WAREHOUSEOUTPUT = 1037,    //从仓库取出物品
    CMD_SPR_WAREHOUSEDEBLOCKING = 1038, //仓库解锁
    CMD_SPR_WAREHOUSEFRESHINFOR = 1039,    //更新仓库数据
    CMD_SPR_WAREHOUSETIDY = 1040,  //仓库整理
    CMD_SPR_WAREHOUSEINFORMATION = 1111,   //仓库背包信息同步

    //////buffer/////
    CMD_SPR_REMOVE_BUFFER_NOTICE = 1163,//移除buffer

    //////坐骑/////
    CMD_SPR_MOUNTUNLOCK = 1080,    //坐骑解锁
    CMD_SPR_GET_ROLEMOUNTLIST = 1081,  //获取坐骑列表
    CMD_SPR_MOUNTRIDE = 1082,  //坐骑操作
    CMD_SPR_MOUNTEXPIRE_NOTIFY = 1083,    //坐骑到期通知

    //////宝图 /////
    CMD_SPR_TREASUREMAP_SOMETHING = 918,   //宝图挖宝

    //////帮会/////
    CMD_SPR_GETBANGHUILIST = 304,  //获取帮会列表
    CMD_SPR_CREATEBANGHUI = 305,  //创建帮会
    CMD_SPR_QUITFROMBANGHUI = 314,  //退出帮会
    CMD_SPR_QUERYBANGHUIDETAIL = 307, //查询帮会详情
    CMD_SPR_UPDATEBANGHUIBULLETIN = 308, //改变帮会公告
    CMD_SPR_GETBHMEMBERDATALIST = 309, //获取帮会成员列表
    CMD_SPR_APPLYTOBHMEMBER = 311, //申请加入帮会
    CMD_SPR_BHBUILDING_OPENORLEVELUP = 958, //帮会技能开启或升级
    CMD_SPR_BHBUILDING_UPDATE = 959, //帮会技能通知
    CMD_SPR_MONEY_UPDATE = 962, //帮会货币更新
    CMD_SPR_BUY_BHGOODS = 961, //商城购买
    CMD_SPR_UPDATE_MEMBER = 960, //帮众个人通知
    CMD_SPR_ZHANMENGSHIJIAN_DETAIL = 576, //帮派事件
    CMD_SPR_BANGGONGCHANGE = 326, //帮钱改变
    CMD_SPR_CHGBANGHUIINFO = 306,	//修改帮会信息
    CMD_SPR_BHAPPLY_LIST = 964, //帮会申请列表
    CMD_SPR_ADDBHMEMBER = 312, //增加帮会成员
    CMD_SPR_REMOVEBHMEMBER = 313, //删除帮会成员
    CMD_SPR_REFUSEAPPLYTOBH = 322, //拒绝成员加入帮会请求
    CMD_SPR_AGREETOTOBANGHUI = 321, //同意成员加入帮会请求
    CMD_SPR_UPDATEBHVERIFY = 310, //更新帮会验证方式
    CMD_SPR_DONATEBGMONEY = 324, //捐献帮贡
    CMD_SPR_GET_BHREWORD = 965, //领取帮会福利
    CMD_SPR_PRACTICESOCIETYSKILL = 998, //协会技能修炼
    CMD_SPR_GHOSTPRACTICESOCIETYSKILL = 999, //离线协会技能修炼
    CMD_SPR_DESTROYBANGHUI = 315, //解散帮会
    CMD_SPR_INVITETOBANGHUI = 317, //发起帮会邀请
    CMD_SPR_CHGBHMEMBERZHIWU = 318, //改变成员职务
    CMD_SPR_SOCIETY_INVITEADDMEMBER = 1063,    //协会发起邀请 请求
    CMD_SPR_SOCIETY_RESPONDADDMEMBER = 1064,   //被邀请者响应结果
    CMD_SPR_SOCIETY_INVITEADDMEMBERNOTIFY = 1065,  //被邀请者收到邀请通知
    CMD_SPR_SOCIETY_CLEARREQUESTLIST = 1066,   //一键回绝所有的请求
    CMD_SPR_SOCIETY_TRANSFERPRESIDENT = 1067,  //协会转让会长通知
    CMD_SPR_SOCIETY_EVENTPUSH = 1069,  //通知协会事件
    /////协会唯一入口
    CMD_SPR_SOCIETYSKILLCLOSEOROPEN = 1001,//帮会技能开关
    /////11个1一键接受+一键拒绝,一次只有一人可以申请， 以后要加载UIManager就不能，再放到首页，得加控制，不然可能客户端崩溃
    CMD_SPR_ONEKEY_APPLYTOBHMEMBER = 2829,//当前的申请列表： 一下子所有申请只显示11个, 由服务器控制


    /////帮会/////
    CMD_SPR_JINGJI_DETAIL = 588, //请求竞技场玩家列表
    CMD_SPR_JINGJI_REQUEST_CHALLENGE = 589,//请求领取挑战任务
    CMD_SPR_JINGJI_CHALLENGE_END = 590, //竞技场试练结束通知
    CMD_SPR_JINGJI_NOTIFY_START = 591, //活动开启 NEW
    CMD_SPR_JINGJI_CHALLENGEINFO = 592,//刷新挑战信息
    CMD_SPR_JINGJI_RANKING_REWARD = 593,//领取军衔任务
    CMD_SPR_JINGJICHANG_REMOVE_CD = 594,//清除CD随机挑战
    CMD_SPR_JINGJICHANG_GET_BUFF = 595,//领取BUFF随机挑战
    CMD_SPR_JINGJICHANG_JUNXIAN_LEVELUP=596,//竞技场军衔晋升
    CMD_SPR_JINGJICHANG_LEAVE=597,//打断竞技场活动 主动离开场景
    CMD_SPR_CHGFAKEROLELIFEV = 598,	// 改变切磋玩家的血量信息
    CMD_SPR_NEWFAKEROLE = 599,		// 新建切磋对手信息

    CMD_SPR_JINGJI_START_FIGHT = 644,//开始战斗

    CMD_SPR_ARENA_BUYNYMBER = 1050,//竞技场购买
    CMD_SPR_NOTIFY_ARENAINTEGRALNUM = 1051,//竞技积分变化
    CMD_SPR_REQUEST_ARENARANKLIST = 1052,//请求竞技场排名列表
    CMD_SPR_ARENA_REPLACESKILL = 1060,//竞技场替换技能
    CMD_SPR_ARENA_GOTOSAFEMAP = 1068,//竞技场回主城


    CMD_SPR_GETJINGJICHANG_INFO = 2562,//请求竞技场目标玩家详细信息

    CMD_SPR_NOTIFY_ENTER_OTHERBANGHUI = 2565,//通知玩家进入到另外一个玩家的行会
    CMD_SPR_TEAMTARGET_CHANGE = 2567,//队伍目标改变


    CMD_SPR_MASREANDPRENTICE= 867,//请求获得师徒数据
    CMD_SPR_WANTTOMASTER = 868,//请求上门拜师
    CMD_SPR_FILTRATEMASTER = 869,//请求筛选师傅列表
    CMD_SPR_GETMASTER = 870,//请求获得师长数据
    CMD_SPR_AUTOPUSHMASTER = 871,//请求更改注册
    CMD_SPR_MA_TITLE_LEVELUP=872,//师徒平台升级
    CMD_SPR_MA_SHOP_BUY=873,//师徒仓库购买
    CMD_SPR_MASTERSYS_ACCEPTDISCIPLE=874,//收徒/点击徒弟头像
    CMD_SPR_MASTERSYS_ACCEPTAPPRENTICENOTICE=875,//请求收徒
    CMD_SPR_MASTERSYS_ACCEPTAPPRENTICEAGREE=876,//同意收徒
    CMD_SPR_MASTERSYS_FIRSTACCEPTAPPRENTICGIFT=877,//领取入门礼
    CMD_SPR_MASTERSYS_ACCEPTAPPRENTICCHOISE=878,//分派技能
    CMD_SPR_MASTERSYS_EVALUATENOTICE=879,//请求评价
    CMD_SPR_MASTERSYS_RELIEVENOTICE=880,//请求出师
    CMD_SPR_MASTERSYS_RECEIVETASK   = 881,  //请求领取师徒任务
    CMD_SPR_MASTERSYS_UPDATEMASTERTASK = 882, //客户端推送更新师徒任务
    CMD_SPR_MASTERSYS_NEWSGET = 883,//获取小黑板消息
    CMD_SPR_MASTERSYS_NEWMASTERTASK = 884,//刷师徒任务
    CMD_SPR_MASTERSYS_MASTERTASKNUMGET   = 885,//请求师徒任务进度
    CMD_SPR_CGANIMATION_PLAYER_OVER = 1170,//CG动画播放完成
    CMD_SPR_GET_MASTERMALLLIMITBUY = 1202,//师长积分商店请求购买的物品ID
    CMD_SPR_GET_MASTER_PRENTICE_QUESTION = 727,  //IOS师徒问答
    CMD_SPR_GET_MASTER_PRENTICE_SELECT = 728, //IOS选择师徒问答

    CMD_SPR_REPULSE_MASTERPUSH = 2824,  //师徒推荐列表客户端请求拉取

    CMD_SPR_EQUIP_FORGE = 940, //装备强化
    CMD_QUERY_MARKET_GOODS_PRICE = 941,  //查询市场物品价格
    CMD_SPR_REFRESH_TEAM_MEMBER = 983,//通知队伍移除昵称颜色

    CMD_SPR_LIMITBUYNUM = 991,//SEVER->TOCLIENT 限制购买通知
    CMD_SPR_GIVENUMBER = 992,//TOCLIENT->CGI 元宝赠送请求数据
    CMD_SPR_ROLEGIVE = 993,//TOCLIENT->SERVER 元宝赠送请求数据

    //////兑换钻石/////
    CMD_SPR_EXCHANGE_DIAMONDSOR_ACER = 994,  //钻石或工会贡献兑换元宝  


    CMD_SPR_PROPERTY_EQUIP_RENASCENCE = 1005,    //装备天赋重生
    CMD_SPR_PROPERTY_EQUIP_SUBSTITUTE = 1006,    //装备天赋替代

    CMD_SPR_PROPERTY_EQUIP_REPLACEMENT_VOCABULARYENTRY = 1008,   //装备刻印2.0匹配天赋属性

    CMD_SPR_EQUIPMENT_TRANSFROM = 1009,  //装备形态转换
    CMD_SPR_MESSAGE_EQUIP_CHANGE = 1010,  // 装备信息有改变
    CMD_SPR_EQUIPAPPENDPROP = 540, //装备随机属性
    CMD_SPR_BASEPROPERTYAGILE = 1012,//角色洗点

    /// <summary>
    /// 146 is in the low range near the basic bag commands, even though it is listed far from them.
    /// </summary>
    CMD_SPR_GET_MERGENEWGOODS = 146,//游戏服务器发往客户端推送背包整理


    /// <summary>
    /// 133 is also a low-range value kept away from its numeric neighbours, next to 132 and 135 in
    /// number only.
    /// </summary>
    CMD_SPR_MAPCHANGE = 133,    //地图区域通知消息


    CMD_SPR_GET_YUEKA_DATA = 850, //请求月卡数据
    CMD_SPR_GET_YUEKA_AWARD = 851, //领取月卡每年奖励
    CMD_SPR_YUEKA_LEFTDAY_NOTIFY = 865, // 月卡剩余ri期随上线通知

    //////累计登录/////
    CMD_SPR_UPDATEEVERYDAYSERIESLOGININFO = 551, //累计登录信息
    CMD_SPR_GETEVERYDAYSERIESLOGINAWARDGIFT = 552, //累计登录领取礼包

    //////每日签到/////
    CMD_SPR_AGAINSIGN = 1070, //补签通知

    CMD_SPR_LEVELREWARD = 1071, //等级奖励

    CMD_SYNC_TIME_BY_CLIENT = 831, //主动同步时间

    CMD_SPR_ONLINETIME = 1072, //在线时长

    CMD_SPR_LOGINREWARDOPEN = 1073, //登录奖励

    CMD_SPR_GET_LOGINREWAR = 1074, //获取登录奖励

    CMD_SPR_DOUBLE_EXP = 1075, //双倍经验

    CMD_SPR_DOUBLE_EXP_DATA = 1076, //双倍经验数据

    CMD_SPR_NOTIFY_INTERDAY = 1077, //隔天清理

    CMD_SPR_REFRESHWEALTHBOSS = 1095, //财宝boss刷新


    CMD_SPR_ACTIVEWEALTHBOSSTEAM = 1096, //激活活动队伍

    /// <summary>
    /// New NPC and delete NPC are consecutive (416, 417). Code that checks one usually needs the
    /// other too.
    /// </summary>
    CMD_SPR_NEWNPC = 416, //服务器下发新增NPC
    CMD_SPR_DELNPC = 417, //服务器下发删除NPC

    CMD_SPR_GETACTIVEWEALTHBOSSKEY = 1097, //请求获取钥匙开启箱子

    CMD_SPR_CHANGE_PK_PROTECT = 1098,   //改变玩家pk保护状态

    CMD_SPR_NAME_COLOR_NOTIFY = 1099,    //昵称变色

    CMD_SPR_ATTACK_BACK_ROLE_NOTIFY = 1100, //反击顺序列表变化

    CMD_SPR_GETMONSTERNAMETEAM = 1110,//打开提取怪物名字界面，获取怪物名字列表

    CMD_SPR_ROLE_BREAKLEVRL=1112,//竞技场广播其他玩家结束战斗或突破等级

    ///////////红点/////////////////
    CMD_SPR_CHGPKVAL = 160,	       //玩家PK值发生变化
    //客户端请求数据
    //答题开启,客户端请求问题
    CMD_SPR_EXAM_PROVINCIAL_QUESTION = 892,
    //答题开启,客户端返回选项code
    CMD_SPR_EXAM_PROVINCIAL_ANSWER = 893,
    //乡试答题结束
    CMD_SPR_EXAM_PROVINCIAL_END_NOTIFY = 894,
    //客户端请求资格
    CMD_SPR_EXAM_NATIONAL_QUALIFY_NOTIFY = 895,
    //国子监答题开启,客户端请求问题
    CMD_SPR_EXAM_NATIONAL_QUESTION = 896,
    //客户端返回选项code
    CMD_SPR_EXAM_NATIONAL_ANSWER = 897,
    ///服务器向同组队员推送国子监答题是否正确
    CMD_SPR_EXAM_NATIONAL_RIGHT_ANSWER_NOTIFY = 898,
    //国子监答题结束
    CMD_SPR_EXAM_NATIONAL_END_NOTIFY = 899,
    //服务器向队长推送题目
    CMD_SPR_EXAM_TEAM_LEADER_NOTIFY = 900,
    //队长发送答案
    CMD_SPR_EXAM_TEAM_LEADER_ANSWER = 901,
    //服务器向队员推送题目   
    CMD_SPR_EXAM_TEAM_MEMBER = 902,
    //队员发送答案
    CMD_SPR_EXAM_TEAM_MEMBER_ANSWER = 903,
    //服务器向客户端推送答题准备，及时间
    CMD_SPR_EXAM_PREPARE_NOTIFY = 904,
    //服务器向客户端推送当前答题类型
    CMD_SPR_EXAM_CUR_TYPE_NOTIFY = 905,

    CMD_SPR_EXAM_GOODS_QUESTION_NOTIFY = 906,  //服务器向客户端推送物品问答

    CMD_SPR_EXAM_GOODS_ANSWER = 907,    //客户端物品问答结果


    //领取奖励
    CMD_SPR_EXAM_PROVINCIAL_GET_REWAD = 908,

    ////////////////////////运镖////////////////////////////
    //////开始运镖//////
    CMD_SPR_RECEIVE_FREIGHTTASK = 966,   //开始运镖


    //////获取运镖任务数据/////
    CMD_SPR_GET_FREIGHTTASK_DATA = 967,    //获取运镖任务数据


    //////货箱装入/////
    CMD_SPR_FREIGHTTASK_FILL = 968,    //货箱装入


    //////求助/////
    CMD_SPR_FREIGHT_SEEKHELP = 969,    //求助

    //////运镖完成///////
    CMD_SPR_FREIGHTTASK_FINISH = 970,  //通知成功

    //////运镖继续////
    CMD_SPR_FREIGHTTASK_ABANDON = 995,    //运镖继续

    //////更新求助///////
    CMD_SPR_INFROM_UPDATEFREIGHT = 996,   //求助通知


    ////////////////////////////////////////////////////////


    //////还本奖励/////
    CMD_SPR_QUERY_REPAYACTIVEINFO = 645,  //查询还本活动期间数据

    CMD_SPR_GET_REPAYACTIVEAWARD = 646,  //点击领取还本活动奖励

    CMD_SPR_QUERY_ALLREPAYACTIVEINFO = 647, //查询还本活动总数据

    CMD_SPR_ENTERPAY = 2274, //进入支付界面通知

    CMD_ANSWERTASK_SUBJECT = 1042,//上交答案

    //////挖矿任务/////
    CMD_SPR_ADD_SKILL = 227,  // 添加一个技能

    //////全新技能相关/////
    CMD_SKILL_LEVELUP = 1043, //技能升级/2.0相关
    CMD_SKILL_EQUIPMENT = 1044, //技能装备/2.0相关
    CMD_SKILL_UNLOCK_NOTIFY = 1046, //技能解锁通知
    CMD_SPR_SKILL_LEARN = 2394,//技能学习
    CMD_SPR_USESEALEDBOOK_NOTIFY = 2395,//有秘籍可用通知
    CMD_SPR_BUYANDUSESEALEDBOOK = 2407,//购买秘籍并使用
    CMD_SPR_RESET_BOOKCASE = 2396,//秘籍背包一键整理
    CMD_SPR_ONEKEYOPEARATION_BOOKCASE = 2397,//客户端一键装备,对应服务器一键装卸皿
    CMD_SPR_OPEARATION_BOOKCASE = 2410,//客户端装备皿,对应服务器装卸皿
        CMD_SPR_NOTIFY_SUBBOOKPACKGODOS = 2566,    //秘籍消耗

    //////队伍内战斗/////
    CMD_SPR_APPLYTEAM_DATANOTIFY = 1054,//申请入队成员数据


    CMD_SPR_TEAM_FOLLOWSTATESINGLE = 1061,//通知队员自己的跟队状态
    CMD_SPR_NPC_RECOVERLIFEANDMAGIC = 1062,//NPC恢复气血和魔法值

    CMD_SPR_ABANDONTASK_TRANS = 1090,//剧情玩法任务鼠标左键可点击传送

    CMD_SPR_GETDAILYMISSEDTASK = 1171, //自动吃药-查看日常任务数据，待客户端接入

    CMD_SPR_REFRESHTEAMROLEDATA =1173, //刷新通知组队简化的玩家角色数据

    CMD_SPR_CHANNELFIGHT_NOTIFY =1175, //同步频道分线

    CMD_SPR_FIGHTCHANGECOMBAT_NOTIFY =1176, //行军/战斗状态切换

    CMD_SPR_CHANGEROLE_ACTION =1195, //更改角色形象通知

    CMD_SPR_REDPACKET_ONLINESENDINFO =973, //跨服发包通知
    CMD_SPR_REDPACKET_ONENEWSYNC =974,     //同步一条红包操作信息
    CMD_SPR_REDPACKET_PLAYERROB=975,       //玩家抢红包操作信息
    CMD_SPR_REDPACKET_SENDPACKET=976,      //玩家发红包操作信息
    CMD_SPR_REDPACKET_REFRESHPACKET=978,   //刷新单个红包数据
    CMD_SPR_REDPACKET_UPDATAPACKET=979,   //更新所有红包数据
    CMD_SPR_REDPACKET_GETHISTORYLIST=980,   //获取红包历史列表

    CMD_SPR_ROBREDPACKET_OVERFRESH=2272, // 跨服抢红包刷新 需要通知客户端刷新一次 状态结束提示跟XX抢到了多少X钻石 状态预约结束提示到现在不报名 状态抢中到此结束提示预约失败

    CMD_SPR_ADDFRIEND = 153,    //请求添加好友
    CMD_SPR_GETFRIENDS2 = 1087, //获取好友列表
    CMD_SPR_APPLY_FRIENDLIST = 1084, //获取好友请求列表
    CMD_SPR_SEARCH_FRIEND = 1078, //查找好友
    CMD_SPR_RECOMMEND_FRIEND = 1079, //推荐好友
    CMD_SPR_HANDLE_APPLY_FRIEND = 1085, //处理申请好友请求
    CMD_SPR_ONLINE_NOTICE = 1102, //好友上线通知
    CMD_SPR_FRIENDVALUE_NOTICE = 1103, //角色被添加/删除为好友通知

    CMD_SPR_ENGAGED = 1113,//结为姻缘
    CMD_SPR_UPDATE_ENGAGEDDATA = 1131, //玩家姻缘信息，同步数据
    CMD_SPR_GET_OTHERFRIENDVALUE = 1132, //获姻缘列表
    CMD_SPR_GET_ROLESTREAMDTA = 1148, //获玩家流派技能数据

    CMD_SPR_GETROLEDATASELECT=1150,//查看对方角色信息

    ////禁闭岛惊喜//
    CMD_SPR_ENTERTASKFUBEN =454, //蛇王汤介绍完成进入蛇王副本



    CMD_SPR_ROBOT_CHANGE_CMD =2592, //修改机器人指令
    CMD_SPR_ROBOT_GOTO_WB_MAP =2595, //修改机器人指令

    CMD_SPR_GETSPACEDATA =1140, //天元熊-在身空间消息热点界面消息
    CMD_SPR_SETSPACEINFO =1141, //天元熊-在身空间消息热点界面消息-修改
    CMD_SPR_GETSPACE_COMMENTFATA = 1142, //获取空间消息评论数据
    CMD_SPR_GETSPACE_MOODDATA =1143, //获取空间消息说说数据
    CMD_SPR_SPACE_RELEASEMOOD =1144, //发布说说
    CMD_SPR_SPACE_REMOVEMOOD =1145, //删除说说
    CMD_SPR_SPACE_RELEASECOMMENT =1146, //发布评论
    CMD_SPR_SPACE_REMOVECOMMENT =1147, //删除评论
    CMD_SPR_NOTIFY_SPACEOPEN =1149, //通知空间类玩法开启服务器广播消息

    CMD_SPR_RANDOM_ROLENAME = 1133, //角色随机名字

    CMD_SPR_GETSPACE_VISITINGRECORD =1180,//天元熊-在身空间访问记录
    CMD_SPR_SPACE_PLACEMENTGIFT = 1181,//发礼物
    CMD_SPR_GETSPACE_FLOWERSRECORD =1182, //获取空间送花记录
    CMD_SPR_SPACE_FLOWERS =1184,//送花
    CMD_SPR_SPACE_FABULOUS =1188,//点赞
    CMD_SPR_SPACE_REMOVEFABULOUS =1189,//取消点赞
    CMD_SPR_GETSPACE_HOTSPOT =1190,//获取空间热点
    CMD_SPR_GETSPACE_HISTORICALNEWS =1191, //历史消息数据(入口主界面)
    CMD_SPR_SPACE_SHOWSOLICITUDE =1192, //关心角色
    CMD_SPR_SPACE_REMOVESHOWSOLICITUDE =1193,//不关心
    CMD_SPR_GETSPACE_LEAVINGMESSAGE =1185,//获取留言
    CMD_SPR_SPACE_LEAVINGMESSAGE=1186,//留言
    CMD_SPR_SPACE_REMOVELEAVINGMESSAGE=1187,//删除留言
    CMD_SPR_NOTIFY_FLOWEREFFECTS=1194,//广播送花特效

    CMD_SPR_GET_RELATIONSHIP=1126,//获取角色关系等级属性

        CMD_SPR_SWORN_BROTHER_BEGIN=1151, //开始结拜
        CMD_SPR_SWORN_BROTHER_BIRTHDAY=1152, //输入生辰好时辰
        CMD_SPR_SWORN_BROTHER_NAME=1153, //结拜起名字
        CMD_SPR_SWORN_BROTHER_CONFIRM=1154, //拍胸脯确定
        CMD_SPR_SWORN_BROTHER_QUIT=1155, //退出结拜团
        CMD_SPR_SWORN_BROTHER_CHANGE_NAME=1156, //团长修改团名
        CMD_SPR_SWORN_BROTHER_MEMBER_CHANGE_NAME=1157, //拜把子修改昵称
        CMD_SPR_SWRON_BROTHER_INFO_NOTIFY=1158, //团队信息通知
        CMD_SPR_SWORN_BROTHER_CLOSE_NOTIFY=1159, //结拜团倒计时解散
        CMD_SPR_SWORN_BROTHER_NAME_CHANGE_NOTIFY=1161, //结拜团改名通知
        CMD_SPR_SWORN_BROTHER_JOIN=1162, //邀请加入结拜团
        CMD_SPR_SWORN_BROTHER_ONLINE_DATA=1160, //非实时数据通知
        CMD_SPR_SWORN_BROTHER_UPDATE_NAME_COLOR=1410, //更新昵称颜色

	CMD_SPR_LIFE_SKILL_STUDY=2100,//生活技能在服务端学习 
	CMD_SPR_LIFE_SKILL_USE = 2101, //生活技能在服务端正在使用的消息

    CMD_SPR_EXCHANGE_LUCKY_INFO=1303, //福缘兑换信息
    CMD_SPR_EXCHANGELUCKYVALUE=1236, //福缘兑换
    CMD_SPR_GETADVANCENOTICEREWARD=1235, //领取迎新奖励

    CMD_SPR_MAPCHANGEGUILD=1240, //推送帮会地图变化

    CMD_SPR_COMPARISONPROPERTY_NOTIFY=1200, //对比通知

    CMD_SPR_QUERY_WORLDBOSSSIGN=1210, //请求世界boss报名信息
    CMD_SPR_OPEN_WORLDBOSS=1204, //世界boss开启
    CMD_SPR_ENROLL_WORLDBOSS=1205, //报名世界boss
    CMD_SPR_GOTO_WORLDBOSS=1206, //进入世界boss场景
    CMD_SPR_START_WORLDBOSS=1207, //世界boss开始通知
    CMD_SPR_ENDTIME_WORLDBOSS=1208, //世界boss结束通知
    CMD_SPR_WORLDBOSS_KEYGOODS=1209, //世界boss钥匙物品

    CMD_SPR_WORLDBOSS_KILLMONSTER_EXP=1211, //世界boss杀怪获得经验

    CMD_SPR_GOLDMARKET_INDEX=1213, //金币市场索引
    CMD_SPR_GET_PUBLICCITY_GOODSDATA=1214, //获取征求购详细信息
    CMD_SPR_GOLDMARKETGOODSNUM_NEW =1215, //获取金币市场商品信息列表(2.0聚魂集市获取信息)

    CMD_SPR_GETCDK_GOODSPACK =1212, //领取cdk背包数据

    CMD_SPR_CHANGE_GOODSLIMITDATA=1217, //修改商品属性

    CMD_SPR_LAPA=1218,//拉霸
    CMD_SPR_CHANGE_LAPA=1219,//改变血和金币
    CMD_SPR_GET_LAPA=1220,//获得操作
    CMD_SPR_START_LAPA=1223,//活动开场通知
    CMD_SPR_GET_LAPA_REWARD_INFO=1224,//获得宝箱列表
    CMD_SPR_GET_LAPA_REWARD=1225,//领取宝箱
    CMD_SPR_NOTICE_GET_LAPA_REWARD=1226,//广播通知
    CMD_SPR_GET_LAPA_REWARD_SPEND=1227,//获取消耗对象
    CMD_SPR_GET_OTHER_LAPA_REWARD=1228,//消耗


    CMD_SPR_START_NPC_LABA	=	2542, //点击了火拼NPC,服务器通知客户端播放拉霸动画


    // 经验拉霸 ,同步经验值
    CMD_SPR_NOTIFY_LAPA_EXP	=	2559,


    CMD_SPR_NOTICE_USESHANHETU=1221,//道具广播
    CMD_SPR_USESHANHETU=1222,//道具使用

	CMD_SPR_GET_GOLDMARKETGOODSDATA=1136,//拍卖行搜索药品

    CMD_SPR_COPYMAPYALLPLAYERDEAD=1248,//副本全员死亡 
    CMD_SPR_BATTLECAMPSTATE=1249,//广播玩家当前阵营状态

    CMD_SPR_NEWPLAYERGUILDNUMBER=1579,//FT加载进度上报

    /////地宫///// 1272
    CMD_SPR_ACTIVEDIJING=1272,//激活地宫

    CMD_SPR_ACTIVEDIJINGCHEIFTAIN=1273,//激活地宫族长
    /////地宫///// 1273

    /////宝石///// 1282
    CMD_SPR_EQUIPOPENHOLE=1282,//装备开孔


    CMD_SPR_INLAYBURTOEQUIP=1284,//镶嵌宝石
    CMD_SPR_DISCHARGESTONE=1285,//卸下宝石
    /////宝石///// 1285

    CMD_SPR_USEACTION_TASK=1281,


    /////宝石///// 1286
    CMD_SPR_MOD_GOODS_EXTEND=1286,//修改物品扩展数据POD

    CMD_SPR_UPGRADEGEMSTONE=1287,  //请求升级宝石

    CMD_SPR_SYNTHETICGEMSTONE =1288, //请求合成宝石

    CMD_SPR_UPDATEGOODSJEWELATT=1289, //刷新宝石属性加成
    /////宝石///// 1289

    /////时装///// 
    CMD_DB_UPDATE_DRESS=10347,//修改时装属性（研发用）

    /// <summary>
    /// The members with the CMD_DB_ prefix use values from 10347 to 10350, above the CMD_SPR_
    /// ranges in this file. Code that assumes every command is below 10000 would not handle them.
    /// </summary>
    CMD_DB_ADD_DRESSTIME=10348,//修改时装时长（研发用）

    CMD_DB_ADD_DRESSPACKAGE=10349,//获得时装（研发用）

    CMD_SPR_CHANGEDRESS=1401,//更改时装属性

    CMD_SPR_ONEKEYADDDRESSTIME=1402,//更改时装属性

    /// <summary>
    /// 10350 is the highest value in this enum.
    /// </summary>
    CMD_DB_MOD_DRESSSHOW=10350,//比例参数更改

    /////时装///// 10350

    CMD_SPR_NOTIFY_SCENCLOADINGOVER=1268,

    //---------先祖<<活动 2--------------------//
    CMD_SPR_PALAEOID_APPLY_STARTNOTIFY=1250, //开启先祖游戏
    CMD_SPR_PALAEOID_GET_APPLYINFOR=1251, //获取信息
    CMD_SPR_PALAEOID_APPLY_GOPALAEOID=1252, //参战
    CMD_SPR_PALAEOID_NOTIFY_PREPAREGOPALAEOID=1253, //倒计时
    CMD_SPR_PALAEOID_CAMPALLOT=1264, //分配阵营
    CMD_SPR_PALAEOID_STARTFIGHT=1265, //服务器同步20秒之后开始战斗
    CMD_SPR_NOTIFY_ANCIENTINTEGRALNUM=1267,//接收先祖之战积分变化
    CMD_SPR_PALAEOID_NOTIFY_GETPOINT=1254,//上交旗帜，积分
    CMD_SPR_PALAEOID_NOTIFY_OCCUPYSTART=1255,//开始占领
    CMD_SPR_PALAEOID_BATTLEFIELDRECOVERY=1258,//雷达定位点2s_全场血量回复
    CMD_SPR_PALAEOID_TURNIN_BANNER=1257,//上交旗帜
    CMD_SPR_PALAEOID_ALLPLAYERINFOR=1259,//自己阵营所有玩家的位置信息
    CMD_SPR_PALAEOID_DOUBLEGIFT=1260,//活动双倍领取
	
    CMD_SPR_SHARE_NOTIFY=1300,//通知弹出分享
    CMD_SPR_SHARE_DONE=1301,//客户端分享完成
    CMD_SPR_SHARE_DONTNOTIFY=2200,//终生不提示
    //变身
    CMD_CANCEL_TRANSSTATE =2206,//取消变身
    CMD_OPEN_TRANS =2207,	//开启角色变身
	
    CMD_SPR_MONSTER_TRANSFIGURATION_NOTIFY=2512,//角色变身/怪物变色通知/CD时间CD持续时间/复活通知
    CMD_REPLACE_SKILL =2208,//2.0技能更换

    ///先祖之战打断活动
    CMD_SPR_SOMEBODYCHANGEYOU=1270,
    CMD_SPR_NOTHINGBORNCHANGE=1271,

    CMD_SPR_FOLLOWGUILDMAPCHANGE=1274, //强制传送玩家 

    CMD_SPR_ZGANFLONGTANG_TAKENEWTASKGUILD=1275, //接受新的情报任务


    CMD_SPR_ZGANFLONGTANG_SPYGUILDTASK=1276, //刺探情报任务数据

    CMD_SPR_ZGANFLONGTANG_LOOKOVERCOUNT=1277,//掘锋令1.0指引

    //厄罗佐克 2.0 
    CMD_SPR_MAPOVER_NOTIFY_COUNTDOWN=1278,//地图结束倒计时

    CMD_SPR_SEND_SOLO_LEADER_GIFT=2000, //队长发送伯乐礼
    CMD_SPR_REBACK_SOLO_LEADER_MAIL=2002, //回馈者发送回寻伯乐邮件
    CMD_SPR_OPEN_SOLO_AWARD_PACK=2003, //打开礼包


    /////答题

    /////问答介绍界面//// 
    CMD_SPR_NOIFYGUIDANSWERSTATE=1411,//推送指引问答状态
    CMD_SPR_GETGUIDANSWERPROBLEM=1412,//拉取当前指引问题
    CMD_SPR_SETGUIDANSWER=1413, //提交指引问答
    CMD_SPR_ANSWERGUID=1414,//指引问答
    CMD_SPR_GETWORLDANSWERPROBLEM=1415,//拉取当前世界问题
    CMD_SPR_SETWORLDANSWER=1416,//提交世界问答
    CMD_SPR_ANSWERWORLD=1417,//世界问答
    CMD_SPR_WORLDPUBANSWER=1418,//拉取公共问题
    CMD_SPR_NOTIFY_WORLDPUBANSWER=1419,//推送公共问题状态

    /////////线路同步
    CMD_SPR_MAP_LINE_DATA = 2209,//玩家选中地图线路
    CMD_SPR_CHANGE_LINE = 2210,//玩家切换线路
    CMD_SPR_LINE_NOTIFY = 2212,//主城线路切换通知

    CMD_SPR_BOX_MALL_BUY = 1216, //请求购买百宝箱

    ////邦邦堂
    CMD_SPR_DEALWITH_TALKTASK = 2205,//处理对话操作
    CMD_SPR_BANGBANGTANG_CHANGE=2202,//改变邦邦堂的当前血量

    /// <summary>
    /// 9999 is the heartbeat. Its value is apart from the feature ranges, so a new feature block
    /// should not grow into it.
    /// </summary>
    CMD_CONNECTION_CHECK = 9999, //心跳信息

    //PK值排行榜
    CMD_SPR_PK_VALUE_START =2216,			//开始PK值排行榜数据
    CMD_PK_STATE_PUSH =2215, //服务器推送PK当前配队和状态
    CMD_SPR_GET_ALL_CHARGE =2217,			//拉取玩家冲值数据

    //开启和关闭角色接受PK值试练申请（可修改为选择性开启或关闭）
    CMD_SPR_CAN_ACCEPT_VALUE_PK_PUSH=2550,
    //伙伴系统
    CMD_SPR_GET_PET_LIST = 750, //获取伙伴列表
    CMD_SPR_GET_PET_INFO = 751, //获取伙伴信息
    CMD_SPR_CALL_PET = 752, //召唤伙伴
    CMD_SPR_MOVE_PET = 753, //伙伴上下阵
    CMD_SPR_ADD_PET_INFO = 741, //伙伴数据发生改变
    CMD_SPR_PET_LEVEL_UP = 742, //伙伴升级
    CMD_SPR_PET_NEW_NAME = 743, //伙伴改名
    CMD_SPR_PET_ATTR_CHANGE = 744, //替换当前属性
    CMD_SPR_PET_SET_BACK_UP_ID = 2297, //设置替补主战
    CMD_SPR_PET_BACK_UP_OUT_PUSH = 2298, //替补主战脱战
    CMD_SPR_PET_RESET_APT_GROWTH = 2295, //重置资质成长
    CMD_SPR_PET_SET_APT_GROWTH = 2296, //置资质成长
    CMD_SPR_PET_FOSTER_CULTIVATION = 2280, //伙伴修伴
    CMD_SPR_PET_FOSTER_COMPREHEN = 2281, //培养属性
    CMD_SPR_GET_CHAT_PET_INFO = 2286, //聊天相关伙伴信息获取

    CMD_SPR_INVITE_FETATION = 734, //发起伙伴邀请
    CMD_SPR_CHECK_PET_FETATION = 735, //检查回复双方状态
    CMD_SPR_IN_FETATION_INIT = 736, //收到组队邀请进入初始化组队
    CMD_SPR_FETATION_PUSH = 737, //推送给被邀者结果，并推送给主动者
    CMD_SPR_FETATION_INVITE_REPLY = 738, //伙伴组队被邀请者进行选择
    CMD_SPR_FETATION_SELECT_PET = 739, //被邀者同意后进行宠物选择
    CMD_SPR_SELECT_PET_PUSH = 745, //向对方推送请求，收到对方的结果
    CMD_SPR_FETATION_CANCEL_SELECT = 746, //组队后取消选择，检查双方状态推送
    CMD_SPR_START_FETATION_PUSH = 747, //开始组队，推送双方状态和组队数据
    CMD_SPR_MAKESURE_PET = 748, //确认选中的宠物
    CMD_SPR_GET_FETATION_EGG = 749, //领取组队彩蛋
    CMD_SPR_PET_DEATH_PUSH = 755, //伙伴死亡
    CMD_SPR_PET = 194, //宠物数据
    CMD_SPR_PET_ADD_GRID = 756, //伙伴栏位扩充
    CMD_SPR_PET_DROP = 757, //伙伴舍弃
    CMD_SPR_INVITE_FETATION_STOP = 758, //中止伙伴邀请
    CMD_SPR_QUERE_EGG_CD_TIME = 759, //查询彩蛋剩余
    CMD_SPR_PET_SKILL_LEARN = 2290, //伙伴技能学习
    CMD_SPR_PET_SKILL_UPLEV = 2291, //伙伴技能升级
    CMD_SPR_PET_SKILL_TRANSFER = 2292, //伙伴技能转移
    CMD_SPR_PET_SKILL_LOCK = 2293, //伙伴技能觉醒锁定
    CMD_SPR_PET_COMPRE_SKILL = 2294, //伙伴置换炼化
    CMD_SPR_PET_CHANGE_NAME = 2299, //修改伙伴名字
    CMD_SPR_PET_CHOOSE_PET = 2300, //伙伴擂台赛选择伙伴出征
    CMD_SPR_PET_LEVEL_UP_ALL_GRID = 2510, //华伙伴炼化一次对所有伙伴等级提升
    CMD_SPR_PET_QUALITY_ALL_GRID = 2521, //华伙伴炼化一次对所有伙伴品质提升
    CMD_SPR_PET_GAIN_PET =2301, //获得全新的宠物

    CMD_SPR_EQUIP_QUICKUSEDRUG = 2511,//设置技能栏快捷使用药品

    //种子物品
    CMD_SPR_GET_SEALIDCHANGE=2790, //发送物品种子变化信息

    //基金
    CMD_SPR_BUY_FUND=2250,//购买基金

    CMD_SPR_GET_FUND_PRIZE=2251,//领取基金奖励

    //红包答题
    CMD_SPR_NOTIFY_REDANSWERSTATE =2218,			//服务器推送答题开始消息
    CMD_SPR_REFRESH_REDANSWERMEMNUM=2219,			//刷新答题人数
    CMD_SPR_PUSH_REDANSWERQUESTION=2220,			//推送红包题目
    CMD_SPR_REPLAY_REDANSWERQUESTION=2221,			//回复红包题目的答案
    CMD_SPR_SETTLE_REDANSWERINFO=2222,			//推送结算界面
    CMD_SPR_FINISH_REDANSWERINFO=2223,			//活动结束推送
    CMD_SPR_REDPACKETCHANGE=2224,			//红包数量变化

    //兑换题目
    CMD_SPR_EXCHANGE_QUESTION_RMB=2255,			//RMB兑换题目
    CMD_SPR_EXCHANGE_QUESTION_DIAMOND=2256,			//元宝兑换题目

    //赠送京东卡
    CMD_SPR_USE_JD_CARD=2260,			//使用京东道具
    CMD_SPR_GET_JD_EXCHANGE_NUM_CARD=2261,			//获取兑换元宝次数
	//撮合组队
    CMD_SPR_MATCH_TASK_TEAM_OPEN=2270,			//开启撮合组队
    CMD_SPR_MATCH_TASK_TEAM_UPDATE=2271,			//更新撮合组队

    /// <summary>
    /// 10000 directly follows the heartbeat value and carries the CMD_SDKSERVER_ prefix instead of
    /// CMD_SPR_.
    /// </summary>
    CMD_SDKSERVER_GETSCANCODE=10000,//扫描码


    CMD_SPR_ENTERBACK=2273,//跨服结果

    CMD_SPR_ADD_RECYCLEBIN_GOODS=2282,//添加回收站物品

    CMD_SPR_REMOVE_RECYCLEBIN_GOODS=2283,//移除回收站物品

    CMD_SPR_BUY_RECYCLEBIN_GOODS=2284,//回收站购买

    CMD_SPR_SET_BIND_ITEM =2285,//设置技能栏的快捷物品 

    ////七日目标
    CMD_SPR_WAITING_CLIENT_INFO = 2390,//服务器通知客户端上报信息，
    CMD_SPR_STETING_PARM = 2391,	    // 客户端上报信息 参数是类型

    CMD_SPR_SETTING_PARMUPDATE_NOTIFY =2818,//配置更新通知 110 及改版协议

    CMD_SPR_SEVENDAY_GETINFO = 2398,//请求目标信息
    CMD_SPR_SEVENDAY_GET_TASK_REWARD=2399,	// 领取对应目标奖励
    CMD_SPR_SEVENDAY_GET_LIVENESS_REWARD=2400,	//领取活跃度奖励
    CMD_SPR_SEVENDAY_SEND_PROFILE=2401,	// 提交目标完成度
    CMD_SPR_SEVENDAY_GET_DIAMOND= 2402,	// 购买成功，领取钻石
    CMD_SPR_GET_OS_PH_INFO =2403,//请求排行榜信息
    CMD_SPR_GET_ACTIVELY_INFO =2404,//请求开服活动信息
    CMD_SPR_GET_ACTIVELY_REWARD =2405,//请求开服活动奖励

    CMD_SPR_COMPLETE_OPENSERVER_ACTIVITY = 2540,//任意活动完成
    CMD_SPR_NEWPLAYER_STORY_END=2469,//新手引导剧情结束

    CMD_SPR_STORYTALKSTART_TASK=2423,//NPC对话任务开始对话
    CMD_SPR_STORYTALKEND_TASK=2424,//NPC对话任务结束对话


    //开服任务即将开启的通知
    CMD_SPR_SEVENDAY_OPEN_PUSH=2500,//开启及领取通知


    CMD_SPR_OPENSERVER_GLOBAL_OPEN_PUSH=2501,//开启或关闭全局开启的开服任务
    CMD_SPR_OPENSERVER_SELF_OPEN_PUSH=2502,//开启或关闭角色个人开启的开服任务


    CMD_SPR_NEWDAY_NOTIFY=2506,//新的一天通知

    //开服任务处理过程中上报
    CMD_SPR_SEVENDAY_PROCESS_TASK_FROM_CLIENT = 2433,//开服任务处理过程中上报
    CMD_SPR_REALITY_PROCESS_REALITY_FROM_CLIENT=2434,//日常任务处理过程中上报

    //宠物冒泡
    CMD_SPR_PETBUBBLECREATE_NOTIFY=2406,		// 冒泡通知

    //集市购买次民可法宝协议
    CMD_SPR_GET_MARKET_GOODS_CITIAO = 2408,//获取刺条市场子页信息
    CMD_SPR_GET_MARKET_GOODS_NUM_FABAO = 2409,//获取可法宝（有相同突破等级）的出售子页列表
    CMD_SPR_GET_MARKET_GOODS_FABAO = 2411,//获取可法宝市场出售（有相同突破等级法宝）的子页列表
    //法宝新功能
    CMD_SPR_PROPERTY_EQUIP_RENASCENCE_FABAO = 2460,//法宝天赋重生
    CMD_SPR_PROPERTY_EQUIP_SUBSTITUTE_FABAO = 2461,//法宝天赋替代
    CMD_SPR_REPLACE_FABAO_UPGRADE = 2462,//法宝置换强化
    CMD_SPR_REPLACE_FABAO_SET_PROPERTY = 2463,//法宝置换天赋设置
    CMD_SPR_DECOMPOSE_FABAO = 2464,//法宝分解
    CMD_SPR_SELECT_FABAO_MANAGER = 2465,//天赋管理
    CMD_SPR_GET_FABAO_SET_PROPERTY_LIST = 2466,//获取预设天赋列表
    CMD_SPR_COMPOSE_FABAO = 2467,//法宝合成
    CMD_SPR_CLEAR_REPLACE_FABAO_SET_PROPERTY = 2468,//清楚佛挡预设

    //<<任务活动   2
    /// <summary>
    /// 更新装备拾取信息
    /// </summary>
    CMD_SPR_SR_UPDATE_CALLSOULSCHE=2414, //2.0采集任务
    /// <summary>
    /// 集鱼竿
    /// </summary>
    CMD_SPR_ASK_TASK_CALLSOUL=2415, //2.0集鱼竿
    /// <summary>
    /// 打地鼠
    /// </summary>
    CMD_SPR_USEACTIONGROUP_TASK=2417, //2.0打地鼠
    /// <summary>
    /// 炼丹
    /// </summary>
    CMD_SPR_INANIMA_TASK=2418,//2.0炼丹
    /// <summary>
    /// 海底捞月////////////////////////////////////<<活动
    /// </summary>
    CMD_SPR_SUMMON_GATHERSOULTRIPOD=2419,//2.0召唤
    /// <summary>
    /// 海底捞月注灵////////////////////////////////////<<活动
    /// </summary>
    CMD_SPR_INJECTREIKI_GATHERSOULTRIPOD=2420,//2.0注灵
    CMD_SPR_ENTER_HUOYULEIJIE	= 2421,	// 火玉垒节通知消息

    CMD_SPR_REPAIR_LOST_SOUL_EQUIP = 2450, //修复附魂装备
    CMD_SPR_REQUEST_GIVE_ITEM = 2451, //请求发起赠送
    CMD_SPR_APPLY_GIVE_ITEM = 2452, //发起赠送请求
    CMD_SPR_PUT_GIVE_ITEM = 2453, //赠送方放置赠送物品
    CMD_SPR_CONFIRM_GIVE_ITEM = 2454, //赠送反馈确认
    CMD_SPR_FINISH_GIVE_ITEM = 2455, //完成赠送

    CMD_SPE_DATA_STATISITICS = 2470,//特殊通知数据统计 帮会传送

    CMD_SPR_BEGIN_CHANGE_POS = 2520,//更改座位开始
    CMD_SPR_SET_SCENE_SLOWDOWN = 2522,//是否强制慢速跑时通知
    CMD_SPR_FINISH_SCENE_TRIGGER = 2525,//通知进场区接触完毕，可以完成目标
    CMD_SPR_CHANGEDIRECTION = 2526,//通知角色转向
    CMD_SPR_REAL_NAME_VERIFY = 2527, //实名认证通知中台
    CMD_SPR_REAL_NAME_VERIFY_RESULT = 2528, //实名认证结果通知

    //组队答题池清理
    CMD_SPR_TEAMANSWER_CLIEAR_NOTIFY=2541,//离开组队或者队伍解散后通知清理答题

    //伙伴冒泡
    CMD_SPR_SHOW_PET_BUBBLE=2551,//宠物冒泡通知

    //宠物漂浮物
    CMD_SPR_SANHUA_BEFORE_NOTIFY=2555,//通知开始漂浮物特效
    CMD_SPR_SANHUA_START_NOTIFY=2556,//通知开始漂浮物动态消息，玩家可跟宠物玩互动了
    CMD_SPR_SANHUA_END_NOTIFY=2557,//通知漂浮寿命已耗尽

    CMD_SPR_EXTACTION_CUTSTONE=2558,//瀑布切割杀死任务怪物通知
    CMD_SPR_BOSSTELESPORT=2563,//世界BOSS传送通知
    CMD_SPR_GET_DIAMOND_PRIZE_INFO=2570, //获取抽奖活动信息
    CMD_SPR_GET_OBTAIN_DIAMOND_PRIZE=2571, //领取奖励
    CMD_SPR_DESTROY_ITEM=2572, //物品直接摧毁
    CMD_SPR_RESURRE_SKILL=2590, //复活技能

    /// <summary>
    /// 2573 falls inside the 2570 to 2574 run that the lines around it use. Check nearby values
    /// before adding a member here.
    /// </summary>
    CMD_SET_MULTI_LANGUAGE = 2573,	// 语言切换 
//vip 权益图标刷新
    CMD_SPR_COK_UPDATE_DATA = 2569,     //图标刷新

    CMD_SPR_OFFLINEEXP_NOTIFY=2599,//离线经验通知


    CMD_SPR_DIAMOND_CONSUME_LIST =  2600, // 钻石消费数据 json 后缀Data

    CMD_SPR_GET_DIAMOND_CONSUME_REWARD = 2601, //领取钻石消费奖励

    CMD_SPR_DIAMOND_CONSUME_MAIN_INFO = 2602, //钻石消费主界面信息

    CMD_SPR_DIAMOND_CONSUME_RED_POINT = 2603, //钻石消费红点

    CMD_SPR_DIAMOND_RECHARGE_MAIN_INFO = 2604, //钻石充值主界面信息

    CMD_SPR_DIAMOND_RECHARGE_LIST = 2605, //钻石充值数据

    CMD_SPR_GET_DIAMOND_RECHARGE_REWARD =2606, //领取钻石充值奖励

    CMD_SPR_WELFARE_PACKAGE_LIST=2607,//获取福利礼包列表

    CMD_SPR_WELFARE_PACKAGE_BUY=2608,//购买福利礼包

    CMD_SPR_HEADONEXP_CHANGE_NOTIFY=2609,//头上经验列表-通知

    /// <summary>
    /// 2611 comes before 2610 in this list. Only the written value counts, so order here must not
    /// be used to infer numbers.
    /// </summary>
    CMD_SPR_WELFARE_PACKGE_BUY_NOTIFY =2611,//福利礼包购买通知(注:礼包购买失败现在不通知)

    CMD_SPR_DIAMOND_RECHARGE_RED_POINT=2610,//钻石充值红点

    CMD_SPR_UPDATE_LUCK_PACK = 2574, //更新福袋

    CMD_SPR_RUNNING_SPEEDUP_CHANGE =2613, //手动奔跑加速状态改变

    CMD_SPR_NOTIFY_BATTLE_STATE = 2617, // 进入战斗区域

    CMD_SPR_REQUEST_MONSTERTRANS = 2632, // 请求怪物变身

    /// <summary>
    /// 2819 is between the team block (2800 to 2817) and 2821. Any new team command should not take
    /// it.
    /// </summary>
    CMD_SPR_REQUEST_STARTMONSKILL	=2819,	// 开始执行技能

    CMD_SPR_WBBIGGIFT_STATE_NOTIFY = 2821,//世界BOSS大礼包
    CMD_SPR_WBBIGGIFT_GET = 2822,//世界BOSS大礼包领取
    //2.0队伍
    CMD_SPR_TEAMWORK_CREATE = 2800,//组队创建
    CMD_SPR_TEAMWORK_DESTROY = 2801,//组队解散
    CMD_SPR_TEAMWORK_APPLY = 2802,//申请入队
    CMD_SPR_TEAMWORK_APPLY_REPLY = 2803,//申请入队回复
    CMD_SPR_TEAMWORK_INVITE = 2804,//组队邀请
    CMD_SPR_TEAMWORK_INVITE_REPLY = 2805,//组队邀请回复
    CMD_SPR_TEAMWORK_REMOVE = 2806,//踢除队员
    CMD_SPR_TEAMWORK_QUIT = 2807,//退出队伍
    CMD_SPR_TEAMWORK_APPOINT = 2808,//任命队长
    CMD_SPR_TEAMWORK_REVOKE_MGR = 2809,//取消精英
    CMD_SPR_TEAMWORK_READY_CONFIRM = 2810,//成员准备
    CMD_SPR_TEAMWORK_MGR_MEMBER = 2811,//添加，取消精英
    CMD_SPR_TEAMWORK_DATA = 2812,//队伍信息
    CMD_SPR_TEAMWORK_NOTIFY_MEMBER = 2813,//寻路通知成员
    CMD_SPR_TEAMWORK_NOTIFY_TEAM = 2814,//寻路通知队伍
    CMD_SPR_TEAMWORK_FOLLOW = 2815,//跟随队长快捷启动
    CMD_SPR_TEAMWORK_SET_LEADER = 2816,//队长设置恢复气血和魔法格式

    CMD_SPR_TEAMWORK_SET_TARGET = 2817,//队长设置队伍目标

    CMD_SPR_NOTIFY_ENTERT_TRANS_COPY=2823,//进入至尊寻宝随机通知客户端入口数量


    CMD_SPR_FINISH_CHANNELCOM=2825,//完成合作技能
    CMD_SPR_TIGGER_CHANNELCOM=2826,// 合作技能状态

    /// <summary>
    /// 2827 and 2828 continue after the world boss gift (2821, 2822), the push list (2824) and the
    /// cooperation skill pair (2825, 2826). 2829 is used by the one-key guild apply, so the next
    /// free number above this run is 2830 or higher, and 2830 is taken by the comment interface.
    /// </summary>
    CMD_SPR_NOTIFY_TEAM_FOLLOW=2827,//寻路是否同步队员寻路
    CMD_SPR_FOLLOW_LEADER=2828,//跟随队长

    CMD_SPR_USER_COMMENT=2830,//玩家留言接口



}
