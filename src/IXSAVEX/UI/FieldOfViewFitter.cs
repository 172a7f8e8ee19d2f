/*
 * Sets the camera's field of view, local position and local Euler angles by blending two presets
 * according to the screen's aspect ratio, once in Awake.
 */
using UnityEngine;
namespace IXSAVEX.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class FieldOfViewFitter : MonoBehaviour
    {
        public float ThinRatio = 1.3333334f;
        public float WideRatio = 2;
        public float ThinFov = 24.4453f;
        public float WideFov = 24.4453f;
        public Vector3 ThinPos = new Vector3(0, 0.194f, -1.365f);
        public Vector3 WidePos = new Vector3(0, 0.886f, -1.296f);
        public Vector3 ThinAngle = new Vector3(40.377f, 0, 0);
        public Vector3 WideAngle = new Vector3(34.081f, 0, 0);


        private Camera mCamera;

        private void Awake()
        {
            mCamera = GetComponent<Camera>();
            update();
        }

        private void update()
        {
            // Maps ThinRatio to 0 and WideRatio to 1, so a 16:9 screen gives (1.778 - 1.333) /
            // 0.667, about 0.667. Mathf.Lerp clamps, so narrower screens get the thin preset and
            // wider ones get the wide preset.
            float ratio = ((float)Screen.width / Screen.height - ThinRatio) / (WideRatio - ThinRatio);

            // The two default fovs are equal, so by default only position and angle change.
            var fov = Mathf.Lerp(ThinFov, WideFov, ratio);

            mCamera.fieldOfView = fov;

            mCamera.transform.localPosition = new Vector3(
                Mathf.Lerp(ThinPos.x, WidePos.x, ratio),
                Mathf.Lerp(ThinPos.y, WidePos.y, ratio),
                Mathf.Lerp(ThinPos.z, WidePos.z, ratio)
                );

            mCamera.transform.localEulerAngles = new Vector3(
                Mathf.Lerp(ThinAngle.x, WideAngle.x, ratio),
                Mathf.Lerp(ThinAngle.y, WideAngle.y, ratio),
                Mathf.Lerp(ThinAngle.z, WideAngle.z, ratio)
                );
        }
    }
}
