/*
 * A WinForms control for editing a template's text, with cut, copy, paste, variable insertion and
 * a preview. Assigning TemplateFile loads its text into the rich text box. After that, each edit
 * copies the full text back to the template and marks it dirty. The _isLoading flag blocks this
 * during loads done by code. The variables are a fixed list of names with sample values, built in
 * the constructor and added to the drop-down on Load. They are inserted as %%NAME%% markers and
 * passed to the template's GetPreviewText for the preview dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NorreTix.DnsUpdaterShared
{
	public class ucTemplateEditor : UserControl
	{
		public ucTemplateEditor()
		{
			InitializeComponent();
			// The drop-down holds EventTemplateDataItem objects, so it shows their DisplayName
			// instead of their ToString text.
			this.cboVariables.ComboBox.DisplayMember = "DisplayName";
			// The list must exist before the Load event, which copies it into the drop-down.
			InitTestData();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( this.components != null ) )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Designer Crud

		private System.ComponentModel.IContainer components = null;
		private ToolStrip toolStrip1;
		private ToolStripButton btnCut;
		private ToolStripButton btnCopy;
		private ToolStripButton btnPaste;
		private ToolStripSeparator toolStripSeparator19;
		private ToolStripComboBox cboVariables;
		private ToolStripButton btnInsert;
		private ToolStripSeparator toolStripSeparator17;
		private ToolStripButton btnPreview;
		private RichTextBox txtData;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ucTemplateEditor ) );
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btnCut = new System.Windows.Forms.ToolStripButton();
			this.btnCopy = new System.Windows.Forms.ToolStripButton();
			this.btnPaste = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
			this.cboVariables = new System.Windows.Forms.ToolStripComboBox();
			this.btnInsert = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
			this.btnPreview = new System.Windows.Forms.ToolStripButton();
			this.txtData = new System.Windows.Forms.RichTextBox();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.btnCut,
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator19,
            this.cboVariables,
            this.btnInsert,
            this.toolStripSeparator17,
            this.btnPreview} );
			resources.ApplyResources( this.toolStrip1, "toolStrip1" );
			this.toolStrip1.Name = "toolStrip1";
			// 
			// btnCut
			// 
			this.btnCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.btnCut, "btnCut" );
			this.btnCut.Name = "btnCut";
			this.btnCut.Click += new System.EventHandler( this.btnCut_Click );
			// 
			// btnCopy
			// 
			this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.btnCopy, "btnCopy" );
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Click += new System.EventHandler( this.btnCopy_Click );
			// 
			// btnPaste
			// 
			this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.btnPaste, "btnPaste" );
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.Click += new System.EventHandler( this.btnPaste_Click );
			// 
			// toolStripSeparator19
			// 
			this.toolStripSeparator19.Name = "toolStripSeparator19";
			resources.ApplyResources( this.toolStripSeparator19, "toolStripSeparator19" );
			// 
			// cboVariables
			// 
			this.cboVariables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboVariables.Name = "cboVariables";
			resources.ApplyResources( this.cboVariables, "cboVariables" );
			this.cboVariables.SelectedIndexChanged += new System.EventHandler( this.cboVariables_SelectedIndexChanged );
			// 
			// btnInsert
			// 
			resources.ApplyResources( this.btnInsert, "btnInsert" );
			this.btnInsert.Name = "btnInsert";
			this.btnInsert.Click += new System.EventHandler( this.btnInsert_Click );
			// 
			// toolStripSeparator17
			// 
			this.toolStripSeparator17.Name = "toolStripSeparator17";
			resources.ApplyResources( this.toolStripSeparator17, "toolStripSeparator17" );
			// 
			// btnPreview
			// 
			resources.ApplyResources( this.btnPreview, "btnPreview" );
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Click += new System.EventHandler( this.btnPreview_Click );
			// 
			// txtData
			// 
			this.txtData.AcceptsTab = true;
			resources.ApplyResources( this.txtData, "txtData" );
			this.txtData.Name = "txtData";
			this.txtData.TextChanged += new System.EventHandler( this.txtData_TextChanged );
			// 
			// ucTemplateEditor
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.txtData );
			this.Controls.Add( this.toolStrip1 );
			this.Name = "ucTemplateEditor";
			this.Load += new System.EventHandler( this.ucTemplateEditor_Load );
			this.toolStrip1.ResumeLayout( false );
			this.toolStrip1.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion

		#region Domain crud
		
		private List<EventTemplateDataItem> _items;
		private EventTemplateFile _templateFile;
		/// <summary>
		/// True while code rather than the user sets the text or the selected variable. During that
		/// time, txtData_TextChanged and InsertSelectedVariable do nothing.
		/// </summary>
		private bool _isLoading = false;

		public EventTemplateFile TemplateFile
		{
			get { return _templateFile; }
			set
			{
				_templateFile = value;
				// A template handed in is not an edit, so it does not mark the template dirty.
				_isLoading = true;
				if ( _templateFile != null )
					this.txtData.Text = _templateFile.Text;
				else
					this.txtData.Text = null;
				_isLoading = false;
			}
		}

		private void btnCut_Click()
		{
			if ( this.txtData.SelectedText != string.Empty )
				this.txtData.Cut();
		}

		private void btnCopy_Click()
		{
			if ( this.txtData.SelectionLength > 0 )
				this.txtData.Copy();
		}

		private void btnPaste_Click()
		{
			IDataObject clipboardData = Clipboard.GetDataObject();
			if ( clipboardData.GetDataPresent( DataFormats.Text ) )
			{
				if ( this.txtData.SelectionLength > 0 )
				{
					// The user is asked only when text is selected; Yes keeps the selection, so
					// Paste replaces it.
					DialogResult dr = MessageBox.Show( this, "Replace the selected text?", ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
					if ( dr == DialogResult.No )
					{
						this.txtData.SelectionStart = this.txtData.SelectionStart + this.txtData.SelectionLength;
					}
				}
				this.txtData.Paste();
			}
		}

		private void SelectAll_Click()
		{
			this.txtData.SelectAll();
		}

		private void UndoButton_Click()
		{
			if ( this.txtData.CanUndo )
				this.txtData.Undo();
		}

		private void RedoButton_Click()
		{
			if ( this.txtData.CanRedo )
				this.txtData.Redo();
		}

		/// <summary>
		/// Each TestValue is sample data for the preview only. DATE and TIME come from the clock
		/// when the control is created.
		/// </summary>
		private void InitTestData()
		{
			_items = new List<EventTemplateDataItem>();
			EventTemplateDataItem item;

			item = new EventTemplateDataItem();
			item.DisplayName = "DATE";
			item.TestValue = DateTime.Today.ToShortDateString();
			_items.Add( item );

			item = new EventTemplateDataItem();
			item.DisplayName = "TIME";
			item.TestValue = DateTime.Now.ToShortTimeString();
			_items.Add( item );

			item = new EventTemplateDataItem();
			item.DisplayName = "PROVIDER";
			item.TestValue = "DynDNS";
			_items.Add( item );

			item = new EventTemplateDataItem();
			item.DisplayName = "HOST";
			item.TestValue = "test.dyndns.org";
			_items.Add( item );

			item = new EventTemplateDataItem();
			item.DisplayName = "EVENT_NAME";
			item.TestValue = "Update IP";
			_items.Add( item );

			item = new EventTemplateDataItem();
			item.DisplayName = "APP_MSG";
			item.TestValue = "Application Message";
			_items.Add( item );

			item = new EventTemplateDataItem();
			item.DisplayName = "LOCAL_IP";
			item.TestValue = "127.0.0.0";
			_items.Add( item );

			item = new EventTemplateDataItem();
			item.DisplayName = "WAN_IP";
			item.TestValue = "192.168.0.0";
			_items.Add( item );
		}

		private void ShowPreviewWindow()
		{
			// TemplateFile must be set; with no template this call throws NullReferenceException.
			string previewText = TemplateFile.GetPreviewText( _items );
			DlgEventTemplatePreview dlg = new DlgEventTemplatePreview();
			dlg.txtPreview.Text = previewText;
			dlg.ShowDialog( this );
		}

		private void InsertSelectedVariable()
		{
			// This stops the Load handler, which selects the first variable, from writing that
			// variable into the text.
			if ( _isLoading )
				return;

			if ( this.cboVariables.SelectedItem == null )
				return;

			EventTemplateDataItem item = (EventTemplateDataItem)this.cboVariables.SelectedItem;
			// Example: DisplayName "HOST" gives "%%HOST%%".
			string varValue = string.Format( "%%{0}%%", item.DisplayName );

			if ( txtData.SelectionLength > 0 )
			{
				// If the user answers No, the selection start moves past the selected text before
				// the variable is written at the selection.
				DialogResult dr = MessageBox.Show( "Replace the selected text with the variable?", this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
				if ( dr == DialogResult.No )
				{
					txtData.SelectionStart = txtData.SelectionStart + txtData.SelectionLength;
				}
			}
			// This assignment changes the text and so raises TextChanged, which copies the new
			// text to the template.
			this.txtData.SelectedText = varValue;
		}
		#endregion

		#region UI Event Handlers
		private void btnCut_Click( object sender, System.EventArgs eventArgs )
		{
			btnCut_Click();
		}

		private void btnCopy_Click( object sender, System.EventArgs eventArgs )
		{
			btnCopy_Click();
		}

		private void btnPaste_Click( object sender, System.EventArgs eventArgs )
		{
			btnPaste_Click();
		}

		private void ucTemplateEditor_Load( object sender, System.EventArgs eventArgs )
		{
			// In the designer, no variables or template text are loaded.
			if ( this.DesignMode ) return;
			foreach ( EventTemplateDataItem item in _items )
			{
				this.cboVariables.Items.Add( item );
			}
			// Setting SelectedIndex raises SelectedIndexChanged, which calls
			// InsertSelectedVariable. The flag keeps that first selection from inserting a
			// variable.
			_isLoading = true;
			if ( this.cboVariables.Items.Count > 0 )
				this.cboVariables.SelectedIndex = 0;

			// The template's text is written again here without marking the template dirty.
			if ( TemplateFile != null )
				this.txtData.Text = TemplateFile.Text;
			_isLoading = false;
		}

		private void txtData_TextChanged( object sender, System.EventArgs eventArgs )
		{
			// Only user edits reach the template. It is marked dirty and given the whole text, not
			// just the change.
			if ( TemplateFile != null && !_isLoading )
			{
				TemplateFile.IsDirty = true;
				TemplateFile.Text = txtData.Text;
			}
		}

		private void cboVariables_SelectedIndexChanged( object sender, System.EventArgs eventArgs )
		{
			if ( this.cboVariables.SelectedItem == null )
			{
				this.btnInsert.Enabled = false;
				return;
			}
			this.btnInsert.Enabled = true;

			// Picking a variable from the list inserts it at once. btnInsert inserts the currently
			// selected variable again.
			InsertSelectedVariable();
		}

		private void btnInsert_Click( object sender, System.EventArgs eventArgs )
		{
			InsertSelectedVariable();
		}

		private void btnPreview_Click( object sender, System.EventArgs eventArgs )
		{
			ShowPreviewWindow();
		}
		#endregion
	}
}
