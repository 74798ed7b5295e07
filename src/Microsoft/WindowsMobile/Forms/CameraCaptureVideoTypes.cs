/*
 * Video capture types; All sets all sixteen low bits, covering Standard and Messaging.
 */
namespace Microsoft.WindowsMobile.Forms {
    public enum CameraCaptureVideoTypes {
        All = 0x0ffff, 
        Standard = 1, 
        Messaging = 2, 
    }
}
