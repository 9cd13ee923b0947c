/*
 * Installs the updater as the Windows service "TA_DnsUpdaterService", running as LocalSystem with
 * automatic start. After the install is committed it starts the service if it is stopped and waits
 * up to 10 seconds. Before uninstall it tries to stop it and ignores any failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Windows.Forms;
using System.ServiceProcess;


namespace NorreTix.DnsUpdaterService {
	[RunInstaller(true)]
	public class ProjectInstaller : Installer {
		public ProjectInstaller()
		{
			InitializeComponent();
		}
		private void serviceInstaller1_Committed(object sender, InstallEventArgs e) {
			using (ServiceController ctl = new ServiceController(serviceInstaller1.ServiceName)) {
				// The message is shown only if Start throws InvalidOperationException or the
				// 10-second wait times out; other exceptions propagate to the installer.
				String s = String.Format("Could not start the service {0}. You should launch it manually", ctl.DisplayName);

				// Only a Stopped service is started; a running or pending service is left as it
				// is.
				if (ctl.Status == ServiceControllerStatus.Stopped) {
					try {
						ctl.Start();
						ctl.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
					} catch (InvalidOperationException) {
						MessageBox.Show(s);
					} catch (System.ServiceProcess.TimeoutException) {
						MessageBox.Show(s);
					}
				}
			}
		}
		private void serviceInstaller1_BeforeUninstall(object sender, InstallEventArgs e) {
			using (ServiceController ctl = new ServiceController(serviceInstaller1.ServiceName)) {
				// Any status other than Stopped, including pending states, triggers a stop, and
				// the empty catch lets uninstall continue even if stopping fails.
				if (ctl.Status != ServiceControllerStatus.Stopped) {
					try {
						ctl.Stop();
						ctl.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
					} catch {
					}
				}
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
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
			this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
			this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
			// 
			// serviceProcessInstaller1
			// 
			this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
			this.serviceProcessInstaller1.Password = null;
			this.serviceProcessInstaller1.Username = null;
			// 
			// serviceInstaller1
			// 
			this.serviceInstaller1.Description = "Updates your DNS account periodically.";
			this.serviceInstaller1.DisplayName = "NorreTix DNS Updater";
			this.serviceInstaller1.ServiceName = "TA_DnsUpdaterService";
			this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
			this.serviceInstaller1.BeforeUninstall += new InstallEventHandler(this.serviceInstaller1_BeforeUninstall);
			this.serviceInstaller1.Committed += new InstallEventHandler(this.serviceInstaller1_Committed);
			// 
			// ProjectInstaller
			// 
			this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

		}
		/// <summary>
		/// Both fields are created in InitializeComponent, and the event handlers read
		/// serviceInstaller1.ServiceName, so the constructor must run before either event fires.
		/// </summary>
		private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
		private System.ServiceProcess.ServiceInstaller serviceInstaller1;
		#endregion
	}
}
