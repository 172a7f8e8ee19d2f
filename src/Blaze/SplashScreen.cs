/*
 * Shows a splash scene that is loaded additively. Initialize loads it and, one frame later, stores
 * the scene's SplashScreen component as Instance. Callers poll IsSkippable and call Dispose to
 * unload the scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Blaze
{
    /// <summary>
    /// 启动屏
    /// </summary>
    public class SplashScreen : MonoBehaviour
    {
        public float Duration;

        public static SplashScreen Instance { get; private set; }

        public bool IsSkippable
        {
            // Example: with Duration 2 and Start at Time.time 5, it becomes skippable after 7 s,
            // or at once after MarkAsSkippable.
            get { return mIsMarkedSkippable || Time.time - mBeginTime > Duration; }
        }

        public static void Initialize()
        {
            CoroutineManager.StartNew(init());
        }

        public void Dispose()
        {
            SceneManager.UnloadSceneAsync(mScene);
            Instance = null;
        }

        public void MarkAsSkippable()
        {
            mIsMarkedSkippable = true;
        }

        protected void Start()
        {
            mBeginTime = Time.time;
        }

        private static IEnumerator init()
        {
            SceneManager.LoadScene(SceneName, LoadSceneMode.Additive);
            // LoadScene finishes on the next frame, so the scene and its component can only be
            // found after this yield.
            yield return null;
            var scene = SceneManager.GetSceneByName(SceneName);
            Instance = FindObjectOfType<SplashScreen>();
            Instance.mScene = scene;
        }

        private float mBeginTime;
        private bool mIsMarkedSkippable;
        private Scene mScene;

        public const string SceneName = "SplashScreen";
    }
}
