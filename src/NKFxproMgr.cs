using System;
using UnityEngine;

/// <summary>
/// Switches the full-screen and character effects: the transfer dissolve and transparent
/// lighting on a character, the camera's zoom transfer and its radial blur.
/// </summary>
public class NKFxproMgr
{
    private static NKFxproMgr s_Instance = new NKFxproMgr();

    public bool useFxPro = true;
    public Texture m_transferTexture;

    public static NKFxproMgr Instance
    {
        get { return s_Instance; }
    }

    /// <summary>Plays (for time s, when above 0) or stops the role's dissolve; addIfMissing puts the effect on an object without one.</summary>
    public void OnSetTransferDissolve(int roleId, GameObject go, float time, bool play, bool addIfMissing)
    {
        TransferDissolve effect = Effect<TransferDissolve>(go, addIfMissing);
        if (effect == null)
            return;
        effect.m_RoleId = roleId;
        if (time > 0)
            effect.TotalTime = time;
        if (play)
            effect.Play();
        else
            effect.Stop();
    }

    public void OnSetTransparentLightting(int roleId, GameObject go, float time, bool play, bool addIfMissing)
    {
        TransparentLightting effect = Effect<TransparentLightting>(go, addIfMissing);
        if (effect == null)
            return;
        effect.m_roleId = roleId;
        if (time > 0)
            effect.TotalTime = time;
        if (play)
            effect.Play();
        else
            effect.Stop();
    }

    private static T Effect<T>(GameObject go, bool addIfMissing) where T : Component
    {
        if (go == null)
            return null;
        T effect = go.GetComponent<T>();
        return effect == null && addIfMissing ? go.AddComponent<T>() : effect;
    }

    /// <summary>Both character effects stop on the role's object.</summary>
    public void ResetAllEffect(int roleId, GameObject go)
    {
        OnSetTransferDissolve(roleId, go, -1, false, false);
        OnSetTransparentLightting(roleId, go, -1, false, false);
    }

    /// <summary>Zooms the camera in (holding time s) or back out; stopImmediate snaps back at once.</summary>
    public void OnSetZoomTransfer(GameObject camera, float time, bool zoomIn = false, bool useBackHeight = false, bool stopImmediate = false)
    {
        NKCameraZoom zoom = Effect<NKCameraZoom>(camera, zoomIn);
        if (zoom == null)
            return;
        if (!zoomIn)
        {
            if (stopImmediate)
                zoom.StopImmediate();
            else
                zoom.Stop();
            return;
        }
        zoom.m_bUseBackHeigh = useBackHeight;
        zoom.SetData(zoom.tarZoom, time > 0 ? time : zoom.holdTime);
    }

    /// <summary>Zooms the camera in; moveInComplete runs once it is in.</summary>
    public void OnSetZoomTransfer(GameObject camera, float time, bool zoomIn, bool useBackHeight, Action moveInComplete)
    {
        NKCameraZoom zoom = Effect<NKCameraZoom>(camera, zoomIn);
        if (zoom != null && zoomIn)
            zoom.moveInComplete = moveInComplete;
        OnSetZoomTransfer(camera, time, zoomIn, useBackHeight, false);
    }

    public NKCameraZoom.zoomState GetZoomState(GameObject camera)
    {
        NKCameraZoom zoom = camera != null ? camera.GetComponent<NKCameraZoom>() : null;
        return zoom != null ? zoom._zoomState : NKCameraZoom.zoomState.none;
    }

    /// <summary>Turns the camera's radial blur on or off (time is kept for the caller's symmetry).</summary>
    public void OnSetRadialBlur(GameObject camera, float time, bool on)
    {
        ImageEffect_RadialBlur blur = Effect<ImageEffect_RadialBlur>(camera, on);
        if (blur != null)
            blur.enabled = on;
    }
}
