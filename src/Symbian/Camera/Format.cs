/*
 * Image and frame formats as single-bit flags, so a set of supported formats fits in one int.
 */
using System;

namespace Symbian.Camera
{
	/// <summary>
	/// Format constants.
	/// </summary>
	[Flags]
	public enum Format
	{
		Monochrome = 1,
		Format16bitRGB444 = 2,
		Format16BitRGB565 = 4,
		Format32BitRGB888 = 8,
		Jpeg = 16,
		Exif = 32,
		FbsBitmapColor4K = 64,
		FbsBitmapColor64K = 128,
		FbsBitmapColor16M = 256,
		UserDefined = 512,
		YUV420Interleaved = 1024,
		YUV420Planar = 2048,
		YUV422 = 4096,
		YUV422Reversed = 8192,
		YUV444 = 16384,
		YUV420SemiPlanar = 32768,
		/// <summary>
		/// Bit sixteen, value 65536, the highest flag, beyond sixteen bits.
		/// </summary>
		FbsBitmapColor16MU = 65536
	}
}
