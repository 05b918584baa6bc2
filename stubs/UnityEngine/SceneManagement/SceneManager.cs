// Stand-in for the Unity engine: scenes, built by what the start registered for each name (StandInPlayer.RegisterScene).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal Scene(int handle, string name, int buildIndex) { this.handle = handle; this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public bool isLoaded { get { var h = handle; return SceneManager.loaded.Any(s => s.handle == h); } }
        public bool IsValid() { return handle != 0; }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        static int nextHandle;
        static Scene active, building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static void Reset()
        {
            loaded.Clear();
            active = new Scene(++nextHandle, "", -1);
            loaded.Add(active);
            building = default;
            sceneLoaded = null; activeSceneChanged = null;
        }

        public static Scene GetActiveScene() { if (!active.IsValid()) Reset(); return active; }
        // Objects made while a scene is being built belong to it.
        internal static Scene SceneForNewObject() { return building.IsValid() ? building : GetActiveScene(); }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneBuildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // An index outside the registered list is turned into its number as a scene name and
            // loaded through the name path, so it ends as an empty scene; Unity instead logs an
            // error and loads nothing.
            return LoadSceneAsync(sceneBuildIndex >= 0 && sceneBuildIndex < registered.Count ? registered[sceneBuildIndex].Key : sceneBuildIndex.ToString(), mode);
        }
        // Loads in the frame loop, the frame after the call. A name nothing registered loads as an empty scene.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return new AsyncOperation { finish = () => Load(sceneName, mode) };
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            int index = registered.FindIndex(r => r.Key == sceneName || r.Key.EndsWith("/" + sceneName));
            var scene = new Scene(++nextHandle, sceneName, index);
            var old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in Engine.Roots().Where(g => !g.keptOnLoad).ToArray()) root.DestroyNow();
                loaded.Clear();
            }
            loaded.Add(scene);
            building = scene;
            try { if (index >= 0) registered[index].Value?.Invoke(); }
            finally { building = default; }
            if (mode == LoadSceneMode.Single) active = scene;
            sceneLoaded?.Invoke(scene, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
        }
    }
}
