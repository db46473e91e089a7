using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for the local event log, which keeps track of which entries have been
   /// synced to HQ.
   /// </summary>
   public interface IEventLogProcess
   {
      /// <summary>
      /// Creates the event log.
      /// </summary>
      /// <returns>an instance of IEventLog</returns>
      IEventLog CreateEventLog();

      /// <summary>
      /// Gets all logs.
      /// </summary>
      IList<IEventLog> GetAllLogs();

      /// <summary>
      /// Gets the New logs.
      /// </summary>
      /// <returns>List of new logs</returns>
      IList<IEventLog> GetNewLogs();

      /// <summary>
      /// Clears the logs.
      /// </summary>
      void ClearLogs();

      /// <summary>
      /// Saves the log.
      /// </summary>
      /// <param name="log">The log.</param>
      IEventLog SaveLog(IEventLog log);

      /// <summary>
      /// Sets the synced flag to true.
      /// </summary>
      /// <param name="logs">The logs.</param>
      void SetAsSynced(IList<IEventLog> logs);
   }
}
