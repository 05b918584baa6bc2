using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using UnityEngine;

namespace JalraNia.TeldeRiaEngine.TeldeRiaCommon
{
    /// <summary>
    /// Rates the device's hardware, caps the performance tier (NKPerformanceControl) by it, and
    /// applies the graphics quality and camera cull distances of the tier.
    /// </summary>
    public static class HardWareQuality
    {
        private static PerformanceTypes hardwareType = PerformanceTypes.HiUsage;

        public static void Clear()
        {
            hardwareType = PerformanceTypes.HiUsage;
        }

        // Fewer than 2 processor cores rate low, fewer than 4 middle; the chosen tier never exceeds the rating.
        public static void ComputeHardwarePerformance()
        {
            int cores = SystemInfo.processorCount;
            hardwareType = cores < 2 ? PerformanceTypes.LowUsage : cores < 4 ? PerformanceTypes.ZhongUsage : PerformanceTypes.HiUsage;
            if (NKPerformanceControl.PerformanceType > hardwareType)
            {
                NKPerformanceControl.PerformanceType = hardwareType;
            }
        }

        public static void SetQualityAll()
        {
            PerformanceTypes type = NKPerformanceControl.PerformanceType;
            QualitySettings.SetQualityLevel((int)type, true);
            QualitySettings.shadows = type == PerformanceTypes.HiUsage ? ShadowQuality.All : ShadowQuality.Disable;
        }

        // Lower tiers cull the layers nearer: at half the distance on low, three quarters on middle.
        public static void SetCameraQuality(float[] layerArr, bool enable)
        {
            if (!enable)
            {
                return;
            }
            PerformanceTypes type = NKPerformanceControl.PerformanceType;
            float factor = type == PerformanceTypes.LowUsage ? 0.5f : type == PerformanceTypes.ZhongUsage ? 0.75f : 1f;
            for (int i = 0; i < layerArr.Length; i++)
            {
                layerArr[i] *= factor;
            }
        }
    }
}
