// Stand-in for the Unity engine: memory figures from the .NET runtime.
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetMonoUsedSizeLong() { return System.GC.GetTotalMemory(false); }
    }
}
