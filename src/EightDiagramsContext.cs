using UIFramework;

/// <summary>
/// Opens EightDiagramsView for the task that unlocked it.
/// </summary>
public class EightDiagramsContext : BaseContext
{
    public int taskId;

    public EightDiagramsContext(int taskId) : base(UIType.EightDiagramsView)
    {
        this.taskId = taskId;
    }
}
