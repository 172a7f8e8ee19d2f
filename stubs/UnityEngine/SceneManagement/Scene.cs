// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine, not available here): a handle to a loaded scene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        internal int mHandle;

        public int handle
        {
            get { return mHandle; }
        }

        public string name
        {
            get { return SceneManager.NameOf(mHandle); }
        }

        /// <summary>
        /// A handle of a scene that is not loaded gives an empty array here, unlike Unity, which
        /// throws ArgumentException.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var h = mHandle;
            return GameObject.All.Where(go => go && go.transform.parent == null && go.mScene == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.mHandle == b.mHandle; }
        public static bool operator !=(Scene a, Scene b) { return a.mHandle != b.mHandle; }
        public override bool Equals(object other) { return other is Scene s && s.mHandle == mHandle; }
        public override int GetHashCode() { return mHandle; }
    }
}
