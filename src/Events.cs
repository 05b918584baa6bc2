using System.Reflection;

/// <summary>
/// One registration in SevenEventManager: the event's name, the object and its public method to call.
/// </summary>
public class Events
{
    public string eventname;
    public object obj;
    public MethodInfo method;
}
