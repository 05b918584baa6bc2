namespace TeldeRia.Common.Enum
{ public enum BufferItemTypesNew
{
    //无
    None = 0,

    //低级生命石
    LowLifeRock = 1,
    //中级生命石
    CenterLifeRock = 2,
    //高级生命石
    HighLifeRock = 3,

    //低级法力石
    LowMagicRock = 4,
    //中级法力石
    CenterMagicRock = 5,
    //高级法力石
    HighMagicRock = 6,


    //活力甘露
    PowerWater = 7,
    //捷速甘露
    QuickWater = 8,
    //体魄甘露
    BodyPowerWater = 9,
    //灵智甘露
    SmartWater = 10,


    //致命符
    FatalAttackFu = 11,
    //幸运符
    LuckyAttackFu = 12,
    //加速符
    SpeedUpFu = 13,
    //狂暴符
    CrazyAttackFu = 14,

    //生命符
    LifeFu = 15,
    //法力符
    MagicFu = 16,
    //防御符
    DefenseFu = 17,


    //5级经验符
    Exp5 = 18,
    //10级经验符
    Exp10 = 19,
    //100级经验符
    Exp100 = 20,

    /// <summary>
    /// Max is one past the last buff value, 21 for values 1 to 20, so it can size arrays or bound
    /// loops. New buffs go before it and Max moves up.
    /// </summary>
    Max = 21,
}; }
