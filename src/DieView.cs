using TeldeRia.Common.Data;
using UIFramework;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The revive window opened when the role dies. SetCameraColorToGray turns the main camera's
/// colour grading to grey (saturation 0) while the role is dead, and back off.
/// </summary>
public class DieView : BaseView
{
    public static void SetCameraColorToGray(bool gray)
    {
        ColorCorrectionCurves curves = GameGlobal.MainCamera == null ? null : GameGlobal.MainCamera.GetComponent<ColorCorrectionCurves>();
        if (curves != null)
        {
            curves.saturation = gray ? 0f : 1f;
            curves.enabled = gray;
        }
    }
}
