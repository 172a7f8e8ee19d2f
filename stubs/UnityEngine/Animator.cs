// Stand-in for UnityEngine.Animator (Unity engine, not available here): holds the parameters it is given; nothing is animated.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<int, int> mIntegers = new Dictionary<int, int>();
        private readonly HashSet<int> mTriggers = new HashSet<int>();

        /// <summary>A stable id for a parameter or state name (CRC-32 of its UTF-8 bytes).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetInteger(int id, int value)
        {
            mIntegers[id] = value;
        }

        public void SetTrigger(int id)
        {
            mTriggers.Add(id);
        }
    }
}
