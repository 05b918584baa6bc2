using System;

namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// These are numbers for kinds of hit. Value 0 is a plain attack.
    /// </summary>
    public enum DamageType
    {
        /// <summary>
		/// 默认的,也就是普通攻击
		/// </summary>
		DAMAGETYPE_DEFAULT = 0,
		/// <summary>
		/// 忽略防御攻击
		/// </summary>
		DAMAGETYPE_IGNOREDEFENCE = 1,
		/// <summary>
		/// 双倍攻击
		/// </summary>
		DAMAGETYPE_DOUBLEATTACK = 2,
		/// <summary>
		/// 卓越一击
		/// </summary>
		DAMAGETYPE_EXCELLENCEATTACK = 3,
		/// <summary>
		/// 幸运一击
		/// </summary>
		DAMAGETYPE_LUCKYATTACK = 4,
		/// <summary>
		/// 反弹伤害
		/// </summary>
		DAMAGETYPE_THORNDAMAGE = 5
	}
}
