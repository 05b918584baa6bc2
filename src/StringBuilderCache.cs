/*
 * Reuses a single StringBuilder. Acquire takes the cached builder and clears it, or makes a new
 * one, and GetStringAndRelease returns the text and stores the builder back as the cache.
 */
using System.Text;

public static class StringBuilderCache
{
    private static StringBuilder cached;

    /// <summary>
    /// capacity is used only when nothing is cached.
    /// </summary>
    public static StringBuilder Acquire(int capacity = 16)
    {
        StringBuilder sb = cached;
        if (sb != null)
        {
            cached = null;
            sb.Clear();
            return sb;
        }
        return new StringBuilder(capacity);
    }

    public static void AppendInt(StringBuilder sb, int value)
    {
        sb.Append(value);
    }

    public static string GetStringAndRelease(StringBuilder sb)
    {
        string result = sb.ToString();
        cached = sb;
        return result;
    }
}
