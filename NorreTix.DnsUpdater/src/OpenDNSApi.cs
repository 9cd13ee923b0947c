/*
 * OpenDNS client built on DDNSApiBase. GetMyAddress downloads the caller's address as plain text
 * from a configured URL and stamps it and the time on the account. UpdateHostInfo sends all
 * selected hostnames in one authenticated request and stores each response line's result code on
 * the matching host.
 */
using System;
using System.Diagnostics;
using System.Net;
using NorreTix.DnsUpdaterShared;
using System.Collections.Generic;

namespace NorreTix.DnsUpdater
{
    class OpenDNSApi : DDNSApiBase
    {
        public override IPAddress GetMyAddress(DDNSProviderAccount account, bool force)
        {
            IPAddress currentIPAddress = IPAddress.None;

            // UpdateIfNeeded passes force true, so on that path this interval check never throws.
            if ((!force) && (!account.CanCheckIP()))
            {
                throw new InvalidOperationException(Properties.Resources.errCantCheckIPPolicyViolation);
            }

            string strResult = string.Empty;

            WebClient client = new WebClient();
            strResult = client.DownloadString(NorreTix.DnsUpdater.Properties.Settings.Default.OpenDNSCheckIPUrl);
            // The response has to be an address alone; other text makes Parse throw
            // FormatException before the account is changed.
            currentIPAddress = IPAddress.Parse(strResult);
            account.LastCheckedIP = currentIPAddress;
            account.DateLastChecked = DateTime.UtcNow;

            return currentIPAddress;
        }

        protected override void UpdateHostInfo(DDNSProviderAccount account, List<DDNSHostEntry> hostsToUpdate, string ipAddress)
        {
            // For a disabled account nothing is sent and hosts keep their previous
            // LastUpdateResult.
            if (!account.Enabled)
                return;

            string host = hostsToUpdate[0].Hostname;
            for (int i = 1; i < hostsToUpdate.Count; i++)
            {
                host += "," + hostsToUpdate[i].Hostname;
            }

            WebClient client = new WebClient();
            string strURL = string.Format("{0}?hostname={1}", NorreTix.DnsUpdater.Properties.Settings.Default.OpenDNSUpdateUrl, host, ipAddress);

            try
            {
                client.Credentials = new System.Net.NetworkCredential(account.Username, account.Password);
                client.Headers.Add("User-Agent", "NorreTix - DnsUpdater - 1.0");

                //Update hoststatus 
                //Response
                string[] strRetVal = ParseUpdateResult(client.DownloadString(strURL));
                var dt = DateTime.UtcNow;
                IPAddress ip = IPAddress.Parse(ipAddress);
                int j = 0;
                foreach(string strResult in strRetVal) {
                    if(j < hostsToUpdate.Count) 
                    {
                        hostsToUpdate[j].LastUpdateResult = strResult;
                        if ((strResult == "good") || (strResult == "nochg"))
                        {
                            hostsToUpdate[j].DateLastUpdated = dt;
                            hostsToUpdate[j].LastUpdatedIP = ip;
                        }
                    }
                    j++;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                // Rethrowing with a bare throw keeps the original stack trace after it is traced.
                throw;
            }
        }

    }
}
