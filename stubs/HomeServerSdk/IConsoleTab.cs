// Stand-in for the Home Server SDK's console tab interface, which can't be had here.
// Only the members the tab class WHS_Console_Startup implements: GetHelp, SettingsGuid, TabControl,
// TabImage and TabText. The console reads the tab's title, image and control through it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.HomeServer.Extensibility
{
    public interface IConsoleTab
    {
        bool GetHelp();
        Guid SettingsGuid { get; }
        Control TabControl { get; }
        Bitmap TabImage { get; }
        string TabText { get; }
    }
}
