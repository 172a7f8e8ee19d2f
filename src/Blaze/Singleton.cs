/*
 * Get<T> resolves one MonoBehaviour per type in three steps. It first looks for a cached entry in
 * mInstances, then for any object of that type already in the scene, and only then builds a new
 * one through create from the type's attribute. Every result is written back to the cache, so
 * later calls skip the scene search until that object is destroyed. GetOrAddComponent lets create
 * reuse a component that an instantiated prefab already carries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Blaze
{
    /// <summary>
    /// One MonoBehaviour per type, created on first Get as its [Singleton] attribute says: placed at
    /// the Hierarchy path (else under Root), built from PrefabPath when given, and kept across scene
    /// loads when DontDestroyOnLoad.
    /// </summary>
    public static class Singleton
    {
        private static readonly Dictionary<Type, MonoBehaviour> mInstances = new Dictionary<Type, MonoBehaviour>();
        private static GameObject mRoot;

        /// <summary>
        /// The persistent object the singletons without a Hierarchy path live under.
        /// </summary>
        public static GameObject Root
        {
            get
            {
                // Unity's overloaded == treats a destroyed object as null, so a Root lost this way
                // is built again here.
                if (mRoot == null)
                {
                    mRoot = new GameObject("Singletons");
                    UnityEngine.Object.DontDestroyOnLoad(mRoot);
                }
                return mRoot;
            }
        }

        public static T Get<T>() where T : MonoBehaviour
        {
            MonoBehaviour instance;
            // The instance != null test also uses Unity's ==, so an entry whose object was
            // destroyed falls through and is replaced by a scene search or a new object.
            if (mInstances.TryGetValue(typeof(T), out instance) && instance != null)
            {
                return (T)instance;
            }
            var found = UnityEngine.Object.FindObjectOfType<T>();
            if (found == null)
            {
                found = create<T>();
            }
            mInstances[typeof(T)] = found;
            return found;
        }

        private static T create<T>() where T : MonoBehaviour
        {
            // A type without the attribute gets a default-constructed one, so create still runs.
            var attribute = (SingletonAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(SingletonAttribute)) ?? new SingletonAttribute();
            GameObject go = null;
            if (!string.IsNullOrEmpty(attribute.PrefabPath))
            {
                var prefab = Resources.Load<GameObject>(attribute.PrefabPath);
                if (prefab != null)
                {
                    go = UnityEngine.Object.Instantiate(prefab);
                    go.name = typeof(T).Name;
                }
            }
            // Reached with no PrefabPath or when Resources.Load finds nothing, so a missing prefab
            // yields an empty object named after the type.
            if (go == null)
            {
                go = new GameObject(typeof(T).Name);
            }
            if (!string.IsNullOrEmpty(attribute.Hierarchy))
            {
                go.transform.SetParent(Hierarchy.Get(attribute.Hierarchy), false);
            }
            else if (attribute.DontDestroyOnLoad)
            {
                go.transform.SetParent(Root.transform, false);
            }
            if (attribute.DontDestroyOnLoad)
            {
                // Applied to the top of the hierarchy, because Unity's DontDestroyOnLoad takes
                // effect on root objects; the whole tree above the new object persists.
                UnityEngine.Object.DontDestroyOnLoad(go.transform.root.gameObject);
            }
            return go.GetOrAddComponent<T>();
        }
    }

    public static class GameObjectExtension
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }
    }
}
