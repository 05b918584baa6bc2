/*
 * Checks text locally against the filter word list and reports through the callback, passing the
 * original text plus args carrying a dirty flag and the replaced text.
 */
using TeldeRia.Util;
using UnityEngine;

namespace JalraNia.TeldeRiaBusiness.TeldeRiaLogic
{
    public class WordsFilterManager
    {
        #region 内容过滤服务

        /// <summary>
        /// 屏蔽字过滤服务
        /// </summary>
        /// <param name="content"></param>
        /// <param name="func"></param>
        public static void ExecWordsFilter(string content, TeldeRia.Common.CheckWordsResultEventHandler func)
        {
            // With no callback there is nowhere to report, so no check runs.
            if (func != null)
            {
                int conv = GlobalMethod.IncludeReplaceFilterFileds(content) == true ? 1 : 0;

                string msginfo = content;
                // Text is rewritten only when a filtered word was found.
                if (conv > 0)
                {
                    msginfo = GlobalMethod.ReplaceFilterFileds(content);
                }

                TeldeRia.Common.ExecWordsFilterEventArgs e = new TeldeRia.Common.ExecWordsFilterEventArgs
                {
                    ret = 0,
                    is_lost = 0,
                    is_dirty = conv,
                    msg = msginfo
                };

                func(content, e);
            }
        }

        #endregion
    }
}
