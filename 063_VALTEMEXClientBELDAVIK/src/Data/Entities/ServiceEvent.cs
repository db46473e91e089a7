/*
 * Service event recorded against one device, with its event type, time, a file name, a document
 * location, a technician id and a sequence number. Result is a nullable bool, so it can be unset
 * as well as true or false.
 */
#region Using Statements
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceEvent : DataEntityBase<IServiceEvent>, IServiceEvent
    {
        public virtual long? ServerId { get; set; }
        public virtual IDevice Device { get; set; }
        public virtual IEventType EventType { get; set; }
        public virtual DateTime TimeStamp { get; set; }
        public virtual string File { get; set; }
        public virtual bool? Result { get; set; }
        public virtual int SequenceNumber { get; set; }
        public virtual string TechnicianId { get; set; }
        public virtual string DocumentLocation { get; set; }
    }
}
