using System;

namespace SAP.Supportability.Logging
{
    /// <summary>
    /// Defines a log entry.
    /// </summary>
    public interface IClientLogEntry
    {
        /// <summary>
        /// Returns log entry datetime. This is the LLT timestamp of log entry.
        /// </summary>
        DateTimeOffset EntryDateTime { get; }

        /// <summary>
        /// Returns Logger time zone. Producer time zone.
        /// </summary>
        TimeSpan TimeZone { get; }

        /// <summary>
        /// Returns Log severity
        /// </summary>
        ClientLogLevel Severity { get; }

        /// <summary>
        /// Gets or sets source name.
        /// </summary>
        string SourceName { get; set; }

        /// <summary>
        /// Gets or sets message code.
        /// </summary>
        int MessageCode { get; set; }

        /// <summary>
        /// Gets or sets Device Cloud component.
        /// </summary>
        string DCComponent { get; set; }

        /// <summary>
        /// Gets message guid.
        /// </summary>
        Guid? Guid { get; }

        /// <summary>
        /// Gets or sets object used to correlate log entries from different components into one operation.
        /// </summary>
        string CorrelationId { get; set; }

        /// <summary>
        /// Gets or sets application type name (home application). 
        /// This is the multi-container application name, typically app.hcp. 
        /// </summary>
        string Application { get; set; }

        /// <summary>
        /// Gets or sets container from which the log entry is originated.
        /// This is the overall application name, typically app.hcp.component.
        /// </summary>
        string Location { get; set; }

        /// <summary>
        /// Gets or sets originating thread user name.
        /// </summary>
        string User { get; set; }

        /// <summary>
        /// Gets or sets root context id of a given application.
        /// This is typically for on-premise bound application.
        /// </summary>
        Guid? RootContextId { get; set; }

        /// <summary>
        /// Gets or sets the transaction id.
        /// This is typically for on-premise bound application.
        /// </summary>
        Guid? TransactionId { get; set; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        string Message { get; }
    }
}
