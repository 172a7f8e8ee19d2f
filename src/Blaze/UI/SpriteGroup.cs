/*
 * Tints every active child SpriteRenderer by multiplying its saved original color with Color.
 * OnEnable puts the previous renderers back to their saved colors, collects the children again and
 * applies the tint. Update reapplies the tint only when Color differs from the last applied value.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Blaze.UI
{
    public class SpriteGroup : MonoBehaviour
    {
        public Color Color = Color.white;
        private readonly List<SpriteRenderer> mSpriteRenderers = new List<SpriteRenderer>();
        private readonly Dictionary<SpriteRenderer, Color> mOriginColors = new Dictionary<SpriteRenderer, Color>();
        private Color mLastColor = Color.black;
        private void collect()
        {
            mSpriteRenderers.Clear();
            mOriginColors.Clear();
            // Passing false skips inactive children, so their renderers are neither saved nor
            // tinted.
            GetComponentsInChildren<SpriteRenderer>(false,mSpriteRenderers);
            foreach(var s in mSpriteRenderers)
            {
                mOriginColors[s] = s.color;
            }
        }

        private void OnEnable()
        {
            // Restoring before collecting keeps already-tinted colors from being saved as
            // originals, which would compound the tint on each re-enable.
            restore();
            collect();
            update();
        }

        private void restore()
        {
            foreach(var s in mSpriteRenderers)
            {
                // Unity's null check skips renderers destroyed since they were collected.
                if (s)
                {
                    s.color = mOriginColors[s];
                }
            }

            mOriginColors.Clear();
            mSpriteRenderers.Clear();
        }

        private void update()
        {
            foreach (var s in mSpriteRenderers)
            {
                if (s)
                {
                    s.color = mOriginColors[s] * Color;
                }
            }
            mLastColor = Color;
        }

        void Update()
        {
            if (mLastColor != Color)
            {
                update();
            }
        }
    }
}
