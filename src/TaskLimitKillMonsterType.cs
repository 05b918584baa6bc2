// Operations of the timed kill-monster task message (field 0).
public enum TaskLimitKillMonsterType
{
    UpdateTime = 1
}
