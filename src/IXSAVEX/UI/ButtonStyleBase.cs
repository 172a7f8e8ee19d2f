/*
 * Common base for the button styles. It requires a Button, turns pointer down and up into
 * overridable no-ops, and holds one color block whose normal, pressed and disabled colors the
 * subclasses assign to graphics.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace IXSAVEX.UI
{
    [RequireComponent(typeof(Button))]
    [ExecuteInEditMode]
    public abstract class ButtonStyleBase : MonoBehaviour,
        IPointerDownHandler, IPointerUpHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        /// <summary>
        /// These colors replace a graphic's color outright: pressed is gray 143, disabled is gray
        /// 100, and both are opaque.
        /// </summary>
        protected static readonly ColorBlock DarkerOnPressedColorBlock = new ColorBlock()
        {
            colorMultiplier = 1,
            pressedColor = new Color32(143, 143, 143, 255),
            disabledColor = new Color32(100, 100, 100, 255),
            highlightedColor = new Color32(255, 255, 255, 255),
            normalColor = new Color32(255, 255, 255, 255),
            fadeDuration = 0.1f,
        };
    }
}
