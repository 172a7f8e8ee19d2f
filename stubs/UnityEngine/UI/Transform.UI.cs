// Stand-in for UnityEngine.Transform (Unity engine, not available here): the local-to-world matrix, as the FX code reads it.
namespace UnityEngine
{
    public partial class Transform
    {
        /// <summary>The parent's matrix times this transform's own TRS.</summary>
        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parent == null ? local : parent.localToWorldMatrix * local;
            }
        }
    }
}
