/*
 * Handler signature for events that pass the raising object and a CameraBitmapEventArgs.
 */
namespace VeldeDex.Mobile.Camera
{
    public delegate void CameraBitmapEventHandler(
        object sender, CameraBitmapEventArgs ev);
}
