/*
 * Tests drive the capture screen that CameraCaptureDialog shows, pressing keys and clicking menu
 * items without a real window, then check the saved file, the dialog's result and the camera's
 * settings. The nested CaptureScreen subclass reaches the form's protected key handling and
 * closing, finds menu items by their texts, reads the form's private camera field by reflection
 * and returns the picture box's image. Each test gets its own random temporary folder as the
 * dialog's InitialDirectory. Open closes any screen still open before making a new one, and
 * Dispose closes the last screen and deletes the folder with its files.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Forms;
using Symbian.Avkon;
using Symbian.Camera;
using VeldeDex.Mobile.Forms;
using Xunit;
using Camera = VeldeDex.Mobile.Camera.Camera;

// The emulated camera device is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The capture screen as CameraCaptureDialog.ShowDialog makes it, on the emulated device.
    /// </summary>
    public class CaptureScreenTests : IDisposable
    {
        /// <summary>
        /// A fresh random folder for each test instance, created in the constructor and removed
        /// recursively in Dispose.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly CameraCaptureDialog dialog = new CameraCaptureDialog();
        /// <summary>
        /// Null while no screen is open; Open and Close keep at most one screen alive.
        /// </summary>
        private CaptureScreen screen;

        /// <summary>
        /// Reaches the form's key handling and its closing, as the window system would.
        /// </summary>
        private class CaptureScreen : CameraCaptureForm
        {
            public CaptureScreen(CameraCaptureDialog owner) : base(owner)
            {
            }

            public void Press(Keys key)
            {
                // Calls OnKeyDown directly, so no window or focus is needed.
                this.OnKeyDown(new KeyEventArgs(key));
            }

            public void Free()
            {
                // Close calls this before dropping a screen, so every opened screen also runs its
                // closing code.
                this.OnClosed(EventArgs.Empty);
            }

            public MenuItem Item(params string[] path)
            {
                // Walks down from the form's main menu one level for each text; Single throws when
                // a text is missing or appears twice, and with no texts at all the final cast of
                // the main menu fails.
                Menu menu = this.Menu;
                foreach (string text in path)
                {
                    menu = menu.MenuItems.Cast<MenuItem>().Single(item => item.Text == text);
                }
                return (MenuItem)menu;
            }

            public string[] Texts(Menu menu)
            {
                return menu.MenuItems.Cast<MenuItem>().Select(item => item.Text).ToArray();
            }

            public Camera Camera
            {
                // The form keeps its camera in a private field named camera, read here by
                // reflection; it is null when the camera could not be opened.
                get { return (Camera)typeof(CameraCaptureForm).GetField("camera", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
            }

            public Image Picture
            {
                // The form is expected to hold exactly one PictureBox, which shows either the view
                // finder or the captured still.
                get { return this.Controls.OfType<PictureBox>().Single().Image; }
            }
        }

        public CaptureScreenTests()
        {
            Directory.CreateDirectory(this.directory);
            this.dialog.InitialDirectory = this.directory;
        }

        public void Dispose()
        {
            this.Close();
            Directory.Delete(this.directory, true);
        }

        private void Open()
        {
            this.Close();
            this.screen = new CaptureScreen(this.dialog);
        }

        private void Close()
        {
            if (this.screen != null)
            {
                this.screen.Free();
                this.screen = null;
            }
        }

        /// <summary>
        /// Enter, then Select; returns the saved picture's size.
        /// </summary>
        private Size Capture()
        {
            this.screen.Press(Keys.Enter);
            this.screen.Item("Select").PerformClick();
            // Select should close the screen with OK after the dialog's FileName is set.
            Assert.Equal(DialogResult.OK, this.screen.DialogResult);
            // Image.FromFile keeps the file open until the image is disposed, so the using block
            // lets Dispose delete the folder afterwards.
            using (Image image = Image.FromFile(this.dialog.FileName))
            {
                Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
                return image.Size;
            }
        }

        [Fact]
        public void EnterThenSelectSavesTheFirstFreeNameOrTheDefaultName()
        {
            this.Open();
            int focused = 0;
            // One Enter-and-Select on camera 0 yields exactly one autofocus completion.
            this.screen.Camera.AutoFocusComplete += (sender, ev) => focused++;
            // Without a Resolution the picture is saved at 640x480, the first size camera 0 lists.
            Assert.Equal(new Size(640, 480), this.Capture());
            Assert.Equal(1, focused);
            Assert.Equal(Path.Combine(this.directory, "PIC-0001.jpg"), this.dialog.FileName);

            this.Open();
            // The same dialog is reused, so PIC-0001.jpg already exists and the next free number
            // is 0002.
            this.Capture();
            Assert.Equal(Path.Combine(this.directory, "PIC-0002.jpg"), this.dialog.FileName);

            // A DefaultFileName replaces the numbered name.
            this.dialog.DefaultFileName = "shot.jpg";
            this.Open();
            this.Capture();
            Assert.Equal(Path.Combine(this.directory, "shot.jpg"), this.dialog.FileName);

            // Without an initial directory the default images folder is used, and made when missing;
            // here it lies below the working directory.
            this.dialog.InitialDirectory = null;
            string current = Environment.CurrentDirectory;
            // The working directory is process-wide, so it is restored in finally even when a
            // capture fails.
            Environment.CurrentDirectory = this.directory;
            try
            {
                this.Open();
                this.Capture();
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
            Assert.Equal(Path.Combine(@"C:\Data\Images", "shot.jpg"), this.dialog.FileName);
        }

        [Fact]
        public void CancelRetakesAndBackLeavesWithNothing()
        {
            this.Open();
            Image viewFinder = this.screen.Picture;
            Assert.NotNull(viewFinder);
            // After Enter the softkeys become Cancel and Select, and the picture box shows a
            // different image, the captured still.
            this.screen.Press(Keys.Enter);
            Assert.Equal(new[] { "Cancel", "Select" }, this.screen.Texts(this.screen.Menu));
            Assert.NotSame(viewFinder, this.screen.Picture);

            this.screen.Item("Cancel").PerformClick();
            Assert.Equal(new[] { "Back", "Menu" }, this.screen.Texts(this.screen.Menu));
            // Cancel discards the still and restarts the view finder instead of leaving the
            // screen.
            Assert.True(this.screen.Camera.ViewFinderActive);
            Assert.NotNull(this.screen.Picture);
            this.screen.Press(Keys.Enter);
            Assert.Equal(new[] { "Cancel", "Select" }, this.screen.Texts(this.screen.Menu));

            this.screen.Item("Cancel").PerformClick();
            // Back from the view finder ends with Cancel, an empty FileName and no file written.
            this.screen.Item("Back").PerformClick();
            Assert.Equal(DialogResult.Cancel, this.screen.DialogResult);
            Assert.Equal(string.Empty, this.dialog.FileName);
            Assert.Empty(Directory.GetFiles(this.directory));
        }

        [Fact]
        public void SizeMenuPreselectsTheResolutionAndSetsTheSavedSize()
        {
            // Resolution decides which Size item starts checked.
            this.dialog.Resolution = new Size(320, 240);
            this.Open();
            MenuItem size = this.screen.Item("Menu", "Size");
            Assert.Equal(new[] { "640x480", "320x240", "160x120" }, this.screen.Texts(size));
            Assert.Equal(new[] { "320x240" }, size.MenuItems.Cast<MenuItem>().Where(item => item.Checked).Select(item => item.Text));

            // Clicking another size moves the check and sets the size the capture is saved at.
            this.screen.Item("Menu", "Size", "160x120").PerformClick();
            Assert.Equal(new[] { "160x120" }, size.MenuItems.Cast<MenuItem>().Where(item => item.Checked).Select(item => item.Text));
            Assert.Equal(new Size(160, 120), this.Capture());
        }

        [Fact]
        public void OptionMenusListTheCameraModesAndSetThem()
        {
            this.Open();
            Assert.Equal(new[] { "None", "Auto", "Forced", "Red Eye Reduce" }, this.screen.Texts(this.screen.Item("Menu", "Flash")));
            Assert.Equal(new[] { "Auto", "Night", "Backlight", "Sport" }, this.screen.Texts(this.screen.Item("Menu", "Exposure")));
            Assert.Equal(new[] { "Auto", "Daylight", "Cloudy", "Tungsten", "Fluorescent" }, this.screen.Texts(this.screen.Item("Menu", "White Balance")));

            this.screen.Item("Menu", "Flash", "Forced").PerformClick();
            this.screen.Item("Menu", "Exposure", "Sport").PerformClick();
            this.screen.Item("Menu", "White Balance", "Tungsten").PerformClick();
            Assert.Equal(Flash.Forced, this.screen.Camera.Flash);
            Assert.Equal(Exposure.Sport, this.screen.Camera.Exposure);
            Assert.Equal(WhiteBalance.Tungsten, this.screen.Camera.WhiteBalance);
            // Items in a mode menu are checked like radio buttons, so choosing Forced unchecks
            // None.
            Assert.True(this.screen.Item("Menu", "Flash", "Forced").Checked);
            Assert.False(this.screen.Item("Menu", "Flash", "None").Checked);

            Image before = this.screen.Picture;
            // Mirroring changes the camera setting and redraws the view finder into a new image.
            this.screen.Item("Menu", "Mirror View Finder").PerformClick();
            Assert.True(this.screen.Camera.ViewFinderMirror);
            Assert.NotSame(before, this.screen.Picture);
        }

        [Fact]
        public void SwitchingToTheSecondCameraRebuildsTheMenuAndCapturesWithoutAutofocus()
        {
            this.Open();
            this.screen.Item("Menu", "Secondary Camera").PerformClick();
            // For the second camera the rebuilt menu drops Flash, White Balance and the 640x480
            // size, and the switch item now reads Primary Camera.
            Assert.Equal(new[] { "Primary Camera", "Mirror View Finder", "Size", "Exposure" }, this.screen.Texts(this.screen.Item("Menu")));
            Assert.Equal(new[] { "320x240", "160x120" }, this.screen.Texts(this.screen.Item("Menu", "Size")));
            Assert.False(this.screen.Camera.SupportsAutoFocus);
            // The capture still completes without autofocus support, at 320x240, the first size
            // this camera lists.
            Assert.Equal(new Size(320, 240), this.Capture());
        }

        [Fact]
        public void RefusesOtherModesAndShowsACameraHeldElsewhere()
        {
            this.dialog.Mode = CameraCaptureMode.VideoOnly;
            // VideoOnly is refused in the constructor, so no screen is kept.
            Assert.Throws<NotSupportedException>(() => new CaptureScreen(this.dialog));

            this.dialog.Mode = CameraCaptureMode.Still;
            // Camera 0 is reserved by another Camera while the screen opens and released only
            // afterwards.
            using (Camera other = new Camera(0))
            {
                other.Reserve();
                this.Open();
                other.Release();
            }
            // The screen shows a single Label with the error instead of a camera.
            Label error = this.screen.Controls.OfType<Label>().Single();
            Assert.Equal("Camera used by other application (-14)", error.Text);
            Assert.Null(this.screen.Camera);
        }

        [Fact]
        public void ChooseContactDialogActivatesTheContactsView()
        {
            // The contacts dialog returns OK, and the view server keeps the view it activated,
            // which is read back here.
            Assert.Equal(DialogResult.OK, new ChooseContactDialog().ShowDialog());
            Assert.Equal(0x101F4CCE, CAknAppUi.Instance.ActiveView.AppUid);
            Assert.Equal(1, CAknAppUi.Instance.ActiveView.ViewUid);
        }
    }
}
