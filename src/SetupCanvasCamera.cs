/*
 * In Awake, sets the required Canvas's world camera to the Camera on the scene object found at
 * Global/Main UI Camera.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class SetupCanvasCamera : MonoBehaviour
{
    private Camera mMainUICamera;

    private void Awake()
    {
        if (mMainUICamera == null)
        {
            mMainUICamera = GameObject.Find("Global/Main UI Camera").GetComponent<Camera>();
        }
        GetComponent<Canvas>().worldCamera = mMainUICamera;
    }
}
