/*
 * A Windows Forms tab control that lists the local updater service's accounts and their hosts,
 * read over .NET remoting. On load, LoadAccounts gets a proxy from GetService. For every account
 * id it adds one row of name, provider, enabled flag and last check values, then one host row per
 * HostInfo in the second list. GetService registers a TCP channel once and keeps it in a static
 * field. If the service can't be reached, both lists are hidden and a centred message is shown
 * instead.
 */
#region
using System;
using System.Drawing;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using HomeServerConsoleTab.DnsUpdaterClient.Properties;
using NorreTix.DnsUpdaterShared;
#endregion

namespace HomeServerConsoleTab.DnsUpdaterClient
{
    /// <summary>
    /// The tab's control: the updater service's accounts and their hosts
    /// </summary>
    public class WHS_Console_UI : UserControl
    {
        /// <summary>
        /// The service's control interface at its default endpoint
        /// </summary>
        private const string SERVICE_URL = "tcp://localhost:51000/NorreTix.DnsUpdaterService.rem";

        /// <summary>
        /// Client channel, registered once per process
        /// </summary>
        private static IChannel s_channel;

        private GradientPanel headerPanel;
        private Label titleLabel;
        private ListView accountsList;
        private ListView hostsList;
        /// <summary>
        /// Hidden until LoadAccounts fails; it docks in the same space as hostsList.
        /// </summary>
        private Label messageLabel;

        /// <summary>
        /// Console UI
        /// </summary>
        public WHS_Console_UI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Column order in each list must match the order LoadAccounts adds sub-items. For accounts
        /// that is name, provider, enabled, last IP, last checked.
        /// </summary>
        private void InitializeComponent()
        {
            headerPanel = new GradientPanel();
            titleLabel = new Label();
            accountsList = new ListView();
            hostsList = new ListView();
            messageLabel = new Label();

            titleLabel.AutoSize = true;
            titleLabel.BackColor = Color.Transparent;
            titleLabel.Font = new Font(Font.FontFamily, 14F, FontStyle.Bold);
            titleLabel.ForeColor = Color.White;
            titleLabel.Location = new Point(12, 10);
            titleLabel.Text = Resources.ConsoleTabTitle;

            headerPanel.BackColor = Color.SteelBlue;
            headerPanel.GradientColor = Color.White;
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Height = 44;
            headerPanel.Controls.Add(titleLabel);

            accountsList.View = View.Details;
            accountsList.FullRowSelect = true;
            accountsList.Dock = DockStyle.Top;
            accountsList.Height = 160;
            accountsList.Columns.Add("Account", 140);
            accountsList.Columns.Add("Provider", 120);
            accountsList.Columns.Add("Enabled", 60);
            accountsList.Columns.Add("Last checked IP", 110);
            accountsList.Columns.Add("Last checked", 140);

            hostsList.View = View.Details;
            hostsList.FullRowSelect = true;
            hostsList.Dock = DockStyle.Fill;
            hostsList.Columns.Add("Account", 140);
            hostsList.Columns.Add("Host", 160);
            hostsList.Columns.Add("Last result", 110);
            hostsList.Columns.Add("Message", 300);

            messageLabel.Dock = DockStyle.Fill;
            messageLabel.TextAlign = ContentAlignment.MiddleCenter;
            messageLabel.Text = "The DNS Updater service can't be reached.";
            messageLabel.Visible = false;

            // Fill controls first, so the header and the accounts list dock above them.
            Controls.Add(hostsList);
            Controls.Add(messageLabel);
            Controls.Add(accountsList);
            Controls.Add(headerPanel);
        }

        /// <summary>
        /// Reads the accounts when the tab is first shown
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadAccounts();
        }

        private void LoadAccounts()
        {
            try
            {
                // GetObject only builds a proxy and sends nothing. An unreachable service
                // therefore shows up as an exception from GetAccounts, not here.
                IDnsUpdaterService service = GetService();
                // Each account costs six round trips: five getters plus GetHosts.
                foreach (Guid id in service.GetAccounts())
                {
                    string name = service.GetAccountName(id);
                    ListViewItem item = new ListViewItem(name);
                    item.SubItems.Add(service.GetAccountServiceProviderName(id));
                    item.SubItems.Add(service.GetAccountEnabled(id).ToString());
                    item.SubItems.Add(service.GetLastCheckedIp(id));
                    item.SubItems.Add(service.GetDateTimeLastChecked(id));
                    accountsList.Items.Add(item);

                    foreach (HostInfo host in service.GetHosts(id))
                    {
                        // Host rows start with the account name, so hosts of different accounts
                        // can be told apart in the shared list.
                        ListViewItem hostItem = new ListViewItem(name);
                        hostItem.SubItems.Add(host.Hostname);
                        hostItem.SubItems.Add(host.LastUpdateResult);
                        hostItem.SubItems.Add(host.LastUpdateResultMessage);
                        hostsList.Items.Add(hostItem);
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is RemotingException)
            {
                // The service is stopped or does not answer: the tab says so in place of the lists.
                accountsList.Visible = false;
                // Rows added before the failure stay in both lists but are hidden with them.
                hostsList.Visible = false;
                messageLabel.Visible = true;
            }
        }

        private static IDnsUpdaterService GetService()
        {
            // Registering a second channel with the same name would throw, so the static field
            // limits it to one per process.
            if (s_channel == null)
            {
                // A parameterless TcpChannel opens no listening port, so it works only as a client
                // channel.
                IChannel channel = new TcpChannel();
                // Secured only where the channel offers it, by the same rule as the service's channel.
                ChannelServices.RegisterChannel(channel, channel is ISecurableChannel);
                s_channel = channel;
            }
            // A new proxy is made on each call, always for the fixed localhost URL.
            return (IDnsUpdaterService)Activator.GetObject(typeof(IDnsUpdaterService), SERVICE_URL);
        }
    }
}
