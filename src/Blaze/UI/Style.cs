/*
 * Serializable set of a sprite and four state colors, so it can be edited in the inspector. Copy
 * builds a new instance through CopyFrom.
 */
using System;
using UnityEngine;
namespace Blaze.UI
{
    [Serializable]
    public class Style
    {
        public Sprite   Image;
        public Color    NormalColor = Color.white;
        public Color    HoverColor = Color.white;
        public Color    ActiveColor = Color.white;
        public Color    DisabledColor = Color.white;

        public Style Copy()
        {
            var s = new Style();
            s.CopyFrom(this);
            return s;
        }

        public void CopyFrom(Style style)
        {
            // A reference assignment, so the copy shares the same Sprite asset.
            Image = style.Image;
            NormalColor = style.NormalColor;
            HoverColor = style.HoverColor;
            ActiveColor = style.ActiveColor;
            DisabledColor = style.DisabledColor;
        }
    }
}
