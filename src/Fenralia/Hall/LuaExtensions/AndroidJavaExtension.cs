/*
 * Non-generic wrappers around the generic AndroidJavaClass and AndroidJavaObject accessors. Each
 * one fixes the return type to AndroidJavaObject or bool, so callers can read fields or call Java
 * methods without supplying type arguments.
 */
using UnityEngine;

namespace Fenralia.Hall.LuaExtensions
{
    public static class AndroidJavaExtension
    {
        public static AndroidJavaObject GetStaticObjectField(this AndroidJavaClass javaClass, string fieldName)
        {
            return javaClass.GetStatic<AndroidJavaObject>(fieldName);
        }

        public static bool CallForBoolean(this AndroidJavaClass javaClass, string methodName, params object[] args)
        {
            return javaClass.CallStatic<bool>(methodName, args);
        }

        public static AndroidJavaObject CallForObject(this AndroidJavaObject obj, string methodName,
            params object[] args)
        {
            return obj.Call<AndroidJavaObject>(methodName, args);
        }

        public static AndroidJavaObject GetObjectField(this AndroidJavaObject obj, string fieldName)
        {
            return obj.Get<AndroidJavaObject>(fieldName);
        }

        /// <summary>
        /// Reads a static field of the object's Java class through the object itself rather than
        /// through an AndroidJavaClass.
        /// </summary>
        public static AndroidJavaObject GetStaticObjectField(this AndroidJavaObject obj, string fieldName)
        {
            return obj.GetStatic<AndroidJavaObject>(fieldName);
        }
    }
}
