/// <summary>
/// Game-wide enums for tasks, welfare, XML tables, smithy work and results. Most of them give 0 to
/// "none" or to a first kind, so a field left at its default reads as that member; WelfareMode is
/// the exception.
/// </summary>
public enum TaskAndCarbonType
{
    None = 0,
    StartGame = 1,
    EndGame = 2,
    FailGame = 3
}

public enum TaskClasses
{
    /// <summary>
    /// None is -1, so a TaskClasses field that is never set defaults to Main (0), not to None.
    /// </summary>
    None = -1,
    Main = 0,
    DailyTask = 8,
    PriceTask = 9,
    TeacherTask = 10,
    TeacherCompleteTask = 11,
    YTLTask = 13,
    SecretSociety = 14,
    FreightTask = 15,
    BaoTuTask = 25,
    SideTask = 26,
    FightDragon = 27,
    CallSoul = 28,
    ClanTask1 = 1,
    GuildTask = 2,
    CollectTask = 3,
    GuildExamination = 4,
    ChapterTask = 5,
    OtherTask = 6,
    ShenYuanTask = 7,
    // Other names of the classes above, by the NPC that gives them (TaskManager.GetNpcIdForTaskState).
    MainTask = Main,
    Mainline = Main,
    NormalTask = Main,
    ChallengeTask = YTLTask,
    YiTiaoLong = YTLTask,
    TransformTask = FreightTask,
    MasterCompleteTask = TeacherCompleteTask,
    MonsterTaskY = TeacherCompleteTask,
    GuildGhostTask = FightDragon
}

public enum TaskState
{
    NoTask = 0,
    InsufficientConditions = 1,
    Doing = 2,
    Complete = 3,
    CouldGet = 4,
    Fail = 5,
    // Other names of CouldGet: a task the NPC can give now.
    CouldGetTask = CouldGet,
    FeasibleTaskGiver = CouldGet
}

public enum TestValueType
{
    exp = 0,
    gold1 = 1,
    gold2 = 2,
    demage = 3,
    equipStrong = 4,
    armStrong = 5
}

public enum WabaoType
{
    Normal = 0,
    ShanHetu = 1
}

public enum WelfareMode
{
    /// <summary>
    /// The values start at 1, so default(WelfareMode) is 0, which names no mode.
    /// </summary>
    MonthCard = 1,
    DoubleExp = 2,
    OnlineAward = 3,
    SignInEach = 4,
    OnWeekAward = 5,
    LeveUpAward = 6,
    OtherAward = 7,
    CostAward = 8,
    Leijichongzhi = 9,
    fund1 = 10,
    fund2 = 11,
    fund3 = 12,
    RealNameRegister = 13,
    consume = 14,
    recharge = 15,
    DiscountPack = 16,
    BigGift = 17,
    AllActive = 18
}

public enum WinOrLose
{
    Win = 0,
    Lose = 1
}

public enum XmlType
{
    AttributeIntegral = 0,
    Language = 1,
    MasterApprentice = 2,
    MasterApprenticeShop = 3,
    Pintu = 4,
    SystemOpen = 5,
    TeacherGifts = 6,
    TreasureMap = 7,
    WorldMap = 8,
    /// <summary>
    /// Values from 10000 up stand apart from the 0–8 tables; 9 is not used.
    /// </summary>
    _IsolateRes = 10000,
    SystemTask = 10001,
    SystemTasksList = 10002
}

public enum smithyReproduceType
{
    none = 0,
    specialAttribute = 1,
    baseAttribute = 2,
    attributeChange = 3,
    NoDrillChange = 4
}

public enum smithyStrengthenType
{
    none = 0,
    normalStrengthen = 1,
    addMagic = 2,
    strengthExchange = 3
}

public enum smithyType
{
    none = 0,
    reproduce = 1,
    strengthen = 2,
    merge = 3,
    InlayGem = 4,
    GemLevelUp = 5
}
