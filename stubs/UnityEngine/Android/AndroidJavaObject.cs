// Stand-in for UnityEngine.AndroidJavaObject (Unity's JNI bridge): no JVM; each call is recorded (class, method, arguments) and returns the type's default, or for AndroidJavaObject a new recording one named class.method.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Stand-in only: one call that would have reached Java.</summary>
    public partial class AndroidJavaCall
    {
        public string ClassName { get; internal set; }
        public string Method { get; internal set; }
        public object[] Args { get; internal set; }

        public override string ToString()
        {
            return ClassName + "." + Method + "(" + string.Join(", ", Args) + ")";
        }
    }

    public partial class AndroidJavaObject : IDisposable
    {
        private static readonly object mLock = new object();
        private static readonly List<AndroidJavaCall> mCalls = new List<AndroidJavaCall>();

        protected readonly string mClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            mClassName = className;
        }

        /// <summary>Stand-in only: every call recorded so far, oldest first.</summary>
        public static AndroidJavaCall[] Calls
        {
            get { lock (mLock) return mCalls.ToArray(); }
        }

        /// <summary>Stand-in only: forgets the recorded calls.</summary>
        public static void ClearCalls()
        {
            lock (mLock) mCalls.Clear();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            record(methodName, args);
            return result<T>(methodName);
        }

        public T Get<T>(string fieldName)
        {
            record(fieldName, new object[0]);
            return result<T>(fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            record(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            record(methodName, args);
            return result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            record(fieldName, new object[0]);
            return result<T>(fieldName);
        }

        public void Dispose()
        {
        }

        private T result<T>(string method)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(mClassName + "." + method) : default(T);
        }

        private void record(string method, object[] args)
        {
            var call = new AndroidJavaCall { ClassName = mClassName, Method = method, Args = args ?? new object[0] };
            lock (mLock) mCalls.Add(call);
        }
    }
}
