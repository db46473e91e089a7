/*
 * Filters log messages by level, appends the caller's function, line and file, and sends each
 * entry to a console event source, a file writer, or both, depending on destination flags. The
 * threshold lives in logLevel, and SetTracing keeps the old threshold in previousLogLevel so it
 * can be restored later. The Destination setter enables or disables the console listener that the
 * constructor created. Stored entries are read back from a folder named after the logger id.
 * Dispose releases the listener and marks the instance disposed, after which members that call
 * CheckIfDisposed throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SAP.Supportability.Logging
{
    /// <summary>
    /// Default client logger
    /// </summary>
    public sealed class ClientLogger : IClientLogger, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Created and enabled in the constructor, switched on or off by the Destination setter,
        /// and disposed and set to null in Dispose.
        /// </summary>
        private ConsoleLoggingEventListener consoleEventListener;

        /// <summary>
        /// Set only by Dispose(bool). Once it is true, CheckIfDisposed throws at the start of most
        /// members.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Also used as the folder name when entries are loaded, and passed as a tag with each
        /// console event.
        /// </summary>
        private string loggerId = "";

        private string rootContextId = "";

        /// <summary>
        /// Written by SetTracing(true) and restored by SetTracing(false). Two calls to
        /// SetTracing(true) in a row store Debug here, so a later SetTracing(false) keeps Debug.
        /// </summary>
        private ClientLogLevel previousLogLevel = ClientLogLevel.Error;

        /// <summary>
        /// Threshold checked in Log(level, message): a level passes when its enum value is not
        /// greater than this one.
        /// </summary>
        private ClientLogLevel logLevel = ClientLogLevel.Error;

        /// <summary>
        /// Flags value tested with HasFlag. The default is FileSystem only, although the
        /// constructor enables the console listener anyway.
        /// </summary>
        private ClientLogDestinations destination = ClientLogDestinations.FileSystem;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientLogger"/> class.
        /// </summary>
        /// <param name="loggerId">The logger identifier.</param>
        public ClientLogger(string loggerId)
        {
            this.loggerId = loggerId;

            // init Console Listener
            this.consoleEventListener = new ConsoleLoggingEventListener(loggerId);
            // LogAlways lets the listener receive events of every level from the source.
            this.consoleEventListener.EnableEvents(ConsoleLoggingEventSource.Log, System.Diagnostics.Tracing.EventLevel.LogAlways);
        }

        #endregion

        #region IClientLogger members

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="level">The log level.</param>
        /// <param name="message">The message.</param>
        public void Log(ClientLogLevel level, string message)
        {
            this.CheckIfDisposed();

            // Level filtering happens only here. Entries passed straight to Log(IClientLogEntry)
            // are routed whatever the current threshold.
            if (level <= this.logLevel)
            {
                // Frame 1 is the method that called this one, for example LogError. Passing true
                // asks for file and line data, which is only available when symbols are present.
                var callMethodFrame = new System.Diagnostics.StackFrame(1, true);

                // if this is called from an extension method then take one step up the hierarchy for context
                if (callMethodFrame.GetMethod().Module.Name == "SAP.Supportability.dll")
                {
                    // Skips a wrapper in this assembly, such as LogError, so the reported caller
                    // is the user's code that invoked it.
                    callMethodFrame = new System.Diagnostics.StackFrame(2, true);
                }

                var path = callMethodFrame.GetFileName();
                // GetFileName returns null when no symbols are available, so a placeholder is used
                // instead.
                var fileName = path ?? "n/a ";
                var functionName = callMethodFrame.GetMethod().ToString();
                var lineNumber = callMethodFrame.GetFileLineNumber();
                string moreInfo = "Function: " + functionName + " Line: " + (lineNumber != 0 ? lineNumber.ToString() : "n/a") + " File: " + fileName;

                message = message + " | " + moreInfo;

                // SourceName carries the caller details separately from the message. CorrelationId
                // comes from SmpCorrelationId, which stays null unless set internally.
                var logEntry = new ClientLogEntry(
                    severity: level,
                    message: message)
                {
                    LoggerId = this.loggerId,
                    CorrelationId = this.SmpCorrelationId,
                    SourceName = "Function: " + functionName + " Line: " + (lineNumber != 0 ? lineNumber.ToString() : "n/a") + "File: " + fileName
                };

                // Hands the finished entry to the overload that routes it to destinations.
                this.Log(logEntry);
            }
        }

        /// <summary>
        /// Logs the specified log entry.
        /// </summary>
        /// <param name="logEntry">The log entry.</param>
        public void Log(IClientLogEntry logEntry)
        {
            this.CheckIfDisposed();

            // Each case sends the entry to the console through the event source method that
            // matches its severity, then to the file writer. A severity outside these five cases
            // is not written anywhere.
            switch (logEntry.Severity)
            {
                case ClientLogLevel.Fatal:
                    if (this.IsDestinationEnabled(ClientLogDestinations.Console))
                    {
                        ConsoleLoggingEventSource.Log.Critical(GetConsoleEntry(logEntry), this.loggerId);
                    }

                    if (this.IsDestinationEnabled(ClientLogDestinations.FileSystem))
                    {
                        // The file writer is static and is called with the entry alone, so the
                        // file target does not depend on this instance's state.
                        ClientLogEntryFileWriter.WriteEntry(logEntry);
                    }

                    break;

                case ClientLogLevel.Error:
                    if (this.IsDestinationEnabled(ClientLogDestinations.Console))
                    {
                        ConsoleLoggingEventSource.Log.Error(GetConsoleEntry(logEntry), this.loggerId);
                    }

                    if (this.IsDestinationEnabled(ClientLogDestinations.FileSystem))
                    {
                        ClientLogEntryFileWriter.WriteEntry(logEntry);
                    }

                    break;

                case ClientLogLevel.Warning:
                    if (this.IsDestinationEnabled(ClientLogDestinations.Console))
                    {
                        ConsoleLoggingEventSource.Log.Warn(GetConsoleEntry(logEntry), this.loggerId);
                    }

                    if (this.IsDestinationEnabled(ClientLogDestinations.FileSystem))
                    {
                        ClientLogEntryFileWriter.WriteEntry(logEntry);
                    }

                    break;

                case ClientLogLevel.Info:
                    if (this.IsDestinationEnabled(ClientLogDestinations.Console))
                    {
                        ConsoleLoggingEventSource.Log.Info(GetConsoleEntry(logEntry), this.loggerId);
                    }

                    if (this.IsDestinationEnabled(ClientLogDestinations.FileSystem))
                    {
                        ClientLogEntryFileWriter.WriteEntry(logEntry);
                    }

                    break;

                case ClientLogLevel.Debug:
                    if (this.IsDestinationEnabled(ClientLogDestinations.Console))
                    {
                        ConsoleLoggingEventSource.Log.Debug(GetConsoleEntry(logEntry), this.loggerId);
                    }

                    if (this.IsDestinationEnabled(ClientLogDestinations.FileSystem))
                    {
                        ClientLogEntryFileWriter.WriteEntry(logEntry);
                    }

                    break;
            }
        }

        /// <summary>
        /// Logs the fatal.
        /// </summary>
        /// <param name="message">The message.</param>
        public void LogFatal(string message)
        {
            // Log checks disposal again. The check here only makes the exception come from this
            // entry point.
            this.CheckIfDisposed();

            this.Log(ClientLogLevel.Fatal, message);
        }

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="message">The message.</param>
        public void LogError(string message)
        {
            this.CheckIfDisposed();

            this.Log(ClientLogLevel.Error, message);
        }

        /// <summary>
        /// Logs the warning.
        /// </summary>
        /// <param name="message">The message.</param>
        public void LogWarning(string message)
        {
            this.CheckIfDisposed();

            this.Log(ClientLogLevel.Warning, message);
        }

        /// <summary>
        /// Logs the debug.
        /// </summary>
        /// <param name="message">The message.</param>
        public void LogDebug(string message)
        {
            this.CheckIfDisposed();

            this.Log(ClientLogLevel.Debug, message);
        }

        /// <summary>
        /// Logs the information.
        /// </summary>
        /// <param name="message">The message.</param>
        public void LogInfo(string message)
        {
            this.CheckIfDisposed();

            this.Log(ClientLogLevel.Info, message);
        }

        /// <summary>
        /// Sets the root context identifier.
        /// </summary>
        /// <param name="rootContextId">The root context identifier.</param>
        public void SetRootContextId(string rootContextId)
        {
            this.CheckIfDisposed();

            this.rootContextId = rootContextId;
        }

        /// <summary>
        /// Sets the tracing.
        /// </summary>
        /// <param name="isTracing">if set to <c>true</c> [is tracing].</param>
        public void SetTracing(bool isTracing)
        {
            this.CheckIfDisposed();

            if (isTracing)
            {
                // Saves the current threshold before forcing Debug, so that SetTracing(false) can
                // return to it.
                this.previousLogLevel = this.logLevel;
                this.logLevel = ClientLogLevel.Debug;
            }
            else
            {
                this.logLevel = this.previousLogLevel;
            }
        }

        /// <summary>
        /// Gets the log entries asynchronous.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <returns>Task that represent asynchronous operation</returns>
        public Task<IReadOnlyList<IClientLogEntry>> GetLogEntriesAsync(ClientLogLevel logLevel)
        {
            this.CheckIfDisposed();

            // The non-async wrapper throws ObjectDisposedException at call time, rather than
            // storing it in the returned task.
            return this.InernalGetLogEntriesAsync(logLevel);
        }

        private async Task<IReadOnlyList<IClientLogEntry>> InernalGetLogEntriesAsync(ClientLogLevel logLevel)
        {
            // Reads entries from the folder named after loggerId, filtered by the given minimum
            // level.
            return await ClientLogEntryFileWriter.LoadEntriesAsync(
                loggingFolderName: this.loggerId,
                minimumLogLevel: logLevel);
        }

        /// <summary>
        /// Determines whether logging to this destination is enabled
        /// </summary>
        /// <param name="logDestination">destination type</param>
        /// <returns>true if logging to the destination is enabled</returns>
        public bool IsDestinationEnabled(ClientLogDestinations logDestination)
        {
            this.CheckIfDisposed();

            // HasFlag is true only when every bit of the argument is set, so a combined argument
            // requires all of its destinations.
            return this.destination.HasFlag(logDestination);
        }

        #endregion

        #region Other Interface Members

        /// <summary>
        /// Gets the log level.
        /// </summary>
        /// <value>
        /// The log level.
        /// </value>
        public ClientLogLevel LogLevel
        {
            get
            {
                this.CheckIfDisposed();

                return this.logLevel;
            }
            internal set
            {
                // Unlike SetTracing, this internal setter does not check disposal and does not
                // update previousLogLevel.
                this.logLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the log destination.
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        public ClientLogDestinations Destination
        {
            get
            {
                this.CheckIfDisposed();

                return this.destination;
            }
            set
            {
                this.CheckIfDisposed();

                var dest = value;

                // FileSystem disables the listener first and Console re-enables it. So
                // FileSystem|Console leaves it enabled, FileSystem alone disables it, Console
                // alone enables it, and a value with neither flag leaves it unchanged.
                if (dest.HasFlag(ClientLogDestinations.FileSystem))
                {
                    this.consoleEventListener.DisableEvents(ConsoleLoggingEventSource.Log);
                }

                if (dest.HasFlag(ClientLogDestinations.Console))
                {
                    this.consoleEventListener.EnableEvents(ConsoleLoggingEventSource.Log, System.Diagnostics.Tracing.EventLevel.LogAlways);
                }

                this.destination = value;
            }
        }

        /// <summary>
        /// Copied into each entry built by Log(level, message). It stays null until internal code
        /// assigns it.
        /// </summary>
        internal string SmpCorrelationId { get; set; } = null;

        #endregion

        #region Private Methods

        /// <summary>
        /// Fields are logger id, entry time, severity and message, separated by tabs and pipes. For
        /// example, [app] followed by two tabs, then the time, Error and the message.
        /// </summary>
        private static string logFormat = "[{0}]\t\t {1} | {2} | {3}";
        private string GetConsoleEntry(IClientLogEntry entry)
        {
            return String.Format(logFormat, this.loggerId, entry.EntryDateTime, entry.Severity, entry.Message);
        }

        private void CheckIfDisposed()
        {
            // Used as the guard in public members, so a disposed logger fails fast instead of
            // using a released listener.
            if (this.disposed)
            {
                throw new ObjectDisposedException("ClientLogger");
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs objects dispose - once finished using an instanse it should be called.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            // No finalizer is declared in this class, so this mainly stops derived finalization
            // work, and the class is sealed.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected/Private member functions

        /// <summary>
        /// Performs dispose.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        private void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless. The second call returns before touching the
            // listener, which is already null.
            if (this.disposed)
            {
                return; // Already disposed
            }

            if (disposing)
            {
                // Dispose managed unmanaged resources               
                this.consoleEventListener.Dispose();
                // Cleared so the released listener cannot be reached again. Later calls are
                // stopped by the disposed flag.
                this.consoleEventListener = null;
            }

            // Set even when disposing is false, so the instance is treated as disposed in both
            // paths.
            this.disposed = true;
        }

        #endregion
    }
}
