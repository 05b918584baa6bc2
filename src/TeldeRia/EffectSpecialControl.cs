using GameModule.Skill.Trigers;
using UnityEngine;

/// <summary>
/// Plays a loaded effect's EffectSpecial.xml entry: drives an EffectSpecialTrigger on this object
/// each frame until Execute returns false, then stops and resets it.
/// </summary>
public class EffectSpecialControl : MonoBehaviour
{
    private EffectSpecialTrigger tri;
    private bool start = false;
    private float m_CurTime = 0;

    public void OnStart(int effectSpecialId)
    {
        tri = new EffectSpecialTrigger();
        tri.effectSpecialId = effectSpecialId;
        tri.Reset();
        start = true;
        m_CurTime = 0;
    }

    void Update()
    {
        if (start)
        {
            m_CurTime += Time.deltaTime * 1000;
            if (!tri.Execute(gameObject, null, (long)(Time.deltaTime * 1000), (long)m_CurTime))
            {
                start = false;
                tri.Reset();
            }
        }
    }

    void OnDisable()
    {
        start = false;
        if (tri != null)
        {
            tri.Reset();
        }
    }
}
