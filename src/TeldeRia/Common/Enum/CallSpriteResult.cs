using System;

namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// Result codes for the summon call. Success is 0 and every nonzero value is a distinct failure
    /// reason, so existing numbers must not be renumbered.
    /// </summary>
    public enum CallSpriteResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,

        /// <summary>
        /// 参数错误
        /// </summary>
        ErrorParams = 1,

        /// <summary>
        /// 情缘戒指配置有误
        /// </summary>
        ErrorConfig = 2,

        /// <summary>
        /// 等级不够
        /// </summary>
        ErrorLevel = 3,

        /// <summary>
        /// 钻石不够
        /// </summary>
        ZuanShiNotEnough = 4,

        /// <summary>
        /// 背包已满
        /// </summary>
        BagIsFull = 5,

        /// <summary>
        /// 召唤兽背包已满
        /// </summary>
        SpriteBagIsFull = 6,

        /// <summary>
        /// 戒指道具不存在
        /// </summary>
        GoodsNotExist = 7
    }
}
