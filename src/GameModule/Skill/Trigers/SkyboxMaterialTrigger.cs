/*
 * Swaps the scene's skybox for a material loaded from Resources during a time window, and puts the
 * previous material back afterwards. m_IsSet links Execute and Release: it is set when the swap
 * happens and cleared on release. The original is therefore captured once and restored at most
 * once, whether the window runs out or Reset is called.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// skyboxmaterial(start, remain, material): the sky shows the material (a Resources path) for remain ms.
    /// </summary>
    public class SkyboxMaterialTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private string m_MaterialPath;
        private bool m_IsSet;
        /// <summary>
        /// Skybox that was in use before the swap; it only has meaning while m_IsSet is true.
        /// </summary>
        private Material m_Origin;

        public override ISkillTriger Clone()
        {
            SkyboxMaterialTrigger triger = new SkyboxMaterialTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_MaterialPath = m_MaterialPath;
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
                m_MaterialPath = callData.GetParamId(2);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            // The sender is not used for the swap, but without a GameObject sender the trigger
            // ends.
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // The window includes start plus remain; the first tick past it restores the sky and
            // ends the trigger.
            if (curSectionTime > m_StartTime + m_RemainTime)
            {
                Release();
                return false;
            }
            if (!m_IsSet)
            {
                m_IsSet = true;
                m_Origin = RenderSettings.skybox;
                // Resources.Load returns null when no Material exists at the path, which leaves
                // the scene with no skybox until release.
                RenderSettings.skybox = Resources.Load<Material>(m_MaterialPath);
            }
            return true;
        }

        private void Release()
        {
            if (m_IsSet)
                RenderSettings.skybox = m_Origin;
            m_IsSet = false;
        }
    }
}
