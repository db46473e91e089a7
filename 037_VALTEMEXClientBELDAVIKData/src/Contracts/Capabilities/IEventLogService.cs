namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Event log service interface.
    /// </summary>
    public interface IEventLogService
    {
        /// <summary>
        /// Gets the list of event logs.
        /// </summary>
        /// <returns>▲ The list of event logs.</returns>
        IList<IEventLog> GetAllLogs();

        /// <summary>
        /// Gets an event log by identifier.
        /// </summary>
        /// <param name="id">▶ The event log identifier.</param>
        /// <returns>▲ The event log.</returns>
        IEventLog GetLog(Identifier<IEventLog> id);

        /// <summary>
        /// Clears the event logs.
        /// </summary>
        void ClearLogs();

        /// <summary>
        /// Sets a list of event logs as synced.
        /// </summary>
        /// <param name="logs">▶ A list of event logs.</param>
        void SetAsSynced(IList<IEventLog> logs);

        /// <summary>
        /// Saves an event log.
        /// </summary>
        /// <param name="log">▶ The event log to save.</param>
        /// <returns>▲ The saved event log.</returns>
        IEventLog SaveLog(IEventLog log);

        /// <summary>
        /// Returns the new event logs.
        /// </summary>
        /// <returns>▲ A list of new event logs.</returns>
        IList<IEventLog> GetNewLogs();
    }
}
