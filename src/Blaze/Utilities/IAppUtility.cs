#if UNITY_5_6_OR_NEWER
using UnityEngine;
#endif

namespace Blaze.Utilities
{
    public interface IAppUtility
    {
        /// <summary>
        /// Open a url in a browser.
        /// </summary>
        /// <param name="url">Url to open.</param>
        void OpenUrl( string url );

        /// <summary>
        /// Set clipboard string.
        /// </summary>
        /// <param name="text"></param>
        void SetClipboardText( string text );

        /// <summary>
        /// Get string in clipboard.
        /// </summary>
        /// <returns></returns>
        string GetClipboardText();
        
        /// <summary>
        /// Check the application can be found by system.
        /// </summary>
        /// <param name="bundleId">For PC, means the process name</param>
        /// <returns></returns>
        bool IsInstalled( string bundleId );

        /// <summary>
        /// Start the application
        /// </summary>
        /// <param name="bundleId"></param>
        void Start( string bundleId );

        void Install( string filePath );

        bool IsAutoRotationOn();
    }
}
