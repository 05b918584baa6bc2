/*
 * Turns the caster toward whoever sent the most recent impact it received. At the start time,
 * Execute reads the last entry in the caster's impact list. It passes the direction from the
 * caster to that sender to GameSkillSystem.ChangeDir, then returns false.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// facetoattacker(start): turns the caster to whoever hit it last.
    /// </summary>
    public class FaceToAttackerTrigger : AbstractSkillTriger
    {
        public override ISkillTriger Clone()
        {
            FaceToAttackerTrigger triger = new FaceToAttackerTrigger();
            triger.m_StartTime = m_StartTime;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 1)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(go);
            // An empty impact list means no attacker is known, so nothing turns.
            if (info == null || info.SkillStateInfo.Impacts.Count == 0)
                return false;
            // The last entry is the most recently added impact.
            NKCharacterInfo attacker = info.SkillStateInfo.Impacts[info.SkillStateInfo.Impacts.Count - 1].Sender;
            // The direction is the attacker's position minus the caster's, e.g. attacker at (5, 0,
            // 0) and caster at (2, 0, 0) gives (3, 0, 0).
            if (attacker != null && attacker.GameObj != null)
                GameSkillSystem.ChangeDir(go, attacker.GameObj.transform.position - go.transform.position);
            return false;
        }
    }
}
