/*
 * Spawns a scene effect at a point offset from the caster once the start time is reached. Execute
 * finds or creates the instance's EffectManager and stores it, together with the instance's effect
 * scale, in fields. It then asks NKEffectLoadMgr to create the effect. OnEffectLoaded later
 * registers the loaded object with that manager and applies the scale. The fields bridge the
 * request and the callback, so the callback uses whatever Execute last stored.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// sceneeffect(start, effect, time, vector3 offset): shows the effect in the scene at the offset (in the caster's axes) for time s.
    /// </summary>
    public class SceneEffectTriger : AbstractSkillTriger
    {
        private string m_EffectPath;
        private float m_DeleteTime;
        private Vector3 m_Offset;
        private EffectManager m_EffectMgr;
        private float m_EffectScale = 1f;

        public override ISkillTriger Clone()
        {
            SceneEffectTriger triger = new SceneEffectTriger();
            triger.m_StartTime = m_StartTime;
            triger.m_EffectPath = m_EffectPath;
            triger.m_DeleteTime = m_DeleteTime;
            triger.m_Offset = m_Offset;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 4)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_EffectPath = callData.GetParamId(1);
                m_DeleteTime = float.Parse(callData.GetParamId(2));
                m_Offset = ScriptableDataUtility.CalcVector3(callData.GetParam(3) as CallData);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // One EffectManager is shared through CustomDatas by everything in this instance that
            // looks it up, and it is created on first use.
            m_EffectMgr = instance.CustomDatas.GetData<EffectManager>();
            if (m_EffectMgr == null)
            {
                m_EffectMgr = new EffectManager();
                instance.CustomDatas.AddData(m_EffectMgr);
            }
            m_EffectScale = instance.EffectScale;
            // The offset turns with the caster, so (0, 0, 2) puts the effect two units in front of
            // it.
            Vector3 pos = go.transform.position + go.transform.rotation * m_Offset;
            NKEffectLoadMgr.Instance.OnCreateSingleEffect(m_EffectPath, null, null, pos.x, pos.y, pos.z, m_DeleteTime, "EffectSingle", OnEffectLoaded, true);
            return false;
        }

        private void OnEffectLoaded(NKEffectLoadRequest loader, GameObject go, int id)
        {
            // A load that yields no object is ignored. The manager check covers a callback that
            // arrives before Execute has set the manager.
            if (go != null && m_EffectMgr != null)
            {
                m_EffectMgr.AddEffect(go);
                m_EffectMgr.SetParticleSpeed(m_EffectScale);
            }
        }
    }
}
