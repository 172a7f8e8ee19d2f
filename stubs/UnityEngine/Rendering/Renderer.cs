// Stand-in for UnityEngine.Renderer and its kinds, MeshFilter and Mesh (Unity engine, not available here): materials, colours and bounds held as values.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        private Material mSharedMaterial;
        private Material mInstance;

        public bool enabled { get; set; } = true;

        /// <summary>Stand-in only: the world bounds the host gives the renderer.</summary>
        public Bounds bounds { get; set; }

        public Material sharedMaterial
        {
            get { return mSharedMaterial; }
            set
            {
                mSharedMaterial = value;
                mInstance = null;
            }
        }

        /// <summary>
        /// The renderer's own copy of the shared material, made on first read; setting it makes the
        /// given material the one in use.
        /// </summary>
        public Material material
        {
            get
            {
                if (mInstance == null && mSharedMaterial != null)
                {
                    mInstance = new Material(mSharedMaterial);
                    mInstance.name = mSharedMaterial.name + " (Instance)";
                    mSharedMaterial = mInstance;
                }
                return mSharedMaterial;
            }
            set
            {
                mSharedMaterial = value;
                mInstance = value;
            }
        }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public partial class Mesh : Object
    {
    }
}
