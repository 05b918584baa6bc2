/*
 * Slides the main camera from its current position by an offset across a time window, then returns
 * it. On the first active tick it takes camera control through TriggerUtil and remembers the
 * starting position. Each tick after that places the camera at the origin plus a fraction of the
 * offset. ReleaseCamera runs when the window ends or on Reset; it restores the origin and gives
 * control back, but only while this trigger holds control.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Common.Data;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// movecamera(start, remain, vector3 offset): slides the camera by the offset over remain ms and puts it back after.
    /// </summary>
    public class MoveCameraTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private Vector3 m_Offset;
        private Vector3 m_Origin;
        /// <summary>
        /// CAMERA_CONTROL_FAILED doubles as "not holding control". Any other id means m_Origin is
        /// valid and must be restored.
        /// </summary>
        private int m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;

        public override ISkillTriger Clone()
        {
            MoveCameraTrigger triger = new MoveCameraTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Offset = m_Offset;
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
                m_Offset = ScriptableDataUtility.CalcVector3(callData.GetParam(2) as CallData);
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
                // If control is refused, the trigger ends without moving the camera.
                if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
                    return false;
                m_Origin = camera.transform.position;
            }
            // With start 0, remain 1000 and offset (0, 2, 0), the camera sits 0.5 above its origin
            // at 250 ms. It reaches the full offset at 1000 and is restored on the first tick
            // after that.
            float t = m_RemainTime > 0 ? Mathf.Clamp01((curSectionTime - m_StartTime) / (float)m_RemainTime) : 1f;
            camera.transform.position = m_Origin + m_Offset * t;
            return true;
        }

        private void ReleaseCamera()
        {
            if (!TriggerUtil.IsControledCamera(m_CameraControlId))
                return;
            // If the camera is gone, restoring is skipped, but control is still handed back and
            // the id cleared.
            if (GameGlobal.MainCamera != null)
                GameGlobal.MainCamera.transform.position = m_Origin;
            TriggerUtil.ControlCamera(false);
            m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
        }
    }
}
