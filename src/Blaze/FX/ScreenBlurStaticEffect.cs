/*
 * Captures the scene into a downscaled texture, blurs it and shows it on this object's
 * MeshRenderer through Material. When the component is enabled, applyEffect waits for the end of
 * the frame. initializeEffect then renders every camera in Camera.allCameras, in depth order, into
 * one temporary render texture, reads it back into Texture and keeps the unblurred pixels in
 * mPixels. After that, the coroutine re-blurs a copy of mPixels with StackBlur in any frame where
 * Strength has changed, passes it to OnPostProcess and uploads it. A disable and enable within the
 * same frame reuses the existing capture instead of taking a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Blaze.FX;
using Blaze.FX.Generic;
using Blaze.Logging;
using UnityEngine;

namespace Blaze.FX
{
    /// <summary>
    ///     Renders a screenshot of all Cameras in the scene (and the UI), blurs it, and displays it as a background.
    ///     TIP: For best results, disable this effect when it is not being used.
    /// </summary>
    public class ScreenBlurStaticEffect : MonoBehaviour
    {
        private static Log mLog = LogManager.GetLogger(typeof(ScreenBlurStaticEffect));
        private readonly List<Camera> mCameras = new List<Camera>();
        /// <summary>
        /// Frame number of the last OnDisable, or -1 before any. It is compared with
        /// Time.frameCount to detect a re-enable in that same frame.
        /// </summary>
        private int mDisableAtFrame = -1;
        /// <summary>
        /// Strength the texture was last blurred with. -1 never equals a Strength of 0, so the
        /// first pass after a reset always runs: with Strength 0 it copies the pixels, StackBlur
        /// returns at once, and the renderer shows the sharp capture.
        /// </summary>
        private float mLastStrength = -1f;

        /// <summary>
        ///     The <see cref="Material" /> to blur.
        /// </summary>
        public Material Material;

        /// <summary>
        ///     <para>The maximum strengh that can be used by this effect.</para>
        /// </summary>
        [Range(0, 20)]
        public int MaxStrength = 20;

        /// <summary>
        ///     The sample level used to capture the scene.
        /// </summary>
        [Range(0.1f, 1f)]
        public float SampleLevel = 0.125f;

        /// <summary>
        ///     Sets the strength of the blur.
        /// </summary>
        public float Strength;

        private Coroutine mCoroutine;
        private bool mIsInitialized;
        private bool mIsQuit;

        private MeshRenderer mMeshRenderer;

        private Color32[] mModifiedPixels;
        private Color32[] mPixels;
        private RenderTexture mRenderTexture;

        private StackBlur mStackBlur;

        /// <summary>
        /// False only when the effect is already initialized and was disabled earlier in this same
        /// frame. In that case the old capture and Strength are kept.
        /// </summary>
        protected bool ShouldApplyEffect => mDisableAtFrame != Time.frameCount ||
                                            !mIsInitialized;

        protected Texture2D Texture { get; private set; }

        /// <summary>
        /// Records the frame first, so that an OnEnable later in this frame skips the recapture. It
        /// then stops the coroutine, unless OnApplicationQuit has run or no coroutine was started.
        /// </summary>
        protected virtual void OnDisable()
        {
            mDisableAtFrame = Time.frameCount;
            if (mIsQuit)
            {
                return;
            }

            if (mCoroutine == null)
            {
                return;
            }

            CoroutineManager.Stop(mCoroutine);
        }

        protected virtual void OnEnable()
        {
            if (ShouldApplyEffect)
            {
                // The mesh stays hidden until applyEffect finishes its first blur pass. Resetting
                // mLastStrength forces that pass.
                mMeshRenderer.enabled = false;
                Strength = 0f;
                mLastStrength = -1f;
            }

            // The handle is kept so OnDisable can stop this coroutine.
            mCoroutine = CoroutineManager.StartNew(applyEffect());
        }

        /// <summary>
        ///     Called when the effect finished applying.
        /// </summary>
        /// <param name="pixels">The pixels of the blurred render.</param>
        protected virtual void OnPostProcess(Color32[] pixels)
        {
        }

        /// <summary>
        /// Orders cameras by ascending depth, so higher-depth cameras render later into the shared
        /// target. The sign of the float difference is used because the comparer must return an
        /// int.
        /// </summary>
        private static int sortByDepth(Camera a, Camera b)
        {
            if (a.depth - b.depth > 0)
            {
                return 1;
            }

            if (a.depth - b.depth < 0)
            {
                return -1;
            }

            return 0;
        }

        private IEnumerator applyEffect()
        {
            if (ShouldApplyEffect)
            {
                // The capture starts only at the end of the frame, after the frame's rendering has
                // run.
                yield return YielderFactory.WaitForEndOfFrame();

                initializeEffect();
            }

            while (true)
            {
                // Strength is unchanged since the last pass, so there is nothing to redo this
                // frame.
                if (mLastStrength == Strength)
                {
                    yield return null;
                    continue;
                }

                // Each blur starts from the unblurred capture, so strengths never stack. Going
                // from 5 to 3 gives radius 3 applied to the original image.
                Array.Copy(mPixels, mModifiedPixels, mPixels.Length);

                // The cast truncates: a Strength of 2.7 blurs with radius 2, and any value under 1
                // leaves the pixels unchanged. A radius above MaxStrength makes StackBlur enlarge
                // its tables.
                mStackBlur.Apply(mModifiedPixels, (int) Strength);

                mMeshRenderer.enabled = true;

                // Called before the upload, so in-place changes a subclass makes to the array
                // reach the texture.
                OnPostProcess(mModifiedPixels);

                Texture.SetPixels32(mModifiedPixels);
                Texture.Apply();

                mLastStrength = Strength;
                yield return null;
            }
        }

        private void Awake()
        {
            mMeshRenderer = GetComponent<MeshRenderer>();
        }

        private void initializeEffect()
        {
            // Example: a 1920x1080 screen at 0.125 gives a 240x135 capture.
            var w = (int) (Screen.width * SampleLevel);
            var h = (int) (Screen.height * SampleLevel);

            // The texture and StackBlur are made again when the screen size has changed.
            if (Texture == null || Texture.width != w || Texture.height != h)
            {
                Texture = new Texture2D(w, h, TextureFormat.RGB24, false);
                // StackBlur buffers hold exactly width*height entries, so it must be rebuilt with
                // the texture.
                mStackBlur = new StackBlur(Texture.width, Texture.height, MaxStrength);
            }

            // The list is rebuilt on every capture, so cameras added or removed since the last
            // capture are taken into account.
            mCameras.Clear();

            mCameras.AddRange(Camera.allCameras);
            mCameras.Sort(sortByDepth);


            if (mRenderTexture == null || mRenderTexture.width != w || mRenderTexture.height != h)
            {
                // The old temporary texture goes back to the pool before one of the new size is
                // taken.
                RenderTexture.ReleaseTemporary(mRenderTexture);
                mRenderTexture = RenderTexture.GetTemporary(w, h);
            }

            // ReadPixels reads from the active render texture, so it has to stay active until the
            // read below.
            RenderTexture.active = mRenderTexture;

            for (var i = 0; i < mCameras.Count; ++i)
            {
                var cam = mCameras[i];
                var target = cam.targetTexture;
                cam.targetTexture = mRenderTexture;
                cam.Render();
                // Each camera's own target is restored, so the capture leaves its normal rendering
                // as it was.
                cam.targetTexture = target;
            }

            Texture.ReadPixels(new Rect(0f, 0f, w, h), 0, 0, false);
            Texture.Apply();

            RenderTexture.active = null;
            Material.mainTexture = Texture;

            // mPixels is the unblurred source for every later blur until the next capture.
            mPixels = Texture.GetPixels32();

            // The blur buffer is reused unless the pixel count changed.
            if (mModifiedPixels == null || mModifiedPixels.Length != mPixels.Length)
            {
                mModifiedPixels = new Color32[mPixels.Length];
            }

            // From now on, ShouldApplyEffect depends only on the disable frame.
            mIsInitialized = true;
        }

        private void OnApplicationQuit()
        {
            mIsQuit = true;
        }

        private void OnDestroy()
        {
            // Returns the temporary render texture taken in initializeEffect to the pool.
            RenderTexture.ReleaseTemporary(mRenderTexture);
        }
    }
}
