// Stand-in for UnityEngine.ScriptableObject (Unity engine, not available here): a data object made by CreateInstance; destroying it sends OnDisable and OnDestroy.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>
        /// An abstract type makes Activator throw here, whereas Unity logs an error and returns
        /// null.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = string.Empty;
            var awake = type.GetMethod("Awake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            awake?.Invoke(so, null);
            var enable = type.GetMethod("OnEnable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            enable?.Invoke(so, null);
            return so;
        }

        internal override void DestroyNow()
        {
            if (mDestroyed)
                return;
            foreach (var message in new[] { "OnDisable", "OnDestroy" })
                GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
            base.DestroyNow();
        }
    }
}
