using GameEngine;
using GameModule.Map;
using GameModule.ConfigData;
using UnityEngine;
using GameLibrary;
using ScriptRuntime;
using GameEngine.IO;
using GameEngine.Asset;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Network;
using TeldeRia.Client.Entity;
using GameEngine.Network;
using GameEngine.Sound;
using TeldeRia.Common;
using TeldeRia.SkillAI;
using GameModule.Phy;
using GameEngine.Math;
using GameEngine.Pool;
using GameEngine.Utilities;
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
        /// kUnknow is 0, so an unset reason reads as unknown; the later reasons take the implicit
        /// values 1 to 5.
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
