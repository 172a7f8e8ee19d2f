/*
 * Adds DONumberScroll to legacy Text and TextMeshPro text so that a number can be tweened from a
 * start value to an end value. Each call reuses the scroll-effect component already on the object
 * or adds one, sets its formatter and starts the tween. The Tweener is returned so callers can
 * chain DOTween settings on it.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine.UI;
using Blaze.Logging;

namespace Fenralia.Hall.UI
{
    public static class DOTweenExtension
    {
        public static Tweener DONumberScroll(
            this Text text,
            Func<float, string> formator,
            float startValue,
            float endValue,
            float duration
        )
        {
            // NumberScrollEffect.Play kills any tween still running on the component, so calling
            // this again on the same Text restarts the animation instead of stacking a second one.
            var effect = text.GetComponent<NumberScrollEffect>();
            if (effect == null)
            {
                effect = text.gameObject.AddComponent<NumberScrollEffect>();
            }
            effect.Formator = formator;
            return effect.Play(startValue, endValue, duration);
        }

        public static Tweener DONumberScroll(
            this TMP_Text text,
            Func<float, string> formator,
            float startValue,
            float endValue,
            float duration
        )
        {
            var effect = text.GetComponent<TMPNumberScrollEffect>();
            if (effect == null)
            {
                effect = text.gameObject.AddComponent<TMPNumberScrollEffect>();
            }
            effect.Formator = formator;
            return effect.Play(startValue, endValue, duration);
        }
    }
}
