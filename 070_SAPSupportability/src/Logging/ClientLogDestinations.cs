using System;

namespace SAP.Supportability.Logging
{
    /// <summary>
    /// Defines log destination (that is, file system, console or both)
    /// </summary>
    [Flags]
    public enum ClientLogDestinations
    {
        /// <summary>
        /// Log entries are appended to log files on the storage system.
        /// </summary>
        FileSystem = 0x02,

        /// <summary>
        /// Log entries are logged to console (stdout).
        /// </summary>
        Console = 0x01
    }
}
