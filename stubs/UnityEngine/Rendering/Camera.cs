// Stand-in for UnityEngine.Camera (Unity engine, not available here): holds its settings; nothing is drawn.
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

        public float depth { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Does nothing in this stub, while Unity renders the camera's view into its target.
        /// </summary>
        public void Render()
        {
        }
    }
}
