/*
 * Spins the main camera at a constant rate per axis during a time window, then snaps it back to
 * its starting rotation. On the first active tick it takes camera control and saves the rotation.
 * Each tick then rotates by speed times the tick's elapsed time. ReleaseCamera restores the
 * rotation and hands back control at the end of the window or on Reset, but only while this
 * trigger holds control.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Common.Data;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// rotatecamera(start, remain, vector3 speed): turns the camera at that speed (degrees/s per axis) for remain ms and turns it back after.
    /// </summary>
    public class RotateCameraTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private Vector3 m_Speed;
        private Quaternion m_Origin;
        /// <summary>
        /// Any value other than CAMERA_CONTROL_FAILED means m_Origin holds the rotation to restore.
        /// </summary>
        private int m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;

        public override ISkillTriger Clone()
        {
            RotateCameraTrigger triger = new RotateCameraTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Speed = m_Speed;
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
                m_Speed = ScriptableDataUtility.CalcVector3(callData.GetParam(2) as CallData);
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
            if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
            {
                m_CameraControlId = TriggerUtil.ControlCamera(true);
                if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
                    return false;
                // Saved only when control is taken, so the restored rotation is the one from
                // before the first turn.
                m_Origin = camera.transform.rotation;
            }
            // delta is converted to seconds so the rate is per second: speed (0, 90, 0) with a 20
            // ms tick turns 1.8 degrees. Rotate with no space argument turns about the camera's
            // own axes.
            camera.transform.Rotate(m_Speed * TriggerUtil.ConvertToSecond(delta));
            return true;
        }

        private void ReleaseCamera()
        {
            if (!TriggerUtil.IsControledCamera(m_CameraControlId))
                return;
            if (GameGlobal.MainCamera != null)
                GameGlobal.MainCamera.transform.rotation = m_Origin;
            TriggerUtil.ControlCamera(false);
            m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
        }
    }
}
