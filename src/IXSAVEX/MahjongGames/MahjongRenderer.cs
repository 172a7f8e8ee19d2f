/*
 * Draws a tile with its VirtualLightGroup's shared material and moves to a private copy only while
 * a custom tint is set. Assigning a group puts the shared material on the MeshRenderer and reads
 * its _Tint. Assigning a Tint whose RGB matches the group's goes back to the shared material; any
 * other Tint copies the group material into a standalone one and sets _Tint there. UpdateShadow
 * places and sizes a separate shadow under the tile's bounds.
 */
using Assets.Scripts.Network.Offline;
using UnityEngine;

namespace IXSAVEX.MahjongGames
{
    [ExecuteInEditMode]
    public class MahjongRenderer : MonoBehaviour
    {
        public float x = 2.9f;
        public float y = 3.1f;

        public Transform Shadow;

        public Color Tint
        {
            get
            {
                return mTint;
            }

            set
            {

                // An equal color returns early, so nothing is rebuilt. A different color needs
                // VirtualLightGroup assigned first, because the rebuild reads its material.
                if (mTint == value)
                    return;

                mTint = value;

                onTintColorChanged();
            }
        }

        public VirtualLightGroup VirtualLightGroup
        {
            get
            {
                return mVirtualLightGroup;
            }

            set
            {

                if (mVirtualLightGroup == value)
                    return;

                mVirtualLightGroup = value;

                onVirtualLightGroupChanged();
            }
        }

        public void ResetTint()
        {
            // The group's own color makes onTintColorChanged find matching RGB and put the shared
            // material back.
            Tint = this.VirtualLightGroup.Material.GetColor("_Tint");
        }

        [ContextMenu("刷新阴影")]
        public void UpdateShadow()
        {
            if (Shadow == null)
            {
                return;
            }

            var bounds = mMeshRenderer.bounds;
            // 计算局部 Bounds ， 中心点为原点
            bounds = new Bounds(Vector3.zero, bounds.size);

            Shadow.forward = Vector3.up;

            var pos = transform.position;
            // A centered box has min.y at minus half its height. For a world size of (1, 2, 1.5),
            // the shadow sits 1 below the pivot and gets scale (1.45, 2.325) with x 2.9 and y 3.1.
            pos.y += bounds.min.y;
            Shadow.position = pos;

            var sca = Shadow.localScale;
            sca.x = bounds.max.x * x;
            sca.y = bounds.max.z * y;
            Shadow.localScale = sca;
        }

        private void Awake()
        {
            mMeshRenderer = GetComponent<MeshRenderer>();
            mTransform = transform;
        }

        private void onTintColorChanged()
        {
            if (shouldResetTint())
            {
                mMeshRenderer.material = VirtualLightGroup.Material;
                return;
            }

            if (mStandaloneMaterial == null)
            {
                mStandaloneMaterial = new Material(VirtualLightGroup.Material);
            }
            else
            {
                mStandaloneMaterial.CopyPropertiesFromMaterial(VirtualLightGroup.Material);
            }

            mMeshRenderer.material = mStandaloneMaterial;
            mStandaloneMaterial.SetColor("_Tint", mTint);
        }

        private void onVirtualLightGroupChanged()
        {
            // The tint goes into the field directly, skipping the setter, so no copy is made;
            // Update stops refreshing an older copy because the renderer no longer uses it.
            mMeshRenderer.sharedMaterial = VirtualLightGroup.Material;
            mTint = mMeshRenderer.sharedMaterial.GetColor("_Tint");
        }

        private bool shouldResetTint()
        {
            // Color32 compares at byte precision and ignores alpha, so a tint within rounding of
            // the group color counts as equal.
            Color32 c1 = VirtualLightGroup.Material.GetColor("_Tint");
            Color32 c2 = mTint;
            return c1.r == c2.r && c1.g == c2.g && c1.b == c2.b;
        }

        private void Update()
        {
            // A tinted tile refreshes its copy each frame, so lights moved in the group reach it too.
            if (mStandaloneMaterial != null && mMeshRenderer.sharedMaterial == mStandaloneMaterial)
            {
                onTintColorChanged();
            }
        }

        private void OnDestroy()
        {
            Destroy(mStandaloneMaterial);
        }

        private MeshRenderer mMeshRenderer;
        private Transform mTransform;

        private Color mTint = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        private Material mStandaloneMaterial;

        private VirtualLightGroup mVirtualLightGroup;

    }
}
