/*
 * Chooses a performance tier on startup from memory size, CPU frequency and device model, then
 * analyses the hardware and applies quality settings, logging any exception instead of throwing.
 */
using System;
using TeldeRia.Util;
using JalraNia.TeldeRiaEngine.TeldeRiaCommon;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using UnityEngine;

public class DeviceControl : MonoBehaviour
{
    void Start()
    {
        try
        {
            HardWareQuality.Clear();

            //根据设备初始化分档
            if (SystemInfo.systemMemorySize >= 1024 && SystemInfo.processorFrequency > 1000)
            {
                // Both tests must pass: 2048 MB at exactly 1000 MHz still gives ZhongUsage,
                // because frequency must exceed 1000.
                NKPerformanceControl.PerformanceType = PerformanceTypes.HiUsage;
            }
            else
            {
                NKPerformanceControl.PerformanceType = PerformanceTypes.ZhongUsage;
            }

            // Checked last, so a matching model overrides the memory and frequency result.
            if (SystemInfo.deviceModel.Contains("Netease") || SystemInfo.deviceModel.Contains("Tencent"))
            {
                NKPerformanceControl.PerformanceType = PerformanceTypes.HiUsage;
            }

            //硬件设备分析
            HardWareQuality.ComputeHardwarePerformance();

            HardWareQuality.SetQualityAll();

        }
        catch (Exception ex)
        {
            LogSystem.Info(string.Format("GameLogic.Start throw exception:{0}\n{1}", ex.Message, ex.StackTrace));
        }
    }

    void Update()
    {
    }
}
