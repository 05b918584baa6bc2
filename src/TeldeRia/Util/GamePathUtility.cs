using System.IO;
using UnityEngine;

namespace TeldeRia.Util
{
    public static class GamePathUtility
    {
        // The resources of this build keep their plain names: the confused form is the lowercase path.
        public static void ConfuseString(ref string path)
        {
            if (path != null)
            {
                path = path.ToLowerInvariant();
            }
        }

        // Turns a confused path back into the plain one; plain paths stay as they are.
        public static void ConfuseBackString(ref string path)
        {
        }

        // "a/b/Name.unity3d" gives "Name".
        public static string GetAssetName(string resName)
        {
            return Path.GetFileNameWithoutExtension(resName);
        }

        public static string GetOnlyFileName(string path)
        {
            return string.IsNullOrEmpty(path) ? path : Path.GetFileNameWithoutExtension(path);
        }

        // The file name with its extension.
        public static string GetOnlyFileName1(string path)
        {
            return string.IsNullOrEmpty(path) ? path : Path.GetFileName(path);
        }

        public static string GetPersistentPath(string path, bool useConfuseString = true)
        {
            if (useConfuseString)
            {
                ConfuseString(ref path);
            }
            return Application.persistentDataPath + "/" + path;
        }

        public static string GetWWWPath(string path)
        {
            return "file://" + path;
        }

        public static string FileSteamingAssetsPath(string path)
        {
            return Application.streamingAssetsPath + "/" + path;
        }
    }
}
