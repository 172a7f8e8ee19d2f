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

        public override string ToString()
        {
            return "Origin: " + mOrigin + ", Dir: " + mDirection;
        }
    }
}
