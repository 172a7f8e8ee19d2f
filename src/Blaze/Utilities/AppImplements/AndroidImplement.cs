/*
 * Implements the app utility interface on Android by forwarding each call to a static method of a
 * Java plugin class through JNI, except auto-rotation, which reads a system setting.
 */
using UnityEngine;
namespace Blaze.Utilities.AppImplements {
    public class AndroidImplement : IAppUtility {
        /// <summary>
        /// The Java class handle is created once per instance and reused by every call.
        /// </summary>
        readonly AndroidJavaClass mAppUtility = new AndroidJavaClass("com.blaze.unityplugin.AppUtility");
        public string GetClipboardText () => mAppUtility.CallStatic<string>("getClipboardText");

        public void Install (string filePath) => mAppUtility.CallStatic("install", filePath);

        public bool IsAutoRotationOn () {
            using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                var activity = player.GetStatic<AndroidJavaObject>("currentActivity");
                var settingsGlobal = new AndroidJavaClass("android.provider.Settings$System");
                var contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
                // Reads the accelerometer_rotation entry of Settings.System through the current
                // activity's content resolver; the value 1 means auto-rotation is on.
                return settingsGlobal.CallStatic<int>("getInt", contentResolver, "accelerometer_rotation") == 1;
            }
        }

        public bool IsInstalled (string bundleId) {
            return mAppUtility.CallStatic<bool>("isAppInstalled", bundleId);
        }

        public void OpenUrl (string url) => mAppUtility.CallStatic("openUrl", url);

        public void SetClipboardText (string text) => mAppUtility.CallStatic("setClipboardText", text);

        public void Start (string bundleId) => mAppUtility.CallStatic("startActivity", bundleId);
    }
}
