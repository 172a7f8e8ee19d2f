/*
 * Wraps an AnimationCurve, by default a linear ramp from (0,0) to (1,1), in an asset; implicit
 * conversions unwrap its curve or create a new asset holding a given curve.
 */
using UnityEngine;

namespace Blaze
{
    public class AnimationCurveAsset : ScriptableObject
    {
        public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);

        public static implicit operator AnimationCurve(AnimationCurveAsset asset)
        {
            return asset.curve;
        }

        public static implicit operator AnimationCurveAsset(AnimationCurve curve)
        {
            var asset = ScriptableObject.CreateInstance<AnimationCurveAsset>();
            asset.curve = curve;
            return asset;
        }
    }
}
