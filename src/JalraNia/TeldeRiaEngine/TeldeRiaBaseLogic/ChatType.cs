namespace JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic
{
    // What a chat message carries, as sent to the server; 0..6 as in TeldeRia.Common.Enum.ChatType.
    public enum ChatType
    {
        TextOrSymbol = 0,
        Voice = 1,
        RedPackets = 2,
        TeamCallPlayer = 3,
        FreightHelp = 5,
        SoloAward = 6,
        PositionInfo,
        TeamWorkCallPlayer,
        RobRedPackets,
        RobRedCommandPackets,
    }
}
