/*
 * Provides the Android side of IAppUtility on top of Blaze's Android implementation. Only the
 * photo, camera and album calls reach native code, as static methods of the Java class
 * com.fenralia.hall.AppUtility. The other members return fixed values (false or an empty string)
 * or do nothing.
 */
using System;
using UnityEngine;

namespace Fenralia.Hall.Utilities.AppImplements
{
    public class AndroidImplement
        : Blaze.Utilities.AppImplements.AndroidImplement
        , IAppUtility
    {
        /// <summary>
        /// 是否安装了微信
        /// </summary>
        public bool IsWeChatInstalled
        {
            get { return false; }
        }

        public string GetMachineCode()
        {
            return string.Empty;
        }

        public string GetOldMachineCode()
        {
            return string.Empty;
        }

        public void PickImage(string json)
        {
        }

        public void RequestPermissions(string json)
        {
        }

        public void StartRecordScreen(string json)
        {
        }

        public void StopRecordScreen(string json)
        {
        }

        public void OpenPhoto()
        {
            mAppUtility.CallStatic("startPhoto");
        }

        public void OpenCamera(string path)
        {
            mAppUtility.CallStatic("startCamera", path);
        }
        
        public Boolean UpdataAlbum(string path)
        {
            // Returns the boolean result of the Java static method UpdateAlbum for the given path.
            return mAppUtility.CallStatic<bool>("UpdateAlbum", path);
        }

        private readonly AndroidJavaClass mAppUtility = new AndroidJavaClass("com.fenralia.hall.AppUtility");
    }
}
