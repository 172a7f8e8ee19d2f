/*
 * Static front for app-level actions: installing a file, opening a URL, launching or checking an
 * app by bundle id, reading the auto-rotation setting and setting clipboard text. Every call goes
 * through Implement.
 */
using UnityEngine;

namespace Blaze.Utilities
{
    public static class AppUtility
    {
        public static IAppUtility Implement
        {
            get
            {
                // Each read of Implement builds a new AndroidImplement and stores it in
                // mImplement.
                mImplement = new AppImplements.AndroidImplement();

                return mImplement;
            }
        }

        public static void Install(string file)
        {
            Implement.Install(file);
        }

        /// <summary>
        /// 系统自动横竖屏是否打开
        /// </summary>
        /// <returns></returns>
        public static bool IsAutoRotationOn()
        {
            return Implement.IsAutoRotationOn();
        }

        public static bool IsInstalled(string bundleId)
        {
            return Implement.IsInstalled(bundleId);
        }

        public static void OpenUrl(string url)
        {
            Implement.OpenUrl(url);
        }

        public static void Start(string bundleId)
        {
            Implement.Start(bundleId);
        }

        public static void SetClipboardText(string content)
        {
            // Null or empty text returns without touching the clipboard.
            if (string.IsNullOrEmpty(content))
            {
                return;
            }

            Implement.SetClipboardText(content);
        }

        private static IAppUtility mImplement;
    }
}
