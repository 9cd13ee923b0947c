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
		public IPAddress LastUpdatedIP { get; set; }
		public string LastUpdateResult { get; set; }
		public string LastUpdateResultMessage { get; set; }
		public bool IsPaused { get; set; }
	}
}
