/*
 * Counteracts the parent's local scale so this object's effective scale stays at Scale. The value
 * is recomputed only when the parent's local scale changes.
 */
using UnityEngine;

public class UIKeepScale : MonoBehaviour
{
    public Vector2 Scale = Vector2.one;
    Vector3 formerS = Vector3.zero;
    Vector3 scaleToSet = Vector3.one;

    void OnEnable()
    {
        doScale();
    }

    void Update()
    {
        doScale();
    }

    void doScale()
    {
        Transform p = this.transform.parent;
        if (p == null)
        {
            return;
        }

        // formerS starts at zero, so the first call always computes unless the parent's scale is
        // exactly zero.
        if (p.transform.localScale == formerS)
        {
            return;
        }
        formerS = p.transform.localScale;
        // The 0.01 floor avoids dividing by zero or a negative scale. For example, parent x 0.5
        // and Scale.x 1 give a child x of 2.
        float scalX = Mathf.Max(formerS.x, 0.01f);
        float scalY = Mathf.Max(formerS.y, 0.01f);
        scaleToSet.Set(Scale.x / scalX, Scale.y / scalY, 1);
        this.transform.localScale = scaleToSet;
    }
}
