// Stand-in for UnityEngine.Camera (Unity engine, not available here): holds its settings; Render only counts, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        private static readonly List<Camera> mCameras = new List<Camera>();

        public Camera()
        {
            lock (mCameras)
            {
                mCameras.Add(this);
            }
        }

        /// <summary>The enabled cameras of active objects.</summary>
        public static Camera[] allCameras
        {
            get
            {
                var result = new List<Camera>();
                lock (mCameras)
                {
                    mCameras.RemoveAll(c => c == null);
                    foreach (var c in mCameras)
                    {
                        if (c.isActiveAndEnabled)
                        {
                            result.Add(c);
                        }
                    }
                }
                return result.ToArray();
            }
        }

        public static int allCamerasCount
        {
            get { return allCameras.Length; }
        }

        public float depth { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }

        /// <summary>Stand-in only: how often Render was called, and the target of the last call.</summary>
        public int renderCount { get; private set; }
        public RenderTexture lastRenderTarget { get; private set; }

        public void Render()
        {
            renderCount++;
            lastRenderTarget = targetTexture;
        }
    }
}
