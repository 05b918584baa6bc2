/*
 * Execute waits until the section time reaches m_StartTime, then acts in a single call. It finds
 * targets around an offset center and keeps those matching m_Relation. It drops filtered hit
 * states, super-armored targets when configured, and NPCs of certain types. It flags each
 * remaining target and stores a closure that undoes the flags. Later calls keep returning true
 * until m_StartTime + m_Duration, and the next call runs Reset to invoke those closures and
 * returns false.
 */
using System;
using SkillSystem;
using UnityEngine;
using System.Collections.Generic;
using ScriptableData;
using TeldeRia;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// Pulls nothing itself: on the first call at or after the start time it marks every matching
    /// target as under impact move control and not pushable, then restores them once the duration has passed.
    /// </summary>
    public class PullTargetsTrigger : AbstractSkillTriger
    {
        // 触发时长
        private float m_Duration;
        // 位移中心
        private Vector3 m_Center;
        // 位移半径
        private float m_Radius;
        // 过滤状态
        private List<BeHitState> m_FiltStates = new List<BeHitState>();
        // 过滤超级霸体
        private bool m_IsFiltSupperArmer = false;
        // 关系
        TeldeRia.Common.Enum.CharacterRelation m_Relation;
        // Restore actions for the marked targets
        private List<Action> m_EndActions = new List<Action>();
        /// <summary>
        /// Set once the targets have been flagged, so the search runs only on the first eligible
        /// call; Reset clears it.
        /// </summary>
        private bool m_IsApplied = false;

        public PullTargetsTrigger()
        {  
        }

        //override method
        public override ISkillTriger Clone()
        {
            // Only configuration is copied; the clone starts with no pending restore actions and
            // m_IsApplied false.
            var newTrigger = new PullTargetsTrigger();
            newTrigger.m_StartTime = m_StartTime;
            newTrigger.m_Duration = m_Duration;
            newTrigger.m_Center = m_Center;
            newTrigger.m_Radius = m_Radius;
            newTrigger.m_FiltStates.AddRange(m_FiltStates);
            newTrigger.m_IsFiltSupperArmer = m_IsFiltSupperArmer;
            newTrigger.m_Relation = m_Relation;
            return newTrigger;
        }

        // A skill that stops or is reused before the duration has passed restores the targets too.
        public override void Reset()
        {
            // Each restore action runs once and the list is emptied, so a second Reset does
            // nothing to targets already restored.
            foreach (var endAction in m_EndActions)
                endAction();
            m_EndActions.Clear();
            m_IsApplied = false;
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;

            // Example: start 500, duration 1000. Calls below 500 wait, and the first call at 500
            // or later flags the targets. Calls before 1500 keep returning true, and the first
            // call at 1500 or later restores the targets and ends.
            if (m_IsApplied)
            {
                if (curSectionTime < m_StartTime + m_Duration)
                    return true;
                Reset();
                return false;
            }

            var go = sender as GameObject;
            if (go == null)
                return false;

            // m_Center is a local offset: for an unrotated, unscaled sender at the origin, an
            // offset of (0,0,2) gives a world center of (0,0,2).
            Vector3 center = go.transform.TransformPoint(m_Center);

            // 从球范围内找到目标
            List<GameObject> objs = TriggerUtil.FindTargetInSector(center, m_Radius, go.transform.forward, go.transform.position, 360f);
            // 过滤指定状态的对象
            var objs2 = FiltStateObjects(TriggerUtil.FiltByRelation(go, objs, m_Relation, 0));
            // 过滤一些 NPC 的类型
            var objs3 = FiltNpcType(objs2);

            // 设置是否无法拉动
            foreach (var obj in objs3)
            {
                var charInfo = WorldSystem.Instance.GetCharInfoByObj(obj);
                charInfo.ObjInfo.IsImpactGameMoveControl = true;
                charInfo.ObjInfo.m_CanPush = false;
                // charInfo is declared inside the loop, so each closure restores its own target.
                // Restoring also clears that target's moving flag in its animation info.
                Action endSetImpact = delegate
                {
                    charInfo.ObjInfo.IsImpactGameMoveControl = false;
                    charInfo.ObjInfo.m_CanPush = true;
                    charInfo.View.CharacterAnimationInfo.IsMoving = false;
                };
                m_EndActions.Add(endSetImpact);
            }

            // Keep running until the duration has passed, then restore the targets.
            m_IsApplied = true;
            return true;
        }

        protected override void Load(CallData callData)
        {
            // With fewer than four parameters the timing, center and radius keep their current
            // values; the relation needs a fifth parameter.
            int nCount = callData.GetParamNum();
            //开始时间
            if (nCount >= 4)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Duration = long.Parse(callData.GetParamId(1));
                m_Center = ScriptableDataUtility.CalcVector3(callData.GetParam(2) as CallData);
                m_Radius = float.Parse(callData.GetParamId(3));
            }
            if (nCount >= 5)
            {
                // 关系
                string relationstring = callData.GetParamId(4);
                // Any other string selects enemy; with no fifth parameter m_Relation keeps its
                // current value.
                if (relationstring == "friend")
                    m_Relation = TeldeRia.Common.Enum.CharacterRelation.RELATION_FRIEND;
                else if (relationstring == "owner")
                    m_Relation = TeldeRia.Common.Enum.CharacterRelation.RELATION_OWNER;
                else if (relationstring == "sons")
                    m_Relation = TeldeRia.Common.Enum.CharacterRelation.RELATION_FITSIGNSONS;
                else
                    m_Relation = TeldeRia.Common.Enum.CharacterRelation.RELATION_ENEMY;
            }
        }

        protected override void Load(FunctionData funcData)
        {
            CallData rootCall = funcData.Call;
            if (rootCall != null)
            {
                Load(rootCall);

                // Statements other than filtstate and filtsupperarmer are ignored; filtsupperarmer
                // needs no parameters.
                for (int i = 0; i < funcData.Statements.Count; ++i)
                {
                    CallData stCall = funcData.Statements[i] as CallData;
                    string id = stCall.GetId();
                    if (id == "filtstate")
                    {
                        LoadFiltStateConfig(stCall);
                    }
                    if (id == "filtsupperarmer")
                    {
                        m_IsFiltSupperArmer = true;
                    }
                }
            }
        }

        void LoadFiltStateConfig(CallData stCall)
        {
            int paramNum = stCall.GetParamNum();
            // A filtstate with no parameter adds nothing, and a state already in the list is not
            // added twice.
            if (paramNum >= 1)
            {
                BeHitState state = TriggerUtil.GetBeHitStateFromStr(stCall.GetParamId(0));
                if (!IsFiltState(state))
                {
                    m_FiltStates.Add(state);
                }
            }

        }

        /// <summary>
        /// 过滤某些状态的对象
        /// </summary>
        /// <param name="objects"></param>
        /// <returns></returns>
        List<GameObject> FiltStateObjects(List<GameObject> objects)
        {
            List<GameObject> result = new List<GameObject>();
            // A null input gives an empty list, so FiltNpcType then returns early with an empty
            // result.
            if (objects == null)
                return result;

            // The super-armor check comes first, so such targets are dropped without reading their
            // hit state.
            foreach (var go in objects)
            {
                // 过滤超级霸体目标
                if (m_IsFiltSupperArmer && GrabTargetTrigger.IsGameObjectSupperArmer(go))
                    continue;

                // 过滤指定状态目标
                var state = SkillDamageManager.GetBeHitState(go);
                if (!IsFiltState(state))
                {
                    result.Add(go);
                }
            }
            return result;
        }

        /// <summary>
        /// Linear scan of the configured states, used both when loading to skip duplicates and when
        /// filtering targets.
        /// </summary>
        bool IsFiltState(BeHitState state)
        {
            foreach (var t in m_FiltStates)
            {
                if (t == state)
                    return true;
            }
            return false;
        }

        List<GameObject> FiltNpcType(List<GameObject> objs)
        {
            List<GameObject> result = new List<GameObject>();
            // Only NPCs are kept: null entries and characters whose IsNpc is false are left out of
            // the result.
            if (objs.Count == 0)
                return result;

            foreach (var obj in objs)
            {
                if (obj != null)
                {
                    var charInfo = WorldSystem.Instance.GetCharInfoByObj(obj);
                    if (charInfo.IsNpc)
                    {
                        // 正太兽，雪人（出生），落雷柱 不受击飞影响
                        int npcType = charInfo.CastNpcInfo().NpcType;
                        // Any NPC type not listed in this condition passes the filter.
                        if (npcType == 401 || npcType == 13 || npcType == 14 || npcType == 10)
                        {
                            continue;
                        }
                        else
                        {
                            result.Add(obj);
                        }
                    }
                }
            }

            return result;
        }
    }
}
