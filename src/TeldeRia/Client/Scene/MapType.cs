/// <summary>
/// The two kinds of map a scene can be, numbered 0 and 1.
/// </summary>
public enum MapType
{
    NORMAL = 0,
    City = 1,
}
