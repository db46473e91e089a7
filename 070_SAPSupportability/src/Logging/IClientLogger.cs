using System;

namespace SAP.Supportability.Logging
{
    /// <summary>
    /// Defines the client logger interface for applications.
    /// </summary>
    public interface IClientLogger
    {
        /// <summary>
        /// Logs the message.
        /// </summary>
        /// <param name="level">Log level.</param>
        /// <param name="message">Message to be logged.</param>
        /// <remarks>In the log entry, the Application property is set using the ShortenTypeName 
        /// method on the following platforms: 
        ///    .NET Framework Desktop Applications, Universal Windows, and Windows Phone Silverlight. </remarks>
        void Log(ClientLogLevel level, string message);

        /// <summary>
        /// Logs the message using an instance of ClientLogEntry.
        /// </summary>
        /// <param name="logEntry">Log entry object.</param>
        /// <remarks>In the log entry, the Application property is set using the ShortenTypeName
        /// method on the following platforms: 
        ///    .NET Framework Desktop Applications, Universal Windows, and Windows Phone Silverlight. </remarks>
        void Log(IClientLogEntry logEntry);

        /// <summary>
        /// Logs the message with the Fatal log level.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        void LogFatal(string message);

        /// <summary>
        /// Logs the message with the Error log level.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        void LogError(string message);

        /// <summary>
        /// Logs the message with the Warning log level.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        void LogWarning(string message);

        /// <summary>
        /// Logs the message with the Debug log level.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        void LogDebug(string message);

        /// <summary>
        /// Logs the message with the Info log level.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        void LogInfo(string message);

        /// <summary>
        /// Determines whether a specified log destination is enabled.
        /// </summary>
        /// <param name="logDestination">Specify the log destination.</param>
        /// <returns>Returns true if the specified log destination is enabled. Returns false
        /// otherwise.</returns>
        /// <remarks>If the log destination is both set at the global level (through <see cref="SAP.Supportability.Logging.IClientLogManager.SetLogDestination(SAP.Supportability.Logging.ClientLogDestinations)"/>)
        /// as well as on a per logger basis (through <see cref="SAP.Supportability.Logging.IClientLogManager.SetLogDestination(SAP.Supportability.Logging.ClientLogDestinations,System.String)"/>), both settings are ORed to produce the final
        /// log destination to be used.</remarks>
        bool IsDestinationEnabled(ClientLogDestinations logDestination);

        /// <summary>
        /// Gets the log level in effect for this logger.
        /// </summary>
        /// <remarks>If the log level is both set at the global level (through <see cref="SAP.Supportability.Logging.IClientLogManager.SetLogLevel(SAP.Supportability.Logging.ClientLogLevel)"/>)
        /// as well as on a per logger basis (through <see cref="SAP.Supportability.Logging.IClientLogManager.SetLogLevel(SAP.Supportability.Logging.ClientLogLevel,System.String)"/>), the lower setting will override the higher
        /// setting for this logger. For example, if the log level is set to Warning globally while a subsequent
        /// call is made to set the log level to Fatal for this logger, the Warning for this logger will be ignored and only the Fatal level is considered.
        /// This provides the ability to globally raise the log level higher but override it for specific loggers if ncessary.</remarks>
        ClientLogLevel LogLevel { get; }
    }
}
