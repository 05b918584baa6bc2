/*
 * Holds the title and body text for the NPC description popup; the constructor sets neither, so
 * callers assign both fields, and CommonNpcDescView shows them as given.
 */
using UIFramework;

namespace TeldeRia.Client.Module.GUI
{
    public class CommonNpcDescContext : BaseContext
    {

        /// <summary>
        /// 标题
        /// </summary>
        public string m_Tittle;
        /// <summary>
        /// 内容
        /// </summary>
        public string m_Content;
        public CommonNpcDescContext()
            : base(global::UIFramework.UIType.CommonNpcDescView)
        {
        }
    }
}
