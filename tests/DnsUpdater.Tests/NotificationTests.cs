using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NorreTix.DnsUpdaterShared;
using Xunit;

[Collection("service")]
public class NotificationTests
{
	/// <summary>
	/// Polls up to 100 times, 200 ms apart (about 20 s), and returns one last check, so a condition
	/// that turns true during the final sleep still passes.
	/// </summary>
	static bool WaitFor(Func<bool> condition)
	{
		for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(200);
		return condition();
	}

	// The mails the SMTP server has stored, their bodies decoded.
	static List<string> Mails(string maildir)
	{
		List<string> mails = new List<string>();
		// Delivered messages sit under new; without that folder no mail has arrived yet and the
		// list is empty.
		if (!Directory.Exists(Path.Combine(maildir, "new"))) return mails;
		foreach (string file in Directory.GetFiles(Path.Combine(maildir, "new")))
		{
			string text = File.ReadAllText(file).Replace("\r\n", "\n");
			// Headers end at the first blank line, with line endings already reduced to \n; for
			// "A: b\n\nhi" split is 4 and the body starts at 6, giving "hi".
			int split = text.IndexOf("\n\n");
			string body = text.Substring(split + 2);
			// The header search ignores case, and a base64 body has its line breaks removed before
			// it is decoded as UTF-8.
			if (text.Substring(0, split).IndexOf("Content-Transfer-Encoding: base64", StringComparison.OrdinalIgnoreCase) >= 0)
				body = Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\n", "")));
			mails.Add(body);
		}
		return mails;
	}

	[Fact]
	public void AnUpdateMailsSavesAndUploadsTheFilledTemplateNoMoreOftenThanItsFrequency()
	{
		// A fresh GUID-named folder per run means no mail, saved or uploaded file can be left from
		// an earlier run.
		string work = Path.Combine(Path.GetTempPath(), "notify-" + Guid.NewGuid().ToString("N"));
		string maildir = Path.Combine(work, "mail"), ftpdir = Path.Combine(work, "ftp");
		Directory.CreateDirectory(ftpdir);
		string template = Path.Combine(work, "template.txt"), target = Path.Combine(work, "saved.txt"), uploaded = Path.Combine(ftpdir, "notice.txt");
		File.WriteAllText(template, "%%EVENT_NAME%% of %%HOST%% to %%WAN_IP%%");
		// Traced through the template: %%EVENT_NAME%% becomes ForcedUpdate, %%HOST%% a.dyndns.test
		// and %%WAN_IP%% 127.0.0.1.
		const string expected = "ForcedUpdate of a.dyndns.test to 127.0.0.1";

		int smtpPort = ServiceRun.FreePort(), ftpPort = ServiceRun.FreePort();
		Process smtp = ServiceRun.Run("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + smtpPort + " -c aiosmtpd.handlers.Mailbox " + maildir);
		// The FTP server writes into ftpdir and takes the same user and password the upload config
		// gets below, so the upload lands at uploaded.
		Process ftp = ServiceRun.Run("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + ftpPort + " -w -d " + ftpdir + " -u ftpuser -P ftppass");
		Process providers = ServiceRun.StartProviders(ProviderUpdateTests.Accounts);
		try
		{
			ServiceRun.StartService(true);
			IDnsUpdaterService svc = ServiceRun.Service();
			svc.SetSmtpSetting(new SMTPSettings { Server = "127.0.0.1", Port = smtpPort, FromAddress = "dnsupdater@example.test" });
			Dictionary<LoggingType, NotificationEvent> events = svc.GetNotificationEvents();
			NotificationEvent forced = events[LoggingType.ForcedUpdate];
			// Actions is a flags value, so all three actions run for the one event.
			forced.Actions = EventAction.SendEmail | EventAction.SaveFile | EventAction.UploadFTP;
			forced.Frequency = EventNotificationProcessFrequency.Once5Minutes;
			// Each action has its own config object in NotificationEventConfigs, cast to its type;
			// the edits reach the service with SetNotificationEvents below.
			NotificationEventConfigEmail mail = (NotificationEventConfigEmail)forced.NotificationEventConfigs[EventAction.SendEmail];
			mail.To = "ops@example.test";
			mail.Subject = "DNS update";
			mail.TemplateFilePath = template;
			NotificationEventConfigSaveFile save = (NotificationEventConfigSaveFile)forced.NotificationEventConfigs[EventAction.SaveFile];
			save.TargetFilePath = target;
			save.TemplateFilePath = template;
			NotificationEventConfigFTP upload = (NotificationEventConfigFTP)forced.NotificationEventConfigs[EventAction.UploadFTP];
			// The FTP target is host:port followed by the remote file name.
			upload.FTPServer = "127.0.0.1:" + ftpPort + "/notice.txt";
			upload.Username = "ftpuser";
			upload.Password = "ftppass";
			upload.TemplateFilePath = template;
			svc.SetNotificationEvents(events);

			Guid dyn = ProviderUpdateTests.Configure(svc, "DynDNS");
			svc.ForceUpdateNow(dyn);
			// The saved file is checked at once after the upload appears, but the upload's text is
			// polled separately, since the file can exist before its text is all there.
			Assert.True(WaitFor(() => File.Exists(uploaded)));
			Assert.Equal(expected, File.ReadAllText(target));
			Assert.True(WaitFor(() => File.ReadAllText(uploaded) == expected));
			// Exactly one mail, whose decoded and trimmed body is the filled template.
			Assert.Equal(new[] { expected }, Mails(maildir).Select(b => b.Trim()).ToArray());

			// A second update within five minutes sends nothing.
			File.Delete(target);
			svc.ForceUpdateNow(dyn);
			// A fixed wait rather than WaitFor, since the check is that nothing happens: after 7 s
			// the deleted saved file must still be absent.
			Thread.Sleep(7000);
			Assert.False(File.Exists(target));

			// Without a recipient no mail goes out, and the other actions still run.
			events = svc.GetNotificationEvents();
			// Immediately lifts the five-minute limit so the third update notifies again, and the
			// empty To is the case under test.
			events[LoggingType.ForcedUpdate].Frequency = EventNotificationProcessFrequency.Immediately;
			((NotificationEventConfigEmail)events[LoggingType.ForcedUpdate].NotificationEventConfigs[EventAction.SendEmail]).To = "";
			svc.SetNotificationEvents(events);
			File.Delete(uploaded);
			svc.ForceUpdateNow(dyn);
			Assert.True(WaitFor(() => File.Exists(uploaded)));
			Assert.True(File.Exists(target));
			// Still only the mail from the first update.
			Assert.Single(Mails(maildir));
		}
		finally
		{
			ServiceRun.Stop();
			// The helper processes are killed even when an assertion failed.
			foreach (Process p in new[] { providers, smtp, ftp }) p.Kill();
		}
	}

	// Has the event of this type save its filled template to a new file, and gives that file's path.
	static string SaveEventToFile(IDnsUpdaterService svc, LoggingType type, string templateText)
	{
		string work = Path.Combine(Path.GetTempPath(), "event-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(work);
		string template = Path.Combine(work, "template.txt"), target = Path.Combine(work, "saved.txt");
		File.WriteAllText(template, templateText);
		Dictionary<LoggingType, NotificationEvent> events = svc.GetNotificationEvents();
		events[type].Actions = EventAction.SaveFile;
		events[type].Frequency = EventNotificationProcessFrequency.Immediately;
		NotificationEventConfigSaveFile save = (NotificationEventConfigSaveFile)events[type].NotificationEventConfigs[EventAction.SaveFile];
		save.TargetFilePath = target;
		save.TemplateFilePath = template;
		svc.SetNotificationEvents(events);
		return target;
	}

	[Fact]
	public void APassThatFindsTheAddressUnchangedRaisesNoAccountUpdate()
	{
		Process providers = ServiceRun.StartProviders(ProviderUpdateTests.Accounts);
		try
		{
			ServiceRun.StartService(true);
			IDnsUpdaterService svc = ServiceRun.Service();
			string target = SaveEventToFile(svc, LoggingType.AccountUpdate, "%%EVENT_NAME%%");
			ProviderUpdateTests.Configure(svc, "DynDNS");
			// The first pass updates the host; the pass after a restart of the updater finds nothing to do.
			svc.StartUpdater();
			Assert.True(WaitFor(() => File.Exists(target)));
			svc.StopUpdater();
			File.Delete(target);
			svc.StartUpdater();
			// A fixed 12 s for the restarted updater's pass; the file staying absent means no
			// AccountUpdate was raised.
			Thread.Sleep(12000);
			Assert.False(File.Exists(target));
		}
		finally
		{
			ServiceRun.Stop();
			providers.Kill();
		}
	}

	[Fact]
	public void AFailedUpdateSavesTheErrorWithTheAccountName()
	{
		// No provider listens on this port.
		ServiceRun.ProviderPort = ServiceRun.FreePort();
		try
		{
			ServiceRun.StartService(true);
			IDnsUpdaterService svc = ServiceRun.Service();
			string target = SaveEventToFile(svc, LoggingType.Error, "%%APP_MSG%%");
			ProviderUpdateTests.Configure(svc, "TZO.COM");
			svc.StartUpdater();
			Assert.True(WaitFor(() => File.Exists(target)));
			// StartsWith, so any text the service adds to %%APP_MSG%% after the account sentence
			// doesn't matter.
			Assert.StartsWith("Error updating account TZO.COM.", File.ReadAllText(target));
		}
		finally
		{
			ServiceRun.Stop();
		}
	}
}
