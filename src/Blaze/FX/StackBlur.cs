/*
 * Blurs a Color32 array in place with a stack blur of a given radius. A horizontal pass writes
 * each row's result into the int buffers mR, mG and mB. A vertical pass then reads those buffers
 * and writes the final colours back into the array. Each pass slides a window of 2*radius+1
 * samples, weighted as a triangle (radius+1 at the centre, falling to 1 at the edges), and keeps
 * running sums so every output costs constant work. mStack is the ring of samples in the window,
 * and mDv turns a weighted sum into an average. Samples past an edge repeat the edge pixel, and
 * the array must hold width*height pixels.
 */
using System;
using UnityEngine;

namespace Blaze.FX
{
    public class StackBlur
    {
        /// <summary>
        /// Horizontal pass: column index of the sample entering the window, clamped to the last
        /// column. Vertical pass: the entering row, already multiplied by width. The values are
        /// filled on the first row or column and reused for the rest.
        /// </summary>
        private readonly int[] mVmin;
        /// <summary>
        /// Lookup table: mDv[sum] = sum / divsum. It replaces a division per channel per pixel.
        /// </summary>
        private int[] mDv;
        /// <summary>
        /// Ring buffer holding the div samples currently in the window.
        /// </summary>
        private Color32[] mStack;

        private readonly int mWidth, mHeight;
        /// <summary>
        /// Horizontal-pass results, one int per pixel per channel, read by the vertical pass.
        /// </summary>
        private readonly int[] mR, mG, mB;

        /// <summary>
        /// Largest radius the tables are sized for. It only ever grows.
        /// </summary>
        private int mMaxRadius;

        public StackBlur(int width, int height, int maxRadius = 20)
        {
            mWidth = width;
            mHeight = height;

            var pixelsLength = width * height;
            mR = new int[pixelsLength];
            mG = new int[pixelsLength];
            mB = new int[pixelsLength];

            // Sized for the larger dimension because it serves columns in one pass and rows in the
            // other.
            mVmin = new int[Math.Max(width, height)];

            mMaxRadius = maxRadius;

            realloc();
        }

        /// <summary>
        ///     Stackblur
        ///     int[] vmin[w] 每行横向最右侧的采样点索引，纵向最下边采样点索引， 因为blur右侧和下方区域可以超出像素区域，当超出时记录的是最后边的偏移量
        ///     int[] dv 用于计算平均颜色值
        /// </summary>
        public void Apply(Color32[] pixels, int radius)
        {
            // A radius of 0 or less leaves the pixels untouched.
            if (radius < 1)
            {
                return;
            }

            // A larger radius enlarges the tables for good, so later calls with that radius reuse
            // them.
            if (radius > mMaxRadius)
            {
                mMaxRadius = radius;
                realloc();
            }

            var w = mWidth;
            var h = mHeight;
            
            // Example: radius 2 gives div = 5 samples in the window and rad1 = 3 as the centre
            // weight.
            int wm = w - 1, hm = h - 1, div = radius + radius + 1, rad1 = radius + 1;
            
            int rsum, gsum, bsum;
            int p, yi, yw;

            // divsum equals the sum of the triangle weights, (radius+1)^2. Radius 2 gives weights
            // 1,2,3,2,1, summing to 9.
            int i, j, divsum = ((div + 1) >> 1) * ((div + 1) >> 1);

            // Fills mDv for this radius. With radius 2 the largest possible sum is 255*9 = 2295,
            // and mDv[2295] = 255. Entries beyond 256*divsum, left from a larger radius, are not
            // read.
            for (i = 0; i < 256 * divsum; i++)
            {
                mDv[i] = (i / divsum);
            }

            yi = yw = 0;
            Color32 c;
            int r1;
            int rinsum, ginsum, binsum, routsum, goutsum, boutsum;

            for (j = 0; j < h; j++)
            {
                rinsum = ginsum = binsum = routsum
                    = goutsum = boutsum = rsum = gsum = bsum = 0;

                // Primes the window for column 0. Indices below 0 clamp to the row's first pixel,
                // so the left edge repeats it radius times.
                for (i = -radius; i <= radius; i++)
                {
                    var readingPixel = pixels[yi + Math.Min(wm, Math.Max(i, 0))];

                    mStack[i + radius] = c = readingPixel;

                    r1 = rad1 - Math.Abs(i);

                    rsum += c.r * r1;
                    gsum += c.g * r1;
                    bsum += c.b * r1;

                    // Samples right of centre go into the incoming sums. The centre and samples to
                    // its left go into the outgoing sums.
                    if (i > 0)
                    {
                        rinsum += c.r;
                        ginsum += c.g;
                        binsum += c.b;
                    }
                    else
                    {
                        routsum += c.r;
                        goutsum += c.g;
                        boutsum += c.b;
                    }
                }

                int stackpointer = radius;

                for (i = 0; i < w; i++)
                {
                    // The average of the current window is written before the window moves.
                    mR[yi] = mDv[rsum];
                    mG[yi] = mDv[gsum];
                    mB[yi] = mDv[bsum];

                    // Moving one step lowers the weight of every sample at or left of centre by
                    // one, so the outgoing sum is taken off once.
                    rsum -= routsum;
                    gsum -= goutsum;
                    bsum -= boutsum;
                    // p % div is the slot of the leftmost sample. It leaves the window, and its
                    // slot takes the entering sample.
                    p = (stackpointer - radius + div);
                    c = mStack[p % div];

                    routsum -= c.r;
                    goutsum -= c.g;
                    boutsum -= c.b;

                    if (j == 0)
                    {
                        // The entering column is i+radius+1, clamped to the last column. It is the
                        // same for every row, so it is computed on row 0 only.
                        mVmin[i] = Math.Min(i + radius + 1, wm);
                    }

                    var lastPixel = pixels[yw + mVmin[i]];
                    mStack[p % div] = c = lastPixel;

                    rinsum += c.r;
                    ginsum += c.g;
                    binsum += c.b;

                    // Adding the incoming sum raises every weight right of centre by one,
                    // including the new sample at weight 1.
                    rsum += rinsum;
                    gsum += ginsum;
                    bsum += binsum;

                    // The next centre sample moves from the incoming half to the outgoing half.
                    stackpointer = (stackpointer + 1) % div;
                    c = mStack[stackpointer % div];

                    routsum += c.r;
                    goutsum += c.g;
                    boutsum += c.b;
                    rinsum -= c.r;
                    ginsum -= c.g;
                    binsum -= c.b;

                    yi++;
                }

                yw += w;
            }

            for (i = 0; i < w; i++)
            {
                rinsum = ginsum = binsum = routsum
                    = goutsum = boutsum = rsum = gsum = bsum = 0;
                // yp starts radius rows above the top, and Math.Max clamps those rows to row 0.
                var yp = -radius * mWidth;
                for (j = -radius; j <= radius; j++)
                {
                    yi = Math.Max(0, yp) + i;

                    mStack[j + radius] = c = new Color32((byte) (mR[yi]), (byte) (mG[yi]),
                        (byte) (mB[yi]), 1);

                    r1 = rad1 - Math.Abs(j);

                    rsum += mR[yi] * r1;
                    gsum += mG[yi] * r1;
                    bsum += mB[yi] * r1;

                    if (j > 0)
                    {
                        rinsum += c.r;
                        ginsum += c.g;
                        binsum += c.b;
                    }
                    else
                    {
                        routsum += c.r;
                        goutsum += c.g;
                        boutsum += c.b;
                    }

                    // yp stops at the last row, so when the radius reaches past the bottom, the
                    // extra samples repeat that row.
                    if (j < hm)
                    {
                        yp += mWidth;
                    }
                }


                yi = i;

                int q, stackpointer = radius;

                for (j = 0; j < h; j++)
                {
                    // Every output pixel gets an alpha byte of 1.
                    pixels[yi] = new Color32((byte) (mDv[rsum]),
                        (byte) (mDv[gsum]),
                        (byte) (mDv[bsum]), 1);

                    rsum -= routsum;
                    gsum -= goutsum;
                    bsum -= boutsum;

                    p = stackpointer - radius + div;
                    c = mStack[p % div];

                    routsum -= c.r;
                    goutsum -= c.g;
                    boutsum -= c.b;

                    if (i == 0)
                    {
                        // Stores the entering row as an offset into the buffers, clamped to the
                        // last row and computed for column 0 only.
                        mVmin[j] = Math.Min(j + rad1, hm) * mWidth;
                    }
                    q = i + mVmin[j];

                    mStack[p % div] = c = new Color32((byte) (mR[q]),
                        (byte) (mG[q]), (byte) (mB[q]), 1);

                    rinsum += c.r;
                    ginsum += c.g;
                    binsum += c.b;

                    rsum += rinsum;
                    gsum += ginsum;
                    bsum += binsum;

                    stackpointer = (stackpointer + 1) % div;
                    c = mStack[stackpointer];

                    routsum += c.r;
                    goutsum += c.g;
                    boutsum += c.b;
                    rinsum -= c.r;
                    ginsum -= c.g;
                    binsum -= c.b;

                    yi += mWidth;
                }
            }
        }
        

        /// <summary>
        /// Sizes the tables for mMaxRadius. Example: 20 gives a 41-sample stack, divsum 441 and
        /// 112896 mDv entries.
        /// </summary>
        private void realloc()
        {
            int rad1 = mMaxRadius + mMaxRadius + 1;
            int divsum = ((rad1 + 1) >> 1) * ((rad1 + 1) >> 1);
            mDv = new int[256 * divsum];
            mStack = new Color32[rad1];
            
        }
    }
}
