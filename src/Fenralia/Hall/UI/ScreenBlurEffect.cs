/*
 * Captures the current frame of every camera at reduced resolution, then over half a second blurs
 * and darkens that snapshot step by step and shows it on a quad. The textures, blur, material and
 * quad mesh are static and shared by all instances; the first Awake builds them and subscribes
 * Rebuild to screen size changes. Enabling an instance restarts the animation through Play and
 * capture, and Update then calls applyEffect each frame until the duration has passed. Each
 * instance subscribes forceUpdate later, in Start, so on a size change it recaptures after Rebuild
 * has resized the shared buffers.
 */
using System;
using System.Collections.Generic;
using Blaze.FX;
using UnityEngine;

namespace Fenralia.Hall.UI
{
    public class ScreenBlurEffect : MonoBehaviour
    {
        private static float mElapsedTime;

        private static bool mIsInitialized;

        private static Material mMaterial;

        private static Color32[] mModifiedPixels;

        private static Color32[] mPixels;

        private static Mesh mQuad;

        private static RenderTexture mRenderTexture;

        private static int mSampleHeight;

        private static int mSampleWidth;

        private static StackBlur mStackBlur;

        private static Texture2D mTexture;

        /// <summary>
        /// Progress is mElapsedTime divided by this value, so at 0.25 s Progress is 0.5.
        /// </summary>
        private static readonly float mDuration = 0.5f;

        private static int mMaxStrength = 4;

        /// <summary>
        /// Fraction of the screen size used for the capture, changed only through SampleLevel. At
        /// 0.125, a 1920x1080 screen gives a 240x135 sample.
        /// </summary>
        private static float mSampleLevel = 0.125f;

        private static readonly Color mTint = new Color(0.7f, 0.7f, 0.7f, 1f);

        private readonly List<Camera> mCameras = new List<Camera>();

        private MeshRenderer mMeshRenderer;

        public static float Progress => Mathf.Clamp01(mElapsedTime / mDuration);

        public static float SampleLevel
        {
            get => mSampleLevel;
            // Clamped to [0.125, 1]. A new value takes effect only on the next Rebuild.
            set
            {
                mSampleLevel = Mathf.Clamp(value, 0.125f, 1f);
                
            }
        }

        /// <summary>
        /// Resizes all shared buffers to the current screen size times mSampleLevel. The texture
        /// and the temporary render texture are replaced, while the material and quad are reused
        /// once they exist. The pixel arrays come back empty until the next capture fills them.
        /// </summary>
        public static void Rebuild()
        {
            mSampleWidth = (int)(Screen.width * mSampleLevel);
            mSampleHeight = (int)(Screen.height * mSampleLevel);

            Destroy(mTexture);
            mTexture = new Texture2D(mSampleWidth, mSampleHeight, TextureFormat.RGB24, false);
            mStackBlur = new StackBlur(mSampleWidth, mSampleHeight, mMaxStrength);

            if (mRenderTexture != null)
            {
                RenderTexture.ReleaseTemporary(mRenderTexture);
            }

            mRenderTexture = RenderTexture.GetTemporary(mSampleWidth, mSampleHeight);

            if (mMaterial == null)
            {
                mMaterial = new Material(Shader.Find("Unlit/Texture"));
            }
            mMaterial.mainTexture = mTexture;

            mPixels = new Color32[mSampleWidth * mSampleHeight];
            mModifiedPixels = new Color32[mPixels.Length];
            
            if (mQuad == null)
            {
                mQuad = Resources.GetBuiltinResource<Mesh>("Quad.fbx");
            }
        }

        [ContextMenu("Play")]
        public void Play()
        {
            mElapsedTime = 0f;
            capture();
        }

        protected void OnPostProcess(Color32[] pixels)
        {
            // Color.Lerp clamps t, so the tint is fully applied once Progress reaches 0.25 (0.25 *
            // 4 = 1). At Progress 0.1, t is 0.4 and each channel is scaled by 0.88.
            var t = Color.Lerp(Color.white, mTint, Progress * mMaxStrength);

            for (var i = 0; i < pixels.Length; i++)
            {
            // Color32 times Color goes through Color and multiplies channel by channel, so a red
            // value of 200 becomes 176 at a factor of 0.88.
            pixels[i] = pixels[i] * t;
            }
        }

        private static void init()
        {
            Blaze.BlazeEngine.Instance.ScreenSizeChanged += Rebuild;
            Rebuild();

            mIsInitialized = true;
        }

        /// <summary>
        /// Sorts by ascending depth, so lower-depth cameras render first and higher ones draw over
        /// them, matching the on-screen order.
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

        private void applyEffect()
        {
            // Blurs a copy so that mPixels keeps the sharp capture. Each frame's blur then starts
            // from the original instead of compounding on the previous frame.
            Array.Copy(mPixels, mModifiedPixels, mPixels.Length);
            // The blur radius grows with Progress: at 0.3 it is ceil(0.3 * 4) = 2, and it reaches
            // mMaxStrength at the end.
            mStackBlur.Apply(mModifiedPixels, Mathf.CeilToInt(Progress * mMaxStrength));

            OnPostProcess(mModifiedPixels);

            mTexture.SetPixels32(mModifiedPixels);
            mTexture.Apply();
            mMeshRenderer.enabled = true;
        }

        private void Awake()
        {
            if (!mIsInitialized)
            {
                init();
            }

            // Needs a MeshRenderer and a MeshFilter on the same GameObject; both receive the
            // shared material and quad.
            mMeshRenderer = GetComponent<MeshRenderer>();
            mMeshRenderer.sharedMaterial = mMaterial;

            GetComponent<MeshFilter>().sharedMesh = mQuad;
        }

        private void capture()
        {
            // Hidden first so that the quad's own earlier output is not part of the new capture.
            mMeshRenderer.enabled = false;

            mCameras.Clear();
            mCameras.AddRange(Camera.allCameras);
            mCameras.Sort(sortByDepth);
        
            // ReadPixels below reads from the active render texture, so the texture must be set
            // active before the read and cleared afterwards.
            RenderTexture.active = mRenderTexture;

            for (var i = 0; i < mCameras.Count; i++)
            {
                var camera = mCameras[i];
                var target = camera.targetTexture;
                camera.targetTexture = mRenderTexture;
                camera.Render();
                // Restores each camera's own target so that its normal rendering is unaffected.
                camera.targetTexture = target;
            }
        
            mTexture.ReadPixels(new Rect(0, 0, mSampleWidth, mSampleHeight), 0, 0, false);
            mTexture.Apply();

            RenderTexture.active = null;

            mPixels = mTexture.GetPixels32();
            mModifiedPixels = new Color32[mPixels.Length];
        }

        private void forceUpdate()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }

            capture();
            applyEffect();
        }

        private void OnDestroy()
        {
            Blaze.BlazeEngine.Instance.ScreenSizeChanged -= forceUpdate;
        }

        private void OnEnable()
        {
            Play();
        }

        private void Start()
        {
            Blaze.BlazeEngine.Instance.ScreenSizeChanged += forceUpdate;
        }

        private void Update()
        {
            // Once the duration has passed, the last blurred frame stays on the quad and no
            // further work is done.
            if (mElapsedTime > mDuration)
            {
                return;
            }

            mElapsedTime += Time.deltaTime;

            applyEffect();
        }
    }
}
