/*
 * Declares a service event on a device: its event type, time stamp, sequence number, technician
 * id, file and document location.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceEvent entity.
    /// </summary>
    public interface IServiceEvent : IEntity, IEntity<IServiceEvent>
    {
        /// <summary>
        /// Nullable, so an event may have no server id.
        /// </summary>
        long? ServerId { get; set; }
        IDevice Device { get; set; }
        IEventType EventType { get; set; }
        DateTime TimeStamp { get; set; }
        string File { get; set; }
        /// <summary>
        /// Three states: true, false, or null when no result is set.
        /// </summary>
        bool? Result { get; set; }
        int SequenceNumber { get; set; }
        string TechnicianId { get; set; }
        string DocumentLocation { get; set; }
    }
}
