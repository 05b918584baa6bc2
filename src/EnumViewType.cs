// Which type list of an activity row ActivityScheduleView.GetTabBtnText names: 1 TypeList1, 2 TypeList2.
public enum EnumViewType
{
    ActivityScheduleView = 2
}
