/*
 * Exposes the running updater held in App.CurrentUpdater to other processes as a remotable object,
 * so a client can read and change settings, accounts, hosts, notification events and SMTP
 * settings. Most calls check whether an updater exists first. When none does, plain getters return
 * a neutral default (false, null, Guid.Empty, DateTime.MinValue) and setters do nothing. Account
 * and host calls resolve the account through GetAccount and throw ArgumentOutOfRangeException when
 * it cannot be found, which also happens when there is no updater. Each call that changes a
 * setting calls SaveConfiguration straight away, so every change is persisted on its own.
 */
using System;
using System.Collections.Generic;
using NorreTix.DnsUpdaterShared;
using System.Security;
using System.Globalization;

namespace NorreTix.DnsUpdater
{
    /// <summary>
    /// Deriving from MarshalByRefObject means remote clients hold a proxy, and every call runs here
    /// in the process that owns App.CurrentUpdater.
    /// </summary>
    public class DnsUpdaterServiceInterface : MarshalByRefObject, IDnsUpdaterService
    {
        /// <summary>
        /// Returns null both when there is no updater and when the id is not a key in Accounts, so
        /// callers cannot tell these two cases apart. The ContainsKey check avoids the
        /// KeyNotFoundException the indexer would throw for an unknown id.
        /// </summary>
        private DDNSProviderAccount GetAccount( System.Guid id)
        {
            if (App.CurrentUpdater == null)
                return null;

            if( !App.CurrentUpdater.Accounts.ContainsKey( id ) )
                return null;

            return App.CurrentUpdater.Accounts[ id ];
        }

        #region IDnsUpdaterService Members

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so the proxy a client holds does not
        /// stop working after a period with no calls.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        //
        // checks if we can talk to the service
        //
        public bool AreYouThere()
        {
            // Any answer at all shows the remoting channel works; if the service cannot be
            // reached, the call throws on the client side rather than returning false.
            return true;
        }

        //
        // should the update service start when windows starts
        //
        public bool GetUpdaterAutostart()
        {
            if (App.CurrentUpdater == null)
                return false;

            return App.CurrentUpdater.AutoStartUpdater;
        }

        public void SetUpdaterAutostart( bool value )
        {
            if (App.CurrentUpdater == null)
                return;

            App.CurrentUpdater.AutoStartUpdater = value;
            App.CurrentUpdater.SaveConfiguration();
        }


        public DateTime GetServiceStartTime()
        {
            if (App.CurrentUpdater == null)
                return DateTime.MinValue;

            return App.CurrentUpdater.ServiceStartTime;
        }

        /// <summary>
        /// With no updater this reports Error as the level. The enum travels as an int across the
        /// interface.
        /// </summary>
        public int GetLoggingType()
        {
            if (App.CurrentUpdater == null)
                return (int)LoggingType.Error;
            else
                return (int)App.CurrentUpdater.LoggingType;
        }

        public void SetLoggingType( int value )
        {
            if (App.CurrentUpdater == null)
                return;

            // The int is cast without a range check, so any value the caller sends is stored and
            // then saved.
            App.CurrentUpdater.LoggingType = (LoggingType)value;
            App.CurrentUpdater.SaveConfiguration();
        }

        public bool IsUpdaterStarted()
        {
            if (App.CurrentUpdater == null)
                return false;

            return App.CurrentUpdater.IsUpdaterStarted;
        }

        // start the updater system
        public void StartUpdater()
        {
            // Returning early when already started keeps a second call from starting the updater
            // again.
            if (App.CurrentUpdater == null || IsUpdaterStarted())
                return;

            App.CurrentUpdater.Start();
        }

        // stop the updater system
        public void StopUpdater()
        {
            // IsUpdaterStarted returns false when there is no updater, so App.CurrentUpdater is
            // non-null whenever Stop is reached.
            if (!IsUpdaterStarted())
                return;

            App.CurrentUpdater.Stop();
        }

        /// <summary>
        /// Returns null when there is no updater and an empty array when there are no accounts.
        /// </summary>
        public System.Guid[] GetAccounts()
        {
            if (App.CurrentUpdater == null)
                return null;

            // Copies the keys into a new array, so the caller gets a snapshot rather than a live
            // view of the dictionary.
            System.Guid[] ids = new System.Guid[ App.CurrentUpdater.Accounts.Keys.Count ];
            App.CurrentUpdater.Accounts.Keys.CopyTo(ids, 0);

            return ids;
        }

        public string GetAccountName( System.Guid id )
        {
            DDNSProviderAccount theAccount = GetAccount(id);

            if (theAccount == null)
                return null;
            return theAccount.AccountName;
        }

        /// <summary>
        /// Finds the account by name, ignoring case with invariant-culture rules, so "Home" and
        /// "HOME" both match. The first match in the dictionary's enumeration order wins.
        /// Guid.Empty means no match or no updater.
        /// </summary>
        public System.Guid GetAccountId( string accountName )
        {
            if (App.CurrentUpdater == null)
                return Guid.Empty;

            foreach (DDNSProviderAccount theAccount in App.CurrentUpdater.Accounts.Values)
            {
                if (string.Compare( accountName, theAccount.AccountName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return theAccount.AccountId;
            }

            return Guid.Empty;
        }

        public void RemoveAccount( System.Guid accountId )
        {
            // Throws for an unknown id rather than returning quietly.
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            // reset the account
            theAccount.Reset();
            // Only Reset is called, so the account's entry stays in Accounts and GetAccounts still
            // lists its id afterwards.
            App.CurrentUpdater.SaveConfiguration();
        }
        
        // the last checked ip address
        public string GetLastCheckedIp( System.Guid accountId )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            return theAccount.LastCheckedIP.ToString();
        }

        // date time string of the last time checked
        public string GetDateTimeLastChecked( System.Guid accountId )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            // ToLocalTime leaves a Local value as it is and treats an Unspecified value as UTC
            // before converting it.
            DateTime dt = theAccount.DateLastChecked.ToLocalTime();

            // Invariant-culture formatting gives the same text on every machine: month/day/year
            // followed by 24-hour time.
            return dt.ToString( CultureInfo.InvariantCulture );
        }
        
        // returns true if we can check the IP now
        public bool CanCheckIPNow( System.Guid accountId )
        {
            // Unlike the account getters, this returns false instead of throwing; any check on the
            // id is left to the updater.
            if (App.CurrentUpdater == null)
                return false;

            return App.CurrentUpdater.CanCheckIPNow(accountId);
        }

        // forces an ip check now
        public void ForceCheckIPNow( System.Guid accountId )
        {
            // Does nothing when there is no updater, and does not check whether the id is a known
            // account.
            if (App.CurrentUpdater == null)
                return;

            App.CurrentUpdater.ForceCheckIPNow(accountId);
        }

        //
        // gets the account username
        //
        public string GetAccountUsername( System.Guid accountId )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            return theAccount.Username;
        }

        // sets the account username to | username |
        public void SetAccountUsername( System.Guid accountId, string username )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            theAccount.Username = username;
            App.CurrentUpdater.SaveConfiguration();
        }

        // gets the account password
        public string GetAccountPassword( System.Guid accountId )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            return theAccount.Password;
        }

        // sets the account password to | password |
        public void SetAccountPassword( System.Guid accountId, string password )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            theAccount.Password = password;
            App.CurrentUpdater.SaveConfiguration();
        }

        // is this account enabled
        public bool GetAccountEnabled( System.Guid accountId )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            return theAccount.Enabled;
        }

        // enables this account
        public void SetAccountEnabled( System.Guid accountId, bool value )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            // The flag is only stored and saved here; nothing in this class starts or stops any
            // checking.
            theAccount.Enabled = value;

            App.CurrentUpdater.SaveConfiguration();
        }

        // returns the friendly name of the service provider used for this account
        public string GetAccountServiceProviderName( System.Guid accountId )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            // The provider is looked up from the account's ProviderId. An account whose provider
            // id is not registered throws the same exception type as an unknown account.
            DDNSServiceProvider theProvider = DDNSServiceProviders.GetProvider(theAccount.ProviderId);
            if (theProvider == null)
                throw new ArgumentOutOfRangeException();

            return theProvider.Name;
        }

        // returns the Provider ID of the service provider used for this account
        public System.Guid GetAccountServiceProviderId( System.Guid accountId )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);

            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            return theAccount.ProviderId;
        }

        // return all the hosts for the selected account
        public List<HostInfo> GetHosts( System.Guid accountId )
        {
            // Each host is turned into a HostInfo object through GetHostInfoObject, and the list
            // keeps the order of the account's Hosts collection.
            DDNSProviderAccount theAccount = GetAccount(accountId);
            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            List<HostInfo> hosts = new List<HostInfo>();
            foreach (DDNSHostEntry theHost in theAccount.Hosts)
            {
                hosts.Add(theHost.GetHostInfoObject());
            }

            return hosts;
        }

        // does this host name exist
        public bool DoesHostExist( System.Guid accountId, string hostName )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);
            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            foreach (DDNSHostEntry theHost in theAccount.Hosts)
            {
                // Host names are matched ignoring case, so "MyHost" and "myhost" count as the same
                // host. AddHost, RemoveHost, PauseHost and StartHost all rely on this rule.
                if (string.Compare(hostName, theHost.Hostname, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return true;
            }

            return false;
        }

        // adds this host whose name should be | hostname |
        public void AddHost( System.Guid accountId, string hostName )
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);
            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            // A name that differs from an existing one only in case is treated as a duplicate and
            // rejected with ArgumentOutOfRangeException.
            if ( DoesHostExist( accountId, hostName ) )
                throw new ArgumentOutOfRangeException();

            // The new entry is given its owning account, and it is added and saved in a single
            // call.
            DDNSHostEntry theHost = new DDNSHostEntry( theAccount, hostName );
            theAccount.Hosts.Add(theHost);

            App.CurrentUpdater.SaveConfiguration();
        }

        // removes this host whose name should be | hostname |
        public void RemoveHost(System.Guid accountId, string hostName)
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);
            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            // This check and FindHost use the same comparison, so FindHost returns the host this
            // check just found.
            if( !DoesHostExist( accountId, hostName ) )
                throw new ArgumentOutOfRangeException();

            // find the host
            DDNSHostEntry host = FindHost(hostName, theAccount);
            theAccount.Hosts.Remove(host);

            App.CurrentUpdater.SaveConfiguration();
        }

        // pauses this host whose name should be | hostname |
        public void PauseHost(System.Guid accountId, string hostName)
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);
            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            if (!DoesHostExist(accountId, hostName))
                throw new ArgumentOutOfRangeException();

            // find the host
            DDNSHostEntry host = FindHost(hostName, theAccount);

            // The host is flagged as paused rather than removed, so it stays in the account's list
            // and in GetHosts results.
            if (host != null)
            {
                host.IsPaused = true;
                App.CurrentUpdater.SaveConfiguration();
            }
        }

        // starts this host whose name should be | hostname |
        public void StartHost(System.Guid accountId, string hostName)
        {
            DDNSProviderAccount theAccount = GetAccount(accountId);
            if (theAccount == null)
                throw new ArgumentOutOfRangeException();

            if (!DoesHostExist(accountId, hostName))
                throw new ArgumentOutOfRangeException();

            // find the host
            DDNSHostEntry host = FindHost(hostName, theAccount);

            if (host != null)
            {
                host.IsPaused = false;
                App.CurrentUpdater.SaveConfiguration();
            }
        }

        /// <summary>
        /// A linear scan of the account's hosts. It returns the first case-insensitive match, or
        /// null when none exists.
        /// </summary>
        private DDNSHostEntry FindHost(string hostName, DDNSProviderAccount account)
        {
            DDNSHostEntry host = null;
            foreach (DDNSHostEntry theHost in account.Hosts)
            {
                if (string.Compare(hostName, theHost.Hostname, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    host = theHost;
                    break;
                }
            }
            return host;
        }

        // force an update for the selected account
        public void ForceUpdateNow(System.Guid accountId)
        {
            // Does nothing when there is no updater; the id is passed to the updater without first
            // checking that it names an account.
            if (App.CurrentUpdater == null)
                return;

            App.CurrentUpdater.ForceUpdateNow(accountId);
        }

        // exports the updater configuration to | path |
        public void ExportConfiguration(string path)
        {
            // The path goes unchanged to the updater, and the path refers to the service's own
            // file system, not the caller's.
            if (App.CurrentUpdater == null)
                return;

            App.CurrentUpdater.ExportConfiguration(path);
        }

        // imports the updater configuration from | path |
        public void ImportConfiguration(string path)
        {
            if (App.CurrentUpdater == null)
                return;

            // Whether the imported settings replace the current ones and get saved is left to the
            // updater's ImportConfiguration.
            App.CurrentUpdater.ImportConfiguration(path);
        }

        /// <summary>
        /// Returns a new dictionary of clones, so changes the caller makes do not touch the live
        /// events until they are sent back through SetNotificationEvents.
        /// </summary>
        public Dictionary<LoggingType, NotificationEvent> GetNotificationEvents()
        {
            if (App.CurrentUpdater == null)
                return null;

            Dictionary<LoggingType, NotificationEvent> notifEvents = App.CurrentUpdater.NotificationEvents;

            Dictionary<LoggingType, NotificationEvent> tmpDict = new Dictionary<LoggingType, NotificationEvent>();
            foreach (NotificationEvent ne in notifEvents.Values)
            {
                // Entries are keyed by each event's own Event value, not by the original key. If
                // two events share an Event value, Add throws ArgumentException.
                tmpDict.Add(ne.Event, (NotificationEvent)ne.Clone());
            }

            return tmpDict;
        }

        /// <summary>
        /// Only events that already exist in the updater are updated, and the caller's data is
        /// copied into them with CopyFrom. Events that are not already present are ignored, so this
        /// call cannot add new events.
        /// </summary>
        public void SetNotificationEvents(Dictionary<LoggingType, NotificationEvent> events)
        {
            if (App.CurrentUpdater == null)
                return;

            Dictionary<LoggingType, NotificationEvent> notifEvents = App.CurrentUpdater.NotificationEvents;

            // update all the new stuff that might be here
            foreach (NotificationEvent ne in events.Values)
            {
                // The lookup uses each event's own Event value, not the key it has in the caller's
                // dictionary.
                if (notifEvents.ContainsKey(ne.Event))
                {
                    NotificationEvent curne = notifEvents[ne.Event];
                    curne.CopyFrom(ne);
                }
            }

            // save the configuration
            App.CurrentUpdater.SaveConfiguration();
        }

        public void SaveConfiguration()
        {
            if (App.CurrentUpdater == null)
                return;

            App.CurrentUpdater.SaveConfiguration();
        }

        /// <summary>
        /// Returns null when there is no updater, so callers need to handle a missing settings
        /// object.
        /// </summary>
        public SMTPSettings GetSmtpSetting()
        {
            if (App.CurrentUpdater == null)
                return null;

            return App.CurrentUpdater.SmtpServerSettings;
        }

        public void SetSmtpSetting(SMTPSettings settings)
        {
            if (App.CurrentUpdater == null)
                return;

            // The whole settings object is replaced and then saved in one step.
            App.CurrentUpdater.SmtpServerSettings = settings;
            App.CurrentUpdater.SaveConfiguration();
        }
        
        /// <summary>
        /// Both accessors swallow every exception. The getter falls back to DateTime.MinValue when
        /// there is no updater or the read fails. The setter does nothing in those cases and gives
        /// no sign of it.
        /// </summary>
        public DateTime LastUpdateCheck
        {
            get
            {
                DateTime lastUpdate = DateTime.MinValue;

                try
                {
                    if (App.CurrentUpdater != null)
                    {
                        lastUpdate = App.CurrentUpdater.LastUpdateCheck;
                    }
                }
                catch{}

                return lastUpdate;
            }
            set
            {
                try
                {
                    if (App.CurrentUpdater != null)
                    {
                        App.CurrentUpdater.LastUpdateCheck = value;
                    }
                }
                catch{}
            }
        }

        #endregion
    }
}
