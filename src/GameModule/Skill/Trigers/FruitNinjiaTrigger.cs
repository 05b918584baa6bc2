/*
 * Watches the left mouse button during a time window and sends a skill message when a single press
 * drags far enough. On the first tick the button is held, Execute records the pointer position. On
 * each later tick it compares the pointer against that point, and a release clears the record so
 * the next press starts fresh. Clone copies only the loaded settings, so every copy starts with no
 * press recorded.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// fruitninjia(start, remain, distance, message): sends the message if the player swipes at least distance pixels during remain ms.
    /// </summary>
    public class FruitNinjiaTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private float m_Distance;
        private string m_Message;
        /// <summary>
        /// True while a press is being tracked. Both Reset and a release clear it, so one drag
        /// never spans two presses.
        /// </summary>
        private bool m_IsDown;
        private Vector3 m_DownPos;

        public override ISkillTriger Clone()
        {
            FruitNinjiaTrigger triger = new FruitNinjiaTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Distance = m_Distance;
            triger.m_Message = m_Message;
            return triger;
        }

        public override void Reset()
        {
            m_IsDown = false;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 4)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                m_Distance = float.Parse(callData.GetParamId(2));
                m_Message = callData.GetParamId(3);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // Past the window the trigger ends without a message; for example, start 200 and
            // remain 500 end on the first tick after 700.
            if (curSectionTime > m_StartTime + m_RemainTime)
            {
                return false;
            }
            if (!Input.GetMouseButton(0))
            {
                m_IsDown = false;
                return true;
            }
            // The tick that sees the press only stores the start point. Distance is measured in
            // screen pixels from the next tick on.
            if (!m_IsDown)
            {
                m_IsDown = true;
                m_DownPos = Input.mousePosition;
            }
            else if ((Input.mousePosition - m_DownPos).magnitude >= m_Distance)
            {
                // Returning false after sending ends the trigger, so the message is sent at most
                // once per run.
                instance.SendMessage(m_Message);
                return false;
            }
            return true;
        }
    }
}
