using System.ComponentModel;
using System.ServiceProcess;

namespace NorreTix.DnsUpdaterService {
	class NorreTixDnsUpdaterService : ServiceBase {
		NorreTix.DnsUpdater.DnsUpdater m_updater;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public NorreTixDnsUpdaterService() {
			// One updater instance lives for the whole process; OnStart and OnStop pair Initialize
			// with Uninitialize on this same object.
			m_updater = new DnsUpdater.DnsUpdater();
			InitializeComponent();
		}

		/// <summary>
		/// ServiceBase.Run blocks until the Service Control Manager stops the service, so this
		/// process does nothing useful when started directly.
		/// </summary>
		static void Main() {
			ServiceBase.Run(new NorreTixDnsUpdaterService());
		}

		protected override void OnStart(string[] args) {
			m_updater.Initialize();
		}
		protected override void OnStop() {
			m_updater.Uninitialize();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent() {
			// 
			// NorreTixDnsUpdaterService
			// 
			this.ServiceName = "NorreTix DnsUpdaterService";
		}
		#endregion
	}
}
