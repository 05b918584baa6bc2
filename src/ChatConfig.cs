/// <summary>Which chat channels the main chat box shows (ChatSettingView sets them); all on at the start.</summary>
public class ChatConfig
{
    public bool World = true;
    public bool Guild = true;
    public bool Team = true;
    public bool Current = true;
    public bool System = true;
    public bool Private = true;
    /// <summary>Whether voice messages also show as text.</summary>
    public bool VoiceText = true;
}
