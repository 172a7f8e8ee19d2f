/*
 * Helpers that destroy a transform's children, reset its local position, rotation and scale, or
 * stretch a RectTransform to fill its parent with no margins.
 */
using UnityEngine;

namespace Blaze
{
    public static class TransformExtension
    {
        public static void DestroyChildren(this Transform transform)
        {
            // Destroy is deferred to the end of the frame, so childCount and the child indices
            // stay fixed during this loop.
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject.Destroy(transform.GetChild(i).gameObject);
            }
        }

        public static void ResetLocal(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        public static void Stretch(this RectTransform rectTransform)
        {
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
        }
    }
}
