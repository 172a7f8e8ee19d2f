// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine, not available here): scenes load on the next frame; a host fills a scene's content from sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = -1;
        private const string FirstSceneName = "Main";

        private static readonly Dictionary<int, string> sLoaded = new Dictionary<int, string> { { 1, FirstSceneName } };
        private static readonly List<(string, LoadSceneMode, AsyncOperation)> sPending = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static int sNextHandle = 2;
        private static int sActive = 1;
        private static int sCreating;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>New GameObjects go to the scene being loaded (while sceneLoaded runs), else to the active scene.</summary>
        internal static int CreatingSceneHandle
        {
            get { return sCreating != 0 ? sCreating : sActive; }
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
            sPending.Add((sceneName, mode, new AsyncOperation()));
        }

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
                sceneUnloaded?.Invoke(scene);
                op.SetDone();
            });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        internal static void ProcessLoads()
        {
            var pending = sPending.ToArray();
            sPending.Clear();
            foreach (var (sceneName, mode, op) in pending)
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var go in GameObject.All.ToArray())
                    {
                        if (go && go.transform.parent == null && go.mScene != DontDestroyOnLoadHandle)
                            go.DestroyNow();
                    }
                    foreach (var handle in sLoaded.Keys.ToArray())
                    {
                        sLoaded.Remove(handle);
                        sceneUnloaded?.Invoke(GetByHandle(handle));
                    }
                }
                var scene = GetByHandle(sNextHandle++);
                sLoaded[scene.handle] = sceneName;
                if (mode == LoadSceneMode.Single)
                    sActive = scene.handle;
                sCreating = scene.handle;
                try
                {
                    sceneLoaded?.Invoke(scene, mode);
                }
                finally
                {
                    sCreating = 0;
                }
                op.SetDone();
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
