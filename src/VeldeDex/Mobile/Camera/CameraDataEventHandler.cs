/*
 * Handler signature for events that pass the raising object and a CameraDataEventArgs.
 */
namespace VeldeDex.Mobile.Camera
{
    public delegate void CameraDataEventHandler(
        object sender, CameraDataEventArgs ev);
}
