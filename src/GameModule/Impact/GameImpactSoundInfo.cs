/*
 * Holds two float values for an impact sound, a start time and a NeedDelete value, read and
 * written through plain properties.
 */
using DG.Tweening;
using UnityEngine;

namespace GameModule.Impact
{
    public class GameImpactSoundInfo
    {
        private float m_StartTime;
        private float m_NeedDelete;

        public GameImpactSoundInfo()
        {
           
        }

		public float StartTime
		{
			get
			{
				return m_StartTime;
			}
			set
			{
				m_StartTime = value;
			}
		}

		public float NeedDelete
		{
			get
			{
				return m_NeedDelete;
			}
			set
			{
				m_NeedDelete = value;
			}
		}
    }
}
