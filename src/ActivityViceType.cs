// An activity's secondary type (its Type2 values); All, 0, matches every activity.
public enum ActivityViceType
{
    All = 0
}
