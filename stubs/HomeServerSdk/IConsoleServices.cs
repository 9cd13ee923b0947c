// Stand-in for the Home Server SDK's console services interface, which can't be had here.
// The console hands one to each tab it creates; the tab only keeps it and calls none of its members.
namespace Microsoft.HomeServer.Extensibility
{
    public interface IConsoleServices
    {
    }
}
