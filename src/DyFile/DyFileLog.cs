/*
 * Writes diagnostics prefixed with "DyFile>> " to the Unity log only while enable is on, which is
 * off by default.
 */
using UnityEngine;

namespace DyFile
{
    public static class DyFileLog
    {
        public static bool enable = false;

        public static void Log(string s)
        {
            if (enable)
                Debug.Log("DyFile>> " + s);
        }
    }
}
