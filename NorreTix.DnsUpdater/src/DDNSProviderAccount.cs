using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Xml;

using NorreTix.DnsUpdaterShared;

namespace NorreTix.DnsUpdater
{
    /// <summary>
    /// <para>
    /// Holds the configuration settings for an account with an 
    /// individual DNS Provider.
    /// </para>
    /// </summary>
    class DDNSProviderAccount
    {
        #region "Constructor"
        public DDNSProviderAccount(Guid providerId)
        {
            this.ProviderId = providerId;
            this.AccountId = Guid.NewGuid();
            this.AccountName = string.Empty;
            this.Hosts = new Collection<DDNSHostEntry>();
            this.LastCheckedIP = IPAddress.None;
            this.DateLastChecked = DateTime.MinValue;
            this.UpdateInterval = 10;
        }

        public DDNSProviderAccount(Guid providerId, string accountName)
        {
            this.ProviderId = providerId;
            this.AccountId = Guid.NewGuid();
            this.AccountName = accountName;
            this.Hosts = new Collection<DDNSHostEntry>();
            this.LastCheckedIP = IPAddress.None;
            this.DateLastChecked = DateTime.MinValue;
            this.UpdateInterval = 10;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The provider this account is linked to
        /// </summary>
        public Guid ProviderId { get; private set; }

        /// <summary>
        /// The identifier for this instance of an account with a DNS provider
        /// </summary>
        public Guid AccountId { get; set; }

        /// <summary>
        /// The (user-supplied) name for this instance of an account with a DNS provider
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// The login name for the service.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// The login password for the service
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Whether or not this account is enabled for use.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// The last IP address that was checked for this account.
        /// </summary>
        public IPAddress LastCheckedIP { get; set; }

        /// <summary>
        /// The last time we checked the given IP address.
        /// </summary>
        public DateTime DateLastChecked { get; set; }

        /// <summary>
        /// The collection of hosts that are being updated in this account
        /// </summary>
        public Collection<DDNSHostEntry> Hosts { get; private set; }

        /// <summary>
        /// The update interval in minutes
        /// </summary>
        public int UpdateInterval { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Indicates if we can check the IP address for this account.
        /// </summary>
        /// <returns>True if we can check the IP, false if we cannot.</returns>
        public bool CanCheckIP()
        {
            if (!IsAccountConfigured())
                return false;

            if (!this.Enabled)
                return false;

            // Check if now is before the last check date plus the update interval
            DateTime now = DateTime.UtcNow;
            TimeSpan interval = new TimeSpan(0, this.UpdateInterval, 0);
            if ((now - this.DateLastChecked) < interval)
                return false;

            return true;
        }

        /// <summary>
        /// Validate the account details.
        /// </summary>
        /// <returns>True if the account is properly configured, false otherwise.</returns>
        public bool IsAccountConfigured()
        {
            if (string.IsNullOrEmpty(this.Username))
                return false;
            return true;
        }

        /// <summary>
        /// Clears the settings and re-initializes this object.
        /// </summary>
        public void Reset()
        {
            this.Username = string.Empty;
            this.Password = string.Empty;
            this.Enabled = false;
            this.Hosts = new Collection<DDNSHostEntry>();
            this.LastCheckedIP = IPAddress.None;
            this.DateLastChecked = DateTime.MinValue;
            this.UpdateInterval = 10;
        }

        #endregion

        #region Load / Save
        public static DDNSProviderAccount Load(XmlNode accountNode)
        {
            string value = accountNode.Attributes["ProviderId"].Value;
            Guid id = new Guid(value);
            DDNSProviderAccount account = new DDNSProviderAccount(id);

            account.AccountId = new Guid(accountNode.Attributes["AccountId"].Value);

            // load the account name
            XmlNode node = accountNode.SelectSingleNode("AccountName");
            if (node != null)
            {
                account.AccountName = node.InnerText;
            }

            // load the username
            node = accountNode.SelectSingleNode("Username");
            if (node != null)
            {
                account.Username = node.InnerText;
            }

            // load the password
            node = accountNode.SelectSingleNode("Password");
            if (node != null)
            {
                value = node.InnerText;
                if (string.IsNullOrEmpty(value) == false)
                {
                    string flag = "pwd:";
                    if (value.StartsWith(Hasher.PASSWORD_PROTECTED_PREFIX))
                    {
                        value = Hasher.Unprotect(value);
                    }
                    else if (value.StartsWith(flag))
                    {
                        value = value.Substring(flag.Length);
                        if ((string.IsNullOrEmpty(value) == false) && (value.Length > 0))
                        {
                            value = Hasher.Crypt(value, GetCryptPwd(), Hasher.CryptType.Decrypt);
                        }
                    }
                }

                account.Password = value;
            }
            // load the enabled state
            node = accountNode.SelectSingleNode("Enabled");
            if (node != null)
            {
                value = node.InnerText;
                if (string.IsNullOrEmpty(value) == false)
                {
                    account.Enabled = bool.Parse(value);
                }
            }
            // load the last checked IP
            node = accountNode.SelectSingleNode("LastCheckedIP");
            if (node != null)
            {
                value = node.InnerText;
                if (string.IsNullOrEmpty(value) == false)
                {
                    account.LastCheckedIP = IPAddress.Parse(value);
                }
            }

            // load the last check date
            node = accountNode.SelectSingleNode("DateLastChecked");
            if (node != null)
            {
                value = node.InnerText;
                if (string.IsNullOrEmpty(value) == false)
                {
                    account.DateLastChecked = DateTime.Parse(value);
                }
            }

            // load the update interval
            node = accountNode.SelectSingleNode("UpdateInterval");
            if (node != null)
            {
                value = node.InnerText;
                if (string.IsNullOrEmpty(value) == false)
                {
                    account.UpdateInterval = int.Parse(value);
                }
            }

            // load the hosts
            XmlNodeList hostNodeList = accountNode.SelectNodes("Hosts/HostInfo");
            foreach (XmlNode hostNode in hostNodeList)
            {
                DDNSHostEntry host = new DDNSHostEntry(account);
                host.LoadSettings(hostNode);
                account.Hosts.Add(host);
            }

            return account;
        }

        public void SaveSettings(XmlWriter writer)
        {
            // <AccountInfo>
            writer.WriteStartElement("AccountInfo");
            writer.WriteAttributeString("ProviderId", this.ProviderId.ToString("B"));
            writer.WriteAttributeString("AccountId", this.AccountId.ToString("B"));

            //      <AccountName>Value</AccountName>
            writer.WriteElementString("AccountName", this.AccountName);

            //      <Username>Value</Username>
            writer.WriteElementString("Username", this.Username);

            //      <Password>Protected Value</Password>
            string text = this.Password;
            if (string.IsNullOrEmpty(text) == false)
            {
                text = Hasher.Protect(text);
            }
            writer.WriteElementString("Password", text);

            //      <Enabled>true|false</Enabled>
            writer.WriteElementString("Enabled", this.Enabled.ToString().ToLower());

            //      <LastCheckedIP>Value</LastCheckedIP>
            writer.WriteElementString("LastCheckedIP", this.LastCheckedIP.ToString());

            //      <DateLastChecked>Datetime</DateLastChecked>
            writer.WriteElementString("DateLastChecked", this.DateLastChecked.ToString());

            //      <UpdateInterval>10</UpdateInterval>
            writer.WriteElementString("UpdateInterval", this.UpdateInterval.ToString());        // this is minutes

            // <Hosts>
            writer.WriteStartElement("Hosts");
            foreach (DDNSHostEntry host in this.Hosts)
            {
                host.SaveSettings(writer);
            }
            writer.WriteEndElement();       // </Hosts>
            // </AccountInfo>
            writer.WriteEndElement();
        }
        /// <summary>
        /// Returns the DNS Provider Service Api class instance to invoke methods on.
        /// </summary>
        public DDNSApiBase GetServicingProvider()
        {
            // We have a DNS account, so return it.
            DDNSServiceProvider provider = DDNSServiceProviders.GetProvider(this.ProviderId);
            return provider.ServiceProviderApi;
        }
        // The key of passwords saved before Hasher.Protect.
        private static string GetCryptPwd()
        {
            return Guid.Empty.ToString("B");
        }
        #endregion Load / Save
    }

}
