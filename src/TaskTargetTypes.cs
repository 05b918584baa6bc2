// Task target types (a task node's TargetType1): 0 a talk ending at the target NPC, 31 finishing a number of tasks of the class in FallPercent1[0].
public enum TaskTargetTypes
{
    TalkTypeTargetNPCEndTask = 0,
    SpecailFinishTaskINum = 31,
    EnterTeacherQuest
}
