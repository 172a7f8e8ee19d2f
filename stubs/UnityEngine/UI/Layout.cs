// Stand-in for the UnityEngine.UI layout types (Unity UI, not available here): GridLayoutGroup, LayoutElement, LayoutUtility and CanvasScaler hold their values; no layout pass runs.
namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float preferredWidth { get; }
        float preferredHeight { get; }
    }

    public abstract partial class LayoutGroup : EventSystems.UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public partial class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal
        {
            get { return left + right; }
        }
        public int vertical
        {
            get { return top + bottom; }
        }
    }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public enum Corner
        {
            UpperLeft,
            UpperRight,
            LowerLeft,
            LowerRight
        }

        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public partial class LayoutElement : EventSystems.UIBehaviour, ILayoutElement
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1;
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1;
        public float flexibleHeight { get; set; } = -1;
    }

    public static partial class LayoutUtility
    {
        /// <summary>
        /// The largest preferred height among the object's layout elements; without one (or when
        /// none sets it) the rect's own height.
        /// </summary>
        public static float GetPreferredHeight(RectTransform rect)
        {
            return GetPreferred(rect, 1);
        }

        public static float GetPreferredWidth(RectTransform rect)
        {
            return GetPreferred(rect, 0);
        }

        private static float GetPreferred(RectTransform rect, int axis)
        {
            float best = -1;
            foreach (var e in rect.GetComponents<ILayoutElement>())
            {
                if (e is Behaviour b && !b.isActiveAndEnabled)
                {
                    continue;
                }
                var v = axis == 0 ? e.preferredWidth : e.preferredHeight;
                best = Mathf.Max(best, v);
            }
            if (best < 0)
            {
                best = axis == 0 ? rect.rect.width : rect.rect.height;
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

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink
        }

        public ScaleMode uiScaleMode { get; set; } = ScaleMode.ConstantPixelSize;
        public float scaleFactor { get; set; } = 1;
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100;
    }

    /// <summary>Keeps the set of clippables it masks (no clipping is drawn).</summary>
    public partial class RectMask2D : EventSystems.UIBehaviour
    {
        private readonly System.Collections.Generic.HashSet<IClippable> mClippables = new System.Collections.Generic.HashSet<IClippable>();

        /// <summary>Stand-in only: the clippables registered now.</summary>
        public System.Collections.Generic.IReadOnlyCollection<IClippable> Clippables
        {
            get { return mClippables; }
        }

        public void AddClippable(IClippable clippable)
        {
            if (clippable != null)
            {
                mClippables.Add(clippable);
            }
        }

        public void RemoveClippable(IClippable clippable)
        {
            if (clippable != null)
            {
                mClippables.Remove(clippable);
            }
        }
    }
}
