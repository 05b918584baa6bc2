/*
 * Four explicit codes, 885 to 888, one for each Join member.
 */
namespace TeldeRia.Common.Enum
{
    public enum JoinBoxToJingDongCard
    {
        Join5  = 885,
        Join10 = 886,
        Join20 = 887,
        Join30 = 888,
    }
}
