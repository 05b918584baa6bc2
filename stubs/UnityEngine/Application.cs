// Stand-in for the Unity engine: the running player, answering as a desktop player; paths come from StandInPlayer.Setup.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public enum SystemLanguage { Chinese = 6, English = 10, Korean = 23, Thai = 36, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

        internal static string data, persistent;

        public static event LogCallback logMessageReceived;
        public static event LowMemoryCallback lowMemory { add { } remove { } }  // a desktop player is never told to free memory
        internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
        internal static void ClearEvents() { logMessageReceived = null; }

        // False only while the editor builds an asset (the config tables' editor pass); a player is playing.
        public static bool isPlaying { get; set; } = true;
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath { get { return data ?? (data = DefaultDataPath()); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            // This is a "persistent" folder under the working directory, created on every read,
            // not Unity's per-user folder named after the company and product.
            get { if (persistent == null) persistent = Path.Combine(Directory.GetCurrentDirectory(), "persistent"); Directory.CreateDirectory(persistent); return persistent; }
        }
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture.Name;
                // Only Chinese, Korean and Thai are told apart and any other culture answers
                // English, where Unity reports that language.
                if (c.StartsWith("zh")) return c.Contains("TW") || c.Contains("HK") || c.Contains("Hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return c.StartsWith("ko") ? SystemLanguage.Korean : c.StartsWith("th") ? SystemLanguage.Thai : SystemLanguage.English;
            }
        }

        // The first folder up from the working directory, else from the program's own, that holds data/ beside src/.
        static string DefaultDataPath()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "data")) && Directory.Exists(Path.Combine(d.FullName, "src"))) return Path.Combine(d.FullName, "data");
            return Directory.GetCurrentDirectory();
        }

        // The start reads StandInPlayer.QuitRequested and stops its frame loop.
        public static void Quit() { StandInPlayer.QuitRequested = true; }
        /// <summary>
        /// The URL is only logged, where Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static bool HasUserAuthorization(UserAuthorization mode) { return true; }
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation(); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
    }
}
