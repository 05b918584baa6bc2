/*
 * Starts screen ripple effects through one shared instance. Each method gets the effect component
 * from a camera, adding it the first time, and then triggers it, so later calls reuse the same
 * component. The water-wave methods work on the main camera and pass fixed parameters to Reset.
 * The ripple methods work on the UI camera and call Emit.
 */
using TeldeRia.Common.Data;
using UnityEngine;
public class NKSporeWave
{
    private static NKSporeWave _instance = null;

    public NKSporeWave()
    {
    }

    public static NKSporeWave Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NKSporeWave();
            }
            return _instance;
        }
    }

    //升级
    public void StartWaveLevelUp()
    {
        // Adding the component only when it is missing keeps one NKWaterWave on the camera across
        // calls.
        NKWaterWave ww = GameGlobal.MainCamera.gameObject.GetComponent<NKWaterWave>();
        if (ww == null)
        {
            ww = GameGlobal.MainCamera.gameObject.AddComponent<NKWaterWave>();
        }

        //NKWaterWave.Reset(距离， 速度，持续时间，振幅大小，像素波长度，UVFactor) 
        ww.Reset(60, 30, 1f, 1, 1f, 1.5f);
    }

    //对话框波浪
    public void StartWaveDialog()
    {
        NKWaterWave ww = GameGlobal.MainCamera.gameObject.GetComponent<NKWaterWave>();
        if (ww == null)
        {
            ww = GameGlobal.MainCamera.gameObject.AddComponent<NKWaterWave>();
        }
        //NKWaterWave.Reset(距离， 速度，持续时间，振幅大小，像素波长度，UVFactor)    
        ww.Reset(45, -30, 2, 1, 2.5f, 1.5f);
    }

    //小喇叭波浪
    public void StartWaveLaba()
    {
        NKWaterWave ww = GameGlobal.MainCamera.gameObject.GetComponent<NKWaterWave>();
        if (ww == null)
        {
            ww = GameGlobal.MainCamera.gameObject.AddComponent<NKWaterWave>();
        }
        //NKWaterWave.Reset(距离， 速度，持续时间，振幅大小，像素波长度，UVFactor)    
        ww.Reset(45, -30, 2, 1, 2.5f, 1.5f);
    }

    public void StartWaveTaskSection()
    {
        RippleEffect ww = GameGlobal.UICamera.gameObject.GetComponent<RippleEffect>();
        if (ww == null)
        {
            ww = GameGlobal.UICamera.gameObject.AddComponent<RippleEffect>();
        }
        // Emit is called on each call, so repeated calls each start a ripple on the one shared
        // component.
        ww.Emit();
    }
    //剧情中增加一个波浪
    public void StartDramaWave(bool enterDrama = false)
    {
        RippleEffect ww = GameGlobal.UICamera.gameObject.GetComponent<RippleEffect>();
        if (ww == null)
        {
            ww = GameGlobal.UICamera.gameObject.AddComponent<RippleEffect>();
        }
        ww.Emit();
    }
}
