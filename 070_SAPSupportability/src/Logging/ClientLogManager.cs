/*
 * Keeps one registry of named loggers and pushes manager-wide settings (level, destination mask,
 * correlation id and root context id) into every registered logger. Loggers created later copy the
 * current defaults. Reading entries, raw export, upload and wipe all go through
 * ClientLogEntryFileWriter. An integer flag switched with Interlocked marks a running wipe, and
 * the read and upload paths check it first, returning empty results or nothing with a warning. The
 * same file also holds an EventSource with five leveled events and a listener that compares each
 * event's second payload item with its own id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SAP.Supportability.Logging {
  public sealed class ClientLogManager : IClientLogManager {
    /// <summary>
    /// Logger id under which this class reports its own warnings when an operation is refused
    /// during a wipe.
    /// </summary>
    private const string logId = "com.sap.smp.supportability";
    private enum OperationState {
      WipeNotRunning = 0,
      WipeRunning = 1
    }

    /// <summary>
    /// 0 while no wipe runs and 1 while one does; only the wipe method changes it, through
    /// Interlocked, while the read and upload paths only read it.
    /// </summary>
    int exclusiveOperationRunning = (int)OperationState.WipeNotRunning;
    private const string exclusiveOperationRunningMessage = " operation failed, as currently another exclusive wipe opration is under execution.";

    /// <summary>
    /// Registry keyed by logger id; the public methods that touch it take lock(this), and every
    /// logger made through GetLogger is added here by CreateLogger.
    /// </summary>
    IDictionary<string, ClientLogger> loggers = new Dictionary<string, ClientLogger>();
    /// <summary>
    /// Defaults copied into each logger when GetLogger creates it: Error level and the file system
    /// destination until a setter changes them.
    /// </summary>
    ClientLogLevel defaultLogLevel = ClientLogLevel.Error;
    ClientLogDestinations clientLogDestinationMask = ClientLogDestinations.FileSystem;
    private string rootContextId = "";
    private string smpCorrelationId = "";

    /// <summary>
    /// Each manager starts with a fresh correlation id, which every logger it creates inherits.
    /// </summary>
    public ClientLogManager() {
      smpCorrelationId = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// A repeated id returns the same registered instance, and the defaults are applied only on
    /// creation, so the per-logger setters' overrides persist across calls.
    /// </summary>
    public IClientLogger GetLogger(string loggerId) {
      lock (this) {
        ClientLogger clientLogger = null;
        if (!loggers.TryGetValue(loggerId, out clientLogger)) {
          clientLogger = CreateLogger(loggerId);
          clientLogger.SmpCorrelationId = smpCorrelationId;
          clientLogger.LogLevel = defaultLogLevel;
          clientLogger.Destination = clientLogDestinationMask;
        }
        return clientLogger;
      }
    }

    public void SetLogLevel(ClientLogLevel logLevel) {
      lock (this) {
        foreach (var logger in loggers.Values)
          logger.LogLevel = logLevel;
        defaultLogLevel = logLevel;
        // The SmpCorrelationId setter takes lock(this) again; Monitor locks are reentrant, so the
        // nested lock on the same thread does not block, and the new Guid reaches every logger.
        SmpCorrelationId = Guid.NewGuid().ToString();
      }
    }

    /// <summary>
    /// Goes through GetLogger, so an unknown id first creates and registers a logger with the
    /// defaults, then overrides only its level.
    /// </summary>
    public void SetLogLevel(ClientLogLevel logLevel, string loggerId) {
      ((ClientLogger)GetLogger(loggerId)).LogLevel = logLevel;
    }

    public void SetLogDestination(ClientLogDestinations destinationMask) {
      lock (this) {
        foreach (var logger in loggers.Values) {
          logger.Destination = destinationMask;
        }
        clientLogDestinationMask = destinationMask;
      }
    }

    public void SetLogDestination(ClientLogDestinations destinationMask, string loggerId) {
      ((ClientLogger)GetLogger(loggerId)).Destination = destinationMask;
    }

    public Task<IEnumerable<IClientLogEntry>> GetLogEntriesAsync(ClientLogLevel logLevel) {
      return InternalGetLogEntriesWithLockAsync(logLevel);
    }

    public Task<IEnumerable<IClientLogEntry>> GetLogEntriesForLoggerAsync(string loggerId, ClientLogLevel logLevel) {
      return InternalGetLogEntriesForLoggerAsync(loggerId, logLevel);
    }


    public Task UploadClientLogsAsync(IUploader uploader) {
      return InternalUploadClientLogsAsync(uploader);
    }

    public Task<IEnumerable<String>> GetRawLogDataAsync() {
      return InternalGetRawLogDataAsync();
    }

    /// <summary>
    /// With a non-empty id every registered logger turns tracing on with that root id; with null or
    /// empty it turns tracing off and gets a null root id. A new correlation id is made only when
    /// the stored id is null, so SetRootContextId(null) followed by SetRootContextId("abc")
    /// produces a new Guid, while two non-null calls in a row do not.
    /// </summary>
    public void SetRootContextId(string id) {
      lock (this) {
      if (rootContextId == null) //new root context - generate new correlationId
      {
        SmpCorrelationId = Guid.NewGuid().ToString();
      }
      rootContextId = id;
      foreach (string loggerId in loggers.Keys)
      {
        IClientLogger logger = loggers[loggerId];
        if (logger is ClientLogger)
        {
          ClientLogger internalLogger = (ClientLogger)logger;
          if (!string.IsNullOrEmpty(id))
          {
            internalLogger.SetTracing(true);
            internalLogger.SetRootContextId(id);
          }
          else
          {
            internalLogger.SetTracing(false);
            internalLogger.SetRootContextId(null);
          } 
        }
      }
      }
    }

    //used to correlate client issue with server's.
    public string SmpCorrelationId {
      get { return smpCorrelationId; }
      set
      {
        // Replaces the id and copies it into every registered logger under the lock; loggers
        // created later read the field in GetLogger.
        lock (this) {
          smpCorrelationId = value;
          foreach (ClientLogger logger in loggers.Values)
          {
            logger.SmpCorrelationId = smpCorrelationId;
          }
        }
      }
    }

    public Task WipeClientLogsAsync() {
      return InternalWipeClientLogsAsync();
    }
    /// <summary>
    /// CompareExchange moves the flag from 0 to 1 only if it is 0; a second caller sees 1, logs a
    /// warning and returns at once without waiting for the running wipe.
    /// </summary>
    private async Task InternalWipeClientLogsAsync() {
      if (Interlocked.CompareExchange(ref exclusiveOperationRunning,
                                   (int)OperationState.WipeRunning, (int)OperationState.WipeNotRunning)
          != (int)OperationState.WipeNotRunning) {
        SupportabilityFacade.Instance.ClientLogManager.GetLogger(logId).LogWarning("Wipe" + exclusiveOperationRunningMessage);
        return; // Wipe operation is already running
      }
      try {
        await ClientLogEntryFileWriter.DeleteLogFilesAsync();  
      }
      finally {
        Interlocked.Exchange(ref exclusiveOperationRunning,
                         (int)OperationState.WipeNotRunning);
      }
    }


    /// <summary>
    /// A refusal during a wipe returns an empty list rather than throwing, so apart from the
    /// warning it looks like an empty log.
    /// </summary>
    private async Task<IEnumerable<IClientLogEntry>> InternalGetLogEntriesWithLockAsync(ClientLogLevel logLevel) {
      if (exclusiveOperationRunning == (int)OperationState.WipeRunning) {
        SupportabilityFacade.Instance.ClientLogManager.GetLogger(logId).LogWarning("GetLogEntriesAsync" + exclusiveOperationRunningMessage);
        return new List<IClientLogEntry>();
      }

      return await InternalGetLogEntriesAsync(logLevel);
    }

    private async Task<IEnumerable<IClientLogEntry>> InternalGetLogEntriesAsync(ClientLogLevel logLevel) {
      return await ClientLogEntryFileWriter.LoadEntriesAsync(null, logLevel);
    }

    private async Task<IEnumerable<IClientLogEntry>> InternalGetLogEntriesForLoggerAsync(string loggerId, ClientLogLevel logLevel) {
      if (exclusiveOperationRunning == (int)OperationState.WipeRunning) {
        SupportabilityFacade.Instance.ClientLogManager.GetLogger(logId).LogWarning("GetLogEntriesForLoggerAsync" + exclusiveOperationRunningMessage);
        return new List<IClientLogEntry>();
      }

      IEnumerable<IClientLogEntry> logEntries = null;
      ClientLogger logger = null;
      loggers.TryGetValue(loggerId, out logger);

      // An unknown id gets a logger only for this query; it is removed afterwards so reading
      // entries does not leave a new logger registered.
      if (logger == null) {
        logger = (ClientLogger)GetLogger(loggerId);
        logEntries = await logger.GetLogEntriesAsync(logLevel);
        loggers.Remove(loggerId);
      }
      else {
        logEntries = await logger.GetLogEntriesAsync(logLevel);
      }
      
      return logEntries;
    }

    /// <summary>
    /// Adds the logger only if the id is absent, and returns the new instance either way.
    /// </summary>
    private ClientLogger CreateLogger(string loggerId) {
      var newLogger = new ClientLogger(loggerId);
      if (!loggers.ContainsKey(loggerId)) {
        loggers.Add(loggerId, newLogger);
      }
      return newLogger;
    }

    private async Task InternalUploadClientLogsAsync(IUploader uploader) {
      if (exclusiveOperationRunning == (int)OperationState.WipeRunning) {
        SupportabilityFacade.Instance.ClientLogManager.GetLogger(logId).LogWarning("UploadClientLogsAsync" + exclusiveOperationRunningMessage);
        return;
      }

      // The upload is sent with a single multipart/form-data content type header.
      var headers = new Dictionary<string, string>();
      headers.Add("Content-Type", "multipart/form-data");
      // Uploads every level, whatever levels the loggers use. The current file is finished first,
      // so entries logged from here on go to new files that the delete below spares.
      ClientLogEntryFileWriter.FinishCurrentLogFile();
      IEnumerable<IClientLogEntry> entriesToUpload = await InternalGetLogEntriesAsync(ClientLogLevel.All);

      // The whole log is built in memory before sending; disposing the StreamWriter at the end of
      // the using block also disposes this MemoryStream, after the send and delete.
      Stream logStream = new MemoryStream();
      using (StreamWriter streamWriter = new StreamWriter(logStream)) {
        foreach (ClientLogEntry entry in entriesToUpload) {
          await streamWriter.WriteAsync(entry.ToString());
        }
        await streamWriter.FlushAsync();
        // Reset stream to Beginning
        logStream.Seek(0, SeekOrigin.Begin);
        // Rewound after the flush so the uploader reads from the first byte.
        logStream.Position = 0;
        IUploadResult result;
          try {
            result = await uploader.SendAsync(headers, logStream);
          }
          catch (Exception ex) {
            // Any failure inside the send is wrapped with an UploadResult of status 0 and the
            // message, so callers see the same exception type as for a rejected upload.
            throw new SupportabilityException(ex.Message, ex) { UploadResult = new SAP.Supportability.Tracing.UploadResult(0, ex.Message) };
          }

          // Only 201 counts as a stored upload; the files read above are deleted, and any other
          // status throws with the server's hint.
          if (result.ResponseStatusCode == 201) {
            try {
              await ClientLogEntryFileWriter.DeleteLogFilesAsync(true);
            }
            catch (Exception) { // just swallow the exception. Wipe will retry in next run
                
            }
          }
          else {
            throw new SupportabilityException(result.Hint) { UploadResult = result };
          }

      }
    }

    /// <summary>
    /// The LINQ query is deferred: ToString runs on each entry when the caller enumerates the
    /// result, not when the task completes.
    /// </summary>
    private async Task<IEnumerable<String>> InternalGetRawLogDataAsync() {
      var logEntries = await InternalGetLogEntriesAsync(ClientLogLevel.All);
      return (from e in logEntries
          select e.ToString());
    }
  }

  /// <summary>
  /// Five events with ids 1 to 5, from Verbose to Critical, each carrying the message and logger
  /// id; every method writes its event, then passes the message and a newline to OutputDebugString.
  /// </summary>
  sealed class ConsoleLoggingEventSource : EventSource {

    public static ConsoleLoggingEventSource Log = new ConsoleLoggingEventSource();

    [Event(1, Level = EventLevel.Verbose)]
    public void Debug(String message, String loggerId) {
      WriteEvent(1, message, loggerId);
      UnsafeNativeMethods.OutputDebugString(message);
      UnsafeNativeMethods.OutputDebugString("\n");
    }

    [Event(2, Level = EventLevel.Informational)]
    public void Info(String message, String loggerId) {
      WriteEvent(2, message, loggerId);
      UnsafeNativeMethods.OutputDebugString(message);
      UnsafeNativeMethods.OutputDebugString("\n");
    }

    [Event(3, Level = EventLevel.Warning)]
    public void Warn(String message, String loggerId) {
      WriteEvent(3, message, loggerId);
      UnsafeNativeMethods.OutputDebugString(message);
      UnsafeNativeMethods.OutputDebugString("\n");
    }

    [Event(4, Level = EventLevel.Error)]
    public void Error(String message, String loggerId) {
      WriteEvent(4, message, loggerId);
      UnsafeNativeMethods.OutputDebugString(message);
      UnsafeNativeMethods.OutputDebugString("\n");
    }

    [Event(5, Level = EventLevel.Critical)]
    public void Critical(String message, String loggerId) {
      WriteEvent(5, message, loggerId);
      UnsafeNativeMethods.OutputDebugString(message);
      UnsafeNativeMethods.OutputDebugString("\n");
    }
  }

  sealed class ConsoleLoggingEventListener : EventListener {
    String Id = "";
    internal ConsoleLoggingEventListener(string Id) {
      this.Id = Id;
    }

    /// <summary>
    /// Under a lock on itself, checks that the payload exists, that its first two items are
    /// strings, and that the second equals the id given at construction.
    /// </summary>
    protected override void OnEventWritten(EventWrittenEventArgs eventData) {
      lock (this) {
        if ((eventData.Payload != null) && eventData.Payload[0] is String && eventData.Payload[1] is String) {
          if (eventData.Payload[1].Equals(Id)) {
          }
        }
      }
    }
  }
}
