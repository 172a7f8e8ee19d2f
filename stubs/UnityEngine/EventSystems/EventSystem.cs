// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI, not available here): holds the current selection.
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        private static EventSystem mCurrent;
        private GameObject mCurrentSelected;

        /// <summary>
        /// The last enabled EventSystem; the stand-in makes one on a hidden object when none exists.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (mCurrent == null)
                {
                    mCurrent = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return mCurrent;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return mCurrentSelected; }
        }

        public bool alreadySelecting { get; private set; }

        /// <summary>
        /// Sends OnDeselect to the old and OnSelect to the new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting || selected == mCurrentSelected)
            {
                return;
            }
            alreadySelecting = true;
            var data = new BaseEventData(this);
            ExecuteEvents.Execute(mCurrentSelected, data, ExecuteEvents.deselectHandler);
            mCurrentSelected = selected;
            ExecuteEvents.Execute(mCurrentSelected, data, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            mCurrent = this;
        }
    }
}
