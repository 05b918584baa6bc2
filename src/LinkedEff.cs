/*
 * Sets ApplyFog to zero on the line's materials at start. Then, each frame, it moves the first two
 * transforms onto the line's first two points.
 */
using UnityEngine;

public class LinkedEff : MonoBehaviour
{
    public Transform[] Trans;
    public LineRenderer _lineRenderer;
	// Use this for initialization
	void Start () {
        InitMat();
	}
	
	// Update is called once per frame
	void Update () {
        // If there are fewer than two transforms or two points, nothing is moved.
        if (2 <= Trans.Length && 2 <= _lineRenderer.positionCount)
        {
            Trans[0].position = _lineRenderer.GetPosition(0);
            Trans[1].position = _lineRenderer.GetPosition(1);
        }
	}
    void InitMat()
    {
        if (_lineRenderer.materials != null && _lineRenderer.materials.Length > 0)
        {
            for (int i = 0; i < _lineRenderer.materials.Length;i++ )
            {
                Material mat = _lineRenderer.materials[i];
                mat.SetFloat("ApplyFog", 0);
            }
        }
    }
}
