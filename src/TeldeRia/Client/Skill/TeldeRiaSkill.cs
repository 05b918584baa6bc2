/*
 * Reasons a skill cannot be cast, and a callback with no arguments for when a skill starts.
 */
using UnityEngine;
using ScriptRuntime;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Network;
using TeldeRia.Client.Entity;
using TeldeRia.Common;
using GameModule.Skill;
using TeldeRia.Common.Act_Move;

namespace TeldeRia.Client.Skill
{
    /// <summary>
    /// 技能无法释放的类型
    /// </summary>
    public enum SkillCannotCastType
    {
        /// <summary>
        /// As 0, kUnknow is what an unset reason reads as.
        /// </summary>
        kUnknow = 0,
        kNotFindSkill,
        kOwnerDead,
        kCannotCtrol,
        kInCD,
        kCostNotEnough,
    }

    public delegate void SkillStartHandler();
}
