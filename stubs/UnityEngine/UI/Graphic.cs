// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity UI, not available here): colour, material and texture values; the mesh is built into a VertexHelper on request, nothing is drawn.
namespace UnityEngine.UI
{
    public interface IClippable
    {
        GameObject gameObject { get; }
        RectTransform rectTransform { get; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract partial class Graphic : EventSystems.UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        protected Material m_Material;
        [SerializeField]
        private bool m_RaycastTarget = true;
        private Canvas mCanvas;

        protected bool useLegacyMeshGeneration { get; set; } = true;

        /// <summary>Stand-in only: how often the vertices, the material and the layout were marked dirty.</summary>
        public int verticesDirtyCount { get; private set; }
        public int materialDirtyCount { get; private set; }
        public int layoutDirtyCount { get; private set; }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                {
                    return;
                }
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public static Material defaultGraphicMaterial { get; set; }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                {
                    return;
                }
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Material materialForRendering
        {
            get { return material; }
        }

        public virtual Texture mainTexture
        {
            get { return null; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        /// <summary>The nearest Canvas on this object or a parent.</summary>
        public Canvas canvas
        {
            get
            {
                if (mCanvas == null)
                {
                    mCanvas = GetComponentInParent<Canvas>();
                }
                return mCanvas;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>(); }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            layoutDirtyCount++;
        }

        public virtual void SetVerticesDirty()
        {
            verticesDirtyCount++;
        }

        public virtual void SetMaterialDirty()
        {
            materialDirtyCount++;
        }

        /// <summary>The rect of this graphic in local space (no pixel snapping in the stand-in).</summary>
        public Rect GetPixelAdjustedRect()
        {
            return rectTransform.rect;
        }

        /// <summary>
        /// Stand-in only: builds the mesh as the canvas would before drawing (OnPopulateMesh, then
        /// the mesh modifiers) and returns it.
        /// </summary>
        public VertexHelper BuildMesh()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var modifier in GetComponents<IMeshModifier>())
            {
                if (!(modifier is Behaviour b) || b.isActiveAndEnabled)
                {
                    modifier.ModifyMesh(vh);
                }
            }
            return vh;
        }

        /// <summary>One quad over the rect in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            var color32 = (Color32)color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector4(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector4(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector4(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector4(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            SetLayoutDirty();
            SetVerticesDirty();
        }
    }

    public abstract partial class MaskableGraphic : Graphic, IClippable
    {
        public bool maskable { get; set; } = true;
    }
}
