/*
 * Maps a service event recorded against one device and one event type, with its timestamp, result,
 * sequence number, technician id, file, document location and ServerID.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceEventMap : ClassMap<Entities.ServiceEvent>
    {
        public ServiceEventMap()
        {
            Id(x => x.Id).Column("ServiceEventID");
            References<Entities.Device>(x => x.Device).Column("DeviceID");
            References<Entities.EventType>(x => x.EventType).Column("EventTypeID");
            Map(x => x.TimeStamp);
            Map(x => x.Result);
            // The brackets quote the column name for the database.
            Map(x => x.File).Column("[File]");
            Map(x => x.SequenceNumber);
            Map(x => x.TechnicianId);
            Map(x => x.DocumentLocation);
            Map(x => x.ServerId).Column("ServerID");
        }
    }
}
