/*
 * Restricts the main camera to chosen layers for a timed window. On the first active tick, Execute
 * claims camera control through TriggerUtil.ControlCamera and saves the camera's current mask. It
 * then applies the configured mask on every tick of the window. ReleaseCamera, reached at window
 * end or on Reset, restores the saved mask and gives up control, and only does so while this
 * trigger still holds control.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Common.Data;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// cullingmask(start, remain, layer, ...): the camera shows only the named layers for remain ms.
    /// </summary>
    public class CullingMaskTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        /// <summary>
        /// Union of the named layers' bits, built in Load.
        /// </summary>
        private int m_Mask;
        /// <summary>
        /// Camera mask saved when control is acquired.
        /// </summary>
        private int m_Origin;
        /// <summary>
        /// Starts as the failure value, meaning "not holding the camera". Clone leaves it and
        /// m_Origin at their defaults.
        /// </summary>
        private int m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;

        public override ISkillTriger Clone()
        {
            CullingMaskTrigger triger = new CullingMaskTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Mask = m_Mask;
            return triger;
        }

        public override void Reset()
        {
            ReleaseCamera();
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                // Every parameter after the first two is a layer name, and each one's bits are
                // OR-ed into the mask.
                for (int i = 2; i < callData.GetParamNum(); ++i)
                    m_Mask |= LayerMask.GetMask(callData.GetParamId(i));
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
                ReleaseCamera();
                return false;
            }
            Camera camera = GameGlobal.MainCamera;
            if (camera == null)
                return false;
            // Control is claimed and the origin saved only once per window, so later ticks don't
            // overwrite the saved mask.
            if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
            {
                m_CameraControlId = TriggerUtil.ControlCamera(true);
                // When control cannot be obtained, the trigger returns false without changing the
                // camera.
                if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
                    return false;
                m_Origin = camera.cullingMask;
            }
            // Reapplied every tick of the window.
            camera.cullingMask = m_Mask;
            return true;
        }

        private void ReleaseCamera()
        {
            // Skips the restore when control was never obtained or is no longer recognised for
            // this id.
            if (!TriggerUtil.IsControledCamera(m_CameraControlId))
                return;
            if (GameGlobal.MainCamera != null)
                GameGlobal.MainCamera.cullingMask = m_Origin;
            TriggerUtil.ControlCamera(false);
            // Marks the trigger as not holding the camera, so a later Execute would claim it
            // again.
            m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
        }
    }
}
