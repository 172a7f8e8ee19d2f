// Stand-in for UnityEngine.GameObject (Unity engine, not available here): components, activation, Find by path, messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        /// <summary>Every live GameObject, in creation order.</summary>
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> ComponentList = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mCloning;
        internal int mScene;
        private Transform mTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (var type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                    AddComponent(type);
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            mScene = SceneManager.CreatingSceneHandle;
            mTransform = rect ? new RectTransform() : new Transform();
            mTransform.mGameObject = this;
            ComponentList.Add(mTransform);
            All.Add(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted here. In Unity, setting a tag that is not defined in the Tag
        /// Manager throws.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && !mCloning && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
                return;
            ChangeActivation(() => mActiveSelf = value);
        }

        /// <summary>Runs a change that may alter activeInHierarchy below this object, then sends Awake/OnEnable/OnDisable.</summary>
        internal void ChangeActivation(Action change)
        {
            var before = new List<KeyValuePair<GameObject, bool>>();
            foreach (var go in selfAndDescendants())
                before.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
            change();
            foreach (var pair in before)
            {
                var now = pair.Key.activeInHierarchy;
                if (now == pair.Value)
                    continue;
                foreach (var c in pair.Key.ComponentList.ToArray())
                {
                    if (c is MonoBehaviour mb && mb)
                    {
                        if (now)
                            mb.Activate();
                        else
                            mb.Deactivate();
                    }
                }
            }
        }

        internal IEnumerable<GameObject> selfAndDescendants()
        {
            yield return this;
            foreach (var child in mTransform.Children.ToArray())
            {
                foreach (var go in child.gameObject.selfAndDescendants())
                    yield return go;
            }
        }

        internal void activateAfterClone()
        {
            foreach (var go in selfAndDescendants().ToArray())
                go.mCloning = false;
            foreach (var go in selfAndDescendants().ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (var c in go.ComponentList.ToArray())
                {
                    if (c is MonoBehaviour mb && mb)
                        mb.Activate();
                }
            }
        }

        internal void AttachCloned(Component c)
        {
            c.mGameObject = this;
            ComponentList.Add(c);
            if (c is MonoBehaviour mb)
                Player.Register(mb);
        }

        /// <summary>Swaps the plain Transform for a RectTransform (as adding one does in the editor).</summary>
        private RectTransform becomeRect()
        {
            var old = mTransform;
            var rt = new RectTransform();
            rt.mGameObject = this;
            rt.CopyLocalFrom(old);
            rt.TakeHierarchyFrom(old);
            ComponentList[ComponentList.IndexOf(old)] = rt;
            old.mDestroyed = true;
            mTransform = rt;
            return rt;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
                return mTransform as RectTransform ?? becomeRect();
            if (componentType == typeof(Transform))
                return mTransform;
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
                return null;
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                    AddComponent(require.m_Type0);
            }
            Component.Creating = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            finally
            {
                Component.Creating = null;
            }
            c.mGameObject = this;
            ComponentList.Add(c);
            if (c is MonoBehaviour mb)
            {
                Player.Register(mb);
                if (activeInHierarchy)
                    mb.Activate();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in ComponentList)
            {
                if (type.IsInstanceOfType(c) && c)
                    return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in ComponentList)
            {
                if (c && (c.GetType().Name == type || c.GetType().FullName == type))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return ComponentList.Where(c => c && c is T).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return ComponentList.Where(c => c && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var result = new List<Component>();
            collect(this, type, includeInactive, result);
            return result.ToArray();
        }

        private static void collect(GameObject go, Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            result.AddRange(go.GetComponents(type));
            foreach (var child in go.mTransform.Children.ToArray())
                collect(child.gameObject, type, includeInactive, result);
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var result = new List<Component>();
            for (var t = mTransform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                    result.AddRange(t.gameObject.GetComponents(type));
            }
            return result.ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            return GetComponentsInParent(type, includeInactive).FirstOrDefault();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var c in ComponentList.ToArray())
            {
                if (c is MonoBehaviour mb && mb && Messages.Send(mb, methodName, value, value != null))
                    received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Finds an active object by name, or by path "a/b/c" ("/a/b" starts at a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            var absolute = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in All.ToArray())
            {
                if (!go || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
                    continue;
                var t = go.transform;
                var ok = true;
                for (var i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && (!absolute || t.parent == null))
                    return go;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (mDestroyed)
                return;
            foreach (var child in mTransform.Children.ToArray())
                child.gameObject.DestroyNow();
            if (activeInHierarchy)
            {
                foreach (var c in ComponentList.ToArray())
                {
                    if (c is MonoBehaviour mb && mb)
                        mb.Deactivate();
                }
            }
            foreach (var c in ComponentList.ToArray())
            {
                if (c is MonoBehaviour mb && mb)
                    mb.SendDestroy();
            }
            mTransform.SetParentRaw(null);
            foreach (var c in ComponentList)
                c.mDestroyed = true;
            All.Remove(this);
            mDestroyed = true;
        }
    }
}
