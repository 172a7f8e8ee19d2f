/*
 * Owns one material cloned lazily from Template that tiles share, and writes two light positions
 * into it: this object's world position as _LightDir and its first child's local position as
 * _LightDir1. Update writes only when either position has changed since the last write.
 */
using UnityEngine;
namespace IXSAVEX.MahjongGames
{
    [ExecuteInEditMode]
    public class VirtualLightGroup : MonoBehaviour
    {
        public Material Template;

        public Material Material
        {
            get
            {
                if (mMaterial == null)
                {
                    mMaterial = new Material(Template);
                }
                return mMaterial;
            }
        }

        private void Awake()
        {
            mPrimary = transform;
            // Requires at least one child.
            mSecondary = transform.GetChild(0);
        }

        private bool checkIsDirty()
        {
            return mLastPrimaryPosition != mPrimary.position || mSecondary.localPosition != mLastSecondaryPosition;
        }

        private void Update()
        {
            if (!checkIsDirty())
                return;

            // The stored positions start at zero, so the first Update writes unless both lights
            // sit at the origin.
            mLastPrimaryPosition = mPrimary.position;
            mLastSecondaryPosition = mSecondary.localPosition;

            Material.SetVector("_LightDir", mPrimary.position);
            Material.SetVector("_LightDir1", mSecondary.localPosition);
        }

        private Transform mSecondary;
        private Transform mPrimary;

        private Vector3 mLastPrimaryPosition;
        private Vector3 mLastSecondaryPosition;

        private Material mMaterial;
    }
}
