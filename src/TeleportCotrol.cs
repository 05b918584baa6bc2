/*
 * Switches a teleport point between its "hight" and "low" child objects to match
 * NKPerformanceControl.PerformanceType. It checks once at Awake and again on every
 * EVE_ChangePerformance event.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia;
using TeldeRia.Common;

using TeldeRia.Common.EvnetSystem;

using JalraNia.TeldeRiaEngine.TeldeRiaUtils;


//自动寻路-传送点

public class TeleportCotrol : MonoBehaviour
{
    private Transform Hight;
    private Transform Low;
    // Use this for initialization
    void Awake()
    {
        Hight = this.transform.Find("hight");
        Low = this.transform.Find("low");

        UpdateTeleport();

        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_ChangePerformance, this.UpdateTeleportEvent);
    }

    private void UpdateTeleportEvent(LogicEventType e, params object[] t)
    {
        UpdateTeleport();
    }
    private void UpdateTeleport()
    {
        // Only HiUsage shows "hight"; every other performance type shows "low", so exactly one
        // child is active.
        if (NKPerformanceControl.PerformanceType == PerformanceTypes.HiUsage)
        {
            Hight.gameObject.SetActive(true);
            Low.gameObject.SetActive(false);
        }
        else
        {
            Hight.gameObject.SetActive(false);
            Low.gameObject.SetActive(true);
        }
    }
}
