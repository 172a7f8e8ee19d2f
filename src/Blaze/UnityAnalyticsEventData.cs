/*
 * A string-keyed dictionary of boxed values with one add method per value type, so the caller sets
 * the stored type explicitly: AddByte("n", 3) stores a byte, not an int. Each method uses
 * Dictionary.Add, so a repeated name throws ArgumentException and a null name throws
 * ArgumentNullException.
 */
using System.Collections.Generic;

namespace Blaze
{
    public class UnityAnalyticsEventData : Dictionary<string, object>
    {
        public void AddBool(string name, bool value)
        {
            Add(name, value);
        }

        public void AddByte(string name, byte value)
        {
            Add(name, value);
        }

        public void AddDouble(string name, double value)
        {
            Add(name, value);
        }

        public void AddFloat(string name, float value)
        {
            Add(name, value);
        }

        public void AddInt32(string name, int value)
        {
            Add(name, value);
        }

        public void AddLong(string name, long value)
        {
            Add(name, value);
        }

        public void AddString(string name, string value)
        {
            Add(name, value);
        }

        public void AddUint32(string name, uint value)
        {
            Add(name, value);
        }

        public void AddUlong(string name, ulong value)
        {
            Add(name, value);
        }
    }
}
