/*
 * Equality comparer for doubles that uses ==, so NaN never equals itself; hashing defers to
 * double.GetHashCode.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Blaze
{
    public class DoubleComparer : IEqualityComparer<double>
    {
        bool IEqualityComparer<double>.Equals(double x, double y)
        {
            return x == y;
        }

        int IEqualityComparer<double>.GetHashCode(double obj)
        {
            return obj.GetHashCode();
        }
    }
}
