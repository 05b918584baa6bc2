/*
 * Opens a parry window from the start time for the remaining-time span, during which
 * CheckHitCanRelease is installed as the owner object's hit-check handler in GameSystem's shared
 * info. When a hit calls the handler, it stores the hitting object in the skill instance's custom
 * data. Limited by the check delay, it also sends the instance a parry-failure or parry-success
 * message, chosen by whether the impact's logic data breaks parry. Its return value is fixed by
 * the forbid-damage setting. Leaving the window or calling Reset removes the handler. The owner,
 * instance and check timing are per-clone state.
 */
using SkillSystem;
using ScriptableData;
using UnityEngine;

using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Util;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

using TeldeRia.Client;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// 招架检测触发器
    /// </summary>
    class ParryCheckTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// Default message names, which Load can replace; a single-space parameter turns a message
        /// into an empty string, and then it is never sent.
        /// </summary>
        private string m_MessageParryTrue = "onparrytrue";   // 发送给子弹的消息（true招架成功）
        private string m_MessageParryFalse = "onparryfalse"; // 发送给子弹的消息（false招架失败）
        /// <summary>
        /// 技能释放总时长
        /// </summary>
        private long m_RemainTime;
        /// <summary>
        /// 检测间隔
        /// </summary>
        private long m_CheckDelay;

        /// <summary>
        /// 上次检测时间
        /// </summary>
        private long m_LastCheckTime = 0;

        /// <summary>
        /// 初次检测
        /// </summary>
        private bool m_IsFirstCheck = true;

        /// <summary>
        /// 是否初始化
        /// </summary>
        private bool m_IsInited = false;

        /// <summary>
        /// 触发者
        /// </summary>
        private GameObject m_TriggerOwner = null;

        /// <summary>
        /// 技能实例句柄
        /// </summary>
        private SkillInstance m_SkillInstance = null;

        /// <summary>
        /// 是否禁止伤害
        /// </summary>
        bool m_IsForbidDamage = true;

        /// <summary>
        /// 构造
        /// </summary>
        public ParryCheckTrigger()
            : base()
        {
        }

        /// <summary>
        /// 克隆技能触发器（最顶端调用）
        /// </summary>
        /// <returns></returns>
        public override ISkillTriger Clone()
        {
            // Only configuration is copied; runtime state such as the owner, instance, last check
            // time and init flag starts fresh in each clone.
            ParryCheckTrigger clone = new ParryCheckTrigger();
            clone.m_StartTime = this.m_StartTime;
            clone.m_RemainTime = this.m_RemainTime;
            clone.m_CheckDelay = this.m_CheckDelay;
            clone.m_MessageParryTrue = this.m_MessageParryTrue;
            clone.m_MessageParryFalse = this.m_MessageParryFalse;
            clone.m_IsForbidDamage = this.m_IsForbidDamage;
            return clone;
        }

        /// <summary>
        /// 重置
        /// </summary>
        public override void Reset()
        {
            // Clearing m_IsInited lets the next Execute inside the window register the handler
            // again.
            m_LastCheckTime = 0;
            m_IsFirstCheck = true;
            m_IsInited = false;

            this.m_SkillInstance = null;
            // The handler is detached from the owner's shared info before the owner is forgotten,
            // so that shared info stops holding a handler bound to this trigger.
            if (m_TriggerOwner != null)
            {
                SharedGameObjectInfo sharedInfo = GameSystem.Instance.GetSharedGameObjectInfo(m_TriggerOwner);
                if (sharedInfo != null)
                {
                    sharedInfo.HandleEventCheckHitCanRelease = null;
                }
            }
            m_TriggerOwner = null;
        }

        /// <summary>
        /// 执行触发器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="instance"></param>
        /// <param name="delta"></param>
        /// <param name="curSectionTime"></param>
        /// <returns></returns>
        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Before the window opens, return true and do nothing so the trigger keeps being
            // ticked.
            if (curSectionTime < m_StartTime)
            {
                return true;
            }
            else if(curSectionTime > m_StartTime + m_RemainTime)
            {
                // Once section time is strictly past start plus remaining time, the handler is
                // removed and the trigger returns false. Clearing m_TriggerOwner makes any later
                // call skip the lookup. Example: start 200 and remaining 1000 keep the window open
                // through section time 1200.
                if (m_TriggerOwner != null)
                {
                    SharedGameObjectInfo ownerInfo = GameSystem.Instance.GetSharedGameObjectInfo(m_TriggerOwner);
                    if (ownerInfo != null)
                    {
                        ownerInfo.HandleEventCheckHitCanRelease = null;
                    }
                    m_TriggerOwner = null;
                }
                return false;
            }

            // If the sender is not a GameObject, the trigger returns false without installing the
            // handler.
            GameObject go = sender as GameObject;
            if (go == null)
            {
                return false;
            }

            // On the first tick inside the window, the trigger records the instance and owner and
            // registers the handler, at most once per Reset.
            if (m_IsInited == false)
            {
                m_IsInited = true;
                m_SkillInstance = instance;
                m_TriggerOwner = go;

                SharedGameObjectInfo sharedInfo = GameSystem.Instance.GetSharedGameObjectInfo(m_TriggerOwner);
                if(sharedInfo != null)
                {
                    sharedInfo.HandleEventCheckHitCanRelease = CheckHitCanRelease;
                }
            }
            // Returning true keeps the trigger alive until the window closes.
            return true;
        }

        /// <summary>
        /// 判断释放技能是不是可以继续
        /// </summary>
        /// <param name="castgo"></param>
        /// <param name="impactId"></param>
        public bool CheckHitCanRelease(GameObject castgo, int impactId)
        {
            // With no caster object, or before Execute has stored the instance, no data is
            // recorded and no message is sent; only the damage flag is returned.
            if (castgo != null && this.m_SkillInstance != null)
            {
                // 更新一下数据
                long time = TimeManager.GetCorrectLocalTime();
                // Every qualifying call adds the hitting object to the instance's custom data,
                // whether or not the check below is throttled.
                GameObjectBox go_box = new GameObjectBox(castgo);
                m_SkillInstance.CustomDatas.AddData<GameObjectBox>(go_box);
                // The first call always checks; later calls check only once at least m_CheckDelay
                // has passed on the corrected local clock. Example: with a delay of 300 and the
                // last check at 1000, a hit at 1200 is skipped and a hit at 1300 checks.
                if(m_IsFirstCheck || (time - m_LastCheckTime >= m_CheckDelay))
                {
                    // 给本人发送消息
                    ImpactLogicData data;
                    // For an unknown impact id TryGetValue leaves data null, so no message is
                    // sent, but the check time below is still updated.
                    DataTableManager.Get<ConfigSkill>().impactLogicDataMgr.TryGetValue(impactId, out data);
                    if (data != null)
                    {
                        // An impact that can break parry sends the failure message; any other
                        // impact counts as a successful parry.
                        if (data.BreakParry)
                        {
                            // 可以破招架
                            if (m_MessageParryFalse != string.Empty)
                            {
                                m_SkillInstance.SendMessage(m_MessageParryFalse);
                            }
                        }
                        else
                        {
                            // 若不可以破招架，则为招架成功
                            if (m_MessageParryTrue != string.Empty)
                            {
                                m_SkillInstance.SendMessage(m_MessageParryTrue);
                            }
                        }
                    }
                    m_LastCheckTime = time;
                    m_IsFirstCheck = false;
                }
            }

            // Returns the inverse of m_IsForbidDamage whatever the parry outcome; with the default
            // of true, the handler returns false.
            return !m_IsForbidDamage;
        }

        /// <summary>
        /// 执行数据分析
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="instance"></param>
        public override void Analyze(object sender, SkillInstance instance)
        {
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="callData"></param>
        protected override void Load(CallData callData)
        {
            // Parameters are positional. Start time and remaining time need both to be present,
            // and the delay, success message, failure message and forbid-damage flag follow as
            // optional in that order. Parse throws on malformed values. A missing delay stays 0,
            // so every call checks.
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
            }
            if (callData.GetParamNum() >= 3)
            {
                m_CheckDelay = long.Parse(callData.GetParamId(2));
            }
            if (callData.GetParamNum() >= 4)
            {
                m_MessageParryTrue = callData.GetParamId(3);
                // A single space is how a script disables a message, because the send is skipped
                // for empty strings.
                if (m_MessageParryTrue == " ")
                {
                    m_MessageParryTrue = string.Empty;
                }
            }
            if (callData.GetParamNum() >= 5)
            {
                m_MessageParryFalse = callData.GetParamId(4);
                if (m_MessageParryFalse == " ")
                {
                    m_MessageParryFalse = string.Empty;
                }
            }
            if (callData.GetParamNum() >= 6)
            {
                // bool.Parse accepts "true" or "false" in any letter case and throws on anything
                // else.
                m_IsForbidDamage = bool.Parse(callData.GetParamId(5));
            }
        }
    }
}
