/*
 * Context that tells the UI framework to open the engagement view.
 */
using UIFramework;

/// <summary>
/// 订婚界面的上下文
/// </summary>
public class EngagedViewContext : BaseContext {
  public EngagedViewContext() : base(UIType.EngagedView) {

  }
}
