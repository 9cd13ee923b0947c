/*
 * Tests six license client classes, each of which makes its web service call in its constructor
 * and stores a ResultCode. UseServiceAt redirects the library's service URLs before any call is
 * made. With the stub LicenseServer listening, every call must get the same refusal code; with
 * nothing listening, every call must throw its own wrapped WebException. A third test round-trips
 * text and an XML element through the library's RSA helper and checks signatures.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using LicenseServerStub;
using MineTra.SOLOServer.Components.ClientServices;
using Xunit;

public class LicenseClientTests
{
	// Points both service URLs of the library's (internal, application-scoped) Settings at a loopback port.
	static void UseServiceAt(int port)
	{
		// Settings.Default is a static shared by every test in the process, so each test sets the
		// URLs itself; the change is kept in memory only.
		ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(ActivateLicense).Assembly
			.GetType("MineTra.SOLOServer.Components.ClientServices.Properties.Settings")
			.GetProperty("Default").GetValue(null);
		settings["ClientServices_com_garravan_secure_XmlLicenseService"] = "http://127.0.0.1:" + port + "/xmllicenseservice.asmx";
		settings["ClientServices_ActivationServerIS_ActivationServer"] = "http://127.0.0.1:" + port + "/activationserver.asmx";
	}

	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// The six classes, each giving the ResultCode of its one call.
	static readonly Func<int>[] Calls =
	{
		() => new ActivateLicense(1001, "pw", 1, 0, 0, 0, true).ResultCode,
		() => new LicenseInfoCheck(1001, "pw", 1).ResultCode,
		() => new LicenseUpdateCheck(1001, "pw", 1, "Product", "en", true, "1.0").ResultCode,
		() => new RegisterLicense(1001, "pw", "S1", 1, "Co", "Ann", "Lee", "A1", "", "City", "", "1", "US", "", "", "a@b.c", "", "").ResultCode,
		() => new UpdateLicenseRegistration(1001, "pw", "S1", 1, "Co", "Ann", "Lee", "A1", "", "City", "", "1", "US", "", "", "a@b.c", "", "").ResultCode,
		() => new ValidateLicenseRegistration(1001, "pw", "S1", 1).ResultCode,
	};

	[Fact]
	public void EveryCallReportsTheServersRefusal()
	{
		int port = FreePort();
		LicenseServer server = new LicenseServer(port);
		server.Start();
		try
		{
			UseServiceAt(port);
			foreach (Func<int> call in Calls)
				Assert.Equal(7, call());
			// The refusal carries no dates or IDs: missing elements read as null, i.e. MinValue and 0.
			LicenseInfoCheck info = new LicenseInfoCheck(1001, "pw", 1);
			Assert.Equal(DateTime.MinValue, info.EnteredDate);
			Assert.Equal(0, info.CustomerID);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void EveryCallRaisesItsErrorWhenTheServerIsDown()
	{
		// Nothing is started on this port, so each call's connection fails.
		UseServiceAt(FreePort());
		// Listed in the same order as Calls; each name goes into the expected message.
		string[] services = { "ActivateLicense", "InfoCheck", "UpdateCheck", "RegisterLicense", "UpdateLicenseRegistration", "ValidateLicenseRegistration" };
		for (int i = 0; i < Calls.Length; i++)
		{
			// Throws<Exception> matches only that exact type, not a subclass.
			Exception e = Assert.Throws<Exception>(() => Calls[i]());
			Assert.Equal("Unhandled exception calling the " + services[i] + " web service.", e.Message);
			Assert.IsType<WebException>(e.InnerException);
		}
	}

	// The library's RSA helper with an imported 512-bit key, on text and XML that are not ASCII.
	[Fact]
	public void RsaHelperKeepsTextSignaturesAndElementsIntact()
	{
		RsaHelper rsa = new RsaHelper();
		rsa.SetKeysFromXml(RsaHelper.GenerateKey(512));
		string text = "Grüße aus Zürich, 0123456789";
		Assert.Equal(text, rsa.Decrypt(rsa.Encrypt(text)));
		Assert.True(rsa.Verify("Zoë", rsa.Sign("Zoë")));
		Assert.False(rsa.Verify("Zoé", rsa.Sign("Zoë")));

		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<licence><key xmlns=\"urn:k\" id=\"7\">Zoë</key></licence>");
		// Kept so the whole document, namespace and attribute included, can be compared after the
		// round trip.
		string original = doc.OuterXml;
		rsa.EncryptXmlElementByTagName(ref doc, "key");
		Assert.DoesNotContain("Zoë", doc.OuterXml);
		rsa.DecryptXmlDocument(ref doc);
		Assert.Equal(original, doc.OuterXml);

		rsa.SignXmlDocument(ref doc);
		// Verifies a clone, so the text change below is made on the signed document itself.
		Assert.True(rsa.VerifyXmlDocument((XmlDocument)doc.Clone()));
		// Swapping one accented letter after signing must make verification fail.
		doc.GetElementsByTagName("key")[0].InnerText = "Zoé";
		Assert.False(rsa.VerifyXmlDocument(doc));
	}
}
