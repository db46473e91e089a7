using System;

namespace Printly.Client
{
    /// <summary>
    /// How Printly is run: where it finds the printout definitions and the technician's settings,
    /// and how it logs. Null values are left off the command line.
    /// </summary>
    public class PrintlySettings
    {
        /// <summary>
        /// Working folder of the Printly process; by default the folder of the executable.
        /// </summary>
        public string WorkingFolder { get; set; }

        public string DefinitionsFolder { get; set; }

        public string TechnicianSettingsPath { get; set; }

        public PrintlyTechSettingsSource TechSettingsSource { get; set; }

        public string Dsm2ConnectionString { get; set; }

        public bool DisableLogo { get; set; }

        public bool CreateNoWindow { get; set; }

        public PrintlyLogLevel LogLevel { get; set; } = PrintlyLogLevel.Default;

        public bool Preview { get; set; }

        /// <summary>
        /// Receives each line Printly writes to its output.
        /// </summary>
        public Action<string> OutputWriteAction { get; set; }

        /// <summary>
        /// Receives each line Printly writes to its error output.
        /// </summary>
        public Action<string> ErrorWriteAction { get; set; }
    }

    /// <summary>
    /// Where Printly takes the technician's settings from.
    /// </summary>
    public enum PrintlyTechSettingsSource
    {
        /// <summary>The technician's settings file.</summary>
        File,

        /// <summary>The DSM database.</summary>
        Dsm,
    }

    /// <summary>
    /// How much Printly logs.
    /// </summary>
    public enum PrintlyLogLevel
    {
        Default,
        None,
        Error,
        Warning,
        Info,
        Debug,
        All,
    }
}
