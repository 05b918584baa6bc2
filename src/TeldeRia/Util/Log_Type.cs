/*
 * Log severity levels in ascending order, with Debug at 0.
 */
namespace TeldeRia.Util
{
    public enum Log_Type
    {
        LT_Debug,
        LT_Info,
        LT_Warn,
        LT_Error,
    }
}
