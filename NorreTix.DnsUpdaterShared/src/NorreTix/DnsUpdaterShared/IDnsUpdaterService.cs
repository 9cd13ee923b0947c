using System;
using System.Collections.Generic;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// The service interface définition
	/// </summary>
	public interface IDnsUpdaterService
	{
		/// <summary>
		/// Checks to see if the service is running.
		/// </summary>
		/// <returns><c>true</c>, if the service is running.</returns>
		bool AreYouThere();
		/// <summary>
		/// Gets the service start time.
		/// </summary>
		/// <returns>The service start time.</returns>
		DateTime GetServiceStartTime();
		/// <summary>
		/// Gets the updater autostart.
		/// </summary>
		/// <returns><c>true</c>, if updater autostart was gotten, <c>false</c> otherwise.</returns>
		bool GetUpdaterAutostart();
		/// <summary>
		/// Sets the updater autostart.
		/// </summary>
		/// <param name="value">If set to <c>true</c> value.</param>
		void SetUpdaterAutostart(bool value);
		/// <summary>
		/// Gets the type of the logging.
		/// </summary>
		/// <returns>The logging type.</returns>
		int GetLoggingType();
		/// <summary>
		/// Sets the type of the logging.
		/// </summary>
		/// <param name="value">Value.</param>
			void SetLoggingType(int value);
		/// <summary>
		/// Determines whether this instance is updater started.
		/// </summary>
		/// <returns><c>true</c> if this instance is updater started; otherwise, <c>false</c>.</returns>
			bool IsUpdaterStarted();
		/// <summary>
		/// Starts the updater.
		/// </summary>
			void StartUpdater();
		/// <summary>
		/// Stop the updater.
		/// </summary>
			void StopUpdater();
		/// <summary>
		/// Gets the accounts.
		/// </summary>
		/// <returns>The accounts.</returns>
			Guid[] GetAccounts();
		/// <summary>
		/// Gets the account Name.
		/// </summary>
		/// <returns>The account name.</returns>
		/// <param name="id">Ide.</param>
		string GetAccountName(Guid id);
		/// <summary>
		/// Gets the account Id.
		/// </summary>
		/// <returns>The account identifier.</returns>
		/// <param name="accountName">Account name.</param>
		Guid GetAccountId(string accountName);
		/// <summary>
		/// Removes the account.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
			void RemoveAccount(Guid accountId);
		/// <summary>
		/// Gets the last checked IP.
		/// </summary>
		/// <returns>The last checked IP.</returns>
		/// <param name="accountId">Account identifier.</param>
		string GetLastCheckedIp(Guid accountId);
		/// <summary>
		/// Gets the date time last checked.
		/// </summary>
		/// <returns>The date time last checked.</returns>
		/// <param name="accountId">Account identifier.</param>
		string GetDateTimeLastChecked(Guid accountId);
		/// <summary>
		/// Determines whether this instance can check IP now the specified accountId.
		/// </summary>
		/// <returns><c>true</c> if this instance can check IP now the specified accountId; otherwise, <c>false</c>.</returns>
		/// <param name="accountId">Account identifier.</param>
		bool CanCheckIPNow(Guid accountId);
		/// <summary>
		/// Forces the check IP now.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
		void ForceCheckIPNow(Guid accountId);
		/// <summary>
		/// Gets the account username.
		/// </summary>
		/// <returns>The account username.</returns>
		/// <param name="accountId">Account identifier.</param>
		string GetAccountUsername(Guid accountId);
		/// <summary>
		/// Sets the account username.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
		/// <param name="username">Username.</param>
		void SetAccountUsername(Guid accountId, string username);
		/// <summary>
		/// Gets the account password.
		/// </summary>
		/// <returns>The account password.</returns>
		/// <param name="accountId">Account identifier.</param>
		string GetAccountPassword(Guid accountId);
		/// <summary>
		/// Sets the account password.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
		/// <param name="password">Password.</param>
		void SetAccountPassword(Guid accountId,string password);
		/// <summary>
		/// Gets the account enabled.
		/// </summary>
		/// <returns><c>true</c>, if account enabled was gotten, <c>false</c> otherwise.</returns>
		/// <param name="accountId">Account identifier.</param>
		bool GetAccountEnabled(Guid accountId);
		/// <summary>
		/// Sets the account enabled.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
		/// <param name="value">If set to <c>true</c> value.</param>
		void SetAccountEnabled(Guid accountId, bool value);
		/// <summary>
		/// Gets the name of the account service provider.
		/// </summary>
		/// <returns>The account service provider name.</returns>
		/// <param name="accountId">Account identifier.</param>
		string GetAccountServiceProviderName(Guid accountId);
		/// <summary>
		/// Gets the account service provider identifier.
		/// </summary>
		/// <returns>The account service provider identifier.</returns>
		/// <param name="accountId">Account identifier.</param>
		Guid GetAccountServiceProviderId(Guid accountId);
		/// <summary>
		/// Gets the hosts.
		/// </summary>
		/// <returns>The hosts.</returns>
		/// <param name="accountId">Account identifier.</param>
		List<HostInfo> GetHosts(Guid accountId);
		/// <summary>
		/// Does the host exist.
		/// </summary>
		/// <returns><c>true</c>, if host exist was gotten, <c>false</c> otherwise.</returns>
		/// <param name="accountId">Account identifier.</param>
		/// <param name="hostName">Host name.</param>
		bool DoesHostExist(Guid accountId, string hostName);
		/// <summary>
		/// Adds the host.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
		/// <param name="hostName">Host name.</param>
		void AddHost(Guid accountId, string hostName);
		/// <summary>
		/// Removes the host.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
		/// <param name="hostName">Host name.</param>
		void RemoveHost(Guid accountId, string hostName);
		/// <summary>
		/// Pauses the host.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
		/// <param name="hostName">Host name.</param>
		void PauseHost(Guid accountId, string hostName);
		/// <summary>
		/// Starts the host.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
		/// <param name="hostName">Host name.</param>
		void StartHost(Guid accountId, string hostName);
		/// <summary>
		/// Forces the update of the specified account.
		/// </summary>
		/// <param name="accountId">Account identifier.</param>
		void ForceUpdateNow(Guid accountId);
		/// <summary>
		/// Exports the configuration.
		/// </summary>
		/// <param name="path">Path.</param>
		void ExportConfiguration(string path);
		/// <summary>
		/// Imports the configuration.
		/// </summary>
		/// <param name="path">Path.</param>
		void ImportConfiguration(string path);
		/// <summary>
		/// Gets the notification events.
		/// </summary>
		/// <returns>The notification events.</returns>
		Dictionary<LoggingType, NotificationEvent> GetNotificationEvents();
		/// <summary>
		/// Sets the notification events.
		/// </summary>
		/// <param name="events">Events.</param>
		void SetNotificationEvents(Dictionary<LoggingType, NotificationEvent> events);
		/// <summary>
		/// Saves the configuration.
		/// </summary>
		void SaveConfiguration();
		/// <summary>
		/// Gets the smtp setting.
		/// </summary>
		/// <returns>The smtp setting.</returns>
		SMTPSettings GetSmtpSetting();
		/// <summary>
		/// Sets the smtp setting.
		/// </summary>
		/// <param name="settings">Settings.</param>
		void SetSmtpSetting(SMTPSettings settings);
		/// <summary>
		/// Gets or sets the last update check.
		/// </summary>
		/// <value>The last update check.</value>
		DateTime LastUpdateCheck{
			// Every implementer must supply both accessors, so the control program can read this
			// value as well as write it back.
			get;
			// When the control program holds a remoting proxy to the service, each read or write
			// is a separate call to the service. A value read and then changed is not protected
			// from another caller changing it in between.
			set;
		}
	}
}
