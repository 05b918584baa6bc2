/*
 * Zooms the main camera's field of view toward a target value across a timed window and restores
 * it afterwards. The first active tick claims camera control and saves the current field of view.
 * Each later tick interpolates linearly from the saved value to the target by the fraction of the
 * window elapsed. ReleaseCamera, reached at window end or on Reset, restores the saved value and
 * gives up control while this trigger still holds it.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Common.Data;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// fieldofview(start, remain, fov): zooms the camera to the field of view over remain ms and back after.
    /// </summary>
    public class FieldOfViewTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private float m_FieldOfView;
        /// <summary>
        /// Field of view saved when control is acquired. It is the start of the interpolation as
        /// well as the value restored.
        /// </summary>
        private float m_Origin;
        /// <summary>
        /// Starts as the failure value, meaning "not holding the camera". Clone leaves it and
        /// m_Origin at their defaults.
        /// </summary>
        private int m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;

        public override ISkillTriger Clone()
        {
            FieldOfViewTrigger triger = new FieldOfViewTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_FieldOfView = m_FieldOfView;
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
                m_FieldOfView = float.Parse(callData.GetParamId(2));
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
            // Claims control and saves the origin only once, so the lerp start stays fixed through
            // the window.
            if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
            {
                m_CameraControlId = TriggerUtil.ControlCamera(true);
                // When control cannot be obtained, the trigger ends without touching the camera.
                if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
                    return false;
                m_Origin = camera.fieldOfView;
            }
            // Casting to float avoids integer division. With start 200, remain 400 and a tick at
            // 400, t is 0.5. A remain of 0 jumps straight to the target.
            float t = m_RemainTime > 0 ? Mathf.Clamp01((curSectionTime - m_StartTime) / (float)m_RemainTime) : 1f;
            // With an origin of 60 and a target of 30, t = 0.5 gives 45.
            camera.fieldOfView = Mathf.Lerp(m_Origin, m_FieldOfView, t);
            return true;
        }

        private void ReleaseCamera()
        {
            // Restores only while this trigger's id is still recognised as controlling the camera.
            if (!TriggerUtil.IsControledCamera(m_CameraControlId))
                return;
            if (GameGlobal.MainCamera != null)
                GameGlobal.MainCamera.fieldOfView = m_Origin;
            TriggerUtil.ControlCamera(false);
            // Marks the trigger as not holding the camera, so a later Execute would claim it
            // again.
            m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
        }
    }
}
