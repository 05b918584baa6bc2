// The task mark over an NPC's head (NPCInfoDisplay.TaskState).
public enum UIOverHeadTaskState
{
    TS_NULL = 0,
    TS_DOING = 2,
    TS_COMPLETE = 3,
    TS_CANRECV = 4
}
