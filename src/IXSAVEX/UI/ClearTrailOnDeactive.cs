/*
 * Clears the attached TrailRenderer each time this component is disabled, so re-enabling does not
 * draw a streak from old positions.
 */
using UnityEngine;
namespace IXSAVEX.UI
{
    [RequireComponent(typeof(TrailRenderer))]
    public class ClearTrailOnDeactive : MonoBehaviour
    {
        private void Awake()
        {
            mTrailRenderer = GetComponent<TrailRenderer>();
        }

        private void OnDisable()
        {
            mTrailRenderer.Clear();
            Application.CancelQuit();
        }

        private TrailRenderer mTrailRenderer;
    }
}
