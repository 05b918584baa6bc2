/*
 * Opens the task view, optionally carrying main and sub toggle tags, which stay null with the
 * parameterless constructor.
 */
using UIFramework;

public class TaskViewContext : BaseContext
{
    public string m_MainToggleTag;
    public string m_SubToggleTag;
    public TaskViewContext()
        : base(UIType.TaskView)
    {

    }

    public TaskViewContext(string type1, string type2)
        : base(UIType.TaskView)
    {
        m_MainToggleTag = type1;
        m_SubToggleTag = type2;
    }
}
