/*
 * Downloads an update file, chosen by the last license check, to a path the user picks, and shows
 * progress while it runs. The caller must pass a LicenseFile through SetLicenseFile before showing
 * the dialog. Load asks for the target file, then splits LastCheckDownloadUrlInfo on '|' and
 * builds _downloadUrl for the HTTP or FTP status. Shown runs the matching download on the UI
 * thread, using Application.DoEvents to stay responsive, and closes with OK on success or Cancel
 * on failure or user cancel. The caller then reads DownloadedFilePath.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace NorreTix.DnsUpdaterShared
{
    public class DlgDownloadUpdates : Form
    {
        #region Component Designer generated fields
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Label labelSource;
        internal System.Windows.Forms.Label labelTarget;
        internal System.Windows.Forms.Label labelTotalSize;
        internal System.Windows.Forms.Label labelDownloaded;
        internal System.Windows.Forms.Button buttonCancel;
        internal System.Windows.Forms.ProgressBar progressBar;
        #endregion

        #region fields

        /// <summary>
        /// Set by the Cancel button and checked after every chunk by both download loops; Load
        /// resets it.
        /// </summary>
        private bool _cancelled;
        /// <summary>
        /// Filled by SelectTargetFile and stays null if the user cancels the save dialog.
        /// </summary>
        private string _downloadedFilePath;
        /// <summary>
        /// Built in Load from the license file's pipe-separated info and read by both download
        /// methods.
        /// </summary>
        private string _downloadUrl;
        /// <summary>
        /// Copied from the fourth and fifth pipe-separated fields in the FTP branch of Load.
        /// </summary>
        private string _ftpUsername;
        private string _ftpPassword;
        /// <summary>
        /// Load and Shown dereference this without a null check, so it has to be set before the
        /// dialog is shown.
        /// </summary>
        private LicenseFile _licenseFile;
        #endregion

        #region constructors

        public DlgDownloadUpdates()
        {
            this.InitializeComponent();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgDownloadUpdates));
            this.labelSource = new System.Windows.Forms.Label();
            this.labelTarget = new System.Windows.Forms.Label();
            this.labelTotalSize = new System.Windows.Forms.Label();
            this.labelDownloaded = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelSource
            // 
            resources.ApplyResources(this.labelSource, StringTable.Get(-1200065138));
            this.labelSource.Name = StringTable.Get(-1200065138);
            // 
            // labelTarget
            // 
            resources.ApplyResources(this.labelTarget, StringTable.Get(-1200065157));
            this.labelTarget.Name = StringTable.Get(-1200065157);
            // 
            // labelTotalSize
            // 
            resources.ApplyResources(this.labelTotalSize, StringTable.Get(-1200065176));
            this.labelTotalSize.Name = StringTable.Get(-1200065176);
            // 
            // labelDownloaded
            // 
            resources.ApplyResources(this.labelDownloaded, StringTable.Get(-1200065188));
            this.labelDownloaded.Name = StringTable.Get(-1200065188);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, StringTable.Get(-1200068932));
            this.buttonCancel.Name = StringTable.Get(-1200068932);
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, StringTable.Get(-1200065216));
            this.progressBar.Name = StringTable.Get(-1200065216);
            // 
            // DlgDownloadUpdates
            // 
            resources.ApplyResources(this, StringTable.Get(-1200068968));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSource);
            this.Controls.Add(this.labelTarget);
            this.Controls.Add(this.labelTotalSize);
            this.Controls.Add(this.labelDownloaded);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.Get(-1200065230);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgDownloadUpdates_Load);
            this.Shown += new System.EventHandler(this.DlgDownloadUpdates_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region setter/getter

        internal LicenseFile GetLicenseFile()
        {
            return this._licenseFile;
        }

        /// <summary>
        /// Must be called before Show or ShowDialog, because the Load and Shown handlers read the
        /// license file.
        /// </summary>
        internal void SetLicenseFile(LicenseFile licenseFile)
        {
            this._licenseFile = licenseFile;
        }

        /// <summary>
        /// Meaningful to the caller only when the dialog closed with DialogResult.OK.
        /// </summary>
        public string DownloadedFilePath
        {
            get
            {
                return this._downloadedFilePath;
            }
        }

        #endregion

        #region form events

        private void DlgDownloadUpdates_Load(object sender, EventArgs e)
        {
            this._cancelled = false;
            this.SelectTargetFile();
            // SelectTargetFile reports a cancelled save dialog only through DialogResult, so this
            // check is what stops the URL from being built.
            if (this.DialogResult == DialogResult.Abort)
            {
                return;
            }
            string urlInfo = this.GetLicenseFile().LastCheckDownloadUrlInfo;
            // With fields [F0, F1, F2, F3, F4], HTTP builds (optional prefix) + F0 + F2. FTP
            // without a user builds the same shape, and FTP with a user builds prefix + F3 + sep +
            // F4 + sep2 + F0 + sep + F1 + F2.
            string[] parts = urlInfo.Split(new char[] { '|' });

            if (this.GetLicenseFile().LastCheckStatus == LicenseFile.LicenseCheckStatus.UPDATE_VIA_HTTP)
            {
                // _downloadUrl is still null here, and C# concatenation treats null as empty. So
                // when the first four characters of F0 match the looked-up string, the URL is just
                // F0 + F2; otherwise the looked-up prefix goes in front.
                if (parts[0].Substring(0, 4) != StringTable.Get(-1200065253))
                {
                    this._downloadUrl = StringTable.Get(-1200065258);
                }
                this._downloadUrl += parts[0];
                this._downloadUrl += parts[2];
            }

            if (this.GetLicenseFile().LastCheckStatus == LicenseFile.LicenseCheckStatus.UPDATE_VIA_FTP)
            {
                if (parts[0].Substring(0, 4) != StringTable.Get(-1200065276))
                {
                    this._downloadUrl = StringTable.Get(-1200065793);
                }
                // A non-empty fourth field means credentials are placed into the URL between
                // looked-up separators, and F1 is also included. An empty one gives the same F0 +
                // F2 form as HTTP.
                if (parts[3] != string.Empty)
                {
                    this._downloadUrl = this._downloadUrl + parts[3] + StringTable.Get(-1200065812) + parts[4]
                        + StringTable.Get(-1200065820) + parts[0] + StringTable.Get(-1200065812) + parts[1] + parts[2];
                }
                else
                {
                    this._downloadUrl += parts[0];
                    this._downloadUrl += parts[2];
                }
                // Stored whether or not they were placed into the URL.
                this._ftpUsername = parts[3];
                this._ftpPassword = parts[4];
            }
        }

        /// <summary>
        /// Only raises the flag; the download loop sees it after its current 1024-byte read, and
        /// that DoEvents call is what lets this click run at all.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this._cancelled = true;
        }

        /// <summary>
        /// Runs once the form is visible, so the progress bar can paint during the blocking
        /// download. Close then ends ShowDialog with the DialogResult chosen here.
        /// </summary>
        private void DlgDownloadUpdates_Shown(object sender, EventArgs e)
        {
            if (this.GetLicenseFile().LastCheckStatus == LicenseFile.LicenseCheckStatus.UPDATE_VIA_HTTP)
            {
                if (!this.DownloadViaHttp())
                {
                    this.DialogResult = DialogResult.Cancel;
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
                this.Close();
            }

            if (this.GetLicenseFile().LastCheckStatus == LicenseFile.LicenseCheckStatus.UPDATE_VIA_FTP)
            {
                if (!this.DownloadViaFtp())
                {
                    this.DialogResult = DialogResult.Cancel;
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
                this.Close();
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// On cancel it sets DialogResult.Abort and closes, and Load checks that result right after
        /// the call returns.
        /// </summary>
        private void SelectTargetFile()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = StringTable.Get(-1200065828);
            dialog.FileName = StringTable.Get(-1200065860);
            if (dialog.ShowDialog() == DialogResult.Cancel)
            {
                this.DialogResult = DialogResult.Abort;
                this.Close();
                return;
            }
            this._downloadedFilePath = dialog.FileName;
        }

        /// <summary>
        /// Returns true only when the stream reached its end without a cancel. Any exception is
        /// shown in a message box and gives false.
        /// </summary>
        private bool DownloadViaFtp()
        {
            FtpWebRequest request = null;
            FtpWebResponse response = null;
            FileStream fileStream = null;
            byte[] buffer = new byte[1024];
            int bytesRead;
            int totalRead = 0;

            try
            {
                // FileMode.Create overwrites any existing file at the chosen path.
                fileStream = new FileStream(this._downloadedFilePath, FileMode.Create);
                request = (FtpWebRequest)WebRequest.Create(this._downloadUrl);
                response = (FtpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();

                // ContentLength is -1 when the server sends no size. For example, 5,242,880 bytes
                // sets Maximum to 5242880 and shows 5120 followed by the looked-up suffix.
                if (response.ContentLength > 0)
                {
                    this.progressBar.Maximum = (int)response.ContentLength;
                    this.labelTotalSize.Text = (response.ContentLength / 1024) + StringTable.Get(-1200065895);
                }
                else
                {
                    // A Maximum of 0 switches the loop below to counting bytes in totalRead
                    // instead of moving the bar.
                    this.progressBar.Maximum = 0;
                    this.labelTotalSize.Text = ResourceText.SizeUnknown();
                    totalRead = 0;
                }

                do
                {
                    // Read returns 0 at the end of the stream; the Write of 0 bytes then adds
                    // nothing, and the loop condition stops.
                    bytesRead = responseStream.Read(buffer, 0, 1024);
                    fileStream.Write(buffer, 0, bytesRead);
                    if (this.progressBar.Maximum > 0)
                    {
                        // Keeps Value within Maximum. For example, with Maximum 2500 and Value
                        // 2048, a 1024-byte read would give 3072, so Value is set to 2500 and the
                        // label keeps its last text.
                        if (this.progressBar.Value + bytesRead <= this.progressBar.Maximum)
                        {
                            this.progressBar.Value += bytesRead;
                            this.labelDownloaded.Text = (this.progressBar.Value / 1024) + StringTable.Get(-1200065895);
                        }
                        else
                        {
                            this.progressBar.Value = this.progressBar.Maximum;
                        }
                    }
                    else
                    {
                        totalRead += bytesRead;
                        this.labelDownloaded.Text = (totalRead / 1024) + StringTable.Get(-1200065895);
                    }
                    // Pumps pending window messages so repaints and the Cancel click are handled
                    // between chunks of this synchronous loop.
                    Application.DoEvents();
                } while (bytesRead != 0 && !this._cancelled);

                // Errors on close are swallowed so they cannot turn a completed transfer into a
                // failure.
                try
                {
                    if (responseStream != null)
                    {
                        responseStream.Close();
                    }
                }
                catch
                {
                }

                // A cancelled transfer returns false, and the partly written file stays at the
                // target path.
                if (this._cancelled)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                string message = ResourceText.DownloadFailed() + StringTable.Get(-1200068875) + ex.Message;
                MessageBox.Show(this, message, ResourceText.DownloadErrorCaption(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs on every path. Each cleanup step has its own try, so a failure aborting the
                // request cannot skip closing the file.
                try
                {
                    if (request != null)
                    {
                        request.Abort();
                    }
                }
                catch
                {
                }
                try
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                }
                catch
                {
                }
            }
            // Reached only after the catch block has shown the error.
            return false;
        }

        /// <summary>
        /// Same flow as DownloadViaFtp, except that there is no separate branch for a missing
        /// content length.
        /// </summary>
        private bool DownloadViaHttp()
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            FileStream fileStream = null;
            byte[] buffer = new byte[1024];

            try
            {
                int bytesRead;
                fileStream = new FileStream(this._downloadedFilePath, FileMode.Create);
                request = (HttpWebRequest)WebRequest.Create(this._downloadUrl);
                response = (HttpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();

                // Without a positive length the bar keeps its existing Maximum, and the clamp
                // below stops at that value.
                if (response.ContentLength > 0)
                {
                    this.progressBar.Maximum = (int)response.ContentLength;
                    this.labelTotalSize.Text = (response.ContentLength / 1024) + StringTable.Get(-1200065895);
                }

                do
                {
                    bytesRead = responseStream.Read(buffer, 0, 1024);
                    fileStream.Write(buffer, 0, bytesRead);
                    // Same clamp as in the FTP loop: once Value plus the chunk would pass Maximum,
                    // the bar is pinned full and labelDownloaded is no longer updated.
                    if (this.progressBar.Value + bytesRead <= this.progressBar.Maximum)
                    {
                        this.progressBar.Value += bytesRead;
                        this.labelDownloaded.Text = (this.progressBar.Value / 1024) + StringTable.Get(-1200065895);
                    }
                    else
                    {
                        this.progressBar.Value = this.progressBar.Maximum;
                    }
                    Application.DoEvents();
                } while (bytesRead != 0 && !this._cancelled);

                try
                {
                    if (responseStream != null)
                    {
                        responseStream.Close();
                    }
                }
                catch
                {
                }

                if (this._cancelled)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                string message = ResourceText.DownloadFailed() + StringTable.Get(-1200068875) + ex.Message;
                MessageBox.Show(this, message, ResourceText.DownloadErrorCaption(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                try
                {
                    if (request != null)
                    {
                        request.Abort();
                    }
                }
                catch
                {
                }
                try
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                }
                catch
                {
                }
            }
            // Reached only after an exception has been reported.
            return false;
        }

        #endregion
    }
}
