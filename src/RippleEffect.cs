using UnityEngine;

/// <summary>
/// Ripple image effect on a camera: each Emit starts one ring from the screen centre that spreads
/// out and fades over a second; a new Emit restarts it.
/// </summary>
public class RippleEffect : MonoBehaviour
{
    private const float lifeTime = 1f;
    private Material _material;
    private float emitTime = -lifeTime;

    public void Emit()
    {
        emitTime = Time.time;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        float t = (Time.time - emitTime) / lifeTime;
        if (t >= 1f)
        {
            Graphics.Blit(source, destination);
            return;
        }
        if (_material == null)
        {
            _material = new Material(Shader.Find("Hidden/Ripple Effect"));
        }
        _material.SetVector("_Drop1", new Vector4(0.5f, 0.5f, t, 0));
        _material.SetFloat("_Reflection", 1f - t);
        Graphics.Blit(source, destination, _material);
    }
}
