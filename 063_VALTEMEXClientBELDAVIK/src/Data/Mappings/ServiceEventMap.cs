/*
 * Maps ServiceEvent, with many-to-one references to a device and an event type through the foreign
 * key columns DeviceID and EventTypeID. Map calls without a Column use the property name as the
 * column.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceEventMap : ClassMap<ServiceEvent>
    {
        public ServiceEventMap()
        {
            Id(x => x.Id).Column("ServiceEventID");
            References(x => x.Device).Column("DeviceID");
            References(x => x.EventType).Column("EventTypeID");
            Map(x => x.TimeStamp);
            Map(x => x.Result);
            // Brackets quote the column name so it is not read as the SQL keyword FILE.
            Map(x => x.File).Column("[File]");
            Map(x => x.SequenceNumber);
            Map(x => x.TechnicianId);
            Map(x => x.DocumentLocation);
            Map(x => x.ServerId).Column("ServerID");
        }
    }
}
