/*
 * Tests the DNS Updater console tab through the console tab interface. Straight after construction
 * it checks the tab's title, image and control size. Once the control is shown, it checks what the
 * tab lists or says, depending on what answers on loopback port 51000. Each case builds a fresh
 * tab. The cases that need port 51000 free or dropping connections first probe that nothing holds
 * it.
 */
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

	/// <summary>
	/// Binds and releases a listener on loopback port 51000; a SocketException from binding is
	/// taken to mean something else holds the port.
	/// </summary>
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

	// Shows the tab's control in a window, as the console does, and reads it while shown.
	static T ShownTab<T>(Func<Control, T> read)
	{
		// The control is read only after Show and DoEvents, so what the tab fills when its window
		// appears is in place; the form is disposed after read has returned its value.
		IConsoleTab tab = new WHS_Console_Startup(640, 480, new NoServices());
		using (Form form = new Form())
		{
			form.Controls.Add(tab.TabControl);
			form.Show();
			Application.DoEvents();
			return read(tab.TabControl);
		}
	}

	static string[] VisibleLabelsOfShownTab()
	{
		// Only labels whose Visible is true count, so a hidden label's text never matches.
		return ShownTab(c => c.Controls.OfType<Label>().Where(l => l.Visible).Select(l => l.Text).ToArray());
	}

	[Fact]
	public void TheTabGivesItsTitleBlankImageAndControl()
	{
		IConsoleTab tab = new WHS_Console_Startup(640, 480, new NoServices());

		Assert.Equal("DNS Updater", tab.TabText);
		Assert.Equal(new Size(24, 24), tab.TabImage.Size);
		// Alpha 0 at the centre pixel (12, 12) of the 24x24 image is what makes it blank.
		Assert.Equal(0, tab.TabImage.GetPixel(12, 12).A);
		Assert.IsType<WHS_Console_UI>(tab.TabControl);
		Assert.Equal(new Size(640, 480), tab.TabControl.Size);
	}

	[Fact]
	public void WithTheServiceRunningTheTabListsItsAccounts()
	{
		// The service is stopped in finally, or port 51000 would stay busy for the cases that
		// assert it is free.
		ServiceRun.StartService(true);
		try
		{
			// The accounts list is the ListView whose second column is headed Provider; the names
			// come out in the list's item order.
			string[] names = ShownTab(c => c.Controls.OfType<ListView>().First(l => l.Columns[1].Text == "Provider")
				.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
			Assert.Equal(new[] { "DynDNS", "DNS-O-Matic", "No-IP", "ZoneEdit", "OpenDNS", "TZO.COM" }, names);
		}
		finally
		{
			ServiceRun.Stop();
		}
	}

	[Fact]
	public void WithTheServiceStoppedTheTabShowsTheMessage()
	{
		// The endpoint is the service's fixed one: with a service running there, this case can't be made.
		Assert.True(ServicePortIsFree(), "port 51000 is busy");

		Assert.Contains("The DNS Updater service can't be reached.", VisibleLabelsOfShownTab());
	}

	[Fact]
	public void WhenTheEndpointDropsTheConnectionTheTabShowsTheMessage()
	{
		Assert.True(ServicePortIsFree(), "port 51000 is busy");

		// Something listens on the port but closes every connection without answering.
		TcpListener listener = new TcpListener(IPAddress.Loopback, ServicePort);
		listener.Start();
		// Unlike the stopped case, here the connection is accepted and then closed unanswered. The
		// thread is a background one, so it can't hold the test process open once Stop ends the
		// accepting.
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
