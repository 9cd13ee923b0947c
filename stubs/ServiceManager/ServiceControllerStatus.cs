// Stand-in for System.ServiceProcess.ServiceControllerStatus of the Windows service manager (see ServiceController.cs):
// only the states the stand-in reports.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped,
        Running
    }
}
