// Stand-in for UnityEngine.AnimationCurve (Unity engine, not available here): keys joined by cubic Hermite segments, evaluated for real (clamped at the ends).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public partial class AnimationCurve
    {
        private readonly List<Keyframe> mKeys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return mKeys.ToArray(); }
            set
            {
                mKeys.Clear();
                mKeys.AddRange(value);
                mKeys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float time)
        {
            if (mKeys.Count == 0)
                return 0f;
            // Both ends always clamp here, while Unity follows the curve's preWrapMode and
            // postWrapMode, which clamp by default.
            if (time <= mKeys[0].time)
                return mKeys[0].value;
            var last = mKeys[mKeys.Count - 1];
            if (time >= last.time)
                return last.value;
            for (var i = 0; i < mKeys.Count - 1; i++)
            {
                var a = mKeys[i];
                var b = mKeys[i + 1];
                if (time > b.time)
                    continue;
                var dt = b.time - a.time;
                if (dt <= 0f)
                    return b.value;
                var t = (time - a.time) / dt;
                var t2 = t * t;
                var t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Equal times give two keys in this stub, while Unity returns a one-key curve at
            // valueStart.
            var slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }
    }
}
