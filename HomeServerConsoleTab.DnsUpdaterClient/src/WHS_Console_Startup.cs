using System.Drawing;
using System.Windows.Forms;
using Microsoft.HomeServer.Extensibility;
using System;
using HomeServerConsoleTab.DnsUpdaterClient.Properties;
using Microsoft.HomeServer.SDK.Interop.v1;

namespace HomeServerConsoleTab.DnsUpdaterClient
{
    /// <summary>
    /// WHS Console
    /// </summary>
    public class WHS_Console_Startup : IConsoleTab
    {
        /// <summary>
        /// Console services
        /// </summary>
        private IConsoleServices services;

        /// <summary>
        /// Console UI
        /// </summary>
        private WHS_Console_UI consoleUI;

        /// <summary>
        /// WHS Info
        /// </summary>
        private WHSInfoClass m_whsInfo;

        /// <summary>
        /// WHS Console 
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="consoleServices"></param>
        public WHS_Console_Startup(int width, int height, IConsoleServices consoleServices)
        {
            // The control is created once here and handed out by TabControl. The console keeps the
            // same instance for the life of the tab.
            consoleUI = new WHS_Console_UI();
            // The tab's size comes from the width and height given by the console.
            consoleUI.Size = new Size(width, height);
            this.services = consoleServices;
            m_whsInfo = new WHSInfoClass();
        }

        #region IConsoleTab Members

        /// <summary>
        /// Gets the help
        /// </summary>
        /// <returns></returns>
        public bool GetHelp()
        {
            return true;
        }

        /// <summary>
        /// Gets the GUID
        /// </summary>
        public Guid SettingsGuid
        {
            // Guid.Empty supplies no settings identifier for this tab.
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Gets the tab control
        /// </summary>
        public Control TabControl
        {
            get { return consoleUI; }
        }

        /// <summary>
        /// Gets the tab image
        /// </summary>
        public Bitmap TabImage
        {
            // The title and icon come from the assembly resources. They can be changed there
            // without touching this class.
            get { return Resources.TransparentPng24x24; }
        }

        /// <summary>
        /// Gets the tab text
        /// </summary>
        public string TabText
        {
            get { return Resources.ConsoleTabTitle; }
        }

        #endregion
    }
}
