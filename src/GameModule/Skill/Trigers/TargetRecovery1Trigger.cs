/*
 * Two trigger classes parse the same nested block: a head call giving the range (and, for the
 * second class, a start time first), followed by stateimpact, showtip and addbuff2target
 * statements. These statements fill a per-state impact table, a tip time and colour, and a buff
 * list. Load(FunctionData) parses the head call first, then walks the statements in order. Clone
 * copies the parsed settings into a fresh instance, sharing the impact and buff lists by reference
 * but building a new state-impact dictionary. Execute does nothing here and returns false on every
 * call.
 */
using ScriptableData;
using SkillSystem;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// TargetRecovery1
    /// Format : "range"
    /// </summary>
    class TargetRecovery1Trigger : AbstractSkillTriger
    {
        long m_totleTime;
        long m_intervalTime;
        long _intervalTime;
        float m_Range;
        List<int> m_ImpactList = new List<int>();
        int effectId;
        EffectLogicData effect;

        /// <summary>
        /// One entry per hit state; a later stateimpact statement for the same state replaces the
        /// earlier one.
        /// </summary>
        private Dictionary<BeHitState, StateImpact> m_StateImpacts = new Dictionary<BeHitState, StateImpact>();
        bool m_IsShowTip = false;
        long m_ShowTime;
        /// <summary>
        /// Default tip colour, light green; Unity's three-argument constructor gives alpha 1, the
        /// same alpha used when showtip supplies a colour.
        /// </summary>
        Color m_Color = new Color(0.5f, 1f, 0.5f);

        /// <summary>
        /// Buffs to add, in statement order; repeated ids are kept as separate entries.
        /// </summary>
        List<BuffNeedAdd> m_buffs = new List<BuffNeedAdd>();

        public TargetRecovery1Trigger()
        {

        }

        public override ISkillTriger Clone()
        {
            TargetRecovery1Trigger inst = new TargetRecovery1Trigger();
            inst.m_StartTime = this.m_StartTime;
            inst.m_totleTime = this.m_totleTime;
            inst.m_intervalTime = this.m_intervalTime;
            inst.m_Range = this.m_Range;
            // Lists are assigned by reference, so the clone and this instance hold the same
            // m_ImpactList and m_buffs, and a later Load on either would add to both.
            inst.m_ImpactList = this.m_ImpactList;
            inst.effectId = this.effectId;
            inst.m_IsShowTip = m_IsShowTip;
            inst.m_ShowTime = m_ShowTime;
            inst.m_Color = m_Color;
            inst.m_buffs = this.m_buffs;
            effect = null;
            _intervalTime = 0;
            // The dictionary itself is new for each clone, filled with each impact under its own
            // m_State key.
            foreach(StateImpact item in m_StateImpacts.Values)
            {
                inst.m_StateImpacts[item.m_State] = item;
            }
            return inst;
        }

        public override bool Execute(System.Object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Returns false without acting; the parsed range, impacts, tip and buffs are not
            // consulted here.
            return false;
        }

        protected override void Load(CallData callData)
        {
            // Reads only the range, from parameter 0; for example, "3.5" sets m_Range to 3.5.
            m_Range = float.Parse(callData.GetParamId(0));
        }

        protected override void Load(FunctionData funcData)
        {
            CallData call_cd = funcData.Call;
            if(call_cd != null)
            {
                // The head call is parsed before the statements, so its values are set even when
                // the block has no statements.
                Load(call_cd);

                for (int i=0; i<funcData.Statements.Count; ++i)
                {
                    CallData child_cd = funcData.Statements[i] as CallData;
                    // Statements that are not plain calls are skipped.
                    if (child_cd == null)
                        continue;
                    string id = child_cd.GetId();
                    if (id == "stateimpact")
                    {
                        StateImpact si = TriggerUtil.ParseStateImpact(child_cd);
                        m_StateImpacts[si.m_State] = si;
                    }
                    else if (id == "showtip")
                    {
                        m_IsShowTip = true;
                        // The first parameter is the show time, and a colour is read only when all
                        // three of r, g and b follow. So "showtip(300, 1, 0, 0)" gives time 300
                        // and opaque red, while "showtip(300, 1)" keeps the default colour.
                        m_ShowTime = long.Parse(child_cd.GetParamId(0));
                        if (child_cd.GetParamNum() >= 4)
                        {
                            float r = float.Parse(child_cd.GetParamId(1));
                            float g = float.Parse(child_cd.GetParamId(2));
                            float b = float.Parse(child_cd.GetParamId(3));
                            m_Color = new Color(r, g, b, 1f);
                        }
                    }
                    else if (id == "addbuff2target")
                    {
                        if (child_cd.GetParamNum() >= 1)
                        {
                            BuffNeedAdd buff = new BuffNeedAdd();
                            // The buff is added to the list before its fields are set. Only the id
                            // is required; m_Rand and m_RemainTime keep their defaults unless
                            // parameters 1 and 2 are present. For example, "addbuff2target(1001,
                            // 0.5)" gives id 1001 with m_Rand 0.5.
                            m_buffs.Add(buff);

                            buff.m_BuffId = int.Parse(child_cd.GetParamId(0));
                            if (child_cd.GetParamNum() >= 2)
                            {
                                buff.m_Rand = float.Parse(child_cd.GetParamId(1));
                            }
                            if (child_cd.GetParamNum() >= 3)
                            {
                                buff.m_RemainTime = float.Parse(child_cd.GetParamId(2));
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// TargetRecovery2
    /// Format : "startTime,range"
    /// </summary>
    class TargetRecovery2Trigger : AbstractSkillTriger
    {
        long m_totleTime;
        long m_intervalTime;
        long _intervalTime;
        float m_Range;
        List<int> m_ImpactList = new List<int>();
        int effectId;
        EffectLogicData effect;

        private Dictionary<BeHitState, StateImpact> m_StateImpacts = new Dictionary<BeHitState, StateImpact>();
        bool m_IsShowTip = false;
        long m_ShowTime;
        Color m_Color = new Color(0.5f, 1f, 0.5f);

        List<BuffNeedAdd> m_buffs = new List<BuffNeedAdd>();

        public TargetRecovery2Trigger()
        {

        }

        public override ISkillTriger Clone()
        {
            TargetRecovery2Trigger inst = new TargetRecovery2Trigger();
            inst.m_StartTime = this.m_StartTime;
            inst.m_totleTime = this.m_totleTime;
            inst.m_intervalTime = this.m_intervalTime;
            inst.m_Range = this.m_Range;
            inst.m_ImpactList = this.m_ImpactList;
            inst.effectId = this.effectId;
            inst.m_IsShowTip = m_IsShowTip;
            inst.m_ShowTime = m_ShowTime;
            inst.m_Color = m_Color;
            inst.m_buffs = this.m_buffs;
            effect = null;
            _intervalTime = 0;
            foreach(StateImpact item in m_StateImpacts.Values)
            {
                inst.m_StateImpacts[item.m_State] = item;
            }
            return inst;
        }

        public override bool Execute(System.Object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            return false;
        }

        protected override void Load(CallData callData)
        {
            // Unlike TargetRecovery1, the head call carries two parameters, start time first and
            // then range; for example, "200, 4" gives start 200 and range 4.
            m_StartTime = long.Parse(callData.GetParamId(0));
            m_Range = float.Parse(callData.GetParamId(1));
        }

        protected override void Load(FunctionData funcData)
        {
            CallData call_cd = funcData.Call;
            if(call_cd != null)
            {
                // Statement parsing matches TargetRecovery1Trigger; only the head call differs.
                Load(call_cd);

                for(int i = 0;i < funcData.Statements.Count;++i)
                {
                    CallData child_cd = funcData.Statements[i] as CallData;
                    if (child_cd == null)
                        continue;
                    string id = child_cd.GetId();
                    if (id == "stateimpact")
                    {
                        StateImpact si = TriggerUtil.ParseStateImpact(child_cd);
                        m_StateImpacts[si.m_State] = si;
                    }
                    else if (id == "showtip")
                    {
                        m_IsShowTip = true;
                        m_ShowTime = long.Parse(child_cd.GetParamId(0));
                        if (child_cd.GetParamNum() >= 4)
                        {
                            float r = float.Parse(child_cd.GetParamId(1));
                            float g = float.Parse(child_cd.GetParamId(2));
                            float b = float.Parse(child_cd.GetParamId(3));
                            m_Color = new Color(r, g, b, 1f);
                        }
                    }
                    else if (id == "addbuff2target")
                    {
                        if(child_cd.GetParamNum() >= 1)
                        {
                            BuffNeedAdd buff = new BuffNeedAdd();
                            m_buffs.Add(buff);

                            buff.m_BuffId = int.Parse(child_cd.GetParamId(0));
                            if (child_cd.GetParamNum() >= 2)
                            {
                                buff.m_Rand = float.Parse(child_cd.GetParamId(1));
                            }
                            if (child_cd.GetParamNum() >= 3)
                            {
                                buff.m_RemainTime = float.Parse(child_cd.GetParamId(2));
                            }
                        }
                    }
                }
            }
        }
    }
}
