/*
 * Persisted log entry holding its source, type, UTC timestamp, event data text and a synced flag.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System.Diagnostics.CodeAnalysis;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using System;

    public class EventLog : DataEntityBase<IEventLog>, IEventLog
    {
        /// <summary>
        /// This flag is only stored here; nothing in this class sets it.
        /// </summary>
        public virtual bool Synced { get; set;}
        public virtual string Source { get; set; }
        public virtual string Type { get; set; }
        public virtual DateTime UtcDateStamp { get;set;}
        public virtual string EventData { get; set; }
    }
}
