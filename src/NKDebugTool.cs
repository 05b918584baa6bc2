/*
 * Static wrappers that pass straight to Unity's Debug log. The Format variants build the text with
 * string.Format first, so a bad format string or a missing argument throws FormatException in the
 * caller.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's log front: every call goes to the engine log.
/// </summary>
public static class NKDebugTool
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogFormat(string format, params object[] args)
    {
        Debug.Log(string.Format(format, args));
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    /// <summary>
    /// context lets the console highlight that object when the entry is selected.
    /// </summary>
    public static void LogError(object message, UnityEngine.Object context = null)
    {
        Debug.LogError(message, context);
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
        Debug.LogError(string.Format(format, args));
    }

    public static void LogException(Exception e)
    {
        Debug.LogException(e);
    }
}
