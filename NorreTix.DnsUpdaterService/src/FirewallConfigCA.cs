/*
 * Registers the installed program with Windows Firewall when an installation is committed, and
 * removes it again on rollback or uninstall. Each handler runs the base installer step first, then
 * reads the "assemblypath" context parameter and derives a display name from it. The firewall work
 * is done by FirewallHelper. Any exception is caught and reported in an error dialog that asks the
 * user to configure the firewall by hand, so installation does not fail over it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Text;
using System.Windows.Forms;

namespace NorreTix.DnsUpdaterService {
	/// <summary>
	/// RunInstaller(true) lets installation tools and setup custom actions find and run this
	/// Installer.
	/// </summary>
	[RunInstaller(true)]
	public class FirewallConfigCA : Installer {
		public FirewallConfigCA()
		{
			InitializeComponent();
		}
		public override void Commit(IDictionary savedState) {
			base.Commit(savedState);
			string assemblypath = Context.Parameters["assemblypath"];
			// For a path ending in "\Updater.exe" this gives "Updater", which names the firewall
			// entry and appears in error messages.
			string domain = System.IO.Path.GetFileNameWithoutExtension(assemblypath);
			try {
				FirewallHelper fwHelper = new FirewallHelper();
				fwHelper.AddAuthorization(assemblypath, domain);
			} catch (Exception ex) {
				string s = "Error adding " + domain + " to Windows Firewall.\n Please manually configure your firwall to allow\n" + assemblypath + "\naccess by adding it to exceptions.\n"
					+ ex.Message;

				// A throwaway TopMost form owns the message box so it is not hidden behind the
				// installer window, and the using block disposes it afterwards.
				using (Form f = new Form()) {
					f.TopMost = true;
					MessageBox.Show(f, s, "Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		public override void Rollback(IDictionary savedState) {
			base.Rollback(savedState);
			string assemblypath = Context.Parameters["assemblypath"];
			string domain = System.IO.Path.GetFileNameWithoutExtension(assemblypath);
			try {
				FirewallHelper fwHelper = new FirewallHelper();
				// Removal is keyed on the full path alone, and the derived name is used only in
				// the error text.
				fwHelper.RemoveAuthorization(assemblypath);
			} catch (Exception ex) {
				string s = "Error removing " + domain + " from Windows Firewall list of exceptions.\n Please manually configure your firwall and remove\n" + domain + ".\n"
					+ ex.Message;
				using (Form f = new Form()) {
					f.TopMost = true;
					MessageBox.Show(f, s, "Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		public override void Uninstall(IDictionary savedState) {
			base.Uninstall(savedState);
			string assemblypath = Context.Parameters["assemblypath"];
			string domain = System.IO.Path.GetFileNameWithoutExtension(assemblypath);
			try {
				FirewallHelper fwHelper = new FirewallHelper();
				fwHelper.RemoveAuthorization(assemblypath);
			} catch (Exception ex) {
				string s = "Error removing " + domain + " from Windows Firewall list of exceptions.\n Please manually configure your firwall and remove\n" + domain + ".\n"
					+ ex.Message;
				using (Form f = new Form()) {
					f.TopMost = true;
					MessageBox.Show(f, s, "Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		/// <summary>
		/// Builds a "From &lt;where&gt;" header plus one "String=key Value= value" line per context
		/// parameter and shows it in a message box; with no parameters only the header is shown.
		/// </summary>
		private void ShowContext(string where)
		{
			StringBuilder contextText = new StringBuilder();
			contextText.Append("From " + where + "\n");
			if (Context.Parameters.Count > 0)
			{
				foreach (string key in Context.Parameters.Keys)
				{
					contextText.AppendFormat("String={0} Value= {1}\n", key, Context.Parameters[key]);
				}
			}
			MessageBox.Show(contextText.ToString());
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Standard dispose pattern: components is disposed only on an explicit Dispose, never
			// from a finalizer.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
		}

		#endregion
	}
}
