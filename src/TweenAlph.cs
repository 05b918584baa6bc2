/*
 * On each TweenBase update, sets the alpha of this object's Graphic; nothing happens when the
 * object has none.
 */
using UnityEngine;
using UnityEngine.UI;

// Fades its UI graphic's alpha from from to to.
[AddComponentMenu("BuildingTeween/TweenAlph")]
public class TweenAlph : TweenBase
{
    public float from = 0f;
    public float to = 1f;

    protected override void TweenUpData(float time, bool isFinish)
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            Color c = graphic.color;
            // Mathf.Lerp clamps time to 0..1. Example: from 0, to 1 and time 0.25 give an alpha of
            // 0.25.
            c.a = Mathf.Lerp(from, to, time);
            graphic.color = c;
        }
    }
}
