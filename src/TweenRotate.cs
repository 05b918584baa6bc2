using UnityEngine;

// Turns its object from the local angles from to to.
[AddComponentMenu("BuildingTeween/TweenRotate")]
public class TweenRotate : TweenBase
{
    public Vector3 from;
    public Vector3 to;

    protected override void TweenUpData(float time, bool isFinish)
    {
        transform.localEulerAngles = Vector3.Lerp(from, to, time);
    }
}
