/*
 * Pet AI with a single Follow state. Init creates and enters that state, SetFollowTarget gives it
 * a target and a speed, and Update pauses all AI while the pet is fighting.
 */
using UnityEngine;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;

/// <summary>
/// 宠物状态机
/// </summary>
public class AIPetStateMachine : AIStateMachine
{
    /// <summary>
    /// 宠物跟随目标
    /// </summary>
    public int TargetId;

    /// <summary>
    /// 移动速度
    /// </summary>
    public float MoveSpeed = 0.5f;

    public AIPetStateMachine()
    {
    }

    public override void Init(NKCharacterInfo charinfo)
    {
        CreateState(AIState.Follow);
        base.Init(charinfo);

        ChangeState(AIState.Follow);
    }

    public override void Update()
    {
        // While the pet fights, base.Update is skipped, so the follow state's movement stays
        // frozen until combat ends.
        if (m_charInfo.IsFighting())
        {
            return;
        }
        base.Update();
    }

    /// <summary>
    /// Relies on Init having created the Follow state. The pet object is shown again here because
    /// AIStateFollow hides it whenever its target is missing or inactive. TargetId is a copy that
    /// only this method updates.
    /// </summary>
    public void SetFollowTarget(NKCharacterInfo targetInfo)
    {
        AIStateFollow follow = this.GetState(AIState.Follow) as AIStateFollow;
        follow.TargetInfo = targetInfo;
        follow.m_fMoveSpeed = MoveSpeed;
        TargetId = targetInfo.Id;

        ChangeState(AIState.Follow);

        if (follow.m_charInfo != null && follow.m_charInfo.GameObj != null && !follow.m_charInfo.GameObj.activeSelf)
        {
            follow.m_charInfo.GameObj.SetActive(true);
        }
    }

    public NKCharacterInfo GetFollowTarget()
    {
        AIStateFollow follow = this.GetState(AIState.Follow) as AIStateFollow;
        return follow.TargetInfo;
    }
}
