using UnityEngine;

/// <summary>
/// Camera rain: while enabled the rain is ray-marched over the rendered scene.
/// </summary>
public class MergeRayMarch : PostEffectBase
{
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Material mat = _Material;
        if (mat == null)
        {
            Graphics.Blit(src, dest);
            return;
        }
        mat.SetFloat("_RainTime", Time.time);
        Graphics.Blit(src, dest, mat);
    }
}
