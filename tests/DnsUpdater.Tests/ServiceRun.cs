using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using NorreTix.DnsUpdaterShared;

// Runs the service under mono-service, as the README does, against the provider stand-in.
static class ServiceRun
{
	public const string Lock = "/tmp/TA_DnsUpdaterService.lock";
	public static readonly string SettingsDir = "/usr/share/NorreTix/DnsUpdater";
	public static readonly string SettingsFile = Path.Combine(SettingsDir, "DnsUpdaterSettings.config");
	static readonly string Root = FindRoot();
	public static readonly string BuiltServiceDir = Path.Combine(Root, "NorreTix.DnsUpdaterService/bin/Debug/net48");
	static string serviceDir;
	public static int ProviderPort;
	public static WebClient Web = new WebClient();

	/// <summary>
	/// Walks up one folder at a time from the test binaries until a folder holds the solution file.
	/// </summary>
	static string FindRoot()
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "NorreTixDnsUpdater.slnx")))
			dir = Path.GetDirectoryName(dir.TrimEnd('/'));
		return dir;
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static Process Run(string file, string args, string env = null)
	{
		ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
		// env is a single NAME=VALUE pair; the value is the text between the first and second '='.
		if (env != null) info.EnvironmentVariables[env.Split('=')[0]] = env.Split('=')[1];
		return Process.Start(info);
	}

	// Starts the provider stand-in with the given accounts ("provider user password hosts" lines).
	public static Process StartProviders(string accounts)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, accounts);
		ProviderPort = FreePort();
		Process p = Run("mono", Path.Combine(Root, "stubs/DnsProviders/bin/Debug/net48/DnsProviders.exe") + " " + file + " " + ProviderPort);
		p.StandardOutput.ReadLine();
		return p;
	}

	public static string Provider(string path)
	{
		return Web.DownloadString("http://127.0.0.1:" + ProviderPort + path);
	}

	// Starts the service with its exe.config pointing the provider URLs at the stand-in.
	public static void StartService(bool freshSettings)
	{
		Stop();
		if (freshSettings) WriteFreshSettings();
		// The build is copied once per test process, and later starts reuse the copy.
		if (serviceDir == null)
		{
			serviceDir = Path.Combine(Path.GetTempPath(), "dnsupdater-service-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(serviceDir);
			foreach (string f in Directory.GetFiles(BuiltServiceDir))
				File.Copy(f, Path.Combine(serviceDir, Path.GetFileName(f)));
		}
		string config = File.ReadAllText(Path.Combine(Root, "stubs/DnsProviders/NorreTix.DnsUpdaterService.exe.config"));
		File.WriteAllText(Path.Combine(serviceDir, "NorreTix.DnsUpdaterService.exe.config"), config.Replace(":8245/", ":" + ProviderPort + "/"));
		// WaitForExit waits for the mono-service launcher; readiness comes from the port check
		// that follows.
		Run("mono-service", "-l:" + Lock + " -d:" + serviceDir + " NorreTix.DnsUpdaterService.exe", "MONO_IOMAP=all").WaitForExit();
		WaitUntilItAnswers();
	}

	// A fresh settings file keeps the updater's timer stopped until a test starts it.
	public static void WriteFreshSettings()
	{
		Directory.CreateDirectory(SettingsDir);
		File.WriteAllText(SettingsFile, "<Settings><AutoStartUpdater>false</AutoStartUpdater></Settings>");
	}

	public static void WaitUntilItAnswers()
	{
		// Makes up to 100 tries 200 ms apart, about 20 s. If the port never answers, it returns
		// quietly and the first remote call fails instead.
		for (int i = 0; i < 100 && !Answers(); i++) Thread.Sleep(200);
	}

	static bool Answers()
	{
		try { using (new TcpClient("127.0.0.1", 51000)) return true; } catch (SocketException) { return false; }
	}

	// Stops the service as the README does: kill of the pid in the lock file, then waits for its exit.
	public static void Stop()
	{
		if (!File.Exists(Lock)) return;
		int pid;
		if (int.TryParse(File.ReadAllText(Lock).Trim(), out pid))
		{
			Run("kill", pid.ToString()).WaitForExit();
			// Waits up to 150 × 200 ms, about 30 s, for /proc/pid to vanish, so the settings
			// written on stop are on disk before callers read them.
			for (int i = 0; i < 150 && Directory.Exists("/proc/" + pid); i++) Thread.Sleep(200);
		}
		// The lock file is removed even when it held no readable pid, so a later Stop returns at
		// once.
		File.Delete(Lock);
	}

	static bool channelRegistered;

	public static IDnsUpdaterService Service()
	{
		// A client channel is registered only once per process, because registering a second one
		// would throw.
		if (!channelRegistered)
		{
			TcpClientChannel channel = new TcpClientChannel();
			ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);
			channelRegistered = true;
		}
		// GetObject only builds a proxy; the connection is made on the first call through it.
		return (IDnsUpdaterService)Activator.GetObject(typeof(IDnsUpdaterService), "tcp://localhost:51000/NorreTix.DnsUpdaterService.rem");
	}
}
