namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// Camps a character can be in; Friendly (3) is the not-hostile camp that roles and pets take.
    /// </summary>
    public enum IFF
    {
        Friendly = 3,
    }
}
