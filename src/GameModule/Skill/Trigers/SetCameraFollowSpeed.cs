/*
 * Moves the main camera toward the caster at a fixed speed during a time window, keeping the
 * camera-to-caster offset that existed on the first active tick. Execute takes camera control
 * through TriggerUtil once, measures the offset, and on each tick steps the camera with
 * Vector3.MoveTowards. ReleaseCamera, reached when the window ends or on Reset, hands control
 * back. The control id is the only state Execute and ReleaseCamera share, and
 * CAMERA_CONTROL_FAILED in it means the camera is not held.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Common.Data;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// setcamerafollowspeed(start, remain, speed): for remain ms the camera follows the caster at speed (units/s), keeping its offset.
    /// </summary>
    public class SetCameraFollowSpeed : AbstractSkillTriger
    {
        private long m_RemainTime;
        private float m_Speed;
        private Vector3 m_Offset;
        /// <summary>
        /// Holds the id returned by ControlCamera(true) while this trigger owns the camera;
        /// CAMERA_CONTROL_FAILED means it does not, so Execute will try to acquire it and
        /// ReleaseCamera does nothing.
        /// </summary>
        private int m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;

        /// <summary>
        /// Copies only the loaded parameters; offset and control id keep their defaults, so each
        /// copy acquires the camera and measures its own offset.
        /// </summary>
        public override ISkillTriger Clone()
        {
            SetCameraFollowSpeed triger = new SetCameraFollowSpeed();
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
                m_Speed = float.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // The window includes its end: start 200 and remain 1000 keep following up to section
            // time 1200, and control is released on the first tick after it.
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
                // If ControlCamera fails, the trigger ends without moving the camera; on success
                // the offset is measured once and reused on every later tick.
                m_CameraControlId = TriggerUtil.ControlCamera(true);
                if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
                    return false;
                m_Offset = camera.transform.position - go.transform.position;
            }
            // MoveTowards never overshoots its target; with speed 10 and a 50 ms tick the camera
            // moves at most 10 × 0.05 = 0.5 units toward caster position plus offset.
            camera.transform.position = Vector3.MoveTowards(camera.transform.position, go.transform.position + m_Offset, m_Speed * TriggerUtil.ConvertToSecond(delta));
            return true;
        }

        private void ReleaseCamera()
        {
            if (!TriggerUtil.IsControledCamera(m_CameraControlId))
                return;
            TriggerUtil.ControlCamera(false);
            m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
        }
    }
}
