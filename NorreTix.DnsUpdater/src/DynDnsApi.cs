/*
 * Talks to the DynDNS service. GetMyAddress fetches a check page, cuts the address out of its
 * markup and records it with a UTC time on the account. UpdateHostInfo sends every host in one
 * authenticated request and writes each returned result code onto the host in the same position,
 * stamping time and address on success.
 */
using System;
using System.Collections.Generic;
using System.Net;
using NorreTix.DnsUpdater.Properties;
using System.Media;
using System.Resources;

namespace NorreTix.DnsUpdater
{
    internal class DynDnsApi : DDNSApiBase
    {
        public override IPAddress GetMyAddress(DDNSProviderAccount account, bool force)
        {
            IPAddress address = IPAddress.None;

            // Unless force is set, the account's CanCheckIP must allow the check, otherwise an
            // InvalidOperationException is thrown before any request.
            if (!force && !account.CanCheckIP())
            {
                throw new InvalidOperationException(Properties.Resources.errCantCheckIPPolicyViolation);
            }

            string lastError = string.Empty;

            WebClient wc = new WebClient();

            string content = wc.DownloadString(NorreTix.DnsUpdater.Properties.Settings.Default.DynDnsCheckIPUrl);
            // parse the response.
            // find the end of the string we're looking for
            string theAddr = content.Substring(content.IndexOf(":") + 2);
            // remove the cruft at the end of the address
            theAddr = theAddr.Remove(theAddr.IndexOf("<"));
            // parse the address.
            address = System.Net.IPAddress.Parse(theAddr);

            account.LastCheckedIP = address;
            account.DateLastChecked = DateTime.UtcNow;

            return address;
        }

        /// <summary>
        /// Needs a non-empty host list, because index 0 is read directly. Names are comma-joined,
        /// so hosts "x" and "y" are sent as "x,y".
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
            string requestUri = string.Format("{0}?hostname={1}&myip={2}&wildcard=NOCHG&mx=NOCHG&backmx=NOCHG", Settings.Default.DynDnsUpdateUrl, hostNames, ipAddress);
            try
            {
                wc.Credentials = new NetworkCredential(account.Username, account.Password);
                wc.Headers.Add("User-Agent", "NorreTix - DnsUpdater - 1.0");
                updateResults = ParseUpdateResult(wc.DownloadString(requestUri));
                DateTime now = DateTime.UtcNow;
                IPAddress addrNew = IPAddress.Parse(ipAddress);
                int i = 0;
                // Results pair with hosts by index. Surplus results are skipped, and missing ones
                // leave hosts untouched. "good" or "nochg" also sets DateLastUpdated and
                // LastUpdatedIP.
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
