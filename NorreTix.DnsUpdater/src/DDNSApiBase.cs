/*
 * Base class for dynamic DNS provider clients. It decides whether an account's hosts need a new
 * address, picks those hosts, hands them to a provider-specific update, and reports each host's
 * outcome through the application updater's log and notifications. UpdateIfNeeded drives the flow:
 * it gets the current address from the subclass's GetMyAddress and asks HostsRequireUpdate whether
 * any host would change. It then calls UpdateDNSInfo, which validates the account and passes the
 * chosen hosts to the subclass's UpdateHostInfo. That method writes a result code onto each host
 * entry, and UpdateDNSInfo and UpdateIfNeeded read it back to build log text. ParseUpdateResult
 * turns response text into codes, and GetErrorMessage turns codes into resource messages.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Diagnostics;

using NorreTix.DnsUpdaterShared;

namespace NorreTix.DnsUpdater
{
    abstract class DDNSApiBase
    {
        /// <summary>
        /// Codes looked for by substring in each response line, with the first match in this order
        /// kept. "acct_blocked", "ip_blocked" and "host_blocked" are listed before "blocked", so a
        /// line holding "acct_blocked" yields that code rather than "blocked".
        /// </summary>
        protected static string[] UPDATE_RESULTCODES = new string[] { "good", "badauth", "nochg", "!donator", "nohost", "notfqdn", "numhost", "abuse", "badagent", "dnserr", "911", "success", "not_checked_yet", "acct_blocked", "ip_blocked", "account_expired", "host_blocked", "blocked" };

        /// <summary>
        /// Returns the current public address; in OpenDNSApi, force skips the CanCheckIP interval
        /// check, and the address is also stored as the account's LastCheckedIP with the check
        /// time.
        /// </summary>
        public abstract IPAddress GetMyAddress(DDNSProviderAccount account, bool force);
        /// <summary>
        /// UpdateDNSInfo only calls this with a non-empty list; the implementation sets
        /// LastUpdateResult on each host, which UpdateDNSInfo and UpdateIfNeeded read back
        /// afterwards.
        /// </summary>
        protected abstract void UpdateHostInfo(DDNSProviderAccount account, List<DDNSHostEntry> hostsToUpdate, string ipAddress);

        /// <summary>
        /// Returns true when an update pass ran, forced or not, and false when no host needed one;
        /// exceptions from GetMyAddress or UpdateDNSInfo propagate without being logged here.
        /// </summary>
        public virtual bool UpdateIfNeeded(DDNSProviderAccount account, bool force)
        {
            Trace.WriteLine("DDNSApiBase.UpdateIfNeeded : Entering function for account " + account.AccountName);

            string message;

            // Starts from the last recorded address, so a skipped lookup still leaves an address
            // to compare hosts against and to show in messages.
            IPAddress lastKnownAddress = account.LastCheckedIP;
            IPAddress myAddress = lastKnownAddress;
            bool valid = true;
            //Generate Host String
            string hostlist = "";
            // Builds a comma-joined host list for the log and notification calls, e.g. hosts "a"
            // and "b" give "a,b"; with no hosts it stays empty.
            foreach (DDNSHostEntry host in account.Hosts)
            {
                hostlist += host.Hostname + ",";
            }
            hostlist = hostlist.TrimEnd(',');

            // if we're not forcing it, and it's too early to check again, exit.
            if ((!force) && (!account.CanCheckIP()))
            {
                Trace.WriteLine("DDNSApiBase.UpdateIfNeeded : Can check IP returned false for account " + account.AccountName);
                //Log the data
                message = Properties.Resources.msgCanCheckIPFalse + account.AccountName + "[" + myAddress.ToString() + "]";
                App.CurrentUpdater.Log(message, LoggingType.Verbose, account.AccountName, hostlist);
                // Marks the lookup as skipped; the method does not return here, so hosts are still
                // compared against the last known address below.
                valid = false;
            }

            // get our current address
            if (valid) 
                myAddress = this.GetMyAddress(account, true);

            // if we're not forcing it, and the address hasn't changed, don't bother
            if ((!force) && (!this.HostsRequireUpdate(account, myAddress.ToString())))
            {
                // Reached only when no host's CanUpdate accepts the address; an information
                // notification is sent even though nothing changed.
                Trace.WriteLine("DDNSApiBase.UpdateIfNeeded : IP did not change for account " + account.AccountName);
                //Log the data
                message = Properties.Resources.msgIPDidNotChange + account.AccountName + "[" + myAddress.ToString() + "]";
                App.CurrentUpdater.Log(message, LoggingType.Verbose, account.AccountName, hostlist);
                App.CurrentUpdater.ProcessNotification(message, LoggingType.Information, account.AccountName, hostlist, myAddress.ToString());
                return false;
            }
            
            Trace.WriteLine("DDNSApiBase.UpdateIfNeeded : Updating account " + account.AccountName);

            // Forced runs are reported as ForcedUpdate, others as AccountUpdate, and the message
            // prefix is chosen the same way.
            var loggingType = LoggingType.AccountUpdate;
            // We are updating the account
            if(force)
            {
                message = Properties.Resources.msgManualUpdate + account.AccountName + "[" + myAddress.ToString() + "].";
                loggingType = LoggingType.ForcedUpdate;
            }
            else
            {
                message = string.Format(Properties.Resources.msgAccountNeedsUpdating, account.AccountName) + "[" + myAddress.ToString() + "].";
            }

            // Has to run before the status loop: it fills each host's LastUpdateResult, which is
            // appended as "host - result" pairs, e.g. "a - good,b - nochg"; hosts not selected
            // keep their previous result in this text.
            UpdateDNSInfo(account, myAddress.ToString(), force);
            string updateActions = Properties.Resources.msgHostStatusFollows;
            foreach (DDNSHostEntry host in account.Hosts)
            {
                updateActions += string.Format("{0} - {1},", host.Hostname, host.LastUpdateResult);
            }
            updateActions = updateActions.TrimEnd(',');
            message += updateActions;

            App.CurrentUpdater.Log(message, LoggingType.Verbose, account.AccountName, hostlist);
            App.CurrentUpdater.ProcessNotification(message, loggingType, account.AccountName, hostlist, myAddress.ToString());
            return true;
        }

        /// <summary>
        /// True as soon as any host's CanUpdate accepts the address; false for an account with no
        /// hosts.
        /// </summary>
        protected virtual bool HostsRequireUpdate(DDNSProviderAccount account, string addr)
        {
            foreach (DDNSHostEntry host in account.Hosts)
            {
                if (host.CanUpdate(addr))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Validates inputs, then selects every host when forced or otherwise only those whose
        /// CanUpdate accepts the address; nothing is sent when no host qualifies. Null or empty
        /// required fields and an empty host list raise ArgumentNullException, and text that is not
        /// an address raises ArgumentException.
        /// </summary>
        public virtual void UpdateDNSInfo(DDNSProviderAccount account, string ipAddress, bool force)
        {
            if (account == null)
            {
                throw new ArgumentNullException("AccountInfo");
            }
            if (String.IsNullOrEmpty(account.Username))
            {
                throw new ArgumentNullException("Username");
            }
            if (String.IsNullOrEmpty(account.Password))
            {
                throw new ArgumentNullException("Password");
            }
            if (account.Hosts.Count < 1)
            {
                throw new ArgumentNullException("Hosts");
            }
            if (String.IsNullOrEmpty(ipAddress))
            {
                throw new ArgumentNullException("IP Address");
            }

            IPAddress newip;
            if (!IPAddress.TryParse(ipAddress, out newip))
            {
                throw new ArgumentException("IP Address");
            }

            // Build the list from the updateable hosts in the account.
            List<DDNSHostEntry> hostsToUpdate = new List<DDNSHostEntry>();
            foreach (DDNSHostEntry host in account.Hosts)
            {
                if ((force) || (host.CanUpdate(ipAddress)))
                {
                    hostsToUpdate.Add(host);
                }
            }

            // Invoke the provider-specific host update
            if (hostsToUpdate.Count > 0)
            {
                UpdateHostInfo(account, hostsToUpdate, ipAddress);

                var logLevel = force ? LoggingType.ForcedUpdate : LoggingType.AccountUpdate;
                string msg = force ? Properties.Resources.msgManualUpdate : Properties.Resources.msgUpdatingAccount;
                // Only hosts whose result is "good" or "nochg" get a per-host log entry here;
                // other results are not logged by this method.
                foreach (DDNSHostEntry hostinfo in hostsToUpdate)
                {
                    if (hostinfo.LastUpdateResult == "good" || hostinfo.LastUpdateResult == "nochg")
                    {
                        App.CurrentUpdater.Log(string.Format("{0}{1}", msg, hostinfo.Hostname), logLevel, account.AccountName, hostinfo.Hostname);
                    }
                }
                System.Diagnostics.Trace.WriteLine("Success");
            }

        }


        /// <summary>
        /// Case-insensitive lookup of a provider code's resource text; "success" shares the text of
        /// "good", and null, empty or unlisted codes get the unknown-result text.
        /// </summary>
        public virtual string GetErrorMessage(string resultCode)
        {
            string rc = (string.IsNullOrEmpty(resultCode) == false) ? resultCode.ToLower() : "";
            string retVal = string.Empty;

            switch (rc)
            {
                case "good":
                    retVal = Properties.Resources.errGood;
                    break;
                case "badauth":
                    retVal = Properties.Resources.errBadAuth;
                    break;
                case "nochg":
                    retVal = Properties.Resources.errNoChg;
                    break;
                case "!donator":
                    retVal = Properties.Resources.errDonator;
                    break;
                case "nohost":
                    retVal = Properties.Resources.errNoHost;
                    break;
                case "notfqdn":
                    retVal = Properties.Resources.errNotFqdn;
                    break;
                case "numhost":
                    retVal = Properties.Resources.errNumHost;
                    break;
                case "abuse":
                    retVal = Properties.Resources.errAbuse;
                    break;
                case "dnserr":
                    retVal = Properties.Resources.errDnsErr;
                    break;
                case "911":
                    retVal = Properties.Resources.err911;
                    break;
                case "badagent":
                    retVal = Properties.Resources.errBadAgent;
                    break;
                case "noip":
                    retVal = Properties.Resources.errNoIP;
                    break;
                case "success":
                    retVal = Properties.Resources.errGood;
                    break;
                case "not_checked_yet":
                    retVal = Properties.Resources.errNotChecked;
                    break;
                case "acct_blocked":
                    retVal = Properties.Resources.errAccountBlocked;
                    break;
                case "ip_blocked":
                    retVal = Properties.Resources.errIPBlocked;
                    break;
                case "account_expired":
                    retVal = Properties.Resources.errAccountExpired;
                    break;
                case "host_blocked":
                    retVal = Properties.Resources.errHostBlocked;
                    break;
                case "blocked":
                    retVal = Properties.Resources.errBlocked;
                    break;
                default:
                    retVal = Properties.Resources.errUnknownResult;
                    break;
            }

            return retVal;
        }

        /* return the result code found on each response line, or null for lines without one */
        protected virtual string[] ParseUpdateResult(string result)
        {
            // Null or empty input returns null rather than an empty array.
            if (string.IsNullOrEmpty(result))
                return null;

            //Support for multiple lines in response
            string[] resultLines; 
            // Splitting on newline alone leaves any carriage return in the line, which does not
            // affect the substring test; a trailing newline adds a final empty line whose slot
            // stays null.
            resultLines = result.Split('\n');
            string[] resultResults;
            // One slot per line keeps results aligned by index with the lines, and in OpenDNSApi
            // with the hosts that were sent.
            resultResults = new string[resultLines.GetLength(0)];
            int i = 0;
            foreach(string line in resultLines)
            {
                foreach(string rstr in UPDATE_RESULTCODES)
                {
                    // Lowercasing makes the match case-insensitive, e.g. a line "NOCHG" yields
                    // "nochg"; lines matching no code leave their slot null.
                    if(line.ToLower().Contains(rstr))
                    {
                        resultResults[i] = rstr;
                        break;
                    }
                }
                i += 1;
            }
            return resultResults;
        }
    }
}
