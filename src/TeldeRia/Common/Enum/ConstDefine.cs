using System;

using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;

namespace TeldeRia.Common.Enum
{
	/// <summary>
	/// Max is implicitly 15, one past FenMo, so an array indexed by reward value needs Max entries.
	/// </summary>
	public enum AwardsTypes
	{
		None = 0,
		Exp = 1,				// 经验
		JinBi = 2,				// 金币
		BindJinBi = 3,			// 绑定金币
		ZuanShi = 4,			// 钻石,充值币
		BindZuanShi = 5,		// 绑定钻石,绑定充值币
		MoJing = 6,				// 强化石
		ShengWang = 7,			// 声望
		ZhanGong = 8,			// 战功
		ChengJiu = 9,			// 成就
		XingHun = 10,			// 魂魄
		ZhenQi = 11,			// 真气
		JunGong = 12,			// 军功 
		RongYao = 13,			// 荣耀 
		FenMo = 14,				// 粉末
		/// <summary>
		/// Keep Max last so it stays one past the highest reward type.
		/// </summary>
		Max
	}
	
	public enum BagOrientTypes
	{
		Horizontal = 0,	// 横向
		Vertical = 1,	// 纵向
	}

	public enum BangHuiCmds
	{
		None = 0,	// 无操作
		Apply = 1,	// 申请加入
		Invite = 2,	// 邀请加入
	}

	/// <summary>
	/// Every mode has an explicit number, so reordering members leaves their values unchanged.
	/// </summary>
	public enum BaoGuoMode
	{
		None = 0,
		ChuShou = 1,
		CangKu = 2,
		JiaoYi = 3,
		NpcGouMai  = 4,
		JiFenDuiHuan = 5,
		JinDanCangKu = 6,	// 金蛋仓库
		StallState   = 7,	// 摆摊中的
		StallNewState   = 8,	// 摆摊中的新东西
		JingLingCangKu = 9, //精灵仓库
	}
}

namespace TeldeRia.Common
{
	/// <summary>
	/// Implicit values: Touch is 0 and Joystick is 1. Reordering the members changes them.
	/// </summary>
	public enum InputType
	{
		/// <summary>
		/// 触屏
		/// </summary>
		Touch,
		
		/// <summary>
		/// 摇杆
		/// </summary>
		Joystick,
	};

	/// <summary>
	/// Implicit values: Move 0, Regognizer 1, Attack 2.
	/// </summary>
	public enum TouchType
	{
		/// <summary>
		/// 移动
		/// </summary>
		Move,
		
		/// <summary>
		/// 识别
		/// </summary>
		Regognizer,
	
		/// <summary>
		/// 攻击
		/// </summary>
		Attack,
	}

	public enum NameColor
	{
		DarkGreen = 0,	
		Green = 1,
		Blue = 2,
		Purple = 3,
		Red = 4,
		Gray = 5,
	}
}

namespace TeldeRia.Common.Enum
{
	/// <summary>
	/// Head and Chest have the same numbers as in BodyPartIndexs. Max is 2, the number of parts
	/// listed before it.
	/// </summary>
	public enum BodyPartIDs
	{
		Head,		// 头
		Chest,		// 身体
		Max,
	}
	
	public enum BodyPartIndexs
	{
		Head = 0,	// 头
		Chest = 1,	// 身体
		Hand = 2,	// 手
		Leg = 3,	// 腿
		Foot = 4,	// 脚
	}

	/// <summary>
	/// 战斗状态
	/// </summary>
	public enum BattleStates
	{
		/// <summary>
		/// 无战斗信息
		/// </summary>
		NoBattle = 0,
		
		/// <summary>
		/// 发布战斗信息
		/// </summary>
		PublishMsg,
		
		/// <summary>
		/// 等待战斗
		/// </summary>
		WaitingFight,
		
		/// <summary>
		/// 开始战斗
		/// </summary>
		StartFight,

		/// <summary>
		/// 结束战斗
		/// </summary>
		EndFight,
		
		/// <summary>
		/// 清除战斗，此状态会发送清除战斗包
		/// </summary>
		ClearBattle,
	}
	
	
	/// <summary>
	/// No member is 0, so default(ActivityHintTypes) names no hint. Values 6 and 7 are unused.
	/// </summary>
	public enum ActivityHintTypes
	{
		BloodCastle = 1,			// 血色城堡的任务提示
		Demon = 2,			// 恶魔广场
		Battle = 3,			// 混战战场
		PKKing = 4,			// 抢城战
		AngelTemple = 5,
		ShuiJingHuanJing = 8,	// 水晶幻境
	}
	
	/// <summary>
	/// 协助动作
	/// </summary>
	public enum AutoFightCmds
	{
		/// <summary>
		/// Implicit values run from None 0 through Notify 4.
		/// </summary>
		None,		// 无操作
		Start,		// 开始
		Update,		// 变更
		End,		// 结束
		Notify,		// 通知
	}


	public enum AngelTempleStatus
	{
		FIGHT_STATUS_NULL = 0,		// 空
		FIGHT_STATUS_PREPARE = 1,	// 准备阶段
		FIGHT_STATUS_BEGIN = 2,		// 战斗开始
		FIGHT_STATUS_END = 3,		// 战斗完毕
	}

	public enum BattleCmds
	{
		None = 0,		// 无操作
		Invite = 1,		// 邀请开始战斗
		Time = 2,		// 时间的变化
		Refuse = 3,		// 拒绝战斗
		Enter = 4,		// 进入战斗
		Leave = 5,		// 离开战斗
	}
}

namespace TeldeRia.Common.Data
{
	/// <summary>
	/// Numbering starts at 1, so a default value of 0 matches no source.
	/// </summary>
	public enum AddExpType
	{
		Task = 1,				// 任务
		Monster = 2,			// 怪物
		Other = 3,				// 其它
	}
	
	public enum FriendType
	{
		Friend = 0,
		Blacklist = 1,
		Enemy = 2,
		Remove = 3,
		Spouse = 4,			// 配偶
		Engaged = 5,		// 订婚
	}
	
	/// <summary>
	/// 0 and 1 act on a single request, while 2 and 3 act on every pending request.
	/// </summary>
	public enum ApplyFriendType
	{
		Accept = 0,	//接受发起某人的好友申请
		Ignore = 1,	//忽略发起某人的好友申请
		AcceptAll = 2,//接受所有人的好友申请
		IgnoreAll = 3,//忽略所有人的好友申请
		Disagree = Accept,// the reply handler's name for an answer to one apply (0 and 1 act on one apply)
	}

	public enum MessageType
	{
		DeadMessageNotify = 0,			//死亡消息提示
		DeadExp = 1,				//死亡损失经验提示
		DeadStrong = 2,				//死亡掉落装备extra
		FixConsumeOneKeyAndDead = 3, //死亡一键修理提示
	}

	/// <summary>
	/// Operations start at 1, so 0 names no operation.
	/// </summary>
	public enum PET_OP_TYPE
	{
		POT_ADD_GRID = 1,
		POT_USE_EXP_ITEM = 2,
		POT_USE_VITALITY_ITEM = 3,
		POT_USE_LIFE_ITEM = 4,
	}
	
	/// <summary>
	/// 主属性类型枚举
	/// </summary>
	public enum EnumMainAttrType
	{
		/// <summary>
		/// Unknown is 0, so an unset value reads as Unknown.
		/// </summary>
		Unknown = 0,						// 未知
		StrengthRole = 1,					// 力战
		AgilityRole   = 2,					// 剑士
		MagicRole   = 3,					// 智法
	}
}

namespace TeldeRia.Common.Enum
{
	/// <summary>
	/// 活动类型枚举
	/// </summary>
	public enum ActivityTabTypes
	{
		/// <summary>
		/// Shared names carry different numbers in ActivityCategorys. A cast between the two maps
		/// by number, so ZuDuiFuBen (2) here becomes RiChangFuBen there.
		/// </summary>
		JuQingFuBen		= 0,		// 剧情副本
		RiChangFuBen	= 1,		// 日常副本
		ZuDuiFuBen		= 2,		// 组队副本		
		PaTa			= 3,		// 爬塔
		RiChangHuoDong	= 4,		// 日常活动
		ShiJieBoss		= 5,		// 世界Boss
		VIPHuoDong		= 6,		// Vip活动
		GuZhanChang		= 7,		// 小钢炮挑战
		HuangJinBoss	= 8,		// 帝陵
		ShuiJingHuanJing = 9,      // 世界任务--水晶幻境
		KuaFuActivity	 = 10,    // 跨服活动
		/// <summary>
		/// One past the last tab, so it equals the tab count and can size per-tab arrays.
		/// </summary>
		Max  			 = 11,    // 最大值
	}
	
	/// <summary>
	/// 活动分类枚举
	/// </summary>
	public enum ActivityCategorys
	{
		JuQingFuBen		= 0,		// 剧情副本
		ZuDuiFuBen		= 1,		// 组队副本
		RiChangFuBen	= 2,		// 日常副本
		RiChangHuoDong	= 3,		// 日常活动
		ShiJieBoss		= 4,		// 世界Boss
		VIPHuoDong		= 5,		// Vip活动
		GuZhanChang		= 6,		// 小钢炮挑战
		ShouFeiBoss		= 7,		// 首飞Boss
		ShuiJingHuanJing = 8,      // 世界任务--水晶幻境
	}
	
	/// <summary>
	/// 新手提示
	/// </summary>
	public enum ActivityTipTypes
	{
		/// <summary>
		/// Values are grouped by UI area in thousands: 2000 potions, 3000 welfare, 4000 social,
		/// 5000 features, 6000 role, 7000 team. Child tips sit near their parent, e.g. FriendIcon
		/// 4100 with FriendRecentlyIcon 4110. Declaration order differs from numeric order, which
		/// changes nothing because every value is explicit.
		/// </summary>
		None	= 0,
		Root	= 1,		// 根节点

		//< 快捷药水
		QuickPotion = 2000,		
		QuickPotionItem = 2001,

		//< 福利
		MainUILiBao = 3001,
		LaPa = 3016,	//拉霸
		MainFuLiIcon = 3000,
		MainHaoLi	= 3888,	//送会员
		YueKaFanLi = 3010,	//月卡
		FuLiUpLevelGift = 3030,	//升级礼包
		FuLiDengLuQiRi = 3040,	//登录七日
		FuLiMeiRiZaiXian = 3050,	//每日在线
		FuLiDoubleExperice = 3060,	//免费双倍经验
		DoubleExpericeLingQu = 3061,	//点击领取位置
		GotoBuy		= 3011,		//引导买买买
		GotoFetch	= 3012,		//引导领领领
		fund_1		= 3070,				//基金 - 七日基金
		fund_2		= 3071,				//基金 - 开服基金
		fund_3		= 3072,				//基金 - 高级基金
		AccumulateConsume = 3080,		//充值相关 - 累计消费	
		DiamondRecharge		= 3081,		//充值相关 - 钻石购买

		//< 社交
		FriendEmailIcon		= 4000,	//好友邮件图标
		FriendIcon			= 4100,	//好友图标
		EmailIcon			= 4200,	//邮件图标
		FriendRecentlyIcon  = 4110, //最近联系人的提示
		FriendFriendIcon    = 4120, //好友栏目的好友提示
		FriendAdd			= 4130,	//添加好友
		
		//< 功能开启
		MainGongNeng		= 5000,		//功能开启
		FoldWingIcon		= 5100,		//图鉴翅膀图标
		FoldWingUpDateIcon	= 5101,		//图鉴翅膀升级中装备界面
		FoldTujianIcon		= 5200,		//图鉴物品图标
		FoldTujianItemIcon	= 5210,		//图鉴物品图标未激活物品
		FoldTujianButtonIcon= 5211,
		GuildIcon			= 5500,		//公会按钮的图标
		GuildMember			= 5510,		//公会 成员tip
		GuildMemberAudit	= 5511,		//公会 成员审批 tip
		HorseIcon			= 5600,		//坐骑的图标
		
		//< 角色
		RoleHeadIcon		= 6000,		//角色头像icon
		RoleAttribute		= 6100,		//属性页
		RoleHp				= 6101,		//属性页 气血
		RoleMp				= 6102,		//属性页 精力
		RoleProps			= 6200,		//加点
		RoleIntegral		= 6300,		//积分
		RolePropsBlood		= 6201,		//加点精力
		RolePropsPower		= 6202,		//加点气血
		RolePropsBreak		= 6203,		//加点变身
		RolePropsBloodSelectItem = 6204,//加点精力选择道具
		RolePropsPowerSelectItem = 6205,//加点气血选择道具
		RolePropsBloodItem = 6206,		//精力加点珍贵道具
		RolePropsPowerItem = 6207,		//气血加点珍贵道具
		
		//< 团队
		TeamIcon			= 7000,		//团队图标
		TeamInfoIcon		= 7001,		//当前队伍信息图标
		
		//< 师徒
		MasterPrenticeIcon  = 18000,	//师徒按钮
		
		//< 菜单栏
		MenuIconRole		= 17001,		//菜单栏角色按钮
		RoleSkillUp			= 17100,		//角色菜单栏技能升级提示
		
		SevenDay			= 20001,	// 七日活动
		OpenServerGlobal	= 20002,	// 开服活动 全服基金
		OpenServerSelf		= 20003,	// 开服活动 单服基金
		OpenServerSelf_Day_1 = 20011,	// 开服8天活动 购买基金提示
		OpenServerSelf_Day_2 = 20012,	// 开服8天活动 升级奖励提示
		OpenServerSelf_Day_3 = 20013,   // 开服8天活动 消耗钻石提示
		OpenServerSelf_Day_4 = 20014,   // 开服8天活动 消耗铜钱提示
		OpenServerSelf_Day_5 = 20015,   // 开服8天活动 累积充值提示
		OpenServerSelf_Day_6 = 20016,   // 开服8天活动 开服七天活动提示
		OpenServerSelf_Day_7 = 20017,   // 开服8天活动 首次充值提示

		ShopIcon			= 21001,	// 商城按钮
		ShopRecharge		= 21002,	// 商城 - 充值
		ShopTotalRecharge	= 21003,	// 商城 - 充值累计
		ShouChong			= 21004,	// 开服活动 单服首充
		ShouChongGlobal		= 21005,	// 开服活动 全服首充
		
		
		/// <summary>
		/// Int16.MaxValue is 32767, and the highest tip value above it is 21005.
		/// </summary>
		MaxValue			= Int16.MaxValue,
	};
	
	//活动类型值
	public enum ActivityTypes
	{
		/// <summary>
		/// Each value matches the number in its comment. MaxVal is 45, one past NewInputFanLi.
		/// </summary>
		None = 0,
		InputFirst = 1,					// 1.首次仅限充值
		TotalCharge = 38,  				// 38目标累计充值
		NewInputFanLi = 44,  			// 44.新首充返利
		MaxVal  = 45,		// 最大值
	}
	
		/// <summary>
	/// 动画类型
	/// </summary>
	public enum Animation_Type : int
	{
		// 默认
		AT_None						= -1,
		/// <summary>
		/// No member is 0, so default(Animation_Type) names no animation. AT_None is -1.
		/// </summary>
		AT_Idle						= 1,			// 待机	
		AT_NpcIdelFree				= 2,			// NPC待机	
		AT_Jump1Start				= 3,			// 跳跃1
		AT_Jump2Start				= 4,			// 跳跃2
		AT_Jump1Hold				= 5,			// 跳跃保持
		AT_Jump2Hold				= 6,
		AT_Jump1End					= 7,			// 跳跃结束
		AT_Jump2End					= 8,			
		AT_Trans					= 9,			// 奔跑开始
		AT_Walk						= 10,			// 行走
		AT_Run						= 11,			// 奔跑
		AT_CombatStand				= 12,			// 战斗待机
		AT_CombatRun				= 13,			// 战斗跑动
		AT_Hurt0					= 14,			// 受伤0
		AT_Hurt1					= 15,			// 受伤1
		AT_Hurt2					= 16,			// 受伤2
		AT_Taunt					= 17,			// 嘲讽
		AT_Dead						= 18,			// 死亡
		AT_Born						= 19,			// 出生
		AT_GetUp					= 20,			// 翻起
		AT_FlyUp					= 21,			// 击飞上升
		AT_FlyDown					= 22,			// 击飞下降
		AT_FlyHurt					= 23,			// 击飞受伤
		AT_FlyDownGround			= 24,			// 击飞落地
		AT_OnGround					= 25,			// 飞至地上
		AT_Grab						= 26,			// 抓取
		AT_CombatIdle				= 27,			// 战斗站立
		AT_Wabao					= 28,			// 挖宝
		AT_Stand_A					= 29,			// 职业A站立待机
		AT_Run_A					= 30,			// 职业A跑步	        					
        AT_Caiji					= 31,           // 采集
        AT_Caiji_1					= 32,           // 采集1
        AT_Fishing_1				= 33,           // 钓鱼1
        AT_Fishing_2				= 34,           // 钓鱼2
        AT_Stand_A1					= 35,			// 职业A1站
        AT_Run_A1					= 36,			// 职业A1跑
        AT_Stand_B					= 37,
        AT_Run_B					= 38,
        AT_Stand_D					= 39,
        AT_Run_D					= 40,
        AT_Stand_E					= 41,
        AT_Run_E					= 42,
        AT_Stand_F					= 43,
        AT_Run_F					= 44,
        AT_Stand_H					= 45,
        AT_Run_H					= 46,
        AT_Stand_I					= 47,
        AT_Run_I					= 48,
        AT_Use						= 49,
       
		// 攻击动作
		AT_SkillSection1			= 101,			// 第一段技能动作
		/// <summary>
		/// Skill section n is 100 + n: section 2 is 102, section 20 is 120.
		/// </summary>
		AT_SkillSection2			= 102,			// 第二段技能动作
		AT_SkillSection3			= 103,			// 第三段技能动作
		AT_SkillSection4			= 104,			// 第四段技能动作
		AT_SkillSection5			= 105,			// 第五段技能动作
		AT_SkillSection6			= 106,			// 第六段技能动作
		AT_SkillSection7			= 107,			// 第七段技能动作
		AT_SkillSection8			= 108,			// 第八段技能动作
		AT_SkillSection9			= 109,			// 第九段技能动作
		AT_SkillSection10			= 110,			// 第十段技能动作
		AT_SkillSection11			= 111,			// 第十一段技能动作
		AT_SkillSection12			= 112,			// 第十二段技能动作
		AT_SkillSection13			= 113,			// 第十三段技能动作
		AT_SkillSection14			= 114,			// 第十四段技能动作
		AT_SkillSection15			= 115,			// 第十五段技能动作
		AT_SkillSection16			= 116,			// 第十六段技能动作
		AT_SkillSection17			= 117,			// 第十七段技能动作
		AT_SkillSection18			= 118,			// 第十八段技能动作
		AT_SkillSection19			= 119,			// 第十九段技能动作
		AT_SkillSection20			= 120,			// 第二十段技能动作

	}
	
	/// <summary>
	/// Implicit values run from Power 0 to Wisdom 4, so using them as indexes needs five slots.
	/// </summary>
	public enum BasePropIndexes : int
        {
            Power   = 0,            // 力量
            Agile,                  // 敏捷
            Physique,               // 体质
            InterForce,             // 内力
            Wisdom,                 // 智慧
        }
}
