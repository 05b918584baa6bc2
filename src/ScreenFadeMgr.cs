using UnityEngine;

/// <summary>
/// Drives the scene's ScreenFade overlay for dramas; without one in the scene the fades do nothing.
/// </summary>
public class ScreenFadeMgr
{
    private static ScreenFadeMgr _mgr;
    private ScreenFade _fade;

    public static ScreenFadeMgr Mgr
    {
        get
        {
            if (_mgr == null)
            {
                _mgr = new ScreenFadeMgr();
            }
            return _mgr;
        }
    }

    private ScreenFade Fade
    {
        get
        {
            if (_fade == null)
            {
                _fade = Object.FindObjectOfType<ScreenFade>();
            }
            return _fade;
        }
    }

    public void PlayFadeIn(float timelen)
    {
        if (Fade != null) Fade.DoFadeIn(timelen);
    }

    public void PlayFadeOut(float timelen)
    {
        if (Fade != null) Fade.DoFadeOut(timelen);
    }

    public void SetColor(Color c)
    {
        if (Fade != null) Fade.SetFadeColor(c);
    }
}
