namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// The outcome of the last licence update check that DlgDownloadUpdates downloads from.
	/// </summary>
	internal class LicenseFile
	{
		internal enum LicenseCheckStatus
		{
			UPDATE_VIA_HTTP,
			UPDATE_VIA_FTP
		}

		internal string LastCheckDownloadUrlInfo { get; set; }
		internal LicenseCheckStatus LastCheckStatus { get; set; }
	}
}
