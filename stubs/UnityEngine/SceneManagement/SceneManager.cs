// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine, not available here): scenes load on the next frame (empty; new GameObjects go to the active scene).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = -1;
        private const string FirstSceneName = "Main";

        private static readonly Dictionary<int, string> sLoaded = new Dictionary<int, string> { { 1, FirstSceneName } };
        private static readonly List<(string, LoadSceneMode)> sPending = new List<(string, LoadSceneMode)>();
        private static int sNextHandle = 2;
        private static int sActive = 1;

        /// <summary>New GameObjects go to the active scene.</summary>
        internal static int CreatingSceneHandle
        {
            get { return sActive; }
        }

        internal static string NameOf(int handle)
        {
            if (handle == DontDestroyOnLoadHandle)
                return "DontDestroyOnLoad";
            return sLoaded.TryGetValue(handle, out var n) ? n : null;
        }

        internal static Scene GetByHandle(int handle)
        {
            return new Scene { mHandle = handle };
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var pair in sLoaded)
            {
                if (pair.Value == name)
                    return GetByHandle(pair.Key);
            }
            return default(Scene);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>Loads on the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            sPending.Add((sceneName, mode));
        }

        /// <summary>
        /// This stub also unloads the last loaded scene; if that scene was active, the active
        /// handle becomes 0. Unity refuses to unload the last loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            if (!sLoaded.ContainsKey(scene.handle))
            {
                op.SetDone();
                return op;
            }
            foreach (var go in scene.GetRootGameObjects())
                Object.Destroy(go);
            Player.AtEndOfFrame(() =>
            {
                sLoaded.Remove(scene.handle);
                if (sActive == scene.handle)
                    sActive = sLoaded.Keys.FirstOrDefault();
                op.SetDone();
            });
            return op;
        }

        internal static void ProcessLoads()
        {
            var pending = sPending.ToArray();
            sPending.Clear();
            foreach (var (sceneName, mode) in pending)
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var go in GameObject.All.ToArray())
                    {
                        if (go && go.transform.parent == null && go.mScene != DontDestroyOnLoadHandle)
                            go.DestroyNow();
                    }
                    sLoaded.Clear();
                }
                var scene = GetByHandle(sNextHandle++);
                sLoaded[scene.handle] = sceneName;
                if (mode == LoadSceneMode.Single)
                    sActive = scene.handle;
            }
        }

        internal static void Reset()
        {
            sPending.Clear();
            sLoaded.Clear();
            sLoaded[1] = FirstSceneName;
            sActive = 1;
            sNextHandle = 2;
        }
    }
}
