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

        public static Ease defaultEaseType = Ease.OutQuad;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var tween = new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, v => v);
            Add(tween);
            return tween;
        }

        /// <summary>Tweens alive now (not killed nor completed).</summary>
        public static int TotalPlayingTweens()
        {
            int n = 0;
            foreach (var t in mTweens)
            {
                if (t.active && t.isPlaying)
                {
                    n++;
                }
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            var all = mTweens.ToArray();
            foreach (var t in all)
            {
                t.Kill(complete);
            }
            mTweens.Clear();
            return all.Length;
        }

        private static void Add(Tween tween)
        {
            tween.ease = defaultEaseType;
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
        /// <summary>Stops the tween; with complete, first sets its end value.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete && t is TweenerCore<float, float, FloatOptions> core)
            {
                core.Complete();
                return;
            }
            t.DoKill();
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.isComplete;
        }

        public static void Pause(this Tween t)
        {
            if (t != null && t.active)
            {
                t.isPlaying = false;
            }
        }

        public static void Play(this Tween t)
        {
            if (t != null && t.active)
            {
                t.isPlaying = true;
            }
        }
    }

    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }
}
