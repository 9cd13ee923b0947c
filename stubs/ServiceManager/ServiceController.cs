// Stand-in for the Windows service manager as seen through System.ServiceProcess.ServiceController,
// which this machine lacks (under Mono ServiceController.Status throws NotImplementedException).
// Only what DUServiceStarter calls: the constructor taking the service name, Status, Start, WaitForStatus
// with a timeout and the TimeoutException it throws.
// The table of services is a plain text file named by the environment variable DU_SERVICE_TABLE, one
// "service name = path of the service's exe" a line. Start runs that exe under mono-service with the lock
// file /tmp/<service name>.lock; Status is Running while the pid written in that lock file is alive.
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public class ServiceController
    {
        readonly string serviceName;

        public ServiceController(string name)
        {
            serviceName = name;
        }

        string LockFile
        {
            get { return "/tmp/" + serviceName + ".lock"; }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                string pid = File.Exists(LockFile) ? File.ReadAllText(LockFile).Trim() : "";
                return pid.Length > 0 && Directory.Exists("/proc/" + pid)
                    ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
        }

        public void Start()
        {
            string exe = ExePath();
            if (!File.Exists(exe))
                throw new InvalidOperationException("Cannot start service " + serviceName + ": the file " + exe + " does not exist.");

            var psi = new ProcessStartInfo("mono-service",
                "\"-l:" + LockFile + "\" \"-d:" + Path.GetDirectoryName(exe) + "\" \"" + exe + "\"");
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // mono-service sends the service to the background and returns at once.
            using (var p = Process.Start(psi))
                p.WaitForExit();
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
            }
        }

        // Looks the service up in the table file named by DU_SERVICE_TABLE.
        string ExePath()
        {
            string table = Environment.GetEnvironmentVariable("DU_SERVICE_TABLE");
            if (string.IsNullOrEmpty(table) || !File.Exists(table))
                throw new InvalidOperationException("Cannot start service " + serviceName + ": the service table '" + table + "' (DU_SERVICE_TABLE) does not exist.");
            foreach (string line in File.ReadAllLines(table))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim() == serviceName)
                    return line.Substring(eq + 1).Trim();
            }
            throw new InvalidOperationException("Cannot start service " + serviceName + ": the service is not in the service table " + table + ".");
        }
    }

    public class TimeoutException : SystemException
    {
        public TimeoutException(string message) : base(message)
        {
        }
    }
}
