/*
 * Shakes the main camera up and down during a time window using an AxisShaker. On the first active
 * tick it takes camera control, remembers the camera position as the rest point, and builds the
 * shaker from the loaded times converted from milliseconds to seconds. Each later tick advances
 * the shaker to the current section time and writes its value into the camera's y, while x and z
 * stay at the rest point. ReleaseCamera, reached when the window ends or on Reset, puts the camera
 * back at the rest point before handing control back.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Common.Data;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// shakecamera2(start, remain, amplitude, period): shakes the camera up and down for remain ms, each swing period ms.
    /// </summary>
    public class ShakeCamera2Trigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private float m_Amplitude;
        private float m_Period;
        private AxisShaker m_Shaker;
        /// <summary>
        /// Camera position at the moment control was taken; the per-tick x and z and the final
        /// restore both read it.
        /// </summary>
        private Vector3 m_Origin;
        private int m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;

        /// <summary>
        /// Only configuration is copied; shaker, rest point and control id are rebuilt by each copy
        /// on its first active tick.
        /// </summary>
        public override ISkillTriger Clone()
        {
            ShakeCamera2Trigger triger = new ShakeCamera2Trigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Amplitude = m_Amplitude;
            triger.m_Period = m_Period;
            return triger;
        }

        public override void Reset()
        {
            ReleaseCamera();
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 4)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                m_Amplitude = float.Parse(callData.GetParamId(2));
                m_Period = float.Parse(callData.GetParamId(3));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            // The sender plays no part in the shake, but without a GameObject sender the trigger
            // ends.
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
                m_Origin = camera.transform.position;
                // Example: remain 500 and period 100 give a 0.5 s shaker with 0.1 s swings; the
                // last two arguments are passed through unchanged.
                m_Shaker = new AxisShaker(m_RemainTime / 1000f, m_Amplitude, m_Period / 1000f, 1f, 0f);
                // The shaker starts at the current section time in seconds, so Tick below receives
                // absolute section time rather than elapsed time.
                m_Shaker.Init(m_Origin.y, TriggerUtil.ConvertToSecond(curSectionTime));
            }
            m_Shaker.Tick(TriggerUtil.ConvertToSecond(curSectionTime));
            // x and z are pinned to the rest point on every tick, so any other camera movement
            // during the window is overwritten.
            camera.transform.position = new Vector3(m_Origin.x, m_Shaker.CurPos, m_Origin.z);
            return true;
        }

        private void ReleaseCamera()
        {
            if (!TriggerUtil.IsControledCamera(m_CameraControlId))
                return;
            // Restoring the rest point removes the last shake offset; the null check lets release
            // go on when the camera no longer exists.
            if (GameGlobal.MainCamera != null)
                GameGlobal.MainCamera.transform.position = m_Origin;
            TriggerUtil.ControlCamera(false);
            m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
        }
    }
}
