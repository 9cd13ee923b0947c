/*
 * Checks what the service writes to its settings file when it stops and what it reads back when it
 * starts. The first test changes the Error notification event, the SMTP settings and one account
 * password over remoting, then stops the service. It checks that neither password appears in the
 * file in plain form or encrypted under the program's fixed keys, then restarts without fresh
 * settings and compares every changed value. The second test starts the service with a remoting
 * port that is not a number and expects it to answer on the fixed port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorreTix.DnsUpdaterShared;
using Xunit;

[Collection("service")]
public class SettingsTests
{
	[Fact]
	public void EventsOfEachActionAndPasswordsComeBackFromTheSettingsFile()
	{
		ServiceRun.StartService(true);
		IDnsUpdaterService svc = ServiceRun.Service();
		Dictionary<LoggingType, NotificationEvent> events = svc.GetNotificationEvents();
		// Compares the order of the keys as well as the set of keys.
		Assert.Equal(new List<LoggingType> { LoggingType.Error, LoggingType.ForcedUpdate, LoggingType.AccountUpdate, LoggingType.Information }, new List<LoggingType>(events.Keys));
		NotificationEvent error = events[LoggingType.Error];
		// These are combined flags; each chosen action has its own config entry, filled in below.
		error.Actions = EventAction.SendEmail | EventAction.UploadFTP | EventAction.SaveFile;
		error.Frequency = EventNotificationProcessFrequency.Once12Hour;
		NotificationEventConfigEmail mail = (NotificationEventConfigEmail)error.NotificationEventConfigs[EventAction.SendEmail];
		mail.To = "a@example.test"; mail.CC = "b@example.test"; mail.Subject = "Subject"; mail.TemplateFilePath = "/t/mail.txt";
		NotificationEventConfigFTP ftp = (NotificationEventConfigFTP)error.NotificationEventConfigs[EventAction.UploadFTP];
		ftp.FTPServer = "127.0.0.1/x.txt"; ftp.UseBinaryTransfer = true; ftp.UsePassiveMode = false; ftp.Username = "f"; ftp.Password = "fp"; ftp.TemplateFilePath = "/t/ftp.txt";
		NotificationEventConfigSaveFile save = (NotificationEventConfigSaveFile)error.NotificationEventConfigs[EventAction.SaveFile];
		save.TargetFilePath = "/t/out.txt"; save.TemplateFilePath = "/t/save.txt";
		// Sends back the whole dictionary, including the edited Error entry.
		svc.SetNotificationEvents(events);
		svc.SetSmtpSetting(new SMTPSettings { Server = "mail.test", Port = 587, UseCredentials = true, Username = "mailer", Password = "smtp-secret", UseSSL = true });
		Guid account = svc.GetAccounts()[0];
		svc.SetAccountPassword(account, "account-secret");

		// Stopping the service writes the settings file that the next lines read.
		ServiceRun.Stop();
		string file = File.ReadAllText(ServiceRun.SettingsFile);
		Assert.DoesNotContain("smtp-secret", file);
		Assert.DoesNotContain("account-secret", file);
		// Nor under the program's own fixed keys.
		Assert.DoesNotContain(Hasher.Crypt("smtp-secret", new Guid(Hasher.CRYPT_KEY_RAW).ToString("N"), Hasher.CryptType.Encrypt), file);
		Assert.DoesNotContain(Hasher.Crypt("account-secret", Guid.Empty.ToString("B"), Hasher.CryptType.Encrypt), file);

		// false keeps the file just written, so the values checked below come from it.
		ServiceRun.StartService(false);
		svc = ServiceRun.Service();
		NotificationEvent loaded = svc.GetNotificationEvents()[LoggingType.Error];
		Assert.Equal(error.Actions, loaded.Actions);
		Assert.Equal(error.Frequency, loaded.Frequency);
		NotificationEventConfigEmail m = (NotificationEventConfigEmail)loaded.NotificationEventConfigs[EventAction.SendEmail];
		Assert.Equal(new[] { "a@example.test", "b@example.test", "Subject", "/t/mail.txt" }, new[] { m.To, m.CC, m.Subject, m.TemplateFilePath });
		NotificationEventConfigFTP f = (NotificationEventConfigFTP)loaded.NotificationEventConfigs[EventAction.UploadFTP];
		Assert.Equal(new object[] { "127.0.0.1/x.txt", true, false, "f", "fp", "/t/ftp.txt" }, new object[] { f.FTPServer, f.UseBinaryTransfer, f.UsePassiveMode, f.Username, f.Password, f.TemplateFilePath });
		NotificationEventConfigSaveFile s = (NotificationEventConfigSaveFile)loaded.NotificationEventConfigs[EventAction.SaveFile];
		Assert.Equal(new[] { "/t/out.txt", "/t/save.txt" }, new[] { s.TargetFilePath, s.TemplateFilePath });
		SMTPSettings smtp = svc.GetSmtpSetting();
		// The SMTP password comes back readable through the interface, even though the file holds
		// it in no plain form.
		Assert.Equal(new object[] { "mail.test", 587, true, "mailer", "smtp-secret", true }, new object[] { smtp.Server, smtp.Port, smtp.UseCredentials, smtp.Username, smtp.Password, smtp.UseSSL });
		Assert.Equal("account-secret", svc.GetAccountPassword(account));
		ServiceRun.Stop();
	}

	[Fact]
	public void ANonNumericRemotingPortLeavesTheServiceOnItsDefault()
	{
		Directory.CreateDirectory(ServiceRun.SettingsDir);
		string config = Path.Combine(ServiceRun.SettingsDir, "ServiceConfig.xml");
		// 5100O ends in the letter O, so it does not parse as a number.
		File.WriteAllText(config, "<settings><remotingport>5100O</remotingport></settings>");
		try
		{
			ServiceRun.StartService(true);
			Assert.True(ServiceRun.Service().AreYouThere());
		}
		finally
		{
			// Removed so that later starts do not pick up the bad port.
			File.Delete(config);
			ServiceRun.Stop();
		}
	}
}
