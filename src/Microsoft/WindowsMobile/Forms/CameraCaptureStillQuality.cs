namespace Microsoft.WindowsMobile.Forms {
    /// <summary>
    /// Describes the quality of image captured by the camera.
    /// </summary>
    public enum CameraCaptureStillQuality {
        /// <summary>
        /// Default is zero, so an unset quality reads as Default.
        /// </summary>
        Default,
        Low, 
        Normal, 
        High 
    }
}
