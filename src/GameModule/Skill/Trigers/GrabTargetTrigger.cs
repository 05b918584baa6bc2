/*
 * Holds the skill's target at a node of the caster for a time window, moving it there every tick.
 * The target is looked up once, flagged as grabbed, and kept in m_Target. Release clears the flag
 * and the reference. It runs when the window ends, when the target's object or the node goes
 * missing, and on Reset. IsGameObjectSupperArmer is a separate helper that reports whether an
 * object's character has UltraArmor set.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Enum;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// grabtarget(start, remain, node): for remain ms the skill's target is held at the caster's node (grabbed).
    /// </summary>
    public class GrabTargetTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private string m_NodePath;
        /// <summary>
        /// Null until the first active tick. Non-null means this trigger set the Grab flag and must
        /// clear it.
        /// </summary>
        private NKCharacterInfo m_Target;

        public override ISkillTriger Clone()
        {
            GrabTargetTrigger triger = new GrabTargetTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_NodePath = m_NodePath;
            return triger;
        }

        public override void Reset()
        {
            Release();
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                m_NodePath = callData.GetParamId(2);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            if (curSectionTime > m_StartTime + m_RemainTime)
            {
                Release();
                return false;
            }
            if (m_Target == null)
            {
                m_Target = WorldSystem.Instance.GetCharacterById(instance.TargetId);
                // If the target cannot be found, the trigger ends before any flag is set.
                if (m_Target == null || m_Target.GameObj == null)
                    return false;
                m_Target.SetGameStateFlag(GameCharacterState_Type.Grab, true);
            }
            // The node is looked up every tick rather than cached, so the target follows the node
            // as the caster moves.
            Transform node = TriggerUtil.GetNode(go, m_NodePath, false);
            if (m_Target.GameObj == null || node == null)
            {
                Release();
                return false;
            }
            m_Target.GameObj.transform.position = node.position;
            TriggerUtil.UpdatePosition(m_Target.GameObj);
            return true;
        }

        /// <summary>Characters in super armour cannot be grabbed or pulled.</summary>
        public static bool IsGameObjectSupperArmer(GameObject obj)
        {
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(obj);
            // A character that cannot be found counts as not armoured.
            return info != null && info.UltraArmor;
        }

        private void Release()
        {
            if (m_Target != null)
                m_Target.SetGameStateFlag(GameCharacterState_Type.Grab, false);
            m_Target = null;
        }
    }
}
