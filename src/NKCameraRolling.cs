using UnityEngine;

/// <summary>
/// Rolls its object around the view axis while enabled; disabling puts it back upright.
/// </summary>
public class NKCameraRolling : MonoBehaviour
{
    public float m_fSpeed = 10f;
    private Quaternion _startRotation;

    void OnEnable()
    {
        _startRotation = transform.localRotation;
    }

    void Update()
    {
        transform.Rotate(0f, 0f, m_fSpeed * Time.deltaTime);
    }

    void OnDisable()
    {
        transform.localRotation = _startRotation;
    }
}
