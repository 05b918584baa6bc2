/*
 * Opens InlayGemView and hands it the given InlayGemData.
 */
using UIFramework;

#region 一键镶嵌
public class InlayGemContext : BaseContext
{
    public InlayGemContext(InlayGemData data) : base(UIType.InlayGemView)
    {
        ViewType.Data = data;
    }
}
#endregion
