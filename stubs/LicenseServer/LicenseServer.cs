// Stand-in for the licence web service (XmlLicenseService and ActivationServer) that the
// MineTra.SOLOServer.Components.ClientServices library calls. It answers the SOAP 1.1 calls
// InfoCheck, UpdateCheck, Register, UpdateRegistration, ValidateRegistration and ActivateLicense
// on loopback, and it ALWAYS REFUSES: every reply carries result code 7 (License ID/Password
// Combination Does Not Exist), since it holds no licences. No key, setting or date makes it accept.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace LicenseServerStub
{
	public class LicenseServer
	{
		const string Ns = "http://secure.garravan.com/solo/webservices/";
		const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
		const int NotFound = 7;
		const string NotFoundText = "License ID/Password Combination Does Not Exist.";

		readonly HttpListener listener = new HttpListener();

		public LicenseServer(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
			LicenseServer server = new LicenseServer(port);
			server.Start();
			Console.WriteLine("Licence server stand-in (always refuses) on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string reply;
				int status = 200;
				try
				{
					XmlDocument request = new XmlDocument();
					request.Load(context.Request.InputStream);
					reply = Answer(request);
				}
				catch (Exception e)
				{
					status = 500;
					reply = Fault(e.Message);
				}
				byte[] body = Encoding.UTF8.GetBytes(reply);
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		// Reads the operation and the licence ID/password it was asked about, then refuses.
		static string Answer(XmlDocument request)
		{
			XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
			names.AddNamespace("soap", SoapNs);
			names.AddNamespace("ws", Ns);
			XmlElement operation = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/ws:*", names);
			if (operation == null)
				throw new InvalidOperationException("No operation in the SOAP body.");
			string op = operation.LocalName;

			if (op == "ActivateLicense")
			{
				Require(operation.SelectSingleNode("ws:licenseID", names), "licenseID");
				Require(operation.SelectSingleNode("ws:password", names), "password");
				return Envelope("<ActivateLicenseResponse xmlns=\"" + Ns + "\"><ActivateLicenseResult>"
					+ "<ErrorCode>" + NotFound + "</ErrorCode><ErrorMessage>" + NotFoundText + "</ErrorMessage>"
					+ "</ActivateLicenseResult></ActivateLicenseResponse>");
			}
			if (op != "InfoCheck" && op != "UpdateCheck" && op != "Register" && op != "UpdateRegistration" && op != "ValidateRegistration")
				throw new InvalidOperationException("Unknown operation " + op + ".");

			// <input><Root><LicenseID/><Password/>...</Root></input>; the reply keeps the root's name.
			XmlElement root = (XmlElement)operation.SelectSingleNode("ws:input/*", names);
			if (root == null)
				throw new InvalidOperationException("No request document in " + op + ".");
			Require(root.SelectSingleNode("LicenseID"), "LicenseID");
			Require(root.SelectSingleNode("Password"), "Password");
			return Envelope("<" + op + "Response xmlns=\"" + Ns + "\"><output>"
				+ "<" + root.LocalName + " xmlns=\"\"><ResultCode>" + NotFound + "</ResultCode></" + root.LocalName + ">"
				+ "</output></" + op + "Response>");
		}

		static void Require(XmlNode node, string name)
		{
			if (node == null)
				throw new InvalidOperationException("The request has no " + name + ".");
		}

		static string Envelope(string body)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNs + "\"><soap:Body>"
				+ body + "</soap:Body></soap:Envelope>";
		}

		static string Fault(string message)
		{
			return Envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
				+ System.Security.SecurityElement.Escape(message) + "</faultstring></soap:Fault>");
		}
	}
}
