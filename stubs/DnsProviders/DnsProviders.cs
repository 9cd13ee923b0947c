// Stand-in for the HTTP APIs of the six dynamic DNS providers that NorreTix.DnsUpdater talks to
// (DynDNS, DNS-O-Matic, No-IP, ZoneEdit, OpenDNS and TZO), written from the provider classes in
// NorreTix.DnsUpdater/src/*Api.cs. It listens on http://127.0.0.1:PORT/ and serves, under one
// path prefix per provider, the check-address page and the update call in the form each class
// reads and sends:
//   /dyndns/checkip  /noip/checkip  /zoneedit/checkip     HTML "Current IP Address: a.b.c.d"
//   /dnsomatic/checkip  /opendns/checkip  /tzo/checkip     the bare address
//   /dyndns/nic/update  /dnsomatic/nic/update  /noip/nic/update  /opendns/nic/update
//                                  ?hostname=h1,h2[&myip=a.b.c.d]  one dyndns2 line per host
//   /zoneedit/auth/dynamic.html    ?dnsto=a.b.c.d&host=h1,h2       one SUCCESS/ERROR tag per host
//   /tzo/webclient/tzoperl.html    ?tzoname=h&email=u&tzokey=p&ipaddress=a.b.c.d   numeric first line
//   /setip?ip=a.b.c.d              report that address as the public one (/setip alone: the caller's)
//   /hosts                         one line "provider host address" per host that has been set
// An update without credentials gets 401 with a Basic challenge. Accounts are read at start from a
// text file, one per line: "provider user password host1,host2" (# starts a comment line).
// Usage: mono DnsProviders.exe ACCOUNTSFILE [PORT]   (PORT defaults to 8245)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace DnsProvidersStub
{
    public class DnsProviders
    {
        class Account
        {
            public string Provider;
            public string User;
            public string Password;
            public List<string> Hosts = new List<string>();
        }

        static readonly string[] Providers = { "dyndns", "dnsomatic", "noip", "zoneedit", "opendns", "tzo" };

        readonly HttpListener listener = new HttpListener();
        readonly List<Account> accounts = new List<Account>();
        // "provider host" -> address the host was last set to
        readonly Dictionary<string, string> hostAddresses = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string publicAddress;
        readonly object sync = new object();

        public DnsProviders(int port, string accountsFile)
        {
            // Only loopback is served, so every client must run on this machine; the real
            // providers are reached over the internet.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            foreach (string raw in File.ReadAllLines(accountsFile))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 4 || Array.IndexOf(Providers, parts[0].ToLowerInvariant()) < 0)
                    throw new FormatException("Bad account line: " + raw);
                Account a = new Account { Provider = parts[0].ToLowerInvariant(), User = parts[1], Password = parts[2] };
                a.Hosts.AddRange(parts[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                accounts.Add(a);
            }
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: DnsProviders.exe ACCOUNTSFILE [PORT]");
                return 2;
            }
            int port = args.Length > 1 ? int.Parse(args[1]) : 8245;
            DnsProviders server = new DnsProviders(port, args[0]);
            server.listener.Start();
            Console.WriteLine("DnsProviders listening on http://127.0.0.1:" + port + "/ with " + server.accounts.Count + " accounts");
            Console.Out.Flush();
            while (true)
            {
                HttpListenerContext ctx = server.listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { server.Handle(ctx); });
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
                lock (sync)
                {
                    Dispatch(ctx, path);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try { Send(ctx, 500, "text/plain", ex.Message); } catch { }
            }
        }

        void Dispatch(HttpListenerContext ctx, string path)
        {
            HttpListenerRequest req = ctx.Request;
            string caller = req.RemoteEndPoint.Address.ToString();
            // Without a /setip address, the check pages report the caller's own address. On this
            // loopback-only listener that is the local loopback address, not a public one as the
            // real check pages would give.
            string current = publicAddress ?? caller;
            Console.WriteLine(req.HttpMethod + " " + req.RawUrl + (req.Headers["Authorization"] != null ? " (with credentials)" : ""));

            if (path == "/setip")
            {
                string ip = req.QueryString["ip"];
                IPAddress parsed;
                if (!string.IsNullOrEmpty(ip) && !IPAddress.TryParse(ip, out parsed))
                {
                    Send(ctx, 400, "text/plain", "bad address");
                    return;
                }
                publicAddress = string.IsNullOrEmpty(ip) ? null : ip;
                Send(ctx, 200, "text/plain", publicAddress ?? caller);
                return;
            }
            if (path == "/hosts")
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> kv in hostAddresses)
                    sb.Append(kv.Key).Append(' ').Append(kv.Value).Append('\n');
                Send(ctx, 200, "text/plain", sb.ToString());
                return;
            }

            string[] seg = path.TrimStart('/').Split(new[] { '/' }, 2);
            string provider = seg[0];
            string rest = seg.Length > 1 ? seg[1] : "";
            if (Array.IndexOf(Providers, provider) < 0)
            {
                Send(ctx, 404, "text/plain", "not found");
                return;
            }

            if (rest == "checkip")
            {
                if (provider == "dyndns" || provider == "noip" || provider == "zoneedit")
                    Send(ctx, 200, "text/html", "<html><head><title>Current IP Check</title></head><body>Current IP Address: " + current + "</body></html>");
                else
                    Send(ctx, 200, "text/plain", current);
                return;
            }

            if (provider == "tzo" && rest == "webclient/tzoperl.html")
            {
                UpdateTzo(ctx, current);
                return;
            }
            if (provider == "zoneedit" && rest == "auth/dynamic.html")
            {
                UpdateZoneEdit(ctx, current);
                return;
            }
            if (provider != "tzo" && provider != "zoneedit" && rest == "nic/update")
            {
                UpdateDyn2(ctx, provider, current);
                return;
            }
            Send(ctx, 404, "text/plain", "not found");
        }

        // dyndns2 protocol: hostname=h1,h2 and an optional myip; one result line per host.
        void UpdateDyn2(HttpListenerContext ctx, string provider, string current)
        {
            string user, password;
            if (!BasicCredentials(ctx.Request, out user, out password))
            {
                Challenge(ctx, provider, "badauth");
                return;
            }
            string[] hosts = SplitHosts(ctx.Request.QueryString["hostname"]);
            string ip = AddressOrCurrent(ctx.Request.QueryString["myip"], current);
            Account account = Find(provider, user, password);
            List<string> lines = new List<string>();
            if (hosts.Length == 0)
                lines.Add("notfqdn");
            foreach (string host in hosts)
            {
                if (account == null)
                    lines.Add("badauth");
                else if (!HasHost(account, host))
                    lines.Add("nohost");
                else
                    lines.Add((SetHost(provider, host, ip) ? "good " : "nochg ") + ip);
            }
            Send(ctx, 200, "text/plain", string.Join("\n", lines));
        }

        // ZoneEdit: dnsto=a.b.c.d&host=h1,h2; one tag per host.
        void UpdateZoneEdit(HttpListenerContext ctx, string current)
        {
            string user, password;
            if (!BasicCredentials(ctx.Request, out user, out password))
            {
                Challenge(ctx, "zoneedit", "<ERROR CODE=\"701\" TEXT=\"Authentication required\">");
                return;
            }
            string[] hosts = SplitHosts(ctx.Request.QueryString["host"]);
            string ip = AddressOrCurrent(ctx.Request.QueryString["dnsto"], current);
            Account account = Find("zoneedit", user, password);
            List<string> lines = new List<string>();
            foreach (string host in hosts)
            {
                if (account == null)
                    lines.Add("<ERROR CODE=\"708\" TEXT=\"badauth: login failed\" ZONE=\"" + host + "\">");
                else if (!HasHost(account, host))
                    lines.Add("<ERROR CODE=\"702\" TEXT=\"nohost: not a zone of this user\" ZONE=\"" + host + "\">");
                else if (SetHost("zoneedit", host, ip))
                    lines.Add("<SUCCESS CODE=\"200\" TEXT=\"Update succeeded.\" ZONE=\"" + host + "\" IP=\"" + ip + "\">");
                else
                    lines.Add("<SUCCESS CODE=\"201\" TEXT=\"no update required\" ZONE=\"" + host + "\" IP=\"" + ip + "\">");
            }
            Send(ctx, 200, "text/html", string.Join("\n", lines));
        }

        // TZO: one host (tzoname), credentials as email and tzokey in the query (or Basic);
        // the first line is the numeric result code.
        void UpdateTzo(HttpListenerContext ctx, string current)
        {
            string user = ctx.Request.QueryString["email"];
            string password = ctx.Request.QueryString["tzokey"];
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
            {
                if (!BasicCredentials(ctx.Request, out user, out password))
                {
                    Challenge(ctx, "tzo", "401\nInvalid username/password combination");
                    return;
                }
            }
            string host = ctx.Request.QueryString["tzoname"] ?? "";
            string ip = AddressOrCurrent(ctx.Request.QueryString["ipaddress"], current);
            Account account = Find("tzo", user, password);
            string body;
            if (account == null || !HasHost(account, host))
                body = "401\nInvalid username/password combination";
            else if (SetHost("tzo", host, ip))
                body = "200\nSuccess: " + host + " " + ip;
            else
                body = "304\nNo change: " + host + " " + ip;
            Send(ctx, 200, "text/plain", body);
        }

        Account Find(string provider, string user, string password)
        {
            foreach (Account a in accounts)
                if (a.Provider == provider && a.User == user && a.Password == password)
                    return a;
            return null;
        }

        static bool HasHost(Account account, string host)
        {
            foreach (string h in account.Hosts)
                if (string.Equals(h, host, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        // Stores the address; true when it changed.
        bool SetHost(string provider, string host, string ip)
        {
            // An update only changes this in-memory map, keyed by provider and lower-cased host,
            // and everything in it is lost when the process stops. Unlike the real providers, no
            // DNS record is published, so lookups of these host names never return the stored
            // address.
            string key = provider + " " + host.ToLowerInvariant();
            string old;
            if (hostAddresses.TryGetValue(key, out old) && old == ip)
                return false;
            hostAddresses[key] = ip;
            return true;
        }

        static string[] SplitHosts(string list)
        {
            return (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static string AddressOrCurrent(string given, string current)
        {
            IPAddress parsed;
            return !string.IsNullOrEmpty(given) && IPAddress.TryParse(given, out parsed) ? parsed.ToString() : current;
        }

        static bool BasicCredentials(HttpListenerRequest req, out string user, out string password)
        {
            user = password = null;
            string auth = req.Headers["Authorization"];
            if (auth == null || !auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return false;
            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return false;
            }
            int colon = pair.IndexOf(':');
            if (colon < 0)
                return false;
            user = pair.Substring(0, colon);
            password = pair.Substring(colon + 1);
            return true;
        }

        static void Challenge(HttpListenerContext ctx, string realm, string body)
        {
            ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"" + realm + "\"");
            Send(ctx, 401, "text/plain", body);
        }

        static void Send(HttpListenerContext ctx, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType + "; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
