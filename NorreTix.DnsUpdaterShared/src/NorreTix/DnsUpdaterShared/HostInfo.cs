using System;
using System.Net;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// One host of an account as the service reports it to its clients.
	/// </summary>
	[Serializable()]
	public class HostInfo
	{
		public Guid AccountId { get; set; }
		public string Hostname { get; set; }
		public DateTime DateLastUpdated { get; set; }
		private IPAddress _lastUpdatedIP;
		/// <summary>
		/// Kept as a copy: Mono's IPAddress.None and its kin are read-only subclasses that cannot
		/// cross the remoting boundary.
		/// </summary>
		public IPAddress LastUpdatedIP
		{
			get { return _lastUpdatedIP; }
			set { _lastUpdatedIP = value == null ? null : new IPAddress( value.GetAddressBytes() ); }
		}
		public string LastUpdateResult { get; set; }
		public string LastUpdateResultMessage { get; set; }
		public bool IsPaused { get; set; }
	}
}
