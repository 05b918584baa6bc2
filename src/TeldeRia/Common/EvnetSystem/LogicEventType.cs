/*
 * Gives each logic event a fixed integer ID as a member of one enum with int as its underlying
 * type. Apart from NONE at 0 and NotifyOPEN_TRANS at 1, the IDs form one unbroken run from 10000
 * to 10147, and each number is used once. Every value is written out, so reordering or inserting
 * members never shifts an existing ID; only editing a number does.
 */
using ScriptRuntime;

namespace TeldeRia.Common.EvnetSystem
{
    /// <summary>
    /// 与 UI / 工厂 相关的逻辑事件ID
    /// </summary>
    public enum LogicEventType
    {
        /// <summary>
        /// At 0, NONE is what default(LogicEventType) and any unassigned field of this type hold.
        /// </summary>
        NONE = 0,
        NotifyOPEN_TRANS = 1,//打开场景
        /// <summary>
        /// Starts the main run, in which each member is one higher than the one before, so
        /// (int)EVE_GOT_NET_TIME is 10001.
        /// </summary>
        EVE_ResetBagGROUP_UI = 10000, 
        EVE_GOT_NET_TIME = 10001, //获取网络时间
        EVE_MOD_GOODSGROUP_UI = 10002, 
        NotifyEquipStrongGROUP_LOBBY = 10003, 
        EVE_MOD_GOODSGROUP_LOBBY = 10004, 
        EVE_Mod_GoodsValueGROUP_UI = 10005, 
        EVE_AddGoodsGROUP_UI = 10006,
        EVE_MoveGoodsGROUP_UI = 10007, 
        EVE_OpenWareHouseGROUP_UI = 10008, 
        EVE_WareHouseInputGROUP_UI = 10009, 
        EVE_WareHouseOutputGROUP_UI = 10010, 
        EVE_RefreshWareHousePageGROUP_UI = 10011, 
        EVE_TryToUnlockWareHouseGROUP_UI = 10012, 
        EVE_RefreshBackCdGROUP_UI = 10013, 
        EVE_PackViewRefreshGROUP_UI = 10014, 
        EVE_REFRESHANDPUSHHIGHERGROUP_UI = 10015,
        EVE_OpenWareHouseEVE_OpenWareHouse = 10016,
        EVE_RefreshPackCornerGROUP_UI = 10017,
        EVE_UnlockBagGROUP_UI = 10018,
        EVE_AddDressGROUP_UI = 10019,
        EVE_DressUpGROUP_UI = 10020,
        EVE_DressDwonGROUP_UI = 10021,
        EVE_AddDressTime_UI = 10022,
        EVE_UpdateDressTime_UI = 10023,
        EVE_MOD_DRESS_PART_UI = 10024,
        EVE_DisCardDress_UI = 10025,
        EVE_AddDress_UI = 10026,
        EVE_FabaoLanSwitch = 10027,
        EVE_RefreshEquieScore = 10028,
        EVE_PetChoose = 10029,
        EVE_ShowAllActivity = 10030,
        EVE_ShowActivity = 10031,
        EVE_GetActivityInfo_InitDay = 10032,
        EVE_GetActivityInfo = 10033,
        EVE_GetAllActivityInfo = 10034,
        EVE_AutoRunNextDay = 10035,
        EVE_SelectFabaoUpgradeCostItem = 10036,
        EVE_USEGOODSRESULT = 10037,
        EVE_HideProgressBar = 10038,
        EVE_ShowQuickEquip = 10039,
        EVE_SystemOpen_ShowSystemBtn = 10040,
        EVE_SystemOpen_StartMove = 10041,
        EVE_LoadConfigEditor = 10042,
        EVE_LoadConfig = 10043,
        EVE_CurMount_Change = 10044,
        EVE_UIMaxLayer_Change = 10045,
        EVE_PetChangeStation = 10046,
        EVE_ClearAllSkillCD = 10047,
        /// <summary>
        /// EVE_LoadConfigOver (10048) is not next to EVE_LoadConfig (10043), so related names are
        /// not grouped by number.
        /// </summary>
        EVE_LoadConfigOver = 10048,
        EVE_PetQualityUpdate = 10049, //宠物品质变化
        EVE_FabaoUpgrade = 10050, //法宝升级
        EVE_ShowDetailView = 10051, //显示监狱detailview
        EVE_ChangePerformance = 10052, //设置画质
        EVE_ShowRealNameRegister = 10053, //实名注册
        EVE_InitFirstPet = 10054, //初始化首个宠物
        EVE_GainFirstPet = 10055, //第一次获得宠物，一定等待升级的时候才获得
        EVE_GetModelComplete = 10056, //模型获取完成
        EVE_MIANTASKCOMPLETED = 10057, //获取领取任务完成
        //不活动技能判断
        EVE_SKILL_CheckUnActive = 10058,
        //打坐前的判断
        EVE_BeforeSaHua = 10059,

        /// <summary>
        /// EVE_BeforeSaHua (10059) and EVE_StartSaHua (10060) are separate values, so a check
        /// against one never matches the other.
        /// </summary>
        EVE_StartSaHua = 10060,
        //捉鸡总动员相关
        EVE_CaJiLiBao = 10061,
        EVE_UIEffectOrderRefresh = 10062,
        //石头选择
        EVE_StoneChoose = 10063,
        //开始玉田螺
        EVE_YTLStart = 10064,
        //展示莲花
        EVE_ShowMainCityLotus = 10065,
        //设置玩家英灵模型
        SetLeaderAvatarModel = 10066,
        //捉鸡总动员结束
        EVE_CaiJiLiBaoEnd = 10067,
        //刷新莲花UI位置
        EVE_MoveMainCityLotus = 10068,

        /// <summary>
        /// Members without the EVE_ prefix still take numbers from the same run, because the prefix
        /// plays no part in the value.
        /// </summary>
        StopBarImmediate = 10069,
        resetQuickCureCD = 10070,
        EVE_RefreshSmallBookPage = 10071,
        EVE_PetCountDown = 10072,

        EVE_SmithyRefreshRightIcon = 10073, //幻饰刷新右边

        REFRESHFULLSKILLID = 10074,

        EVE_ShowPetEffect = 10075,

        AddCaijiAwardAnimation = 10076,                                               
        WealthMonstersMemory = 10077,
        OnSetTransferDissolve = 10078,

        OnSmithyViewLeftRectReset = 10079,
        EVE_ResetSmithyRefreshSelected = 10080,
        EVE_SmithyRefreshLeftIcon = 10081,
        EVE_ClearBaoTuNPC = 10082,
        EVE_AddGhostShadow=10083,
        EVE_RemoveGhostShadow =10084,
        /// <summary>
        /// Enum.Parse and Enum.TryParse match names case-sensitively by default, so the Eve_ and
        /// EVE_ spellings must be written exactly as declared.
        /// </summary>
        Eve_FightPointValueChange = 10085,
        Eve_FightPointValueAdd = 10086,
        EVE_CameraBlur = 10087,
        EVE_StartProgressWithoutBar = 10088,
        EVE_ReturnRoleDataFriendLately = 10089,
        /// <summary>
        /// Each Add/Remove effect pair takes two adjacent values, here 10090 and 10091, and 10092
        /// starts the next pair.
        /// </summary>
        EVE_AddBeHitIceEffect = 10090,
        EVE_RemoveBeHitIceEffect = 10091,
        EVE_AddBeHitFirEffect = 10092,
        EVE_RemoveBeHitFirEffect = 10093,
        EVE_AddBeHitSmokeEffect = 10094,
        EVE_RemoveBeHitSmokeEffect = 10095,
        EVE_PetStartSpring =10096,
        EVE_WelfarePackData=10097,
        EVE_LabaStartRoll=10098,
        EVE_CrystalLabaStartRoll = 10099,
        EVE_RefrshCrystalLabaData = 10100,
        EVE_AddBeHitLightEffect = 10101,
        EVE_RemoveBeHitLightEffect = 10102,
        EVE_EQUIP_LoadORUnload = 10103,
        EVE_ChangeLang = 10104,
        EVE_IOSGameConfigCompleted=10105,

        EVE_ClosePetWindow=10106,
        EVE_GoldMarketQueryShopInfo = 10107,
        EVE_GoldMarketGoodsData = 10108,
        EVE_GetMarketGoodsFaBao = 10109,
        EVE_GoldMarketAllShelves = 10110,
        EVE_GetShopGoldData = 10111,
        EVE_GetBaiTanLog = 10112,
        EVE_GetGoldMarkeToperate = 10113 ,
        EVE_MonsterTrans = 10114,

        EVE_RefreshBattleState=10115,
        EVE_Teacher_Question = 10116,
        EVE_Teacher_Answer = 10117,

        /// <summary>
        /// Show and Hide are separate IDs (10118/10119, 10120/10121), not one event with a flag.
        /// </summary>
        Eve_ShowHurtMonsterBlood = 10118,
        Eve_HideHurtMonsterBlood = 10119,
        Eve_ShowHurtOtherPlayerBlood = 10120,
        Eve_HideHurtOtherPlayerBlood = 10121,

        Eve_AnswerProvincialGetReward = 10122,

        EVE_TeamWorkViewRefresh = 10123,
        EVE_TeamWorkTeamApplyRefresh = 10124,
        EVE_TeamWorkSetting =10125,
        EVE_TeamWorkMoveMember = 10126,
        EVE_TeamWorkTargetRefresh = 10127,
        EVE_TeamWorkInviteFriend = 10128,
        EVE_TeamWorkInviteNear = 10129,
        EVE_TeamWorkLeaderRefresh=10130, 
        EVE_TaskListRefresh = 10131,

        EVE_AddCameraEffect = 10132,

        EVE_AncientBattleAllocCamp = 10133,

        EVE_AutoStartYTL = 10134,

        Eve_MakeSureLoginServer = 10135,
        Eve_SetDefaultServer = 10136,
        EVE_UpdateMaintainServer = 10137,

        /// <summary>
        /// 10138 and 10139 pair an add with a remove in the same way as the hit-effect events
        /// above.
        /// </summary>
        EVE_AddBuffToMyself = 10138, 
        EVE_RemoveBuffFromMyself=10139,


        /// <summary>
        /// The blank lines above skip no number, so 10140 follows 10139 directly.
        /// </summary>
        EVE_BackToLogin = 10140,
        EVE_BackToRoleSelector=10141,

        EVE_CustomerService=10142,
        EVE_ClickTask = 10143,
        EVE_HenRenBianShenJieShu = 10144,
        /// <summary>
        /// EVE_PackItemDataChange takes 10145, and the documented member below continues at 10146.
        /// </summary>
        EVE_PackItemDataChange = 10145,

        /// <summary>
        /// The next free value is 10148. C# accepts a repeated enum value without error, and the
        /// two names then compare equal. Check that a number is unused before giving it to a new
        /// event.
        /// </summary>
        EVE_RefreshSkillRightPanel = 10146,
        /// <summary>
        /// Casting an int outside the declared values, such as 10148, to this enum does not throw;
        /// it gives a value with no name, which ToString prints as the bare number.
        /// </summary>
        MonsterAddDisplay = 10147, //怪物显示名字血条

    }
}
