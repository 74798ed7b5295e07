/*
 * Handler signature for events that pass the raising object and a CameraEventArgs.
 */
namespace VeldeDex.Mobile.Camera
{
    public delegate void CameraEventHandler(
        object sender, CameraEventArgs ev);
}
