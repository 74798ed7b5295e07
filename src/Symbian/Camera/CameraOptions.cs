/*
 * Camera capability flags, each a distinct power of two, so supported options combine with OR and
 * test with AND.
 */
using System;

namespace Symbian.Camera
{
	/// <summary>
	/// Supported options.
	/// </summary>
	[Flags]
	public enum CameraOptions
	{
		ViewFinderDirectSupported = 1,
		ViewFinderBitmapsSupported = 2,
		ImageCaptureSupported = 4,
		VideoCaptureSupported = 8,
		ViewFinderMirrorSupported = 16,
		ContrastSupported = 32,
		BrightnessSupported = 64,
		ViewFinderClippingSupported = 128,
		ImageClippingSupported = 256,
		/// <summary>
		/// Highest flag; all ten together sum to 1023.
		/// </summary>
		VideoClippingSupported = 512
	}
}
