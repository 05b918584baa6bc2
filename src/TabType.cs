// The tabs of the activity schedule list; All, 0, lists every activity.
public enum TabType
{
    All = 0
}
