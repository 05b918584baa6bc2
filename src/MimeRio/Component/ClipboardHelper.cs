/*
 * Exposes the system clipboard as one static string property that reads and writes Unity's
 * GUIUtility.systemCopyBuffer.
 */
using UnityEngine;

namespace MimeRio.Component
{

    public class ClipboardHelper
    {
        /// <summary>
        /// 兼容多系统
        /// </summary>
        public static string ClipBoard
        {
            get
            {
                return GUIUtility.systemCopyBuffer;
            }
            set
            {
                GUIUtility.systemCopyBuffer = value;
            }
        }
    }
}
