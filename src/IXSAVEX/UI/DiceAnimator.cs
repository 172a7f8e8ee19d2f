/*
 * Plays a dice roll on an Animator and lands it on a chosen face. Play stores the point and the
 * callback, sets the Style integer to a random value from 0 to StyleCount - 1, and fires
 * DiceTrigger. OnDiceControl then rotates ControlRoot to show the stored point, and OnDiceEnd runs
 * the stored callback.
 */
using UnityEngine;
using System;

namespace IXSAVEX.UI
{
    [RequireComponent(typeof(Animator))]
    public class DiceAnimator : MonoBehaviour
    {
        public int StyleCount = 3;
        public Transform ControlRoot;

        public void OnDiceControl()
        {
            ControlRoot.localRotation = getRotation(mDesiredPoint);
        }

        /// <summary>
        /// The callback is cleared before it runs, so it runs at most once per Play and may start the
        /// next roll.
        /// </summary>
        public void OnDiceEnd()
        {
            if (mCallback != null)
            {
                var callback = mCallback;
                mCallback = null;
                callback();
            }
        }

        /// <summary>
        /// The point is not checked here; a value outside 1 to 6 throws only when OnDiceControl
        /// runs. Calling Play again before OnDiceEnd replaces the callback, so the earlier one
        /// never runs.
        /// </summary>
        public void Play(int point, Action callback)
        {
            mDesiredPoint = point;
            mCallback = callback;
            mAnimator.SetInteger(mStyleParameter, UnityEngine.Random.Range(0, StyleCount));
            mAnimator.SetTrigger(mDiceTrigger);
        }

        [ContextMenu("Test")]
        public void Test()
        {
            // The integer overload excludes the upper bound, so this gives 1 to 6.
            int point = UnityEngine.Random.Range(1, 7);
            Play(point, () =>
            {
                Debug.Log("done -> " + point);
            });
        }

        private static Quaternion getRotation(int point)
        {
            // Face 1 is the identity rotation; each other face is a 90 or 180 degree turn about x
            // or z.
            switch (point)
            {
                case 1: return Quaternion.identity;
                case 2: return Quaternion.Euler(90, 0, 0);
                case 3: return Quaternion.Euler(0, 0, 90);
                case 4: return Quaternion.Euler(0, 0, -90);
                case 5: return Quaternion.Euler(-90, 0, 0);
                case 6: return Quaternion.Euler(180, 0, 0);
            }

            throw new ArgumentOutOfRangeException("point", point.ToString());
        }

        private void Awake()
        {
            mAnimator = GetComponent<Animator>();
        }

        private Animator mAnimator;
        private int mDesiredPoint;
        private Action mCallback;

        private static readonly int mStyleParameter = Animator.StringToHash("Style");
        private static readonly int mIdleState = Animator.StringToHash("idle");
        private static readonly int mDiceTrigger = Animator.StringToHash("DiceTrigger");
    }
}
