using System;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// An enumeration specifying information about an event.
	/// </summary>
	/// <seealso cref="NorreTix.DnsUpdaterShared.NotificationEvent">NotificationEvent</seealso>
	[Serializable, Flags]
	public enum LoggingType
	{
		/// <summary>
		/// No Event
		/// </summary>
		None = 0,
		/// <summary>
		/// An error occurred while communicating with the service provider.
		/// </summary>
		Error = 1 << 0,
		/// <summary>
		/// The service checked the IP address, found that it was unchanged, but
		/// was forced to update anyway.
		/// </summary>
		ForcedUpdate = 1 << 1,
		/// <summary>
		/// The account was updated
		/// </summary>
		AccountUpdate = 1<<2,
		/// <summary>
		/// Information
		/// </summary>
		Information = 1<<3,
		/// <summary>
		/// Detailed progress of each check and update
		/// </summary>
		Verbose = 1<<4,
		/// <summary>
		/// All events
		/// </summary>
		All = 0xFFFFFF
	}

	/// <summary>
	/// An enumeration of actions for an event
	/// </summary>
	/// <seealso cref="NorreTix.DnsUpdaterShared.NotificationEvent">NotificationEvent</seealso>
	[Serializable, Flags]
	public enum EventAction
	{
		/// <summary>
		/// No action
		/// </summary>
		None = 0,
		/// <summary>
		/// Send an email
		/// </summary>
		SendEmail = 1 << 0,
		/// <summary>
		/// Upload a file via FTP
		/// </summary>
		UploadFTP = 1 << 1,
		/// <summary>
		/// Save a file locally
		/// </summary>
		SaveFile = 1 << 2
	}

	/// <summary>
	/// An enumeration of frequencies for notifications.
	/// </summary>
	/// <seealso cref="NorreTix.DnsUpdaterShared.NotificationEvent">NotificationEvent</seealso>
	[Serializable]
	public enum EventNotificationProcessFrequency
	{
		/// <summary>
		/// No frequency
		/// </summary>
		None,
		/// <summary>
		/// Immediately
		/// </summary>
		Immediately,
		/// <summary>
		/// Once every 5 minutes
		/// </summary>
		Once5Minutes,
		/// <summary>
		/// Once every 10 minutes
		/// </summary>
		Once10Minutes,
		/// <summary>
		/// Once every 30 minutes
		/// </summary>
		Once30Minutes,
		/// <summary>
		/// Once every 1 hour
		/// </summary>
		Once1Hour,
		/// <summary>
		/// Once every 12 hours
		/// </summary>
		Once12Hour,
		/// <summary>
		/// Once a day.
		/// </summary>
		Once1Day
	}
}
