/*
 * White balance modes as bit flags; Auto is zero, the value with no bits set.
 */
using System;

namespace Symbian.Camera
{
	/// <summary>
	/// White Balance constants.
	/// </summary>
	[Flags]
	public enum WhiteBalance
	{
		Auto = 0,
		Daylight = 1,
		Cloudy = 2,
		Tungsten = 4,
		Fluorescent = 8,
		Flash = 16,
		Snow = 32,
		Beach = 64,
		Manual = 128
	}
}
