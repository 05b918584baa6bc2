/*
 * Fades a renderer's material down to fadeLevel opacity and back up by running one timer,
 * fadeTime, from twice fadeDuration down to zero. SetFadeTime maps the timer to an opacity and
 * ChangeOpacity applies it. FadeIn starts the timer, StayFrame holds the lowest opacity for the
 * next UpdateFade call, and the owner calls UpdateFade once per frame until it returns true.
 */
using UnityEngine;
using ClientDramaTool;

public class AutoFade : MonoBehaviour
{
    public const string DefaultFadeShader = "Custom/Diffuse-Alpha-Fade";
    public const string OpacityPropName = "_Opacity";

    public float fadeDuration = 1;
    [Range(0,1)]
    public float fadeLevel = 0.2f;
    public Shader fadeShader;

    private Material mMat;
    private Shader mMatShader;
    private float fadeTime;
    private bool bStayFrame;


    void Awake()
    {
        InitFadeShader();
    }

    void InitFadeShader()
    {
        var renderer = GetComponent<Renderer>();
        if (renderer == null)
        {
            return;
        }

        // Reading renderer.material gives this renderer its own material instance, so the shader
        // swaps below touch only this object; mMatShader keeps the shader to restore.
        mMat = renderer.material;
        mMatShader = mMat.shader;
        if (fadeShader == null)
        {
            if (mMat.HasProperty(OpacityPropName))
            {
                fadeShader = mMatShader;
            }
            else
            {
                fadeShader = Shader.Find(DefaultFadeShader);
            }
        }
    }

    void ChangeOpacity(float op)
    {
        if (mMat == null || fadeShader == null)
        {
            return;
        }

        // When the material's own shader already has the opacity property, only the value changes
        // and the shader is never swapped.
        if (mMatShader == fadeShader)
        {
            mMat.SetFloat(OpacityPropName, op);
            return;
        }

        if (op < 1)
        {
            if (mMat.shader != fadeShader)
            {
                mMat.shader = fadeShader;
            }
            mMat.SetFloat(OpacityPropName, op);
        }
        else
        {
            if (mMat.shader != mMatShader)
            {
                mMat.shader = mMatShader;
            }
        }
    }


    public void StayFrame()
    {
        bStayFrame = true;
    }

    public void FadeIn()
    {
        SetFadeTime(fadeDuration * 2);
    }

    public void FadeOut()
    {
        SetFadeTime(0);
    }

    public void SetFadeTime(float ft)
    {
        fadeTime = ft;
        if (mMat == null || fadeShader == null)
        {
            return;
        }

        if (fadeTime > 0 && fadeDuration > 0)
        {
            // The timer maps to a V shape: with fadeDuration 1 and fadeLevel 0.2, fadeTime 2 gives
            // 1, 1.5 gives 0.6, 1 gives 0.2, and 0.5 gives 0.6 again.
            float op = Mathf.Abs(fadeTime - fadeDuration) / fadeDuration;
            //淡出透明度最高不到1
            op = (op) * (1 - fadeLevel) + fadeLevel;
            ChangeOpacity(op);
        }
        else
        {
            ChangeOpacity(1);
        }
    }

    public bool UpdateFade()
    {
        if (bStayFrame)
        {
            bStayFrame = false;
            // A held object stays at the bottom of the V: the timer is raised to fadeDuration, so
            // the subtraction below leaves the opacity at about fadeLevel.
            if (fadeTime < fadeDuration)
            {
                fadeTime = fadeDuration;
            }
        }
        else
        {
            if (fadeTime > fadeDuration)
            {
                // Without a hold, a timer still on the falling half is mirrored into the rising
                // half, e.g. 1.7 becomes 0.3 with fadeDuration 1, so the opacity climbs back from
                // where it is.
                fadeTime = fadeDuration * 2 - fadeTime;
            }
        }

        SetFadeTime(fadeTime - Time.deltaTime);

        return fadeTime <= 0;
    }
}
