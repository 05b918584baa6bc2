using System;

/// <summary>
/// 体验券表
/// </summary>
[Serializable]
public class Experience
{
    /// <summary>
    /// 主键
    /// </summary>
    public int ID;

    /// <summary>
    /// 可购买的游戏币数目
    /// </summary>
    public int Money;

    /// <summary>
    /// 金额
    /// </summary>
    public int Price;
}
