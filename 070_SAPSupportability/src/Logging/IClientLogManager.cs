using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SAP.Supportability.Logging
{
    /// <summary>
    /// Defines client log manager functions.
    /// </summary>
    public interface IClientLogManager
    {
        /// <summary>
        /// Gets the logger identified by the specified case-sensitive logger Id.
        /// </summary>
        /// <param name="loggerId">Logger Id is a case-sensitive string specifying the ID of the logger for collecting the log entries.
        /// Infrastructure logger Id begins with the "_" character; a typical infrastructure logger Id string is "_rsaux_web".
        /// Names of supportability data client logger starts with the prefix "_s". For example, logs entries collected
        /// by the supportability client agent are tagged with the logger Id of "_sclient".</param>
        /// <returns>Returns the logger instance. If the logger corresponding to the logger Id doesn't
        /// exist (either because the logger Id is invalid or the logger has not been instantiated yet), null is
        /// returned.</returns>
        IClientLogger GetLogger(string loggerId);

        /// <summary>
        /// Sets log level on the global level, affecting all loggers.
        /// </summary>
        /// <param name="logLevel">Log level.</param>
        void SetLogLevel(ClientLogLevel logLevel);

        /// <summary>
        /// Sets log level for the logger identified by the specified logger Id.
        /// </summary>
        /// <param name="logLevel">Log level.</param>
        /// <param name="loggerId">Logger Id is a case-sensitive string specifying the ID of the logger for collecting the log entries.
        /// Infrastructure logger ID begins with the "_" character; a typical infrastructure logger id string is "_rsaux_web".
        /// Names of supportability data client logger starts with the prefix "_s". For example, logs entries collected
        /// by the supportability client agent are tagged with the logger id of "_sclient".</param>
        /// <exception cref="System.ArgumentException">Thrown when the specified logger Id is not found.</exception>
        void SetLogLevel(ClientLogLevel logLevel, string loggerId);

        /// <summary>
        /// Sets the global log destinations.
        /// </summary>
        /// <param name="destinationMask">Specify one or more log destinations by combining the flags using the OR operator. WCF clients
        /// should not use the Console destination since they are considered GUI applications.</param>
        void SetLogDestination(ClientLogDestinations destinationMask);

        /// <summary>
        /// Sets log destination for the loggers identified by the specified case-sensitive logger Id.
        /// </summary>
        /// <param name="destinationMask">Specify one or more log destinations by combining the flags using the OR operator.</param>
        /// <param name="loggerId">Logger Id is a case-sensitive string specifying the ID of the logger for collecting the log entries.
        /// Infrastructure logger ID begins with the "_" character; a typical infrastructure logger id string is "_rsaux_web".
        /// Names of supportability data client logger starts with the prefix "_s". For example, logs entries collected
        /// by the supportability client agent are tagged with the logger id of "_sclient".</param>
        /// <exception cref="System.ArgumentException">Thrown when the specified logger Id is not found.</exception>
        void SetLogDestination(ClientLogDestinations destinationMask, string loggerId);

        /// <summary>
        /// Gets log entries filtered by the specified log level.
        /// </summary>
        /// <param name="logLevel">Log level specified</param>
        /// <returns>An asynchronous operation that returns a collection of the matched log entries.</returns>
        Task<IEnumerable<IClientLogEntry>> GetLogEntriesAsync(ClientLogLevel logLevel);

        /// <summary>
        /// Gets log entries for the logger identifier by the specified logger Id that matches the
        /// specified log level.
        /// </summary>
        /// <param name="loggerId">Logger Id is a case-sensitive string specifying the ID of the logger for collecting the log entries.
        /// Infrastructure logger ID begins with the "_" character; a typical infrastructure logger id string is "_rsaux_web".
        /// Names of supportability data client logger starts with the prefix "_s". For example, logs entries collected
        /// by the supportability client agent are tagged with the logger id of "_sclient".</param>
        /// <param name="logLevel">Log level specified.</param>
        /// <returns>An asynchronous operation that returns a collection of the matched log entries.</returns>
        Task<IEnumerable<IClientLogEntry>> GetLogEntriesForLoggerAsync(string loggerId, ClientLogLevel logLevel);

        /// <summary>
        /// Asynchronously uploads collected client logs to the supportability server.
        /// </summary>
        /// <param name="uploader">Uploader object.</param>
        Task UploadClientLogsAsync(IUploader uploader);

        /// <summary>
        /// Gets raw log data for log entries stored in the memory cache and in the log file.
        /// </summary>
        /// <returns>Raw log data in the form of a collection of strings</returns>
        Task<IEnumerable<string>> GetRawLogDataAsync();

        /// <summary>
        /// Sets the root context id assigned to the log entry
        /// </summary>
        /// <param name="id">Root context id in the string form.</param>
        void SetRootContextId(string id);

        /// <summary>
        /// Asynchronously wipes out log entries stored in the memory cache and clears the log files.
        /// </summary>
        Task WipeClientLogsAsync();
    }
}
