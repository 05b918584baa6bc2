/*
 * Starts a visual effect on the caster by handing this trigger itself to
 * NKSkillInterface.StartSkillEffect. The public fields carry the effect's configuration. Load
 * parses them from the script call, with optional attach flag, position, Euler rotation and scale.
 * Execute fills in the caster's id and the skill instance right before the hand-off, then returns
 * false, so the effect is started once per run.
 */
using ScriptableData;
using SkillSystem;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// charactereffect(start, effect, time, node[, attach[, vector3 position[, vector3 rotation[, vector3 scale]]]]):
    /// shows the effect at the caster's node (placed there in the node's space) for time s;
    /// attached it moves with the node.
    /// </summary>
    public class CharacterEffectTriger : AbstractSkillTriger
    {
        /// <summary>
        /// Effect asset path, read by StartSkillEffect.
        /// </summary>
        public string m_EffectPath;
        /// <summary>
        /// Lifetime of the effect, parsed as a float.
        /// </summary>
        public float m_DeleteTime;
        /// <summary>
        /// Name of the caster node the effect is placed at.
        /// </summary>
        public string m_AttachPath;
        /// <summary>
        /// Defaults to true, so an effect follows the node unless a fifth parameter says false.
        /// </summary>
        public bool m_IsAttach = true;
        public Vector3 m_Pos = Vector3.zero;
        public Quaternion m_Dir = Quaternion.identity;
        public Vector3 m_Scale = Vector3.one;
        /// <summary>
        /// Set on each Execute rather than copied by Clone, so a clone never carries a previous
        /// run's caster.
        /// </summary>
        public int m_actorId;
        /// <summary>
        /// Per-run reference to the executing skill, assigned with m_actorId.
        /// </summary>
        public SkillInstance m_skillInstance;

        public override ISkillTriger Clone()
        {
            CharacterEffectTriger triger = new CharacterEffectTriger();
            triger.m_StartTime = m_StartTime;
            triger.m_EffectPath = m_EffectPath;
            triger.m_DeleteTime = m_DeleteTime;
            triger.m_AttachPath = m_AttachPath;
            triger.m_IsAttach = m_IsAttach;
            triger.m_Pos = m_Pos;
            triger.m_Dir = m_Dir;
            triger.m_Scale = m_Scale;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            int paramNum = callData.GetParamNum();
            // Required parameters. With fewer than four, the path and node stay null and the start
            // stays 0.
            if (paramNum >= 4)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_EffectPath = callData.GetParamId(1);
                m_DeleteTime = float.Parse(callData.GetParamId(2));
                m_AttachPath = callData.GetParamId(3);
            }
            if (paramNum >= 5)
                m_IsAttach = bool.Parse(callData.GetParamId(4));
            if (paramNum >= 6)
                m_Pos = ScriptableDataUtility.CalcVector3(callData.GetParam(5) as CallData);
            if (paramNum >= 7)
                m_Dir = Quaternion.Euler(ScriptableDataUtility.CalcVector3(callData.GetParam(6) as CallData));
            if (paramNum >= 8)
                m_Scale = ScriptableDataUtility.CalcVector3(callData.GetParam(7) as CallData);
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            NKCharacterInfo info = go != null ? WorldSystem.Instance.GetCharInfoByObj(go) : null;
            if (info == null)
                return false;
            // Both per-run fields must be set before StartSkillEffect, which receives this object
            // and reads them from it.
            m_actorId = info.Id;
            m_skillInstance = instance;
            NKSkillInterface.Instance.StartSkillEffect(this);
            return false;
        }
    }
}
