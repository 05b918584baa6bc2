/*
 * Fades a full-screen Image's alpha toward opaque or transparent at a rate set by the fade call;
 * the image is enabled while fading and disabled again once a fade-out reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFade : MonoBehaviour 
{
    public enum FadeMode
    {
        fadeNo,
        fadeIn,
        fadeOut
    }

    private FadeMode mFadeMode;

    private float mFadeSpeed;

    Image mImage;
    Color mFadeColor;

    void Awake()
    {
        mImage = this.GetComponent<Image>();
        mFadeColor = new Color(0f,0f,0f,0f);
        mImage.color = mFadeColor;
    }

    void Start () 
    {
        mFadeMode = FadeMode.fadeNo;
        mImage.enabled = false;
    }

    internal void SetFadeColor(Color color)
    {
        mFadeColor = color;
    }

    internal void DoFadeIn(float timelen)
    {
        // A non-positive length falls back to 1 second; the rate is alpha per second, so 2 seconds
        // gives 0.5 per second starting from the current alpha, not from 0.
        timelen = timelen <= 0?1.0f:timelen;

        mFadeMode = ScreenFade.FadeMode.fadeIn;

        mFadeSpeed = 1.0f / timelen;

        mImage.enabled = true;
    }

    internal void DoFadeOut(float timelen)
    {
        timelen = timelen <= 0?1.0f:timelen;

        mFadeMode = ScreenFade.FadeMode.fadeOut;

        mFadeSpeed = 1.0f / timelen;

        mImage.enabled = true;
    }

    void Update () 
    {
        // Fade-in stays in this mode once alpha hits 1, keeping the image opaque; the color is
        // only rewritten while alpha changes, so a new SetFadeColor shows up on the next fade.
        if ( mFadeMode == FadeMode.fadeIn )
        {
            float alpha = mImage.color.a;
            float newalpha = Mathf.Clamp(alpha + mFadeSpeed * Time.deltaTime, 0f, 1f);
            if (alpha != newalpha)
            {
                mImage.color = new Color (mFadeColor.r, mFadeColor.g, mFadeColor.b, newalpha);
            }
        }
        if ( mFadeMode == FadeMode.fadeOut)
        {
            float alpha = mImage.color.a;
            float newalpha = Mathf.Clamp (alpha - mFadeSpeed * Time.deltaTime, 0f, 1f);
            if (alpha != newalpha)
            {
                mImage.color = new Color (mFadeColor.r, mFadeColor.g, mFadeColor.b, newalpha);
            }
            if (newalpha <= 0f)
            {
                mFadeMode = FadeMode.fadeNo;
                mImage.enabled = false;
            }        
        }
    }
}
