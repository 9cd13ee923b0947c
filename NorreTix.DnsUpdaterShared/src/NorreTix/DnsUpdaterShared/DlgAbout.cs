/*
 * Shows a fixed-size About dialog. InitializeComponent builds the controls and applies their
 * localized layout from the form's resources, and Load then writes the product version into the
 * version label. Clicking the link hands a looked-up string to Process.Start, and the OK button
 * closes the dialog with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace NorreTix.DnsUpdaterShared
{
    public class DlgAbout : Form
    {
        #region Component Designer generated fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.LinkLabel linkWebsite;
        private System.Windows.Forms.GroupBox groupBoxInfo;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelCopyright;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        #endregion

        #region constructors

        public DlgAbout()
        {
            this.InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Disposes the designer container only when called from Dispose(), not from the finalizer,
        /// and then lets Form release its own handles.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout while each control gets its resources and name, nests the icon and four
        /// labels in the group box, and resumes layout at the end so positions are computed once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgAbout));
            this.buttonOk = new System.Windows.Forms.Button();
            this.linkWebsite = new System.Windows.Forms.LinkLabel();
            this.groupBoxInfo = new System.Windows.Forms.GroupBox();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.groupBoxInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, StringTable.Get(-1200068948));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = StringTable.Get(-1200068948);
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // linkWebsite
            // 
            resources.ApplyResources(this.linkWebsite, StringTable.Get(-1200065029));
            this.linkWebsite.Name = StringTable.Get(-1200065029);
            this.linkWebsite.TabStop = true;
            this.linkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebsite_LinkClicked);
            // 
            // groupBoxInfo
            // 
            resources.ApplyResources(this.groupBoxInfo, StringTable.Get(-1200067817));
            this.groupBoxInfo.Controls.Add(this.pictureBoxIcon);
            this.groupBoxInfo.Controls.Add(this.labelTitle);
            this.groupBoxInfo.Controls.Add(this.labelDescription);
            this.groupBoxInfo.Controls.Add(this.labelVersion);
            this.groupBoxInfo.Controls.Add(this.labelCopyright);
            this.groupBoxInfo.Name = StringTable.Get(-1200067817);
            this.groupBoxInfo.TabStop = false;
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Image = ResourceText.AboutIcon();
            resources.ApplyResources(this.pictureBoxIcon, StringTable.Get(-1200065044));
            this.pictureBoxIcon.Name = StringTable.Get(-1200065044);
            this.pictureBoxIcon.TabStop = false;
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, StringTable.Get(-1200069059));
            this.labelTitle.Name = StringTable.Get(-1200069059);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, StringTable.Get(-1200067997));
            this.labelDescription.Name = StringTable.Get(-1200067997);
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, StringTable.Get(-1200065058));
            this.labelVersion.Name = StringTable.Get(-1200065058);
            // 
            // labelCopyright
            // 
            resources.ApplyResources(this.labelCopyright, StringTable.Get(-1200068911));
            this.labelCopyright.Name = StringTable.Get(-1200068911);
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Image = ResourceText.AboutLogo();
            resources.ApplyResources(this.pictureBoxLogo, StringTable.Get(-1200065073));
            this.pictureBoxLogo.Name = StringTable.Get(-1200065073);
            this.pictureBoxLogo.TabStop = false;
            // 
            // DlgAbout
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, StringTable.Get(-1200068968));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pictureBoxLogo);
            this.Controls.Add(this.linkWebsite);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupBoxInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.Get(-1200065103);
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgAbout_Load);
            this.groupBoxInfo.ResumeLayout(false);
            this.groupBoxInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region form events

        private void linkWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(StringTable.Get(-1200065120));
        }

        /// <summary>
        /// Runs after ApplyResources has filled labelVersion, so whatever text the resources gave
        /// it is replaced here by ProductVersion.
        /// </summary>
        private void DlgAbout_Load(object sender, EventArgs e)
        {
            this.labelVersion.Text = this.ProductVersion;
        }

        #endregion
    }
}
