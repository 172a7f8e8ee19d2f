/*
 * Singleton that renders all cameras into a downsampled texture and blurs it progressively.
 * Capture renders a frame and runs one blur pass. Update then runs further passes at most
 * MaxUpdateRate times a second until MaxIteration + 1 passes are done. Textures are reallocated
 * after the engine reports a screen size change.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Blaze.UI
{
	[Singleton]
	public class ScreenBlurSource: MonoBehaviour
	{
		private static Shader mShader;

		public static Shader Shader {
			get {
				if (mShader != null) {
					return mShader;
				}
				// The blur shader is looked up once and cached. An error is logged if it is
				// missing.
				mShader = Shader.Find ("Hidden/Blaze/SimpleBlur");
				if (mShader == null) {
					Debug.LogError ("can't find blur shader");
					return null;
				}
				return mShader;
			}
			set { mShader = value; }
		}

		public static ScreenBlurSource Instance {
			get { return Singleton.Get<ScreenBlurSource> (); }
		}

		public RenderTexture BlurredScreen {
			get { return mRenderTexture; }
		}

		/// <summary>
		/// Right shift applied to the screen size; 2 turns 1920×1080 into 480×270.
		/// </summary>
		public int Downsample = 2;
		public int MaxIteration = 15;
		public float MaxUpdateRate = 30;

		private readonly List<Camera> mCameras = new List<Camera> ();

		private bool mIsInitialized;
		private int mIterationTimes;
		private float mLastUpdateTime;
		private Material mMaterial;

		private RenderTexture mRenderTexture;
		private bool mShouldRecreateRT;

		private RenderTexture mTempTexture;

		/// <summary>
		/// Minimum seconds between blur passes; with a rate of 30 this is about 0.033 s. A rate of
		/// zero or less gives infinity, so only the pass made by Capture happens.
		/// </summary>
		private float minUpdateCircle {
			get {
				if (MaxUpdateRate <= 0) {
					return float.PositiveInfinity;
				}
				return 1f / MaxUpdateRate;
			}
		}

		public void Capture ()
		{
			init ();
			// Awake disables the component, so Update only starts blurring after the first
			// Capture.
			enabled = true;

			prepareRenderTextures ();

			//prepare
			mCameras.Clear ();
			mCameras.AddRange (Camera.allCameras);
			// Cameras render from lowest to highest depth, so later cameras draw over earlier
			// ones.
			mCameras.Sort (sortByDepth);

			//render
			RenderTexture.active = mRenderTexture;
			for (int i = 0; i < mCameras.Count; i++) {
				var camera = mCameras [i];
				// Each camera's own target (null for the screen) is put back after rendering.
				var target = camera.targetTexture;
				camera.targetTexture = mRenderTexture;
				camera.Render ();
				camera.targetTexture = target;
			}
			RenderTexture.active = null;

			mMaterial.mainTexture = mRenderTexture;
			// Resetting the count restarts the progressive blur on the new frame.
			mIterationTimes = 0;
			progressiveBlur ();
		}

		public void Prewarm ()
		{
			prepareRenderTextures ();
		}

		private static int sortByDepth (Camera a, Camera b)
		{
			if (a.depth - b.depth > 0) {
				return 1;
			}
			if (a.depth - b.depth < 0) {
				return -1;
			}
			return 0;
		}

		private void Awake ()
		{
			// Update stays off until Capture enables it.
			enabled = false;
			init ();
		}

		private void init ()
		{
			if (mIsInitialized) {
				return;
			}

			mMaterial = new Material (Shader);
			// Screen size changes only set a flag; the new textures are made on the next Capture
			// or Prewarm.
			BlazeEngine.Instance.ScreenSizeChanged += onScreenSizeChanged;
			mIsInitialized = true;
		}

		private void OnDestroy ()
		{
			if (mRenderTexture != null) {
				RenderTexture.ReleaseTemporary (mRenderTexture);
			}
			if (mTempTexture != null) {
				RenderTexture.ReleaseTemporary (mTempTexture);
			}
		}

		private void onScreenSizeChanged ()
		{
			mShouldRecreateRT = true;
		}

		private void prepareRenderTextures ()
		{
			int rWidth = Screen.width >> Downsample;
			int rHeight = Screen.height >> Downsample;
			if (mRenderTexture == null) {
				mRenderTexture = RenderTexture.GetTemporary (rWidth, rHeight, 0);
				mRenderTexture.filterMode = FilterMode.Bilinear;
				mTempTexture = RenderTexture.GetTemporary (rWidth, rHeight, 0);
				mTempTexture.filterMode = FilterMode.Bilinear;
			} else if (mShouldRecreateRT) {
				RenderTexture.ReleaseTemporary (mRenderTexture);
				RenderTexture.ReleaseTemporary (mTempTexture);
				mRenderTexture = RenderTexture.GetTemporary (rWidth, rHeight, 0);
				mRenderTexture.filterMode = FilterMode.Bilinear;
				mTempTexture = RenderTexture.GetTemporary (rWidth, rHeight, 0);
				mTempTexture.filterMode = FilterMode.Bilinear;
				mShouldRecreateRT = false;
			}
		}

		private void progressiveBlur ()
		{
			// Passes 1 to MaxIteration + 1 run, since the check uses a strict greater-than.
			if (mIterationTimes > MaxIteration) {
				return;
			}

			mIterationTimes++;

			// Each pass copies the result into the temp texture and blurs it back. Discarding the
			// old contents first tells Unity they need not be preserved.
			if (mTempTexture.IsCreated ()) {
				mTempTexture.DiscardContents ();
			}
			Graphics.Blit (mRenderTexture, mTempTexture);
			if (mRenderTexture.IsCreated ()) {
				mRenderTexture.DiscardContents ();
			}
			Graphics.Blit (mTempTexture, mRenderTexture, mMaterial);

			mLastUpdateTime = Time.realtimeSinceStartup;
		}

		private void Update ()
		{
			if (Time.realtimeSinceStartup - mLastUpdateTime >= minUpdateCircle) {
				progressiveBlur ();
			}
		}
	}
}
