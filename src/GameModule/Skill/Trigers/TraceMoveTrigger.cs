/*
 * Starts a tracing animation between two nodes found under the sender object once the skill
 * section reaches the start time. Load fills up to nine positional parameters and keeps the field
 * defaults for any that are not given, and Clone copies every setting. Execute resolves both nodes
 * through TriggerUtil.GetNode, then hands them and the timing settings to any component on the
 * sender that handles a "PlayTrace" message.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;


namespace GameModule.Skill.Trigers
{
    class TraceMoveTrigger : AbstractSkillTriger
    {
        private string m_objName;
        private string m_targetObjName;
        private bool m_IsObjInRoot;
        private bool m_IsTargetObjInRoot;
        /// <summary>
        /// Defaults used when the script gives fewer parameters: 5 for total time, and a speed from
        /// 1 up to 15.
        /// </summary>
        private float m_wholeTime = 5f;
        private float m_startSpeed = 1f;
        private float m_maxSpeed = 15f;
        /// <summary>
        /// Stored as the integer value of a DOTween Ease, so it can be parsed from a parameter and
        /// sent in the message.
        /// </summary>
        private int m_easeType = (int)global::DG.Tweening.Ease.InOutQuad;

        public TraceMoveTrigger()
            : base()
        {
        }

        public override ISkillTriger Clone()
        {
            TraceMoveTrigger sv = new TraceMoveTrigger();
            sv.m_StartTime = m_StartTime;
            sv.m_objName = m_objName;
            sv.m_targetObjName = m_targetObjName;
            sv.m_IsObjInRoot = m_IsObjInRoot;
            sv.m_IsTargetObjInRoot = m_IsTargetObjInRoot;
            sv.m_wholeTime = m_wholeTime;
            sv.m_startSpeed = m_startSpeed;
            sv.m_maxSpeed = m_maxSpeed;
            sv.m_easeType = m_easeType;
            return sv;
        }

        public override void Reset()
        {
           
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() > 0)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
            }
            if (callData.GetParamNum() > 1)
            {
                m_objName = callData.GetParamId(1);
            }
            if (callData.GetParamNum() > 2)
            {
                m_targetObjName = callData.GetParamId(2);
            }
            if (callData.GetParamNum() > 3)
            {
                // bool.Parse accepts "true" or "false" in any letter case and throws on other text
                // such as "1".
                m_IsObjInRoot = bool.Parse(callData.GetParamId(3));
            }
            if (callData.GetParamNum() > 4)
            {
                m_IsTargetObjInRoot = bool.Parse(callData.GetParamId(4));
            }
            if (callData.GetParamNum() > 5)
            {
                m_wholeTime = float.Parse(callData.GetParamId(5));
            }
            if (callData.GetParamNum() > 6)
            {
                m_startSpeed = float.Parse(callData.GetParamId(6));
            }
            if (callData.GetParamNum() > 7)
            {
                m_maxSpeed = float.Parse(callData.GetParamId(7));
            }
            if (callData.GetParamNum() > 8)
            {
                // Example: parameters "0, Weapon, Enemy, false, true" set start time 0 and both
                // node names and root flags, leaving total time, speeds and ease at their
                // defaults.
                m_easeType = int.Parse(callData.GetParamId(8));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Returns true while waiting for the start time, and false once it has run, even when
            // the sender or a node is missing.
            if (m_StartTime <= curSectionTime)
            {
                GameObject playerGo = sender as GameObject;
                if (playerGo == null)
                {
                    return false;
                }

                Transform objTrans = TriggerUtil.GetNode(playerGo, m_objName, m_IsObjInRoot);
                Transform targetTrans = TriggerUtil.GetNode(playerGo, m_targetObjName, m_IsTargetObjInRoot);
                if (objTrans == null || targetTrans == null)
                {
                    Debug.LogWarning("追踪动画物体节点没找到=" + m_objName + ";" + m_targetObjName);
                    return false;
                }

                // SendMessage carries a single argument, so all six values go in one array; the
                // receiver must read them in this order.
                object[] args = new object[] { objTrans.gameObject, targetTrans.gameObject, m_wholeTime, m_startSpeed, m_maxSpeed, m_easeType };
                // DontRequireReceiver stops Unity from logging an error when no component on the
                // sender defines PlayTrace.
                playerGo.SendMessage("PlayTrace", args, SendMessageOptions.DontRequireReceiver);

                return false;
            }
            return true;
            
        }
    }
}
