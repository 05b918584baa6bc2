/*
 * Wraps a WinOrLose result as ViewType data for ResultView.
 */
using UIFramework;

public class ResultContext : BaseContext
{
    public ResultContext(WinOrLose result)
        : base(UIType.ResultView)
    {
        ViewType.Data = result;
    }
}
