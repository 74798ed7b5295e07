namespace Microsoft.WindowsMobile.Forms {
    /// <summary>
    /// Describes the camera capture mode.
    /// </summary>
    public enum CameraCaptureMode {
        /// <summary>
        /// Still is the default value, being the first member.
        /// </summary>
        Still, 
        VideoOnly, 
        VideoWithAudio 
    }
}
