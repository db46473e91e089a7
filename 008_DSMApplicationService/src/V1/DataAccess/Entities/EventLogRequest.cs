/*
 * MediatR request holding the EventLog row's fields except Id; CounterLoggingService sends one for
 * each counter operation, with Type "COUNTER-OP" and Synced left false.
 */
using System;
using MediatR;

namespace DSMApplication.Service.V1.DataAccess.Entities
{
    public class EventLogRequest: IRequest
    {
        public bool Synced { get; set; }
        public string Source { get; set; }
        public string Type { get; set; }
        public DateTime UtcDateStamp { get; set; }
        public string EventData { get; set; }

        public override string ToString()
        {
            return $"source:{Source}, type:{Type}, stamp:{UtcDateStamp}, data:{EventData}";
        }
    }
}
