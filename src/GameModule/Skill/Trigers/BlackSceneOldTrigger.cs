/*
 * Skill trigger that blacks out everything but the caster's layer for a window of section time.
 * The first call in the window takes camera control through TriggerUtil and saves the camera's
 * mask, clear flags and colour; later calls reapply the black settings; the first call after the
 * window, or Reset, restores the saved values and gives control back.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Common.Data;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// blacksceneold(start, remain): the camera shows only the caster's layer on black for remain ms.
    /// </summary>
    public class BlackSceneOldTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private int m_Origin;
        private CameraClearFlags m_OriginFlags;
        private Color m_OriginColor;
        /// <summary>
        /// CAMERA_CONTROL_FAILED also serves as the state of not holding the camera.
        /// </summary>
        private int m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;

        public override ISkillTriger Clone()
        {
            BlackSceneOldTrigger triger = new BlackSceneOldTrigger();
            triger.m_StartTime = m_StartTime;
            // Only the parsed values are copied, so a clone starts without camera control or saved
            // settings.
            triger.m_RemainTime = m_RemainTime;
            return triger;
        }

        public override void Reset()
        {
            // Gives the camera back when the skill stops early, so the black scene does not
            // outlast it.
            ReleaseCamera();
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // The test is strictly greater-than: with a start of 100 and a remain of 500, the
            // scene is black from 100 through 600 and released on the first call after 600.
            if (curSectionTime > m_StartTime + m_RemainTime)
            {
                ReleaseCamera();
                return false;
            }
            Camera camera = GameGlobal.MainCamera;
            if (camera == null)
                return false;
            if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
            {
                m_CameraControlId = TriggerUtil.ControlCamera(true);
                // If control cannot be taken, the trigger ends without blacking anything out.
                if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
                    return false;
                // The originals are saved only when control is taken, so later calls do not
                // overwrite them with the black settings.
                m_Origin = camera.cullingMask;
                m_OriginFlags = camera.clearFlags;
                m_OriginColor = camera.backgroundColor;
            }
            // Only the caster's layer is drawn; for example, layer 9 gives a mask of 512.
            camera.cullingMask = 1 << go.layer;
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.black;
            // Returns true so that it is called again and later reaches the release branch.
            return true;
        }

        private void ReleaseCamera()
        {
            // Without control nothing was changed, so there is nothing to restore; this also makes
            // a second release do nothing.
            if (!TriggerUtil.IsControledCamera(m_CameraControlId))
                return;
            if (GameGlobal.MainCamera != null)
            {
                GameGlobal.MainCamera.cullingMask = m_Origin;
                GameGlobal.MainCamera.clearFlags = m_OriginFlags;
                GameGlobal.MainCamera.backgroundColor = m_OriginColor;
            }
            TriggerUtil.ControlCamera(false);
            m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
        }
    }
}
