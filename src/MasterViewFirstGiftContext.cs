/// <summary>
/// Builds a MasterViewFirstGift context holding the config index in ViewType.Data.
/// </summary>
public class MasterViewFirstGiftContext : UIFramework.BaseContext
{
    public MasterViewFirstGiftContext(int index)
        : base(UIFramework.UIType.MasterViewFirstGift)
    {
        this.ViewType.Data = index;
    }
}
