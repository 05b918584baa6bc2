/*
 * Context for the help popup; the given object, which the view casts to a string language key, is
 * stored in ViewType.Data.
 */
using UIFramework;

namespace TeldeRia.Client.Module.GUI
{
    public class CommonHelpContent : BaseContext
    {
        public CommonHelpContent(object ContentStr)
            : base(global::UIFramework.UIType.CommonHelpView)
        {
            this.ViewType.Data = ContentStr;
        }
    }

}
