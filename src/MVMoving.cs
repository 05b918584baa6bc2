/*
 * Moves this object toward a target point, or around it, after an optional delay. Awake creates a
 * separate root GameObject, and all motion is computed on that root. updateMoveSelf then copies
 * the root's position onto this object. OnPlay has to be called to reset both transforms to the
 * start pose and move from IDLE to PRE; UpdateFactor then switches to RUN once m_preTime has
 * passed. Parabola mode steers a curved, accelerating path that stops near the target, and Circle
 * mode sweeps around the target up to targetAngle degrees or without end.
 */
using UnityEngine;

public class MVMoving : MonoBehaviour
{
    public enum MOVESTATE
    {
        IDLE = 0,
        PRE,
        RUN,
    };

    /// <summary>
    /// World-space point: it is compared directly with world positions.
    /// </summary>
    public Vector3 m_TargetPos = Vector3.zero;

    /// <summary>
    /// In Circle mode with a negative targetAngle, rotation ignores this state, so it runs even in
    /// IDLE.
    /// </summary>
    private MOVESTATE m_MvState = MOVESTATE.IDLE;

    public enum moveMode
    {
        Circle,
        Parabola,
    }

    public moveMode m_Mode = moveMode.Parabola;

    // Bool variable with a context menu item.
    [ContextMenuItem("RePlay", "ReplayAction")]
    public bool isEditor = false;

    /// <summary>
    /// Starting speed, copied into _speedAll on reset: units per second in Parabola mode, degrees
    /// per second in Circle mode.
    /// </summary>
    public float m_fSpeed = 5.0f;
    /// <summary>
    /// In Parabola mode these three give the starting tilt away from the straight line to the
    /// target; in Circle mode they rotate the start-to-target vector to define the orbit axis.
    /// </summary>
    public float m_fAngleX = 0.0f;
    public float m_fAngleY = 0.0f;
    public float m_fAngleZ = 0.0f;
    /// <summary>
    /// Per-frame growth factor, so it depends on frame rate: 0.01 multiplies the speed by about 2.7
    /// after 100 frames.
    /// </summary>
    public float m_fAddSpeed = 0.0f;
    public float m_preTime = 0.0f;
    public bool childLookAt = false;
    
    /// <summary>
    /// Assigned as a world position on reset, despite the name.
    /// </summary>
    public Vector3 readOnly_localPos = Vector3.zero;
    public Vector3 readOnly_localRot = Vector3.zero;

    [Header("Parabola Mode")]
    public float m_fMinDis = 0.1f;
    /// <summary>
    /// Width of the band above m_fMinDis where speed falls off linearly.
    /// </summary>
    public float m_fSmoothDis = 0.1f;
    /// <summary>
    /// Degrees before targetAngle where Circle speed falls off linearly.
    /// </summary>
    public float m_fSmoothAngle = 0.1f;

    [Header("Circle Mode")]
    [Tooltip("targetAngle:大于0旋转到指定角度 小于0旋转一直旋转 ")]
    public float targetAngle = 5;

    /// <summary>
    /// Unparented GameObject that carries the motion and the editor trail; destroyed in OnDestroy.
    /// </summary>
    private Transform _moveRoot = null;
    private Transform _moveSelf = null;
    private TrailRenderer _trail = null;
    private float _speedAll = 3.0f;
    private float _fCurTime = 0.0f;
    /// <summary>
    /// Start-to-target distance; it also caps each frame's rotation step in Circle mode.
    /// </summary>
    private float _radius = 0.0f;
    /// <summary>
    /// Raw angle from the previous frame, used by getCurAngle to detect sweeps past 180 degrees.
    /// </summary>
    private float proAngle;
    private Vector3 _rotAxis = Vector3.up;
    private Vector3 _oldToSelf = Vector3.zero;
    // Use this for initialization
    void Awake()
    {
        _moveSelf = transform;
        GameObject g = new GameObject("MoveRoot_" + _moveSelf.name);
        // The root starts active only if this object had a parent at Awake.
        g.SetActive(_moveSelf.parent != null);
        _moveRoot = g.transform;
    }

    private void OnEnable()
    {
    }

    public void OnPlay()
    {
        if(isEditor)
        {
            OnResetEditor();
        }
        else
        {
            OnReset();
        }
        // Set after the reset because OnResetFactor forces IDLE.
        m_MvState = MOVESTATE.PRE;
    }

    public void OnReset()
    {
        OnResetFactor();
        if (_trail != null)
        {
            // _trail is assigned only by _checkAddTrail, so this branch runs only after an editor
            // play.
            _trail.time = 0.0f;
            _trail.gameObject.SetActive(false);
        }
    }

    public void OnResetEditor()
    {
        OnResetFactor();
        _checkAddTrail();
    }

    private void OnResetFactor()
    {
        _fCurTime = 0.0f;
        proAngle = 0.0f;
        m_MvState = MOVESTATE.IDLE;
        _speedAll = m_fSpeed;
        // The root and this object start at the same pose, so the copy made in updateMoveSelf does
        // not jump.
        _moveRoot.position = readOnly_localPos;
        _moveRoot.localEulerAngles = readOnly_localRot;
        _moveSelf.position = readOnly_localPos;
        _moveSelf.localEulerAngles = readOnly_localRot;

        // Example: start-to-target (0,0,1) with m_fAngleY 90 gives todd (1,0,0), and the cross
        // product gives axis (0,1,0). With all three angles at zero the vectors are parallel and
        // the axis is zero.
        Vector3 fromToTarget = m_TargetPos - _moveSelf.position;
        Vector3 todd = Quaternion.Euler(m_fAngleX, m_fAngleY, m_fAngleZ) * fromToTarget;
        _rotAxis = Vector3.Cross(fromToTarget, todd);
        _oldToSelf = _moveSelf.position - m_TargetPos;
        _radius = _oldToSelf.magnitude;
    }

    private void OnDestroy()
    {
        if (_moveRoot != null)
        {
            Destroy(_moveRoot.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs first so the frame that turns PRE into RUN already moves.
        UpdateFactor();
        if (m_Mode == moveMode.Parabola)
        {
            updatePara();
        }
        else if (m_Mode == moveMode.Circle)
        {
            updateCircle();
        }
    }

    private void UpdateFactor()
    {
        if (m_MvState == MOVESTATE.PRE)
        {
            _fCurTime += Time.deltaTime;
            if (_fCurTime >= m_preTime)
            {
                m_MvState = MOVESTATE.RUN;
            }
        }
    }

    private void updatePara()
    {
        if (_moveRoot == null)
        {
            return;
        }
        if (m_MvState == MOVESTATE.RUN)
        {
            float fDistance = Vector3.Distance(_moveRoot.position, m_TargetPos);
            if (fDistance > m_fMinDis)
            {
                // Faces the target, then offsets pitch, yaw and roll by -angle × min(1,
                // distance/_speedAll), each clamped to ±90. With speed 5, a distance of 10 gives
                // the full offset and a distance of 2.5 gives half, so the path bends into the
                // target.
                _moveRoot.LookAt(m_TargetPos);
                float angleX = -m_fAngleX * Mathf.Min(1.0f, Vector3.Distance(_moveRoot.position, m_TargetPos) / _speedAll);
                float angleY = -m_fAngleY * Mathf.Min(1.0f, Vector3.Distance(_moveRoot.position, m_TargetPos) / _speedAll);
                float angleZ = -m_fAngleZ * Mathf.Min(1.0f, Vector3.Distance(_moveRoot.position, m_TargetPos) / _speedAll);
                _moveRoot.rotation = _moveRoot.rotation * Quaternion.Euler(Mathf.Clamp(angleX, -90.0f, 90.0f), 0.0f, 0.0f);
                _moveRoot.rotation = _moveRoot.rotation * Quaternion.Euler(0.0f, Mathf.Clamp(angleY, -90.0f, 90.0f), 0.0f);
                _moveRoot.rotation = _moveRoot.rotation * Quaternion.Euler(0.0f, 0.0f, Mathf.Clamp(angleZ, -90.0f, 90.0f));
                // Outside the smooth band the speed grows and the root steps forward along its
                // tilted heading. The step never exceeds the remaining distance.
                if (fDistance >= m_fMinDis + m_fSmoothDis )
                {
                    _speedAll *= (1.0f + m_fAddSpeed);
                    _moveRoot.Translate(Vector3.forward * Mathf.Min((_speedAll * Time.deltaTime), fDistance));
                    updateMoveSelf();
                }
                else if (m_fSmoothDis > 0)
                {
                    if(fDistance < m_fMinDis + m_fSmoothDis)
                    {
                        // With m_fMinDis 0.1, m_fSmoothDis 0.1 and a distance of 0.15, fT is 0.5
                        // and the root moves at half speed. _speedAll does not grow here.
                        float fT = ((fDistance - m_fMinDis) / m_fSmoothDis);
                        float fTempSpeed = _speedAll * fT;
                        _moveRoot.Translate(Vector3.forward * Mathf.Min((fTempSpeed * Time.deltaTime), fDistance));
                        updateMoveSelf();
                    }
                }
            }
            else
            {
                // Arrival: outside editor mode the component is only disabled here.
                m_MvState = MOVESTATE.IDLE;
                if (!isEditor)
                {
                    this.enabled = false;
                }
            }
        }
    }

    private void updateCircle()
    {
        if (m_MvState == MOVESTATE.RUN && targetAngle >= 0.0f)
        {
            float fCurAngle = getCurAngle();
            if (fCurAngle < targetAngle)
            {
                // With targetAngle 90, m_fSmoothAngle 10 and a current angle of 85, fT is 0.5.
                if (m_fSmoothAngle > 0 && fCurAngle > targetAngle - m_fSmoothAngle)
                {
                    float fT = (targetAngle - fCurAngle) / m_fSmoothAngle;
                    float fTempSpeed = _speedAll * fT;
                    _moveRoot.RotateAround(m_TargetPos, _rotAxis, Mathf.Min((fTempSpeed * Time.deltaTime), _radius));
                    updateMoveSelf();
                }
                else
                {
                    _speedAll *= (1.0f + m_fAddSpeed);
                    _moveRoot.RotateAround(m_TargetPos, _rotAxis, Mathf.Min((_speedAll * Time.deltaTime), _radius));
                    updateMoveSelf();
                }
            }
            else
            {
                m_MvState = MOVESTATE.IDLE;
                if (!isEditor)
                {
                    // Removing the component triggers OnDestroy, which also destroys the root.
                    Destroy(this);
                }
            }
        }
        //一直旋转
        if (targetAngle < 0.0f)
        {
            // Unbounded mode has no state check, so it runs from the first frame, before OnPlay.
            _speedAll *= (1.0f + m_fAddSpeed);
            _moveRoot.RotateAround(m_TargetPos, _rotAxis, Mathf.Min((_speedAll * Time.deltaTime), _radius));
            updateMoveSelf();
        }
    }

    private void updateMoveSelf()
    {
        // Only position is copied; this object's rotation changes only through childLookAt.
        _moveSelf.transform.position = _moveRoot.position;
        if(childLookAt)
        {
            _moveSelf.LookAt(m_TargetPos);
        }
    }

    private float getCurAngle()
    {
        Vector3 _toSelf = _moveSelf.position - m_TargetPos;
        // Vector3.Angle only returns 0 to 180 degrees, so a drop from the previous frame means the
        // sweep has passed 180, and 360 minus the angle is returned. Example: previous 179, now
        // 178, returns 182. proAngle keeps the raw value so the next comparison stays raw-to-raw.
        float _angle = Vector3.Angle(_toSelf, _oldToSelf);
        if (_angle < proAngle)
        {
            proAngle = _angle;
            _angle = 360.0f - _angle;
        }
        else
        {
            proAngle = _angle;
        }
        return _angle;
    }

    private void _checkAddTrail()
    {
        // The trail sits on the root, and its 9999-second lifetime keeps the whole path visible.
        _trail = _moveRoot.GetComponent<TrailRenderer>();
        if (_trail == null)
        {
            _trail = _moveRoot.gameObject.AddComponent<TrailRenderer>();
            _trail.startColor = Color.red;
            _trail.endColor = Color.red;
            _trail.time = 9999.0f;
            _trail.startWidth = 0.3f;
            _trail.endWidth = 0.3f;
        }
        else
        {
            _trail.time = 9999.0f;

        }
        // Activates the root even if Awake left it inactive.
        _trail.gameObject.SetActive(true);
    }
}
