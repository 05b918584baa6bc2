using TeldeRia.Client.GameObjects;
using UnityEngine;
using TeldeRia.Common;
using GameModule.Skill.Trigers;
using TeldeRia.Client.Entity;
using TeldeRia.Client.Network;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Act_Move;
using TeldeRia.Common.Resource;
using ScriptRuntime;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// These are bit flags, each a distinct power of two from 0x1 to 0x100, so several states can
    /// be held in one int and combined with OR.
    /// </summary>
    public enum CharacterState_Type
    {
        /// <summary>
        /// 是否固定了位置
        /// </summary>
        CST_FixedPosition = 0x1,
        /// <summary>
        /// 禁言
        /// </summary>
        CST_Silence = 0x2,

        /// <summary>
        /// 无敌
        /// </summary>
        CST_Invincible = 0x4,

        /// <summary>
        /// 魔身状态
        /// </summary>
        CST_BODY = 0x8,

        /// <summary>
        /// 睡眠状态
        /// </summary>
        CST_Sleep = 0x10,

        /// <summary>
        /// 伤害吸收
        /// </summary>
        CST_DamageAbsorb = 0x20,             //伤害吸收状态

        /// <summary>
        /// 隐身（蒙面）状态
        /// </summary>
        CST_Hidden = 0x40,
        /// <summary>
        /// 开启宝箱
        /// </summary>
        CST_Opened = 0x80,    // 打开状态(打开后就不能再打开)

        /// <summary>
        /// Per its comment, disarm only blocks active attacks, and no disarm animation plays.
        /// </summary>
        CST_Disarm = 0x100,//缴械状态 只是说不能主动攻击，并没有播放缴械动画
    }
}
