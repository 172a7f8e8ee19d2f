/*
 * Extension methods that set or clear one layer's bit in a camera's culling mask, leaving other
 * layers' bits unchanged.
 */
using UnityEngine;

namespace Blaze
{
    public static class CameraExtension
    {

        public static void AddCullingMask(this Camera camera, int layer)
        {
            camera.cullingMask |= (1 << layer);
        }

        public static void RemoveCullingMask(this Camera camera, int layer)
        {
            camera.cullingMask &= ~(1 << layer);
        }

    }
}
