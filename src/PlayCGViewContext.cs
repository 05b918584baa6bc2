using UIFramework;

/// <summary>
/// 播放CG界面的上下文
/// </summary>
public class PlayCGViewContext : BaseContext
{
    /// <summary>
    /// 是否显示跳过按钮
    /// </summary>
    public bool m_IsShowSkipButton;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="isShowSkipButton"></param>
    public PlayCGViewContext(bool isShowSkipButton)
        : base(UIType.PlayCGView)
    {
        // Read by the CG view to decide whether the skip button is shown.
        this.m_IsShowSkipButton = isShowSkipButton;
    }
}
