using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;
using NorreTix.DnsUpdaterShared;
using Xunit;

/// <summary>
/// Tests in this collection run one at a time, because they share one service on a fixed port, one
/// lock file and one settings file.
/// </summary>
[CollectionDefinition("service", DisableParallelization = true)]
public class ServiceCollection { }

[Collection("service")]
public class ProviderUpdateTests
{
	public const string Accounts =
		"dyndns u1 p1 a.dyndns.test\n" +
		"dnsomatic u2 p2 b.dnsomatic.test\n" +
		"noip u3 p3 c.noip.test\n" +
		"zoneedit u4 p4 d.zoneedit.test\n" +
		"opendns u5 p5 Home\n" +
		"tzo u6@x.test p6&+x f.tzo.test\n";

	// provider name -> user, password, host, first result, result of a forced repeat
	static readonly Dictionary<string, string[]> Setup = new Dictionary<string, string[]>
	{
		{ "DynDNS", new[] { "u1", "p1", "a.dyndns.test", "good", "nochg" } },
		{ "DNS-O-Matic", new[] { "u2", "p2", "b.dnsomatic.test", "good", "nochg" } },
		{ "No-IP", new[] { "u3", "p3", "c.noip.test", "good", "nochg" } },
		{ "ZoneEdit", new[] { "u4", "p4", "d.zoneedit.test", "success", "success" } },
		{ "OpenDNS", new[] { "u5", "p5", "Home", "good", "nochg" } },
		{ "TZO.COM", new[] { "u6@x.test", "p6&+x", "f.tzo.test", "good", "nochg" } },
	};

	/// <summary>
	/// Takes the first account whose provider name matches, fills it from Setup and enables it; if
	/// the service has no such account, it throws with the provider name.
	/// </summary>
	public static Guid Configure(IDnsUpdaterService svc, string provider)
	{
		foreach (Guid id in svc.GetAccounts())
		{
			if (svc.GetAccountServiceProviderName(id) != provider) continue;
			string[] s = Setup[provider];
			svc.SetAccountUsername(id, s[0]);
			svc.SetAccountPassword(id, s[1]);
			svc.AddHost(id, s[2]);
			svc.SetAccountEnabled(id, true);
			return id;
		}
		throw new InvalidOperationException(provider);
	}

	static HostInfo Host(IDnsUpdaterService svc, Guid id)
	{
		return svc.GetHosts(id)[0];
	}

	[Fact]
	public void EachProviderUpdatesItsHostsAndTheServiceKeepsThemAcrossARestart()
	{
		Process providers = ServiceRun.StartProviders(Accounts);
		try
		{
			ServiceRun.StartService(true);
			IDnsUpdaterService svc = ServiceRun.Service();
			Assert.True(svc.AreYouThere());
			XmlDocument saved = new XmlDocument();
			saved.Load(ServiceRun.SettingsFile);
			Assert.Equal(6, saved.SelectNodes("Settings/Accounts/AccountInfo").Count);

			Dictionary<string, Guid> ids = new Dictionary<string, Guid>();
			foreach (string provider in Setup.Keys)
				ids[provider] = Configure(svc, provider);
			// The updater's first pass runs a second after it starts.
			svc.StartUpdater();
			// Polls every 200 ms, at most 50 times (about 10 s), until the TZO.COM host no longer
			// reads not_checked_yet, which is taken as the end of the first pass.
			for (int i = 0; i < 50 && Host(svc, ids["TZO.COM"]).LastUpdateResult == "not_checked_yet"; i++) Thread.Sleep(200);
			svc.StopUpdater();
			foreach (string provider in Setup.Keys)
			{
				// ZoneEdit expects success both times; the other five expect good and then nochg.
				Assert.Equal(Setup[provider][3], Host(svc, ids[provider]).LastUpdateResult);
				Assert.Equal("Operation succeeded", Host(svc, ids[provider]).LastUpdateResultMessage);
				svc.ForceUpdateNow(ids[provider]);
				Assert.Equal(Setup[provider][4], Host(svc, ids[provider]).LastUpdateResult);
			}

			Guid dyn = ids["DynDNS"];
			ServiceRun.Provider("/setip?ip=10.1.2.3");
			svc.ForceCheckIPNow(dyn);
			Assert.Equal("10.1.2.3", svc.GetLastCheckedIp(dyn));
			svc.ForceUpdateNow(dyn);
			Assert.Contains("dyndns a.dyndns.test 10.1.2.3", ServiceRun.Provider("/hosts"));
			Assert.Equal("good", Host(svc, dyn).LastUpdateResult);

			svc.SetAccountPassword(dyn, "wrong");
			svc.ForceUpdateNow(dyn);
			Assert.Equal("badauth", Host(svc, dyn).LastUpdateResult);
			Assert.Contains("Incorrect Username or Password", Host(svc, dyn).LastUpdateResultMessage);

			// Stopping the service writes the settings file again.
			File.Delete(ServiceRun.SettingsFile);
			ServiceRun.Stop();
			Assert.Contains("<LastUpdateResult>badauth</LastUpdateResult>", File.ReadAllText(ServiceRun.SettingsFile));

			ServiceRun.StartService(false);
			svc = ServiceRun.Service();
			Assert.Equal("badauth", Host(svc, dyn).LastUpdateResult);
			Assert.Equal("wrong", svc.GetAccountPassword(dyn));
			Assert.Equal("p2", svc.GetAccountPassword(ids["DNS-O-Matic"]));
			Assert.Equal("nochg", Host(svc, ids["DNS-O-Matic"]).LastUpdateResult);
			Assert.Equal("b.dnsomatic.test", Host(svc, ids["DNS-O-Matic"]).Hostname);
		}
		finally
		{
			ServiceRun.Stop();
			providers.Kill();
		}
	}
}
