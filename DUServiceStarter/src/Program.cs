using System;
using System.ServiceProcess;
using System.Windows.Forms;
using DUServiceStarter.Properties;


namespace DUServiceStarter
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Start the DnsUpdater Windows service.
                var sc = new ServiceController("TA_DnsUpdaterService");
                // Status is read once here; if the service is already Running nothing is started
                // and no message box appears, so a repeat launch stays silent.
                if (sc.Status != ServiceControllerStatus.Running)
                {
                    sc.Start();
                    // A service that is not Running within 30 seconds ends the wait with a
                    // TimeoutException, shown as the error below.
                    sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));

                    // Display success message after the service has been started.
                    MessageBox.Show(null, Resources.msgWin32ServiceStarted, Resources.msgBoxTitle, 
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Resource text first, then the exception message on a new line.
                var msg = Resources.errStartingWin32Service + "\n" + ex.Message;
                MessageBox.Show(null, msg, Resources.msgBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
