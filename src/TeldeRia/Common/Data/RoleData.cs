/*
 * Carries a role's full state in 132 tagged fields: identity, level and occupation, map position,
 * money fields, life and magic values, goods, dress and book packs, tasks, pets, mounts, skills,
 * guild fields and many feature-specific nested objects. Tags run from 1 to 132 without gaps, so a
 * new member takes 133, and existing tags must keep their numbers for sender and receiver to
 * agree. The collections mix Dictionary, List and int[] fields. The arrays and all single nested
 * objects have no initializer.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    // The collections start empty: an empty one arrives as nothing in the message, and its readers walk it without a null check.
    [ProtoContract]
    public class RoleData
    {
        [ProtoMember(1)]
        public string RoleName;
        [ProtoMember(2)]
        public int Level;
        [ProtoMember(3)]
        public int ChangeLifeCount;
        [ProtoMember(4)]
        public int RoleID;
        /// <summary>
        /// A dictionary goes on the wire as repeated key and value pairs under one tag. Here the
        /// key is an int and the value a nested ApplyFriendData.
        /// </summary>
        [ProtoMember(5)]
        public Dictionary<int, ApplyFriendData> ApplyFriendDict = new Dictionary<int, ApplyFriendData>();
        [ProtoMember(6)]
        public int BattleWhichSide;
        /// <summary>
        /// GoodsDataList, DressList and BookPackList all hold GoodsData, under tags 7, 30 and 38.
        /// The receiver keeps the three groups apart by tag alone.
        /// </summary>
        [ProtoMember(7)]
        public List<GoodsData> GoodsDataList = new List<GoodsData>();
        [ProtoMember(8)]
        public int AncientIntegral;
        /// <summary>
        /// SettingParmDict maps int to int. The indexer throws KeyNotFoundException for a key the
        /// sender did not include, so lookups of optional settings need TryGetValue or ContainsKey.
        /// </summary>
        [ProtoMember(9)]
        public Dictionary<int, int> SettingParmDict = new Dictionary<int, int>();
        [ProtoMember(10)]
        public int Occupation;
        /// <summary>
        /// DoubleExpData, like Transfiguration, roleProp and the other single nested objects, has
        /// no initializer. One the sender leaves null stays null on the receiver.
        /// </summary>
        [ProtoMember(11)]
        public DoubleExpData DoubleExpData;
        [ProtoMember(12)]
        public int MapCode;
        [ProtoMember(13)]
        public int PosX;
        [ProtoMember(14)]
        public int PosY;
        [ProtoMember(15)]
        public int Faction;
        [ProtoMember(16)]
        public int nIsLoseSoul;
        [ProtoMember(17)]
        public TransfigurationClientData Transfiguration;
        [ProtoMember(18)]
        public int PKValue;
        [ProtoMember(19)]
        public int BHZhiWu;
        [ProtoMember(20)]
        public EquipPropsData roleProp;
        [ProtoMember(21)]
        public int TeamID;
        [ProtoMember(22)]
        public int RoleSex;
        [ProtoMember(23)]
        public int IsFlashPlayer;
        [ProtoMember(24)]
        public int CompletedMainTaskID;
        /// <summary>
        /// Money1 and YinLiang are longs, while Gold and UserMoney are ints capped at
        /// 2,147,483,647. protobuf encodes both kinds as varints, so widening an int field to long
        /// keeps old messages readable.
        /// </summary>
        [ProtoMember(25)]
        public long Money1;
        [ProtoMember(26)]
        public long YinLiang;
        [ProtoMember(27)]
        public int Gold;
        [ProtoMember(28)]
        public int UserMoney;
        [ProtoMember(29)]
        public List<BufferData> BufferDataList = new List<BufferData>();
        [ProtoMember(30)]
        public List<GoodsData> DressList = new List<GoodsData>();
        [ProtoMember(31)]
        public int DressAddPackage;
        [ProtoMember(32)]
        public ApplyFriendData EngagedApply;
        [ProtoMember(33)]
        public int EngagedNum;
        [ProtoMember(34)]
        public WingData MyWingData;
        [ProtoMember(35)]
        public long GainPetTicks;
        [ProtoMember(36)]
        public List<TaskData> TaskDataList = new List<TaskData>();
        [ProtoMember(37)]
        public ChannelComData ChannelComInfo;
        [ProtoMember(38)]
        public List<GoodsData> BookPackList = new List<GoodsData>();
        [ProtoMember(39)]
        public List<FundData> FundList = new List<FundData>();
        /// <summary>
        /// IsCoach is the only bool here, and it is encoded as a varint of 0 or 1.
        /// </summary>
        [ProtoMember(40)]
        public bool IsCoach;
        /// <summary>
        /// LifeV, MaxLifeV, MagicV and MaxMagicV are ints here, whereas MonsterData sends its life
        /// values as doubles.
        /// </summary>
        [ProtoMember(41)]
        public int LifeV;
        [ProtoMember(42)]
        public int ArenaIntegral;
        [ProtoMember(43)]
        public List<int> arenaSkill = new List<int>();
        [ProtoMember(44)]
        public int MaxLifeV;
        [ProtoMember(45)]
        public int MaxMagicV;
        [ProtoMember(46)]
        public int MagicV;
        [ProtoMember(47)]
        public int BodyCode;
        /// <summary>
        /// PetClientList holds full PetClientData objects, the same type the pet skill, cultivation
        /// and compre responses return.
        /// </summary>
        [ProtoMember(48)]
        public List<PetClientData> PetClientList = new List<PetClientData>();
        [ProtoMember(49)]
        public int Lang;
        [ProtoMember(50)]
        public int NewPlayerStoryEnd;
        [ProtoMember(51)]
        public int RoleDirection;
        [ProtoMember(52)]
        public OnlineTimeClientData OnlineTime;
        [ProtoMember(53)]
        public List<NPCRole> WealthBossInfor = new List<NPCRole>();
        [ProtoMember(54)]
        public PKData pkData;
        /// <summary>
        /// LoginReward and LevelReward are int arrays with no initializer. Unlike the lists, an
        /// empty or absent one arrives as null and needs a null check before indexing or reading
        /// Length.
        /// </summary>
        [ProtoMember(55)]
        public int[] LoginReward;
        [ProtoMember(56)]
        public int DayOnlineSecond;
        [ProtoMember(57)]
        public List<GoodsLimitData> GoodsLimitDataList = new List<GoodsLimitData>();
        [ProtoMember(58)]
        public int FabaoIndex;
        [ProtoMember(59)]
        public int HorseDbID;
        /// <summary>
        /// skillEquipData is keyed by int, and each SkillEquipData value is a nested message inside
        /// the tag 60 pairs.
        /// </summary>
        [ProtoMember(60)]
        public Dictionary<int, SkillEquipData> skillEquipData = new Dictionary<int, SkillEquipData>();
        [ProtoMember(61)]
        public int EngagedRoleID;
        [ProtoMember(62)]
        public int BuyPetGridNum;
        [ProtoMember(63)]
        public int PetDbID;
        /// <summary>
        /// Experience is a long, so values beyond the int range survive the round trip intact.
        /// </summary>
        [ProtoMember(64)]
        public long Experience;
        [ProtoMember(65)]
        public List<DailyTaskData> MyDailyTaskDataList = new List<DailyTaskData>();
        [ProtoMember(66)]
        public List<int> RoleCommonUseIntPamams = new List<int>();
        [ProtoMember(67)]
        public List<OldTaskData> OldTaskData = new List<OldTaskData>();
        [ProtoMember(68)]
        public int TransTruns;
        [ProtoMember(69)]
        public int ServerSealID;
        [ProtoMember(70)]
        public long masterReliveTime;
        [ProtoMember(71)]
        public long prenticeReliveTime;
        [ProtoMember(72)]
        public int CZTaskID;
        [ProtoMember(73)]
        public List<SkillData> SkillDataList = new List<SkillData>();
        /// <summary>
        /// MountDataList holds the same MountData element type that MountListToClient wraps on its
        /// own.
        /// </summary>
        [ProtoMember(74)]
        public List<MountData> MountDataList = new List<MountData>();
        [ProtoMember(75)]
        public int LastHorseID;
        [ProtoMember(76)]
        public int PKMode;
        [ProtoMember(77)]
        public int IsKeyGoods;
        [ProtoMember(78)]
        public int RedPackRMB;
        [ProtoMember(79)]
        public List<PKResultData> ValuePKList = new List<PKResultData>();
        [ProtoMember(80)]
        public List<PKFinishData> ValuePKFinishList = new List<PKFinishData>();
        [ProtoMember(81)]
        public int AllChargedMoney;
        [ProtoMember(82)]
        public int nCallSoulCount;
        [ProtoMember(83)]
        public List<DayGiftPackData> DayGiftPackDataList = new List<DayGiftPackData>();
        [ProtoMember(84)]
        public long HeadOnExp;
        [ProtoMember(85)]
        public int SpeedUpRunning;
        [ProtoMember(86)]
        public int BattleState;
        [ProtoMember(87)]
        public int IsGetWorldBossMiniAwards;
        /// <summary>
        /// LuckPackData holds a LuckPackDataResponse, not a LuckPackData, despite sharing that
        /// class's name. Reading it gives the wrapper with State, prices and RechargeID around the
        /// pack itself.
        /// </summary>
        [ProtoMember(88)]
        public LuckPackDataResponse LuckPackData;
        [ProtoMember(89)]
        public int QuickUseDrug;
        /// <summary>
        /// DressShowList is a list of ints, separate from the GoodsData held in DressList.
        /// </summary>
        [ProtoMember(90)]
        public List<int> DressShowList = new List<int>();
        [ProtoMember(91)]
        public int BagNum;
        [ProtoMember(92)]
        public int OpenGridTime;
        [ProtoMember(93)]
        public int SeriesLoginNum;
        [ProtoMember(94)]
        public WareHouseDetail WareHouse;
        [ProtoMember(95)]
        public List<RoleBangHuiSkillItemData> BHSkillData = new List<RoleBangHuiSkillItemData>();
        [ProtoMember(96)]
        public int BangGong;
        [ProtoMember(97)]
        public string BHName;
        [ProtoMember(98)]
        public List<RoleBanghuiShopItemData> BHGoodsData = new List<RoleBanghuiShopItemData>();
        [ProtoMember(99)]
        public int BangbangTang;
        [ProtoMember(100)]
        public string OtherName;
        [ProtoMember(101)]
        public List<int> EnterMap = new List<int>();
        [ProtoMember(102)]
        public int VIPLevel;
        [ProtoMember(103)]
        public List<int> newPlayerGuide = new List<int>();
        [ProtoMember(104)]
        public int NPCLabaCount;
        [ProtoMember(105)]
        public int[] LevelReward;
        [ProtoMember(106)]
        public string FabaoSetAttr;
        [ProtoMember(107)]
        public List<JDCardData> JDCardList = new List<JDCardData>();
        [ProtoMember(108)]
        public int GainPetID;
        /// <summary>
        /// OpenSericeTime travels as a string rather than a tick count, so any reader must parse
        /// it.
        /// </summary>
        [ProtoMember(109)]
        public string OpenSericeTime;
        [ProtoMember(110)]
        public int OnClickTipShow;
        [ProtoMember(111)]
        public List<int> FinishSceneTigger = new List<int>();
        [ProtoMember(112)]
        public int OnLineTotalTime;
        [ProtoMember(113)]
        public int CombatForce;
        [ProtoMember(114)]
        public int ReadyBattlePetID;
        [ProtoMember(115)]
        public int innerBeauty;
        /// <summary>
        /// GoldMarket embeds a GoldMarketData, whose int Close field is compared through
        /// GoldMarketData.OPEN_STATE.
        /// </summary>
        [ProtoMember(116)]
        public GoldMarketData GoldMarket;
        [ProtoMember(117)]
        public int practiceValue;
        [ProtoMember(118)]
        public List<LifeSkillData> LifeSkillDataList = new List<LifeSkillData>();
        [ProtoMember(119)]
        public ActionData RoleAction;
        [ProtoMember(120)]
        public List<SkillsClientCDData> SkillsClientCDList = new List<SkillsClientCDData>();
        [ProtoMember(121)]
        public long RoleProperExp;
        [ProtoMember(122)]
        public List<ShowSolicitudeClientData> ShowSolicitudeList = new List<ShowSolicitudeClientData>();
        /// <summary>
        /// SwornBrotherName, swornData and SwornBrotherNameColor use separate tags 123 to 125, so
        /// any of them can be absent while the others are present.
        /// </summary>
        [ProtoMember(123)]
        public string SwornBrotherName;
        [ProtoMember(124)]
        public SwornBrotherOnlineData swornData;
        [ProtoMember(125)]
        public int SwornBrotherNameColor;
        [ProtoMember(126)]
        public int TaskPetBubble;
        [ProtoMember(127)]
        public int TeamLeaderRoleID;
        [ProtoMember(128)]
        public int WeaponCode;
        [ProtoMember(129)]
        public int ChengJiuLevel;
        [ProtoMember(130)]
        public int AutoLifeV;
        [ProtoMember(131)]
        public int AutoMagicV;
        /// <summary>
        /// Money2 is a long like Money1, kept under its own tag 132.
        /// </summary>
        [ProtoMember(132)]
        public long Money2;
    }
}
