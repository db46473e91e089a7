namespace SAP.Supportability.Logging
{
    /// <summary>
    /// Defines log levels. The levels define the types of events that are collected in the log messages.
    /// </summary>
    public enum ClientLogLevel
    {
        /// <summary>
        /// No events are collected
        /// </summary>
        None = 0,

        /// <summary>
        /// Fatal events cause the application to stop; the application cannot continue to run. Use the Fatal level to record only stop failures.
        /// </summary>
        Fatal = 1,

        /// <summary>
        /// Error events cause some functions in the application to stop, but not the entire application. Use the Error level to record only common unexpected failures.
        /// </summary>
        Error = 2,

        /// <summary>
        /// Warning events indicate that an unusual event occurred in the application, but the events do not stop the application. Use the Warning level to record only unexpected errors; this may hide issues.
        /// </summary>
        Warning = 3,

        /// <summary>
        /// Informational events report the status of normal functioning. Use this level for production. Do not use it for debugging purposes; this level is not detailed enough for debugging.
        /// </summary>
        Info = 4,
 
        /// <summary>
        /// Debug events collect detailed lists of tasks and events to aid in debugging problems.
        /// </summary>
        Debug = 5,

        /// <summary>
        /// All events are collected, including Debug and Verbose events. If you configure logging to use this filter, log files grow quickly. Use this log level only for debugging in a nonproduction environment. Do not use this log level for production.
        /// </summary>
        All = 6
    }
}
