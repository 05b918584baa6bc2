namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// Monster table type codes of the monsters that fight; Combat is the ordinary monster code
    /// (NpcTypeEnum.Normal), the others follow it.
    /// </summary>
    public enum MonsterType
    {
        Combat = 101,
        PassiveCombat = 102,
        WarriorCombat = 103,
        ArcherCombat = 104,
        WallTurret = 105,
        FriendlySummon = 106,
    }
}
