using System.Configuration;
using System.IO;
using VALTEMEX.Core;

namespace DSMUtilities
{
    internal class DSMLoggerConfiguration : ILoggerConfiguration
    {
        /// <summary>
        /// Gets the logging file path.
        /// </summary>
        /// <returns>The log file path, Logs\error.log under the local data root path.</returns>
        public string File
        {
            get
            {
                // Same path as the registered Utilities logger configuration, so both write to one
                // error.log.
                string logsPath = Path.Combine(StaticUtilities.LocalDataRootPath, "Logs");
                return Path.Combine(logsPath, "error.log");
            }
        }

        /// <summary>
        /// Gets the level.
        /// </summary>
        /// <value>
        /// The level to log.
        /// </value>
        public string Level
        {
            get
            {
                // A missing LogLevel app setting falls back to ERROR, but an empty value is
                // returned as is rather than replaced.
                return ConfigurationManager.AppSettings["LogLevel"] ?? "ERROR";
            }
        }

        /// <summary>
        /// Gets the file size in kilobytes.
        /// </summary>
        /// <returns>The file size.</returns>
        public int FileSizeKb
        {
            get
            {
                // Fixed cap of 1000 kilobytes, roughly 1 MB per log file; it is not read from
                // configuration.
                return 1000;
            }
        }
    }
}
