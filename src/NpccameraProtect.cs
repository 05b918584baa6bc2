/*
 * When this component is disabled, it schedules one tick a frame-time later that calls
 * NpcCameraManage.SetNpcCamBack to restore the main camera.
 */
using System;
using UnityEngine;
using TeldeRia.Util;
public class NpcCameraProtect : MonoBehaviour 
{
    private void OnDisable()
    {
        NKTimer timer = new NKTimer("NpcCameraProtect");
        timer.Interval = TimeSpan.FromSeconds(Time.deltaTime);
        timer.Tick = NpcCameraProtectTick;
        timer.Times = 1;
        timer.Start();
    }

    void NpcCameraProtectTick(object sender, EventArgs args)
    {
        NpcCameraManage.Instance.SetNpcCamBack();
    }

}
