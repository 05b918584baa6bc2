using System;
using System.IO;

namespace MimeRio.Utility
{
    public static class FileUtility
    {
        public static string ReadFile(string path)
        {
            return File.ReadAllText(path);
        }

        // Creates the folder when needed; append adds to the end of an existing file.
        public static void WriteFile(string path, string content, bool append)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (append)
            {
                File.AppendAllText(path, content);
            }
            else
            {
                File.WriteAllText(path, content);
            }
        }

        // Whether LogToLocal writes.
        public static bool IsOpenWriteLog;

        // Writes a diagnostic log to persistentDataPath/LogInfo/<name>.log while IsOpenWriteLog is set.
        public static void LogToLocal(string name, string content, bool append)
        {
            if (IsOpenWriteLog)
            {
                WriteFile(PathUtility.PersistentPath + "/LogInfo/" + name + ".log", content + "\n", append);
            }
        }

        public static string GetCurTime(string format = "yyyy-MM-dd HH:mm:ss")
        {
            return DateTime.Now.ToString(format);
        }

        // "Name" gives "Name_20240131_235959".
        public static string GetFileNameWithTime(string name)
        {
            return name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
        }
    }
}
