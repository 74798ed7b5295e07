using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Forms;

namespace Example
{
    /// <summary>
    /// The application's part: shows CameraCaptureDialog (arguments: DIRECTORY [WIDTHxHEIGHT])
    /// or, with the argument contact, ChooseContactDialog, and prints what it returns.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "contact")
            {
                Console.WriteLine(new ChooseContactDialog().ShowDialog());
                return;
            }
            CameraCaptureDialog dialog = new CameraCaptureDialog();
            dialog.InitialDirectory = (args.Length > 0) ? args[0] : Environment.CurrentDirectory;
            if (args.Length > 1)
            {
                string[] size = args[1].Split('x');
                dialog.Resolution = new Size(int.Parse(size[0]), int.Parse(size[1]));
            }
            DialogResult result = dialog.ShowDialog();
            Console.WriteLine("{0} {1}", result, dialog.FileName);
        }
    }
}
