/*
 * Tints a UI hierarchy by multiplying the original colors of every child Graphic, and the top and
 * bottom colors of every Gradient, by BlockColor. Originals are recorded the first time an element
 * is found, and each change reapplies original times BlockColor. Setting BlockColor to a different
 * value triggers that reapply, and so does a change in the direct child count, which also rescans
 * for new elements.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Utility.Text;
namespace IXSAVEX.UI
{
    [RequireComponent(typeof(Transform))]
    public class ColorBlocker : MonoBehaviour
    {
        public Color BlockColor
        {
            get
            {
                return m_color;
            }
            set
            {
                // SetColor compares all four channels exactly and writes only on a difference, so
                // an equal value skips the repaint.
                if (!SetColor(ref m_color, value))
                {
                    return;
                }
                OnColorChange();
            }
        }

        private Color m_color = Color.white;
        private Dictionary<UnityEngine.UI.Graphic, Color> m_elements = new Dictionary<UnityEngine.UI.Graphic, Color>();
        private Dictionary<Assets.Scripts.Utility.Text.Gradient, Color[]> m_specialElements = new Dictionary<Assets.Scripts.Utility.Text.Gradient, Color[]>();
        /// <summary>
        /// Starts dirty so the first repaint scans the hierarchy.
        /// </summary>
        private bool m_childDirty = true;

        private int m_childCount;

        private void Update()
        {
            // Only the number of direct children is checked. Elements added deeper, or a swap that
            // keeps the count, are not found until the count changes.
            if (m_childCount != this.transform.childCount)
            {
                m_childDirty = true;
                m_childCount = this.transform.childCount;
                OnColorChange();
            }
        }

        /// <summary>
        /// Originals are captured once per element and reused, so tints never stack. An element
        /// that is destroyed stays in the dictionaries and is skipped.
        /// </summary>
        private void OnColorChange()
        {
            if (m_childDirty)
            {
                // Inactive children are skipped by this call, so they are picked up only if a
                // later rescan finds them active.
                UnityEngine.UI.Graphic[] graphics = transform.GetComponentsInChildren<UnityEngine.UI.Graphic>();
                for (int i = 0; i < graphics.Length; i++)
                {
                    if (!m_elements.ContainsKey(graphics[i]))
                    {
                        m_elements.Add(graphics[i], graphics[i].color);
                    }

                }

                Assets.Scripts.Utility.Text.Gradient[] specialGraphics = transform.GetComponentsInChildren<Assets.Scripts.Utility.Text.Gradient>();
                for (int i = 0; i < specialGraphics.Length; i++)
                {
                    if (!m_specialElements.ContainsKey(specialGraphics[i]))
                    {
                        m_specialElements.Add(specialGraphics[i], new Color[] { specialGraphics[i].topColor, specialGraphics[i].bottomColor });
                    }

                }

                m_childDirty = false;
            }
            foreach (var kp in m_elements)
            {
                if (kp.Key == null)
                {
                    continue;
                }
                // The multiply is per channel, alpha included: an original of (1, 0.5, 0.5, 1)
                // under a block of (0.5, 0.5, 0.5, 1) becomes (0.5, 0.25, 0.25, 1).
                kp.Key.color = kp.Value * m_color;
            }
            foreach (var kp in m_specialElements)
            {
                if (kp.Key == null)
                {
                    continue;
                }
                kp.Key.topColor = kp.Value[0] * m_color;
                kp.Key.bottomColor = kp.Value[1] * m_color;
            }
        }


        public static bool SetColor(ref Color currentValue, Color newValue)
        {
            if (currentValue.r == newValue.r &&
                currentValue.g == newValue.g &&
                currentValue.b == newValue.b &&
                currentValue.a == newValue.a)
            {
                return false;
            }

            currentValue = newValue;
            return true;
        }

    }
}
