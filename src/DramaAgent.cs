/*
 * Exposes drama actions as behaviac agent methods, mostly forwarding each call with its arguments
 * to the DramaEnvironment given by Init. Some methods convert arguments first, such as building a
 * Vector3 from x, y and z or defaulting a zero scale. Most calls do nothing while no environment
 * is set; CreateEffect, CreateMountObj, CloseMovieRoot, CameraBlur, MountDestroy and
 * PlayEyePingPong use it without that check and so need Init first. Player profession and sex are
 * stored as untyped objects behind get/set methods.
 */
using UnityEngine;
using System.Collections.Generic;
using behaviac;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;

public class DramaAgent : behaviac.Agent
{
    /// <summary>
    /// Held as object with no type check; the getter returns whatever the setter last stored, or
    /// null before any set.
    /// </summary>
    object playerProf;
    object playerSex;

    public void _set_playerProf(object value)
    {
        playerProf = value;
    }

    public object _get_playerProf()
    {
        return playerProf;
    }

    public void _set_playerSex(object value)
    {
        playerSex = value;
    }

    public object _get_playerSex()
    {
        return playerSex;
    }

    public string playerName = string.Empty;

    DramaEnvironment mEnv;

    public void CloseUnitBubble()
    {
        if (mEnv != null)
        {
            mEnv.CloseUnitBubble();
        }
    }

    public void CreateEffect(string res, string position, string rotation, string scale,
        string parentUnit, string parentPath, int occupation, float delayShow)
    {
        mEnv.CreateEffect(res, position, rotation, scale, parentUnit, parentPath, occupation, delayShow);
    }

    public void HideUI(string hideType)
    {
        if (mEnv != null)
            mEnv.HideUI(hideType);
    }

    public void PlayAnnouncerAudio(string audioPath, bool isLoop)
    {
        if (mEnv != null)
        {
            mEnv.PlayAnnouncerAudio(audioPath, isLoop);
        }
    }

    public void PlayBGM(string path, bool isLoop)
    {
        if (mEnv != null)
            mEnv.PlayBGM(path, isLoop);
    }

    public void PlayCurBGM()
    {
        if (mEnv != null)
            mEnv.PlayCurBGM();
    }

    public void PlayMutiAudio(int type, bool isLoop, string fullPath, float posX, float posY, float posZ, float maxDistance)
    {
    }

    public void SetShowUI(bool MU, bool HUD, bool GM)
    {
        if (mEnv != null)
            mEnv.SetShowUI(MU, HUD, GM);
    }

    public void SetTimeScale(float timeScale)
    {
        // A global Unity setting that also scales Time.deltaTime, so 0 freezes CameraAgent's timed
        // moves, look-ats and shakes, while 2 runs them twice as fast.
        Time.timeScale = timeScale;
    }

    public void StopAllMultiAudio()
    {
    }

    public void StopAnnouncerAudio()
    {
        if (mEnv != null)
        {
            mEnv.StopAnnouncerAudio();
        }
    }

    public void StopMultiAudio(int type)
    {
    }

    public void UnitBubble(float showDelayTime, float actionTime, float upActionY, float downActionY,
        bool needShowWords, string showWords, string musicPath, bool isLoop)
    {
        if (mEnv != null)
            mEnv.UnitBubble(showDelayTime, actionTime, upActionY, downActionY, needShowWords, showWords, musicPath, isLoop);
    }

    public void UnitCreat(string unit, string model, float x, float y, float z, float scale, float faceTo)
    {
        if (mEnv != null)
            mEnv.UnitCreat(unit, model, new Vector3(x, y, z), scale != 0 ? scale : 1, faceTo);
    }

    public void UnitDestroy(string unit)
    {
        if (mEnv != null)
            mEnv.UnitDestroy(unit);

    }

    public void UnitJumpTo(string unit, float x, float y, float z, float timelen, float t, float height)
    {
        if (mEnv != null)
            mEnv.UnitJumpTo(unit, new Vector3(x, y, z), timelen, t, height);
    }

    public void UnitMove(string unit, float x, float y, float z, float timelen, float t)
    {
        if (mEnv != null)
            mEnv.UnitMoveTo(unit, new Vector3(x, y, z), timelen, t);
    }

    public void UnitMovePath(string unit, List<float> position, float timelen, float t, bool addFirstPoint)
    {
        // Checked before the environment test: the list must hold whole x,y,z triples, so 9 values
        // pass and 10 log an error and return.
        if (position.Count == 0 || position.Count % 3 != 0) { UnityEngine.Debug.LogError("The length of the data Error! Are not multiples of 3"); return; }

        if (mEnv != null)
            mEnv.UnitMovePath(unit, position, timelen, t, addFirstPoint);
    }

    public void UnitPlayAnim(string unit, string animName, float animTime)
    {
        if (mEnv != null)
            mEnv.UnitPlayAnim(unit, animName, animTime);
    }

    public void UnitRotate(string name, float RotateY, float Speed)
    {
        if (mEnv != null)
            mEnv.UnitRotate(name, RotateY, Speed);
    }

    public void CreateMountObj(string res, string position, string rotation, string scale, string parentUnit, string parentPath, int Occupation)
    {
        mEnv.CreateMountObj(res, position, rotation, scale, parentUnit, parentPath, Occupation);
    }

    public void CloseMovieRoot(int page)
    {
        mEnv.CloseMovieRoot(page);
    }

    public void CameraBlur(float sampleDist, float sampleLength, bool isOpen, string expland)
    {
        // On the lowest performance type the call is skipped entirely, including requests with isOpen
        // false.
        if (NKPerformanceControl.PerformanceType != PerformanceTypes.LowUsage)
        {
            mEnv.CameraBlur(sampleDist, sampleLength, isOpen, expland);
        }
    }

    public void MountDestroy(string unit, string mountPath, string expland)
    {
        mEnv.MountDestroy(unit, mountPath, expland);
    }

    public void PlayEyePingPong(string eyeInfo)
    {
        mEnv.PlayEyePingPong(eyeInfo);
    }

    /// <summary>
    /// Must run before the unchecked methods; replacing the environment redirects all later calls.
    /// </summary>
    public void Init(DramaEnvironment env)
    {
        mEnv = env;
    }
}
