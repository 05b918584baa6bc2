/*
 * Camera component that, after SetFollow names a unit, moves every frame to that unit's position
 * plus the offset and looks at it, keeping the object's DramaUnit disabled while it lives.
 */
using UnityEngine;

public class DramaFollowTarget : MonoBehaviour
{
    public  string      m_UnitId = null;
    public  Vector3     m_Offset = Vector3.zero;
    private Transform   _target = null;
    private DramaUnit dramaUnit = null;

    public void SetFollow(string unit, Vector3 offset)
    {
        m_UnitId = unit;
        m_Offset = offset;
        DramaUnit val = gameObject.GetComponent<DramaUnit>();
        if (val != null)
        {
            val.enabled = false;
        }
    }

    void Update()
    {
        // The unit is looked up again whenever the target is missing or destroyed, so following
        // resumes once the unit exists.
        if (_target == null)
        {
            regetTarget();
        }
        if (_target != null)
        {
            transform.position = _target.position + m_Offset;
            transform.LookAt(_target);
        }
    }

    private void regetTarget()
    {
        var tmp = ClientDramaMgr.Mgr.GetObj(m_UnitId);
        if (tmp != null)
        {
            _target = tmp.transform;
        }
    }

    /// <summary>
    /// Re-enables the DramaUnit that SetFollow disabled.
    /// </summary>
    void OnDestroy()
    {
        DramaUnit val = gameObject.GetComponent<DramaUnit>();
        if (val != null)
        {
            val.enabled = true;
        }
    }
}
