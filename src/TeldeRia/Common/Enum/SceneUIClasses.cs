namespace TeldeRia.Common.Enum
{
    // The kind of scene a map is, which decides its UI and rules (see GameGlobal.GetMapSceneUIClass).
    public enum SceneUIClasses
    {
        Normal = 0,
        MainCity,
        MainMap,
        NormalCopy,
        SimpleCopy,
        DramaCopy,
        SoulCopy,
        BaoTuCopy,
        TreasrueMap,
        YiTiaoLong,
        GuildSence,
        JingJiChang,
        AncientBattle,
        WorldBoss,
        WorldBossMini,
        FamilyBoss,
        InstanceSence,
        NewBeeFightCopy,
        jail,
    }
}
