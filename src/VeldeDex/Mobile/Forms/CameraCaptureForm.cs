/*
 * Runs a maximized still-image capture screen for a capture dialog owner. The flow is event
 * driven: InitializeCamera reserves a camera, ReserveComplete powers it on, and PowerOnComplete
 * applies default flash, exposure and white balance, prepares capture and starts viewfinder frames
 * into the picture box. Enter starts auto-focus when the camera supports it, or captures directly.
 * The captured bitmap is then shown with Cancel and Select soft keys. Select encodes the bitmap as
 * JPEG into a folder and reports the path to the owner. The options menu is rebuilt for each
 * camera, and a hashtable maps every option item to the size or mode it applies.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.IO;
using Microsoft.WindowsMobile.Forms;
using VeldeDex.Mobile.Camera;
using Symbian.Camera;
using Symbian.Windowing.Bmp;

namespace VeldeDex.Mobile.Forms
{
	internal class CameraCaptureForm : Form
	{
		const string IMAGES_DIRECTORY = "Images";
		/// <summary>
		/// The index is zero-padded to four digits, so index 7 gives PIC-0007.jpg.
		/// </summary>
		const string FILE_NAME_FORMAT = "PIC-{0:0000}.jpg";
		const string MIME_TYPE = "image/jpeg";
		CameraCaptureDialog owner;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Label errorLabel;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemBack;
		private System.Windows.Forms.MenuItem menuItemOptions;
		private System.Windows.Forms.MenuItem menuItemSelect;
		private System.Windows.Forms.MenuItem menuItemCancel;
		Camera.Camera camera;
		Format imageFormat;
		Size imageSize;
		Bitmap takenBitmap;
		/// <summary>
		/// Set by a valid viewfinder frame and cleared when Enter starts a capture, so a second
		/// Enter before a new frame arrives does nothing.
		/// </summary>
		bool readyToCapture;
		/// <summary>
		/// Starts at -1 so the constructor's InitializeCamera(0) is not skipped by the same-index
		/// check.
		/// </summary>
		int currentCameraIndex = -1;
		/// <summary>
		/// Keys are option menu items; values are boxed Size, Flash, Exposure or WhiteBalance
		/// values that the click handlers cast back.
		/// </summary>
		Hashtable menu2option = new Hashtable();

		public CameraCaptureForm(CameraCaptureDialog owner)
		{
			// Either precondition failing throws NotSupportedException before any control or
			// camera is created.
			if (Camera.Camera.CamerasAvailable == 0)
			{
				throw new NotSupportedException();
			}
			if (owner.Mode != CameraCaptureMode.Still)
			{
				throw new NotSupportedException();
			}

			this.owner = owner;
			InitializeComponent();
			InitializeCamera(0);
		}

		/// <summary>
		/// The picture box fills the form, and a hidden red error label sits above it. KeyPreview
		/// lets OnKeyDown see Enter before the child controls do.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.errorLabel = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemBack = new System.Windows.Forms.MenuItem();
			this.menuItemOptions = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			//
			// pictureBox
			//
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(176, 180);
			this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			//
			// errorLabel
			//
			this.errorLabel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.errorLabel.ForeColor = System.Drawing.Color.Red;
			this.errorLabel.Location = new System.Drawing.Point(3, 78);
			this.errorLabel.Name = "errorLabel";
			this.errorLabel.Size = new System.Drawing.Size(170, 39);
			this.errorLabel.Text = "label1";
			this.errorLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.errorLabel.Visible = false;
			//
			// mainMenu
			//
			this.mainMenu.MenuItems.Add(this.menuItemBack);
			this.mainMenu.MenuItems.Add(this.menuItemOptions);
			//
			// menuItemBack
			//
			this.menuItemBack.Text = "Back";
			this.menuItemBack.Click += new System.EventHandler(this.menuItemBack_Click);
			//
			// menuItemOptions
			//
			this.menuItemOptions.Text = "Menu";
			//
			// CameraCaptureForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.errorLabel);
			this.Controls.Add(this.pictureBox);
			this.KeyPreview = true;
			this.Menu = this.mainMenu;
			this.Name = "CaptureDialog";
			this.Text = "CaptureDialog";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		void InitializeCamera(int cameraIndex)
		{
			// Asking for the camera already in use does nothing, which keeps a live camera from
			// being torn down and reserved again.
			if (currentCameraIndex == cameraIndex)
			{
				return;
			}
			FreeCamera();
			currentCameraIndex = cameraIndex;

			camera = new Camera.Camera(cameraIndex);
			// Handlers are attached before Reserve, because Reserve starts the reserve, power-on
			// and viewfinder chain that these events drive.
			camera.ReserveComplete += camera_ReserveComplete;
			camera.PowerOnComplete += camera_PowerOnComplete;
			camera.ViewFinderFrameReady += camera_ViewFinderFrameReady;
			if (camera.SupportsAutoFocus)
			{
				camera.AutoFocusComplete += camera_AutoFocusComplete;
			}
			// Options are built before reserving, so the menu matches this camera even if
			// reservation later fails.
			InitializeOptions();
			camera.Reserve();
		}

		void FreeCamera()
		{
			if (camera == null)
			{
				return;
			}

			// Handlers are detached before power-off and release, then the camera is disposed and
			// the menu and map are emptied for the next InitializeOptions.
			DisposeBitmaps();
			camera.ReserveComplete -= camera_ReserveComplete;
			camera.PowerOnComplete -= camera_PowerOnComplete;
			camera.ViewFinderFrameReady -= camera_ViewFinderFrameReady;
			camera.AutoFocusComplete -= camera_AutoFocusComplete;
			camera.PowerOff();
			camera.Release();
			camera.Dispose();
			camera = null;
			menuItemOptions.MenuItems.Clear();
			menu2option.Clear();
		}

		private void InitializeOptions()
		{
			this.Text = owner.Title;
			CameraInfo info = camera.CameraInfo;
			
			// Formats are tried from 16M colours down to 4K; the first one supported is used for
			// both capture and the size list.
			if (info.SupportsImageFormat(Format.FbsBitmapColor16M)) { imageFormat = Format.FbsBitmapColor16M; }
			else if (info.SupportsImageFormat(Format.FbsBitmapColor64K)) { imageFormat = Format.FbsBitmapColor64K; }
			else if (info.SupportsImageFormat(Format.FbsBitmapColor4K)) { imageFormat = Format.FbsBitmapColor4K; }
			else { throw new NotSupportedException(); }
			MenuItem switchCamera;
			if (Camera.Camera.CamerasAvailable > 1)
			{
				switchCamera = new MenuItem();
				// With more than one camera, switching toggles between indexes 0 and 1, so the
				// label names the camera not in use.
				switchCamera.Text = (currentCameraIndex == 0) ? "Secondary Camera" : "Primary Camera";
				switchCamera.Click += switchCamera_Click;
				menuItemOptions.MenuItems.Add(switchCamera);
			}
			MenuItem mirrorViewFinder;
			if (info.SupportsOption(CameraOptions.ViewFinderMirrorSupported))
			{
				mirrorViewFinder = new MenuItem();
				mirrorViewFinder.Text = "Mirror View Finder";
				mirrorViewFinder.Click += mirrorViewFinder_Click;
				menuItemOptions.MenuItems.Add(mirrorViewFinder);
			}
			Size[] sizes = camera.GetCaptureSizes(imageFormat);
			if (sizes.Length == 0) { throw new NotSupportedException(); }
			// The first reported size is the default; a listed size equal to owner.Resolution
			// replaces it, and a one-entry list gives no Size menu.
			imageSize = sizes[0];
			if (sizes.Length > 1)
			{
				MenuItem size = new MenuItem();
				size.Text = "Size";
				menuItemOptions.MenuItems.Add(size);
				foreach (Size s in sizes)
				{
					MenuItem sizeSubItem = new MenuItem();
					sizeSubItem.Text = String.Format("{0}x{1}", s.Width, s.Height);
					sizeSubItem.Click += sizeSubItem_Click;
					menu2option.Add(sizeSubItem, s);
					size.MenuItems.Add(sizeSubItem);
					if (s == owner.Resolution)
					{
						imageSize = s;
						sizeSubItem.Checked = true;
					}
				}
				// When no size matched the owner's resolution, imageSize is still sizes[0], so its
				// item is marked here.
				if (imageSize == sizes[0]) { size.MenuItems[0].Checked = true; }
			}
			if (info.FlashModesSupported != 0)
			{
				MenuItem flash = new MenuItem();
				flash.Text = "Flash";
				menuItemOptions.MenuItems.Add(flash);
				// CreateSubMenu returns null for unsupported modes. Setting Checked here needs
				// None to be supported, and it matches the Flash.None default applied in
				// camera_PowerOnComplete.
				CreateSubMenu(info, flash, "None", Flash.None).Checked = true;
				CreateSubMenu(info, flash, "Auto", Flash.Auto);
				CreateSubMenu(info, flash, "Forced", Flash.Forced);
				CreateSubMenu(info, flash, "Fill In", Flash.FillIn);
				CreateSubMenu(info, flash, "Red Eye Reduce", Flash.RedEyeReduce);
				CreateSubMenu(info, flash, "Slow Front Sync", Flash.SlowFrontSync);
				CreateSubMenu(info, flash, "Slow Rear Sync", Flash.SlowRearSync);
			}
			if (info.ExposureModesSupported != 0)
			{
				MenuItem exposure = new MenuItem();
				exposure.Text = "Exposure";
				menuItemOptions.MenuItems.Add(exposure);
				CreateSubMenu(info, exposure, "Auto", Exposure.Auto).Checked = true;
				CreateSubMenu(info, exposure, "Night", Exposure.Night);
				CreateSubMenu(info, exposure, "Backlight", Exposure.Backlight);
				CreateSubMenu(info, exposure, "Center", Exposure.Center);
				CreateSubMenu(info, exposure, "Sport", Exposure.Sport);
				CreateSubMenu(info, exposure, "Very Long", Exposure.VeryLong);
				CreateSubMenu(info, exposure, "Beach", Exposure.Beach);
				CreateSubMenu(info, exposure, "Program", Exposure.Program);
				CreateSubMenu(info, exposure, "Aperture Priority", Exposure.AperturePriority);
				CreateSubMenu(info, exposure, "Shutter Priority", Exposure.ShutterPriority);
				CreateSubMenu(info, exposure, "Manual", Exposure.Manual);
				CreateSubMenu(info, exposure, "Super Night", Exposure.SuperNight);
				CreateSubMenu(info, exposure, "Infra-red Sensor", Exposure.Infra);
			}
			if (info.WhiteBalanceModesSupported != 0)
			{
				MenuItem whiteBalance = new MenuItem();
				whiteBalance.Text = "White Balance";
				menuItemOptions.MenuItems.Add(whiteBalance);
				CreateSubMenu(info, whiteBalance, "Auto", WhiteBalance.Auto).Checked = true;
				CreateSubMenu(info, whiteBalance, "Daylight", WhiteBalance.Daylight);
				CreateSubMenu(info, whiteBalance, "Cloudy", WhiteBalance.Cloudy);
				CreateSubMenu(info, whiteBalance, "Tungsten", WhiteBalance.Tungsten);
				CreateSubMenu(info, whiteBalance, "Fluorescent", WhiteBalance.Fluorescent);
				CreateSubMenu(info, whiteBalance, "Flash", WhiteBalance.Flash);
				CreateSubMenu(info, whiteBalance, "Snow", WhiteBalance.Snow);
				CreateSubMenu(info, whiteBalance, "Beach", WhiteBalance.Beach);
				CreateSubMenu(info, whiteBalance, "Manual", WhiteBalance.Manual);
			}
		}

		/// <summary>
		/// Each overload adds an item only for a supported mode, records the mode in menu2option
		/// and wires that mode's click handler; otherwise it adds nothing and returns null.
		/// </summary>
		MenuItem CreateSubMenu(CameraInfo info, MenuItem parent, string name, Flash flash)
		{
			MenuItem subItem = null;
			if (info.SupportsFlashOption(flash))
			{
				subItem = new MenuItem();
				subItem.Text = name;
				subItem.Click += flashSubItem_Click;
				parent.MenuItems.Add(subItem);
				menu2option.Add(subItem, flash);
			}
			return subItem;
		}

		MenuItem CreateSubMenu(CameraInfo info, MenuItem parent, string name, Exposure exposure)
		{
			MenuItem subItem = null;
			if (info.SupportsExposureMode(exposure))
			{
				subItem = new MenuItem();
				subItem.Text = name;
				subItem.Click += exposureSubItem_Click;
				parent.MenuItems.Add(subItem);
				menu2option.Add(subItem, exposure);
			}
			return subItem;
		}

		MenuItem CreateSubMenu(CameraInfo info, MenuItem parent, string name, WhiteBalance whiteBalance)
		{
			MenuItem subItem = null;
			if (info.SupportsWhiteBalanceMode(whiteBalance))
			{
				subItem = new MenuItem();
				subItem.Text = name;
				subItem.Click += whiteBalanceSubItem_Click;
				parent.MenuItems.Add(subItem);
				menu2option.Add(subItem, whiteBalance);
			}
			return subItem;
		}

		void StartViewFinder()
		{
			// Frames are requested at the picture box size, and camera_ViewFinderFrameReady shows
			// them as delivered.
			camera.StartViewFinder(pictureBox.Size);
		}

		void PrepareImageCapture()
		{
			if (camera == null)
			{
				return;
			}
			// Both handlers are removed first so repeat calls, such as after a size change, leave
			// exactly one subscription chosen by format.
			camera.ImageBitmapReady -= camera_ImageBitmapReady;
			camera.ImageDataReady -= camera_ImageDataReady;
			camera.PrepareImageCapture(imageFormat, imageSize);
			if (imageFormat == Format.Jpeg || imageFormat == Format.Exif)
			{
				camera.ImageDataReady += camera_ImageDataReady;
			}
			else
			{
				this.camera.ImageBitmapReady += this.camera_ImageBitmapReady;
			}
		}

		void CaptureImage()
		{
			if (camera == null)
			{
				return;
			}
			// The viewfinder stops before the capture; HideSelection restarts it once the result
			// is dismissed or capture fails.
			camera.StopViewFinder();
			camera.CaptureImage();
		}

		void ShowSelection(Bitmap bitmap)
		{
			// The full-size bitmap is kept for saving while the picture box shows a copy scaled to
			// fit.
			this.takenBitmap = bitmap;
			this.pictureBox.Image = ScaleBitmap(bitmap, this.pictureBox.Size);
			this.mainMenu.MenuItems.Clear();
			// Cancel and Select are created on the first capture only and reused afterwards.
			if (menuItemCancel == null)
			{
				menuItemCancel = new MenuItem();
				menuItemCancel.Text = "Cancel";
				menuItemCancel.Click += menuItemCancel_Click;
				menuItemSelect = new MenuItem();
				menuItemSelect.Text = "Select";
				menuItemSelect.Click += menuItemSelect_Click;
			}
			this.mainMenu.MenuItems.Add(menuItemCancel);
			this.mainMenu.MenuItems.Add(menuItemSelect);
		}

		void HideSelection()
		{
			this.mainMenu.MenuItems.Clear();
			this.mainMenu.MenuItems.Add(menuItemBack);
			this.mainMenu.MenuItems.Add(menuItemOptions);
			DisposeBitmaps();
			StartViewFinder();
		}

		void DisposeBitmaps()
		{
			if (this.takenBitmap != null)
			{
				this.takenBitmap.Dispose();
				this.takenBitmap = null;
			}
			// The picture box is cleared before its image is disposed, so the control never holds
			// a disposed image.
			if (this.pictureBox.Image != null)
			{
				Image oldImage = this.pictureBox.Image;
				this.pictureBox.Image = null;
				oldImage.Dispose();
			}
		}

		/// <summary>
		/// Returns the input when it already fits; otherwise it returns a new bitmap scaled by the
		/// smaller ratio. Example: 640x480 into 176x180 gives ratios 0.275 and 0.375, so the result
		/// is 176x132.
		/// </summary>
		Bitmap ScaleBitmap(Bitmap bitmap, Size fitInto)
		{
			if (bitmap.Width <= fitInto.Width && bitmap.Height <= fitInto.Height)
			{
				return bitmap;
			}
			double ratioWidth = (double) fitInto.Width/(double) bitmap.Width;
			double ratioHeight = (double) fitInto.Height/(double) bitmap.Height;
			double ratio = Math.Min(ratioWidth, ratioHeight);
			// Casting to int truncates, so the scaled edges never exceed fitInto.
			Bitmap resultBitmap = new Bitmap((int) (ratio*bitmap.Width), (int) (ratio*bitmap.Height));
			using (Graphics graph = Graphics.FromImage(resultBitmap))
			{
				graph.DrawImage(bitmap,
				                new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
				                new Rectangle(0, 0, bitmap.Width, bitmap.Height),
				                GraphicsUnit.Pixel);
			}
			return resultBitmap;
		}

		void SaveImage()
		{
			if (takenBitmap == null)
			{
				return;
			}
			
			string directoryName = owner.InitialDirectory;
			if (directoryName == null || directoryName.Length == 0)
			{
				// Without an initial directory, uses E: when that drive exists, otherwise
				// C:\Data\Images; the folder is made when it does not exist yet.
				if (Directory.Exists(@"E:\"))
				{
					directoryName = @"E:\Images";
				}
				else
				{
					directoryName = @"C:\Data\Images";
				}
				Directory.CreateDirectory(directoryName);
			}
			string fileName = owner.DefaultFileName;
			string pathName;
			if (fileName == null || fileName.Length == 0)
			{
				// Numbers start at 1 and rise until the path is free. If PIC-0001.jpg and
				// PIC-0002.jpg exist, the result is PIC-0003.jpg.
				int index = 0;
				do
				{
					fileName = String.Format(FILE_NAME_FORMAT, ++index);
					pathName = Path.Combine(directoryName, fileName);
				}
				while (File.Exists(pathName));
			}
			else
			{
				pathName = Path.Combine(directoryName, fileName);
			}
			// The native bitmap behind takenBitmap is encoded as JPEG, and the using block
			// disposes the encoder once conversion ends.
			using (CImageEncoder encoder = CImageEncoder.CreateForFile(pathName, MIME_TYPE))
			{
				encoder.Convert(takenBitmap.NativeBitmap);
			}
			// The owner gets the path only after encoding returns.
			owner.SetFileName(pathName);
		}

		void ShowError(string msg, params object[] args)
		{
			this.pictureBox.Image = null;
			// While the label is visible, camera_ViewFinderFrameReady stops replacing the picture
			// and stops setting readyToCapture.
			this.errorLabel.Text = String.Format(msg, args);
			this.errorLabel.Visible = true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					if (camera != null && readyToCapture)
					{
						readyToCapture = false;
						// Soft keys are removed while focus or capture is pending; ShowSelection
						// or HideSelection puts keys back.
						this.mainMenu.MenuItems.Clear();
						if (camera.SupportsAutoFocus)
						{
							// With auto-focus, capture waits for camera_AutoFocusComplete instead
							// of starting here.
							camera.DoAutoFocus();
						}
						else
						{
							CaptureImage();
						}
					}
					break;
				case Keys.Up:
					break;
				case Keys.Right:
					break;
				case Keys.Down:
					break;
			}
			base.OnKeyDown(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			// Bitmaps are released before the camera is powered off, released and disposed.
			DisposeBitmaps();
			FreeCamera();
			base.OnClosed(e);
		}

		private void menuItemBack_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a modal form closes it, which runs OnClosed.
			base.DialogResult = DialogResult.Cancel;
		}

		private void menuItemCancel_Click(object sender, EventArgs e)
		{
			HideSelection();
		}

		private void menuItemSelect_Click(object sender, EventArgs e)
		{
			// The image is saved before the result is set, so the owner holds the file path by the
			// time the dialog returns OK.
			SaveImage();
			base.DialogResult = DialogResult.OK;
		}

		private void sizeSubItem_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (camera == null || mi == null)
			{
				return;
			}
			// A new size needs capture to be prepared again; the check mark then moves to the
			// clicked item among its siblings.
			this.imageSize = (Size) menu2option[mi];
			PrepareImageCapture();
			foreach (MenuItem menuItem in mi.Parent.MenuItems)
			{
				menuItem.Checked = (mi == menuItem);
			}
		}

		private void flashSubItem_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (camera == null || mi == null)
			{ 
				return;
			}
			// The mode is applied to the camera at once, then only the clicked sibling stays
			// checked.
			camera.Flash = (Flash) menu2option[mi];
			foreach (MenuItem menuItem in mi.Parent.MenuItems)
			{
				menuItem.Checked = (mi == menuItem);
			}
		}

		private void exposureSubItem_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (camera == null || mi == null)
			{ 
				return;
			}
			camera.Exposure = (Exposure) menu2option[mi];
			foreach (MenuItem menuItem in mi.Parent.MenuItems)
			{
				menuItem.Checked = (mi == menuItem);
			}
		}

		private void whiteBalanceSubItem_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (camera == null || mi == null)
			{ 
				return;
			}
			camera.WhiteBalance = (WhiteBalance) menu2option[mi];
			foreach (MenuItem menuItem in mi.Parent.MenuItems)
			{
				menuItem.Checked = (mi == menuItem);
			}
		}

		private void switchCamera_Click(object sender, EventArgs e)
		{
			// 1 - index toggles between 0 and 1.
			InitializeCamera(1 - currentCameraIndex);
		}

		private void mirrorViewFinder_Click(object sender, EventArgs e)
		{
			camera.ViewFinderMirror = !camera.ViewFinderMirror;
		}

		private void camera_ReserveComplete(object sender, CameraEventArgs ev)
		{
			if (this.camera != null)
			{
				// An error of 0 means success. Any other code is shown, and the camera is freed,
				// which ends the event chain.
				if (ev.Error == 0)
				{
					camera.PowerOn();
				}
				else
				{
					ShowError("Camera used by other application ({0})", ev.Error);
					FreeCamera();
				}
			}
		}

		private void camera_PowerOnComplete(object sender, CameraEventArgs ev)
		{
			if (this.camera != null)
			{
				if (ev.Error == 0)
				{
					// These defaults match the items checked by default in InitializeOptions.
					camera.Flash = Flash.None;
					camera.Exposure = Exposure.Auto;
					camera.WhiteBalance = WhiteBalance.Auto;
					PrepareImageCapture();
					StartViewFinder();
				}
				else
				{
					ShowError("Can't turn on camera ({0})", ev.Error);
					FreeCamera();
				}
			}
		}

		private void camera_ViewFinderFrameReady(object sender, CameraBitmapEventArgs ev)
		{
			// A frame counts only without error, with a frame present and with no error showing.
			// It replaces the picture box image and enables Enter.
			if (ev.Error == 0 && !this.errorLabel.Visible && ev.Frame != null)
			{
				readyToCapture = true;
				this.pictureBox.Image = ev.Frame;
			}
		}

		private void camera_AutoFocusComplete(object sender, CameraEventArgs ev)
		{
			if (this.camera != null)
			{
				// A focus result of 0 leads to capture. On an error, the view goes back to
				// viewfinder mode with Back and Menu.
				if (ev.Error == 0)
				{
					CaptureImage();
				}
				else
				{
					HideSelection();
				}
			}
		}

		private void camera_ImageDataReady(object sender, CameraDataEventArgs ev)
		{
		}

		private void camera_ImageBitmapReady(object sender, CameraBitmapEventArgs ev)
		{
			// A missing frame or an error code returns to the viewfinder instead of showing a
			// selection.
			if (ev.Error == 0 && ev.Frame != null)
			{
				ShowSelection(ev.Frame);
			}
			else
			{
				HideSelection();
			}
		}
	}
}
