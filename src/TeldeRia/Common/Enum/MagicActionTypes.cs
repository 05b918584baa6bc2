using System;

namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// 魔法行为类型
    /// </summary>
    public enum MagicActionTypes
    {
        /// <summary>
        /// None is -1, so PhyAttack is 0 and MgcAttack is 1.
        /// </summary>
        None = -1,
        /// <summary>
        /// 物理攻击
        /// </summary>
        PhyAttack,
        /// <summary>
        /// 法术攻击
        /// </summary>
        MgcAttack,
    }
}
