/// <summary>
/// Failure codes of the online-award reply (0 is success).
/// </summary>
public enum WeekDataType
{
    WeekDataMore = -1,
    WeekDataOnLineLimit = -2,
    WeekDataHad = -3,
    WeekDataConfig = -4,
    WeekDataTime = -5,
}
