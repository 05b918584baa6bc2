/*
 * Three usage tiers whose values rise from LowUsage at 0 to HiUsage at 2.
 */
namespace JalraNia.TeldeRiaEngine.TeldeRiaUtils
{
    public enum PerformanceTypes
    {
        LowUsage,
        ZhongUsage,
        HiUsage,
    }
}
