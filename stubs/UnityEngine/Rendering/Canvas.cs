// Stand-in for UnityEngine.Canvas and CanvasGroup (Unity engine, not available here): canvas settings held as values.
namespace UnityEngine
{
    public partial class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }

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
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
