/*
 * Draws a blue line that tapers from 0.5 width to zero. It runs from this object's position to a
 * point two units along its forward axis and is refreshed every frame.
 */
using UnityEngine;

public class NKCamForwardLine : MonoBehaviour
{
    LineRenderer _forwardLine;

    // Use this for initialization
    void Awake()
    {
        _forwardLine = gameObject.AddComponent<LineRenderer>();
        _forwardLine.startWidth = 0.5f;
        _forwardLine.endWidth = 0f;
        _forwardLine.startColor = Color.blue;
        _forwardLine.endColor = Color.blue;
    }



    void Update()
    {
        UpdateForwardLine();
    }

    public void UpdateForwardLine()
    {
        if (_forwardLine != null)
        {
            // The end point is 2 world units ahead, because transform.forward has unit length.
            // Both points are set from world positions each frame, so the line follows movement
            // and rotation.
            Vector3 pos = gameObject.transform.forward * 2 + gameObject.transform.position;


            _forwardLine.SetPosition(0, gameObject.transform.position);
            _forwardLine.SetPosition(1, pos);
        }
    }



}
