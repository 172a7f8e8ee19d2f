/*
 * Checks components that follow device state: the screen safe area, the webcam and render-texture
 * targets. The facts assign Screen.safeArea and WebCamTexture.devices directly and step Player
 * frames. xUnit creates a new instance for every fact, so the fields hold the values found before
 * the fact runs. Dispose restores them after Player.Reset.
 */
using System;
using Blaze.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Tests.UI
{
    public class UIDeviceTests : IDisposable
    {
        private readonly Rect mSafeArea = Screen.safeArea;
        private readonly WebCamDevice[] mDevices = WebCamTexture.devices;

        public UIDeviceTests()
        {
            Player.Reset();
        }

        public void Dispose()
        {
            Player.Reset();
            Screen.safeArea = mSafeArea;
            WebCamTexture.devices = mDevices;
        }

        [Fact]
        public void UISafeAreaAnchorsFollowASafeAreaChange()
        {
            Screen.safeArea = new Rect(0, 0, Screen.width, Screen.height);
            var panel = new GameObject("Safe", typeof(RectTransform));
            panel.AddComponent<UISafeArea>();
            var rect = (RectTransform)panel.transform;
            // The anchors already match the full-screen area before any frame runs.
            Assert.Equal(Vector2.zero, rect.anchorMin);
            Assert.Equal(Vector2.one, rect.anchorMax);

            // A safe area from 0.1 to 0.9 of the width and from 0 to 0.5 of the height must turn
            // into anchors of the same fractions after one frame.
            Screen.safeArea = new Rect(Screen.width * 0.1f, 0, Screen.width * 0.8f, Screen.height * 0.5f);
            Player.Frame();

            Assert.Equal(0.1f, rect.anchorMin.x, 3);
            Assert.Equal(0.9f, rect.anchorMax.x, 3);
            Assert.Equal(0.5f, rect.anchorMax.y, 3);
        }

        [Fact]
        public void QRScannerDecodesAFrameOfTheCamera()
        {
            var writer = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 160, Height = 160, Margin = 2 } };
            var image = writer.Write("https://127.0.0.1/join?room=42");
            // Unity frames run bottom row first; the writer's BGRA rows run top first.
            var frame = new Color32[image.Width * image.Height];
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    // i is the byte offset of a four-byte pixel. The bytes are reordered into
                    // Color32's R, G, B, A order, and row y lands at row height - 1 - y. For the
                    // 160-wide image, pixel (0, 0) reads bytes 0 to 3 and lands at index 159 * 160
                    // = 25440.
                    int i = (y * image.Width + x) * 4;
                    frame[(image.Height - 1 - y) * image.Width + x] = new Color32(image.Pixels[i + 2], image.Pixels[i + 1], image.Pixels[i], image.Pixels[i + 3]);
                }
            }
            var scanner = new GameObject("Scanner").AddComponent<QRScanner>();
            scanner.Image = new GameObject("Preview", typeof(RectTransform)).AddComponent<RawImage>();
            // No camera: nothing starts.
            WebCamTexture.devices = new WebCamDevice[0];
            scanner.StartCapture();
            Assert.Null(scanner.Image.texture);

            WebCamTexture.devices = new[] { new WebCamDevice { name = "Back" } };
            scanner.StartCapture();
            // A device is listed, but no frame has been supplied for it yet, so no result may
            // appear after a frame.
            Player.Frame();
            Assert.Null(scanner.Result);
            // Frames are supplied under the device's name "Back". The limit of 120 frames leaves
            // room for the retry wait.
            WebCamTexture.SetFrame("Back", frame, image.Width, image.Height);
            // The failed first try waits a second before the next.
            Assert.True(Player.RunUntil(() => scanner.Result != null, 120));
            Assert.Equal("https://127.0.0.1/join?room=42", scanner.Result);
            // The preview shows the camera texture itself.
            Assert.IsAssignableFrom<WebCamTexture>(scanner.Image.texture);

            // Decoding goes on one frame at a time until stopped.
            Player.Run(3);
            scanner.StopCapture();
            Assert.False(((WebCamTexture)scanner.Image.texture).isPlaying);
        }

        [Fact]
        public void RenderTextureImageFollowsTheSizeAndCanvasOfItsTarget()
        {
            // Builds a canvas that has its own camera, with a target rect of the given size placed
            // under it.
            Func<string, Vector2, RectTransform> target = (name, size) =>
            {
                var canvas = new GameObject(name, typeof(RectTransform)).AddComponent<Canvas>();
                canvas.worldCamera = new GameObject(name + " Camera").AddComponent<Camera>();
                var rect = (RectTransform)new GameObject(name + " Target", typeof(RectTransform)).transform;
                rect.SetParent(canvas.transform, false);
                rect.sizeDelta = size;
                return rect;
            };
            var first = target("First", new Vector2(100, 50));
            var image = new GameObject("Image", typeof(RectTransform)).AddComponent<RenderTextureImage>();
            image.Target = first;
            // The image's texture takes the target's size, so width 100.
            Player.Frame();
            Assert.Equal(100, image.texture.width);

            first.sizeDelta = new Vector2(200, 80);
            // After the target grows, SetDirty and one frame make both the texture and the image's
            // own rect take the new 200 by 80.
            image.SetDirty();
            Player.Frame();
            Assert.Equal(new Vector2(200, 80), new Vector2(image.texture.width, image.texture.height));
            Assert.Equal(200f, image.rectTransform.rect.width);

            var second = target("Second", new Vector2(200, 80));
            // Retargeting to a second canvas must clear the first camera's targetTexture and hand
            // the image's texture to the second camera.
            image.Target = second;
            Player.Frame();
            Assert.Null(first.GetComponentInParent<Canvas>().worldCamera.targetTexture);
            Assert.Same(image.texture, second.GetComponentInParent<Canvas>().worldCamera.targetTexture);
        }
    }
}
