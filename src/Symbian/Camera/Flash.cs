/*
 * Flash modes as combinable bit flags; None, being zero, means no bit set.
 */
using System;

namespace Symbian.Camera
{
	/// <summary>
	/// Flash constants.
	/// </summary>
	[Flags]
	public enum Flash
	{
		None = 0,
		Auto = 1,
		Forced = 2,
		FillIn = 4,
		RedEyeReduce = 8,
		SlowFrontSync = 16,
		SlowRearSync = 32,
		Manual = 64
	}
}
