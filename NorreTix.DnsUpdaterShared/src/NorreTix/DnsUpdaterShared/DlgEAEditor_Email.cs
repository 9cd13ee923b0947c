/*
 * Edits an email action. The caller sets TemplateFile, To, CC and Subject before showing the
 * dialog, Load copies them into the text boxes and the template editor, and OK copies the edited
 * text back. The three text properties change only on a successful OK; Cancel leaves them as they
 * were.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorreTix.DnsUpdaterShared
{
    public class DlgEAEditor_Email : Form
    {
        #region Component Designer generated fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private ucTemplateEditor templateEditor;
        private System.Windows.Forms.Label lblCC;
        private System.Windows.Forms.TextBox txtCC;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.TextBox txtTo;
        private System.Windows.Forms.Label lblSubject;
        #endregion

        #region fields

        private EventTemplateFile _templateFile;
        private string _to;
        private string _cc;
        private string _subject;
        #endregion

        #region constructors

        public DlgEAEditor_Email()
        {
            this.InitializeComponent();
        }

        #endregion

        #region setter/getter

        public EventTemplateFile TemplateFile
        {
            get { return this._templateFile; }
            set { this._templateFile = value; }
        }

        public string To
        {
            get { return this._to; }
            set { this._to = value; }
        }

        public string CC
        {
            get { return this._cc; }
            set { this._cc = value; }
        }

        public string Subject
        {
            get { return this._subject; }
            set { this._subject = value; }
        }

        #endregion

        #region form events

        /// <summary>
        /// Only To is required; an empty CC or Subject is accepted. Returning early leaves the
        /// dialog open, because btnOk has no DialogResult of its own and the form closes only
        /// through the assignment at the end.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtTo.Text))
            {
                MessageBox.Show(this, ResourceText.RecipientRequired(), this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            this.Subject = this.txtSubject.Text;
            this.To = this.txtTo.Text;
            this.CC = this.txtCC.Text;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs once before first display, so setting the properties after that is not reflected in
        /// the controls.
        /// </summary>
        private void DlgEAEditor_Email_Load(object sender, EventArgs e)
        {
            this.templateEditor.TemplateFile = this.TemplateFile;
            this.txtTo.Text = this.To;
            this.txtCC.Text = this.CC;
            this.txtSubject.Text = this.Subject;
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
        /// btnCancel carries DialogResult.Cancel and is the form's CancelButton, so both it and
        /// Escape close without writing back. Enter triggers btnOk through AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEAEditor_Email));
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblCC = new System.Windows.Forms.Label();
            this.txtCC = new System.Windows.Forms.TextBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.txtTo = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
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
            this.panelTop.Controls.Add(this.lblCC);
            this.panelTop.Controls.Add(this.txtCC);
            this.panelTop.Controls.Add(this.lblTo);
            this.panelTop.Controls.Add(this.txtTo);
            this.panelTop.Controls.Add(this.lblSubject);
            this.panelTop.Controls.Add(this.txtSubject);
            resources.ApplyResources(this.panelTop, StringTable.Get(-1200064792));
            this.panelTop.Name = StringTable.Get(-1200064792);
            // 
            // lblCC
            // 
            resources.ApplyResources(this.lblCC, StringTable.Get(-1200067320));
            this.lblCC.Name = StringTable.Get(-1200067320);
            // 
            // txtCC
            // 
            resources.ApplyResources(this.txtCC, StringTable.Get(-1200063821));
            this.txtCC.Name = StringTable.Get(-1200063821);
            // 
            // lblTo
            // 
            resources.ApplyResources(this.lblTo, StringTable.Get(-1200067997));
            this.lblTo.Name = StringTable.Get(-1200067997);
            // 
            // txtTo
            // 
            resources.ApplyResources(this.txtTo, StringTable.Get(-1200063825));
            this.txtTo.Name = StringTable.Get(-1200063825);
            // 
            // lblSubject
            // 
            resources.ApplyResources(this.lblSubject, StringTable.Get(-1200069059));
            this.lblSubject.Name = StringTable.Get(-1200069059);
            // 
            // txtSubject
            // 
            resources.ApplyResources(this.txtSubject, StringTable.Get(-1200063845));
            this.txtSubject.Name = StringTable.Get(-1200063845);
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
            // DlgEAEditor_Email
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, StringTable.Get(-1200068968));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.templateEditor);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelTop);
            this.Name = StringTable.Get(-1200063860);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgEAEditor_Email_Load);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
