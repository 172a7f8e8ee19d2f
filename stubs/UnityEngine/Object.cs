// Stand-in for UnityEngine.Object (Unity engine, not available here): identity, == null once destroyed, Destroy deferred to the frame's end, Instantiate cloning a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public partial class Object
    {
        private static int sNextId;
        private readonly int mInstanceId = Interlocked.Increment(ref sNextId);
        private string mName;

        internal bool mDestroyed;

        public virtual string name
        {
            // The stored name is still returned after the object is destroyed. Unity throws
            // MissingReferenceException when the name of a destroyed object is read.
            get { return mName; }
            set { mName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = ReferenceEquals(a, null) || a.mDestroyed;
            var bNull = ReferenceEquals(b, null) || b.mDestroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.mDestroyed;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return mInstanceId;
        }

        public override string ToString()
        {
            return (mDestroyed ? "null" : name) + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroys the object at the end of the current frame (or t seconds later).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!obj)
                return;
            Player.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (!obj)
                return;
            // The allowDestroyingAssets argument is ignored here, so any object is destroyed.
            // Unity refuses to destroy an asset unless that argument is true.
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            mDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target is Component c ? c.gameObject : null);
            if (!go)
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.mScene = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return find(type, false).FirstOrDefault();
        }

        // Active objects only, as Unity finds them.
        private static IEnumerable<Object> find(Type type, bool includeInactive)
        {
            foreach (var go in GameObject.All.ToArray())
            {
                if (!go || (!includeInactive && !go.activeInHierarchy))
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (var c in go.ComponentList.ToArray())
                {
                    if (c && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled))
                        yield return c;
                }
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)clone(original);
        }

        private static Object clone(Object original)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // A plain asset (ScriptableObject, Material...): copy its fields.
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var rootClone = cloneGameObject(sourceGo, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component src && !(src is Transform))
                    copyFields(src, pair.Value, map);
            }
            rootClone.name = sourceGo.name + "(Clone)";
            rootClone.activateAfterClone();
            return original is GameObject ? rootClone : map[original];
        }

        private static GameObject cloneGameObject(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform);
            go.mCloning = true;
            go.mActiveSelf = source.activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            go.hideFlags = source.hideFlags;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocalFrom(source.transform);
            foreach (var c in source.ComponentList)
            {
                if (c is Transform || !c)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachCloned(copy);
                if (c is Behaviour b)
                    ((Behaviour)copy).mEnabled = b.mEnabled;
                map[c] = copy;
            }
            for (var i = 0; i < source.transform.childCount; i++)
            {
                var child = cloneGameObject(source.transform.GetChild(i).gameObject, map);
                child.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        // Unity copies the serialized fields (public or [SerializeField]); stand-in types keep all their state.
        private static void copyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (var type = src.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                var standIn = type.Namespace != null && (type.Namespace.StartsWith("UnityEngine") || type.Namespace.StartsWith("TMPro"));
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral)
                        continue;
                    var serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
                    if (!standIn && !serialized)
                        continue;
                    f.SetValue(dst, remap(f.GetValue(src), map));
                }
            }
        }

        private static object remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var c) ? c : o;
            if (value is Array array && !array.GetType().GetElementType().IsPrimitive)
            {
                var copy = (Array)array.Clone();
                for (var i = 0; i < copy.Length; i++)
                    copy.SetValue(remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is Array primitives)
                return primitives.Clone();
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(remap(item, map));
                return copy;
            }
            // Any other value is assigned as it stands. A field holding a plain class instance (or
            // a public Dictionary) therefore ends up shared by the original and the clone. Unity
            // instead serializes [Serializable] class fields, giving the clone its own copy, and
            // does not copy types it cannot serialize at all.
            return value;
        }
    }
}
