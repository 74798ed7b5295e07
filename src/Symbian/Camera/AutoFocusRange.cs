using System;

namespace Symbian.Camera
{
	/// <summary>
	/// Auto Focus Range constants.
	/// </summary>
	[Flags]
	public enum AutoFocusRange
	{
		/// <summary>
		/// None is zero, so testing it with HasFlag is always true.
		/// </summary>
		None = 0,
		Macro = 1,
		Portrait = 2,
		Normal = 4,
		Infinite = 8
	}
}
