/*
 * Tests drive the Camera wrapper on the emulated device, covering capture sizes, how stills are
 * delivered, settings, autofocus, reading video frames, CameraInfo and the Debug dump. xUnit makes
 * a new instance for each test, so the cameras list holds only that test's cameras, and Dispose
 * releases and disposes each one afterwards. Capture events are subscribed before the call that
 * raises them, because each assertion right after CaptureImage or DoAutoFocus expects the handler
 * to have run already.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Symbian.Camera;
using VeldeDex.Mobile.Camera;
using Xunit;
using Camera = VeldeDex.Mobile.Camera.Camera;

namespace Tests
{
    /// <summary>
    /// The Camera API on the emulated device.
    /// </summary>
    public class CameraTests : IDisposable
    {
        /// <summary>
        /// Filled only by PowerOn; cameras made directly with new Camera(index) are not added.
        /// </summary>
        private readonly List<Camera> cameras = new List<Camera>();

        public void Dispose()
        {
            foreach (Camera camera in this.cameras)
            {
                // Release undoes the Reserve made in PowerOn before the camera is disposed.
                camera.Release();
                camera.Dispose();
            }
        }

        /// <summary>
        /// Reserves and powers on a camera, as the capture screen does.
        /// </summary>
        private Camera PowerOn(int index)
        {
            Camera camera = new Camera(index);
            this.cameras.Add(camera);
            // Any nonzero Error reported when power-on completes fails the assertion.
            camera.PowerOnComplete += (sender, ev) => Assert.Equal(0, ev.Error);
            camera.Reserve();
            camera.PowerOn();
            return camera;
        }

        [Fact]
        public void StillsMatchSizesInEitherOrientationAndArriveAsBitmapOrJpeg()
        {
            Camera camera = this.PowerOn(0);
            Assert.Equal(2, Camera.CamerasAvailable);
            Assert.Equal(new[] { new Size(640, 480), new Size(320, 240), new Size(160, 120) }, camera.GetCaptureSizes(Format.Jpeg));
            Assert.Empty(camera.GetCaptureSizes(Format.Exif));
            // 800x600 is not among the Jpeg sizes, so preparation reports Size.Empty.
            Assert.Equal(Size.Empty, camera.PrepareImageCapture(Format.Jpeg, new Size(800, 600)));

            Bitmap bitmap = null;
            camera.ImageBitmapReady += (sender, ev) => bitmap = ev.Frame;
            // A FbsBitmapColor16M still arrives through ImageBitmapReady as a Bitmap, not as
            // bytes.
            Assert.Equal(new Size(160, 120), camera.PrepareImageCapture(Format.FbsBitmapColor16M, new Size(160, 120)));
            camera.CaptureImage();
            Assert.Equal(new Size(160, 120), bitmap.Size);

            byte[] data = null;
            camera.ImageDataReady += (sender, ev) => data = ev.Data;
            // Asking for 240x320 gives 320x240, so a requested size is matched in either
            // orientation.
            Assert.Equal(new Size(320, 240), camera.PrepareImageCapture(Format.Jpeg, new Size(240, 320)));
            camera.CaptureImage();
            // The Jpeg bytes are decoded only to read their pixel size.
            using (Image image = Image.FromStream(new MemoryStream(data)))
            {
                Assert.Equal(new Size(320, 240), image.Size);
            }
        }

        [Fact]
        public void SettingsReachTheDeviceAndAutofocusCompletesOnlyWhereSupported()
        {
            Camera camera = this.PowerOn(0);
            camera.DigitalZoomFactor = 2;
            camera.Contrast = 30;
            camera.Brightness = -20;
            camera.ViewFinderMirror = true;
            Assert.Equal(new[] { 2, 30, -20 }, new[] { camera.DigitalZoomFactor, camera.Contrast, camera.Brightness });
            Assert.True(camera.ViewFinderMirror);

            int focused = 0;
            // Successes add 1 and failures add 100, so a total of exactly 1 means one successful
            // completion and no failed one; a single failure would give 100 or more.
            camera.AutoFocusComplete += (sender, ev) => focused += (ev.Error == 0) ? 1 : 100;
            camera.AutoFocusRange = AutoFocusRange.Macro;
            Assert.Equal(AutoFocusRange.Macro, camera.AutoFocusRange);
            camera.DoAutoFocus();
            Assert.Equal(1, focused);

            Camera inwards = this.PowerOn(1);
            // Camera 1 has no autofocus; setting a range there is not an error but leaves
            // AutoFocusRange at None.
            Assert.False(inwards.SupportsAutoFocus);
            inwards.AutoFocusRange = AutoFocusRange.Macro;
            Assert.Equal(AutoFocusRange.None, inwards.AutoFocusRange);
        }

        [Fact]
        public void VideoRefusesUnknownSizesAndRatesAndReadsFramesWhileCapturing()
        {
            Camera camera = this.PowerOn(0);
            Size[] sizes = camera.GetVideoSizes(Format.YUV420Planar);
            Assert.Equal(new[] { new Size(176, 144), new Size(352, 288) }, sizes);
            // 352x288 offers 7.5 and 15 frames a second, and a size not in the list has no rates
            // at all.
            Assert.Equal(new[] { 7.5f, 15f }, camera.GetVideoFrameRates(sizes[1], Format.YUV420Planar));
            Assert.Empty(camera.GetVideoFrameRates(new Size(1, 1), Format.YUV420Planar));
            Assert.Throws<NotSupportedException>(() => camera.PrepareVideoCapture(Format.YUV420Planar, new Size(1, 1), 0));
            // 12.5 is refused for 176x144, while 30 is accepted just below; the Debug test lists
            // 15 and 30 for that size.
            Assert.Throws<NotSupportedException>(() => camera.PrepareVideoCapture(Format.YUV420Planar, sizes[0], 12.5f));

            camera.PrepareVideoCapture(Format.YUV420Planar, sizes[0], 30f);
            camera.BeginVideoCapture();
            // The pause gives the device time to deliver frames before they are read.
            Thread.Sleep(200);
            // A reader that stops early hands its frame back, so both buffers fill again.
            camera.ReadFrames().First();
            camera.ReadFrames().First();
            Thread.Sleep(200);
            // After a second pause the full enumeration counts the non-zero frame pointers, and at
            // least one is expected.
            int frames = camera.ReadFrames().Count(frame => frame != IntPtr.Zero);
            camera.EndVideoCapture();
            Assert.True(frames >= 1);
        }

        [Fact]
        public void CameraInfoDecodesPackedVersionsAndMasks()
        {
            // CameraInfo is read without reserving or powering on the camera.
            CameraInfo info = new Camera(0).CameraInfo;
            Assert.Equal(new Version(161, 2, 3), info.HardwareVersion);
            Assert.Equal(new Version(2, 0, 16), info.SoftwareVersion);
            Assert.True(info.SupportsFlashOption(Flash.Auto | Flash.Forced));
            Assert.False(info.SupportsFlashOption(Flash.Auto | Flash.FillIn));
            Assert.True(info.SupportsOption(CameraOptions.ViewFinderMirrorSupported | CameraOptions.ContrastSupported));
            Assert.False(info.SupportsImageFormat(Format.Exif));
            Assert.False(new Camera(1).CameraInfo.SupportsFlashOption(Flash.Auto));
        }

        [Fact]
        public void DebugPrintsEveryCamerasCapabilities()
        {
            // Debug writes to Console, so output goes to a StringWriter and the original writer is
            // restored in finally even if Debug throws.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                CameraDevice.Debug();
            }
            finally
            {
                Console.SetOut(console);
            }
            string[] lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // One Orientation line per camera, in index order.
            Assert.Equal(new[] { "Orientation: Outwards", "Orientation: Inwards" }, lines.Where(line => line.StartsWith("Orientation")));
            // Formats are listed with one leading space and their sizes with three, largest first.
            Assert.Equal(new[] { " - Jpeg", "   - 640x480", "   - 320x240", "   - 160x120" }, lines.SkipWhile(line => line != " - Jpeg").Take(4));
            // Video sizes sit at the one-space level with their frame rates below them at three
            // spaces.
            Assert.Equal(new[] { " - 176x144", "   - 15", "   - 30" }, lines.SkipWhile(line => line != " - 176x144").Take(3));
        }
    }
}
