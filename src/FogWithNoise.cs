using UnityEngine;

/// <summary>
/// Drama camera fog: a coloured fog of the given density, broken up by a noise that drifts at
/// fogXSpeed / fogYSpeed.
/// </summary>
public class FogWithNoise : PostEffectBase
{
    public float fogDensity = 1f;
    public float noiseAmount = 1f;
    public float fogXSpeed = 0.1f;
    public float fogYSpeed = 0.1f;
    public Color fogColor = Color.white;

    public void SetParam(float density, float noise, float xSpeed, float ySpeed, Color color)
    {
        fogDensity = density;
        noiseAmount = noise;
        fogXSpeed = xSpeed;
        fogYSpeed = ySpeed;
        fogColor = color;
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Material mat = _Material;
        if (mat == null)
        {
            Graphics.Blit(src, dest);
            return;
        }
        mat.SetFloat("_FogDensity", fogDensity);
        mat.SetColor("_FogColor", fogColor);
        mat.SetFloat("_FogXSpeed", fogXSpeed);
        mat.SetFloat("_FogYSpeed", fogYSpeed);
        mat.SetFloat("_NoiseAmount", noiseAmount);
        Graphics.Blit(src, dest, mat);
    }
}
