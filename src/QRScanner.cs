/*
 * Feeds frames from the first webcam into a ZXing barcode reader and stores the decoded text in
 * Result. StartCapture creates and plays the camera texture, shows it on Image when one is set,
 * and starts run as a coroutine. run keeps decoding while mAnalysis is true and waits a second
 * after each failed read. StopCapture stops the coroutine and the camera, and OnDestroy frees the
 * texture.
 */
using System.Collections;
using Blaze;
using Blaze.Logging;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

public  class QRScanner : MonoBehaviour
{
    public string Result { get; private set; }
    public RawImage Image;

    private readonly Log mLog = LogManager.GetLogger(typeof(QRScanner));
    private readonly BarcodeReader mReader = new BarcodeReader();
    private bool mAnalysis;
    private Color32[] mBuffer;
    private WebCamTexture mCamera;
    private Coroutine mCoroutine;

    public void StartCapture()
    {
        var devices = WebCamTexture.devices;
        if (devices.Length == 0)
        {
            mLog.Warn("no camera");
            return;
        }

        // Any earlier camera texture is destroyed before a new one replaces it, so repeated
        // StartCapture calls leave no textures behind.
        Destroy(mCamera);
        // Without an Image the camera is asked for 480 by 640; with one, it gets the image's rect
        // size truncated to whole pixels.
        mCamera = new WebCamTexture(devices[0].name)
        {
            requestedWidth = Image == null ? 480 : (int)Image.rectTransform.rect.width,
            requestedHeight = Image == null ? 640 : (int)Image.rectTransform.rect.height
        };

        mCamera.Play();
        if (Image != null)
        {
            Image.texture = mCamera;
            // Rotating by the negated videoRotationAngle, and flipping y when the feed is
            // vertically mirrored, shows the preview upright.
            Image.rectTransform.localRotation = Quaternion.Euler(0, 0, -mCamera.videoRotationAngle);
            Image.rectTransform.localScale = new Vector3(1f, mCamera.videoVerticallyMirrored ? -1f : 1f, 1f);
        }

        mAnalysis = true;
        mCoroutine = CoroutineManager.StartNew(run());
    }

    public void StopCapture()
    {
        if (mCoroutine != null)
        { 
            CoroutineManager.Stop(mCoroutine);
        }

        // With no camera the method returns before mAnalysis is cleared.
        if (mCamera == null)
        {
            return;
        }

        mCamera.Stop();
        mAnalysis = false;
    }

    private void OnDestroy()
    {
        Destroy(mCamera);
        Resources.UnloadUnusedAssets();
        mCamera = null;
    }

    private IEnumerator run()
    {
        // Result is cleared at the start of each capture, so a null Result means nothing has been
        // decoded yet.
        Result = null;

        while (mAnalysis)
        {
            if (mCamera == null)
            { 
                mLog.Warn("camera is null");
                yield break;
            }

            if (!mCamera.didUpdateThisFrame)
            { 
                yield return null;
            }

            mBuffer = mCamera.GetPixels32();

            if (mBuffer == null)
            { 
                mLog.Warn("buffer is null");
                yield break;
            }

            var data = mReader.Decode(mBuffer, mCamera.width, mCamera.height);
            if (data == null || data.Text == string.Empty)
            {
                // A missing or empty decode waits one second before the next frame is read.
                yield return YielderFactory.WaitForSeconds(1f);
            }
            else
            {
                // A successful decode does not end the loop; Result is overwritten by later scans
                // until StopCapture, one decode per frame at most.
                Result = data.Text;
                yield return null;
            }
        }
    }
}   
