/*
 * Tweens an object's local scale: each update lerps a Vector2 from `from` to `to` and multiplies
 * it into the scale captured when the tween wakes.
 */
using UnityEngine;

[AddComponentMenu("BuildingTeween/TweenScl")]
public class TweenScl : TweenBase {
    public Vector2 from;
    public Vector2 to;

    Vector3 _originalScale;
    Vector2 _value;
    public Vector2 value
    {
        get { return _value; }
        set
        {
            _value = value;
            // A zero component counts as 1, and z is always 1. For example, value (0, 2) on an
            // original scale of (3, 3) gives (3, 6, 1).
            transform.localScale = new Vector3(_originalScale.x * (_value.x != 0 ? _value.x : 1), _originalScale.y * (_value.y != 0 ? _value.y : 1), 1);
        }
    }

    protected override void TweenUpData (float time, bool isFinish)
    {
        value = Vector2.Lerp(from, to, time);
    }

    protected override void TweenAwake()
    {
        base.TweenAwake();
        // Captured after the base wake step, so later values scale this starting size rather than
        // compounding on the previous frame's scale.
        _originalScale = transform.localScale;
    }
}
