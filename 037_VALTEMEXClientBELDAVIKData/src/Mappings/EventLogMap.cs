/*
 * Maps event log entries, with their sync flag, source, type, UTC timestamp and data, to table
 * EventLog.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EventLogMap : ClassMap<EventLog>
    {
        public EventLogMap()
        {
            Table("EventLog");
            Id(x => x.Id).Column("Id");
            Map(x => x.Synced);
            Map(x => x.Source);
            Map(x => x.Type);
            Map(x => x.UtcDateStamp);
            Map(x => x.EventData);
        }
    }
}
