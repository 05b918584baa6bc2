/// <summary>
/// Shape of a skill hit's area, read from the hit table's RangeType number: none, circle,
/// sector, rectangle or a single target.
/// </summary>
public enum HitRangeType
{
    None = 0,
    YuanXing = 1,
    ShanXing = 2,
    JuXing = 3,
    DanTi = 4,
}
