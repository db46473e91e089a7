/*
 * Maps one row of the EventLog table for Dapper.Contrib, with the Id generated by the database and
 * a Synced flag stored alongside the source, type, UTC stamp and event text.
 */
using System;
using Dapper.Contrib.Extensions;

namespace DSMApplication.Service.V1.DataAccess.Entities
{
    [Table("EventLog")]
    public class EventLog
    {
        [Key]
        public long Id { get; set; }
        public bool Synced { get; set; }
        public string Source { get; set; }
        public string Type { get; set; }
        public DateTime UtcDateStamp { get; set; }
        public string EventData { get; set; }

        public override string ToString()
        {
            return $"id:{Id}, source:{Source}, type:{Type}, stamp:{UtcDateStamp}, data:{EventData}";
        }
    }
}
