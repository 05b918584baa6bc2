/*
 * Builds the monster AI from a Patrol state and a Fight state, enters Patrol first, and monsters
 * flagged in their monster node engage the local player as soon as they are set up.
 */
using UnityEngine;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;

/// <summary>
/// 怪物状态机
/// </summary>
public class AIMonsterStateMachine : AIStateMachine
{
    public AIMonsterStateMachine()
    {
    }

    public override void Init(NKCharacterInfo charinfo)
    {
        CreateState(AIState.Patrol);
        CreateState(AIState.Fight);
        base.Init(charinfo);
        ChangeState(AIState.Patrol);

        // This runs after ChangeState(Patrol), so Patrol is always the first state entered, even
        // for monsters that start engaged.
        if (IsInitFight(charinfo))
        {
            SetFightTarget(WorldSystem.Instance.PlayerSelf);
        }
    }

    /// <summary>
    /// Returns false when CastNpcInfo gives null or the monster node is missing, and true only when
    /// Initiative is above zero.
    /// </summary>
    private bool IsInitFight(NKCharacterInfo charinfo)
    {
        bool isInitFight = false;
        NpcInfo npcInfo = charinfo.CastNpcInfo();
        if (npcInfo != null)
        {
            if (npcInfo.m_monsterNode != null)
            {
                isInitFight = npcInfo.m_monsterNode.Initiative > 0;
            }
        }
        return isInitFight;
    }

    public override void Update()
    {
        base.Update();
    }
}
