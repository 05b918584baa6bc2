using System;

namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// The values are implicit, from 0 to 6. Inserting a member shifts every value after it.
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
    }
}
