using TeldeRia.Client.GameObjects;
using UnityEngine;

/// <summary>
/// Moves a character along a direction at a speed for a time (seconds), or to a destination,
/// frame by frame, and keeps its logic position with it.
/// </summary>
public class DisplacementControl : MonoBehaviour
{
    private NKCharacterInfo m_Info;
    private Vector3 m_Velocity;
    private float m_TimeLeft;

    public void SkillMove(NKCharacterInfo info, Vector3 direction, float speed, float time)
    {
        m_Info = info;
        m_Velocity = direction.normalized * speed;
        m_TimeLeft = time;
    }

    /// <summary>Moves the character to the destination in time seconds (at once when time is 0 or less).</summary>
    public void StartMove(NKCharacterInfo info, Vector3 destination, float time)
    {
        if (time <= 0)
        {
            SkillMove(info, Vector3.zero, 0, 0);
            transform.position = destination;
            info.MovementStateInfo.SetPosition(destination.x, destination.y, destination.z);
            return;
        }
        Vector3 gap = destination - transform.position;
        SkillMove(info, gap, gap.magnitude / time, time);
    }

    private void Update()
    {
        if (m_TimeLeft <= 0)
            return;
        float dt = Mathf.Min(Time.deltaTime, m_TimeLeft);
        m_TimeLeft -= dt;
        transform.position += m_Velocity * dt;
        if (m_Info != null)
        {
            Vector3 pos = transform.position;
            m_Info.MovementStateInfo.SetPosition(pos.x, pos.y, pos.z);
        }
    }
}
