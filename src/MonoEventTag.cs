// Names of the logic events that views subscribe to through MonoEventManager.
public static class MonoEventTag
{
    public const string UpdataServerList = "UpdataServerList";
}
