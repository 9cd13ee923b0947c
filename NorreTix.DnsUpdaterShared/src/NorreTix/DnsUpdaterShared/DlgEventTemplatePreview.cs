/*
 * A resizable dialog with a read-only, scrolling text box above a Close button. The button returns
 * OK and also answers the Enter key.
 */
using System.Windows.Forms;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// Shows a template filled with sample values; the caller sets txtPreview's text.
	/// </summary>
	public class DlgEventTemplatePreview : Form
	{
		public TextBox txtPreview;
		private Button btnClose;

		public DlgEventTemplatePreview()
		{
			this.txtPreview = new TextBox();
			this.btnClose = new Button();
			this.SuspendLayout();
			this.txtPreview.Multiline = true;
			this.txtPreview.ReadOnly = true;
			this.txtPreview.ScrollBars = ScrollBars.Both;
			this.txtPreview.Dock = DockStyle.Fill;
			this.btnClose.Text = "Close";
			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Dock = DockStyle.Bottom;
			this.AcceptButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size( 480, 320 );
			// The Fill control is added first, so the button, added last, takes the bottom edge
			// before the text box fills the rest.
			this.Controls.Add( this.txtPreview );
			this.Controls.Add( this.btnClose );
			this.Text = "Preview";
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
