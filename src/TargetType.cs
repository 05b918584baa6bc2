// Task target types (TaskNode.TargetType1) of the soul task view; SoulTask2 tasks reroll without paying.
public enum TargetType
{
    SoulTask2 = 2
}
