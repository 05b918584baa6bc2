/*
 * Builds a fixed catalogue of UI screens as static UIType instances. Each instance carries a
 * resource path, a short name cut from that path, a window type, a layer, and flags for modal,
 * Dof, delayed close, dont-destroy and resource loading. Every constructor call adds its new
 * instance to the static DicAllTypes dictionary, so the field initializers below fill that
 * registry in declaration order the first time the class is touched. Each entry is a single shared
 * object, so its public fields and Data act as global per-screen state.
 */
using System;
using System.Collections.Generic;

namespace UIFramework
{
    /// <summary>
    /// UIType overrides only ToString, so equality and hashing are by reference. Two entries built
    /// with the same path therefore stay separate dictionary keys and separate objects, each with
    /// its own Data, context and configNode.
    /// </summary>
    public class UIType
    {
        /// <summary>
        /// The constructor never sets this public field, so it is null until some caller assigns
        /// it. Because each entry is a static singleton, whatever is stored here is seen by every
        /// user of that entry.
        /// </summary>
        public BaseContext context;
        /// <summary>
        /// Layer assigned to a screen, defaulting to normal. The entries below use cover three
        /// times, top four times, story seven times (NPCDialogView and CGTalkingView among them),
        /// toptop only for indexIds 155 to 158, and cgRoot only for PlayCGView.
        /// </summary>
        public enum ViewLayerType
        {
            /// <summary>
            /// The members have explicit values, so an int cast of a layer yields 0 to 5 in
            /// declaration order. Renumbering or reordering changes those ints.
            /// </summary>
            normal = 0,
            cover = 1,
            top = 2,
            story = 3,
            toptop = 4,
            /// <summary>
            /// Highest value in the enum, and only PlayCGView passes it.
            /// </summary>
            cgRoot = 5
        }
        /// <summary>
        /// Like context, this is left null by the constructor and shared through the static
        /// instance. Any later assignment is visible to every holder of the entry.
        /// </summary>
        public UiTypeConfigDataItem configNode;
        /// <summary>
        /// Set once from lt, but unlike the auto-properties below it is a public field. Any code
        /// can overwrite it, and the new layer then applies to every later use of the same static
        /// entry.
        /// </summary>
        public ViewLayerType layerType;
        /// <summary>
        /// Copied from the first constructor argument. It is separate from the value DicAllTypes
        /// stores for the instance, which comes from registration order. Nothing in this class
        /// looks an entry up by indexId.
        /// </summary>
        public int indexId;
        /// <summary>
        /// Only the index and path are required. Everything else defaults to a fullScreen,
        /// non-modal, normal-layer window with Dof on, no close delay, normal destruction and no
        /// resource loading. Every entry below passes arguments by position. For example,
        /// PackView's realFullScreen, true, normal, true, 0.1f gives modal true, Dof true and a 0.1
        /// second delay, while isDontDestroy and isUseRes keep false.
        /// </summary>
        public UIType(int _indexid, string path, windowType wt = windowType.fullScreen, bool bHasModal = false, 
            ViewLayerType lt = ViewLayerType.normal, bool bHasDof = true, float delayCloseSecs = 0, bool isDontDestroy = false, bool isUseRes = false)
        {
            indexId = _indexid;
            // Path is stored before Name is derived. A null path is stored here, then makes the
            // Substring step throw NullReferenceException. Inside the static initializers, that
            // exception surfaces as a TypeInitializationException for the whole class.
            Path = path;
            // No entry in this class passes the ninth argument, so IsUseRes is false for every
            // entry listed here.
            IsUseRes = isUseRes;
            // Name is the text after the last slash. For "View/MainUIView", LastIndexOf returns 4,
            // and Substring(5) gives "MainUIView". A path with no slash gives -1 + 1 = 0, so the
            // whole path becomes the name. A path ending in a slash gives an empty name.
            Name = path.Substring(path.LastIndexOf('/') + 1);
            wintype = wt;
            HasModal = bHasModal;
            layerType = lt;
            HasDof = bHasDof;
            // Stored exactly as passed, with no range check. Across the entries below, the values
            // are 0, 0.05 or 0.1.
            DelayCloseSecs = delayCloseSecs;
            IsDontDestroy = isDontDestroy;
            // Each instance is registered with the dictionary's current Count as its value, so
            // values run 0, 1, 2 in construction order: MainUI gets 0, LoadingGame 1, HintMsg 2.
            // Keys compare by reference, so Add does not collide for a fresh instance. It runs on
            // every construction, though, so any UIType created later at runtime also joins the
            // shared registry.
            DicAllTypes.Add(this, DicAllTypes.Count);
        }
        /// <summary>
        /// Static field initializers run in textual order, so this dictionary exists before
        /// MainUI's constructor calls Add. Placing it below any UIType field would leave it null at
        /// that moment and make the type initializer throw. It is public and mutable, and values
        /// come from Count. If entries are removed from outside, later registrations can reuse a
        /// value already held by another entry.
        /// </summary>
        public static Dictionary<UIType, int> DicAllTypes = new Dictionary<UIType, int>();
        /// <summary>
        /// Passes true as the eighth argument, making MainUI one of five entries with IsDontDestroy
        /// set. The other four are HintMsg, RoleInfoViewGoto, TipsView and PlayCGView.
        /// </summary>
        public static readonly UIType MainUI = new UIType(0, "View/MainUIView", windowType.fullScreen, false, ViewLayerType.normal, true, 0, true);//!<主界面

        /// <summary>
        /// Gives only up to the layer, so LoadingGame sits on the top layer with the default Dof
        /// on, zero delay and normal destruction.
        /// </summary>
        public static readonly UIType LoadingGame = new UIType(1, "View/LoadingGameView", windowType.fullScreen, false, ViewLayerType.top);

        /// <summary>
        /// Combines the cover layer with dont-destroy. It is the only cover entry that sets the
        /// eighth argument.
        /// </summary>
        public static readonly UIType HintMsg = new UIType(2, "View/HintMsgView", windowType.fullScreen, false, ViewLayerType.cover, true, 0, true);//!<提示对话框

        /// <summary>
        /// With only index and path, Login takes every default: fullScreen, non-modal, normal
        /// layer, Dof on and zero delay.
        /// </summary>
        public static readonly UIType Login = new UIType(3, "View/LoginView");
        public static readonly UIType RoleSelector = new UIType(4, "View/RoleSelectorView");
        public static readonly UIType RoleCreator = new UIType(5, "View/RoleCreatorView");
        public static readonly UIType Setting = new UIType(6, "View/SettingView", windowType.mod_halfTspBak);
        public static readonly UIType ChatView = new UIType(7, "View/ChatView", windowType.mod_tspBak);
        public static readonly UIType ChatSetting = new UIType(8, "View/ChatSettingView", windowType.mod_halfTspBak);
        /// <summary>
        /// Uses the modal, Dof and 0.1 second delay combination that many larger entries share.
        /// JiaoYiSuoView on the next line passes 0 explicitly, which equals the default.
        /// </summary>
        public static readonly UIType PackView = new UIType(9, "View/PackView", windowType.realFullScreen, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType JiaoYiSuoView = new UIType(10, "View/JiaoYiSuoView", windowType.realFullScreen, true, ViewLayerType.normal, true, 0);
        public static readonly UIType DailyFuBenView = new UIType(11, "View/DailyFuBenView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType TeamUIView = new UIType(12, "View/TeamUIView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType TeamMatchView = new UIType(13, "View/TeamMatchView", windowType.mod_halfTspBak);
        public static readonly UIType TeamApplyListView = new UIType(14, "View/TeamApplyListView", windowType.mod_halfTspBak);
        public static readonly UIType TeamPropagandaView = new UIType(15, "View/TeamPropagandaView", windowType.mod_halfTspBak);
        public static readonly UIType FriendandEmailView = new UIType(16, "View/FriendandEmailView", windowType.mod_halfTspBak);
        /// <summary>
        /// Passing fullScreen and false explicitly gives the same result as omitting them, since
        /// both equal the constructor defaults.
        /// </summary>
        public static readonly UIType RoleInfoAttributeTipsView = new UIType(17, "View/RoleInfoAttributeTipsView", windowType.fullScreen, false);
        public static readonly UIType RoleInfoView = new UIType(18, "View/RoleInfoView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType RoleInfoViewGoto = new UIType(19, "View/RoleInfoViewGoto", windowType.fullScreen, false, ViewLayerType.normal, true, 0, true);
        public static readonly UIType RoleInfoViewDesignation = new UIType(20, "View/RoleInfoViewDesignation", windowType.mod_halfTspBak);
        public static readonly UIType MapView = new UIType(21, "View/MapView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType ShopRechargeView = new UIType(22, "View/ShopRechargeView", windowType.realFullScreen, false, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType ShopPresentView = new UIType(23, "View/ShopPresentView", windowType.mod_halfTspBak);
        public static readonly UIType ShopUIExchangeView = new UIType(24, "View/ShopUIExchangeView", windowType.mod_halfTspBak);
        public static readonly UIType RechargeRewardView = new UIType(25, "View/RechargeRewardView", windowType.mod_halfTspBak);
        public static readonly UIType RechargeInstructView = new UIType(26, "View/RechargeInstructView", windowType.mod_halfTspBak);
        public static readonly UIType VIPPrivilegeView = new UIType(27, "View/VIPPrivilegeView", windowType.mod_halfTspBak);
        public static readonly UIType FreightTaskUIView = new UIType(28, "View/FreightTaskUIView", windowType.mod_halfTspBak);
        public static readonly UIType FreightNextOrderView = new UIType(29, "View/FreightNextOrderView", windowType.mod_halfTspBak);
        public static readonly UIType PokedexUIView = new UIType(30, "View/PokedexUIView", windowType.mod_halfTspBak);
        public static readonly UIType PokedexDetilView = new UIType(31, "View/PokedexDetilView", windowType.mod_halfTspBak);
        public static readonly UIType PokedexAttributeAdditionView = new UIType(31, "View/PokedexAttributeAdditionView", windowType.mod_halfTspBak);
        public static readonly UIType ShouChongFirstView = new UIType(32, "View/ShouChongFirstView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType ShouChongDailyView = new UIType(33, "View/ShouChongDailyView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true, 0.1f);
        /// <summary>
        /// NPCDialogView is one of four entries that pass false for Dof; the others are PintuView,
        /// FunOpenView and NKMovieUIView. Every other entry leaves HasDof true.
        /// </summary>
        public static readonly UIType NPCDialogView = new UIType(34, "View/NPCDialogView", windowType.fullScreen, true, ViewLayerType.story, false);
        public static readonly UIType UserItemView = new UIType(35, "View/UserItemView", windowType.fullScreen, false, ViewLayerType.normal);
        public static readonly UIType MasterCGView = new UIType(36, "View/MasterCGView", windowType.fullScreen, false, ViewLayerType.story);
        public static readonly UIType MasterView = new UIType(38, "View/MasterView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType MasterViewList = new UIType(39, "View/MasterViewList", windowType.mod_halfTspBak);
        public static readonly UIType MasterViewSubmit = new UIType(40, "View/MasterViewSubmit", windowType.mod_halfTspBak);
        public static readonly UIType MasterViewFirstGift = new UIType(41, "View/MasterViewFirstGift", windowType.mod_halfTspBak);
        public static readonly UIType MasterViewGift = new UIType(42, "View/MasterViewGift", windowType.mod_halfTspBak);
        public static readonly UIType MasterViewOpinion = new UIType(43, "View/MasterViewOpinion", windowType.mod_halfTspBak);
        public static readonly UIType ActivityScheduleView = new UIType(44, "View/ActivityScheduleView", windowType.mod_halfTspBak);
        public static readonly UIType WelfareView = new UIType(45, "View/WelfareView", windowType.realFullScreen);
        public static readonly UIType TipsView = new UIType(46, "View/TipsView", windowType.fullScreen, true, ViewLayerType.normal, true, 0, true);
        public static readonly UIType QuickLiquidView = new UIType(47, "View/QuickLiquidView");
        public static readonly UIType ChooseModeView = new UIType(48, "View/ChooseModeView");
        public static readonly UIType PKProtectView = new UIType(49, "View/PKProtectView", windowType.mod_halfTspBak);
        public static readonly UIType RolePop = new UIType(50, "View/RolePopView", windowType.mod_tspBak, false);
        /// <summary>
        /// The 0.05 second close delay is the only value in the list other than 0 and 0.1.
        /// </summary>
        public static readonly UIType Smithy = new UIType(51, "View/SmithyView", windowType.realFullScreen, true, ViewLayerType.normal, true, 0.05f);
        public static readonly UIType SmithyRepSpe = new UIType(52, "View/SmithyRepSpeView", windowType.mod_halfTspBak);
        public static readonly UIType SmithyRepChg = new UIType(53, "View/SmithyRepChgView", windowType.mod_halfTspBak);
        public static readonly UIType SmithyStrNol = new UIType(54, "View/SmithyStrNolView", windowType.mod_halfTspBak);
        public static readonly UIType GuildView = new UIType(55, "View/GuildView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType AnswerProvincialView = new UIType(56, "View/AnswerProvincialView", windowType.mod_halfTspBak);
        public static readonly UIType AnswerPalacelView = new UIType(57, "View/AnswerPalacelView", windowType.mod_halfTspBak);
        public static readonly UIType AnswerTeamView = new UIType(58, "View/AnswerTeamView", windowType.mod_halfTspBak);
        public static readonly UIType AnswerItemView = new UIType(59, "View/AnswerItemView", windowType.mod_halfTspBak);
        public static readonly UIType CountDownView = new UIType(60, "View/CountDownView", windowType.mod_tspBak);
        public static readonly UIType TreasureMapView = new UIType(61, "View/TreasureMapView");
        public static readonly UIType TaskView = new UIType(62, "View/TaskView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType PaiHangBangView = new UIType(63, "View/PaiHangBangView", windowType.realFullScreen, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType HouseView = new UIType(64, "View/HouseView", windowType.realFullScreen, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType ArenaView = new UIType(65, "View/ArenaView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0);
        public static readonly UIType SystemSettingView = new UIType(66, "View/SystemSettingView", windowType.mod_halfTspBak);
        public static readonly UIType SubmitItemView = new UIType(67, "View/SubmitItemView", windowType.mod_tspBak, false);
        public static readonly UIType DieView = new UIType(68, "View/DieView", windowType.mod_tspBak);
        public static readonly UIType BatchUseView = new UIType(69, "View/BatchUseView", windowType.mod_halfTspBak);
        public static readonly UIType GonglueGuideUIView = new UIType(70, "View/GonglueGuideUIView", windowType.mod_halfTspBak);
        public static readonly UIType QuickPurchaseView = new UIType(71, "View/QuickPurchaseView", windowType.mod_halfTspBak);
        public static readonly UIType ResultView = new UIType(72, "View/ResultView");
        public static readonly UIType EquipScoreUI = new UIType(73, "View/EquipScoreUI", windowType.mod_tspBak);
        public static readonly UIType RedPacketView = new UIType(74, "View/RedPacketView", windowType.mod_halfTspBak);
        public static readonly UIType SendRedPacket = new UIType(75, "View/SendRedPacket", windowType.mod_halfTspBak);
        public static readonly UIType RedPacketDetail = new UIType(76, "View/RedPacketDetail", windowType.mod_halfTspBak);
        public static readonly UIType RedPacketDesc = new UIType(77, "View/RedPacketDesc", windowType.mod_halfTspBak);
        public static readonly UIType RedPacketRecord = new UIType(78, "View/RedPacketRecord", windowType.mod_halfTspBak);
        public static readonly UIType RedPacketTips = new UIType(79, "View/RedPacketTips", windowType.mod_tspBak);
        public static readonly UIType RedPacketInput = new UIType(80, "View/RedPacketInput", windowType.mod_tspBak);
        public static readonly UIType SkillView = new UIType(81, "View/SkillView", windowType.realFullScreen, true, ViewLayerType.normal, true, 0);
        public static readonly UIType SkillUpgradeView = new UIType(82, "View/SkillUpgradeView", windowType.mod_halfTspBak);
        public static readonly UIType UnLockTips = new UIType(83, "View/UnLockTips", windowType.mod_tspBak);
        public static readonly UIType TreasureBossView = new UIType(84, "View/TreasureBossView", windowType.mod_halfTspBak);
        public static readonly UIType ChangePositionView = new UIType(85, "View/ChangePositionView", windowType.mod_halfTspBak);
        public static readonly UIType WingView = new UIType(86, "View/WingView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true);
        public static readonly UIType WingDetailView = new UIType(87, "View/WingDetailView", windowType.mod_halfTspBak);
        public static readonly UIType GuildBuildingUpdate = new UIType(88, "View/GuildBuildingUpdateView", windowType.mod_halfTspBak);
        public static readonly UIType FriendView = new UIType(89, "View/FriendView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        /// <summary>
        /// Loads "View/CommonShopView", a path it shares with AncientBattleShop, TreasureShopView
        /// and LollipopShopView. Each is still a distinct instance and dictionary key, so Data,
        /// context and configNode are not shared among them even though Path and Name are.
        /// </summary>
        public static readonly UIType NPCSaleView = new UIType(90, "View/CommonShopView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType CaiFuBossView = new UIType(91, "View/CaiFuBossView", windowType.mod_halfTspBak);
        public static readonly UIType TeamJoinFuBenView = new UIType(92, "View/TeamJoinFuBenView", windowType.fullScreen, false, ViewLayerType.normal);
        public static readonly UIType PintuView = new UIType(93, "View/PintuView", windowType.mod_halfTspBak, false, ViewLayerType.story, false);
        public static readonly UIType GuildHelpView = new UIType(94, "View/GuildHelpView", windowType.mod_tspBak);
        public static readonly UIType CommonHelpView = new UIType(95, "View/CommonHelpView", windowType.mod_halfTspBak);
        public static readonly UIType EngagedHintView = new UIType(96, "View/EngagedHintView", windowType.mod_halfTspBak);
        public static readonly UIType EngagedView = new UIType(97, "View/EngagedView", windowType.mod_halfTspBak);
        public static readonly UIType EngagedReplyView = new UIType(98, "View/EngagedReplyView", windowType.mod_halfTspBak);
        public static readonly UIType SpaceView = new UIType(99, "View/SpaceView", windowType.mod_halfTspBak);
        public static readonly UIType FunTrailerView = new UIType(100, "View/FunTrailerView", windowType.mod_tspBak, true);
        public static readonly UIType SwornView = new UIType(101, "View/SwornView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType SkillSelectView = new UIType(102, "View/SkillSelectView", windowType.mod_halfTspBak);
        public static readonly UIType NoticeView = new UIType(103, "View/NoticeView", windowType.mod_halfTspBak);
        public static readonly UIType OtherRoleInfoView = new UIType(104, "View/OtherRoleInfoView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0);
        public static readonly UIType SkillComprehendView = new UIType(105, "View/SkillComprehendView", windowType.mod_halfTspBak);
        public static readonly UIType WorldBossNotifyView = new UIType(106, "View/WorldBossNotifyView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0);
        public static readonly UIType OtherRoleFightingView = new UIType(107, "View/OtherRoleFightingView", windowType.mod_halfTspBak);
        public static readonly UIType OtherRoleTaoZhuangBuffView = new UIType(108, "View/OtherRoleTaoZhuangBuffView", windowType.mod_halfTspBak);
        public static readonly UIType OtherRoleHouseView = new UIType(109, "View/OtherRoleHouseView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0);
        /// <summary>
        /// FunOpenView passes false for both modal and Dof on the normal layer.
        /// </summary>
        public static readonly UIType FunOpenView = new UIType(110, "View/FunOpenView", windowType.mod_tspBak, false, ViewLayerType.normal, false);
        public static readonly UIType AncientBattle = new UIType(111, "View/AncientBattleView", windowType.mod_halfTspBak);
        public static readonly UIType AncientBattleScore = new UIType(112, "View/AncientBattleScoreView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType AncientBattleShop = new UIType(113, "View/CommonShopView", windowType.mod_halfTspBak);
        public static readonly UIType FashionDressPreview = new UIType(114, "View/DressPreview", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0);
        public static readonly UIType DecorateView = new UIType(115, "View/DecorateView", windowType.realFullScreen, true, ViewLayerType.normal, true, 0);
        public static readonly UIType GetMoreFashionView = new UIType(116, "View/GetMoreFashionView", windowType.fullScreen);
        public static readonly UIType SwornTitleView = new UIType(117, "View/SwornTitleView", windowType.mod_halfTspBak);
        public static readonly UIType SwornCGView = new UIType(118, "View/SwornCGView", windowType.fullScreen, false, ViewLayerType.story);
        public static readonly UIType DressRenewOptionView = new UIType(119, "View/DressRenewOptionView", windowType.mod_tspBak);
        public static readonly UIType GiftMessageView = new UIType(120, "View/GiftMessageView", windowType.mod_halfTspBak);
        public static readonly UIType GuildAnswerView = new UIType(121, "View/GuildAnswerView", windowType.mod_halfTspBak);
        public static readonly UIType SmithyView_StoneSmurfs = new UIType(122, "View/SmithyView_StoneSmurfs", windowType.mod_halfTspBak);
        public static readonly UIType SmithyGemUpView = new UIType(123, "View/SmithyGemUpView", windowType.mod_halfTspBak);
        public static readonly UIType InlayGemView = new UIType(124, "View/InlayGemView");
        public static readonly UIType NeedGoodView = new UIType(125, "View/NeedGoodView", windowType.mod_halfTspBak);
        public static readonly UIType LifeSkillSmallPopView = new UIType(126, "View/LifeSkillSmallPopView", windowType.fullScreen, false, ViewLayerType.cover);
        public static readonly UIType LifeSkillPopView = new UIType(127, "View/LifeSkillPopView", windowType.mod_halfTspBak);
        public static readonly UIType TreasureShopView = new UIType(128, "View/CommonShopView", windowType.mod_halfTspBak);
        public static readonly UIType LuckConvertView = new UIType(129, "View/LuckConvertView", windowType.mod_halfTspBak);
        public static readonly UIType ServerListView = new UIType(130, "View/ServerListView", windowType.mod_halfTspBak);
        public static readonly UIType Share = new UIType(131, "View/ShareView", windowType.mod_halfTspBak, false, ViewLayerType.top);
        public static readonly UIType WorldAnswerView = new UIType(132, "View/WorldAnswerView", windowType.mod_halfTspBak);
        public static readonly UIType LollipopShopView = new UIType(133, "View/CommonShopView", windowType.mod_halfTspBak);
        public static readonly UIType OneArmBanditView = new UIType(134, "View/OneArmBanditView", windowType.fullScreen, false, ViewLayerType.story);
        public static readonly UIType ServerBranchLineView = new UIType(135, "View/ServerBranchLineView", windowType.mod_halfTspBak);
        public static readonly UIType PKView = new UIType(136, "View/PKView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType IconFlyView = new UIType(137, "View/IconFlyView", windowType.fullScreen, false, ViewLayerType.normal, true, 0);
        public static readonly UIType ShowRwardView = new UIType(138, "View/ShowRwardView", windowType.mod_halfTspBak);
        public static readonly UIType ShowPKViewConfirmView = new UIType(139, "View/ShowPKViewConfirmView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0);
        public static readonly UIType PetMainView = new UIType(140, "View/NPetMainView", windowType.realFullScreen, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType PetManualView = new UIType(141, "View/PetManualView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true);
        public static readonly UIType PetAdjustView = new UIType(142, "View/PetFightTeamView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true);
        public static readonly UIType PetPop = new UIType(143, "View/PetPopView", windowType.mod_tspBak, true, ViewLayerType.normal, true);
        public static readonly UIType PetXiLianView = new UIType(144, "View/PetXiLianView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true);
        public static readonly UIType PetTipsView = new UIType(145, "View/PetTipsView", windowType.fullScreen, true, ViewLayerType.normal, true);
        public static readonly UIType PetSkillExchangeManager = new UIType(146, "View/PetSkillExchangeView", windowType.fullScreen, true, ViewLayerType.normal, true);
        public static readonly UIType PetskillexchangeSuccess = new UIType(147, "View/PetskillexchangeSuccess", windowType.mod_halfTspBak);
        public static readonly UIType PetSpringInviteTipsView = new UIType(148, "View/PetSpringInviteView", windowType.fullScreen);
        /// <summary>
        /// Shares "View/PopupUIView" with MasterPopupUIView, AncientBattlePopupUIView,
        /// AncientBattleStartPopupUIView, TaskGoShopPopView and WorldBossStartView. All six get the
        /// Name "PopupUIView", so Name alone cannot tell these entries apart.
        /// </summary>
        public static readonly UIType LabaPopView = new UIType(149, "View/PopupUIView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0);
        public static readonly UIType FateWheelPopView = new UIType(150, "View/FateWheelPopView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        /// <summary>
        /// The path "View/UIMovieRoot2" yields the Name "UIMovieRoot2", which differs from the
        /// field name. Name always follows the path, not the field.
        /// </summary>
        public static readonly UIType NKMovieUIView = new UIType(151, "View/UIMovieRoot2", windowType.fullScreen, true, ViewLayerType.normal, false, 0.1f);
        public static readonly UIType SealInfoView = new UIType(152, "View/SealInfoView", windowType.mod_halfTspBak);
        public static readonly UIType LabaBigGiftView = new UIType(153, "View/LabaBigGiftView", windowType.fullScreen, false, ViewLayerType.story);
        public static readonly UIType GrowthFundView = new UIType(154, "View/GrowthFundView", windowType.mod_halfTspBak);
        /// <summary>
        /// Begins the four toptop entries, indexIds 155 to 158. All four are mod_halfTspBak,
        /// non-modal and Dof on.
        /// </summary>
        public static readonly UIType AnswerToWinCashView = new UIType(155, "View/AnswerToWinCashView", windowType.mod_halfTspBak, false, ViewLayerType.toptop, true);
        public static readonly UIType AnswerRulesView = new UIType(156, "View/AnswerRulesView", windowType.mod_halfTspBak, false, ViewLayerType.toptop, true);
        public static readonly UIType AnswerMyWalletView = new UIType(157, "View/AnswerMyWalletView", windowType.mod_halfTspBak, false, ViewLayerType.toptop, true);
        public static readonly UIType AnswerRedEnvelopeView = new UIType(158, "View/AnswerRedEnvelopeView", windowType.mod_halfTspBak, false, ViewLayerType.toptop, true);
        public static readonly UIType LabaTipsView = new UIType(159, "View/LabaTipsView", windowType.fullScreen, false);
        public static readonly UIType ShanHetuMapView = new UIType(160, "View/ShanHetuMapView", windowType.mod_halfTspBak);
        public static readonly UIType JDCardView = new UIType(161, "View/JDCardView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType GetJDCardConfirmView = new UIType(162, "View/GetJDCardConfirmView", windowType.mod_halfTspBak);
        public static readonly UIType TeamJoinFirstFuBenView = new UIType(163, "View/TeamJoinFirstFuBenView", windowType.fullScreen, false, ViewLayerType.normal);
        public static readonly UIType QRCodeLoginView = new UIType(164, "View/QRCodeLoginView", windowType.mod_halfTspBak);//QQ扫描登录页面
        public static readonly UIType KeySettingView = new UIType(165, "View/KeySettingView", windowType.mod_halfTspBak);//设置快捷键页面
        public static readonly UIType TaskSectionView = new UIType(166, "View/TaskSectionView", windowType.fullScreen, false, ViewLayerType.top);//框架性前置任务界面
        public static readonly UIType CGTalkingView = new UIType(167, "View/CGTalkingView", windowType.fullScreen, false, ViewLayerType.story);//CG对白页面
        public static readonly UIType UIGenerateExampleView = new UIType(168, "View/UIGenerateExampleView", windowType.mod_halfTspBak);//UI生成组件界面测试界面
        public static readonly UIType QueueLoginView = new UIType(169, "View/QueueLoginView", windowType.mod_halfTspBak);
        public static readonly UIType AutoUserDrugsUIView = new UIType(170, "View/AutoUserDrugsUIView", windowType.mod_halfTspBak);
        public static readonly UIType SKMainView = new UIType(171, "View/SKMainView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);//SK系统主界面
        public static readonly UIType PetSkillTranferView = new UIType(172, "View/PetSkillTranferView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true);
        public static readonly UIType RelationshipView = new UIType(173, "View/RelationshipView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType SevenTargetView = new UIType(174, "View/SevenTargetView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType MagicWeaponView = new UIType(175, "View/MagicWeaponView", windowType.realFullScreen, false, ViewLayerType.normal, true, 0.1f);
        /// <summary>
        /// The only cgRoot entry, and it passes all eight leading arguments: modal, Dof on, an
        /// explicit 0f delay and dont-destroy.
        /// </summary>
        public static readonly UIType PlayCGView = new UIType(176, "View/PlayCGView", windowType.mod_halfTspBak, true, ViewLayerType.cgRoot, true, 0f,true);
        public static readonly UIType HuntingTargetView = new UIType(177, "View/HuntingTargetView", windowType.mod_halfTspBak);
        public static readonly UIType OpenActivity = new UIType(178, "View/OpenActivity", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType PlayDiceView = new UIType(179, "View/PlayDiceViewNew", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType MagicCrystalView = new UIType(180, "View/MagicCrystalView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType OpenAllActivity = new UIType(181, "View/OpenAllActivity", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);

        public static readonly UIType SkillUnderstandView = new UIType(182, "View/SkillUnderstandView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType DTSBDayBookView = new UIType(183, "View/DTSBDayBookView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType MagicWeaponChongZhuView = new UIType(184, "View/MagicWeaponChongZhuView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType MagicWeaponLianHuaView = new UIType(185, "View/MagicWeaponLianHuaView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType MagicWeaponAutoLianHuaView = new UIType(186, "View/MagicWeaponAutoLianHuaView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType MagicWeaponMergeView = new UIType(187, "View/MagicWeaponMergeView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType SmallBookBoxView = new UIType(188, "View/SmallBookBoxView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType SoulTaskView = new UIType(189, "View/SoulTaskView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);

        public static readonly UIType DealSelectionView = new UIType(190, "View/DealSelectionView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType DealListView = new UIType(191, "View/DealListView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType EraseView = new UIType(192, "View/EraseView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType DealView = new UIType(193, "View/DealView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType PetChooseView = new UIType(194, "View/PetChooseView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType SwitchQualityView = new UIType(195, "View/SwitchQualityView", windowType.mod_tspBak, false);
        /// <summary>
        /// Passing four arguments here sets modal true and keeps the normal layer, Dof on and zero
        /// delay from the defaults.
        /// </summary>
        public static readonly UIType MasterPopupUIView = new UIType(196, "View/PopupUIView", windowType.mod_halfTspBak, true);
        public static readonly UIType AncientBattlePopupUIView = new UIType(197, "View/PopupUIView", windowType.mod_halfTspBak, true);
        public static readonly UIType OtherRolePetView = new UIType(198, "View/OtherRolePetView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType OtherRoleFabaoView = new UIType(199, "View/OtherRoleFabaoView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);

        public static readonly UIType AncientBattleStartPopupUIView = new UIType(200, "View/PopupUIView", windowType.mod_halfTspBak, true);

        public static readonly UIType EightDiagramsView = new UIType(201, "View/EightDiagramsView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType CommonNpcDescView = new UIType(202, "View/CommonNpcDesc", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType FirstPetView = new UIType(203, "View/FirstPetView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType TaskGoShopPopView = new UIType(204, "View/PopupUIView", windowType.mod_halfTspBak, true);
        public static readonly UIType StoneChooseView = new UIType(205, "View/StoneChooseView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType CommonCountDownUIView = new UIType(206, "View/CommonCountDownUIView", windowType.mod_halfTspBak, true);
        public static readonly UIType WorldBossStartView = new UIType(207, "View/PopupUIView", windowType.mod_halfTspBak, true);

        public static readonly UIType UseSpecialItemView = new UIType(208, "View/UseSpecialItemView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType LabaShowExpView = new UIType(209, "View/LabaShowExpView", windowType.mod_halfTspBak, true, ViewLayerType.normal, true, 0.1f);
        public static readonly UIType DiamondPackView = new UIType(210, "View/DiamondPackView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType FightingPointChangeView = new UIType(211, "View/FightingPointChangeView", windowType.fullScreen, false, ViewLayerType.cover, true);
        public static readonly UIType CokView = new UIType(212, "View/CokView", windowType.fullScreen, false, ViewLayerType.normal, true);
        public static readonly UIType AnswerTeamPropView = new UIType(213, "View/AnswerTeamPropView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType LuckPackView = new UIType(214, "View/LuckPackView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType LabaView = new UIType(215, "View/LabaView", windowType.fullScreen, false, ViewLayerType.normal, true, 0);
        public static readonly UIType CrystalLabaView = new UIType(216, "View/CrystalLabaView", windowType.realFullScreen, false, ViewLayerType.normal, true, 0);
        public static readonly UIType AnswerTeacherView = new UIType(217, "View/AnswerTeacherView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType TeamWorkUIView = new UIType(218, "View/TeamWorkUIView", windowType.realFullScreen, false, ViewLayerType.normal, true);
        public static readonly UIType WorldBossMiniAward = new UIType(219, "View/WorldBossMiniAward", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        public static readonly UIType FiveStarsView = new UIType(220, "View/FiveStarsView", windowType.mod_halfTspBak, false, ViewLayerType.normal, true);
        /// <summary>
        /// The final registration and one of the four top-layer entries. Any entry added after it
        /// must also sit below DicAllTypes, and it takes the next Count value when its initializer
        /// runs.
        /// </summary>
        public static readonly UIType HintMsgKickBoxView = new UIType(221, "View/HintMsgKickBoxView", windowType.fullScreen, false, ViewLayerType.top, true, 0);
        /// <summary>
        /// Holds the path exactly as passed. Name is computed from it once in the constructor and
        /// is not recomputed. The private setter means only code inside this class can change it.
        /// </summary>
        public string Path
        {
            get;
            private set;
        } // UnityEngine.Resources读取路径

        public bool IsUseRes
        {
            get;
            private set;
        }//是否使用读取资源方式

        public string Name
        {
            get;
            private set;
        }//资源名称

        /// <summary>
        /// The only property with a public setter. Since entries are shared static instances, a
        /// value set here stays on the entry for every later reader until overwritten. Entries that
        /// share a resource path still keep separate Data.
        /// </summary>
        public object Data
        {
            get;
            set;
        }

        /// <summary>
        /// Set only from bHasModal, which defaults to false.
        /// </summary>
        public bool HasModal
        {
            get;
            private set;
        }//若有模式则为真
        /// <summary>
        /// True unless the sixth constructor argument is false, which only four entries pass.
        /// </summary>
        public bool HasDof
        {
            get;
            private set;
        }
        /// <summary>
        /// Holds the delay exactly as passed. Omitting the argument gives 0.
        /// </summary>
        public float DelayCloseSecs
        {
            get;
            private set;
        }//若有延时关闭，返回延时时间
        /// <summary>
        /// True only for the five entries that pass true as the eighth argument.
        /// </summary>
        public bool IsDontDestroy
        {
            get;
            private set;
        }//是否DontDestroy

        /// <summary>
        /// Set from wt, defaulting to fullScreen. The entries below use fullScreen, realFullScreen,
        /// mod_halfTspBak and mod_tspBak.
        /// </summary>
        public windowType wintype
        {
            get;
            private set;
        }

        /// <summary>
        /// For MainUI this returns "path : View/MainUIView name : MainUIView". Entries sharing a
        /// path produce identical strings, so the output cannot distinguish them.
        /// </summary>
        public override string ToString()
        {
            return string.Format("path : {0} name : {1}", Path, Name);
        }
    }
}
