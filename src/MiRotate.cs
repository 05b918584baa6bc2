/*
 * Rotates the transform by _VecOffset Euler degrees every frame.
 */
using UnityEngine;


public class MiRotate : MonoBehaviour
{
    public float m_Speed;

    private float _Offset;

    public Vector3 _VecOffset =Vector3.zero;
    void Update()
    {
        transform.Rotate(_VecOffset);
    }
}
