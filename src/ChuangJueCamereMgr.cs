/*
 * Turns post-processing off on low-memory devices, and also when the frame rate measured over the
 * first three seconds falls below 15. In that case it also switches performance to LowUsage.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using TeldeRia.Common.Data;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;

public class ChuangJueCamereMgr : MonoBehaviour
{
    PostProcessingBehaviour postProcessing;
    public PostProcessingProfile profile;
    int totalFPSin3S = 0;
    float totalTime = 0.0f;
    int fps = 0;
    bool extract = true;

    void Awake()
    {
        if (GameGlobal.ISLowMemory)
        {
            if (postProcessing != null)
                postProcessing.enabled = false;
        }
        else
        {
            if (postProcessing == null)
            {
                postProcessing = gameObject.AddComponent<PostProcessingBehaviour>();
                postProcessing.profile = profile;
            }
        }

        ResetFPS();
    }

    void Update()
    {
        GetFPS();

        // fps stays 0 until the first measurement is done, so nothing changes during the first
        // three seconds.
        if (fps != 0 && fps < 15)
        {
            if (postProcessing != null)
            {
                if (postProcessing.enabled)
                {
                    postProcessing.enabled = false;
                }
            }

            NKPerformanceControl.PerformanceType = PerformanceTypes.LowUsage;
        }
    }

    void GetFPS()
    {
        if (totalTime > 3.0f && extract)
        {
            extract = false;
            // Divides by 3 rather than the real elapsed time. Example: 40 frames give 13, which is
            // below 15. The measurement happens once, because extract stays false afterwards.
            fps = totalFPSin3S / 3;
        }
        else if (extract)
        {
            totalFPSin3S++;
            totalTime += Time.deltaTime;
        }
    }

    void ResetFPS()
    {
        totalFPSin3S = 0;
        totalTime = 0.0f;
        fps = 0;
        extract = true;
    }
}
