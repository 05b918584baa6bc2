using UnityEngine;

/// <summary>
/// Base of the foliage interaction scripts: whether an interactor is inside (active), how the
/// script goes to sleep, and the object's average scale.
/// </summary>
public abstract class FIBase : MonoBehaviour
{
    protected bool active;

    public abstract void Deactivate();

    // The mean of the x, y and z scale, local or including the parents (lossy).
    protected float AverageObjectScale(Transform t, bool local)
    {
        Vector3 s = local ? t.localScale : t.lossyScale;
        return (s.x + s.y + s.z) / 3f;
    }
}
