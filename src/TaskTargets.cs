// Task target types (a task node's TargetType1/TargetType2); None, 0, is a talk task.
public enum TaskTargets
{
    None = 0,
    XianwangTask_ReportGuild,
    SecretSociety_End,
    BaoTuTask_GetWine,
    Welfare_Escort,
    SpecialTower_Activation,
    AncientBattle_Find,
    TheNorthJail,
    TianMingTask,
    CallSoul_Buy,
    CallSoul_Thunder,
    Oration,
    MonsterReliefTask_Speak,
    JiaoyuTask_ReportResult
}
