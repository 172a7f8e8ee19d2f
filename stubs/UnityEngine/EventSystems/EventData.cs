// Stand-in for UnityEngine.EventSystems event data (Unity UI, not available here): values a pointer event carries.
namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            currentInputModule = null;
            selectedObject = eventSystem != null ? eventSystem.currentSelectedGameObject : null;
        }

        public object currentInputModule { get; set; }
        public GameObject selectedObject { get; set; }
        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public int pointerId { get; set; }
        public int clickCount { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
    }
}
