/// <summary>
/// Conversions that fall back to a default instead of throwing.
/// </summary>
public static class LibExt
{
    /// <summary>
    /// The text as an int, or defaultValue when it is not one.
    /// </summary>
    public static int SafeToInt32(string text, int defaultValue)
    {
        int value;
        return int.TryParse(text, out value) ? value : defaultValue;
    }
}
