using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using Xunit;

public class StarterTests
{
    const string Service = "TA_DnsUpdaterService";

    // A second launch while the service runs must show nothing. Run without a display: any MessageBox
    // would then fail and end the starter with a non-zero exit code.
    [Fact]
    public void SecondRunWhileServiceRunsShowsNothing()
    {
        string lockFile = "/tmp/" + Service + ".lock";
        bool ours = new ServiceController(Service).Status != ServiceControllerStatus.Running;
        if (ours)
            File.WriteAllText(lockFile, Process.GetCurrentProcess().Id + "\n");
        try
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DUServiceStarter.exe") + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            psi.EnvironmentVariables.Remove("DISPLAY");
            using (var p = Process.Start(psi))
            {
                string err = p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                Assert.True(p.ExitCode == 0, err);
            }
        }
        finally
        {
            if (ours)
                File.Delete(lockFile);
        }
    }

    // The starter shows the exception's message after its own text: it must give the reason.
    [Fact]
    public void StartOfMissingExeThrowsWithTheReason()
    {
        string table = Path.GetTempFileName();
        string exe = Path.Combine(Path.GetTempPath(), "no-such-dir", "NorreTix.DnsUpdaterService.exe");
        File.WriteAllText(table, Service + " = " + exe + "\n");
        string old = Environment.GetEnvironmentVariable("DU_SERVICE_TABLE");
        Environment.SetEnvironmentVariable("DU_SERVICE_TABLE", table);
        try
        {
            var ex = Assert.Throws<InvalidOperationException>(() => new ServiceController(Service).Start());
            Assert.Contains(exe, ex.Message);
        }
        finally
        {
            Environment.SetEnvironmentVariable("DU_SERVICE_TABLE", old);
            File.Delete(table);
        }
    }
}
