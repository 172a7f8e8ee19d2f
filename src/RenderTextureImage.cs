/*
 * A RawImage that shows what the camera of Target's canvas renders, through a temporary
 * RenderTexture sized to Target's rect. Update rebuilds that texture when the image is marked
 * dirty or Target has changed. It releases the texture when Target is gone or smaller than 2 units
 * on either side. SaveToPNG forces that rebuild, renders the canvas camera and every camera under
 * the canvas into the texture, and writes the result as a PNG file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class RenderTextureImage : RawImage
{
    public RectTransform Target;
    private RectTransform mLastTarget;
    private RenderTexture mRenderTexture;
    private Camera mTargetCamera;
    private Canvas mTargetCanvas;
    /// <summary>
    /// Starts true so the first Update builds the texture.
    /// </summary>
    private bool mIsDirty = true;

    [ContextMenu("Save")]
    public void Save()
    {
        SaveToPNG(@"c:/1.png");
    }

    public void SaveToPNG(string path)
    {
        Update();
        var old = RenderTexture.active;
        RenderTexture.active = mRenderTexture;

        mTargetCamera.Render();

        // Cameras below the canvas render into the same texture one after another, and each is
        // detached again straight after.
        var cams = mTargetCanvas.transform.GetComponentsInChildren<Camera>();
        foreach (var cam in cams)
        {
           cam.targetTexture = mRenderTexture;
           cam.Render();
           cam.targetTexture = null;
        }
        // RGB24 has no alpha channel, so the saved PNG is opaque.
        Texture2D tex = new Texture2D(mRenderTexture.width, mRenderTexture.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, mRenderTexture.width, mRenderTexture.height), 0, 0);
        tex.Apply();

        // The previously active render texture is restored once the pixels have been read.
        RenderTexture.active = old;
        var bytes = tex.EncodeToPNG();
        
        File.WriteAllBytes(path, bytes);
    }

    [ContextMenu("SetDirty")]
    public void SetDirty()
    {
        mIsDirty = true;
    }

    protected override void Awake()
    {
        base.Awake();
        mLastTarget = Target;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        cleanup();
    }

    private void cleanup()
    {
        if (mTargetCamera != null)
        {
            // The camera is detached only while it still targets this component's texture.
            if (mTargetCamera.targetTexture == mRenderTexture)
            {
                mTargetCamera.targetTexture = null;
            }
        }

        if (mRenderTexture != null)
        {
            RenderTexture.ReleaseTemporary(mRenderTexture);
            mRenderTexture = null;
        }
        texture = null;
    }

    private void Update()
    {
        // Only a change of reference is detected here; resizing the same Target needs SetDirty to
        // take effect.
        if (mLastTarget != Target)
        {
            mIsDirty = true;
        }
        if (Target == null)
        {
            cleanup();
            return;
        }
        if (!mIsDirty)
        {
            return;
        }
        var rect = Target.rect;
        if (rect.width < 2 || rect.height < 2)
        {
            cleanup();
            return;
        }

        // The old texture and camera are let go, so the texture takes Target's current size and
        // canvas.
        cleanup();
        if (mRenderTexture == null)
        {
            // The size is truncated to whole pixels, and the texture gets a 32-bit depth buffer.
            mRenderTexture = RenderTexture.GetTemporary((int)rect.width, (int)rect.height, 32);
        }
        mTargetCanvas = Target.GetComponentInParent<Canvas>();
        mTargetCamera = mTargetCanvas.worldCamera;
        mTargetCamera.targetTexture = mRenderTexture;

        // The image takes Target's size so its rect matches the texture's dimensions.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height);

        texture = mRenderTexture;

        mLastTarget = Target;
        mIsDirty = false;
    }
}
