namespace TeldeRia.Common.Enum
{//功能
	/// <summary>
	/// The IDs are explicit and not in numeric order. Each must stay unique: PaiHangBang is 10 and
	/// JingJiChang is 11.
	/// </summary>
	public enum GongNengIDs
	{
		None = -1,
		LianLu = 6,//档次						//打造 强化 转生 洗练 塑灵 改造
		HeCheng = 8,//档次					//合成
		ZhamMeng = 12,//档次					//占卜
		MingXiang = 14,	//档次					//冥想
		GuaJi = 15,//档次						//挂机
        GamePayerRolePartChiBang = 19,		//档次			// 翅膀部件ID
        JinBiFuBen = 20,	//档次				//金币副本
        PaTa = 21,	//档次						//爬塔
        GuZhanChang = 22,	//档次				//古战场
        ZuDuiFuBen = 23,    //档次				//组队副本
		BaiTan = 2,	//增加功能 2
		XiLian = 31,	//无档次				//洗练
		GamePayerRolePartXingZuo = 32,	//档次		//星座
        RiChangRenWu = 35,	//档次				//日常任务
        ZhuiJia = 37,   //档次				//追加
        TaoFaRenWu = 41,//档次				//讨伐任务
        PaiHangBang = 10,//档次				//折叠排行榜
        /// <summary>
        /// This value is 10000, far above the other IDs, so it cannot collide with them.
        /// </summary>
        HideTaskBoxJianTou = 10000,
        JingJiChang = 11,//档次				//折叠排行榜
        QiFu = 1,//档次						//折叠损友任务
        ShuiJingHuanJing = 42,	//无档次		//水晶幻境
        YuanSuHeart = 43,	//有档次			//元素心殿
        JingLingSystem = 44,//有档次			//精灵系统，武魂系统
        LieQuYuanSu = 45,		//			//猎取元素
        LingYU = 50,	//无档次				//灵域 注灵
        ZhuLing = 51,	//无档次				//注灵
        ZhuHun = 52,	//号码是主灵系统再做
        ZaiZao = 54,	//二期技能里重铸
        AchievementTitle=55,//无档次         //成就称号
        TuJian = 33,//首冲一再开放，没档次
        Friends = 4,	//无档次	//好友
        ChengJiu=40,//无档次					//成就
        MeiRiBiZuo = 17,	//无档次				//每日必做
        ShiTuRenWu = 60,//档次					//师徒任务
        ZhuanHuan = 36,	//档次					//废弃
        CangKu = 99,//档次						//仓库
		/// <summary>
		/// FunOpen is 100, above every ID except HideTaskBoxJianTou.
		/// </summary>
		FunOpen = 100
	}
}
