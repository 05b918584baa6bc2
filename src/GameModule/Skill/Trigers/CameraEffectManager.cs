/*
 * Lazily creates one component that survives scene loads, starts a radial blur on the main camera
 * and records when it should end, and its Update switches the blur off once that time passes.
 */
using TeldeRia.Common.Data;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// Plays a hit's camera effect (from the hit table's CameraEffect; -1 is none) on the main
    /// camera for a while, and ends it when the time is up.
    /// </summary>
    public class CameraEffectManager : MonoBehaviour
    {
        public enum CameraEffectType
        {
            None = -1,
            RadialBlur = 0,
        }

        private static CameraEffectManager s_Instance;
        /// <summary>
        /// -1 means no blur is pending, so Update does nothing until PlayCameraEffect sets a time.
        /// </summary>
        private float m_EndTime = -1f;

        public static CameraEffectManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject obj = new GameObject("CameraEffectManager");
                    DontDestroyOnLoad(obj);
                    s_Instance = obj.AddComponent<CameraEffectManager>();
                }
                return s_Instance;
            }
        }

        public void PlayCameraEffect(CameraEffectType type, float time)
        {
            if (type != CameraEffectType.RadialBlur || GameGlobal.MainCamera == null)
                return;
            NKFxproMgr.Instance.OnSetRadialBlur(GameGlobal.MainCamera.gameObject, time, true);
            // A later call replaces the end time: a time of 2 at Time.time 10 ends at 12.
            m_EndTime = Time.time + time;
        }

        private void Update()
        {
            if (m_EndTime < 0 || Time.time < m_EndTime)
                return;
            // Cleared first, so a missing camera skips the switch-off once instead of being
            // retried every frame.
            m_EndTime = -1f;
            if (GameGlobal.MainCamera != null)
                NKFxproMgr.Instance.OnSetRadialBlur(GameGlobal.MainCamera.gameObject, -1, false);
        }
    }
}
