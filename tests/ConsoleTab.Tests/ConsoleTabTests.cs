using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using HomeServerConsoleTab.DnsUpdaterClient;
using Microsoft.HomeServer.Extensibility;
using Xunit;

public class ConsoleTabTests
{
	class NoServices : IConsoleServices
	{
	}

	const int ServicePort = 51000;

	static bool ServicePortIsFree()
	{
		try
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, ServicePort);
			probe.Start();
			probe.Stop();
			return true;
		}
		catch (SocketException)
		{
			return false;
		}
	}

	// Shows the tab's control in a window, as the console does, and gives the text of its visible labels.
	static string[] VisibleLabelsOfShownTab()
	{
		IConsoleTab tab = new WHS_Console_Startup(640, 480, new NoServices());
		using (Form form = new Form())
		{
			form.Controls.Add(tab.TabControl);
			form.Show();
			Application.DoEvents();
			return tab.TabControl.Controls.OfType<Label>().Where(l => l.Visible).Select(l => l.Text).ToArray();
		}
	}

	[Fact]
	public void TheTabGivesItsTitleBlankImageAndControl()
	{
		IConsoleTab tab = new WHS_Console_Startup(640, 480, new NoServices());

		Assert.Equal("DNS Updater", tab.TabText);
		Assert.Equal(new Size(24, 24), tab.TabImage.Size);
		Assert.Equal(0, tab.TabImage.GetPixel(12, 12).A);
		Assert.IsType<WHS_Console_UI>(tab.TabControl);
		Assert.Equal(new Size(640, 480), tab.TabControl.Size);
	}

	[Fact]
	public void WithTheServiceStoppedTheTabShowsTheMessage()
	{
		// The endpoint is the service's fixed one: with a service running there, this case can't be made.
		if (!ServicePortIsFree())
			return;

		Assert.Contains("The DNS Updater service can't be reached.", VisibleLabelsOfShownTab());
	}

	[Fact]
	public void WhenTheEndpointDropsTheConnectionTheTabShowsTheMessage()
	{
		if (!ServicePortIsFree())
			return;

		// Something listens on the port but closes every connection without answering.
		TcpListener listener = new TcpListener(IPAddress.Loopback, ServicePort);
		listener.Start();
		Thread dropper = new Thread(() =>
		{
			try
			{
				while (true)
					listener.AcceptTcpClient().Close();
			}
			catch (SocketException)
			{
			}
		});
		dropper.IsBackground = true;
		dropper.Start();
		try
		{
			Assert.Contains("The DNS Updater service can't be reached.", VisibleLabelsOfShownTab());
		}
		finally
		{
			listener.Stop();
		}
	}
}
