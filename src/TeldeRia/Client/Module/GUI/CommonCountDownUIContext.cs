/*
 * Bundles what the countdown popup needs: a context to push when the player confirms, title and
 * content language keys, and a countdown in seconds, where 0 lets the view fall back to a
 * configured length.
 */
namespace TeldeRia.Client.Module.GUI
{
    public class CommonCountDownArg
    {
        public UIFramework.BaseContext openView;
        public string title;
        public string content;
        public int countDown;
        public CommonCountDownArg(UIFramework.BaseContext b,string title,string content,int countdown = 0)
        {
            this.openView = b;
            this.title = title;
            this.content = content;
            this.countDown = countdown;
        }
    }
    public class CommonCountDownUIContext : UIFramework.BaseContext
    {
        public CommonCountDownArg args;
        public CommonCountDownUIContext(CommonCountDownArg a)
            : base(UIFramework.UIType.CommonCountDownUIView)
        {
            args = a;
        }

    }
}
