// Stand-in for UnityEngine.Rect (Unity engine, not available here): a 2D rectangle, maths computed for real.
using System;

namespace UnityEngine
{
    public partial struct Rect : IEquatable<Rect>
    {
        private float mX;
        private float mY;
        private float mWidth;
        private float mHeight;

        public Rect(float x, float y, float width, float height) { mX = x; mY = y; mWidth = width; mHeight = height; }
        public Rect(Vector2 position, Vector2 size) { mX = position.x; mY = position.y; mWidth = size.x; mHeight = size.y; }

        public float x { get { return mX; } set { mX = value; } }
        public float y { get { return mY; } set { mY = value; } }
        public float width { get { return mWidth; } set { mWidth = value; } }
        public float height { get { return mHeight; } set { mHeight = value; } }
        public Vector2 position { get { return new Vector2(mX, mY); } set { mX = value.x; mY = value.y; } }
        public Vector2 size { get { return new Vector2(mWidth, mHeight); } set { mWidth = value.x; mHeight = value.y; } }
        public Vector2 center
        {
            get { return new Vector2(mX + mWidth / 2f, mY + mHeight / 2f); }
            set { mX = value.x - mWidth / 2f; mY = value.y - mHeight / 2f; }
        }
        public Vector2 min { get { return new Vector2(xMin, yMin); } set { xMin = value.x; yMin = value.y; } }
        public Vector2 max { get { return new Vector2(xMax, yMax); } set { xMax = value.x; yMax = value.y; } }
        /// <summary>
        /// With a negative width the two edges swap here, unlike Unity, whose xMin returns x and
        /// whose xMax returns x + width as stored. For example, with x 10 and width -4, this stub
        /// gives xMin 6 and xMax 10, while Unity gives xMin 10 and xMax 6.
        /// </summary>
        public float xMin { get { return Math.Min(mX, mX + mWidth); } set { var old = xMax; mX = value; mWidth = old - mX; } }
        public float yMin { get { return Math.Min(mY, mY + mHeight); } set { var old = yMax; mY = value; mHeight = old - mY; } }
        public float xMax { get { return Math.Max(mX, mX + mWidth); } set { mWidth = value - mX; } }
        public float yMax { get { return Math.Max(mY, mY + mHeight); } set { mHeight = value - mY; } }

        public static bool operator ==(Rect a, Rect b) { return a.mX == b.mX && a.mY == b.mY && a.mWidth == b.mWidth && a.mHeight == b.mHeight; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }

        public bool Equals(Rect other) { return this == other; }
        public override bool Equals(object other) { return other is Rect r && this == r; }
        public override int GetHashCode() { return mX.GetHashCode() ^ (mWidth.GetHashCode() << 2) ^ (mY.GetHashCode() >> 2) ^ (mHeight.GetHashCode() >> 1); }
        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mWidth, mHeight); }
    }
}
