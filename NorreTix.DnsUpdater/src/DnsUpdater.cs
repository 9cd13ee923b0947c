/*
 * Runs the core of a dynamic DNS update service. It loads settings from an XML file in the common
 * application data folder, keeps one account per known provider, and on a timer asks each enabled,
 * configured account's provider to update when needed. Initialize must run first: it loads
 * configuration, fills in default accounts and notification events, opens a local-only remoting
 * TCP channel that exposes a singleton control object, starts the notification thread and, if
 * configured, the timer. Log writes to the Windows event log, filtered by the LoggingType mask,
 * and passes Error and Information messages to ProcessNotification, which throttles them into a
 * locked queue. The background thread drains that queue and sends e-mail, writes a file or uploads
 * over FTP from filled-in templates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NorreTix.DnsUpdaterShared;
using System.Threading;
using System.Xml;
using System.IO;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Collections;
using System.Runtime.Remoting;
using Microsoft.Win32;
using System.Diagnostics;
using System.Net;
using System.Net.Mail;

namespace NorreTix.DnsUpdater
{
    public class DnsUpdater
    {
        #region Constants

        /// <summary>
        /// Port used for the remoting channel when ServiceConfig.xml is missing, lacks a
        /// remotingport value, or holds text that int.TryParse rejects.
        /// </summary>
        private const int DEFAULT_PORT = 51000;

        #endregion

        #region Members

        /// <summary>
        /// File name only; GetSettingsFilePath joins it to the shared config folder. It holds
        /// accounts, the logging mask, notification events and SMTP settings, and this class both
        /// reads and rewrites it.
        /// </summary>
        string SETTINGS_FILE = @"DnsUpdaterSettings.config";
        /// <summary>
        /// A separate file in the same folder that this class only reads; GetRemotingPort takes the
        /// remoting port from it.
        /// </summary>
        string SERVICE_SETTINGS_FILE = @"ServiceConfig.xml";
        /// <summary>
        /// Created by StartUpdaterTimer and disposed by StopUpdateTimer; its callback TimerTick
        /// runs on thread-pool threads.
        /// </summary>
        private Timer m_timer;
        /// <summary>
        /// Kept so StopRemotingChannel can stop listening; null before Initialize and after
        /// teardown.
        /// </summary>
        private TcpChannel m_channel;

        /// <summary>
        /// Created on the first Initialize and started there when its state is not Running.
        /// </summary>
        private Thread m_notificationProcessingThread;
        /// <summary>
        /// Filled by ProcessNotification on whatever thread logs, and drained one item at a time by
        /// NotificationProcessingThreadProc; Enqueue and Dequeue both take m_neProcessingQueueLock.
        /// </summary>
        private Queue<NotificationEventProcessingItem> m_neProcessingQueue = new Queue<NotificationEventProcessingItem>();
        private object m_neProcessingQueueLock = new object();
        /// <summary>
        /// Read by the notification thread at the top of each loop; true makes it return after its
        /// current 5-second sleep.
        /// </summary>
        private bool m_stopNotificationProcessing = false;

        /// <summary>
        /// Set for the length of one TimerTick pass, so a tick that arrives while a pass is still
        /// running does nothing instead of updating accounts in parallel.
        /// </summary>
        private bool m_isUpdating;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets only in-memory defaults: logging mask Error, auto-start on, empty accounts and
        /// events. Nothing is read from disk, and no thread, timer or channel exists until
        /// Initialize runs. The instance is published through App.CurrentUpdater before its other
        /// properties are set.
        /// </summary>
        public DnsUpdater()
        {
            App.CurrentUpdater = this;
            Accounts = new Dictionary<Guid, DDNSProviderAccount>();
            IsUpdaterStarted = false;
            AutoStartUpdater = true;
            LoggingType = LoggingType.Error;
            NotificationEvents = new Dictionary<LoggingType, NotificationEvent>();
            SmtpServerSettings = new SMTPSettings();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Tracks whether m_timer is live: StartUpdaterTimer sets it to true and StopUpdateTimer
        /// sets it to false. Start and Stop check it, so calling either one twice in a row does
        /// nothing the second time.
        /// </summary>
        public bool IsUpdaterStarted 
        { 
            get; 
            private set; 
        }
        /// <summary>
        /// Keyed by each account's AccountId. LoadConfiguration adds to it without clearing it, so
        /// a reload must clear it first, as ImportConfiguration does.
        /// </summary>
        internal Dictionary<Guid, DDNSProviderAccount> Accounts
        {
            get;
            private set;
        }

        /// <summary>
        /// Used as a bit mask in Log: an entry is written only when every bit of the message's type
        /// is set here. It is saved under the LogErrorsOnly element.
        /// </summary>
        public LoggingType LoggingType { get; set; }

        public bool AutoStartUpdater { get; set; }

        /// <summary>
        /// UTC time of the last Start that actually started the timer; DateTime.MinValue before the
        /// first Start and after Stop.
        /// </summary>
        public DateTime ServiceStartTime { get; private set; }

        /// <summary>
        /// Holds one entry per LoggingType once CreateDefaultNotificationEvents has run.
        /// ProcessNotification indexes it directly and throws KeyNotFoundException for a type that
        /// has no entry.
        /// </summary>
        public Dictionary<LoggingType, NotificationEvent> NotificationEvents { get; private set; }

        /// <summary>
        /// The public setter allows null. LoadConfiguration creates a new instance before loading
        /// into it, and SaveConfiguration writes an empty element when it is null.
        /// </summary>
        public SMTPSettings SmtpServerSettings { get; set; }

        public DateTime LastUpdateCheck
        {
            // Since we don't have an updater process, we use registry to exchange 
            // this value.
            get
            {
                // MinValue is returned when the value is absent, empty, not a string or not
                // parseable; every failure is swallowed.
                DateTime result = DateTime.MinValue;
                try
                {
                    string sLastUpdateKey = @"HKEY_LOCAL_MACHINE\\Software\\NorreTix\DnsUpdater";
                    string sLastUpdate = (string)Registry.GetValue(sLastUpdateKey, "LastUpdate", string.Empty);

                    if (!string.IsNullOrEmpty(sLastUpdate))
                    {
                        // Invariant culture on both read and write keeps the text readable
                        // whatever the machine's regional settings; the invariant general pattern
                        // keeps whole seconds only.
                        result = DateTime.Parse(sLastUpdate, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch
                {
                }
                return result;
            }
            set
            {
                try
                {
                    string sValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    string sLastUpdateKey = @"HKEY_LOCAL_MACHINE\\Software\\NorreTix\DnsUpdater";
                    // A failure here, for example no rights to write under HKEY_LOCAL_MACHINE, is
                    // ignored and the stored value stays as it was.
                    Registry.SetValue(sLastUpdateKey, "LastUpdate", sValue);
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Notification handling runs before the mask check, so a notification can fire for a
        /// message the event log filter then drops. For example, with LoggingType set to Error
        /// only, an Information message can still queue a notification when its event has actions
        /// and its frequency allows it, yet no event log entry is written.
        /// </summary>
        public void Log(string message, LoggingType type, string account, string host)
        {
            #region Perfom action of notification events
            // Only Error and Information can raise notifications from here; ForcedUpdate and
            // AccountUpdate events reach ProcessNotification only through other callers.
            if (type == LoggingType.Error || type == LoggingType.Information)
            {
                if (NeedToTakeAction(type))
                {
                    // The WAN address is looked up by account name at log time and stored in the
                    // queued item; it is an empty string for a null or unknown account.
                    ProcessNotification(message, type, account, host, GetWanIPForAccount(account));
                }
            }
            #endregion

            if ((LoggingType & type) != type)
            {
                return;
            }

            EventLogEntryType eventLogEntryType;
            // ForcedUpdate and AccountUpdate are written as SuccessAudit entries; Information and
            // any unlisted value are written as Information.
            switch (type)
            {
                case LoggingType.Error:
                    eventLogEntryType = EventLogEntryType.Error;
                    break;
                case LoggingType.ForcedUpdate:
                    eventLogEntryType = EventLogEntryType.SuccessAudit;
                    break;
                case LoggingType.AccountUpdate:
                    eventLogEntryType = EventLogEntryType.SuccessAudit;
                    break;
                case LoggingType.Information:
                default:
                    eventLogEntryType = EventLogEntryType.Information;
                    break;
            } //end switch

            try
            {
                // The source name is fixed. Because failures are swallowed, Log never throws to
                // its callers, and those callers include the catch blocks of other methods here.
                EventLog.WriteEntry("TA_DnsUpdaterService", message, eventLogEntryType);
            }
                
            catch
            {
                // No big deal, we just couldn't write to the event log for some reason.
            }
        }

        /// <summary>
        /// Matches AccountName case-insensitively and formats the first matching account's
        /// LastCheckedIP with ToString. A name that matches no account also yields an empty string.
        /// </summary>
        private string GetWanIPForAccount(string accountName)
        {
            // just return empty string if string does not exist
            if (string.IsNullOrEmpty(accountName))
            {
                return "";
            }

            // get the wan ip from the service
            string wanIP = "";
            foreach (DDNSProviderAccount account in Accounts.Values)
            {
                if (string.Compare(accountName, account.AccountName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    wanIP = account.LastCheckedIP.ToString();
                    break;
                }
            }

            return wanIP;
        }

        /// <summary>
        /// Order matters here. Configuration is loaded before the defaults, so the defaults only
        /// fill gaps. StartRemotingChannel rethrows its errors, so a channel failure aborts
        /// Initialize before the notification thread or the timer starts.
        /// </summary>
        public void Initialize()
        {
            LoadConfiguration();
            CreateDefaultAccounts();
            CreateDefaultNotificationEvents();

            StartRemotingChannel();

            #region Start notification processing thread
            if (m_notificationProcessingThread == null)
            {
                m_notificationProcessingThread = new Thread(NotificationProcessingThreadProc);
                // Hang the thread off the main exe when config handler is called
                m_notificationProcessingThread.IsBackground = true;
                // Name the thread.. helps debugging.
                m_notificationProcessingThread.Name = "NotificationProcessingThread";
            }

            // The thread receives this instance and reads the queue and the stop flag through that
            // argument.
            if (m_notificationProcessingThread.ThreadState != System.Threading.ThreadState.Running)
            {
                m_notificationProcessingThread.Start(this);
            }
            #endregion

            m_stopNotificationProcessing = false;

            // Start does nothing when the timer already runs; otherwise the first tick comes one
            // second later.
            if (AutoStartUpdater)
            {
                Start();
                Log(Properties.Resources.msgUpdaterAutoStarted, LoggingType.Information, null, null);
            }

            Log(Properties.Resources.msgAppInitialized, LoggingType.Information, null, null);
        }

        /// <summary>
        /// Stops the timer first, then saves the in-memory configuration and closes the channel.
        /// The stop flag is set and the thread joined only when ThreadState reports Running. The
        /// join can last until the thread finishes its current 5-second sleep.
        /// </summary>
        public void Uninitialize()
        {
            Stop();
            SaveConfiguration();
            StopRemotingChannel();

            // Logged after the channel closes but before the thread stops, so this Information
            // message can still queue a notification.
            Log(Properties.Resources.msgAppEnded, LoggingType.Information, null, null);

            #region Stop notification thread
            if (m_notificationProcessingThread.ThreadState == System.Threading.ThreadState.Running)
            {
                m_stopNotificationProcessing = true;
                m_notificationProcessingThread.Join();
            }
            #endregion
        }

        /// <summary>
        /// Does nothing when already started, so repeated calls never create a second timer.
        /// </summary>
        public void Start()
        {
            if (IsUpdaterStarted == false)
            {
                StartUpdaterTimer();
                ServiceStartTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// ServiceStartTime goes back to MinValue only here, pairing with the assignment in Start.
        /// </summary>
        public void Stop()
        {
            if (IsUpdaterStarted == true)
            { 
                StopUpdateTimer();
                ServiceStartTime = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Copies the file on disk and overwrites path. Changes held only in memory since the last
        /// SaveConfiguration are not included. File.Copy throws when no settings file has been
        /// saved yet.
        /// </summary>
        public void ExportConfiguration(string path)
        {
            string settingsFilePath = GetSettingsFilePath();
            File.Copy(settingsFilePath, path, true);
        }

        /// <summary>
        /// Replaces the settings file, then rebuilds state from it. Accounts is cleared first
        /// because LoadConfiguration adds by AccountId and would fail on ids already present.
        /// NotificationEvents is not cleared: loaded events replace entries of the same type, and
        /// types absent from the file keep their current settings. Elements missing from the file
        /// also leave their current values in place.
        /// </summary>
        public void ImportConfiguration(string path)
        {
            string settingsFilePath = GetSettingsFilePath();
            File.Copy(path, settingsFilePath, true);
            Accounts.Clear();

            LoadConfiguration();
            // A provider with no account in the imported file gets a fresh default account, and
            // the file is saved again when any were added.
            CreateDefaultAccounts();

            if (AutoStartUpdater)
            {
                Start();
                // Runs one pass right away on this thread rather than waiting for the timer; a tick
                // during it is skipped, as during any pass.
                TimerTick(null);
            }
            else
            {
                Stop();
            }
        }

        #endregion
        
        #region Private functions

        /// <summary>
        /// Ensures every provider in DDNSServiceProviders.Providers has an account; a provider with
        /// any existing account, enabled or not, gets nothing new. Saving only when something was
        /// added avoids rewriting the file on every start.
        /// </summary>
        private void CreateDefaultAccounts()
        {
            bool accountCreated = false;
            foreach (DDNSServiceProvider provider in DDNSServiceProviders.Providers)
            {
                if (!DoesProviderAccountExist(provider.Id))
                {
                    DDNSProviderAccount account = new DDNSProviderAccount(provider.Id, provider.Name);
                    Accounts.Add(account.AccountId, account);
                    accountCreated = true;
                }
            }

            if (accountCreated)
            {
                SaveConfiguration();
            }
        }

        /// <summary>
        /// Linear scan by ProviderId: true on the first match, false for an empty collection.
        /// </summary>
        private bool DoesProviderAccountExist(Guid providerId)
        {
            foreach (DDNSProviderAccount account in Accounts.Values)
            {
                if (account.ProviderId == providerId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ensures an event exists for each of the four logging types, so the direct lookup in
        /// ProcessNotification does not throw. Events loaded from the file are left untouched, and
        /// the file is rewritten only when a default was added.
        /// </summary>
        private void CreateDefaultNotificationEvents()
        {
            bool notificationCreated = false;
            if (NotificationEvents.ContainsKey(LoggingType.Error) == false)
            {
                NotificationEvent notifyEvent = new NotificationEvent(LoggingType.Error);
                NotificationEvents.Add(LoggingType.Error, notifyEvent);
                notificationCreated = true;
            }

            if (NotificationEvents.ContainsKey(LoggingType.ForcedUpdate) == false)
            {
                NotificationEvent notifyEvent = new NotificationEvent(LoggingType.ForcedUpdate);
                NotificationEvents.Add(LoggingType.ForcedUpdate, notifyEvent);
                notificationCreated = true;
            }

            if (NotificationEvents.ContainsKey(LoggingType.AccountUpdate) == false)
            {
                NotificationEvent notifyEvent = new NotificationEvent(LoggingType.AccountUpdate);
                NotificationEvents.Add(LoggingType.AccountUpdate, notifyEvent);
                notificationCreated = true;
            }

            if (NotificationEvents.ContainsKey(LoggingType.Information) == false)
            {
                NotificationEvent notifyEvent = new NotificationEvent(LoggingType.Information);
                NotificationEvents.Add(LoggingType.Information, notifyEvent);
                notificationCreated = true;
            }

            if (notificationCreated)
            {
                SaveConfiguration();
            }
        }

        /// <summary>
        /// Uses a folder under the machine-wide common application data path and creates it on
        /// demand, even when the caller only reads. GetServiceSettingsFilePath builds the same
        /// folder and differs only in the file name.
        /// </summary>
        private string GetSettingsFilePath()
        {
            string cfgDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            cfgDir = Path.Combine(cfgDir, @"NorreTix\DnsUpdater");
            if (!Directory.Exists(cfgDir))
            {
                Directory.CreateDirectory(cfgDir);
            }

            string settingsFilePath = Path.Combine(cfgDir, SETTINGS_FILE);

            return settingsFilePath;
        }

        /// <summary>
        /// Merges the file into current state instead of replacing it: absent or empty elements
        /// keep their current values. Any exception ends loading at that point and is logged as an
        /// Error. Causes include bad XML, bad boolean or enum text, or a duplicate AccountId.
        /// Values read before the failure stay applied and the rest are skipped.
        /// </summary>
        private void LoadConfiguration()
        {
            // Reload settings
            Properties.Settings.Default.Reload();

            // Get config directory
            string settingsFilePath = GetSettingsFilePath();

            // Figure out where config file is, skip paths that could not be verified
            if (!File.Exists(settingsFilePath))
            {
                // Go with default config
                return;
            }

            // Open file and load XML
            try
            {
                using (FileStream s = new FileStream(settingsFilePath, FileMode.Open, FileAccess.Read))
                {
                    XmlDocument configFileDoc = new XmlDocument();
                    // A null resolver keeps the loader from fetching external DTDs or entities
                    // referenced by the file.
                    configFileDoc.XmlResolver = null;
                    configFileDoc.Load(s);

                    // Load Auto-start updater
                    string value = null;
                    XmlNode foundNode = configFileDoc.SelectSingleNode("Settings/AutoStartUpdater");
                    if (foundNode != null)
                    {
                        value = foundNode.InnerText;
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Boolean.Parse accepts true or false in any letter case, which
                            // matches the lowercase text SaveConfiguration writes; any other text
                            // throws into the catch below.
                            AutoStartUpdater = Boolean.Parse(value);
                        }
                    }

                    // Load logging info
                    foundNode = configFileDoc.SelectSingleNode("Settings/LogErrorsOnly");
                    if (foundNode != null)
                    {
                        value = foundNode.InnerText;
                        if (!String.IsNullOrEmpty(value))
                        {
                            // Despite the element name, this holds the whole LoggingType mask.
                            // Enum.Parse with ignoreCase reads the lowercase text
                            // SaveConfiguration writes, and it also accepts comma-separated names
                            // or a number.
                            this.LoggingType = (LoggingType)Enum.Parse(typeof(LoggingType), value, true);
                        }
                    }

                    // Load accounts
                    XmlNodeList accountInfoNodes = configFileDoc.SelectNodes("Settings/Accounts/AccountInfo");
                    foreach (XmlNode accountInfoNode in accountInfoNodes)
                    {
                        // Load and add it to the list
                        DDNSProviderAccount account = DDNSProviderAccount.Load(accountInfoNode);
                        // Add throws on a repeated AccountId, which skips the rest of the load
                        // through the catch below.
                        Accounts.Add(account.AccountId, account);
                    }

                    // Load notification events
                    XmlNodeList notificationEventNodes = configFileDoc.SelectNodes("Settings/NotificationEvents/NotificationEvent");
                    foreach (XmlNode notificationEventNode in notificationEventNodes)
                    {
                        NotificationEvent notificationEvent = new NotificationEvent();
                        notificationEvent.Load(notificationEventNode);

                        // Events are keyed by their type, so a later node for the same type
                        // overwrites an earlier one and replaces any default.
                        if (NotificationEvents.ContainsKey(notificationEvent.Event))
                        {
                            NotificationEvents[notificationEvent.Event] = notificationEvent;
                        }
                        else
                        {
                            NotificationEvents.Add(notificationEvent.Event, notificationEvent);
                        }
                    }

                    // Load smtp settings
                    foundNode = configFileDoc.SelectSingleNode("Settings/SMTPSettings");
                    // The public setter may have left this null, and LoadSettings below needs an
                    // instance.
                    if (SmtpServerSettings == null)
                    {
                        SmtpServerSettings = new SMTPSettings();
                    }

                    if (foundNode !=null)
                    {
                        // Runs only when the element exists; otherwise the current SMTP values
                        // stay.
                        SmtpServerSettings.LoadSettings(foundNode);
                    }
                }
            }
            catch (Exception e)
            {
                string message = Properties.Resources.errLoadingConfig + e.Message;
                Log(message, LoggingType.Error, null, null);
            }
        }

        /// <summary>
        /// Rewrites the whole file from memory on each call; the element names and nesting match
        /// the paths LoadConfiguration selects. Errors are logged, not thrown, so callers cannot
        /// tell that a save failed.
        /// </summary>
        internal void SaveConfiguration()
        {
            try
            {
                // Get config directory
                string settingsFilePath = GetSettingsFilePath();

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;

                // Create file and serialize configuration to it            
                using (XmlWriter cfgFile = XmlWriter.Create(settingsFilePath, settings))
                {
                    cfgFile.WriteStartElement("Settings");

                    // Save autostart updater
                    cfgFile.WriteElementString("AutoStartUpdater", AutoStartUpdater.ToString().ToLower());

                    // Logging
                    cfgFile.WriteElementString("LogErrorsOnly", LoggingType.ToString().ToLower());

                    // Save accounts
                    cfgFile.WriteStartElement("Accounts");
                    foreach (DDNSProviderAccount account in Accounts.Values)
                    {
                        account.SaveSettings(cfgFile);
                    }
                    cfgFile.WriteEndElement();

                    // Save notification events
                    cfgFile.WriteStartElement("NotificationEvents");
                    foreach (NotificationEvent notifyEvent in NotificationEvents.Values)
                    {
                        notifyEvent.Save(cfgFile);
                    }
                    cfgFile.WriteEndElement();

                    // Save smtp settings
                    cfgFile.WriteStartElement("SMTPSettings");
                    // When the settings are null, an empty SMTPSettings element is still written.
                    if (SmtpServerSettings != null)
                    {
                        SmtpServerSettings.SaveSettings(cfgFile);
                    }
                    cfgFile.WriteEndElement();

                    // Close settings element
                    cfgFile.WriteEndElement();
                }
            }
            catch (Exception e)
            {
                string message = Properties.Resources.errSavingConfig + e.Message;
                Log(message, LoggingType.Error, null, null);
            }
        }

        /// <summary>
        /// The first tick comes after 1000 ms, then one every 60000 ms. Each call creates a new
        /// Timer, so the IsUpdaterStarted check in Start is what keeps a single timer alive.
        /// </summary>
        private void StartUpdaterTimer()
        {
            m_timer = new Timer(TimerTick, null, 1000, 60 * 1000);
            IsUpdaterStarted = true;
        }

        /// <summary>
        /// Disposing stops future ticks but does not wait for a tick that is already running. The
        /// flag is cleared only when a timer has been created.
        /// </summary>
        private void StopUpdateTimer()
        {
            if (m_timer != null)
            {
                m_timer.Dispose();
                IsUpdaterStarted = false;
            }
        }

        /// <summary>
        /// value is the new period in milliseconds, and the next tick is rescheduled one second
        /// out. Nothing happens when no timer exists.
        /// </summary>
        private void ChangeTimerInterval(int value)
        {
            Trace.WriteLine("DnsUpdater.ChangeTimerInterval : Enter function");
            if (m_timer != null)
            {
                Trace.WriteLine("DnsUpdater.ChangeTimerInterval : Changed interval to " + value);
                m_timer.Change(1000, value);
            }

            Trace.WriteLine("DnsUpdater.ChangeTimerInterval : Exit function");
        }

        /// <summary>
        /// Timer callbacks can overlap when a pass runs longer than the period; m_isUpdating turns
        /// an overlapping tick into a no-op rather than queuing it. For example, a pass that starts
        /// at the 1 s tick and lasts 90 s skips the tick at 61 s, and the next pass starts at 121
        /// s.
        /// </summary>
        private void TimerTick(object stateInfo)
        {
            Trace.WriteLine("DnsUpdater.TimerTick : Enter function");
            if (m_isUpdating == false)
            {
                m_isUpdating = true;
                try
                {
                    UpdateAccount();
                }
                catch (Exception)
                {
                    // UpdateAccount has logged it; the next tick tries again.
                }
                // Reset after the catch, so an exception cannot leave the flag set and block all
                // later ticks.
                m_isUpdating = false;
            }
        }

        /// <summary>
        /// Visits each account that is both enabled and configured. An account whose provider
        /// lookup returns null is skipped quietly after its Information entry. One account's
        /// failure is logged with its name and does not stop the others. The file is saved once at
        /// the end when any update happened.
        /// </summary>
        private void UpdateAccount()
        {
            try
            {
                bool updated = false;
                foreach (DDNSProviderAccount account in Accounts.Values)
                {
                    if ((account.Enabled == true) && (account.IsAccountConfigured() == true))
                    {
                        string message = Properties.Resources.msgUpdatingAccount + account.AccountName;
                        // Each account's Information entry may also queue a notification carrying
                        // that account's WAN address.
                        Log(message, LoggingType.Information, account.AccountName, null);
                        try
                        {
                            Trace.WriteLine("DnsUpdater.UpdateAccount : Updating account " + account.AccountName);
                            DDNSApiBase servicingProvider = account.GetServicingProvider();
                            if (servicingProvider == null)
                            {
                                continue;
                            }

                            // UpdateIfNeeded comes first so it runs for every account; written as
                            // updated || UpdateIfNeeded(...), short-circuiting would skip it once
                            // any account returned true. The timer passes false here, where
                            // ForceUpdateNow passes true.
                            updated = servicingProvider.UpdateIfNeeded(account, false) || updated;
                        }
                        catch (Exception e)
                        {
                            string errMessage = string.Format(Properties.Resources.errUpdatingAccount, account.AccountName) + e.Message;
                            Log(errMessage, LoggingType.Error, account.AccountName, null);
                        }
                    }
                }

                if (updated)
                {
                    SaveConfiguration();
                }
            }
            catch (Exception e)
            {
                // Catch exception, log, and rethrow
                string logMessage = string.Format(Properties.Resources.errUpdatingAccount, string.Empty) + e.Message;
                Log(logMessage, LoggingType.Error, null, null);
                // Rethrown after logging; TimerTick, its caller, stops it there.
                throw;
            }
        }

        /// <summary>
        /// Opens a TCP channel that refuses connections from other machines and publishes, at a
        /// fixed URI, one DnsUpdaterServiceInterface instance shared by all calls. Errors are
        /// logged and rethrown, so Initialize fails.
        /// </summary>
        private void StartRemotingChannel()
        {
            // Create and setup .NET remoting
            try
            {
                Trace.WriteLine("DnsUpdater.StartRemotingChannel : Enter function");
                IDictionary properties = new Hashtable();
                properties["portName"] = "NorreTix.DnsUpdaterService";

                // let us add a custom group 'just so it remembers accepting 
                // authentication!
                properties["authorizedGroup"] = "Everyone";

                // Get TCP port from service config file
                int portNumber = GetRemotingPort();

                // Listen for the local control tool only
                IDictionary channelProperties = new Hashtable();
                channelProperties["port"] = portNumber;
                // With rejectRemoteRequests the channel accepts only connections that start on
                // this computer.
                channelProperties["rejectRemoteRequests"] = true;

                m_channel = new TcpChannel(channelProperties, null, null);
                // Channel security is on wherever the channel offers it, and clients register their
                // channel by the same rule. The cast to object makes the test run against the
                // runtime's TcpChannel rather than the one compiled against.
                ChannelServices.RegisterChannel(m_channel, (object)m_channel is ISecurableChannel);

                Trace.WriteLine("DnsUpdater.StartRemotingChannel : Activating server.");
                // In Singleton mode one server object handles every client and call, so any state
                // it holds is shared between them.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(DnsUpdaterServiceInterface),
                                                                "NorreTix.DnsUpdaterService.rem",
                                                                WellKnownObjectMode.Singleton);

                Trace.WriteLine("DnsUpdater.StartRemotingChannel : Server activated.");
            }
            catch (Exception e)
            {
                string message = Properties.Resources.errSettingUpRemoting + e.Message;
                Log(message, LoggingType.Error, null, null);
                throw;
            }
        }

        /// <summary>
        /// Returns DEFAULT_PORT when the file is missing, has no settings/remotingport element, the
        /// text is empty, parsing fails or reading throws. Any integer TryParse accepts is used as
        /// is: "52000" gives 52000, while "abc" gives 51000.
        /// </summary>
        private int GetRemotingPort()
        {
            // Default to hardcoded default
            int port = DEFAULT_PORT;

            string settingsFilePath = GetServiceSettingsFilePath();

            // Figure out where config file is, skip paths that could not be verified
            if (!File.Exists(settingsFilePath))
            {
                // Go with default config
                return port;
            }

            // Open file and load XML
            try
            {
                using (FileStream s = new FileStream(settingsFilePath, FileMode.Open, FileAccess.Read))
                {
                    XmlDocument configFileDoc = new XmlDocument();
                    configFileDoc.XmlResolver = null;
                    configFileDoc.Load(s);

                    // Load remoting port
                    string value = null;
                    // XPath is case-sensitive; this file uses lowercase settings and remotingport,
                    // unlike the capitalized names in the main settings file.
                    XmlNode foundNode = configFileDoc.SelectSingleNode("settings/remotingport");
                    if (foundNode != null)
                    {
                        value = foundNode.InnerText;
                        if (!string.IsNullOrEmpty(value))
                        {
                            if (!int.TryParse(value, out port))
                            {
                                // TryParse sets port to 0 on failure, so the default has to be
                                // restored here.
                                port = DEFAULT_PORT;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string message = Properties.Resources.errLoadingConfig + e.Message;
                Log(message, LoggingType.Error, null, null);
            }

            return port;
        }

        private string GetServiceSettingsFilePath()
        {
            string cfgDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            cfgDir = Path.Combine(cfgDir, @"NorreTix\DnsUpdater");
            if (!Directory.Exists(cfgDir))
            {
                Directory.CreateDirectory(cfgDir);
            }

            string settingsFilePath = Path.Combine(cfgDir, SERVICE_SETTINGS_FILE);

            return settingsFilePath;
        }

        /// <summary>
        /// The null check and reset make a second call do nothing.
        /// </summary>
        private void StopRemotingChannel()
        {
            // Teardown remoting
            if (m_channel != null)
            {
                m_channel.StopListening(null);
                m_channel = null;
            }
        }

        /// <summary>
        /// An unknown id throws ArgumentOutOfRangeException rather than returning false; the timing
        /// decision itself belongs to the account.
        /// </summary>
        internal bool CanCheckIPNow(Guid accountId)
        {
            // Get the account
            if (!Accounts.ContainsKey(accountId))
            {
                throw new ArgumentOutOfRangeException();
            }

            DDNSProviderAccount account = Accounts[accountId];

            // Ask account if the current time is OK to force IP check
            return account.CanCheckIP();
        }

        /// <summary>
        /// Asks the provider for the account's current address, with the flag set to true, then
        /// saves whatever the call recorded so it survives restarts. When the provider is null,
        /// nothing is asked and nothing is saved. Errors are logged under the account name and
        /// rethrown to the caller.
        /// </summary>
        internal void ForceCheckIPNow(Guid accountId)
        {
            // Get the account
            if (!Accounts.ContainsKey(accountId))
            {
                throw new ArgumentOutOfRangeException();
            }

            DDNSProviderAccount account = Accounts[accountId];

            try
            {
                // Ask account to force IP check
                DDNSApiBase servicingProvider = account.GetServicingProvider();
                if (servicingProvider != null)
                {
                    servicingProvider.GetMyAddress(account, true);

                    // Don't log anything, the regularly scheduled updates will log
                    // as needed.

                    // Persist ip info
                    SaveConfiguration();
                }
            }
            catch (Exception e)
            {
                string message = Properties.Resources.errForceCheckIPNow + e.Message;
                Log(message, LoggingType.Error, account.AccountName, null);
                throw;
            }
        }

        /// <summary>
        /// Uses the same lookup and error handling as ForceCheckIPNow, but calls UpdateIfNeeded
        /// with true, where the timer passes false, and saves only when the call reports an update.
        /// </summary>
        internal void ForceUpdateNow(Guid accountId)
        {
            // Get the account
            if (!Accounts.ContainsKey(accountId))
            {
                throw new ArgumentOutOfRangeException();
            }

            DDNSProviderAccount account = Accounts[accountId];

            try
            {
                // Ask provider to force an update
                DDNSApiBase servicingProvider = account.GetServicingProvider();
                if (servicingProvider != null)
                {
                    bool updated = servicingProvider.UpdateIfNeeded(account, true);

                    if (updated)
                    {
                        SaveConfiguration();
                    }
                }
            }
            catch (Exception e)
            {
                string message = Properties.Resources.errForceUpdateIPNow + e.Message;
                Log(message, LoggingType.Error, account.AccountName, null);
                throw;
            }
        }

        /// <summary>
        /// The gate Log uses: true only when an event exists for the type and its Actions is not
        /// None. Frequency is not checked here; CanProcessNotificationItem applies it later.
        /// </summary>
        private bool NeedToTakeAction(LoggingType type)
        {
            if (NotificationEvents.ContainsKey(type) == false)
            {
                return false;
            }

            NotificationEvent notificationEvent = NotificationEvents[type];
            if (notificationEvent.Actions == EventAction.None)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Public entry that assumes NotificationEvents holds the type. It repeats the None check
        /// because callers need not go through NeedToTakeAction. The item records the message,
        /// account, host, WAN address, local time and a reference to the current
        /// SmtpServerSettings, and the thread later acts on those.
        /// </summary>
        public void ProcessNotification(string message, LoggingType type, string account, string host,
            string wanIP)
        {
            NotificationEvent notificationEvent = NotificationEvents[type];
            if (notificationEvent.Actions ==  EventAction.None)
            {
                return;
            }
           
            NotificationEventProcessingItem neItem = new NotificationEventProcessingItem();
            neItem.SmtpSetting = SmtpServerSettings;
            neItem.MessageText = message;
            neItem.LogType = type;
            neItem.Account = account;
            neItem.Host = host;
            neItem.OccurredDateTime = DateTime.Now;
            neItem.Event = notificationEvent;
            neItem.WANIP = wanIP;

            if (CanProcessNotificationItem(neItem))
            {
                // LastProcessedTime advances only for items that pass the throttle, so the window
                // is measured from the last queued notification, not the last attempt. Each
                // NotificationEvent keeps its own time, so each type is throttled separately.
                notificationEvent.LastProcessedTime = neItem.OccurredDateTime;
                // This lock pairs with the Dequeue in the notification thread.
                lock (m_neProcessingQueueLock)
                {
                    m_neProcessingQueue.Enqueue(neItem);
                }
            }
        }

        /// <summary>
        /// Immediately and None decide at once without looking at elapsed time. Both times are
        /// local DateTime.Now values; if the clock moves back, elapsedSinceLast is negative and
        /// items are dropped until the gap passes the threshold again.
        /// </summary>
        private bool CanProcessNotificationItem(NotificationEventProcessingItem item)
        {
            TimeSpan minTimeRepeat = TimeSpan.MaxValue;
            TimeSpan elapsedSinceLast = item.OccurredDateTime - item.Event.LastProcessedTime;

            switch(item.Event.Frequency)
            {
                case EventNotificationProcessFrequency.Immediately:
                    return true;
                case EventNotificationProcessFrequency.None:
                    return false;
                case EventNotificationProcessFrequency.Once10Minutes:
                    minTimeRepeat = new TimeSpan(0,10,0);
                    break;
                case EventNotificationProcessFrequency.Once12Hour:
                    minTimeRepeat = new TimeSpan(12,0,0);
                    break;
                case EventNotificationProcessFrequency.Once1Day:
                    minTimeRepeat = new TimeSpan(24,0,0);
                    break;
                case EventNotificationProcessFrequency.Once1Hour:
                    minTimeRepeat = new TimeSpan(1,0,0);
                    break;
                case EventNotificationProcessFrequency.Once30Minutes:
                    minTimeRepeat = new TimeSpan(0,30,0);
                    break;
                case EventNotificationProcessFrequency.Once5Minutes:
                    minTimeRepeat = new TimeSpan(0,5,0);
                    break;
                default:
                    break;
            }

            // Once* values all fall through to this comparison; an unknown Frequency keeps
            // TimeSpan.MaxValue, so it is never sent. With Once10Minutes and LastProcessedTime 09:55,
            // an event at 10:04 (9 min) is dropped and one at 10:05 (10 min) is queued.
            if (elapsedSinceLast >= minTimeRepeat)
	        {
                return true;
	        }

            return false;
        }

        /// <summary>
        /// Polls rather than waits: every 5 seconds it takes at most one item, so ten items queued
        /// together take about 50 seconds to drain. Actions run in the order e-mail, save file,
        /// FTP. An exception in one skips the later actions for that item, and since the item is
        /// already dequeued it is not retried. The thread ends when it sees the stop flag at the
        /// top of a loop.
        /// </summary>
        private void NotificationProcessingThreadProc(object data)
        {
            DnsUpdater theApp = data as DnsUpdater;

            while (theApp.m_stopNotificationProcessing == false)
            {
                if (theApp.m_neProcessingQueue.Count > 0)
                {
                    NotificationEventProcessingItem item = null;
                    try
                    {
                        lock (theApp.m_neProcessingQueueLock)
                        {
                            item = theApp.m_neProcessingQueue.Dequeue();
                        }

                        // Actions is a flag set, so one item can trigger any combination of the
                        // three actions.
                        if ((item.Event.Actions & EventAction.SendEmail) == EventAction.SendEmail)
                        {
                            ProcessSendMail(item);
                        }

                        if ((item.Event.Actions & EventAction.SaveFile) == EventAction.SaveFile)
                        {
                            ProcessSaveFile(item);
                        }
                        if ((item.Event.Actions & EventAction.UploadFTP) == EventAction.UploadFTP)
                        {
                            ProcessUploadFTP(item);
                        }
                    }
                    catch
                    {
                    }
                }
                
                // sleep for 5 sec
                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Expects a configuration under UploadFTP in the event's configs and returns quietly when
        /// no template path is set. Loading the template happens before the try, so its errors
        /// reach the thread loop before any temp file exists.
        /// </summary>
        private void ProcessUploadFTP(NotificationEventProcessingItem neItem)
        {
            NotificationEventConfigFTP config = neItem.Event.NotificationEventConfigs[EventAction.UploadFTP] as NotificationEventConfigFTP;

            if (string.IsNullOrEmpty(config.TemplateFilePath))
            {
                return;
            }

            // Load the event data into a new template file
            EventTemplateFile templateFile = new EventTemplateFile();
            templateFile.FilePath = config.TemplateFilePath;
            templateFile.Open(templateFile.FilePath);

            // Setup data item that the new mail will contain
            List<EventTemplateDataItem> items = SetupTemplateDataItems(neItem);
            string messageText = templateFile.GetProcessedText(items);

            // Save message text to temp file
            string tempFilePath = Path.GetTempFileName();
            // The processed text goes through a temp file and is read back as UTF-8 bytes for the
            // upload; the finally below deletes the file whether or not the upload succeeds.
            using (StreamWriter tempFile = new StreamWriter(tempFilePath))
            {
                tempFile.Write(messageText);
            }

            try
            {
                // Create FTP request.
                string url = string.Format("ftp://{0}", config.FTPServer);
                Uri uri = new Uri(url);
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);

                // Specify the command to be executed.
                request.Method = WebRequestMethods.Ftp.UploadFile;

                // Specify the data transfer type.
                request.UseBinary = config.UseBinaryTransfer;

                request.UsePassive = config.UsePassiveMode;

                // Stream to write from
                StreamReader fileReader = new StreamReader(tempFilePath);
                byte[] buffer = Encoding.UTF8.GetBytes(fileReader.ReadToEnd());
                fileReader.Close();
                
                // This is the byte count, not the character count; multi-byte UTF-8 characters
                // make it larger than the text length.
                request.ContentLength = buffer.Length;
                
                // Specify the username and password.
                request.Credentials = new NetworkCredential(config.Username, config.Password);

                // Get the stream request to write data to
               Stream requestStream = request.GetRequestStream();
                requestStream.Write(buffer, 0, buffer.Length);
                requestStream.Close();

                // Perform the operation.
                FtpWebResponse ftpWebResponse = (FtpWebResponse)request.GetResponse();
                // GetResponse completes the upload and throws a WebException when the server
                // rejects it; the response is closed right away.
                ftpWebResponse.Close();
            }
            finally
            {
                // Always try to remove the temporary file
                try
                {
                    File.Delete(tempFilePath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Overwrites TargetFilePath (append is false) with the processed template on each
        /// notification, keeping nothing from earlier ones. Errors propagate to the thread loop.
        /// </summary>
        private void ProcessSaveFile(NotificationEventProcessingItem neItem)
        {
            NotificationEventConfigSaveFile config = neItem.Event.NotificationEventConfigs[EventAction.SaveFile] as NotificationEventConfigSaveFile;

            if (string.IsNullOrEmpty(config.TemplateFilePath))
            {
                return;
            }

            // Load the event data into a new template file
            EventTemplateFile templateFile = new EventTemplateFile();
            templateFile.FilePath = config.TemplateFilePath;

            try
            {
                templateFile.Open(templateFile.FilePath);

                // Setup data item that the new mail will contain
                List<EventTemplateDataItem> items = SetupTemplateDataItems(neItem);
                string messageText = templateFile.GetProcessedText(items);

                using (StreamWriter file = new StreamWriter(config.TargetFilePath, false))
                {
                    file.Write(messageText);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends nothing when the template path or To is empty. A template that fails to load or
        /// process is ignored; the body stays "No text" and the mail still goes out. Server, port,
        /// SSL and credentials come from the SMTP settings the item referenced when it was queued;
        /// without UseCredentials the client sends no credentials.
        /// </summary>
        private void ProcessSendMail(NotificationEventProcessingItem neItem)
        {
            NotificationEventConfigEmail emailConfig = neItem.Event.NotificationEventConfigs[EventAction.SendEmail] as NotificationEventConfigEmail;

            if (string.IsNullOrEmpty(emailConfig.TemplateFilePath) || string.IsNullOrEmpty(emailConfig.To))
            {
                return;
            }

            // Load the event data into a new template file
            EventTemplateFile templateFile = new EventTemplateFile();
            string messageText = "No text";
            templateFile.FilePath = emailConfig.TemplateFilePath;
            try
            {
                templateFile.Open(templateFile.FilePath);

                // Setup data item that the new mail will contain
                List<EventTemplateDataItem> items = SetupTemplateDataItems(neItem);
                messageText = templateFile.GetProcessedText(items);
            }
            catch
            {
            }

            SmtpClient mailClient = new SmtpClient();
            mailClient.Host = neItem.SmtpSetting.Server;
            mailClient.Port = neItem.SmtpSetting.Port;
            mailClient.EnableSsl = neItem.SmtpSetting.UseSSL;
            mailClient.UseDefaultCredentials = false;

            if (neItem.SmtpSetting.UseCredentials)
            {
                mailClient.Credentials = new NetworkCredential(neItem.SmtpSetting.Username,
                    neItem.SmtpSetting.Password);
            }

            // populate mail message
            MailMessage msg = new MailMessage();

            // Throws when To is not a valid address; the thread loop swallows the error and the
            // mail is lost.
            msg.To.Add(emailConfig.To);
            if (!string.IsNullOrEmpty(emailConfig.CC))
            {
                // Add(string) also parses a comma-separated list, so To and CC may each hold
                // several addresses.
                msg.CC.Add(emailConfig.CC);
            }
            msg.Subject = emailConfig.Subject;
            msg.SubjectEncoding = Encoding.UTF8;
            // Sender and From use the same configured address; an empty FromAddress makes
            // MailAddress throw here.
            msg.Sender = new MailAddress(neItem.SmtpSetting.FromAddress, "", Encoding.UTF8);
            msg.From = new MailAddress(neItem.SmtpSetting.FromAddress, "", Encoding.UTF8);
            msg.Body = messageText;
            msg.BodyEncoding = Encoding.UTF8;

            // The send is synchronous: the notification thread blocks until the server answers or
            // the client times out.
            mailClient.Send(msg);
        }

        /// <summary>
        /// Builds the eight placeholders a template can use. Each item holds a fixed sample
        /// TestValue and the live CurrentValue; EventTemplateFile chooses which one to substitute.
        /// Values come from the queued item, except LOCAL_IP, which is read when the action runs
        /// rather than when the event occurred.
        /// </summary>
        private List<EventTemplateDataItem> SetupTemplateDataItems(NotificationEventProcessingItem neItem)
        {
            List<EventTemplateDataItem> items = new List<EventTemplateDataItem>();

            EventTemplateDataItem item;

            item = new EventTemplateDataItem();
            item.DisplayName = "DATE";
            item.TestValue = DateTime.Today.ToShortDateString();
            // Short date and time use the current culture's patterns, so the text varies between
            // machines.
            item.CurrentValue = neItem.OccurredDateTime.ToShortDateString();
            items.Add(item);

            item = new EventTemplateDataItem();
            item.DisplayName = "TIME";
            item.TestValue = DateTime.Now.ToShortTimeString();
            item.CurrentValue = neItem.OccurredDateTime.ToShortTimeString();
            items.Add(item);

            item = new EventTemplateDataItem();
            item.DisplayName = "PROVIDER";
            item.TestValue = "DynDNS";
            // The account name fills PROVIDER; it is null when the message had no account.
            item.CurrentValue = neItem.Account;
            items.Add(item);

            item = new EventTemplateDataItem();
            item.DisplayName = "HOST";
            item.TestValue = "test.dyndns.org";
            // Every Log call in this class passes a null host, so HOST has no value for those
            // notifications.
            item.CurrentValue = neItem.Host;
            items.Add(item);

            item = new EventTemplateDataItem();
            item.DisplayName = "EVENT_NAME";
            item.TestValue = "Update IP";
            // The LoggingType's enum name, such as Error or Information.
            item.CurrentValue = neItem.LogType.ToString();
            items.Add(item);

            item = new EventTemplateDataItem();
            item.DisplayName = "APP_MSG";
            item.TestValue = "Application Message";
            item.CurrentValue = neItem.MessageText;
            items.Add(item);

            item = new EventTemplateDataItem();
            item.DisplayName = "LOCAL_IP";
            item.TestValue = "127.0.0.0";
            item.CurrentValue = GetLocalIPAddr();
            items.Add(item);

            item = new EventTemplateDataItem();
            item.DisplayName = "WAN_IP";
            item.TestValue = "192.168.0.0";
            item.CurrentValue = neItem.WANIP;
            items.Add(item);

            return items;
        }

        private string GetLocalIPAddr()
        {
            string strHostName = Dns.GetHostName();
            IPHostEntry iphostentry = Dns.GetHostEntry(strHostName);

            string localIP = "";
            for (int index = 0; index < iphostentry.AddressList.Length; index++)
            {
                IPAddress ipaddress = iphostentry.AddressList[index];
                // Be sure to only include IPV4 addresses
                // For IPV6 use .InternetworkV6 instead of .InternetWork
                if (ipaddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    localIP += ipaddress +", ";
                }
            }

            localIP = localIP.Trim();
            if (localIP.EndsWith(","))
            {
                localIP = localIP.TrimEnd(',');
            }

            return localIP;
        }
        #endregion 

    }
}
