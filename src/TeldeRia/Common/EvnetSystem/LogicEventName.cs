/*
 * Defines the string values used to name events and event groups. Only the values matter at run
 * time: LogicEvnetSystem's string overloads join a name and a group as "name:group" and look that
 * up in a Dictionary with its default comparer, which is exact and case-sensitive. So a field name
 * may differ from its value, and two fields with one value name the same event. A few fields are
 * const, some static readonly, and most plain static and so assignable while the game runs.
 */
namespace TeldeRia.Common.EvnetSystem
{
    /// <summary>
    /// The class holds fields only. Its regions nest for reading and do not affect values; for
    /// example, the ClientPack region runs on through the Pet, guild and team sections to
    /// EVE_TryToUnlockWareHouse.
    /// </summary>
    public static class LogicEventName
    {
        /// <summary>
        /// A const value is copied into each call site at compile time, so a change needs every
        /// user rebuilt. Const fields can also be switch case labels, which the static fields below
        /// cannot.
        /// </summary>
        public const string EVE_INIT_GAME_MSG = "InitGame";
        public const string EVE_ON_PLAY_GAME = "OnPlayGame";
        #region Guide <EVE_CONDITION_OK,Guide>
        /// <summary>
        /// The value lacks the EVE_ prefix its neighbours use. Renaming the field is harmless,
        /// while changing the string affects only code that uses the field, not code that spells
        /// the literal out.
        /// </summary>
        public const string REMAIN_JDCARDS_NUM = "RemainJDCardsNum";
        public const string EVE_GROUP_TASK = "EVE_GROUP_TASK";
        public const string EVE_BEGIN_TASK = "EVE_BEGIN_TASK";
        public const string EVE_COMPLETE_TASK = "EVE_COMPLETE_TASK";
        /// <summary>
        /// Mixed case in the value counts: "EVE_GetNew_TASK" and "EVE_GETNEW_TASK" would be two
        /// different keys.
        /// </summary>
        public const string EVE_GetNew_TASK = "EVE_GetNew_TASK";
        /// <summary>
        /// A group value, appended after a colon. The name "ConditionOK" with this group would give
        /// the key "ConditionOK:Guide", and the same name in another group is a separate event.
        /// </summary>
        public static string GROUP_GUIDE = "Guide";
        /// <summary>
        /// Plain static, so any code may reassign it. A subscription keeps the key string built
        /// when it was made, so after a reassignment, publishes under the new value miss earlier
        /// subscribers.
        /// </summary>
        public static string EVE_CONDITION_SET = "ConditionSet";
        /// <summary>
        /// EVE_BREAKOFF and most guide values after it use the field name as their value;
        /// EVE_CONDITION_SET and EVE_CONDITION_OK do not.
        /// </summary>
        public static string EVE_BREAKOFF = "EVE_BREAKOFF";
        public static string EVE_TEAMCHANGE = "EVE_TEAMCHANGE";
        public static string EVE_BOSSGUIDE = "EVE_BOSSGUIDE";
        public static string EVE_CONDITION_OK = "ConditionOK";
        /// <summary>
        /// Not the same event as EVE_SkipGuide below: "EVE_GUIDE_SKIP" and "EVE_SkipGuide" are
        /// different strings and need separate subscriptions.
        /// </summary>
        public static string EVE_GUIDE_SKIP = "EVE_GUIDE_SKIP";
        public static string EVE_GUIDE_CHECKNOCOMPEL = "EVE_GUIDE_CHECKNOCOMPEL";
        public static string EVE_GUIDE_ANIM = "EVE_GUIDE_ANIM";
        public static string EVE_GUIDEOTHER_CHECK = "EVE_GUIDEOTHER_CHECK";
        public static string EVE_SkipGuide = "EVE_SkipGuide";
        #endregion

        #region Team
        /// <summary>
        /// Group values placed in the Team region. As with any group, the pairing with an event
        /// name is made by the caller, not here.
        /// </summary>
        public static string GROUP_LOBBY = "Lobby";
        public static string GROUP_UI = "UI";
        public static string EVE_TELEPORT_MAP = "TeleportMap";
        #endregion

        #region PK
        /// <summary>
        /// Assignable, unlike the readonly PK fields that follow, which keep the value set when the
        /// class is initialized.
        /// </summary>
        public static string EVE_PK_STATE_CHANGE = "PK_STATE_CHANGE";
        /// <summary>
        /// A static readonly value is read at run time rather than copied into callers. Unlike
        /// const, a changed value reaches users without rebuilding them, yet the field still cannot
        /// be reassigned.
        /// </summary>
        public static readonly string EVE_PK_BEGIN = "EvePKBegin";
        public static readonly string EVE_PK_END = "EvePKEnd";
        public static readonly string EVE_DEL_PK = "EveDelPk";
        /// <summary>
        /// A separate key from EVE_PK_END even though its value begins with "EvePKEnd"; lookups
        /// compare whole keys, never prefixes.
        /// </summary>
        public static readonly string EVE_PK_END_VIEWOPEN = "EvePKEnd_ViewOpen";
        #endregion

        /// <summary>
        /// Group value; paired with EVE_VIDEO_PLAY_END, the key would be
        /// "PlayVideoEnd:PlayVideoGroup".
        /// </summary>
        public static readonly string GROUP_VIDEO = "PlayVideoGroup";
        public static readonly string EVE_VIDEO_PLAY_END = "PlayVideoEnd";

        public static string EVE_HINT_MSG = "HintMsg";
        public static string Quick_Skill_Tips = "Quick_Skill_Tips";


        public static string ROLE_LEVEL_CHANGE = "RoleLevelChange";
        /// <summary>
        /// The value is lower-case snake_case, unlike the field name; only the value takes part in
        /// matching.
        /// </summary>
        public static string EVE_HINT_NOT_ENOUGH_DIAMOND = "not_enough_diamond";

        #region ClientPack
        public static string EVE_MOD_GOODS = "ModGoods";
        public static string EVE_MOD_DRESS_PART = "ModDressPart";
        /// <summary>
        /// Lower-case "eve_sworn" is a different key from "EVE_Sworn", so a hand-typed literal must
        /// copy this exact case.
        /// </summary>
        public static string EVE_Sworn = "eve_sworn";
        /// <summary>
        /// The value "DressOptionTime" shares little with the field name, so search for the value,
        /// not the name, when tracing string literals that use it.
        /// </summary>
        public static string EVE_MOD_DRESS_OPTION_ADD_TIME = "DressOptionTime";
        public static string EVE_Recycle = "RecycleCallBack";
        public static string EVE_AddGoodsInRecycle = "EVE_AddGoodsInRecycle";
        public static string EVE_DelGoods2Recycle = "EVE_DelGoods2Recycle";
        public static string EVE_AddDress = "EVE_AddDress";//添加背包外装备到衣柜
        public static string EVE_AddDressPackClosets = "EVE_AddDressPackClosets";
        public static string EVE_UpdateDressTime = "EVE_UpdateDressTime";
        public static string EVE_AddDressTime = "EVE_AddDressTime";

        public static string EVE_DressUp = "EVE_DressUp";
        public static string EVE_DressDown = "EVE_DressDown";
        public static string EVE_DisCardDress = "EVE_DisCardDress";

        public static string EVE_ResetBag = "ResetBagCallBack";
        /// <summary>
        /// Distinct from EVE_MOD_GOODS: "ModGoodsValue" and "ModGoods" are separate keys despite
        /// the shared start.
        /// </summary>
        public static string EVE_Mod_GoodsValue = "ModGoodsValue";

        #region Pet
        /// <summary>
        /// The pet data values below each equal their field names, so each is a key separate from
        /// EVE_UpdateRolePetData.
        /// </summary>
        public static string EVE_UpdateRolePetExpData = "EVE_UpdateRolePetExpData";
        public static string EVE_UpdateRolePetHuoliData = "EVE_UpdateRolePetHuoliData";
        public static string EVE_UpdateRolePetLifeData = "EVE_UpdateRolePetLifeData";
        public static string EVE_UpdateRolePetStrengthData = "EVE_UpdateRolePetStrengthData";
        public static string EVE_UpdateRolePetData = "EVE_UpdateRolePetData";

        public static string EVE_ApplyPetPropertyItem = "EVE_ApplyPetPropertyItem";
        public static string EVE_SetPetSpringConfirm = "EVE_SetPetSpringConfirm";
        public static string EVE_GetPetSpringStation = "EVE_GetPetSpringStation";
        public static string EVE_SetSpringAllPetData = "EVE_SetSpringAllPetData";
        public static string EVE_SetSpringInviteResult = "EVE_SetSpringInviteResult";
        public static string EVE_SetInviteResult = "EVE_SetInviteResult";
        public static string EVE_SystemOpen = "EVE_SystemOpen";
        public static string EVE_NoticeSpringStop = "EVE_NoticeSpringStop";
        public static string EVE_RoleRelifeCallPetFight = "EVE_RoleRelifeCallPetFight";
        public static string EVE_RefreshPetList = "EVE_RefreshPetList";
        public static string EVE_SetSpringPetDone = "EVE_SetSpringPetDone";
        public static string EVE_SetSpringCount = "EVE_SetSpringCount";
        public static string EVE_SetSpringPanelShow = "EVE_SetSpringPanelShow";
        public static string EVE_AcceptSpringEgg = "EVE_AcceptSpringEgg"; //灌注宠物蛋

        public static string EVE_PetGridAdd = "EVE_PetGridAdd";                // 宠物栏位增加 
        public static string EVE_PetItemClickActionDone = "EVE_PetItemClickActionDone";      // 宠物 Item OnClick事件 
        public static string EVE_PetDropAction = "EVE_PetDropAction";              // 宠物 Drop
        public static string EVE_PetEggSpringTime = "EVE_PetEggSpringTime";        // 蛋灌注时间

        public static string EVE_PetSpringRelaxShow = "EVE_PetSpringRelaxShow";       // 显示灌注期
        public static string EVE_PetResetApt = "EVE_PetResetApt";               // 重置天赋
        public static string EVE_PetSetApt = "EVE_PetSetApt";                // 培养天赋
        /// <summary>
        /// The value "EVE_AddCultivation" omits the Pet part of the field name, and
        /// EVE_PetAddComprehen below likewise maps to "EVE_AddComprehen".
        /// </summary>
        public static string EVE_PetAddCultivation = "EVE_AddCultivation";          // 升级加培养
        public static string EVE_PetAddComprehen = "EVE_AddComprehen";            // 升级加悟性


        public static string EVE_SkillStudy = "EVE_SkillStudy";             // 宠物技能学习界面, 技能记忆
        public static string EVE_SkillLock = "EVE_SkillLock";              // 宠物技能学习界面，锁
        public static string EVE_PetSkillUpLev = "EVE_PetSkillUpLev";            // 宠物技能学习界面，技能升级
        public static string EVE_PetSkillTRANSFER = "EVE_PetSkillTRANSFER";          // 传功
        public static string EVE_PetSkillBookUp = "EVE_PetSkillBookUp";           // 宠物技能学习界面，升级随机技能
        public static string EVE_MainPetSkillBookUp = "EVE_MainPetSkillBookUp";               // 升级主宠物统一技能
        #endregion

        public static string EVE_AddGoods = "AddGoods";
        /// <summary>
        /// A different key from EVE_AddDress above; "EVE_AddNewDress" and "EVE_AddDress" do not
        /// match each other.
        /// </summary>
        public static string EVE_AddNewDress = "EVE_AddNewDress";
        public static string EVE_MoveGoods = "MoveGoods";
        public static string EVE_PackViewRefresh = "EVE_PackViewRefresh";
        public static string EVE_REFRESHANDPUSHHIGHER = "EVE_REFRESHANDPUSHHIGHER";
        public static string EVE_OpenWareHouse = "OpenWareHouse";
        public static string EVE_RefreshPackCorner = "EVE_RefreshPackCorner";
        public static string EVE_CloseTips = "EVE_CloseTips";
        public static string EVE_RefreshTips = "EVE_RefreshTips";
        public static string EVE_WareHouseInput = "WareHouseInput";
        public static string EVE_WareHouseOutput = "WareHouseOutput";
        public static string EVE_RefreshWareHousePage = "RefreshWareHousePage";
        public static string EVE_RefreshBookBoxPage = "RefreshBookBoxPage";

        /// <summary>
        /// Guild values such as this one drop the EVE_ prefix, while some neighbours such as
        /// EVE_UPDATEBANGHUIBULLETIN keep it. The prefix cannot be assumed when writing a literal.
        /// </summary>
        public static string EVE_RefreshMyGuildInfo = "RefreshMyGuildInfo";
        public static string EVE_UpdateGuildFund = "UpdateGuildFund";
        public static string EVE_UPDATEBANGHUIBULLETIN = "EVE_UPDATEBANGHUIBULLETIN";
        public static string EVE_UpdateGuildBuilding = "UpdateGuildBuilding";
        public static string EVE_GetNewEventList = "GetNewEventList";
        public static string EVE_RefreshMemberList = "RefreshMemberList";
        public static string EVE_MemberUpdate = "MemberUpdate";
        public static string EVE_UpdateBangGong = "UpdateBangGong";
        //消息
        public static string EVE_CreateGuildSuccess = "CreateGuildSuccess";
        public static string EVE_QuitFromGuild = "QuitFromGuild";
        public static string EVE_GetGuildList = "GetGuildList";
        // 组队
        public static string EVE_DisplayFuBenUI = "DisplayFuBenUI";

        /// <summary>
        /// The team UI values drop the EVE_ prefix and keep the rest of the name, for example
        /// "DisplayTeamUI".
        /// </summary>
        public static string EVE_DisplayTeamUI = "DisplayTeamUI";
        public static string EVE_RefreshTeamUI = "RefreshTeamUI";
        public static string EVE_RefreshMyTeamUI = "RefreshMyTeamUI";
        public static string EVE_RefreshNearTeam = "RefreshNearTeam";
        public static string EVE_RefreshNearPlayer = "RefreshNearPlayer";
        public static string EVE_RefreshTarget = "RefreshTarget";
        public static string EVE_RefreshBuildTeam = "RefreshBuildTeam";
        public static string EVE_RefreshTeamBroadcast = "RefreshTeamBroadcast";
        public static string EVE_RefreshTeamAutoMatch = "RefreshTeamAutoMatch";

        #region ClientTeamIpml
        /// <summary>
        /// 离开队伍成功
        /// </summary>
        public static string EVE_RefreshLeaveTeam = "RefreshLeaveTeam";

        /// <summary>
        /// 解散队伍成功
        /// </summary>
        public static string EVE_RefreshDissolveTeam = "RefreshDissolveTeam";
        //队员伤害血量变化
        public static string EVE_RefreshTeamDamage = "RefreshTeamDamage";

        //召唤队员
        public static string EVE_RefreshCallTeam = "RefreshCallTeam";

        //取消跟随
        public static string EVE_RefreshCancelFollow = "RefreshCancelFollow";

        //申请队员
        public static string EVE_RefreshTeamApply = "RefreshTeamApply";

        public static string EVE_RefreshTeamMemberShow = "RefreshTeamMemberShow";

        //刷新队员面板
        public static string EVE_RefreshMemberModalData = "RefreshMemberModalData";
        #endregion

        #region 帮会EventType
        public static string EVE_UpdateMyGuildInfo = "UpdateMyGuildInfo";
        public static string EVE_GuildMemberAduitListResult = "GuildMemberAduitListResult";
        /// <summary>
        /// The value "UPDATEBHVERIFY" has no EVE_ prefix, though the field name does.
        /// </summary>
        public static string EVE_UPDATEBHVERIFY = "UPDATEBHVERIFY";
        public static string EVE_DONATEBGMONEY_Result = "DONATEBGMONEY_Result";
        public static string EVE_RefreshBangGongAndExtraMoney = "RefreshBangGongAndExtraMoney";
        public static string EVE_NotifyGETBHREWORD = "NotifyGETBHREWORD";
        public static string EVE_BuyGuildItemResult = "EVE_BuyGuildItemResult";
        public static string EVE_RefreshBangHuiSkill = "EVE_RefreshBangHuiSkill";
        public static string EVE_DestoryGuild = "EVE_DestoryGuild";
        public static string EVE_RemoveMember = "EVE_RemoveMember";
        public static string EVE_CHGBHMEMBERZHIWU = "EVE_CHGBHMEMBERZHIWU";
        #endregion

        #region PK
        /// <summary>
        /// A second region titled PK. Region names are only labels, so this field is an ordinary
        /// member of the same class as the earlier PK fields.
        /// </summary>
        public static string EVE_GetArenaDetails = "EVE_GetArenaDetails";
        #endregion

        //当人物升级的时候，通知各个依赖组件执行刷新运算
        public static string EVE_ExpChange = "ExpChange";

        /// <summary>
        /// The value starts with "Eve" in Pascal case, like EVE_PK_BEGIN, rather than with "EVE_".
        /// </summary>
        public static string EVE_ChargeNumChange = "EveChargeNumChange";
        public static string EVE_UnlockBag = "EVE_UnlockBag";

        public static string EVE_TryToUnlockWareHouse = "EVE_TryToUnlockWareHouse";
        #endregion

        #region  场景事件
        /// <summary>
        /// 点击Npc消息
        /// </summary>
        public static string EvE_ClickMonster = "EvE_ClickMonster";

        /// <summary>
        /// 点击Boss消息
        /// </summary>
        public static string EvE_ClickBoss = "EvE_ClickBoss";

        /// <summary>
        /// 点击宠物
        /// </summary>
        public static string Eve_ClickPet = "Eve_ClickPet";
        /// <summary>
        /// Field names here mix the prefixes Eve_, EVE_ and EvE_. C# names are case-sensitive, so
        /// EvE_ClickPet would be a different field from Eve_ClickPet.
        /// </summary>
        public static string Eve_PetDeadAction = "Eve_PetDeadAction";        // 宠物死亡（当前活动宠物）
        public static string EVE_PetReliveCount = "EVE_PetReliveCount";     // 复活次数

        /// <summary>
        /// 怪物血量变化
        /// </summary>
        public static string EvE_MonsetrHPChange = "EvE_MonsetrHPChange";

        /// <summary>
        /// Boss血量变化
        /// </summary>
        public static string EvE_BossHPChange = "EvE_BossHPChange";

        /// <summary>
        /// 世界Boss血量变化
        /// </summary>
        public static string EvE_BossWildHPChange = "EvE_BossWildHPChange";

        /// <summary>
        /// Diatance Judage
        /// </summary>
        public static string EvE_DiatanceJudage = "EvE_DiatanceJudage";

        /// <summary>
        /// 主界面变化
        /// </summary>
        public static string EvE_MainUIViewChildState = "EvE_MainUIViewChildState";

        #endregion

        #region Arena
        public static string EVE_ARENA_BUYNYMBER_Result = "EVE_ARENA_BUYNYMBER_Result";
        public static string EVE_ARENA_REMOVE_CD_Result = "EVE_ARENA_REMOVE_CD_Result";
        public static string EVE_NOTIFY_ARENAINTEGRALNUM = "EVE_NOTIFY_ARENAINTEGRALNUM";
        public static string EVE_ShowArenaRank = "ShowArenaRank";
        public static string EVE_RefreshIntegral = "RefreshIntegral";
        public static string EVE_JINGJI_CHALLENGEINFO_Result = "EVE_JINGJI_CHALLENGEINFO_Result";

        //技能检查
        public static string EVE_SKILL_CANNOT_CAST = "even_skill_cannot_cast";
        //新手真人打引导通知
        public static string EVE_NewBeeFightSetSkill = "EVE_NewBeeFightSetSkill";
        /// <summary>
        /// Values in this group use an "even_" prefix, and EVE_SKILL_CD maps to
        /// "even_cast_skill_cdbig", whose wording differs from the field name.
        /// </summary>
        public static string EVE_SKILL_FALSE = "even_skill_false";
        public static string EVE_SKILL_CD = "even_cast_skill_cdbig";
        /// <summary>
        /// The value "hide_skill_tip" carries no prefix at all.
        /// </summary>
        public static string EVE_SKILL_HIDE_TIP = "hide_skill_tip";
        public static string EVE_SKILL_CD_CDCOOL_DOWN = "even_skill_cdcool_down";
        /// <summary>
        /// The value "EVE_SKILL_UnActive" drops the Check part of the field name.
        /// </summary>
        public static string EVE_SKILL_CheckUnActive = "EVE_SKILL_UnActive";

        public static string EVE_FuBenCountDown = "EVE_FuBenCountDown";
        public static string EVE_FuBenExit = "EVE_FuBenExit";
        public static string EVE_FuBenMonsterCountUpdate = "EVE_FuBenMonsterCountUpdate";
        /// <summary>
        /// The capital V in "EVE_FuBenOVer" is part of the key, so a literal spelled
        /// "EVE_FuBenOver" would not reach subscribers made through this field.
        /// </summary>
        public static string EVE_FuBenOver = "EVE_FuBenOVer";
        public static string EVE_RefreshArenaSkill = "EVE_RefreshArenaSkill";
        public static string EVE_BuyArenaItemResult = "EVE_BuyArenaItemResult";
        #endregion

        #region 玩家基本信息
        public static string EVE_GetRoleInfo = "EVE_GetRoleInfo";

        /// <summary>
        /// NetWork.RoleAddAutoFightInfo
        /// </summary>
        public static string EVE_AutoFightInfo = "EVE_AutoFightInfo";

        //清空申请列表
        public static string CLEARREQUESTLIST_Result = "CLEARREQUESTLIST_Result";

        public static string EVE_CloseChangePosition = "EVE_CloseChangePosition";
        #endregion

        #region 社交事件
        public static string EVE_GetFriendGroupList = "EVE_GetFriendGroupList";
        public static string EVE_UpdateFriendValue = "EVE_UpdateFriendValue";
        public static string EVE_GetFriendSearchResult = "EVE_GetFriendSearchResult";
        public static string EVE_GetRecommendFriendList = "EVE_GetRecommendFriendList";
        public static string EVE_GetNewFriendApply = "EVE_GetNewFriendApply";
        public static string EVE_APPLY_FRIEND_Result = "EVE_APPLY_FRIEND_Result";
        public static string EVE_RemoveRecommendFriendData = "EVE_RemoveRecommendFriendData";
        /// <summary>
        /// The value repeats the field name letter for letter, as most fields in this region do.
        /// </summary>
        public static string EVE_FriecdChatRedPointPush = "EVE_FriecdChatRedPointPush";
        public static string EVE_FriecdChatReaded = "EVE_FriecdChatReaded";
        public static string EVE_UpdateFriendApplyPoint = "EVE_UpdateFriendApplyPoint";
        public static string EVE_FriecdSysRedPoint = "EVE_FriecdSysRedPoint";
        public static string EVE_RemoveLately = "EVE_RemoveLately";
        #endregion

        #region NPC商店
        public static string EVE_RefreshNPCShop = "EVE_RefreshNPCShop";
        #endregion

        #region 活动
        /// <summary>
        /// The value has no EVE_ prefix and matches the field name exactly.
        /// </summary>
        public static string SOCIETY_EVENTPUSH = "SOCIETY_EVENTPUSH";
        #endregion

        #region Boss
        public static string PUSHCaiFuBoss = "PUSHCaiFuBoss";
        #endregion

        #region 各类名字显示事件
        //名字显示事件
        public static string EVE_RoleName = "RoleDisplay";
        /// <summary>
        /// The value "PetDisplay" does not contain the field name. The same holds for EVE_RoleName
        /// ("RoleDisplay") and EVE_PlayerPetMove ("RefreshPetPos").
        /// </summary>
        public static string EVE_PetName = "PetDisplay";
        public static string EVE_PlayerPet = "AddPlayerPet";
        public static string EVE_PlayerPetMove = "RefreshPetPos";
        public static string EVE_PET_READY = "PetReady";
        public static string EVE_PET_STANDBY = "PetStandby";
        public static string EVE_PetNewName = "PetNewName";         // 宠物命名显示新名称
        public static string EVE_PetChangeName = "PetChangeName";       // 宠物改名
        /// <summary>
        /// The value "NpcDisplay2" ends in a 2 that the field name lacks; matching needs that exact
        /// string.
        /// </summary>
        public static string EVE_NpcName = "NpcDisplay2";
        //血量显示事件
        public static string EVE_DamageUI = "DamegeUI";
        //聊天事件
        public static string EVE_BubbleUI = "BubbleUI";
        #endregion 各类名字显示事件

        //角色事件
        public static string EVE_RefreshRoleInfo = "EVE_RefreshRoleInfo";
        //飞行光效
        public static string EVE_EffectFly = "EffectFly";

        //有关掉落
        public static string EVE_GameDropPack = "GameDropPack";
        // 坐骑
        public static string EVE_CreateHorse = "CreateHorse";
        /// <summary>
        /// The value "Zuoqi" equals the name without its prefix, as "CreateHorse" does for
        /// EVE_CreateHorse.
        /// </summary>
        public static string EVE_Zuoqi = "Zuoqi";
        //反弹伤害添加进来
        public static string EVE_REFRESHATTACKBACK = "EVE_REFRESHATTACKBACK";
        //Begin光效增加接口（根据光效配置，模型对象）
        public static string EVE_AddFxProEffect = "EVE_AddFxProEffect";
        public static string EVE_ShowEffect = "EVE_ShowEffect";

        public static string EVE_RefreshSpecialData = "EVE_RefreshSpecialData";//刷新QQ黄钻、女王黄钻数据
        public static string EVE_MasterCGStateChange = "EVE_MasterCGStateChange";//打开师傅cg界面，锁定解除玩家点击


        #region Transmit
        public static string EVE_ShowProgressBar = "EVE_ShowProgressBar";
        /// <summary>
        /// Holds the same value as EVE_ShowProgressBar, so the two fields name one event: a publish
        /// through either reaches subscribers registered through either.
        /// </summary>
        public static string EVE_ShowProgressBarCommon = "EVE_ShowProgressBar";
        public static string EVE_ShowProgressBarAndPlay = "EVE_ShowProgressBarAndPlay";
        /// <summary>
        /// The value "EVE_StopChangeMap" does not follow the field name, so search for that value
        /// when tracing what handles it.
        /// </summary>
        public static string EVE_StopProgressBar = "EVE_StopChangeMap";
        public static string EVE_Synchronization = "EVE_Synchronization";
        #endregion

        #region 名字上头
        public static string EVE_AddRoleOfName = "EVE_AddRoleOfName";
        public static string EVE_LevelRoleOfName = "EVE_LevelRoleOfName";
        public static string EVE_NameColorChange = "EVE_NameColorChange";
        #endregion

        #region Mini_Map
        public static string EVE_ShowXunluTag = "EVE_ShowXunluTag";
        public static string EVE_ShowXunluDefault = "EVE_ShowXunluDefault";

        public static string EVE_ShowXunluTagInReLoad = "EVE_ShowXunluTagInReLoad";
        #endregion

        public static string EVE_RefreshBackCd = "EVE_RefreshBackCd";
        /// <summary>
        /// The value is all upper-case "EVE_REFRESHPERFORMANCE", so the field name's mixed-case
        /// spelling typed as a literal would be another key.
        /// </summary>
        public static string EVE_RefreshPerformance = "EVE_REFRESHPERFORMANCE";

        #region WorldBoss
        public static string EVE_WorldBossEndTick = "EVE_WorldBossEndTick";
        public static string EVE_WorldBossCaiJiWuName = "EVE_WorldBossCaiJiWuName";
        #endregion

        #region Gem
        public static string EVE_RefreshInlayGem = "EVE_RefreshInlayGem";//刷新镶嵌宝石
        public static string EVE_RefreshGemLevelUp = "EVE_RefreshGemLevelUp";//刷新宝石等级
        /// <summary>
        /// Same value as EVE_RefreshGemLevelUp, so these two fields are one event and share all
        /// subscribers.
        /// </summary>
        public static string EVE_RefreshStoneSmurfs = "EVE_RefreshGemLevelUp";
        /// <summary>
        /// The value "EVE_RefreshLeftList" leaves out the Gem part of the field name.
        /// </summary>
        public static string EVE_RefreshGemLeftList = "EVE_RefreshLeftList";// 刷新左侧宝石列表
        #endregion

        public static string EVE_LoadEffect = "EVE_LoadEffect";
        public static string EVE_RefreshPkProtect = "EVE_RefreshPkProtect";

        #region 排行榜
        public static string EVE_PaihangbangGuild = "EVE_PaihangbangGuild";
        public static string EVE_PaihangbangGuildData = "EVE_PaihangbangGuildData";
        #endregion

        public static string EVE_PetStartSkill = "EVE_PetStartSkill";
        #region 法宝鉴定
        public static string EVE_FabaoPropertyRenascence = "EVE_FabaoPropertyRenascence";  //属性重生
        public static string EVE_FabaoPropertySubstitute = "EVE_FabaoPropertySubstitute";  //属性替换
        public static string EVE_FabaoReplaceSetProperty = "EVE_FabaoReplaceSetProperty";  //属性套装替换
        /// <summary>
        /// EVE_PropertyEquipRenascene and EVE_FabaoPropertyEquipRenascene hold different values and
        /// are separate events, as are the two PropertyEquipSubstitute fields below.
        /// </summary>
        public static string EVE_PropertyEquipRenascene = "EVE_PropertyEquipRenascene";
        public static string EVE_FabaoPropertyEquipRenascene = "EVE_FabaoPropertyEquipRenascene";  //属性装备重生
        public static string EVE_PropertyEquipSubstitute = "EVE_PropertyEquipSubstitute";  //属性装备替换
        public static string EVE_FabaoPropertyEquipSubstitute = "EVE_FabaoPropertyEquipSubstitute";  //属性装备替换
        public static string EVE_FabaoCompose = "EVE_FabaoCompose";
        public static string EVE_SmithyCommonTips = "EVE_SmithyCommonTips"; //铁匠铺提示
        #endregion

        /// <summary>
        /// EVE_PetBubbleCreate and EVE_RoleBubble are distinct keys, and both differ from
        /// EVE_BubbleUI, whose value is "BubbleUI".
        /// </summary>
        public static string EVE_PetBubbleCreate = "EVE_PetBubbleCreate"; //泡泡
        public static string EVE_RoleBubble = "EVE_RoleBubble"; //泡泡


        #region  聚魂晶
        public static string EVE_MagicCrystalReply = "EVE_MagicCrystalReply";   // 聚魂晶改名回应
        #endregion

        #region 貔貅
        public static string EVE_HuntingSoul = "EVE_HuntingSoul";   //貔貅猎魂
        #endregion
        #region 石之契约（事件）
        /// <summary>
        /// These fields have no EVE_ prefix, and each value equals its field name.
        /// </summary>
        public static string LabaBigGiftView_SetStartGamebtn = "LabaBigGiftView_SetStartGamebtn";
        public static string LabaBigGiftView_RefreshData = "LabaBigGiftView_RefreshData";
        public static string LabaBigGiftView_ShowMsgBox = "LabaBigGiftView_ShowMsgBox";
        public static string LabaBigGiftView_ShowMsgBoxShuiJing = "LabaBigGiftView_ShowMsgBoxShuiJing";
        public static string LabaBigGiftView_StartScrollView = "LabaBigGiftView_StartScrollView";
        #endregion
        public static string EVE_UPDATETASK = "EVE_UPDATETASK";
        public static string EVE_SKILLUI = "EVE_SKILLUI";

        public static string EVE_NEWBEE_GUIDE = "EVE_NEWBEE_GUIDE"; //直接使用结构体
        /// <summary>
        /// The value "EVE_StopAutoFight" is in mixed case, unlike the upper-case field name.
        /// </summary>
        public static string EVE_STOPAUTOFIGHT = "EVE_StopAutoFight";

        /// <summary>
        /// The values "EVE_Voice" and "EVE_Record" differ in case from their field names.
        /// </summary>
        public static string EVE_VOICE = "EVE_Voice";      // NPC语音播放
        public static string EVE_RECORD = "EVE_Record";      // NPC录音播放

        //Sq角色系统拓展
        //Npc
        public static string EVE_NPCCreate = "EVE_NPCCreate";           // Npc添加
        public static string EVE_NPCDes = "EVE_NPCDes";              // Npc移除

        public static string EVE_REFRESHDIAMONDUI = "EVE_REFRESHDIAMONDUI";
        //SDK
        public static string EVE_OBB_LOADER = "EVE_OBB_LOADER";     //OBB下载进度回调

        /// <summary>
        /// Like most fields here, these are plain assignable statics whose text equals the field
        /// name.
        /// </summary>
        public static string EVE_MP_FORCE_REFRESH = "EVE_MP_FORCE_REFRESH";
        public static string EVE_RefreshFightPoint = "EVE_RefreshFightPoint";
        public static string EVE_RefreshLostSoul = "EVE_RefreshLostSoul";
    }
}
