namespace Symbian.Camera
{
	/// <summary>
	/// Camera Orientation constants.
	/// </summary>
	public enum CameraOrientation
	{
		/// <summary>
		/// Plain values, not flags; a camera has exactly one orientation.
		/// </summary>
		Outwards = 0,
		Inwards = 1,
		Mobile = 2,
		Unknown = 3
	}
}
