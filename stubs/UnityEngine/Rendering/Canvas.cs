// Stand-in for UnityEngine.Canvas, CanvasGroup and CanvasRenderer (Unity engine, not available here): canvas settings held as values.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public float scaleFactor { get; set; } = 1f;

        /// <summary>True when no enabled Canvas sits above this one.</summary>
        public bool isRootCanvas
        {
            get { return rootCanvas == this; }
        }

        /// <summary>The topmost Canvas among this one and its parents.</summary>
        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                var t = transform.parent;
                while (t != null)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                    t = t.parent;
                }
                return root;
            }
        }
    }

    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public partial class CanvasRenderer : Component
    {
        private Color mColor = Color.white;

        public bool cull { get; set; }

        public void SetColor(Color color)
        {
            mColor = color;
        }

        public Color GetColor()
        {
            return mColor;
        }

        public void SetAlpha(float alpha)
        {
            mColor.a = alpha;
        }

        public float GetAlpha()
        {
            return mColor.a;
        }
    }
}
