/*
 * Talks to the TZO service, which answers an update with a numeric status code rather than a
 * result word. The constructor maps those codes to the result words the other provider classes
 * use, and ParseUpdateResult turns a response into one such word. UpdateHostInfo updates only the
 * first host and disables the whole account on any result other than success or no change.
 * GetMyAddress reads the public address from the URL in the OpenDNSCheckIPUrl setting.
 */
using System;
using System.Collections.Generic;
using System.Net;
using NorreTix.DnsUpdater.Properties;
using System.Media;
using System.Resources;

namespace NorreTix.DnsUpdater
{
    internal class TZOApi : DDNSApiBase
    {
        /// <summary>
        /// Maps the status code on the first response line to a result word; "good" and "nochg" are
        /// the two that UpdateHostInfo treats as success.
        /// </summary>
        private Dictionary<string, string> m_resultCodes;

        public TZOApi()
        {
            m_resultCodes = new Dictionary<string, string>();
            m_resultCodes.Add("200", "good");                       // Success 
            m_resultCodes.Add("304", "nochg");                      // No-op: attempt to update to current IP address 
            m_resultCodes.Add("401", "badauth");                    // Invalid username/password combination 
            m_resultCodes.Add("403", "acct_blocked");               // Your TZO account has been blocked, contact support@tzo.com 
            m_resultCodes.Add("414", "ip_blocked");                 // IP address specified is a blocked IP address 
            m_resultCodes.Add("405", "badagent");                   // No HTTP_USER_AGENT or unknown HTTP_USER_AGENT 
            m_resultCodes.Add("407", "host_blocked");               // Domain name is a blocked domain 
            m_resultCodes.Add("415", "blocked");                    // Misc.: fraud, exploit 
            m_resultCodes.Add("480", "account_expired");            // Account deleted or past renewal date 
        }

        public override IPAddress GetMyAddress(DDNSProviderAccount account, bool force)
        {
            IPAddress address = IPAddress.None;

            if (!force && !account.CanCheckIP())
            {
                throw new InvalidOperationException(Properties.Resources.errCantCheckIPPolicyViolation);
            }

            string lastError = string.Empty;

            WebClient wc = new WebClient();

            string content = wc.DownloadString(NorreTix.DnsUpdater.Properties.Settings.Default.OpenDNSCheckIPUrl);
            // The body must be a bare address, or Parse throws before the account is changed.
            address = System.Net.IPAddress.Parse(content);

            account.LastCheckedIP = address;
            account.DateLastChecked = DateTime.UtcNow;

            return address;
        }

        protected override void UpdateHostInfo(DDNSProviderAccount account, List<DDNSHostEntry> hostsToUpdate, string ipAddress)
        {
            if (!account.Enabled)
            {
                return;
            }

            // Only the first host is sent; any further entries in the list are never updated by
            // this method.
            string hostName = hostsToUpdate[0].Hostname;

            string[] updateResults;

            WebClient wc = new WebClient();
            // Host name, user name and password are placed in the query, escaped with
            // Uri.EscapeDataString, and the same credentials are also attached to the client.
            string requestUri = string.Format(@"{0}?tzoname={1}&email={2}&tzokey={3}&ipaddress={4}&system=tzodns&info=1",
                NorreTix.DnsUpdater.Properties.Settings.Default.TZOUpdateUrl, 
                Uri.EscapeDataString(hostName),
                Uri.EscapeDataString(account.Username),
                Uri.EscapeDataString(account.Password),
                ipAddress);
            try
            {
                wc.Credentials = new NetworkCredential(account.Username, account.Password);
                wc.Headers.Add("User-Agent", "NorreTix - DnsUpdater - 1.0");
                updateResults = ParseUpdateResult(wc.DownloadString(requestUri));
                DateTime now = DateTime.UtcNow;
                IPAddress addrNew = IPAddress.Parse(ipAddress);
                int i = 0;
                foreach (string item in updateResults)
                {
                    if (i < hostsToUpdate.Count)
                    {
                        hostsToUpdate[i].LastUpdateResult = item;
                        if (item == "good" || item == "nochg")
                        {
                            hostsToUpdate[i].DateLastUpdated = now;
                            hostsToUpdate[i].LastUpdatedIP = addrNew;
                        }
                        else
                        {
                            // Any other result, including a null from an unrecognized code,
                            // switches the account off. After that, later calls return at once and
                            // CanUpdate refuses every host of that account until Enabled is set
                            // again.
                            account.Enabled = false;
                        }
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns null for an empty response and otherwise a one-element array. Carriage returns
        /// are removed, and only the text before the first newline is looked up: "401\r\nmessage"
        /// gives {"badauth"}, while an unknown code leaves the element null.
        /// </summary>
        protected override string[] ParseUpdateResult(string result)
        {
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }

            string fixedResult = result.Replace("\r", "");
            string[] temp = fixedResult.Split(new char[] { '\n' });

            string[] results = new string[1];
            if (m_resultCodes.ContainsKey(temp[0]))
            {
                results[0] = m_resultCodes[temp[0]];
            }
            return results;
        }
    }
}
