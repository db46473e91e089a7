using VALTEMEX.Core;
using System.IO;

namespace DSMUtilities.Config
{
    /// <summary>
    /// The UtilitiesLoggerConfiguration
    /// </summary>
    public class UtilitiesLoggerConfiguration : ILoggerConfiguration
    {
        /// <summary>
        /// Gets the logging file path.
        /// </summary>
        /// <returns>
        /// The log file path, Logs\error.log under the local data root path.
        /// </returns>
        public string File
        {
            get
            {
                // The Logs folder sits under the local data root, which is assumed to be set
                // before the path is first read.
                string logsPath = Path.Combine(StaticUtilities.LocalDataRootPath, "Logs");
                return Path.Combine(logsPath, "error.log");
            }
        }

        /// <summary>
        /// Gets the level.
        /// </summary>
        /// <value>
        /// The level with which to log.
        /// </value>
        public string Level { get { return "ERROR"; } }

        /// <summary>
        /// Gets the size of the file in kilobytes.
        /// </summary>
        /// <value>
        /// The size of the file.
        /// </value>
        public int FileSizeKb { get { return 1000; } }
    }
}
