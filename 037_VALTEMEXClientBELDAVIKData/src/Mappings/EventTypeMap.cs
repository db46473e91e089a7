/*
 * Maps EventType to a table keyed by EventTypeID, storing its Name property in the EventTypeName
 * column.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EventTypeMap : ClassMap<Entities.EventType>
    {
        public EventTypeMap()
        {
            Id(x => x.Id).Column("EventTypeID");
            Map(x => x.Name).Column("EventTypeName");
        }
    }
}
