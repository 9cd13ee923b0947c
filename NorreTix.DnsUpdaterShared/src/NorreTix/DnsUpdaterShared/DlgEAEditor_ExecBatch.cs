/*
 * Edits a batch-execution action. The caller sets TargetFilepath and TemplateFile, Load puts them
 * into the text box and the template editor, and OK writes the path back only if it is not empty.
 * Browse fills the text box from a save dialog, and Cancel or Escape closes through btnCancel
 * without changing TargetFilepath.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorreTix.DnsUpdaterShared
{
    public class DlgEAEditor_ExecBatch : Form
    {
        #region Component Designer generated fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtTargetFile;
        private System.Windows.Forms.Label lblTargetFile;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private ucTemplateEditor templateEditor;
        private System.Windows.Forms.Label lblDescription;
        #endregion

        #region fields

        private string _targetFilepath;
        private EventTemplateFile _templateFile;
        #endregion

        #region constructors

        public DlgEAEditor_ExecBatch()
        {
            this.InitializeComponent();
        }

        #endregion

        #region setter/getter

        public string TargetFilepath
        {
            get { return this._targetFilepath; }
            set { this._targetFilepath = value; }
        }

        public EventTemplateFile TemplateFile
        {
            get { return this._templateFile; }
            set { this._templateFile = value; }
        }

        #endregion

        #region form events

        /// <summary>
        /// Starts the save dialog from the current text. CheckPathExists allows a file that does
        /// not exist yet but requires its folder to exist, and DefaultExt is added when the user
        /// types no extension. Cancelling leaves the text box unchanged.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = this.txtTargetFile.Text;
            dialog.DefaultExt = StringTable.Get(-1200064865);
            dialog.Filter = StringTable.Get(-1200064886);
            dialog.CheckPathExists = true;
            if (dialog.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }
            this.txtTargetFile.Text = dialog.FileName;
        }

        /// <summary>
        /// TargetFilepath is written only here, after the non-empty check. An empty box shows a
        /// message and keeps the dialog open, because btnOk sets no DialogResult itself.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtTargetFile.Text))
            {
                MessageBox.Show(this, ResourceText.TargetFileRequired(), this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            this.TargetFilepath = this.txtTargetFile.Text;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs once before first display. A null TargetFilepath leaves the text box empty, so OK
        /// then demands a path.
        /// </summary>
        private void DlgEAEditor_ExecBatch_Load(object sender, EventArgs e)
        {
            this.txtTargetFile.Text = this.TargetFilepath;
            this.templateEditor.TemplateFile = this.TemplateFile;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Suspends layout while the top panel, button panel and template editor are built, and
        /// resumes it once all controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEAEditor_ExecBatch));
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtTargetFile = new System.Windows.Forms.TextBox();
            this.lblTargetFile = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.templateEditor = new ucTemplateEditor();
            this.panelTop.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.White;
            this.panelTop.Controls.Add(this.lblDescription);
            this.panelTop.Controls.Add(this.btnBrowse);
            this.panelTop.Controls.Add(this.txtTargetFile);
            this.panelTop.Controls.Add(this.lblTargetFile);
            resources.ApplyResources(this.panelTop, StringTable.Get(-1200064792));
            this.panelTop.Name = StringTable.Get(-1200064792);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, StringTable.Get(-1200069059));
            this.lblDescription.Name = StringTable.Get(-1200069059);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, StringTable.Get(-1200064795));
            this.btnBrowse.Name = StringTable.Get(-1200064795);
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtTargetFile
            // 
            resources.ApplyResources(this.txtTargetFile, StringTable.Get(-1200064811));
            this.txtTargetFile.Name = StringTable.Get(-1200064811);
            // 
            // lblTargetFile
            // 
            resources.ApplyResources(this.lblTargetFile, StringTable.Get(-1200068911));
            this.lblTargetFile.Name = StringTable.Get(-1200068911);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Controls.Add(this.btnOk);
            resources.ApplyResources(this.panelButtons, StringTable.Get(-1200064825));
            this.panelButtons.Name = StringTable.Get(-1200064825);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, StringTable.Get(-1200068932));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = StringTable.Get(-1200068932);
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, StringTable.Get(-1200068948));
            this.btnOk.Name = StringTable.Get(-1200068948);
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // templateEditor
            // 
            resources.ApplyResources(this.templateEditor, StringTable.Get(-1200063774));
            this.templateEditor.Name = StringTable.Get(-1200063774);
            this.templateEditor.TemplateFile = null;
            // 
            // DlgEAEditor_ExecBatch
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, StringTable.Get(-1200068968));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.templateEditor);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelTop);
            this.Name = StringTable.Get(-1200063785);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgEAEditor_ExecBatch_Load);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
