// Stand-in for the UnityEngine.UI layout types (Unity UI, not available here): GridLayoutGroup, LayoutElement, LayoutUtility and CanvasScaler hold their values; no layout pass runs.
namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float preferredHeight { get; }
    }

    public abstract partial class LayoutGroup : EventSystems.UIBehaviour
    {
    }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public partial class LayoutElement : EventSystems.UIBehaviour, ILayoutElement
    {
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
    }

    public static partial class LayoutUtility
    {
        /// <summary>
        /// The largest preferred height among the object's layout elements; without one (or when
        /// none sets it) the rect's own height.
        /// </summary>
        public static float GetPreferredHeight(RectTransform rect)
        {
            float best = -1;
            foreach (var e in rect.GetComponents<ILayoutElement>())
            {
                if (e is Behaviour b && !b.isActiveAndEnabled)
                {
                    continue;
                }
                best = Mathf.Max(best, e.preferredHeight);
            }
            if (best < 0)
            {
                best = rect.rect.height;
            }
            return best;
        }
    }

    [RequireComponent(typeof(Canvas))]
    public partial class CanvasScaler : EventSystems.UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public ScaleMode uiScaleMode { get; set; } = ScaleMode.ConstantPixelSize;
        public float scaleFactor { get; set; } = 1;
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    /// <summary>Takes the clippables it masks in and out (no clipping is done).</summary>
    public partial class RectMask2D : EventSystems.UIBehaviour
    {
        public void AddClippable(IClippable clippable)
        {
        }

        public void RemoveClippable(IClippable clippable)
        {
        }
    }
}
