using System;

namespace TeldeRia.Common
{
    // The result of the words filter: is_dirty 1 when filtered words were found, msg the masked text.
    public class ExecWordsFilterEventArgs : EventArgs
    {
        public int ret;
        public int is_lost;
        public int is_dirty;
        public string msg;
    }
}
