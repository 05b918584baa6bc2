using UnityEngine;

/// <summary>
/// Screen water wave on a camera: Reset starts one wave from the screen centre, which spreads for
/// its duration and then switches the effect off.
/// </summary>
public class NKWaterWave : MonoBehaviour
{
    private Material _material;
    private float distanceFactor;
    private float timeFactor;
    private float duration;
    private float totalFactor;
    private float waveWidth;
    private float uvFactor;
    private float waveStartTime;

    //NKWaterWave.Reset(距离， 速度，持续时间，振幅大小，像素波长度，UVFactor)
    public void Reset(float distance, float speed, float time, float amplitude, float pixelWaveLength, float uv)
    {
        distanceFactor = distance;
        timeFactor = speed;
        duration = time;
        totalFactor = amplitude;
        waveWidth = pixelWaveLength;
        uvFactor = uv;
        waveStartTime = Time.time;
        enabled = true;
    }

    void Update()
    {
        if (Time.time - waveStartTime >= duration)
        {
            enabled = false;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (_material == null)
        {
            _material = new Material(Shader.Find("Custom/WaterWave ClickEffect"));
        }
        float passed = Time.time - waveStartTime;
        _material.SetFloat("_distanceFactor", distanceFactor);
        _material.SetFloat("_timeFactor", timeFactor);
        // The wave fades out over its duration.
        _material.SetFloat("_totalFactor", totalFactor * Mathf.Clamp01(1f - passed / duration));
        _material.SetFloat("_waveWidth", waveWidth);
        _material.SetFloat("_curWaveDis", passed / duration * uvFactor);
        _material.SetVector("_startPos", new Vector4(0.5f, 0.5f, 0, 0));
        Graphics.Blit(source, destination, _material);
    }
}
