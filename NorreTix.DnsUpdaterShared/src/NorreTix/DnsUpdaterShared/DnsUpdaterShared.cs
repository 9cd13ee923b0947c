namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// Names shared by the service and its clients.
	/// </summary>
	public static class DnsUpdaterShared
	{
		public const string NAME = "DnsUpdater";
	}
}
