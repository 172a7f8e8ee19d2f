/*
 * Lazily creates and caches shared UI materials from the Blaze/UI/Standard and
 * Blaze/UI/FastStandard shaders. Each shader has three variants: no keyword, BLAZE_UI_ALPHASPLIT,
 * or that keyword plus BLAZE_UI_ETC1COMPRESS. Each property builds its material on first access
 * and returns the same instance afterwards. Every caller therefore shares one Material per
 * variant, and a property change made by one user shows for all.
 */
using UnityEngine;

namespace Blaze.UI
{
    public static class UIMaterialUtility
    {
        private static Material mStand;
        private static Material mStand_AlphaSplit;
        private static Material mStand_AlphaSplit_AutoETC1;
        private static Material mFastStand;
        private static Material mFastStand_AlphaSplit;
        private static Material mFastStand_AlphaSplit_AutoETC1;

        public static Material Stand_AlphaSplit
        {
            get
            {
                // Unity's overloaded == also reports a destroyed Material as null, so a destroyed
                // cached material is rebuilt on the next access.
                if (mStand_AlphaSplit == null)
                {
                    mStand_AlphaSplit = new Material(Shader.Find("Blaze/UI/Standard"));
                    // The keyword is enabled on this instance only, so it selects the shader
                    // variant for this material rather than globally.
                    mStand_AlphaSplit.EnableKeyword("BLAZE_UI_ALPHASPLIT");
                }

                return mStand_AlphaSplit;
            }
        }
        public static Material Stand_AplhaSplit_AutoETC1
        {
            get
            {
                if (mStand_AlphaSplit_AutoETC1 == null)
                {
                    // This is a separate instance from Stand_AlphaSplit, so enabling the extra
                    // keyword here leaves that cached material unchanged.
                    mStand_AlphaSplit_AutoETC1 = new Material(Shader.Find("Blaze/UI/Standard"));
                    mStand_AlphaSplit_AutoETC1.EnableKeyword("BLAZE_UI_ALPHASPLIT");
                    mStand_AlphaSplit_AutoETC1.EnableKeyword("BLAZE_UI_ETC1COMPRESS");
                }

                return mStand_AlphaSplit_AutoETC1;
            }
        }
        public static Material Stand
        {
            get
            {
                if (mStand == null)
                {
                    mStand = new Material(Shader.Find("Blaze/UI/Standard"));
                }

                return mStand;
            }
        }

        public static Material FastStand_AlphaSplit
        {
            get
            {
                if (mFastStand_AlphaSplit == null)
                {
                    // Same caching and keyword pattern as the Standard variants, with the
                    // FastStandard shader.
                    mFastStand_AlphaSplit = new Material(Shader.Find("Blaze/UI/FastStandard"));
                    mFastStand_AlphaSplit.EnableKeyword("BLAZE_UI_ALPHASPLIT");
                }

                return mFastStand_AlphaSplit;
            }
        }
        public static Material FastStand_AlphaSplit_AutoETC1
        {
            get
            {
                if (mFastStand_AlphaSplit_AutoETC1 == null)
                {
                    mFastStand_AlphaSplit_AutoETC1 = new Material(Shader.Find("Blaze/UI/FastStandard"));
                    mFastStand_AlphaSplit_AutoETC1.EnableKeyword("BLAZE_UI_ALPHASPLIT");
                    mFastStand_AlphaSplit_AutoETC1.EnableKeyword("BLAZE_UI_ETC1COMPRESS");
                }

                return mFastStand_AlphaSplit_AutoETC1;
            }
        }
        public static Material FastStand
        {
            get
            {
                if (mFastStand == null)
                {
                    mFastStand = new Material(Shader.Find("Blaze/UI/FastStandard"));
                }

                return mFastStand;
            }
        }
    }
}
