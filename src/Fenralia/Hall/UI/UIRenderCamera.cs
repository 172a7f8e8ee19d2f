/*
 * Assigns a Canvas's worldCamera during Awake, OnEnable or Start, whichever setupMode selects, and
 * also runs in edit mode. An empty Custom uses the shared default camera; otherwise Custom is
 * looked up as a GameObject path.
 */
using UnityEngine;

namespace Fenralia.Hall.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Canvas))]
    [DisallowMultipleComponent]
    public class UIRenderCamera : MonoBehaviour
    {
        public enum SetupMode
        {
            OnAwake,
            OnEnable,
            OnStart
        }

        [Tooltip("使用自定义Camera，填入GameObject的全路径")]

        public string Custom;
        [Tooltip("初始化摄像机的时机")]
        public SetupMode setupMode = SetupMode.OnStart;
        /// <summary>
        /// Static, so all instances share one lookup. It is searched again whenever the cached
        /// camera is null or destroyed.
        /// </summary>
        private static Camera mDefault;

        protected Camera Default
        {
            get
            {
                if (mDefault == null)
                {
                    var go = GameObject.Find("Global/Main UI Camera");
                    if (go!=null)
                    {
                        mDefault = go.GetComponent<Camera>();

                    }

                }
                return mDefault;
            }
        }

        private void Awake()
        {
            if (setupMode == SetupMode.OnAwake)
            {
                setup();
            }
        }

        private void OnEnable()
        {
            if (setupMode == SetupMode.OnEnable)
            {
                setup();
            }
        }

        private void setup()
        {
            var canvas = GetComponent<Canvas>();
            
            if (string.IsNullOrEmpty(Custom))
            {
                canvas.worldCamera = Default;
                return;
            }

            var render = GameObject.Find(Custom);

            // If the path matches nothing, worldCamera keeps its previous value.
            if (render != null)
            {
                canvas.worldCamera = render.GetComponent<Camera>();
            }
        }

        private void Start()
        {
            if (setupMode == SetupMode.OnStart)
            {
                setup();
            }
        }
    }
}
