// Stand-in for UnityEngine.Transform (Unity engine, not available here): the hierarchy and local/world position, rotation and scale, computed for real.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform mParent;
        private Vector3 mLocalPosition;
        private Quaternion mLocalRotation = Quaternion.identity;
        private Vector3 mLocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { var t = this; while (t.mParent != null) t = t.mParent; return t; }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list, whereas Unity
        /// throws UnityException ("Transform child out of bounds").
        /// </summary>
        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return Children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == mParent)
                return;
            for (var t = p; t != null; t = t.mParent)
            {
                if (t == this)
                    return;
            }
            var position = this.position;
            var rotation = this.rotation;
            var scale = lossyScale;
            var oldParent = mParent;
            gameObject.ChangeActivation(() => SetParentRaw(p));
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                var ps = p == null ? Vector3.one : p.lossyScale;
                mLocalScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
            }
            foreach (var c in gameObject.ComponentList.ToArray())
            {
                if (c is MonoBehaviour mb && mb)
                    Messages.Send(mb, "OnTransformParentChanged");
            }
            notifyChildrenChanged(oldParent);
            notifyChildrenChanged(p);
        }

        private static void notifyChildrenChanged(Transform t)
        {
            if (t == null)
                return;
            foreach (var c in t.gameObject.ComponentList.ToArray())
            {
                if (c is MonoBehaviour mb && mb)
                    Messages.Send(mb, "OnTransformChildrenChanged");
            }
        }

        private static float div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        /// <summary>Re-links the hierarchy only (no messages, local values kept).</summary>
        internal void SetParentRaw(Transform p)
        {
            if (mParent != null)
            {
                if (p == null)
                    gameObject.mScene = mParent.root.gameObject.mScene;
                mParent.Children.Remove(this);
            }
            mParent = p;
            if (p != null)
                p.Children.Add(this);
        }

        internal void CopyLocalFrom(Transform other)
        {
            mLocalPosition = other.localPosition;
            mLocalRotation = other.mLocalRotation;
            mLocalScale = other.mLocalScale;
            if (this is RectTransform rt && other is RectTransform ort)
                rt.CopyRectFrom(ort);
        }

        internal void TakeHierarchyFrom(Transform other)
        {
            mParent = other.mParent;
            if (mParent != null)
                mParent.Children[mParent.Children.IndexOf(other)] = this;
            foreach (var child in other.Children)
            {
                child.mParent = this;
                Children.Add(child);
            }
            other.Children.Clear();
            other.mParent = null;
        }

        public virtual Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value.normalized; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = mLocalRotation * Vector3.Scale(mLocalScale, point) + localPosition;
            return mParent == null ? p : mParent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = mParent == null ? point : mParent.InverseTransformPoint(point);
            p = Quaternion.Inverse(mLocalRotation) * (p - localPosition);
            return new Vector3(div(p.x, mLocalScale.x), div(p.y, mLocalScale.y), div(p.z, mLocalScale.z));
        }
    }
}
