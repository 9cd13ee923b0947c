/*
 * Tracks one dynamic DNS host name under a provider account: its last result code, the address and
 * UTC time of the last successful update, an update interval in hours and a pause flag. CanUpdate
 * decides from these fields and from the parent account whether a new address should be sent. The
 * provider API classes write the result fields after a request. LoadSettings and SaveSettings move
 * the same fields to and from a HostInfo XML element, and GetHostInfoObject copies them into a
 * shared HostInfo object with a readable message.
 */
using System;
using System.Xml;
using System.Net;

namespace NorreTix.DnsUpdater
{
    internal class DDNSHostEntry
    {
        /// <summary>
        /// Starts with no host name, the "not_checked_yet" result, IPAddress.None and
        /// DateTime.MinValue, so the first CanUpdate call passes both time checks.
        /// </summary>
        public DDNSHostEntry(DDNSProviderAccount parent)
        {
            this.ParentAccount = parent;
            Hostname = string.Empty;
            LastUpdateResult = "not_checked_yet";
            LastUpdatedIP = IPAddress.None;
            DateLastUpdated = DateTime.MinValue;
            UpdateInterval = 1;
            IsPaused = false;
        }

        /// <summary>
        /// Same defaults as the other constructor, except that the host name is given.
        /// </summary>
        public DDNSHostEntry(DDNSProviderAccount parent, string hostName)
        {
            this.ParentAccount = parent;
            Hostname = hostName;
            LastUpdateResult = "not_checked_yet";
            LastUpdatedIP = IPAddress.None;
            DateLastUpdated = DateTime.MinValue;
            UpdateInterval = 1;
            IsPaused = false;
        }

        public DDNSProviderAccount ParentAccount { get; set; }
        public string Hostname { get; set; }
        public string LastUpdateResult { get; set; }
        public IPAddress LastUpdatedIP { get; set; }
        public DateTime DateLastUpdated { get; set; }
        /// <summary>
        /// Minimum hours between updates; CanUpdate turns it into a TimeSpan of that many hours.
        /// </summary>
        public int UpdateInterval { get; set; }
        public bool IsPaused { get; set; }

        /// <summary>
        /// Checks run in a fixed order: account configured, account enabled, host not paused,
        /// address parseable, then timing, then whether the address changed. A failed check returns
        /// false and changes no state.
        /// </summary>
        public bool CanUpdate(string newIPAddress)
        {
            if (!this.ParentAccount.IsAccountConfigured())
            {
                return false;
            }

            if (!this.ParentAccount.Enabled)
            {
                return false;
            }

            if (IsPaused)
            {
                return false;
            }

            IPAddress newIp;
            if (!IPAddress.TryParse(newIPAddress, out newIp))
            {
                return false;
            }

            DateTime now = DateTime.UtcNow;
            TimeSpan updateInterval = new TimeSpan(UpdateInterval, 0, 0);
            TimeSpan monthInterval = new TimeSpan(27, 0, 0, 0);

            // The too-soon check runs before the 27-day check, so even a forced refresh waits for
            // the interval. DateLastUpdated is compared against UTC now, so it must hold a UTC
            // time. With the default of 1 hour: 30 minutes since the last update gives false; 28
            // days gives true even for the same address; 2 hours with the same address gives
            // false. A DateLastUpdated of MinValue makes the elapsed span huge, so the method
            // returns true.
            if ((now - DateLastUpdated) < updateInterval)
            {
                // to soon to update.
                return false;
            }

            if ((now - DateLastUpdated) > monthInterval)
            {
                // force an update once about a month has passed since the last update.
                return true;
            }

            if (LastUpdatedIP != null && LastUpdatedIP.Equals(newIp))
            {
                // no need to update.  The IP is the same
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Expects a HostInfo element as written by SaveSettings. The Hostname attribute must be
        /// present, or reading its Value throws. Child elements that are missing or empty keep the
        /// current values. Malformed text makes the matching Parse call throw partway through,
        /// leaving the earlier fields already set.
        /// </summary>
        public void LoadSettings(XmlNode hostNode)
        {
            string tempString = null;

            Hostname = hostNode.Attributes["Hostname"].Value;

            XmlNode node = hostNode.SelectSingleNode("LastUpdateResult");
            if (node != null)
            {
                LastUpdateResult = node.InnerText;
            }

            node = hostNode.SelectSingleNode("LastUpdatedIP");
            if (node != null)
            {
                tempString = node.InnerText;
                if (!string.IsNullOrEmpty(tempString))
                {
                    LastUpdatedIP = IPAddress.Parse(tempString);
                }
            }

            node = hostNode.SelectSingleNode("DateLastUpdated");
            if (node != null)
            {
                tempString = node.InnerText;
                if (!string.IsNullOrEmpty(tempString))
                {
                    DateLastUpdated = DateTime.Parse(tempString);
                }
            }

            node = hostNode.SelectSingleNode("UpdateInterval");
            if (node != null)
            {
                tempString = node.InnerText;
                if (!string.IsNullOrEmpty(tempString))
                {
                    UpdateInterval = int.Parse(tempString);
                }
            }

            node = hostNode.SelectSingleNode("IsPaused");
            if (node != null)
            {
                tempString = node.InnerText;
                if (!string.IsNullOrEmpty(tempString))
                {
                    IsPaused = bool.Parse(tempString);
                }
            }
        }

        /// <summary>
        /// Writes one HostInfo element with the host name as an attribute and each field as a child
        /// element; IsPaused is written as True or False, which bool.Parse reads back in
        /// LoadSettings.
        /// </summary>
        public void SaveSettings(XmlWriter writer)
        {
            writer.WriteStartElement("HostInfo");
            writer.WriteAttributeString("Hostname", Hostname);

            writer.WriteElementString("LastUpdateResult", LastUpdateResult);
            writer.WriteElementString("LastUpdatedIP", LastUpdatedIP.ToString());
            writer.WriteElementString("DateLastUpdated", DateLastUpdated.ToString());
            writer.WriteElementString("UpdateInterval", UpdateInterval.ToString());
            writer.WriteElementString("IsPaused", IsPaused.ToString());

            writer.WriteEndElement();
        }

        public DnsUpdaterShared.HostInfo GetHostInfoObject()
        {
            DnsUpdaterShared.HostInfo info = new DnsUpdaterShared.HostInfo();
            info.AccountId = this.ParentAccount.AccountId;
            info.DateLastUpdated = this.DateLastUpdated;
            info.Hostname = this.Hostname;
            info.LastUpdatedIP = this.LastUpdatedIP;
            info.LastUpdateResult = this.LastUpdateResult;
            info.LastUpdateResultMessage = GetLastUpdateResultMessage();
            info.IsPaused = this.IsPaused;

            return info;
        }

        /// <summary>
        /// Asks the account's servicing provider to turn the stored result code into text; returns
        /// an empty string when there is no parent account or no provider.
        /// </summary>
        private string GetLastUpdateResultMessage()
        {
            if (this.ParentAccount == null)
            {
                return string.Empty;
            }

            DDNSApiBase api = this.ParentAccount.GetServicingProvider();
            if (api == null)
            {
                return string.Empty;
            }

            return api.GetErrorMessage(this.LastUpdateResult);
        }
    }
}
