/*
 * Contract for a timestamped service event on a device: its event type, related file and document
 * location, a nullable result, a sequence number, a technician id and an optional server id.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IServiceEvent : IEntity<IServiceEvent>
    {
        // Device
        IDevice Device { get; set; }

        // Event Type
        IEventType EventType { get; set; }

        // Time Stamp
        DateTime TimeStamp { get; set; }

        // File
        string File { get; set; }

        // Result
        Nullable<bool> Result { get; set; }

        // SequenceNumber
        int SequenceNumber { get; set; }

        // TechnicianId
        string TechnicianId { get; set; }

        // DocumentLocation
        string DocumentLocation { get; set; }

    
        // ServerId
        Nullable<long> ServerId { get; set; }
    }
}
