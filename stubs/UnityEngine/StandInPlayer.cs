// Stand-in for the Unity engine: the engine's entry for the start and the tests (set up, register scenes, run frames).
using System;
using System.IO;

namespace UnityEngine
{
    public static class StandInPlayer
    {
        public static bool QuitRequested { get; internal set; }

        public static void Setup(string dataPath, string persistentDataPath)
        {
            Application.data = dataPath == null ? null : Path.GetFullPath(dataPath);
            Application.persistent = persistentDataPath == null ? null : Path.GetFullPath(persistentDataPath);
            PlayerPrefs.Reload();
        }

        // Scenes are built in this order of registration, which gives their build index.
        public static void RegisterScene(string name, Action build) { SceneManagement.SceneManager.registered.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build)); }

        // A prefab that isn't here is a blank tree: build puts on it the scripts that the prefab holds, as a scene's are registered.
        public static void RegisterPrefab(string name, Action<GameObject> build) { Assets.prefabs[name] = build; }

        // A part of such a prefab that holds none of these scripts: its blank tree adds none on ask, and GetComponent answers null.
        public static void HoldsNone(GameObject part, params Type[] scripts) { part.lacking = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(part.lacking, scripts)); }

        // One frame: Start, Update, invokes, async operations, coroutines, LateUpdate, end-of-frame coroutines, then destroys.
        public static void Frame() { Engine.Frame(); }
        public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Engine.Frame(); }

        // Destroys every object and clears the stand-in's state (for tests).
        public static void Reset()
        {
            Engine.Clear();
            SceneManagement.SceneManager.registered.Clear();
            Assets.prefabs.Clear();
            SceneManagement.SceneManager.Reset();
            Resources.Clear();
            AssetBundle.Clear();
            Application.ClearEvents();
            Time.Reset();
            Input.Reset();
            QuitRequested = false;
        }
    }
}
