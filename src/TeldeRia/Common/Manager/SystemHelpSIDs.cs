namespace TeldeRia.Common.Manager
{
    /// <summary>
    /// Steps are identified by the integer value, not the constant's name. Several labels repeat
    /// with different values, e.g. 挂机 on ID19 (19) and ID64 (1064), 祈福 on ID105 and ID230, and 自动
    /// on ID70 and ID290.
    /// </summary>
    public static class SystemHelpSIDs
    {
        /// <summary>
        /// A sentinel for no step. Every other ID in this class is positive, so -1 never matches a
        /// real step.
        /// </summary>
        public const int None = -1;

        public const int ID14 = 14;//通知
        public const int ID15 = 15;//开启新内容
        public const int ID16 = 16;//摇杆
        public const int ID17 = 17;//角色头像
        public const int ID18 = 18;//骑乘
        public const int ID19 = 19;//挂机
        public const int ID20 = 20;//状态
        public const int ID21 = 21;//PK模式
        public const int ID22 = 22;//装备图标
        public const int ID23 = 23;//装备界面
        public const int ID24 = 24;//关闭装备
        public const int ID25 = 25;//一键强化
        public const int ID26 = 26;//一键洗练
        public const int ID27 = 27;//包裹
        public const int ID28 = 28;//首个法宝
        public const int ID29 = 29;//法宝
        public const int ID30 = 30;//铸造
        public const int ID31 = 31;//界灵
        public const int ID32 = 32;//合璧
        public const int ID33 = 33;//法宝图标
        public const int ID34 = 34;//材料
        public const int ID35 = 35;//材料目标
        public const int ID36 = 36;//精粹
        public const int ID37 = 37;//POKEDEX获取界灵
        public const int ID38 = 38;//POKEDEX开
        public const int ID39 = 39;//出战
        public const int ID40 = 40;//界灵详情
        public const int ID41 = 41;//关闭
        public const int ID42 = 42;//商城售货员
        public const int ID43 = 43;//购买界灵
        public const int ID44 = 44;//购买回来
        public const int ID45 = 45;//其他界灵
        public const int ID46 = 46;//商城关闭按钮
        public const int ID47 = 47;//消耗材料
        public const int ID48 = 48;//消耗物品
        public const int ID49 = 49;//合成图标
        public const int ID50 = 50;//合成状态
        public const int ID51 = 51;//半成品
        public const int ID52 = 52;//材料2
        public const int ID53 = 53;//不成功
        public const int ID54 = 54;//神兽充电
        public const int ID55 = 55;//神兽抽卡
        public const int ID56 = 56;//精粹合成
        /// <summary>
        /// Values 57 to 59, 61 and 63 are not assigned in this class.
        /// </summary>
        public const int ID60 = 60;//限时活动回访
        public const int ID62 = 62;//铸魂先知

        /// <summary>
        /// In this group the value is 1000 plus the digits in the name: ID64 is 1064 and ID78 is
        /// 1078. A new constant named ID1064 to ID1078 would duplicate one of these values. The
        /// range sits clear of the 1000 to 1017 group further down.
        /// </summary>
        public const int ID64 = 1064;//挂机
        public const int ID65 = 1065;//骑乘二级菜单
        public const int ID66 = 1066;//关闭图标菜单
        public const int ID67 = 1067;//活动
        public const int ID68 = 1068;//福利
        public const int ID69 = 1069;//关闭活动
        public const int ID70 = 1070;//自动
        public const int ID71 = 1071;//开始自动
        public const int ID72 = 1072;//其余自动进行
        public const int ID73 = 1073;//界灵扭蛋
        public const int ID74 = 1074;//扭蛋体验
        public const int ID75 = 1075;//界灵获得
        public const int ID76 = 1076;//对魔免费兑换界灵
        public const int ID77 = 1077;//免费兑换剩余时间
        public const int ID78 = 1078;//访问界灵石

        /// <summary>
        /// From here on, IDs are grouped by tens per feature. For example, 160 to 164 are the 铸神录
        /// steps, 200 to 203 the reward claims, 320 to 324 item retrieval and 330 to 334 daily
        /// sign-in. The first value of each group opens the feature.
        /// </summary>
        public const int ID100 = 100;//仓库
        public const int ID101 = 101;//放入
        public const int ID102 = 102;//兑换
        public const int ID103 = 103;//新手礼包
        public const int ID104 = 104;//领取
        public const int ID105 = 105;//祈福
        public const int ID106 = 106;//恢复背包
        public const int ID107 = 107;//角色
        public const int ID108 = 108;//好友
        public const int ID109 = 109;//推荐
        public const int ID110 = 110;//一键添加
        public const int ID111 = 111;//兑换物品列表
        public const int ID112 = 112;//列表兑换按钮
        public const int ID113 = 113;//兑换界面排行榜
        public const int ID114 = 114;//26级任务
        public const int ID115 = 115;//赞一下
        public const int ID116 = 116;//一键兑换
        public const int ID117 = 117;//金元宝
        public const int ID118 = 118;//活动界面type
        public const int ID119 = 119;//活动内容
        public const int ID120 = 120;//日常副本
        public const int ID121 = 121;//详情界面进入列表
        public const int ID122 = 122;//无双城
        public const int ID123 = 123;//无双城详情
        public const int ID124 = 124;//竞技场
        public const int ID125 = 125;//开始竞技场
        public const int ID126 = 126;//技能界面开始
        public const int ID127 = 127;//技能选择界面开始
        public const int ID128 = 128;//技能选择物品
        public const int ID129 = 129;//技能
        public const int ID130 = 130;//技能变更
        public const int ID131 = 131;//翅膀
        public const int ID132 = 132;//提升
        public const int ID133 = 133;//培养
        public const int ID134 = 134;//角色按钮
        public const int ID135 = 135;//星魂
        public const int ID136 = 136;//星魂飞出
        public const int ID137 = 137;//激活
        public const int ID138 = 138;//角色界面技能图标
        public const int ID139 = 139;//提升图标
        public const int ID140 = 140;//可作界面
        public const int ID141 = 141;//可作tab
        public const int ID142 = 142;//一键兑换按钮
        public const int ID143 = 143;//探索
        public const int ID145 = 145;//家族开启
        public const int ID146 = 146;//新建家族
        public const int ID147 = 147;//返回
        public const int ID148 = 148;//宠物图鉴开启
        public const int ID149 = 149;//图鉴详情
        public const int ID150 = 150;//兑换道具的详情
        public const int ID160 = 160;//铸神录开启
        public const int ID161 = 161;//接取铸神录任务
        public const int ID162 = 162;//铸神录任务1
        public const int ID163 = 163;//铸神录任务2
        public const int ID164 = 164;//铸神录任务3
        public const int ID170 = 170;//每日任务开启
        public const int ID171 = 171;//每日任务刷新
        public const int ID180 = 180;//天帝开始
        public const int ID181 = 181;//天帝进度条
        public const int ID182 = 182;//前往之前
        public const int ID183 = 183;//前往传送之后
        /// <summary>
        /// Same flow as ID180 minus the ascension guidance. It is a separate value, so both can
        /// exist side by side.
        /// </summary>
        public const int ID184 = 184;//天帝开始（去除飞升引导）
        public const int ID190 = 190;//打坐开始
        public const int ID191 = 191;//打坐
        public const int ID192 = 192;//停止
        public const int ID193 = 193;
        public const int ID199 = 199;//体验卡赠送确认
        public const int ID200 = 200;//经验区域领取
        public const int ID201 = 201;//一键领取
        public const int ID202 = 202;//升级领取
        public const int ID203 = 203;//摇钱树领取
        public const int ID210 = 210;//挖宝
        public const int ID211 = 211;//送神狐
        public const int ID220 = 220;//福利开启
        public const int ID230 = 230;//祈福
        public const int ID240 = 240;//幸运女神开启
        public const int ID241 = 241;//在线领取
        public const int ID242 = 242;//累计登录
        public const int ID250 = 250;//封印关闭
        public const int ID260 = 260;//合成宝箱开启
        public const int ID261 = 261;//第一步选择第一个（四级巨锻火眼）
        public const int ID262 = 262;//第二步选择第一个（四级巨锻火眼）
        public const int ID263 = 263;//合成
        public const int ID270 = 270;//封印记录开启
        public const int ID271 = 271;//小封印机开启
        public const int ID272 = 272;//大封印机开启
        public const int ID273 = 273;//劲爆关闭
        public const int ID280 = 280;//单次召唤
        public const int ID281 = 281;
        public const int ID282 = 282;
        public const int ID283 = 283;
        public const int ID284 = 284;
        public const int ID285 = 285;
        public const int ID286 = 286;
        public const int ID287 = 287;
        public const int ID288 = 288;
        public const int ID290 = 290;//自动
        public const int ID291 = 291;//精华
        public const int ID292 = 292;//鉴定选项首位
        public const int ID293 = 293;//鉴定
        public const int ID300 = 300;//冥想开始
        public const int ID301 = 301;//冥想
        public const int ID302 = 302;//一键消除
        public const int ID303 = 303;//一键使用
        public const int ID310 = 310;//资源回收开始
        public const int ID311 = 311;//可拆分一键消除
        public const int ID312 = 312;//一键开启
        public const int ID313 = 313;//资源回收关闭
        public const int ID320 = 320;//取回物品开始
        public const int ID321 = 321;//取回物品开始2
        public const int ID322 = 322;//取回物品开始3
        public const int ID323 = 323;//取回物品开始4
        public const int ID324 = 324;//取回物品开始5
        public const int ID330 = 330;//每日签到开始
        public const int ID331 = 331;//每日签到开始2
        public const int ID332 = 332;//每日签到开始3
        public const int ID333 = 333;//每日签到开始4
        public const int ID334 = 334;//每日签到开始5
        /// <summary>
        /// Values 1000 to 1017 are used with gaps: 1001 and 1003 to 1006 are unassigned.
        /// </summary>
        public const int ID1000 = 1000;//返回基地
        public const int ID1002 = 1002;
        public const int ID1007 = 1007; //激活天帝，打开装备界面
        public const int ID1008 = 1008; //打开幻饰技能界面       
        public const int ID1009 = 1009; //打开自动添加幻饰点界面
        public const int ID1010 = 1010; //选择芭蕉扇
        public const int ID1011 = 1011; //解锁下一个幻饰点技能
        public const int ID1012 = 1012; //激活天命
        public const int ID1013 = 1013; //进入任务神诏之路
        public const int ID1014 = 1014; //点击神诏主线任务
        public const int ID1015 = 1015; //点击神诏进阶任务
        public const int ID1016 = 1016; //打开铸魂记录
        public const int ID1017 = 1017; //打开心诀界面
        public const int ID2000 = 2000;//连招做引导
        /// <summary>
        /// The two pawnshop steps take 2901 and 2902, apart from the 2000 combo step.
        /// </summary>
        public const int ID2901 = 2901; //典当行武器
        public const int ID2902 = 2902; //典当行装备


        public const int ID3000 = 3000;//主城刷怪引导

        /// <summary>
        /// 10000 and 11000 are far above every single-step ID in this class, so they cannot be
        /// confused with one.
        /// </summary>
        public const int ID10000 = 10000;//按钮提示
        public const int ID11000 = 11000;//格位提示
    }
}
