// Stand-in for UnityEngine.Ray (Unity engine, not available here): an origin and a normalized direction.
namespace UnityEngine
{
    public partial struct Ray
    {
        private Vector3 mOrigin;
        private Vector3 mDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            mOrigin = origin;
            mDirection = direction.normalized;
        }

        public Vector3 origin
        {
            get { return mOrigin; }
            set { mOrigin = value; }
        }

        public Vector3 direction
        {
            get { return mDirection; }
            set { mDirection = value.normalized; }
        }

        public override string ToString()
        {
            return "Origin: " + mOrigin + ", Dir: " + mDirection;
        }
    }
}
