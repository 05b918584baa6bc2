/*
 * Keeps a screen-sized accumulation texture across frames. Each frame the source image is drawn
 * into it through the motion blur material, with _BlurAmount set from the inspector value, and the
 * result is copied to the destination. Start resolves the shader and builds the material; until
 * both exist, the image effect returns without writing dest.
 */
using UnityEngine;

public class MotionBlurRenderer : MonoBehaviour
{
    public Shader MotionBlurShader;
    [Range(0.1f, 0.9f)]
    [SerializeField]
    private float m_blurAmount = 0.1f;

    private Material MotionBlurMaterial;

    private RenderTexture m_accumulationTexture;

    private void Start()
    {
        FindShaders();
        CreateMaterials();
    }

    private void OnDisable()
    {
        DestroyImmediate(m_accumulationTexture);
    }

    private void CreateMaterials()
    {
        if (MotionBlurMaterial == null && MotionBlurShader != null)
        {
            MotionBlurMaterial = new Material(MotionBlurShader);
            MotionBlurMaterial.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    protected void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (MotionBlurShader == null || MotionBlurMaterial == null)
            return;

        // Recreated when it is missing or when the source size changes, and seeded with the
        // current frame so the first blend starts from a real image.
        if (!m_accumulationTexture || m_accumulationTexture.width != src.width || m_accumulationTexture.height != src.height)
        {
            DestroyImmediate(m_accumulationTexture);

            m_accumulationTexture = new RenderTexture(src.width, src.height, 0);
            Graphics.Blit(src, m_accumulationTexture);
        }

        MotionBlurMaterial.SetFloat("_BlurAmount", m_blurAmount);
        Graphics.Blit(src, m_accumulationTexture, MotionBlurMaterial);
        Graphics.Blit(m_accumulationTexture, dest);
    }

    private void FindShaders()
    {
        if (MotionBlurShader == null)
        {
            MotionBlurShader = Shader.Find("Custom/Study/Motion Shader");
        }
    }
}
