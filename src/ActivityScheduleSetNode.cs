using System;

/// <summary>
/// One activity of the reminder settings: what the settings list shows, its level, and whether it is reminded by default (Remind).
/// </summary>
[Serializable]
public class ActivityScheduleSetNode
{
    public int NO;
    public string Name;
    public string Cycle;
    public string Time;
    public string Person;
    public int Minlevel;
    public int Remind;
}
