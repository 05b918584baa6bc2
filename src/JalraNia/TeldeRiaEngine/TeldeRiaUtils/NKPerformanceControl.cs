namespace JalraNia.TeldeRiaEngine.TeldeRiaUtils
{
    // The quality level the settings screen picks; effects and weather read it.
    public static class NKPerformanceControl
    {
        public static PerformanceTypes PerformanceType = PerformanceTypes.HiUsage;
    }
}
