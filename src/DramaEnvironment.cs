/*
 * Declares the abstract operations a drama script can drive in the client, such as creating units,
 * fading the screen, playing audio and moving the camera. It also implements the unit animation
 * and movement helpers on top of them. Each helper looks up its unit through GetUnit, adds a
 * DramaUnit component when one is missing, and hands the work to that component. ToPoints turns a
 * flat list of coordinates into path points for UnitMovePath.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Client;
using TeldeRia.Client.Scene;

/// <summary>
/// Client dialogue environment.
/// Define client environment for dialogue.
/// for example the Teleport function is different between client and server.
/// </summary>
public abstract class DramaEnvironment
{
    /// <summary>
    /// Every Unit* helper below resolves its unit through this method; a null result makes the
    /// helper log an error and return without acting.
    /// </summary>
    public abstract GameObject GetUnit(string unit);
    public abstract void SetFadeMode(int fadeMode);
    public abstract void ScreenFadeOut(float timelen);
    public abstract void ScreenFadeIn(float timelen);
    public abstract void UnitCreat(string unit, string model, Vector3 pos, float scale, float faceTo);
    public abstract void UnitDestroy(string unit);
    public abstract void UnitBubble(float showDelayTime, float actionTime, float upActionY, float downActionY, bool needShowWords, string showWords, string musicPath, bool isLoop);
    public abstract void CloseUnitBubble();
    public abstract void SetShowUI(bool MU, bool HUD, bool GM);
    public abstract void HideUI(string hideType);
    public abstract void UnitRotate(string name, float RotateY, float time);

    public abstract void OpenFogEffect(float fogDensity, float noiseAmount, float fogXSpeed, float fogYSpeed, string colorStr, bool isOpen);
    public abstract void PlayBGM(string path, bool isLoop);
    public abstract void PlayCurBGM();
    public abstract void PlayAnnouncerAudio(string audioPath, bool isLoop);
    public abstract void StopAnnouncerAudio();
    public abstract void StopAllMultiAudio();
    public abstract void StopMultiAudio(int type);
    public abstract void PlayMutiAudio(int type, bool isLoop, string fullPath, float posX, float posY, float posZ, float maxDistance);

    public abstract void MountDestroy(string unit ,string mountPath, string expland);

    public abstract void CreateMountObj(string res, string position, string rotation, string scale, string parentUnit, string parentPath, int Occupation);

    public abstract void CreateEffect(string res, string position, string rotation, string scale, string parentUnit, string parentPath, int occupation, float delayShow);
    public abstract void CameraFollowTarget(string unit, string offset, bool isOpen);
    public abstract void CameraBlur(float sampleDist, float sampleLength, bool isOpen, string expland);



    /// <summary>
    /// 转化字符串到Vector3的数组
    /// ps：默认是玩家目标点作为起始点
    /// </summary>
    /// <param name="position"> 组vector3数据 </param>
    /// <param name="firstAddPostion"> 玩家开始移动位置 </param>
    /// <returns></returns>
    public static Vector3[] ToPoints(List<float> position, Transform firstAddPostion = null)
    {
        // Coordinates come in x, y, z triples, so an empty list or a count that is not a multiple
        // of three yields null rather than a partial path.
        if (position.Count == 0 || position.Count % 3 != 0)
        {
            return null;
        }

        // When a transform is given, its current world position is put first; for example
        // [1,2,3,4,5,6] with a unit at (0,0,0) gives (0,0,0), (1,2,3), (4,5,6).
        if (firstAddPostion != null)
        {
            var points = new Vector3[position.Count / 3 + 1];

            points[0] = firstAddPostion.position;

            // Slot i reads triple i - 1 from the list because slot 0 holds the starting position.
            for (int i = 1; i < points.Length; i++)
            {
                points[i].x = position[(i - 1) * 3];
                points[i].y = position[(i - 1) * 3 + 1];
                points[i].z = position[(i - 1) * 3 + 2];
            }

            return points;
        }
        else
        {
            var points = new Vector3[position.Count / 3];
            for (int i = 0; i < points.Length; i++)
            {
                points[i].x = position[i * 3];
                points[i].y = position[i * 3 + 1];
                points[i].z = position[i * 3 + 2];
            }

            return points;
        }
    }


    public void UnitPlayAnim(string unit, string animName, float animTime)
    {
        GameObject go = GetUnit(unit);
        if (go == null)
        {
            NKDebugTool.LogError("can't find unit:" + unit);
            return;
        }

        // The DramaUnit component is created on first use, so any unit returned by GetUnit can be
        // animated or moved without prior setup.
        var da = go.GetComponent<DramaUnit>();

        if (da == null)
        {
            da = go.AddComponent<DramaUnit>();
        }

        // A false result from TryPlay is only logged; the drama step goes on.
        if (!da.TryPlay(animName, animTime))
        {
            NKDebugTool.LogError("play animation failed unit = " + unit + " , anim = " + animName);
        }
    }

    public void UnitMoveTo(string unit, Vector3 pos, float timelen, float t)
    {
        GameObject go = GetUnit(unit);
        if (go == null)
        {
            NKDebugTool.LogError("can't find unit:" + unit);
            return;
        }

        var da = go.GetComponent<DramaUnit>();

        if (da == null)
        {
            da = go.AddComponent<DramaUnit>();
        }

        // timelen and t are passed on unchanged, and DramaUnit decides how they drive the move.
        da.MoveTo(pos, timelen ,t);
    }

    public void UnitMovePath(string unit, List<float> position, float timelen, float t, bool addFirstPoint)
    {
        GameObject go = GetUnit(unit);
        if (go == null)
        {
            NKDebugTool.LogError("can't find unit:" + unit);
            return;
        }

        // The count is checked here before a DramaUnit is added, so malformed data leaves the unit
        // untouched.
        if (position.Count == 0 || position.Count % 3 != 0)
        {
            NKDebugTool.LogError("The length of the data Error! Are not multiples of 3");
            return;
        }

        var da = go.GetComponent<DramaUnit>();

        if (da == null)
        {
            da = go.AddComponent<DramaUnit>();
        }

        // addFirstPoint makes the path start from where the unit stands now instead of from the
        // first listed point.
        var points = ToPoints(position, addFirstPoint ? da.transform : null);

        if (points != null)
        {
            da.MovePath(points, timelen, t);
        }
        else
        {
            NKDebugTool.LogError("UnitMovePath: Path error!");
        }
    }

    public void UnitJumpTo(string unit, Vector3 pos, float timelen, float t, float height)
    {
        GameObject go = GetUnit(unit);
        if (go == null)
        {
            NKDebugTool.LogError("can't find unit:" + unit);
            return;
        }

        var da = go.GetComponent<DramaUnit>();

        if (da == null)
        {
            da = go.AddComponent<DramaUnit>();
        }

        da.JumpTo(pos, timelen, t, height);
    }

    public abstract void PlayEyePingPong(string eyeInfo);

    public abstract void CloseMovieRoot(int page);

}
