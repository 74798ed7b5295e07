/*
 * Wraps a native camera device behind .NET properties and events. The constructor creates the
 * device together with a callback observer, adds auto-focus if it can, and routes each observer
 * callback through observer_Calledback, which reads the matching result and raises one of six
 * events. Reserve, PowerOn, image capture and auto-focus report their outcome through these events
 * rather than through return values. Size and frame-rate lookups use a CameraInfo read once from
 * the device, and recorded video frames are pulled from the observer's buffer through ReadFrames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Symbian.Camera;
using Symbian.Windowing.Bmp;

namespace VeldeDex.Mobile.Camera
{
    /// <summary>
    /// This is the base argument for every camera event. Error carries the native error code, and
    /// the power-on handling treats 0 as success.
    /// </summary>
    public class CameraEventArgs : EventArgs
    {
        private int error;
        internal CameraEventArgs(int error)
        {
            this.error = error;
        }
        public int Error
        {
            get
            {
                return this.error;
            }
        }
    }
    /// <summary>
    /// It is used for view-finder frames, which always carry error 0, and for captured image
    /// bitmaps, which carry the observer's error.
    /// </summary>
    public class CameraBitmapEventArgs : CameraEventArgs
    {
        private Bitmap frame;
        internal CameraBitmapEventArgs(Bitmap frame, int error) : base(error)
        {
            this.frame = frame;
        }
        public Bitmap Frame
        {
            get
            {
                return this.frame;
            }
        }
    }
    /// <summary>
    /// Carries the image bytes that the observer returns for ImageDataReady, together with its
    /// error code.
    /// </summary>
    public class CameraDataEventArgs : CameraEventArgs
    {
        private byte[] data;
        internal CameraDataEventArgs(byte[] data, int error) : base(error)
        {
            this.data = data;
        }
        public byte[] Data
        {
            get
            {
                return this.data;
            }
        }
    }
    /// <summary>
    /// Wraps one camera device. Callbacks from the observer are turned into the events below; an
    /// event only reads its result from the observer when someone has subscribed to it, or, for
    /// power-on, when auto-focus is to be attached.
    /// </summary>
    public class Camera : IDisposable
    {
        private CameraDevice device;
        /// <summary>
        /// The observer is the source of all native callbacks and of buffered video frames. It is
        /// created by CameraDevice.Create alongside the device.
        /// </summary>
        private CCameraObserver observer;
        private CCamAutoFocus autoFocus;
        private CameraInfo cameraInfo;
        /// <summary>
        /// This flag marks that cameraInfo has been fetched. The device is queried once, and the
        /// value read then is returned for the rest of the object's life, so later device changes
        /// are not seen.
        /// </summary>
        private bool cameraInfoSet;
        /// <summary>
        /// These helpers are bound by export ordinal and use the thiscall convention, so the first
        /// argument is passed as the this pointer of the native frame buffer.
        /// </summary>
        [DllImport("NativeHelper.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="#244")]
        private static extern IntPtr GetFrameBufferData(IntPtr frameBuffer, int index);
        [DllImport("NativeHelper.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="#246")]
        private static extern IntPtr GetFrameBufferBitmap(IntPtr frameBuffer, int index);
        [DllImport("NativeHelper.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="#245")]
        private static extern void ReleaseFrameBuffer(IntPtr frameBuffer);

        public static int CamerasAvailable
        {
            get
            {
                return CameraDevice.CamerasAvailable;
            }
        }
        /// <summary>
        /// The device and the observer come from a single Create call. If the auto-focus object
        /// cannot be built, the exception is swallowed and autoFocus stays null, which makes
        /// SupportsAutoFocus false and turns the auto-focus members into no-ops. The callback
        /// handler is attached last, after autoFocus is settled.
        /// </summary>
        public Camera(int index)
        {
            this.device = CameraDevice.Create(index, out this.observer);
            try
            {
                this.autoFocus = new CCamAutoFocus(this.device);
            }
            catch (Exception)
            {
            }
            this.observer.Calledback += new EventHandler<CCameraObserver.CCameraEventArgs>(this.observer_Calledback);
        }
        public event CameraEventHandler ReserveComplete;
        public event CameraEventHandler PowerOnComplete;
        public event CameraBitmapEventHandler ViewFinderFrameReady;
        public event CameraBitmapEventHandler ImageBitmapReady;
        public event CameraDataEventHandler ImageDataReady;
        public event CameraEventHandler AutoFocusComplete;
        public CameraInfo CameraInfo
        {
            get
            {
                if (!this.cameraInfoSet)
                {
                    this.cameraInfo = this.device.CameraInfo;
                    this.cameraInfoSet = true;
                }
                return this.cameraInfo;
            }
        }
        public int ZoomFactor
        {
            get
            {
                return this.device.ZoomFactor;
            }
            set
            {
                this.device.ZoomFactor = value;
            }
        }
        public int DigitalZoomFactor
        {
            get
            {
                return this.device.DigitalZoomFactor;
            }
            set
            {
                this.device.DigitalZoomFactor = value;
            }
        }
        public int Contrast
        {
            get
            {
                return this.device.Contrast;
            }
            set
            {
                this.device.Contrast = value;
            }
        }
        public int Brightness
        {
            get
            {
                return this.device.Brightness;
            }
            set
            {
                this.device.Brightness = value;
            }
        }
        public Flash Flash
        {
            get
            {
                return this.device.Flash;
            }
            set
            {
                this.device.Flash = value;
            }
        }
        public Exposure Exposure
        {
            get
            {
                return this.device.Exposure;
            }
            set
            {
                this.device.Exposure = value;
            }
        }
        public WhiteBalance WhiteBalance
        {
            get
            {
                return this.device.WhiteBalance;
            }
            set
            {
                this.device.WhiteBalance = value;
            }
        }
        public bool ViewFinderActive
        {
            get
            {
                return this.device.ViewFinderActive;
            }
        }
        public bool ViewFinderMirror
        {
            get
            {
                return this.device.ViewFinderMirror;
            }
            set
            {
                this.device.ViewFinderMirror = value;
            }
        }
        /// <summary>
        /// This is true only when the constructor built auto-focus and power-on did not later drop
        /// it.
        /// </summary>
        public bool SupportsAutoFocus
        {
            get
            {
                return (this.autoFocus != null);
            }
        }
        /// <summary>
        /// When auto-focus is absent, reads return AutoFocusRange.None and writes are ignored
        /// instead of throwing.
        /// </summary>
        public AutoFocusRange AutoFocusRange
        {
            get
            {
                if (!this.SupportsAutoFocus)
                {
                    return AutoFocusRange.None;
                }
                return this.autoFocus.FocusRange;
            }
            set
            {
                if (this.SupportsAutoFocus)
                {
                    this.autoFocus.FocusRange = value;
                }
            }
        }
        public void Reserve()
        {
            this.device.Reserve();
        }
        /// <summary>
        /// Any pending focus is cancelled and auto-focus is closed before the device itself is
        /// released.
        /// </summary>
        public void Release()
        {
            if (this.autoFocus != null)
            {
                this.autoFocus.Cancel();
                this.autoFocus.Close();
            }
            this.device.Release();
        }
        public void PowerOn()
        {
            this.device.PowerOn();
        }
        public void PowerOff()
        {
            this.device.PowerOff();
        }
        /// <summary>
        /// Starts bitmap view-finder frames and returns the size the device reports. Each frame
        /// then comes back as a ViewFinderFrameReady event.
        /// </summary>
        public Size StartViewFinder(Size size)
        {
            return this.device.StartViewFinderBitmaps(size);
        }
        public void StopViewFinder()
        {
            this.device.StopViewFinder();
        }
        /// <summary>
        /// Probes each index below NumImageSizesSupported and keeps only sizes with a positive
        /// height, so the array can be shorter than the count. For example, with a count of 4 and
        /// index 2 returning height 0, three sizes are returned.
        /// </summary>
        public Size[] GetCaptureSizes(Format format)
        {
            CameraInfo cameraInfo = this.CameraInfo;
            ArrayList list = new ArrayList(cameraInfo.NumImageSizesSupported);
            for (int i = 0; i < cameraInfo.NumImageSizesSupported; i++)
            {
                Size size = this.device.EnumerateCaptureSizes(i, format);
                if (size.Height > 0)
                {
                    list.Add(size);
                }
            }
            return (Size[])list.ToArray(typeof(Size));
        }
        /// <summary>
        /// Unlike GetCaptureSizes, every index is kept as returned, so the array length always
        /// equals NumVideoFrameSizesSupported.
        /// </summary>
        public Size[] GetVideoSizes(Format format)
        {
            CameraInfo cameraInfo = this.CameraInfo;
            Size[] sizes = new Size[cameraInfo.NumVideoFrameSizesSupported];
            for (int i = 0; i < sizes.Length; i++)
            {
                sizes[i] = this.device.EnumerateVideoFrameSizes(i, format);
            }
            return sizes;
        }
        /// <summary>
        /// Frame rates are looked up by size position, so the size is first found by equality in
        /// GetVideoSizes. A size that is not listed gives an empty array, and every rate is queried
        /// with Exposure.Auto.
        /// </summary>
        public float[] GetVideoFrameRates(Size size, Format format)
        {
            int index = Array.IndexOf(this.GetVideoSizes(format), size);
            if (index < 0)
            {
                return new float[0];
            }
            CameraInfo cameraInfo = this.CameraInfo;
            float[] rates = new float[cameraInfo.NumVideoFrameRatesSupported];
            for (int i = 0; i < rates.Length; i++)
            {
                rates[i] = this.device.EnumerateVideoFrameRates(i, format, index, Exposure.Auto);
            }
            return rates;
        }
        /// <summary>
        /// Takes the first supported size that equals the request in either orientation. For
        /// example, asking for 480x640 matches a 640x480 entry, and 640x480 is returned. With no
        /// match the device is not prepared and Size.Empty is returned, which is the only sign of
        /// failure.
        /// </summary>
        public Size PrepareImageCapture(Format format, Size size)
        {
            Size matchedSize = Size.Empty;
            int sizeIndex = -1;
            CameraInfo cameraInfo = this.CameraInfo;
            for (int i = 0; i < cameraInfo.NumImageSizesSupported; i++)
            {
                Size captureSize = this.device.EnumerateCaptureSizes(i, format);
                if (captureSize.Height > 0 && this.SizeMatches(size, captureSize))
                {
                    matchedSize = captureSize;
                    sizeIndex = i;
                    break;
                }
            }
            if (sizeIndex >= 0)
            {
                this.device.PrepareImageCapture(format, sizeIndex);
            }
            return matchedSize;
        }
        public void CaptureImage()
        {
            this.device.CaptureImage();
        }
        /// <summary>
        /// Both loops keep the last matching index, not the first. Size.Empty and fps 0 act as
        /// wildcards, so with three sizes and three rates both loops pick index 2, the final entry.
        /// A miss on either loop throws NotSupportedException before the device is touched. The
        /// last two arguments are passed as fixed values.
        /// </summary>
        public void PrepareVideoCapture(Format format, Size size, float fps)
        {
            int index = -1;
            CameraInfo cameraInfo = this.CameraInfo;
            for (int i = 0; i < cameraInfo.NumVideoFrameSizesSupported; i++)
            {
                if ((size == Size.Empty) || (size == this.device.EnumerateVideoFrameSizes(i, format)))
                {
                    index = i;
                }
            }
            if (index < 0)
            {
                throw new NotSupportedException("Invalid size");
            }
            int rateIndex = -1;
            for (int j = 0; j < cameraInfo.NumVideoFrameRatesSupported; j++)
            {
                if ((fps == 0f) || (fps == this.device.EnumerateVideoFrameRates(j, format, index, Exposure.Auto)))
                {
                    rateIndex = j;
                }
            }
            if (rateIndex < 0)
            {
                throw new NotSupportedException("Invalid frame rate");
            }
            this.device.PrepareVideoCapture(format, index, rateIndex, 2, 1);
        }
        /// <summary>
        /// Buffering is switched on before capture starts, and EndVideoCapture stops capture before
        /// it stops buffering. This keeps the observer buffering whenever the device is capturing.
        /// </summary>
        public void BeginVideoCapture()
        {
            this.observer.StartVideoBuffering();
            this.device.StartVideoCapture();
        }
        public void EndVideoCapture()
        {
            this.device.StopVideoCapture();
            this.observer.StopVideoBuffering();
        }
        /// <summary>
        /// As an iterator, nothing runs until enumeration starts. Each item is the data pointer at
        /// index 0 of one buffer, and the loop ends as soon as NextFrameBuffer returns IntPtr.Zero.
        /// </summary>
        public IEnumerable<IntPtr> ReadFrames()
        {
            IntPtr frameBuffer;
            while ((frameBuffer = this.observer.NextFrameBuffer()) != IntPtr.Zero)
            {
                // The frame buffer is released when the caller asks for the next item or stops the
                // enumeration early; the returned pointer must not be used after that.
                try
                {
                    yield return Camera.GetFrameBufferData(frameBuffer, 0);
                }
                finally
                {
                    Camera.ReleaseFrameBuffer(frameBuffer);
                }
            }
        }
        /// <summary>
        /// The result comes back as an AutoFocusComplete event. Without auto-focus nothing happens
        /// and no event follows.
        /// </summary>
        public void DoAutoFocus()
        {
            if (this.SupportsAutoFocus)
            {
                this.autoFocus.AttemptOptimisedFocus();
            }
        }
        public void CancelAutoFocus()
        {
            if (this.SupportsAutoFocus)
            {
                this.autoFocus.Cancel();
            }
        }
        /// <summary>
        /// Returns true for an exact match or for the same dimensions swapped, for example 320x240
        /// against 240x320.
        /// </summary>
        private bool SizeMatches(Size size, Size currSize)
        {
            if (((size.Width == currSize.Width) && (size.Height == currSize.Height)) ||
                ((size.Height == currSize.Width) && (size.Width == currSize.Height)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Runs for every observer callback. Each case raises its event only when the observer's
        /// getter returns true, and callback kinds not listed here are ignored. The error value
        /// starts at 0 and is overwritten by the getters.
        /// </summary>
        private void observer_Calledback(object sender, CCameraObserver.CCameraEventArgs e)
        {
            int error = 0;
            switch (e.Event)
            {
                case CCameraObserver.TCallbackEvent.EReserveComplete:
                    if (this.ReserveComplete != null)
                    {
                        if (this.observer.GetReserveComplete(out error))
                        {
                            this.ReserveComplete(this, new CameraEventArgs(error));
                        }
                    }
                    break;

                case CCameraObserver.TCallbackEvent.EPowerOnComplete:
                    if ((this.PowerOnComplete != null) || (this.autoFocus != null))
                    {
                        if (this.observer.GetPowerOnComplete(out error))
                        {
                            // Auto-focus is attached after a successful power-on, whether or not
                            // anyone subscribed to PowerOnComplete; if the observer rejects it,
                            // auto-focus is dropped and SupportsAutoFocus turns false for the rest
                            // of this object's life.
                            if ((error == 0) && (this.autoFocus != null))
                            {
                                try
                                {
                                    this.observer.AttachToAutoFocus(this.autoFocus);
                                }
                                catch (NotSupportedException)
                                {
                                    this.autoFocus = null;
                                }
                            }
                            if (this.PowerOnComplete != null)
                            {
                                this.PowerOnComplete(this, new CameraEventArgs(error));
                            }
                        }
                    }
                    break;

                // View-finder frames report no error, and a null bitmap from the observer is
                // skipped without raising an event.
                case CCameraObserver.TCallbackEvent.EViewFinderFrameReady:
                    if (this.ViewFinderFrameReady != null)
                    {
                        CFbsBitmap bitmap = this.observer.GetViewFinderFrameReady();
                        if (bitmap != null)
                        {
                            this.ViewFinderFrameReady(this, new CameraBitmapEventArgs(Bitmap.FromNative(bitmap), 0));
                        }
                    }
                    break;

                case CCameraObserver.TCallbackEvent.EImageBitmapReady:
                    {
                        CFbsBitmap image;
                        if ((this.ImageBitmapReady != null) && this.observer.GetImageBitmapReady(out image, out error))
                        {
                            this.ImageBitmapReady(this, new CameraBitmapEventArgs(Bitmap.FromNative(image), error));
                        }
                        break;
                    }
                case CCameraObserver.TCallbackEvent.EImageDataReady:
                    {
                        byte[] data;
                        if ((this.ImageDataReady != null) && this.observer.GetImageDataReady(out data, out error))
                        {
                            this.ImageDataReady(this, new CameraDataEventArgs(data, error));
                        }
                        break;
                    }
                // This callback is ignored once auto-focus is absent, even if a handler is
                // attached.
                case CCameraObserver.TCallbackEvent.EOptimisedFocusComplete:
                    if ((this.SupportsAutoFocus && (this.AutoFocusComplete != null)) && this.observer.GetOptimisedFocusComplete(out error))
                    {
                        this.AutoFocusComplete(this, new CameraEventArgs(error));
                    }
                    break;
            }
        }
        /// <summary>
        /// Each part is disposed only if present, and autoFocus may already be null if the
        /// constructor or power-on dropped it.
        /// </summary>
        public void Dispose()
        {
            if (this.device != null)
            {
                this.device.Dispose();
            }
            if (this.autoFocus != null)
            {
                this.autoFocus.Dispose();
            }
        }
    }
}
