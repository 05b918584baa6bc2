/*
 * Moves the object in local space toward a target at a constant speed. StartMoving works out the
 * movement per second from the current local position, and Update applies it each frame until the
 * elapsed time reaches the duration.
 */
using UnityEngine;

public class MainCityFlowerDancer : MonoBehaviour
{
    private Vector3 _movingPerSecond;

    private bool _isMoving;

    private float _curMovingTime;
    private float _movingDuration;

    void Start()
    {
        
    }

    void Update()
    {
        if(_isMoving)
        {
            this.transform.localPosition += _movingPerSecond* Time.deltaTime;
            _curMovingTime += Time.deltaTime;
            // The stop is decided by elapsed time, not by distance to endPos.
            if(_curMovingTime>=_movingDuration)
            {
                _isMoving = false;
            }
        }
    }

    public void StartMoving(Vector3 endPos,float duration)
    {
        // Example: moving from local x=0 to x=10 over 2 seconds gives 5 units per second on x.
        _movingPerSecond = new Vector3((endPos.x- this.transform.localPosition.x)/duration,
                                        (endPos.y - this.transform.localPosition.y) / duration,
                                        (endPos.z - this.transform.localPosition.z) / duration);
        _curMovingTime = 0f;
        _movingDuration = duration;
        _isMoving = true;
    }

    public void StopMoving()
    {
        _isMoving = false;
    }
}
