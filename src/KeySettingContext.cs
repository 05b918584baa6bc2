/*
 * Declares a context that passes UIType.KeySettingView to the BaseContext constructor.
 */
using UIFramework;

public class KeySettingContext : BaseContext
{
    public KeySettingContext() : base(UIType.KeySettingView)
    {
    }
}
