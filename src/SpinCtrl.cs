using UnityEngine;

/// <summary>
/// Turns a shown model around its up axis while the player drags across the screen.
/// </summary>
public class SpinCtrl : MonoBehaviour
{
    public float speed = 0.5f;
    private Vector3 lastMouse;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastMouse = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            transform.Rotate(0f, (lastMouse.x - Input.mousePosition.x) * speed, 0f);
            lastMouse = Input.mousePosition;
        }
    }
}
