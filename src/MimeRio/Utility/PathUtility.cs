/*
 * Static shortcuts to Unity's game data folder and its per-device writable folder, read from
 * Application on each access.
 */
using UnityEngine;

namespace MimeRio.Utility
{
    public static class PathUtility
    {
        public static string AssetsPath { get { return Application.dataPath; } }

        public static string PersistentPath { get { return Application.persistentDataPath; } }
    }
}
