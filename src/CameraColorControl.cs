/*
 * Applies named color-correction presets to the drama camera's ColorCorrectionCurves effect.
 * InitCamera caches the component and InitCameraColorDic parses the presets from a system
 * parameter; both must run before StartCameraColor. StartCameraColor turns the effect on with a
 * preset only while the local player exists and is alive, and CloseCameraColor resets it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityStandardAssets.ImageEffects;

public class CameraColorControl
{
    ColorCorrectionCurves ColorCorCur;
    Dictionary<string, CameraColorParam> CameraColorDic = new Dictionary<string, CameraColorParam>();

    public void InitCamera()
    {
        if (null == ColorCorCur)
        {
            // Looked up once; later calls keep the cached component.
            ColorCorCur = DramaManager.Share.gameObject.transform.Find("dramaCamera").gameObject.GetComponent<ColorCorrectionCurves>();
        }
    }
    public void InitCameraColorDic()
    {
        string ColorSring = TeldeRia.Common.Data.GameGlobal.GetSystemParamByName("JingTouXiaoGuo");
        if (!string.IsNullOrEmpty(ColorSring))
        {
            // Records split on '|' and fields on ','. Each record needs ten fields: name,
            // saturation, then RGBA of the from color and of the to color; otherwise indexing or
            // Parse throws. For example "a,1,1,0,0,1,0,0,1,1" maps a to saturation 1, from red to
            // blue. A repeated name keeps the later record.
            string[] Colorstr = ColorSring.Split('|');
            foreach (string ColorS in Colorstr)
            {
                string[] ColorSC = ColorS.Split(',');
                string CcstirngName = ColorSC[0];
                CameraColorParam CcEntity = new CameraColorParam();
                CcEntity.saturation = System.Single.Parse(ColorSC[1]);
                CcEntity.selectiveFromColor = new Color(System.Single.Parse(ColorSC[2]), System.Single.Parse(ColorSC[3]), System.Single.Parse(ColorSC[4]), System.Single.Parse(ColorSC[5]));
                CcEntity.selectiveToColor = new Color(System.Single.Parse(ColorSC[6]), System.Single.Parse(ColorSC[7]), System.Single.Parse(ColorSC[8]), System.Single.Parse(ColorSC[9]));
                CameraColorDic[CcstirngName] = CcEntity;
            }
        }
        NKDebugTool.Log("+++InitCameraColorDic+++" + CameraColorDic.Count);

    }
    public bool StartCameraColor(string camName)
    {
        // An unknown name, or a missing or dead player, disables the effect and returns false.
        if (!CameraColorDic.ContainsKey(camName))
        {
            ColorCorCur.enabled = false;
            return false;
        }
        if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf != null && !TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.IsDead())
        {
            CameraColorParam ColorCorCurrect = CameraColorDic[camName];
            ColorCorCur.saturation = ColorCorCurrect.saturation;
            ColorCorCur.selectiveFromColor = ColorCorCurrect.selectiveFromColor;
            ColorCorCur.selectiveToColor = ColorCorCurrect.selectiveToColor;
            ColorCorCur.selectiveCc = true;
            ColorCorCur.enabled = true;
            return true;
        }
        ColorCorCur.enabled = false;
        return false;
      
    }
    public void CloseCameraColor(EventArgs args = null)
    {
        // Resets only while the effect is on and the player is alive; otherwise the current
        // settings stay as they are.
        if (ColorCorCur.enabled && TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf != null && !TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.IsDead())
        {
            ColorCorCur.selectiveCc = false;
            ColorCorCur.selectiveFromColor = Color.white;
            ColorCorCur.selectiveToColor = Color.white;
            ColorCorCur.enabled = false;
            ColorCorCur.saturation = 0;
        }
    }
    private class CameraColorParam
    {
        public float saturation;
        public Color selectiveFromColor;
        public Color selectiveToColor;
    }
}
