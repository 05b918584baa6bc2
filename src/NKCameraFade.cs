/*
 * SetCamBasic must be called first. OnStart then builds a child object under the camera's run root
 * with an unlit transparent material, OnUpdate recolours that material by elapsed time, and
 * OnClear destroys the run root and drops the material so later updates return at once.
 */
using System;
using UnityEngine;

/// <summary>
/// Colour fade in front of a movie camera: after m_fPreTime the overlay goes from m_FromColor to
/// m_ToColor over m_fFadeTime and stays there until cleared.
/// </summary>
[Serializable]
public class NKCameraFade
{
    public Color m_FromColor = new Color(0f, 0f, 0f, 0f);
    public Color m_ToColor = Color.black;
    public float m_fPreTime = 0f;
    public float m_fFadeTime = 1f;

    private NKCameraBasic _camBasic;
    private Material _material;
    private float _time;

    public void SetCamBasic(NKCameraBasic camBasic)
    {
        _camBasic = camBasic;
    }

    public void OnStart()
    {
        _time = 0f;
        if (_camBasic == null)
        {
            return;
        }
        GameObject overlay = new GameObject("CameraFade");
        overlay.transform.SetParent(_camBasic.RunRoot, false);
        Camera cam = _camBasic.GetComponent<Camera>();
        // The overlay sits just past the near clip plane so it is nearer than anything else the
        // camera draws; 0.31 is used when there is no Camera component.
        overlay.transform.localPosition = new Vector3(0f, 0f, cam != null ? cam.nearClipPlane + 0.01f : 0.31f);
        _material = new Material(Shader.Find("Unlit/Transparent Colored"));
        overlay.AddComponent<MeshRenderer>().material = _material;
        _material.color = m_FromColor;
    }

    public void OnUpdate()
    {
        if (_material == null)
        {
            return;
        }
        _time += Time.deltaTime;
        // t stays negative until m_fPreTime has passed and is then clamped to 0..1. For example, a
        // pre time of 0.5 and a fade of 1 at time 1.0 give t = 0.5, halfway between the colours; a
        // fade time of 0 jumps straight to m_ToColor.
        float t = m_fFadeTime > 0f ? (_time - m_fPreTime) / m_fFadeTime : 1f;
        _material.color = Color.Lerp(m_FromColor, m_ToColor, Mathf.Clamp01(t));
    }

    public void OnClear()
    {
        _time = 0f;
        if (_camBasic != null)
        {
            _camBasic.DestroyRunRoot();
        }
        _material = null;
    }
}
