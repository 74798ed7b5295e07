/*
 * Exposure modes as bit flags that can be combined with bitwise OR.
 */
using System;

namespace Symbian.Camera
{
	/// <summary>
	/// Exposure constants.
	/// </summary>
	[Flags]
	public enum Exposure
	{
		/// <summary>
		/// Auto is zero, so ANDing cannot detect it; test it by equality.
		/// </summary>
		Auto = 0,
		Night = 1,
		Backlight = 2,
		Center = 4,
		Sport = 8,
		VeryLong = 16,
		Snow = 32,
		Beach = 64,
		Program = 128,
		AperturePriority = 256,
		ShutterPriority = 512,
		Manual = 1024,
		SuperNight = 2048,
		Infra = 4096
	}
}
