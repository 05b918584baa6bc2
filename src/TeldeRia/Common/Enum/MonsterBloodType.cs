using System;

namespace TeldeRia.Common.Enum
{
    public enum MonsterBloodType
    {
        /// <summary>
        /// None is 0. Boss is 7, the last family.
        /// </summary>
        None = 0,
        /// <summary>
        /// 亡灵系
        /// </summary>
        Wight = 1,
        /// <summary>
        /// 巨兽系
        /// </summary>
        Beast = 2,
        /// <summary>
        /// 魔族系
        /// </summary>
        Devil = 3,
        /// <summary>
        /// 人型系
        /// </summary>
        Human = 4,
        /// <summary>
        /// 天材地宝
        /// </summary>
        Element = 5,
        /// <summary>
        /// 变异系
        /// </summary>
        Variation = 6,
        /// <summary>
        /// BOSS
        /// </summary>
        Boss = 7,

    }
}
