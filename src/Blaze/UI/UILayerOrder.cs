using UnityEngine;

namespace Blaze.UI
{
    /// <summary>
    /// Gives a Canvas its place in the UI layer order. A nested (non-root) canvas overrides the
    /// sorting of its parent canvas; subclasses react to order changes in OnOrderChanged.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class UILayerOrder : MonoBehaviour
    {
        [SerializeField]
        private int mOrder;
        private Canvas mCanvas;

        public bool IsRoot { get; set; }

        public int Order
        {
            get { return mOrder; }
            set
            {
                if (mOrder == value)
                {
                    return;
                }
                mOrder = value;
                OnOrderChanged();
            }
        }

        public Canvas Canvas
        {
            get
            {
                if (mCanvas == null)
                {
                    mCanvas = GetComponent<Canvas>();
                }
                return mCanvas;
            }
        }

        protected virtual void Start()
        {
            apply();
        }

        protected virtual void OnOrderChanged()
        {
            apply();
        }

        private void apply()
        {
            if (!IsRoot)
            {
                Canvas.overrideSorting = true;
            }
            Canvas.sortingOrder = mOrder;
        }
    }
}
