/*
 * A component that holds a shader array set in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Blaze.Utilities
{
    public class ShaderList : MonoBehaviour
    {
        public Shader[] List;
    }
}
