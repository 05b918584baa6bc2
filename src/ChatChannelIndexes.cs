// The chat view's channels; All is the combined view. ChatView.SetChannel sets the send mode of its guild tab to 2
// and of its team tab to 3.
public enum ChatChannelIndexes
{
    Null = -1,
    All = 0,
    World,
    Faction,
    Team,
    Private,
    System,
    Battle,
}
