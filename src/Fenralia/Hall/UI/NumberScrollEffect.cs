/*
 * Animates a number shown in a UI Text. A DOTween tween drives Number through getter and setter;
 * the setter only marks the value dirty, and LateUpdate writes the text at most once per frame.
 * The text comes from Formator when it is set, and from the invariant-culture ToString otherwise.
 * If the object is disabled while the tween is playing, the tween is killed and the final value is
 * written at once, so the text does not stay at an in-between value.
 */
using Blaze;
using Blaze.Logging;
using Blaze.UI;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralia.Hall.UI
{
    [RequireComponent(typeof(Text))]
    public class NumberScrollEffect : MonoBehaviour
    {
        private static readonly Log mLogger = LogManager.GetLogger(typeof(NumberScrollEffect));

        /// <summary>
        /// Set when Number changes and cleared after LateUpdate writes the text.
        /// </summary>
        private bool mIsDirty;

        private float mNumber;
        private Text mText;
        /// <summary>
        /// Target of the current tween, which OnDisable uses to jump to the final value.
        /// </summary>
        private float mTo;

        private Tweener mTweener;

        /// <summary>
        /// 数值格式化显示。
        /// </summary>
        public Func<float, string> Formator { get; set; }

        public float Number
        {
            get { return mNumber; }
            set
            {
                // An equal value does not mark the text dirty, so frames with no change cause no
                // text update.
                if (mNumber == value)
                    return;
                mNumber = value;
                mIsDirty = true;
            }
        }

        /// <summary>
        /// 播放动态滚动效果。
        /// </summary>
        public Tweener Play(float from, float to, float duration)
        {
            if (mTweener != null)
            {
                // Kill(false) stops the old tween without completing it, so its remaining setter
                // calls cannot overwrite the new animation.
                mTweener.Kill(false);
            }
            // Assigned directly rather than through Number, so the start value itself is not
            // marked dirty. The getter reads this as the tween's starting point.
            mNumber = from;
            mTweener = DOTween.To(getter, setter, to, duration);
            mTo = to;
            return mTweener;
        }

        private void Awake()
        {
            mText = GetComponent<Text>();
        }

        private float getter()
        {
            return Number;
        }

        private void LateUpdate()
        {
            if (!mIsDirty)
                return;
            updateText();
            mIsDirty = false;
        }

        private void OnDisable()
        {
            if (mTweener == null || !mTweener.IsPlaying())
                return;

            // Cleared first because the text is written directly below.
            mIsDirty = false;
            mNumber = mTo;
            mTweener.Kill(false);
            updateText();
        }

        private void setter(float number)
        {
            Number = number;
        }

        private void updateText()
        {
            if (Formator != null)
            {
                mText.text = Formator(mNumber);
            }
            else
            {
                // The invariant culture keeps the decimal separator a dot whatever the device
                // locale, so 12.5 never shows as 12,5.
                mText.text = mNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
