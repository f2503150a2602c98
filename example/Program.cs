/*
 * Starts a WinForms program whose main window, built on FrmMainBase, is an 800 by 600 MDI
 * container with a menu strip. Its settings come from ExampleSettings, four read-only
 * application-scoped values from the config file.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using Talrilia.TalbeVo;

namespace Example
{
    /// <summary>
    /// The settings FrmMainBase reads on Load, from this program's config file.
    /// </summary>
    public class ExampleSettings : ApplicationSettingsBase
    {
        [ApplicationScopedSetting]
        public string ApplicationLogger { get { return (string)this["ApplicationLogger"]; } }

        [ApplicationScopedSetting]
        public bool EnableTraceExceptions { get { return (bool)this["EnableTraceExceptions"]; } }

        [ApplicationScopedSetting]
        public bool EnableTraceLogMessages { get { return (bool)this["EnableTraceLogMessages"]; } }

        [ApplicationScopedSetting]
        public bool EnableTraceNotifications { get { return (bool)this["EnableTraceNotifications"]; } }
    }

    public class FrmMain : FrmMainBase
    {
        public FrmMain()
        {
            MenuStrip menuStrip = new MenuStrip();
            Controls.Add(menuStrip);
            // Setting MainMenuStrip lets WinForms merge the menus of MDI children into this strip.
            MainMenuStrip = menuStrip;
            IsMdiContainer = true;
            ClientSize = new System.Drawing.Size(800, 600);
            Text = "Example";
            // It is set in the constructor, so the settings are in place before Load runs.
            AppSettings = new ExampleSettings();
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(new FrmMain());
        }
    }
}
