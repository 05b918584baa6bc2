/*
 * Turns its own transform about the local Y axis by a given angle, either at once or over several
 * frames at a speed in degrees per second, then removes itself. SetRotation starts the turn,
 * Update steps it, and _curAngle holds how far it has gone.
 */
using UnityEngine;

public class DramaRotation : MonoBehaviour {

    float _totalAngle = 0f;
    float _curAngle = 0f;
    float _speed = 0f;

    /// <summary>
    /// 设置角度和速度
    /// </summary>
    /// <param name="angle">角度的量</param>
    /// <param name="speed">旋转速度</param>
    public void SetRotation(float angle, float speed) {
        if (speed == 0)
        {
            this.transform.localRotation *= Quaternion.Euler(0, angle, 0);
            Destroy(this);
            return;
        }
        this._totalAngle = angle;
        this._curAngle = 0f;
        this._speed = speed;
    }

    void Update() {
        // A positive angle counts up and turns one way; zero or negative counts down and turns the
        // other. For example, -90 at speed 30 takes about three seconds.
        if (_totalAngle > 0)
        {
            if (_curAngle > _totalAngle)
            {
                Destroy(this);
                return;
            }
            float distance = _speed * Time.deltaTime;
            _curAngle += distance;
            transform.localRotation *= Quaternion.Euler(new Vector3(0, distance, 0));
        }
        else
        {
            if (_curAngle < _totalAngle)
            {
                Destroy(this);
                return;
            }
            float distance = _speed * Time.deltaTime;
            _curAngle -= distance;
            transform.localRotation *= Quaternion.Euler(new Vector3(0, -distance, 0));
        }
    }
}
