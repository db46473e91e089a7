/*
 * Maps Specification rows, each belonging to one Device, with server id, certificate, source and
 * data fields plus deleted and changed flags.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SpecificationMap : ClassMap<Specification>
    {
        public SpecificationMap()
        {
            Table("Specification");

            Id(x => x.Id).Column("SpecificationID");
            References(x => x.Device).Column("DeviceID");
            Map(x => x.ServerId);
            Map(x => x.Certificate);
            Map(x => x.Source);
            Map(x => x.Data);
            Map(x => x.IsDeleted);
            Map(x => x.DataHasChanged);
        }
    }
}
