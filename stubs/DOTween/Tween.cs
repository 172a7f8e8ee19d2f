// Stand-in for DOTween's tweens (DG.Tweening, a Unity asset not served by a registry): Tween, Tweener, TweenerCore, FloatOptions and the getter/setter delegates.
using System;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public partial struct FloatOptions
    {
    }
}

namespace DG.Tweening
{
    public abstract partial class Tween
    {
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool started;
        internal float elapsed;

        public float duration { get; internal set; }

        /// <summary>Moves the tween on by dt seconds; returns false once it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!active)
            {
                return false;
            }
            if (!isPlaying)
            {
                return true;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed = Math.Min(elapsed + dt, duration);
            // This stub uses one fixed ease for every tween, while DOTween eases each tween with
            // its own ease type, which SetEase can change.
            var t = duration <= 0 ? 1f : elapsed / duration;
            // DOTween's default ease, OutQuad.
            Apply(1 - (1 - t) * (1 - t));
            if (elapsed >= duration)
            {
                DoKill();
                return false;
            }
            return true;
        }

        internal void DoKill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            isPlaying = false;
        }

        internal abstract void Startup();

        internal abstract void Apply(float easedTime);
    }

    public abstract partial class Tweener : Tween
    {
    }

    /// <summary>Moves a value from what the getter gives at start-up to endValue.</summary>
    public partial class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        public T2 startValue;
        public T2 endValue;

        private readonly Func<T2, T2, float, T1> mLerp;
        private readonly Func<T1, T2> mFromGetter;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T2, T2, float, T1> lerp, Func<T1, T2> fromGetter)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            mLerp = lerp;
            mFromGetter = fromGetter;
        }

        internal override void Startup()
        {
            startValue = mFromGetter(getter());
        }

        internal override void Apply(float easedTime)
        {
            setter(mLerp(startValue, endValue, easedTime));
        }
    }
}
