/*
 * Holds the state of one service tool: its launch path, installer and icon URLs, version and
 * flags. ServiceToolPaths creates and fills these objects, and PatchCanBeApplied combines two of
 * the flags.
 */
using System.Diagnostics;

namespace DSMUtilities.ServiceTool
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ServiceToolPath
    {
        /// <summary>
        /// Defaults are empty strings and false flags, except IsStandalone, which starts as true.
        /// </summary>
        public ServiceToolPath()
        {
            LaunchPath = "";
            InstallationURL = "";
            Enabled = false;
            Setup = false;
            SoftwareVersion = "";
            IconURL = "";
            SettingsMode = false;
            Updates = false;
            ToolManager = false;
            IsStandalone = true;
        }

        public bool Enabled { get; set; }
        public string IconURL { get; set; }
        public string InstallationURL { get; set; }        
        public bool IsStandalone { get; set; }
        public string LaunchPath { get; set; }
        public ServiceTools Name { get; set; }
        /// <summary>
        /// True only when the tool is installed (Setup) and has patches available (Updates); if
        /// either flag is false, no patch is offered.
        /// </summary>
        public bool PatchCanBeApplied
        {
            get { return Setup && Updates; }
        }
        public bool SettingsMode { get; set; }
        public bool Setup { get; set; }
        public string SoftwareVersion { get; set; }
        public bool ToolManager { get; set; }
        public bool Updates { get; set; }
        /// <summary>
        /// Used only by the DebuggerDisplay attribute to show a one-line summary in the debugger.
        /// </summary>
        private string DebuggerDisplay => $"Name: {Name}; Enabled: {Enabled}; SoftwareVersion: {SoftwareVersion}";
    }
}
