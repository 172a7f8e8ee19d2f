// Stand-in for DOTween's DOTween class and tween extensions (DG.Tweening, a Unity asset not served by a registry): tweens advance on the stand-in's frame loop through a hidden driver object.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class DOTween
    {
        private static readonly List<Tween> mTweens = new List<Tween>();
        private static DOTweenComponent mDriver;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var tween = new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, v => v);
            Add(tween);
            return tween;
        }

        private static void Add(Tween tween)
        {
            mTweens.Add(tween);
            if (mDriver == null && Application.isPlaying)
            {
                var go = new GameObject("[DOTween]");
                mDriver = go.AddComponent<DOTweenComponent>();
            }
        }

        /// <summary>Advances every tween; the driver calls it once per frame.</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            var snapshot = mTweens.ToArray();
            foreach (var t in snapshot)
            {
                if (!t.Advance(deltaTime))
                {
                    mTweens.Remove(t);
                }
            }
        }
    }

    /// <summary>The hidden driver: advances the tweens in its Update.</summary>
    public partial class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    public static partial class TweenExtensions
    {
        /// <summary>Stops the tween where it is (no caller asks to complete it first).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.DoKill();
            }
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }
    }
}
