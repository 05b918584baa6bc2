// The state of an activity in the schedule list (ActivityScheduleListPage.GetActivityItemState).
public enum ActivityState
{
    Available = 0,
    Unstart = 1,
    OutOfDate = 2,
    UsedUp = 3,
    Finished = 4
}
