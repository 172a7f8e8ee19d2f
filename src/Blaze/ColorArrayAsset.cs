/*
 * Asset type that stores an editable array of colors.
 */
using UnityEngine;

namespace Blaze
{
    public class ColorArrayAsset : ScriptableObject
    {

        public Color[] colors;

    }
}
