// Stand-in for UnityEngine.Resources (Unity engine, not available here): the built-in resources, as used by FX.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Resources
    {
        private static readonly Dictionary<string, Object> mBuiltins = new Dictionary<string, Object>();

        /// <summary>The same object per name; a built-in mesh is a unit quad for "Quad.fbx".</summary>
        public static T GetBuiltinResource<T>(string path) where T : Object, new()
        {
            lock (mBuiltins)
            {
                Object o;
                if (!mBuiltins.TryGetValue(typeof(T).Name + "/" + path, out o) || o == null)
                {
                    o = new T();
                    o.name = path;
                    mBuiltins[typeof(T).Name + "/" + path] = o;
                }
                return (T)o;
            }
        }
    }
}
