/*
 * Two skill triggers read their settings from script call parameters, can be cloned, and are
 * executed by the skill system with the current section time. Each returns true while the section
 * time is still before its start time. MoveControlTriger then tells GameSystem that movement
 * control starts or finishes for the sender object, and copies its flag onto the skill instance.
 * GravityControlTriger looks up the sender's shared object info once its start time is reached.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

using TeldeRia.Client;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;

// 移动控制触发器
namespace GameModule.Skill.Trigers
{
    class MoveControlTriger : SkillSystem.AbstractSkillTriger
    {
        // 是否控制移动
        bool m_IsControlMove ;

        // 控制位置 bit 0：可否推动player
        int m_flagCanPushPlayer ;

        public MoveControlTriger()
            :base()
        {
        }

        public override ISkillTriger Clone()
        {
            // Copies the start time and both settings, so the clone behaves like the loaded
            // original.
            MoveControlTriger sv = new MoveControlTriger();
            sv.m_StartTime = m_StartTime;
            sv.m_IsControlMove = m_IsControlMove;
            sv.m_flagCanPushPlayer = m_flagCanPushPlayer;
            return sv;
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Until the start time is reached the trigger returns true and does nothing; once it
            // acts it returns false.
            if (curSectionTime < m_StartTime)
            {
                return true;
            }
            GameObject go = sender as GameObject;
            if( go != null)
            {
                if( m_IsControlMove)
                {
                    // Only the start notification takes the push flag read from parameter 1; the
                    // finish notification does not.
                    GameSystem.NotifyGameMoveControlStart(go, instance.SkillId, true, m_flagCanPushPlayer);
                }
                else
                {
                    GameSystem.NotifyGameMoveControlFinish(go, instance.SkillId, true);
                }

                // Set after notifying, so the instance matches the last notification sent for this
                // skill.
                instance.IsControlMove = m_IsControlMove;
            }
            return false;
        }

        protected override void Load(CallData callData)
        {
            int paramNum = callData.GetParamNum();
            if (paramNum > 0)
            {
                // Only the exact lowercase text "true" enables control; text such as "True" or "1"
                // leaves it false.
                m_IsControlMove = callData.GetParamId(0) == "true" ;
            }

            if( paramNum > 1)
            {
                // int.Parse throws on non-numeric text, so parameters 1 and 2 must be plain
                // integers.
                m_flagCanPushPlayer = int.Parse(callData.GetParamId(1));
            }

            if( paramNum > 2)
            {
                m_StartTime = int.Parse(callData.GetParamId(2));
            }
        }
    }

    class GravityControlTriger : AbstractSkillTriger
    {
        bool m_IsUseGravity;

        public GravityControlTriger()
            : base()
        {
        }

        public override ISkillTriger Clone()
        {
            GravityControlTriger sv = new GravityControlTriger();
            sv.m_StartTime = m_StartTime;
            sv.m_IsUseGravity  = m_IsUseGravity;
            return sv;
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
            {
                return true;
            }
            GameObject go = sender as GameObject;
            if (go != null)
            {
                SharedGameObjectInfo goInfo = GameSystem.Instance.GetSharedGameObjectInfo(go);
            }
            return true;
        }

        // start time, is use gravity
        protected override void Load(CallData callData)
        {
            int paramNum = callData.GetParamNum();
            if (paramNum > 0)
            {
                m_StartTime = int.Parse(callData.GetParamId(0));
                m_IsUseGravity = callData.GetParamId(1) == "true";

            }
        }
    }
}
