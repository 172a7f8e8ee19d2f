// Stand-in for ZXing's Unity BarcodeReader (the served ZXing.Net has only the generic reader): decodes Unity Color32 pixels through ZXing.Net.
using UnityEngine;

namespace ZXing
{
    public partial class BarcodeReader : BarcodeReaderGeneric
    {
        /// <summary>
        /// Decodes a width x height frame given bottom row first, as Unity textures hold it. Returns
        /// null when no barcode is found.
        /// </summary>
        public Result Decode(Color32[] rawColor32, int width, int height)
        {
            if (rawColor32 == null || width <= 0 || height <= 0 || rawColor32.Length < width * height)
            {
                return null;
            }
            var rgba = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                int src = (height - 1 - y) * width;
                int dst = y * width * 4;
                for (int x = 0; x < width; x++)
                {
                    var c = rawColor32[src + x];
                    rgba[dst++] = c.r;
                    rgba[dst++] = c.g;
                    rgba[dst++] = c.b;
                    rgba[dst++] = c.a;
                }
            }
            return Decode(new RGBLuminanceSource(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32));
        }
    }
}
