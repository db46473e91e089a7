/*
 * MediatR notification carrying an event's source, type, UTC stamp and data, which are the
 * EventLog fields without Id or Synced.
 */
using System;
using MediatR;

namespace DSMApplication.Service.V1.DataAccess.Entities
{
    public class EventLogNotification: INotification
    {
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
