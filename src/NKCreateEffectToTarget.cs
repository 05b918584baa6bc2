using UnityEngine;

/// <summary>
/// Sends an effect to a target: after preTime seconds it flies to the target (plus offset) in
/// flyTime seconds, following it if it moves, and is destroyed on arrival.
/// </summary>
public class NKCreateEffectToTarget : MonoBehaviour
{
    private GameObject _target;
    private Vector3 _offset;
    private Vector3 _startPos;
    private float _preTime;
    private float _flyTime;
    private float _time;

    public void OnReset(GameObject target, Vector3 offset, float preTime, float flyTime)
    {
        _target = target;
        _offset = offset;
        _preTime = preTime;
        _flyTime = flyTime;
        _time = 0f;
        _startPos = transform.position;
    }

    void Update()
    {
        if (_target == null)
        {
            return;
        }
        _time += Time.deltaTime;
        if (_time < _preTime)
        {
            return;
        }
        float t = _flyTime > 0f ? Mathf.Clamp01((_time - _preTime) / _flyTime) : 1f;
        transform.position = Vector3.Lerp(_startPos, _target.transform.position + _offset, t);
        if (t >= 1f)
        {
            _target = null;
            Destroy(gameObject);
        }
    }
}
