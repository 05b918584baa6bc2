/*
 * Scales the object from its current local scale toward a uniform target scale each time it is
 * enabled, using a LeanTween tween built from the inspector fields for duration, easing, optional
 * ping-pong looping and optional estimated time. The scale recorded on enable is treated as the
 * rest scale. Disabling the object, or pausing the application, cancels the tweens on the object
 * and snaps it back to that scale. Resuming the application records the scale again and starts the
 * same tween.
 */
using UnityEngine;


public class ScaleTween : MonoBehaviour
{
    /// <summary>
    /// Target uniform scale: the tween goal is Vector3.one times this value, so 1.2 gives (1.2,
    /// 1.2, 1.2) whatever the starting proportions were.
    /// </summary>
    public float m_Scale = 1;

    public float m_Time = 1;

    public LeanTweenType m_EaseType = LeanTweenType.linear;

    public bool TimeStop = false;
    public bool Pingpong = true;
    private Vector3 OriScale;
    void OnEnable()
    {
        // Read before the tween starts so that OnDisable restores the true rest scale and not a
        // mid-tween value.
        OriScale = this.transform.localScale;
        if (Pingpong)
        {
            // TimeStop adds setUseEstimatedTime(true), which lets the tween run on real time so it
            // keeps moving while Time.timeScale is zero.
            if (!TimeStop )
            {
                LeanTween.scale(this.gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType).setLoopPingPong();
            }
            else
            {
                LeanTween.scale(this.gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType).setLoopPingPong().setUseEstimatedTime(true);
            }
        }
        else
        {
            if (!TimeStop)
            {
                LeanTween.scale(this.gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType);
            }
            else
            {
                LeanTween.scale(this.gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType).setUseEstimatedTime(true);
            }
        }
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // LeanTween.cancel on the GameObject stops every tween on that object, not only the
            // one started here.
            LeanTween.cancel(this.gameObject);
            this.transform.localScale = OriScale;
        }
        else
        {
            // Pausing has just reset the scale, so the value re-read here is normally the same
            // rest scale.
            OriScale = this.transform.localScale;
            if (Pingpong)
            {
                if (!TimeStop)
                {
                    LeanTween.scale(this.gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType).setLoopPingPong();
                }
                else
                {
                    LeanTween.scale(this.gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType).setLoopPingPong().setUseEstimatedTime(true);
                }
            }
            else
            {
                if (!TimeStop)
                {
                    LeanTween.scale(this.gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType);
                }
                else
                {
                    LeanTween.scale(this.gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType).setUseEstimatedTime(true);
                }
            }
        }
       
    }
    void OnDisable()
    {
        LeanTween.cancel(this.gameObject);
        this.transform.localScale = OriScale;
    }
}
