/*
 * DramaEnvironment for running dramas in a test scene: units are looked up and created as plain
 * scene objects, and screen fades go to the first ScreenFade found. Audio, camera, UI, bubble,
 * mount and effect requests are accepted and ignored.
 */
using System;
using UnityEngine;

public class TestDramaEnvironment : DramaEnvironment
{
    public override GameObject GetUnit(string unit)
    {
        // GameObject.Find matches by name and returns only active objects; null when none match.
        return GameObject.Find(unit);
    }
    /// <summary>
    /// Empty body, so no sound plays here; the other empty overrides below likewise do nothing.
    /// </summary>
    public override void PlayCurBGM()
    {
    }
    public override void PlayAnnouncerAudio(string audioPath, bool isLoop)
    {
    }

    public override void StopAnnouncerAudio()
    { 
    }
    public override void PlayBGM(string path, bool isLoop)
    {
    }

    public override void PlayMutiAudio(int type, bool isLoop, string fullPath, float posX, float posY, float posZ, float maxDistance)
    {
    }

    public override void StopAllMultiAudio()
    { 
    }
    public override void StopMultiAudio(int type)
    { 
    }
    public override void ScreenFadeIn(float timelen)
    {
        // Does nothing when the scene holds no active ScreenFade.
        ScreenFade fade = UnityEngine.Object.FindObjectOfType<ScreenFade>();
        if (fade != null)
        {
            fade.DoFadeIn(timelen);
        }
    }

    public override void ScreenFadeOut(float timelen)
    {
        ScreenFade fade = UnityEngine.Object.FindObjectOfType<ScreenFade>();
        if (fade != null)
        {
            fade.DoFadeOut(timelen);
        }
    }

    public override void SetFadeMode(int fadeMode)
    {      
        var fade = UnityEngine.Object.FindObjectOfType<ScreenFade>();
        if (fade != null)
        {
            // 0 picks black and any other value white; only the color used by later fades changes.
            fade.SetFadeColor(fadeMode == 0 ? Color.black : Color.white);
        }
    }

    public override void UnitBubble(float showDelayTime, float actionTime, float upActionY, float downActionY, 
        bool needShowWords, string showWords, string musicPath, bool isLoop)
    { 
        
    }
    public override void SetShowUI(bool MU, bool HUD, bool GM)
    { 
        
    }
    public override void CloseUnitBubble()
    { 
        
    }

    public override void UnitCreat(string unit, string model, Vector3 pos, float scale, float faceTo)
    {
        // Every unit is cloned from the one DramaRes/unit resource, turned faceTo degrees around
        // the vertical axis and scaled uniformly, e.g. scale 2 doubles all three axes; naming is
        // left to SetGameObjectName.
        var res = Resources.Load<DramaUnit>("DramaRes/unit");
        DramaUnit unit_go = UnityEngine.Object.Instantiate(res, pos, Quaternion.Euler(0, faceTo, 0));
        unit_go.transform.localScale = Vector3.one * scale;
        unit_go.SetGameObjectName(unit);
    }

    public override void UnitDestroy(string unit)
    { 
        // Unity destroys the object at the end of the frame, so it can still be found until then.
        GameObject unit_go = this.GetUnit(unit);
        if (unit_go != null)
        {
            UnityEngine.Object.Destroy(unit_go);
        }
    }
    public override void HideUI(string hideType)
    { 
        
    }
    public override void UnitRotate(string name, float RotateY, float time)
    { 
        
    }
    public override void MountDestroy(string unit, string mountPath, string expland)
    {
    }
    public override void CreateMountObj(string res, string position, string rotation, string scale, string parentUnit, string parentPath, int Occupation)
    {
    }

    public override void CameraFollowTarget(string unit, string offset, bool isOpen)
    {
    }

    public override void CameraBlur(float sampleDist, float sampleLength, bool isOpen, string expland)
    {
    }

    public override void PlayEyePingPong(string eyeInfo)
    {
    }

    public override void CloseMovieRoot(int page)
    {
    }

    public override void OpenFogEffect(float fogDensity, float noiseAmount, float fogXSpeed, float fogYSpeed, string colorStr, bool isOpen)
    {
    }

    public override void CreateEffect(string res, string position, string rotation, string scale, string parentUnit, string parentPath, int occupation, float delayShow)
    {
    }
}
