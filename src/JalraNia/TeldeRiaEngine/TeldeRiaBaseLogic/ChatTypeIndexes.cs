namespace JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic
{
    // A chat message's channel, as sent to the server.
    public enum ChatTypeIndexes
    {
        Map = 0,
        World = 1,
        Team = 2,
        Faction = 3,
        Private = 4,
        System = 5,
        Battle = 6,
        RedPackRMB = 7
    }
}
