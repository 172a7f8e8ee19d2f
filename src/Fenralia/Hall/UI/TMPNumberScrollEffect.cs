/*
 * Animates a number shown in a TextMeshPro text. Play starts a DOTween tween that writes Number
 * through setter, Number marks the text dirty when it changes, and LateUpdate rewrites the text at
 * most once per frame. Disabling the component mid-tween jumps straight to the final value.
 */
using System;
using System.Globalization;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;

namespace Fenralia.Hall.UI
{
    [RequireComponent(typeof(TMP_Text))]
    public class TMPNumberScrollEffect : MonoBehaviour
    {
        private bool mIsDirty;

        private float mNumber;

        private TMP_Text mText;

        private float mTo;
        
        private Tweener mTweener;

        public Func<float,string> Formator { get; set; }

        public float Number
        {
            get => mNumber;

            set
            {
                // Equal values are ignored, so the text is not rebuilt without need.
                if (mNumber == value)
                {
                    return;
                }

                mNumber = value;
                mIsDirty = true;
            }
        }

        public Tweener Play(float from, float to, float duration)
        {
            if (mTweener != null)
            {
                mTweener.Kill();
            }

            // Assigned to the field directly, bypassing the dirty flag, so the text changes on the
            // tween's first update.
            mNumber = from;
            mTweener = DOTween.To(getter, setter, to, duration);
            mTo = to;

            return mTweener;
        }

        private void Awake()
        {
            mText = GetComponent<TMP_Text>();
        }

        private float getter()
        {
            return Number;
        }

        private void LateUpdate()
        {
            if (!mIsDirty)
            {
                return;
            }

            updateText();

            mIsDirty = false;
        }

        private void OnDisable()
        {
            if (mTweener == null || !mTweener.IsPlaying())
            {
                return;
            }

            // LateUpdate does not run while the component is disabled, so the final text is
            // written here directly.
            mIsDirty = false;
            mNumber = mTo;
            mTweener.Kill();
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
                mText.text = Formator.Invoke(mNumber);
                return;
            }
            
            // Without a Formator, uses culture-independent formatting; for example, 1234.5 becomes
            // "1234.5".
            mText.text = mNumber.ToString(CultureInfo.InvariantCulture);
        }
    }
}
