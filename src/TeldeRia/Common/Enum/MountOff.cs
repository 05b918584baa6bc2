namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// 共乘离开原因
    /// </summary>
    public enum MountOff
    {
        /// <summary>
        /// None is 0, for an unknown reason. The others are implicit, 1 to 8.
        /// </summary>
        None,    //未知
        /// <summary>
        /// 攻击共乘玩家
        /// </summary>
        UnderAttackRole,
        /// <summary>
        /// 攻击下坐骑怪物
        /// </summary>
        UnderAttackMonst,
        /// <summary>
        /// 需要下马的限制
        /// </summary>
        SceneLimit,
        /// <summary>
        /// 战斗中
        /// </summary>
        Battle,
        /// <summary>
        /// 死亡
        /// </summary>
        Death,

        /// <summary>
        /// 坐骑过期
        /// </summary>
        Expire,
        /// <summary>
        /// 离线
        /// </summary>
        OffLine,
        /// <summary>
        /// 换坐骑
        /// </summary>
        Change,
    }
}
