/*
 * Exposes a native camera through P/Invoke. CameraDevice holds only a native pointer and forwards
 * each setting, state query and command to an exported function. CameraInfo is a plain struct that
 * the native side fills in one call. Create builds the camera and a CCameraObserver together so
 * that asynchronous results reach managed code. The public constructor instead takes a raw
 * observer pointer and can be given none, as Debug does when it only lists capabilities. No method
 * checks camera state first, so the order of reserve, power-on, view-finder and capture calls is
 * left to the caller and the native layer.
 */
namespace Symbian.Camera
{
	using System;
	using System.Runtime.InteropServices;
	using System.Drawing;


	/// <summary>
	/// No managed state is cached here. Every property read goes to the native object and returns
	/// its current value, and every setter takes effect there at once.
	/// </summary>
	internal class CameraDevice : CBase
	{
		/// <summary>
		/// Makes the camera and its observer in one native call. The observer pointer comes back
		/// through the ref argument and the camera pointer as the return value.
		/// </summary>
		[DllImport("NativeHelper.dll", EntryPoint = "#221", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CreateL(
			int aCameraIndex,
			ref IntPtr aObserver);
		
		/// <summary>
		/// Number of cameras; Debug uses it as the exclusive upper bound of camera indexes.
		/// </summary>
		[DllImport("ecam.dll", EntryPoint = "#2", CallingConvention = CallingConvention.Cdecl)]
		private static extern int GetCamerasAvailable();

		/// <summary>
		/// Calls the camera library directly with an observer pointer supplied by the caller,
		/// unlike CreateL, which builds its own observer.
		/// </summary>
		[DllImport("ecam.dll", EntryPoint = "#3", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr NewL(
			IntPtr aObserver,
			int aCameraIndex);

		/// <summary>
		/// Fills the whole CameraInfo struct in place, so the struct's field layout must match what
		/// the native side writes.
		/// </summary>
		[DllImport("NativeHelper.dll", EntryPoint = "#169", CallingConvention = CallingConvention.Cdecl)]
		private static extern void GetCameraInfo(
			IntPtr _this,
			ref CameraInfo aInfo);
		
		/// <summary>
		/// Reserve, Release, PowerOn and PowerOff only forward the pointer. Completion of Reserve
		/// and PowerOn is reported through the observer's EReserveComplete and EPowerOnComplete
		/// events, and their errors are read through the observer's Get methods.
		/// </summary>
		[DllImport("NativeHelper.dll", EntryPoint = "#205", CallingConvention = CallingConvention.Cdecl)]
		private static extern void Reserve(
			IntPtr _this);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#204", CallingConvention = CallingConvention.Cdecl)]
		private static extern void Release(
			IntPtr _this);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#203", CallingConvention = CallingConvention.Cdecl)]
		private static extern void PowerOn(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#208", CallingConvention = CallingConvention.Cdecl)]
		private static extern void PowerOff(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#180", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetZoomFactorL(
			IntPtr _this,
			int aZoomFactor);

		[DllImport("NativeHelper.dll", EntryPoint = "#170", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 GetZoomFactor(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#197", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetDigitalZoomFactorL(
			IntPtr _this,
			int aDigitalZoomFactor);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#187", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 GetDigitalZoomFactor(
			IntPtr _this);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#175", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetContrastL(
			IntPtr _this,
			int aContrast);
		
		
		[DllImport("NativeHelper.dll", EntryPoint = "#206", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 GetContrast(
			IntPtr _this);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#178", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetBrightnessL(
			IntPtr _this,
			int aBrightness);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#168", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 GetBrightness(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#210", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetFlashL(
			IntPtr _this,
			Flash aFlash);

		[DllImport("NativeHelper.dll", EntryPoint = "#202", CallingConvention = CallingConvention.Cdecl)]
		private static extern Flash GetFlash(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#176", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetExposureL(
			IntPtr _this,
			Exposure aExposure);

		[DllImport("NativeHelper.dll", EntryPoint = "#207", CallingConvention = CallingConvention.Cdecl)]
		private static extern Exposure GetExposure(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#183", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetWhiteBalanceL(
			IntPtr _this,
			WhiteBalance aWhiteBalance);

		[DllImport("NativeHelper.dll", EntryPoint = "#177", CallingConvention = CallingConvention.Cdecl)]
		private static extern WhiteBalance GetWhiteBalance(
			IntPtr _this);

		/// <summary>
		/// Both overloads share one managed name and differ in export and in the clip rectangle.
		/// Size and Rectangle go by ref, so the native side can read them and write them back.
		/// </summary>
		[DllImport("NativeHelper.dll", EntryPoint = "#198", CallingConvention = CallingConvention.Cdecl)]
		private static extern void StartViewFinderBitmapsL(
			IntPtr _this,
			ref Size aSize);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#199", CallingConvention = CallingConvention.Cdecl)]
		private static extern void StartViewFinderBitmapsL(
			IntPtr _this,
			ref Size aSize,
			ref Rectangle aClipRect);

		[DllImport("NativeHelper.dll", EntryPoint = "#181", CallingConvention = CallingConvention.Cdecl)]
		private static extern void StopViewFinder(
			IntPtr _this);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#185", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool GetViewFinderActive(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#195", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetViewFinderMirrorL(
			IntPtr _this,
			bool aMirror);

		[DllImport("NativeHelper.dll", EntryPoint = "#186", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool GetViewFinderMirror(
			IntPtr _this);

		/// <summary>
		/// The two image-capture overloads differ only in the optional clip rectangle, which is
		/// passed by ref to the native side.
		/// </summary>
		[DllImport("NativeHelper.dll", EntryPoint = "#191", CallingConvention = CallingConvention.Cdecl)]
		private static extern void PrepareImageCaptureL(
			IntPtr _this,
			Format aImageFormat,
			int aSizeIndex);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#192", CallingConvention = CallingConvention.Cdecl)]
		private static extern void PrepareImageCaptureL(
			IntPtr _this,
			Format aImageFormat,
			int aSizeIndex,
			ref Rectangle aClipRect);

		[DllImport("NativeHelper.dll", EntryPoint = "#173", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CaptureImage(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#189", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CancelCaptureImage(
			IntPtr _this);
		
		/// <summary>
		/// The result comes back through aSize. Debug walks aSizeIndex from 0 to
		/// NumImageSizesSupported - 1 for each format.
		/// </summary>
		[DllImport("NativeHelper.dll", EntryPoint = "#196", CallingConvention = CallingConvention.Cdecl)]
		private static extern void EnumerateCaptureSizes(
			IntPtr _this,
			ref Size aSize,
			int aSizeIndex,
			Format aFormat);

		[DllImport("NativeHelper.dll", EntryPoint = "#193", CallingConvention = CallingConvention.Cdecl)]
		private static extern void PrepareVideoCaptureL(
			IntPtr _this,
			Format aFormat,
			int aSizeIndex,
			int aRateIndex,
			int aBuffersToUse,
			int aFramesPerBuffer);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#194", CallingConvention = CallingConvention.Cdecl)]
		private static extern void PrepareVideoCaptureL(
			IntPtr _this,
			Format aFormat,
			int aSizeIndex,
			int aRateIndex,
			int aBuffersToUse,
			int aFramesPerBuffer,
			ref Rectangle aClipRect);

		[DllImport("NativeHelper.dll", EntryPoint = "#188", CallingConvention = CallingConvention.Cdecl)]
		private static extern void StartVideoCapture(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#184", CallingConvention = CallingConvention.Cdecl)]
		private static extern void StopVideoCapture(
			IntPtr _this);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#190", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool GetVideoCaptureActive(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#201", CallingConvention = CallingConvention.Cdecl)]
		private static extern void EnumerateVideoFrameSizes(
			IntPtr _this,
			ref Size aSize,
			int aSizeIndex,
			Format aFormat);
		
		/// <summary>
		/// A rate depends on format, frame-size index and exposure together, so Debug reads every
		/// rate index again for each size.
		/// </summary>
		[DllImport("NativeHelper.dll", EntryPoint = "#200", CallingConvention = CallingConvention.Cdecl)]
		private static extern void EnumerateVideoFrameRates(
			IntPtr _this,
			ref float aRate,
			int aRateIndex,
			Format aFormat,
			int aSizeIndex,
			Exposure aExposure);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#174", CallingConvention = CallingConvention.Cdecl)]
		private static extern void GetFrameSize(
			IntPtr _this,
			ref Size aSize);

		[DllImport("NativeHelper.dll", EntryPoint = "#209", CallingConvention = CallingConvention.Cdecl)]
		private static extern float GetFrameRate(
			IntPtr _this);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#172", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 GetBuffersInUse(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#182", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 GetFramesPerBuffer(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#179", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetJpegQuality(
			IntPtr _this,
			Int32 aQuality);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#171", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 GetJpegQuality(
			IntPtr _this);

		/// <summary>
		/// Static, so the count can be read before any camera exists.
		/// </summary>
		public static int CamerasAvailable
		{
			get { return GetCamerasAvailable(); }
		}

		/// <summary>
		/// Events raised before a handler is attached to observer.Calledback are lost, because
		/// OnCalledback skips a null handler. Subscribe before issuing Reserve or any later
		/// asynchronous command.
		/// </summary>
		public static CameraDevice Create(int index, out CCameraObserver observer)
		{
			IntPtr observerPtr = IntPtr.Zero;
			IntPtr camera = CreateL(index, ref observerPtr);
			observer = new CCameraObserver(observerPtr);
			return new CameraDevice(camera);
		}

		/// <summary>
		/// Prints every camera's capabilities to the console. Each camera is opened without an
		/// observer, queried only through calls that return results directly, and disposed at the
		/// end of its loop pass.
		/// </summary>
		public static void Debug()
		{
			int count = CameraDevice.CamerasAvailable;
			for (int i = 0; i < count; ++i)
			{
				using (CameraDevice camera = new CameraDevice(IntPtr.Zero, i))
				{
					CameraInfo info = camera.CameraInfo;

					Console.WriteLine("HardwareVersion: {0}", info.HardwareVersion);
					Console.WriteLine("SoftwareVersion: {0}", info.SoftwareVersion);
					Console.WriteLine("Orientation: {0}", info.Orientation);
					Console.WriteLine("OptionsSupported: {0}", info.OptionsSupported);
					Console.WriteLine("FlashModesSupported: {0}", info.FlashModesSupported);
					Console.WriteLine("ExposureModesSupported: {0}", info.ExposureModesSupported);
					Console.WriteLine("WhiteBalanceModesSupported: {0}", info.WhiteBalanceModesSupported);

					Console.WriteLine("MinZoom: {0}", info.MinZoom);
					Console.WriteLine("MaxZoom: {0}", info.MaxZoom);
					Console.WriteLine("MaxDigitalZoom: {0}", info.MaxDigitalZoom);
					Console.WriteLine("MinZoomFactor: {0}", info.MinZoomFactor);
					Console.WriteLine("MaxZoomFactor: {0}", info.MaxZoomFactor);
					Console.WriteLine("MaxDigitalZoomFactor: {0}", info.MaxDigitalZoomFactor);

					Console.WriteLine("NumImageSizesSupported: {0}", info.NumImageSizesSupported);
					Console.WriteLine("ImageFormatsSupported: {0}", info.ImageFormatsSupported);
					// The format set is a bit mask; each single bit up to FbsBitmapColor16MU (17
					// bits) is cast back to one Format and probed on its own, and higher bits are
					// never listed.
					int imageFormats = (int)info.ImageFormatsSupported;
					for (int bit = 1; bit <= (int)Format.FbsBitmapColor16MU; bit *= 2)
					{
						// For a mask of 10 (binary 1010) the loop visits 1, 2, 4, 8 and so on, and
						// lists only the formats for 2 and 8.
						if ((imageFormats & bit) == bit)
						{
							Format format = (Format)bit;
							Console.WriteLine(" - {0}", format);
							for (int size = 0; size < info.NumImageSizesSupported; ++size)
							{
								Size imageSize = camera.EnumerateCaptureSizes(size, format);
								// EnumerateCaptureSizes starts from a zeroed Size. A height of 0
								// means nothing usable came back for this format and index, so the
								// size is not printed.
								if (imageSize.Height > 0)
								{
									Console.WriteLine("   - {0}x{1}", imageSize.Width, imageSize.Height);
								}
							}
						}
					}

					Console.WriteLine("NumVideoFrameSizesSupported: {0}", info.NumVideoFrameSizesSupported);
					Console.WriteLine("NumVideoFrameRatesSupported: {0}", info.NumVideoFrameRatesSupported);
					for (int frame = 0; frame < info.NumVideoFrameSizesSupported; ++frame)
					{
						// Video sizes and rates are probed only for YUV420Planar, and rates only
						// with automatic exposure, whatever VideoFrameFormatsSupported reports.
						Size frameSize = camera.EnumerateVideoFrameSizes(frame, Format.YUV420Planar);
						Console.WriteLine(" - {0}x{1}", frameSize.Width, frameSize.Height);
						for (int rate = 0; rate < info.NumVideoFrameRatesSupported; ++rate)
						{
							float frameRate = camera.EnumerateVideoFrameRates(rate, Format.YUV420Planar, frame, Symbian.Camera.Exposure.Auto);
							Console.WriteLine("   - {0}", frameRate);
						}
					}
					Console.WriteLine("VideoFrameFormatsSupported: {0}", info.VideoFrameFormatsSupported);
					Console.WriteLine("MaxFramesPerBufferSupported: {0}", info.MaxFramesPerBufferSupported);
					Console.WriteLine("MaxBuffersSupported: {0}", info.MaxBuffersSupported);
					Console.WriteLine("===============================================");
				}
			}
		}

		/// <summary>
		/// Unlike Create, this makes no CCameraObserver wrapper, so no Calledback events reach
		/// managed code for this camera.
		/// </summary>
		public CameraDevice(IntPtr observer, int index)
			: base(NewL(observer, index), false)
		{
		}

		/// <summary>
		/// Used only by Create, which already has the camera pointer from CreateL.
		/// </summary>
		private CameraDevice(IntPtr nativePointer)
			: base(nativePointer, false)
		{
		}

		/// <summary>
		/// Each read makes a fresh native call and returns a new copy of the struct, so keep the
		/// result when several fields are needed.
		/// </summary>
		public CameraInfo CameraInfo
		{
			get
			{
				CameraInfo info = new CameraInfo();
				GetCameraInfo(this.NativePtr, ref info);
				return info;
			}
		}

		/// <summary>
		/// No range check is made in any of these setters; each value goes to native code exactly
		/// as given.
		/// </summary>
		public int ZoomFactor
		{
			get { return GetZoomFactor(this.NativePtr); }
			set { SetZoomFactorL(this.NativePtr, value); }
		}

		public int DigitalZoomFactor
		{
			get { return GetDigitalZoomFactor(this.NativePtr); }
			set { SetDigitalZoomFactorL(this.NativePtr, value); }
		}

		public int Contrast
		{
			get { return GetContrast(this.NativePtr); }
			set { SetContrastL(this.NativePtr, value); }
		}

		public int Brightness
		{
			get { return GetBrightness(this.NativePtr); }
			set { SetBrightnessL(this.NativePtr, value); }
		}

		/// <summary>
		/// Flash, Exposure and WhiteBalance each set one mode. CameraInfo reports the supported
		/// modes of each kind as a combined mask, which its Supports methods test.
		/// </summary>
		public Flash Flash
		{
			get { return GetFlash(this.NativePtr); }
			set { SetFlashL(this.NativePtr, value); }
		}

		public Exposure Exposure
		{
			get { return GetExposure(this.NativePtr); }
			set { SetExposureL(this.NativePtr, value); }
		}

		public WhiteBalance WhiteBalance
		{
			get { return GetWhiteBalance(this.NativePtr); }
			set { SetWhiteBalanceL(this.NativePtr, value); }
		}

		/// <summary>
		/// ViewFinderActive and VideoCaptureActive are read from the native object on each access,
		/// so they reflect the most recent Start or Stop call.
		/// </summary>
		public bool ViewFinderActive
		{
			get { return GetViewFinderActive(this.NativePtr); }
		}

		public bool ViewFinderMirror
		{
			get { return GetViewFinderMirror(this.NativePtr); }
			set { SetViewFinderMirrorL(this.NativePtr, value); }
		}

		public bool VideoCaptureActive
		{
			get { return GetVideoCaptureActive(this.NativePtr); }
		}

		/// <summary>
		/// Read into a zeroed Size, so the result stays 0x0 if the native call writes nothing.
		/// </summary>
		public Size FrameSize
		{
			get { Size size = new Size(); GetFrameSize(this.NativePtr, ref size); return size; }
		}

		public float FrameRate
		{
			get { return GetFrameRate(this.NativePtr); }
		}

		/// <summary>
		/// BuffersInUse and FramesPerBuffer read back the native values, which can be compared with
		/// the buffersToUse and framesPerBuffer given to PrepareVideoCapture.
		/// </summary>
		public int BuffersInUse
		{
			get { return GetBuffersInUse(this.NativePtr); }
		}

		public int FramesPerBuffer
		{
			get { return GetFramesPerBuffer(this.NativePtr); }
		}

		public int JpegQuality
		{
			get { return GetJpegQuality(this.NativePtr); }
			set { SetJpegQuality(this.NativePtr, value); }
		}

		public void Reserve()
		{
			Reserve(this.NativePtr);
		}

		public void Release()
		{
			Release(this.NativePtr);
		}

		public void PowerOn()
		{
			PowerOn(this.NativePtr);
		}

		public void PowerOff()
		{
			PowerOff(this.NativePtr);
		}

		/// <summary>
		/// Returns the size as the native call left it, so a caller sees any change the native side
		/// made to the requested size.
		/// </summary>
		public Size StartViewFinderBitmaps(Size size)
		{
			StartViewFinderBitmapsL(this.NativePtr, ref size);
			return size;
		}

		/// <summary>
		/// clipRect is passed on by ref, so any native change to it also reaches the caller.
		/// </summary>
		public Size StartViewFinderBitmaps(Size size, ref Rectangle clipRect)
		{
			StartViewFinderBitmapsL(this.NativePtr, ref size, ref clipRect);
			return size;
		}

		public void StopViewFinder()
		{
			StopViewFinder(this.NativePtr);
		}

		public void PrepareImageCapture(Format imageFormat, int sizeIndex)
		{
			PrepareImageCaptureL(this.NativePtr, imageFormat, sizeIndex);
		}

		/// <summary>
		/// clipRect is taken by value here and only a local copy goes by ref to native code, so the
		/// caller never sees changes to it.
		/// </summary>
		public void PrepareImageCapture(Format imageFormat, int sizeIndex, Rectangle clipRect)
		{
			PrepareImageCaptureL(this.NativePtr, imageFormat, sizeIndex, ref clipRect);
		}

		public void CaptureImage()
		{
			CaptureImage(this.NativePtr);
		}

		public void CancelCaptureImage()
		{
			CancelCaptureImage(this.NativePtr);
		}

		/// <summary>
		/// Returns 0x0 when the native call writes nothing; Debug treats that as no size for this
		/// index.
		/// </summary>
		public Size EnumerateCaptureSizes(int sizeIndex, Format format)
		{
			Size size = new Size();
			EnumerateCaptureSizes(this.NativePtr, ref size, sizeIndex, format);
			return size;
		}
		
		/// <summary>
		/// buffersToUse and framesPerBuffer pass through unchecked. CameraInfo reports
		/// MaxBuffersSupported and MaxFramesPerBufferSupported alongside them.
		/// </summary>
		public void PrepareVideoCapture(Format format, int sizeIndex, int rateIndex, int buffersToUse, int framesPerBuffer)
		{
			PrepareVideoCaptureL(this.NativePtr, format, sizeIndex, rateIndex, buffersToUse, framesPerBuffer);
		}

		/// <summary>
		/// Like the image-capture overload, clipRect is taken by value, so native changes to it
		/// stay in the local copy.
		/// </summary>
		public void PrepareVideoCapture(Format format, int sizeIndex, int rateIndex, int buffersToUse, int framesPerBuffer, Rectangle clipRect)
		{
			PrepareVideoCaptureL(this.NativePtr, format, sizeIndex, rateIndex, buffersToUse, framesPerBuffer, ref clipRect);
		}

		public void StartVideoCapture()
		{
			StartVideoCapture(this.NativePtr);
		}

		public void StopVideoCapture()
		{
			StopVideoCapture(this.NativePtr);
		}

		public Size EnumerateVideoFrameSizes(int sizeIndex, Format format)
		{
			Size size = new Size();
			EnumerateVideoFrameSizes(this.NativePtr, ref size, sizeIndex, format);
			return size;
		}

		/// <summary>
		/// rate starts at 0 and is returned exactly as the native call leaves it.
		/// </summary>
		public float EnumerateVideoFrameRates(int rateIndex, Format format, int sizeIndex, Exposure exposure)
		{
			float rate = 0;
			EnumerateVideoFrameRates(this.NativePtr, ref rate, rateIndex, format, sizeIndex, exposure);
			return rate;
		}
	}
	
	/// <summary>
	/// Filled by ref through GetCameraInfo with the default sequential layout. Field order and
	/// types must therefore match the native structure, and adding, removing or reordering a field
	/// shifts every later value.
	/// </summary>
	public struct CameraInfo
	{
		private Int32 hardwareVersion;
		private Int32 softwareVersion;
		private CameraOrientation orientation;
		private CameraOptions optionsSupported;
		private Flash flashModesSupported;
		private Exposure exposureModesSupported;
		private WhiteBalance whiteBalanceModesSupported;
		private Int32 minZoom;
		private Int32 maxZoom;
		private Int32 maxDigitalZoom;
		private float minZoomFactor;
		private float maxZoomFactor;
		private float maxDigitalZoomFactor;
		private Int32 numImageSizesSupported;
		/// <summary>
		/// A bit mask of formats; Debug probes its single bits one at a time.
		/// </summary>
		private Format imageFormatsSupported;
		private Int32 numVideoFrameSizesSupported; 
 		private Int32 numVideoFrameRatesSupported;  
 		private Format videoFrameFormatsSupported;
 		private Int32 maxFramesPerBufferSupported; 
 		private Int32 maxBuffersSupported;

		public Version HardwareVersion
		{
			// Major comes from the top byte, minor from the next byte and build from the low 16
			// bits, so 0x01020003 gives 1.2.3. The 0xFF mask keeps a set sign bit from producing a
			// negative major.
			get { return new Version((hardwareVersion >> 24) & 0xFF, (hardwareVersion >> 16) & 0xFF, (hardwareVersion) & 0xFFFF); }
		}

		public Version SoftwareVersion
		{
			get { return new Version((softwareVersion >> 24) & 0xFF, (softwareVersion >> 16) & 0xFF, (softwareVersion) & 0xFFFF); }
		}

		public CameraOrientation Orientation
		{
			get { return orientation; }
		}

		public CameraOptions OptionsSupported
		{
			get { return optionsSupported; }
		}

		public Flash FlashModesSupported
		{
			get { return flashModesSupported; }
		}

		public Exposure ExposureModesSupported
		{
			get { return exposureModesSupported; }
		}

		public WhiteBalance WhiteBalanceModesSupported
		{
			get { return whiteBalanceModesSupported; }
		}

		public Int32 MinZoom
		{
			get { return minZoom; }
		}

		public Int32 MaxZoom
		{
			get { return maxZoom; }
		}

		public Int32 MaxDigitalZoom
		{
			get { return maxDigitalZoom; }
		}

		public float MinZoomFactor
		{
			get { return minZoomFactor; }
		}

		public float MaxZoomFactor
		{
			get { return maxZoomFactor; }
		}

		public float MaxDigitalZoomFactor
		{
			get { return maxDigitalZoomFactor; }
		}

		public Int32 NumImageSizesSupported
		{
			get { return numImageSizesSupported; }
		}

		public Format ImageFormatsSupported
		{
			get { return imageFormatsSupported; }
		}

		public Int32 NumVideoFrameSizesSupported
		{
			get { return numVideoFrameSizesSupported; }
		}

		public Int32 NumVideoFrameRatesSupported
		{
			get { return numVideoFrameRatesSupported; }
		}

		public Format VideoFrameFormatsSupported
		{
			get { return videoFrameFormatsSupported; }
		}

		public Int32 MaxFramesPerBufferSupported
		{
			get { return maxFramesPerBufferSupported; }
		}

		public Int32 MaxBuffersSupported
		{
			get { return maxBuffersSupported; }
		}

		/// <summary>
		/// True only when every bit of the argument is in the mask. With mask 0b0101, 0b0100 gives
		/// true and 0b0110 gives false, and a zero-valued flag always gives true. The other
		/// Supports methods test their masks the same way.
		/// </summary>
		public bool SupportsOption(CameraOptions option) 
		{
			return (optionsSupported & option) == option;
		}

		public bool SupportsImageFormat(Format format)
		{
			return (imageFormatsSupported & format) == format;
		}

		public bool SupportsFlashOption(Flash flash)
		{
			return (flashModesSupported & flash) == flash;
		}

		public bool SupportsExposureMode(Exposure exposure)
		{
			return (exposureModesSupported & exposure) == exposure;
		}

		public bool SupportsWhiteBalanceMode(WhiteBalance mode)
		{
			return (whiteBalanceModesSupported & mode) == mode;
		}
	}
}
