using System;

namespace NorreTix.DnsUpdaterService {
	/// <summary>
	/// Adds an exe to, and removes it from, the Windows Firewall's authorized applications through
	/// the firewall's COM API (HNetCfg.FwMgr), bound late so no interop assembly is needed.
	/// </summary>
	class FirewallHelper {
		public void AddAuthorization(string path, string name) {
			dynamic app = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication", true));
			app.Name = name;
			app.ProcessImageFileName = path;
			app.Enabled = true;
			GetAuthorizedApplications().Add(app);
		}

		public void RemoveAuthorization(string path) {
			GetAuthorizedApplications().Remove(path);
		}

		private dynamic GetAuthorizedApplications() {
			dynamic manager = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwMgr", true));
			return manager.LocalPolicy.CurrentProfile.AuthorizedApplications;
		}
	}
}
