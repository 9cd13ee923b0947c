/*
 * Holds one provider account: its own id, the provider's id and name, an enabled flag, login
 * credentials and the hosts it covers. Each property reads and writes its backing field with no
 * checks, so Hosts stays null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace NorreTix.DnsUpdaterShared
{
	public class ProviderAccountInfo
	{
		private Guid _accountId;
		public Guid AccountId
		{
			get { return _accountId; }
			set { _accountId = value; }
		}
		private Guid _providerId;
		public Guid ProviderId
		{
			get { return _providerId; }
			set { _providerId = value; }
		}
		private string _providerName;
		public string ProviderName
		{
			get { return _providerName; }
			set { _providerName = value; }
		}

		private bool _enabled;
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
		private string _username;
		public string Username
		{
			get { return _username; }
			set { _username = value; }
		}
		private string _password;
		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		private List<HostInfo> _hosts;
		public List<HostInfo> Hosts
		{
			get { return _hosts; }
			set { _hosts = value; }
		}
	}
}
