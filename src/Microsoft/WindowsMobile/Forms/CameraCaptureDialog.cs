/*
 * Holds the settings for one camera capture as a Component and shows them through a VeldeDex
 * CameraCaptureForm. A caller sets properties such as Mode, Resolution and Title, then calls
 * ShowDialog, which hands this object to a new form and returns that form's dialog result.
 * FileName is read-only from outside and changes only through the internal SetFileName, so it
 * stays empty until other code in the assembly sets it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public class CameraCaptureDialog : Component
    {
        private static readonly string DEFAULT_TITLE = "Camera";

        private string defaultFileName;
        private string fileName;
        private string initialDirectory;
        private CameraCaptureMode mode;
        private Control owner;
        private Size resolution;
        private CameraCaptureStillQuality stillQuality;
        private string title;
        private TimeSpan videoTimeLimit;
        private CameraCaptureVideoTypes videoTypes;

        /// <summary>
        /// The defaults are still mode, an empty Resolution, default quality, all video types and
        /// the title "Camera". InitialDirectory and Owner stay null and VideoTimeLimit stays zero,
        /// because they are not set here.
        /// </summary>
        public CameraCaptureDialog()
        {
            this.defaultFileName = string.Empty;
            this.fileName = string.Empty;
            this.mode = CameraCaptureMode.Still;
            this.resolution = Size.Empty;
            this.stillQuality = CameraCaptureStillQuality.Default;
            this.title = DEFAULT_TITLE;
            this.videoTypes = CameraCaptureVideoTypes.All;
        }
        public string DefaultFileName
        {
            get
            {
                return this.defaultFileName;
            }
            set
            {
                this.defaultFileName = value;
            }
        }
        /// <summary>
        /// There is no setter, so callers can only read this value, and it starts as an empty
        /// string.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }
        public string InitialDirectory
        {
            get
            {
                return this.initialDirectory;
            }
            set
            {
                this.initialDirectory = value;
            }
        }
        public CameraCaptureMode Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                this.mode = value;
            }
        }
        public Control Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }
        public Size Resolution
        {
            get
            {
                return this.resolution;
            }
            set
            {
                this.resolution = value;
            }
        }
        public CameraCaptureStillQuality StillQuality
        {
            get
            {
                return this.stillQuality;
            }
            set
            {
                this.stillQuality = value;
            }
        }
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }
        public TimeSpan VideoTimeLimit
        {
            get
            {
                return this.videoTimeLimit;
            }
            set
            {
                this.videoTimeLimit = value;
            }
        }
        public CameraCaptureVideoTypes VideoTypes
        {
            get
            {
                return this.videoTypes;
            }
            set
            {
                this.videoTypes = value;
            }
        }
        /// <summary>
        /// A new form is built on each call and given this object, so it works from the settings as
        /// they are at that moment. Its DialogResult is passed straight back to the caller.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDialog()
        {
            VeldeDex.Mobile.Forms.CameraCaptureForm form = new VeldeDex.Mobile.Forms.CameraCaptureForm(this);
            return form.ShowDialog();
        }
        /// <summary>
        /// This is internal so that only code in this assembly can set the FileName that callers
        /// read.
        /// </summary>
        internal void SetFileName(string fileName)
        {
            this.fileName = fileName;
        }
    }
}
