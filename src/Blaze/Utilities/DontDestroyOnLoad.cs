/*
 * Keeps the GameObject carrying this component alive across scene loads.
 */
using UnityEngine;

namespace Blaze.Utilities
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Awake()
        {
            GameObject.DontDestroyOnLoad(gameObject);
        }
    }
}
