/*
 * Spawns an NPC next to the caster on the first tick at or after the start time and registers it
 * as the caster's summon, then ends. The spawn point is the loaded offset turned by the caster's
 * rotation, and the NPC takes the caster's movement face direction.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// summonnpc(start, npcId, vector3 offset): puts the NPC at the offset (in the caster's axes) as the caster's summon.
    /// </summary>
    public class SummonObjectTrigger : AbstractSkillTriger
    {
        private int m_NpcId;
        private Vector3 m_Offset;

        public override ISkillTriger Clone()
        {
            SummonObjectTrigger triger = new SummonObjectTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_NpcId = m_NpcId;
            triger.m_Offset = m_Offset;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_NpcId = int.Parse(callData.GetParamId(1));
                m_Offset = ScriptableDataUtility.CalcVector3(callData.GetParam(2) as CallData);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            NKCharacterInfo owner = WorldSystem.Instance.GetCharInfoByObj(go);
            if (owner == null)
                return false;
            // The offset is in the caster's own axes: (0, 0, 2) with the caster yawed 90 degrees
            // gives a point two units along world +x; only x and z are passed to the spawn call.
            Vector3 pos = go.transform.position + go.transform.rotation * m_Offset;
            int npcId = WorldSystem.Instance.CreateNpcEntity(m_NpcId, pos.x, pos.z, owner.MovementStateInfo.GetFaceDir());
            // A returned id of 0 is treated as no NPC created, so the lookup is skipped.
            NpcInfo npc = npcId != 0 ? WorldSystem.Instance.NpcMgr.GetNpcInfo(npcId) : null;
            if (npc != null)
            {
                // The link goes both ways: the NPC records its owner's id, and the owner's summon
                // list holds the NPC.
                npc.SummonOwnerId = owner.Id;
                owner.SkillStateInfo.GetSummonObject().Add(npc);
            }
            return false;
        }
    }
}
