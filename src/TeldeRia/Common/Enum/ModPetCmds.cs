using System;

namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// The values are explicit, 0 to 5, and are used as pet command codes.
    /// </summary>
    public enum ModPetCmds
    {
        /// <summary>
        /// 改名
        /// </summary>
        Rename = 0,
        /// <summary>
        /// 释放
        /// </summary>
        Remove = 1,
        /// <summary>
        /// 喂养
        /// </summary>
        Feed = 2,
        /// <summary>
        /// 再生
        /// </summary>
        Realive = 3,
        /// <summary>
        /// 升级
        /// </summary>
        UpLevel = 4,
        /// <summary>
        /// 取回仓库
        /// </summary>
        GetThing = 5
    }
}
