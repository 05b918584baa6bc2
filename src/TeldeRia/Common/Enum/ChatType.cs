using System;

namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// The values are implicit, from 0 to 9. Inserting a member shifts every value after it.
    /// </summary>
    public enum ChatType
    {
        TextOrSymbol,
        Voice,
        RedPackets,
        TeamCallPlayer,
        PlayerRedPacket,		//玩家红包
        FreightHelp,
        SoloAward,
        // The voice recorder's channel buttons (MainUIChatRecord maps them to ChatTypeIndexes).
        World,
        Team,
        Faction,
    }
}
