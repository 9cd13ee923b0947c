/*
 * Talks to the DNS-O-Matic service. GetMyAddress reads the public address from a check URL and
 * records it on the account. UpdateHostInfo sends one authenticated request for all the given
 * hosts and copies each per-host result back onto the matching DDNSHostEntry.
 */
using System;
using System.Collections.Generic;
using System.Net;
using NorreTix.DnsUpdater.Properties;
using System.Media;
using System.Resources;

namespace NorreTix.DnsUpdater
{
    internal class DnsOMaticApi : DDNSApiBase
    {
        public override IPAddress GetMyAddress(DDNSProviderAccount account, bool force)
        {
            IPAddress address = IPAddress.None;

            // Unless force is set, the account's CanCheckIP decides; a refusal throws instead of
            // returning IPAddress.None.
            if (!force && !account.CanCheckIP())
            {
                throw new InvalidOperationException(Properties.Resources.errCantCheckIPPolicyViolation);
            }

            string lastError = string.Empty;

            WebClient wc = new WebClient();

            string content = wc.DownloadString(NorreTix.DnsUpdater.Properties.Settings.Default.DnsOMaticCheckIPUrl);
            // The whole response body must be an address, or Parse throws before the account is
            // changed.
            address = System.Net.IPAddress.Parse(content);

            account.LastCheckedIP = address;
            account.DateLastChecked = DateTime.UtcNow;

            return address;
        }

        /// <summary>
        /// Needs at least one host, because the first name is read without a check. Names are
        /// joined with commas, so hosts "a" and "b" become "a,b".
        /// </summary>
        protected override void UpdateHostInfo(DDNSProviderAccount account, List<DDNSHostEntry> hostsToUpdate, string ipAddress)
        {
            if (!account.Enabled)
            {
                return;
            }

            string hostNames = hostsToUpdate[0].Hostname;
            for (int i = 1; i < hostsToUpdate.Count; i++)
            {
                hostNames = hostNames + "," + hostsToUpdate[i].Hostname;
            }

            string[] updateResults;

            WebClient wc = new WebClient();
            string requestUri = string.Format("{0}?hostname={1}&myip={2}&wildcard=NOCHG&mx=NOCHG&backmx=NOCHG", Settings.Default.DnsOMaticDnsUpdateUrl, hostNames, ipAddress);
            try
            {
                wc.Credentials = new NetworkCredential(account.Username, account.Password);
                wc.Headers.Add("User-Agent", "NorreTix - DnsUpdater - 1.0");
                updateResults = ParseUpdateResult(wc.DownloadString(requestUri));
                DateTime now = DateTime.UtcNow;
                IPAddress addrNew = IPAddress.Parse(ipAddress);
                int i = 0;
                // Results are matched to hosts by position. Extra results are ignored, and hosts
                // without a result keep their old values. Only "good" and "nochg" stamp the time
                // and address; any other code is stored as the result alone.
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
    }
}
