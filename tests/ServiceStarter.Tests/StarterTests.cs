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

    // With the service stopped, the starter run on the display starts the real service.
    [Fact]
    public void RunWithTheServiceStoppedStartsTheService()
    {
        ServiceRun.Stop();
        ServiceRun.WriteFreshSettings();
        string table = Path.GetTempFileName();
        File.WriteAllText(table, Service + " = " + Path.Combine(ServiceRun.BuiltServiceDir, "NorreTix.DnsUpdaterService.exe") + "\n");
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DUServiceStarter.exe") + "\"");
        psi.UseShellExecute = false;
        psi.EnvironmentVariables["DU_SERVICE_TABLE"] = table;
        using (var p = Process.Start(psi))
        {
            try
            {
                ServiceRun.WaitUntilItAnswers();
                Assert.True(ServiceRun.Service().AreYouThere());
            }
            finally
            {
                // The starter's message box waits for OK.
                if (!p.HasExited)
                    p.Kill();
                ServiceRun.Stop();
                File.Delete(table);
            }
        }
    }
}
