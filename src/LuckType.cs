/// <summary>
/// What LuckConvertView converts.
/// </summary>
public enum LuckType
{
    Equip,
    RedCrystal,
    PurpleCrystal
}
