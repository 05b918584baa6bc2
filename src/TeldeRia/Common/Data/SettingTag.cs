namespace TeldeRia.Common.Data
{
    /// <summary>
    /// Keys of the role's SettingParmDict (the auto-potion settings): health and mana potions on
    /// (1) or off, the percent below which each is drunk, and the goods id of each potion.
    /// </summary>
    public enum SettingTag
    {
        AutoAddLife = 0,
        AutoAddMagic = 1,
        AutoAddLifeLimitTime = 2,
        AutoAddMagicLimitTime = 3,
        AutoAddLifeGoodID = 4,
        AutoAddMagicGoodID = 5,
    }
}
