/*
 * Holds cached impact data and turns a numeric string into consecutive timed speed sections.
 * CurveInfo reads a start time followed by duration and speed pairs, and GetSpeedByTime returns
 * the speed of the section that contains a time.
 */
using TeldeRia.Util;
using System.Collections.Generic;
using UnityEngine;

namespace GameModule.Impact
{
    public class ImpactCacheData
    {
        public CurveInfo CurveAnimationInfo;
        public CurveInfo CurveLockFrameInfo;
        public CurveMoveInfo CurveMovementInfo;

        public List<float> MoveInfolist;

        //-----偏移受击点位置------
        public Vector3 AdjustPointV3 = Vector3.zero;
    }

    public class CurveInfo
    {
        private List<Section> m_Sections = new List<Section>();

        public CurveInfo(string data)
        {
            List<float> keyframes = TeldeRia.Util.Converter.ConvertNumericList<float>(data);
            if (keyframes.Count > 0)
            {
                float current = keyframes[0];
                // Keyframes [0, 2, 0.5, 3, 1] give section [0, 2) at speed 0.5 and section [2, 5)
                // at speed 1; a trailing unpaired value is ignored.
                for (int i = 1; i <= (keyframes.Count - 1) / 2; i++)
                {
                    Section section = new Section();
                    section.StartTime = current;
                    section.EndTime = current + keyframes[2 * i - 1];
                    section.Speed = keyframes[2 * i];

                    current += keyframes[2 * i - 1];

                    m_Sections.Add(section);
                }
            }
        }

        public virtual float GetSpeedByTime(float time)
        {
            for (int i = 0; i < m_Sections.Count; i++)
            {
                // End times are exclusive, so a time on a boundary takes the later section.
                if (time >= m_Sections[i].StartTime && time < m_Sections[i].EndTime)
                    return m_Sections[i].Speed;
            }

            // Times outside every section, and an empty curve, fall back to speed 1.
            return 1f;
        }


        private class Section
        {
            public float StartTime;
            public float EndTime;
            public float Speed = 1f;
        }
    }
}
