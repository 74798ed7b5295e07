/*
 * Declares a component with nothing in it but a parameterless constructor.
 */
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public class SelectPictureDialog : System.ComponentModel.Component
    {
        public SelectPictureDialog()
        {
        }
    }
}
