// The chat channels; All is the combined view.
public enum ChatChannelIndexes
{
    Null = -1,
    All = 0,
    World,
    Team,
    Faction,
    Private,
    System,
    Battle,
}
