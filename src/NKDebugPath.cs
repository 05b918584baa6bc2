/*
 * Extension methods that log msg as an error through NKDebugTool.LogError, prefixed with the
 * object's full hierarchy path.
 */
using System.Text;
using UnityEngine;

internal static class NKDebugPath
{
    public static void DebugAndPath(this GameObject go, string msg)
    {
        setDebugAndPath(go.transform, msg);
    }

    public static void DebugAndPath(this Transform tf, string msg)
    {
        setDebugAndPath(tf, msg);
    }

    public static void DebugAndPath(this Component com, string msg)
    {
        setDebugAndPath(com.transform, msg);
    }

    private static void setDebugAndPath(Transform tf, string msg)
    {
        var sb = new StringBuilder();
        do
        {
            // Prepending the name and then '/' up to the root gives, for example,
            // "path:/Canvas/Panel/Button", followed by a newline and msg.
            sb.Insert(0, tf.name);
            sb.Insert(0, '/');
            tf = tf.parent;
        } while (tf != null);

        sb.Insert(0, "path:");

        sb.Append("\n");
        sb.Append(msg);
        NKDebugTool.LogError(sb.ToString());
    }
}
