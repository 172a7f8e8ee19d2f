// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity UI, not available here): colour, material and texture values; no mesh is built, nothing is drawn.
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
        private Canvas mCanvas;

        protected bool useLegacyMeshGeneration { get; set; } = true;

        public virtual Color color { get; set; } = Color.white;

        public virtual Material material { get; set; }

        public virtual Texture mainTexture
        {
            get { return null; }
        }

        public virtual bool raycastTarget { get; set; } = true;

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

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
        }

        public virtual void SetLayoutDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        /// <summary>The rect of this graphic in local space (no pixel snapping in the stand-in).</summary>
        public Rect GetPixelAdjustedRect()
        {
            return rectTransform.rect;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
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
    }
}
