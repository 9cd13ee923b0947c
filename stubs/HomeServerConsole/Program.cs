// Stand-in for the Home Server console, the host program of the console tab, which can't be had here.
// It does the console's part and no more: creates the tab WHS_Console_Startup(width, height, services)
// with console services that offer nothing, and shows the tab in a window: TabText as the title,
// TabImage beside it and TabControl filling the rest.
using System;
using System.Drawing;
using System.Windows.Forms;
using HomeServerConsoleTab.DnsUpdaterClient;
using Microsoft.HomeServer.Extensibility;

namespace HomeServerConsole
{
    class ConsoleServices : IConsoleServices
    {
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            IConsoleTab tab = new WHS_Console_Startup(800, 560, new ConsoleServices());

            Form form = new Form();
            form.Text = tab.TabText;
            form.ClientSize = new Size(800, 600);

            Label tabTitle = new Label();
            tabTitle.Text = tab.TabText;
            tabTitle.Image = tab.TabImage;
            tabTitle.ImageAlign = ContentAlignment.MiddleLeft;
            tabTitle.TextAlign = ContentAlignment.MiddleLeft;
            tabTitle.Padding = new Padding(28, 0, 0, 0);
            tabTitle.Dock = DockStyle.Top;
            tabTitle.Height = 40;

            Control control = tab.TabControl;
            control.Dock = DockStyle.Fill;

            form.Controls.Add(control);
            form.Controls.Add(tabTitle);
            Application.Run(form);
        }
    }
}
