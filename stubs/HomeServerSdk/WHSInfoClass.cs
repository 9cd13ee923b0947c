// Stand-in for the Home Server SDK's server information class, which can't be had here.
// The tab only creates one with the parameterless constructor and calls none of its members.
namespace Microsoft.HomeServer.SDK.Interop.v1
{
    public class WHSInfoClass
    {
    }
}
