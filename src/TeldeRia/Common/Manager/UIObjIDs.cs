namespace TeldeRia.Common.Manager
{
    /// <summary>
    /// 系统帮助界面表情控制绑定控件
    /// </summary>
    public enum UIObjIDs
    {
        /// <summary>
        /// Values are implicit, counting from 0 in declaration order. Inserting, removing or
        /// reordering a member renumbers everything after it, except where a value is written out.
        /// </summary>
        GamemenuIconBoxContainer = 0,//系统开启图标box
        MainGameTaskBox,//任务容器box
        MainGameTaskBoxTaskDesc,//任务指向
        LeaderRoleFace,//角色头像
        LeaderRolePKMode,//角色PK模式图标
        GameLianLu,//军机
        GameQiangHua,//强化
        GameHeCheng,//合成
        GamePaiHang,//排行
        GameHuoDong,//活动
        BagPart,//背包界面
        JiFenHuishowPart,//兑换界面
        JiFenHuishowPutGoods,//兑换界面物品放置
        JiFenHuishowSubmit,//兑换问题提交
        HeChengTabBtn,//合成TabBtn
        HeChengPart,//合成
        HeChengCaiLiao,//合成料
        HeChengGoodsTarget,//合成结果
        HeChengJingShiItem,//合成目标精石
        HeChengSubmit,//合成按钮
        UseGoodsBtn,//包裹的使用按钮
        GGoodTips,//物品浮动提示控件
        GEquipTips,//装备浮动提示控件
        WorldMapTab,//区域地图切换按钮
        WorldMapTrans,//区域地图传送按钮
        GameBag,//包裹
        GameRenWu,//任务
        GameShowRadarMap,//显示雷达地图
        GameRadarMap,//雷达地图
        LianLuEquipItem,//练炉装备容器
        LianLuPart,//练炉
        LianLuTabClose,//关闭炼炉按钮
        LianLuTabBtn,//炼炉选项卡按钮
        LianLuZhuiJia,//炼炉追加
        LianLuQiangHua,//炼炉强化
        LianLuZhuiJiaSubmit,//炼炉追加提交
        /// <summary>
        /// 36 is also this member's position counting from 0, so the explicit value changes nothing
        /// today. If one member is inserted above it, LianLuZhuiJiaSubmit moves to 36 as well, and
        /// C# accepts the duplicate without error. Both names would then compare equal.
        /// </summary>
        LianLuQiangHuaSubmit=36,//炼炉强化提交
        NpcDialogPart,//NPC对话
        NpcDialogButton,//NPc对话选项容器
        ZhuanZhiPart,//转职
        ZhuanZhiSubmit,//转职提交
        ZhuanShengPart,//转生
        ZhuanShengSubmit,//转生提交
        HuoDong,//活动
        FuLi,//福利
        GuaJi,//挂机
        NPCSalePart,//npc寄售
        NPCSalePartListItem,//寄售列表
        NPCSalePartClose,//寄售关闭按钮
        AutoPart,//自动
        AutoPartStart,//自动开始按钮
        QiFuPart,//祈福界面
        QiFuPartBtn01,//第一次祈福按钮
        QiFuGiftsPartOK,//获得物品界面的确认按钮
        QiFuPartBtnCangKu,//祈福界面仓库按钮
        QiFuCangKuPart,//仓库界面
        QiFuCangKuPartQuHui,//取回按钮
        PortableBagPart,//小背包界面
        PortableBagPartGetGoods,//小背包领取按钮
        PortableBagPartBtnClose,//小背包关闭按钮
        FriendsPart,//角色界面
        FriendsPartZhengYou,//整友按钮
        FriendRecommendPart,//推荐界面
        FriendRecommendPartBtnAll,//一键添加按钮
        FriendRecommendPartBtnAdd,//列表添加按钮
        MUDuiHuanPart,//兑换界面
        MUDuiHuanPartListItemBtn,//兑换列表兑换按钮
        PaiHangPart,//排行榜页面
        PaiHangPartMoBai,//膜拜
        HuoDongPart,//活动
        HuoDongPartTabBtn,//tab按钮
        RiChangFuBenDetailpart,//日常副本详情
        RiChangFuBenDetailpartEnter,//进入日常副本详情
        RiChangFuBenPaTaFuBenPart,//爬塔副本
        RiChangFuBenPaTaFuBenPartEnter,//进入爬塔副本
        JingJiChangPart,//竞技场
        JingJiChangPartTianZhanBtn,//天占按钮
        JingjiAwardUI,//挑战奖励结算窗口
        SkillSelectPart,//技能选择
        SkillSelectPartItem,//技能选择item
        SkillIcon,//技能界面技能栏控件
        SkillIconChg,//技能提升界面技能点
        ChiBangPart,//翅膀
        ChiBangPartTiShengBtn,//提升页签
        ChiBangPartTiPeiDaiBtn,//培养带页签
        GamePayerRolePart,//角色
        XingHunPart,//星魂
        XingHunPartItem,//星魂
        XingHunPartJihuoBtn,//激活星魂符
        SkillUI,//技能界面主容器
        SkillLevUpBtn,//技能提升按钮
        DailyBiZuoUI,//可作界面
        KeZuoTab,//可作tab
        ZiYuanHuiShouBtn,//资源回收一键兑换
        CreatFamilyUI,//家族
        FamilyBtnGoback,//返回界面
        FamilyListPart,//家族列表
        PokedexUI,//界灵图鉴
        PokedexDetilUI,//界灵图鉴详情
        PokedexDetilSubmitBtn,//图鉴详情提交
        TaskPart,//任务面板
        RiChangTaskPart,//日常任务图标
        RiChangTaskShuaXingBtn,//日常任务刷新
        LeaveSafeArea,//开始进攻
        DecorationPlayEnd,//表现结束
        Exception,
        MainIconStartAutoFight,
        /// <summary>
        /// Counting from 0, Max is 107. The members after it take 108 (MingXiangPart), 109
        /// (MingXiangPartStart) and 110 (ShangCheng), all above Max.
        /// </summary>
        Max,
        MingXiangPart,//冥想
        MingXiangPartStart,
        ShangCheng,//商城
    }
}
