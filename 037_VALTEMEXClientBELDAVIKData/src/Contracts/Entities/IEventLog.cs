/*
 * Declares an event log record: where an event came from, its type, when it happened in UTC, its
 * data as a string, and whether it has been synced.
 */
using System.Diagnostics.CodeAnalysis;
using VALTEMEX.Client.BELDAVIK.Data.Contracts;
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the EventLog entity.
    /// </summary>
    public interface IEventLog : IEntity, IEntity<IEventLog>
    {
        bool Synced { get; set; }
        string Source { get; set; }
        string Type { get; set; }
        DateTime UtcDateStamp { get; set; }
        string EventData { get; set; }
    }
}
