namespace UIFramework
{
    /// <summary>
    /// What a screen is opened with: its UIType and whatever the derived context carries for the
    /// view. The type's context field points at the newest context made for it, which is the one
    /// the framework hands to the view's enter, pause, resume and exit calls.
    /// </summary>
    public class BaseContext
    {
        public UIType ViewType { get; private set; }

        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
            viewType.context = this;
        }
    }
}
