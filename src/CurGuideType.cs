/// <summary>
/// The kind of guide GuideManager is running: none, a forced (COMPEL) or a weak one.
/// </summary>
public enum CurGuideType
{
    NONE,
    COMPEL,
    WEAK
}
