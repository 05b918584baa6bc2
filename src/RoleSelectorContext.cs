/*
 * Builds the role selector UI context, and when no role creation manager exists yet it shows
 * loading text and sets the loading bar to 5 percent.
 */
using UIFramework;
using TeldeRia.Common.Data;

public class RoleSelectorContext : BaseContext
{
    public RoleSelectorContext() : base(UIType.RoleSelector)
    {
        if (null == RoleCreateManager.mInstance)
        {
            LoadingGameView.SetText(GameGlobal.GetLang("正在加载场景资源, 请稍候..."), "-1", 0);
            LoadingGameView.SetPercent(5.0f, 0);
        }
    }
}
