/*
 * Fluent NHibernate mapping of EventType: Id to column EventTypeID and Name to EventTypeName. No
 * table is named, so conventions decide it.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EventTypeMap: ClassMap<EventType>
    {
        public EventTypeMap()
        {
            Id(x => x.Id).Column("EventTypeID");
            Map(x => x.Name).Column("EventTypeName");
        }
    }
}
