/*
 * Maps Specification to the Specification table, linking each row to a Device through DeviceID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SpecificationMap : ClassMap<Specification>
    {
        public SpecificationMap()
        {
            //Configuring Specification table
            Table("Specification");
            Id(x => x.Id).Column("SpecificationID");
            References(x => x.Device).Column("DeviceID");
            Map(x => x.ServerId);
            Map(x => x.Certificate);
            Map(x => x.Source);
            Map(x => x.Data);
            // IsDeleted and DataHasChanged are plain mapped flags, and the mapping itself adds no
            // delete filter or change tracking.
            Map(x => x.IsDeleted);
            Map(x => x.DataHasChanged);
        }
    }
}
