// Stand-in for UnityEngine.WebCamTexture (Unity engine, not available here): no camera; it serves the frames the host or a test hands to a device.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct WebCamDevice
    {
        public string name { get; set; }
    }

    public partial class WebCamTexture : Texture
    {
        private class Frame
        {
            public Color32[] Pixels;
            public int Width, Height, Serial;
        }

        private static readonly Dictionary<string, Frame> mFrames = new Dictionary<string, Frame>();
        private int mServedSerial;
        private int mServedFrame = -1;

        /// <summary>Stand-in only: the devices the host says exist (none by default).</summary>
        public static WebCamDevice[] devices { get; set; } = new WebCamDevice[0];

        /// <summary>
        /// Stand-in only: the device named deviceName now shows these pixels (bottom row first);
        /// a playing texture of it reports the new frame once through didUpdateThisFrame.
        /// </summary>
        public static void SetFrame(string deviceName, Color32[] pixels, int width, int height)
        {
            lock (mFrames)
            {
                Frame old;
                mFrames.TryGetValue(deviceName, out old);
                mFrames[deviceName] = new Frame { Pixels = (Color32[])pixels.Clone(), Width = width, Height = height, Serial = old == null ? 1 : old.Serial + 1 };
            }
        }

        public WebCamTexture()
        {
            deviceName = devices.Length > 0 ? devices[0].name : "";
        }

        public WebCamTexture(string deviceName)
        {
            this.deviceName = deviceName;
        }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public bool isPlaying { get; private set; }
        public int videoRotationAngle { get; set; }
        public bool videoVerticallyMirrored { get; set; }

        private Frame CurrentFrame
        {
            get
            {
                lock (mFrames)
                {
                    Frame f;
                    return mFrames.TryGetValue(deviceName ?? "", out f) ? f : null;
                }
            }
        }

        /// <summary>The size of the current frame; 16x16 until a frame arrives, as on a device.</summary>
        public override int width
        {
            get { var f = CurrentFrame; return f != null && isPlaying ? f.Width : 16; }
            set { }
        }

        public override int height
        {
            get { var f = CurrentFrame; return f != null && isPlaying ? f.Height : 16; }
            set { }
        }

        /// <summary>True while playing and a frame has arrived that GetPixels32 has not served yet, or served first in this frame.</summary>
        public bool didUpdateThisFrame
        {
            get { var f = CurrentFrame; return isPlaying && f != null && (f.Serial != mServedSerial || mServedFrame == Time.frameCount); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>The current frame's pixels; black 16x16 before any frame.</summary>
        public Color32[] GetPixels32()
        {
            var f = CurrentFrame;
            if (f == null || !isPlaying)
            {
                return new Color32[16 * 16];
            }
            if (f.Serial != mServedSerial)
            {
                mServedFrame = Time.frameCount;
            }
            mServedSerial = f.Serial;
            return (Color32[])f.Pixels.Clone();
        }
    }
}
