/*
 * Plays a configured animation-and-effect trigger on this object from OnStart until its Execute
 * returns false or the component is disabled, then resets it.
 */
using GameModule.Skill.Trigers;
using UnityEngine;

public class AnimationEffectControl : MonoBehaviour
{
    AnimationAndEffectTrigger tri;
    bool start = false;
    float m_CurTime = 0;
    public void OnStart(int animationAndEffectId)
    {
        tri = new AnimationAndEffectTrigger();
        tri.animationAndEffectId = animationAndEffectId;
        tri.Reset();
        start = true;
        m_CurTime = 0;
    }
    private void Update()
    {
        if (start)
        {
            // Elapsed time is kept in milliseconds, and the frame delta, also in milliseconds, is
            // passed alongside it.
            m_CurTime += Time.deltaTime * 1000;
            if (!tri.Execute(gameObject, null, (long)(Time.deltaTime * 1000), (int)m_CurTime))
            {
                start = false;
                tri.Reset();
            }
        }
    }
    void OnDisable()
    {
        start = false;
        tri.Reset();
    }
}
