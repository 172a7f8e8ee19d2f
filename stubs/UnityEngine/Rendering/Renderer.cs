// Stand-in for UnityEngine.Renderer and its kinds, MeshFilter, Mesh and Light (Unity engine, not available here): materials, colours and bounds held as values.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        private Material mSharedMaterial;
        private Material mInstance;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>Stand-in only: the world bounds the host gives the renderer.</summary>
        public Bounds bounds { get; set; }

        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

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

        public Material[] sharedMaterials
        {
            get { return mSharedMaterial == null ? new Material[0] : new[] { mSharedMaterial }; }
            set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    /// <summary>Positions the trail has left behind; Clear drops them.</summary>
    public partial class TrailRenderer : Renderer
    {
        private readonly List<Vector3> mPositions = new List<Vector3>();

        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;

        public int positionCount
        {
            get { return mPositions.Count; }
        }

        /// <summary>Stand-in only: the trail passes a point.</summary>
        public void AddPosition(Vector3 position)
        {
            mPositions.Add(position);
        }

        public Vector3 GetPosition(int index)
        {
            return mPositions[index];
        }

        public void Clear()
        {
            mPositions.Clear();
        }
    }

    public partial class LineRenderer : Renderer
    {
        private Vector3[] mPositions = new Vector3[0];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get { return mPositions.Length; }
            set { System.Array.Resize(ref mPositions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            mPositions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return mPositions[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            mPositions = (Vector3[])positions.Clone();
        }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
    }

    public enum LightType
    {
        Spot,
        Directional,
        Point,
        Area
    }

    public partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }
}
